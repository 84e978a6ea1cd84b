/*
 * Packs one finger choice per string into a UInt32, four bits per string, with string 1 in the
 * lowest four bits. Get reads one string's field, and Set returns the word with one field replaced
 * while the other fields stay as they were. Resync uses Set to clear the finger of each string
 * whose fret in a FretSet is zero or below. Strings count from 1, so a number below 1 makes Get
 * return None and Set return the word unchanged.
 */
using System;
using System.Xml.Serialization;

//=============================================================================
//
//=============================================================================
namespace FrettedInstrument
{
    public static class FingeringHandler
    {
        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public enum EFingering : uint
        {
            /// <summary>
            /// None is zero, so a word with all bits zero means no string has a finger.
            /// </summary>
            None = 0,
            Index,
            Middle,
            Ring,
            Pinky,
            Thumb
        }

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public static EFingering Get(int iString, UInt32 uiFingers)
        {
            if (iString < 1)
            {
                return EFingering.None;
            }

            const  int  cBitsPerString  = 4;
            const  UInt32  cFingerMask  = 0x00F;

            // Example: string 3 shifts by 8, so its finger sits in bits 8 to 11.
            int iShift  = (cBitsPerString * (iString - 1));
            uiFingers >>= iShift;

            return (EFingering)((UInt32)(cFingerMask & uiFingers));

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public static UInt32 Set(int iString, UInt32 uiFingers, EFingering efng)
        {
            if (iString < 1)
            {
                return uiFingers;
            }

            const int   cBitsPerString  = 4;
            const UInt32   cFingerMask  = 0x00F;

            UInt32      ui  = (UInt32)efng;
            UInt32  uiMask  = cFingerMask;
            int      iShift = (cBitsPerString * (iString - 1));

            ui     <<= iShift;
            uiMask <<= iShift;
            // The inverted mask keeps every other string's bits and clears only this string's
            // field before the new value is ORed in.
            uiMask  = ~uiMask;

            uiFingers &= uiMask;
            uiFingers |= ui;

            return uiFingers;

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public static UInt32 Resync(UInt32 uiFingers, FretSet fs)
        {
            for (int i = 0; i < fs.Count; i++)
            {
                if (fs[i] <= 0)
                {
                    // Index i is string i + 1 because Set counts strings from 1.
                    uiFingers = FingeringHandler.Set((i + 1), uiFingers, EFingering.None);
                }
            }

            return uiFingers;

        }   // Resync()

    }   // class FingeringHandler
}
