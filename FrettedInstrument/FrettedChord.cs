using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using KeyMusic;

namespace FrettedInstrument
{
    /// <summary>
    /// A string group holding a chord played on a fretted instrument, along with its quality 
    /// measure, barre fret, fingerings, variant and comment.
    /// </summary>
    public class FrettedChord : StringGroup, IComparable<FrettedChord>, IEquatable<FrettedChord>
    {
        //  Quality measures: one for playable chords that just aren't suitable, one for a quality 
        //  that has not been established yet, and the base quality.
        //
        private const float fQualityUnplayable = 10000000.0f;
        /// <summary>
        /// The quality sentinels lie far above normal values; because lower quality sorts first,
        /// unset and unplayable chords fall to the end of a QualitySorter order.
        /// </summary>
        private const float fQualityUnset = 5000000.0f;
        private const float fQualityInitial = 1.0f;
        /// <summary>
        /// Int32.MinValue cannot be a real fret, so it marks that the barre has not been computed
        /// yet.
        /// </summary>
        private const int 	iBarreUnset = Int32.MinValue;

        /// <summary>
        /// A value used to represent that the quality has not been set yet.
        /// </summary>
        public static float QualityUnset { get { return fQualityUnset; } }

        /// <summary>
        /// A value used to represent a playable chord with unsuitable quality.
        /// </summary>
        public static float QualityUnplayable { get { return fQualityUnplayable; } }

        /// <summary>
        /// The base quality value.
        /// </summary>
        public static float QualityBase { get { return fQualityInitial; } }

        public static int BarreUnsetMarker { get { return iBarreUnset; } }

        protected float fQuality = fQualityUnset;
        protected Chord chd;
        protected String sComment;

        /// <summary>
        /// The barre fret of this chord, or the unset marker when it has yet to be determined.
        /// </summary>
        protected int iBarreFret = iBarreUnset;

        /// <summary>
        /// Variant is selected to allow differentiation between chords of the same type, but which 
        /// are distinct forms in ways other than barring. Maj7 is a good example, with two close-lying, 
        /// common forms.
        /// </summary>
        protected String sVariant;
        public String Variant
        {
            get { return sVariant; }
            set { sVariant = value; }
        }

        /// <summary>
        /// Finger positions for this chord, or, 0 if not known. Values 1-4 are standard index through 
        /// pinky (left hand) finger numbers.
        /// <example>
        /// A typical G chord, in open (3-2-0-0-0-3) and first position (B-2-3-4-1-B) might be represented 
        /// as 0x04120000. See also the Fingerings property in this class.
        /// </example>
        /// </summary>
        protected uint uiFingerings = 0;

        public FrettedChord(Instrument instr) : base(instr)
        {
            // Builds the chord bitmask from the current frets (all dead at this point), so chd is
            // never null after construction.
            ConvertNotesToChord();
        }
        public FrettedChord(FrettedChord gcd) : base(gcd.Instrument)
        {
            fretList = new FretSet(gcd.FretList);
            // Reading BarreFret can compute and cache the source's barre, so copying here may
            // change gcd's own cached field.
            iBarreFret = gcd.BarreFret;
            if (gcd.chd == null)
            {
                ConvertNotesToChord();
            }
            else
            {
                chd = new Chord(gcd.chd);
            }
            fQuality = gcd.fQuality;
            Comment = gcd.Comment;
            Variant = gcd.Variant;
            Fingerings = gcd.Fingerings;
        }


        public String Comment
        {
            get { return sComment; }
            set { sComment = value; }
        }

        /// <summary>
        /// Packed (LSB => MSB) representation of fingering assignments from 0000 (unset) to 4444 (4th finger).
        /// </summary>
        public uint Fingerings
        {
            set { uiFingerings = value; }
            get { return uiFingerings; }
        }

