using System;
using System.Collections.Generic;
using System.Text;

namespace ZenraTra.General
{
    /// <summary>
    /// String helpers
    /// </summary>
    public static class StandardHelpers
    {
        /// <summary>
        /// Puts a space between the words of a PascalCase name: "AcousticGuitarNylon" gives
        /// "Acoustic Guitar Nylon", "HTMLFile" gives "HTML File"
        /// </summary>
        /// <param name="s">name to split</param>
        /// <param name="bUnderscores">true to turn underscores into spaces too, as in file names</param>
        public static string SplitPascalCase(string s, bool bUnderscores)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            if (bUnderscores)
                s = s.Replace('_', ' ');

            StringBuilder sb = new StringBuilder(s.Length + 8);
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (i > 0 && char.IsUpper(ch) && s[i - 1] != ' ')
                {
                    char chPrev = s[i - 1];
                    bool bNextLower = i + 1 < s.Length && char.IsLower(s[i + 1]);
                    // a new word after a lower case letter or digit, or the last capital of an acronym
                    if (char.IsLower(chPrev) || char.IsDigit(chPrev) || (char.IsUpper(chPrev) && bNextLower))
                        sb.Append(' ');
                }
                sb.Append(ch);
            }
            return sb.ToString();
        }

        /// <summary>True if <paramref name="sFind"/> occurs in <paramref name="s"/> under the comparison given</summary>
        public static bool Contains(string s, string sFind, StringComparison cmp)
        {
            return s.IndexOf(sFind, cmp) >= 0;
        }

        /// <summary>Equality ignoring case</summary>
        public static bool StringsEqual(string s1, string s2)
        {
            return string.Equals(s1, s2, StringComparison.OrdinalIgnoreCase);
        }
    } // StandardHelpers

    /// <summary>
    /// Generic helpers
    /// </summary>
    public static class GenericHelpers
    {
        /// <summary>
        /// Enum member named by the string, ignoring case
        /// </summary>
        /// <returns>the member, or default(T) if no member has that name</returns>
        public static T EnumFromString<T>(string s) where T : struct
        {
            T t;
            if (string.IsNullOrEmpty(s) || !Enum.TryParse<T>(s, true, out t))
                t = default(T);
            return t;
        }
    } // GenericHelpers

    /// <summary>
    /// Extension methods
    /// </summary>
    public static class Extensions
    {
        public static void ForEach<T>(this IEnumerable<T> ie, Action<T> act)
        {
            foreach (T t in ie)
                act(t);
        }

        public static void ForEachValue<K, V>(this IDictionary<K, V> dict, Action<V> act)
        {
            foreach (V v in dict.Values)
                act(v);
        }

        public static void ForEachKey<K, V>(this IDictionary<K, V> dict, Action<K> act)
        {
            foreach (K k in dict.Keys)
                act(k);
        }

        public static T EnumFromString<T>(this string s) where T : struct
        {
            return GenericHelpers.EnumFromString<T>(s);
        }

        public static string SplitPascalCase(this string s, bool bUnderscores)
        {
            return StandardHelpers.SplitPascalCase(s, bUnderscores);
        }

        /// <summary>
        /// Throws ArgumentNullException naming <paramref name="sName"/> if the object is null
        /// </summary>
        public static void ThrowIfNull(this object o, string sName)
        {
            if (o == null)
                throw new ArgumentNullException(sName);
        }
    } // Extensions
}
