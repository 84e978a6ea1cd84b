namespace ChordEdit
{
	partial class FormChordTypes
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
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileSave = new System.Windows.Forms.ToolStripMenuItem();
			this.menuFileClose = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuEditAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAddClone = new System.Windows.Forms.ToolStripMenuItem();
			this.menuActions = new System.Windows.Forms.ToolStripMenuItem();
			this.menuActionsResetOverrides = new System.Windows.Forms.ToolStripMenuItem();
			this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.pnlUpper = new System.Windows.Forms.Panel();
			this.splitUpper = new System.Windows.Forms.SplitContainer();
			this.lbxChordTypes = new System.Windows.Forms.ListBox();
			this.ckbxTypeTones = new System.Windows.Forms.CheckedListBox();
			this.pnlLower = new System.Windows.Forms.Panel();
			this.tbxNameNew = new System.Windows.Forms.TextBox();
			this.lblSuggest = new System.Windows.Forms.Label();
			this.menuStrip1.SuspendLayout();
			this.pnlUpper.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitUpper)).BeginInit();
			this.splitUpper.Panel1.SuspendLayout();
			this.splitUpper.Panel2.SuspendLayout();
			this.splitUpper.SuspendLayout();
			this.pnlLower.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuEdit,
            this.menuActions,
            this.menuHelp});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(769, 39);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// menuFile
			// 
			this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFileSave,
            this.menuFileClose});
			this.menuFile.Name = "menuFile";
			this.menuFile.Size = new System.Drawing.Size(61, 35);
			this.menuFile.Text = "File";
			// 
			// menuFileSave
			// 
			this.menuFileSave.Name = "menuFileSave";
			this.menuFileSave.Size = new System.Drawing.Size(232, 36);
			this.menuFileSave.Text = "Save All Types";
			this.menuFileSave.Click += new System.EventHandler(this.menuFileSave_Click);
			// 
			// menuFileClose
			// 
			this.menuFileClose.Name = "menuFileClose";
			this.menuFileClose.Size = new System.Drawing.Size(232, 36);
			this.menuFileClose.Text = "Close";
			this.menuFileClose.Click += new System.EventHandler(this.menuFileClose_Click);
			// 
			// menuEdit
			// 
			this.menuEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEditDelete,
            this.menuEditAdd,
            this.menuAddClone});
			this.menuEdit.Name = "menuEdit";
			this.menuEdit.Size = new System.Drawing.Size(66, 35);
			this.menuEdit.Text = "Edit";
			// 
			// menuEditDelete
			// 
			this.menuEditDelete.Name = "menuEditDelete";
			this.menuEditDelete.Size = new System.Drawing.Size(154, 36);
			this.menuEditDelete.Text = "Delete";
			this.menuEditDelete.Click += new System.EventHandler(this.menuEditDelete_Click);
			// 
			// menuEditAdd
			// 
			this.menuEditAdd.Name = "menuEditAdd";
			this.menuEditAdd.Size = new System.Drawing.Size(154, 36);
			this.menuEditAdd.Text = "Add";
			this.menuEditAdd.Click += new System.EventHandler(this.menuEditAdd_Click);
			// 
			// menuAddClone
			// 
			this.menuAddClone.Name = "menuAddClone";
			this.menuAddClone.Size = new System.Drawing.Size(154, 36);
			this.menuAddClone.Text = "Clone";
			this.menuAddClone.Click += new System.EventHandler(this.menuAddClone_Click);
			// 
			// menuActions
			// 
			this.menuActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuActionsResetOverrides});
			this.menuActions.Name = "menuActions";
			this.menuActions.Size = new System.Drawing.Size(102, 35);
			this.menuActions.Text = "Actions";
			// 
			// menuActionsResetOverrides
			// 
			this.menuActionsResetOverrides.Name = "menuActionsResetOverrides";
			this.menuActionsResetOverrides.Size = new System.Drawing.Size(301, 36);
			this.menuActionsResetOverrides.Text = "Reset Type Overrides";
			this.menuActionsResetOverrides.Click += new System.EventHandler(this.menuActionsResetOverrides_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Name = "menuHelp";
			this.menuHelp.Size = new System.Drawing.Size(74, 35);
			this.menuHelp.Text = "Help";
			this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
			// 
			// pnlUpper
			// 
			this.pnlUpper.BackColor = System.Drawing.Color.SeaShell;
			this.pnlUpper.Controls.Add(this.splitUpper);
			this.pnlUpper.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlUpper.Location = new System.Drawing.Point(0, 39);
			this.pnlUpper.Name = "pnlUpper";
			this.pnlUpper.Size = new System.Drawing.Size(769, 512);
			this.pnlUpper.TabIndex = 1;
			// 
			// splitUpper
			// 
			this.splitUpper.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.splitUpper.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitUpper.Location = new System.Drawing.Point(0, 0);
			this.splitUpper.Name = "splitUpper";
			// 
			// splitUpper.Panel1
			// 
			this.splitUpper.Panel1.Controls.Add(this.lbxChordTypes);
			// 
			// splitUpper.Panel2
			// 
			this.splitUpper.Panel2.Controls.Add(this.ckbxTypeTones);
			this.splitUpper.Size = new System.Drawing.Size(769, 512);
			this.splitUpper.SplitterDistance = 254;
			this.splitUpper.TabIndex = 0;
			// 
			// lbxChordTypes
			// 
			this.lbxChordTypes.BackColor = System.Drawing.SystemColors.Info;
			this.lbxChordTypes.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbxChordTypes.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbxChordTypes.FormattingEnabled = true;
			this.lbxChordTypes.IntegralHeight = false;
			this.lbxChordTypes.ItemHeight = 29;
			this.lbxChordTypes.Location = new System.Drawing.Point(0, 0);
			this.lbxChordTypes.Name = "lbxChordTypes";
			this.lbxChordTypes.Size = new System.Drawing.Size(252, 510);
			this.lbxChordTypes.TabIndex = 0;
			this.lbxChordTypes.SelectedIndexChanged += new System.EventHandler(this.lbxChordTypes_SelectedIndexChanged);
			// 
			// ckbxTypeTones
			// 
			this.ckbxTypeTones.BackColor = System.Drawing.Color.LightCyan;
			this.ckbxTypeTones.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ckbxTypeTones.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ckbxTypeTones.FormattingEnabled = true;
			this.ckbxTypeTones.IntegralHeight = false;
			this.ckbxTypeTones.Location = new System.Drawing.Point(0, 0);
			this.ckbxTypeTones.Name = "ckbxTypeTones";
			this.ckbxTypeTones.Size = new System.Drawing.Size(509, 510);
			this.ckbxTypeTones.TabIndex = 0;
			this.ckbxTypeTones.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ckbxTypeTones_ItemCheck);
			// 
			// pnlLower
			// 
			this.pnlLower.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlLower.Controls.Add(this.tbxNameNew);
			this.pnlLower.Controls.Add(this.lblSuggest);
			this.pnlLower.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlLower.Location = new System.Drawing.Point(0, 551);
			this.pnlLower.Name = "pnlLower";
			this.pnlLower.Size = new System.Drawing.Size(769, 66);
			this.pnlLower.TabIndex = 2;
			// 
			// tbxNameNew
			// 
			this.tbxNameNew.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbxNameNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbxNameNew.Location = new System.Drawing.Point(351, 0);
			this.tbxNameNew.Multiline = true;
			this.tbxNameNew.Name = "tbxNameNew";
			this.tbxNameNew.Size = new System.Drawing.Size(416, 64);
			this.tbxNameNew.TabIndex = 1;
			this.tbxNameNew.TextChanged += new System.EventHandler(this.tbxNameNew_TextChanged);
			// 
			// lblSuggest
			// 
			this.lblSuggest.Dock = System.Windows.Forms.DockStyle.Left;
			this.lblSuggest.Location = new System.Drawing.Point(0, 0);
			this.lblSuggest.Name = "lblSuggest";
			this.lblSuggest.Size = new System.Drawing.Size(351, 64);
			this.lblSuggest.TabIndex = 0;
			this.lblSuggest.Text = "Enter new chord type name (without note)";
			this.lblSuggest.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// FormChordTypes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(14F, 29F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(769, 617);
			this.Controls.Add(this.pnlUpper);
			this.Controls.Add(this.pnlLower);
			this.Controls.Add(this.menuStrip1);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MainMenuStrip = this.menuStrip1;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(600, 600);
			this.Name = "FormChordTypes";
			this.Text = "Chord Type Library";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.pnlUpper.ResumeLayout(false);
			this.splitUpper.Panel1.ResumeLayout(false);
			this.splitUpper.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitUpper)).EndInit();
			this.splitUpper.ResumeLayout(false);
			this.pnlLower.ResumeLayout(false);
			this.pnlLower.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuFile;
		private System.Windows.Forms.Panel pnlUpper;
		private System.Windows.Forms.SplitContainer splitUpper;
		private System.Windows.Forms.Panel pnlLower;
		private System.Windows.Forms.TextBox tbxNameNew;
		private System.Windows.Forms.Label lblSuggest;
		private System.Windows.Forms.ListBox lbxChordTypes;
		private System.Windows.Forms.CheckedListBox ckbxTypeTones;
		private System.Windows.Forms.ToolStripMenuItem menuEdit;
		private System.Windows.Forms.ToolStripMenuItem menuEditAdd;
		private System.Windows.Forms.ToolStripMenuItem menuEditDelete;
		private System.Windows.Forms.ToolStripMenuItem menuFileSave;
		private System.Windows.Forms.ToolStripMenuItem menuFileClose;
		private System.Windows.Forms.ToolStripMenuItem menuActions;
		private System.Windows.Forms.ToolStripMenuItem menuActionsResetOverrides;
		private System.Windows.Forms.ToolStripMenuItem menuHelp;
		private System.Windows.Forms.ToolStripMenuItem menuAddClone;
	}
}
