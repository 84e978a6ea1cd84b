/*
 * Holds a pitch class as an integer kept in the range 1 to 12, and converts between that value,
 * MIDI note numbers, chord bit flags and names looked up through Scales. Every constructor passes
 * through SetValue, so each instance starts normalized, and the transpose methods change the
 * object in place and normalize again. Equality, hashing and ordering use Value alone, so notes an
 * octave apart compare as equal.
 */
using System;
using System.Collections.Generic;

namespace KeyMusic
{
   //! note class
   public class Note : IComparable<Note>
   {
      /// <summary>
      /// With offset 9, MIDI 60 gives 60 + 1 - 9 = 52, which the constructor normalizes to 4.
      /// </summary>
      public static Note NoteValueFrom(EMidi emid)
      {
         int iOffset = 9;
         return new Note((int)emid + 1 - iOffset);
      }
      /// <summary>
      /// Same arithmetic as NoteValueFrom but without normalizing, so MIDI 60 returns 52.
      /// </summary>
      public static int IntValueFrom(EMidi emid)
      {
         int iOffset = 9;
         return (int)emid + 1 - iOffset;
      }
      /// <summary>
      /// Inverse of IntValueFrom, so 52 - 1 + 9 gives back MIDI 60.
      /// </summary>
      public static int MidiNoteFrom(int iNoteAbsolute)
      {
         int iOffset = 9;
         return iNoteAbsolute - 1 + iOffset;
      }
      public static List<int> ConvertAbsoluteToMidi(List<int> lstAbs)
      {
         List<int> lstMidi = new List<int>();
         // Keeps the input order, and an empty list gives an empty list.
         foreach (int i in lstAbs)
         {
            lstMidi.Add(Note.MidiNoteFrom(i));
         }
         return lstMidi;
      }
      public int Value { get; private set; }// pitch class

      public Note(int iValue)
      {
         SetValue(iValue);
      }
      public Note(EKeyNote ky)
         : this((int)ky)
      {
      }
      public Note(Note n)
         : this(n.Value)
      {
      }
      public Note(ERoman er)
         : this((int)er)
      {
      }
      public Note(string sNote, bool bAllowRoman = false)
      {
         Note ntValue = Scales.NamedNote(sNote, bAllowRoman);
         // Scales.NamedNote signals an unrecognized name by returning null.
         if (ntValue == null)
         {
            throw new ApplicationException("Note: invalid string note name");
         }
         SetValue(ntValue.Value);
      }

      public string Name(Scales.ENoteNames enm = Scales.ENoteNames.Common)
      {
         return Scales.NoteName(this, enm);
      }
      public Chord ToChord()
      {
         return new Chord(this.ChordValue());
      }
      //! note value when used by the chord class.
      //! it's a bit flag built from the 1-12 note value.
      //! this value should always be positive, so there's no normalization.
      public int ChordValue()
      {
         if (Value <= 0)
         {
            throw new ApplicationException("KeyMusic.Note: invalid chord->note value");
         }
         // Value 1 maps to bit 0 and 12 maps to bit 11, so a Value of 5 gives 16.
         return 1 << (Value - 1);
      }
      public bool IsKeyNote(EKeyNote ekn)
      {
         return (Value == (int)ekn);
      }
      public int Interval(Note nt)
      {
         // Gives the upward semitone distance from nt to this note, from 0 to 11. Both values lie
         // in 1 to 12, so the difference is between -11 and 11 and one add of 12 is enough: 2
         // minus 10 is -8, which becomes 4.
         int iOffset = Value - nt.Value;
         if (iOffset < 0) // transpose the value into scale range if necc
         {
            iOffset += 12;
         }
         return iOffset;
      }
      // why are these all inlined here? because we need the current object's value to be updated.
      public void Transpose(int iOffset)
      {
         Value += iOffset;
         Normalize();
      }
      //! for scales and inversions in most cases
      public void TransposeRelative(int iOffset)
      {
         // Relative offsets count from 1 as unison, so TransposeRelative(3) moves up two
         // semitones.
         Transpose(iOffset - 1);
      }
      public void TransposeRelative(ERoman er)
      {
         TransposeRelative((int)er);
      }
      public void TransposeRelative(Note nt)
      {
         TransposeRelative(nt.Value);
      }
      public void Transpose(EIntervals eint)
      {
         Transpose((int)eint);
      }
      // all changes to the value (and therefore all uses) should be normalized.
      public void SetValue(Note nt)
      {
         SetValue(nt.Value);
      }
      public void SetValue(int iValue)
      {
         Value = iValue;
         Normalize();
      }
      // notes are cyclical
      // with octaves, we could have a value greater than 12, but not in this object.
      private void Normalize()
      {
         // A loop is used so that negatives of any size wrap: -13 becomes -1, then 11.
         while (Value <= 0)
         {
            Value += 12;
         }
         if (Value > 12)
         {
            // 25 becomes 1, while a multiple of 12 such as 24 becomes 0 and is mapped back to 12.
            Value %= 12;
            if (Value == 0)
            {
               Value = 12;
            }
         }
      }
      public override string ToString()
      {
         return ToString(Scales.ENoteNames.Common);
      }
      public string ToString(Scales.ENoteNames enm)
      {
         return Scales.NoteName(this, enm);
      }
      public override bool Equals(Object obj)
      {
         var nt = obj as Note;
         if (nt == null)
         {
            return false;
         }
         return (Value == nt.Value);
      }
      // operators in notation order
      public static bool operator !=(Note n1, Note n2)
      {
         return (!(n1 == n2));
      }
      public static bool operator ==(Note n1, Note n2)
      {
         // ReferenceEquals is used so the null checks do not call this operator again. Two nulls
         // count as equal.
         if (Object.ReferenceEquals(n1, null))
         {
            return Object.ReferenceEquals(null, n2);
         }
         if (Object.ReferenceEquals(n2, null))
         {
            return false;
         }
         return n1.Value == n2.Value;
      }
      public static bool operator <(Note n1, Note n2)
      {
         return (n1.Value < n2.Value);
      }
      public static bool operator >(Note n1, Note n2)
      {
         return (n1.Value > n2.Value);
      }
      public static bool operator >=(Note n1, Note n2)
      {
         // Builds on ==, so two null notes count as greater than or equal.
         return ((n1 == n2) || (n1 > n2));
      }
      public static bool operator <=(Note n1, Note n2)
      {
         return ((n1 == n2) || (n1 < n2));
      }
      public override int GetHashCode()
      {
         // Returning Value keeps the hash consistent with Equals, which also compares only Value.
         return Value;
      }
      // comparable interface
      int IComparable<Note>.CompareTo(Note other)
      {
         // Returns 0, -1 or 1 from the == and < operators, which order notes by their 1 to 12
         // value.
         if (this == other)
         {
            return 0;
         }
         if (this < other)
         {
            return -1;
         }
         return 1;
      }
   }
}
