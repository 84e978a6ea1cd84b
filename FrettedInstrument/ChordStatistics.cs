using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using KMNote = KeyMusic.Note;
using KMChord = KeyMusic.Chord;
using KMNoteList = KeyMusic.NoteList;
using System;


namespace FrettedInstrument
{
    /// <summary>
    /// Comprehensize statistics for a chord.  The initial set is assigned with a single constructor.  
    /// The ScorePhaseTwo() function then adjusts all statistics depending 
    /// on the type of chord (knowledge of root, interval spacing etc.) 
    /// 
    /// The chord quality calculation uses a set of parameters that may be set 
    /// through calls to SetAssessments.
    /// </summary>
    #region Class ChordStatistics
    [System.Serializable()]
    public class ChordStatistics
    {
        /// <summary>
        ///  Assesment parameters for current tuning.
        /// </summary>
        static private QualityAssessmentParameters qapCurrent = null;

        /// <summary>
        ///  The global set of parameter sets
        /// </summary>
        static private AssessmentGroupDictionary Groups = null;

        /// <summary>
        /// Storage spcae for an evaluation trace (chord formation).
        /// </summary>
        public StringBuilder TraceText;

        /// <summary>
        /// Penalties per finger required
        /// </summary>
        static private int[] aiFingersRequiredPenalty = { 
                 0, 1, 2, 5, 8, 20};

        /// <summary>
        /// Current qa parameters
        /// </summary>
        static public QualityAssessmentParameters Parameters
        {
            // Throws rather than returning null, so every caller of GetParameter fails loudly if
            // the static constructor's defaults were replaced by a failed SetAssessments.
            get { 
                if (qapCurrent == null)
                {
                    throw new System.ApplicationException("ChordStatistics.Parameters: parameters not set");
                }

                return qapCurrent; 
            }
        }

        /// <summary>
        /// The name of the group guiding current assessment parameters.
        /// </summary>
        static public string CurrentParameterGroupName { get; private set; }

        /// <summary>
        /// Return a deep clone of the parameter groups
        /// </summary>
        /// <returns></returns>
        static public AssessmentGroupDictionary CloneCurrentParameterGroups()
        {
            // Returns a copy, so callers may edit the result and hand it back through
            // SetAssessments without disturbing the active groups until then.
            return Groups.Clone();
        }

        /// <summary>
        ///  Construct the default parameter groups to be stored at class construction.
        /// </summary>
        static ChordStatistics()
        {
            // Runs once per AppDomain before any static member is used, so Parameters is non-null
            // from the first access unless a later SetAssessments fails partway.
            InitalizeDefaultParameters();
        }

        /// <summary>
        ///  Set Parameters and Groups to all defaults.
        /// </summary>
        static public void InitalizeDefaultParameters()
        {
            // Setup the default assessment parameters
            qapCurrent = QualityAssessmentParameters.DefaultParameters();
            // The default set becomes the only group, and its name becomes the current group name,
            // so GetAssessments always has at least one entry after initialization.
            Groups = new AssessmentGroupDictionary();
            Groups.Add(Parameters);
            CurrentParameterGroupName = qapCurrent.Name;
        }

        /// <summary>
        /// Return the full dictionary of available parameter groups, along with the name 
        /// of the currently active group.
        /// </summary>
        /// <param name="sCurrentGroupName"></param>
        /// <returns></returns>
        static public AssessmentGroup GetAssessments(out string sCurrentGroupName)
        {
            DisplayAssessmentState("GetAssessments");

            sCurrentGroupName = CurrentParameterGroupName;
            return Groups.GetGroupList();
        }

        /// <summary>
        /// Set the dictionary of available parameter groups (from this, the ChordStatistics instance may select any of them
        /// for quality assessment.)
        /// </summary>
        /// <param name="lstat"></param>
        /// <param name="sCurrentGroupName">The group in the dictionary that controls assessment of played chords in this ChordStatistics instance."/></param>
        static public void SetAssessments(AssessmentGroupDictionary grpDict, string sCurrentGroupName)
        {
            // Groups is replaced before the name is checked, so a failed lookup below still leaves
            // the new dictionary in place while qapCurrent keeps the old parameters.
            Groups = grpDict;

            // Repair runs before the current group is selected, so the parameters picked below are
            // taken from the repaired data.
            if (Groups.RepairAll())
            {
                Trace.WriteLine("ChordStatistics.SetAssessments: some groups were repaired.");
            }

            if (!SetCurrentParameterGroupName(sCurrentGroupName))
            {
                throw new System.ApplicationException("ChordStatistics.SetAssessments: expected group not found.");
            }

            DisplayAssessmentState("SetAssessments (from dictionary)");
        }

        /// <summary>
        /// Set the dictionary of available parameter groups (from this, the ChordStatistics instance may select any of them
        /// for quality assessment.
        /// </summary>
        /// <param name="lstat">List of all assessment groups available, includes the current group.</param>
        /// <param name="sCurrentGroupName">The group in the dictionary that controls assessment of played chords in this ChordStatistics instance."/></param>
        static public void SetAssessments(AssessmentGroup grp, string sCurrentGroupName)
        {
            // Same order as the dictionary overload: wrap the list, repair it, then select the
            // current group by name.
            Groups = new AssessmentGroupDictionary(grp);

            if (Groups.RepairAll())
            {
                Trace.WriteLine("ChordStatistics.SetAssessments: some groups were repaired.");
            }
            if (!SetCurrentParameterGroupName(sCurrentGroupName))
            {
                throw new System.ApplicationException("ChordStatistics.SetAssessments: expected group not found.");
            }

            DisplayAssessmentState("SetAssessments (from list)");
        }

        static private void DisplayAssessmentState(string sTitle)
        {
        }