        public bool SetFrets(List<int> lstFrets, uint uiFingers = 0)
        {
            if (
                    (lstFrets == null ||
                    lstFrets.Count != StringCount ||
                    lstFrets.TrueForAll(f => { return FretOK(f); }) != true))
            {
                return false;
            }

            fretList = new FretSet(lstFrets);
            // New frets invalidate quality, barre and fingerings, so they are cleared before the
            // new fingerings are stored.
            ResetDependentValues();
            if (uiFingers != 0)
            {
                uiFingerings = uiFingers;
            }
            // Rebuilding the chord from the new notes drops any root note or type set before, so
            // HasChordInfo is false until SetChordInfo runs again.
            ConvertNotesToChord();
            return true;
        }

        /// <summary>
        /// Clears out the quality, barre and fingering flags, effectively scrubbing the object clean 
        /// of any possibly misleading entries.
        /// </summary>
        public void ResetDependentValues()
        {
            fQuality = fQualityUnset;
            iBarreFret = iBarreUnset;
            uiFingerings = 0;
        }

        public bool HasChordInfo()
        {
            return chd != null && chd.RootNote != null && chd.Type != null;
        }

        public Chord GetChord
        {
            get
            {
                // Returns a copy, so a caller cannot change this chord's stored root or type
                // through it.
                return new Chord(chd);
            }
        }

        public void SetChordInfo(Chord chdNew)
        {
            SetChordInfo(chdNew.RootNote, chdNew.Type);
        }

        public void SetChordInfo(string sRootNoteAndChordName)
        {
            string sType;
            string sRootNote;
            Note ntRoot = Scales.SplitChordString(sRootNoteAndChordName, out sRootNote, out sType);
            // The indexer throws KeyNotFoundException if the type name is not a known chord type.
            ChordType chdType = ChordAnalyzer.DictChordTypes[sType];
            SetChordInfo(ntRoot, chdType);
        }

        public void SetChordInfo(Note ntRoot, ChordType chdType)
        {
            if (ntRoot == null || chdType == null)
            {
                throw new System.ApplicationException("FrettedChord: SetChordInfo: null parameters");
            }

            // The chord is rebuilt from the current frets before root and type are applied, so the
            // chord bits always match the frets.
            ConvertNotesToChord();
            chd.RootNote = new Note(ntRoot);
            chd.Type = chdType;
        }

        private void ConvertNotesToChord()
        {
            chd = NotesToChord();
        }

        public float Quality
        {
            get { return fQuality; }
        }

        public static string QualityText(float fQuality)
        {
            if (fQuality == FrettedChord.QualityUnset)
                return "not set";
            if (fQuality == FrettedChord.QualityUnplayable)
                return "not suitable";

            return fQuality.ToString("F4");
        }
        public string QualityDisplay()
        {
            return QualityText(Quality);
        }

        public int BarreFret
        {
            set
            {
                // Values below 1 reset the barre to unset, and the getter then recomputes it from
                // the frets.
                if (value < 1)
                    iBarreFret = iBarreUnset;
                // The limit tests the stored value rather than the incoming one.
                else if (value == iBarreUnset || iBarreFret < FretMax)
                    iBarreFret = value;
            }
            get
            {
                if (iBarreFret == iBarreUnset)
                {
                    int iDummy;
                    // Computed lazily and cached; the finger count from the computation is
                    // discarded.
                    iBarreFret = GetBarreFret(out iDummy);
                }
                return iBarreFret;
            }
        }

        public bool IsBarreSet
        {
            get { return iBarreFret != iBarreUnset; }
        }

        public int BarreWidth()
        {
            if (IsBarreSet != true)
                return -1;

            return fretList.GetBarreWidth(BarreFret);
        }


        public void SetQuality(float fQuality)
        {
            this.fQuality = fQuality;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("[{0}", base.ToString());
            if (BarreFret > 0)
            {
                sb.AppendFormat(", barre on {0} for {1} strings", BarreFret, BarreWidth());
            }
            sb.Append("]");
            sb.AppendFormat("[{0}]", Notes());
            if (chd != null)
            {
                sb.AppendFormat("[{0}]", chd);
            }

            return sb.ToString();
        }

