/*
 * Runs a chord library browser for the configured instrument. The user picks a root note and a
 * chord type from two lists, and the pick is raised through SelectedNoteTypeChangedEvent to
 * whoever listens. Three UCChord tabs show the master library, the user library and a create/find
 * page. Slow library loading is deferred to the first timer tick, and the same timer later drains
 * find requests that the tab controls post. The methods share several pieces of state: the two
 * databases, a dirty flag for the user library, a reassessment flag for the master, and the
 * cFiddle counter, which mutes the list handlers while code changes the selection. Settings
 * persist through Configurator keys that pair the form's or a control's Name with an option name,
 * and the MIDI player is created lazily, once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
#region Namespaces
using Sanford.Multimedia.Midi;
using ZenraTra.General;
using KeyMusic;
using Fretboarder;
using FrettedInstrument;
#endregion

namespace ChordEdit
{
        /// <summary>
        /// Each UCChord tab receives this form in its constructor, so the public members here form
        /// the surface a tab can call back into: Player, the two databases, PostFindRequest,
        /// PostErrorMessage, the option accessors and NotifyUserDatabaseChanged.
        /// </summary>
        public class FormBrowseChords : Form
        {
                /// <summary>
                /// The option names below are stored under keys made by MakeFormOptionKey, so each
                /// key pairs the form's Name with one of these strings. Changing a string orphans
                /// whatever value was saved under the old key.
                /// </summary>
                const string sQualityToleranceOption = "AuditQualityTolerance";
                const string sMidiPlayingStyle = "MidiPlayingStyle";
                const string sMidiOutputDevice = "MidiOutputDevice";
                const string sMidiNoteInterval = "MidiNoteInterval";
                const string sMidiFinishInterval = "MidiFinishInterval";
                const string sMidiInstrument = "MidiInstrument";
                const string sMidiVolume = "MidiVolume";
        /// <summary>
        /// These hold the last-modified dates of the library files. UpdateLibraryDates fills them
        /// after every open or save, and ShowStatus only reads them.
        /// </summary>
        private DateTime dtMaster = FileHelpers.DateVoid;
        private DateTime dtUser = FileHelpers.DateVoid;

                /// <summary>
                /// -1 means "Ignore" and matches the Tag of the first tolerance menu entry.
                /// </summary>
                float fAuditQualityTolerance = -1f;
        /// <summary>
        /// Counter rather than flag so muted sections can nest. The list handlers stay quiet until
        /// every increment has been matched by a decrement.
        /// </summary>
        private int cFiddle;
        /// <summary>
        /// Non-zero while HandleTimer is running, so a tick that arrives during a modal dialog or
        /// message box inside that call is ignored.
        /// </summary>
        private int cTimerReentry;
        /// <summary>
        /// Set only when OpenMasterLibrary reassesses quality. Cleared by HandleSaveMasterLibrary
        /// or a completed build. It drives the Save Master menu and the question asked on closing.
        /// </summary>
        private bool bMasterLibraryQualityReassessed;
                /// <summary>
                /// -1 until the first count. ShowStatus recounts while the value is not positive.
                /// </summary>
                int cTallyMaster = -1;
                /// <summary>
                /// The master database may be the same object as the static MasterDatabasePrior, so
                /// a later form instance can reuse it without reloading.
                /// </summary>
                XChordDatabase xchdbMaster;
                /// <summary>
                /// The user database is replaced wholesale by CreateNewUserLibrary when the library
                /// is cleared or when no file could be loaded.
                /// </summary>
                XChordDatabase xchdbUser;
                /// <summary>
                /// Set by NotifyUserDatabaseChanged and by accepting a signature update. Only a
                /// SaveUserLibrary call that returns from Save clears it.
                /// </summary>
                bool bUserDatabaseDirty;
                /// <summary>
                /// Stays zero until the first tick finishes HandleInitialization. Every tick after
                /// that only drains deferred requests.
                /// </summary>
                int cTimerClicks;
                int cShown;
                /// <summary>
                /// These defaults stand until LoadFormOptions finds stored values. All of them
                /// reach the device only once, when GetChordPlayer creates it.
                /// </summary>
                ChordPlayer.EPlayingStyle PlayingStyle = ChordPlayer.EPlayingStyle.ArpeggiateHighLow;
                int iMidiOutputDevice;
                int iMidiNoteInterval = 20;
                int iMidiFinishInterval = 80;
                /// <summary>
                /// 127 is the top of the MIDI 0 to 127 value range.
                /// </summary>
                int iMidiVolume = 127;
                int iMidiInstrument = (int)ChordPlayer.DefaultMidiInstrument;

                /// <summary>
                /// Holds the search group for one chord-changed notification after a successful
                /// find. FireChordChangedEvent clears it, and so do HandleDeferredFind and
                /// ResetLibraries before their own work.
                /// </summary>
                StringGroup strgrpLastFind;
                Configurator cfg;
                /// <summary>
                /// Captured once in the constructor. OpenChordLibrary compares loaded libraries
                /// against it, while the save and create paths stamp the instrument read afresh
                /// from the configuration.
                /// </summary>
                Instrument currentInstrument;
                /// <summary>
                /// Created by GetChordPlayer, replaced through the MIDI dialog, and disposed and
                /// nulled by HandleFormClosing.
                /// </summary>
                ChordPlayer chordPlayer;
                /// <summary>
                /// Set once device creation has been tried, whether or not it succeeded.
                /// </summary>
                bool bMidiChecked;

                /// <summary>
                /// The tab pages and their controls are null until CreateLoadTabs runs in OnLoad.
                /// ResetLibraries and SplitChordOptionKey dereference them without checks, so they
                /// must not run before then.
                /// </summary>
                TabPage tbpgBrowseMaster;
                UCChord ucchdBrowseMaster;
                TabPage tbpgBrowseUser;
                UCChord ucchdBrowseUser;
                TabPage tbpgCreateFind;
                UCChord ucchdCreateFind;

                /// <summary>
                /// Holds the three tab controls in creation order. It is used to push a shared
                /// clipboard size to the controls that did not send it.
                /// </summary>
                List<UCChord> lstUCChord = new List<UCChord>();
                /// <summary>
                /// A stack, so processing is last-in first-out. There is no duplicate check, so
                /// posting the same chord twice runs two searches.
                /// </summary>
                Stack<DeferredItem> stkDefer = new Stack<DeferredItem>();
                /// <summary>
                /// The third argument is the group from a successful find, or null for an ordinary
                /// list selection.
                /// </summary>
                public delegate void SelectedNoteTypeChanged(string sRootNote, ChordType chdType, StringGroup strgrpSearch);
                public delegate void UserDatabaseChanged();
                public delegate void FretboardDisplayChanged();
                /// <summary>
                /// Raised with the root note as a string from Note.ToString, the selected ChordType
                /// and strgrpLastFind.
                /// </summary>
                public event SelectedNoteTypeChanged SelectedNoteTypeChangedEvent;
                public event UserDatabaseChanged UserDatabaseChangedEvent;
                public event FretboardDisplayChanged FretboardDisplayChangedEvent;

        /// <summary>
        /// Gets the master database.
        /// </summary>
        /// <value>The master database.</value>
        /// <design>The previous master database opened is kept for possible reopening.</design>
        private static XChordDatabase MasterDatabasePrior { get;  set; }

                /// <summary>returns the global chord player</summary>
                public ChordPlayer Player
                {
                        get
                        {
                                // Reading this property can open the MIDI device on first use, and
                                // it returns null when no valid device could be opened.
                                return GetChordPlayer();
                        }
                }

                /// <summary>
                /// Null before HandleInitialization runs, and also when neither opening nor
                /// building produced a library.
                /// </summary>
                public XChordDatabase MasterDatabase
                {
                        get { return xchdbMaster; }
                }

                public XChordDatabase UserDatabase
                {
                        get { return xchdbUser; }
                }

                public Instrument CurrentInstrument
                {
                        get { return currentInstrument; }
                }

                /// <summary>
                /// ChordEdit.CurrentConfiguration must already exist, because the constructor reads
                /// its instrument right after the designer setup.
                /// </summary>
                public FormBrowseChords()
                {
                        InitializeComponent();
                        cfg = ChordEdit.CurrentConfiguration;
                        currentInstrument = cfg.CurrentInstrument;

                        // All library loading and saving compares against or stamps this
                        // instrument's Identity, so the form cannot work without one.
                        if (currentInstrument == null)
                                throw new ApplicationException("FormBrowseChords: missing instrument");
                }
                /// <summary>
                /// Public hook through which the tabs report an edit to the user library. It sets
                /// the dirty flag, notifies listeners, recounts the status line and refreshes the
                /// menus, in that order.
                /// </summary>
                public void NotifyUserDatabaseChanged()
                {
                        // Marks unsaved edits, which enables Save User Library and makes closing
                        // prompt for a save.
                        bUserDatabaseDirty = true;

                        // Listeners hear about the change before the status line and menus are
                        // refreshed.
                        if (UserDatabaseChangedEvent != null)
                                UserDatabaseChangedEvent();


                        // ShowStatus recounts the user library so the status line follows the
                        // edit.
                        ShowStatus(false);
                        // Refreshes the menus, which among other things enables Save User Library
                        // now that the dirty flag is set.
                        HandleActivation();
                }
                /// <summary>
                /// Lazy creation, done at most once per form. The first call opens the device from
                /// iMidiOutputDevice and copies the option fields into it; every later call returns
                /// the cached player or null.
                /// </summary>
                ChordPlayer GetChordPlayer()
                {
                        if (chordPlayer == null)
                        {
                                // bMidiChecked makes device creation a one-time attempt. Once it
                                // is set, a null chordPlayer is not retried, so Player returns
                                // null after HandleFormClosing disposes the player.
                                if (bMidiChecked)
                                        return null;

                                bMidiChecked = true;
                                // iMidiOutputDevice holds whatever LoadFormOptions read, or 0 when
                                // no option was stored.
                                chordPlayer = new ChordPlayer(iMidiOutputDevice);

                                // A device that fails validation is dropped, and because
                                // bMidiChecked is already set, no later call tries again.
                                if (!chordPlayer.IsValid())
                                {
                                        chordPlayer = null;
                                        return null;
                                }

                                // Settings are copied from the option fields only here, at
                                // creation. Later changes live on the player itself, which is why
                                // SaveFormOptions reads them back from the player.
                                chordPlayer.Volume = iMidiVolume;
                                chordPlayer.PlayingStyle = PlayingStyle;
                                chordPlayer.NoteInterval = iMidiNoteInterval;
                                chordPlayer.FinishInterval = iMidiFinishInterval;
                                chordPlayer.Instrument = (GeneralMidiInstrument)iMidiInstrument;
                        }

                        return chordPlayer;
                }
                /// <summary>
                /// With the default argument the request searches the master database.
                /// HandleSimilarity relies on that default.
                /// </summary>
                DeferredEventData CreateFindRequest(FrettedChord gchd, bool bMasterDatabase = true)
                {
                        DeferredEventData dt = new DeferredEventData()
                        {
                                gchd = gchd,
                                bMaster = bMasterDatabase
                        };

                        return dt;
                }

                /// <summary>
                /// The request is queued and runs on a later timer tick, outside the caller's event
                /// handler.
                /// </summary>
                public void PostFindRequest(FrettedChord gchd, bool bMasterDatabase)
                {
                        var dt = CreateFindRequest(gchd, bMasterDatabase);
                        DeferredItem evt = new DeferredItem(HandleDeferredFind, dt);

                        // Nothing runs here. The pushed item waits until a timer tick calls
                        // DoDeferredEvents, so the caller's handler finishes before any tab
                        // changes or selection updates happen.
                        stkDefer.Push(evt);
                }

                /// <summary>
                /// Despite the name, this shows a modal box at once instead of queueing anything.
                /// bWarning only chooses the caption text.
                /// </summary>
                public void PostErrorMessage(string sMsg, bool bWarning = true)
                {
                        MessageBox.Show(this, sMsg, bWarning ? "Warning" : "Error");
                }

                /// <summary>
                /// Returns false, with both outputs null, unless both lists have a selection and
                /// the type item really is a ChordType.
                /// </summary>
                public bool GetSelectedChord(out Note ntRoot, out ChordType chdType)
                {
                        ntRoot = null;
                        chdType = null;

                        if (lbxTypes.SelectedIndex < 0 || lbxNotes.SelectedIndex < 0)
                                return false;

                        NoteNameListItem itemNote = lbxNotes.Items[lbxNotes.SelectedIndex] as NoteNameListItem;
                        var typeChd = lbxTypes.SelectedItem as ChordType;

                        if (typeChd == null)    // apparently, this condition can occur
                                return false;

                        // itemNote is assumed non-null here, because LoadNotesList adds only
                        // NoteNameListItem objects.
                        ntRoot = itemNote.Note;
                        chdType = typeChd;

                        return true;
                }

                /// <summary>
                /// Switches to the Create/Find tab before handing over the chord, so the menus are
                /// refreshed for that tab. A null chord changes nothing.
                /// </summary>
                public void SetInteractiveChord(FrettedChord fchd)
                {
                        if (fchd == null)
                                return;

                        ChangeTabPage(UCChord.EMode.CreateFind);
                        ucchdCreateFind.SetInteractiveChord(fchd);
                }

                /// <summary>
                /// The private overloads below take a key that has already been composed and pass
                /// this form as the owner to the configuration store.
                /// </summary>
                void SaveOption(string sName, string sValue)
                {
                        cfg.SaveOption(this, sName, sValue);
                }

                void SaveOption(string sName, int iValue)
                {
                        cfg.SaveOption(this, sName, iValue);
                }

                bool GetOption(string sName, out string sValue)
                {
                        return cfg.GetOption(this, sName, out sValue);
                }

                bool GetOption(string sName, out int iValue)
                {
                        return cfg.GetOption(this, sName, out iValue);
                }

                /// <summary>
                /// The folder part of the key is the control's Name. For the master tab that is
                /// "Master", as set in CreateLoadTabs.
                /// </summary>
                string MakeChordOptionKey(UCChord ucchd, string sName)
                {
                        return Configurator.MakeOptionKey(ucchd.Name, sName);
                }

                /// <summary>
                /// The folder part of the key is the form's Name, "FormBrowseChords", which
                /// InitializeComponent assigns.
                /// </summary>
                string MakeFormOptionKey(string sName)
                {
                        return Configurator.MakeOptionKey(this.Name, sName);
                }

                /// <summary>
                /// True only when the key splits and its first part equals this form's Name, so
                /// keys that belong to a tab control are rejected.
                /// </summary>
                bool SplitFormOptionKey(string sKey, out string sName)
                {
                        string sTop;

                        sName = null;

                        bool bOK = Configurator.SplitOptionKey(sKey, out sTop, out sName);

                        return bOK && sTop == this.Name;
                }

                /// <summary>
                /// The reverse of MakeChordOptionKey: it finds which of the three tab controls owns
                /// a key. It returns false for a key that does not split or whose folder matches
                /// none of them.
                /// </summary>
                bool SplitChordOptionKey(string sKey, out UCChord ucchd, out string sName)
                {
                        string sFolder;

                        sName = null;
                        ucchd = null;

                        if (!Configurator.SplitOptionKey(sKey, out sFolder, out sName))
                                return false;

                        // Option keys pair a folder with a name, and the folder is the control's
                        // Name set in CreateTabPage. Renaming a tab therefore loses access to its
                        // stored options.
                        if (sFolder == ucchdBrowseMaster.Name)
                                ucchd = ucchdBrowseMaster;
                        else if (sFolder == ucchdBrowseUser.Name)
                                ucchd = ucchdBrowseUser;
                        else if (sFolder == ucchdCreateFind.Name)
                                ucchd = ucchdCreateFind;

                        return ucchd != null;
                }
                /// <summary>
                /// Public form-level options. The overloads for int and float convert to text and
                /// forward to this string version.
                /// </summary>
                public void SaveFormOption(string sName, string sValue)
                {
                        string sKey = MakeFormOptionKey(sName);

                        SaveOption(sKey, sValue);
                }

                public bool GetFormOption(string sName, out string sValue)
                {
                        string sKey = MakeFormOptionKey(sName);

                        return GetOption(sKey, out sValue);
                }

                /// <summary>
                /// The integer is stored as its decimal text and read back with int.TryParse.
                /// </summary>
                public void SaveFormOption(string sName, int iValue)
                {
                        SaveFormOption(sName, iValue.ToString());
                }
                public void SaveFormOption(string sName, float fValue)
                {
                        // The value is written with current-culture formatting and read back by
                        // float.TryParse in the current culture.
                        SaveFormOption(sName, fValue.ToString());
                }
                /// <summary>
                /// Returns false both when no value is stored and when the stored text is not an
                /// integer.
                /// </summary>
                public bool GetFormOption(string sName, out int iValue)
                {
                        // The -1 is overwritten by int.TryParse, which yields 0 on failure;
                        // callers go by the return value.
                        iValue = -1;
                        string sValue;

                        if (!GetFormOption(sName, out sValue))
                                return false;

                        return int.TryParse(sValue, out iValue);
                }

                /// <summary>
                /// Same contract as the integer overload. TryParse leaves 0 in fValue on a parse
                /// failure.
                /// </summary>
                public bool GetFormOption(string sName, out float fValue)
                {
                        fValue = -1;
                        string sValue;

                        if (!GetFormOption(sName, out sValue))
                                return false;

                        return float.TryParse(sValue, out fValue);
                }

                /// <summary>
                /// Per-control options. A tab passes itself in, and the key is built from that
                /// control's Name, so each tab keeps its own settings under the same option name.
                /// </summary>
                public void SaveOption(UCChord ucchd, string sName, string sValue)
                {
                        string sKey = MakeChordOptionKey(ucchd, sName);

                        SaveOption(sKey, sValue);
                }

                public void SaveOption(UCChord ucchd, string sName, int iValue)
                {
                        string sKey = MakeChordOptionKey(ucchd, sName);

                        SaveOption(sKey, iValue);
                }

                public bool GetOption(UCChord ucchd, string sName, out string sValue)
                {
                        string sKey = MakeChordOptionKey(ucchd, sName);

                        return GetOption(sKey, out sValue);
                }

                public bool GetOption(UCChord ucchd, string sName, out int iValue)
                {
                        string sKey = MakeChordOptionKey(ucchd, sName);

                        return GetOption(sKey, out iValue);
                }

                /// <summary>
                /// Each value that is missing or does not parse leaves its field at the declared
                /// default. The values land in fields only, and GetChordPlayer applies them when
                /// the player is first made.
                /// </summary>
                public void LoadFormOptions()
                {
                        // GetFormOption leaves 0 in the out value when the text does not parse, so
                        // -1 is restored for any failure.
                        if (!GetFormOption(sQualityToleranceOption, out fAuditQualityTolerance))
                                fAuditQualityTolerance = -1f;

                        int iValue;

                        if (GetFormOption(sMidiPlayingStyle, out iValue))
                                PlayingStyle = (ChordPlayer.EPlayingStyle)iValue;
                        if (GetFormOption(sMidiOutputDevice, out iValue))
                                iMidiOutputDevice = iValue;
                        if (GetFormOption(sMidiNoteInterval, out iValue))
                                iMidiNoteInterval = iValue;
                        if (GetFormOption(sMidiFinishInterval, out iValue))
                                iMidiFinishInterval = iValue;
                        if (GetFormOption(sMidiInstrument, out iValue))
                                iMidiInstrument = iValue;
                        if (GetFormOption(sMidiVolume, out iValue))
                                iMidiVolume = iValue;
                }
                /// <summary>
                /// The tolerance is always written. MIDI values are written only when a player
                /// exists or can be created; otherwise the stored MIDI options are left untouched.
                /// </summary>
                public void SaveFormOptions()
                {
                        SaveFormOption(sQualityToleranceOption, fAuditQualityTolerance);

                        // Reading Player can create the MIDI player here if it was never used
                        // during the session.
                        var plyr = Player;

                        if (plyr != null)
                        {
                                // Values come from the live player, not the fields, so settings
                                // changed through FormMidi are the ones stored.
                                SaveFormOption(sMidiPlayingStyle, (int)plyr.PlayingStyle);
                                SaveFormOption(sMidiOutputDevice, plyr.OutputDeviceID);
                                SaveFormOption(sMidiNoteInterval, plyr.NoteInterval);
                                SaveFormOption(sMidiFinishInterval, plyr.FinishInterval);
                                SaveFormOption(sMidiInstrument, (int)plyr.Instrument);
                                SaveFormOption(sMidiVolume, plyr.Volume);
                        }
                }
                /// <summary>
                /// The order matters: the lists are filled, options are read into the fields, then
                /// the tabs and the tolerance menu are built. The libraries themselves load on the
                /// first timer tick.
                /// </summary>
                protected override void OnLoad(EventArgs e)
                {
                        base.OnLoad(e);
                        // On first load these fill the lists before the tabs and databases exist.
                        // The selection changes they trigger reach HandleSelectedChordChanged,
                        // which copes: GetCurrentTab returns false with no tabs, and tallies of
                        // null databases are zero.
                        LoadNotesList();
                        LoadChordTypesList();
                        // Options must be in the fields before anything reads Player. The player
                        // is created lazily and copies these fields only once, at creation.
                        LoadFormOptions();
                        // The tabs must exist before the first tick, because HandleInitialization
                        // binds databases to them through ResetLibraries.
                        CreateLoadTabs();
                        // Built after LoadFormOptions, so the entry matching the stored tolerance
                        // is checked when the menu first appears.
                        CreateAuditQualityToleranceMenu();
                        cTimerClicks = 0;
                        // No Interval is set on timer1, so it uses the Windows Forms default of
                        // 100 ms. The timer keeps running for the life of the form to drain posted
                        // find requests.
                        timer1.Enabled = true;
                        SetTitle();
                }
                /// <summary>
                /// Rebuilds the Audit Quality Tolerance submenu from scratch. Clear removes the old
                /// entries first, so calling it again does not add duplicates.
                /// </summary>
                void CreateAuditQualityToleranceMenu()
                {
                        // The loop stops once the tolerance falls to this bound or below.
                        float fToleranceMinimum = 0.0000001f;
                        float fToleranceMaximum = 0.1f;

                        menuOptionsAuditTolerance.DropDownItems.Clear();

                        EventHandler ehdlr = AuditTolerance_Click;
                        // The loop starts at the largest tolerance, so the first numeric entry
                        // reads "Greater than 0.1".
                        float fTolerance = fToleranceMaximum;
                        ToolStripMenuItem mni = new ToolStripMenuItem("Ignore");

                        // Every entry's Tag must be a boxed float, since
                        // SyncAuditQualityToleranceMenu unboxes it with (float). -1f equals the
                        // unset tolerance, so "Ignore" is checked by default.
                        mni.Tag = -1f;
                        mni.Click += ehdlr;
                        menuOptionsAuditTolerance.DropDownItems.Add(mni);

                        // Entries go 0.1, 0.01, 0.001 and on down by factors of ten. Repeated
                        // float multiplication is inexact, so whether an entry near 1e-7 is added
                        // depends on how the last product rounds against the minimum.
                        do
                        {
                                // The number is formatted with float's default ToString in the
                                // current culture, so the decimal separator follows the user's
                                // settings.
                                string sMsg = string.Format("Greater than {0}", fTolerance);

                                mni = new ToolStripMenuItem(sMsg);
                                mni.Click += ehdlr;
                                mni.Tag = fTolerance;
                                menuOptionsAuditTolerance.DropDownItems.Add(mni);
                                // Each pass divides by ten: 0.1, then 0.01, then 0.001, and so on,
                                // stopping when the next value is not above the minimum.
                                fTolerance *= 0.1f;
                        } while (fTolerance > fToleranceMinimum);

                        // Sets the check marks from the current fAuditQualityTolerance.
                        SyncAuditQualityToleranceMenu();
                }

                /// <summary>
                /// Puts a check mark on the entry whose Tag matches the current tolerance and
                /// clears the others.
                /// </summary>
                void SyncAuditQualityToleranceMenu()
                {
                        foreach (ToolStripMenuItem mni in menuOptionsAuditTolerance.DropDownItems)
                        {
                                float fOptionTolerance = (float)mni.Tag;
                                // An absolute difference of 1e-8 is far below the smallest step,
                                // so at most one entry matches. A stored tolerance not on the list
                                // leaves none checked.
                                mni.Checked = Math.Abs(fAuditQualityTolerance - fOptionTolerance) < 0.00000001;
                        }
                }

                /// <summary>
                /// Stores the clicked entry's value. For example, "Greater than 0.01" sets 0.01f,
                /// which reaches the next ChordAuditor created and is saved by SaveFormOptions on
                /// close.
                /// </summary>
                void AuditTolerance_Click(object sender, EventArgs e)
                {
                        ToolStripMenuItem mni = (ToolStripMenuItem)sender;

                        fAuditQualityTolerance = (float)mni.Tag;
                        SyncAuditQualityToleranceMenu();
                }

                /// <summary>
                /// Passes the current caption, which InitializeComponent sets to "Chord Library",
                /// to the configuration and shows the title it returns.
                /// </summary>
                void SetTitle()
                {
                        var sInstrumentName = Text;

                        Text = ChordEdit.CurrentConfiguration.GetInstrumentTitle(sInstrumentName);
                }
                protected override void OnShown(EventArgs e)
                {
                        base.OnShown(e);
                        cShown++;
                }

                /// <summary>
                /// Runs once, from the first timer tick. It loads both libraries with the list
                /// handlers muted and a wait cursor shown, then sets up which advanced menu entries
                /// are visible.
                /// </summary>
                void HandleInitialization()
                {
                        // Mutes the list-selection handlers during loading. ResetLibraries raises
                        // the chord-changed event itself.
                        cFiddle++;

                        Cursor cursorOld = Cursor.Current;
                        Cursor.Current = Cursors.WaitCursor;
                        // SetStatus repaints the status strip at once, so this message shows
                        // during the synchronous loading that follows.
                        ShowStatus(true);
                        // The user library opens before the master. If the master can neither be
                        // opened nor built, the window closes.
                        OpenUserLibrary();

                        if (!OpenOrBuildMasterLibrary())
                        {
                                // Close raises Closing, which saves the options and may ask about
                                // the user library, and then FormClosing. The early return skips
                                // the rest of the setup.
                                Close();
                                return;
                        }

                        Cursor.Current = cursorOld;
                        // The list handlers are live again from here. The initial chord-changed
                        // event has already been raised through ResetLibraries.
                        cFiddle--;
                        ShowStatus(false);

                        // Advanced entries are hidden or shown only here. HandleActivation later
                        // toggles Enabled on some of them.
                        menuOptionsAdjustQuality.Visible = menuOptionsAdjustQuality.Enabled =
                                menuOptionsCreateArchive.Visible = menuOptionsAuditArchive.Visible =
                                menuOptionsAuditTolerance.Visible =
                                menuOptionsAuditTolerance.Enabled =
                                ChordEdit.CurrentConfiguration.AllowAdvancedFeatures;

                        // Sets the Enabled state of every menu entry now that both databases are
                        // known.
                        HandleActivation();
                }

                /// <summary>
                /// Called from OnClosing for every close request, including one that FormClosing
                /// later cancels.
                /// </summary>
                void HandleClosing()
                {
                        // The user library is offered for saving with a prompt (bAuto false). The
                        // master library is never saved on this path.
                        SaveFormOptions();

                        // SaveUserLibrary with bAuto false asks the user before writing.
                        if (bUserDatabaseDirty)
                                SaveUserLibrary(false);
                }

                /// <summary>
                /// Close raises OnClosing and then FormClosing, which may still cancel.
                /// </summary>
                void HandleClose()
                {
                        Close();
                }

                /// <summary>
                /// Runs before the FormClosing handler, so a save prompt can appear before the
                /// master-library question.
                /// </summary>
                protected override void OnClosing(CancelEventArgs e)
                {
                        // Closing is raised before FormClosing. Options and the user library are
                        // therefore saved here even when the master-library question in
                        // HandleFormClosing then cancels the close.
                        base.OnClosing(e);
                        HandleClosing();
                }

                /// <summary>
                /// Returns false to cancel the close. The help form and the MIDI player are
                /// released only when the close proceeds.
                /// </summary>
                bool HandleFormClosing()
                {
                        bool bOK = true;

                        // Only a reassessed, unsaved master raises the question.
                        // HandleSaveMasterLibrary and a fresh build clear the flag.
                        if (MasterDatabase != null && bMasterLibraryQualityReassessed)
                                bOK = FormEdit.YesNoQuestion("Master database should be saved after quality reassessment. Continue anyway?",
                                        "Browse Chords Closing");

                        if (bOK)
                        {
                                // Hides the shared help window so it does not stay open after this
                                // form closes.
                                Fretboarder.HelpFormController.HideForm();
                                // The player is disposed only when the close goes ahead.
                                if (chordPlayer != null)
                                {
                                        chordPlayer.Dispose();
                                        chordPlayer = null;
                                }
                        }

                        return bOK;
                }

                /// <summary>
                /// Creates the three tab pages and their UCChord controls and records the controls
                /// in lstUCChord. The master page is added first, so it is the page selected after
                /// loading.
                /// </summary>
                void CreateLoadTabs()
                {
                        tabRight.Controls.Clear();

                        tbpgBrowseMaster = CreateTabPage(UCChord.EMode.BrowseReadOnly, "Master", "Master Library", out ucchdBrowseMaster);
                        tbpgBrowseUser = CreateTabPage(UCChord.EMode.Browse, "User", "User Library", out ucchdBrowseUser);
                        tbpgCreateFind = CreateTabPage(UCChord.EMode.CreateFind, "CreateFind", "Find and Create", out ucchdCreateFind);
                        tabRight.TabPages.Add(tbpgBrowseMaster);
                        tabRight.TabPages.Add(tbpgBrowseUser);
                        tabRight.TabPages.Add(tbpgCreateFind);
                        lstUCChord.Add(ucchdBrowseMaster);
                        lstUCChord.Add(ucchdBrowseUser);
                        lstUCChord.Add(ucchdCreateFind);
                        // Tells listeners that the fretboard display may need redrawing now that
                        // the controls exist.
                        RaiseFretboardDisplayChangedEvent();
                }

                /// <summary>
                /// Builds one page holding a single UCChord in the given mode. CurrentTab depends
                /// on that control being the page's first child.
                /// </summary>
                TabPage CreateTabPage(UCChord.EMode md, string sName, string sText, out UCChord ucchd)
                {
                        TabPage tpg = new TabPage();

                        // The control receives this form, through which it can reach the player,
                        // the option store and the request methods.
                        ucchd = new UCChord(this, md);
                        // This Name is the folder part of the control's option keys and must stay
                        // distinct among the three tabs.
                        ucchd.Name = sName;
                        tpg.Text = sText;
                        // The page is sized from the tab control's ItemSize.
                        tpg.Size = tabRight.ItemSize;
                        tpg.Controls.Add(ucchd);
                        // New controls start from the last non-standard clipboard size kept in the
                        // configuration.
                        ucchd.LastClipboardSize = cfg.LastNonStandardFrameSize;
                        // All three controls share the same three handlers, which tell the senders
                        // apart by the UCChord argument.
                        ucchd.NotifyChangedEvent += UCChord_NotifyChangedEvent;
                        ucchd.NotifyChordOnClipboardEvent += UCChord_NotifyChordOnClipboardEvent;
                        ucchd.NotifyInfoRequestEvent += UCChord_NotifyInfoRequestEvent;

                        return tpg;
                }
                /// <summary>
                /// Shows the info dialog modally. Only a request from the master tab passes a
                /// database to the dialog; requests from the other tabs leave its Database unset.
                /// </summary>
                void UCChord_NotifyInfoRequestEvent(UCChord ucchd, string sChordName, FrettedChord fchd)
                {
                        using (FormChordInfo form = new FormChordInfo(sChordName, fchd))
                        {
                                if (ucchd == ucchdBrowseMaster)
                                        form.Database = MasterDatabase;

                                form.ShowDialog(this);
                        }
                }

                /// <summary>
                /// Tracks the last non-standard clipboard size across the tabs and the
                /// configuration, so a size chosen on one tab becomes the starting size on the
                /// others.
                /// </summary>
                void UCChord_NotifyChordOnClipboardEvent(UCChord ucchd, Size szClip, bool bStandardFrame)
                {
                        if (bStandardFrame)
                                return;

                        // A non-standard size is stored in the configuration and pushed to the
                        // other controls, not back to the sender. Standard frames leave the shared
                        // size alone.
                        cfg.LastNonStandardFrameSize = szClip;

                        foreach (var ucchdOther in lstUCChord)
                                if (ucchdOther != ucchd)
                                        ucchdOther.LastClipboardSize = szClip;
                }

                /// <summary>
                /// Any change reported by a tab only refreshes the menu states.
                /// </summary>
                void UCChord_NotifyChangedEvent(UCChord ucchd)
                {
                        HandleActivation();
                }

                /// <summary>
                /// With bLoading true it shows a fixed wait message. Otherwise it shows both
                /// library dates and chord counts.
                /// </summary>
                void ShowStatus(bool bLoading = false)
                {
                        string sMsg = null;

                        if (bLoading)
                                sMsg = "Loading libraries, please wait...";
                        else
                        {
                                // The master count is cached and recounted only while it is zero
                                // or below; after that only OpenMasterLibrary refreshes it. The
                                // user count is taken on every call because edits change it.
                                if (cTallyMaster <= 0)
                                        if (MasterDatabase != null)
                                                cTallyMaster = TallyDatabase(false);
                                // The user count is taken fresh every time, since chords can be
                                // added or deleted at any moment.
                                int cTallyUser = TallyDatabase(true);
                                string sMasterDate = dtMaster != FileHelpers.DateVoid ? dtMaster.ToShortDateString() : "";
                                string sUserDate = dtUser != FileHelpers.DateVoid ? dtUser.ToShortDateString() : "";

                                // For example, with 500 master chords and 12 user chords the text
                                // ends "contains 500 chords, user library ... contains 12.", with
                                // each date in short-date form or blank.
                                sMsg = string.Format("Ready. Master library {0} contains {1} chords, user library {2} contains {3}.",
                                        sMasterDate, cTallyMaster,
                                        sUserDate, cTallyUser);
                        }

                        SetStatus(sMsg);
                }

                /// <summary>
                /// Counts chords through XChordDatabase.Tally and returns 0 when the chosen
                /// database is null.
                /// </summary>
                int TallyDatabase(bool bUser)
                {
                        XChordDatabase db = bUser ? UserDatabase : MasterDatabase;
                        int iTally = 0;

                        if (db != null)
                                iTally = db.Tally();

                        return iTally;
                }

                /// <summary>
                /// Refresh forces the strip to repaint right away, so status text set before long
                /// synchronous work shows without waiting for the message loop.
                /// </summary>
                void SetStatus(string s)
                {
                        tssLabelStatus.Text = s;
                        statusMain.Refresh();
                }

                /// <summary>
                /// Recomputes the Enabled state of the menu entries from current state alone. It is
                /// cheap and has no side effects, so it is called after nearly every change.
                /// </summary>
                void HandleActivation()
                {
                        menuFileSaveUser.Enabled = bUserDatabaseDirty;
                        menuOptionsSimilar.Enabled = CurrentTabHasChordAvailable();

                        bool bBackOK, bForwardOK;

                        // Only the two flags are needed here, so the returned control is
                        // discarded.
                        GetCurrentChordTabPage(out bBackOK, out bForwardOK);
                        menuActionsMoveNext.Enabled = bForwardOK;
                        menuActionsMovePrevious.Enabled = bBackOK;
                        menuActionsDeleteCurrent.Enabled = IsCurrentTabDeleteReady();
                        menuActionsAddMaster.Enabled = IsCurrentTabAddReady();
                        // Frame generation needs at least one user chord.
                        menuFileGenFrames.Enabled = TallyDatabase(true) > 0;
                        menuOptionsClearUserLibrary.Enabled = UserDatabase != null;
                        // Save Master is offered only after a quality reassessment, which is the
                        // only in-session change to the master on these paths.
                        menuFileSaveMaster.Enabled = MasterDatabase != null && bMasterLibraryQualityReassessed;
                        // The archive and audit entries require advanced features and a loaded
                        // master.
                        menuOptionsCreateArchive.Enabled =
                                ChordEdit.CurrentConfiguration.AllowAdvancedFeatures &&
                                MasterDatabase != null;
                        menuOptionsAuditArchive.Enabled = menuOptionsCreateArchive.Enabled;
                }

                /// <summary>
                /// After a successful assessment dialog it reloads the master with reassessment,
                /// rebinds the tabs, refills both lists and shows the master tab.
                /// </summary>
                void HandleShowChordAssessmentDialog()
                {
                        DialogResult dr = DialogResult.Cancel;

                        using (FormChordAssessment form = new FormChordAssessment())
                                dr = form.ShowDialog(this);

                        /*
                         * pick up results,
                         *  - improve master database.
                         */
                        if (dr == DialogResult.OK)
                        {
                                // bReuse false forces a fresh read of the master file before
                                // reassessment, replacing the cached copy.
                                OpenMasterLibrary(false, true);
                                // Rebinds the tabs to the freshly read master object. Until this
                                // runs they still hold the previous one.
                                ResetLibraries();
                                // The lists are refilled, which resets the note selection to A and
                                // the type selection to the first entry.
                                LoadNotesList();
                                LoadChordTypesList();
                                ChangeTabPage(UCChord.EMode.BrowseReadOnly);
                        }
                }

                /// <summary>
                /// Makes frames from the user library. The menu entry that leads here is enabled
                /// only when that library holds at least one chord.
                /// </summary>
                void HandleGenerateUserLibraryFrames()
                {
                        using (FormMakeFrames form = new FormMakeFrames(UserDatabase))
                        {
                                if (form.ShowDialog(this) == DialogResult.OK)
                                {
                                        var cfg = ChordEdit.CurrentConfiguration;

                                        // Reloads the frames dictionary so the newly generated
                                        // frames are picked up.
                                        cfg.ReloadFramesDictionary();
                                }
                        }
                }

                /// <summary>
                /// Opens the current instrument's folder in the default file browser.
                /// </summary>
                void HandleOpenInstrumentFolder()
                {
                    Instrument inst = ChordEdit.CurrentConfiguration.CurrentInstrument;
                    string sFolder = ChordEdit.CurrentConfiguration.GetInstrumentFolderName(inst);

                    BrowserLauncher.BrowseFile(BrowserLauncher.EBrowser.Default, sFolder);
                }

                void HandleTabIndexChanged()
                {
                        HandleActivation();
                }

                /// <summary>
                /// Returns the browse control for the selected library tab, with its back and
                /// forward permissions, so that HandleActivation and HandleMove share one rule.
                /// </summary>
                UCChord GetCurrentChordTabPage(out bool bBackOK, out bool bForwardOK)
                {
                        bBackOK = bForwardOK = false;
                        UCChord ucchd = null;

                        /*
                         *  select master tab and move forward or back
                         *  switch to user tab and move forward or back
                         */
                        UCChord.EMode md;
                        bool bTabOK = GetCurrentTab(out md);

                        // The Find tab has no back and forward navigation, so both flags stay
                        // false and null is returned.
                        if (bTabOK && md != UCChord.EMode.CreateFind)
                        {
                                // Only the two library modes reach this line, so the control is
                                // either the master or the user browser.
                                ucchd = (md == UCChord.EMode.BrowseReadOnly) ? ucchdBrowseMaster : ucchdBrowseUser;
                                bBackOK = ucchd.AllowBack;
                                bForwardOK = ucchd.AllowForward;
                        }

                        return ucchd;
                }
                /// <summary>
                /// Direction of a navigation request from the Actions menu.
                /// </summary>
                enum EMove { Forward, Back }

                /// <summary>
                /// Moves the current library tab to the next or previous chord. On the Create/Find
                /// tab, or when the move is not allowed, nothing happens.
                /// </summary>
                void HandleMove(EMove emv)
                {
                        bool bBackOK, bForwardOK;
                        UCChord ucchd = GetCurrentChordTabPage(out bBackOK, out bForwardOK);

                        if (ucchd == null)
                                return;

                        // The allow flags are read at the time of the move, not taken from the
                        // last menu refresh.
                        if (emv == EMove.Back)
                        {
                                if (bBackOK)
                                        ucchd.PerformAction(UCChord.EAction.Previous);
                        }
                        else
                        {
                                if (bForwardOK)
                                        ucchd.PerformAction(UCChord.EAction.Next);
                        }
                }

                /// <summary>
                /// Adds the master tab's current chord to the user library by asking the control to
                /// perform its Add action.
                /// </summary>
                void HandleAddMasterChordToUser()
                {
                        if (!IsCurrentTabAddReady())
                                return;

                        // IsCurrentTabAddReady has just confirmed this is the master control, so
                        // it is not null here.
                        var ucchd = CurrentTab();

                        ucchd.PerformAction(UCChord.EAction.Add);
                }

                /// <summary>
                /// Deletes the user tab's current chord through the control's Delete action, after
                /// the same readiness check the menu uses.
                /// </summary>
                void HandleDeleteCurrentChord()
                {
                        if (!IsCurrentTabDeleteReady())
                                return;

                        var ucchd = CurrentTab();

                        ucchd.PerformAction(UCChord.EAction.Delete);
                }

                /// <summary>
                /// True only on the master tab while it shows a chord. This decides both the menu
                /// state and whether the action runs.
                /// </summary>
                bool IsCurrentTabAddReady()
                {
                        var ucchd = CurrentTab();

                        // Adding is offered only from the master tab and deleting only from the
                        // user tab, and both need a current chord.
                        if (ucchd == null || ucchd != ucchdBrowseMaster)
                                return false;

                        var gchd = ucchd.GetCurrentChord();

                        return gchd != null;
                }

                /// <summary>
                /// True only on the user tab while it shows a chord.
                /// </summary>
                bool IsCurrentTabDeleteReady()
                {
                        var ucchd = CurrentTab();

                        if (ucchd == null || ucchd != ucchdBrowseUser)
                                return false;

                        var gchd = ucchd.GetCurrentChord();

                        return gchd != null;
                }

                /// <summary>
                /// Refreshes Find Similar each time the Options menu opens, since the current chord
                /// can change without HandleActivation running.
                /// </summary>
                void HandleOptionsDropDownOpening()
                {
                        menuOptionsSimilar.Enabled = CurrentTabHasChordAvailable();
                }

                /// <summary>
                /// Returns the chord shown on the selected tab, or null when there is no tab or the
                /// tab has no current chord.
                /// </summary>
                FrettedChord CurrentTabChord()
                {
                        var ucchd = CurrentTab();

                        if (ucchd == null)
                                return null;

                        var gchd = ucchd.GetCurrentChord();
                        return gchd;
                }

                bool CurrentTabHasChordAvailable()
                {
                        var gchd = CurrentTabChord();

                        return gchd != null;
                }

                /// <summary>
                /// Returns the control on the selected page, or null when no page is selected or
                /// the page has no controls.
                /// </summary>
                UCChord CurrentTab()
                {
                        var tpg = tabRight.SelectedTab;

                        if (tpg == null)
                                return null;

                        if (tpg.Controls.Count < 1)
                                return null;

                        // Relies on each tab page holding its UCChord as the first control, as
                        // CreateTabPage arranges.
                        var ucchd = tpg.Controls[0] as UCChord;
                        return ucchd;
                }
                /// <summary>
                /// Selects the page that matches the mode and then refreshes the menus. A mode not
                /// listed in the switch leaves the selection as it is.
                /// </summary>
                void ChangeTabPage(UCChord.EMode emd)
                {
                        TabPage tpgNew = null;

                        switch (emd)
                        {
                                case UCChord.EMode.CreateFind:
                                        tpgNew = tbpgCreateFind;
                                        break;

                                case UCChord.EMode.BrowseReadOnly:
                                        tpgNew = tbpgBrowseMaster;
                                        break;

                                case UCChord.EMode.Browse:
                                        tpgNew = tbpgBrowseUser;
                                        break;
                        }

                        // Assigning SelectedTab raises tabRight_SelectedIndexChanged, which also
                        // runs HandleActivation. The explicit call below covers the case where the
                        // tab does not change.
                        if (tpgNew != null && tpgNew != tabRight.SelectedTab)
                                tabRight.SelectedTab = tpgNew;

                        HandleActivation();
                }
                /// <summary>
                /// Reports which of the three modes the selected page belongs to. This lets
                /// HandleSelectedChordChanged and GetCurrentChordTabPage branch on mode instead of
                /// on page objects.
                /// </summary>
                bool GetCurrentTab(out UCChord.EMode emd)
                {
                        // With no selected tab the mode stays BrowseReadOnly and false is
                        // returned.
                        emd = UCChord.EMode.BrowseReadOnly;
                        var tpg = tabRight.SelectedTab;

                        if (tpg == null)
                                return false;

                        if (tpg == tbpgBrowseMaster)
                                return true;

                        if (tpg == tbpgBrowseUser)
                        {
                                emd = UCChord.EMode.Browse;
                                return true;
                        }

                        // Any page that is neither library tab counts as Create/Find.
                        emd = UCChord.EMode.CreateFind;
                        return true;
                }
                /// <summary>
                /// Copied by value into the queued item, so later changes to the caller's copy do
                /// not affect the request.
                /// </summary>
                struct DeferredEventData
                {
                        /// <summary>
                        /// The chord to search for. HandleDeferredFind calls HasChordInfo on it
                        /// without a null check, so it must not be null.
                        /// </summary>
                        public FrettedChord gchd;
                        /// <summary>
                        /// True searches the master database and shows the hit on the master tab.
                        /// False uses the user database and the user tab.
                        /// </summary>
                        public bool bMaster;
                }
                /// <summary>
                /// Signature of the handler a DeferredItem runs. In the shown code every posted
                /// item uses HandleDeferredFind.
                /// </summary>
                delegate void DeferredEvent(DeferredEventData data);

                /// <summary>
                /// Gives names to Tuple's Item1 and Item2.
                /// </summary>
                class DeferredItem : Tuple<DeferredEvent, DeferredEventData>
                {
                        /// <summary>
                        /// Pairs the handler with its data, so DoDeferredEvents can run any kind of
                        /// item without knowing what it is.
                        /// </summary>
                        public DeferredItem(DeferredEvent ev, DeferredEventData dt) : base(ev, dt) { }

                        public DeferredEvent Event { get { return Item1; } }
                        public DeferredEventData Data { get { return Item2; } }
                }

                /// <summary>
                /// Runs every queued request on the UI thread from the timer. Any exception from a
                /// handler propagates out of the tick.
                /// </summary>
                void DoDeferredEvents()
                {
                        // Stack order means the most recently posted request runs first. Requests
                        // posted by a handler are drained in the same pass.
                        while (stkDefer.Count > 0)
                        {
                                var item = stkDefer.Pop();

                                // invoke the deferred event
                                item.Event(item.Data);
                        }
                }

                /// <summary>
                /// Performs one find. On a hit it shows the matching tab, selects the chord's type
                /// and root in the lists, and raises one chord-changed event carrying the search
                /// group. A miss or a chord without musical information only shows a message.
                /// </summary>
                void HandleDeferredFind(DeferredEventData data)
                {
                        if (!data.gchd.HasChordInfo())
                        {
                                PostErrorMessage("Invalid find: no musical info given.");
                                return;
                        }

                        // Cleared first so that a failed find leaves no stale group for a later
                        // notification.
                        strgrpLastFind = null;
                        var db = data.bMaster ? MasterDatabase : UserDatabase;
                        // A negative index means the chord is not in the chosen database.
                        int iFind = db.IndexOfChord(data.gchd);

                        if (iFind >= 0)
                        {
                                // Results are shown on the tab of the database searched: master
                                // read-only or user browse.
                                ChangeTabPage(data.bMaster ? UCChord.EMode.BrowseReadOnly : UCChord.EMode.Browse);
                                // Consumed by the next FireChordChangedEvent, which clears it, so
                                // the search group accompanies exactly one notification.
                                strgrpLastFind = new StringGroup(data.gchd);
                                // List handlers are muted while type and then note are set. This
                                // way no chord-changed event fires for the in-between combination,
                                // and a single event follows carrying strgrpLastFind.
                                cFiddle++;
                                // SetSelectedChord also calls HandleActivation, which has no
                                // effect on the muting.
                                bool bSelOK = SetSelectedChord(data.gchd);
                                cFiddle--;
                                // Raised from the found chord itself, so listeners are notified
                                // even when the lists could not be set to match.
                                FireChordChangedEvent(data.gchd.GetChord);

                                if (!bSelOK)
                                        PostErrorMessage("Internal error.");
                        }
                        else
                                PostErrorMessage("Find: no matching chord(s) found.");

                        // Runs on every path, so the menus match whatever tab and selection
                        // result.
                        HandleActivation();
                }

                /// <summary>
                /// Selects the chord's type by name and then its root note, and refreshes the
                /// menus. It returns false when the chord has no musical information or either list
                /// lacks a match.
                /// </summary>
                bool SetSelectedChord(FrettedChord gchd)
                {
                        if (!gchd.HasChordInfo())
                                return false;

                        var chd = gchd.GetChord;
                        string sChordType = chd.Type.TypeName;
                        bool bOK = SetSelectedChord(chd.RootNote, sChordType);

                        HandleActivation();

                        return bOK;
                }

                /// <summary>
                /// Linear scan of the note list that selects the first item whose Note equals
                /// ntSel. The selection is left unchanged when nothing matches.
                /// </summary>
                bool SetSelectedNote(Note ntSel)
                {
                        int iSel = -1;

                        for (int i = 0; i < lbxNotes.Items.Count; i++)
                        {
                                var nti = lbxNotes.Items[i] as NoteNameListItem;

                                if (nti.Note == ntSel)
                                {
                                        iSel = i;
                                        break;
                                }
                        }

                        if (iSel >= 0)
                                lbxNotes.SelectedIndex = iSel;

                        return iSel >= 0;
                }

                /// <summary>
                /// Setting SelectedIndex raises the lists' change events, so callers mute them
                /// through cFiddle when one combined notification is wanted.
                /// </summary>
                bool SetSelectedChord(Note ntRoot, string sChordType)
                {
                        // The type is set before the note and short-circuits: if the type name is
                        // not listed, the note selection is left unchanged.
                        return SetSelectedChordType(sChordType) && SetSelectedNote(ntRoot);
                }

                /// <summary>
                /// Returns null when nothing is selected.
                /// </summary>
                NoteNameListItem GetSelectedNote()
                {
                        if (lbxNotes.SelectedIndex < 0 || lbxNotes.SelectedItem == null)
                                return null;

                        return lbxNotes.SelectedItem as NoteNameListItem;
                }

                /// <summary>
                /// Returns null when nothing is selected or the item is not a ChordType.
                /// </summary>
                ChordType GetSelectedChordType()
                {
                        if (lbxTypes.SelectedIndex < 0)
                                return null;

                        return lbxTypes.SelectedItem as ChordType;
                }

                /// <summary>
                /// Matches on TypeName and selects the first hit, so the chord type names in the
                /// list are expected to be unique.
                /// </summary>
                bool SetSelectedChordType(string sChordType)
                {
                        int iSel = -1;

                        for (int i = 0; i < lbxTypes.Items.Count; i++)
                        {
                                var tpi = lbxTypes.Items[i] as ChordType;

                                if (tpi.TypeName == sChordType)
                                {
                                        iSel = i;
                                        break;
                                }
                        }

                        if (iSel >= 0)
                                lbxTypes.SelectedIndex = iSel;

                        return iSel >= 0;
                }

                bool SetSelectedNote(string sNote)
                {
                        int iSel = -1;

                        for (int i = 0; i < lbxNotes.Items.Count; i++)
                        {
                                var nti = lbxNotes.Items[i] as string;

                                if (nti == sNote)
                                {
                                        iSel = i;
                                        break;
                                }
                        }

                        if (iSel >= 0)
                                lbxNotes.SelectedIndex = iSel;

                        return iSel >= 0;
                }
                /// <summary>
                /// Rebuilds the note list starting from A. Each pass adds the current note and then
                /// transposes it by 1, and the loop ends when the note is A again, so A is the
                /// first item and appears once.
                /// </summary>
                void LoadNotesList()
                {
                        lbxNotes.BeginUpdate();
                        lbxNotes.Items.Clear();

                        // iAFlat ends up as the index to select, and iAIndex is the position of
                        // the item being added.
                        int iAFlat = -1, iAIndex = 0;
                        Note ntLoop = new Note(EKeyNote.A);
                        var strA = Scales.NoteName(EKeyNoteAll.A);

                        // Walks from A with Transpose(1) until the note is A again, adding one
                        // item per step. The item whose combined name equals the plain A name is
                        // selected, or the first item if none does.
                        do
                        {
                                string sName = ntLoop.Name(Scales.ENoteNames.CombineFlatAndSharp);

                                if (sName == strA)
                                        iAFlat = iAIndex;

                                NoteNameListItem item = new NoteNameListItem(ntLoop);

                                lbxNotes.Items.Add(item);
                                ntLoop.Transpose(1);
                                iAIndex++;
                        } while (!ntLoop.IsKeyNote(EKeyNote.A));

                        if (iAFlat < 0)
                                iAFlat = 0;

                        lbxNotes.EndUpdate();
                        // Set after EndUpdate, so the change event fires against the complete
                        // list.
                        lbxNotes.SelectedIndex = iAFlat;
                }
                /// <summary>
                /// Fills the type list in the enumeration order of
                /// ChordAnalyzer.DictChordTypes.Values and selects the first type.
                /// </summary>
                void LoadChordTypesList()
                {
                        lbxTypes.BeginUpdate();
                        lbxTypes.Items.Clear();

                        foreach (var tpi in ChordAnalyzer.DictChordTypes.Values)
                                lbxTypes.Items.Add(tpi);

                        // Requires at least one chord type; setting SelectedIndex to 0 on an empty
                        // list throws.
                        lbxTypes.SelectedIndex = 0;
                        lbxTypes.EndUpdate();
                }
                /// <summary>
                /// Raises the chord-changed event for the pair selected in the two lists, switching
                /// off the Find tab first. It does nothing unless both lists have a valid
                /// selection.
                /// </summary>
                void HandleSelectedChordChanged()
                {
                        Note ntRoot;
                        ChordType chdType;

                        if (!GetSelectedChord(out ntRoot, out chdType))
                                return;

                        /*
                         * if we are on the Find tab, switch to the browseMaster tab
                         */
                        UCChord.EMode mode;

                        GetCurrentTab(out mode);

                        // Picking a note or type while on the Find tab moves to the master tab. A
                        // false return from GetCurrentTab leaves the mode at BrowseReadOnly, so
                        // nothing switches.
                        if (mode == UCChord.EMode.CreateFind)
                                ChangeTabPage(UCChord.EMode.BrowseReadOnly);

                        FireChordChangedEvent(ntRoot, chdType);
                        HandleActivation();
                }
                /// <summary>
                /// Convenience overload that raises the event for a chord's own root note and type.
                /// </summary>
                void FireChordChangedEvent(Chord chd)
                {
                        FireChordChangedEvent(chd.RootNote, chd.Type);
                }

                /// <summary>
                /// With no subscriber the method returns before clearing strgrpLastFind, so the
                /// group stays until something else clears it.
                /// </summary>
                void FireChordChangedEvent(Note ntRoot, ChordType chdType)
                {
                        if (SelectedNoteTypeChangedEvent == null)
                                return;

                        // The root is passed as text from Note.ToString, while the type is passed
                        // as the ChordType object.
                        SelectedNoteTypeChangedEvent(ntRoot.ToString(), chdType, strgrpLastFind);
                        strgrpLastFind = null;
                }

                /// <summary>
                /// Reads each library file's modification time only while that library is loaded.
                /// </summary>
                void UpdateLibraryDates()
                {
                        // Dates are the library files' last modification times. DateVoid is used
                        // when a library is not loaded, and ShowStatus shows it as blank.
                        if (MasterDatabase != null)
                        {
                                var sMasterFileName = LibraryFileName(true);
                                dtMaster = FileUtilities.MostRecentModification(sMasterFileName);
                        }
                        else
                                dtMaster = FileHelpers.DateVoid;

                        if (UserDatabase != null)
                        {
                                var sUserFileName = LibraryFileName(false);
                                dtUser = FileUtilities.MostRecentModification(sUserFileName);
                        }
                        else
                                dtUser = FileHelpers.DateVoid;
                }

                /// <summary>
                /// Static, so it can be used without a form instance. The path comes from the
                /// configuration for master or user.
                /// </summary>
                public static string LibraryFileName(bool bMaster)
                {
                        // Shared by load and save, so both use the same path.
                        var cfg = ChordEdit.CurrentConfiguration;
                        string sFileName = cfg.GetChordLibraryFileName(bMaster, true);

                        return sFileName;
                }

                /// <summary>
                /// Returns false when there is no master, or after warning of a mismatch. Users
                /// without advanced features are never warned and get true whenever a master
                /// exists.
                /// </summary>
                bool VerifyMasterDatabaseParameterSet()
                {
                        // the master database must exist
                        if (xchdbMaster == null)
                                return false;

                        // all is well if the database knows it was constructed with the current parameter set
                        if (xchdbMaster.VerifyParameterSet())
                                return true;

                        // the user may suppress the complaint
                        var cfg = ChordEdit.CurrentConfiguration;

                        if (!cfg.AllowAdvancedFeatures)
                                return true;

                        // whoops, complain to the user
                        var sb = new StringBuilder();

                        // The message names the stored parameter group and its update time next to
                        // the current ones, so the user can see which side is older.
                        sb.AppendFormat("Warning: master database was built with assessment parameter group '{0}' updated on {1}.  ",
                                xchdbMaster.ParameterGroupName, xchdbMaster.ParametersLastUpdated);
                        sb.AppendFormat("Current assessment parameter group is '{0}' updated on {1}.  ",
                                ChordStatistics.CurrentParameterGroupName, ChordStatistics.Parameters.LastUpdated);
                        MessageBox.Show(this, sb.ToString(), "Database Parameter Mismatch");

                        return false;
                }

                /// <summary>
                /// Loads or adopts the master and returns whether one is present. For example: the
                /// first call in a session reads the file; a later call with bReuse true takes
                /// MasterDatabasePrior; HandleShowChordAssessmentDialog passes false and true to
                /// read the file afresh and reassess it.
                /// </summary>
                bool OpenMasterLibrary(bool bReuse, bool bReassessQuality = false)
                {
                        // MasterDatabasePrior is static. A database loaded or built by an earlier
                        // instance of this form is therefore reused without reading the file again
                        // when bReuse is set.
                        if (MasterDatabasePrior == null || !bReuse)
                        {
                                Cursor cOld = Cursor.Current;

                                Cursor.Current = Cursors.WaitCursor;
                                SetStatus("Loading Master library..");
                                // OpenChordLibrary returns null on a missing file, load failure,
                                // wrong version or wrong instrument. A null master makes this
                                // method return false.
                                xchdbMaster = OpenChordLibrary(true);

                                if (xchdbMaster != null)
                                {
                                        // Only a successfully loaded library replaces the cached
                                        // copy, so a failed reload leaves the previous cache for
                                        // later reuse.
                                        MasterDatabasePrior = xchdbMaster;
                                        SetStatus("Master library loaded");
                                }

                                if (bReassessQuality)
                                {
                                        // Reassessment is applied to a copy just read from disk
                                        // and marks the master as changed. This enables Save
                                        // Master and makes closing ask before discarding it.
                                        bMasterLibraryQualityReassessed = true;
                                        xchdbMaster.ReassessQuality();
                                }

                                Cursor.Current = cOld;
                                // The result is ignored. A parameter mismatch only warns, and only
                                // when advanced features are allowed.
                                VerifyMasterDatabaseParameterSet();
                        }
                        else
                        {
                                // Reuse path: there is no file access and no parameter check, and
                                // the object is shared with the form that first loaded it.
                                xchdbMaster = MasterDatabasePrior;
                        }

                        // Refreshes the cached master count, which ShowStatus otherwise keeps.
                        if (MasterDatabase != null)
                                cTallyMaster = TallyDatabase(false);

                        // Refreshed on both paths, so the status dates always follow the current
                        // master.
                        UpdateLibraryDates();

                        return MasterDatabase != null;
                }
                /// <summary>
                /// Opens the user library, handling three outcomes: no file, so an empty library is
                /// created and saved; a file that failed to load, so an empty library is used in
                /// memory; or a loaded library, which is offered a signature update when its
                /// chord-type signature differs.
                /// </summary>
                bool OpenUserLibrary()
                {
                        xchdbUser = OpenChordLibrary(false);

                        // Checking File.Exists tells a library that was never created apart from
                        // one that exists but could not be used.
                        if (xchdbUser == null && !File.Exists(LibraryFileName(false)))
                        {
                                // CreateNewUserLibrary saves the empty database at once, so the
                                // next open finds a file.
                                CreateNewUserLibrary();
                                MessageBox.Show(this, "No older user database found. Empty user database created.",
                                        "User Database Created");
                        }
                        else if (xchdbUser == null)
                        {
                                // The file is there but did not load, as the message said. An
                                // empty library stands in, and the file is kept until a save.
                                CreateNewUserLibrary(false);
                        }
                        else
                        {
                                // Asked only for a library that loaded and passed the version and
                                // instrument checks.
                                if (!xchdbUser.ChordTypeSignatureMatches())
                                {
                                        var bUpdateSignature = FormEdit.YesNoQuestion(
                                                "Apply current chord ensemble signature to current user database?",
                                                "Change User Library Signature");

                                        if (bUpdateSignature)
                                        {
                                                // Forcing the signature changes only the in-memory
                                                // library. The dirty flag gets it saved at close or
                                                // through Save User Library.
                                                xchdbUser.ForceChordTypeSignature();
                                                bUserDatabaseDirty = true;
                                        }
                                }
                        }
                        UpdateLibraryDates();

                        return UserDatabase != null;
                }
                /// <summary>
                /// Creates an empty non-master library stamped with the current instrument's
                /// Identity, so a later OpenChordLibrary accepts it. With bSave true, the default,
                /// it is written to the user file at once.
                /// </summary>
                void CreateNewUserLibrary(bool bSave = true)
                {
                        xchdbUser = new XChordDatabase();
                        xchdbUser.IsMaster = false;

                        var inst = ChordEdit.CurrentConfiguration.CurrentInstrument;

                        xchdbUser.InstrumentGuid = inst.Identity;
                        if (bSave)
                                xchdbUser.Save(LibraryFileName(false), true);
                }

                /// <summary>
                /// Empties the user library after confirmation and replaces it with a new empty
                /// library that is saved immediately.
                /// </summary>
                void HandleClearUserLibrary()
                {
                        if (UserDatabase == null)
                                return;

                        bool bWantClear = FormEdit.YesNoQuestion("This will remove all chords from your user library.  Are you sure?",
                            "Clear User Library");

                        if (!bWantClear)
                                return;

                        // The old object is emptied before being dropped, so a tab still bound to
                        // it shows no chords until ResetLibraries rebinds it.
                        UserDatabase.Dictionary.Clear();
                        xchdbUser = null;

                        // The new empty library is written over the file right away, so clearing
                        // reaches disk without a separate save.
                        CreateNewUserLibrary();
                        // Rebinds the tabs to the new empty library and re-raises the current
                        // selection.
                        ResetLibraries();
                }
                /// <summary>
                /// Writes the user library. bAuto true saves without asking; false asks first. It
                /// returns at once when there are no unsaved changes.
                /// </summary>
                void SaveUserLibrary(bool bAuto)
                {
                        // Nothing is written unless there are unsaved edits, even when called from
                        // the Save menu.
                        if (!bUserDatabaseDirty)
                                return;

                        string sError = null;

                        try
                        {
                                // bAuto true saves without asking (the Save menu); false asks
                                // first (closing).
                                bool bSaveNow = bAuto;

                                // Declining leaves the library dirty, so the Save menu stays
                                // enabled.
                                if (!bAuto)
                                        bSaveNow = FormEdit.YesNoQuestion("User library should be saved. Do it now?", "Save User Library");

                                if (bSaveNow)
                                {
                                        SetStatus("Saving User library...");
                                        var inst = ChordEdit.CurrentConfiguration.CurrentInstrument;

                                        // The current instrument identity is stamped on every
                                        // save. OpenChordLibrary rejects a file whose
                                        // InstrumentGuid differs from the current instrument.
                                        xchdbUser.InstrumentGuid = inst.Identity;
                                        xchdbUser.Save(LibraryFileName(false), true);
                                        // Cleared only after Save returns. An exception keeps the
                                        // library dirty, so a later save attempt still writes it.
                                        bUserDatabaseDirty = false;
                                }
                        }
                        catch (Exception e)
                        {
                                sError = e.Message;
                        }

                        // Any exception from Save is reported in a box rather than rethrown, so
                        // closing continues after a failed save.
                        if (sError != null)
                                MessageBox.Show(this, sError, "Save User Database Failed.");

                        // The refresh steps run on every path, including a declined prompt or an
                        // error.
                        UpdateLibraryDates();
                        ShowStatus();
                        HandleActivation();
                }

                /// <summary>
                /// Writes the master with the current instrument stamped. There is no prompt and no
                /// dirty check, and errors are shown in a box.
                /// </summary>
                void SaveMasterLibrary()
                {
                        string sError = null;

                        try
                        {
                                SetStatus("Saving Master library...");
                                var inst = ChordEdit.CurrentConfiguration.CurrentInstrument;

                                xchdbMaster.InstrumentGuid = inst.Identity;
                                xchdbMaster.Save(LibraryFileName(true), true);
                        }
                        catch (Exception e)
                        {
                                sError = e.Message;
                        }

                        if (sError != null)
                                MessageBox.Show(this, sError, "Save Master Database Failed.");

                        UpdateLibraryDates();
                        ShowStatus();
                        HandleActivation();
                }

                /// <summary>
                /// Opens the master or, failing that, offers to build it, then binds whatever
                /// databases exist to the tabs. HandleInitialization closes the form when this
                /// returns false.
                /// </summary>
                bool OpenOrBuildMasterLibrary()
                {
                        // Tries the cached or on-disk master first and only then offers to build.
                        // ResetLibraries runs either way, so the tabs get whatever databases
                        // exist.
                        bool bOpenedOrBuilt = OpenMasterLibrary(true);

                        if (!bOpenedOrBuilt)
                                bOpenedOrBuilt = BuildMasterLibrary();

                        ResetLibraries();

                        return bOpenedOrBuilt;
                }

                /// <summary>
                /// Rebinds the tabs to the current databases and raises a chord-changed event for
                /// the current selection.
                /// </summary>
                void ResetLibraries()
                {
                        // Rebinds the browse tabs to the current databases and re-raises the
                        // chord-changed event for the current list selection. The Create/Find tab
                        // gets no database.
                        ucchdBrowseMaster.Database = MasterDatabase;
                        ucchdBrowseUser.Database = UserDatabase;
                        ucchdCreateFind.Database = null;
                        strgrpLastFind = null;
                        // Called directly rather than through a list event, so it runs even while
                        // cFiddle is raised during initialization.
                        HandleSelectedChordChanged();
                        ShowStatus();
                }

                /// <summary>
                /// Asks, then runs the build dialog without saving, adopts the result through
                /// OpenMasterLibrary(true), saves it here and clears the reassessment flag. It
                /// returns whether a master is now loaded; Cancel or No leaves the current master
                /// as it was.
                /// </summary>
                bool BuildMasterLibrary()
                {
                        // The wording depends on whether a master is already loaded.
                        string sQuestion = (MasterDatabase == null) ? "The master chord library does not exist. Create it now?" :
                                "The master chord library may take a few minutes to recreate.  Are you sure you want to recreate it now?";

                        // Declining skips everything below, and the return reflects whatever
                        // master was already loaded.
                        bool bWantBuild = FormEdit.YesNoQuestion(sQuestion, "Create Master Library");

                        if (bWantBuild)
                        {
                                /*
                                 * we ask the user to build the master chord library and save it
                                 * (another option would be to merely build it)
                                 */
                                Cursor cCur = Cursor.Current;

                                Cursor.Current = Cursors.WaitCursor;
                                SetStatus("Building Master library...");
                                DialogResult res = DialogResult.None;
                                bool bBuilt = false;

                                // The build targets the instrument captured in the constructor.
                                using (FormGenChordLibrary form = new FormGenChordLibrary(CurrentInstrument))
                                {
                                        // Saving is left to SaveMasterLibrary below, which also
                                        // stamps the instrument identity.
                                        form.SaveLibrary = false;
                                        res = form.ShowDialog(this);

                                        if (res == DialogResult.OK)
                                        {
                                                // The freshly built database goes into
                                                // MasterDatabasePrior so that
                                                // OpenMasterLibrary(true) below adopts it instead of
                                                // reading the file. It is not on disk yet because
                                                // SaveLibrary is false.
                                                MasterDatabasePrior = form.Database;
                                                bBuilt = MasterDatabasePrior != null;

                                                // A non-zero exception count only warns; the built
                                                // library is still used.
                                                if (form.ExceptionCount > 0)
                                                        MessageBox.Show(this, "Exceptions occured while building the Master Library.",
                                                            "Create Master Library Warning");
                                        }
                                }

                                // Tested outside the using block because the dialog has been
                                // disposed by this point.
                                if (res == DialogResult.OK)
                                {
                                        Cursor.Current = Cursors.WaitCursor;

                                        // If the dialog returned OK but no database,
                                        // MasterDatabasePrior is null and OpenMasterLibrary reads
                                        // the file instead; a failure there throws.
                                        if (!OpenMasterLibrary(true))
                                                throw new ApplicationException("FormBrowseChords.BuildMasterLibrary: library not found");

                                        // bBuilt is false when the dialog returned OK without a
                                        // database, in which case whatever OpenMasterLibrary
                                        // loaded from the file is used and nothing is saved.
                                        if (bBuilt)
                                        {
                                                SetStatus("Saving Master library...");
                                                // The build form was told not to save, so the new
                                                // library is written here, with InstrumentGuid
                                                // stamped by SaveMasterLibrary.
                                                SaveMasterLibrary();
                                                // A fresh build carries no pending reassessment, so
                                                // Save Master and the closing question are turned
                                                // off.
                                                bMasterLibraryQualityReassessed = false;
                                                // Writes the master's own description to the trace
                                                // listeners.
                                                Trace.WriteLine(MasterDatabase.Explain());
                                        }

                                        SetStatus("Master library completed.");
                                        Cursor.Current = cCur;

                                        if (MasterDatabase == null)
                                                MessageBox.Show(this, "Master Library could not be opened.", "Create Master Library");

                                        // A full collection and finalizer wait run after each
                                        // accepted build.
                                        GC.Collect();
                                        GC.WaitForPendingFinalizers();
                                }
                                // else Cancel pressed
                        }

                        // False when no master is loaded after this method, whether the user
                        // declined, cancelled or the open failed.
                        return MasterDatabase != null;
                }
                /// <summary>
                /// Menu path for saving the master. It clears the reassessment flag, saves without
                /// asking and refreshes the menus, so Save Master turns off.
                /// </summary>
                void HandleSaveMasterLibrary()
                {
                        Cursor csrOld = Cursor.Current;

                        Cursor.Current = Cursors.WaitCursor;

                        bMasterLibraryQualityReassessed = false;
                        SaveMasterLibrary();
                        Cursor.Current = csrOld;
                        HandleActivation();
                }

                /// <summary>
                /// Menu path for rebuilding. Rebinding and the menu refresh run whether or not a
                /// build happened.
                /// </summary>
                void HandleBuildMasterLibrary()
                {
                        BuildMasterLibrary();
                        ResetLibraries();
                        HandleActivation();
                }

                /// <summary>
                /// Loads one library file and checks it. Load errors are shown and give null. A
                /// wrong version or instrument is shown and gives null. A chord-type signature
                /// mismatch is shown but the library is still returned.
                /// </summary>
                XChordDatabase OpenChordLibrary(bool bMaster)
                {
                        var cfg = ChordEdit.CurrentConfiguration;

                        cfg.GetChordLibraryFileName(bMaster, true);
                        string sError = null;
                        XChordDatabase db = null;

                        bool bPresentOpenDialog = true;

                        try
                        {
                                // LoadXml reads the path from LibraryFileName, the same one the
                                // save methods write to.
                                db = XChordDatabase.LoadXml(LibraryFileName(bMaster), bPresentOpenDialog);
                        }
                        catch (FileNotFoundException)
                        {
                                // A missing user library is silent: the null tells OpenUserLibrary
                                // to create an empty one. A missing master is reported, and
                                // OpenOrBuildMasterLibrary then offers to build it.
                                if (bMaster)
                                        sError = "Master Database could not be opened.";

                                db = null;
                        }
                        catch (Exception e)
                        {
                                // Any other load failure shows its exception message and gives
                                // null for both libraries, so OpenUserLibrary sees an existing
                                // file that failed and uses an empty library.
                                sError = e.Message;
                                db = null;
                        }

                        bool bChordTypesSignatureMatches = false;

                        // Load errors are shown here. Verification messages are collected below
                        // and shown in a separate box.
                        if (sError != null)
                                MessageBox.Show(this, sError, "Load Chord Database Failed.");

                        if (db != null)
                        {
                                // An incompatible version or a different instrument both yield
                                // null. For the master this leads to the build prompt. For the
                                // user library, OpenUserLibrary leaves the existing file as it is.
                                if (!db.VerifyVersion())
                                {
                                        sError = string.Format("Error. {0} chord database is not a compatible version.", bMaster ? "Master" : "User");
                                        db = null;
                                }
                                else
                                {
                                        // Compares the stored instrument Guid with the Identity of
                                        // the instrument this form was created for.
                                        if (db.InstrumentGuid != CurrentInstrument.Identity)
                                        {
                                                // Used only to name the library's instrument and
                                                // tuning in the message.
                                                Instrument inst = db.GetInstrument();

                                                sError = string.Format("FormBrowseChords: {0} database has incorrect instrument."
                                                        + " Database is for {1}, {2}; expecting {3}, {4}.",
                                                    bMaster ? "Master" : " User",
                                                    inst.Name, inst.TuningName,
                                                    CurrentInstrument.Name, CurrentInstrument.TuningName);
                                                db = null;
                                        }

                                        bChordTypesSignatureMatches = db != null && db.ChordTypeSignatureMatches();

                                        // A chord-type signature mismatch only warns; the database
                                        // is still returned.
                                        if (db != null && !bChordTypesSignatureMatches)
                                                sError = string.Format("Warning. {0} chord database was not built with current chord type ensemble.",
                                                        bMaster ? "Master" : "User"); // not a true error, but enough to alert the user to rebuild
                                }

                                if (sError != null)
                                        MessageBox.Show(this, sError, "Chord Database");
                        }

                        // Null whenever a check failed. A warning alone leaves the loaded library
                        // in place.
                        return db;
                }

                /// <summary>
                /// Notifies listeners that fretboard drawing settings changed. It does nothing
                /// without subscribers.
                /// </summary>
                void RaiseFretboardDisplayChangedEvent()
                {
                        if (FretboardDisplayChangedEvent == null)
                                return;

                        FretboardDisplayChangedEvent();
                }
                /// <summary>
                /// On OK the chosen finger names become the global Fretboarder setting, and
                /// listeners are told to redraw.
                /// </summary>
                void HandleSetFingerNames()
                {
                        using (FormFingerNames form = new FormFingerNames())
                                if (form.ShowDialog() == DialogResult.OK)
                                {
                                        Fretboarder.Fretboarder.FingerNamesCurrent = form.FingerNamesChosen;
                                        RaiseFretboardDisplayChangedEvent();
                                }
                }
                /// <summary>
                /// The colour dialog applies its own changes. This form only signals a redraw on
                /// OK.
                /// </summary>
                void HandleSetFretboardColors()
                {
                        using (FormFretColors form = new FormFretColors(null))
                                if (form.ShowDialog(this) == DialogResult.OK)
                                        RaiseFretboardDisplayChangedEvent();
                }
                /// <summary>
                /// Opens the similarity dialog for the current tab's chord and, when the user picks
                /// a match, finds that match in the master at once.
                /// </summary>
                void HandleSimilarity()
                {
                        if (MasterDatabase == null)
                                return;

                        // The menu entry is enabled only while the current tab has a chord. This
                        // is refreshed when the Options menu opens and in HandleActivation.
                        var gchdGiven = CurrentTab().GetCurrentChord();
                        FrettedChord gchdMatch = null;

                        using (FormChordsSimilar form = new FormChordsSimilar(MasterDatabase, gchdGiven))
                                if (form.ShowDialog(this) == DialogResult.OK)
                                        gchdMatch = form.CurrentChordMatch;

                        if (gchdMatch != null)
                        {
                                // Handled at once rather than posted. CreateFindRequest's default
                                // searches the master database.
                                DeferredEventData evd = CreateFindRequest(gchdMatch);

                                // Run synchronously instead of being posted, so the tab switch and
                                // list selection happen before this handler returns.
                                HandleDeferredFind(evd);
                        }
                }
                /// <summary>
                /// Returns early when no MIDI output exists. Otherwise it stops playback and lets
                /// the dialog edit the current player.
                /// </summary>
                void HandleMidiConfiguration()
                {
                        if (!ChordPlayer.IsMidiOutputAvailable())
                                return;

                        var plyr = Player;
                        // Player is read again here; once a player exists it is the same cached
                        // object as plyr.
                        Player.Stop();

                        // On OK the dialog's replacement player takes the place of chordPlayer, so
                        // later playing and SaveFormOptions use the new settings.
                        using (FormMidi form = new FormMidi(Player))
                        {
                                // The dialog builds a replacement from the current player, and its
                                // settings reach disk through that player at close.
                                if (form.ShowDialog() == DialogResult.OK)
                                        chordPlayer = form.GetNewPlayer(chordPlayer);
                        }
                }

                /// <summary>
                /// Shows an error when no master is loaded. Otherwise it opens the ensemble
                /// generator for the current instrument and the master.
                /// </summary>
                void HandleGenerateEnsemble()
                {
                        if (MasterDatabase == null)
                        {
                            PostErrorMessage("No master database available");
                            return;
                        }

                        using (FormGenerateEnsemble form = new FormGenerateEnsemble(currentInstrument, MasterDatabase))
                        {
                            form.ShowDialog(this);
                        }
                }
                /// <summary>
                /// The current audit tolerance, where -1 stands for Ignore, is passed to a new
                /// auditor built for this one call.
                /// </summary>
                void HandleCreateStatisticsArchive()
                {
                        if (MasterDatabase == null)
                                return;

                        ChordAuditor ao = new ChordAuditor(MasterDatabase, this, fAuditQualityTolerance);

                        ao.CreateStatisticsArchive();
                }
                /// <summary>
                /// Runs the statistics audit on the master with the current tolerance. It does
                /// nothing when no master is loaded.
                /// </summary>
                void HandleStatisticsAudit()
                {
                        /*
                         * Determine if an ensemble component underperforms, and to what quite
                         *    large degree this occurs
                         */
                        if (MasterDatabase == null)
                                return;

                        ChordAuditor ao = new ChordAuditor(MasterDatabase, this, fAuditQualityTolerance);

                        ao.StatisticsAudit(null);
                }
                /// <summary>
                /// The timer's single entry point: first-tick initialization, then the deferred
                /// queue, guarded against re-entry.
                /// </summary>
                void HandleTimer()
                {
                        // Dialogs and message boxes shown during initialization pump messages, so
                        // the timer can tick again before this call returns. The counter makes
                        // such nested ticks return at once, so initialization and the deferred
                        // queue never run a second time inside the first.
                        if (cTimerReentry > 0)
                                return;

                        cTimerReentry++;

                        // The first tick does the slow library loading, so it happens after the
                        // window is up rather than inside OnLoad. cTimerClicks stays zero only
                        // until this first pass completes.
                        if (cTimerClicks == 0)
                                HandleInitialization();


                        /* deal with whatever other timed events get defined here */
                        DoDeferredEvents();

                        // Counted after the work, so a tick that closed the form during
                        // initialization still leaves the counter at one.
                        cTimerClicks++;

                        cTimerReentry--;
                }

                private void timer1_Tick(object sender, EventArgs e)
                {
                        HandleTimer();
                }

                private void lbxNotes_SelectedIndexChanged(object sender, EventArgs e)
                {
                        // Skips notifications while code is setting the selection itself.
                        if (cFiddle > 0)
                                return;

                        HandleSelectedChordChanged();
                }

                private void lbxTypes_SelectedIndexChanged(object sender, EventArgs e)
                {
                        if (cFiddle > 0)
                                return;

                        HandleSelectedChordChanged();
                }

                private void tabRight_SelectedIndexChanged(object sender, EventArgs e)
                {
                        // A tab switch hides the shared help window before the menus are
                        // refreshed.
                        Fretboarder.HelpFormController.HideForm();
                        HandleTabIndexChanged();
                }

                private void menuFileClose_Click(object sender, EventArgs e)
                {
                        HandleClose();
                }

                private void menuOptionsBuildLibrary_Click(object sender, EventArgs e)
                {
                        HandleBuildMasterLibrary();
                }

                private void menuFileSave_Click(object sender, EventArgs e)
                {
                        // The Save menu passes bAuto true, so no prompt is shown.
                        SaveUserLibrary(true);
                }

                private void menuOptions_DropDownOpening(object sender, EventArgs e)
                {
                        HandleOptionsDropDownOpening();
                }

                private void menuActionsShowUser_Click(object sender, EventArgs e)
                {
                        ChangeTabPage(UCChord.EMode.Browse);
                }

                private void menuActionsShowMaster_Click(object sender, EventArgs e)
                {
                        ChangeTabPage(UCChord.EMode.BrowseReadOnly);
                }

                private void menuActionsShowFind_Click(object sender, EventArgs e)
                {
                        ChangeTabPage(UCChord.EMode.CreateFind);
                }

                private void moveNextToolStripMenuItem_Click(object sender, EventArgs e)
                {
                        HandleMove(EMove.Forward);
                }

                private void movePreviousToolStripMenuItem_Click(object sender, EventArgs e)
                {
                        HandleMove(EMove.Back);
                }

                private void deleteCurrentUserChordToolStripMenuItem_Click(object sender, EventArgs e)
                {
                        HandleDeleteCurrentChord();
                }

                private void menuActionsAddMaster_Click(object sender, EventArgs e)
                {
                        HandleAddMasterChordToUser();
                }

                private void menuFileOpenFolder_Click(object sender, EventArgs e)
                {
                        HandleOpenInstrumentFolder();
                }

                private void menuOptionsAdjustQuality_Click(object sender, EventArgs e)
                {
                        HandleShowChordAssessmentDialog();
                }

                private void menuOptionsSimilar_Click(object sender, EventArgs e)
                {
                        HandleSimilarity();
                }

                private void menuOptionsFingerNames_Click(object sender, EventArgs e)
                {
                        HandleSetFingerNames();
                }

                private void menuFileGenFrames_Click(object sender, EventArgs e)
                {
                        HandleGenerateUserLibraryFrames();
                }

                private void menuOptionsFretboardColors_Click(object sender, EventArgs e)
                {
                        HandleSetFretboardColors();
                }

                private void menuOptionsClearUserLibrary_Click(object sender, EventArgs e)
                {
                        HandleClearUserLibrary();
                }

                private void FormBrowseChords_FormClosing(object sender, FormClosingEventArgs e)
                {
                        // Cancelling here stops the close after OnClosing has already run its
                        // saves.
                        e.Cancel = !HandleFormClosing();
                }

                private void saveMasterLibraryToolStripMenuItem_Click(object sender, EventArgs e)
                {
                        HandleSaveMasterLibrary();
                }

                private void menuOptionsCreateArchive_Click(object sender, EventArgs e)
                {
                        HandleCreateStatisticsArchive();
                }

                private void menuOptionsAuditArchive_Click(object sender, EventArgs e)
                {
                        HandleStatisticsAudit();
                }

                private void menuOptionsMidi_Click(object sender, EventArgs e)
                {
                        HandleMidiConfiguration();
                }

                private void menuOptionsGenerateEnsemble_Click(object sender, EventArgs e)
                {
                    HandleGenerateEnsemble();
                }

                #region Designer

                /// <summary>
                /// Owns designer components such as timer1, and is disposed in Dispose.
                /// </summary>
                private IContainer components;
                private MenuStrip menuMain;
                private StatusStrip statusMain;
                private SplitContainer splitMain;
                private SplitContainer splitLeft;
                private Splitter splitter1;
                private ListBox lbxNotes;
                private ListBox lbxTypes;
                private ToolStripMenuItem menuFile;
                private ToolStripMenuItem menuActions;
                private ToolStripMenuItem menuOptions;
                private ToolStripStatusLabel tssLabelStatus;
                private TabControl tabRight;
                /// <summary>
                /// Its Tick handler is the only driver of initialization and of the deferred
                /// request queue.
                /// </summary>
                private System.Windows.Forms.Timer timer1;
                private ToolStripMenuItem menuFileClose;
                private ToolStripMenuItem menuFileSaveUser;
                private ToolStripMenuItem menuOptionsSimilar;
                private ToolStripMenuItem menuActionsShowMaster;
                private ToolStripMenuItem menuActionsShowUser;
                private ToolStripMenuItem menuActionsShowFind;
                private ToolStripMenuItem menuActionsMoveNext;
                private ToolStripMenuItem menuActionsMovePrevious;
                private ToolStripMenuItem menuOptionsBuildLibrary;
                private ToolStripMenuItem menuActionsDeleteCurrent;
                private ToolStripMenuItem menuActionsAddMaster;
                private ToolStripMenuItem menuFileOpenFolder;
                private ToolStripMenuItem menuOptionsAdjustQuality;
                private ToolStripMenuItem menuFileGenFrames;
                private ToolStripMenuItem menuOptionsFingerNames;
                private ToolStripMenuItem menuOptionsFretboardColors;
                private ToolStripMenuItem menuOptionsClearUserLibrary;
                private ToolStripMenuItem menuFileSaveMaster;
                private ToolStripMenuItem menuOptionsCreateArchive;
                private ToolStripMenuItem menuOptionsAuditArchive;
                private ToolStripMenuItem menuOptionsAuditTolerance;
                private ToolStripMenuItem menuOptionsMidi;
                private ToolStripMenuItem menuOptionsGenerateEnsemble;

                /// <summary>
                /// Disposes the designer components before the base form cleanup.
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                        // components owns timer1, so disposing it also stops the timer.
                        if (disposing && components != null)
                                components.Dispose();

                        base.Dispose(disposing);
                }

                /// <summary>
                /// Builds the menus, the status strip, the split layout with the note and type
                /// lists, and an empty tab control. CreateLoadTabs adds the pages later. The timer
                /// is created in the components container and enabled only in OnLoad.
                /// </summary>
                private void InitializeComponent()
                {
                        this.components = new Container();
                        this.menuMain = new MenuStrip();
                        this.menuFile = new ToolStripMenuItem();
                        this.menuFileSaveMaster = new ToolStripMenuItem();
                        this.menuFileSaveUser = new ToolStripMenuItem();
                        this.menuFileOpenFolder = new ToolStripMenuItem();
                        this.menuFileGenFrames = new ToolStripMenuItem();
                        this.menuFileClose = new ToolStripMenuItem();
                        this.menuActions = new ToolStripMenuItem();
                        this.menuActionsShowMaster = new ToolStripMenuItem();
                        this.menuActionsShowUser = new ToolStripMenuItem();
                        this.menuActionsShowFind = new ToolStripMenuItem();
                        this.menuActionsMoveNext = new ToolStripMenuItem();
                        this.menuActionsMovePrevious = new ToolStripMenuItem();
                        this.menuActionsDeleteCurrent = new ToolStripMenuItem();
                        this.menuActionsAddMaster = new ToolStripMenuItem();
                        this.menuOptions = new ToolStripMenuItem();
                        this.menuOptionsSimilar = new ToolStripMenuItem();
                        this.menuOptionsBuildLibrary = new ToolStripMenuItem();
                        this.menuOptionsClearUserLibrary = new ToolStripMenuItem();
                        this.menuOptionsAdjustQuality = new ToolStripMenuItem();
                        this.menuOptionsFingerNames = new ToolStripMenuItem();
                        this.menuOptionsFretboardColors = new ToolStripMenuItem();
                        this.menuOptionsMidi = new ToolStripMenuItem();
                        this.menuOptionsCreateArchive = new ToolStripMenuItem();
                        this.menuOptionsAuditArchive = new ToolStripMenuItem();
                        this.menuOptionsAuditTolerance = new ToolStripMenuItem();
                        this.statusMain = new StatusStrip();
                        this.tssLabelStatus = new ToolStripStatusLabel();
                        this.splitMain = new SplitContainer();
                        this.splitLeft = new SplitContainer();
                        this.splitter1 = new Splitter();
                        this.lbxNotes = new ListBox();
                        this.lbxTypes = new ListBox();
                        this.tabRight = new TabControl();
                        this.timer1 = new System.Windows.Forms.Timer(this.components);
                        this.menuOptionsGenerateEnsemble = new ToolStripMenuItem();
                        this.menuMain.SuspendLayout();
                        this.statusMain.SuspendLayout();
                        ((ISupportInitialize)this.splitMain).BeginInit();
                        this.splitMain.Panel1.SuspendLayout();
                        this.splitMain.Panel2.SuspendLayout();
                        this.splitMain.SuspendLayout();
                        ((ISupportInitialize)this.splitLeft).BeginInit();
                        this.splitLeft.Panel1.SuspendLayout();
                        this.splitLeft.Panel2.SuspendLayout();
                        this.splitLeft.SuspendLayout();
                        this.SuspendLayout();
                        //
                        // menuMain
                        //
                        this.menuMain.Items.AddRange(new ToolStripItem[] {
                                this.menuFile,
                                this.menuActions,
                                this.menuOptions});
                        this.menuMain.Location = new Point(0, 0);
                        this.menuMain.Name = "menuMain";
                        this.menuMain.Size = new Size(1078, 33);
                        this.menuMain.TabIndex = 0;
                        this.menuMain.Text = "menuStrip1";
                        //
                        // menuFile
                        //
                        this.menuFile.DropDownItems.AddRange(new ToolStripItem[] {
                                this.menuFileSaveMaster,
                                this.menuFileSaveUser,
                                this.menuFileOpenFolder,
                                this.menuFileGenFrames,
                                this.menuFileClose});
                        this.menuFile.Name = "menuFile";
                        this.menuFile.Size = new Size(50, 29);
                        this.menuFile.Text = "File";
                        //
                        // menuFileSaveMaster
                        //
                        this.menuFileSaveMaster.Name = "menuFileSaveMaster";
                        this.menuFileSaveMaster.Size = new Size(286, 30);
                        this.menuFileSaveMaster.Text = "Save Master Library";
                        this.menuFileSaveMaster.Click += new EventHandler(this.saveMasterLibraryToolStripMenuItem_Click);
                        //
                        // menuFileSaveUser
                        //
                        this.menuFileSaveUser.Name = "menuFileSaveUser";
                        this.menuFileSaveUser.Size = new Size(286, 30);
                        this.menuFileSaveUser.Text = "Save User Library";
                        this.menuFileSaveUser.Click += new EventHandler(this.menuFileSave_Click);
                        //
                        // menuFileOpenFolder
                        //
                        this.menuFileOpenFolder.Name = "menuFileOpenFolder";
                        this.menuFileOpenFolder.Size = new Size(286, 30);
                        this.menuFileOpenFolder.Text = "Open Insturment Folder...";
                        this.menuFileOpenFolder.Click += new EventHandler(this.menuFileOpenFolder_Click);
                        //
                        // menuFileGenFrames
                        //
                        this.menuFileGenFrames.Name = "menuFileGenFrames";
                        this.menuFileGenFrames.Size = new Size(286, 30);
                        this.menuFileGenFrames.Text = "Generate User Frames...";
                        this.menuFileGenFrames.Click += new EventHandler(this.menuFileGenFrames_Click);
                        //
                        // menuFileClose
                        //
                        this.menuFileClose.Name = "menuFileClose";
                        this.menuFileClose.Size = new Size(286, 30);
                        this.menuFileClose.Text = "Close";
                        this.menuFileClose.Click += new EventHandler(this.menuFileClose_Click);
                        //
                        // menuActions
                        //
                        this.menuActions.DropDownItems.AddRange(new ToolStripItem[] {
                                this.menuActionsShowMaster,
                                this.menuActionsShowUser,
                                this.menuActionsShowFind,
                                this.menuActionsMoveNext,
                                this.menuActionsMovePrevious,
                                this.menuActionsDeleteCurrent,
                                this.menuActionsAddMaster});
                        this.menuActions.Name = "menuActions";
                        this.menuActions.Size = new Size(83, 29);
                        this.menuActions.Text = "Actions";
                        //
                        // menuActionsShowMaster
                        //
                        this.menuActionsShowMaster.Name = "menuActionsShowMaster";
                        this.menuActionsShowMaster.ShortcutKeys = Keys.Alt | Keys.M;
                        this.menuActionsShowMaster.Size = new Size(351, 30);
                        this.menuActionsShowMaster.Text = "Show Master Database";
                        this.menuActionsShowMaster.Click += new EventHandler(this.menuActionsShowMaster_Click);
                        //
                        // menuActionsShowUser
                        //
                        this.menuActionsShowUser.Name = "menuActionsShowUser";
                        this.menuActionsShowUser.ShortcutKeys = Keys.Alt | Keys.U;
                        this.menuActionsShowUser.Size = new Size(351, 30);
                        this.menuActionsShowUser.Text = "Show User Database";
                        this.menuActionsShowUser.Click += new EventHandler(this.menuActionsShowUser_Click);
                        //
                        // menuActionsShowFind
                        //
                        this.menuActionsShowFind.Name = "menuActionsShowFind";
                        this.menuActionsShowFind.ShortcutKeys = Keys.Alt | Keys.C;
                        this.menuActionsShowFind.Size = new Size(351, 30);
                        this.menuActionsShowFind.Text = "Show Create/Find";
                        this.menuActionsShowFind.Click += new EventHandler(this.menuActionsShowFind_Click);
                        //
                        // menuActionsMoveNext
                        //
                        this.menuActionsMoveNext.Name = "menuActionsMoveNext";
                        this.menuActionsMoveNext.ShortcutKeys = Keys.Alt | Keys.Right;
                        this.menuActionsMoveNext.Size = new Size(351, 30);
                        this.menuActionsMoveNext.Text = "Move Next";
                        this.menuActionsMoveNext.Click += new EventHandler(this.moveNextToolStripMenuItem_Click);
                        //
                        // menuActionsMovePrevious
                        //
                        this.menuActionsMovePrevious.Name = "menuActionsMovePrevious";
                        this.menuActionsMovePrevious.ShortcutKeys = Keys.Alt | Keys.Left;
                        this.menuActionsMovePrevious.Size = new Size(351, 30);
                        this.menuActionsMovePrevious.Text = "Move Previous";
                        this.menuActionsMovePrevious.Click += new EventHandler(this.movePreviousToolStripMenuItem_Click);
                        //
                        // menuActionsDeleteCurrent
                        //
                        this.menuActionsDeleteCurrent.Name = "menuActionsDeleteCurrent";
                        this.menuActionsDeleteCurrent.ShortcutKeys = Keys.Alt | Keys.D;
                        this.menuActionsDeleteCurrent.Size = new Size(351, 30);
                        this.menuActionsDeleteCurrent.Text = "Delete Current User Chord";
                        this.menuActionsDeleteCurrent.Click += new EventHandler(this.deleteCurrentUserChordToolStripMenuItem_Click);
                        //
                        // menuActionsAddMaster
                        //
                        this.menuActionsAddMaster.Name = "menuActionsAddMaster";
                        this.menuActionsAddMaster.ShortcutKeys = Keys.Alt | Keys.A;
                        this.menuActionsAddMaster.Size = new Size(351, 30);
                        this.menuActionsAddMaster.Text = "Add Master Chord to User";
                        this.menuActionsAddMaster.Click += new EventHandler(this.menuActionsAddMaster_Click);
                        //
                        // menuOptions
                        //
                        this.menuOptions.DropDownItems.AddRange(new ToolStripItem[] {
                                this.menuOptionsSimilar,
                                this.menuOptionsBuildLibrary,
                                this.menuOptionsClearUserLibrary,
                                this.menuOptionsAdjustQuality,
                                this.menuOptionsFingerNames,
                                this.menuOptionsFretboardColors,
                                this.menuOptionsMidi,
                                this.menuOptionsCreateArchive,
                                this.menuOptionsAuditArchive,
                                this.menuOptionsAuditTolerance,
                                this.menuOptionsGenerateEnsemble});
                        this.menuOptions.Name = "menuOptions";
                        this.menuOptions.Size = new Size(88, 29);
                        this.menuOptions.Text = "Options";
                        this.menuOptions.DropDownOpening += new EventHandler(this.menuOptions_DropDownOpening);
                        //
                        // menuOptionsSimilar
                        //
                        this.menuOptionsSimilar.Name = "menuOptionsSimilar";
                        this.menuOptionsSimilar.Size = new Size(300, 30);
                        this.menuOptionsSimilar.Text = "Find Similar";
                        this.menuOptionsSimilar.Click += new EventHandler(this.menuOptionsSimilar_Click);
                        //
                        // menuOptionsBuildLibrary
                        //
                        this.menuOptionsBuildLibrary.Name = "menuOptionsBuildLibrary";
                        this.menuOptionsBuildLibrary.Size = new Size(300, 30);
                        this.menuOptionsBuildLibrary.Text = "Build Master Library...";
                        this.menuOptionsBuildLibrary.Click += new EventHandler(this.menuOptionsBuildLibrary_Click);
                        //
                        // menuOptionsClearUserLibrary
                        //
                        this.menuOptionsClearUserLibrary.Name = "menuOptionsClearUserLibrary";
                        this.menuOptionsClearUserLibrary.Size = new Size(300, 30);
                        this.menuOptionsClearUserLibrary.Text = "Clear User Database...";
                        this.menuOptionsClearUserLibrary.Click += new EventHandler(this.menuOptionsClearUserLibrary_Click);
                        //
                        // menuOptionsAdjustQuality
                        //
                        this.menuOptionsAdjustQuality.Name = "menuOptionsAdjustQuality";
                        this.menuOptionsAdjustQuality.Size = new Size(300, 30);
                        this.menuOptionsAdjustQuality.Text = "Adjust Quality Parameters...";
                        this.menuOptionsAdjustQuality.Click += new EventHandler(this.menuOptionsAdjustQuality_Click);
                        //
                        // menuOptionsFingerNames
                        //
                        this.menuOptionsFingerNames.Name = "menuOptionsFingerNames";
                        this.menuOptionsFingerNames.Size = new Size(300, 30);
                        this.menuOptionsFingerNames.Text = "Set Finger Names...";
                        this.menuOptionsFingerNames.Click += new EventHandler(this.menuOptionsFingerNames_Click);
                        //
                        // menuOptionsFretboardColors
                        //
                        this.menuOptionsFretboardColors.Name = "menuOptionsFretboardColors";
                        this.menuOptionsFretboardColors.Size = new Size(300, 30);
                        this.menuOptionsFretboardColors.Text = "Set Fretboard Colors...";
                        this.menuOptionsFretboardColors.Click += new EventHandler(this.menuOptionsFretboardColors_Click);
                        //
                        // menuOptionsMidi
                        //
                        this.menuOptionsMidi.Name = "menuOptionsMidi";
                        this.menuOptionsMidi.Size = new Size(300, 30);
                        this.menuOptionsMidi.Text = "MIDI Configuration...";
                        this.menuOptionsMidi.Click += new EventHandler(this.menuOptionsMidi_Click);
                        //
                        // menuOptionsCreateArchive
                        //
                        this.menuOptionsCreateArchive.Name = "menuOptionsCreateArchive";
                        this.menuOptionsCreateArchive.Size = new Size(300, 30);
                        this.menuOptionsCreateArchive.Text = "Create Archive...";
                        this.menuOptionsCreateArchive.Click += new EventHandler(this.menuOptionsCreateArchive_Click);
                        //
                        // menuOptionsAuditArchive
                        //
                        this.menuOptionsAuditArchive.Name = "menuOptionsAuditArchive";
                        this.menuOptionsAuditArchive.Size = new Size(300, 30);
                        this.menuOptionsAuditArchive.Text = "Audit Archive...";
                        this.menuOptionsAuditArchive.Click += new EventHandler(this.menuOptionsAuditArchive_Click);
                        //
                        // menuOptionsAuditTolerance
                        //
                        this.menuOptionsAuditTolerance.Name = "menuOptionsAuditTolerance";
                        this.menuOptionsAuditTolerance.Size = new Size(300, 30);
                        this.menuOptionsAuditTolerance.Text = "Audit Quality Tolerance";
                        //
                        // statusMain
                        //
                        this.statusMain.Items.AddRange(new ToolStripItem[] {
                                this.tssLabelStatus});
                        this.statusMain.Location = new Point(0, 522);
                        this.statusMain.Name = "statusMain";
                        this.statusMain.Size = new Size(1078, 22);
                        this.statusMain.TabIndex = 1;
                        this.statusMain.Text = "statusStrip1";
                        //
                        // tssLabelStatus
                        //
                        this.tssLabelStatus.AutoSize = false;
                        this.tssLabelStatus.Name = "tssLabelStatus";
                        this.tssLabelStatus.Size = new Size(1063, 17);
                        this.tssLabelStatus.Spring = true;
                        this.tssLabelStatus.Text = "Status";
                        this.tssLabelStatus.TextAlign = ContentAlignment.MiddleLeft;
                        //
                        // splitMain
                        //
                        this.splitMain.Dock = DockStyle.Fill;
                        this.splitMain.FixedPanel = FixedPanel.Panel1;
                        this.splitMain.IsSplitterFixed = true;
                        this.splitMain.Location = new Point(0, 33);
                        this.splitMain.Name = "splitMain";
                        this.splitMain.Panel1.Controls.Add(this.splitLeft);
                        this.splitMain.Panel2.Controls.Add(this.tabRight);
                        this.splitMain.Size = new Size(1078, 489);
                        this.splitMain.SplitterDistance = 307;
                        this.splitMain.TabIndex = 2;
                        //
                        // splitLeft
                        //
                        this.splitLeft.Dock = DockStyle.Fill;
                        this.splitLeft.Location = new Point(0, 0);
                        this.splitLeft.Name = "splitLeft";
                        this.splitLeft.Orientation = Orientation.Horizontal;
                        this.splitLeft.Panel1.Controls.Add(this.splitter1);
                        this.splitLeft.Panel1.Controls.Add(this.lbxNotes);
                        this.splitLeft.Panel2.Controls.Add(this.lbxTypes);
                        this.splitLeft.Size = new Size(307, 489);
                        this.splitLeft.SplitterDistance = 102;
                        this.splitLeft.TabIndex = 0;
                        //
                        // splitter1
                        //
                        this.splitter1.Location = new Point(0, 0);
                        this.splitter1.Name = "splitter1";
                        this.splitter1.Size = new Size(3, 102);
                        this.splitter1.TabIndex = 1;
                        this.splitter1.TabStop = false;
                        //
                        // lbxNotes
                        //
                        this.lbxNotes.BackColor = Color.LemonChiffon;
                        this.lbxNotes.Dock = DockStyle.Fill;
                        this.lbxNotes.FormattingEnabled = true;
                        this.lbxNotes.IntegralHeight = false;
                        this.lbxNotes.ItemHeight = 29;
                        this.lbxNotes.Location = new Point(0, 0);
                        this.lbxNotes.Name = "lbxNotes";
                        this.lbxNotes.Size = new Size(307, 102);
                        this.lbxNotes.TabIndex = 0;
                        this.lbxNotes.SelectedIndexChanged += new EventHandler(this.lbxNotes_SelectedIndexChanged);
                        //
                        // lbxTypes
                        //
                        this.lbxTypes.BackColor = Color.MintCream;
                        this.lbxTypes.Dock = DockStyle.Fill;
                        this.lbxTypes.FormattingEnabled = true;
                        this.lbxTypes.IntegralHeight = false;
                        this.lbxTypes.ItemHeight = 29;
                        this.lbxTypes.Location = new Point(0, 0);
                        this.lbxTypes.Name = "lbxTypes";
                        this.lbxTypes.Size = new Size(307, 383);
                        this.lbxTypes.TabIndex = 0;
                        this.lbxTypes.SelectedIndexChanged += new EventHandler(this.lbxTypes_SelectedIndexChanged);
                        //
                        // tabRight
                        //
                        this.tabRight.Alignment = TabAlignment.Bottom;
                        this.tabRight.Dock = DockStyle.Fill;
                        this.tabRight.Location = new Point(0, 0);
                        this.tabRight.Name = "tabRight";
                        this.tabRight.SelectedIndex = 0;
                        this.tabRight.Size = new Size(767, 489);
                        this.tabRight.TabIndex = 0;
                        this.tabRight.SelectedIndexChanged += new EventHandler(this.tabRight_SelectedIndexChanged);
                        //
                        // timer1
                        //
                        this.timer1.Tick += new EventHandler(this.timer1_Tick);
                        //
                        // menuOptionsGenerateEnsemble
                        //
                        this.menuOptionsGenerateEnsemble.Name = "menuOptionsGenerateEnsemble";
                        this.menuOptionsGenerateEnsemble.Size = new Size(300, 30);
                        this.menuOptionsGenerateEnsemble.Text = "Generate Image Ensemble";
                        this.menuOptionsGenerateEnsemble.Click += new EventHandler(this.menuOptionsGenerateEnsemble_Click);
                        //
                        // FormBrowseChords
                        //
                        this.AutoScaleDimensions = new SizeF(14F, 29F);
                        this.AutoScaleMode = AutoScaleMode.Font;
                        this.ClientSize = new Size(1078, 544);
                        this.Controls.Add(this.splitMain);
                        this.Controls.Add(this.statusMain);
                        this.Controls.Add(this.menuMain);
                        this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                        this.MainMenuStrip = this.menuMain;
                        this.Margin = new Padding(4, 5, 4, 5);
                        this.MinimumSize = new Size(820, 451);
                        this.Name = "FormBrowseChords";
                        this.Text = "Chord Library";
                        this.FormClosing += new FormClosingEventHandler(this.FormBrowseChords_FormClosing);
                        this.menuMain.ResumeLayout(false);
                        this.menuMain.PerformLayout();
                        this.statusMain.ResumeLayout(false);
                        this.statusMain.PerformLayout();
                        this.splitMain.Panel1.ResumeLayout(false);
                        this.splitMain.Panel2.ResumeLayout(false);
                        ((ISupportInitialize)this.splitMain).EndInit();
                        this.splitMain.ResumeLayout(false);
                        this.splitLeft.Panel1.ResumeLayout(false);
                        this.splitLeft.Panel2.ResumeLayout(false);
                        ((ISupportInitialize)this.splitLeft).EndInit();
                        this.splitLeft.ResumeLayout(false);
                        this.ResumeLayout(false);
                        this.PerformLayout();
                }

                #endregion
        }
}
