namespace ChordEdit
{
  partial class FormFramesInventory
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFramesInventory));
      this.panel1 = new System.Windows.Forms.Panel();
      this.tabMain = new System.Windows.Forms.TabControl();
      this.tbpgMissing = new System.Windows.Forms.TabPage();
      this.lbxMissing = new System.Windows.Forms.ListBox();
      this.tbpgVariety = new System.Windows.Forms.TabPage();
      this.lbxVariety = new System.Windows.Forms.ListBox();
      this.tbpgNonCom = new System.Windows.Forms.TabPage();
      this.lbxConform = new System.Windows.Forms.ListBox();
      this.tbpgOptions = new System.Windows.Forms.TabPage();
      this.label3 = new System.Windows.Forms.Label();
      this.nudMinimum = new System.Windows.Forms.NumericUpDown();
      this.butnDeleteMode = new System.Windows.Forms.Button();
      this.butnAddMode = new System.Windows.Forms.Button();
      this.tbxNewMode = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.lbxModes = new System.Windows.Forms.ListBox();
      this.label1 = new System.Windows.Forms.Label();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.tsbutnRefresh = new System.Windows.Forms.ToolStripButton();
      this.tsbutnMode = new System.Windows.Forms.ToolStripDropDownButton();
      this.tsmnuModeChords = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmnuModeNotes = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.tsbutnExit = new System.Windows.Forms.ToolStripDropDownButton();
      this.tsbutnSave = new System.Windows.Forms.ToolStripMenuItem();
      this.tsbutnClose = new System.Windows.Forms.ToolStripMenuItem();
      this.panel1.SuspendLayout();
      this.tabMain.SuspendLayout();
      this.tbpgMissing.SuspendLayout();
      this.tbpgVariety.SuspendLayout();
      this.tbpgNonCom.SuspendLayout();
      this.tbpgOptions.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudMinimum)).BeginInit();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.tabMain);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 25);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(764, 376);
      this.panel1.TabIndex = 0;
      // 
      // tabMain
      // 
      this.tabMain.Controls.Add(this.tbpgMissing);
      this.tabMain.Controls.Add(this.tbpgVariety);
      this.tabMain.Controls.Add(this.tbpgNonCom);
      this.tabMain.Controls.Add(this.tbpgOptions);
      this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabMain.Location = new System.Drawing.Point(0, 0);
      this.tabMain.Name = "tabMain";
      this.tabMain.SelectedIndex = 0;
      this.tabMain.Size = new System.Drawing.Size(764, 376);
      this.tabMain.TabIndex = 0;
      // 
      // tbpgMissing
      // 
      this.tbpgMissing.Controls.Add(this.lbxMissing);
      this.tbpgMissing.Location = new System.Drawing.Point(4, 25);
      this.tbpgMissing.Name = "tbpgMissing";
      this.tbpgMissing.Padding = new System.Windows.Forms.Padding(3);
      this.tbpgMissing.Size = new System.Drawing.Size(756, 347);
      this.tbpgMissing.TabIndex = 0;
      this.tbpgMissing.Text = " Missing";
      this.tbpgMissing.UseVisualStyleBackColor = true;
      // 
      // lbxMissing
      // 
      this.lbxMissing.BackColor = System.Drawing.Color.SeaShell;
      this.lbxMissing.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbxMissing.FormattingEnabled = true;
      this.lbxMissing.ItemHeight = 16;
      this.lbxMissing.Location = new System.Drawing.Point(3, 3);
      this.lbxMissing.Name = "lbxMissing";
      this.lbxMissing.Size = new System.Drawing.Size(750, 341);
      this.lbxMissing.TabIndex = 0;
      this.lbxMissing.DoubleClick += new System.EventHandler(this.lbxMissing_DoubleClick);
      // 
      // tbpgVariety
      // 
      this.tbpgVariety.Controls.Add(this.lbxVariety);
      this.tbpgVariety.Location = new System.Drawing.Point(4, 25);
      this.tbpgVariety.Name = "tbpgVariety";
      this.tbpgVariety.Padding = new System.Windows.Forms.Padding(3);
      this.tbpgVariety.Size = new System.Drawing.Size(756, 347);
      this.tbpgVariety.TabIndex = 1;
      this.tbpgVariety.Text = "Variations";
      this.tbpgVariety.UseVisualStyleBackColor = true;
      // 
      // lbxVariety
      // 
      this.lbxVariety.BackColor = System.Drawing.Color.FloralWhite;
      this.lbxVariety.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbxVariety.FormattingEnabled = true;
      this.lbxVariety.ItemHeight = 16;
      this.lbxVariety.Location = new System.Drawing.Point(3, 3);
      this.lbxVariety.Name = "lbxVariety";
      this.lbxVariety.Size = new System.Drawing.Size(750, 341);
      this.lbxVariety.TabIndex = 0;
      this.lbxVariety.DoubleClick += new System.EventHandler(this.lbxVariety_DoubleClick);
      // 
      // tbpgNonCom
      // 
      this.tbpgNonCom.Controls.Add(this.lbxConform);
      this.tbpgNonCom.Location = new System.Drawing.Point(4, 25);
      this.tbpgNonCom.Name = "tbpgNonCom";
      this.tbpgNonCom.Size = new System.Drawing.Size(756, 347);
      this.tbpgNonCom.TabIndex = 2;
      this.tbpgNonCom.Text = "Nonconforming";
      this.tbpgNonCom.UseVisualStyleBackColor = true;
      // 
      // lbxConform
      // 
      this.lbxConform.BackColor = System.Drawing.SystemColors.Info;
      this.lbxConform.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbxConform.FormattingEnabled = true;
      this.lbxConform.ItemHeight = 16;
      this.lbxConform.Location = new System.Drawing.Point(0, 0);
      this.lbxConform.Name = "lbxConform";
      this.lbxConform.Size = new System.Drawing.Size(756, 347);
      this.lbxConform.TabIndex = 0;
      this.lbxConform.DoubleClick += new System.EventHandler(this.lbxConform_DoubleClick);
      // 
      // tbpgOptions
      // 
      this.tbpgOptions.Controls.Add(this.label3);
      this.tbpgOptions.Controls.Add(this.nudMinimum);
      this.tbpgOptions.Controls.Add(this.butnDeleteMode);
      this.tbpgOptions.Controls.Add(this.butnAddMode);
      this.tbpgOptions.Controls.Add(this.tbxNewMode);
      this.tbpgOptions.Controls.Add(this.label2);
      this.tbpgOptions.Controls.Add(this.lbxModes);
      this.tbpgOptions.Controls.Add(this.label1);
      this.tbpgOptions.Location = new System.Drawing.Point(4, 25);
      this.tbpgOptions.Name = "tbpgOptions";
      this.tbpgOptions.Size = new System.Drawing.Size(756, 347);
      this.tbpgOptions.TabIndex = 3;
      this.tbpgOptions.Text = "Options";
      this.tbpgOptions.UseVisualStyleBackColor = true;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(374, 43);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(281, 16);
      this.label3.TabIndex = 7;
      this.label3.Text = "Required Minimum varieties of each chord type.";
      // 
      // nudMinimum
      // 
      this.nudMinimum.Location = new System.Drawing.Point(377, 69);
      this.nudMinimum.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.nudMinimum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudMinimum.Name = "nudMinimum";
      this.nudMinimum.Size = new System.Drawing.Size(57, 23);
      this.nudMinimum.TabIndex = 6;
      this.nudMinimum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.nudMinimum.ValueChanged += new System.EventHandler(this.nudMinimum_ValueChanged);
      // 
      // butnDeleteMode
      // 
      this.butnDeleteMode.Location = new System.Drawing.Point(240, 40);
      this.butnDeleteMode.Name = "butnDeleteMode";
      this.butnDeleteMode.Size = new System.Drawing.Size(75, 23);
      this.butnDeleteMode.TabIndex = 5;
      this.butnDeleteMode.Text = "Delete";
      this.butnDeleteMode.UseVisualStyleBackColor = true;
      this.butnDeleteMode.Click += new System.EventHandler(this.butnDeleteMode_Click);
      // 
      // butnAddMode
      // 
      this.butnAddMode.Location = new System.Drawing.Point(240, 284);
      this.butnAddMode.Name = "butnAddMode";
      this.butnAddMode.Size = new System.Drawing.Size(75, 23);
      this.butnAddMode.TabIndex = 4;
      this.butnAddMode.Text = "Add";
      this.butnAddMode.UseVisualStyleBackColor = true;
      this.butnAddMode.Click += new System.EventHandler(this.butnAddMode_Click);
      // 
      // tbxNewMode
      // 
      this.tbxNewMode.Location = new System.Drawing.Point(24, 284);
      this.tbxNewMode.Name = "tbxNewMode";
      this.tbxNewMode.Size = new System.Drawing.Size(195, 23);
      this.tbxNewMode.TabIndex = 3;
      this.tbxNewMode.TextChanged += new System.EventHandler(this.tbxNewMode_TextChanged);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(24, 259);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(163, 16);
      this.label2.TabIndex = 2;
      this.label2.Text = "New Required Chord Type:";
      // 
      // lbxModes
      // 
      this.lbxModes.FormattingEnabled = true;
      this.lbxModes.ItemHeight = 16;
      this.lbxModes.Location = new System.Drawing.Point(24, 40);
      this.lbxModes.Name = "lbxModes";
      this.lbxModes.Size = new System.Drawing.Size(195, 212);
      this.lbxModes.TabIndex = 1;
      this.lbxModes.SelectedIndexChanged += new System.EventHandler(this.lbxModes_SelectedIndexChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(21, 20);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(198, 16);
      this.label1.TabIndex = 0;
      this.label1.Text = "Required Chord Types (All Keys):";
      // 
      // toolStrip1
      // 
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbutnRefresh,
            this.tsbutnMode,
            this.toolStripSeparator1,
            this.tsbutnExit});
      this.toolStrip1.Location = new System.Drawing.Point(0, 0);
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.Size = new System.Drawing.Size(764, 25);
      this.toolStrip1.TabIndex = 1;
      this.toolStrip1.Text = "toolStrip1";
      // 
      // tsbutnRefresh
      // 
      this.tsbutnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.tsbutnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnRefresh.Image")));
      this.tsbutnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbutnRefresh.Name = "tsbutnRefresh";
      this.tsbutnRefresh.Size = new System.Drawing.Size(50, 22);
      this.tsbutnRefresh.Text = "Refresh";
      this.tsbutnRefresh.Click += new System.EventHandler(this.tsbutnRefresh_Click);
      // 
      // tsbutnMode
      // 
      this.tsbutnMode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.tsbutnMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmnuModeChords,
            this.tsmnuModeNotes});
      this.tsbutnMode.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnMode.Image")));
      this.tsbutnMode.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbutnMode.Name = "tsbutnMode";
      this.tsbutnMode.Size = new System.Drawing.Size(119, 22);
      this.tsbutnMode.Text = "Missing Sort Mode";
      // 
      // tsmnuModeChords
      // 
      this.tsmnuModeChords.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.tsmnuModeChords.Name = "tsmnuModeChords";
      this.tsmnuModeChords.Size = new System.Drawing.Size(112, 22);
      this.tsmnuModeChords.Text = "Chords";
      this.tsmnuModeChords.Click += new System.EventHandler(this.tsmnuModeChords_Click);
      // 
      // tsmnuModeNotes
      // 
      this.tsmnuModeNotes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.tsmnuModeNotes.Name = "tsmnuModeNotes";
      this.tsmnuModeNotes.Size = new System.Drawing.Size(112, 22);
      this.tsmnuModeNotes.Text = "Notes";
      this.tsmnuModeNotes.Click += new System.EventHandler(this.tsmnuModeNotes_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
      // 
      // tsbutnExit
      // 
      this.tsbutnExit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.tsbutnExit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbutnSave,
            this.tsbutnClose});
      this.tsbutnExit.Image = ((System.Drawing.Image)(resources.GetObject("tsbutnExit.Image")));
      this.tsbutnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.tsbutnExit.Name = "tsbutnExit";
      this.tsbutnExit.Size = new System.Drawing.Size(38, 22);
      this.tsbutnExit.Text = "Exit";
      // 
      // tsbutnSave
      // 
      this.tsbutnSave.Name = "tsbutnSave";
      this.tsbutnSave.Size = new System.Drawing.Size(187, 22);
      this.tsbutnSave.Text = "Save and Close";
      this.tsbutnSave.Click += new System.EventHandler(this.tsbutnSave_Click);
      // 
      // tsbutnClose
      // 
      this.tsbutnClose.Name = "tsbutnClose";
      this.tsbutnClose.Size = new System.Drawing.Size(187, 22);
      this.tsbutnClose.Text = "Close Without Saving";
      this.tsbutnClose.Click += new System.EventHandler(this.tsbutnClose_Click);
      // 
      // FormFramesInventory
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(764, 401);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.toolStrip1);
      this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.Name = "FormFramesInventory";
      this.Text = "Frames Inventory";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormFramesInventory_FormClosing);
      this.Load += new System.EventHandler(this.FormFramesInventory_Load);
      this.panel1.ResumeLayout(false);
      this.tabMain.ResumeLayout(false);
      this.tbpgMissing.ResumeLayout(false);
      this.tbpgVariety.ResumeLayout(false);
      this.tbpgNonCom.ResumeLayout(false);
      this.tbpgOptions.ResumeLayout(false);
      this.tbpgOptions.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudMinimum)).EndInit();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton tsbutnRefresh;
    private System.Windows.Forms.ToolStripDropDownButton tsbutnMode;
    private System.Windows.Forms.ToolStripMenuItem tsmnuModeChords;
    private System.Windows.Forms.ToolStripMenuItem tsmnuModeNotes;
    private System.Windows.Forms.TabControl tabMain;
    private System.Windows.Forms.TabPage tbpgMissing;
    private System.Windows.Forms.TabPage tbpgVariety;
    private System.Windows.Forms.TabPage tbpgNonCom;
    private System.Windows.Forms.ListBox lbxMissing;
    private System.Windows.Forms.ListBox lbxVariety;
    private System.Windows.Forms.ListBox lbxConform;
    private System.Windows.Forms.TabPage tbpgOptions;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.NumericUpDown nudMinimum;
    private System.Windows.Forms.Button butnDeleteMode;
    private System.Windows.Forms.Button butnAddMode;
    private System.Windows.Forms.TextBox tbxNewMode;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ListBox lbxModes;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripDropDownButton tsbutnExit;
    private System.Windows.Forms.ToolStripMenuItem tsbutnSave;
    private System.Windows.Forms.ToolStripMenuItem tsbutnClose;
  }
}
