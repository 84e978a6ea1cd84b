/*
 * Converts fretted chords to and from a serializable form and keeps ranked lists of them.
 * XFrettedChord snapshots a FrettedChord's frets, quality, comment, variant, barre fret,
 * fingerings and chord identity, naming the root note and chord type as strings and the instrument
 * by Guid, and GetChord rebuilds a FrettedChord from these. XChordList keeps them sorted with
 * lower quality values first and supports lookup, deletion, trimming to a maximum count,
 * recomputing quality, and dropping dead-string variants that another chord makes redundant.
 * XChordNoteEnsemble files XChordLists under note names checked against
 * Scales.AllNoteNamesPossible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using ZenraTra.Config;
using KeyMusic;

namespace FrettedInstrument
{
    /// <summary>
    /// A FrettedChord with a little more dimension, leveraging Music class info to
    /// sort by notes, and make the info readily serializable.
    /// </summary>
    [Serializable]
    public class XFrettedChord : IComparable<XFrettedChord>
    {
        public static bool SerializationActive
        {
            // Backed by a static field, so one flag is shared by every chord in the process.
            get { return XFrettedChord.bSerializationActive; }
            set { XFrettedChord.bSerializationActive = value; }
        }

        /// <summary>
        /// Normalized fret placement, either relative to the nut, or to the 
        /// barreing fingerboard location.
        /// </summary>
        public FretSet FretList
        {
            // The setter keeps the caller's FretSet object itself; only the copy constructor
            // builds a new FretSet.
            get { return this.fretList; }
            set { this.fretList = value; }
        }
        private static bool bSerializationActive = false;
        private FretSet fretList;
        /// <summary>
        /// Instrument cache filled on demand by GetInstrument from guidInstrument; neither
        /// constructor sets it.
        /// </summary>
        private Instrument instrum;

        public string RootNote
        {
            get { return this.sRootNote; }
            set { this.sRootNote = value; }
        }
        /// <summary>
        /// Null means no chord identity: ChordName prints "?" and GetChord skips chord info.
        /// </summary>
        private string sRootNote = null;
        public string ChordType
        {
            get { return this.sChordType; }
            set { this.sChordType = value; }
        }
        private string sChordType = null;
        public float Quality
        {
            get { return this.fQuality; }
            set { this.fQuality = value; }
        }
        private float fQuality = FrettedChord.QualityUnset;
        public string Comment
        {
            get { return this.sComment; }
            set { this.sComment = value; }
        }
        private string sComment = null;
        public string Variant
        {
            get { return this.sVariant; }
            set { this.sVariant = value; }
        }
        private string sVariant = null;
        public int BarreFret
        {
            get { return this.iBarreFret; }
            set { this.iBarreFret = value; }
        }
        /// <summary>
        /// Stays at BarreUnsetMarker when built from a FrettedChord whose barre is not set.
        /// </summary>
        private int iBarreFret = FrettedChord.BarreUnsetMarker;
        public uint Fingerings
        {
            get { return this.uiFingerings; }
            set { this.uiFingerings = value; }
        }
        public Guid InstrumentGuid
        {
            get { return this.guidInstrument; }
            set { this.guidInstrument = value; }
        }
        /// <summary>
        /// Mark for us later by the chord database process if a cooked chord is
        /// readily found within the ensemble - to clean up unusable variants.
        /// </summary>
        [XmlIgnore]
        public bool Discard
        {
            get { return bDiscard; }
            set { bDiscard = value; }
        }
        /// <summary>
        /// Guid.Empty marks an unknown instrument, for which GetInstrument returns null.
        /// </summary>
        private Guid guidInstrument = Guid.Empty;
        /// <summary>
        /// With XmlIgnore on the property, this keeps the mark out of both XML and binary output;
        /// PruneDeadSubsets clears it on every chord before setting any.
        /// </summary>
        [NonSerialized]
        private bool bDiscard = false;

        protected uint uiFingerings;

        public XFrettedChord()
        {
        }

        /// <summary>
        /// Frets are copied into a new FretSet, so the two chords never share one; the Discard mark
        /// and the cached Instrument are not carried over.
        /// </summary>
        public XFrettedChord(XFrettedChord xfc) :
            this()
        {
            this.InstrumentGuid = xfc.InstrumentGuid;
            this.FretList = new FretSet(xfc.FretList);
            this.Quality = xfc.Quality;
            this.Comment = xfc.Comment;
            this.Variant = xfc.Variant;
            this.BarreFret = xfc.BarreFret;
            this.Fingerings = xfc.Fingerings;
            this.RootNote = xfc.RootNote;
            this.ChordType = xfc.ChordType;
        }

        /// <summary>
        /// Throws ApplicationException when the fret list length differs from the instrument's
        /// string count; root note and type are stored as text only when the chord has chord info.
        /// </summary>
        public XFrettedChord(FrettedChord fchd) :
            this()
        {
            this.InstrumentGuid = fchd.Instrument.Identity;
            this.fretList = fchd.GetFretList();
            if (this.FretList.Count != fchd.Instrument.StringCount)
            {
                throw new ApplicationException("XFrettedChord: invalid FrettedChord");
            }
            this.Quality = fchd.Quality;
            this.Comment = fchd.Comment;
            this.Variant = fchd.Variant;
            this.Fingerings = fchd.Fingerings;
            if (fchd.IsBarreSet)
            {
                this.BarreFret = fchd.BarreFret;
            }
            if (fchd.HasChordInfo())
            {
                Chord ckey = fchd.GetChord;
                this.sRootNote = ckey.RootNote.ToString();
                this.sChordType = ckey.Type.TypeName;
            }
        }

        /// <summary>
        /// Chord info is restored only if the root note parses and the type name is found in
        /// ChordAnalyzer.DictChordTypes; otherwise it is left unset without error. Quality is
        /// applied last, after frets and chord info.
        /// </summary>
        public FrettedChord GetChord()
        {
            FrettedChord fchd = new FrettedChord(GetInstrument());
            fchd.SetFrets(this.FretList);
            fchd.Comment = this.Comment;
            fchd.Variant = this.Variant;
            fchd.BarreFret = this.BarreFret;
            fchd.Fingerings = this.Fingerings;
            if (this.sRootNote != null || this.sChordType != null)
            {
                Note noteRoot = null;
                ChordType ctyp = null;
                if (this.sRootNote != null)
                {
                    noteRoot = Scales.NamedNote(this.sRootNote, false);
                }
                if (this.sChordType != null)
                {
                    if (!ChordAnalyzer.DictChordTypes.TryGetValue(this.sChordType, out ctyp))
                    {
                        ctyp = null;
                    }
                }
                if (noteRoot != null && ctyp != null)
                {
                    fchd.SetChordInfo(noteRoot, ctyp);
                }
            }
            fchd.SetQuality(this.Quality);

            return fchd;
        }

        /// <summary>
        /// Looks the instrument up once and caches it; a null from Instrument.Find is not kept, so
        /// later calls try again.
        /// </summary>
        public Instrument GetInstrument()
        {
            if (this.instrum == null)
            {
                if (this.guidInstrument == Guid.Empty)
                {
                    return null;
                }
                this.instrum = Instrument.Find(this.guidInstrument);
            }
            return this.instrum;
        }

        /// <summary>
        /// Example: RootNote "C" with ChordType null gives "Cx"; both null give "?x".
        /// </summary>
        public string ChordName()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.RootNote == null ? "?" : this.RootNote);
            sb.Append(this.ChordType == null ? "x" : this.ChordType);

            return sb.ToString();
        }

        /// <summary>
        /// Output has the shape "[frets, barre on 5][notes][name]", the barre part only for a
        /// BarreFret above zero. Needs an instrument, since Notes reads its string count and
        /// tuning.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("[{0}", this.FretList, this.BarreFret);
            if (this.BarreFret > 0)
            {
                sb.AppendFormat(", barre on {0}", this.BarreFret);
            }
            sb.Append("]");
            sb.AppendFormat("[{0}]", this.Notes());
            sb.AppendFormat("[{0}]", this.ChordName());

            return sb.ToString();
        }

        /// <summary>
        /// Euclidean distance treating each string's fret number as a coordinate, a muted string
        /// counting as -1. Example: frets {0,2,2} against {0,3,4} give sqrt(0+1+4), about 2.24. The
        /// other chord needs at least as many strings as this one.
        /// </summary>
        public float Distance(XFrettedChord xcd)
        {
            double dSqDist = 0;

            for (int i = 0; i < this.FretList.Count; i++)
            {
                int iFret1 = this.FretList[i];
                int iFret2 = xcd.FretList[i];
                dSqDist += Math.Pow(Math.Abs(iFret1 - iFret2), 2.0);
            }

            return (float)Math.Sqrt(dSqDist);
        }

        /// <summary>
        /// Orders by frets alone through FretSet.Compare; quality and names play no part.
        /// </summary>
        public int Compare(XFrettedChord other)
        {
            return this.FretList.Compare(other.FretList);
        }
        public int Compare(FrettedChord other)
        {
            return this.FretList.Compare(other.FretList);
        }

        int IComparable<XFrettedChord>.CompareTo(XFrettedChord other)
        {
            return Compare(other);
        }

        /// <summary>
        /// Throws ApplicationException when the fret count does not match the instrument's strings.
        /// Each sounded string gives a copy of its tuning note transposed by the fret number, so
        /// notes come in string order with muted strings left out.
        /// </summary>
        public KeyMusic.NoteList Notes()
        {
            if (this.FretList.Count != GetInstrument().StringCount)
            {
                throw new ApplicationException("XFrettedChord: invalid initialization");
            }
            NoteList nl = new NoteList();
            for (int i = 0; i < this.FretList.Count; i++)
            {
                int iFret = this.FretList[i];
                if (iFret >= 0) // not muted (-1)
                {
                    Note noteInstrum = new Note(GetInstrument().TuningNotes[i]);
                    noteInstrum.Transpose(iFret);
                    nl.Add(noteInstrum);
                }
            }
            return nl;
        }

        /// <summary>
        /// Public comparison classes for accessing a capability of singular chords.
        /// </summary>
        public class QualitySorter : IComparer<XFrettedChord>
        {
            private bool bDeadPrimary;

            public QualitySorter(bool bDeadPrimary = false)
            {
                this.bDeadPrimary = bDeadPrimary;
            }


            int IComparer<XFrettedChord>.Compare(XFrettedChord x, XFrettedChord y)
            {
                return CompareChords(x, y);
            }

            /// <summary>
            /// With bDeadPrimary, fewer dead strings sort first; then lower Quality sorts first,
            /// and equal qualities fall back to fret order. Example: qualities 0.8 and 1.1 put the
            /// 0.8 chord first.
            /// </summary>
            public int CompareChords(XFrettedChord x, XFrettedChord y)
            {
                if (this.bDeadPrimary)
                {
                    int iDeadCmp = CountDead(x) - CountDead(y);
                    if (iDeadCmp != 0)
                    {
                        return iDeadCmp;
                    }
                }

                float qualx = x.Quality;
                float qualy = y.Quality;

                if (qualx == qualy)
                {
                    return x.Compare(y);
                }
                else if (qualx < qualy)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            private int CountDead(XFrettedChord x)
            {
                // Reads the private field of another instance, which a nested class is allowed to
                // do.
                return x.fretList.CountSpecial(FretSet.ESpecial.Dead);
            }
        }
        public class DistanceSorter : IComparer<XFrettedChord>
        {
            XFrettedChord xcdExample;

            public DistanceSorter(XFrettedChord xcdExample)
            {
                this.xcdExample = xcdExample;
            }

            /// <summary>
            /// The float difference is cast to int, which truncates toward zero: distances 2.9 and
            /// 2.1 give 0, so chords whose distances differ by less than one compare as equal.
            /// </summary>
            int IComparer<XFrettedChord>.Compare(XFrettedChord x, XFrettedChord y)
            {
                float dist1 = xcdExample.Distance(x);
                float dist2 = xcdExample.Distance(y);
                return (int)(dist1 - dist2);
            }
        }
    }

    /// <summary>
    /// List of serializable chords.
    /// 
    /// This is a list used to save/retain the best N chords for a given target at any point 
    /// in the process - including intermediate states.
    /// </summary>
    [Serializable]
    public class XChordList: List<XFrettedChord>
    {
        /// <summary>
        /// Static, so every list shares one margin; the static constructor sets it to 0.2.
        /// </summary>
        public static float QualityPruningDistance { get; set; }

        static XChordList()
        {
            XChordList.QualityPruningDistance = 0.2F;
        }

        /// <summary>
        /// The "lower" quality is the worthier prize?
        /// </summary>
        /// <param name="fQualityThis"></param>
        /// <param name="fQualityThat"></param>
        /// <returns></returns>
        private static bool QualityLower(float fQualityThis, float fQualityThat)
        {
            // True only when this quality is lower by more than the margin: with 0.2, 1.0 against
            // 1.25 is true and 1.0 against 1.15 is false.
            return (fQualityThis + QualityPruningDistance < fQualityThat);
        }

        public XChordList()
        {
        }

        /// <summary>
        /// Holds the same chord objects as the source, then sorts them by quality.
        /// </summary>
        public XChordList(XChordList xcl)
        {
            this.AddRange(xcl);
            QualitySort();

            return;
        }

        public XChordList(List<FrettedChord> lgchd)
        {
            Reload(lgchd);
        }

        /// <summary>
        /// Replaces all contents with new XFrettedChord objects, so references held to earlier
        /// elements no longer point into this list; the XFrettedChord constructor throws for any
        /// chord whose fret count does not match its instrument.
        /// </summary>
        private void Reload(List<FrettedChord> lgchd)
        {
            this.Clear();
            foreach (FrettedChord fchd in lgchd)
            {
                XFrettedChord xc = new XFrettedChord(fchd);
                this.Add(xc);
            }
            QualitySort();
        }

        public List<FrettedChord> Convert()
        {
            return XChordList.Convert(this);
        }

        public static List<FrettedChord> Convert(List<XFrettedChord> lstxchd)
        {
            List<FrettedChord> lgchd = new List<FrettedChord>();
            foreach (XFrettedChord xchd in lstxchd)
            {
                lgchd.Add(xchd.GetChord());
            }
            return lgchd;
        }

        /// <summary>
        /// Round-trips through FrettedChord so EstablishQuality can recompute each quality, then
        /// rebuilds and re-sorts the list. Chord names survive only if GetChord resolved them, the
        /// new objects start with Discard false, and the statistics output is dropped.
        /// </summary>
        public void ReassessQuality()
        {
            List<FrettedChord> lgchd = this.Convert();
            ChordStatistics csDummy = null;
            foreach (FrettedChord fchd in lgchd)
            {
                fchd.EstablishQuality(out csDummy, false);
            }
            Reload(lgchd);
        }

        public void QualitySort()
        {
            XFrettedChord.QualitySorter gcs = new XFrettedChord.QualitySorter();

            this.Sort(gcs);

            return;
        }

        /// <summary>
        /// Linear scan for the first chord with equal frets; idx stays -1 and the result is null
        /// when none matches.
        /// </summary>
        public XFrettedChord FindByFrets(XFrettedChord xgchd, out int idx)
        {
            idx = -1;

            int k = 0;
            for (k = 0; k < this.Count; k++)
            {
                if (xgchd.Compare(this[k]) == 0)
                {
                    idx = k;
                    return this[k];
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns the index of the first chord whose FretList is equal by == and whose root note
        /// and chord type strings match, or -1.
        /// </summary>
        public int FindByData(XFrettedChord xgchd)
        {
            int iFound = 0;

            foreach (XFrettedChord xfc in this)
            {
                if (xgchd.FretList == xfc.FretList
                    && xgchd.RootNote == xfc.RootNote
                    && xgchd.ChordType == xfc.ChordType)
                {
                    return iFound;
                }
                iFound++;
            }

            return -1;
        }

        /// <summary>
        /// Trim the list back to the cChordMax 
        /// </summary>
        /// <param name="cChordMax"></param>
        /// <param name="bPreSorted"></param>
        public void Trim(int cChordMax, bool bPreSorted = false)
        {
            // Passing bPreSorted true skips sorting, so the list must already be in quality order
            // or the chords kept are not the lowest-quality ones.
            if (!bPreSorted)
            {
                QualitySort();
            }

            if (this.Count <= cChordMax)
            {
                return;
            }

            // Keeps the first cChordMax chords. Example: 12 chords with a maximum of 10 removes
            // the 2 from index 10. A maximum of zero empties the list; a negative one makes
            // RemoveRange throw ArgumentOutOfRangeException.
            this.RemoveRange(cChordMax, this.Count - cChordMax);

            return;
        }

        public bool Delete(XFrettedChord xgchd)
        {
            bool bDeleted = false;

            for (int i = 0; i < this.Count; i++)
            {
                if (xgchd.Compare(this[i]) == 0)
                {
                    RemoveAt(i);
                    // Stepping back rechecks the element that shifted into slot i, so every
                    // matching chord is removed, not only the first.
                    i--;
                    bDeleted = true;
                }
            }

            return bDeleted;
        }

        public bool Delete(FrettedChord gchd)
        {
            bool bDeleted = false;

            for (int i = 0; i < this.Count; i++)
            {
                XFrettedChord xgchd = this[i];

                if (xgchd.Compare(gchd) == 0)
                {
                    RemoveAt(i);
                    // Steps back for the same reason, so every chord with matching frets goes.
                    i--;
                    bDeleted = true;
                }
            }

            return bDeleted;
        }

        /// <summary>
        /// Prune away "dead" chords that are easily replaced by other chords (that do not contain
        /// dead strings).
        /// </summary>
        /// <returns></returns>
        public XChordList PruneDeadSubsets(IComparer<XFrettedChord> outputSorter = null)
        {
            XChordList xclReturn = new XChordList();
            if (this.Count == 0)
            {
                return xclReturn;
            }

            // Clears marks from any earlier call, then sorts with dead-string count first and
            // quality second, which also reorders this list itself.
            this.ForEach(x => { x.Discard = false; });
            this.Sort(new XFrettedChord.QualitySorter(true));

            // Selecting a sorted chord, find another chord with more dead strings, and
            // see if it is missing specific fingerings found in the first chord.
            // If so, drop the original chord as it is not as readily playable and doesn't
            // add any additional value.
            int cRemoved = 0;       // for debugging after the fact
            int cAlreadyRemoved = 0;
            // Walks from the end, where sit the chords with the most dead strings and, among
            // those, the highest quality values; each chord is compared only with entries before
            // it, and a Discard mark set on one of those makes the walk skip it later.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                XFrettedChord xcl1 = this[i];
                if (xcl1.Discard)
                {
                    cAlreadyRemoved++;
                    continue;
                }
                int nDeadCount = xcl1.FretList.CountSpecial(FretSet.ESpecial.Dead);
                bool bCull = false;
                for (int j = i - 1; j >= 0; j--)
                {
                    XFrettedChord xcl2 = this[j];
                    int nDeadCount2 = xcl2.FretList.CountSpecial(FretSet.ESpecial.Dead);
                    // Only a chord with strictly fewer dead strings can make this one redundant.
                    if (nDeadCount <= nDeadCount2)
                    {
                        continue;
                    }

                    if (xcl2.FretList.IsDeadSubset(xcl1.FretList))
                    {
                        int cFingersRequired;
                        int iBarreFret = xcl2.FretList.GetBarreFret(out cFingersRequired);
                        // bCull is set only when the candidate's GetBarreFret returns a negative
                        // value; a candidate with a barre cannot cull this chord and leaves bCull
                        // false.
                        if (bCull = (iBarreFret < 0))       // make sure this one isn't in a B7 mode
                        {
                            // If this chord's quality is lower by more than
                            // QualityPruningDistance, it is kept and the candidate is marked for
                            // discard instead. Example: 0.9 against 1.2 keeps this chord, since
                            // 0.9 + 0.2 < 1.2; against 1.05 it is culled.
                            if (QualityLower(xcl1.Quality, xcl2.Quality))
                            {
                                bCull = false;
                                xcl2.Discard = true;
                            }
                            if (bCull)
                            {
                                break;
                            }
                        }
                    }
                }
                // Kept chords are collected in reverse sort order, so Reverse below restores
                // ascending order when no sorter is given; discarded chords never reach the
                // output, and their Discard marks remain set in this list.
                if (!bCull)
                {
                    xclReturn.Add(xcl1);
                    continue;
                }

                cRemoved++;
            }

            // Unfortunately, the simple .Sort function does not always produce a repeatable sort, 
            // which means that the "first" element may be different with the secondary 
            // DIM/AUG sorts.
            if (outputSorter != null)
            {
                xclReturn.Sort(outputSorter);
            }
            else
            {
                xclReturn.Reverse();
            }
            return xclReturn;
        }
    }

    /// <summary>
    /// A dictionary of XChordLists.
    /// 
    /// This is a list used to save/retain the best N chords for a given target at any point 
    /// in the process - including intermediate states.
    /// </summary>
    public class XChordNoteEnsemble : SerializableDictionary<string, XChordList>
    {
        public XChordNoteEnsemble()
        {
        }

        /// <summary>
        /// Files the chord under its own RootNote.
        /// </summary>
        public bool Add(XFrettedChord xchd, bool bNoDup, bool bFront = false)
        {
            return Add(xchd.RootNote, xchd, bNoDup, bFront);
        }

        /// <summary>
        /// Throws ApplicationException for a name outside Scales.AllNoteNamesPossible and creates
        /// the note's list on first use. With bNoDup, a chord whose frets match one already listed
        /// is refused with false; otherwise it is inserted at the front or appended, without
        /// re-sorting, and true is returned.
        /// </summary>
        public bool Add(string sNote, XFrettedChord xchd, bool bNoDup, bool bFront = false)
        {
            if (!Validate(sNote))
            {
                throw new ApplicationException("XChordNoteEnsemble: invalid note");
            }
            XChordList xcl;
            if (!this.TryGetValue(sNote, out xcl))
            {
                xcl = new XChordList();
                // With two arguments this resolves to the dictionary's own Add, not the chord
                // overloads.
                this.Add(sNote, xcl);
            }
            int idx;
            if (bNoDup && xcl.FindByFrets(xchd, out idx) != null)
            {
                return false;
            }
            if (bFront)
            {
                xcl.Insert(0, xchd);
            }
            else
            {
                xcl.Add(xchd);
            }
            return true;
        }

        /// <summary>
        /// Each list is re-sorted by quality before being cut to cChordMax.
        /// </summary>
        public void Trim(int cChordMax)
        {
            foreach (XChordList xcl in this.Values)
            {
                xcl.Trim(cChordMax);
            }
            return;
        }

        // return success of delete
        public bool Delete(string sNote, XFrettedChord xchd)
        {
            XChordList xcl;
            if (!this.TryGetValue(sNote, out xcl))
            {
                return false;
            }

            // Removes every chord in that note's list whose frets match.
            return xcl.Delete(xchd);
        }

        public bool Delete(string sNote, FrettedChord gchd)
        {
            XChordList xcl;
            if (!this.TryGetValue(sNote, out xcl))
            {
                return false;
            }

            return xcl.Delete(gchd);
        }

        /// <summary>
        /// Total chord count across all note lists.
        /// </summary>
        public int Tally()
        {
            int iTally = 0;

            foreach (XChordList xcl in this.Values)
            {
                iTally += xcl.Count;
            }

            return iTally;
        }

        public static bool Validate(string sNoteName)
        {
            return (Scales.AllNoteNamesPossible().Contains(sNoteName));
        }

        /// <summary>
        /// Recomputes quality and re-sorts every list, replacing their chord objects.
        /// </summary>
        public void ReassessQuality()
        {
            foreach (XChordList xcl in this.Values)
            {
                xcl.ReassessQuality();
            }
        }
    }
}
