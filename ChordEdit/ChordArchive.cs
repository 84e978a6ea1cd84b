/*
 * Two nested dictionaries of chord statistics, each with a sorted enumeration. SignatureArchive
 * maps finger signatures to ChordStatistics and yields them in ascending Quality. ChordArchive
 * maps chord names to SignatureArchives and yields (name, archive) pairs ordered by root-note
 * text, then by chord-type index. Both copy their keys or values into a list and sort it when
 * enumeration starts, then yield from that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using FrettedInstrument;
using ZenraTra.Config;
using ZenraTra.General;
using KeyMusic;

namespace ChordEdit
{
    /// <summary>
    /// Archive of chord statistics. These are amalgamated only by similarity of fingerings.
    /// The key is the ulong finger signature, which is based on the absolute fretboard fingering
    /// </summary>
    public class SignatureArchive : SerializableDictionary<ulong, ChordStatistics>
    {
        public IEnumerable<FrettedInstrument.ChordStatistics> EnumerateByQuality()
        {
            List<ChordStatistics> lststat = new List<ChordStatistics>();
            Values.ForEach(s => lststat.Add(s));
            // List.Sort is not stable, so statistics with equal Quality may come out in any order.
            lststat.Sort(new StatisticsQualitySorter());
            foreach (ChordStatistics sNext in lststat)
                yield return sNext;
    }
        #region Auxilliaries
        /// <summary>
        /// Implemented sort for the ChordStatistics::Quality property
        /// </summary>
        private class StatisticsQualitySorter : IComparer<ChordStatistics>
        {
            int IComparer<ChordStatistics>.Compare(ChordStatistics x, ChordStatistics y)
            {
                float dVal = x.Quality - y.Quality;
                // Returns only the sign of the difference, e.g. 0.2 - 0.5 = -0.3 gives -1; casting
                // -0.3 to int would truncate it to 0 and call the pair equal.
                return (dVal == 0f ? 0 : (dVal < 0f?-1:1));
            }
        }
        #endregion
    }
    /// <summary>
    /// Stores all the ChordStatistics for the current corpus of text, keyed by chord name
    /// </summary>
    public class ChordArchive : SerializableDictionary<string, SignatureArchive>
    {
        public IEnumerable<Tuple<string, SignatureArchive>> EnumerateByChordType()
        {
            List<SortItem> lstsitm = new List<SortItem>();
            foreach (string sChord in Keys)
                lstsitm.Add(SortItem.MakeSortItem(sChord));
            lstsitm.Sort();
            // ChordName rebuilds the key as note plus type, so this lookup only works if that
            // concatenation reproduces the original key exactly.
            foreach (SortItem sitmNext in lstsitm)
                yield return new Tuple<string, SignatureArchive>(sitmNext.ChordName, this[sitmNext.ChordName]);
            }
        #region Subclasses
        private class SortItem : Tuple<string, int, string>, IComparable<SortItem>
        {
            public string NoteName { get { return Item1; } }
            public int TypeIndex { get { return Item2; } }
            public string ChordType { get { return Item3; } }
            public string ChordName { get { return Item1 + Item3; } }
            public SortItem(string sNote, int idx, string sType) : base(sNote, idx, sType) { }

            public static SortItem MakeSortItem(string sChordName)
            {
                string szNote, szKind;
                Scales.SplitChordString(sChordName, out szNote, out szKind, false);
                // The indexer throws if the chord-type text is not in DictChordTypes, which ends
                // the whole enumeration.
                KeyMusic.ChordType chdtyp = ChordAnalyzer.DictChordTypes[szKind];
                SortItem sitm = new SortItem(szNote, chdtyp.Index, szKind);
                return sitm;
            }
            int IComparable<SortItem>.CompareTo(SortItem other)
            {
                // Root notes compare as culture-sensitive text, e.g. "A" before "Bb" before "C",
                // not by pitch.
                int iDiff = string.Compare(NoteName, other.NoteName);
                if (iDiff != 0)
                    return iDiff;
                // Within one root note, the chord with the lower type index sorts first.
                return (TypeIndex - other.TypeIndex);
            }
        }
        #endregion
    }
}
