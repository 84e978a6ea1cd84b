namespace ChordEdit
{
    partial class FormEdit
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileRecent = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileRecentFolders = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFileImport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileImportMusicXML = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFilePageSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFilePrint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditCut = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditFind = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditExpand = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditCleanup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditRepair = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditTranspose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuEditFont = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditFontLarger = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEditFontSmaller = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditColorFg = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditColorBg = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuView = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewLyrics = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewProps = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewMacros = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuViewJournal = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.menuViewFramesForm = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewGuitarChords = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuViewChordHelper = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewInstruments = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuActions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsBrowse = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsBrowseDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsBrowseChrome = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsBrowseFF = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsBrowseIE = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsBrowseEdge = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuActionsEditTemplate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuActionsEditCSS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuActionsClearPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuActionsMultiple = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuActionsConvertFormats = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptionsFrames = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptionsFramesDeclared = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptionsFramesAlways = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptionsFramesNever = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptionsFileFormat = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptionsFileFormatText = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptionsFileFormatXML = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsEquiv = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsTestFunction = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsTestGenChords = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsTestFretboarder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsTestFretboardColors = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsTestMusicXML = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpGuide = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpExamples = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHelpReg = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpUnReg = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlFind = new System.Windows.Forms.Panel();
            this.lblFind = new System.Windows.Forms.Label();
            this.tbxFind = new System.Windows.Forms.TextBox();
            this.lblReplace = new System.Windows.Forms.Label();
            this.tbxReplace = new System.Windows.Forms.TextBox();
            this.butnFind = new System.Windows.Forms.Button();
            this.butnReplace = new System.Windows.Forms.Button();
            this.butnRepAll = new System.Windows.Forms.Button();
            this.tabEdit = new System.Windows.Forms.TabControl();
            this.tbpgLyrics = new System.Windows.Forms.TabPage();
            this.tbxLyrics = new System.Windows.Forms.TextBox();
            this.ctxmnuLyrics = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tbpgProps = new System.Windows.Forms.TabPage();
            this.panelProps = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.tbxTitle = new System.Windows.Forms.TextBox();
            this.lblComp = new System.Windows.Forms.Label();
            this.tbxComp = new System.Windows.Forms.TextBox();
            this.lblInst = new System.Windows.Forms.Label();
            this.tbxInst = new System.Windows.Forms.TextBox();
            this.lblAddl = new System.Windows.Forms.Label();
            this.tbxAddl = new System.Windows.Forms.TextBox();
            this.lblKeyOrig = new System.Windows.Forms.Label();
            this.cbxKeyOrig = new System.Windows.Forms.ComboBox();
            this.lblKeyRender = new System.Windows.Forms.Label();
            this.cbxKeyRender = new System.Windows.Forms.ComboBox();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.tbarFontSize = new System.Windows.Forms.TrackBar();
            this.lblBeat = new System.Windows.Forms.Label();
            this.tbxBeat = new System.Windows.Forms.TextBox();
            this.lblBreath = new System.Windows.Forms.Label();
            this.tbxBreath = new System.Windows.Forms.TextBox();
            this.lblMeasure = new System.Windows.Forms.Label();
            this.tbxMeasure = new System.Windows.Forms.TextBox();
            this.butnMarkerReset = new System.Windows.Forms.Button();
            this.lblTemplate = new System.Windows.Forms.Label();
            this.tbxTemplate = new System.Windows.Forms.TextBox();
            this.butnBrowseTemp = new System.Windows.Forms.Button();
            this.lblStyle = new System.Windows.Forms.Label();
            this.tbxStyle = new System.Windows.Forms.TextBox();
            this.butnBrowseStyle = new System.Windows.Forms.Button();
            this.lblPreview = new System.Windows.Forms.Label();
            this.tbxPreview = new System.Windows.Forms.TextBox();
            this.butnBrowsePreview = new System.Windows.Forms.Button();
            this.lblPropWarn = new System.Windows.Forms.Label();
            this.tbpgMacros = new System.Windows.Forms.TabPage();
            this.lvwMacros = new System.Windows.Forms.ListView();
            this.colMacName = new System.Windows.Forms.ColumnHeader();
            this.colMacDef = new System.Windows.Forms.ColumnHeader();
            this.lblMacName = new System.Windows.Forms.Label();
            this.tbxMacName = new System.Windows.Forms.TextBox();
            this.lblMacDef = new System.Windows.Forms.Label();
            this.tbxMacDef = new System.Windows.Forms.TextBox();
            this.butnMacAdd = new System.Windows.Forms.Button();
            this.butnMacDelete = new System.Windows.Forms.Button();
            this.tbpgPreview = new System.Windows.Forms.TabPage();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.lblPreviewWarn = new System.Windows.Forms.Label();
            this.tbpgJournal = new System.Windows.Forms.TabPage();
            this.lbxJournal = new System.Windows.Forms.ListBox();
            this.tstripJournal = new System.Windows.Forms.ToolStrip();
            this.tsbutnJnlEdit = new System.Windows.Forms.ToolStripButton();
            this.tsbutnJnlErase = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tssLabelFile = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssLabelMemory = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssLabelPosition = new System.Windows.Forms.ToolStripStatusLabel();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.imgListFrames = new System.Windows.Forms.ImageList(this.components);
            this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
            this.dlgSave = new System.Windows.Forms.SaveFileDialog();
            this.dlgFold = new System.Windows.Forms.FolderBrowserDialog();
            this.dlgFont = new System.Windows.Forms.FontDialog();
            this.dlgColor = new System.Windows.Forms.ColorDialog();
            this.menuStrip1.SuspendLayout();
            this.pnlFind.SuspendLayout();
            this.tabEdit.SuspendLayout();
            this.tbpgLyrics.SuspendLayout();
            this.tbpgProps.SuspendLayout();
            this.panelProps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbarFontSize)).BeginInit();
            this.tbpgMacros.SuspendLayout();
            this.tbpgPreview.SuspendLayout();
            this.tbpgJournal.SuspendLayout();
            this.tstripJournal.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuView,
            this.mnuActions,
            this.mnuOptions,
            this.mnuHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileNew,
            this.mnuFileOpen,
            this.mnuFileRecent,
            this.mnuFileRecentFolders,
            this.toolStripSeparator1,
            this.mnuFileSave,
            this.mnuFileSaveAs,
            this.mnuFileStyle,
            this.toolStripSeparator2,
            this.menuFileImport,
            this.toolStripSeparator3,
            this.menuFilePageSetup,
            this.menuFilePrint,
            this.toolStripSeparator4,
            this.mnuFileExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            // 
            // mnuFileNew
            // 
            this.mnuFileNew.Name = "mnuFileNew";
            this.mnuFileNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.mnuFileNew.Text = "&New";
            this.mnuFileNew.Click += new System.EventHandler(this.mnuFileNew_Click);
            // 
            // mnuFileOpen
            // 
            this.mnuFileOpen.Name = "mnuFileOpen";
            this.mnuFileOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.mnuFileOpen.Text = "&Open...";
            this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
            // 
            // mnuFileRecent
            // 
            this.mnuFileRecent.Name = "mnuFileRecent";
            this.mnuFileRecent.Text = "Recent &Files";
            // 
            // mnuFileRecentFolders
            // 
            this.mnuFileRecentFolders.Name = "mnuFileRecentFolders";
            this.mnuFileRecentFolders.Text = "Recent F&olders";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // mnuFileSave
            // 
            this.mnuFileSave.Name = "mnuFileSave";
            this.mnuFileSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.mnuFileSave.Text = "&Save";
            this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
            // 
            // mnuFileSaveAs
            // 
            this.mnuFileSaveAs.Name = "mnuFileSaveAs";
            this.mnuFileSaveAs.Text = "Save &As...";
            this.mnuFileSaveAs.Click += new System.EventHandler(this.mnuFileSaveAs_Click);
            // 
            // mnuFileStyle
            // 
            this.mnuFileStyle.Name = "mnuFileStyle";
            this.mnuFileStyle.Text = "St&yle";
            this.mnuFileStyle.Visible = false;
            this.mnuFileStyle.Click += new System.EventHandler(this.mnuFileStyle_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // menuFileImport
            // 
            this.menuFileImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileImportMusicXML});
            this.menuFileImport.Name = "menuFileImport";
            this.menuFileImport.Text = "&Import";
            // 
            // menuFileImportMusicXML
            // 
            this.menuFileImportMusicXML.Name = "menuFileImportMusicXML";
            this.menuFileImportMusicXML.Text = "&MusicXML...";
            this.menuFileImportMusicXML.Click += new System.EventHandler(this.menuFileImportMusicXML_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // menuFilePageSetup
            // 
            this.menuFilePageSetup.Name = "menuFilePageSetup";
            this.menuFilePageSetup.Text = "Print Pre&view...";
            this.menuFilePageSetup.Click += new System.EventHandler(this.menuFilePageSetup_Click);
            // 
            // menuFilePrint
            // 
            this.menuFilePrint.Name = "menuFilePrint";
            this.menuFilePrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.menuFilePrint.Text = "&Print...";
            this.menuFilePrint.Click += new System.EventHandler(this.menuFilePrint_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Text = "E&xit";
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditUndo,
            this.mnuEditRestore,
            this.toolStripSeparator5,
            this.mnuEditCut,
            this.mnuEditCopy,
            this.mnuEditPaste,
            this.mnuEditSelectAll,
            this.toolStripSeparator6,
            this.mnuEditFind,
            this.toolStripSeparator7,
            this.mnuEditExpand,
            this.mnuEditCleanup,
            this.mnuEditRepair,
            this.mnuEditTranspose,
            this.toolStripSeparator8,
            this.mnuEditFont,
            this.menuEditFontLarger,
            this.menuEditFontSmaller,
            this.mnuEditColorFg,
            this.mnuEditColorBg});
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Text = "&Edit";
            // 
            // mnuEditUndo
            // 
            this.mnuEditUndo.Name = "mnuEditUndo";
            this.mnuEditUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.mnuEditUndo.Text = "&Undo";
            this.mnuEditUndo.Click += new System.EventHandler(this.mnuEditUndo_Click);
            // 
            // mnuEditRestore
            // 
            this.mnuEditRestore.Name = "mnuEditRestore";
            this.mnuEditRestore.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Z)));
            this.mnuEditRestore.Text = "&Restore Previous Lyrics";
            this.mnuEditRestore.Click += new System.EventHandler(this.mnuEditRestore_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // mnuEditCut
            // 
            this.mnuEditCut.Name = "mnuEditCut";
            this.mnuEditCut.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.mnuEditCut.Text = "Cu&t";
            this.mnuEditCut.Click += new System.EventHandler(this.mnuEditCut_Click);
            // 
            // mnuEditCopy
            // 
            this.mnuEditCopy.Name = "mnuEditCopy";
            this.mnuEditCopy.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.mnuEditCopy.Text = "&Copy";
            this.mnuEditCopy.Click += new System.EventHandler(this.mnuEditCopy_Click);
            // 
            // mnuEditPaste
            // 
            this.mnuEditPaste.Name = "mnuEditPaste";
            this.mnuEditPaste.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.mnuEditPaste.Text = "&Paste";
            this.mnuEditPaste.Click += new System.EventHandler(this.mnuEditPaste_Click);
            // 
            // mnuEditSelectAll
            // 
            this.mnuEditSelectAll.Name = "mnuEditSelectAll";
            this.mnuEditSelectAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.mnuEditSelectAll.Text = "Select &All";
            this.mnuEditSelectAll.Click += new System.EventHandler(this.mnuEditSelectAll_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // mnuEditFind
            // 
            this.mnuEditFind.Name = "mnuEditFind";
            this.mnuEditFind.Text = "&Find and Replace";
            this.mnuEditFind.ShortcutKeyDisplayString = "Ctrl+F";
            this.mnuEditFind.Click += new System.EventHandler(this.mnuEditFind_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // mnuEditExpand
            // 
            this.mnuEditExpand.Name = "mnuEditExpand";
            this.mnuEditExpand.Text = "&Expand Macros";
            this.mnuEditExpand.Click += new System.EventHandler(this.mnuEditExpand_Click);
            // 
            // mnuEditCleanup
            // 
            this.mnuEditCleanup.Name = "mnuEditCleanup";
            this.mnuEditCleanup.Text = "C&lean Up Chords";
            this.mnuEditCleanup.Click += new System.EventHandler(this.mnuEditCleanup_Click);
            // 
            // mnuEditRepair
            // 
            this.mnuEditRepair.Name = "mnuEditRepair";
            this.mnuEditRepair.Text = "Rep&air Chords";
            this.mnuEditRepair.Click += new System.EventHandler(this.mnuEditRepair_Click);
            // 
            // mnuEditTranspose
            // 
            this.mnuEditTranspose.Name = "mnuEditTranspose";
            this.mnuEditTranspose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
            this.mnuEditTranspose.Text = "Trans&pose to Played Key";
            this.mnuEditTranspose.Click += new System.EventHandler(this.mnuEditTranspose_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // mnuEditFont
            // 
            this.mnuEditFont.Name = "mnuEditFont";
            this.mnuEditFont.Text = "F&ont...";
            this.mnuEditFont.Click += new System.EventHandler(this.mnuEditFont_Click);
            // 
            // menuEditFontLarger
            // 
            this.menuEditFontLarger.Name = "menuEditFontLarger";
            this.menuEditFontLarger.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Oemplus)));
            this.menuEditFontLarger.Text = "&Larger Font";
            this.menuEditFontLarger.ShortcutKeyDisplayString = "Ctrl++";
            this.menuEditFontLarger.Click += new System.EventHandler(this.menuEditFontLarger_Click);
            // 
            // menuEditFontSmaller
            // 
            this.menuEditFontSmaller.Name = "menuEditFontSmaller";
            this.menuEditFontSmaller.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.OemMinus)));
            this.menuEditFontSmaller.Text = "&Smaller Font";
            this.menuEditFontSmaller.ShortcutKeyDisplayString = "Ctrl+-";
            this.menuEditFontSmaller.Click += new System.EventHandler(this.menuEditFontSmaller_Click);
            // 
            // mnuEditColorFg
            // 
            this.mnuEditColorFg.Name = "mnuEditColorFg";
            this.mnuEditColorFg.Text = "&Text Color...";
            this.mnuEditColorFg.Click += new System.EventHandler(this.mnuEditColorFg_Click);
            // 
            // mnuEditColorBg
            // 
            this.mnuEditColorBg.Name = "mnuEditColorBg";
            this.mnuEditColorBg.Text = "&Background Color...";
            this.mnuEditColorBg.Click += new System.EventHandler(this.mnuEditColorBg_Click);
            // 
            // mnuView
            // 
            this.mnuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuViewLyrics,
            this.mnuViewProps,
            this.mnuViewMacros,
            this.mnuViewPreview,
            this.mnuViewJournal,
            this.toolStripSeparator9,
            this.menuViewFramesForm,
            this.menuViewGuitarChords,
            this.MenuViewChordHelper,
            this.menuViewInstruments});
            this.mnuView.Name = "mnuView";
            this.mnuView.Text = "&View";
            // 
            // mnuViewLyrics
            // 
            this.mnuViewLyrics.Name = "mnuViewLyrics";
            this.mnuViewLyrics.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D1)));
            this.mnuViewLyrics.Text = "&Lyrics";
            this.mnuViewLyrics.Click += new System.EventHandler(this.mnuViewLyrics_Click);
            // 
            // mnuViewProps
            // 
            this.mnuViewProps.Name = "mnuViewProps";
            this.mnuViewProps.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D2)));
            this.mnuViewProps.Text = "&Properties";
            this.mnuViewProps.Click += new System.EventHandler(this.mnuViewProps_Click);
            // 
            // mnuViewMacros
            // 
            this.mnuViewMacros.Name = "mnuViewMacros";
            this.mnuViewMacros.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D3)));
            this.mnuViewMacros.Text = "&Macros";
            this.mnuViewMacros.Click += new System.EventHandler(this.mnuViewMacros_Click);
            // 
            // mnuViewPreview
            // 
            this.mnuViewPreview.Name = "mnuViewPreview";
            this.mnuViewPreview.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D4)));
            this.mnuViewPreview.Text = "Pre&view";
            this.mnuViewPreview.Click += new System.EventHandler(this.mnuViewPreview_Click);
            // 
            // mnuViewJournal
            // 
            this.mnuViewJournal.Name = "mnuViewJournal";
            this.mnuViewJournal.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D5)));
            this.mnuViewJournal.Text = "&Journal";
            this.mnuViewJournal.Click += new System.EventHandler(this.mnuViewJournal_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            // 
            // menuViewFramesForm
            // 
            this.menuViewFramesForm.Name = "menuViewFramesForm";
            this.menuViewFramesForm.Text = "&Frames";
            this.menuViewFramesForm.Click += new System.EventHandler(this.menuViewFramesForm_Click);
            // 
            // menuViewGuitarChords
            // 
            this.menuViewGuitarChords.Name = "menuViewGuitarChords";
            this.menuViewGuitarChords.Text = "&Guitar Chords";
            this.menuViewGuitarChords.Click += new System.EventHandler(this.menuViewGuitarChords_Click);
            // 
            // MenuViewChordHelper
            // 
            this.MenuViewChordHelper.Name = "MenuViewChordHelper";
            this.MenuViewChordHelper.Text = "&Chord Helper";
            this.MenuViewChordHelper.Click += new System.EventHandler(this.MenuViewChordHelper_Click);
            // 
            // menuViewInstruments
            // 
            this.menuViewInstruments.Name = "menuViewInstruments";
            this.menuViewInstruments.Text = "&Instruments...";
            this.menuViewInstruments.Click += new System.EventHandler(this.menuViewInstruments_Click);
            // 
            // mnuActions
            // 
            this.mnuActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuActionsBrowse,
            this.mnuActionsEditTemplate,
            this.mnuActionsEditCSS,
            this.toolStripSeparator10,
            this.mnuActionsClearPreview,
            this.mnuActionsMultiple,
            this.mnuActionsConvertFormats});
            this.mnuActions.Name = "mnuActions";
            this.mnuActions.Text = "&Actions";
            this.mnuActions.DropDownOpening += new System.EventHandler(this.mnuActions_DropDownOpening);
            // 
            // menuActionsBrowse
            // 
            this.menuActionsBrowse.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuActionsBrowseDefault,
            this.menuActionsBrowseChrome,
            this.menuActionsBrowseFF,
            this.menuActionsBrowseIE,
            this.menuActionsBrowseEdge});
            this.menuActionsBrowse.Name = "menuActionsBrowse";
            this.menuActionsBrowse.Text = "&Browse Preview";
            // 
            // menuActionsBrowseDefault
            // 
            this.menuActionsBrowseDefault.Name = "menuActionsBrowseDefault";
            this.menuActionsBrowseDefault.Text = "&Default Browser";
            this.menuActionsBrowseDefault.Click += new System.EventHandler(this.menuActionsBrowseDefault_Click);
            // 
            // menuActionsBrowseChrome
            // 
            this.menuActionsBrowseChrome.Name = "menuActionsBrowseChrome";
            this.menuActionsBrowseChrome.Text = "&Chrome";
            this.menuActionsBrowseChrome.Click += new System.EventHandler(this.menuActionsBrowseChrome_Click);
            // 
            // menuActionsBrowseFF
            // 
            this.menuActionsBrowseFF.Name = "menuActionsBrowseFF";
            this.menuActionsBrowseFF.Text = "&Firefox";
            this.menuActionsBrowseFF.Click += new System.EventHandler(this.menuActionsBrowseFF_Click);
            // 
            // menuActionsBrowseIE
            // 
            this.menuActionsBrowseIE.Name = "menuActionsBrowseIE";
            this.menuActionsBrowseIE.Text = "&Internet Explorer";
            this.menuActionsBrowseIE.Click += new System.EventHandler(this.menuActionsBrowseIE_Click);
            // 
            // menuActionsBrowseEdge
            // 
            this.menuActionsBrowseEdge.Name = "menuActionsBrowseEdge";
            this.menuActionsBrowseEdge.Text = "&Edge";
            this.menuActionsBrowseEdge.Click += new System.EventHandler(this.menuActionsBrowseEdge_Click);
            // 
            // mnuActionsEditTemplate
            // 
            this.mnuActionsEditTemplate.Name = "mnuActionsEditTemplate";
            this.mnuActionsEditTemplate.Text = "Edit &Template";
            this.mnuActionsEditTemplate.Click += new System.EventHandler(this.mnuActionsEditTemplate_Click);
            // 
            // mnuActionsEditCSS
            // 
            this.mnuActionsEditCSS.Name = "mnuActionsEditCSS";
            this.mnuActionsEditCSS.Text = "Edit &Style Sheet";
            this.mnuActionsEditCSS.Click += new System.EventHandler(this.mnuActionsEditCSS_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            // 
            // mnuActionsClearPreview
            // 
            this.mnuActionsClearPreview.Name = "mnuActionsClearPreview";
            this.mnuActionsClearPreview.Text = "&Clear Preview Folder";
            this.mnuActionsClearPreview.Click += new System.EventHandler(this.mnuActionsClearPreview_Click);
            // 
            // mnuActionsMultiple
            // 
            this.mnuActionsMultiple.Name = "mnuActionsMultiple";
            this.mnuActionsMultiple.Text = "Render &Multiple Songs...";
            this.mnuActionsMultiple.Click += new System.EventHandler(this.mnuActionsMultiple_Click);
            // 
            // mnuActionsConvertFormats
            // 
            this.mnuActionsConvertFormats.Name = "mnuActionsConvertFormats";
            this.mnuActionsConvertFormats.Text = "Con&vert File Formats...";
            this.mnuActionsConvertFormats.Click += new System.EventHandler(this.mnuActionsConvertFormats_Click);
            // 
            // mnuOptions
            // 
            this.mnuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOptionsFrames,
            this.mnuOptionsFileFormat,
            this.menuOptionsEquiv,
            this.menuOptionsTestFunction});
            this.mnuOptions.Name = "mnuOptions";
            this.mnuOptions.Text = "&Options";
            // 
            // mnuOptionsFrames
            // 
            this.mnuOptionsFrames.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOptionsFramesDeclared,
            this.mnuOptionsFramesAlways,
            this.mnuOptionsFramesNever});
            this.mnuOptionsFrames.Name = "mnuOptionsFrames";
            this.mnuOptionsFrames.Text = "&Frames";
            // 
            // mnuOptionsFramesDeclared
            // 
            this.mnuOptionsFramesDeclared.Name = "mnuOptionsFramesDeclared";
            this.mnuOptionsFramesDeclared.Text = "As &Declared in Song";
            this.mnuOptionsFramesDeclared.Click += new System.EventHandler(this.mnuOptionsFramesDeclared_Click);
            // 
            // mnuOptionsFramesAlways
            // 
            this.mnuOptionsFramesAlways.Name = "mnuOptionsFramesAlways";
            this.mnuOptionsFramesAlways.Text = "&Always";
            this.mnuOptionsFramesAlways.Click += new System.EventHandler(this.mnuOptionsFramesAlways_Click);
            // 
            // mnuOptionsFramesNever
            // 
            this.mnuOptionsFramesNever.Name = "mnuOptionsFramesNever";
            this.mnuOptionsFramesNever.Text = "&Never";
            this.mnuOptionsFramesNever.Click += new System.EventHandler(this.mnuOptionsFramesNever_Click);
            // 
            // mnuOptionsFileFormat
            // 
            this.mnuOptionsFileFormat.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOptionsFileFormatText,
            this.mnuOptionsFileFormatXML});
            this.mnuOptionsFileFormat.Name = "mnuOptionsFileFormat";
            this.mnuOptionsFileFormat.Text = "Default File F&ormat";
            // 
            // mnuOptionsFileFormatText
            // 
            this.mnuOptionsFileFormatText.Name = "mnuOptionsFileFormatText";
            this.mnuOptionsFileFormatText.Text = "&Text (.chl)";
            this.mnuOptionsFileFormatText.Click += new System.EventHandler(this.mnuOptionsFileFormatText_Click);
            // 
            // mnuOptionsFileFormatXML
            // 
            this.mnuOptionsFileFormatXML.Name = "mnuOptionsFileFormatXML";
            this.mnuOptionsFileFormatXML.Text = "&XML (.chlx)";
            this.mnuOptionsFileFormatXML.Click += new System.EventHandler(this.mnuOptionsFileFormatXML_Click);
            // 
            // menuOptionsEquiv
            // 
            this.menuOptionsEquiv.Name = "menuOptionsEquiv";
            this.menuOptionsEquiv.Text = "&Equivalent Chord Names...";
            this.menuOptionsEquiv.Click += new System.EventHandler(this.menuOptionsEquiv_Click);
            // 
            // menuOptionsTestFunction
            // 
            this.menuOptionsTestFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuOptionsTestGenChords,
            this.menuOptionsTestFretboarder,
            this.menuOptionsTestFretboardColors,
            this.menuOptionsTestMusicXML});
            this.menuOptionsTestFunction.Name = "menuOptionsTestFunction";
            this.menuOptionsTestFunction.Text = "&Test";
            // 
            // menuOptionsTestGenChords
            // 
            this.menuOptionsTestGenChords.Name = "menuOptionsTestGenChords";
            this.menuOptionsTestGenChords.Text = "&Generate Chord Library...";
            this.menuOptionsTestGenChords.Click += new System.EventHandler(this.menuOptionsTestGenChords_Click);
            // 
            // menuOptionsTestFretboarder
            // 
            this.menuOptionsTestFretboarder.Name = "menuOptionsTestFretboarder";
            this.menuOptionsTestFretboarder.Text = "&Fretboard...";
            this.menuOptionsTestFretboarder.Click += new System.EventHandler(this.menuOptionsTestFretboarder_Click);
            // 
            // menuOptionsTestFretboardColors
            // 
            this.menuOptionsTestFretboardColors.Name = "menuOptionsTestFretboardColors";
            this.menuOptionsTestFretboardColors.Text = "Fretboard &Colors...";
            this.menuOptionsTestFretboardColors.Click += new System.EventHandler(this.menuOptionsTestFretboardColors_Click);
            // 
            // menuOptionsTestMusicXML
            // 
            this.menuOptionsTestMusicXML.Name = "menuOptionsTestMusicXML";
            this.menuOptionsTestMusicXML.Text = "&MusicXML...";
            this.menuOptionsTestMusicXML.Click += new System.EventHandler(this.menuOptionsTestMusicXML_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpGuide,
            this.mnuHelpExamples,
            this.toolStripSeparator11,
            this.mnuHelpReg,
            this.mnuHelpUnReg,
            this.mnuHelpAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpGuide
            // 
            this.mnuHelpGuide.Name = "mnuHelpGuide";
            this.mnuHelpGuide.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1)));
            this.mnuHelpGuide.Text = "&Guide";
            this.mnuHelpGuide.Click += new System.EventHandler(this.mnuHelpGuide_Click);
            // 
            // mnuHelpExamples
            // 
            this.mnuHelpExamples.Name = "mnuHelpExamples";
            this.mnuHelpExamples.Text = "&Examples";
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            // 
            // mnuHelpReg
            // 
            this.mnuHelpReg.Name = "mnuHelpReg";
            this.mnuHelpReg.Text = "&Register File Types";
            this.mnuHelpReg.Click += new System.EventHandler(this.mnuHelpReg_Click);
            // 
            // mnuHelpUnReg
            // 
            this.mnuHelpUnReg.Name = "mnuHelpUnReg";
            this.mnuHelpUnReg.Text = "&Unregister File Types";
            this.mnuHelpUnReg.Click += new System.EventHandler(this.mnuHelpUnReg_Click);
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Name = "mnuHelpAbout";
            this.mnuHelpAbout.Text = "&About ChordEdit";
            this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
            // 
            // pnlFind
            // 
            this.pnlFind.Controls.Add(this.butnRepAll);
            this.pnlFind.Controls.Add(this.butnReplace);
            this.pnlFind.Controls.Add(this.butnFind);
            this.pnlFind.Controls.Add(this.tbxReplace);
            this.pnlFind.Controls.Add(this.lblReplace);
            this.pnlFind.Controls.Add(this.tbxFind);
            this.pnlFind.Controls.Add(this.lblFind);
            this.pnlFind.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFind.Location = new System.Drawing.Point(0, 24);
            this.pnlFind.Name = "pnlFind";
            this.pnlFind.Size = new System.Drawing.Size(800, 34);
            this.pnlFind.TabIndex = 1;
            this.pnlFind.Visible = false;
            // 
            // lblFind
            // 
            this.lblFind.AutoSize = true;
            this.lblFind.Location = new System.Drawing.Point(8, 10);
            this.lblFind.Name = "lblFind";
            this.lblFind.Size = new System.Drawing.Size(30, 13);
            this.lblFind.TabIndex = 0;
            this.lblFind.Text = "Find:";
            // 
            // tbxFind
            // 
            this.tbxFind.Location = new System.Drawing.Point(60, 7);
            this.tbxFind.Name = "tbxFind";
            this.tbxFind.Size = new System.Drawing.Size(190, 20);
            this.tbxFind.TabIndex = 1;
            this.tbxFind.TextChanged += new System.EventHandler(this.tbxFind_TextChanged);
            this.tbxFind.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxFind_KeyPress);
            // 
            // lblReplace
            // 
            this.lblReplace.AutoSize = true;
            this.lblReplace.Location = new System.Drawing.Point(262, 10);
            this.lblReplace.Name = "lblReplace";
            this.lblReplace.Size = new System.Drawing.Size(50, 13);
            this.lblReplace.TabIndex = 2;
            this.lblReplace.Text = "Replace:";
            // 
            // tbxReplace
            // 
            this.tbxReplace.Location = new System.Drawing.Point(330, 7);
            this.tbxReplace.Name = "tbxReplace";
            this.tbxReplace.Size = new System.Drawing.Size(190, 20);
            this.tbxReplace.TabIndex = 3;
            this.tbxReplace.TextChanged += new System.EventHandler(this.tbxReplace_TextChanged);
            this.tbxReplace.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxReplace_KeyPress);
            // 
            // butnFind
            // 
            this.butnFind.Location = new System.Drawing.Point(530, 5);
            this.butnFind.Name = "butnFind";
            this.butnFind.Size = new System.Drawing.Size(75, 24);
            this.butnFind.TabIndex = 4;
            this.butnFind.Text = "Find";
            this.butnFind.UseVisualStyleBackColor = true;
            this.butnFind.Click += new System.EventHandler(this.butnFind_Click);
            // 
            // butnReplace
            // 
            this.butnReplace.Location = new System.Drawing.Point(611, 5);
            this.butnReplace.Name = "butnReplace";
            this.butnReplace.Size = new System.Drawing.Size(75, 24);
            this.butnReplace.TabIndex = 5;
            this.butnReplace.Text = "Replace";
            this.butnReplace.UseVisualStyleBackColor = true;
            this.butnReplace.Click += new System.EventHandler(this.butnReplace_Click);
            // 
            // butnRepAll
            // 
            this.butnRepAll.Location = new System.Drawing.Point(692, 5);
            this.butnRepAll.Name = "butnRepAll";
            this.butnRepAll.Size = new System.Drawing.Size(85, 24);
            this.butnRepAll.TabIndex = 6;
            this.butnRepAll.Text = "Replace All";
            this.butnRepAll.UseVisualStyleBackColor = true;
            this.butnRepAll.Click += new System.EventHandler(this.butnRepAll_Click);
            // 
            // tabEdit
            // 
            this.tabEdit.Controls.Add(this.tbpgLyrics);
            this.tabEdit.Controls.Add(this.tbpgProps);
            this.tabEdit.Controls.Add(this.tbpgMacros);
            this.tabEdit.Controls.Add(this.tbpgPreview);
            this.tabEdit.Controls.Add(this.tbpgJournal);
            this.tabEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabEdit.Location = new System.Drawing.Point(0, 58);
            this.tabEdit.Name = "tabEdit";
            this.tabEdit.SelectedIndex = 0;
            this.tabEdit.Size = new System.Drawing.Size(800, 520);
            this.tabEdit.TabIndex = 2;
            this.tabEdit.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabEdit_Selecting);
            this.tabEdit.SelectedIndexChanged += new System.EventHandler(this.tabEdit_SelectedIndexChanged);
            this.tabEdit.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabEdit_Deselecting);
            // 
            // tbpgLyrics
            // 
            this.tbpgLyrics.Controls.Add(this.tbxLyrics);
            this.tbpgLyrics.Location = new System.Drawing.Point(4, 22);
            this.tbpgLyrics.Name = "tbpgLyrics";
            this.tbpgLyrics.Padding = new System.Windows.Forms.Padding(3);
            this.tbpgLyrics.Size = new System.Drawing.Size(792, 494);
            this.tbpgLyrics.TabIndex = 0;
            this.tbpgLyrics.Text = "Lyrics";
            this.tbpgLyrics.UseVisualStyleBackColor = true;
            // 
            // tbxLyrics
            // 
            this.tbxLyrics.AcceptsReturn = true;
            this.tbxLyrics.AcceptsTab = true;
            // Mono's TextBox shows its own edit menu instead of ContextMenuStrip unless ContextMenu
            // is assigned, even to null.
            this.tbxLyrics.ContextMenu = null;
            this.tbxLyrics.ContextMenuStrip = this.ctxmnuLyrics;
            this.tbxLyrics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbxLyrics.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tbxLyrics.HideSelection = false;
            this.tbxLyrics.Location = new System.Drawing.Point(3, 3);
            this.tbxLyrics.MaxLength = 0;
            this.tbxLyrics.Multiline = true;
            this.tbxLyrics.Name = "tbxLyrics";
            this.tbxLyrics.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbxLyrics.Size = new System.Drawing.Size(786, 488);
            this.tbxLyrics.TabIndex = 0;
            this.tbxLyrics.WordWrap = false;
            this.tbxLyrics.TextChanged += new System.EventHandler(this.tbxLyrics_TextChanged);
            this.tbxLyrics.Enter += new System.EventHandler(this.tbxLyrics_Enter);
            this.tbxLyrics.Leave += new System.EventHandler(this.tbxLyrics_Leave);
            this.tbxLyrics.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tbxLyrics_MouseDoubleClick);
            // 
            // ctxmnuLyrics
            // 
            this.ctxmnuLyrics.Name = "ctxmnuLyrics";
            this.ctxmnuLyrics.Size = new System.Drawing.Size(61, 4);
            this.ctxmnuLyrics.Opening += new System.ComponentModel.CancelEventHandler(this.ctxmnuLyrics_Opening);
            // 
            // tbpgProps
            // 
            this.tbpgProps.Controls.Add(this.panelProps);
            this.tbpgProps.Location = new System.Drawing.Point(4, 22);
            this.tbpgProps.Name = "tbpgProps";
            this.tbpgProps.Padding = new System.Windows.Forms.Padding(3);
            this.tbpgProps.Size = new System.Drawing.Size(792, 494);
            this.tbpgProps.TabIndex = 1;
            this.tbpgProps.Text = "Properties";
            this.tbpgProps.UseVisualStyleBackColor = true;
            // 
            // panelProps
            // 
            this.panelProps.AutoScroll = true;
            this.panelProps.Controls.Add(this.lblPropWarn);
            this.panelProps.Controls.Add(this.butnBrowsePreview);
            this.panelProps.Controls.Add(this.tbxPreview);
            this.panelProps.Controls.Add(this.lblPreview);
            this.panelProps.Controls.Add(this.butnBrowseStyle);
            this.panelProps.Controls.Add(this.tbxStyle);
            this.panelProps.Controls.Add(this.lblStyle);
            this.panelProps.Controls.Add(this.butnBrowseTemp);
            this.panelProps.Controls.Add(this.tbxTemplate);
            this.panelProps.Controls.Add(this.lblTemplate);
            this.panelProps.Controls.Add(this.butnMarkerReset);
            this.panelProps.Controls.Add(this.tbxMeasure);
            this.panelProps.Controls.Add(this.lblMeasure);
            this.panelProps.Controls.Add(this.tbxBreath);
            this.panelProps.Controls.Add(this.lblBreath);
            this.panelProps.Controls.Add(this.tbxBeat);
            this.panelProps.Controls.Add(this.lblBeat);
            this.panelProps.Controls.Add(this.tbarFontSize);
            this.panelProps.Controls.Add(this.lblFontSize);
            this.panelProps.Controls.Add(this.cbxKeyRender);
            this.panelProps.Controls.Add(this.lblKeyRender);
            this.panelProps.Controls.Add(this.cbxKeyOrig);
            this.panelProps.Controls.Add(this.lblKeyOrig);
            this.panelProps.Controls.Add(this.tbxAddl);
            this.panelProps.Controls.Add(this.lblAddl);
            this.panelProps.Controls.Add(this.tbxInst);
            this.panelProps.Controls.Add(this.lblInst);
            this.panelProps.Controls.Add(this.tbxComp);
            this.panelProps.Controls.Add(this.lblComp);
            this.panelProps.Controls.Add(this.tbxTitle);
            this.panelProps.Controls.Add(this.lblTitle);
            this.panelProps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelProps.Location = new System.Drawing.Point(3, 3);
            this.panelProps.Name = "panelProps";
            this.panelProps.Size = new System.Drawing.Size(786, 488);
            this.panelProps.TabIndex = 0;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(12, 15);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(30, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Title:";
            // 
            // tbxTitle
            // 
            this.tbxTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxTitle.Location = new System.Drawing.Point(130, 12);
            this.tbxTitle.Name = "tbxTitle";
            this.tbxTitle.Size = new System.Drawing.Size(520, 20);
            this.tbxTitle.TabIndex = 1;
            this.tbxTitle.TextChanged += new System.EventHandler(this.tbxTitle_TextChanged);
            // 
            // lblComp
            // 
            this.lblComp.AutoSize = true;
            this.lblComp.Location = new System.Drawing.Point(12, 43);
            this.lblComp.Name = "lblComp";
            this.lblComp.Size = new System.Drawing.Size(57, 13);
            this.lblComp.TabIndex = 2;
            this.lblComp.Text = "Composer:";
            // 
            // tbxComp
            // 
            this.tbxComp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxComp.Location = new System.Drawing.Point(130, 40);
            this.tbxComp.Name = "tbxComp";
            this.tbxComp.Size = new System.Drawing.Size(520, 20);
            this.tbxComp.TabIndex = 3;
            // 
            // lblInst
            // 
            this.lblInst.AutoSize = true;
            this.lblInst.Location = new System.Drawing.Point(12, 71);
            this.lblInst.Name = "lblInst";
            this.lblInst.Size = new System.Drawing.Size(64, 13);
            this.lblInst.TabIndex = 4;
            this.lblInst.Text = "Instructions:";
            // 
            // tbxInst
            // 
            this.tbxInst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxInst.Location = new System.Drawing.Point(130, 68);
            this.tbxInst.Name = "tbxInst";
            this.tbxInst.Size = new System.Drawing.Size(520, 20);
            this.tbxInst.TabIndex = 5;
            // 
            // lblAddl
            // 
            this.lblAddl.AutoSize = true;
            this.lblAddl.Location = new System.Drawing.Point(12, 99);
            this.lblAddl.Name = "lblAddl";
            this.lblAddl.Size = new System.Drawing.Size(56, 13);
            this.lblAddl.TabIndex = 6;
            this.lblAddl.Text = "Additional:";
            // 
            // tbxAddl
            // 
            this.tbxAddl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxAddl.Location = new System.Drawing.Point(130, 96);
            this.tbxAddl.Name = "tbxAddl";
            this.tbxAddl.Size = new System.Drawing.Size(520, 20);
            this.tbxAddl.TabIndex = 7;
            // 
            // lblKeyOrig
            // 
            this.lblKeyOrig.AutoSize = true;
            this.lblKeyOrig.Location = new System.Drawing.Point(12, 128);
            this.lblKeyOrig.Name = "lblKeyOrig";
            this.lblKeyOrig.Size = new System.Drawing.Size(63, 13);
            this.lblKeyOrig.TabIndex = 8;
            this.lblKeyOrig.Text = "Key written:";
            // 
            // cbxKeyOrig
            // 
            this.cbxKeyOrig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxKeyOrig.FormattingEnabled = true;
            this.cbxKeyOrig.Location = new System.Drawing.Point(130, 125);
            this.cbxKeyOrig.MaxDropDownItems = 16;
            this.cbxKeyOrig.Name = "cbxKeyOrig";
            this.cbxKeyOrig.Size = new System.Drawing.Size(100, 21);
            this.cbxKeyOrig.TabIndex = 9;
            this.cbxKeyOrig.SelectedIndexChanged += new System.EventHandler(this.cbxKeyOrig_SelectedIndexChanged);
            // 
            // lblKeyRender
            // 
            this.lblKeyRender.AutoSize = true;
            this.lblKeyRender.Location = new System.Drawing.Point(260, 128);
            this.lblKeyRender.Name = "lblKeyRender";
            this.lblKeyRender.Size = new System.Drawing.Size(60, 13);
            this.lblKeyRender.TabIndex = 10;
            this.lblKeyRender.Text = "Key played:";
            // 
            // cbxKeyRender
            // 
            this.cbxKeyRender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxKeyRender.FormattingEnabled = true;
            this.cbxKeyRender.Location = new System.Drawing.Point(340, 125);
            this.cbxKeyRender.MaxDropDownItems = 16;
            this.cbxKeyRender.Name = "cbxKeyRender";
            this.cbxKeyRender.Size = new System.Drawing.Size(100, 21);
            this.cbxKeyRender.TabIndex = 11;
            this.cbxKeyRender.SelectedIndexChanged += new System.EventHandler(this.cbxKeyRender_SelectedIndexChanged);
            // 
            // lblFontSize
            // 
            this.lblFontSize.AutoSize = true;
            this.lblFontSize.Location = new System.Drawing.Point(12, 162);
            this.lblFontSize.Name = "lblFontSize";
            this.lblFontSize.Size = new System.Drawing.Size(71, 13);
            this.lblFontSize.TabIndex = 12;
            this.lblFontSize.Text = "Font Size 16:";
            // 
            // tbarFontSize
            // 
            this.tbarFontSize.LargeChange = 2;
            this.tbarFontSize.Location = new System.Drawing.Point(130, 154);
            this.tbarFontSize.Maximum = 40;
            this.tbarFontSize.Minimum = 6;
            this.tbarFontSize.Name = "tbarFontSize";
            this.tbarFontSize.Size = new System.Drawing.Size(310, 45);
            this.tbarFontSize.TabIndex = 13;
            this.tbarFontSize.TickFrequency = 2;
            this.tbarFontSize.Value = 16;
            this.tbarFontSize.ValueChanged += new System.EventHandler(this.tbarFontSize_ValueChanged);
            // 
            // lblBeat
            // 
            this.lblBeat.AutoSize = true;
            this.lblBeat.Location = new System.Drawing.Point(12, 211);
            this.lblBeat.Name = "lblBeat";
            this.lblBeat.Size = new System.Drawing.Size(67, 13);
            this.lblBeat.TabIndex = 14;
            this.lblBeat.Text = "Beat marker:";
            // 
            // tbxBeat
            // 
            this.tbxBeat.Location = new System.Drawing.Point(130, 208);
            this.tbxBeat.Name = "tbxBeat";
            this.tbxBeat.Size = new System.Drawing.Size(60, 20);
            this.tbxBeat.TabIndex = 15;
            this.tbxBeat.Leave += new System.EventHandler(this.tbxBeat_Leave);
            // 
            // lblBreath
            // 
            this.lblBreath.AutoSize = true;
            this.lblBreath.Location = new System.Drawing.Point(205, 211);
            this.lblBreath.Name = "lblBreath";
            this.lblBreath.Size = new System.Drawing.Size(76, 13);
            this.lblBreath.TabIndex = 16;
            this.lblBreath.Text = "Breath marker:";
            // 
            // tbxBreath
            // 
            this.tbxBreath.Location = new System.Drawing.Point(290, 208);
            this.tbxBreath.Name = "tbxBreath";
            this.tbxBreath.Size = new System.Drawing.Size(60, 20);
            this.tbxBreath.TabIndex = 17;
            this.tbxBreath.Leave += new System.EventHandler(this.tbxBreath_Leave);
            // 
            // lblMeasure
            // 
            this.lblMeasure.AutoSize = true;
            this.lblMeasure.Location = new System.Drawing.Point(365, 211);
            this.lblMeasure.Name = "lblMeasure";
            this.lblMeasure.Size = new System.Drawing.Size(85, 13);
            this.lblMeasure.TabIndex = 18;
            this.lblMeasure.Text = "Measure marker:";
            // 
            // tbxMeasure
            // 
            this.tbxMeasure.Location = new System.Drawing.Point(455, 208);
            this.tbxMeasure.Name = "tbxMeasure";
            this.tbxMeasure.Size = new System.Drawing.Size(60, 20);
            this.tbxMeasure.TabIndex = 19;
            this.tbxMeasure.Leave += new System.EventHandler(this.tbxMeasure_Leave);
            // 
            // butnMarkerReset
            // 
            this.butnMarkerReset.Location = new System.Drawing.Point(530, 206);
            this.butnMarkerReset.Name = "butnMarkerReset";
            this.butnMarkerReset.Size = new System.Drawing.Size(80, 24);
            this.butnMarkerReset.TabIndex = 20;
            this.butnMarkerReset.Text = "Reset";
            this.butnMarkerReset.UseVisualStyleBackColor = true;
            this.butnMarkerReset.Click += new System.EventHandler(this.butnMarkerReset_Click);
            // 
            // lblTemplate
            // 
            this.lblTemplate.AutoSize = true;
            this.lblTemplate.Location = new System.Drawing.Point(12, 251);
            this.lblTemplate.Name = "lblTemplate";
            this.lblTemplate.Size = new System.Drawing.Size(54, 13);
            this.lblTemplate.TabIndex = 21;
            this.lblTemplate.Text = "Template:";
            // 
            // tbxTemplate
            // 
            this.tbxTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxTemplate.Location = new System.Drawing.Point(130, 248);
            this.tbxTemplate.Name = "tbxTemplate";
            this.tbxTemplate.ReadOnly = true;
            this.tbxTemplate.Size = new System.Drawing.Size(520, 20);
            this.tbxTemplate.TabIndex = 22;
            // 
            // butnBrowseTemp
            // 
            this.butnBrowseTemp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnBrowseTemp.Location = new System.Drawing.Point(660, 246);
            this.butnBrowseTemp.Name = "butnBrowseTemp";
            this.butnBrowseTemp.Size = new System.Drawing.Size(80, 24);
            this.butnBrowseTemp.TabIndex = 23;
            this.butnBrowseTemp.Text = "Browse...";
            this.butnBrowseTemp.UseVisualStyleBackColor = true;
            this.butnBrowseTemp.Click += new System.EventHandler(this.butnBrowseTemp_Click);
            // 
            // lblStyle
            // 
            this.lblStyle.AutoSize = true;
            this.lblStyle.Location = new System.Drawing.Point(12, 279);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.Size = new System.Drawing.Size(61, 13);
            this.lblStyle.TabIndex = 24;
            this.lblStyle.Text = "Style sheet:";
            // 
            // tbxStyle
            // 
            this.tbxStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxStyle.Location = new System.Drawing.Point(130, 276);
            this.tbxStyle.Name = "tbxStyle";
            this.tbxStyle.ReadOnly = true;
            this.tbxStyle.Size = new System.Drawing.Size(520, 20);
            this.tbxStyle.TabIndex = 25;
            // 
            // butnBrowseStyle
            // 
            this.butnBrowseStyle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnBrowseStyle.Location = new System.Drawing.Point(660, 274);
            this.butnBrowseStyle.Name = "butnBrowseStyle";
            this.butnBrowseStyle.Size = new System.Drawing.Size(80, 24);
            this.butnBrowseStyle.TabIndex = 26;
            this.butnBrowseStyle.Text = "Browse...";
            this.butnBrowseStyle.UseVisualStyleBackColor = true;
            this.butnBrowseStyle.Click += new System.EventHandler(this.butnBrowseStyle_Click);
            // 
            // lblPreview
            // 
            this.lblPreview.AutoSize = true;
            this.lblPreview.Location = new System.Drawing.Point(12, 307);
            this.lblPreview.Name = "lblPreview";
            this.lblPreview.Size = new System.Drawing.Size(78, 13);
            this.lblPreview.TabIndex = 27;
            this.lblPreview.Text = "Preview folder:";
            // 
            // tbxPreview
            // 
            this.tbxPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxPreview.Location = new System.Drawing.Point(130, 304);
            this.tbxPreview.Name = "tbxPreview";
            this.tbxPreview.ReadOnly = true;
            this.tbxPreview.Size = new System.Drawing.Size(520, 20);
            this.tbxPreview.TabIndex = 28;
            // 
            // butnBrowsePreview
            // 
            this.butnBrowsePreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnBrowsePreview.Location = new System.Drawing.Point(660, 302);
            this.butnBrowsePreview.Name = "butnBrowsePreview";
            this.butnBrowsePreview.Size = new System.Drawing.Size(80, 24);
            this.butnBrowsePreview.TabIndex = 29;
            this.butnBrowsePreview.Text = "Browse...";
            this.butnBrowsePreview.UseVisualStyleBackColor = true;
            this.butnBrowsePreview.Click += new System.EventHandler(this.butnBrowsePreview_Click);
            // 
            // lblPropWarn
            // 
            this.lblPropWarn.AutoSize = true;
            this.lblPropWarn.ForeColor = System.Drawing.Color.DarkRed;
            this.lblPropWarn.Location = new System.Drawing.Point(130, 340);
            this.lblPropWarn.Name = "lblPropWarn";
            this.lblPropWarn.Size = new System.Drawing.Size(0, 13);
            this.lblPropWarn.TabIndex = 30;
            this.lblPropWarn.Visible = false;
            // 
            // tbpgMacros
            // 
            this.tbpgMacros.Controls.Add(this.butnMacDelete);
            this.tbpgMacros.Controls.Add(this.butnMacAdd);
            this.tbpgMacros.Controls.Add(this.tbxMacDef);
            this.tbpgMacros.Controls.Add(this.lblMacDef);
            this.tbpgMacros.Controls.Add(this.tbxMacName);
            this.tbpgMacros.Controls.Add(this.lblMacName);
            this.tbpgMacros.Controls.Add(this.lvwMacros);
            this.tbpgMacros.Location = new System.Drawing.Point(4, 22);
            this.tbpgMacros.Name = "tbpgMacros";
            this.tbpgMacros.Padding = new System.Windows.Forms.Padding(3);
            this.tbpgMacros.Size = new System.Drawing.Size(792, 494);
            this.tbpgMacros.TabIndex = 2;
            this.tbpgMacros.Text = "Macros";
            this.tbpgMacros.UseVisualStyleBackColor = true;
            // 
            // lvwMacros
            // 
            this.lvwMacros.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwMacros.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colMacName,
            this.colMacDef});
            this.lvwMacros.FullRowSelect = true;
            this.lvwMacros.HideSelection = false;
            this.lvwMacros.Location = new System.Drawing.Point(6, 6);
            this.lvwMacros.MultiSelect = false;
            this.lvwMacros.Name = "lvwMacros";
            this.lvwMacros.Size = new System.Drawing.Size(780, 400);
            this.lvwMacros.TabIndex = 0;
            this.lvwMacros.UseCompatibleStateImageBehavior = false;
            this.lvwMacros.View = System.Windows.Forms.View.Details;
            this.lvwMacros.SelectedIndexChanged += new System.EventHandler(this.lvwMacros_SelectedIndexChanged);
            // 
            // colMacName
            // 
            this.colMacName.Text = "Name";
            this.colMacName.Width = 160;
            // 
            // colMacDef
            // 
            this.colMacDef.Text = "Definition";
            this.colMacDef.Width = 580;
            // 
            // lblMacName
            // 
            this.lblMacName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMacName.AutoSize = true;
            this.lblMacName.Location = new System.Drawing.Point(6, 421);
            this.lblMacName.Name = "lblMacName";
            this.lblMacName.Size = new System.Drawing.Size(38, 13);
            this.lblMacName.TabIndex = 1;
            this.lblMacName.Text = "Name:";
            // 
            // tbxMacName
            // 
            this.tbxMacName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.tbxMacName.Location = new System.Drawing.Point(80, 418);
            this.tbxMacName.Name = "tbxMacName";
            this.tbxMacName.Size = new System.Drawing.Size(200, 20);
            this.tbxMacName.TabIndex = 2;
            this.tbxMacName.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // lblMacDef
            // 
            this.lblMacDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMacDef.AutoSize = true;
            this.lblMacDef.Location = new System.Drawing.Point(6, 453);
            this.lblMacDef.Name = "lblMacDef";
            this.lblMacDef.Size = new System.Drawing.Size(54, 13);
            this.lblMacDef.TabIndex = 3;
            this.lblMacDef.Text = "Definition:";
            // 
            // tbxMacDef
            // 
            this.tbxMacDef.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxMacDef.Location = new System.Drawing.Point(80, 450);
            this.tbxMacDef.Name = "tbxMacDef";
            this.tbxMacDef.Size = new System.Drawing.Size(520, 20);
            this.tbxMacDef.TabIndex = 4;
            this.tbxMacDef.TextChanged += new System.EventHandler(this.textBox2_TextChanged);
            // 
            // butnMacAdd
            // 
            this.butnMacAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butnMacAdd.Location = new System.Drawing.Point(616, 448);
            this.butnMacAdd.Name = "butnMacAdd";
            this.butnMacAdd.Size = new System.Drawing.Size(80, 24);
            this.butnMacAdd.TabIndex = 5;
            this.butnMacAdd.Text = "Add/Update";
            this.butnMacAdd.UseVisualStyleBackColor = true;
            this.butnMacAdd.Click += new System.EventHandler(this.butnMacAdd_Click);
            // 
            // butnMacDelete
            // 
            this.butnMacDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butnMacDelete.Location = new System.Drawing.Point(706, 448);
            this.butnMacDelete.Name = "butnMacDelete";
            this.butnMacDelete.Size = new System.Drawing.Size(80, 24);
            this.butnMacDelete.TabIndex = 6;
            this.butnMacDelete.Text = "Delete";
            this.butnMacDelete.UseVisualStyleBackColor = true;
            this.butnMacDelete.Click += new System.EventHandler(this.butnMacDelete_Click);
            // 
            // tbpgPreview
            // 
            this.tbpgPreview.Controls.Add(this.webBrowser1);
            this.tbpgPreview.Controls.Add(this.lblPreviewWarn);
            this.tbpgPreview.Location = new System.Drawing.Point(4, 22);
            this.tbpgPreview.Name = "tbpgPreview";
            this.tbpgPreview.Padding = new System.Windows.Forms.Padding(3);
            this.tbpgPreview.Size = new System.Drawing.Size(792, 494);
            this.tbpgPreview.TabIndex = 3;
            this.tbpgPreview.Text = "Preview";
            this.tbpgPreview.UseVisualStyleBackColor = true;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(3, 3);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(786, 488);
            this.webBrowser1.TabIndex = 0;
            // 
            // lblPreviewWarn
            // 
            this.lblPreviewWarn.ForeColor = System.Drawing.Color.DarkRed;
            this.lblPreviewWarn.Location = new System.Drawing.Point(3, 3);
            this.lblPreviewWarn.Name = "lblPreviewWarn";
            this.lblPreviewWarn.Size = new System.Drawing.Size(786, 40);
            this.lblPreviewWarn.TabIndex = 1;
            this.lblPreviewWarn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPreviewWarn.Visible = false;
            // 
            // tbpgJournal
            // 
            this.tbpgJournal.Controls.Add(this.lbxJournal);
            this.tbpgJournal.Controls.Add(this.tstripJournal);
            this.tbpgJournal.Location = new System.Drawing.Point(4, 22);
            this.tbpgJournal.Name = "tbpgJournal";
            this.tbpgJournal.Padding = new System.Windows.Forms.Padding(3);
            this.tbpgJournal.Size = new System.Drawing.Size(792, 494);
            this.tbpgJournal.TabIndex = 4;
            this.tbpgJournal.Text = "Journal";
            this.tbpgJournal.UseVisualStyleBackColor = true;
            // 
            // lbxJournal
            // 
            this.lbxJournal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbxJournal.FormattingEnabled = true;
            this.lbxJournal.HorizontalScrollbar = true;
            this.lbxJournal.IntegralHeight = false;
            this.lbxJournal.Location = new System.Drawing.Point(3, 28);
            this.lbxJournal.Name = "lbxJournal";
            this.lbxJournal.Size = new System.Drawing.Size(786, 463);
            this.lbxJournal.TabIndex = 1;
            // 
            // tstripJournal
            // 
            this.tstripJournal.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tstripJournal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbutnJnlEdit,
            this.tsbutnJnlErase});
            this.tstripJournal.Location = new System.Drawing.Point(3, 3);
            this.tstripJournal.Name = "tstripJournal";
            this.tstripJournal.Size = new System.Drawing.Size(786, 25);
            this.tstripJournal.TabIndex = 0;
            this.tstripJournal.Text = "tstripJournal";
            // 
            // tsbutnJnlEdit
            // 
            this.tsbutnJnlEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbutnJnlEdit.Name = "tsbutnJnlEdit";
            this.tsbutnJnlEdit.Size = new System.Drawing.Size(31, 22);
            this.tsbutnJnlEdit.Text = "Edit";
            this.tsbutnJnlEdit.ToolTipText = "Open a copy of the journal as a text file";
            this.tsbutnJnlEdit.Click += new System.EventHandler(this.tsbutnJnlEdit_Click);
            // 
            // tsbutnJnlErase
            // 
            this.tsbutnJnlErase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbutnJnlErase.Name = "tsbutnJnlErase";
            this.tsbutnJnlErase.Size = new System.Drawing.Size(38, 22);
            this.tsbutnJnlErase.Text = "Erase";
            this.tsbutnJnlErase.ToolTipText = "Erase the journal";
            this.tsbutnJnlErase.Click += new System.EventHandler(this.tsbutnJnlErase_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tssLabelFile,
            this.tssLabelMemory,
            this.tssLabelPosition});
            this.statusStrip1.Location = new System.Drawing.Point(0, 578);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(800, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tssLabelFile
            // 
            this.tssLabelFile.Name = "tssLabelFile";
            this.tssLabelFile.Size = new System.Drawing.Size(665, 17);
            this.tssLabelFile.Spring = true;
            this.tssLabelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tssLabelMemory
            // 
            this.tssLabelMemory.Name = "tssLabelMemory";
            this.tssLabelMemory.Size = new System.Drawing.Size(60, 17);
            // 
            // tssLabelPosition
            // 
            this.tssLabelPosition.Name = "tssLabelPosition";
            this.tssLabelPosition.Size = new System.Drawing.Size(60, 17);
            // 
            // timer
            // 
            this.timer.Interval = 250;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // imgListFrames
            // 
            this.imgListFrames.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgListFrames.ImageSize = new System.Drawing.Size(88, 96);
            this.imgListFrames.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FormEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.tabEdit);
            this.Controls.Add(this.pnlFind);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormEdit";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultLocation;
            this.Text = "ChordEdit";
            this.Activated += new System.EventHandler(this.FormEdit_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormEdit_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormEdit_FormClosed);
            this.Load += new System.EventHandler(this.FormEdit_Load);
            this.Shown += new System.EventHandler(this.FormEdit_Shown);
            this.ResizeEnd += new System.EventHandler(this.FormEdit_ResizeEnd);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormEdit_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.pnlFind.ResumeLayout(false);
            this.pnlFind.PerformLayout();
            this.tabEdit.ResumeLayout(false);
            this.tbpgLyrics.ResumeLayout(false);
            this.tbpgLyrics.PerformLayout();
            this.tbpgProps.ResumeLayout(false);
            this.panelProps.ResumeLayout(false);
            this.panelProps.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbarFontSize)).EndInit();
            this.tbpgMacros.ResumeLayout(false);
            this.tbpgMacros.PerformLayout();
            this.tbpgPreview.ResumeLayout(false);
            this.tbpgJournal.ResumeLayout(false);
            this.tbpgJournal.PerformLayout();
            this.tstripJournal.ResumeLayout(false);
            this.tstripJournal.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuFileNew;
        private System.Windows.Forms.ToolStripMenuItem mnuFileOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuFileRecent;
        private System.Windows.Forms.ToolStripMenuItem mnuFileRecentFolders;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSave;
        private System.Windows.Forms.ToolStripMenuItem mnuFileSaveAs;
        private System.Windows.Forms.ToolStripMenuItem mnuFileStyle;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem menuFileImport;
        private System.Windows.Forms.ToolStripMenuItem menuFileImportMusicXML;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem menuFilePageSetup;
        private System.Windows.Forms.ToolStripMenuItem menuFilePrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnuFileExit;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuEditUndo;
        private System.Windows.Forms.ToolStripMenuItem mnuEditRestore;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem mnuEditCut;
        private System.Windows.Forms.ToolStripMenuItem mnuEditCopy;
        private System.Windows.Forms.ToolStripMenuItem mnuEditPaste;
        private System.Windows.Forms.ToolStripMenuItem mnuEditSelectAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem mnuEditFind;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem mnuEditExpand;
        private System.Windows.Forms.ToolStripMenuItem mnuEditCleanup;
        private System.Windows.Forms.ToolStripMenuItem mnuEditRepair;
        private System.Windows.Forms.ToolStripMenuItem mnuEditTranspose;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem mnuEditFont;
        private System.Windows.Forms.ToolStripMenuItem menuEditFontLarger;
        private System.Windows.Forms.ToolStripMenuItem menuEditFontSmaller;
        private System.Windows.Forms.ToolStripMenuItem mnuEditColorFg;
        private System.Windows.Forms.ToolStripMenuItem mnuEditColorBg;
        private System.Windows.Forms.ToolStripMenuItem mnuView;
        private System.Windows.Forms.ToolStripMenuItem mnuViewLyrics;
        private System.Windows.Forms.ToolStripMenuItem mnuViewProps;
        private System.Windows.Forms.ToolStripMenuItem mnuViewMacros;
        private System.Windows.Forms.ToolStripMenuItem mnuViewPreview;
        private System.Windows.Forms.ToolStripMenuItem mnuViewJournal;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem menuViewFramesForm;
        private System.Windows.Forms.ToolStripMenuItem menuViewGuitarChords;
        private System.Windows.Forms.ToolStripMenuItem MenuViewChordHelper;
        private System.Windows.Forms.ToolStripMenuItem menuViewInstruments;
        private System.Windows.Forms.ToolStripMenuItem mnuActions;
        private System.Windows.Forms.ToolStripMenuItem menuActionsBrowse;
        private System.Windows.Forms.ToolStripMenuItem menuActionsBrowseDefault;
        private System.Windows.Forms.ToolStripMenuItem menuActionsBrowseChrome;
        private System.Windows.Forms.ToolStripMenuItem menuActionsBrowseFF;
        private System.Windows.Forms.ToolStripMenuItem menuActionsBrowseIE;
        private System.Windows.Forms.ToolStripMenuItem menuActionsBrowseEdge;
        private System.Windows.Forms.ToolStripMenuItem mnuActionsEditTemplate;
        private System.Windows.Forms.ToolStripMenuItem mnuActionsEditCSS;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem mnuActionsClearPreview;
        private System.Windows.Forms.ToolStripMenuItem mnuActionsMultiple;
        private System.Windows.Forms.ToolStripMenuItem mnuActionsConvertFormats;
        private System.Windows.Forms.ToolStripMenuItem mnuOptions;
        private System.Windows.Forms.ToolStripMenuItem mnuOptionsFrames;
        private System.Windows.Forms.ToolStripMenuItem mnuOptionsFramesDeclared;
        private System.Windows.Forms.ToolStripMenuItem mnuOptionsFramesAlways;
        private System.Windows.Forms.ToolStripMenuItem mnuOptionsFramesNever;
        private System.Windows.Forms.ToolStripMenuItem mnuOptionsFileFormat;
        private System.Windows.Forms.ToolStripMenuItem mnuOptionsFileFormatText;
        private System.Windows.Forms.ToolStripMenuItem mnuOptionsFileFormatXML;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsEquiv;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsTestFunction;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsTestGenChords;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsTestFretboarder;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsTestFretboardColors;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsTestMusicXML;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpGuide;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpExamples;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpReg;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpUnReg;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpAbout;
        private System.Windows.Forms.Panel pnlFind;
        private System.Windows.Forms.Label lblFind;
        private System.Windows.Forms.TextBox tbxFind;
        private System.Windows.Forms.Label lblReplace;
        private System.Windows.Forms.TextBox tbxReplace;
        private System.Windows.Forms.Button butnFind;
        private System.Windows.Forms.Button butnReplace;
        private System.Windows.Forms.Button butnRepAll;
        private System.Windows.Forms.TabControl tabEdit;
        private System.Windows.Forms.TabPage tbpgLyrics;
        private System.Windows.Forms.TextBox tbxLyrics;
        private System.Windows.Forms.ContextMenuStrip ctxmnuLyrics;
        private System.Windows.Forms.TabPage tbpgProps;
        private System.Windows.Forms.Panel panelProps;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.TextBox tbxTitle;
        private System.Windows.Forms.Label lblComp;
        private System.Windows.Forms.TextBox tbxComp;
        private System.Windows.Forms.Label lblInst;
        private System.Windows.Forms.TextBox tbxInst;
        private System.Windows.Forms.Label lblAddl;
        private System.Windows.Forms.TextBox tbxAddl;
        private System.Windows.Forms.Label lblKeyOrig;
        private System.Windows.Forms.ComboBox cbxKeyOrig;
        private System.Windows.Forms.Label lblKeyRender;
        private System.Windows.Forms.ComboBox cbxKeyRender;
        private System.Windows.Forms.Label lblFontSize;
        private System.Windows.Forms.TrackBar tbarFontSize;
        private System.Windows.Forms.Label lblBeat;
        private System.Windows.Forms.TextBox tbxBeat;
        private System.Windows.Forms.Label lblBreath;
        private System.Windows.Forms.TextBox tbxBreath;
        private System.Windows.Forms.Label lblMeasure;
        private System.Windows.Forms.TextBox tbxMeasure;
        private System.Windows.Forms.Button butnMarkerReset;
        private System.Windows.Forms.Label lblTemplate;
        private System.Windows.Forms.TextBox tbxTemplate;
        private System.Windows.Forms.Button butnBrowseTemp;
        private System.Windows.Forms.Label lblStyle;
        private System.Windows.Forms.TextBox tbxStyle;
        private System.Windows.Forms.Button butnBrowseStyle;
        private System.Windows.Forms.Label lblPreview;
        private System.Windows.Forms.TextBox tbxPreview;
        private System.Windows.Forms.Button butnBrowsePreview;
        private System.Windows.Forms.Label lblPropWarn;
        private System.Windows.Forms.TabPage tbpgMacros;
        private System.Windows.Forms.ListView lvwMacros;
        private System.Windows.Forms.ColumnHeader colMacName;
        private System.Windows.Forms.ColumnHeader colMacDef;
        private System.Windows.Forms.Label lblMacName;
        private System.Windows.Forms.TextBox tbxMacName;
        private System.Windows.Forms.Label lblMacDef;
        private System.Windows.Forms.TextBox tbxMacDef;
        private System.Windows.Forms.Button butnMacAdd;
        private System.Windows.Forms.Button butnMacDelete;
        private System.Windows.Forms.TabPage tbpgPreview;
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.Label lblPreviewWarn;
        private System.Windows.Forms.TabPage tbpgJournal;
        private System.Windows.Forms.ListBox lbxJournal;
        private System.Windows.Forms.ToolStrip tstripJournal;
        private System.Windows.Forms.ToolStripButton tsbutnJnlEdit;
        private System.Windows.Forms.ToolStripButton tsbutnJnlErase;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tssLabelFile;
        private System.Windows.Forms.ToolStripStatusLabel tssLabelMemory;
        private System.Windows.Forms.ToolStripStatusLabel tssLabelPosition;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ImageList imgListFrames;
        private System.Windows.Forms.OpenFileDialog dlgOpen;
        private System.Windows.Forms.SaveFileDialog dlgSave;
        private System.Windows.Forms.FolderBrowserDialog dlgFold;
        private System.Windows.Forms.FontDialog dlgFont;
        private System.Windows.Forms.ColorDialog dlgColor;

        #region Private Instance Fields
        /// <summary>
        /// How many earlier versions of the lyrics Edit > Restore keeps.
        /// </summary>
        private const int cLyricsRestoreDepth = 10;
        /// <summary>
        /// Above zero while the code itself changes controls; the guarded handlers then ignore
        /// the events this raises.
        /// </summary>
        private int cFiddle = 0;
        private int cTimerEntries = 0;
        private bool bShown = false;
        private bool bSongDirty = false;
        private bool bAvailChrome = false;
        private bool bAvailEdge = false;
        private bool bAvailFF = false;
        private bool bAvailIE = false;
        private bool bAvailHTMLEditor = false;
        private bool bAvailCSSEditor = false;
        private FrettedInstrument.Instrument currentInstrument = null;
        private string sFormCaption = null;
        private string sStatusLabelTextLast = null;
        /// <summary>
        /// The page last rendered into the preview folder; null until a render succeeds.
        /// </summary>
        private string sfnGenOutLast = null;
        private string sfnLyrics = null;
        private string sfnLyricsFolder = null;
        private string sfnLyricsInitial = null;
        #endregion Private Instance Fields
    }
}
