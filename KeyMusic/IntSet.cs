/*
 * Keeps a 32-bit int as a set of bits numbered from 1 (lowest) to 32, and changes it in place with
 * bitwise combining, bit tests, plain shifts and circular shifts inside a window of low bits, plus
 * bit counting and binary formatting. The static helpers BitMask and ToBitMask build the masks
 * that Not and CircularShift need, and Test is used by both CircularShift and ToString. Chord code
 * calls Count and CircularShift.
 */
using System;
using System.Linq;
using System.Text;

namespace KeyMusic
{
    /// <summary>
    /// Fixed-length bit set (32-bits only).
    /// 
    /// Use to hold bitmaps for sets of key notes or chords.
    /// 
    /// Subclass must provide constructors.
    /// </summary>
    public class IntSet
    {
        #region Properties
        /// <summary>
        /// The raw bits of the set: bit index n, counted from 1, corresponds to 1 &lt;&lt; (n - 1).
        /// Every method that changes the set writes this value in place.
        /// </summary>
        public int Value { get; set; }
        public const int MaxWidth = 32;
        #endregion

        #region Constructors
        public IntSet(int iValue = 0)
        {
            Value = iValue;
        }
        /// <summary>
        /// Copy constructor
        /// </summary>
        public IntSet(IntSet s)
        {
            Value = s.Value;
        }
        #endregion

        #region Methods
        public void Or(int i)
        {
            Value |= i;
        }
        public void Or(IntSet s)
        {
            Or(s.Value);
        }
        public void And(int i)
        {
            Value &= i;
        }
        public void And(IntSet s)
        {
            And(s.Value);
        }
        /// <summary>
        /// Flips only the low iWidthInBits bits and leaves higher bits as they are; with the
        /// default of 32, BitMask returns -1, so every bit flips.
        /// </summary>
        public void Not(int iWidthInBits = MaxWidth)
        {
            int mask = BitMask(iWidthInBits);
            Value ^= mask;
        }
        public void Xor(int i)
        {
            Value ^= i;
        }
        public void Xor(IntSet s)
        {
            Xor(s.Value);
        }
        /// <summary>
        /// Test bit.
        /// </summary>
        /// <param name="idx">bit index, 1..MaxWidth</param>
        /// <returns>True if the bit is set</returns>
        public bool Test(int idx)
        {
            // Index 1 is the lowest bit; 0 or 33 throws instead of wrapping around.
            if (idx < 1 || idx > MaxWidth)
            {
                throw new ArgumentOutOfRangeException("idx", "negative or too large");
            }

            int mask = 1 << (idx - 1);
            return !(0 == (Value & mask));
        }
        /// <summary>
        /// Straight binary shift left or right;
        /// </summary>
        /// <param name="iCount"></param>
        /// <param name="iWidthInBits"></param>
        public void Shift(int iCount, int iWidthInBits = MaxWidth)
        {
            if (iCount == 0)
            {
                return;
            }
            // Here the width only bounds the count; shifted bits are not masked to that width, and
            // a right shift of a negative Value copies the sign bit in, because >> on int is
            // arithmetic.
            if (Math.Abs(iCount) >= iWidthInBits)
            {
                throw new ArgumentOutOfRangeException("iCount", "zero or too large");
            }
            if (iCount > 0)
            {
                Value <<= iCount;
            }
            else
            {
                Value >>= -iCount;
            }
        }
        /// <summary>
        /// Circular bit shift left or right.
        /// </summary>
        /// <param name="iCount"></param>
        /// <param name="iWidthInBits"></param>
        public void CircularShift(int iCount, int iWidthInBits = MaxWidth)
        {
            if (iCount == 0)
            {
                return;
            }
            // A width of 32 is rejected, so rotation always works within at most the low 31 bits.
            if (iWidthInBits < 2 || iWidthInBits >= MaxWidth)
            {
                throw new ArgumentOutOfRangeException("iWidthInBits", "negative or too large");
            }
            if (Math.Abs(iCount) >= iWidthInBits)
            {
                throw new ArgumentOutOfRangeException("iCount", "zero or too large");
            }
            if (iCount >= 0)
            {
                while (iCount-- > 0)
                {
                    // The top bit of the window is read before the left shift and put back in at
                    // bit 1. Example with width 12, Value 0x800 and count 1: high is true, Value
                    // becomes 0x1001, and the final mask leaves 0x001.
                    bool high = Test(iWidthInBits);
                    Value <<= 1;
                    if (high)
                    {
                        Value |= 1;
                    }
                }
            }
            else
            {
                int bitmask = ToBitMask(iWidthInBits);
                while (iCount++ < 0)
                {
                    bool low = Test(1);
                    // For a non-negative Value, halving is a one-bit right shift, and the dropped
                    // low bit comes back in as the window's top bit. Example with width 12, Value
                    // 1 and count -1: Value becomes 0, then 0x800.
                    Value /= 2;
                    if (low)
                    {
                        Value |= bitmask;
                    }
                }
                // This branch returns before the final mask, so bits above the window are not
                // cleared here.
                return;
            }
            // Clears the bits that the left shifts pushed past the top of the window.
            Value &= BitMask(iWidthInBits);
        }
        /// <summary>
        /// Count number of set bits.
        /// </summary>
        /// <param name="iValue">Non-negative value</param>
        /// <returns>Number of true bits</returns>
        public static int Count(int iValue)
        {
            int count = 0;
            // The input must be non-negative, because >> copies the sign bit and a negative i
            // would never reach zero. Example: 0b1011 gives 3.
            for (int i = iValue; i != 0; i >>= 1)
            {
                if ((i & 1) != 0)
                {
                    count++;
                }
            }
            return count;
        }
        /// <summary>
        /// String representation in binary
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Writes the most significant bit first, always as 32 characters.
            for (int i = MaxWidth; i > 0; i--)
            {
                char ch = Test(i) ? '1' : '0';
                sb.Append(ch);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Convert index to bit number.
        /// </summary>
        public static int ToBitMask(int iBitIndex)
        {
            if (iBitIndex < 1 || iBitIndex > MaxWidth)
            {
                throw new ArgumentOutOfRangeException("iBitIndex", "negative or too large");
            }
            // Builds 1 << (index - 1) by repeated doubling: index 1 gives 1, index 12 gives 0x800,
            // and index 32 gives int.MinValue.
            int bits = 1;
            while (--iBitIndex > 0)
            {
                bits <<= 1;
            }
            return bits;
        }
        /// <summary>
        /// Return bit mask of the specified bit width
        /// </summary>
        /// <param name="iWidthInBits"></param>
        /// <returns></returns>
        public static int BitMask(int iWidthInBits = MaxWidth)
        {
            if (iWidthInBits < 1 || iWidthInBits > MaxWidth)
            {
                throw new ArgumentOutOfRangeException("iWidthInBits", "negative or too large");
            }
            // Adds one set bit per step: width 12 gives 0xFFF, and width 32 gives -1.
            int bits = 0;
            while (iWidthInBits-- > 0)
            {
                bits <<= 1;
                bits |= 1;
            }
            return bits;
        }
        #endregion
    }
}
