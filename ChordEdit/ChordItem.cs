using KeyMusic;

namespace ChordEdit
{
    /// <summary>
    /// One chord the analyzer found for a set of notes, as a list item: its name, with its score
    /// when scores are shown.
    /// </summary>
    public class ChordItem
    {
        private readonly bool bShowScores;

        public ChordAnalyzer.ChordResult Result { get; private set; }
        public string Name { get; private set; }
        public int Score { get { return Result.Score; } }
        public ChordAnalyzer.ScoreData ScoreInfo { get { return Result.ScoringData; } }
        /// <summary>Playing quality, set by the owner when a fretted chord is known.</summary>
        public float Quality { get; set; }

        public ChordItem(ChordAnalyzer.ChordResult rslt, bool bShowScores)
        {
            Result = rslt;
            Name = rslt.Result.Name(null);
            this.bShowScores = bShowScores;
        }

        /// <summary>False when the chord has no root note or no type.</summary>
        public bool GetChordInfo(out Note ntRoot, out ChordType chdType)
        {
            ntRoot = Result.Result.RootNote;
            chdType = Result.Result.Type;
            return ntRoot != null && chdType != null;
        }

        public override string ToString()
        {
            return bShowScores ? string.Format("{0} ({1})", Name, Score) : Name;
        }
    }
}
