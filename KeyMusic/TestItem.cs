/*
 * Stores a chord name with its score and scoring data, built either directly or from a
 * ChordResult, and TestItemList finds entries by that name.
 */
namespace KeyMusic
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    // Used in unit testing only
    public class TestItem
        : Tuple<string, int, ChordAnalyzer.ScoreData>
    {
        public string Chord { get { return base.Item1; } }

        public int Score { get { return base.Item2; } }

        public TestItem(string sChord, int iScore, ChordAnalyzer.ScoreData sd)
            : base(sChord, iScore, sd)
        {
            ;
        }

        /// <summary>
        /// The name comes from the result's chord via Name(null), and the ScoreData reference is
        /// shared with the result, not copied.
        /// </summary>
        public TestItem(ChordAnalyzer.ChordResult rslt)
            : base(rslt.Result.Name(null), rslt.Score, rslt.Item3)
        {
            ;
        }
    }

    public class TestItemList
        : List<TestItem>
    {
        /// <summary>
        /// Searches in order for an exact, case-sensitive name match, returning the first position
        /// found or -1 if none match.
        /// </summary>
        public int IndexOf(string sChord)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Chord == sChord)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
