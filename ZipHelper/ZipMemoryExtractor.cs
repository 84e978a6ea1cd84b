/*
 * Reads a zip archive entry by entry and hands each chosen file to a subclass as an in-memory
 * stream. Expand sends directory entries to the DirectoryEntry hook and asks ShouldExtract about
 * every file. Accepted files go through ExpandFile, which inflates them with a buffer allocated
 * once per instance and then calls ExtractionComplete. Expand closes the archive when it is done,
 * so an instance serves a single pass.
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
    public abstract class ZipMemoryExtractor
    {
        protected ZipFile Zfile { get; set; }
        protected string ZFileName { get; set; }
        protected byte[] abBuffer = null;  // Use shared buffer

        public ZipMemoryExtractor(string sFilePathName)
        {
            ZFileName = Path.GetFullPath(sFilePathName);
            Zfile = new ZipFile(ZFileName);
            makeBuffer();
        }

        public ZipMemoryExtractor(Stream strm)
        {
            ZFileName = null;
            Zfile = new ZipFile(strm);
            makeBuffer();
        }

        private void makeBuffer()
        {
            // This one-megabyte buffer is reused by every ExpandFile call; entries larger than it
            // are simply read in several chunks.
            abBuffer = new byte[1000000];
        }

        public virtual void Expand()
        {
            foreach (ZipEntry zent in Zfile)
            {
                if (zent.IsDirectory)
                {
                    DirectoryEntry(zent);
                }
                else
                {
                    if (ShouldExtract(zent))
                    {
                        ExpandFile(zent);
                    }
                }
            }

            Zfile.Close();
        }

        protected void ExpandFile(ZipEntry zent)
        {
            using (MemoryStream memstrData = new MemoryStream())
            {
                int iWritten = 0;
                Stream strmEntry = Zfile.GetInputStream(zent);
                int nRead;
                while ((nRead = strmEntry.Read(abBuffer, 0, abBuffer.Length)) > 0)
                {
                    iWritten += nRead;
                    memstrData.Write(abBuffer, 0, nRead);
                }

                // Guards against truncated or corrupt data: the byte count actually read must
                // equal the size recorded in the entry header.
                if (iWritten != zent.Size) throw new ZipException("ZipMemoryExtractor: extracted size does not match original.");

                // Rewinds so the callback reads from the start; the stream is disposed once the
                // callback returns, so a handler must copy out any data it keeps.
                memstrData.Seek(0, SeekOrigin.Begin);
                ExtractionComplete(zent.Name, memstrData);
                memstrData.Close();
            }
        }

        protected abstract bool ShouldExtract(ZipEntry zent);
        protected abstract void ExtractionComplete(string sFileName, MemoryStream memstrData);

        public static bool IsZip(Stream mstr)
        {
            // The stream must support seeking; its position is saved and restored so a caller can
            // test a stream and then read it from where it was.
            long lSeekPos = mstr.Seek(0, SeekOrigin.Current);

            byte[] ab = new byte[100];
            int nRead = mstr.Read(ab, 0, 2);
            mstr.Seek(lSeekPos, SeekOrigin.Begin);

            char ch1 = (char) ab[0];
            char ch2 = (char) ab[1];
            bool bResult = (ch1 == 'P' && ch2 == 'K');

            return bResult;
        }

        protected virtual void DirectoryEntry(ZipEntry zent)
        {
        }
    }
}
