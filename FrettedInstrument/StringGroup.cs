/*
 * Holds one fret value per string of an instrument and derives from it the sounding notes, a chord
 * bitmask, counts of doubled notes and barre information. A fret of 0 or more is a played string
 * and FretDeadString marks a silent one. Pitches come from the instrument's tuning notes and
 * string steps, and the string count from its tuning. Ordering and equality go through Compare,
 * which compares only the fret lists; FrettedChord builds on this class, overriding Compare and
 * calling NotesToChord and GetBarreFret.
 */
using System;
using System.Collections.Generic;

using KeyMusic;

namespace FrettedInstrument
{
    /// <summary>
    /// A set of frets, one per string, played on a given instrument.
    /// </summary>
    public class StringGroup : IComparable<StringGroup>, IEquatable<StringGroup>
    {
        public const int FretDeadString = -1;
        /// <summary>
        /// Returned only by FretOnString, so an out-of-range string index can be told apart from a
        /// dead string.
        /// </summary>
        public const int FretInvalid = -2;

        protected Instrument StringedInstrument;
        protected FretSet fretList;

        public Instrument Instrument
        {
            get { return StringedInstrument; }
        }

        public int StringCount
        {
            get { return Instrument.Tuning.Count; }
        }

        public int FretMax
        {
            get { return Instrument.HighestFret; }
        }

        public int MaxFretSpread
        {
            get { return Instrument.MaxFretSpread; }
        }

        public FretSet FretList
        {
            get { return fretList; }
        }

        public StringGroup(Instrument instr)
        {
            StringedInstrument = instr;
            // A new group starts with every string dead, one entry per string of the tuning.
            fretList = new FretSet(FretListVoid);
        }
        public StringGroup(StringGroup sg) : this(sg.Instrument)
        {
            fretList = new FretSet(sg.FretList);
        }

        public FretSet GetFretList()
        {
            return new FretSet(FretList);
        }

        public void SetFretList(FretSet fs)
        {
            // Rejects a list whose length differs from the instrument's string count, so indexing
            // by string stays in range.
            if (fs.Count != Instrument.StringCount)
                throw new ApplicationException("StringGroup: invalid string count");

            fretList = new FretSet(fs);
        }

        /// <summary>
        /// Tells if the fret list matches the instrument and has at least one string played.
        /// </summary>
        public bool ActiveFretList()
        {
            // Returns true at the first open or fretted string; an all-dead list is not active.
            if (FretList == null || FretList.Count != Instrument.StringCount)
                return false;

            foreach (int iFret in FretList)
            {
                if (iFret >= 0)
                    return true;
            }
            return false;
        }

        public int CountSpecial(FretSet.ESpecial esp)
        {
            return FretList.CountSpecial(esp);
        }

        /// <summary>
        /// Each fret offset by the step of its open string; dead strings are left as they are.
        /// </summary>
        public List<int> AbsoluteFretNotes()
        {
            List<int> lstAbsolute = new List<int>();
            List<int> lstSteps = Instrument.StringSteps;
            for (int i = 0; i < StringCount; ++i)
            {
                int iFret = FretList[i];
                // Dead strings keep -1, so callers can still tell them apart from played
                // positions; for example fret 2 on a string with step 5 gives 7.
                if (iFret >= 0)
                    iFret += lstSteps[i];
                lstAbsolute.Add(iFret);
            }
            return lstAbsolute;
        }

        public NoteList Notes()
        {
            // Dead strings are skipped, so the list can be shorter than StringCount and does not
            // line up with string indexes.
            if (FretList.Count != StringCount)
                throw new ApplicationException("StringGroup: invalid initialization");

            NoteList lstNotes = new NoteList();
            for (int i = 0; i < FretList.Count; ++i)
            {
                int iFret = FretList[i];
                if (iFret >= 0)
                {
                    Note note = new Note(Instrument.TuningNotes[i]);
                    note.Transpose(iFret);
                    lstNotes.Add(note);
                }
            }
            return lstNotes;
        }