        public float Spread(out int iFretLow, out int iFretHigh)
        {
            iFretLow = Int32.MaxValue;
            // iFretHigh starts at Int32.MinValue, so with no fretted strings (all open or dead)
            // the outputs stay MaxValue and MinValue and the spread is 0.
            iFretHigh = Int32.MinValue;
            List<int> fretListNoDup = new List<int>();
            int i, iFret;
            for (i = 0; i < StringCount; ++i)
            {
                iFret = FretList[i];
                if (iFret > 0)
                {
                    if (iFret < iFretLow)
                    {
                        iFretLow = iFret;
                    }
                    if (iFret > iFretHigh)
                    {
                        iFretHigh = iFret;
                    }
                    if (fretListNoDup.Contains(iFret) == false)
                        fretListNoDup.Add(iFret);
                }
            }
            fretListNoDup.Sort();
            float fSpread = 0;
            if (fretListNoDup.Count > 1)
            {
                int iFretCurrent = fretListNoDup[0];
                for (i = 1; i < fretListNoDup.Count; ++i)
                {
                    int iFretTest = fretListNoDup[i];
                    // Reading BarreFret here can trigger the lazy barre computation above.
                    bool bCountsInSpread = BarreFret < 0 || iFretTest > fretListNoDup[0] + 2;
                    if (bCountsInSpread)
                        fSpread += (iFretTest - 1) - iFretCurrent;
                    iFretCurrent = iFretTest;
                }
                if (fSpread > 0)
                {
                    int iMaxFretSpread = Instrument.MaxFretSpread;
                    int iMaxFretSpreadBase = Instrument.FindDefaultInstrument().MaxFretSpread;
                    // Scales the spread relative to the default instrument; a MaxFretSpread of 0
                    // here makes the ratio infinite.
                    float fMaxFretSpreadRatio = (float)iMaxFretSpreadBase / (float)iMaxFretSpread;

                    fSpread *= fMaxFretSpreadRatio;
                }
            }
            return fSpread;
        }


        /// <summary>
        /// Establishes the quality measure for this instance of a chord, using the ChordStatistics 
        /// class to test playability and adjust the quality.
        /// </summary>
        /// <param name="chdstat">Statistics produced by the evaluation.</param>
        /// <param name="bTrace">A value of true to output trace messages.</param>
        /// <returns>True if the chord is playable and of suitable quality.</returns>
        public bool EstablishQuality(out ChordStatistics chdstat, bool bTrace = false)
        { 
            chdstat = null;

            if (ActiveFretList() != true)
            {
                throw new ApplicationException("FrettedChord.EstablishQuality: fret list is missing.");
            }
            if (HasChordInfo() != true)
            {
                throw new ApplicationException("FrettedChord.EstablishQuality: missing chord information.");
            }

            bool bRslt = false;
            // Reset first so a rejected chord never keeps an old quality value.
            fQuality = QualityUnset;

            // Chord is playable
            //
            if (true == ChordStatistics.Playable(
                this,
                out chdstat,
                true == bTrace))
            {
                // The barre and raw quality are taken from the statistics even when the adjustment
                // below rejects the chord.
                iBarreFret = chdstat.BarreFret;
                fQuality = chdstat.Quality;

                // Adjust quality, if suitable.
                if (chdstat.AdjustQuality(this))
                {
                    fQuality = chdstat.Quality;
                    bRslt = true;
                }
            }

            // Not playable, or not enough quality to merit entry
            //
            if (bRslt != true)
            {
                // chdstat is dereferenced here, so Playable is relied on to set it even when it
                // returns false.
                fQuality = chdstat.Quality = QualityUnplayable;
            }

            // Just means OK.
            //
            return bRslt;
        }