        /// <summary>
        /// Change the current QualityAssessment parameters to match a set previously stored.
        /// </summary>
        /// <param name="sGrpName">Name of new current parameter group.  The parameter group must already be defined.</param>
        /// <returns></returns>
        static bool SetCurrentParameterGroupName(string sGroupName)
        {
            // A null name throws here, before the empty check; a name of only blanks trims to
            // empty and returns false.
            sGroupName = sGroupName.Trim();
            if (string.IsNullOrEmpty(sGroupName))
            {
                return false;
            }

            // A name that is not in Groups leaves both CurrentParameterGroupName and qapCurrent
            // unchanged.
            QualityAssessmentParameters qapNew = FindNamedParameters(sGroupName);

            if (qapNew == null)
            {
                return false;
            }

            // The name is stored even when validation fails below; a validation failure is only
            // traced, and the new parameters are still used.
            CurrentParameterGroupName = sGroupName;

            if (!qapNew.Validate())
            {
                Trace.WriteLine("ChordStatistics.SetCurrentParameterGroupName: current parameters validation error.");
            }
            qapCurrent = qapNew;
            return true;
        }

        /// <summary>
        ///  Convert from a list of assessment tiples to the quality assessment object
        ///  that represents the typed collection of parameter options available.
        /// </summary>
        /// <param name="sName">Name of the assessment list to search for.</param>
        /// <returns>If found, the assessment list wrapped in a QualityAssessmentParameters object.  Else, null.</returns>
        static private QualityAssessmentParameters FindNamedParameters(string sName)
        {
            // Trimmed again because this method is also reachable with untrimmed input; lookup in
            // Groups is by the trimmed name.
            sName = sName.Trim();
            if (string.IsNullOrEmpty(sName))
            {
                return null;
            }

            NamedListAssessmentTriple nlat;
            if (!Groups.TryGetValue(sName, out nlat))
            {
                return null;
            }
            // Builds a new parameters object on every lookup, so edits to it do not flow back into
            // Groups.
            return new QualityAssessmentParameters(nlat);
        }

        /// <summary>
        /// Return the current value of a qa parameter, which might be relavant, in which
        /// case it is unused, or might be irrelevant, in which case it remains so.
        /// </summary>
        /// <param name="ea"></param>
        /// <returns></returns>
        static private float GetParameter(EQualityAssess ea)
        {

            AssessmentTriple at;
            // Every EQualityAssess passed in must be present in the current set; a missing key
            // throws instead of defaulting to no effect.
            if (!Parameters.TryGetValue(ea, out at))
            {
                throw new System.ApplicationException("ChordStatistics: invalid parameter fetch request");
            }
            return at.Current;
        }

        /// <summary>
        /// Every pressed fret on the fretboard is counted in this array (dead strings are not counted).
        /// </summary>
        public int FingersRequired { get; set; } 

        /// <summary>
        /// The fret used to create a barre, else -1
        /// </summary>
        public int BarreFret { get; set; }

        /// <summary>
        /// Part of a barre when this amount of widththe chord's number width.  If not
        /// barred, the value is zero.
        /// </summary>
        public int BarreWidth { get; set; }

        /// <summary>
        ///  convenience function to put a bool in a readable form
        /// </summary>
        public bool IsBarred { get { return BarreFret > 0; } }

        /// <summary>
        /// If barred, the chords fretted but passed by the first and last barre frets count here.
        /// Each one will be assessed as a short barre string.
        /// </summary>
        public int CountShortBarreStrings { get; set; }

        /// <summary>
        ///  The subscripts of dead strings are collected in this array.
        /// </summary>
        public List<int> DeadStrings { get; set; }

        /// <summary>
        /// Quality of the chord as defined by initial phase quality evaluation.
        /// </summary>
        public float Quality { get; set; }

        /// <summary>
        /// Convenience for Quality assessments, the root is missing.
        /// </summary>
        public bool IsRootMissing { get; set; }

        /// <summary>
        /// Convenience for Quality assessments, the fifth is missing.
        /// </summary>
        public bool IsFifthMissing { get; set; }

        /// <summary>
        ///  Determines what assessments need to be considered.
        /// </summary>
        public EQualityAssess Assessment { get; set; }

        /// <summary>
        /// Sum of all musical notes in StringGroup.
        /// </summary>
        public int GapTotal { get; set;  }

        /// <summary>
        /// Optional notes missing from chord
        /// </summary>
        public int OptionalNotesMissing { get; set;  }

        /// <summary>
        /// Sum of notes appearing on string greater than chord root and less than 9
        /// half steps higher than the highest voice in any chord type definition.  See
        /// ChordType.GetHighNoteList and decsription in ScorePhaseTwo() above.
        /// </summary>
        public int HighVoicesLow { get; set; }

        /// <summary>
        /// Number of notes fully duplicated in chord, i.e. same note at same octave
        /// </summary>
        public int DuplicatedMusicalNotes { get; set; }

        /// <summary>
        /// Number of notes fully duplicated in chord, i.e. same note at same octave
        /// </summary>
        public int DuplicatedAbsoluteNotes { get; set;  }

        /// <summary>
        /// Copied from StringGroup, often depends on string gauges - they MUST be set.
        /// </summary>
        public int MaxFretSpread { get; set; }

        /// <summary>
        /// Copied from string group, count of strings on the instrument as it relates
        /// to this chord. 
        /// </summary>
        public int StringCount { get; set; }

        /// <summary>
        ///  When true, a trace of all assessments is saved.
        /// </summary>
        public bool TracingActive { get; set; }

        /// <summary>
        /// Copy of FretList, which was sorted on a copy of the strings array.
        /// </summary>
        public FretSet Frets { get; set; }

        /// <summary>
        /// The lowest numbered fret contacted by a finger
        /// </summary>
        public int LowestFret { get; set; }

        /// <summary>
        /// The highest numbered fret contacted by a finger
        /// </summary>
        public int HighestFret { get; set; }

        /// <summary>
        /// The difference between LowestFret and HighestFret
        /// </summary>
        public float FretSpread { get; set; }

        /// <summary>
        /// Arbitrary ulong value unique to this chord, useful for a Dictionary key.
        /// </summary>
        public ulong ChordSignature { get; set; }

