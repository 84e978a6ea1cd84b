/*
 * Lets a user gather a set of notes, either by clicking a two-row grid of note buttons or by
 * typing a chord name, and lists the candidate chords that ChordAnalyzer scores for those notes
 * under an optional key hint. The notes label is the shared state: button clicks, Delete/Clear and
 * a parsable typed chord all write to it, and UpdateChordList reads it back to rebuild the list.
 * The cFiddle counter makes the text-box and key-combo change handlers return at once while code
 * writes to those controls. Analyses with more than one result are kept in DictResults, keyed by
 * the notes string, so they can be saved or reset. Outside code drives the form through SpellChord
 * and SelectKey and listens to ChordSelectedEvent (double-click) and SearchFramesEvent (menu).
 */
namespace ChordEdit
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using ZenraTra.Config;
    using KeyMusic;

    /// <summary>
    /// Form chord helper.
    /// </summary>
    public class FormChordHelper : Form
    {
        #region Event

        /// <summary>
        /// Handler type for ChordSelectedEvent, which receives the Name of the list item that was
        /// double-clicked.
        /// </summary>
        public delegate void ChordSelected(string sChord);

        /// <summary>
        /// Raised only when there is a subscriber and a ChordItem is selected; otherwise the
        /// double-click does nothing.
        /// </summary>
        public event ChordSelected ChordSelectedEvent;

        /// <summary>
        /// Handler type for SearchFramesEvent, which receives the Name of the selected ChordItem
        /// when the Search Frames menu is used.
        /// </summary>
        public delegate void SearchFrames(string sChord);

        public event SearchFrames SearchFramesEvent;

        #endregion

        #region Data

        /// <summary>
        /// A trailing variant mark in the typed chord is removed before parsing. Suggestions that
        /// begin with this mark are filtered out.
        /// </summary>
        private static readonly char CharVariantMark = LexicalHelpers.Token(ECharToken.VariantMark);

        /// <summary>
        /// Suggestions that begin with the split mark are dropped by FilterSuggestions.
        /// </summary>
        private static readonly char ChordSplitMark = LexicalHelpers.Token(ECharToken.ChordSplit);

        // The equivalence helper
        private EquivalenceHelper EquivHelper { get; set; }

        // Result table
        private Dictionary<string, ChordTestItem> DictResults = new Dictionary<string, ChordTestItem>();

        // Colors
        private static Color clrChordOK = Color.White;

        /// <summary>
        /// Entry box colour used when the text does not parse at all; white means it parsed into a
        /// chord.
        /// </summary>
        private static Color clrChordWontParse = Color.LightGray;

        /// <summary>
        /// Entry box colour used when the text parses but yields no Chord object.
        /// </summary>
        private static Color clrChordParseWithoutType = Color.RosyBrown;

        private ToolTip Tipper { get; set; }

        /// <summary>
        /// Reentrancy counter; it is raised before code writes to the text box or key combo and
        /// lowered afterwards, so their change handlers skip analysis in between.
        /// </summary>
        private int cFiddle;

        /// <summary>
        /// Whether ChordItems are built with scores shown; it is loaded from and saved to the
        /// options under "bShowScores".
        /// </summary>
        private bool bShowScores;

        /// <summary>
        /// Key used to spell notes and chord names; null when the blank combo entry is chosen.
        /// </summary>
        private KeyInfo KeyHintCurrent;

        /// <summary>
        /// Passed to Parser.ParseSuggestions. It keeps a suggestion only when the suggestion is
        /// non-blank and its first character is neither a note-name character nor the variant or
        /// split mark.
        /// </summary>
        protected Predicate<string> FilterSuggestions = sSuggest =>
        {
            if (string.IsNullOrWhiteSpace(sSuggest))
            {
                return false;
            }

            if (Scales.IsValidRomanNoteNameChar(sSuggest[0]) ||
                sSuggest[0] == CharVariantMark ||
                sSuggest[0] == ChordSplitMark)
            {
                return false;
            }

            return true;
        };

        /// <summary>
        /// Captured in OnLoad from the designer text of the auto-select item, so
        /// LoadEquivalenciesMenu can append a chord name to it or restore the bare title.
        /// </summary>
        private string sTitleAutoSelect;

        // Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuFile;
        private System.Windows.Forms.ToolStripMenuItem MenuFileClose;
        private System.Windows.Forms.SplitContainer SplitMain;
        private System.Windows.Forms.SplitContainer SplitUpper;
        private System.Windows.Forms.ListBox lbxChords;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.ToolStripMenuItem MenuActions;
        private System.Windows.Forms.ToolStripMenuItem MenuActionsSearchFrames;
        private System.Windows.Forms.ToolStripMenuItem menuOptions;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsShowScores;
        private System.Windows.Forms.ToolStripMenuItem MenuActionAdjustWeights;
        private System.Windows.Forms.Label lblNotes;
        private System.Windows.Forms.ToolStripMenuItem MenuFileSaveResults;
        private System.Windows.Forms.ToolStripMenuItem MenuActionsResetResults;
        private System.Windows.Forms.SplitContainer SplitLower;
        private System.Windows.Forms.TextBox tbxChordEntry;
        private System.Windows.Forms.Label lblSuggest;
        private System.Windows.Forms.ToolStripMenuItem menuActionsChordTypes;
        /// <summary>
        /// Drop-down list whose item 0 is a blank KeyComboItem(null) and whose items 1 to 12 are
        /// keys, as filled by LoadKeyHintCombo.
        /// </summary>
        private System.Windows.Forms.ToolStripComboBox cbxKeyHint;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsEquiv;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsSelect;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new <see cref="FormChordHelper"/> class.
        /// </summary>
        /// <param name="cfg">Configurator.</param>
        /// <param name="kiInitial">Optional current key.</param>
        public FormChordHelper(Configurator cfg, KeyInfo kiInitial = null)
        {
            // Set the config
            this.Config = cfg;

            // Set the parser
            this.Parser = cfg.GetCurrentChordParser();

            // Keep the key
            this.InitialKey = kiInitial;

            // Verify parser
            if (this.Parser == null)
            {
                // Thrown before InitializeComponent runs, so no controls exist when the
                // configurator returns no chord parser.
                throw new ApplicationException("FormChordHelper: no parser available.");
            }

            // Create equiv helper
            this.EquivHelper = new EquivalenceHelper();

            // Create the tooltip
            this.Tipper = new ToolTip();
            // Balloon tooltip on the chord list. ChordsSelectedIndexChanged sets its text to the
            // scoring explanation of the selected chord.
            this.Tipper.IsBalloon = true;

            // Hook up to the popup
            this.Tipper.Popup += new PopupEventHandler(this.Tipper_Popup);

            // Designer setup runs last; it also hooks the Load and FormClosing handlers.
            this.InitializeComponent();
        }

        /// <summary>
        /// Tooltip popup.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void Tipper_Popup(object sender, PopupEventArgs e)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the configurator.
        /// </summary>
        protected Configurator Config { get; set; }

        /// <summary>
        /// Gets or sets the parser.
        /// </summary>
        protected ChordParser Parser { get; set; }

        /// <summary>
        /// Gets or sets the optionalkey to initialize.
        /// </summary>
        protected KeyInfo InitialKey { get; set; }

        #endregion

        #region Overrides

        /// <summary>
        /// Button creation uses pnlButtons' size after designer layout. The key combo is filled
        /// under cFiddle, which sets KeyHintCurrent directly. base.OnLoad then raises Load, which
        /// runs FormChordHelper_Load.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Do before base onload (else no database loaded etc).
            this.sTitleAutoSelect = this.menuOptionsSelect.Text;

            // Creates the fourteen grid buttons; see CreateNoteButtonArray.
            this.CreateNoteButtonArray();
            this.LoadKeyHintCombo(this.InitialKey);
            // Clears the designer placeholder text so it is not read as notes by GetCurrentNotes
            // or UpdateChordList.
            this.lblNotes.Text = null;

            base.OnLoad(e);

            // Starts the entry box in the "parsed" colour while it is still empty.
            this.tbxChordEntry.BackColor = clrChordOK;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
        }

        /// <summary>
        /// Close menu command.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void MenuFileClose_Click(object sender, EventArgs e)
        {
            // Close this box
            this.Close();
        }

        /// <summary>
        /// Respond to a note button click.
        /// </summary>
        /// <param name="sender">Source.</param>
        /// <param name="e">Event args.</param>
        /// <remarks>Can be note name, Delete or Clear.</remarks>
        private void ButtonArray_Click(object sender, EventArgs e)
        {
            // Tags come from CreateNoteButtonArray: a string note name for note buttons, an
            // EButtonSpecial value for Del and Clear.
            Button btn = sender as Button;

            // Note name?
            if (btn.Tag is string)
            {
                // Appends the note unless it is already in the label.
                this.HandleNoteButtonClick((string)btn.Tag);
            }
            else
            {
                // Cast is valid because every non-string tag set on these buttons is an
                // EButtonSpecial.
                this.HandleSpecialButtonClick((EButtonSpecial)btn.Tag);
            }
        }

        /// <summary>
        /// Respond to chord selection.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void lbxChords_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Updates the tooltip explanation and the menu enable states for the new selection.
            this.ChordsSelectedIndexChanged();
        }

        private void lbxChords_DoubleClick(object sender, EventArgs e)
        {
            // Hands the selected chord's name to the subscriber, if any.
            this.RaiseChordSelectedEvent();
        }

        /// <summary>
        /// Mouse up.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void lbxChords_MouseUp(object sender, MouseEventArgs e)
        {
            // Show menu for right button
            if (e.Button != MouseButtons.Right)
            {
                // Only a right-button release opens the scoring dialog; it acts on the current
                // selection, not the item under the pointer.
                return;
            }

            this.HandleShowChordScoring();
        }

        /// <summary>
        /// Search frames menu click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void MenuActionsSearchFrames_Click(object sender, EventArgs e)
        {
            // Raises SearchFramesEvent for the selected chord.
            this.HandleSearchFrames();
        }

        private void menuOptionsShowScores_Click(object sender, EventArgs e)
        {
            // Invert
            this.bShowScores = !this.bShowScores;
            // The menu check mark mirrors the flag. Rebuilding the list recreates every ChordItem
            // with the new flag.
            this.menuOptionsShowScores.Checked = this.bShowScores;

            // Refresh chord names
            this.UpdateChordList();
        }

        /// <summary>
        /// Modal weights dialog. After it closes, the chord list is rebuilt so it reflects any
        /// changes made in the dialog.
        /// </summary>
        private void MenuActionAdjustWeights_Click(object sender, EventArgs e)
        {
            // This is a modal dialog.
            using (FormChordWeights fcr = new FormChordWeights(this.Config))
            {
                // Only action is closing.
                fcr.ShowDialog();
            }

            // Update display
            this.UpdateChordList();
            // Refreshes enable states after the rebuild, which may have added a result entry.
            this.HandleActivation();
        }

        /// <summary>
        /// Reset results menu click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void MenuActionsResetResults_Click(object sender, EventArgs e)
        {
            // Empties DictResults, which disables Reset and Save.
            this.ResetResults();
        }

        private void MenuFileSaveResults_Click(object sender, EventArgs e)
        {
            // Writes all collected results and reports any failure in a message box.
            this.SaveResults();
        }

        /// <summary>
        /// Runs full analysis on each edit made by the user.
        /// </summary>
        private void tbxChordEntry_TextChanged(object sender, EventArgs e)
        {
            // Filter when code generated
            if (this.cFiddle > 0)
            {
                // Code writes made inside a cFiddle section end here without reanalysis.
                return;
            }

            this.HandleAnalyzeChord();
        }

        /// <summary>
        /// Chord types.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void menuActionsChordTypes_Click(object sender, EventArgs e)
        {
            this.ShowChordTypesForm();
        }

        /// <summary>
        /// Runs when the key choice changes and re-spells the notes under the new key.
        /// </summary>
        private void cbxKeyHint_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Filter when code generated
            if (this.cFiddle > 0)
            {
                // Skipped while LoadKeyHintCombo fills and selects items.
                return;
            }

            this.HandleKeyComboIndexChanged();
        }

        private void menuOptions_DropDownOpening(object sender, EventArgs e)
        {
            // Rebuilt each time Options opens, so the entries match the text currently in the
            // entry box.
            this.LoadEquivalenciesMenu();
        }

        private void menuOptionsSelect_Click(object sender, EventArgs e)
        {
            // Replaces the entry text with the corrected name stored in the item's Tag.
            this.ApplyAutoSelectChord();
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="disposing">Managed.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only for managed disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Code gen disable.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.MenuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuFileSaveResults = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuActions = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuActionsSearchFrames = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuActionAdjustWeights = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuActionsResetResults = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsChordTypes = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsShowScores = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsEquiv = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.cbxKeyHint = new System.Windows.Forms.ToolStripComboBox();
            this.SplitMain = new System.Windows.Forms.SplitContainer();
            this.SplitUpper = new System.Windows.Forms.SplitContainer();
            this.lblNotes = new System.Windows.Forms.Label();
            this.lbxChords = new System.Windows.Forms.ListBox();
            this.SplitLower = new System.Windows.Forms.SplitContainer();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.lblSuggest = new System.Windows.Forms.Label();
            this.tbxChordEntry = new System.Windows.Forms.TextBox();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitMain)).BeginInit();
            this.SplitMain.Panel1.SuspendLayout();
            this.SplitMain.Panel2.SuspendLayout();
            this.SplitMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitUpper)).BeginInit();
            this.SplitUpper.Panel1.SuspendLayout();
            this.SplitUpper.Panel2.SuspendLayout();
            this.SplitUpper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitLower)).BeginInit();
            this.SplitLower.Panel1.SuspendLayout();
            this.SplitLower.Panel2.SuspendLayout();
            this.SplitLower.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
            this.MenuFile,
            this.MenuActions,
            this.menuOptions,
            this.cbxKeyHint});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(797, 37);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuFile
            // 
            this.MenuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
            this.MenuFileClose,
            this.MenuFileSaveResults});
            this.MenuFile.Name = "MenuFile";
            this.MenuFile.Size = new System.Drawing.Size(50, 33);
            this.MenuFile.Text = "File";
            // 
            // MenuFileClose
            // 
            this.MenuFileClose.Name = "MenuFileClose";
            this.MenuFileClose.ShortcutKeys = System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Alt;
            this.MenuFileClose.Size = new System.Drawing.Size(184, 30);
            this.MenuFileClose.Text = "Close";
            this.MenuFileClose.Click += new System.EventHandler(this.MenuFileClose_Click);
            // 
            // MenuFileSaveResults
            // 
            this.MenuFileSaveResults.Name = "MenuFileSaveResults";
            this.MenuFileSaveResults.Size = new System.Drawing.Size(184, 30);
            this.MenuFileSaveResults.Text = "Save Results";
            this.MenuFileSaveResults.Click += new System.EventHandler(this.MenuFileSaveResults_Click);
            // 
            // MenuActions
            // 
            this.MenuActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
            this.MenuActionsSearchFrames,
            this.MenuActionAdjustWeights,
            this.MenuActionsResetResults,
            this.menuActionsChordTypes});
            this.MenuActions.Name = "MenuActions";
            this.MenuActions.Size = new System.Drawing.Size(83, 33);
            this.MenuActions.Text = "Actions";
            // 
            // MenuActionsSearchFrames
            // 
            this.MenuActionsSearchFrames.Name = "MenuActionsSearchFrames";
            this.MenuActionsSearchFrames.ShortcutKeys = System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Alt;
            this.MenuActionsSearchFrames.Size = new System.Drawing.Size(279, 30);
            this.MenuActionsSearchFrames.Text = "Search Frames";
            this.MenuActionsSearchFrames.Click += new System.EventHandler(this.MenuActionsSearchFrames_Click);
            // 
            // MenuActionAdjustWeights
            // 
            this.MenuActionAdjustWeights.Name = "MenuActionAdjustWeights";
            this.MenuActionAdjustWeights.ShortcutKeys = System.Windows.Forms.Keys.W | System.Windows.Forms.Keys.Alt;
            this.MenuActionAdjustWeights.Size = new System.Drawing.Size(279, 30);
            this.MenuActionAdjustWeights.Text = "Adjust Weights...";
            this.MenuActionAdjustWeights.Click += new System.EventHandler(this.MenuActionAdjustWeights_Click);
            // 
            // MenuActionsResetResults
            // 
            this.MenuActionsResetResults.Name = "MenuActionsResetResults";
            this.MenuActionsResetResults.Size = new System.Drawing.Size(279, 30);
            this.MenuActionsResetResults.Text = "Reset Results";
            this.MenuActionsResetResults.Click += new System.EventHandler(this.MenuActionsResetResults_Click);
            // 
            // menuActionsChordTypes
            // 
            this.menuActionsChordTypes.Name = "menuActionsChordTypes";
            this.menuActionsChordTypes.Size = new System.Drawing.Size(279, 30);
            this.menuActionsChordTypes.Text = "Chord Types...";
            this.menuActionsChordTypes.Click += new System.EventHandler(this.menuActionsChordTypes_Click);
            // 
            // menuOptions
            // 
            this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
            this.menuOptionsShowScores,
            this.menuOptionsEquiv,
            this.menuOptionsSelect});
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.Size = new System.Drawing.Size(88, 33);
            this.menuOptions.Text = "Options";
            this.menuOptions.DropDownOpening += new System.EventHandler(this.menuOptions_DropDownOpening);
            // 
            // menuOptionsShowScores
            // 
            this.menuOptionsShowScores.Name = "menuOptionsShowScores";
            this.menuOptionsShowScores.ShortcutKeys = System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Alt;
            this.menuOptionsShowScores.Size = new System.Drawing.Size(324, 30);
            this.menuOptionsShowScores.Text = "Show Scores";
            this.menuOptionsShowScores.Click += new System.EventHandler(this.menuOptionsShowScores_Click);
            // 
            // menuOptionsEquiv
            // 
            this.menuOptionsEquiv.Name = "menuOptionsEquiv";
            this.menuOptionsEquiv.Size = new System.Drawing.Size(324, 30);
            this.menuOptionsEquiv.Text = "Equivalent Chord Names";
            // 
            // menuOptionsSelect
            // 
            this.menuOptionsSelect.Name = "menuOptionsSelect";
            this.menuOptionsSelect.ShortcutKeys = System.Windows.Forms.Keys.E | System.Windows.Forms.Keys.Alt;
            this.menuOptionsSelect.Size = new System.Drawing.Size(324, 30);
            this.menuOptionsSelect.Text = "Auto-select equivalent: ";
            this.menuOptionsSelect.Click += new System.EventHandler(this.menuOptionsSelect_Click);
            // 
            // cbxKeyHint
            // 
            this.cbxKeyHint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxKeyHint.Name = "cbxKeyHint";
            this.cbxKeyHint.Size = new System.Drawing.Size(121, 33);
            this.cbxKeyHint.SelectedIndexChanged += new System.EventHandler(this.cbxKeyHint_SelectedIndexChanged);
            // 
            // SplitMain
            // 
            this.SplitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitMain.IsSplitterFixed = true;
            this.SplitMain.Location = new System.Drawing.Point(0, 37);
            this.SplitMain.Name = "SplitMain";
            this.SplitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SplitMain.Panel1
            // 
            this.SplitMain.Panel1.Controls.Add(this.SplitUpper);
            // 
            // SplitMain.Panel2
            // 
            this.SplitMain.Panel2.Controls.Add(this.SplitLower);
            this.SplitMain.Size = new System.Drawing.Size(797, 614);
            this.SplitMain.SplitterDistance = 308;
            this.SplitMain.TabIndex = 1;
            // 
            // SplitUpper
            // 
            this.SplitUpper.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SplitUpper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitUpper.Location = new System.Drawing.Point(0, 0);
            this.SplitUpper.Name = "SplitUpper";
            this.SplitUpper.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SplitUpper.Panel1
            // 
            this.SplitUpper.Panel1.Controls.Add(this.lblNotes);
            // 
            // SplitUpper.Panel2
            // 
            this.SplitUpper.Panel2.Controls.Add(this.lbxChords);
            this.SplitUpper.Size = new System.Drawing.Size(797, 308);
            this.SplitUpper.SplitterDistance = 35;
            this.SplitUpper.TabIndex = 0;
            // 
            // lblNotes
            // 
            this.lblNotes.BackColor = System.Drawing.Color.Linen;
            this.lblNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNotes.Location = new System.Drawing.Point(0, 0);
            this.lblNotes.Name = "lblNotes";
            this.lblNotes.Size = new System.Drawing.Size(795, 33);
            this.lblNotes.TabIndex = 0;
            this.lblNotes.Text = "T E S T";
            this.lblNotes.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbxChords
            // 
            this.lbxChords.BackColor = System.Drawing.Color.LemonChiffon;
            this.lbxChords.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxChords.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbxChords.FormattingEnabled = true;
            this.lbxChords.ItemHeight = 40;
            this.lbxChords.Location = new System.Drawing.Point(0, 0);
            this.lbxChords.Name = "lbxChords";
            this.lbxChords.Size = new System.Drawing.Size(795, 267);
            this.lbxChords.TabIndex = 0;
            this.lbxChords.SelectedIndexChanged += new System.EventHandler(this.lbxChords_SelectedIndexChanged);
            this.lbxChords.DoubleClick += new System.EventHandler(this.lbxChords_DoubleClick);
            this.lbxChords.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbxChords_MouseUp);
            // 
            // SplitLower
            // 
            this.SplitLower.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitLower.Location = new System.Drawing.Point(0, 0);
            this.SplitLower.Name = "SplitLower";
            this.SplitLower.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SplitLower.Panel1
            // 
            this.SplitLower.Panel1.Controls.Add(this.pnlButtons);
            // 
            // SplitLower.Panel2
            // 
            this.SplitLower.Panel2.Controls.Add(this.lblSuggest);
            this.SplitLower.Panel2.Controls.Add(this.tbxChordEntry);
            this.SplitLower.Size = new System.Drawing.Size(797, 302);
            this.SplitLower.SplitterDistance = 220;
            this.SplitLower.TabIndex = 0;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(797, 220);
            this.pnlButtons.TabIndex = 0;
            // 
            // lblSuggest
            // 
            this.lblSuggest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSuggest.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSuggest.Location = new System.Drawing.Point(0, 48);
            this.lblSuggest.Name = "lblSuggest";
            this.lblSuggest.Size = new System.Drawing.Size(797, 30);
            this.lblSuggest.TabIndex = 1;
            this.lblSuggest.Text = "Or type a chord to spell";
            this.lblSuggest.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tbxChordEntry
            // 
            this.tbxChordEntry.Dock = System.Windows.Forms.DockStyle.Top;
            this.tbxChordEntry.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxChordEntry.Location = new System.Drawing.Point(0, 0);
            this.tbxChordEntry.Name = "tbxChordEntry";
            this.tbxChordEntry.Size = new System.Drawing.Size(797, 48);
            this.tbxChordEntry.TabIndex = 0;
            this.tbxChordEntry.TextChanged += new System.EventHandler(this.tbxChordEntry_TextChanged);
            // 
            // FormChordHelper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(14F, 29F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(797, 651);
            this.Controls.Add(this.SplitMain);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChordHelper";
            this.Text = "Chord Helper";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormChordHelper_FormClosing);
            this.Load += new System.EventHandler(this.FormChordHelper_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.SplitMain.Panel1.ResumeLayout(false);
            this.SplitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitMain)).EndInit();
            this.SplitMain.ResumeLayout(false);
            this.SplitUpper.Panel1.ResumeLayout(false);
            this.SplitUpper.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitUpper)).EndInit();
            this.SplitUpper.ResumeLayout(false);
            this.SplitLower.Panel1.ResumeLayout(false);
            this.SplitLower.Panel2.ResumeLayout(false);
            this.SplitLower.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitLower)).EndInit();
            this.SplitLower.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Load.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void FormChordHelper_Load(object sender, EventArgs e)
        {
            // Init options
            // Get config
            this.bShowScores = ((UtilitySerializer)ChordEdit.CurrentConfiguration).Options.GetBoolean("bShowScores", this);
            // The menu check mark follows the stored option.
            this.menuOptionsShowScores.Checked = this.bShowScores;

            // Mono draws no label text unless the box is taller than the font (Windows clips it), and
            // font scaling can leave the notes box too short.
            this.SplitUpper.SplitterDistance += Math.Max(0, this.lblNotes.Font.Height + 1 - this.lblNotes.Height);
        }

        /// <summary>
        /// Closing.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void FormChordHelper_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save options
            ((UtilitySerializer)ChordEdit.CurrentConfiguration).Options.Save("bShowScores", this.bShowScores, this);
        }

        /// <summary>
        /// Activate.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnActivated(EventArgs e)
        {
            // Runs on every activation of the form, not only the first one.
            base.OnActivated(e);

            // Without advanced features, the save, weights, reset and chord-types items and the
            // whole Options menu are both disabled and hidden.
            if (!this.Config.AllowAdvancedFeatures)
            {
                // Disable dev-only items
                this.MenuFileSaveResults.Enabled = false;
                this.MenuFileSaveResults.Visible = false;

                this.MenuActionAdjustWeights.Enabled = false;
                this.MenuActionAdjustWeights.Visible = false;

                this.MenuActionsResetResults.Enabled = false;
                this.MenuActionsResetResults.Visible = false;

                // Shouldn't be in main menu at all really
                this.menuOptions.Enabled = false;
                this.menuOptions.Visible = false;

                this.menuActionsChordTypes.Enabled = false;
                this.menuActionsChordTypes.Visible = false;
            }

            // Re-analyzes the current entry text on each activation, which also refreshes the
            // colour and suggestions.
            this.HandleAnalyzeChord();

            // Upate menu based on state
            this.HandleActivation();
        }

        /// <summary>
        /// Enter.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnEnter(EventArgs e)
        {
            // Refreshes menu enable states when focus enters the form.
            base.OnEnter(e);

            this.HandleActivation();
        }

        /// <summary>
        /// Menu handling.
        /// </summary>
        private void HandleActivation()
        {
            // Try update main.
            this.MenuActionsSearchFrames.Enabled = FormFrames.CurrentFormFrames != null && this.lbxChords.SelectedItems.Count > 0;

            // Reset and Save need at least one recorded result.
            this.MenuActionsResetResults.Enabled = this.DictResults.Keys.Count > 0;
            this.MenuFileSaveResults.Enabled = this.DictResults.Keys.Count > 0;

            // Empty entry text always shows the "parsed" colour, whatever colour the last analysis
            // left.
            if (string.IsNullOrWhiteSpace(this.tbxChordEntry.Text))
            {
                this.tbxChordEntry.BackColor = clrChordOK;
            }
        }

        /// <summary>
        /// Clear.
        /// </summary>
        private void ResetResults()
        {
            // Clears every recorded analysis, then updates the menus.
            this.DictResults.Clear();
            this.HandleActivation();
        }

        /// <summary>
        /// Save.
        /// </summary>
        private void SaveResults()
        {
            // Stays null on success, so the message box appears only when an exception was caught.
            string sError = null;

            try
            {
                ChordTester ct = new ChordTester();
                // Copies every recorded ChordTestItem, in dictionary order, into a fresh tester.
                ct.Items = new List<ChordTestItem>();

                foreach (ChordTestItem cti in this.DictResults.Values)
                {
                    ct.Items.Add(cti);
                }

                // Save is called with null for its argument.
                ct.Save(null);
            }
            catch (Exception e)
            {
                // Only the exception message is kept. It is shown both in the body and as the
                // caption.
                sError = e.Message;
            }

            // Let user know what happened
            if (sError != null)
            {
                MessageBox.Show(this, string.Format("Results saving error: {0}", sError), sError);
            }

            // Set current state
            this.HandleActivation();
        }

        /// <summary>
        /// Get from the lbl.
        /// </summary>
        /// <returns>The note string.</returns>
        private List<string> GetCurrentNotes()
        {
            // Splits the label on single spaces and drops empty pieces, so " C E  G" gives [C, E,
            // G]; the leading space left by HandleNoteButtonClick is discarded.
            string[] astr = this.lblNotes.Text.Split(' ');
            List<string> lstr = new List<string>();

            foreach (string str in astr)
            {
                if (!string.IsNullOrWhiteSpace(str))
                {
                    lstr.Add(str);
                }
            }

            return lstr;
        }

        /// <summary>
        /// Concatenate.
        /// </summary>
        /// <param name="lsts">The list of strings.</param>
        /// <returns>Just them a string list in a string.</returns>
        private string Concat(List<string> lsts)
        {
            // Joins with single spaces and no leading or trailing space; an empty list gives an
            // empty string.
            StringBuilder sb = new StringBuilder();

            foreach(string s in lsts)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }

                sb.Append(s);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Write the lbl.
        /// </summary>
        /// <param name="s">Notes to set.</param>
        private void SetCurrentNotes(string s)
        {
            // Raw notes (from user input most likely)?
            if (s != null)
            {
                // Null or blank text is stored unchanged, and no spelling conversion is done.
                if (!string.IsNullOrWhiteSpace(s))
                {
                    // With a key hint, the notes are parsed into a NoteList and each one is
                    // renamed by the key, so the spelling follows the chosen key.
                    if (this.KeyHintCurrent != null)
                    {
                        var nl = new NoteList(s);
                        var lsts = nl.ConvertAll(n => this.KeyHintCurrent.NoteName(n));
                        s = this.Concat(lsts);
                    }
                }
            }

            // Set
            this.lblNotes.Text = s;

            // Update
            this.UpdateChordList();
        }

        /// <summary>
        /// Reset with cleanup.
        /// </summary>
        private void ResetCurrentNotes()
        {
            // Feeds the label text back through SetCurrentNotes, which re-spells it for the
            // current key and rebuilds the chord list.
            this.SetCurrentNotes(this.lblNotes.Text);
        }

        /// <summary>
        /// List overload; it joins the notes with spaces and then takes the string path.
        /// </summary>
        private void SetCurrentNotes(List<string> lstnotes)
        {
            this.SetCurrentNotes(this.Concat(lstnotes));
        }

        /// <summary>
        /// Handle note to lbl.
        /// </summary>
        /// <param name="sNote">Note to add.</param>
        private void HandleNoteButtonClick(string sNote)
        {
            // Get
            string s = this.lblNotes.Text;

            // Null?
            if (s == null)
            {
                // A null label is treated as empty before the append.
                s = string.Empty;
            }

            // Break down
            List<string> lsts = this.GetCurrentNotes();

            // Duplicate?
            if (lsts.Contains(sNote))
            {
                // Exact string match against the current tokens, so clicking a note already
                // present changes nothing.
                return;
            }

            // Append
            string snew = s + " " + sNote.Trim();

            // Set
            this.SetCurrentNotes(snew);
        }

        /// <summary>
        /// Handle Clear/Delete Buttons.
        /// </summary>
        /// <param name="ebs">Which button.</param>
        private void HandleSpecialButtonClick(EButtonSpecial ebs)
        {
            // Only Clear and Delete have cases; any other value does nothing.
            switch(ebs)
            {
                case EButtonSpecial.Clear:
                    // Empties the notes and the chord list.
                    this.SetCurrentNotes(string.Empty);
                    // This write is not inside a cFiddle section, so TextChanged runs
                    // HandleAnalyzeChord on the empty text and refreshes suggestions.
                    this.tbxChordEntry.Text = string.Empty;
                    break;

                case EButtonSpecial.Delete:
                    // Delete works on the token list, so it removes a whole note name rather than
                    // one character.
                    List<string> lsts = this.GetCurrentNotes();

                    // No notes?
                    if (lsts.Count < 1)
                    {
                        // With no notes, Delete does nothing.
                        return;
                    }

                    // Remove last note
                    lsts.RemoveAt(lsts.Count - 1);
                    // Rejoins the remaining notes, re-spells them for the key and rebuilds the
                    // list.
                    this.SetCurrentNotes(lsts);
                    break;
            }
        }

        /// <summary>
        /// Handle verbose analysis.
        /// </summary>
        private void HandleShowChordScoring()
        {
            // Needs a selection; the dialog receives the selected item and the current notes.
            if (this.lbxChords.SelectedIndices.Count < 1)
            {
                return;
            }

            // Item
            ChordItem ci = this.lbxChords.SelectedItem as ChordItem;

            List<string> lsts = this.GetCurrentNotes();

            // Modal
            using (var v = new FormChordInfo(ci, lsts))
            {
                // Modal dialog owned by this form; it is disposed when closed.
                v.ShowDialog(this);
            }
        }

        /// <summary>
        /// Raise event.
        /// </summary>
        private void RaiseChordSelectedEvent()
        {
            // No subscriber means no event; this check comes before the selection checks.
            if (this.ChordSelectedEvent == null)
            {
                return;
            }

            if (this.lbxChords.SelectedIndices.Count < 1)
            {
                return;
            }

            // Item
            ChordItem ci = this.lbxChords.SelectedItem as ChordItem;
            // Guards against an item that is not a ChordItem.
            if (ci == null)
            {
                return;
            }

            // Broadcast
            this.ChordSelectedEvent(ci.Name);
        }

        /// <summary>
        /// Search frames.
        /// </summary>
        private void HandleSearchFrames()
        {
            // Same guards as RaiseChordSelectedEvent: a subscriber, a selection, and a ChordItem.
            if (this.SearchFramesEvent == null)
            {
                return;
            }

            if (this.lbxChords.SelectedIndices.Count < 1)
            {
                return;
            }

            // Item
            ChordItem ci = this.lbxChords.SelectedItem as ChordItem;
            if (ci == null)
            {
                return;
            }

            // Broadcast
            this.SearchFramesEvent(ci.Name);
        }

        /// <summary>
        /// Valid note names means populate chord list.
        /// </summary>
        private void UpdateChordList()
        {
            // Always wipe
            this.Tipper.SetToolTip(this.lbxChords, null);
            // The tooltip and items are cleared before the early returns, so empty or unparsable
            // notes leave an empty list.
            this.lbxChords.Items.Clear();

            // Get chord names
            string sNotes = this.lblNotes.Text.Trim();
            // Empty or blank label means no analysis, and DictResults is left unchanged.
            if (string.IsNullOrEmpty(sNotes))
            {
                return;
            }

            // Parse out the note names
            List<string> lstrNoteNames = Scales.ParseNoteNames(sNotes);
            if (lstrNoteNames == null)
            {
                // When note names cannot be parsed, the list stays empty.
                return;
            }

            // The typed chord name is used below to reselect the matching result after the list is
            // rebuilt.
            string sCurrentChordName = this.tbxChordEntry.Text;

            // Block painting
            this.lbxChords.BeginUpdate();

            // Analyzer result of largest chord if any
            var lstRes = ChordAnalyzer.AnalyzeAndScore(lstrNoteNames, this.KeyHintCurrent);

            // Collects one TestItem per result for DictResults.
            TestItemList til = new TestItemList();

            // Stays at -1 unless some result's name equals the entry text.
            int iSelect = -1;
            int i = 0;

            foreach (var cres in lstRes)
            {
                // The name is spelled with the current key, the same way the entry text is
                // compared.
                string sChordName = cres.Result.Name(this.KeyHintCurrent);

                // Save everything for sensitivity testing
                til.Add(new TestItem(cres));

                this.lbxChords.Items.Add(new ChordItem(cres, this.bShowScores));

                // Only the first matching result is chosen; later duplicates are ignored.
                if ((sCurrentChordName == sChordName) && (iSelect < 0))
                {
                    iSelect = i;
                }

                i++;
            }

            // Refresh display
            this.lbxChords.EndUpdate();

            // Record all scores, but not unique chord sequences
            if (til.Count > 1)
            {
                // Recorded only when there are two or more results. A later analysis of the same
                // notes string overwrites the earlier entry.
                ChordTestItem cti = new ChordTestItem(sNotes, til, this.KeyHintCurrent);
                this.DictResults[sNotes] = cti;
            }

            // If prior last, prior now, select it again
            if (iSelect >= 0)
            {
                // Setting the index raises SelectedIndexChanged, which shows the tooltip
                // explanation for the reselected chord.
                this.lbxChords.SelectedIndex = iSelect;
            }

            // Enable save
            this.HandleActivation();
        }

        /// <summary>
        /// Called by driver, external to form.
        /// </summary>
        /// <param name="sChord">Chord to spell into text box.</param>
        /// <param name="ki">Optional key hint to choose.</param>
        public void SpellChord(string sChord, KeyInfo ki = null)
        {
            // Select key combo if specified
            if (ki != null)
            {
                // The key is selected first. That raises the combo handler, which sets
                // KeyHintCurrent before the text write below triggers analysis.
                this.SelectKeyHintCombo(ki);
            }

            // Causes analysis
            this.tbxChordEntry.Text = sChord;
        }

        /// <summary>
        /// Called by driver.
        /// </summary>
        /// <param name="ki">The key to apply.</param>
        public void SelectKey(KeyInfo ki)
        {
            // Select key combo if specified
            if (ki != null)
            {
                // A null key leaves the current selection as it is.
                this.SelectKeyHintCombo(ki);
            }
        }

        /// <summary>
        /// Create explanation text box.
        /// </summary>
        /// <param name="chditm">Item to analyze.</param>
        /// <returns>Text.</returns>
        private string ChoiceExplanation(ChordItem chditm)
        {
            // A null item gives null, which clears the tooltip.
            if (chditm == null)
            {
                return null;
            }

            var sb = new StringBuilder();
            // Header line with the display name and the analyzer result. ScoreChord then appends
            // the scoring details to the same builder.
            sb.AppendFormat("Chord is {0} ({1}).\r\n", chditm.Name, chditm.Result.Result);

            ChordAnalyzer.ScoreChord(chditm.ScoreInfo, sb);

            return sb.ToString();
        }

        /// <summary>
        /// Try and analyze it. This works when just a bunch of names are in the lbl but
        /// not in the tbx. This is the case when the user cliks on buttons.
        /// </summary>
        private void ChordsSelectedIndexChanged()
        {
            // Tool tips
            string sdesc = null;

            // Set this guy
            ChordItem chditm = this.lbxChords.SelectedItem as ChordItem;
            // A selection that is not a ChordItem, or no selection at all, leaves sdesc null.
            if (chditm != null)
            {
                sdesc = this.ChoiceExplanation(chditm);
            }

            // Passing null removes the tooltip from the list.
            this.Tipper.SetToolTip(this.lbxChords, sdesc);

            // The Search Frames enable state depends on the selection, so it is refreshed here.
            this.HandleActivation();
        }

        /// <summary>
        /// Populates the chord list on change of input or key name. Scores chords based on
        /// root = bass etc. and displays score in list item.
        /// <p/>
        /// Separates name into chord symbol and fiddle character at end and attempts to match
        /// stored strings. Also tries to parse for new chords. Cursor stays after type-in for
        /// one pass of this method.
        /// </summary>
        protected void HandleAnalyzeChord()
        {
            // Scratch
            Color clr = clrChordOK;

            // Input
            string sChord = string.IsNullOrWhiteSpace(this.tbxChordEntry.Text) ? string.Empty : this.tbxChordEntry.Text.Trim();

            // Look for fiddle char
            bool bDip = false;
            // Example: "G7" followed by the variant mark sets bDip and leaves "G7" to parse; text
            // without the mark leaves bDip false.
            if (!string.IsNullOrWhiteSpace(sChord))
            {
                if (bDip = sChord[sChord.Length - 1] == CharVariantMark)
                {
                    // Remove fiddle char
                    sChord = sChord.Substring(0, sChord.Length - 1);
                }
            }

            // Clear suggestion list
            this.Parser.ResetSuggestions();

            Chord ch = null;
            // Three outcomes decide the colour: not parsable gives grey, parsable with no Chord
            // gives rosy brown, and a Chord leaves white. The parser's suggestions are reset
            // before this call and read after it.
            bool fParsable = ParsedGroup.VerifyParsability(sChord, out ch);

            // OK to get suggestions now
            List<string> lstrSuggestions = this.Parser.ParseSuggestions(this.FilterSuggestions);

            // Some test coverage
            if (!fParsable)
            {
                // Grey marks text that does not parse at all.
                clr = clrChordWontParse;
            }
            else if (ch == null)
            {
                // Rosy brown marks text that parses but gives no Chord.
                clr = clrChordParseWithoutType;
            }
            else
            {
                // Only get root here
                if (ch.Type != null)
                {
                    // A typed chord with a known type replaces the label notes with its type's
                    // note list from its root. Notes built from buttons are overwritten.
                    string sNotes = ch.Type.GetNoteList(ch.RootNote).ToString();
                    this.lblNotes.Text = sNotes;

                    // Rebuilds the list from the new notes. The entry text is then used to
                    // reselect the matching chord.
                    this.UpdateChordList();
                }
                else
                {
                    // Valid chord but not in our type list.
                }
            }

            // Restore fiddle character
            if (bDip)
            {
                // Writes the trimmed text without the trailing mark back into the box under
                // cFiddle, so TextChanged does not reanalyze. The caret is put at the end; "G7"
                // plus the mark becomes "G7" with the caret after the 7.
                this.cFiddle++;
                this.tbxChordEntry.Text = sChord;
                this.tbxChordEntry.SelectionStart = sChord.Length;
                this.cFiddle--;
            }

            // Suggestion text
            StringBuilder sb = new StringBuilder();

            // This prefix appears only when the text parsed but gave no Chord.
            if (fParsable && (ch == null))
            {
                sb.Append("Sorry. Chord name parses but no matching chord type. Suggestions: ");
            }

            // Empty input is introduced as a list of starting tokens; otherwise as suggestions.
            string sEntering = (string.IsNullOrWhiteSpace(sChord) ? "Enter chord name starting with: " : "Suggestions: ");
            // Remembers the length after the optional prefix. The first suggestion is preceded by
            // sEntering and later ones by ", ", giving for example "Suggestions: x, y".
            int idxLen = sb.Length; // If no change, add none indicator

            foreach (string sSuggest in lstrSuggestions)
            {
                if (sb.Length == idxLen)
                {
                    sb.Append(sEntering);
                }
                else
                {
                    sb.Append(", ");
                }

                sb.Append(sSuggest);
            }

            if (idxLen == sb.Length)
            {
                sb.Append("<none>");
            }

            // Set suggestions in static
            this.lblSuggest.Text = sb.ToString();

            // Set state of text box color
            this.tbxChordEntry.BackColor = clr;

            // Updates menu states; an empty entry also resets the colour there.
            this.HandleActivation();
        }

        protected void ShowChordTypesForm()
        {
            // Modal chord types dialog. The list is rebuilt afterwards so it reflects any changes
            // made in the dialog.
            using (FormChordTypes frmCT = new FormChordTypes(this.Config))
            {
                frmCT.ShowDialog();
            }

            // Update display
            this.UpdateChordList();

            this.HandleActivation();
        }

        /// <summary>
        /// Populate.
        /// </summary>
        /// <param name="kiInitial">Initial key.</param>
        protected void LoadKeyHintCombo(KeyInfo kiInitial = null)
        {
            // Inside this section, setting SelectedIndex does not run HandleKeyComboIndexChanged;
            // KeyHintCurrent is assigned directly below instead.
            this.cFiddle++;

            this.cbxKeyHint.BeginUpdate();
            this.cbxKeyHint.Items.Clear();

            // Index 0 is the blank entry, which is kept when no key matches or none is given.
            int iSel = 0;

            // Add blank guy
            this.cbxKeyHint.Items.Add(new KeyComboItem(null));
            // Combo index i holds dictionary entry i, because the blank entry occupies index 0.
            for (int i = 1; i <= 12; i++)
            {
                KeyComboItem kci = new KeyComboItem(Scales.DictKeyInfoRoot[i]);
                this.cbxKeyHint.Items.Add(kci);

                // Keys are compared by Root. There is no break, so the last matching index is
                // chosen.
                if (kiInitial != null)
                {
                    // Compare by root
                    if (kiInitial.Root == kci.Item.Root)
                    {
                        // This guy, when we add piece is at blank 0. Order not important
                        iSel = i;
                    }
                }
            }

            this.cbxKeyHint.EndUpdate();
            this.cbxKeyHint.SelectedIndex = iSel;
            // Null when the blank entry is selected.
            this.KeyHintCurrent = ((KeyComboItem)this.cbxKeyHint.Items[iSel]).Item;

            this.cFiddle--;
        }

        /// <summary>
        /// Select based on info. Leave blank if none found in list.
        /// </summary>
        /// <param name="ki">Info.</param>
        protected void SelectKeyHintCombo(KeyInfo ki)
        {
            // Keys are matched by Name here, unlike LoadKeyHintCombo, which matches by Root. The
            // first match wins.
            int iSel = -1;

            for (int i = 0; i < this.cbxKeyHint.Items.Count; i++)
            {
                KeyComboItem kci = this.cbxKeyHint.Items[i] as KeyComboItem;
                if (kci != null)
                {
                    // The blank entry has a null Item and can never match. ki must be non-null,
                    // which both callers ensure.
                    if (kci.Item != null)
                    {
                        if (kci.Item.Name != null)
                        {
                            if (kci.Item.Name == ki.Name)
                            {
                                iSel = i;
                                break;
                            }
                        }
                    }
                }
            }

            if (iSel >= 0)
            {
                // Not inside a cFiddle section, so the change handler sets KeyHintCurrent and
                // re-spells the notes. No match leaves the selection unchanged.
                this.cbxKeyHint.SelectedIndex = iSel;
            }
        }

        /// <summary>
        /// Create the note button array.
        /// </summary>
        protected void CreateNoteButtonArray()
        {
            // Point size of the bold font shared by every grid button.
            int fHeight = 16;

            int width = this.pnlButtons.Width;
            int height = this.pnlButtons.Height;

            // A two-pixel margin; then two rows and seven columns. With the designer panel of 797
            // by 220 the cells are 795/7 = 113 by 218/2 = 109 pixels.
            width -= 2;
            height -= 2;

            int iVertSpacing = height / 2;
            int iHorizSpacing = width / 7;

            // Line up names
            var ar = Scales.AllNoteNames(Scales.ENoteNames.Leave);

            // Create control array
            var lstButtons = new List<ButtonInfo>();

            var fnt = new Font(this.Font.FontFamily, fHeight, FontStyle.Bold);
            int cb = 0;
            // Note index runs 1 to 12 over the six note columns of the two rows; column 6 holds
            // the special buttons instead.
            int inoteidx = 1;   // C start of chromatic "Common" names

            for (int iRow = 0; iRow < 2; iRow++)
            {
                for (int iCol = 0; iCol < 7; iCol++)
                {
                    Button btn = new Button();
                    // Names run Button0 to Button13 in row-major order.
                    btn.Name = string.Format("Button{0}", cb++);
                    this.pnlButtons.Controls.Add(btn);

                    // Save for location and size later
                    // Inspector has terrible issues with M$'s defaults which is incompatible with
                    // place/size mechanism.
                    Point pt = new Point(iCol * iHorizSpacing, iRow * iVertSpacing);
                    // Each button takes one full cell, with no gap between cells.
                    Size sz = new Size(iHorizSpacing, iVertSpacing);

                    ButtonInfo bi = new ButtonInfo(btn, pt, sz);

                    // Editing rest of button
                    btn.Font = fnt;
                    btn.BackColor = Color.Bisque;

                    // Save
                    lstButtons.Add(bi);

                    // Special buttons?
                    if (iCol == 6)
                    {
                        // Column 6 holds Del on the top row and Clear on the bottom row, tagged
                        // with the matching enum value that ButtonArray_Click dispatches on.
                        btn.Text = (iRow == 0 ? "Del" : "Clear");
                        btn.Tag = (iRow == 0 ? EButtonSpecial.Delete : EButtonSpecial.Clear);
                        btn.BackColor = Color.Aqua;
                    }
                    else
                    {
                        // The tag holds the common name that HandleNoteButtonClick appends. The
                        // caption shows "sharp/flat" when the two spellings differ and a single
                        // name otherwise.
                        string sname = Scales.DictNoteCommon[inoteidx];
                        string sdisp = sname;

                        string s1 = Scales.DictNoteSharp[inoteidx];
                        string s2 = Scales.DictNoteFlat[inoteidx];

                        if (s1 != s2)
                        {
                            sdisp = s1 + '/' + s2;
                        }

                        btn.Text = sdisp;
                        btn.Tag = sname;

                        inoteidx++;
                    }

                    // Most important of course
                    btn.Click += this.ButtonArray_Click;
                }
            }

            // Give them size and location
            foreach (ButtonInfo bi in lstButtons)
            {
                // Sizes and locations are applied in a separate pass, only after every button has
                // been created and added to the panel.
                bi.btn.Size = bi.sz;
                bi.btn.Location = bi.pt;
            }

            // Then visible
            foreach (ButtonInfo bi in lstButtons)
            {
                // All buttons are made visible in a final pass.
                bi.btn.Visible = true;
                bi.btn.Show();
            }
        }

        /// <summary>
        /// Handle key hint changed.
        /// </summary>
        protected void HandleKeyComboIndexChanged()
        {
            // Null when nothing is selected, in which case the key is left unchanged.
            KeyComboItem kci = this.cbxKeyHint.SelectedItem as KeyComboItem;
            if (kci == null)
            {
                return;
            }

            // Save
            this.KeyHintCurrent = kci.Item;

            // Update our display
            this.ResetCurrentNotes();
        }

        /// <summary>
        /// Adds a menu item only when no existing item's Tag equals sEquiv. The Tag holds the chord
        /// name that ChordEquivalent_Click later reads.
        /// </summary>
        protected void AddEquivalencyItem(string sEquiv, EventHandler evh)
        {
            // Make sure not already extant
            foreach (ToolStripMenuItem tsmi in this.menuOptionsEquiv.DropDownItems)
            {
                // Avoid poison
                string s1 = tsmi.Tag as string;
                // Items whose Tag is not a string are skipped during the duplicate check.
                if (s1 != null)
                {
                    // If already in list, don't add
                    if (s1 == sEquiv)
                    {
                        return;
                    }
                }
            }

            // Why not simple: here we save string only in tag object.
            ToolStripMenuItem item = new ToolStripMenuItem(sEquiv);
            // The Tag, not the display text, is what the click handler reads.
            item.Tag = sEquiv;
            item.Click += evh;

            this.menuOptionsEquiv.DropDownItems.Add(item);
        }

        /// <summary>
        /// Menu start.
        /// </summary>
        protected void LoadEquivalenciesMenu()
        {
            // Emptied on every opening; it stays empty and disabled when the entry is blank or no
            // equivalence is found.
            this.menuOptionsEquiv.DropDownItems.Clear();

            // We need desc content
            string s = this.tbxChordEntry.Text;
            string sChordCorrect = null;

            if (!string.IsNullOrWhiteSpace(s))
            {
                List<string> lstAlternatives;

                // Call with recorgnized event
                EventHandler evh = new EventHandler(this.ChordEquivalent_Click);

                // Action on each becomes local anonymous function
                if (this.EquivHelper.Find(s, EquivalenceHelper.EChoice.Full | EquivalenceHelper.EChoice.Partial, out sChordCorrect, out lstAlternatives))
                {
                    // Each alternative becomes a menu item; duplicates are dropped by
                    // AddEquivalencyItem.
                    lstAlternatives.ForEach(sch => this.AddEquivalencyItem(sch, evh));
                }
            }

            // The submenu is enabled only when it has at least one item.
            this.menuOptionsEquiv.Enabled = this.menuOptionsEquiv.DropDownItems.Count > 0;

            // Handle autoselect as well
            this.menuOptionsSelect.Enabled = (sChordCorrect != null);
            // The Tag holds the corrected name for ApplyAutoSelectChord. The caption is the saved
            // title followed by that name, or the bare title when there is none.
            this.menuOptionsSelect.Tag = sChordCorrect;
            this.menuOptionsSelect.Text = (this.menuOptionsSelect.Enabled ? string.Format("{0}{1}", this.sTitleAutoSelect, sChordCorrect) : this.sTitleAutoSelect);
        }

        /// <summary>
        /// Response.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void ChordEquivalent_Click(object sender, EventArgs e)
        {
            // Only menu items carry a chord name in their Tag.
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            if (tsmi == null)
            {
                return;
            }

            // Writing the chord into the entry box triggers full analysis through TextChanged.
            string sChord = tsmi.Tag as string;

            // Cause update with this chord
            this.tbxChordEntry.Text = sChord;
        }

        /// <summary>
        /// Response.
        /// </summary>
        protected void ApplyAutoSelectChord()
        {
            // Does nothing when the item is disabled, which is the case when no corrected name was
            // found.
            if (!this.menuOptionsSelect.Enabled)
            {
                return;
            }

            // The tag is it
            string s = this.menuOptionsSelect.Tag as string;
            // A missing Tag means there is no chord to apply.
            if (s == null)
            {
                return;
            }

            // Cause update with this chord
            this.tbxChordEntry.Text = s;
        }

        #endregion

        #region Misc types

        /// <summary>
        /// Stored in the Tag of the Del and Clear buttons; ButtonArray_Click casts it back from
        /// there.
        /// </summary>
        protected enum EButtonSpecial
        {
            Clear = 0,
            Delete = 1
        }

        /// <summary>
        /// Parallel data for creating u/i elements.
        /// </summary>
        private struct ButtonInfo
        {
            /// <summary>
            /// Pairs a button with its planned location and size, so CreateNoteButtonArray can
            /// apply them only after every button has been created.
            /// </summary>
            public Button btn;
            public Point pt;
            public Size sz;

            public ButtonInfo(Button b, Point pt, Size sz)
            {
                this.btn = b;
                this.pt = pt;
                this.sz = sz;
            }
        }
        #endregion
    }
}
