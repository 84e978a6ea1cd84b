using System;
using System.IO;

namespace ZenraTra.General
{
    /// <summary>
    /// File and folder helpers
    /// </summary>
    public static class FileUtilities
    {
        /// <summary>
        /// Zero ticks marks "no time"; every DateVoid comparison relies on this exact value.
        /// </summary>
        private static DateTime dtVoid = new DateTime(0);

        public static DateTime DateVoid { get { return dtVoid; } }

        /// <summary>
        /// Returns the later of creation and last-write time, using whichever one is set if the other
        /// is void. Returns DateVoid if the file is missing or cannot be read.
        /// </summary>
        public static DateTime MostRecentModification(string sfn)
        {
            if (!File.Exists(sfn))
            {
                return DateVoid;
            }
            DateTime dt = DateVoid;
            try
            {
                FileInfo fi = new FileInfo(sfn);
                if (fi.LastWriteTime == DateVoid)
                {
                    dt = fi.CreationTime;
                }
                else if (fi.CreationTime == DateVoid)
                {
                    dt = fi.LastWriteTime;
                }
                else if (fi.CreationTime < fi.LastWriteTime)
                {
                    dt = fi.LastWriteTime;
                }
                else
                {
                    dt = fi.CreationTime;
                }
            }
            catch { }
            return dt;
        }

        /// <summary>
        /// Deletes a file, read-only or not
        /// </summary>
        public static void DeleteFile(string sPath)
        {
            if (!File.Exists(sPath))
                return;
            File.SetAttributes(sPath, FileAttributes.Normal);
            File.Delete(sPath);
        }

        /// <summary>
        /// Deletes the folder with all it holds
        /// </summary>
        public static void DeleteDirectory(string sPath)
        {
            ClearDirectory(sPath, null);
            Directory.Delete(sPath, true);
        }

        /// <summary>
        /// Empties the folder but keeps it
        /// </summary>
        /// <param name="sPath">folder to clear</param>
        /// <param name="sPattern">files to delete, like "*.png"; null deletes all files and subfolders</param>
        public static void ClearDirectory(string sPath, string sPattern)
        {
            if (!Directory.Exists(sPath))
                return;
            foreach (string sFile in Directory.GetFiles(sPath, sPattern ?? "*"))
                DeleteFile(sFile);
            if (sPattern == null)
            {
                foreach (string sFolder in Directory.GetDirectories(sPath))
                    DeleteDirectory(sFolder);
            }
        }
    } // FileUtilities
}