        #region Construction
        /// <summary>
        /// This construction variant calculates statistics from a FrettedChord but it leaves out all musically-related statistics.
        /// (that calculation is left to the function ScorePhaseTwo()).  All statisitics are guaranteed to be at their default completely-
        /// unplayed values.
        /// </summary>
        /// <param name="fchd">FrettedChord containing the played FretMap.</param>
        /// <param name="pf">Simple ParameterFile ocntaining player fingers values, limits, maximum fret spread etc.</param>
        public ChordStatistics(StringGroup sg, bool bTrace = false)
            : this()
        {
            // Frets and ChordSignature are captured together; AdjustQuality later rejects any
            // FrettedChord whose fret list yields a different signature.
            Frets = sg.GetFretList();
            ChordSignature = Frets.GetSignature();
            MaxFretSpread = sg.MaxFretSpread;
            StringCount = sg.StringCount;
            TracingActive = bTrace;

            // TraceText stays null when tracing is off; Explain and the Apply methods only touch
            // it when TracingActive is true.
            if (TracingActive)
            {
                TraceText = new StringBuilder();
            }
        }

        /// <summary>
        /// Used for deserialization, here too becasue every paramter needs to be listed.
        /// </summary>
        public ChordStatistics()
        {
            Frets = new FretSet();
            Assessment = EQualityAssess.None;
            // int.MaxValue marks "not yet computed"; Explain omits the finger count while it holds
            // this value.
            FingersRequired = int.MaxValue;
            DeadStrings = new List<int>();
            // -1 means no barre; IsBarred tests BarreFret > 0, so a value of 0 also reads as not
            // barred, while Explain prints the barre for any BarreFret >= 0.
            BarreFret = -1;
            BarreWidth = 0;
            Quality = FrettedChord.QualityUnset;
            IsRootMissing = IsFifthMissing = false;
            CountShortBarreStrings = DuplicatedAbsoluteNotes = DuplicatedMusicalNotes = OptionalNotesMissing = HighVoicesLow = GapTotal = 0;
            MaxFretSpread = 0;
            StringCount = 0;
            // Sentinels chosen so the first fretted string in GetFrettingInformation replaces
            // both; ScorePhaseOne treats LowestFret still at int.MaxValue as "nothing fretted".
            LowestFret = int.MaxValue;
            HighestFret = int.MinValue;
            FretSpread = 0;
            TracingActive = false;
        }

        #endregion

        #region Calculated Properties

        /// <summary>
        /// Describe the quality of this chord assessment
        /// </summary>
        /// <returns/>Text describing the quality or playability of a chord</returns>
        public string QualityText() {  return FrettedChord.QualityText(Quality); }
        #endregion

        #region Object overloading

        /// <summary>
        /// Show all members.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("ChordStatisics: {0:X}, [{1}]", ChordSignature, Frets);
        }

        /// <summary>
        /// Test for a specific single parameter assessment
        /// </summary>
        /// <param name="eqa"></param>
        /// <returns></returns>
        public bool TestAssessmentParameter(EQualityAssess eqa)
        {
            // True only when every bit of eqa is set, so a multi-bit group value passes only if
            // all its members were marked.
            return ((Assessment & eqa) == eqa);
        }

        /// <summary>
        /// One "simple assessment" parameter reduces the quality (which was initially set by class construction prior
        /// to ScorePhaseOne()) by a multiple of 
        ///   [1] the assessment parameter, taken as a range from 0.0 (no impact)... to 1.0 assured (complete elimination of quality)
        ///   [2] the original quality value prior to this assessment
        ///   
        /// In effect, all "simple assessments" consitute a Bernoulli process
        /// </summary>
        /// <param name="ea"></param>
        void ApplySimpleParameter(EQualityAssess ea)
        {
            // Simple parameters are the enum values below bit 32; indexed ones are at or above it,
            // and applying either through the wrong method throws.
            if (!AssessmentTriple.IsUnitaryAssessment(ea))
            {
                throw new System.ApplicationException("ChordStatistics.ApplySimpleParameter: attempt to mis-apply parameter");
            }

            // The bit is set before the multiply, so Assessment records the assessment even if
            // GetParameter throws.
            MarkQualityAssessment(ea);

            float fq0 = Quality;
            float fp = GetParameter(ea);
            // Multiplicative: with Quality 100 and parameter 0.8 the result is 80, and a second
            // factor 0.5 then gives 40 regardless of order.
            float fq1 = fq0 * fp;

            if (TracingActive)
            {
                string sAssess = GlobalAssessmentParameters.Name(ea);
                TraceText.AppendFormat("Simple assessment '{0}' ({1}). Quality in = {2}, out = {3}.\n",
                    sAssess, fp, fq0, fq1);
            }

            Quality = fq1;
        }

        /// <summary>
        /// One "indexed assessment" parameter reduces the quality (which was initially set by class construction prior
        /// to ScorePhaseOne()) by a multiple of 
        ///   [1] the assessment parameter, taken as a range from 0.0 (no impact) to REAL_MAX (imminent pwnage)
        ///   [2] the original quality value prior to this assessment
        ///   [3] some index specific to the particular case which motivated the call, usually taken as the number
        ///   of occurrences of this assessment's criterion (for instance, assessment PenaltyDeadStringEasy is indexed by the
        ///   number of dead strings present in a given fretting).
        ///   
        /// In effect, all "simple assessments" consitute a Binomial process.
        /// </summary>
        /// <param name="ea"></param>
        void ApplyIndexedParameter(EQualityAssess ea, float fIndex)
        {
            if (AssessmentTriple.IsUnitaryAssessment(ea))
            {
                throw new System.ApplicationException("ChordStatistics.ApplyIndexedParameter: attempt to mis-apply parameter");
            }

            // A zero index would multiply by 1 and change nothing; returning early also keeps the
            // assessment bit unset, so Explain and comparisons list only assessments that had an
            // effect.
            if (fIndex == 0.0f) { return; }

            MarkQualityAssessment(ea);

            float fq0 = Quality;
            float fp = GetParameter(ea);
            // Quality scales by 1 + index * parameter: with Quality 100, index 2 and parameter
            // 0.25, the result is 100 * 1.5 = 150. The sign of the parameter decides whether this
            // raises or lowers Quality.
            float fq1 = fq0 * (1.0f + fIndex * fp);
                        
            if (TracingActive)
            {
                string sAssess = GlobalAssessmentParameters.Name(ea);
                TraceText.AppendFormat("Indexed assessment '{0}' ({1}). Index = {2}, Quality in = {3}, out = {4}.\n",
                    sAssess, fp, fIndex, fq0, fq1);
            }
           
            Quality = fq1;
        }

