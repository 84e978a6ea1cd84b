/*
 * Reads one text entry out of a zip archive into a string. The constructor sets the wanted entry
 * name to the archive's file name without extension. Expand walks the archive through the base
 * class, and ShouldExtract accepts that name only while nothing has been extracted yet.
 * ExtractionComplete then reads the bytes as text and bumps the counter.
 */
using System.Security;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Core;

namespace ZipHelper
{
    public class ZipHandler : ZipMemoryExtractor
    {
        public string ExtractedFile { get; private set; }
        public int FilesExtracted { get; private set; }
        public string ZipFileName { get; private set; }
        public string ExpectedFileName { get; set; }

        public ZipHandler(string sFileNamePath) : base(sFileNamePath)
        {
            FilesExtracted = 0;
            ExtractedFile = null;
            ZipFileName = sFileNamePath;
            ExpectedFileName = Path.GetFileNameWithoutExtension(ZipFileName);
        }

        public override void Expand()
        {
            base.Expand();
        }

        protected override bool ShouldExtract(ZipEntry zent)
        {
            string s = zent.Name;
            // This is an exact, case-sensitive match on the full entry name: for "reports.zip"
            // only a root entry named "reports" passes, while "reports.txt" or "sub/reports" do
            // not.
            if (s != ExpectedFileName)
                return false;

            return (FilesExtracted == 0);
        }

        protected override void ExtractionComplete(string sFileName, MemoryStream memstrData)
        {
            StreamReader sr = new StreamReader(memstrData);
            ExtractedFile = sr.ReadToEnd();
            FilesExtracted += 1;
        }
    }
}
