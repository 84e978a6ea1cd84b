using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;

namespace Fretboarder
{
   public partial class Fretboarder
   {
      /// <summary>
      /// A tuple with the absolute fret value and the finger
      /// number.
      /// </summary>
      private class FretFinger : Tuple<int, int>
      {
         /// <summary>
         /// An immutable pair in which a finger of -1 means none, and Tuple equality compares both
         /// values. Fingerings keys are one-relative string numbers, and an absent key means the
         /// string is not played.
         /// </summary>
         public FretFinger(int iFret, int iFinger = -1)
            : base(iFret, iFinger)
         {
         }

         public int Fret
         {
            get
            {
               return Item1;
            }
         }
         public int Finger
         {
            get
            {
               return Item2;
            }
         }
      }

      /// <summary>The fret and finger of each fingered string, keyed by string number.
      /// <remarks>
      /// The entries are displayed only within the shown fret range.
      /// </remarks>
      /// </summary>
      private class Fingerings : Dictionary<int, FretFinger> { }
   }
}
