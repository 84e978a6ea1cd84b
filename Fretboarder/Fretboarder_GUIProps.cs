using System.Drawing.Design;
using System.ComponentModel;
using System;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows.Forms;

using System.Text;
using FrettedInstrument;

using ZenraTra;
using KeyMusic;
using ZenraTra.Forms;
using System.ComponentModel.Design;

namespace Fretboarder
{
   public partial class Fretboarder
   {
      #region UserGUI Setup
      /// <summary>
      /// The text form of the control is its description.
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         // The same text as Description, for example "[0,2,2,2,-1,-1][...]".
         return Description;
      }

      /// <summary>
      /// Converting the graphic to a string
      /// "[String 1 fret,String 2 fret,... String n fret][note 1 note 2 ... note n]"
      ///  for as many strings there are in the instrument.
      ///     If the fret value is 0, the string is played open, -1 means not played.
      ///     An active barre is appended to the fret list.
      /// </summary>
      public string Description
      {
         get
         {
            StringBuilder sb = new StringBuilder();

            // [0,2,2,2,-1, barre on 2 for 4 strings][D F# B F# X]

            int fretGroup;

            // && short-circuits, so StringCount is read only with an instrument loaded.
            if(this.CurrentInstrument != null &&
               this.StringCount > 0 &&
               CurrentFingers != null)
            {
               sb.Append('[');
               for(int i = 1; i <= this.StringCount; i++)
               {
                  if(i > 1)
                     sb.Append(',');
                  fretGroup = this.CurrentFingers.ContainsKey(i) ? this.CurrentFingers[i].Fret : -1;
                  sb.Append(fretGroup);
               }
               // The barre part goes inside the first brackets. For example, six fretted strings
               // with a barre at 1 give "[1,3,3,2,1,1, barre on 1 for 6 strings]".
               if(this.BarreActive)
               {
                  sb.AppendFormat(", barre on {0} for {1} strings", BarreFret, this.GetBarreWidth());
               }

               sb.Append(']');

               sb.Append('[');
               for(int i = 1; i <= this.StringCount; i++)
               {
                  if(i > 1)
                     sb.Append(' ');
                  string sNote = GetNote(i);
                  sb.Append(sNote);
               }
               sb.Append(']');
            }
            else
            {
               sb.Append("<state invalid>");
            }

            return sb.ToString();
         }
      }
      #endregion // UserGUI Setup
   }
}