        /// <summary>
        /// Turn on a bit
        /// </summary>
        public void MarkQualityAssessment(EQualityAssess ea)
        {
            Assessment |= ea;
        }

        /// <summary>
        /// Exhibit all quality settings - show ll flags and all occurrences in order
        /// encountered in this assessment.
        /// </summary>
        /// <returns>Report text</returns>
        public string Explain()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("Quality is {0}.\n", this.Quality);

            if (TracingActive)
            {
                sb.Append(TraceText);
            }
            else
            {
                // Just show the list of assessments present
                foreach (EQualityAssess ea in System.Enum.GetValues(typeof(EQualityAssess)))
                {
                    // Group values with several bits overlap Assessment too; the test below keeps
                    // only those under bit 32.
                    if ((ea & Assessment) != 0)
                    {
                        // Values at or above bit 32 are skipped, so only simple assessments are
                        // listed in the untraced explanation.
                        ulong ulValue = (ulong) ea;

                        // Exclude groups, include non-zero singletons...
                        if (ulValue < 1UL << 32 )
                        {
                            sb.Append(GlobalAssessmentParameters.Name(ea));
                            sb.Append("\n");
                        }
                    }
                }
            }

            if (FingersRequired < int.MaxValue)
            {
                sb.AppendFormat("{0} fingers required.  ", FingersRequired);
            }

            if (BarreFret >= 0)
            {
                sb.AppendFormat("Barre on fret {0} for {1} strings.", BarreFret, BarreWidth);
            }

            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Assess the playability of the given chord, returning the statistics object
        /// that reflects a first-cut evaluation.
        /// </summary>
        /// <param name="fchd">Fretted chord with physical data known</param>
        /// <returns>True when the chord is possibly playable.  False when the chord is deemed unplayable.</returns>
        static public bool Playable(StringGroup strings, out ChordStatistics chdstat, bool bTrace = false)
        {
            // chdstat is always assigned, even when the fretting is judged unplayable, so callers
            // can still read its Quality and counts.
            chdstat = new ChordStatistics(strings, bTrace);

            // Assess the playability...
            return chdstat.ScorePhaseOne();
        }

        /// <summary>
        ///  Apply this chord to the current available fingers and determine
        /// whether more are available.
        /// </summary>
        /// <param name="iFingersRequired"></param>
        /// <returns></returns>
        bool AreFingersAvailable(int iFingersRequired)
        {
            // Five fingers is accepted only as a special case: no barre, and the last string
            // fretted at or one above the lowest other fretted string. Even when those checks
            // pass, the return below still requires four or fewer.
            if (iFingersRequired == 5)
            {
                // If all fingers are required, it's a special case, since most hands definition
                // method might allow a barre while using four fingers on the left hand and one on
                // the right...if this is detected as a barre case, unplayable...
                if (this.BarreFret >= 0)
                {
                    return false;
                }

                // The last entry of Frets is the string that would need the fifth finger; dead
                // (negative) or open (zero) on it rejects the shape.
                int iRemainingFret = Frets[Frets.Count - 1];
                if (iRemainingFret <= 0)
                {
                    return false;
                }

                // check special cases of remaining fret position relative to other frets.
                //       e.g [-1,0,2,2-1] OK
                //           [1-1,0,4,2-1] Not OK.
                //           [1,x,4,4,1-1] OK
                int iLowestExceptThis = Frets.GetLowestFretExcept(Frets.Count - 1);

                if (iRemainingFret != iLowestExceptThis && iRemainingFret != iLowestExceptThis + 1)
                {
                    return false;
                }
            }

            // Any count above 4 fails here, including 5 after the checks above, so a five-finger
            // shape is never reported as available.
            return iFingersRequired <= 4;
        }

        /// <summary>
        /// Assess penalty for finger stretch and strain.
        /// </summary>
        /// <param name="ChordStaticsResult">data collected over distance thus far</param>
        /// <param name="cFingersRequired">Fingers required for best-yet barre score.</param>
        void AssessFingersRequiredPenalty(int cFingersRequired)
        {
            // cFingersRequired must be 0..5; any other value throws IndexOutOfRangeException. For
            // example, 3 fingers gives index 3 and penalty 5.
            int iPenalty = aiFingersRequiredPenalty[cFingersRequired];

            ApplyIndexedParameter(EQualityAssess.PenaltyIndexedBase, iPenalty);
        }

        /// <summary>
        ///  Assess the test note set, applying a first cut at Quality
        ///  Return String Statistics regarding that quality
        /// </summary>
        /// <param name="fm">The fret list being assessed</param>
        /// <param name="qapmTr">Playing traits - allowable finger stretch etc.</param>
        /// <param name="sTrace">Allow or supress generation of diagnostic data.</param>
        /// <returns>String statistics as a function of fret sorting and width (number
        /// of open strings)</returns>
        void GetFrettingInformation()
        {
            // Reset so that a repeated call does not keep extremes or dead strings from an earlier
            // call.
            LowestFret = int.MaxValue;
            HighestFret = int.MinValue;
            DeadStrings = new List<int>();
            for (int iString = 0; iString < Frets.Count; iString++)
            {
                int iFret = Frets[iString];
                if (iFret < 0)
                {
                    // Dead strings not included in the lowest fret value
                    DeadStrings.Add(iString);
                }
                else if (iFret > 0)
                {
                    // Open strings not included in the lowest fret value
                    if (iFret < LowestFret) LowestFret = iFret;
                    // Open strings (0) and dead strings (negative) never set LowestFret or
                    // HighestFret, so both remain sentinels when nothing is fretted.
                    if (iFret > HighestFret) HighestFret = iFret;
                }
            }
        }

