/*
 * Stores chord-name equivalences keyed by each spelling, so looking up either side finds its
 * partner. The public Add records every pair in both directions. EquivalentForms yields the full
 * matches for an exact key. EquivalentPartialForms rewrites substrings with every partial pair in
 * the map, recursively, and collects each distinct string it reaches. LexicalSet gathers
 * characters from all stored spellings through ChordParser.AddLexSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Forms;
using ZenraTra.Forms;

namespace ChordEdit
{
    /// <summary>
    /// Each key maps to the forms whose Left equals that key, because the private Add stores the
    /// key as Left.
    /// </summary>
    public class EquivalenceMap : Dictionary<string, EquivalentFormList>
    {
        #region Public Methods
        public void Add(EquivalentForm eqvf)
        {
            // Adding both directions means that adding "+" and "aug" creates keys "+" and "aug",
            // each listing the other as Right.
            Add(eqvf.Left, eqvf.Right, eqvf.PartialOnly);
            Add(eqvf.Right, eqvf.Left, eqvf.PartialOnly);
        }

        private void Add(string sChord, string sEquiv, bool bPartial = false)
        {
            EquivalentForm eqvf = new EquivalentForm(sChord, sEquiv, bPartial);

            // The list is created on first use of a key.
            if (!ContainsKey(sChord))
            {
                Add(sChord, new EquivalentFormList());
            }

            EquivalentFormList eqvfl = this[sChord];

            // Equality compares Left, Right and PartialOnly, so a repeated pair is stored once.
            // The same pair added once as full and once as partial is kept twice.
            if (!eqvfl.Contains(eqvf))
            {
                eqvfl.Add(eqvf);
            }
        }

        /// <summary>
        /// Enumerate through each variation
        /// </summary>
        public IEnumerable<EquivalentForm> EquivalentForms(string sTest)
        {
            EquivalentFormList eqfl;

            if (TryGetValue(sTest, out eqfl))
            {
                foreach (EquivalentForm eqvf in eqfl)
                {
                    // Partial entries are skipped here and are only used through
                    // EquivalentPartialForms.
                    if (eqvf.PartialOnly) continue;
                    yield return eqvf;
                }
            }
        }

        public IEnumerable<string> EquivalentPartialForms(string sTest)
        {
            List<string> lstExpand = new List<string>();

            ExpandPartialForms(sTest, lstExpand);

            foreach (string sx in lstExpand)
            {
                // An expansion can come back to the input. With "min" and "m", "Amin7" gives
                // "Am7", which gives "Amin7" again, so the input is filtered out.
                if (sx == sTest) continue;
                yield return sx;
            }
        }

        public List<char> LexicalSet(bool bIgnoreAlphaNumerics = true)
        {
            List<char> lstLexicalSet = new List<char>();

            foreach (EquivalentFormList eqvfl in Values)
            {
                foreach (EquivalentForm eqvf in eqvfl)
                {
                    ChordParser.AddLexSet(bIgnoreAlphaNumerics, eqvf.Left, lstLexicalSet);
                    ChordParser.AddLexSet(bIgnoreAlphaNumerics, eqvf.Right, lstLexicalSet);
                }
            }
            return lstLexicalSet;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Test whether an item appears inside a range of the list
        /// </summary>
        private bool IsInRange<T>(List<T> lst, T tItem, int iStart, int iEnd = -1) where T : IEquatable<T>
        {
            // A negative end means search to the end of the list.
            if (iEnd < 0) iEnd = lst.Count;

            for (int i = iStart; i < iEnd; i++)
            {
                if (lst[i].Equals(tItem)) return true;
            }
            return false;
        }

        private void ExpandPartialForms(string sTest, List<string> lstExpand)
        {
            string sPartExpand;
            int iIndex;
            string sFound;
            string sExpanded;

            // Each partial pair is visited twice, once under each key. Left is tried first, and
            // Right only if Left is absent, and IndexOf replaces only the first occurrence.
            foreach (EquivalentFormList eqfl in Values)
            {
                foreach (EquivalentForm eqvf in eqfl)
                {
                    if (eqvf.PartialOnly)
                    {
                        sPartExpand = eqvf.Left;
                        sFound = eqvf.Right;
                        iIndex = sTest.IndexOf(sPartExpand);

                        if (iIndex < 0)
                        {
                            sPartExpand = eqvf.Right;
                            sFound = eqvf.Left;
                            iIndex = sTest.IndexOf(sPartExpand);
                        }

                        if (iIndex >= 0)
                        {
                            if (sFound.Length > sPartExpand.Length && iIndex + sFound.Length <= sTest.Length)
                            {
                                string sSubCompare = sTest.Substring(iIndex, sFound.Length);

                                // Skip when the longer replacement already sits at this position.
                                // For Left "ab" and Right "abc", "xabc" would otherwise become
                                // "xabcc", then "xabccc", growing without end. A shorter one
                                // ("min" to "m") always applies.
                                if (sSubCompare == sFound) continue;
                            }

                            sExpanded = sTest;
                            sExpanded = sExpanded.Remove(iIndex, sPartExpand.Length);
                            sExpanded = sExpanded.Insert(iIndex, sFound);

                            // This check ends the recursion, because a string already reached is
                            // never expanded again.
                            if (lstExpand.Contains(sExpanded)) continue;

                            lstExpand.Add(sExpanded);

                            // Recursing on each new string applies further pairs to it, so the
                            // list gathers every reachable combination in depth-first order.
                            ExpandPartialForms(sExpanded, lstExpand);
                        }
                    }
                }
            }
        }
        #endregion Private Methods
   }
}
