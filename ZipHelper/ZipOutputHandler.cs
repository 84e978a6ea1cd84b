/*
 * Writes files and directories into a new zip archive on disk. The constructor creates the output
 * file and a ZipOutputStream at the class-wide compression level, with an optional comment and
 * password. Add then filters each path by its attributes and writes either a directory entry or a
 * whole-file entry, and AttributesIgnored sets which attribute bits cause a path to be skipped.
 * Finish, also reached through Dispose, writes the archive's closing records, closes the stream
 * and runs at most once.
 */
using System;
using System.Diagnostics;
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
    public class ZipOutputHandler : IDisposable
    {
        protected static int iLevel = 6;
        /// <summary>
        /// Only these attribute bits are stored on entries or used to choose which paths to ignore;
        /// others, such as Compressed or Temporary, are masked off.
        /// </summary>
        protected static FileAttributes fattrUsable = FileAttributes.ReadOnly | FileAttributes.Hidden | FileAttributes.System | FileAttributes.Directory | FileAttributes.Archive;
        protected string sFn;
        protected bool bDisposed = false;

        public ZipOutputHandler(string sFileNamePath, string sComment, string sPassword, bool bCompress)
        {
            sFn = sFileNamePath;
            fstrm = File.Create(sFn);
            zostrm = new ZipOutputStream(fstrm);
            zostrm.SetLevel(iLevel);

            if (!String.IsNullOrEmpty(sComment))
                zostrm.SetComment(sComment);

            if (! String.IsNullOrEmpty( sPassword ))
                zostrm.Password = sPassword;
        }

        public FileAttributes AttributesIgnored 
        {
            get { return fattrIgnored; }
            set 
            {
                // Bits outside fattrUsable are dropped, so setting Hidden | Temporary stores just
                // Hidden.
                FileAttributes fattr = value & fattrUsable;
                if (fattr != fattrIgnored)
                    fattrIgnored = fattr;
            }
        }

        public bool IgnoreFileByAttributes(FileAttributes fa)
        {
            // Any overlap counts: with Hidden and System ignored, a file marked ReadOnly | Hidden
            // yields Hidden, which is nonzero, so the file is skipped.
            FileAttributes fattr = fa & fattrIgnored;
            bool b = (fattr != 0);
            return b;
        }

        public bool IgnoreFileByAttributes(string sFileNamePath)
        {
            FileAttributes fattr = File.GetAttributes(sFileNamePath);
            fattr = FilterUsableAttributes(fattr);
            return IgnoreFileByAttributes(fattr);
        }

        public bool Add(string sFileNamePath, bool bIgnoreDirectory = false)
        {
            FileAttributes fattr = File.GetAttributes(sFileNamePath);
            fattr = FilterUsableAttributes(fattr);

            if (IgnoreFileByAttributes(fattr))
                return false;

            // A directory gets only an empty entry and is not recursed into; its contents must be
            // added one path at a time.
            if ((fattr & FileAttributes.Directory) > 0)   // Directory information
                AddDirectory(sFileNamePath, fattr);
            else
                AddFile(sFileNamePath, fattr, bIgnoreDirectory);

            return true;
        }

        protected void AddFile(string sFileNamePath, FileAttributes fattr, bool bIgnoreDirectory)
        {
            // This local fstrm is the input file, and it hides the field of the same name that
            // holds the zip output.
            using (FileStream fstrm = File.OpenRead(sFileNamePath))
            {
                // The whole file is loaded into memory so its CRC and size can be set on the entry
                // before PutNextEntry.
                byte[] bytes = new byte[fstrm.Length];
                fstrm.Read(bytes, 0, (int) fstrm.Length);

                DateTime dtWrite = File.GetLastWriteTime(sFileNamePath);
                // Keeps only the file name, so the entry lands at the archive root instead of
                // under its source folders.
                if (bIgnoreDirectory)
                    sFileNamePath = Path.GetFileName(sFileNamePath);

                string sName = CleanName(sFileNamePath, false);

                ZipEntry zent = new ZipEntry(sName);
                zent.DateTime = dtWrite;
                zent.Size = (long) fstrm.Length;
                zent.ExternalFileAttributes = (int) fattr;

                crc32.Reset();
                crc32.Update(new ArraySegment<byte>(bytes, 0, bytes.Length));
                zent.Crc = crc32.Value;

                zostrm.PutNextEntry(zent);
                zostrm.Write(bytes, 0, bytes.Length);

                fstrm.Close();
            }
        }

        protected void AddDirectory(string sDirectoryPath, FileAttributes fattr)
        {
            string s = CleanName(sDirectoryPath, true);
            ZipEntry zent = new ZipEntry(s);
            zent.DateTime = Directory.GetLastWriteTime(sDirectoryPath);

            // A reset CRC is the checksum of zero bytes, which matches the directory entry's size
            // of 0.
            crc32.Reset();
            zent.Crc = crc32.Value;
            zent.Size = 0;
            zent.ExternalFileAttributes = (int) fattr;
            // The trailing slash added by CleanName is what makes SharpZipLib treat the entry as a
            // directory.
            Debug.Assert(zent.IsDirectory);
            zostrm.PutNextEntry(zent);
        }

        public static FileAttributes FilterUsableAttributes(FileAttributes fattr)
        {
            return (fattr & fattrUsable);
        }

        protected ZipOutputStream zostrm = null;
        protected FileStream fstrm = null;   // Output file stream for zip output file
        protected Crc32 crc32 = new Crc32();
        protected FileAttributes fattrIgnored = 0;

        public void Finish()
        {
            if (bDisposed)
                return;

            // Finish writes the central directory; without it the file is not a readable zip.
            // Closing the zip stream also closes the output file beneath it.
            zostrm.Finish();
            zostrm.Close();
            bDisposed = true;
        }

        public static string CleanName(string sfn, bool bDirectory)
        {
            // ZipEntry.CleanName turns backslashes into slashes and strips a drive or leading
            // root, so C:\data\sub given as a directory becomes data/sub/.
            string s = ZipEntry.CleanName(sfn);

            if ( bDirectory && !s.EndsWith("/") )   // Required for directories to finish path with /
                s += '/';

            // A leading "./" is cut, so ./docs given as a directory ends up as docs/.
            if (s.StartsWith("./"))   // Relative directories are complicated
                s = s.Substring(2);

            return s;
        }

        public static bool Test(out string sFnTemp, out string sMsg)
        {
            sMsg = null;
            sFnTemp = Path.GetTempFileName();
            try
            {
                // Disposing the handler finishes the archive. Any exception is turned into a
                // message, and the method returns true only when none occurred.
                using (ZipOutputHandler zh = new ZipOutputHandler(sFnTemp, "Testing ZipOutputHandler", null, true))
                {
                    zh.Add(@"c:\temp\TR-2004-71.doc");
                }
            }
            catch (SharpZipBaseException szx)
            {
                sMsg = String.Format("ZipLib error: {0}", szx.Message);
            }
            catch (Exception x)
            {
                sMsg = String.Format("Zip test exception ({0}): {1}", x.GetType().ToString(), x.Message);
            }

            return sMsg == null;
        }

        public void Dispose()
        {
            if (!bDisposed)
                Finish();
        }
    }
}