        /// <summary>
        /// Apply statistical quality to this fretted chord.  
        /// </summary>
        /// <returns>True if the algorithm completes - this just means it was able to assess the chord,
        /// rather than bypassing the asessment, no opinion about the chord's result</returns>
        bool ScorePhaseOne()
        {
            // Fretted strings a determined to be inversely proportional 
            // to distance from nut.
            Quality = FrettedChord.QualityBase;

            // LowestFret and HighestFret must be set before the spread test and before
            // ScorePhaseTwo uses LowestFret as the elevation index.
            GetFrettingInformation();

            // All strings open or dead: the extremes become 0 so later spread and elevation math
            // uses 0, and the shape is accepted without finger or dead-string penalties.
            if (LowestFret == int.MaxValue)
            {
                // No frets are contacted, possibly every fret is dead...
                HighestFret = LowestFret = 0;
                return true;
            }


            int iFingersRequired;
            // The barre search also reports the number of fingers the shape needs, counting the
            // barre.
            BarreFret = Frets.GetBarreFret(out iFingersRequired);

            if (IsBarred)
            {
                BarreWidth = Frets.GetBarreWidth(BarreFret);
                // Strings outside the barre width each count toward PenaltyPerShortBarreString in
                // ScorePhaseTwo.
                CountShortBarreStrings = Frets.Count - BarreWidth;
            }

            FingersRequired = iFingersRequired;
            // AreFingersAvailable reads BarreFret, so the barre must be determined first.
            bool bAreFingersAvailable = AreFingersAvailable(iFingersRequired);


            // Test for unplayable fretting - too many fingers required, or the
            // spread is greater than we can bridge.
            if (!bAreFingersAvailable || ( this.HighestFret  - this.LowestFret > MaxFretSpread))
            {
                // On rejection the quality becomes unplayable and the finger and dead-string
                // penalties below are never applied.
                Quality = FrettedChord.QualityUnplayable;
                return false;       // fretting impossible
            }

            // Test for common difficult playing situations - as of now, just barre with random fingers
            if (IsBarred)
            {
                // These additional penalties influence the decision, but are also included
                // in the final score!
                MarkQualityAssessment(EQualityAssess.PenaltyBarreFinger);
            }

            // Applied after the barre flag is marked, but the flag's own simple factor is applied
            // only later in ScorePhaseTwo.
            AssessFingersRequiredPenalty(iFingersRequired);

            if (DeadStrings.Count > 0)
            {
                int cEasyStrings = 0;   // On the lowest or highest string of the instrument
                int cHardStrings = 0;   // On strings in the middle.

                foreach (int iStringDead in DeadStrings)
                {
                    // Only the first and last strings count as easy; for example, dead strings 0,
                    // 2 and 5 on six strings give 2 easy and 1 hard.
                    if (iStringDead == 0 || iStringDead == StringCount - 1)
                    {
                        cEasyStrings++;
                    }
                    else  // Keep it simple - firts and last strings are easy, others are hard.
                    {
                        cHardStrings++;
                    }
                }
                if (cEasyStrings > 0)
                {
                    ApplyIndexedParameter(EQualityAssess.PenaltyDeadStringEasy, cEasyStrings);
                }
                if (cHardStrings > 0)
                {
                    ApplyIndexedParameter(EQualityAssess.PenaltyDeadStringHard, cHardStrings);
                }
            }

            return true;
        }

        /// <summary>
        /// This is called after ScorePhaseOne() has completed: calculate final score by 
        /// adjusting the current chord quality score downward according to various type of 
        /// assessment mode in force.  These parameters depend on 
        /// knowledge of the chord type.
        /// </summary>
        /// <param name="fchd">Information known about the chord as asked for, minus more
        /// advanced chord characteristics, which are added in this function</param>
        /// <returns>True when calculation does not abort, false otherwise...presumably 
        /// because of an undocumented inability to determine/assign statistics.</returns>
        public bool AdjustQuality(FrettedChord fchd)
        {
            //  First check that the ChordStatistics object is pairef with the FrettedChord - we could 
            // have accidentally switched chords and recalled this...

            if (fchd.FretList.GetSignature() != ChordSignature)
            {
                // Guards against scoring one fretting's statistics with another chord's notes; the
                // signature was fixed at construction.
                throw new System.ApplicationException("ChordStatistics.AdjustQuality: given chord doesn't match current frets");
            }

            // check for chord info already filled in
            if (!fchd.HasChordInfo())
            {
                throw new System.ApplicationException("ChordStatistics.AdjustQuality: input FrettedChord has no chord info");
            }

            // Detect missing voices (Root, Fifth, etc.)
            if (!DetermineVoicesPresentMissing(fchd))
            {
                // Rejected voicings return before any musical adjustment, so Quality keeps only
                // the phase one penalties.
                return false;
            }

            List<int> lstNotesAbsolute;
            KMNote ntLowest;

            // Assess time and space issues
            AdjustPhysicalQuality(fchd, out lstNotesAbsolute, out ntLowest);

            AdjustMusicalQuality1(fchd, lstNotesAbsolute, ntLowest);

            AdjustMusicalQuality2(fchd, lstNotesAbsolute);

            // Apply all the qa parameters that rembeded been collected in this instance.
            ScorePhaseTwo();
            // ScorePhaseTwo must run last because it uses the counts and flags set by the three
            // adjustment passes.
            return true;
        }

        void ScorePhaseTwo()
        {
            // A LowestFret of 0 (nothing fretted) makes the index zero and skips this penalty.
            ApplyIndexedParameter(EQualityAssess.PenaltyElevation, LowestFret);

            ApplyIndexedParameter(EQualityAssess.PenaltyStringGapTotal, GapTotal);

            ApplyIndexedParameter(EQualityAssess.PenaltyPerHighVoiceLow, HighVoicesLow);

            ApplyIndexedParameter(EQualityAssess.PenaltyDuplicatedMusicalNote, DuplicatedMusicalNotes);

            ApplyIndexedParameter(EQualityAssess.PenaltyDuplicatedAbsoluteNote, DuplicatedAbsoluteNotes);

            ApplyIndexedParameter(EQualityAssess.PenaltyPerShortBarreString, CountShortBarreStrings);

            ApplyIndexedParameter(EQualityAssess.PenaltyFretGap, FretSpread);

            ApplyIndexedParameter(EQualityAssess.PenaltyPerMissingOptionalNote, OptionalNotesMissing);

            // The indexed penalties above are applied first, then each marked bit below 32 is
            // applied once as a multiplicative factor, lowest bit first.
            for (ulong bit = 1; bit < (1UL << 32) ; bit <<= 1)
            {
                // Apply all simple assessments in the ChordStatistics object.
                if ((bit & (ulong)Assessment) > 0)
                {
                    ApplySimpleParameter((EQualityAssess)bit);
                }
            }

            //  At this point this.Quality holds the final quality rating of the chord, subject
            // to the stated assessment intent...
        }

