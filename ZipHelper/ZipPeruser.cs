/*
 * Lets callers drive a zip walk through events instead of subclassing: each base-class hook
 * forwards to its event when a handler is attached.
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
    public class ZipPeruser : ZipMemoryExtractor
    {        
        public delegate void FoundDirectoryEntry(ZipEntry zent);
        public delegate bool ShouldExtractFile(ZipEntry zent);
        public delegate void ExtractionCompleted(string sFileName, MemoryStream memstrData);
        public event FoundDirectoryEntry FoundDirectoryEntryEvent = null;
        public event ShouldExtractFile ShouldExtractFileEvent = null;
        public event ExtractionCompleted ExtractionCompletedEvent = null;

        public ZipPeruser(string sfnZip) : base(sfnZip)
        {
        }

        public ZipPeruser(Stream strm) : base(strm)
        {
        }

        protected override void DirectoryEntry(ZipEntry zent)
        {
            if (FoundDirectoryEntryEvent != null)
                FoundDirectoryEntryEvent(zent);
        }

        protected override void ExtractionComplete(string sFileName, MemoryStream memstrData)
        {
            // The stream is positioned at the start and is disposed after the handlers return, so
            // they must read or copy it right away.
            if (ExtractionCompletedEvent != null)
                ExtractionCompletedEvent(sFileName, memstrData);
        }

        protected override bool ShouldExtract(ZipEntry zent)
        {
            // With no handler attached, no file is extracted; with several handlers attached, the
            // last handler's return value decides.
            return ShouldExtractFileEvent != null ? ShouldExtractFileEvent(zent) : false;
        }
    }
}
