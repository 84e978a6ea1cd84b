/*
 * Runs the main ChordEdit editing window. It keeps menu and toolbar state in step with the
 * selected tab, the lyrics box focus and the current file, loads configuration on first show, and
 * opens, creates and imports lyrics files while tracking unsaved changes. PostJournal queues
 * journal text, and the timer tick or an immediate post moves it into the journal list box; each
 * drain then re-runs HandleActivation, which most actions also call as their refresh. Long steps
 * such as loading and saving configuration run through PerformSimpleAction, which turns an
 * exception into a message box and a false result. Programmatic control changes are bracketed by
 * raising and lowering cFiddle.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Windows.Forms;

using ZenraTra.General;
using ZenraTra.Forms;
using ZenraTra.MT;
using FrettedInstrument;
using MusicXml;
using ICSharpCode.SharpZipLib.Zip;
using Sanford.Multimedia.Midi;

namespace ChordEdit
{
public partial class FormEdit : Form
{
	#region Private Instance Fields
	/// <summary>
	/// Timestamp for the loaded lyrics; DateVoid means none, and HandleNew resets it to that.
	/// </summary>
	private DateTime dtLyrics = FileHelpers.DateVoid;
	private Dictionary<string, string> dictMacroDefinitions = new Dictionary<string, string>();
	/// <summary>
	/// Pending journal items from PostJournal, held until UpdateJournal drains them into
	/// lbxJournal.
	/// </summary>
	private JournalQueue JnlQueue = new JournalQueue();
	private List<FormEdit.RestoreItem> lstRestore = new List<FormEdit.RestoreItem>();
	/// <summary>
	/// Time of the last memory label update; DateVoid until ShowMemoryUsage first runs, after which
	/// updates are limited to about one per second.
	/// </summary>
	private DateTime dtLastMemoryDisplay = FileHelpers.DateVoid;
	#endregion Private Instance Fields

	public FormEdit ()
		: base ()
	{
		this.InitializeComponent();
		// cFiddle stays raised for the whole constructor, so property control setup and instrument
		// selection count as programmatic changes.
		++cFiddle;
		InitializePropertyControls();
		sFormCaption = Text;
		FramesForm = null;
		ChordHelperForm = null;
		// Edge is probed and then set to false, so HandleActivation keeps its browse item hidden
		// and disabled.
		bAvailEdge = BrowserLauncher.IsAvailable (BrowserLauncher.EBrowser.Edge);
		bAvailEdge = false;
		bAvailFF = BrowserLauncher.IsAvailable (BrowserLauncher.EBrowser.Firefox);
		bAvailIE = BrowserLauncher.IsAvailable (BrowserLauncher.EBrowser.IExplorer);
		bAvailChrome = BrowserLauncher.IsAvailable (BrowserLauncher.EBrowser.Chrome);
		SetInstrument();
		--cFiddle;
	}   
	#region Private Instance Properties
	private Control.ControlCollection PropertyControls { get { return panelProps.Controls; } }
	private FormFrames FramesForm { get; set; }
	private FormChordHelper ChordHelperForm { get; set; }
	private FormBrowseChords ChordLibraryForm { get; set; }
	private EquivalenceHelper EquivHelper { get; set; }	
	/// <summary>
	/// Forwards to ChordEdit.CurrentConfiguration; code that can run before configuration loads
	/// checks ChordEdit.HasConfiguration first, as HandleActivation and HandleClosingWorker do.
	/// </summary>
	private Configurator CurrentConfiguration { get { return ChordEdit.CurrentConfiguration; } }
	/// <summary>
	/// Gets or sets the initial file
	/// </summary>
	public string InitialFile { 
		get { return this.sfnLyricsInitial; }
		set { this.sfnLyricsInitial = value; }
	}
	
	/// <summary>
	/// Gets the current instrument
	/// </summary>
	public Instrument CurrentInstrument { get { return this.currentInstrument; } }
	#endregion Private Instance Properties
	#region Public Class Methods
	/// <summary>
	/// Handles a Yes/No question
	/// </summary>
	/// <param name="sQuestion">question to ask</param>
	/// <param name="sCaption">caption </param>
	/// <returns></returns>
	public static bool YesNoQuestion (string sQuestion, string sCaption)
	{
		// Returns true only when the user picks Yes.
		DialogResult ret = MessageBox.Show (sQuestion, sCaption, MessageBoxButtons.YesNo);
		return ret == DialogResult.Yes;
	}
	
	/// <summary>
	/// Handles a question with a tri-selection answer
	/// </summary>
	/// <param name="sQuestion">question to ask</param>
	/// <param name="sCaption">caption to use</param>
	/// <returns></returns>
	public static DialogResult YesNoCancelQuestion (string sQuestion, string sCaption)
	{
		// Yes, No or Cancel is passed back unchanged for the caller to switch on, as ResetDirty
		// does.
		DialogResult ret = MessageBox.Show (sQuestion, sCaption, MessageBoxButtons.YesNoCancel);
		return ret;
	}
	/// <summary>
	/// Determines whether a particular text box has no text contents
	/// </summary>
	/// <param name="tbx">text box to check</param>
	/// <returns></returns>
		public static bool IsEmpty (TextBox tbx)
	{
		// Null and empty text both count as empty; whitespace-only text does not.
		return string.IsNullOrEmpty (tbx.Text);
	}
	#endregion Public Class Methods

	/// <summary>
	/// Selects the current instrument from the configuration, or the default instrument
	/// </summary>
	private void SetInstrument()
	{
		// Without a loaded configuration the default instrument is used; otherwise the configured
		// instrument is used.
		currentInstrument = Instrument.FindDefaultInstrument();
		if (ChordEdit.HasConfiguration())
			currentInstrument = ChordEdit.CurrentConfiguration.CurrentInstrument;
		else
			currentInstrument = Instrument.FindDefaultInstrument();
	}

	/// <summary>
	/// Maps Ctrl with the keypad plus and minus keys onto the main keyboard plus and minus keys
	/// </summary>
	protected override bool ProcessCmdKey (ref System.Windows.Forms.Message msg, Keys keyData)
	{
		// Only Ctrl combinations are remapped, e.g. Ctrl+numpad Add becomes Ctrl+Oemplus so
		// main-keyboard plus shortcuts also fire from the keypad; with Shift also held, keyBase is
		// Add|Shift, which matches neither case and passes through unchanged.
		if ((keyData & Keys.Control) != 0)
		{
			Keys keyBase = keyData & ~Keys.Control;
			Keys keyMapped = Keys.None;
			if (keyBase == Keys.Add)
				keyMapped = Keys.Oemplus;
			else if (keyBase == Keys.Subtract)
				keyMapped = Keys.OemMinus;
			if (keyMapped != Keys.None)
				keyData = Keys.Control | keyMapped;
		}
		// The possibly remapped key goes to the base handler, which dispatches menu shortcuts.
		return base.ProcessCmdKey (ref msg, keyData);
	}

	#region HandleLoad() Support
	
	void HandleLoad ()
	{
		++cFiddle;
		pnlFind.Visible = false;
		// Register and unregister items are shown only when the configurator reports no MSI
		// install.
		mnuHelpReg.Visible = mnuHelpUnReg.Visible = !Configurator.InstalledFromMSI();
		--cFiddle;
		// Records the starting tab in Tag, which HandleTabSelectionChange reads as the previous
		// tab.
		this.tabEdit.Tag = tabEdit.SelectedTab;
	}
	
	void HandleActivation (bool bCheckRenderReady = true)
	{
		bool bHaveConfig = ChordEdit.HasConfiguration();
		// Callers pass false when a render has just succeeded, as HandleTabSelectionChange does
		// for the preview tab.
		if (bCheckRenderReady)
			CheckRenderReady();
		// A render key can be chosen only once the original key is known.
		cbxKeyRender.Enabled = (GetKeyHolder (cbxKeyOrig).Key != ENoteKey.Unknown);
		bool bOnPreviewTab = tabEdit.SelectedTab == tbpgPreview;
		bool bPreviewActive = this.PreviewActive();
		// Save needs a file that exists on disk, so a new unsaved song leaves it disabled.
		mnuFileSave.Enabled = File.Exists (this.sfnLyrics);
		this.menuFilePageSetup.Enabled = bPreviewActive;
		this.menuFilePrint.Enabled = bPreviewActive;
		// Transpose applies only when the render and original key combos sit at different indexes.
		mnuEditTranspose.Enabled = (cbxKeyRender.SelectedIndex != cbxKeyOrig.SelectedIndex);
		this.mnuEdit.Enabled = (this.tabEdit.SelectedTab == this.tbpgLyrics);
		this.menuEditFontLarger.Enabled = this.menuEditFontSmaller.Enabled = (this.tabEdit.SelectedTab == this.tbpgLyrics);
		// Each browse command needs the preview tab and an output file from the last render in
		// sfnGenOutLast; all but the default browser also need that browser to be available.
		this.menuActionsBrowseFF.Enabled = bAvailFF && bOnPreviewTab && this.sfnGenOutLast != null;
		this.menuActionsBrowseIE.Enabled = bAvailIE && bOnPreviewTab && this.sfnGenOutLast != null;
		this.menuActionsBrowseDefault.Enabled = bOnPreviewTab && this.sfnGenOutLast != null;
		this.menuActionsBrowseChrome.Enabled = bAvailChrome && bOnPreviewTab && this.sfnGenOutLast != null;
		this.menuActionsBrowseEdge.Enabled = bAvailEdge && bOnPreviewTab && this.sfnGenOutLast != null;
		this.menuActionsBrowseEdge.Visible = bAvailEdge;
		mnuActionsEditCSS.Enabled = bAvailCSSEditor && ! IsEmpty (tbxStyle);
		mnuActionsEditTemplate.Enabled = bAvailHTMLEditor  && ! IsEmpty (tbxTemplate);
		this.menuOptionsTestFunction.Visible = ChordEdit.IsTestingMode;
		this.menuFileImport.Visible =  ChordEdit.IsTestingMode;
		// Frame usage check marks are read only when a configuration is loaded, since
		// CurrentConfiguration would have nothing to return otherwise.
		if (bHaveConfig)
		{
			mnuOptionsFramesAlways.Checked = CurrentConfiguration.FramesUsage == EFramesUsage.Always;
			mnuOptionsFramesNever.Checked = CurrentConfiguration.FramesUsage == EFramesUsage.Never;
			mnuOptionsFramesDeclared.Checked = CurrentConfiguration.FramesUsage == EFramesUsage.Declared;
		}
		tsbutnJnlEdit.Enabled = lbxJournal.Items.Count > 0;
		tsbutnJnlErase.Enabled = lbxJournal.Items.Count > 0;
		// Keeps the Find menu check in step with the panel; HandleFindActivation runs only when
		// the panel changes to visible, not on every refresh.
		if (mnuEditFind.Checked != pnlFind.Visible)
		{
			mnuEditFind.Checked = pnlFind.Visible;
			if (pnlFind.Visible)
				HandleFindActivation();
		}
		SyncDocumentTypesControls();
		HandleRestoreActivation();
		HandleEditActivation();
	}

	private bool PreviewActive()
	{
		// A preview counts as active whenever the lyrics box holds any text; no render state is
		// checked.
		bool bRes = ! IsEmpty (tbxLyrics);
		return bRes;
	}
	
	void HandlePrintPreview (bool bPageSetup)
	{
	        if (! this.PreviewActive())
	            return;
		// Switching to the preview tab and pumping pending messages lets the tab change handling
		// run before a dialog opens.
		if (tabEdit.SelectedTab != tbpgPreview)
		{
			tabEdit.SelectedTab = tbpgPreview;
			Application.DoEvents();
		}
		// True opens the browser's print preview dialog; false opens its print dialog.
		if (bPageSetup)
			webBrowser1.ShowPrintPreviewDialog();
		else
			webBrowser1.ShowPrintDialog();
	}
	
	void HandleLyricsDoubleClick ()
	{
		// Selections shorter than two characters stay as they are; the loop stops at index 1, so
		// the first character is never trimmed there.
		if (tbxLyrics.SelectionLength < 2)
			return;
		// Trailing whitespace, group-close and group-separator characters are dropped from the
		// selection, then a leading group-open character, e.g. open, A, m, close, space (five
		// characters) becomes just "Am".
		char gClose = LexicalHelpers.Token (ECharToken.GroupClose);
		char gOpen = LexicalHelpers.Token (ECharToken.GroupOpen);
		char gSep = LexicalHelpers.Token (ECharToken.GroupSep);
		int cRemove = 0;
		for (int ich = tbxLyrics.SelectedText.Length - 1; ich >= 1; ich--)
		{
			char ch = tbxLyrics.SelectedText [ich];
			if (char.IsWhiteSpace (ch) || gClose == ch || gSep == ch)
				cRemove++;
			else
				break;
		}
		tbxLyrics.SelectionLength -= cRemove;
		if (tbxLyrics.SelectedText [0] == gOpen)
		{
			tbxLyrics.SelectionStart += 1;
			tbxLyrics.SelectionLength -= 1;
		}
	}
	void HandleEditActivation ()
	{
		// Edit commands and the position label only apply while this form is active and the lyrics
		// box has focus. Mono without a window manager never sets Form.ActiveForm, so null counts as this form.
		Form frmActive = Form.ActiveForm ?? this;
		bool bEnable = object.ReferenceEquals (frmActive, this) && object.ReferenceEquals (frmActive.ActiveControl, tbxLyrics);
		this.HandleEditActivation (bEnable);
	}
	
	void HandleEditActivation (bool bEnable)
	{
		// Cut and copy need selected text, and paste needs text on the clipboard.
		bool bHasSelText = ! string.IsNullOrEmpty (this.tbxLyrics.SelectedText);
		this.mnuEditCut.Enabled = bEnable && bHasSelText;
		this.mnuEditCopy.Enabled = bEnable && bHasSelText;
		this.mnuEditPaste.Enabled = bEnable && Clipboard.ContainsText();
		this.mnuEditUndo.Enabled = bEnable && tbxLyrics.CanUndo;
		this.mnuEditSelectAll.Enabled = bEnable && ! FormEdit.IsEmpty(tbxLyrics);
		string sPos = null;
		if (bEnable)
		{
			// GetLineFromCharIndex is zero-based, so +1 gives a one-based line; the column is
			// one-based too, e.g. a caret after two characters of its line shows "Line n:3".
			int iLine = this.tbxLyrics.GetLineFromCharIndex (this.tbxLyrics.SelectionStart) + 1;
			if (iLine >= 0)
			{
				int iColumn = this.tbxLyrics.SelectionStart - this.tbxLyrics.GetFirstCharIndexOfCurrentLine() + 1;
				if (iColumn >= 0)
					sPos = string.Format ("Line {0}:{1}", iLine, iColumn);
			}
		}
		// A null text clears the label whenever edit activation is off.
		this.tssLabelPosition.Text = sPos;
	}
	void SwitchFramesUsage (EFramesUsage efu)
	{
		// Stores the new frames usage in the configuration, then shows the lyrics tab and
		// refreshes, which also updates the frames check marks.
		CurrentConfiguration.FramesUsage = efu;
		SelectTabIfNecessary (this.tbpgLyrics);
		HandleActivation (true);
	}
	
	private void ShowEquivalenceForm()
	{
		using (FormEquiv fe = new FormEquiv())
		{
			fe.ShowDialog (this);
		}
	}
	
	void HandleTabSelectionChange ()
	{
		// When the tab held in tabEdit.Tag is the properties tab, default markers are set again.
		TabPage tbpOld = tabEdit.Tag as TabPage;
		if (tbpOld == tbpgProps)
			SetDefaultMarkers();
		bool bCheckPreview = true;
		if (tabEdit.SelectedTab == tbpgLyrics)
			tbxLyrics.Focus();
		else if (tabEdit.SelectedTab == tbpgProps)
			tbxTitle.Focus();
		else if (tabEdit.SelectedTab == tbpgPreview)
			bCheckPreview = ! TryRenderCurrentLyrics();
		else if (tabEdit.SelectedTab == tbpgMacros)
			lvwMacros.Focus();
		else if (tabEdit.SelectedTab == tbpgJournal)
			lbxJournal.Focus();
		HandleActivation (bCheckPreview);
	}
	
	void HandleFont()
	{
		// The dialog starts from the current lyrics font, and a cancel leaves it unchanged.
		dlgFont.Font = tbxLyrics.Font;
		if (dlgFont.ShowDialog (this) == DialogResult.OK)
			tbxLyrics.Font = dlgFont.Font;
	}   
	
	void HandleLyricsFontChange (bool bLarger)
	{
		Font fontOrig = tbxLyrics.Font;
		// Each step scales the size by 10 percent and keeps family and style, e.g. 10pt becomes
		// 11pt or 9pt; repeated steps compound, so two larger steps from 10pt give 12.1pt.
		float cptNew = fontOrig.SizeInPoints;
		cptNew *= (bLarger)? 1.1f : 0.9f;
		Font font = new Font (fontOrig.FontFamily, cptNew, fontOrig.Style);
		tbxLyrics.Font = font;
	}
	
	void HandleColor (bool bForeground)
	{
		// One dialog serves both colours; bForeground picks which colour it starts from and which
		// one it sets.
		dlgColor.Color = (bForeground)? tbxLyrics.ForeColor : tbxLyrics.BackColor;
		if (dlgColor.ShowDialog (this) == DialogResult.OK)
		{
			if (bForeground)
				tbxLyrics.ForeColor = dlgColor.Color;
			else
				tbxLyrics.BackColor = dlgColor.Color;
		}
	}
	#endregion HandleLoad() Support

	#region HandleShown() Support
	void HandleShown()
	{
		// Runs once: the bShown flag, or a configuration already loaded, makes later calls return
		// at once.
		if (bShown || ChordEdit.HasConfiguration())
			return;
		bShown = true;
		// With no configuration file present, the form stays disabled while configuration loads
		// and the EULA is checked.
		if (! Configurator.DoesConfigurationFileExist())
		    this.Enabled = false;
		PostJournalText ("Program started.");
		PostJournalText ("Load configuration.");            
		// Explicit refreshes repaint the journal and status strip before the load blocks the UI
		// thread.
		lbxJournal.Refresh();
		UpdateStatusLabelFileText ("Loading Configuration...");
		statusStrip1.Refresh();
		// PerformSimpleAction reports loading errors itself; startup goes on to the EULA check
		// either way.
		PerformSimpleAction (new Delegator.GenericAction0 (this.HandleLoadWorker), "Loading Configuration", "Configuration Loading Error");
	    if (! VerifyEULA())
		{
		    // A disabled form ignores Close under Mono.
		    this.Enabled = true;
		    this.Close();
		    return;
		}
	    this.Enabled = true;
		statusStrip1.Refresh();
		// The timer starts only after loading, so from here HandleTimer drains the journal and
		// refreshes edit state.
		timer.Enabled = true;
		PostJournalText ("Ready.");
		lbxJournal.Refresh();
		SelectTabIfNecessary (tbpgLyrics);
		HandleMacroEvent (FormEdit.EMacroEvent.Reload);
		if (tabEdit.SelectedTab == tbpgLyrics)
			tbxLyrics.Focus();
		else if (tabEdit.SelectedTab == tbpgProps)
			tbxTitle.Focus();
		else if (tabEdit.SelectedTab == tbpgPreview)
			webBrowser1.Focus();
		else if (tabEdit.SelectedTab == tbpgMacros)
			lvwMacros.Focus();
		else if (tabEdit.SelectedTab == tbpgJournal)
			lbxJournal.Focus();
		// A file given at startup opens through LoadExampleFile; otherwise a new song is started.
		if (this.InitialFile != null)
			this.LoadExampleFile (this.InitialFile);
		else
			HandleNew();
		HandleActivation();
	}
	
	void ShowMemoryUsage()
	{
		if (ChordEdit.IsTestingMode)
		{
			// The first call records the time and shows the value; later calls update the label
			// only when at least one second has passed since the last update.
			if (dtLastMemoryDisplay == FileHelpers.DateVoid)
				dtLastMemoryDisplay = DateTime.Now;
			else
			{
				DateTime dt = DateTime.Now;
				if (((TimeSpan)(dt - dtLastMemoryDisplay)).Ticks < TimeSpan.TicksPerSecond)
					return;
				dtLastMemoryDisplay = dt;
			}
			Process Proc = System.Diagnostics.Process.GetCurrentProcess();
			{
				// Get used memory.
				float nMemory = Convert.ToSingle(Proc.WorkingSet64) / 1000000;
				this.tssLabelMemory.Text = string.Format ("{0:f2}MB", nMemory);
			}
		}
		else if (tssLabelMemory.Visible)
			tssLabelMemory.Visible = false;
	}
	/// <summary>
	/// Handles timer events to update the display
	/// </summary>
	void HandleTimer()
	{
		// cTimerEntries blocks re-entry: a tick that arrives while an earlier tick's work is still
		// running returns at once.
		if (cTimerEntries > 0)
			return;
		++cTimerEntries;
		UpdateJournal();
		HandleEditActivation();
		ShowMemoryUsage();
		--cTimerEntries;
	}
	/// <summary>
	/// Updates the journal window to show any pending journal entries
	/// </summary>
	private void UpdateJournal()
	{
		// An empty queue does nothing, so idle ticks neither reselect the last item nor re-run
		// HandleActivation.
		if (JnlQueue.Count == 0)
			return;
		while (JnlQueue.Count > 0)
		{
			JournalItem jitem = JnlQueue.Dequeue();
			lbxJournal.Items.Add (jitem);
		}

		// Selecting the last item brings the newest entry into view.
		lbxJournal.SelectedIndex = lbxJournal.Items.Count - 1;
		lbxJournal.Refresh();
		HandleActivation();
	}
	
	public void PostJournal (JournalItem jitem, bool bImmediate = false)
	{
		// Items are only queued by default; bImmediate drains the queue now instead of waiting for
		// the timer.
		JnlQueue.Enqueue (jitem);
		if (bImmediate)
			UpdateJournal();
	}
	
	/// <summary>
	/// Posts text to the journal
	/// </summary>
	/// <param name="sText"></param>
	private void PostJournalText (string sText)
	{
		JournalItem jitem = new JitemText (sText);
		PostJournal (jitem, false);
	}
	
	/// <summary>
	/// Posts the summary of substitutions to the journal
	/// </summary>
	public void PostJournalSubstitutionSummary()
	{
	    // Nothing is posted when the frames have no substitution dictionary or it is empty;
	    // otherwise each substitution is posted with its count between header and footer lines.
	    SubstitutionDictionary dictSubs = CurrentConfiguration.Frames.Substitutions;
        if (dictSubs != null && dictSubs.Count > 0)
            {
            PostJournalText ("** Summary of chord substitutions **");
            foreach (KeyValuePair<string, FrameSubsitution> kvp in dictSubs)
                {
                FrameSubsitution fs = kvp.Value;
                JournalItem jitem = new JitemSubsitution (fs, fs.Count);
                PostJournal (jitem, false);

                }
            PostJournalText ("** End Summary of chord substitutions **");
            }
	}
	/// <summary>
	/// Erases the journal file
	/// </summary>
	private void EraseJournal()
	{
		// Only the list box items are cleared; the refresh then disables the journal edit and
		// erase buttons.
		lbxJournal.Items.Clear();
		HandleActivation();
	}
	/// <summary>
	/// Snapshots and opens the journal
	/// </summary>
	private void SaveAndEditJournal()
	{
	if (lbxJournal.Items.Count == 0)
            return;
        string sError = null;    
        try
            {
			// GetTempFileName gives a unique name, and the text goes to the same name with a .txt
			// extension so the desktop opens it by that association.
			string sfnTemp = Path.GetTempFileName();
			sfnTemp = Path.ChangeExtension (sfnTemp, ".txt");
			TextWriter tw = new StreamWriter (sfnTemp);
			for (int i = 0; i < lbxJournal.Items.Count; i++)
				{
				// Entries that are not JournalItem objects are skipped.
				JournalItem jItem = lbxJournal.Items [i] as JournalItem;
				if (jItem != null)
					tw.WriteLine (jItem.ToString());
				}
			tw.Close();
			tw.Dispose();
			// The desktop opens the snapshot with the associated application.
			BrowserLauncher.BrowseFile (BrowserLauncher.EBrowser.Default, sfnTemp);
            }
        catch (Exception ex)
            {sError = ex.Message;}
        // A failure in writing the file or in launching it is shown in one message box.
        if (sError != null)
            MessageBox.Show (this, sError, "Snapshot Journal Failed");
	}
	/// <summary>
	/// Load a configuration
	/// </summary>
	private void HandleLoadWorker()
	{
		using (ChordEdit.CursorGuard())
		{
			// Configuration must load first, because the menus and font size below are read from
			// CurrentConfiguration.
			LoadConfiguration();
			LoadExamplesMenu();
			LoadHistoryMenus();
			this.tbarFontSize.Value = CurrentConfiguration.LyricsFontSize;
			// Brings the font size label in line with the value just set on the track bar.
			HandleLyricsFontSizeChange();
			SetDefaultMarkers();
		}
	}

	void HandleLyricsFontSizeChange()
	{
		int nFontSize = this.tbarFontSize.Value;
		// E.g. a track bar value of 12 shows "Font Size 12:".
		string sPrompt = string.Format ("Font Size {0}:", nFontSize);
		this.lblFontSize.Text = sPrompt;
	}
	#endregion HandleShown() Support
	
	void HandleFindStart()
	{
		// Each call toggles the find panel; the refresh syncs the menu check, and focus moves to
		// the find box only when the panel opens.
		this.pnlFind.Visible = ! this.pnlFind.Visible;
		this.HandleActivation();
		if (this.pnlFind.Visible)
			this.tbxFind.Focus();
	}
	
	void HandleClose()
	{
		// Disposes and clears the frame image list when it exists.
		if (this.imgListFrames != null)
		    FormsHelpers.DisposeAndClear (this.imgListFrames);
	}
	

	/// <summary>
	/// Handles cleanup on closing
	/// </summary>
	/// <returns></returns>
	bool HandleClosing()
	{
		// Returns false when the user cancels the save prompt, before anything is posted or saved;
		// configuration save errors are reported, but true is still returned.
		if (! ResetDirty (true))
			return false;
		PostJournalText ("Program Terminated");
		PerformSimpleAction (new Delegator.GenericAction0 (this.HandleClosingWorker), "Saving Configuration", "Configuration Saving Error ");
		return true;
	}
	/// <summary>
	/// Perform closedown
	/// </summary>
	void HandleClosingWorker()
	{
		// Child tool windows are closed and released before the configuration is saved.
		if (this.FramesForm != null)
		{
			this.FramesForm.Close();
			this.FramesForm = null;
		}
		if (this.ChordHelperForm != null)
		{
			this.ChordHelperForm.Close();
			this.ChordHelperForm = null;
		}
		if (this.ChordLibraryForm != null)
		{
			this.ChordLibraryForm.Close();
			this.ChordLibraryForm = null;
		}
		SaveConfiguration();
		// The reload handler is unsubscribed only when a configuration exists.
		if (ChordEdit.HasConfiguration())
			CurrentConfiguration.FramesDictionaryReloadedEvent -= this.HandleFramesDictionaryReloaded;
	}
	/// <summary>
	/// Show the "about" form
	/// </summary>
	void HandleAbout()
	{
		using (FormAbout fAbout = new FormAbout())
		{
			fAbout.ShowDialog (this);
		}
	}
	/// <summary>
	/// Handle registration of the document types
	/// </summary>
	void HandleApplicationRegister()
	{
		this.TryApplicationRegister();
	}
	/// <summary>
	/// handle cleanup of file registrations
	/// </summary>
	void HandleApplicationUnregister()
	{
		// Asks for confirmation before unregistering; No leaves the registration as it is.
		if (! YesNoQuestion ("Warning: performing this operation will prevent using ChordEdit icons in the Windows shell.  Are you sure?", "Unregister Document Type"))
			return;
		TryApplicationUnregister();
	}
	
	/// <summary>
	/// Trys to register the document type
	/// </summary>
	void TryApplicationRegister()
	{
		string sError = null;    
		// A false from Register and an exception both end in a single message box, with the
		// exception's message and type name included.
		try
		{
			DocumentApplication da = DocumentTypes.ApplicationTypes();
			if (! da.Register())
				sError = "Application failed to register.";
		}
		catch (Exception ex)
		{
			sError = string.Format ("Registering the application failed.  You must run this operation with adminstrator privilege ('Run as Admin') ({0}, {1})", ex.Message, ex.GetType().Name);
		}
		if (sError != null)
			MessageBox.Show (sError);
	}

	void TryApplicationUnregister()
	{
		string sError = null;    
		// Same reporting as TryApplicationRegister, but for Unregister.
		try
		{
			DocumentApplication da = DocumentTypes.ApplicationTypes();
			if (! da.Unregister())
				sError = "Application failed to unregister.";
		}
		catch (Exception ex)
		{
			sError = string.Format ("Unregistering the application failed.  You must run this operation with adminstrator privilege ('Run as Admin') ({0}, {1})", ex.Message, ex.GetType().Name);
		}
		if (sError != null)
			MessageBox.Show (sError);
	}
	
	void SetDefaultFileFormat (EDocumentType efmt)
	{
		// Sets the default document type, then refreshes so the document type controls follow.
		DocumentTypes.DefaultType = efmt;
		HandleActivation();
	}
	

	
	void AddToFileHistory (string sfn, string sfnRemove = null)
	{
		// A given sfnRemove is removed first, so a replaced path does not stay in the history; the
		// cast needs FileHistory to be a List<string>.
		if (! string.IsNullOrEmpty (sfnRemove))
		    ((List<string>)CurrentConfiguration.FileHistory).Remove (sfnRemove);
		CurrentConfiguration.FileHistory.Add (sfn);
		LoadFileHistoryMenu();
	}
	
	void AddToFolderHistory (string sfn, string sfnRemove = null)
	{
		// Same pattern as AddToFileHistory, with FolderHistory cast to FileHistoryList for the
		// add.
		if (! string.IsNullOrEmpty (sfnRemove))
		    ((List<string>)CurrentConfiguration.FolderHistory).Remove (sfnRemove);
		((FileHistoryList)CurrentConfiguration.FolderHistory).Add (sfn);
		LoadFolderHistoryMenu();
	}
	
	void HandleImportMusicXml()
	{
		this.OpenMusicXML();
	}
	/// <summary>
	/// Parse a lyrics file
	/// </summary>
	/// <param name="sfn"></param>
	/// <param name="bIsMusicXML"></param>
	void ParseLyricsFile (string sfn, bool bIsMusicXML = false)
	{
		InputChordFileParser cfp;
		cfp = new InputChordFileParser (sfn);
		// MusicXML input is parsed by ParseMusicXML and other input by Parse; either way the
		// parsed properties are applied before the lyrics text is set.
		if (bIsMusicXML)
		{
			string sMsg;
			cfp.ParseMusicXML (sfn, out sMsg);
		}
		else
		    cfp.Parse();
		this.ApplyLyricsFileProperties (cfp);
		this.tbxLyrics.Text = cfp.Lyrics;
	}
	
	void LoadLyricsFile (string sfn, bool bIsMusicXML = false)
	{
		// cFiddle brackets programmatic control changes; the decrement is in the finally so that
		// a parse exception cannot leave it raised.
		++cFiddle;
		try
		{
		// Markers are reset before parsing, so values from the previous song do not carry over.
		SetDefaultMarkers();
		this.ParseLyricsFile (sfn, bIsMusicXML);
		sfnLyrics = sfn;
		sfnLyricsFolder = Path.GetDirectoryName (sfnLyrics);
		// An imported MusicXML file keeps its folder but takes a .chl extension as the current
		// file, e.g. song.musicxml becomes song.chl.
		if (bIsMusicXML)
		{
		    sfnLyrics = Path.ChangeExtension (sfnLyrics, ".chl");
		}
		UpdateCaption();
		ResetRestore();
		// The history records the path that was opened, not the .chl name.
		AddToFileHistory (sfn, null);
		AddToFolderHistory (Path.GetDirectoryName (sfn), null);
		PostJournal (new JitemFileReference ("File opened", sfn), false);
		}
		finally
		{
		--cFiddle;
		}
		// Reached only when loading succeeded, since an exception leaves through the finally
		// block.
		SetLyricsFocus();
	}
	
	void LoadExampleFile (string sfn)
	{
		string sError = null;
		try
		{
		    // Any unsaved song is offered for saving first, with no cancel option.
		    this.ResetDirty (false);
			LoadLyricsFile (sfn, false);
			// Clearing sfnGenOutLast disables the browse commands until the next render.
			this.sfnGenOutLast = null;
			HandleActivation();
		}
		catch (Exception exp)
		{sError = exp.Message;}
		if (sError != null)
			MessageBox.Show (this, sError, "Open Lyrics File Failed");
	}
	
	/// <summary>
	/// Opens a lyrics file
	/// </summary>
	void OpenDelegate (string sPathHint = null)
	{
		dlgOpen.Filter = DocumentTypes.FilterAll();
		dlgOpen.Title = "Open Lyrics File";
		// A path hint opens the dialog in that folder with no file name; otherwise the current
		// file name and folder are offered.
		if (sPathHint != null)
		{
			dlgOpen.FileName = null;
			dlgOpen.InitialDirectory = sPathHint;
		}
		else
		{
		    dlgOpen.FileName = (sfnLyrics == null)? null : Path.GetFileName (sfnLyrics);
		    if (sfnLyricsFolder != null)
				dlgOpen.InitialDirectory = sfnLyricsFolder;
		}
		if (dlgOpen.ShowDialog(this) == DialogResult.OK)
			LoadLyricsFile (dlgOpen.FileName, false);
	}
	
	void OpenMusicXML()
	{
		dlgOpen.Filter = "Music XML (*.musicxml)|*.musicxml";
		dlgOpen.Title = "Import MusicXML File";
		dlgOpen.FileName = "*.musicxml";
		if (dlgOpen.ShowDialog(this) == DialogResult.OK)
		{
			LoadLyricsFile (dlgOpen.FileName, true);
			// The import counts as unsaved, so the user is prompted to save it as the .chl file.
			this.MarkSongDirty();
		}
	}

	bool PerformSimpleAction (Delegator.GenericAction0 dlg)
	{
		// Same as the full overload, with the default caption and message used on failure.
		return PerformSimpleAction (dlg, null, null);
	}
	
	bool PerformSimpleAction (Delegator.GenericAction0 dlg, string sCaption, string sMsg)
	{
		// Returns true when dlg ran without an exception; a null caption or message falls back to
		// defaults, e.g. a failure shows "Error: <messages>" under "ChordEdit Error".
		bool bOk = true;
		using (ChordEdit.CursorGuard())
		{
			Delegator.GenericAction0 ga = new Delegator.GenericAction0 (dlg);
			System.Exception ex = Delegator.PerformAction0 (ga);
			if (ex != null)
			{
				bOk = false;
				if (sCaption == null)
					sCaption = "ChordEdit Error";
				if (sMsg == null)
					sMsg = "Error";
				string sMessage = string.Format ("{0}: {1}", sMsg, Delegator.ExtractMessages (ex));
				MessageBox.Show (this, sMessage, sCaption);
			}
		}
		return bOk;
	}

	void MarkSongDirty()
	{
		// The caption is updated only when the flag changes from clean to dirty.
		if (bSongDirty)
			return;
		bSongDirty = true;
		UpdateCaption();
	}
	
	bool ResetDirty (bool bAllowCancel = false)
	{
		// The flag is cleared first, so every path except Cancel leaves the song clean: No
		// discards the changes and Yes saves through HandleSave. Cancel restores the flag and is
		// the only way to get false.
		bool bWasDirty = bSongDirty;
		bSongDirty = false;
		if (! bWasDirty)
			return true;
		string sQuestion = "Current song file has changed. Save it now?";
		string sCaption = "Save Song File";
		if (bAllowCancel)
		{
			DialogResult dr = FormEdit.YesNoCancelQuestion (sQuestion, sCaption);
			switch (dr)
			{
				case DialogResult.Cancel:
				    bSongDirty = bWasDirty;
				    return false;       // treat as canceled
				case DialogResult.No:
				    return true;
				default:
				    break;
			}
		}
		else
		{
			if (! FormEdit.YesNoQuestion (sQuestion, sCaption))
				return true;
		}
		this.HandleSave (false);
		return true;
	}
	
	void HandleNew ()
	{
		ResetDirty (false);
		// The new song's path becomes the default song file name in the last folder used, when
		// there is one.
		if (sfnLyricsFolder != null)
		    sfnLyrics = Path.Combine (sfnLyricsFolder, Configurator.DefaultSongFileName);
		++cFiddle;
		this.webBrowser1.Visible = false;
		this.tbxLyrics.Text = null;
		ResetRestore();
		SetKeyCombo (cbxKeyOrig, new KeyHolder (ENoteKey.Unknown));
		SetKeyCombo (cbxKeyRender, new KeyHolder (ENoteKey.Unknown));
		// The render key stays disabled until an original key is set.
		cbxKeyRender.Enabled = false;
		dtLyrics = FileHelpers.DateVoid;
		tbxTitle.Text = tbxInst.Text = tbxAddl.Text = tbxComp.Text = null;
		UpdateCaption();
		PostJournalText ("New song created.");
		sfnGenOutLast = null;
		--cFiddle;
		this.SetLyricsFocus();
		HandleActivation();
	}

	/// <summary>
	/// Performs a chord lyrics open operation.  Handles all housekeeping including
	/// clean-up of presidng properties and pre-loading file history properties
   	/// </summary>
	void HandleOpen (string sPathHint = null)
	{
		this.ResetDirty (false);
		// The dialog and load run inside PerformSimpleAction, so a load error shows as "Error
		// opening file" instead of propagating; sfnGenOutLast is cleared even when the dialog is
		// cancelled.
		Delegator.GenericAction0 ga = new Delegator.GenericAction0 (
			() => {this.OpenDelegate (sPathHint); return;}
			);
		PerformSimpleAction (ga, "Opening Files", "Error opening file");
		this.sfnGenOutLast = null;
		HandleActivation();
	}
	
	void SelectTabIfNecessary (TabPage tbpg)
	{
		if (tabEdit.SelectedTab != tbpg)
			tabEdit.SelectedTab = tbpg;
	}

	void SetLyricsFocus()
	{
		SelectTabIfNecessary (this.tbpgLyrics);
		tbxLyrics.Focus();
	}
	
	void HandleBrowseFile (EBrowseFile ebf)
	{
		string sLabel = null, sFilter = null, sCaption = "Browse file error", sError = null;
		TextBox tbox = null;
		// The first switch picks the label, filter and target text box; any other ebf leaves tbox
		// null, and the method returns.
		switch (ebf)
			{
			case EBrowseFile.StyleSheet:
				sLabel = "Browse for Style Sheet";
				sFilter = "CSS Style Sheets (*.css)|*.css";
				tbox = this.tbxStyle;
				break;

			case EBrowseFile.Template:
				sLabel = "Browse for Template";
				sFilter = "HTML Templates (*.htm)|*.htm|HTML Templates (*.html)|*.html";
				tbox = this.tbxTemplate;
				break;
			
			case EBrowseFile.Preview:
				sLabel = "Browse for Preview Folder";
				tbox =  this.tbxPreview;
				break;
			}
		if (tbox == null)
			return;
		string sFileOrig = tbox.Text;
		// Empty text is treated as null, so the dialogs start with no selection.
		if (string.IsNullOrEmpty (sFileOrig))
			sFileOrig = null;
		try
		{
			switch (ebf)
			{
			case EBrowseFile.Preview:
				this.dlgFold.Description = sLabel;
				this.dlgFold.SelectedPath = sFileOrig;
				dlgFold.ShowNewFolderButton = true;
				if (this.dlgFold.ShowDialog (this) == DialogResult.OK)
				    {
					// A chosen preview folder is kept only if VerifyCreatePreviewDirectory accepts
					// it; otherwise the box text goes back to its old value.
					if (this.VerifyCreatePreviewDirectory (this.dlgFold.SelectedPath))
					    {
						tbox.Text = this.dlgFold.SelectedPath;
						CurrentConfiguration.PreviewFolder = tbox.Text;
					    }
					else
						tbox.Text = sFileOrig;
				    }
		    	break;

			case EBrowseFile.Template:
			case EBrowseFile.StyleSheet:
				this.dlgOpen.Title = sLabel;
				if (sFilter != null)
					this.dlgOpen.Filter = sFilter;
				// CheckFileExists makes the dialog accept only existing style sheet or template
				// files.
				this.dlgOpen.CheckFileExists = true;
				if (sFileOrig != null)
				{
					string sDir = Path.GetDirectoryName (sFileOrig);
					dlgOpen.InitialDirectory = sDir;
				}
				this.dlgOpen.FileName = sFileOrig;
				if (this.dlgOpen.ShowDialog (this) == DialogResult.OK)
				    {
					tbox.Text = this.dlgOpen.FileName;
					// The chosen path is written to the matching configuration property straight
					// away.
					if (ebf == EBrowseFile.Template)
						CurrentConfiguration.TemplateFile = tbox.Text;
					else
						CurrentConfiguration.StyleSheet = tbox.Text;
				    }
				break;
			}
		}
		catch (Exception ex)
		{ sError = ex.Message; }
	  	// Errors show as "Browse file error: <message>" under the dialog's label as caption.
	  	if (sError != null)
		    {
		    sError = string.Format ("{0}: {1}", sCaption, sError);
		    MessageBox.Show (this, sError, sLabel);
		    }
		// The refresh runs on every path, so the CSS and template editor items follow the new
		// paths.
		HandleActivation();
	}
}
}