        /// <summary>
        /// Match the voices of a chord to its definition and determine if missing some
        /// which might be critical.
        /// </summary>
        /// <returns>False only in the case where an inexplicable error has occurred</returns>
        bool DetermineVoicesPresentMissing(FrettedChord fchd)
        {
            bool Playable = false;

            // Get information about the known chord
            KMChord chrd = fchd.GetChord;
            KMNote ntRoot = chrd.RootNote;
            KeyMusic.ChordType chTypeDef = chrd.Type;
            if (ntRoot == null || chTypeDef == null)
            {
                throw new System.ApplicationException("ChordStatitics.DetermineVoicesPresentMissing: chord is missing musical information.");
            }

            KMNoteList lstNotesMusical = fchd.Notes();
            // Fewer than three distinct musical notes cannot form the chord, so the voicing is
            // rejected without further checks.
            if (lstNotesMusical.Count < 3)
            {
                // We were fed dyads and monads, the chrod iner price iantis detection logic
                // will discard them first, but we here can just shortcut.
                return false;
            }


            // Find Root,(third) and fifth of actual note list.  
            // 5th need to have wrap chacked (transpose ipo root...)
            // Third may be different from the 5th;  ONLY compare (root,3,5) and (root,5,3)
            bool bRootIncludesFifths = chTypeDef.Notes.Count() > 3;
            KMNoteList lstNotesDefinition = chTypeDef.GetNoteList(ntRoot);
            KMNoteList lstOptionalNotes = chTypeDef.GetOptionalNoteList(ntRoot);

            // Grab the fifth of the chord given the root (which we know, because we have a chord...)
            KMNote ntFifthRelative;
            KeyMusic.ChordType.EVoiceType evtVoice;
            KMChord chrdFifth;
            // Clears the fifth when the chord type defines none, so the checks below see null.
            if (!chTypeDef.GetFifth(out evtVoice, out chrdFifth, out ntFifthRelative))
            {
                ntFifthRelative = null;
            }

            // If the fifth is not perfect (natural) we don't expect it...
            if (ntFifthRelative != null)
            {
                if (evtVoice != KeyMusic.ChordType.EVoiceType.Natural)
                {
                    ntFifthRelative = null;
                }
            }

            // Original, the fifth of the diminished chord Root + Diminished_Fifth + RootAnOctave
            if (ntFifthRelative != null)
            {
                ntFifthRelative.TransposeRelative(ntRoot);
            }

            // Check for diminished chord's fifth
            KMNote ntWeirdFifth = null;
            // evtVoice is read here even when GetFifth returned false, so its value in that case
            // depends on what GetFifth sets before returning.
            if (evtVoice == KeyMusic.ChordType.EVoiceType.Flatted)
            {
                // Copied so that transposing it does not move the chord's root note.
                ntWeirdFifth = new KMNote(ntRoot);
                ntWeirdFifth.Transpose(KeyMusic.EIntervals.Fifth);
            }

            Playable = true;
            // Match all notes in the chord, are they in the definition, or real fifths?
            foreach (KMNote ntPressed in lstNotesMusical)
            {
                // Every played note must belong to the definition or be the perfect fifth above a
                // diminished root; any other note rejects the voicing.
                if (!lstNotesDefinition.Contains(ntPressed) &&
                   !(ntPressed == ntWeirdFifth))
                {
                    Playable = false;
                    break;
                }
            }
            if (Playable)
            {
                // Check that every note in the definition is present - except octaving notes!
                int cNotesMissing = 0;

                foreach (KMNote ntInDef in lstNotesDefinition)
                {
                    if (!lstNotesMusical.Contains(ntInDef))
                    {
                        // A missing note may be optionally absent 
                        // from certain complex chords...
                        if (lstOptionalNotes.Contains(ntInDef))
                        {
                            // A missing optional note does not reject the voicing; it is counted
                            // for PenaltyPerMissingOptionalNote instead.
                            OptionalNotesMissing++;
                        }
                        else
                        {
                            cNotesMissing++;
                            // root and fifth of weird chord are OK if they don't...
                            if (!bRootIncludesFifths) 
                            {
                                // For chord types of three notes or fewer, any required note that
                                // is missing rejects the voicing.
                                Playable = false;
                                break;
                            }

                            // With more than three notes in the type, only a missing root or a
                            // missing fifth is tolerated.
                            if (ntInDef == ntRoot)
                            {
                                this.IsRootMissing = true;
                            }
                            else if (ntInDef == ntFifthRelative)
                            {
                                this.IsFifthMissing = true;
                            }
                            else 
                            {
                                // Neither root nor fifth missing.  Too many notes missing.
                                Playable = false;
                                break;
                            }
                        }
                    }
                }

                // only one note can be omitted in a weird chord's case...
                Playable &= (cNotesMissing <= 1) ;
            }
             
            return Playable;
        }

        /// <summary>
        /// Consider elevation, spacing and ease of holding a chord as well as dead strings.
        /// </summary>
        /// <param name="fchd">Chord being scored</param>
        /// <param name="ChordStatisticsPhase2">Collection of statistcis modifying the quality value</param>
        void AdjustPhysicalQuality(FrettedChord fchd, out List<int> lstNotesAbsolute, out KMNote ntLowest)
        {
            KMChord chrd = fchd.GetChord;

            // -1 is left in place when no string is played.
            int nLowest = -1;
            lstNotesAbsolute = fchd.AbsoluteFretNotes();

            // Test for dead string penalties and lowest note in the chord
            for (int i = 0; i < lstNotesAbsolute.Count; i++)
            {
                // Assumes fchd.FretList and the absolute note list have one entry per string, in
                // the same order.
                int iFret = fchd.FretList[i];
                if (iFret >= 0)
                {
                    int iNoteAbsolute = lstNotesAbsolute[i];
                    // Overwritten on every played string, so the value kept is the note of the
                    // last played string in list order.
                    nLowest = iNoteAbsolute;
                    if (iFret > 0 && iNoteAbsolute >= 0)
                    {
                        // Adds each fretted string's distance above LowestFret; for example, frets
                        // 3, 5 and 5 with LowestFret 3 add 0 + 2 + 2 = 4.
                        int gapDiff = System.Math.Abs(iFret  - LowestFret);
                        GapTotal += gapDiff;
                    }
                }
            }

            // Set the lowest note for later assessments
            ntLowest = new KMNote(nLowest);

            if (ntLowest == chrd.RootNote)
            {
                MarkQualityAssessment(EQualityAssess.CreditRootLowest);
            }

            // Find endpoints of fret gap within the set of played frets
            int iFretMin, iFretMax;

            FretSpread = fchd.Spread(out iFretMin, out iFretMax);

            // Flagged only when the spread exceeds two frets and the highest fret is above 4, so
            // wide shapes near the nut go unflagged.
            if ((iFretMax - iFretMin > 2) && iFretMax > 4)
            {
                MarkQualityAssessment(EQualityAssess.PenaltyLargeGap);
            }
        }

