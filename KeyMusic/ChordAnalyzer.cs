namespace KeyMusic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Diagnostics;

    /// <summary>
    /// Performs chord analysis and spelling.  Usage limitations:  testing functions are static and as such, cannot be run concurrently.  Moreover, the user must decide if it is safe to run multiple
    /// testing methods concurrently - this depends on access to the ChordTypeDictionary.  Run-time resolution of chord types and spelling has no such limitations.
    /// </summary>
    public static class ChordAnalyzer
    {
        /// <summary>Function type for application-provided verifier to resolve errors during chord type measurement.</summary>
        /// <param name="cType">Supplies the ChordType being tested.</param>
        /// <param name="sRoot">Supplies the string name of the chord root.</param>
        /// <returns>Returns true if the chord type passes verification.</returns>
        public delegate bool ChordTypeVerifier(ChordType cType, string sRoot);

        /// <summary>
        /// Function type for handler of warning messages relating to ChordType.
        /// </summary>
        /// <param name="sWarning">Supplies the warning message.</param>
        public delegate void WarningHandler(string sWarning);

        /// <summary>Holds statistical data for each key-of-A transposition when scoring chords.</summary>
        public class ScoreData
        {
            /// <summary>The number of notes to be analyzed.</summary>
            public int TestChordNoteCount { get; set; }

            /// <summary>The number of notes in the chord being tested.</summary>
            public int ChordTypeNoteCount { get; set; }

            /// <summary>The number of notes that are not in the key (if key is supplied as a hint).</summary>
            public int NotesNotInKey { get; set; }

            /// <summary>The number of notes that match.</summary>
            public int MatchTones { get; set; }

            /// <summary>
            /// The number of notes that are optional and absent.
            /// </summary>
            public int OptionalTonesAbsent { get; set; }

            /// <summary>Measures of the rarity of the chord tested.</summary>
            public int Rarity { get; set; }

            /// <summary>
            /// The number of notes that are extra but allowed.
            /// </summary>
            public int ExtraTonesIgnored { get; set; }

            /// <summary>True of the root note is present.</summary>
            public bool RootPresent { get; set; }

            /// <summary>True if the fifth is present.  Fifth that are flatted (diminished) or sharped (augmented) must match the given type for this to be true.</summary>
            public bool FifthPresent { get; set; }

            /// <summary>Nots present in chord type but missing in test (string).</summary>
            public string NotesMissing { get; set; }

            /// <summary>Nots present in test but extra (string).</summary>
            public string NotesExtra { get; set; }

            /// <summary>
            /// Initializes ScoreData.
            /// </summary>
            public ScoreData()
            {
                this.Clear();
            }

            /// <summary>
            /// Clears this ScoreData to default.
            /// </summary>
            public void Clear()
            {
                // Every count starts at zero so a reused ScoreData carries nothing over from the
                // previous chord type or transposition.
                this.Rarity = this.TestChordNoteCount = this.ChordTypeNoteCount = this.MatchTones = 0;
                // -1 marks "no key hint"; ScoreChord only charges the not-in-key penalty when this
                // is above zero, so a cleared record adds nothing for the key.
                this.NotesNotInKey = -1;
                this.RootPresent = this.FifthPresent = false;
                this.NotesExtra = this.NotesMissing = null;
                this.OptionalTonesAbsent = ExtraTonesIgnored = 0;
            }

            /// <summary>
            /// Initializes this ScoreData by copying it from another.
            /// </summary>
            /// <param name="sd">Supplies the data to be copied.</param>
            public ScoreData(ScoreData sd)
                : this()
            {
                // Copies each field one by one; a new field added to ScoreData must also be copied
                // here, or results stored from AnalyzeAndScore lose it.
                this.TestChordNoteCount = sd.TestChordNoteCount;
                this.ChordTypeNoteCount = sd.ChordTypeNoteCount;
                this.NotesNotInKey = sd.NotesNotInKey;
                this.MatchTones = sd.MatchTones;
                this.Rarity = sd.Rarity;
                this.RootPresent = sd.RootPresent;
                this.FifthPresent = sd.FifthPresent;
                this.NotesMissing = sd.NotesMissing;
                this.NotesExtra = sd.NotesExtra;
                this.ExtraTonesIgnored = sd.ExtraTonesIgnored;
                this.OptionalTonesAbsent = sd.OptionalTonesAbsent;
            }
        }

        /// <summary>Weight values by which analysis scores are multiplied for tuning purposes.</summary>
        public class ScoringWeights
        {
            /// <summary>Supplies the tuning weight for notes seen in the test chord but not in the template chord.</summary>
            public int PenaltyExtraTonesInTest { get; set; }

            /// <summary>Supplies the tuning weight for notes seen in the chord template, but not in the test chord.</summary>
            public int PenaltyMissingTonesInType { get; set; }

            /// <summary>Supplies the tuning weight for missing root notes.  Note that bass note is not evaluated at this time.</summary>
            public int PenaltyRootMissing { get; set; }

            /// <summary>Supplies the tuning weight for rarity.</summary>
            public int Rarity { get; set; }

            /// <summary>Supplies tuning weight for missing voice in fifth (sharp/flat affects analysis).</summary>
            public int PenaltyFifthNotPresent { get; set; }

            /// <summary>Supplies the tuning weight for notes that are not in the key but the key has been supplied as a hint.</summary>
            public int PenaltyNotesNotInKey { get; set; }

            /// <summary>
            /// Supplies the tuning weight for extra notes that are not count as mismatches.
            /// </summary>
            public int PenaltyExtraTonesIgnored { get; set; }

            /// <summary>
            /// Initializes this object and sets it to default weights.
            /// </summary>
            public ScoringWeights()
            {
                // Extra tones cost more than missing tones (450 against 300), so a chord type that
                // leaves out one played note ranks below one that lacks one of its own notes. With
                // a dozen test notes these scores stay far below int overflow.
                this.PenaltyExtraTonesInTest = 450;
                this.PenaltyMissingTonesInType = 300;
                this.PenaltyRootMissing = 10;
                this.Rarity = 10;
                this.PenaltyFifthNotPresent = 40;
                this.PenaltyNotesNotInKey = 30;
                this.PenaltyExtraTonesIgnored = 10;
            }

            // Carefully compute score according to formula based on instance figures-of-merit and weights.
            // Low return values are better assessments, and 0 means a perfect match.
            public int ScoreChord(ScoreData sd, System.Text.StringBuilder sbExplain = null)
            {
                int iResult = 0;

                // Tones in the test but not in the type, not counting the ones excused as extra
                // but allowed. For example, 5 test notes with 3 matches and 1 excused gives 1 ×
                // 450.
                int count = sd.TestChordNoteCount - sd.MatchTones - sd.ExtraTonesIgnored;
                iResult = this.AssessCount(iResult, PenaltyExtraTonesInTest, count, "Notes present but not in chord", sbExplain);

                iResult = this.AssessCount(iResult, PenaltyExtraTonesIgnored, sd.ExtraTonesIgnored, "Notes extra but allowed", sbExplain);

                // Template tones absent from the test, not counting the optional ones that are
                // absent. For example, a 6-note type with 4 matches and 1 optional tone absent
                // gives 1 × 300.
                count = sd.ChordTypeNoteCount - sd.MatchTones - sd.OptionalTonesAbsent;
                iResult = this.AssessCount(iResult, PenaltyMissingTonesInType, count, "Missing tones in chord", sbExplain);
                // AssessBoolean charges its penalty when the value is false, so both "present"
                // flags cost their weight only when the note is absent.
                iResult = this.AssessBoolean(iResult, PenaltyFifthNotPresent, sd.FifthPresent, "Fifth present", sbExplain);
                iResult = this.AssessBoolean(iResult, PenaltyRootMissing, sd.RootPresent, "Root present", sbExplain);

                iResult = this.AssessCount(iResult, Rarity, sd.Rarity, "Rarity of chord type", sbExplain);
                // Leaves out the key term when NotesNotInKey is -1 (no hint) or 0, so a key hint
                // can only raise a score and never lower it.
                if (sd.NotesNotInKey > 0)
                {
                    iResult = this.AssessCount(iResult, PenaltyNotesNotInKey, sd.NotesNotInKey, "Notes not in key", sbExplain);
                }
                return iResult;
            }

            /// <summary>
            /// Adds the penalty once when bValue is false. The trace line is written whatever the
            /// outcome, so an explanation lists every factor.
            /// </summary>
            private int AssessBoolean(int iScoreIn, int iPenalty, bool bValue, string sText, System.Text.StringBuilder sb)
            {
                int iResult = iScoreIn;
                if (!bValue)
                {
                    iResult += iPenalty;
                }

                if (sb != null)
                {
                    sb.AppendFormat(
                        "Score in: {0}. {1}, value: {2}, penalty: {3}. Score out: {4}.\r\n",
                        iScoreIn,
                        sText,
                        bValue,
                        iPenalty,
                        iResult);
                }

                return iResult;
            }

            /// <summary>
            /// Linear penalty: value × weight. A zero count still writes an explanation line.
            /// </summary>
            private int AssessCount(int iScoreIn, int iPenalty, int iValue, string sText, System.Text.StringBuilder sb)
            {
                int iResult = iScoreIn;
                iResult += (iValue * iPenalty);

                if (sb != null)
                {
                    sb.AppendFormat(
                        "Score in: {0}. {1}, value: {2}, penalty: {3}. Score out: {4}.\r\n",
                        iScoreIn,
                        sText,
                        iValue,
                        iPenalty,
                        iResult);
                }

                return iResult;
            }
        }

        /// <summary>
        /// Represents one individual chord analysis result. Comparable instances satisfy a less-than relationship between lower and higher scores.
        /// </summary>
        public class ChordResult 
            : Tuple<int, Chord, ScoreData>,
            IComparable<ChordResult>
        {
            /// <summary>Computed chord.</summary>
            public Chord Result
            {
                get
                {
                    return base.Item2;
                }
            }

            /// <summary>Score for this chord result (lower value means a better match).</summary>
            public int Score
            {
                get
                {
                    return base.Item1;
                }
            }

            /// <summary>Scoring data associated with this chord result.</summary>
            public ScoreData ScoringData
            {
                get
                {
                    return base.Item3;
                }
            }

            /// <summary>Creates one instance of data associated with a single chord analysis.</summary>
            /// <param name="scr">Score.</param>
            /// <param name="ch">The chord analyzed.</param>
            /// <param name="sd">Scoring metrics associated with the chord analysis.</param>
            public ChordResult(int scr, Chord ch, ScoreData sd)
                : base(scr, ch, sd)
            {
                ;
            }

            /// <summary>
            /// Tests this object with another for tie, greater, less.
            /// </summary>
            /// <param name="other"></param>
            /// <returns>Returns less than, equal to or greater than based on score value.</returns>
            public int CompareTo(ChordResult other)
            {
                // Subtraction is enough because scores are small non-negative sums. Lower scores
                // sort first, so List.Sort puts the best match at index 0.
                return this.Score - other.Score;
            }

            /// <summary>
            /// Returns a string representation of this object. Useful for debug purposes when testing library.
            /// </summary>
            /// <returns>Returns a string representation of this object.</returns>
            public override string ToString()
            {
                // The closing parenthesis is missing from this format. Only the debug text is
                // affected.
                return string.Format("({0}, {1}", this.Result.ToString(), this.Score);
            }
        }

        /// <summary>A dictionary whose keys are the string names of ChordType objects.</summary>
        public static Dictionary<string, ChordType> DictChordTypes;

        #region Chord Types
        /// <summary>
        /// Define all major and minor (dominant-type) chord types here.
        /// </summary>
        private static ChordType[] ChordTypes =
        {
            new ChordType("", new ERoman[] { ERoman.I, ERoman.III, ERoman.V }),
            new ChordType("m", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.V }),
            new ChordType("7", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VIs }),
            new ChordType("Maj7", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VII }),
            new ChordType("m7", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.V, ERoman.VIs }),
            new ChordType("6", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VI }, new ERoman[]{ERoman.V}),
            new ChordType("m6", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.V, ERoman.VI }, new ERoman[]{ERoman.V}),
            new ChordType("9", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VIs, ERoman.II }),
            new ChordType("m9", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.V, ERoman.VIs, ERoman.II }),
            new ChordType("Maj9", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VII, ERoman.II }),
            new ChordType("13", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VIs, ERoman.II, ERoman.VI }, new ERoman[]{ERoman.II}),
            new ChordType("11", new ERoman[] { ERoman.I, ERoman.VIs, ERoman.II, ERoman.IV }, new ERoman[]{ERoman.II}),
            new ChordType("m11", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.IV, ERoman.VIs }),
            new ChordType("Maj13", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VII, ERoman.VI }),
            new ChordType("sus4", new ERoman[] { ERoman.I, ERoman.IV, ERoman.V }),
            new ChordType("aug", new ERoman[] { ERoman.I, ERoman.III, ERoman.Vs }),
            new ChordType("dim", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.IVs, ERoman.VI }),
            new ChordType("7b5", new ERoman[] { ERoman.I, ERoman.III, ERoman.IVs, ERoman.VIs }),
            new ChordType("7b9", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VIs, ERoman.Is }),
            new ChordType("9b5", new ERoman[] { ERoman.I, ERoman.III, ERoman.IVs, ERoman.VIs, ERoman.II }),
            new ChordType("9#5", new ERoman[] { ERoman.I, ERoman.III, ERoman.Vs, ERoman.VIs, ERoman.II }),
            new ChordType("mb5", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.IVs }),
            new ChordType("m7b5", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.IVs, ERoman.VIs }),
            new ChordType("7#5", new ERoman[] { ERoman.I, ERoman.III, ERoman.Vs, ERoman.VIs }),
            new ChordType("7#9", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VIs, ERoman.IIs }),
            new ChordType("m#5", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.Vs }),
            new ChordType("m7#5", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.Vs, ERoman.VIs }),
            new ChordType("m6b5", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.IVs, ERoman.VI }),
            new ChordType("m9b5", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.IVs, ERoman.VIs, ERoman.II }),
            new ChordType("add2", new ERoman[] { ERoman.I, ERoman.II, ERoman.III, ERoman.V }),
            new ChordType("m7b9", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.V, ERoman.VIs, ERoman.Is }),
            new ChordType("m6b9", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.VI, ERoman.Is }),
            new ChordType("7sus4", new ERoman[] { ERoman.I, ERoman.IV, ERoman.V, ERoman.VIs }),
            new ChordType("m13", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.V, ERoman.VIs, ERoman.VI }),
            new ChordType("mMaj7", new ERoman[] { ERoman.I, ERoman.IIs, ERoman.V, ERoman.VII }),
            new ChordType("9#11", new ERoman[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VIs, ERoman.II, ERoman.IVs }),
            new ChordType("7#5#9", new ERoman[] { ERoman.I, ERoman.III, ERoman.Vs, ERoman.VIs, ERoman.IIs }),
        };
        #endregion

        /// <summary>The ScoringWeights which are used to tune chord analysis.</summary>
        public static ScoringWeights Weights { get; set; }

        /// <summary>
        /// Initializes static data for ChordAnalyzer.
        /// </summary>
        static ChordAnalyzer()
        {
            Weights = new ScoringWeights();
            ChordAnalyzer.ResetDefaultChordTypes();
        }

        /// <summary>
        /// Produces a signature on startup.
        /// </summary>
        /// <returns>Returns a signature which should be fixed on each build. The signature can change if chord types are changed.</returns>
        public static long ChordTypeSignature()
        {
            // The hash depends on type names, on the bit values of the tones and on the optional
            // tones, visited in sorted name order so that dictionary order has no effect.
            // Arithmetic is unsigned and wraps, so overflow is part of the result.
            uint sig = 1;
            List<string> lstNames = new List<string>();
            foreach (ChordType value in DictChordTypes.Values)
            {
                lstNames.Add(value.TypeName);
            }
            lstNames.Sort();
            foreach (string name in lstNames)
            {
                ChordType ct = DictChordTypes[name];
                // Shifts once for each character of the name, so the name's length, and not its
                // content, affects the signature.
                foreach (char ch in name)
                {
                    sig >>= 1;
                }

                int iValue = ct.Notes.Value;
                sig *= (uint)iValue;
                if (ct.OptionalTones != null && ct.OptionalTones.Length > 0)
                {
                    Chord chOptional = new Chord(ct.OptionalTones);
                    sig *= (uint)chOptional.Value;
                }
                sig >>= 1;
            }

            return sig;
        }

        /// <summary>
        /// Scores chord data using the current weights and optionally explains the score, including the extra and missing notes.
        /// </summary>
        /// <param name="sd">Supplies the scoring data.</param>
        /// <param name="sbExplain">If not null, receives an explanation of the score.</param>
        /// <returns>Returns the score (lower value means a better match).</returns>
        public static int ScoreChord(ScoreData sd, StringBuilder sbExplain = null)
        {
            if (Weights == null)
            {
                throw new ApplicationException("ChordAnalyzer: missing weights in ScoreChord");
            }

            // The weighted explanation is written first, and the extra and missing note lists are
            // appended after it.
            int iScore = Weights.ScoreChord(sd, sbExplain);
            if (sbExplain != null)
            {
                if (!string.IsNullOrEmpty(sd.NotesExtra))
                {
                    sbExplain.AppendFormat("Extra notes: {0}. ", sd.NotesExtra);
                }

                if (!string.IsNullOrEmpty(sd.NotesMissing))
                {
                    sbExplain.AppendFormat("Missing notes: {0}. ", sd.NotesMissing);
                }
            }

            return iScore;
        }

        /// <summary>
        /// Returns a user-friendly explanation for the chord result by explaining the scoring and transposition values.
        /// </summary>
        /// <param name="chdres">Supplies a chord result (score, chord, and auxiliary scoring data).</param>
        /// <returns>Returns a string explanation for debug or log purposes.</returns>
        public static string GetChordResultExplanation(ChordResult chdres)
        {
            StringBuilder sbMessage = new StringBuilder();
            // Scores again using the current Weights and keeps only the explanation text. If the
            // weights changed after analysis, this text can disagree with chdres.Score.
            Weights.ScoreChord(chdres.ScoringData, sbMessage);
            return sbMessage.ToString();
        }

        /// <summary>
        /// Performs verification on chord types using the supplied verification function. Uses the function to validate the chord type for a list of common roots.
        /// Note that this function only informs the user of anomalies - it does not prevent transposition situations that might occur at run-time.
        /// </summary>
        /// <param name="ctv">Verification function.</param>
        /// <param name="bPrune">If true, remove chord types from the chord type dictionary having issues outlined by the callback.</param>
        public static int VerifyChordTypes(ChordTypeVerifier ctv, bool bPrune = true)
        {
            List<string> lstToRemove = new List<string>();
            foreach (string name in DictChordTypes.Keys)
            {
                ChordType ct = DictChordTypes[name];
                // Asks the callback about every common root. The first failure records the type
                // once and stops checking that type, so no duplicate names are queued for removal.
                foreach (string sRoot in Scales.DictNoteCommon.Values)
                {
                    bool b0 = ct.Verify();
                    bool b1 = ctv(ct, sRoot);
                    if (!b0 || !b1)
                    {
                        System.Diagnostics.Trace.WriteLine(string.Format("ChordAnalyzer warning: chord type '{0}' failed verification.", ct.TypeName));
                        lstToRemove.Add(ct.TypeName);
                        break;
                    }
                }
            }

            if (bPrune)
            {
                // Keys are removed after the loop, because changing DictChordTypes while iterating
                // over its keys would throw.
                foreach (string key in lstToRemove)
                {
                    DictChordTypes.Remove(key);
                }
            }

            return lstToRemove.Count;
        }

        /// <summary>
        /// Builds a dictionary of chord types.
        /// </summary>
        /// <param name="ieTypes">Supplies an enumerable list of chord types, meant to be passed in from either a static member or from an XML file.</param>
        /// <param name="warnHand">A callback expected to handle warning messages.  If null, warning messages are logged in application debug output.</param>
        /// <returns>Returns a dictionary of chord types.</returns>
        private static Dictionary<string, ChordType> BuildChordTypeDictionary(
            IEnumerable<ChordType> ieTypes,
            WarningHandler warnHand = null)
        {
            Dictionary<string, ChordType> dictTypes = new Dictionary<string, ChordType>();
            int index = 0;
            Chord chThird;
            Note noteThird;
            ChordType.EVoiceType voice;
            foreach (ChordType ct in ieTypes)
            {
                // Repair rebuilds Notes from Tones. Types loaded from XML have Notes ignored by
                // the serializer, so this step must come before any use of Notes.
                ct.Repair();
                if (!ct.GetThird(out voice, out chThird, out noteThird))
                {
                    string sMsg = string.Format("ChordAnalyzer warning: chord type {0} has no third.", ct.TypeName);
                    if (warnHand != null)
                    {
                        warnHand(sMsg);
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine(sMsg);
                    }
                }

                if (ct.HasOptionalTones)
                {
                    string sMsg = string.Format("ChordAnalyzer warning: chord type {0} has {1} optional notes.", ct.TypeName, ct.OptionalTones.Length);
                    if (warnHand != null)
                    {
                        warnHand(sMsg);
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine(sMsg);
                    }
                }

                // Duplicates are compared by tone bit value and only reported; the later type is
                // still added. Types with the same name overwrite one another, though each still
                // uses up an index.
                foreach (ChordType pct in dictTypes.Values)
                {
                    if (pct.Notes.Value == ct.Notes.Value)
                    {
                        string sMsg = string.Format("ChordAnalyzer warning: chord types {0} and {1} are identical.", pct.TypeName, ct.TypeName);
                        if (warnHand != null)
                        {
                            warnHand(sMsg);
                        }
                        else
                        {
                            System.Diagnostics.Trace.WriteLine(sMsg);
                        }
                    }
                }

                // Indices start at 1 in input order. Rarity throws below 1 and grows with this
                // index, so the input order is also the popularity order.
                ct.Index = ++index;
                dictTypes[ct.TypeName] = ct;
            }

            return dictTypes;
        }

        public static void LoadChordTypes(IEnumerable<ChordType> ieTypes, WarningHandler warnHand = null)
        {
            ChordAnalyzer.DictChordTypes = ChordAnalyzer.BuildChordTypeDictionary(ieTypes, warnHand);
        }

        /// <summary>
        /// Loads the dictionary of chord type.
        /// </summary>
        /// <returns>Returns dictionary of built-in chord types.</returns>
        public static Dictionary<string, ChordType> DefaultChordTypesDictionary()
        {
            return ChordAnalyzer.BuildChordTypeDictionary(ChordAnalyzer.ChordTypes);
        }

        public static void ResetDefaultChordTypes(WarningHandler warnHand = null)
        {
            ChordAnalyzer.LoadChordTypes(ChordAnalyzer.ChordTypes, warnHand);
        }
        /// <summary>
        /// Enumerates current ChordType objects sorted by SortValue.
        /// </summary>
        /// <param name="bClone">If true (default) return new list of clones of the underlying ChordType objects, otherwise returns the underlying objects themselves.</param>
        /// <returns>Returns a list of ChordTypes sorted by SortValue.</returns>
        public static List<ChordType> ChordTypeList(bool bClone)
        {
            // Cloning re-runs Repair, so callers can edit the copies without changing the live
            // dictionary.
            List<ChordType> lstChordTypes = (bClone) ?
                new List<ChordType>(DictChordTypes.Values.Select(x => new ChordType(x))) :
                new List<ChordType>(DictChordTypes.Values);

            lstChordTypes.Sort();
            return lstChordTypes;
        }

        /// <summary>
        /// A highly-optimized chord analysis and spelling function using a dictionary lookup by root note and chord type name. See SpellChord for a definition of chord notations. This function
        /// may return null if the chord type cannot be identified, so users must check for nulls.  If a non-null is returned, the chord type is definitely valid and the chord spelled.
        /// </summary>
        /// <param name="sChordName">Supplies the chord name.</param>
        /// <returns>Returns a newly-allocated Chord object or null.</returns>
        public static Chord SpellChord(string sChordName)
        {
            string sChordType;
            string sRoot;
            Note ntRoot = Scales.SplitChordString(sChordName, out sRoot, out sChordType, false);
            if (null == ntRoot)
            {
                return null;
            }

            ChordType ctype;
            // An empty type string finds the major type, whose name is "".
            if (!DictChordTypes.TryGetValue(sChordType, out ctype))
            {
                return null;
            }

            Chord ch = new Chord(ctype.Notes);
            ch.Type = ctype;
            // Spelled from A and then moved by the root's value, as every type is stored relative
            // to A.
            ch.TransposeRelative(ntRoot.Value);
            return ch;
        }

        /// <summary>
        /// Primary entry point for chord analysis. Analyze, score and spell chords from a list of notes, which must be in the key of A. Returns data sorted from best possible analysis
        /// to least.
        /// </summary>
        /// <param name="lstNotes">Supplies the chord to analyze.</param>
        /// <param name="keyHint">If present, supplies the assumed key in which the chord appears.</param>
        /// <returns>Returns the list of all spellings, sorted best possible spelling to least.</returns>
        public static List<ChordResult> AnalyzeAndScore(List<string> lstNotes, KeyInfo keyHint = null)
        {
            if (!Scales.ValidateNotes(lstNotes))
            {
                return null;
            }

            Chord ch = new Chord(lstNotes);
            return ChordAnalyzer.AnalyzeAndScore(ch, keyHint);
        }

        /// <summary>
        /// Primary entry point for chord analysis. Analyze, score and spell chords from a NoteList, which must consist of Note objects in the key of A. Returns data sorted 
        /// from best possible analysis to least.
        /// </summary>
        /// <param name="lstNotes">Supplies the notes representing the chord to analyze.</param>
        /// <param name="keyHint">If present, supplies the assumed key in which the chord appears.</param>
        /// <returns>Returns the list of all spellings, sorted best possible spelling to least.</returns>
        public static List<ChordResult> AnalyzeAndScore(NoteList lstNotes, KeyInfo keyHint = null)
        {
            Chord ch = new Chord(lstNotes);
            return ChordAnalyzer.AnalyzeAndScore(ch, keyHint);
        }

        /// <summary>
        /// Primary entry point for chord analysis. Analyze, score and spell chords from a chord object, which must hold notes in the key of A. Returns data sorted from best 
        /// possible analysis to least.
        /// </summary>
        /// <param name="ch">Supplies the chord to analyze.</param>
        /// <param name="keyHint">If present, supplies the assumed key in which the chord appears.</param>
        /// <returns>Returns the list of all spellings, sorted best possible spelling to least.</returns>
        public static List<ChordResult> AnalyzeAndScore(Chord ch, KeyInfo keyHint = null)
        {
            if (ChordAnalyzer.Weights == null)
            {
                throw new ApplicationException("ChordAnalyzer.AnalyzeAndScore: missing weights.");
            }

            List<ChordResult> lstResults = new List<ChordResult>();
            // Fewer than three notes are never analyzed. An empty list is returned rather than
            // null; only the string overload returns null, on invalid notes.
            if (ch.Count() < 3)
            {
                return lstResults;
            }

            // A working copy whose notes are shifted by one semitone per pass. Its root label
            // starts at A and steps by -1 each pass (+1 with the notes, then -2), and the loop
            // stops when that value comes back to 1, after twelve passes.
            Chord ch0 = new Chord(ch);
            ch0.RootNote = new Note(EKeyNote.A);
            ch0.Type = null;

            Note fiveA = new Note(EKeyNote.A);
            int key = 0;
            ScoreData sd = new ScoreData();
            do
            {
                // The loop walks DictChordTypes, the types in force (built-in or loaded), and
                // Rarity relies on the Index that building the dictionary set on them.
                foreach (ChordType ctype in DictChordTypes.Values)
                {
                    ChordType.EVoiceType voiceFifth;
                    Chord chFifth;
                    Note noteFifth;
                    bool bFifth = ctype.GetFifth(out voiceFifth, out chFifth, out noteFifth);
                    if (!bFifth)
                    {
                        // A type with no fifth voice is compared against a natural fifth over A, its
                        // root in the shifted frame, and only so that such a note counts as excused extra.
                        noteFifth = new Note(fiveA);
                        noteFifth.TransposeRelative(ERoman.V);
                    }

                    // Moves the fifth back by the current shift, so it is in the same frame as the
                    // extra-note chord that is transposed by -key below.
                    noteFifth.Transpose(-key);

                    sd.Clear();
                    sd.Rarity = ctype.Rarity();
                    sd.TestChordNoteCount = ch0.Count();
                    sd.ChordTypeNoteCount = ctype.Notes.Count();
                    sd.MatchTones = IntSet.Count(ctype.Notes.Value & ch0.Value);

                    // Fewer than three shared tones never produce a result, so a type is never put
                    // forward on one or two matching notes.
                    if (sd.MatchTones >= 3)
                    {
                        // Test notes not in the type: the value minus the shared bits, which is
                        // the same as clearing them.
                        int val = ch0.Value - (ch0.Value & ctype.Notes.Value);
                        if (val > 0)
                        {
                            Chord chNotesExtra = new Chord(val);
                            chNotesExtra.Transpose(-key);
                            sd.NotesExtra = chNotesExtra.NotesToString(Scales.ENoteNames.Common);

                            if (!bFifth)
                            {
                                if (chNotesExtra.Contains(noteFifth))
                                {
                                    ++sd.ExtraTonesIgnored;
                                }
                            }
                        }

                        // calculate the number of optional tones absent.
                        IntSet missingIntSet = new IntSet(ctype.Notes.Value - (ch0.Value & ctype.Notes.Value));
                        if (missingIntSet.Value > 0)
                        {
                            Chord missingChordNotes = new Chord(missingIntSet);
                            missingChordNotes.Transpose(-key);
                            Chord origMissingChord = new Chord(missingChordNotes);
                            Chord chOptional = new Chord(ctype.OptionalTones);
                            chOptional.Transpose(-key);
                            // OR, then subtract, clears the optional bits. What remains are the
                            // required tones that are missing.
                            missingChordNotes.Value |= chOptional.Value;
                            missingChordNotes.Value -= chOptional.Value;
                            if (missingChordNotes.Value > 0)
                            {
                                sd.NotesMissing = missingChordNotes.NotesToString(Scales.ENoteNames.Common);
                            }
                            else
                            {
                                // Optional tones absent are counted only when no required tone is
                                // missing; otherwise the NotesMissing text carries the gap and
                                // this stays zero.
                                int iOptionalMiss = chOptional.Value & origMissingChord.Value;
                                sd.OptionalTonesAbsent = IntSet.Count(iOptionalMiss);
                            }
                        }

                        // The type's root lies at A in the shifted frame, so the A bit of ch0
                        // tells whether the root is present.
                        sd.RootPresent = (ch0.Value & fiveA.Value) > 0;
                        Chord chThird;
                        Note ntThird;
                        ChordType.EVoiceType voiceThird;
                        bool bThird = ctype.GetThird(out voiceThird, out chThird, out ntThird);
                        // Types without a third, and tests containing the type's third, go
                        // forward. A type with a third that is absent yields no result at all.
                        if (false == bThird || 0 != (chThird.Value & ch0.Value))
                        {
                            sd.FifthPresent = true;
                            if (voiceFifth != ChordType.EVoiceType.None)
                            {
                                sd.FifthPresent = (chFifth.Value & ch0.Value) > 0;
                                switch (voiceFifth)
                                {
                                    case ChordType.EVoiceType.Flatted:
                                    case ChordType.EVoiceType.Sharped:
                                        if (!sd.FifthPresent)
                                        {
                                            // An altered fifth (b5 or #5) must be present in the
                                            // test, or the type is skipped. Here continue moves on
                                            // to the next chord type.
                                            continue;
                                        }
                                        break;
                                }
                            }

                            // The result keeps the player's original notes and receives the type
                            // and the shifted root label of this pass.
                            Chord chTransposed = new Chord(ch);
                            chTransposed.RootNote = new Note(ch0.RootNote);
                            chTransposed.Type = ctype;

                            if (keyHint != null)
                            {
                                // Counted from the unshifted notes against the key, so the hint is
                                // compared with the notes as given.
                                sd.NotesNotInKey = IntSet.Count(chTransposed.Value) - IntSet.Count(keyHint.Notes.Value & chTransposed.Value);
                            }
                            else
                            {
                                sd.NotesNotInKey = -1;
                            }

                            // sd is reused on every pass, so each result takes its own copy.
                            ChordAnalyzer.ScoreData sdt = new ScoreData(sd);
                            int iScore = ChordAnalyzer.Weights.ScoreChord(sdt);
                            ChordResult rslt = new ChordResult(iScore, chTransposed, sdt);
                            lstResults.Add(rslt);
                        }
                    }
                }

                // loop in increments of half steps
                key += 1;
                ch0.Transpose(1);
                // The root label moves the other way from the notes, so that the label keeps
                // naming the type's root in the original notes.
                ch0.RootNote.Transpose(-2);
            } while (1 != ch0.RootNote.Value);

            lstResults.Sort();
            return lstResults;
        }
    }
}
