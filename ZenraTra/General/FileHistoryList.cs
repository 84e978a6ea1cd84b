using System;
using System.Collections.Generic;
using System.IO;

namespace ZenraTra.General
{
    /// <summary>
    /// Most recently used files; <see cref="Prune"/> drops the entries whose file is gone and
    /// the older copies of repeated entries.
    /// </summary>
    public class FileHistoryList : List<string>
    {
        /// <summary>For the XmlSerializer</summary>
        public FileHistoryList() { }

        public FileHistoryList(int iCapacity) : base(iCapacity) { }

        /// <summary>True if the entry still names something on disk</summary>
        protected virtual bool Exists(string sPath)
        {
            return File.Exists(sPath);
        }

        /// <summary>
        /// Removes missing items and duplicates, keeping the last (most recently added) of each path
        /// </summary>
        public void Prune()
        {
            HashSet<string> hsSeen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = Count - 1; i >= 0; i--)
            {
                string s = this[i];
                if (string.IsNullOrEmpty(s) || !Exists(s) || !hsSeen.Add(s))
                    RemoveAt(i);
            }
        }
    } // FileHistoryList

    /// <summary>
    /// Most recently used folders
    /// </summary>
    public class FolderHistoryList : FileHistoryList
    {
        /// <summary>For the XmlSerializer</summary>
        public FolderHistoryList() { }

        public FolderHistoryList(int iCapacity) : base(iCapacity) { }

        protected override bool Exists(string sPath)
        {
            return Directory.Exists(sPath);
        }
    } // FolderHistoryList
}
