/*
 * Restricts an IntSet to twelve bits, one per semitone. All three constructors chain to the one
 * that masks the value with BitMask, as Shift does too, while Not and CircularShift pass the
 * twelve-bit width.
 */
using System.Text;

namespace KeyMusic
{
  public class NoteSet : IntSet
  {
    public const int MaxWidthKey = 12;
    public NoteSet(int iValue = 0)
      : base(iValue)
    {
      Normalize();
    }
    public NoteSet(NoteSet k)
      : this(k.Value)
    {
    }
    public NoteSet(IntSet s)
      : this(s.Value)
    {
    }

    public void Normalize()
    {
      Value &= BitMask();
    }

    public int Count()
    {
      return IntSet.Count(Value);
    }

    public void Not()
    {
      Not(MaxWidthKey);
    }

    public void Shift(int iCount)
    {
      // Shifts across the full 32-bit width, then drops the bits that left the twelve-note range.
      Shift(iCount, MaxWidth);
      Normalize();
    }

    public void CircularShift(int iCount)
    {
      CircularShift(iCount, MaxWidthKey);
    }

    public static int BitMask()
    {
      return IntSet.BitMask(MaxWidthKey);
    }

    public override string ToString()
    {
      var sb = new StringBuilder();

      // Prints bits 12 down to 1, so the highest semitone is the leftmost character.
      for (int i = MaxWidthKey; i > 0; i--)
      {
        var ch = Test(i) ? '1' : '0';
        sb.Append(ch);
      }

      return sb.ToString();
    }
  }
}
