/*
 * Shows one chord in one of three modes: browsing the chords a database holds for the current
 * chord name, browsing read-only, or building a chord on an interactive fretboard and naming it.
 * Browse modes keep a sorted list of fretted chords with an index into it, and push the current
 * one through a FrettedChordAdapter onto the main fretboard. Create/Find reads the chord back from
 * the fretboard, analyzes its notes into candidate names in a list box, and names the chord after
 * the selected candidate. Each tool-strip click and each PerformAction call runs through
 * HandleAction, which dispatches, reapplies sort and naming changes, refreshes enabling and may
 * raise NotifyChangedEvent. The owning form supplies the player, user database, option storage and
 * find handling, and reports note, database and display changes through events subscribed in the
 * form constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

using KeyMusic;

using FrettedInstrument;

namespace ChordEdit
{
    public class UCChord : UserControl
    {
        /// <summary>
        /// Percent of the split container's height given to the lower info panel in both browse
        /// modes; OnResize applies it.
        /// </summary>
        private const int pctSplitBrowse = 15;
        /// <summary>
        /// Percent of the height given to the lower panel in Create/Find, which is larger because
        /// the choice list shares that panel.
        /// </summary>
        private const int pctSplitCreate = 30;
        /// <summary>
        /// Browse list order; DeadQuality passes true to FrettedChord.QualitySorter and Quality
        /// passes false. No action in this class sets None.
        /// </summary>
        public enum ESort
        {
            None,
            Quality,
            DeadQuality
        }
        /// <summary>
        /// Action codes dispatched by HandleAction; each tool-strip button or menu item maps to
        /// one, and PerformAction lets other code issue them.
        /// </summary>
        public enum EAction
        {
            None,
            Next,
            Previous,
            Restart,
            Delete,
            SortQuality,
            SortDeadQuality,
            Add,
            FindInMaster,
            FindInUser,
            MakeImage,
            MakeClipboardImage,
            ToggleAutoFret,
            ChromaticCommmon,
            ChromaticSharp,
            ChromaticFlat,
            MakeInteractive,
            ShowInformation,
            ComputeBarre,
            PlayChord
        };
        /// <summary>
        /// Selects the MakeImage flow: CallNewFrame copies at the standard frame size and then asks
        /// for a frame name, while SelectSize asks for a size and title first and draws on
        /// fbSizeable.
        /// </summary>
        public enum EClipAction
        {
            None,
            CallNewFrame,
            SelectSize
        };
        /// <summary>
        /// Browse shows the user database and allows delete, BrowseReadOnly shows the master
        /// database and allows copying to the user database, and CreateFind edits a chord on the
        /// fretboard.
        /// </summary>
        public enum EMode
        {
            Browse,
            BrowseReadOnly,
            CreateFind
        }
        /// <summary>
        /// Raised at the end of HandleAction when the action changed which browse chord is shown,
        /// or after a delete or a sort or naming change.
        /// </summary>
        public delegate void NotifyChanged(UCChord ucchd);
        public event NotifyChanged NotifyChangedEvent;
        /// <summary>
        /// Raised by MakeImage after the image is placed, with the frame's size and true when the
        /// CallNewFrame flow ran.
        /// </summary>
        public delegate void NotifyChordOnClipboard(UCChord ucchd, Size szClip, bool bStandardFrame);
        public event NotifyChordOnClipboard NotifyChordOnClipboardEvent;
        /// <summary>
        /// Raised by HandleShowInformationRequest with the fretboard's current title and chord;
        /// with no subscriber the request does nothing.
        /// </summary>
        public delegate void NotifyInfoRequest(UCChord ucchd, string sChordName, FrettedChord fchd);
        public event NotifyInfoRequest NotifyInfoRequestEvent;

        /// <summary>
        /// Database used by both browse modes, set through the Database property;
        /// RefreshDatabaseChordList returns at once while it is null.
        /// </summary>
        private XChordDatabase xchdb;
        private FormBrowseChords form;
        /// <summary>
        /// Binds fbChord to FrettedChord values in both directions; created in OnLoad, so it is
        /// null until the control loads.
        /// </summary>
        private FrettedChordAdapter adapter;
        /// <summary>
        /// Root note text followed by the chord type's name, set by SelectedNoteTypeChanged in
        /// browse modes and compared to choice names in UpdateInteractiveChordList.
        /// </summary>
        private string sChordCurrent;
        /// <summary>
        /// Note naming style used for titles and choice names; starts at the enum's zero value and
        /// is not stored by SaveConfiguration.
        /// </summary>
        private Scales.ENoteNames eChromatic;
        private Instrument currentInstrument;
        /// <summary>
        /// Set around adapter.ClearChord so any interactive change raised during the clear is
        /// ignored; one explicit HandleInteractiveChange follows.
        /// </summary>
        private bool bIgnoreInteractiveChange;
        /// <summary>
        /// Counts edits to the interactive chord; pairSelection compares against it to tell whether
        /// a remembered choice still belongs to the current chord.
        /// </summary>
        private int iCountInteractiveChanges;
        /// <summary>
        /// Index into ChordList of the browsed chord; starts at -1, and GetCurrentDatabaseChord
        /// moves any negative value to 0.
        /// </summary>
        private int idxCurrent = -1;
        /// <summary>
        /// Persisted through SaveConfiguration and restored by LoadConfiguration in OnLoad.
        /// </summary>
        private ESort esortCurrent = ESort.DeadQuality;
        /// <summary>
        /// Last size chosen in the size dialog; a zero width means none yet, and MakeImage then
        /// seeds it from fbSmall.
        /// </summary>
        private Size szClipboardSize = new Size(0, 0);
        /// <summary>
        /// Gates the Compute Barre button in Create/Find; it is initialized true.
        /// </summary>
        private bool bEnableComputeBarre = true;
        /// <summary>
        /// Pair of edit count and list index from the last recorded choice selection, (-1, -1)
        /// until one is recorded. A matching count lets UpdateInteractiveChordList restore the
        /// index and skip unforced rebuilds.
        /// </summary>
        private Tuple<int, int> pairSelection = new Tuple<int, int>(-1, -1);

        /// <summary>
        /// Outside design mode takes the instrument from the global configuration, throws if there
        /// is none, and clears the main fretboard title.
        /// </summary>
        public UCChord()
        {
            InitializeComponent();
            if (DesignMode == false)
            {
                currentInstrument = ChordEdit.CurrentConfiguration.CurrentInstrument;
                if (currentInstrument == null)
                    throw new ApplicationException("UCChord: missing instrument");
                fbChord.Title = null;
            }
            // Only the CreateFind path of the other constructor creates a tooltip; every other
            // mode keeps it null.
            this.Tipper = null;
        }
        /// <summary>
        /// Runtime constructor: takes the form's instrument instead of the global one, stores the
        /// mode that OnLoad later reads to set up the fretboard, and subscribes to the form's note,
        /// database and display events.
        /// </summary>
        public UCChord(FormBrowseChords form, EMode md) : this()
        {
            // An empty list lets the enabling logic count zero chords before any fetch.
            this.ChordList = new List<FrettedChord>();
            this.currentInstrument = form.CurrentInstrument;
            this.Mode = md;
            this.form = form;

            form.SelectedNoteTypeChangedEvent += new FormBrowseChords.SelectedNoteTypeChanged(SelectedNoteTypeChanged);
            form.UserDatabaseChangedEvent += new FormBrowseChords.UserDatabaseChanged(UserDatabaseChanged);
            form.FretboardDisplayChangedEvent += new FormBrowseChords.FretboardDisplayChanged(NotifyFretboardDisplayChangedEvent);
            this.Dock = DockStyle.Fill;

            // Only Create/Find shows the choice list, so only it gets a balloon tooltip explaining
            // the selected choice.
            if (this.Mode == EMode.CreateFind)
            {
                this.Tipper = new ToolTip();
                this.Tipper.IsBalloon = true;
                this.Tipper.Popup += new PopupEventHandler(Tipper_Popup);
            }
        }
        /// <summary>
        /// Reads the chord straight from fbChord through a new adapter, keeps strings with a
        /// non-negative absolute note, converts them to MIDI and plays them. Does nothing without a
        /// player; a failed play shows the player's error text.
        /// </summary>
        private void PlayCurrentChord()
        {
            ChordPlayer player = this.form.Player;
            if (player == null)
                return;

            // Stops a chord still sounding so the new notes replace it.
            if (player.IsPlaying)
                player.Stop();

            FrettedChordAdapter adpr = new FrettedChordAdapter(this.currentInstrument, this.fbChord);
            FrettedChord fcd = adpr.GetChord();
            List<int> lAbs = fcd.AbsoluteFretNotes();
            // Negative entries are not sounded; for example absolute notes {-1, 40, 45} leave {40,
            // 45} to convert.
            List<int> lSounded = lAbs.FindAll(x => (x >= 0));
            List<int> lMidi = Note.ConvertAbsoluteToMidi(lSounded);

            player.SetNotes(lMidi);
            string sError;
            bool bSuccess = player.Play(out sError);
            if (bSuccess == false)
                MessageBox.Show(this.form, sError, "Play Chord Failed");
        }
  
        private void Tipper_Popup(object sender, PopupEventArgs e)
        {

        }
        /// <summary>
        /// Applies the shared display settings to fbChord and copies their background to the list
        /// and label; Create/Find then overrides the fretboard background so the editable board
        /// stands apart.
        /// </summary>
        private void NotifyFretboardDisplayChangedEvent()
        {
            Fretboarder.Fretboarder.VisibleParameters vcur = Fretboarder.Fretboarder.CurrentVisibleParameters;
            vcur.Synchronize(this.fbChord);
            if (this.Mode == EMode.CreateFind)
                fbChord.BackColor = Color.AliceBlue;
            this.lbxChoices.BackColor = vcur.BackColor;
            this.lblInfo.BackColor = vcur.BackColor;
            fbChord.Invalidate();
        }
        private void UserDatabaseChanged()
        {
            // Only Browse shows the user database, so the other modes ignore its changes.
            if (Mode != EMode.Browse)
                return;
            // A null search group makes CurrentIndexOf return 0, so the refetched list starts at
            // its first chord.
            RefreshDatabaseChordList(null);
        }
        #region Properties
        public EMode Mode { get; set; }
        /// <summary>
        /// Chords being browsed, sorted by esortCurrent and replaced on each fetch.
        /// </summary>
        List<FrettedChord> ChordList { get; set; }
        public XChordDatabase Database { get { return this.xchdb; } set { xchdb = value; } }
        public FormBrowseChords FormOwner { get { return this.form; } }
        /// <summary>
        /// Both mirror the back and forward buttons, which EnableToolStrip enables when a browse
        /// list has chords.
        /// </summary>
        public bool AllowForward { get { return this.tsbutnFwd.Enabled; } }
        public bool AllowBack { get { return this.tsbutnBack.Enabled; } }
        /// <summary>
        /// Kept between MakeImage calls so the size dialog opens at the last chosen size.
        /// </summary>
        public Size LastClipboardSize { get { return this.szClipboardSize; } set { this.szClipboardSize = value; } }
        public bool HelpButtonVisible { get { return this.fbChord.HelpButtonVisible; } set { this.fbChord.HelpButtonVisible = value; } }
        private ToolTip Tipper { get; set; }
        #endregion
        #region Helpers - UI

        // update tool strip and info text
        private void HandleActivation()
        {
            // Enabling is refreshed before the Create/Find label text, and both read the current
            // chord and list state.
            EnableToolStrip();
            SetCreateFindTextInfo();
        }
        private void LoadConfiguration()
        {
            // With no saved value the default DeadQuality stays.
            int iSort;
            if (this.FormOwner.GetOption(this, "esortCurrent", out iSort) == true)
                this.esortCurrent = (ESort)iSort;
        }
        private void SaveConfiguration()
        {
            // Only the sort order is stored; HandleAction calls this whenever sort order or naming
            // changes.
            this.FormOwner.SaveOption(this, "esortCurrent", (int)this.esortCurrent);
        }
        // render visual aspects based on control state
        private void EnableToolStrip()
        {
            // Browse modes enable navigation by list contents and hide the Create/Find controls;
            // Create/Find disables navigation and enables add and find only when a choice is
            // selected.
            bool bBrowse = (Mode == EMode.BrowseReadOnly) || (Mode == EMode.Browse);
            bool bHaveChords = (ChordList != null) && (ChordList.Count > 0);
            if (bBrowse == true)
            {
                this.tsbutnBack.Enabled  = this.tsbutnFwd.Enabled =  bHaveChords;
                this.tsbutnDelete.Enabled = (Mode == EMode.Browse) ? bHaveChords : false;
                // Restart matters only away from the first chord: idxCurrent 2 enables it, 0
                // disables it.
                this.tsbutnRestart.Enabled = bHaveChords && (this.idxCurrent > 0);
                this.tsddFind.Enabled = false;
                this.tsddSort.Enabled = bHaveChords && (ChordList.Count > 1);
                this.tsddAutoFret.Visible = false;
                tkbarFrets.Visible = tkbarStart.Visible = false;
                // Browse fretboards always let the fretboard pick its fret window.
                fbChord.AutoFret = true;
                this.tsbutnClipboard.Enabled = this.tsbutnClipImage.Enabled = bHaveChords;
                this.tsbutnClone.Enabled = bHaveChords;
                // GetCurrentChord can move a negative idxCurrent to 0 as a side effect.
                this.tsbutnInfo.Enabled = (this.GetCurrentChord() != null);
                this.tsbutnBarre.Visible = this.tsbutnBarre.Enabled = false;
            }
            else
            {
                this.tsddSort.Enabled = false;
                this.tsbutnBack.Enabled = this.tsbutnFwd.Enabled = this.tsbutnRestart.Enabled = false;
                // In Create/Find delete clears the edited chord, so it stays enabled even when
                // there is nothing to clear.
                this.tsbutnDelete.Enabled = true;
                this.tsbutnAdd.Enabled = ((this.lbxChoices.Items.Count > 0) && (this.lbxChoices.SelectedItem != null));
                this.tsddFind.Enabled = this.tsbutnAdd.Enabled;
                this.tsddAutoFret.Visible = true;
                this.tsddAutoFret.Enabled = true;
                // The manual fret track bars show only with auto-fret off, and fbChord follows the
                // menu check.
                tkbarFrets.Visible = tkbarStart.Visible = (this.tsddMenuToggleAutoFret.Checked == false);
                fbChord.AutoFret = this.tsddMenuToggleAutoFret.Checked;
                FrettedChord gchd = this.GetCurrentInteractiveChord();
                this.tsbutnClone.Enabled = false;
                this.tsbutnClipboard.Enabled = this.tsbutnClipImage.Enabled =  (gchd != null);
                this.tsbutnInfo.Enabled = (this.GetCurrentChord() != null);
                // The barre button appears only when a named chord exists, meaning the fretboard
                // is not void and a choice is selected.
                this.tsbutnBarre.Visible = this.tsbutnBarre.Enabled = (this.tsbutnInfo.Enabled && this.bEnableComputeBarre == true);
            }
            this.tsddChromaticCommon.Checked = (this.eChromatic == Scales.ENoteNames.Common);
            this.tsddChromaticFlat.Checked = (this.eChromatic == Scales.ENoteNames.Flats);
            this.tsddChromaticSharp.Checked = (this.eChromatic == Scales.ENoteNames.Sharps);
            this.tsddSortDeadQuality.Checked = (this.esortCurrent == ESort.DeadQuality);
            this.tsddSortQuality.Checked = (this.esortCurrent == ESort.Quality);
            // Playing needs both a MIDI output and an active fretboard, in every mode.
            tsbutnPlayChord.Enabled = (ChordPlayer.IsMidiOutputAvailable() && fbChord.IsActive());
        }
        private void HandleChordChoicesSelectedIndexChanged()
        {
            ChordChoicesSelectedIndexChanged();
            HandleActivation();
        }
        // Create/Find mode - process display and State
        private void ChordChoicesSelectedIndexChanged()
        {
            // Browse modes have no choice list to react to.
            if (this.Mode != EMode.CreateFind)
                return;
            string sTitle = null;
            string sTip = null;
            if (this.lbxChoices.SelectedIndex >= 0)
            {
                ChordItem ci = this.lbxChoices.Items[this.lbxChoices.SelectedIndex] as ChordItem;
                Note nt;
                ChordType chd;
                // Items whose chord info parses get a title in the current naming style; others
                // fall back to their stored name.
                if (ci.GetChordInfo(out nt, out chd) == true)
                    sTitle = FrettedChordAdapter.GetTitle(nt, chd, eChromatic);
                else
                    sTitle = ci.Name;
                sTip = ChoiceExplanation(ci);
            }
            fbChord.Title = sTitle;
            // The current edit count ties this selection to the chord being edited, so
            // UpdateInteractiveChordList restores it only if no edit happened since. With nothing
            // selected Item2 is -1.
            pairSelection = new Tuple<int, int>(this.iCountInteractiveChanges, this.lbxChoices.SelectedIndex);
            this.Tipper.SetToolTip(this.lbxChoices, sTip);
        }
        /// <summary>
        /// Builds tooltip text from the name and analysis result, then lets the analyzer append its
        /// scoring detail to the same builder. A null item gives null, which clears the tooltip.
        /// </summary>
        private string ChoiceExplanation(ChordItem chditm)
        {
            if (chditm == null)
                return null;
            StringBuilder sbd = new StringBuilder();
            sbd.AppendFormat("Chord is {0} ({1}).\r\n", chditm.Name, chditm.Result.Result);
            ChordAnalyzer.ScoreChord(chditm.ScoreInfo, sbd);
            return sbd.ToString();
        }
        /// <summary>
        /// Track changes on any track bars.
        /// </summary>
        /// <param name="bStartingFret">False if track bar determines FretsShown instead. True if it's the starting Fret Track Bar</param>
        /// <remarks>Applies to CreateFind mode only</remarks>
        private void HandleTrackBars(bool bStartingFret)
        {
            if (this.Mode != EMode.CreateFind)
                return;
            // With auto-fret on the fretboard picks its own window, so track bar values are
            // ignored.
            if (tsddMenuToggleAutoFret.Checked == true)
                return;

            if (bStartingFret == true)
            {
                int iStart = this.tkbarStart.Value;
                fbChord.StartingFret = iStart;
            }
            else
            {
                int iFrets = this.tkbarFrets.Value;
                fbChord.FretsShown = iFrets;
            }
            // The fret window changed, so enabling and the label text are recomputed.
            this.HandleActivation();
        }
        #endregion
        #region Handlers
        // external request to an action
        public void PerformAction(EAction ea) { this.HandleAction(ea, true); }
        /// <summary>
        /// Act on an action directive
        /// </summary>
        /// <param name="ea">Action wanted</param>
        /// <param name="bExternal">true if requested externally, false if from the tool strip</param>
        private void HandleAction(EAction ea, bool bExternal = false)
        {
            // Navigation actions need a browse mode with at least one chord.
            bool bBrowse = ((Mode == EMode.BrowseReadOnly) || (Mode == EMode.Browse));
            bool bHaveValidChordList = (bBrowse == true) && (ChordList != null) && (ChordList.Count > 0);
            // Sort and naming are captured before dispatch; comparing them afterwards decides
            // whether to resort, retitle and save.
            ESort esortOld = this.esortCurrent;
            Scales.ENoteNames eChromaOld = this.eChromatic;
            // Decides whether NotifyChangedEvent is raised; set by actions that change or
            // redisplay the browse chord.
            bool bDoubleClickOption = false;

            switch (ea)
            {
                case EAction.Delete:
                    HandleDeleteCurrentChord();
                    bDoubleClickOption = true;
                    break;
                case EAction.Next:
                    if (bHaveValidChordList == true)
                    {
                        // Wraps forward: with 5 chords, index 4 becomes 5, which resets to 0.
                        if (++this.idxCurrent >= ChordList.Count)
                            this.idxCurrent = 0;
                        ShowCurrentDatabaseChord();
                        bDoubleClickOption = true;
                    }
                    break;
                case EAction.Previous:
                    if (bHaveValidChordList == true)
                    {
                        // Wraps backward: from index 0 with 5 chords it goes to 4.
                        if (this.idxCurrent > 0)
                            this.idxCurrent--;
                        else
                            this.idxCurrent = ChordList.Count - 1;
                        ShowCurrentDatabaseChord();
                        bDoubleClickOption = true;
                    }
                    break;
                case EAction.Restart:
                    if (bBrowse == true)
                    {
                        if (bHaveValidChordList == true)
                        {
                            this.idxCurrent = 0;
                            ShowCurrentDatabaseChord();
                            bDoubleClickOption = true;
                        }
                    }
                    break;
                // Sort actions only set the order; the resort after the switch runs when it
                // differs from the old one.
                case EAction.SortDeadQuality:
                    esortCurrent = ESort.DeadQuality;
                    break;
                case EAction.SortQuality:
                    esortCurrent = ESort.Quality;
                    break;
                // BrowseReadOnly copies the master chord and Create/Find copies the edited chord;
                // Browse already shows the user database and adds nothing.
                case EAction.Add:
                    if (Mode == EMode.BrowseReadOnly)
                        HandleAddMasterToUser();
                    else
                        if (Mode == EMode.CreateFind)
                            HandleAddInteractiveChordToUser();
                    break;
                case EAction.FindInMaster:
                case EAction.FindInUser:
                    // Both find actions share one path; the flag chooses the master database.
                    if (Mode == EMode.CreateFind)
                        HandleFind((ea == EAction.FindInMaster));
                    break;
                case EAction.MakeImage:
                    HandleMakeImage(EClipAction.CallNewFrame);
                    break;
                case EAction.MakeClipboardImage:
                    this.HandleMakeImage(EClipAction.SelectSize);
                    break;
                case EAction.ToggleAutoFret:
                    // The menu check is the only auto-fret state; EnableToolStrip at the end
                    // applies it to fbChord and the track bars.
                    this.tsddMenuToggleAutoFret.Checked = !this.tsddMenuToggleAutoFret.Checked;
                    break;
                case EAction.ChromaticCommmon:
                    this.eChromatic = Scales.ENoteNames.Common;
                    break;
                case EAction.ChromaticFlat:
                    this.eChromatic = Scales.ENoteNames.Flats;
                    break;
                case EAction.ChromaticSharp:
                    this.eChromatic = Scales.ENoteNames.Sharps;
                    break;
                // Copies the browsed chord to the owner's interactive view.
                case EAction.MakeInteractive:
                    if (bBrowse == true)
                    {
                        if (bHaveValidChordList == true)
                            MakeCurrentChordInteractive();
                    }
                    break;
                case EAction.ShowInformation:
                    HandleShowInformationRequest();
                    break;
                case EAction.ComputeBarre:
                    HandleComputeBarre();
                    break;
                case EAction.PlayChord:
                    PlayCurrentChord();
                    break;
            }
            // SortCurrentDatabaseList also resets idxCurrent to 0, so a new order starts at its
            // first chord.
            if (this.esortCurrent != esortOld)
            {
                this.SortCurrentDatabaseList();
                bDoubleClickOption = true;
            }
            if ((this.esortCurrent != esortOld) || (this.eChromatic != eChromaOld))
            {
                // The adapter gets the naming before anything is redrawn; Create/Find then
                // rebuilds the selected choice's title and browse modes show the chord again.
                this.adapter.ChromaticTitle = this.eChromatic; // new ChromaticTitle storage
                if (this.Mode == EMode.CreateFind)
                    this.ChordChoicesSelectedIndexChanged();
                else
                {
                    this.ShowCurrentDatabaseChord();
                    bDoubleClickOption = true;
                }
                // Saved only when sort or naming actually changed.
                this.SaveConfiguration();   // commit new config
            }
            // Runs after every action so buttons and the label match the new state.
            this.HandleActivation();
            if ((bDoubleClickOption == true) && (NotifyChangedEvent != null))
                NotifyChangedEvent(this);
        }
        /// <summary>
        /// Browse modes return the chord at idxCurrent; Create/Find returns the fretboard chord
        /// named by the selected choice. Either can be null.
        /// </summary>
        public FrettedChord GetCurrentChord()
        {
            if (this.Mode != EMode.CreateFind)
                return this.GetCurrentDatabaseChord();
            else
                return this.GetCurrentInteractiveChord();
        }
        /// <summary>
        /// Returns null with no database or an empty list; a negative index moves to 0, while an
        /// index past the end gives null and is left as it is.
        /// </summary>
        private FrettedChord GetCurrentDatabaseChord()
        {
            FrettedChord gchd = null;
            if ((this.Database != null) && this.IsCurrentDatabaseChordListValid() == true)
            {
                if (this.idxCurrent < 0) 
                    this.idxCurrent = 0;
                if (this.idxCurrent < this.ChordList.Count)
                    gchd = this.ChordList[this.idxCurrent];
            }
            return gchd;      
        }
        /// <summary>
        /// Get adapted chord in Create/Find mode
        /// </summary>
        /// <returns>Adapted chord</returns>
        /// <remarks>Only usable in Create/Find mode</remarks>
        public FrettedChord GetCurrentInteractiveChord()
        {
            if (this.Mode != EMode.CreateFind)
                return null;
            // A void fretboard has no chord to name.
            if (this.adapter.IsVoid() == true)
                return null;
            FrettedChord gchd;
            gchd = this.adapter.GetChord();

            // now apply current text info from list
            Note ntRoot;
            ChordType chdType;
            // Without a selected choice the chord cannot be named, so find, add and image paths
            // get null and stop.
            if (this.GetSelectedInteractiveChordChoiceInfo(out ntRoot, out chdType) == false)
                return null;
            gchd.SetChordInfo(ntRoot, chdType);
            return gchd;
        }
        /// <summary>
        /// Works only in Create/Find: clears the edited chord, loads fchd onto the fretboard, then
        /// reruns change handling so the barre and choice list match the loaded chord.
        /// </summary>
        public void SetInteractiveChord(FrettedChord fchd)
        {
            if (this.Mode != EMode.CreateFind)
                return;
            this.ClearInteractiveChord();
            this.adapter.SetChord(fchd);
            this.HandleInteractiveChange();
            this.HandleActivation();
        }
        /// <summary>
        /// Passes the browsed chord to FormOwner.SetInteractiveChord; does nothing in Create/Find
        /// or without a chord.
        /// </summary>
        private void MakeCurrentChordInteractive()
        {
            if ((this.Mode != EMode.Browse) && (this.Mode != EMode.BrowseReadOnly))
                return;
            FrettedChord gchd = this.GetCurrentDatabaseChord();
            if (gchd == null)
                return;
            this.FormOwner.SetInteractiveChord(gchd);
        }
        /// <summary>
        /// Handle chord image on two places, either guitar frame, or clipboard
        /// </summary>
        /// <param name="eClip">Action</param>
        /// <remarks>both are the same image, but different processes and with different messages</remarks>
        private void HandleMakeImage(EClipAction eClip)
        {
            // No current chord means no image.
            FrettedChord gchd = this.GetCurrentChord();
            if (gchd == null)
                return;
            this.MakeImage(gchd, this.eChromatic, eClip);
        }
        /// <summary>
        /// Renders fchd on a hidden fretboard and places its image on the clipboard. SelectSize
        /// asks for a size and optional title and draws on fbSizeable; CallNewFrame draws on
        /// fbSmall and then asks for a frame name whose variant is stored back into fchd. Returns
        /// false when the size dialog is cancelled, with nothing copied, or when the name dialog is
        /// not confirmed, after the copy.
        /// </summary>
        public bool MakeImage(FrettedChord fchd, Scales.ENoteNames eNaming = Scales.ENoteNames.Common, EClipAction eClip = EClipAction.CallNewFrame)
        {
            Fretboarder.Fretboarder fnew = fbSmall;
            string sOverrideTitle = null;
            if (eClip == EClipAction.SelectSize)
            {
                // A zero width marks no earlier choice, so the dialog starts at the small frame's
                // size.
                if (this.szClipboardSize.Width == 0)
                    this.szClipboardSize = this.fbSmall.Size; // first use
                // Loads the chord onto fbSmall so the size dialog can preview it.
                FrettedChordAdapter adpr = new FrettedChordAdapter(fchd.Instrument, fnew);
                adpr.ChromaticTitle = eNaming;
                adpr.SetChord(fchd);
                using (FormCloneSizer frmR = new FormCloneSizer(this.szClipboardSize, fnew))
                {
                    if (frmR.ShowDialog(this) != DialogResult.OK)
                        return false; // cancel

                    Size szReplace = frmR.SizeDesired;
                    sOverrideTitle = frmR.GetOverrideTitle();
                    // The chosen size goes to fbSizeable, so fbSmall keeps the standard frame size
                    // for CallNewFrame.
                    fnew = fbSizeable;  // by design
                    fnew.Title = sOverrideTitle;
                    fnew.Size = szReplace;
                    this.szClipboardSize = szReplace;
                }
            }
            // Loads the chord onto whichever fretboard was chosen, with the override title when
            // one was entered.
            FrettedChordAdapter adprDirect = new FrettedChordAdapter(fchd.Instrument, fnew);
            adprDirect.ChromaticTitle = eNaming;
            adprDirect.SetChord(fchd, sOverrideTitle);
            fnew.SetImageOnClipboard(false);
            bool bMsgShown = true;
            if (eClip == EClipAction.CallNewFrame)
            {
                using (FormNewFrame frm = new FormNewFrame())
                {
                    bMsgShown = false;
                    frm.NewFrameName = fchd.GetChord.Name();
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        bMsgShown = true;
                        string sName = frm.NewFrameName;
                        string sRoot, sCore, sMod;
                        ENoteKey en = ENoteKey.Unknown;
                        string sVar;
                        // Splits the entered name into root, core, modifier and variant; the
                        // variant is copied into fchd only when a root note is recognized.
                        en = ReplaceableGroup.SplitChordParts(sName, out sRoot, out sCore, out sMod, out sVar,
                            false);
                        if (en != ENoteKey.Unknown)
                            fchd.Variant = sVar;    // also set variant
                    }
                }
            }
            // Raised even when the name dialog is cancelled, since the image was already placed.
            if (this.NotifyChordOnClipboardEvent != null)
                this.NotifyChordOnClipboardEvent(this, fnew.Size, (eClip == EClipAction.CallNewFrame));
            return bMsgShown;
        }
        /// <summary>
        /// In-program chord test - round-trip the current chord through the adapters and report mismatches
        /// </summary>
        private void PerformFrettedChordTest()
        {
            // load current
            string sError=null;
            FrettedChord gchd = this.GetCurrentChord();
            // The tester checks the current chord by itself; a failure is shown and the round
            // trips below still run.
            if (FrettedChordTester.Test(gchd, out sError) == false)
                MessageBox.Show(this, sError, "Test Failed");

            // create embellished test chords from current
            FrettedChordAdapter adpr = new FrettedChordAdapter(this.currentInstrument, this.fbChord);
            // g1 is read straight from fbChord and g2 comes back from loading g1 onto fbSizeable,
            // so a mismatch means the fretboard round trip changed the chord.
            FrettedChord g1 = adpr.GetChord();
            FrettedChordAdapter adprS = new FrettedChordAdapter(this.currentInstrument, this.fbSizeable);
            adprS.SetChord(g1, this.fbChord.Title);
            FrettedChord g2 = adprS.GetChord();

            if (g1.IsExactMatch(g2) == false)
                MessageBox.Show(this, "Fretboarder conversion failed", "Test ");
            
            // Loading the original chord onto fbChord and reading g3 checks the adapter round trip
            // and leaves fbChord showing that chord.
            adpr.SetChord(gchd); // reset original
            FrettedChord g3 = adpr.GetChord();
            if (g1.IsExactMatch(g3) == false)
                MessageBox.Show(this, "FrettedChordAdapter conversion failed", "Test ");

        }

        // on Compute Barre toolbar Click Handler
        private void HandleComputeBarre()
        {
            FrettedChord fchd = this.GetCurrentChord();
            if (fchd == null)
                return;
            int iMinBarreWidth;
            // The computed barre fret is stored on the chord and drawn on fbChord right away.
            fchd.BarreFret = fchd.FretList.GetBarreFret(out iMinBarreWidth);
            fbChord.BarreFret = fchd.BarreFret;
            fbChord.Invalidate();
        }
        // on Chord Info toollbar Click Handler
        private void HandleShowInformationRequest()
        {
            // With no subscriber neither the test nor the event runs.
            if (this.NotifyInfoRequestEvent == null)
                return;
            FrettedChord fchd = this.GetCurrentChord();
            if (fchd == null)
                return;
            // The round-trip test runs first and reloads fbChord with the current chord before the
            // event is raised.
            this.PerformFrettedChordTest();
            this.NotifyInfoRequestEvent(this, fbChord.Title, fchd);
        }
        // handle find requests
        private void HandleFind(bool bMaster)
        {
            if (this.Mode != EMode.CreateFind)
                return;
            FrettedChord gchd = this.GetCurrentInteractiveChord();
            if (gchd == null)
                return;   // could not compute          
            // The owner performs the search; true selects the master database.
            this.FormOwner.PostFindRequest(gchd, bMaster);
        }
       

        /// <summary>
        /// Create/Find add path: only a named interactive chord can be added.
        /// </summary>
        private void HandleAddInteractiveChordToUser()
        {
            if (this.Mode != EMode.CreateFind)
                return;
            FrettedChord gchd = this.GetCurrentInteractiveChord();
            if (gchd == null)
                return;   // could not compute
            this.HandleAddChordToUser(gchd);
        }
        /// <summary>
        /// BrowseReadOnly add path: copies the browsed master chord.
        /// </summary>
        private void HandleAddMasterToUser()
        {
            if (this.Mode != EMode.BrowseReadOnly)
                return;
            FrettedChord gchd = this.GetCurrentDatabaseChord();
            if (gchd == null)
                return;   // could not compute          
            this.HandleAddChordToUser(gchd);
        }
        /// <summary>
        /// Adds a copy of gchd to the user database after three checks: no matching chord already
        /// there, musical info present, and a successful insert. Quality is established first when
        /// unset. Failures post a message to the owner; success tells the owner the user database
        /// changed.
        /// </summary>
        private void HandleAddChordToUser(FrettedChord gchd)
        {
            XFrettedChord gFindExisting = this.FormOwner.UserDatabase.FindChord(gchd);
            if (gFindExisting != null)
            {
                this.FormOwner.PostErrorMessage("A matching chord already exists in the user database.", true);
                return;
            }
            // could not find matching chord - so OK to add it along with name

            FrettedChord gAdd = new FrettedChord(gchd);
            if (gAdd.HasChordInfo() == false)
            {
                this.FormOwner.PostErrorMessage("Missing musical info during chord add.", true);
                return;
            }
            if (gAdd.Quality == FrettedChord.QualityUnset) // unusual but not impossible... Weird...
            {
                ChordStatistics cs;
                gAdd.EstablishQuality(out cs);
            }
            if (this.FormOwner.UserDatabase.SetChord(gAdd, true, true) == false)
            {
                this.FormOwner.PostErrorMessage("Inserting chord into user database failed. Duplicate?", false);
                return;
            }
            this.FormOwner.NotifyUserDatabaseChanged();
        }


        /// <summary>
        /// Set up text info for Create/Find label
        /// </summary>
        private void SetCreateFindTextInfo()
        {
            // The label text here describes the edited chord, which browse modes do not have.
            if (this.Mode != EMode.CreateFind)
                return;
            StringBuilder sb = new StringBuilder();
            // Read straight from fbChord, so it carries no name until merged with the selected
            // choice.
            FrettedChord gchd = this.adapter.GetChord(); // immediate from fbChord
            // need to merge with selected values from lbxChoices
            Note nt;
            ChordType chd;
            // Without a selected choice the chord is not named and its quality is not computed, so
            // the label shows only the fretted and barre counts.
            bool bFound = this.GetSelectedInteractiveChordChoiceInfo(out nt, out chd);
            if (bFound == true)
            {
                gchd.SetChordInfo(nt, chd);
                ChordStatistics cs;
                bFound = gchd.EstablishQuality(out cs);
            }
            ShowChord(sb, gchd);
            this.lblInfo.Text = sb.ToString();
        }   

        /// <summary>
        /// Formats the quality as the chord reports it for display.
        /// </summary>
        private string ShowQuality(FrettedChord fchd)
        {
            return "Quality " + fchd.QualityDisplay() + ". ";
        }
        /// <summary>
        /// Counts strings by kind; a chord with 4 fretted, 1 open and 1 dead reads "4 strings
        /// fretted, 1 open, 1 dead. ".
        /// </summary>
        private string ShowFretted(FrettedChord fchd)
        {
            int iFretted = fchd.CountSpecial(FretSet.ESpecial.Fretted);
            int iOpen = fchd.CountSpecial(FretSet.ESpecial.Open);
            int iDead = fchd.CountSpecial(FretSet.ESpecial.Dead);
            return string.Format("{0} strings fretted, {1} open, {2} dead. ", iFretted, iOpen, iDead);
        }
        /// <summary>
        /// Empty unless a barre is set on fret 1 or higher; fret 3 across 5 strings reads "Barre on
        /// fret 3 for 5 strings. ".
        /// </summary>
        private string ShowBarre(FrettedChord fchd)
        {
            if ((fchd.IsBarreSet == false) || (fchd.BarreFret < 1))
                return string.Empty;
            return string.Format("Barre on fret {0} for {1} strings. ", fchd.BarreFret, fchd.BarreWidth());
        }

    

        /// <summary>
        /// Appends the fretted and barre line plus the quality line only when IsBarreSet is true;
        /// otherwise the chord is reported as undefined.
        /// </summary>
        private void ShowChord(StringBuilder sb, FrettedChord gchd)
        {

            if (gchd.IsBarreSet == true)
            {
                sb.Append(ShowFretted(gchd));
                sb.Append(ShowBarre(gchd));
                sb.Append("\r\n");
                sb.Append(ShowQuality(gchd));
            }
            else
                sb.Append("Chord is undefined. ");
        }
        /// <summary>
        /// Refetches the browse list for sChordCurrent: empties it at index 0, splits the chord
        /// string into root and type, fetches, converts, sorts, then positions on the chord
        /// matching the search group. A chord string that fails to split posts an error and leaves
        /// the list empty; either way the display and tool strip are refreshed.
        /// </summary>
        private void RefreshDatabaseChordList(StringGroup strgrpSearch)
        {
            // Create/Find has no database list.
            if ((Database == null) || (Mode == EMode.CreateFind))
                return;

            this.ChordList = new List<FrettedChord>();
            this.idxCurrent = 0;
            string sChordType;
            string sRootNote;
            Note ntChord = Scales.SplitChordString(this.sChordCurrent, out sRootNote, out sChordType, false);
            if (ntChord == null)
            {
                this.FormOwner.PostErrorMessage("internal error (current chord invalid)", true);
            }
            else
            {
                XChordList lFetched = this.Database.GetChordList(sChordType, sRootNote);
                if (lFetched != null)
                {
                    this.ChordList = lFetched.Convert();
                    this.SortCurrentDatabaseList();
                    // Must come after the sort, which resets the index to 0, or the search
                    // position would be overwritten.
                    this.idxCurrent = CurrentIndexOf(strgrpSearch);
                }
            }
            ShowCurrentDatabaseChord(); // update screen
            this.HandleActivation();
        }
        /// <summary>
        /// Linear search for the first chord the search group compares equal to; no list, no search
        /// group or no match all give 0.
        /// </summary>
        private int CurrentIndexOf(StringGroup strgrpSearch)
        {
            if ((this.ChordList == null) || (this.ChordList.Count < 1) || (strgrpSearch == null))
                return 0;
            for (int i = 0; i < this.ChordList.Count; i++)
            {
                FrettedChord fcd = this.ChordList[i];
                if (strgrpSearch.Compare(fcd) == 0)
                    return i;
            }
            return 0;
        }
        private bool IsCurrentDatabaseChordListValid()
        {
            return ((this.ChordList != null) && (this.ChordList.Count > 0));
        }
        /// <summary>
        /// Needs a non-null ChordList; sorts in place and restarts browsing at index 0.
        /// </summary>
        private void SortCurrentDatabaseList()
        {
            this.ChordList.Sort(new FrettedInstrument.FrettedChord.QualitySorter(this.esortCurrent == ESort.DeadQuality));
            this.idxCurrent = 0;
        }

        /// <summary>
        /// Delete from UserDatabase only
        /// </summary>
        /// <remarks>Called for delete chord events</remarks>
        private bool HandleDeleteCurrentChord()
        {
            // Create/Find treats delete as clearing the edited chord; BrowseReadOnly never deletes
            // from the master list.
            if (this.Mode != EMode.Browse)
            {
                if (this.Mode == EMode.CreateFind)
                {
                    this.ClearInteractiveChord();
                    return true;
                }
                return false;
            }
            FrettedChord gchd = this.GetCurrentDatabaseChord();
            if (gchd == null)
                return false;
            // Only the user database is changed here; the owner is then told so.
            if (this.FormOwner.UserDatabase.DeleteChord(gchd) == true)
            {
                this.FormOwner.NotifyUserDatabaseChanged();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Refresh display of current chord (if any) on current browse list
        /// </summary>
        private void ShowCurrentDatabaseChord()
        {
            if (this.Mode == EMode.CreateFind)
                return;

            FrettedChord gchd = GetCurrentDatabaseChord(); // Note: validity check on idxCurrent in GetCurrentDatabaseChord
            StringBuilder sb = new StringBuilder();
            // The adapter exists only after OnLoad; before then neither branch runs and the label
            // is emptied.
            if ((gchd != null) && (this.adapter != null))
            {
                this.adapter.SetChord(gchd);
                // Position is one-based: idxCurrent 0 of 7 chords shows "Showing chord 1 of 7".
                sb.AppendFormat("Showing chord {0} of {1} for '{2}'. ", this.idxCurrent + 1, ChordList.Count, this.sChordCurrent);
                this.ShowChord(sb, gchd);
            }
            else
                if (this.adapter != null)
            {
                this.adapter.ClearChord();
                sb.AppendFormat("No '{0}' chords in {1} database.", this.sChordCurrent, (this.Mode == EMode.BrowseReadOnly) ? "master" : "user");
            }
            this.lblInfo.Text = sb.ToString();
        }
        /// <summary>
        /// Called by the owner when the chosen root note and chord type change; Create/Find ignores
        /// it.
        /// </summary>
        public void SelectedNoteTypeChanged(string sRootNote, ChordType chdType, StringGroup strgrpSearch)
        {
            if (this.Mode != EMode.CreateFind)
            {
                this.sChordCurrent = sRootNote + chdType.TypeName;
                this.RefreshDatabaseChordList(strgrpSearch);
            }
        }
        // get note and chord type from text of selected string
        private bool GetSelectedInteractiveChordChoiceInfo(out Note ntRoot, out ChordType chdType)
        {
            // The outputs are null whenever false is returned.
            ntRoot = null;
            chdType = null;
            if (this.Mode != EMode.CreateFind)
                return false;
            if (this.lbxChoices.SelectedItem == null)
                return false;
            ChordItem ci = this.lbxChoices.SelectedItem as ChordItem;
            if (ci == null)
                return false;
            return ci.GetChordInfo(out ntRoot, out chdType);
        }    
        #endregion
        #region Interactive
        private void ClearInteractiveChord()
        {
            if (this.Mode != EMode.CreateFind)
                return;
            // Suppression is lifted before the explicit change call below, so that call is
            // counted.
            this.bIgnoreInteractiveChange = true;
            this.adapter.ClearChord();
            this.bIgnoreInteractiveChange = false;
            this.HandleInteractiveChange();
        }
        private void HandleInteractiveChange()
        {
            if (this.Mode != EMode.CreateFind)
                return;
            if (this.bIgnoreInteractiveChange == true)
                return; // one-time suppress
            // Each counted edit makes any remembered selection stale.
            this.iCountInteractiveChanges++;
            HandleComputeBarre(); // set barre
            // Forced, so the choice list is rebuilt even if no change count check would require
            // it.
            this.UpdateInteractiveChordList(true);  // to force a "real" neutral update
        }

        private void UpdateInteractiveChordList(bool bForce)
        {
            if (this.Mode != EMode.CreateFind)
                return;
            // Unforced calls skip when no edit happened since the last recorded selection, as on
            // reshowing the control.
            if (!bForce && (this.iCountInteractiveChanges == this.pairSelection.Item1))
                return;
            
           
            // Reads the bare chord from the fretboard and names each note in the current style.
            FrettedChord gchdBare = this.adapter.GetChord();
            Chord ch = gchdBare.GetChord;
            List<string> lSingles = ch.NoteNames(this.eChromatic);
            List<ChordItem> liiPlayable = new List<ChordItem>();
            List<ChordItem> liiBlocked = new List<ChordItem>();
            // Fewer than three note names give no candidates, so the list ends empty and the
            // fretboard title is cleared.
            if (lSingles.Count >= 3)
            {
                List<ChordAnalyzer.ChordResult> liiRes = ChordAnalyzer.AnalyzeAndScore(lSingles);
                foreach (ChordAnalyzer.ChordResult rs in liiRes)
                {
                    string sChordTest = rs.Result.Name();
                    // Each candidate name is applied to the same chord object to rate its quality
                    // under that naming.
                    gchdBare.SetChordInfo(sChordTest);
                    ChordStatistics cs;
                    gchdBare.EstablishQuality(out cs);
                    ChordItem ciAdd = new ChordItem(rs, true);
                    ciAdd.Quality = gchdBare.Quality;
                    // Unplayable-quality candidates are kept but placed after the playable ones.
                    if (ciAdd.Quality == FrettedChord.QualityUnplayable)
                        liiBlocked.Add(ciAdd);
                    else
                        liiPlayable.Add(ciAdd);
                    this.lbxChoices.Items.Add(ciAdd);
                }
            }
            this.lbxChoices.BeginUpdate();
            this.lbxChoices.Items.Clear();
            // blocked items can't be played - so list them after the playable ones
            int iToShow = -1;
            int iIdxStart = 0;
            foreach (ChordItem ci in liiPlayable)
            {
                this.lbxChoices.Items.Add(ci);
                if ((this.sChordCurrent == ci.Name) && (iToShow < 0))
                    iToShow = iIdxStart;
                iIdxStart++;
            }
            foreach (ChordItem ci in liiBlocked)
            {
                this.lbxChoices.Items.Add(ci);
                if ((this.sChordCurrent == ci.Name) && (iToShow < 0))
                    iToShow = iIdxStart;
                iIdxStart++;
            }
            this.lbxChoices.EndUpdate();
            if (this.lbxChoices.Items.Count>0)
            {
                int iChoose = 0;
                // A remembered selection is reused only if no edit happened since it was recorded;
                // otherwise, or when out of range, the first item is chosen.
                if (this.pairSelection.Item1 == this.iCountInteractiveChanges)
                    iChoose = this.pairSelection.Item2;
                if ((iChoose < 0) || (iChoose >= this.lbxChoices.Items.Count))
                    iChoose = 0;
                // Setting SelectedIndex raises SelectedIndexChanged when the index changes, which
                // retitles the fretboard and records pairSelection.
                this.lbxChoices.SelectedIndex = iChoose;
            }
            else
            {
                fbChord.Title = null;
            }
            // Recorded here too, since an unchanged index raises no event.
            this.pairSelection = new Tuple<int, int>(this.iCountInteractiveChanges, this.lbxChoices.SelectedIndex);
            this.HandleActivation();
        }
        #endregion
        #region Form overrides

        /// <summary>
        /// Finishes setup that needs Mode and the form: restores the sort, sizes the hidden image
        /// fretboards, creates the adapter, and lays out the interactive or browse controls.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadConfiguration();
            Configurator cfg = ChordEdit.CurrentConfiguration;
            this.fbSmall.Size = cfg.StandardFrameSize;
            this.fbSizeable.Size = cfg.StandardFrameSize;
            // Both image fretboards stay hidden; they only render clipboard images.
            this.fbSmall.Visible = false; // background tile
            this.fbSizeable.Visible = false; // background tile

            this.fbChord.Interactive = (Mode == EMode.CreateFind);
            this.HelpButtonVisible = (Mode == EMode.CreateFind);
            lbxChoices.Visible = (Mode == EMode.CreateFind);
            // The adapter is created here, so paths using it need the control loaded.
            this.adapter = new FrettedChordAdapter(currentInstrument, fbChord);
            this.adapter.ChromaticTitle = eChromatic;
            if (fbChord.Interactive == true)
            {
                // Only the interactive fretboard reports edits; auto-fret starts on and the edit
                // count at 0.
                this.fbChord.InteractiveChangeEvent += new Fretboarder.Fretboarder.InteractiveChange(fbChord_InteractiveChangeEvent);
                this.tsddMenuToggleAutoFret.Checked = true;
                this.iCountInteractiveChanges = 0;
            }
            else
            {
                this.tkbarFrets.Visible = this.tkbarStart.Visible = false;
                this.tsddAutoFret.Enabled = false;
            }
            // Without the choice list its width goes to the info label, for example 295 pixels at
            // the designer size.
            if (lbxChoices.Visible == false)
            {
                int iWidth = (lbxChoices.Width) ;
                lbxChoices.Width = 0;
                lblInfo.Width += iWidth;
            }
            if ((this.Mode == EMode.CreateFind) && (this.Tipper != null))
                this.Tipper.SetToolTip(this.lbxChoices, null);
            // Appends the output device name to the play button's tooltip.
            if (this.form.Player!=null)
            {
                string sOldTip = this.tsbutnPlayChord.ToolTipText;
                string sOutputDevice = this.form.Player.OutputDeviceName;
                this.tsbutnPlayChord.ToolTipText = string.Format("{0} ({1})", sOldTip, sOutputDevice);
            }
            // A tab first shown after its chord was chosen had no adapter to draw that chord then.
            if (this.sChordCurrent != null)
                this.ShowCurrentDatabaseChord();
            // Sets the initial button states for the mode just configured.
            HandleActivation();
        }
        private void fbChord_InteractiveChangeEvent()
        {
            this.HandleInteractiveChange();
        }
        /// <summary>
        /// Keeps the lower panel at a fixed share of the height; a 700-pixel split in Create/Find
        /// gives 210 below and a splitter distance of 490. Heights of 100 or less are left alone.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            int iPct = (this.Mode == EMode.CreateFind) ? pctSplitCreate : pctSplitBrowse;
            int iHeight = splitMain.Size.Height;
            if (iHeight > 100)
            {
                int iLow = (iHeight* iPct)/100;
                int iUp = iHeight - iLow;
                splitMain.SplitterDistance = iUp;
            }
        }
        /// <summary>
        /// Rebuilds the choices on reshow only if the chord was edited since the last recorded
        /// selection.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible == true)
                this.UpdateInteractiveChordList(false);
        }
        #endregion
        #region -actions (ToolStrip handlers)
        /// <summary>
        /// These tool-strip handlers only forward to HandleAction, which applies the action and
        /// refreshes state.
        /// </summary>
        private void tsddSortDeadQuality_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.SortDeadQuality);
        }

        private void tsddSortQuality_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.SortQuality);
        }

        private void tsbutnRestart_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.Restart);
        }

        private void tsbutnDelete_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.Delete);
        }

        private void tsbutnFwd_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.Next);
        }

        private void tsbutnBack_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.Previous);
        }

        private void tsbutnAdd_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.Add);
        }
        #endregion
        /// <summary>
        /// List selection bypasses HandleAction: it retitles and refreshes enabling without raising
        /// NotifyChangedEvent.
        /// </summary>
        private void lbxChoices_SelectedIndexChanged(object sender, EventArgs e)
        {
            HandleChordChoicesSelectedIndexChanged();
        }

        private void tsbutnFindMaster_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.FindInMaster);
        }

        private void tsbutnFindUser_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.FindInUser);
        }

        private void tssbutnClipImage_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.MakeImage);
        }

        private void tsbutnClipboard_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.MakeClipboardImage);
        }

        private void tsddMenuToggleAutoFret_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.ToggleAutoFret);
        }

        /// <summary>
        /// Track bar moves go straight to HandleTrackBars; true marks the starting fret bar.
        /// </summary>
        private void tkbarStart_Scroll(object sender, EventArgs e)
        {
            this.HandleTrackBars(true);
        }

        private void tkbarFrets_Scroll(object sender, EventArgs e)
        {
            this.HandleTrackBars(false);
        }

        private void tsddChromaticCommon_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.ChromaticCommmon);
        }

        private void tsddChromaticFlat_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.ChromaticFlat);
        }

        private void tsddChromaticSharp_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.ChromaticSharp);
        }

        private void tsbutnClone_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.MakeInteractive);
        }

        private void tsbutnInfo_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.ShowInformation);
        }

        private void tsbutnBarre_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.ComputeBarre);
        }

        private void tsbutnPlayChord_Click(object sender, EventArgs e)
        {
            this.HandleAction(EAction.PlayChord);
        }
        /// <summary>
        /// Play enabling reads fbChord.IsActive, so enabling is re-evaluated when the fretboard's
        /// visibility changes.
        /// </summary>
        private void fbChord_VisibleChanged(object sender, EventArgs e)
        {
            HandleActivation();
        }

        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer splitMain;
        /// <summary>
        /// Main fretboard, interactive only in Create/Find.
        /// </summary>
        private Fretboarder.Fretboarder fbChord;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ListBox lbxChoices;
        private System.Windows.Forms.ToolStripButton tsbutnBack;
        private System.Windows.Forms.ToolStripButton tsbutnFwd;
        private System.Windows.Forms.ToolStripButton tsbutnAdd;
        private System.Windows.Forms.ToolStripButton tsbutnDelete;
        private System.Windows.Forms.ToolStripButton tsbutnRestart;
        private System.Windows.Forms.ToolStripDropDownButton tsddSort;
        private System.Windows.Forms.ToolStripMenuItem tsddSortQuality;
        private System.Windows.Forms.ToolStripMenuItem tsddSortDeadQuality;
        private System.Windows.Forms.ToolStripDropDownButton tsddFind;
        private System.Windows.Forms.ToolStripMenuItem tsbutnFindMaster;
        private System.Windows.Forms.ToolStripMenuItem tsbutnFindUser;
        private System.Windows.Forms.ToolStripButton tsbutnClipImage;
        /// <summary>
        /// Hidden fretboard at the standard frame size, used for CallNewFrame images and as the
        /// size dialog preview.
        /// </summary>
        private Fretboarder.Fretboarder fbSmall;
        /// <summary>
        /// Starting fret bar, ranging 0 to 13 in the designer settings.
        /// </summary>
        private System.Windows.Forms.TrackBar tkbarStart;
        /// <summary>
        /// Frets-shown bar, ranging 4 to 17 in the designer settings.
        /// </summary>
        private System.Windows.Forms.TrackBar tkbarFrets;
        private System.Windows.Forms.ToolStripDropDownButton tsddAutoFret;
        private System.Windows.Forms.ToolStripMenuItem tsddMenuToggleAutoFret;
        private System.Windows.Forms.ToolStripDropDownButton tsddChromatic;
        private System.Windows.Forms.ToolStripMenuItem tsddChromaticCommon;
        private System.Windows.Forms.ToolStripMenuItem tsddChromaticSharp;
        private System.Windows.Forms.ToolStripMenuItem tsddChromaticFlat;
        private System.Windows.Forms.ToolStripButton tsbutnClone;
        private System.Windows.Forms.ToolStripButton tsbutnClipboard;
        /// <summary>
        /// Hidden fretboard resized to the user's choice for SelectSize images, also used by the
        /// round-trip test.
        /// </summary>
        private Fretboarder.Fretboarder fbSizeable;
        private System.Windows.Forms.ToolStripButton tsbutnInfo;
        private System.Windows.Forms.ToolStripButton tsbutnBarre;
        private System.Windows.Forms.ToolStripButton tsbutnPlayChord;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a horizontal split with the tool strip, fretboards and track bars above
        /// and the info label and choice list below, with each control event wired to the handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCChord));
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.fbSizeable = new Fretboarder.Fretboarder();
            this.tkbarFrets = new System.Windows.Forms.TrackBar();
            this.tkbarStart = new System.Windows.Forms.TrackBar();
            this.fbSmall = new Fretboarder.Fretboarder();
            this.fbChord = new Fretboarder.Fretboarder();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbutnBack = new System.Windows.Forms.ToolStripButton();
            this.tsbutnFwd = new System.Windows.Forms.ToolStripButton();
            this.tsbutnAdd = new System.Windows.Forms.ToolStripButton();
            this.tsddSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsddSortQuality = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddSortDeadQuality = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbutnDelete = new System.Windows.Forms.ToolStripButton();
            this.tsbutnClipImage = new System.Windows.Forms.ToolStripButton();
            this.tsddAutoFret = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsddMenuToggleAutoFret = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbutnRestart = new System.Windows.Forms.ToolStripButton();
            this.tsddChromatic = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsddChromaticCommon = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddChromaticSharp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsddChromaticFlat = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbutnClipboard = new System.Windows.Forms.ToolStripButton();
            this.tsddFind = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsbutnFindMaster = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbutnFindUser = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbutnClone = new System.Windows.Forms.ToolStripButton();
            this.tsbutnBarre = new System.Windows.Forms.ToolStripButton();
            this.tsbutnInfo = new System.Windows.Forms.ToolStripButton();
            this.tsbutnPlayChord = new System.Windows.Forms.ToolStripButton();
            this.lblInfo = new System.Windows.Forms.Label();
            this.lbxChoices = new System.Windows.Forms.ListBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tkbarFrets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tkbarStart)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitMain.IsSplitterFixed = true;
            this.splitMain.Location = new System.Drawing.Point(0, 0);
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.fbSizeable);
            this.splitMain.Panel1.Controls.Add(this.tkbarFrets);
            this.splitMain.Panel1.Controls.Add(this.tkbarStart);
            this.splitMain.Panel1.Controls.Add(this.fbSmall);
            this.splitMain.Panel1.Controls.Add(this.fbChord);
            this.splitMain.Panel1.Controls.Add(this.toolStrip);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.lblInfo);
            this.splitMain.Panel2.Controls.Add(this.lbxChoices);
            this.splitMain.Size = new System.Drawing.Size(893, 757);
            this.splitMain.SplitterDistance = 600;
            this.splitMain.TabIndex = 0;
            // 
            // fbSizeable
            // 
            this.fbSizeable.AllowFingerNames = true;
            this.fbSizeable.AutoFret = false;
            this.fbSizeable.AutoscaleFont = true;
            this.fbSizeable.BackColor = System.Drawing.Color.White;
            this.fbSizeable.BarreColor = System.Drawing.Color.Crimson;
            this.fbSizeable.BarreFret = -1;
            this.fbSizeable.BoardFillPercent = 70;
            this.fbSizeable.Chromatic = Fretboarder.Fretboarder.EChromatic.Common;
            this.fbSizeable.FingerColor = System.Drawing.Color.Blue;
            this.fbSizeable.FingerNames = "IMRPT";
            this.fbSizeable.FollowVisibleChanges = false;
            this.fbSizeable.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
            this.fbSizeable.FretPenWidth = 2F;
            this.fbSizeable.FretsShown = 4;
            this.fbSizeable.HelpButtonVisible = false;
            this.fbSizeable.InstrumentGuid = new System.Guid("498cf1e9-813b-4ac4-b510-ed93e70e4e5f");
            this.fbSizeable.Interactive = false;
            this.fbSizeable.Location = new System.Drawing.Point(99, 245);
            this.fbSizeable.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.fbSizeable.Name = "fbSizeable";
            this.fbSizeable.NeckAspect = 0.83F;
            this.fbSizeable.NeckColor = System.Drawing.Color.White;
            this.fbSizeable.Orientation = Fretboarder.Fretboarder.EOrientation.Vertical;
            this.fbSizeable.Size = new System.Drawing.Size(88, 96);
            this.fbSizeable.StartingFret = 0;
            this.fbSizeable.TabIndex = 15;
            this.fbSizeable.Title = "G Major";
            // 
            // tkbarFrets
            // 
            this.tkbarFrets.BackColor = System.Drawing.Color.LightYellow;
            this.tkbarFrets.LargeChange = 1;
            this.tkbarFrets.Location = new System.Drawing.Point(31, 185);
            this.tkbarFrets.Maximum = 17;
            this.tkbarFrets.Minimum = 4;
            this.tkbarFrets.Name = "tkbarFrets";
            this.tkbarFrets.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.tkbarFrets.Size = new System.Drawing.Size(69, 162);
            this.tkbarFrets.TabIndex = 14;
            this.tkbarFrets.Value = 4;
            this.tkbarFrets.Scroll += new System.EventHandler(this.tkbarFrets_Scroll);
            // 
            // tkbarStart
            // 
            this.tkbarStart.BackColor = System.Drawing.Color.LightYellow;
            this.tkbarStart.LargeChange = 1;
            this.tkbarStart.Location = new System.Drawing.Point(31, 16);
            this.tkbarStart.Maximum = 13;
            this.tkbarStart.Name = "tkbarStart";
            this.tkbarStart.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.tkbarStart.Size = new System.Drawing.Size(69, 162);
            this.tkbarStart.TabIndex = 13;
            this.tkbarStart.Scroll += new System.EventHandler(this.tkbarStart_Scroll);
            // 
            // fbSmall
            // 
            this.fbSmall.AllowFingerNames = true;
            this.fbSmall.AutoFret = false;
            this.fbSmall.AutoscaleFont = true;
            this.fbSmall.BackColor = System.Drawing.Color.White;
            this.fbSmall.BarreColor = System.Drawing.Color.Crimson;
            this.fbSmall.BarreFret = -1;
            this.fbSmall.BoardFillPercent = 70;
            this.fbSmall.Chromatic = Fretboarder.Fretboarder.EChromatic.Common;
            this.fbSmall.FingerColor = System.Drawing.Color.Blue;
            this.fbSmall.FingerNames = "IMRPT";
            this.fbSmall.FollowVisibleChanges = false;
            this.fbSmall.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
            this.fbSmall.FretPenWidth = 2F;
            this.fbSmall.FretsShown = 4;
            this.fbSmall.HelpButtonVisible = false;
            this.fbSmall.InstrumentGuid = new System.Guid("498cf1e9-813b-4ac4-b510-ed93e70e4e5f");
            this.fbSmall.Interactive = false;
            this.fbSmall.Location = new System.Drawing.Point(99, 28);
            this.fbSmall.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.fbSmall.Name = "fbSmall";
            this.fbSmall.NeckAspect = 0.83F;
            this.fbSmall.NeckColor = System.Drawing.Color.White;
            this.fbSmall.Orientation = Fretboarder.Fretboarder.EOrientation.Vertical;
            this.fbSmall.Size = new System.Drawing.Size(88, 96);
            this.fbSmall.StartingFret = 0;
            this.fbSmall.TabIndex = 12;
            this.fbSmall.Title = "G Major";
            // 
            // fbChord
            // 
            this.fbChord.AllowFingerNames = true;
            this.fbChord.AutoFret = false;
            this.fbChord.AutoscaleFont = true;
            this.fbChord.BackColor = System.Drawing.Color.LightYellow;
            this.fbChord.BarreColor = System.Drawing.Color.Crimson;
            this.fbChord.BarreFret = -1;
            this.fbChord.BoardFillPercent = 80;
            this.fbChord.Chromatic = Fretboarder.Fretboarder.EChromatic.Common;
            this.fbChord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fbChord.FingerColor = System.Drawing.Color.Blue;
            this.fbChord.FingerNames = "IMRPT";
            this.fbChord.FollowVisibleChanges = true;
            this.fbChord.Font = new System.Drawing.Font("Microsoft Sans Serif", 28.8F);
            this.fbChord.FretPenWidth = 2F;
            this.fbChord.FretsShown = 4;
            this.fbChord.HelpButtonVisible = true;
            this.fbChord.InstrumentGuid = new System.Guid("498cf1e9-813b-4ac4-b510-ed93e70e4e5f");
            this.fbChord.Interactive = false;
            this.fbChord.Location = new System.Drawing.Point(32, 0);
            this.fbChord.Margin = new System.Windows.Forms.Padding(15, 12, 15, 12);
            this.fbChord.Name = "fbChord";
            this.fbChord.NeckAspect = 0.5F;
            this.fbChord.NeckColor = System.Drawing.Color.Cyan;
            this.fbChord.Orientation = Fretboarder.Fretboarder.EOrientation.Vertical;
            this.fbChord.Size = new System.Drawing.Size(861, 600);
            this.fbChord.StartingFret = 0;
            this.fbChord.TabIndex = 1;
            this.fbChord.Title = "G Major";
            this.fbChord.VisibleChanged += new System.EventHandler(this.fbChord_VisibleChanged);
            // 
            // toolStrip
            // 
            this.toolStrip.Dock = System.Windows.Forms.DockStyle.Left;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbutnBack,
            this.tsbutnFwd,
            this.tsbutnAdd,
            this.tsddSort,
            this.tsbutnDelete,
            this.tsbutnClipImage,
            this.tsddAutoFret,
            this.tsbutnRestart,
            this.tsddChromatic,
            this.tsbutnClipboard,
            this.tsddFind,
            this.tsbutnClone,
            this.tsbutnBarre,
            this.tsbutnInfo,
            this.tsbutnPlayChord});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(32, 600);
            this.toolStrip.TabIndex = 0;
            this.toolStrip.Text = "Tools for Chords";
            // 
            // tsbutnBack
            // 
            this.tsbutnBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnBack.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnBack.Image")));
            this.tsbutnBack.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnBack.Name = "tsbutnBack";
            this.tsbutnBack.Size = new System.Drawing.Size(29, 20);
            this.tsbutnBack.ToolTipText = "Move to Previous";
            this.tsbutnBack.Click += new System.EventHandler(this.tsbutnBack_Click);
            // 
            // tsbutnFwd
            // 
            this.tsbutnFwd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnFwd.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnFwd.Image")));
            this.tsbutnFwd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnFwd.Name = "tsbutnFwd";
            this.tsbutnFwd.Size = new System.Drawing.Size(27, 20);
            this.tsbutnFwd.ToolTipText = "Move to Next";
            this.tsbutnFwd.Click += new System.EventHandler(this.tsbutnFwd_Click);
            // 
            // tsbutnAdd
            // 
            this.tsbutnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnAdd.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnAdd.Image")));
            this.tsbutnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnAdd.Name = "tsbutnAdd";
            this.tsbutnAdd.Size = new System.Drawing.Size(27, 20);
            this.tsbutnAdd.ToolTipText = "Add Chord to User Library";
            this.tsbutnAdd.Click += new System.EventHandler(this.tsbutnAdd_Click);
            // 
            // tsddSort
            // 
            this.tsddSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsddSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddSortQuality,
            this.tsddSortDeadQuality});
            this.tsddSort.Image = ((System.Drawing.Image)(resources.GetObject("tsddSort.Image")));
            this.tsddSort.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddSort.Name = "tsddSort";
            this.tsddSort.Size = new System.Drawing.Size(27, 20);
            this.tsddSort.Text = "Sort Chords";
            this.tsddSort.ToolTipText = "Sort Chords";
            // 
            // tsddSortQuality
            // 
            this.tsddSortQuality.Name = "tsddSortQuality";
            this.tsddSortQuality.Size = new System.Drawing.Size(313, 30);
            this.tsddSortQuality.Text = "Sort by Quality";
            this.tsddSortQuality.Click += new System.EventHandler(this.tsddSortQuality_Click);
            // 
            // tsddSortDeadQuality
            // 
            this.tsddSortDeadQuality.Name = "tsddSortDeadQuality";
            this.tsddSortDeadQuality.Size = new System.Drawing.Size(313, 30);
            this.tsddSortDeadQuality.Text = "Sort by Dead Strings, Quality";
            this.tsddSortDeadQuality.Click += new System.EventHandler(this.tsddSortDeadQuality_Click);
            // 
            // tsbutnDelete
            // 
            this.tsbutnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnDelete.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnDelete.Image")));
            this.tsbutnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnDelete.Name = "tsbutnDelete";
            this.tsbutnDelete.Size = new System.Drawing.Size(27, 20);
            this.tsbutnDelete.ToolTipText = "Delete Current Chord";
            this.tsbutnDelete.Click += new System.EventHandler(this.tsbutnDelete_Click);
            // 
            // tsbutnClipImage
            // 
            this.tsbutnClipImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnClipImage.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnClipImage.Image")));
            this.tsbutnClipImage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnClipImage.Name = "tsbutnClipImage";
            this.tsbutnClipImage.Size = new System.Drawing.Size(27, 20);
            this.tsbutnClipImage.Text = "Create Guitar Frame Image";
            this.tsbutnClipImage.Click += new System.EventHandler(this.tssbutnClipImage_Click);
            // 
            // tsddAutoFret
            // 
            this.tsddAutoFret.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsddAutoFret.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddMenuToggleAutoFret});
            this.tsddAutoFret.Image = ((System.Drawing.Image)(resources.GetObject("tsddAutoFret.Image")));
            this.tsddAutoFret.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddAutoFret.Name = "tsddAutoFret";
            this.tsddAutoFret.Size = new System.Drawing.Size(27, 20);
            this.tsddAutoFret.Text = "AutoFret";
            this.tsddAutoFret.ToolTipText = "Toggle Auto-Fret";
            // 
            // tsddMenuToggleAutoFret
            // 
            this.tsddMenuToggleAutoFret.Name = "tsddMenuToggleAutoFret";
            this.tsddMenuToggleAutoFret.Size = new System.Drawing.Size(160, 30);
            this.tsddMenuToggleAutoFret.Text = "Auto-Fret";
            this.tsddMenuToggleAutoFret.ToolTipText = "Auto-Fret";
            this.tsddMenuToggleAutoFret.Click += new System.EventHandler(this.tsddMenuToggleAutoFret_Click);
            // 
            // tsbutnRestart
            // 
            this.tsbutnRestart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnRestart.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnRestart.Image")));
            this.tsbutnRestart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnRestart.Name = "tsbutnRestart";
            this.tsbutnRestart.Size = new System.Drawing.Size(27, 20);
            this.tsbutnRestart.ToolTipText = "Restart Chord Group";
            this.tsbutnRestart.Click += new System.EventHandler(this.tsbutnRestart_Click);
            // 
            // tsddChromatic
            // 
            this.tsddChromatic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsddChromatic.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddChromaticCommon,
            this.tsddChromaticSharp,
            this.tsddChromaticFlat});
            this.tsddChromatic.Image = ((System.Drawing.Image)(resources.GetObject("tsddChromatic.Image")));
            this.tsddChromatic.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddChromatic.Name = "tsddChromatic";
            this.tsddChromatic.Size = new System.Drawing.Size(27, 20);
            this.tsddChromatic.Text = "Chromatic Naming";
            // 
            // tsddChromaticCommon
            // 
            this.tsddChromaticCommon.Name = "tsddChromaticCommon";
            this.tsddChromaticCommon.Size = new System.Drawing.Size(206, 30);
            this.tsddChromaticCommon.Text = "Non-Chromatic";
            this.tsddChromaticCommon.Click += new System.EventHandler(this.tsddChromaticCommon_Click);
            // 
            // tsddChromaticSharp
            // 
            this.tsddChromaticSharp.Name = "tsddChromaticSharp";
            this.tsddChromaticSharp.Size = new System.Drawing.Size(206, 30);
            this.tsddChromaticSharp.Text = "Sharped";
            this.tsddChromaticSharp.Click += new System.EventHandler(this.tsddChromaticSharp_Click);
            // 
            // tsddChromaticFlat
            // 
            this.tsddChromaticFlat.Name = "tsddChromaticFlat";
            this.tsddChromaticFlat.Size = new System.Drawing.Size(206, 30);
            this.tsddChromaticFlat.Text = "Flatted";
            this.tsddChromaticFlat.Click += new System.EventHandler(this.tsddChromaticFlat_Click);
            // 
            // tsbutnClipboard
            // 
            this.tsbutnClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnClipboard.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnClipboard.Image")));
            this.tsbutnClipboard.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnClipboard.Name = "tsbutnClipboard";
            this.tsbutnClipboard.Size = new System.Drawing.Size(27, 20);
            this.tsbutnClipboard.Text = "Copy image to clipboard";
            this.tsbutnClipboard.Click += new System.EventHandler(this.tsbutnClipboard_Click);
            // 
            // tsddFind
            // 
            this.tsddFind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsddFind.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbutnFindMaster,
            this.tsbutnFindUser});
            this.tsddFind.Image = ((System.Drawing.Image)(resources.GetObject("tsddFind.Image")));
            this.tsddFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddFind.Name = "tsddFind";
            this.tsddFind.Size = new System.Drawing.Size(27, 20);
            this.tsddFind.Text = "Find Similar";
            // 
            // tsbutnFindMaster
            // 
            this.tsbutnFindMaster.Name = "tsbutnFindMaster";
            this.tsbutnFindMaster.Size = new System.Drawing.Size(275, 30);
            this.tsbutnFindMaster.Text = "Find in Master Database";
            this.tsbutnFindMaster.Click += new System.EventHandler(this.tsbutnFindMaster_Click);
            // 
            // tsbutnFindUser
            // 
            this.tsbutnFindUser.Name = "tsbutnFindUser";
            this.tsbutnFindUser.Size = new System.Drawing.Size(275, 30);
            this.tsbutnFindUser.Text = "Find in User Database";
            this.tsbutnFindUser.Click += new System.EventHandler(this.tsbutnFindUser_Click);
            // 
            // tsbutnClone
            // 
            this.tsbutnClone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnClone.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnClone.Image")));
            this.tsbutnClone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnClone.Name = "tsbutnClone";
            this.tsbutnClone.Size = new System.Drawing.Size(27, 20);
            this.tsbutnClone.Text = "Move to interactive";
            this.tsbutnClone.Click += new System.EventHandler(this.tsbutnClone_Click);
            // 
            // tsbutnBarre
            // 
            this.tsbutnBarre.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnBarre.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnBarre.Image")));
            this.tsbutnBarre.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnBarre.Name = "tsbutnBarre";
            this.tsbutnBarre.Size = new System.Drawing.Size(27, 20);
            this.tsbutnBarre.Text = "Compute Barre";
            this.tsbutnBarre.ToolTipText = "Compute Barre";
            this.tsbutnBarre.Click += new System.EventHandler(this.tsbutnBarre_Click);
            // 
            // tsbutnInfo
            // 
            this.tsbutnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnInfo.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnInfo.Image")));
            this.tsbutnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnInfo.Name = "tsbutnInfo";
            this.tsbutnInfo.Size = new System.Drawing.Size(27, 20);
            this.tsbutnInfo.Text = "Get Chord Information";
            this.tsbutnInfo.Click += new System.EventHandler(this.tsbutnInfo_Click);
            // 
            // tsbutnPlayChord
            // 
            this.tsbutnPlayChord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbutnPlayChord.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnPlayChord.Image")));
            this.tsbutnPlayChord.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbutnPlayChord.Name = "tsbutnPlayChord";
            this.tsbutnPlayChord.Size = new System.Drawing.Size(29, 20);
            this.tsbutnPlayChord.Text = "Play the Chord";
            this.tsbutnPlayChord.Click += new System.EventHandler(this.tsbutnPlayChord_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.BackColor = System.Drawing.Color.SeaShell;
            this.lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInfo.Location = new System.Drawing.Point(0, 0);
            this.lblInfo.MinimumSize = new System.Drawing.Size(100, 100);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(598, 153);
            this.lblInfo.TabIndex = 0;
            // 
            // lbxChoices
            // 
            this.lbxChoices.BackColor = System.Drawing.Color.Azure;
            this.lbxChoices.Dock = System.Windows.Forms.DockStyle.Right;
            this.lbxChoices.FormattingEnabled = true;
            this.lbxChoices.IntegralHeight = false;
            this.lbxChoices.ItemHeight = 29;
            this.lbxChoices.Location = new System.Drawing.Point(598, 0);
            this.lbxChoices.MinimumSize = new System.Drawing.Size(100, 100);
            this.lbxChoices.Name = "lbxChoices";
            this.lbxChoices.Size = new System.Drawing.Size(295, 153);
            this.lbxChoices.TabIndex = 1;
            this.lbxChoices.SelectedIndexChanged += new System.EventHandler(this.lbxChoices_SelectedIndexChanged);
            // 
            // UCChord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(14F, 29F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitMain);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UCChord";
            this.Size = new System.Drawing.Size(893, 757);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel1.PerformLayout();
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tkbarFrets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tkbarStart)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
