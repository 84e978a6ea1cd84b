/*
 * Lets the user edit six fretboard colors (neck, finger, barre, background, font and line) on a
 * working VisibleParameters object, vp, without touching the live settings until OK. The
 * constructor builds vp either from a given Fretboarder or from the global
 * CurrentVisibleParameters. Every swatch or Set button click goes through ChooseColor, which shows
 * the color dialog, stores the pick with SetColor, repaints the swatches with SetColors, and
 * enables OK. On OK, vp becomes the new global parameters or is synchronized into the given
 * Fretboarder; Cancel leaves both untouched.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ChordEdit {
    public partial class FormFretColors : Form {
        /// <summary>
        /// A null fbInitial means the dialog edits the global defaults rather than one fretboard.
        /// vp is set before InitializeComponent so that the Load handler can read it.
        /// </summary>
        public FormFretColors(Fretboarder.Fretboarder fbInitial = null) : base() {
            fbUpdate = fbInitial;

            if (fbUpdate == null) {
                vp = new Fretboarder.Fretboarder.VisibleParameters(
                   Fretboarder.Fretboarder.CurrentVisibleParameters);
            } else {
                vp = new Fretboarder.Fretboarder.VisibleParameters(fbUpdate);
                }


            InitializeComponent();
            } // end constructor

        /// <summary>
        /// Load runs after InitializeComponent, so the colors from vp replace the designer's black
        /// swatches. bDirty is still false here, so OK starts disabled.
        /// </summary>
        private void FormFretColors_Load(object sender, EventArgs e) {
            SetColors();
            butnCancel.Enabled = true;
            HandleActivation();
            } // end FormFretColors_Load

        /// <summary>
        /// OK stays disabled until at least one color has been accepted in the dialog; nothing
        /// resets bDirty afterwards.
        /// </summary>
        private void HandleActivation () {
            butnOK.Enabled = bDirty;
            } // end HandleActivation

        /// <summary>
        /// Shows every color in vp as the BackColor of its matching swatch; the Trace line only
        /// logs the line color.
        /// </summary>
        private void SetColors () {
            pbxLine.BackColor = vp.LineColor;
            pbxBarre.BackColor = vp.BarreColor;
            pbxFinger.BackColor = vp.FingerColor;
            pbxNeck.BackColor = vp.NeckColor;
            pbxBackground.BackColor = vp.BackColor;
            pbxFont.BackColor = vp.FontColor;

            pbxLine.Invalidate();
            this.Refresh();

            Trace.WriteLine(string.Format(
               "FormFretColors: pbxLine backcolor is {0}.", pbxLine.BackColor.ToString()));
            } // end SetColors

        /// <summary>
        /// The dialog opens on the current color. If the user cancels it, vp and bDirty stay as
        /// they were. Accepting marks the form dirty even if the same color is chosen again.
        /// </summary>
        private void ChooseColor (EColor eclr) {
            Color clrOld = GetColor(eclr);

            string sEColor = eclr.ToString();

            colorDialog1.AnyColor = true;
            colorDialog1.Color = clrOld;

            if (DialogResult.OK == colorDialog1.ShowDialog(this)) {
                Color colorNew = colorDialog1.Color;
                bDirty = true;
                SetColor(eclr, colorNew);
                SetColors();
                } // end if

            HandleActivation();
            } // end ChooseColor

        /// <summary>
        /// The default branch is reached only by EColor.None, which no handler passes; it returns
        /// black instead of failing.
        /// </summary>
        private Color GetColor (EColor eclr) {
            switch (eclr) {
               case EColor.Barre:
                  return vp.BarreColor;
               case EColor.Finger:
                  return vp.FingerColor;
               case EColor.Neck:
                  return vp.NeckColor;
               case EColor.Background:
                  return vp.BackColor;
               case EColor.Font:
                  return vp.FontColor;
               case EColor.Line:
                  return vp.LineColor;
               default:
                  return Color.Black;
               } // end switch
            } // end GetColor

        /// <summary>
        /// Unlike GetColor, an unmatched value such as EColor.None throws here. Both switches must
        /// list the same members.
        /// </summary>
        private void SetColor (EColor eclr, Color clr) {
            switch (eclr) {
               case EColor.Barre:
                  vp.BarreColor = clr;
                  break;
               case EColor.Finger:
                  vp.FingerColor = clr;
                  break;
               case EColor.Neck:
                  vp.NeckColor = clr;
                  break;
               case EColor.Background:
                  vp.BackColor = clr;
                  break;
               case EColor.Font:
                  vp.FontColor = clr;
                  break;
               case EColor.Line:
                  vp.LineColor = clr;
                  break;
               default:
                  throw new ApplicationException("FormFretColors: invalid color choice");
               } // end switch
            } // end SetColor

        /// <summary>
        /// None is the default value; the six other members each map to one swatch, one Set button
        /// and one color in vp.
        /// </summary>
        private enum EColor {
            None,
            Neck,
            Finger,
            Barre,
            Background,
            Font,
            Line
            } // end enum EColor

        /// <summary>
        /// Commits vp to one of two places, depending on whether the dialog was opened for a
        /// specific Fretboarder.
        /// </summary>
        private void butnOK_Click(object sender, EventArgs e) {
            if (fbUpdate == null) {
                Fretboarder.Fretboarder.CurrentVisibleParameters = vp;
                } else {
                vp.Synchronize(fbUpdate);
                }

            DialogResult = System.Windows.Forms.DialogResult.OK;
            } // end butnOK_Click

        /// <summary>
        /// Set by ChooseColor after an accepted pick, and read by HandleActivation to enable OK.
        /// </summary>
        private bool bDirty;
        private Fretboarder.Fretboarder.VisibleParameters vp;
        private Fretboarder.Fretboarder fbUpdate;

        /// <summary>
        /// Closing with Cancel just drops the edits held in vp.
        /// </summary>
        private void butnCancel_Click(object sender, EventArgs e) {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            } // end butnCancel_Click

        /// <summary>
        /// Each color has a swatch and a Set button, and both of them call ChooseColor with the
        /// same EColor.
        /// </summary>
        private void butnSetNeck_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Neck);
            } // end butnSetNeck_Click

        private void pbxNeck_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Neck);
            } // end pbxNeck_Click

        private void butnSetFinger_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Finger);
            } // end butnSetFinger_Click

        private void pbxFinger_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Finger);
            } // end pbxFinger_Click

        private void pbxBarre_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Barre);
            } // end pbxBarre_Click

        private void butnSetBarre_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Barre);
            } // end butnSetBarre_Click

        private void pbxBackground_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Background);
            } // end pbxBackground_Click

        private void butnSetBackground_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Background);
            } // end butnSetBackground_Click

        private void butnSetFont_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Font);
            } // end butnSetFont_Click

        private void pbxFont_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Font);
            } // end pbxFont_Click

        private void pbxLine_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Line);
            } // end pbxLine_Click

        private void butnSetLine_Click(object sender, EventArgs e) {
            ChooseColor(EColor.Line);
            } // end butnSetLine_Click
        } // end class FormFretColors
} // end namespace ChordEdit