        /// <summary>
        /// Consider notes present, note duplication and presence of critical notes: root, 3rd and 5th.
        /// adjust strings penalties and bonuses.
        /// </summary>
        /// <param name="fchd">Chord being scored</param>
        /// <param name="ChordStatisticsPhase2">Collection of statistcis modifying the quality value</param>
        void AdjustMusicalQuality1(FrettedChord fchd, List<int> lstNotesAbsolute, KMNote ntLowest)
        {
            KMChord chrd = fchd.GetChord;

            // Penalties for missing root and fifth
            if (this.IsRootMissing)
            {
                MarkQualityAssessment(EQualityAssess.PenaltyMissingRoot);
            }

            if (this.IsFifthMissing)
            {
                MarkQualityAssessment(EQualityAssess.PenaltyMissingFifth);
            }

            //  Count duplicated notes (same note at same octave)
            this.DuplicatedMusicalNotes = fchd.DuplicatedMusicalNotes();
            this.DuplicatedAbsoluteNotes = fchd.DuplicatedAbsoluteNotes();

            // Find fifth and third of chord (third only if present)
            KMChord chrdFifth, chrdThird;

            KMNote ntThird, ntFifth;
            KeyMusic.ChordType.EVoiceType evtThird, evtFifth;

            // The relative third and fifth are transposed onto the root before any comparison with
            // played notes.
            bool bHasThird = chrd.Type.GetThird(out evtThird, out chrdThird, out ntThird);

            bool bHasFifth = chrd.Type.GetFifth(out evtFifth, out chrdFifth, out ntFifth);

            if (bHasThird)
                ntThird.TransposeRelative(chrd.RootNote);

            if (bHasFifth)
            {
                ntFifth.TransposeRelative(chrd.RootNote);

                // The credit requires a perfect (Natural) fifth as the lowest note.
                if (ntFifth == ntLowest && evtFifth == KeyMusic.ChordType.EVoiceType.Natural)
                {
                    MarkQualityAssessment(EQualityAssess.CreditFifthLowest);
                }
            }

            if (bHasThird)
            {
                // Test for specific curciumstances that have a projected effect on playability
                // Root and thrird if third is diatonic to 3rd dist
                int intRootThird = ntThird.Interval(chrd.RootNote);
                int intThirdFifth = bHasFifth ? ntFifth.Interval(ntThird) : -1;

                bool bPrevIsThird = false;
                bool bPrevIsFifth = false;
                for (int iString = 0; iString < this.StringCount; iString++)
                {
                    // Reads StringCount entries from lstNotesAbsolute, so that list must be at
                    // least StringCount long.
                    KMNote ntTest = new KMNote(lstNotesAbsolute[iString]);
                    bool bIsThird = (ntTest == ntThird);
                    bool bIsFifth = (bHasFifth && ntTest == ntFifth);
                    bool bIsRoot = (ntTest == chrd.RootNote);

                    if (bIsRoot)
                    {
                        if (bPrevIsThird)  // prev is higher 3, ths is root lower ipo same distance
                        {
                            // Only reached when bPrevIsThird is true, which requires a previous
                            // iteration, so iString is at least 1 here.
                            int nt0 = lstNotesAbsolute[iString - 1];
                            int nt1 = lstNotesAbsolute[iString];
                            int intReal = nt0 - nt1;

                            // Credited only when the pair on adjacent strings is exactly the
                            // defined root-to-third interval.
                            if (intReal == intRootThird)
                            {
                                MarkQualityAssessment(EQualityAssess.CreditFirstThird);
                            }
                        }
                    }
                    if (bHasFifth)
                    {
                        if (bPrevIsFifth)   //  prev is higher 5, ths is third lower ipo same distance
                        {
                            if (bIsThird)
                            {
                                int nt0 = lstNotesAbsolute[iString - 1];
                                int nt1 = lstNotesAbsolute[iString];
                                int intReal = nt0 - nt1;
                                if (intReal == intThirdFifth)
                                {
                                    MarkQualityAssessment(EQualityAssess.CreditThirdFifth);
                                }
                            }
                        }
                    }
                    // The previous flags always describe the adjacent lower-index string, whether
                    // or not it was played.
                    bPrevIsFifth = bIsFifth;
                    bPrevIsThird = bIsThird;
                }
            }
        }

        /// <summary>
        /// Consider notes present, note duplication and presence of critical notes: root, 3rd and 5th.
        /// adjust strings penalties and bonuses.
        /// </summary>
        /// <param name="fchd">Chord being scored</param>
        /// <param name="ChordStatisticsPhase2">Collection of statistcis modifying the quality value</param>
        void AdjustMusicalQuality2(FrettedChord fchd, List<int> lstNotesAbsolute)
        {

            KMChord chrd = fchd.GetChord;

            HighVoicesLow = 0;
            KMNoteList lstHighNotes = chrd.Type.GetHighNoteList(chrd.RootNote);
            if (lstHighNotes.Count == 0)
            {
                return;
            }

            // Negative values are dropped before sorting, so only played notes decide the top
            // note.
            List<int> lstNotes = lstNotesAbsolute.FindAll(
                delegate(int n)
                {
                    return (n >= 0);
                });
            lstNotes.Sort();
            // Throws if no note is played, since the list is then empty.
            int nMax = lstNotes[lstNotes.Count - 1];
            // A high voice counts as low when it is more than 9 half steps below the top note; for
            // example, with a top note of 64, 54 counts and 55 does not.
            int nMinHigh = nMax - 9;
            
            foreach (int n in lstNotes)
            {
                KMNote nt = new KMNote(n);
                if (lstHighNotes.Contains(nt) && n < nMinHigh)
                {
                    // Found low voices...
                    HighVoicesLow++;
                }
            }

            if (HighVoicesLow == 0)
            {
                return;
            }
            // The flag adds a simple factor in ScorePhaseTwo on top of the indexed
            // PenaltyPerHighVoiceLow penalty.
            MarkQualityAssessment(EQualityAssess.PenaltyPerHighVoiceLow);

            return;
        }