        public int DuplicatedAbsoluteNotes()
        {
            List<int> lstAbsolute = AbsoluteFretNotes();
            int cDuplicates = 0;
            // Marks positions already counted, so each extra occurrence of a value adds one and no
            // more: absolute values 0,5,10,5,5 count 2, not 3.
            bool[] baCounted = new bool[lstAbsolute.Count];
            for (int i = 0; i < lstAbsolute.Count - 1; ++i)
            {
                int iNote = lstAbsolute[i];
                // Dead strings are never used as the value to match; since a match needs the same
                // non-negative value, a dead string is never counted either.
                if (iNote < 0)
                    continue;

                for (int j = i + 1; j < lstAbsolute.Count; ++j)
                {
                    if (baCounted[j])
                        continue;

                    if (lstAbsolute[j] == iNote)
                    {
                        ++cDuplicates;
                        baCounted[j] = true;
                    }
                }
            }
            return cDuplicates;
        }

        public int DuplicatedMusicalNotes()
        {
            NoteList lstNotes = Notes();
            int cDuplicates = 0;
            bool[] baCounted = new bool[lstNotes.Count];
            for (int i = 0; i < lstNotes.Count - 1; ++i)
            {
                Note note = lstNotes[i];
                for (int j = i + 1; j < lstNotes.Count; ++j)
                {
                    if (baCounted[j])
                        continue;

                    Note noteOther = lstNotes[j];
                    // Notes are matched with the Note equality operator, so the count follows
                    // whatever that operator treats as the same note.
                    if (noteOther == note)
                    {
                        ++cDuplicates;
                        baCounted[j] = true;
                    }
                }
            }
            return cDuplicates;
        }

        public Chord NotesToChord()
        {
            if (FretList.Count != StringCount)
                throw new ApplicationException("StringGroup: invalid initialization");

            Chord chd = new Chord(0);
            // Only the note bitmask is filled in here; root note and type are left to the caller,
            // as FrettedChord.SetChordInfo does.
            SetChord(chd);
            return chd;
        }

        public void SetChord(Chord chd)
        {
            if (FretList.Count != StringCount)
                throw new ApplicationException("StringGroup: invalid initialization");

            // Reset clears earlier content before bits are ORed in; one Note object is reused and
            // reset from the tuning on each string.
            chd.Reset();
            Note note = new Note(0);
            for (int i = 0; i < FretList.Count; ++i)
            {
                int iFret = FretList[i];
                if (iFret >= 0)
                {
                    note.SetValue(Instrument.TuningNotes[i]);
                    note.Transpose(iFret);
                    int iChordValue = note.ChordValue();
                    // OR-ing means a note sounded on several strings sets the same bits again and
                    // adds nothing.
                    chd.Value |= iChordValue;
                }
            }
        }

        public bool FretOK(int iFret)
        {
            // Accepts dead (-1) up to one below FretMax; with a highest fret of 20, fret 19 passes
            // and 20 fails.
            return iFret >= FretDeadString && iFret < FretMax;
        }

        public bool StringOK(int iString)
        {
            return iString >= 0 && iString < StringCount;
        }

        private FretSet FretListVoid
        {
            get
            {
                // Built anew on each read, so no two groups share this list.
                FretSet fs = new FretSet();
                for (int i = 0; i < StringCount; ++i)
                {
                    fs.Add(FretDeadString);
                }
                return fs;
            }
        }

        public int FretOnString(int iString)
        {
            if (!StringOK(iString))
                return FretInvalid;

            return FretList[iString];
        }

        /// <summary>
        /// Virtual so subclasses can change ordering; CompareTo and both Equals overloads call it,
        /// keeping equality in line with ordering.
        /// </summary>
        public virtual int Compare(StringGroup other)
        {
            return FretList.Compare(other.FretList);
        }

        int System.IComparable<StringGroup>.CompareTo(StringGroup other)
        {
            return Compare(other);
        }

        bool System.IEquatable<StringGroup>.Equals(StringGroup other)
        {
            return Compare(other) == 0;
        }

        public override string ToString()
        {
            return FretList.ToString();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            StringGroup sg = obj as StringGroup;
            if (sg == null)
                return false;

            return Compare(sg) == 0;
        }

        public override int GetHashCode()
        {
            // Based on the fret list alone, as Compare is, so the instrument plays no part.
            return FretList.GetHashCode();
        }

        protected int GetBarreFret(out int cFingersRequired)
        {
            // The out count is returned by FretSet; FrettedChord's BarreFret getter discards it
            // and keeps only the fret.
            return FretList.GetBarreFret(out cFingersRequired);
        }
    }
}
