using System;
using System.Collections.Generic;

namespace ZenraTra.General
{
    /// <summary>
    /// Case-insensitive ordering and equality of strings, for sorting and for dictionary keys
    /// </summary>
    public class StringInsensitiveComparer : IComparer<string>, IEqualityComparer<string>
    {
        private static readonly StringComparer cmp = StringComparer.OrdinalIgnoreCase;

        public int Compare(string x, string y)
        {
            return cmp.Compare(x, y);
        }

        public bool Equals(string x, string y)
        {
            return cmp.Equals(x, y);
        }

        public int GetHashCode(string s)
        {
            return cmp.GetHashCode(s);
        }
    } // StringInsensitiveComparer
}