        /// <summary>
        /// Given another ChordStatistics structure of identical signature, assume that
        /// one of them is the index standard ("golden") comparison tests the direct results
        /// of the other.
        /// </summary>
        /// <param name="chdstat"></param>
        /// <param name="macGolden"></param>
        /// <param name="sExplain">A string describing each mismatch of the unprocessed QstrinSgatistics</param>
        /// <returns>true if structures are identical in every respect, including reporting
        /// quality with the given tolerance</returns>
        public bool DocumentComparison(ChordStatistics chdstat, out string sExplain, float fQualityTolerance)
        {
            sExplain = null;

            // Compare only initial test, compare everying is done by the frettedchord object.
            if (ChordSignature != chdstat.ChordSignature)
            {
                sExplain = "Chord signatures do not match";
                return false;
            }

            bool bMatch = true;

            StringBuilder sb = new StringBuilder();

            // Quality is evaluated with a tolerance,fQualityTolerance
            checkMatch(ref bMatch, sb, "Quality", this.Quality, chdstat.Quality, fQualityTolerance);

            // everything after this is integer data which must match exactly.

            checkMatch(ref bMatch, sb, "Fingers required", this.FingersRequired, chdstat.FingersRequired);
            checkMatch(ref bMatch, sb, "Barre fret", this.BarreFret, chdstat.BarreFret);
            checkMatch(ref bMatch, sb, "Barre width", this.BarreWidth, chdstat.BarreWidth);
            checkMatch(ref bMatch, sb, "Is barred", this.IsBarred, chdstat.IsBarred);
            checkMatch(ref bMatch, sb, "Count short barre strings", this.CountShortBarreStrings, chdstat.CountShortBarreStrings);
            checkMatch(ref bMatch, sb, "Dead strings", this.DeadStrings, chdstat.DeadStrings);
            checkMatch(ref bMatch, sb, "Is root missing?", this.IsRootMissing, chdstat.IsRootMissing);
            checkMatch(ref bMatch, sb, "Is fifth missing?", this.IsFifthMissing, chdstat.IsFifthMissing);
            checkMatch(ref bMatch, sb, "Quality Assessment", (ulong)this.Assessment, (ulong)chdstat.Assessment );
            checkMatch(ref bMatch, sb, "Gap total", this.GapTotal, chdstat.GapTotal );
            checkMatch(ref bMatch, sb, "High voices low", this.HighVoicesLow, chdstat.HighVoicesLow );
            checkMatch(ref bMatch, sb, "Duplicated musical notes", this.DuplicatedMusicalNotes, chdstat.DuplicatedMusicalNotes);
            checkMatch(ref bMatch, sb, "Duplicated absolute notes", this.DuplicatedAbsoluteNotes, chdstat.DuplicatedAbsoluteNotes);
            checkMatch(ref bMatch, sb, "Maximum fret spread", this.MaxFretSpread, chdstat.MaxFretSpread);
            checkMatch(ref bMatch, sb, "Lowest fret", this.LowestFret, chdstat.LowestFret);
            checkMatch(ref bMatch, sb, "Highest fret", this.HighestFret, chdstat.HighestFret);
            checkMatch(ref bMatch, sb, "Fret spread", this.FretSpread, chdstat.FretSpread);
            checkMatch(ref bMatch, sb, "Optional notes missing", this.OptionalNotesMissing, chdstat.OptionalNotesMissing);

            sExplain = sb.ToString();

            return bMatch;
        }

        void checkMatch(ref bool bResult, StringBuilder sb, string sText, float fThis, float fThat, float fTolerance)
        {
 
            // A negative tolerance turns off the Quality comparison.
            if (fTolerance < 0f)
            {
                return;
            }

            // The difference must be strictly less than the tolerance, so a tolerance of 0 reports
            // every Quality as a mismatch, even equal ones.
            if (System.Math.Abs(fThis - fThat) < fTolerance)
            {
                return;
            }
            sb.AppendFormat("{0}: {1} <> {2}\r\n", sText, fThis, fThat);
            bResult = false;
        }

        void checkMatch<T>(ref bool bResult, StringBuilder sb, string sText, T tThis, T tThat) where T : IComparable
        {
            if (tThis.CompareTo(tThat) == 0)
            {
                return;
            }
            sb.AppendFormat("{0}: {1} <> {2}\r\n", sText, tThis, tThat);
            bResult = false;
        }

        void checkMatch<T>(ref bool bResult, StringBuilder sb, string sText, List<T> lstThis, List<T> lstThat) where T : IComparable
        {
            if (matchList(lstThis, lstThat))
            {
                return;
            }
            sb.AppendFormat("{0}: {1} <> {2}\r\n",
                sText, showList<T>(lstThis), showList<T>(lstThat));
            bResult = false;
        }

        bool matchList<T>(List<T> lstin, List<T> lstout) where T : IComparable
        {
            // A null list never matches, even when both lists are null.
            if (lstin == null || lstout == null || lstin.Count != lstout.Count)
            {
                return false;
            }

            bool bMatch = true;

            for (int i = 0; i < lstin.Count; i++)
            {
                if (lstin[i].CompareTo(lstout[i]) != 0)
                {
                    bMatch = false;
                    break;
                }
            }
            return bMatch;
        }

        string showList<T>(List<T> lstin)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('[');
            for (int i = 0; i < lstin.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(", ");
                }
                sb.AppendFormat("{0}", lstin[i]);
            }
            sb.Append(']');
            return sb.ToString();
        }
    }
    #endregion ChordStatistics

}
