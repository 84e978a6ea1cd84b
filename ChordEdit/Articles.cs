using System;
using System.Collections.Generic;

namespace ChordEdit
{
    /// <summary>
    /// Leading articles of song titles, skipped when titles are sorted ("The Water Is Wide" sorts
    /// under W).
    /// </summary>
    public class Articles
    {
        public enum ELang { All }

        /// <summary>Each is followed by a space in a title, or stands joined to the word ("L'").</summary>
        private static readonly string[] asAll = {
            "The", "A", "An",                       // English
            "Le", "La", "Les", "L'", "Un", "Une",   // French
            "El", "Los", "Las", "Una",              // Spanish
            "Der", "Die", "Das", "Ein", "Eine",     // German
        };

        private readonly List<string> lstArticles;

        public Articles(ELang elang)
        {
            lstArticles = new List<string>(asAll);
        }

        /// <summary>The title without its leading article, if it has one.</summary>
        private string Strip(string sTitle)
        {
            if (string.IsNullOrEmpty(sTitle))
                return sTitle;
            string sTrim = sTitle.TrimStart();
            foreach (string sArticle in lstArticles)
            {
                if (!sTrim.StartsWith(sArticle, StringComparison.CurrentCultureIgnoreCase))
                    continue;
                string sRest = sTrim.Substring(sArticle.Length);
                if (sArticle.EndsWith("'"))
                    return sRest;
                if (sRest.Length > 1 && char.IsWhiteSpace(sRest[0]))
                    return sRest.TrimStart();
            }
            return sTrim;
        }

        /// <summary>
        /// Orders titles by their text after any leading article, ignoring case; titles equal that
        /// way are ordered by their whole text.
        /// </summary>
        public class Comparer : IComparer<string>
        {
            private readonly Articles arts;

            public Comparer(Articles arts)
            {
                this.arts = arts;
            }

            public int Compare(string x, string y)
            {
                int i = string.Compare(arts.Strip(x), arts.Strip(y), StringComparison.CurrentCultureIgnoreCase);
                return i != 0 ? i : string.Compare(x, y, StringComparison.CurrentCultureIgnoreCase);
            }
        }
    }
}
