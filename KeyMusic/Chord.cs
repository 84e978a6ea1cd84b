using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace KeyMusic
{
    /// <summary>
    /// A set of zero or more notes, the distinctive sound associated harmoniously when notes
    /// are played together.
    /// A simple chord is a 3-note chord, orthogonal as a vector within the overall key.
    /// Some chords also have a Type, by name.  Chord Types are determined uniquely by their
    /// note configuration.  Some typed chords may also have an arbitrary note base, such as
    /// the Major,Minor, and Dom7th chords.
    /// </summary>
    public class Chord: NoteSet, IEquatable<Chord>, IComparable<Chord>
    {
        #region Operators
        public static bool operator ==(Chord chd1, Chord chd2)
        {
            // Casting to object makes these null tests reference checks and keeps them from
            // calling this operator again.
            if ((object)chd1 == null || (object)chd2 == null)
            {
                // Two nulls are equal; a single null is not.
                return ((object)chd1 == null && (object)chd2 == null);
            }
            return chd1.Equals(chd2);
        }
        public static bool operator !=(Chord chd1, Chord chd2)
        {
            return !(chd1 == chd2);
        }
        #endregion

        #region Overrides
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Chord casted = (obj as Chord);
            if (casted == null)
            {
                return false;
            }

            return ((IEquatable<Chord>)this).Equals(casted);
        }
        /// <summary>
        /// Chords are equal only when notes, root and type all match. A root or type present on one
        /// side only makes them differ.
        /// </summary>
        bool IEquatable<Chord>.Equals(Chord other)
        {
            if (this.Value != other.Value)
            {
                return false;
            }
            if (this.RootNote != null && other.RootNote != null)
            {
                if (this.RootNote != other.RootNote)
                {
                    return false;
                }
            }
            else if (this.RootNote != null || other.RootNote != null)
            {
                return false;
            }
            if (this.Type != null && other.Type != null)
            {
                if (this.Type != other.Type)
                {
                    return false;
                }
            }
            else if (this.Type != null || other.Type != null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Uses only Value, which Equals always compares, so equal chords hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            const int symbol = 0x01E9BA67;
            return symbol ^ Value;
        }
        #endregion

        #region Constructors
        /// <summary>
        /// A bare chord has neither root nor type.
        /// </summary>
        public Chord(int iValue = 0) : base(iValue)
        {
            RootNote = null;
            Type = null;
        }
        /// <summary>
        /// Copy from a base int-set
        /// </summary>
        /// <param name="ist"></param>
        public Chord(IntSet ist) : this(ist.Value)
        {
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        public Chord(Chord ch) : this(ch.Value)
        {
            if (ch.RootNote != null)
            {
                RootNote = new Note(ch.RootNote);
            }
            Type = ch.Type;
        }
        public Chord(List<string> lstNoteNames) : this(0)
        {
            // Names are taken in order, and the first one fixes the root. A repeated name sets the
            // same bit again and changes nothing. An empty list leaves an empty chord with no
            // root.
            foreach (string name in lstNoteNames)
            {
                Note nt = Scales.NamedNote(name);
                if (nt == null)
                {
                    // An unknown name aborts the whole construction, so no partly built chord is
                    // returned.
                    throw new ApplicationException("Chord: Invalid note name");
                }
                Chord ch = nt.ToChord();
                Value |= ch.Value;
                if (RootNote == null)
                {
                    RootNote = new Note(nt);
                }
            }
        }
        /// <summary>
        /// Construct chord as a vector sum of note displacment vectors.
        /// </summary>
        /// <param name="lstnotes"></param>
        public Chord(IEnumerable<Note> lstnotes) : this(0)
        {
            // As with names, the first note becomes the root and repeated notes collapse into one
            // bit.
            foreach (Note nt in lstnotes)
            {
                Chord ch = nt.ToChord();
                Value |= ch.Value;
                if (RootNote == null)
                {
                    RootNote = new Note(nt);
                }
            }
        }
        /// <summary>
        /// Construct a chord as an vector sum of roman numeral displacement vectors.
        /// </summary>
        public Chord(IEnumerable<ERoman> enumRoman) : base(0)
        {
            foreach (var roman in enumRoman)
            {
                // Roman values count from 1. After subtracting 1 the result wraps every 12, so a
                // value of 13 lands on the same bit as 1.
                int i = (int)roman - 1;
                int mod = i % MaxWidthKey;
                Value |= 1 << mod;
            }
            // The root is always A here, whatever numerals were given, and Type stays null.
            RootNote = new Note(EKeyNote.A);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Chord's root note, a canonical sort value.
        /// null indicates layered chord.
        /// </summary>
        public Note RootNote
        {
            get;
            set;
        }
        /// <summary>
        /// Optional type designation, set only if this
        /// chord matches an enumerated note set configuration in the current key.
        /// </summary>
        public ChordType Type
        {
            get;
            set;
        }
        #endregion

        #region Methods
        public void Reset()
        {
            RootNote = null;
            Type = null;
            Value = 0;
        }
        /// <summary>
        /// Test if this chord contains a note.
        /// </summary>
        public bool Contains(Note nt)
        {
            // True if any bit of the note's chord overlaps this chord.
            Chord ch = nt.ToChord();
            return (0 != (ch.Value & Value));
        }
        /// <summary>
        /// Two chords are minimally compatible if they have at least three notes in common.
        /// They can be chained together in an intermediate progression of intervals.
        /// </summary>
        public bool MinimallyCompatible(Chord chdOther)
        {
            // At least three shared notes are needed. For example, bits 1, 5, 8 and bits 1, 5, 8,
            // 10 share three, so those two are compatible.
            int value = Value & chdOther.Value;
            int count = IntSet.Count(value);
            return count > 2;
        }
        /// <summary>
        /// Transpose the chord and chord root by displacement amount
        /// </summary>
        /// <param name="cTransposeDistance"></param>
        public void Transpose(int cTransposeDistance)
        {
            CircularShift(cTransposeDistance);
            /// We don't invoke NoteSet.Transpose() since we move
            /// the actual chord as a relative vector,
            /// irrespective of how the root note of this chord might be tweaked.
            if (RootNote != null)
            {
                RootNote.Transpose(cTransposeDistance);
            }
        }
        /// <summary>
        /// Transpose chord notes displacement by same amount.
        /// </summary>
        /// <param name="cTranspose"></param>
        public void TransposeRelative(int cTranspose)
        {
            // Numerals count from 1, so 1 means no movement and 5 shifts by 4.
            Transpose((cTranspose - 1));
        }
        /// <summary>
        /// Transpose chord by roman numeral
        /// </summary>
        public void TransposeRelative(ERoman er)
        {
            TransposeRelative((int)er);
        }
        /// <summary>
        /// Transpose a chord of type I to a new root.
        /// </summary>
        public void TransposeToNewRoot(Note ntRoot)
        {
            // Clearing the root first keeps the transpose from moving the old root. The new root
            // is then set directly.
            RootNote = null;
            TransposeRelative(ntRoot.Value);
            // Stores the caller's Note object itself, not a copy as the constructors make.
            RootNote = ntRoot;
        }
        /// <summary>
        /// Enumerator: iterate over chord notes, one at a time, low to high note sort order
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Note> Notes()
        {
            // inot follows the 1-based bit index, so bit 1 yields new Note(1). Notes come out
            // lowest bit first.
            for (int ival = Value, inot = 1; ival > 0; ++inot, ival >>= 1)
            {
                if ((ival & 1) > 0)
                {
                    yield return new Note(inot);
                }
            }
            yield break;
        }
        /// <summary>
        /// Return name of chord
        /// </summary>
        /// <param name="ki">
        /// Key info is required if: the note root is unknown
        /// </param>
        /// <returns></returns>
        public string Name(KeyInfo ki = null)
        {
            // Untyped chords have no name. A root is also needed unless key info supplies the
            // spelling.
            if (Type == null)
            {
                return null;
            }
            if (ki == null && RootNote == null)
            {
                return null;
            }
            // With key info the key's spelling of the root is used; otherwise the common note name
            // is used.
            string sroot = (ki == null) ? RootNote.Name(Scales.ENoteNames.Common)
                : ki.NoteName(RootNote);
            return (sroot + Type.TypeName);
        }
        /// <summary>
        /// Note names for each note in the chord
        /// </summary>
        /// <param name="enm"></param>
        /// <returns></returns>
        public List<string> NoteNames(Scales.ENoteNames enm)
        {
            List<string> lst = new List<string>();
            foreach (var nt in Notes())
            {
                string name = Scales.NoteName(nt, enm);
                lst.Add(name);
            }
            return lst;
        }
        /// <summary>
        /// String repr
        /// </summary>
        public override string ToString()
        {
            // "?" marks a missing root and "x" a missing type.
            return string.Format("{0}{1} = ({2})",
                RootNote == null ? "?" : RootNote.Name(Scales.ENoteNames.Common),
                Type == null ? "x" : Type.TypeName,
                NotesToString(Scales.ENoteNames.Common));
        }
        /// <summary>
        /// Note names: chords as words
        /// </summary>
        public string NotesToString(Scales.ENoteNames enms)
        {
            List<string> lst = NoteNames(enms);
            StringBuilder sb = new StringBuilder();
            foreach (var s in lst)
            {
                // The separator goes only between names, so there is no leading or trailing space.
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(s);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Compare method, by:
        ///   notes value
        ///   (existence of) chord root note
        ///   (existence of) chord type, if not bare
        /// </summary>
        int IComparable<Chord>.CompareTo(Chord other)
        {
            /// Non-null other
            if (other == null)
            {
                // A null other compares as an empty bare chord.
                other = new Chord(0);
            }
            int diff = Value - other.Value;
            if (0 != diff)
            {
                return diff;
            }

            // After equal notes the root breaks the tie, and a missing root counts as -1.
            int thisval = (RootNote != null) ? RootNote.Value : -1;
            int othrval = (other.RootNote != null) ? other.RootNote.Value : -1;
            diff = thisval - othrval;
            if (0 != diff)
            {
                return diff;
            }

            // The type Index breaks the last tie, and a missing type counts as -1.
            thisval = (Type != null) ? Type.Index : -1;
            othrval = (other.Type != null) ? other.Type.Index : -1;
            diff = thisval - othrval;

            return diff;
        }
        #endregion
    }
}
