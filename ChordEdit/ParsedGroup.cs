using System;
using System.Linq;
using System.Text;

using FrettedInstrument;
using KeyMusic;

namespace ChordEdit
{
    public class ParsedGroup : ReplaceableGroup
    {
    #region Attributes
        /// <summary>Tags appearing in renditions</summary>
        private static readonly char chVariant = LexicalHelpers.Token(ECharToken.VariantMark);
        private static readonly char chUserGroup = LexicalHelpers.Token(ECharToken.UserGroup);
        private static readonly string sWordBreath = "V";
        private static readonly string sWordBeat = "&#x25AA;";
        private static readonly string sWordMeasure = "|";
    #endregion

    #region Properties
        /// <summary>determines the nature of this group</summary>
        public EParsedGroup GroupType {get; private set;}
        /// <summary>the raw text of the chord group, from the source file (other than preceding tags)</summary>
        public string Group { get; private set; }
        /// <summary>the chord text, from the source file</summary>
        public string Chord { get; private set; }
        /// <summary>the chord variant text, when present in the source file</summary>
        public string Variant { get; private set; }
        /// <summary>the display frame for the chord/variant. Not initialized when intermediate groups are being parsed</summary>
        public FrameID Frame { get; private set; }
        /// <summary>indicates the issued command, if this group issued one</summary>
        public EStringToken StringToken { get; private set; }
        public bool ParseOK { get; private set; }
        public int LineNumber { get; set; }
        private static FrameDictionary Frames { get { return ChordEdit.CurrentConfiguration.Frames; } }
    #endregion

    #region Construction
        public static string MarkerString(EStringToken est)
        {
            string sRet = null;
            switch (est)
            {
                case EStringToken.LyricTagBreath: sRet = sWordBreath; break;
                case EStringToken.LyricTagBeat: sRet = sWordBeat; break;
                case EStringToken.LyricTagMeasure: sRet = sWordMeasure; break;
            }
            return sRet;
        }

