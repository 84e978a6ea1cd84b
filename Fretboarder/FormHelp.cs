using System;
using System.Windows.Forms;

namespace Fretboarder
{
   /// <summary>
   /// Shows how to use the interactive fretboard, followed by any tips passed in.
   /// </summary>
   public partial class FormHelp : Form
   {
      const string sHelpText =
         "Click a string at a fret to place a note there. Click the same note again to cycle "
         + "through the finger names and back to none.\r\n\r\n"
         + "Click a string at the nut to switch it between open and not played "
         + "(with a barre: between the barre fret and not played).\r\n\r\n"
         + "Double click a fret to set the barre there; double click the barre fret or the nut to remove it.\r\n\r\n"
         + "Shift+click the barre fret on string 3 or higher to clear the notes from that string to the last.";

      /// <summary>
      /// The tips text is shown below the help; null shows the help alone.
      /// </summary>
      public FormHelp(string sText)
      {
         InitializeComponent();

         string sShown = sHelpText;
         if(!string.IsNullOrEmpty(sText))
            sShown += "\r\n\r\n" + sText;
         this.tbxHelp.Text = sShown;
         this.tbxHelp.Select(0, 0);
      }

      private void butnClose_Click(object sender, EventArgs e)
      {
         this.Close();
      }
   }
}
