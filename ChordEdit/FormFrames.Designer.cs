namespace ChordEdit
{
partial class FormFrames
   {
   private System.ComponentModel.IContainer components = null;

   protected override void Dispose(bool disposing)
      {
      if (disposing && (components != null))
         {
         components.Dispose();
         }
      base.Dispose(disposing);
      }

   private void InitializeComponent()
      {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFrames));
      this.panelTop = new System.Windows.Forms.Panel();
      this.cbxSearchMode = new System.Windows.Forms.ComboBox();
      this.butnSearch = new System.Windows.Forms.Button();
      this.tbxSearch = new System.Windows.Forms.TextBox();
      this.panelGrid = new System.Windows.Forms.Panel();
      this.lvFrames = new System.Windows.Forms.ListView();
      this.imglstFrames = new System.Windows.Forms.ImageList(this.components);
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.statusLabelLeft = new System.Windows.Forms.ToolStripStatusLabel();
      this.tsbutnCase = new System.Windows.Forms.ToolStripDropDownButton();
      this.tsmenuCaseSens = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmenuCaseIns = new System.Windows.Forms.ToolStripMenuItem();
      this.menuStrip = new System.Windows.Forms.MenuStrip();
      this.menuActions = new System.Windows.Forms.ToolStripMenuItem();
      this.menuActionsClose = new System.Windows.Forms.ToolStripMenuItem();
      this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
      this.menuEditDeleteSelected = new System.Windows.Forms.ToolStripMenuItem();
      this.menuEditRename = new System.Windows.Forms.ToolStripMenuItem();
      this.menuEditClone = new System.Windows.Forms.ToolStripMenuItem();
      this.menuImportFile = new System.Windows.Forms.ToolStripMenuItem();
      this.menuImportClipboard = new System.Windows.Forms.ToolStripMenuItem();
      this.menuOptions = new System.Windows.Forms.ToolStripMenuItem();
      this.menuOptionsPreserveSearch = new System.Windows.Forms.ToolStripMenuItem();
      this.menuOptionsFileNames = new System.Windows.Forms.ToolStripMenuItem();
      this.menuOptionsInventory = new System.Windows.Forms.ToolStripMenuItem();
      this.menuOptionsConvention = new System.Windows.Forms.ToolStripMenuItem();
      this.menuOptionsParser = new System.Windows.Forms.ToolStripMenuItem();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.ctxmnuFrames = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.ctxmnuFramesDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.ctxmnuFramesRename = new System.Windows.Forms.ToolStripMenuItem();
      this.ctxmnuFramesClone = new System.Windows.Forms.ToolStripMenuItem();
      this.panelTop.SuspendLayout();
      this.panelGrid.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.menuStrip.SuspendLayout();
      this.ctxmnuFrames.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelTop
      // 
      this.panelTop.BackColor = System.Drawing.Color.Gainsboro;
      this.panelTop.Controls.Add(this.cbxSearchMode);
      this.panelTop.Controls.Add(this.butnSearch);
      this.panelTop.Controls.Add(this.tbxSearch);
      this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelTop.Location = new System.Drawing.Point(0, 24);
      this.panelTop.Name = "panelTop";
      this.panelTop.Size = new System.Drawing.Size(672, 33);
      this.panelTop.TabIndex = 0;
      // 
      // cbxSearchMode
      // 
      this.cbxSearchMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cbxSearchMode.FormattingEnabled = true;
      this.cbxSearchMode.Items.AddRange(new object[] {
         "Search Full Name",
         "Search Musical Name Only",
         "Search Variant Only",
         "Search As Musical Note"});
      this.cbxSearchMode.Location = new System.Drawing.Point(372, 3);
      this.cbxSearchMode.Name = "cbxSearchMode";
      this.cbxSearchMode.Size = new System.Drawing.Size(239, 23);
      this.cbxSearchMode.TabIndex = 2;
      this.cbxSearchMode.SelectedIndexChanged += new System.EventHandler(this.cbxSearchMode_SelectedIndexChanged);
      // 
      // butnSearch
      // 
      this.butnSearch.Location = new System.Drawing.Point(9, 3);
      this.butnSearch.Name = "butnSearch";
      this.butnSearch.Size = new System.Drawing.Size(75, 23);
      this.butnSearch.TabIndex = 1;
      this.butnSearch.Text = "Search";
      this.butnSearch.UseVisualStyleBackColor = true;
      this.butnSearch.Click += new System.EventHandler(this.butnSearch_Click);
      // 
      // tbxSearch
      // 
      this.tbxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.tbxSearch.Location = new System.Drawing.Point(90, 3);
      this.tbxSearch.Name = "tbxSearch";
      this.tbxSearch.Size = new System.Drawing.Size(259, 21);
      this.tbxSearch.TabIndex = 0;
      this.tbxSearch.TextChanged += new System.EventHandler(this.tbxSearch_TextChanged);
      this.tbxSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxSearch_KeyPress);
      // 
      // panelGrid
      // 
      this.panelGrid.BackColor = System.Drawing.SystemColors.ButtonFace;
      this.panelGrid.Controls.Add(this.lvFrames);
      this.panelGrid.Controls.Add(this.statusStrip);
      this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelGrid.Location = new System.Drawing.Point(0, 57);
      this.panelGrid.Name = "panelGrid";
      this.panelGrid.Size = new System.Drawing.Size(672, 286);
      this.panelGrid.TabIndex = 1;
      // 
      // lvFrames
      // 
      this.lvFrames.BackColor = System.Drawing.Color.LightSteelBlue;
      this.lvFrames.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lvFrames.LargeImageList = this.imglstFrames;
      this.lvFrames.Location = new System.Drawing.Point(0, 0);
      this.lvFrames.MultiSelect = false;
      this.lvFrames.Name = "lvFrames";
      this.lvFrames.ShowItemToolTips = true;
      this.lvFrames.Size = new System.Drawing.Size(672, 264);
      this.lvFrames.TabIndex = 0;
      this.lvFrames.UseCompatibleStateImageBehavior = false;
      this.lvFrames.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFrames_MouseDoubleClick);
      this.lvFrames.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvFrames_MouseDown);
      // 
      // imglstFrames
      // 
      this.imglstFrames.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
      this.imglstFrames.ImageSize = new System.Drawing.Size(88, 96);
      this.imglstFrames.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // statusStrip
      // 
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
         this.statusLabelLeft,
         this.tsbutnCase});
      this.statusStrip.Location = new System.Drawing.Point(0, 264);
      this.statusStrip.Name = "statusStrip";
      this.statusStrip.Size = new System.Drawing.Size(672, 22);
      this.statusStrip.TabIndex = 1;
      this.statusStrip.Text = "statusStrip1";
      // 
      // statusLabelLeft
      // 
      this.statusLabelLeft.AutoSize = false;
      this.statusLabelLeft.BackColor = System.Drawing.SystemColors.ButtonFace;
      this.statusLabelLeft.Name = "statusLabelLeft";
      this.statusLabelLeft.Size = new System.Drawing.Size(250, 17);
      // 
      // tsbutnCase
      // 
      this.tsbutnCase.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.tsbutnCase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.tsbutnCase.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
         this.tsmenuCaseSens,
         this.tsmenuCaseIns});
      this.tsbutnCase.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnCase.Image")));
      this.tsbutnCase.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbutnCase.Name = "tsbutnCase";
      this.tsbutnCase.Size = new System.Drawing.Size(101, 20);
      this.tsbutnCase.Text = "Case Sensitivity";
      this.tsbutnCase.DropDownOpening += new System.EventHandler(this.tsbutnCase_DropDownOpening);
      // 
      // tsmenuCaseSens
      // 
      this.tsmenuCaseSens.Name = "tsmenuCaseSens";
      this.tsmenuCaseSens.Size = new System.Drawing.Size(154, 22);
      this.tsmenuCaseSens.Text = "Case Sensitive";
      this.tsmenuCaseSens.Click += new System.EventHandler(this.tsmenuCaseSens_Click);
      // 
      // tsmenuCaseIns
      // 
      this.tsmenuCaseIns.Name = "tsmenuCaseIns";
      this.tsmenuCaseIns.Size = new System.Drawing.Size(154, 22);
      this.tsmenuCaseIns.Text = "Case Insenstive";
      this.tsmenuCaseIns.Click += new System.EventHandler(this.tsmenuCaseIns_Click);
      // 
      // menuStrip
      // 
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
         this.menuActions,
         this.menuEdit,
         this.menuOptions});
      this.menuStrip.Location = new System.Drawing.Point(0, 0);
      this.menuStrip.Name = "menuStrip";
      this.menuStrip.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
      this.menuStrip.Size = new System.Drawing.Size(672, 24);
      this.menuStrip.TabIndex = 2;
      this.menuStrip.Text = "menuStrip1";
      // 
      // menuActions
      // 
      this.menuActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
         this.menuActionsClose});
      this.menuActions.Name = "menuActions";
      this.menuActions.Size = new System.Drawing.Size(59, 20);
      this.menuActions.Text = "Actions";
      // 
      // menuActionsClose
      // 
      this.menuActionsClose.Name = "menuActionsClose";
      this.menuActionsClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
      this.menuActionsClose.Size = new System.Drawing.Size(152, 22);
      this.menuActionsClose.Text = "Close";
      this.menuActionsClose.Click += new System.EventHandler(this.menuActionsClose_Click);
      // 
      // menuEdit
      // 
      this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
         this.menuEditDeleteSelected,
         this.menuEditRename,
         this.menuEditClone,
         this.menuImportFile,
         this.menuImportClipboard});
      this.menuEdit.Name = "menuEdit";
      this.menuEdit.Size = new System.Drawing.Size(39, 20);
      this.menuEdit.Text = "Edit";
      this.menuEdit.DropDownOpening += new System.EventHandler(this.menuEdit_DropDownOpening);
      // 
      // menuEditDeleteSelected
      // 
      this.menuEditDeleteSelected.Name = "menuEditDeleteSelected";
      this.menuEditDeleteSelected.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
      this.menuEditDeleteSelected.Size = new System.Drawing.Size(243, 22);
      this.menuEditDeleteSelected.Text = "Delete Selected";
      this.menuEditDeleteSelected.Click += new System.EventHandler(this.menuEditDeleteSelected_Click);
      // 
      // menuEditRename
      // 
      this.menuEditRename.Name = "menuEditRename";
      this.menuEditRename.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
      this.menuEditRename.Size = new System.Drawing.Size(243, 22);
      this.menuEditRename.Text = "Rename Selected";
      this.menuEditRename.Click += new System.EventHandler(this.menuEditRename_Click);
      // 
      // menuEditClone
      // 
      this.menuEditClone.Name = "menuEditClone";
      this.menuEditClone.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this.menuEditClone.Size = new System.Drawing.Size(243, 22);
      this.menuEditClone.Text = "Clone Selected";
      this.menuEditClone.Click += new System.EventHandler(this.menuEditClone_Click);
      // 
      // menuImportFile
      // 
      this.menuImportFile.Name = "menuImportFile";
      this.menuImportFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
      this.menuImportFile.Size = new System.Drawing.Size(243, 22);
      this.menuImportFile.Text = "Import from File...";
      this.menuImportFile.Click += new System.EventHandler(this.menuImportFile_Click);
      // 
      // menuImportClipboard
      // 
      this.menuImportClipboard.Name = "menuImportClipboard";
      this.menuImportClipboard.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
      this.menuImportClipboard.Size = new System.Drawing.Size(243, 22);
      this.menuImportClipboard.Text = "Import from Clipboard...";
      this.menuImportClipboard.Click += new System.EventHandler(this.menuImportClipboard_Click);
      // 
      // menuOptions
      // 
      this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
         this.menuOptionsPreserveSearch,
         this.menuOptionsFileNames,
         this.menuOptionsConvention,
         this.menuOptionsInventory,
         this.menuOptionsParser});
      this.menuOptions.Name = "menuOptions";
      this.menuOptions.Size = new System.Drawing.Size(61, 20);
      this.menuOptions.Text = "Options";
      // 
      // menuOptionsPreserveSearch
      // 
      this.menuOptionsPreserveSearch.Name = "menuOptionsPreserveSearch";
      this.menuOptionsPreserveSearch.Size = new System.Drawing.Size(204, 22);
      this.menuOptionsPreserveSearch.Text = "Preserve Search";
      this.menuOptionsPreserveSearch.Click += new System.EventHandler(this.menuOptionsPreserveSearch_Click);
      // 
      // menuOptionsFileNames
      // 
      this.menuOptionsFileNames.Name = "menuOptionsFileNames";
      this.menuOptionsFileNames.Size = new System.Drawing.Size(204, 22);
      this.menuOptionsFileNames.Text = "Show File Names";
      this.menuOptionsFileNames.Click += new System.EventHandler(this.menuOptionsFileNames_Click);
      // 
      // menuOptionsInventory
      // 
      this.menuOptionsInventory.Name = "menuOptionsInventory";
      this.menuOptionsInventory.Size = new System.Drawing.Size(204, 22);
      this.menuOptionsInventory.Text = "Inventory...";
      this.menuOptionsInventory.Click += new System.EventHandler(this.menuOptionsInventory_Click);
      // 
      // menuOptionsConvention
      // 
      this.menuOptionsConvention.Name = "menuOptionsConvention";
      this.menuOptionsConvention.Size = new System.Drawing.Size(204, 22);
      this.menuOptionsConvention.Text = "Use Naming Convention";
      this.menuOptionsConvention.Click += new System.EventHandler(this.menuOptionsConvention_Click);
      // 
      // menuOptionsParser
      // 
      this.menuOptionsParser.Name = "menuOptionsParser";
      this.menuOptionsParser.Size = new System.Drawing.Size(204, 22);
      this.menuOptionsParser.Text = "Syntax Parser Edit...";
      this.menuOptionsParser.Click += new System.EventHandler(this.menuOptionsParser_Click);
      // 
      // ctxmnuFrames
      // 
      this.ctxmnuFrames.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
         this.ctxmnuFramesDelete,
         this.ctxmnuFramesRename,
         this.ctxmnuFramesClone});
      this.ctxmnuFrames.Name = "ctxmnuFrames";
      this.ctxmnuFrames.Size = new System.Drawing.Size(118, 70);
      this.ctxmnuFrames.Opening += new System.ComponentModel.CancelEventHandler(this.ctxmnuFrames_Opening);
      // 
      // ctxmnuFramesDelete
      // 
      this.ctxmnuFramesDelete.Name = "ctxmnuFramesDelete";
      this.ctxmnuFramesDelete.Size = new System.Drawing.Size(117, 22);
      this.ctxmnuFramesDelete.Text = "Delete";
      this.ctxmnuFramesDelete.Click += new System.EventHandler(this.ctxmnuFramesDelete_Click);
      // 
      // ctxmnuFramesRename
      // 
      this.ctxmnuFramesRename.Name = "ctxmnuFramesRename";
      this.ctxmnuFramesRename.Size = new System.Drawing.Size(117, 22);
      this.ctxmnuFramesRename.Text = "Rename";
      this.ctxmnuFramesRename.Click += new System.EventHandler(this.ctxmnuFramesRename_Click);
      // 
      // ctxmnuFramesClone
      // 
      this.ctxmnuFramesClone.Name = "ctxmnuFramesClone";
      this.ctxmnuFramesClone.Size = new System.Drawing.Size(117, 22);
      this.ctxmnuFramesClone.Text = "Clone";
      this.ctxmnuFramesClone.Click += new System.EventHandler(this.ctxmnuFramesClone_Click);
      // 
      // FormFrames
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(672, 343);
      this.Controls.Add(this.panelGrid);
      this.Controls.Add(this.panelTop);
      this.Controls.Add(this.menuStrip);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuStrip;
      this.Name = "FormFrames";
      this.Text = "Chord Frames Library";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFrames_FormClosing);
      this.Load += new System.EventHandler(this.FormFrames_Load);
      this.panelTop.ResumeLayout(false);
      this.panelTop.PerformLayout();
      this.panelGrid.ResumeLayout(false);
      this.panelGrid.PerformLayout();
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      this.ctxmnuFrames.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
      }

   private System.Windows.Forms.Panel panelTop;
   private System.Windows.Forms.Panel panelGrid;
   private System.Windows.Forms.ListView lvFrames;
   private System.Windows.Forms.MenuStrip menuStrip;
   private System.Windows.Forms.ImageList imglstFrames;
   private System.Windows.Forms.ToolStripMenuItem menuActions;
   private System.Windows.Forms.ToolStripMenuItem menuActionsClose;
   private System.Windows.Forms.Button butnSearch;
   private System.Windows.Forms.TextBox tbxSearch;
   private System.Windows.Forms.ToolStripMenuItem menuEdit;
   private System.Windows.Forms.ToolStripMenuItem menuImportFile;
   private System.Windows.Forms.ToolStripMenuItem menuImportClipboard;
   private System.Windows.Forms.ToolStripMenuItem menuEditDeleteSelected;
   private System.Windows.Forms.OpenFileDialog openFileDialog;
   private System.Windows.Forms.StatusStrip statusStrip;
   private System.Windows.Forms.ToolStripStatusLabel statusLabelLeft;
   private System.Windows.Forms.ContextMenuStrip ctxmnuFrames;
   private System.Windows.Forms.ToolStripMenuItem ctxmnuFramesDelete;
   private System.Windows.Forms.ToolStripMenuItem ctxmnuFramesRename;
   private System.Windows.Forms.ToolStripMenuItem menuEditRename;
   private System.Windows.Forms.ToolStripMenuItem menuOptions;
   private System.Windows.Forms.ToolStripMenuItem menuOptionsPreserveSearch;
   private System.Windows.Forms.ToolStripMenuItem menuEditClone;
   private System.Windows.Forms.ToolStripMenuItem ctxmnuFramesClone;
   private System.Windows.Forms.ComboBox cbxSearchMode;
   private System.Windows.Forms.ToolStripMenuItem menuOptionsInventory;
   private System.Windows.Forms.ToolStripDropDownButton tsbutnCase;
   private System.Windows.Forms.ToolStripMenuItem tsmenuCaseSens;
   private System.Windows.Forms.ToolStripMenuItem tsmenuCaseIns;
   private System.Windows.Forms.ToolStripMenuItem menuOptionsFileNames;
   private System.Windows.Forms.ToolStripMenuItem menuOptionsConvention;
   private System.Windows.Forms.ToolStripMenuItem menuOptionsParser;
   }
}