        /// <summary>
        /// Basic constructor - doesn't parse
        /// </summary>
        public ParsedGroup(string sGroup, int iLineNumber):base()
        {
            // Both constructors require text that starts with '('. An empty string fails on the
            // index before this check is reached.
            if (sGroup[0] != '(')
                    throw new ApplicationException("ParsedGroup: invalid text");
            // Clear sets LineNumber to -1, so LineNumber and Group must be assigned after it.
            Clear();
            LineNumber = iLineNumber;
            Group = sGroup;
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="pgrp"></param>
        public ParsedGroup(ParsedGroup pgrp)
            : base(pgrp)
        {
            GroupType = pgrp.GroupType;
            Group = pgrp.Group;
            Chord = pgrp.Chord;
            Variant = pgrp.Variant;
            Frame = pgrp.Frame;
            StringToken = pgrp.StringToken;
            ParseOK = pgrp.ParseOK;
            LineNumber = pgrp.LineNumber;
        }
        /// <summary>
        /// This version of the constructor, does the substantive, initial parsing using the 
        /// tokenizer-generated text (everything except the preceding tags)
        /// </summary>
        public ParsedGroup(string sGroup, LyricsGenerator lygen)
            : this(sGroup, lygen.LineNumber)
        {
            // Parse needs Group set by the chained constructor, and it takes the line number from
            // lygen.
            Parse(lygen);
        }
        /// <summary>
        /// Properly display chord name, including variant
        /// </summary>
        public string ChordWithVariant
        {
            get
            {
                if (GroupType != EParsedGroup.Chord)
                    throw new ApplicationException("ParsedGroup: not a chord");
                // ChordText is the scanned text that still holds the variant. Chord alone is
                // returned only when there is no variant.
                if (string.IsNullOrEmpty(Variant))
                    return Chord;
                else
                    return ChordText;
            }
        }
        public void ResetFrame()
        {
            Frame = null;
        }
    #endregion

    #region Methods
        protected void Clear()
        {
            base.Clear();
            LineNumber = -1;

            GroupType = EParsedGroup.None;
            StringToken = EStringToken.Unknown;
            Group = null;
            Chord = null;
            Variant = null;
            Words = null;
            Frame = null;
            ParseOK = false;
        }
        protected void Parse(LyricsGenerator lygen)
        {
            // Every later step reads ChordText or Words, so Scan must run first.
            Scan(Group);

            Chord = ChordText;
            Variant = null;     // caller will look for this and adjust as appropriate
            StringToken = EStringToken.Unknown;
            GroupType = EParsedGroup.None;
            ParseOK = true;

            // User command?
            if (ChordText.Length > 0 && ChordText[0] == chUserGroup)
            {
                GroupType = EParsedGroup.User;
                Chord = ChordText.Substring(1);
                return;
            }
            // Instructions?
            StringToken = LexicalHelpers.StringToken(ChordText);
            EParsedGroup eBase;
            // Only Breath, Beat and Measure pick a marker word. Other instruction groups return
            // here and keep whatever Words Scan produced.
            if (LexicalHelpers.GroupToken(StringToken, out eBase))
            {
                EStringToken est = EStringToken.Unknown;
                GroupType = eBase;
                switch (GroupType)
                {
                    case EParsedGroup.Breath:
                    case EParsedGroup.Beat:
                    case EParsedGroup.Measure:
                        est = StringToken;
                        break;
                }
                if (est != EStringToken.Unknown)
                {
                    string szWord;
                    // A word set in the generator's properties overrides the default. If that word
                    // is missing or empty, MarkerString supplies the built-in marker.
                    if (lygen.Properties.TryGetValue(est, out szWord))
                        Words = szWord;
                    if (string.IsNullOrEmpty(Words))
                    {
                        switch (GroupType)
                        {
                            case EParsedGroup.Breath:
                            case EParsedGroup.Beat:
                            case EParsedGroup.Measure:
                                Words = MarkerString(StringToken);
                                break;
                        }
                    }
                }
                return;
            }
            // Chord
            StringToken = EStringToken.Unknown;
            Chord = ChordWithoutVariant();
            // Whitespace-only text gives a None group, and ParseOK stays true.
            GroupType = (string.IsNullOrWhiteSpace(Chord)? EParsedGroup.None : EParsedGroup.Chord);
            if (GroupType == EParsedGroup.Chord)
            {
                Variant = VariantText();
                // The frame is looked up before the chord is checked, so it does not depend on
                // whether ParseChord succeeds.
                UpdateFrame(lygen.FramesDesired);

                // Chords written in a Roman key are parsed with AllowRoman.
                ChordParser.EOptions choOpt = (lygen.WrittenKey.Key == ENoteKey.Roman ? ChordParser.EOptions.AllowRoman : ChordParser.EOptions.None);
                ParseOK = ParseChord(choOpt);
            }
        }
        /// <summary>
        /// Using the current ChordParser (if any), verify that this is a valid chord.
        /// Does nothing if this ParsedGroup is not a chord.
        /// </summary>
        protected bool ParseChord(ChordParser.EOptions chpOpt)
        {
            ChordParser chp = ChordEdit.CurrentConfiguration.GetCurrentChordParser();
            // With no parser the result is false, even for groups that are not chords. The
            // parser's error text is discarded.
            if (chp == null)
                return false;
            else if (GroupType != EParsedGroup.Chord)
                return ParseOK;
            else
            {
                string szErr;
                bool bRet = chp.Parse(Chord, chpOpt, out szErr);
                return bRet;
            }
        }
        /// <summary>
        /// change the the chord, and the chord group text, to the appropriate transposition
        /// </summary>
        public void Transpose(LyricsGenerator lygen)
        {
            if (GroupType != EParsedGroup.Chord)
                return;

            // After the chord is rewritten, ChordText becomes chord plus variant mark plus
            // variant. Group also gets the group separator and Words. For example, "G" with
            // variant "2" and words "x" becomes "G", the variant mark and "2", then the separator
            // and "x".
            if (lygen.RenderKey != lygen.WrittenKey)
            {
                // Adjust Chord
                string szTransChord = TransposeChord(lygen.WrittenKey, lygen.RenderKey, Chord);
                Chord = szTransChord;
                StringBuilder sbChordGroup = new StringBuilder();
                sbChordGroup.Append(Chord);
                if (!string.IsNullOrEmpty(Variant))
                    sbChordGroup.AppendFormat("{0}{1}", chVariant, Variant);
                ChordText = sbChordGroup.ToString();
                if (!string.IsNullOrEmpty(Words))
                    sbChordGroup.AppendFormat("{0}{1}", LexicalHelpers.Token(ECharToken.GroupSep), Words);
                Group = sbChordGroup.ToString();
                // Make sure we get a new frame
                Frame = null;
            }
            // If we are carrying the frame forward across constructs, then we transpose here,
            // but only if the frame needs to be updated
            if (Frame == null && ! KeyHolder.IsSpecial(lygen.RenderKey.Key))
                UpdateFrame(lygen.FramesDesired);
        }
        /// <summary>Get a new frame. Use the current line number to find which frameset to use</summary>
        private void UpdateFrame(bool bFrameDesired)
        {
            // Frame stays null on every early return.
            Frame = null;
            if (!bFrameDesired)
                return;
            if (string.IsNullOrWhiteSpace(Chord))
                return;
            // Chords that begin with a Roman numeral character have no fretboard diagram.
            if (KeyHolder.IsValidRomanNoteNameChar(Chord[0]))
                return;
            // LineNumber selects which frameset applies.
            Frame = Frames.FindBestMatch(Chord, Variant, LineNumber);
        }
        public override string ToString()
        {
            return Group;
        }
        public static bool VerifyParsability(string sChord, out KeyMusic.Chord chdType)
        {
            Configurator con = ChordEdit.CurrentConfiguration;

            // chdType is null on every false return.
            chdType = null;
            ChordParser chp = con.GetCurrentChordParser();
            if (chp == null)
                return false;

            // Suggestions from an earlier parse are cleared before this one.
            chp.ResetSuggestions();
            string szNote, szChordName, szMusicalChord, szVariant;
            ENoteKey eKey = ReplaceableGroup.SplitChordParts(sChord, out szNote, out szChordName, out szMusicalChord, out szVariant, false);
            // Unknown and Roman roots are rejected before the parser is called.
            if (eKey == ENoteKey.Unknown || eKey == ENoteKey.Roman)
                return false;
            string szErr = null;

            bool bRet = chp.Parse(szChordName, ChordParser.EOptions.None, out szErr);

            if (bRet)
                chdType = KeyMusic.ChordAnalyzer.SpellChord(szChordName);
            return bRet;
        }
    #endregion

    #region Framework
        /// <summary>
        /// Apply the transposition to the remaining text of a chord name. The text up to and
        /// including the first chord split character is kept unchanged; the text after it is
        /// transposed as a chord of its own.
        /// </summary>
        private static string TransposeRemains(KeyHolder khWritten, KeyHolder khRender, string sRemains)
        {
            char chSplit = LexicalHelpers.Token(ECharToken.ChordSplit);

            if (string.IsNullOrEmpty(sRemains))
                return sRemains;
            // Only the first split token is handled here. Any later ones are reached when
            // TransposeChord calls back into this method on szRight.
            int iSplit = sRemains.IndexOfAny(new char[] { chSplit });
            if (iSplit < 0)
                return sRemains;
            // For remains "m7", the split token and "E", the left part "m7" plus the split token
            // is kept, and "E" is transposed as a chord of its own.
            string szLeft = sRemains.Substring(0, iSplit+1);
            string szRight = sRemains.Substring(iSplit+1);
            szRight = TransposeChord(khWritten, khRender, szRight);

            return string.Format("{0}{1}", szLeft, szRight);
        }
        /// <summary>
        /// Do the actual transposing of the chord name. The evaluation is done 
        /// recursively for any chord components split by '/', i.e., each component 
        /// chord is transposed, preserving the '/'
        /// </summary>
        private static string TransposeChord(KeyHolder khWritten, KeyHolder khRender, string sChord)
        {
            // A null or empty chord always throws.
            if (string.IsNullOrEmpty(sChord))
                throw new ApplicationException("invalid null chord in transpose");
            // Spaces are removed first, so even an untransposed chord comes back without spaces.
            sChord = sChord.Replace(" ", "");
            // If the keys are the same or either key is Unknown, the text is returned unchanged.
            if (khRender.KeyEqual(khWritten) || khRender.Key == ENoteKey.Unknown || khWritten.Key == ENoteKey.Unknown)
                return sChord;
            ENoteKey eWrittenKey, eRenderKey, eChordKey;
            eWrittenKey = khWritten.Key;
            eRenderKey = khRender.Key;
            eChordKey = ENoteKey.Unknown;
            string szRemains;
            // The Roman key is replaced by RomanTemp only for the interval arithmetic. Naming
            // still checks khRender.Key.
            if (eRenderKey == ENoteKey.Roman)
                eRenderKey = KeyHolder.RomanTemp;
            if (eWrittenKey == ENoteKey.Roman)
            {
                eChordKey = NoteFromRomanChordName(sChord, out szRemains);
                eWrittenKey = KeyHolder.RomanTemp;
            }
            else
                eChordKey = NoteFromChordName(sChord, out szRemains);
            // If no root note is recognised, the text is returned unchanged.
            if (eChordKey == ENoteKey.Unknown)
                return sChord;
            ENoteKey eRetKey = KeyHolder.Transpose(eChordKey, eWrittenKey, eRenderKey);
            string szNote;
            if (khRender.Key != ENoteKey.Roman)
            {
                KeyHolder khTemp = new KeyHolder(eRetKey, khRender.Sharped);
                KeyMusic.Note nt = new KeyMusic.Note(KeyHolder.Convert(eRetKey));
                szNote = khRender.Info().NoteName(nt);
            }
            else
                szNote = KeyHolder.RomanNoteName(eRetKey);
            // The original key holders are passed on, so each split component gets the same Roman
            // handling.
            szRemains = TransposeRemains(khWritten, khRender, szRemains);
            sChord = string.Format("{0}{1}", szNote, szRemains);
            return sChord;
        }
    #endregion
    }
}
