namespace KeyMusic
{
    using System;
    using System.Linq;

    /// <summary>
    /// Represents a chord type, where the notes are always expressed in the key of A and not optimized for playback. Thus a major chord is spelled ("I", "III", "V")
    /// and a diminished chord ("I", "IIs", "IVs", "VI"). These chord types are given and also sorted by popularity. The specific analysis algorithms have been designed
    /// sensitively around this data with adequate testing. Therefore, the removal, addition or modification of these types will most likely introduce errors in chord 
    /// analysis.
    /// </summary>
    public class ChordType
        : IComparable<ChordType>
    {
        /// <summary>
        /// Names of the chord type, for example, "m7".
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// The list of notes which make up this chord, expressed in the keyfo A.
        /// </summary>
        public ERoman[] Tones { get; set; }

        /// <summary>
        /// A list of notes in this chord type that are optional (they may appear once in a chord or not at all). 
        /// </summary>
        public ERoman[] OptionalTones { get; set; }

        /// <summary>
        /// Returns or assigns the index in a list of ChordTypes. May be zero-ish if the chord is transient or not part of a list.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Returns the notes that make up the chord.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Chord Notes { get; private set; }

        /// <summary>Initializes ChordType from roman numerals</summary>
        /// <param name="sTypeName">Supplies the chord name.</param>
        /// <param name="aRoman">Supplies an array of roman numerals which the chord comprises.</param>
        /// <param name="aRomanOptional">Supliies an optional array of notes which are optional components of this chord type.</param>
        public ChordType(string sTypeName, ERoman[] aRoman, ERoman[] aRomanOptional = null)
        {
            this.Index = -1;
            this.Tones = aRoman;
            this.OptionalTones = (aRomanOptional != null) ? aRomanOptional : new ERoman[] { };

            this.TypeName = sTypeName;
            this.Repair();
        }

        /// <summary>Constructor default</summary>
        public ChordType()
        {
            this.Index = -1;
            this.Tones = new ERoman[] { };
            this.OptionalTones = new ERoman[] { };
            this.TypeName = "invalid";
            this.Notes = null;
        }

        /// <summary>
        /// Initializes this ChordType by cloning another. Used in enumeration of a ChordType dictionary.
        /// </summary>
        /// <param name="cType">Supplies the ChordType to be cloned.</param>
        public ChordType(ChordType cType)
        {
            this.TypeName = cType.TypeName;
            this.Index = cType.Index;
            this.Tones = (ERoman[])cType.Tones.Clone();
            this.OptionalTones = (ERoman[])cType.OptionalTones.Clone();
            this.Repair();
        }

        /// <summary>
        /// Should be called after instantiation or deserialization for valid run-time operation.
        /// </summary>
        public void Repair()
        {
            // Notes must be rebuilt whenever Tones changes, because the analysis and the signature
            // read Notes.Value and never read Tones.
            this.Notes = new Chord(this.Tones);
            this.Notes.Type = this;
            this.Notes.RootNote = new Note(ERoman.I);
        }

        public bool HasOptionalTones
        {
            get
            {
                return (OptionalTones != null) && (OptionalTones.Length > 0);
            }
        }

        /// <summary>
        /// Performs validation tests. Used during structural changs to ChordType.
        /// </summary>
        /// <returns>True if the ChordType is well-formed.</returns>
        public bool Verify()
        {
            bool bValid = false;
            // Needs at least three tones with no duplicates, since the count of Notes must equal
            // the length of Tones. Optional tones must also be members of Tones.
            if (null != this.TypeName && null != this.Tones && this.Tones.Length >= 3 && null != this.Notes && this.Notes.Count() == this.Tones.Length &&
                null != this.OptionalTones)
            {
                bValid = true;
                if (this.OptionalTones.Count() > 0)
                {
                    foreach (ERoman rn in this.OptionalTones)
                    {
                        if (!this.Tones.Contains(rn))
                        {
                            bValid = false;
                            break;
                        }
                    }
                }
            }

            return bValid;
        }

        /// <summary>
        /// Computes a figure-of-metric number regarding the likely popularity of this chord.  Chord metrics are forced in order in the dictionary, so it should be fairly
        /// accurate.  This is useful in refining an analysis.
        /// </summary>
        /// <returns>Returns the rarity value, which grows with the index of this chord type.</returns>
        public int Rarity()
        {
            // Index is -1 until a dictionary is built, so Rarity on a type that is not in one
            // throws.
            if (this.Index < 1)
            {
                throw new ApplicationException("ChordType: type index not set in Rarity");
            }

            // round(sqrt(2 × Index)): index 1 gives 1, index 8 gives 4, index 37 gives 9. The
            // penalty grows more and more slowly for rarer types.
            double dIndex = this.Index;
            dIndex *= 2.0;
            double dResult = Math.Sqrt(dIndex);
            dResult = Math.Round(dResult);
            return Convert.ToInt32(dResult);
        }

        /// <summary>
        /// Returns a chord transposed as duplicate of this chord type, to the given root note. Musically speaking, this is usually problematic because the bass note is not taken into account, but for mathematical testing
        /// it is very useful.
        /// </summary>
        /// <param name="ntRoot">Supplies the root note on which to transpose the given ChordType. The root note is also entered as the first instance of the chord type.</param>
        /// <returns>Returms the transposed chord.</returns>
        public Chord GetTransposed(Note ntRoot)
        {
            Chord ch = new Chord(this.Notes);
            ch.Type = this;
            ch.TransposeToNewRoot(ntRoot);
            return ch;
        }

        /// <summary>
        /// Overrides the default equality and compares against another ChordType. Note that this is a structural comparison, where the chord numerals are checked for unity.
        /// </summary>
        /// <param name="ctOther">Supplied ChordType to be compared against.</param>
        /// <param name="bCheckName">If true (default), a name comparison is performed as well.</param>
        /// <returns>Returns true if the two ChordType structures are the same.</returns>
        public bool EquivalentTo(ChordType ctOther, bool bCheckName = true)
        {
            if (bCheckName)
            {
                if (ctOther.TypeName != this.TypeName)
                {
                    return false;
                }
            }

            if (ctOther.Tones.Length != this.Tones.Length)
            {
                return false;
            }

            if (null == ctOther.Notes || null == this.Notes)
            {
                return false;
            }

            if (ctOther.Notes.Value != this.Notes.Value)
            {
                return false;
            }

            // Compares tone order as well, so the same notes listed in another order are not
            // counted as equivalent.
            for (int i = 0; i < this.Tones.Length; i++)
            {
                if (this.Tones[i] != ctOther.Tones[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>Enum for ChordType.GetNoteList and related.</summary>
        public enum ENotesAbove
        {
            None = 0, Third = 1, Fifth = 2, ThirdFifth = (Third | Fifth)
        }
        /// <summary>
        /// Gets a NoteList of the notes in this ChordType transposed to a new root. The new notation will supercede the natural chord type (for example, a diminished chord) depending on
        /// the eAbove parameter value.
        /// </summary>
        /// <param name="ntRoot">Supplies the note on which to transpose this ChordType.</param>
        /// <param name="eabove">Supplies and enum indicating if the B natural (set as III or IIs) and E (V, IVs, or Vs) should be integrated in the notation onto the root.  If so, the actual notes
        /// of this ChordType are not adjoined to the notation.</param>
        /// <returns>Returns a NoteList, which may be empty.</returns>
        public NoteList GetNoteList(Note ntRoot, ENotesAbove eabove = ENotesAbove.None)
        {
            NoteList ls = new NoteList();

            bool bExclusionSet = false;
            foreach (ERoman numeral in this.Tones)
            {
                Note nt = new Note(numeral);
                nt.TransposeRelative(ntRoot);
                ls.Add(nt);

                // Once a marked third or fifth is met, every note gathered so far, itself
                // included, is dropped. This is done once only, and later notes are added after
                // it.
                if (ENotesAbove.None != eabove && ! bExclusionSet)
                {
                    bool bFifthAbove = (ENotesAbove.Fifth & eabove) > 0 && (numeral == ERoman.IVs || numeral == ERoman.V || numeral == ERoman.Vs);
                    bool bThirdAbove = (ENotesAbove.Third & eabove) > 0 && (numeral == ERoman.III || numeral == ERoman.IIs);
                    if (bThirdAbove || bFifthAbove)
                    {
                        ls.Clear();
                        bExclusionSet = true;
                    }
                }
            }

            return ls;
        }

        /// <summary>
        /// Returns a NoteList of the optional notes in this ChordType transposed to a new root. If the ChordType has no optional tones,
        /// the function returns an empty NoteList.
        /// </summary>
        /// <param name="ntRoot">Supplies the note on which to transpose this ChordType.</param>
        /// <returns>Returns a NoteList, which may be empty.</returns>
        public NoteList GetOptionalNoteList(Note ntRoot)
        {
            NoteList ls = new NoteList();

            {
                foreach (ERoman numeral in this.OptionalTones)
                {
                    Note nt = new Note(numeral);
                    nt.TransposeRelative(ntRoot);
                    ls.Add(nt);
                }
            }

            return ls;
        }

        /// <summary>
        /// Returns a NoteList of the high notes in ChordType transposed to a new root, including III/IIs, V/IVs, V/Vs and I.
        /// </summary>
        /// <param name="ntRoot">Supplies the note on which to transpose this ChordType.</param>
        /// <returns>Returns a NoteList, which may be empty.</returns>
        public NoteList GetHighNoteList(Note ntRoot)
        {
            NoteList ls = new NoteList();

            int iHighNoteStart = -1;
            for (int i = 0; i < Tones.Length; i++)
            {
                var eTone = Tones[i];
                // The last anchor tone in the list wins, so the high notes are those that come
                // after the final I, third, V or seventh.
                if (eTone == ERoman.III || eTone == ERoman.IIs)
                {
                    iHighNoteStart = i;
                }
                else if (eTone == ERoman.V)
                {
                    iHighNoteStart = i;
                }
                else if (eTone == ERoman.I)
                {
                    iHighNoteStart = i;
                }
                else if (eTone == ERoman.VII || eTone == ERoman.VIs)
                {
                    iHighNoteStart = i;
                }
            }

            // No anchor tone was found: the tone before the first one at or above IIs becomes the
            // start.
            if (iHighNoteStart < 0)
            {
                for (int i = 0; i < Tones.Length; i++)
                {
                    if (Tones[i] >= ERoman.IIs)
                    {
                        iHighNoteStart = i - 1; // high note is the one lower
                        break;
                    }
                }
            }

            // The start is exclusive, and an anchor at index 0 gives an empty list.
            if (iHighNoteStart > 0)
            {
                for (int i = iHighNoteStart + 1; i < Tones.Length; i++)
                {
                    var eRoman = Tones[i];
                    Note nt = new Note(eRoman);
                    nt.TransposeRelative(ntRoot);
                    ls.Add(nt);
                }
            }

            return ls;
        }

        /// <summary>Return the index of the third and a short string for its voice.</summary>
        /// <param name="evt">Outputs "Natural" or "Flatted", specifying if the third is major or minor. Usually Flatted indicates a minor chord, Natural
        /// a major one.</param>
        /// <param name="chThird">Returns the third note in series from this chord type.</param>
        /// <param name="ntThird">Returns the note representation of the third note in series from this chord type.</param>
        /// <returns>Returns True upon success.</returns>
        public bool GetThird(out EVoiceType evt, out Chord chThird, out Note ntThird)
        {
            int iInt = -1;
            chThird = null;
            ntThird = null;
            evt = EVoiceType.None;

            // Takes the first third in tone order; the switch leaves evt at None for any other
            // numeral.
            foreach (ERoman rn in Tones)
            {
                switch (rn)
                {
                    case ERoman.III:
                        iInt = (int)ERoman.III;
                        evt = EVoiceType.Natural;
                        break;
                    case ERoman.IIs:
                        iInt = (int)ERoman.IIs;
                        evt = EVoiceType.Flatted;
                        break;
                }
                if (evt != EVoiceType.None)
                {
                    ntThird = new Note(iInt);
                    chThird = ntThird.ToChord();
                    return true;
                }
            }

            return false;
        }

        /// <summary>Return the index of the fifth and a shrot string for its voice.</summary>
        /// <param name="evt">Outputs one of "Natural", "Flatted" or "Sharped", specifying if the fifth is major, diminished or sharped.</param>
        /// <param name="chFifth">Returns the fifth note in series from this chord type.</param>
        /// <param name="ntFifth">Returns the note representation of the fifth note in series from this chord type.</param>
        /// <returns>Returns True upon success.</returns>
        public bool GetFifth(out EVoiceType evt, out Chord chFifth, out Note ntFifth)
        {
            evt = EVoiceType.None;
            chFifth = null;
            ntFifth = null;
            int iInt;

            // Takes the first V, IVs or Vs in tone order. dim, which lists IVs, is therefore
            // reported as a flatted fifth.
            foreach (ERoman rn in Tones)
            {
                switch (rn)
                {
                    case ERoman.V:
                        evt = EVoiceType.Natural;
                        break;
                    case ERoman.IVs:
                        evt = EVoiceType.Flatted;
                        break;
                    case ERoman.Vs:
                        evt = EVoiceType.Sharped;
                        break;
                }
                if (evt != EVoiceType.None)
                {
                    iInt = (int)rn;
                    ntFifth = new Note(iInt);
                    chFifth = ntFifth.ToChord();
                    return true;
                }
            }

            return false;
        }

        /// <summary>Enum for specifying the voice of an element in a chord type.</summary>
        public enum EVoiceType
        {
            None, Natural, Flatted, Sharped
        }

        /// <summary>
        /// String description of this ChordType
        /// </summary>
        /// <returns>Returns a string description of this ChordType.</returns>
        public override string ToString()
        {
            return string.Format("Chord type '{0}'", this.TypeName);
        }

        #region IComparable<ChordType>
        /// <summary>
        /// Defines comparison relative to SortValue.
        /// </summary>
        /// <param name="other">Supplies the other ChordType to compare.</param>
        /// <returns>Returns a less-than, equal to or greater-than value depending on the comparison of this instance to the other one.</returns>
        int IComparable<ChordType>.CompareTo(ChordType other)
        {
            // Index order comes first, that is, popularity. Name breaks ties, such as transient
            // types that share -1.
            int retVal = this.Index - other.Index;
            if (0 == retVal)
            {
                retVal = string.Compare(this.TypeName, other.TypeName);
            }
            return retVal;
        }
        #endregion
    }
}