        /// <summary>
        /// Compare two fretted chords based upon their Chord objects. If this chord has no chord 
        /// information, the result is 0 when the other has none either, and -1 otherwise.
        /// </summary>
        /// <param name="fchd">Other chord</param>
        /// <returns>Compare result by chord type.</returns>
        public int CompareChords(FrettedChord fchd)
        {
            if (HasChordInfo() == false)
            {
                // A chord without info sorts before one with info; the reverse case reaches
                // CompareTo with a null chd.
                return fchd.HasChordInfo() == false ? 0 : -1;
            }
            return ((IComparable<Chord>)chd).CompareTo(fchd.chd);
        }

        public bool ChordsMatch(FrettedChord fchd)
        {
            return CompareChords(fchd) == 0;
        }

        public class QualitySorter : IComparer<FrettedChord>
        {
            bool bDeadPrimary;
            public QualitySorter(bool bDeadPrimary = false)
            { this.bDeadPrimary = bDeadPrimary; }

            int IComparer<FrettedChord>.Compare(FrettedChord x, FrettedChord y)
            {
                return CompareChords(x, y, bDeadPrimary);
            }
            public static int CompareChords(FrettedChord x, FrettedChord y, bool bDeadPrimary = false)
            {
                int iCompare;
                if (bDeadPrimary)
                {
                    // With bDeadPrimary, chords with fewer dead strings come first, before quality
                    // is considered.
                    iCompare = x.CountSpecial(FretSet.ESpecial.Dead) - y.CountSpecial(FretSet.ESpecial.Dead);
                    if (iCompare != 0)
                    {
                        return iCompare;
                    }
                }
                float x_qual = x.Quality;
                float y_qual = y.Quality;
                if (x_qual == y_qual)
                {
                    // Equal quality falls back to fret order, so the sort is deterministic between
                    // different fingerings.
                    return x.FretList.Compare(y.FretList);
                }
                // Lower quality values sort first; the sentinel values above therefore go last.
                return (x_qual < y_qual) ? -1 : 1;
            }
        }


        #region ---- IComaparable<FrettedChord> Methods ------------------

        /// <summary>
        /// Compares fret positions with another fretted chord.
        /// </summary>
        /// <exception cref="ApplicationException">
        /// The target is not a fretted chord.
        /// </exception>
        /// <param name="other">Compare against this fretted chord group.</param>
        /// <returns>Sign indicating direction and similarity difference.</returns>
        public override int Compare(StringGroup other)
        {
            // Comparing against a plain StringGroup throws rather than returning an ordering.
            if(other as FrettedChord == null)
                throw new ApplicationException("FrettedChord: invalid invocation of Compare().");

            int chdCompare = base.Compare(other);
            return chdCompare;
        }

        /// <summary>
        /// Explicit implementation of the IComparable interface.
        /// </summary>
        /// <param name="other">Comparand</param>
        /// <returns>Value of this instance less the comparand</returns>
        int System.IComparable<FrettedChord>.CompareTo(FrettedChord other)
        {
            return Compare(other);
        }

        #endregion --------------------------

        #region ---- Equality (IEquatable) Methods -------------------

        /// <summary>
        /// Explicit implementation of the IEqualble interface.
        /// </summary>
        /// <param name="other">Comparand</param>
        /// <returns>True for an exact match in relevant fields, as defined by the Compare() method.</returns>
        bool System.IEquatable<FrettedChord>.Equals(FrettedChord other)
        {
            return Compare(other) == 0;
        }

        /// <summary>
        /// Test for exact matches: frets, barre fret, fingerings and chord must all agree.
        /// </summary>
        /// <param name="fchd">FretBoard chord to test against.</param>
        /// <returns>True if all is identical.</returns>
        public bool IsExactMatch(FrettedChord fchd)
        {
            if (Compare(fchd) != 0)
                return false;
            if (BarreFret != fchd.BarreFret)
                return false;
            if (Fingerings != fchd.Fingerings)
                return false;
            // GetChord returns new objects each time, so this comparison can only succeed if Chord
            // overloads !=.
            if (GetChord != fchd.GetChord)
                return false;

            return true;
        }

        #endregion --------------------------
    }
}
