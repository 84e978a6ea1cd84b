/*
 * A test form that drives the Fretboarder control fb1 from buttons and menu items, where each
 * click handler calls one helper that toggles or cycles a single fb1 property, places or clears
 * fingers, or copies fb1's chord into the smaller fbSmall. OnLoad captures fb1's starting title,
 * frets shown, finger color and font, and the toggles later swap back to these values, so they
 * must be read before any toggle runs. HandleActivation recolors the two font buttons to show on
 * or off. Instrument changes step through Instrument.Instruments() and rewrite the window title.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Fretboarder;
using FrettedInstrument;

namespace ChordEdit
{
    public partial class FormFretboardTest : Form
    {

        /// <summary>
        /// The designer's window text, kept so SetFormTitle can append instrument details without
        /// stacking them on each call.
        /// </summary>
        string sTitleOld;
        /// <summary>
        /// Stays -1 until OnLoad reads fb1.FretsShown; ToggleFretsShown swaps between this value
        /// and cFretsShownToggle.
        /// </summary>
        int cFretsShownInitial = -1;
        Font fntFbOriginal;
        Font fntFbTest;

        int cFretsShownToggle = 7;
        /// <summary>
        /// Direction of ToggleStartingFret, reversed whenever fb1 does not keep the value it was
        /// given.
        /// </summary>
        bool bFretStartUp = true;

        Color clrFingerOriginal = Color.Blue;
        Color clrFingerAlternate = Color.Black;
        int cFontToggles = 0;

        /// <summary>
        /// Button backgrounds that HandleActivation uses for the on and off states.
        /// </summary>
        Color clrTrue = Color.Beige;
        Color clrFalse = Color.LightGray;

        #region Construction

        public FormFretboardTest()
        {
            InitializeComponent();
        }

        #endregion

        #region Form Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            sTitleOld = Text;
            cFretsShownInitial = fb1.FretsShown;
            clrFingerOriginal = fb1.FingerColor;

            // A separate Font is built from fb1's font, so fntFbOriginal does not change when
            // fb1.Font is later replaced; the test font uses the same family at 22pt bold.
            fntFbOriginal = new Font(fb1.Font, fb1.Font.Style);
            fntFbTest = new Font(fntFbOriginal.FontFamily, 22f, FontStyle.Bold);

            SetFormTitle();

            HandleActivation();
        }

        void HandleActivation()
        {
            butnToggleAutoscaleFont.BackColor = fb1.AutoscaleFont ? clrTrue : clrFalse;

            // Bit 0 of the counter gives parity, so the button shows on after an odd number of
            // font toggles.
            butnToggleFont.BackColor = (cFontToggles & 0x1) == 0x1 ? clrTrue : clrFalse;
        }

        void ToggleFont()
        {
            float ft = fb1.Font.Size;
            // The fonts are compared only by size; with the designer's 60pt font the control goes
            // 60 → 22 → 60 on successive clicks.
            Font fntToggle = (ft == fntFbOriginal.Size) ? fntFbTest : fntFbOriginal;
            fb1.Font = fntToggle;
            cFontToggles++;

            HandleActivation();
        }

        void ToggleAutoscaleFont()
        {
            // HandleActivation is called after the flip so the button color matches the new
            // AutoscaleFont value.
            fb1.AutoscaleFont = !fb1.AutoscaleFont;
            HandleActivation();
        }

        /// <summary>
        /// Sets the title so that the frequent CTRL-TAB cycling can distinguish the 
        /// instance dynamically.
        /// </summary>
        void SetFormTitle()
        {
            Instrument inst = Instrument.Find(fb1.InstrumentGuid);
            // With the designer text this yields "Form Test Chords:  Instrument: …, Tuning: …",
            // built on the saved base each time.
            string sTitle 
                = string.Format("{0} Instrument: {1}, Tuning: {2}", sTitleOld, inst.Name, inst.TuningName);
            Text = sTitle;
        }


        #endregion

        void SetFingers()
        {
            // ClearFingers runs first, which also drops the barre and title, so only these five
            // strings remain set; string 3 gets no call.
            ClearFingers();
            fb1.SetFinger(1, 0, -1);
            fb1.SetFinger(2, 1, 1);
            fb1.SetFinger(4, 2, 2);
            fb1.SetFinger(5, 3, 4);
            fb1.SetFinger(6, 3, 3);
        }

        void ClearFingers() {
            fb1.ClearFingers();
            fb1.BarreFret = -1;
            fb1.Title = null;
        }

        void BadFingers() {
            // Uses the same strings as SetFingers but puts string 4 at fret 10, and every call
            // passes -1 as the third argument.
            ClearFingers();
            fb1.SetFinger(1, 0, -1);
            fb1.SetFinger(2, 1, -1);
            fb1.SetFinger(4, 10, -1);
            fb1.SetFinger(5, 3, -1);
            fb1.SetFinger(6, 3, -1);
        }

        void HandleSaveImage(bool bSmall)
        {
            String sException = null;

            // Any exception from SaveImage is caught, and its message is shown in a box after the
            // try block instead of leaving the click handler.
            try
            {
                if (bSmall)
                    fbSmall.SaveImage();
                else
                    fb1.SaveImage();
            }
            catch (Exception ex)
            {
                sException = ex.Message;
            }

            if (sException != null)
                MessageBox.Show(this, sException, "Image Save Error");
        }

        void CloneChord()
        {
            // The instrument is copied before the fingers are placed, so fbSmall has the same
            // strings that the loop below reads from fb1.
            fbSmall.InstrumentGuid = fb1.InstrumentGuid;
            fbSmall.Title = fb1.Title;
            fbSmall.BarreFret = fb1.BarreFret;
            fbSmall.Orientation = fb1.Orientation;
            fbSmall.FretsShown = fb1.FretsShown;
            fbSmall.StartingFret = fb1.StartingFret;

            fbSmall.ClearFingers();

            int cString = fb1.CurrentInstrument.StringCount;
            // Strings are numbered from 1 to StringCount; a negative fret from GetFret leaves that
            // string empty on fbSmall, and each copy passes -1 as the third argument, so only fret
            // positions carry over.
            for (int ix = 1; ix <= cString; ix++)
            {
                int fret = fb1.GetFret(ix);
                if (fret >= 0)
                    fbSmall.SetFinger(ix, fret, -1);
            }
        }

        void HandleClone()
        {
            CloneChord();
        }

        void HandleChangeInstrument()
        {
            List<Instrument> listInst = new List<Instrument>(Instrument.Instruments());
            Instrument instOld = Instrument.Find(fb1.InstrumentGuid);
            // Moves to the next instrument in list order and wraps: with three instruments, index
            // 2 goes to 3, which equals Count, so index 0 is used; an instrument missing from the
            // list (IndexOf gives -1) also restarts at 0.
            int ixOld = listInst.IndexOf(instOld);
            if (ixOld < 0)
                ixOld = 0;
            else
            {
                ixOld++;
                if (ixOld >= listInst.Count)
                    ixOld = 0;
            }
            Instrument instNew = listInst[ixOld];
            fb1.InstrumentGuid = instNew.Identity;

            SetFormTitle();
        }

        void FlipOrientation()
        {
            // Portrait becomes Landscape; any other orientation becomes Portrait.
            Fretboarder.Fretboarder.EOrientation eo
                = Fretboarder.Fretboarder.EOrientation.Portrait;
            if (fb1.Orientation == Fretboarder.Fretboarder.EOrientation.Portrait)
                eo = Fretboarder.Fretboarder.EOrientation.Landscape;
            fb1.Orientation = eo;
        }

        void ToggleStartingFret()
        {
            // Steps one fret in the current direction; if fb1 reads back a different value, the
            // direction flips so the next click moves the other way.
            int ft = fb1.StartingFret;
            if (bFretStartUp)
                ft += 1;
            else
                ft -= 1;

            fb1.StartingFret = ft;

            if (fb1.StartingFret != ft)
                bFretStartUp = !bFretStartUp;
        }

        void ToggleFretsShown()
        {
            // Any count other than the initial one returns to it, so with the designer values the
            // clicks go 4 → 7 → 4.
            int cFrets = (fb1.FretsShown == cFretsShownInitial)
                            ? cFretsShownToggle
                            : cFretsShownInitial;
            fb1.FretsShown = cFrets;
        }

        void ToggleTitle()
        {
            string sTitle = fb1.Title;
            // A null or empty title becomes "C Major"; any other title is cleared to null.
            if (String.IsNullOrEmpty(sTitle))
                sTitle = "C Major";
            else
                sTitle = null;
            fb1.Title = sTitle;
        }

        void ToggleAutoFret()
        {
            fb1.AutoFret = !fb1.AutoFret;
        }

        /// <summary>
        /// Cycle the barre through fret 1, fret 10, none
        /// </summary>
        void ToggleBarre()
        {
            // BarreFret values other than 1 that are not negative, such as 5, also go to -1.
            if (fb1.BarreFret < 0)
                fb1.BarreFret = 1;
            else if (fb1.BarreFret == 1)
                fb1.BarreFret = 10;
            else
                fb1.BarreFret = -1;
        }

        void ToggleNeckAspect()
        {
            float aspect = fb1.NeckAspect;
            // Exact float matches cycle 0.5 → 0.75 → 0.25 → 0.5; any other aspect is written back
            // unchanged.
            if (aspect == .50f)
                aspect = .75f;
            else if (aspect == .75f)
                aspect = .25f;
            else if (aspect == .25f)
                aspect = .50f;

            fb1.NeckAspect = aspect;
        }

        void ToggleFingerColor()
        {
            // A color other than the one saved in OnLoad also resets to that saved color.
            if (fb1.FingerColor == clrFingerOriginal)
                fb1.FingerColor = clrFingerAlternate;
            else
                fb1.FingerColor = clrFingerOriginal;
        }

        void ToggleHelpImage()
        {
            fb1.HelpButtonVisible = !fb1.HelpButtonVisible;
        }

        void HandleTestAdapter()
        {
            // Makes an adapter over the configured instrument and fb1, then reads fb1's chord and
            // writes it straight back with null as the second argument.
            Instrument inst = ChordEdit.CurrentConfiguration.CurrentInstrument;
            FrettedChordAdapter fca = new FrettedChordAdapter(inst, fb1);

            FrettedChord chord = fca.GetChord();
            fca.SetChord(chord, null);
        }

        void HandleTestFingerings()
        {
            // fing3 is built from fing1 (zero) rather than target1, while target2 is built from
            // fing3, and both positions 4 and 3 are read back from it; each result is discarded.
            uint fing1 = 0;
            uint target1 = FingeringHandler.Set(1, fing1, FingeringHandler.EFingering.Index);
            FingeringHandler.EFingering fr = FingeringHandler.Get(1, target1);

            uint fing3 = FingeringHandler.Set(3, fing1, FingeringHandler.EFingering.Thumb);
             fr = FingeringHandler.Get(3, fing3);

            uint target2 = FingeringHandler.Set(4, fing3, FingeringHandler.EFingering.Ring);
            fr = FingeringHandler.Get(4, target2);
            fr = FingeringHandler.Get(3, target2);
        }

        #region Explicit Event Handlers

        /// <summary>
        /// The designer wires this handler to the Fingers button.
        /// </summary>
        private void butnTest1_Click(object sender, EventArgs e)
        {
            SetFingers();
        }

        private void butnOrient_Click(object sender, EventArgs e)
        {
            FlipOrientation();
        }

        private void butnNoFingers_Click(object sender, EventArgs e)
        {
            ClearFingers();
        }

        private void butnStartFret_Click(object sender, EventArgs e)
        {
            ToggleStartingFret();
        }

        private void butnToggleFrets_Click(object sender, EventArgs e)
        {
            ToggleFretsShown();
        }

        /// <summary>
        /// The designer wires this handler to the Toggle Title button.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ToggleTitle();
        }

        private void butnToggleAspect_Click(object sender, EventArgs e)
        {
            ToggleNeckAspect();
        }

        private void butnBarre_Click(object sender, EventArgs e)
        {
            ToggleBarre();
        }

        private void butnAutoFret_Click(object sender, EventArgs e)
        {
            ToggleAutoFret();
        }

        private void butnBadFingers_Click(object sender, EventArgs e)
        {
            BadFingers();
        }

        private void butnSaveImage_Click(object sender, EventArgs e)
        {
            HandleSaveImage(false);
        }

        private void butnClone_Click(object sender, EventArgs e)
        {
            HandleClone();
        }

        private void butnSaveImageSmall_Click(object sender, EventArgs e)
        {
            HandleSaveImage(true);
        }

        private void butnChangeInstrument_Click(object sender, EventArgs e)
        {
            HandleChangeInstrument();
        }

        private void butnToggleFont_Click(object sender, EventArgs e)
        {
            ToggleFont();
        }

        private void menuActionsTest_Click(object sender, EventArgs e)
        {
            HandleTestFingerings();
        }

        private void menuOptionsTestAdapter_Click(object sender, EventArgs e)
        {
            HandleTestAdapter();
        }

        private void butnToggleFingerColor_Click(object sender, EventArgs e)
        {
            ToggleFingerColor();
        }

        private void butnToggleAutoscaleFont_Click(object sender, EventArgs e)
        {
            ToggleAutoscaleFont();
        }

        #endregion

        /// <summary>
        /// Outside the region, but still wired to butnToggleHelp by the designer.
        /// </summary>
        private void butnToggleHelp_Click(object sender, EventArgs e)
        {
            ToggleHelpImage();
        }
	}
}
