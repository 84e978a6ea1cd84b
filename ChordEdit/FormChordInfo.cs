/*
 * Shows a read-only text explanation for one chord, in a mode fixed by the constructor used: a
 * fretted chord gets a quality assessment, and a scored chord item gets its score with its extra
 * and missing notes. On load the form sets its title, shows the Params button only in fretted mode
 * and fills the rich text box from the matching explanation builder. Copy puts whatever the box
 * currently holds on the clipboard. Params replaces that text with the assessment parameters that
 * differ from the defaults. Set Database before the form loads if its explanation should be
 * included.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;

using FrettedInstrument;
using KeyMusic;

namespace ChordEdit
{
   /// <summary>
   /// This is a modal dialog box that explains why a particular chord may be assessed
   /// as being Bad.
   /// </summary>
   public partial class FormChordInfo : Form
   {
      /// <summary>
      /// A non-null Chord selects fretted mode and a non-null ScoredChordItem selects scored mode;
      /// each public constructor sets only one of them.
      /// </summary>
      private FrettedChord Chord { get; set; }
      private string ChordName { get; set; }
      private ChordItem ScoredChordItem { get; set; }
      private List<string> NoteNamesList { get; set; }
      public XChordDatabase Database { get; set; }

      /// <summary>
      /// Both public constructors chain here, so every property starts null and the controls exist
      /// before the caller's values are stored.
      /// </summary>
      private FormChordInfo()
      {
         Database = null;
         Chord = null;
         ChordName = null;
         ScoredChordItem = null;
         NoteNamesList = null;
            
         InitializeComponent();
      }

      public enum EMode { Unknown, Fretted, Scored };
      

      public FormChordInfo(string sChordName, FrettedChord fchd)
         :this()
      {
         // A null fchd leaves the form in Unknown mode, where the title stays generic and no text
         // is built.
         Chord = fchd;
         ChordName = sChordName;
      }

      /// <summary>
      /// chditm must not be null because its Name is read at once; lstNoteNames may be null, and
      /// then the note list line is left out.
      /// </summary>
      public FormChordInfo(ChordItem chditm, List<string> lstNoteNames)
         :this()
      {
         ScoredChordItem = chditm;
         ChordName = chditm.Name;
         NoteNamesList = lstNoteNames;
      }

      /// <summary>
      /// Chord is tested first, so fretted mode would win if both backing objects were ever set.
      /// </summary>
      public EMode CurrentMode()
      {
         if (Chord != null) return EMode.Fretted;
         if (ScoredChordItem != null) return EMode.Scored;
         return EMode.Unknown;
      }

      private void SetTitle()
      {
         // Kept as the title for Unknown mode.
         string sTitle = "Chord Information";
         switch (CurrentMode())
         {
            case EMode.Scored:
               sTitle = "Chord Scoring Information";
               break;
            case EMode.Fretted:
               sTitle = "Chord Quality Information";
               break;
         }
         Text = sTitle;
      }

      private void FormChordInfo_Load(object sender, EventArgs e)
      {
         SetTitle();
         EMode eMode = CurrentMode();

         // Parameter listing only applies to fretted chords, and butnParams_Click checks the mode
         // again.
         butnParams.Visible = CurrentMode() == EMode.Fretted;

         StringBuilder sbText = new StringBuilder();
         switch (eMode)
         {
            case EMode.Fretted:
               GetFrettedChordExplanation(sbText);
               break;
            case EMode.Scored:
               GetScoredChordExplanation(sbText);
               break;
         }
         rchtbxInfo.Text = sbText.ToString();
      }

      /// <summary>
      /// Appends the text of whichever object backs the current mode; in Unknown mode nothing is
      /// added.
      /// </summary>
      private void GetChordDescription(StringBuilder sb)
      {
         switch (CurrentMode())
         {
            case EMode.Fretted:
               sb.AppendFormat(Chord.ToString());
               break;
            case EMode.Scored:
               sb.AppendFormat(ScoredChordItem.ToString());
               break;
         }
      }

      private void GetScoredChordExplanation(StringBuilder sbExplain)
      {
         tbxChordName.Text = ChordName;

         sbExplain.AppendFormat("Chord Name: {0}. Score: {1}.\r\n", ChordName, ScoredChordItem.Score);

         if (NoteNamesList != null)
         {
            sbExplain.Append("Notes in test chord: ");
            // Every note is followed by a comma, the last one included, so C, E and G give "C, E,
            // G, ".
            foreach (string sNote in NoteNamesList)
               sbExplain.AppendFormat("{0}, ", sNote);

            sbExplain.Append("\r\n");
         }

         if (!String.IsNullOrEmpty(ScoredChordItem.ScoreInfo.NotesExtra))
            sbExplain.AppendFormat("Extra notes: {0}\r\n", ScoredChordItem.ScoreInfo.NotesExtra);

         if (!String.IsNullOrEmpty(ScoredChordItem.ScoreInfo.NotesMissing))
            sbExplain.AppendFormat("Missing notes: {0}\r\n", ScoredChordItem.ScoreInfo.NotesMissing);

         // The analyzer receives the same builder, so its output comes after the score and note
         // lines.
         ChordAnalyzer.ScoreChord(ScoredChordItem.ScoreInfo, sbExplain);

         sbExplain.Append("\r\n");
         GetChordDescription(sbExplain);
      }

      private void GetFrettedChordExplanation(StringBuilder sbExplain)
      {
         tbxChordName.Text = ChordName;

         sbExplain.AppendFormat("Chord is {0}.\r\n", ChordName);

         ChordStatistics stats;
         // With tracing on, a true result appends the full statistics explanation; otherwise only
         // the quality text is shown.
         if (Chord.EstablishQuality( out stats, bTrace: true ))
         {
            sbExplain.Append(stats.Explain());
         }
         else
         {
            sbExplain.AppendFormat( "Quality is {0}.", stats.QualityText());
         }

         sbExplain.Append("\r\n");
         GetChordDescription(sbExplain);

         // The database explanation needs both an assigned Database and the advanced-features
         // setting.
         if ((Database != null) && (ChordEdit.CurrentConfiguration.AllowAdvancedFeatures))
         {
            sbExplain.AppendFormat("\r\n\r\n{0}", Database.Explain());
         }

         sbExplain.Append("\r\n");
      }

      private void HandleShowParams()
      {
         // The default parameters are the baseline; a parameter is listed only when its current,
         // maximum or minimum value differs from it.
         QualityAssessmentParameters global = QualityAssessmentParameters.DefaultParameters();
         string sCURRENT_PARAMETER_GROUP_NAME = ChordStatistics.CurrentParameterGroupName;

         StringBuilder sb = new StringBuilder();

         sb.AppendFormat("Current parameter group name is '{0}'.\n", sCURRENT_PARAMETER_GROUP_NAME);
         foreach (AssessmentTriple trp in ChordStatistics.Parameters.Values)
         {
            AssessmentTriple globalTrip = global[trp.Assess];
            if ((trp.Current != globalTrip.Current) ||
                (trp.Maximum != globalTrip.Maximum) ||
                (trp.Minimum != globalTrip.Minimum))
            {
               AssessParameter param = GlobalAssessmentParameters.Find(trp.Assess);
               sb.AppendFormat("Default: {0}", param);
               sb.AppendFormat("Current: {0}", trp);
            }
         }
         // This replaces the explanation, so a later Copy copies the parameter listing; if nothing
         // differs, only the group name line shows.
         rchtbxInfo.Text = sb.ToString();

      }

      private void butnCopy_Click(object sender, EventArgs e)
      {
         System.Windows.Forms.Clipboard.SetText(rchtbxInfo.Text);
      }


      private void butnParams_Click(object sender, EventArgs e)
      {
         if (CurrentMode() == EMode.Fretted)
            HandleShowParams();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Only managed components are released, and only when called from Dispose rather than a
         // finalizer.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
   }
}
