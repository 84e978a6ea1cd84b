namespace ChordEdit
{
    partial class FormFretboardTest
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActions = new System.Windows.Forms.ToolStripMenuItem();
            this.menuActionsTest = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOptionsTestAdapter = new System.Windows.Forms.ToolStripMenuItem();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.butnToggleAutoscaleFont = new System.Windows.Forms.Button();
            this.butnToggleFingerColor = new System.Windows.Forms.Button();
            this.butnToggleFont = new System.Windows.Forms.Button();
            this.butnChangeInstrument = new System.Windows.Forms.Button();
            this.butnSaveImageSmall = new System.Windows.Forms.Button();
            this.butnClone = new System.Windows.Forms.Button();
            this.butnSaveImage = new System.Windows.Forms.Button();
            this.butnBadFingers = new System.Windows.Forms.Button();
            this.butnAutoFret = new System.Windows.Forms.Button();
            this.butnBarre = new System.Windows.Forms.Button();
            this.butnToggleAspect = new System.Windows.Forms.Button();
            this.butnToggleTitle = new System.Windows.Forms.Button();
            this.butnToggleFrets = new System.Windows.Forms.Button();
            this.butnStartFret = new System.Windows.Forms.Button();
            this.butnNoFingers = new System.Windows.Forms.Button();
            this.butnOrient = new System.Windows.Forms.Button();
            this.butnFingers = new System.Windows.Forms.Button();
            this.fbSmall = new Fretboarder.Fretboarder();
            this.fb1 = new Fretboarder.Fretboarder();
            this.butnToggleHelp = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuActions});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(9, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(1632, 33);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // menuFile
            // 
            this.menuFile.Name = "menuFile";
            this.menuFile.Size = new System.Drawing.Size(50, 29);
            this.menuFile.Text = "File";
            // 
            // menuActions
            // 
            this.menuActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuActionsTest,
            this.menuOptionsTestAdapter});
            this.menuActions.Name = "menuActions";
            this.menuActions.Size = new System.Drawing.Size(83, 29);
            this.menuActions.Text = "Actions";
            // 
            // menuActionsTest
            // 
            this.menuActionsTest.Name = "menuActionsTest";
            this.menuActionsTest.Size = new System.Drawing.Size(201, 30);
            this.menuActionsTest.Text = "Test Fingerings";
            this.menuActionsTest.Click += new System.EventHandler(this.menuActionsTest_Click);
            // 
            // menuOptionsTestAdapter
            // 
            this.menuOptionsTestAdapter.Name = "menuOptionsTestAdapter";
            this.menuOptionsTestAdapter.Size = new System.Drawing.Size(201, 30);
            this.menuOptionsTestAdapter.Text = "Test Adapter";
            this.menuOptionsTestAdapter.Click += new System.EventHandler(this.menuOptionsTestAdapter_Click);
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 33);
            this.splitMain.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.splitMain.Name = "splitMain";
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.BackColor = System.Drawing.Color.Azure;
            this.splitMain.Panel1.Controls.Add(this.butnToggleHelp);
            this.splitMain.Panel1.Controls.Add(this.butnToggleAutoscaleFont);
            this.splitMain.Panel1.Controls.Add(this.butnToggleFingerColor);
            this.splitMain.Panel1.Controls.Add(this.butnToggleFont);
            this.splitMain.Panel1.Controls.Add(this.butnChangeInstrument);
            this.splitMain.Panel1.Controls.Add(this.butnSaveImageSmall);
            this.splitMain.Panel1.Controls.Add(this.butnClone);
            this.splitMain.Panel1.Controls.Add(this.butnSaveImage);
            this.splitMain.Panel1.Controls.Add(this.butnBadFingers);
            this.splitMain.Panel1.Controls.Add(this.butnAutoFret);
            this.splitMain.Panel1.Controls.Add(this.butnBarre);
            this.splitMain.Panel1.Controls.Add(this.butnToggleAspect);
            this.splitMain.Panel1.Controls.Add(this.butnToggleTitle);
            this.splitMain.Panel1.Controls.Add(this.butnToggleFrets);
            this.splitMain.Panel1.Controls.Add(this.butnStartFret);
            this.splitMain.Panel1.Controls.Add(this.butnNoFingers);
            this.splitMain.Panel1.Controls.Add(this.butnOrient);
            this.splitMain.Panel1.Controls.Add(this.butnFingers);
            this.splitMain.Panel1.Controls.Add(this.fbSmall);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.fb1);
            this.splitMain.Size = new System.Drawing.Size(1632, 1272);
            this.splitMain.SplitterDistance = 541;
            this.splitMain.SplitterWidth = 6;
            this.splitMain.TabIndex = 1;
            // 
            // butnToggleAutoscaleFont
            // 
            this.butnToggleAutoscaleFont.Location = new System.Drawing.Point(36, 608);
            this.butnToggleAutoscaleFont.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnToggleAutoscaleFont.Name = "butnToggleAutoscaleFont";
            this.butnToggleAutoscaleFont.Size = new System.Drawing.Size(271, 35);
            this.butnToggleAutoscaleFont.TabIndex = 17;
            this.butnToggleAutoscaleFont.Text = "Toggle Autoscale Font";
            this.butnToggleAutoscaleFont.UseVisualStyleBackColor = true;
            this.butnToggleAutoscaleFont.Click += new System.EventHandler(this.butnToggleAutoscaleFont_Click);
            // 
            // butnToggleFingerColor
            // 
            this.butnToggleFingerColor.Location = new System.Drawing.Point(36, 562);
            this.butnToggleFingerColor.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnToggleFingerColor.Name = "butnToggleFingerColor";
            this.butnToggleFingerColor.Size = new System.Drawing.Size(271, 35);
            this.butnToggleFingerColor.TabIndex = 16;
            this.butnToggleFingerColor.Text = "Toggle Finger Color";
            this.butnToggleFingerColor.UseVisualStyleBackColor = true;
            this.butnToggleFingerColor.Click += new System.EventHandler(this.butnToggleFingerColor_Click);
            // 
            // butnToggleFont
            // 
            this.butnToggleFont.Location = new System.Drawing.Point(36, 518);
            this.butnToggleFont.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnToggleFont.Name = "butnToggleFont";
            this.butnToggleFont.Size = new System.Drawing.Size(271, 35);
            this.butnToggleFont.TabIndex = 15;
            this.butnToggleFont.Text = "Toggle Font";
            this.butnToggleFont.UseVisualStyleBackColor = true;
            this.butnToggleFont.Click += new System.EventHandler(this.butnToggleFont_Click);
            // 
            // butnChangeInstrument
            // 
            this.butnChangeInstrument.Location = new System.Drawing.Point(36, 878);
            this.butnChangeInstrument.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnChangeInstrument.Name = "butnChangeInstrument";
            this.butnChangeInstrument.Size = new System.Drawing.Size(271, 35);
            this.butnChangeInstrument.TabIndex = 14;
            this.butnChangeInstrument.Text = "Change Instrument";
            this.butnChangeInstrument.UseVisualStyleBackColor = true;
            this.butnChangeInstrument.Click += new System.EventHandler(this.butnChangeInstrument_Click);
            // 
            // butnSaveImageSmall
            // 
            this.butnSaveImageSmall.Location = new System.Drawing.Point(36, 832);
            this.butnSaveImageSmall.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnSaveImageSmall.Name = "butnSaveImageSmall";
            this.butnSaveImageSmall.Size = new System.Drawing.Size(271, 35);
            this.butnSaveImageSmall.TabIndex = 13;
            this.butnSaveImageSmall.Text = "Save Small Image";
            this.butnSaveImageSmall.UseVisualStyleBackColor = true;
            this.butnSaveImageSmall.Click += new System.EventHandler(this.butnSaveImageSmall_Click);
            // 
            // butnClone
            // 
            this.butnClone.Location = new System.Drawing.Point(36, 744);
            this.butnClone.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnClone.Name = "butnClone";
            this.butnClone.Size = new System.Drawing.Size(271, 35);
            this.butnClone.TabIndex = 12;
            this.butnClone.Text = "Clone";
            this.butnClone.UseVisualStyleBackColor = true;
            this.butnClone.Click += new System.EventHandler(this.butnClone_Click);
            // 
            // butnSaveImage
            // 
            this.butnSaveImage.Location = new System.Drawing.Point(36, 788);
            this.butnSaveImage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnSaveImage.Name = "butnSaveImage";
            this.butnSaveImage.Size = new System.Drawing.Size(271, 35);
            this.butnSaveImage.TabIndex = 10;
            this.butnSaveImage.Text = "Save Image";
            this.butnSaveImage.UseVisualStyleBackColor = true;
            this.butnSaveImage.Click += new System.EventHandler(this.butnSaveImage_Click);
            // 
            // butnBadFingers
            // 
            this.butnBadFingers.Location = new System.Drawing.Point(36, 472);
            this.butnBadFingers.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnBadFingers.Name = "butnBadFingers";
            this.butnBadFingers.Size = new System.Drawing.Size(271, 35);
            this.butnBadFingers.TabIndex = 9;
            this.butnBadFingers.Text = "Bad Fingers";
            this.butnBadFingers.UseVisualStyleBackColor = true;
            this.butnBadFingers.Click += new System.EventHandler(this.butnBadFingers_Click);
            // 
            // butnAutoFret
            // 
            this.butnAutoFret.Location = new System.Drawing.Point(36, 428);
            this.butnAutoFret.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnAutoFret.Name = "butnAutoFret";
            this.butnAutoFret.Size = new System.Drawing.Size(271, 35);
            this.butnAutoFret.TabIndex = 8;
            this.butnAutoFret.Text = "Toggle AutoFret";
            this.butnAutoFret.UseVisualStyleBackColor = true;
            this.butnAutoFret.Click += new System.EventHandler(this.butnAutoFret_Click);
            // 
            // butnBarre
            // 
            this.butnBarre.Location = new System.Drawing.Point(36, 382);
            this.butnBarre.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnBarre.Name = "butnBarre";
            this.butnBarre.Size = new System.Drawing.Size(271, 35);
            this.butnBarre.TabIndex = 7;
            this.butnBarre.Text = "Toggle Barre";
            this.butnBarre.UseVisualStyleBackColor = true;
            this.butnBarre.Click += new System.EventHandler(this.butnBarre_Click);
            // 
            // butnToggleAspect
            // 
            this.butnToggleAspect.Location = new System.Drawing.Point(36, 339);
            this.butnToggleAspect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnToggleAspect.Name = "butnToggleAspect";
            this.butnToggleAspect.Size = new System.Drawing.Size(271, 35);
            this.butnToggleAspect.TabIndex = 6;
            this.butnToggleAspect.Text = "Toggle Neck Aspect";
            this.butnToggleAspect.UseVisualStyleBackColor = true;
            this.butnToggleAspect.Click += new System.EventHandler(this.butnToggleAspect_Click);
            // 
            // butnToggleTitle
            // 
            this.butnToggleTitle.Location = new System.Drawing.Point(36, 294);
            this.butnToggleTitle.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnToggleTitle.Name = "butnToggleTitle";
            this.butnToggleTitle.Size = new System.Drawing.Size(271, 35);
            this.butnToggleTitle.TabIndex = 5;
            this.butnToggleTitle.Text = "Toggle Title";
            this.butnToggleTitle.UseVisualStyleBackColor = true;
            this.butnToggleTitle.Click += new System.EventHandler(this.button1_Click);
            // 
            // butnToggleFrets
            // 
            this.butnToggleFrets.Location = new System.Drawing.Point(36, 249);
            this.butnToggleFrets.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnToggleFrets.Name = "butnToggleFrets";
            this.butnToggleFrets.Size = new System.Drawing.Size(271, 35);
            this.butnToggleFrets.TabIndex = 4;
            this.butnToggleFrets.Text = "Toggle Frets Shown";
            this.butnToggleFrets.UseVisualStyleBackColor = true;
            this.butnToggleFrets.Click += new System.EventHandler(this.butnToggleFrets_Click);
            // 
            // butnStartFret
            // 
            this.butnStartFret.Location = new System.Drawing.Point(36, 205);
            this.butnStartFret.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnStartFret.Name = "butnStartFret";
            this.butnStartFret.Size = new System.Drawing.Size(271, 35);
            this.butnStartFret.TabIndex = 3;
            this.butnStartFret.Text = "Toggle Starting Fret";
            this.butnStartFret.UseVisualStyleBackColor = true;
            this.butnStartFret.Click += new System.EventHandler(this.butnStartFret_Click);
            // 
            // butnNoFingers
            // 
            this.butnNoFingers.Location = new System.Drawing.Point(36, 109);
            this.butnNoFingers.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnNoFingers.Name = "butnNoFingers";
            this.butnNoFingers.Size = new System.Drawing.Size(271, 35);
            this.butnNoFingers.TabIndex = 2;
            this.butnNoFingers.Text = "No Fingers";
            this.butnNoFingers.UseVisualStyleBackColor = true;
            this.butnNoFingers.Click += new System.EventHandler(this.butnNoFingers_Click);
            // 
            // butnOrient
            // 
            this.butnOrient.Location = new System.Drawing.Point(36, 154);
            this.butnOrient.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnOrient.Name = "butnOrient";
            this.butnOrient.Size = new System.Drawing.Size(271, 35);
            this.butnOrient.TabIndex = 1;
            this.butnOrient.Text = "Orientation";
            this.butnOrient.UseVisualStyleBackColor = true;
            this.butnOrient.Click += new System.EventHandler(this.butnOrient_Click);
            // 
            // butnFingers
            // 
            this.butnFingers.Location = new System.Drawing.Point(36, 65);
            this.butnFingers.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnFingers.Name = "butnFingers";
            this.butnFingers.Size = new System.Drawing.Size(271, 35);
            this.butnFingers.TabIndex = 0;
            this.butnFingers.Text = "Fingers";
            this.butnFingers.UseVisualStyleBackColor = true;
            this.butnFingers.Click += new System.EventHandler(this.butnTest1_Click);
            // 
            // fbSmall
            // 
            this.fbSmall.AllowFingerNames = true;
            this.fbSmall.AutoFret = false;
            this.fbSmall.AutoscaleFont = true;
            this.fbSmall.BackColor = System.Drawing.Color.White;
            this.fbSmall.BarreColor = System.Drawing.Color.Crimson;
            this.fbSmall.BarreFret = -1;
            this.fbSmall.BoardFillPercent = 60;
            this.fbSmall.Chromatic = default(Fretboarder.Fretboarder.EChromatic);
            this.fbSmall.FingerColor = System.Drawing.Color.Blue;
            this.fbSmall.FingerNames = "IMRPT";
            this.fbSmall.FollowVisibleChanges = false;
            this.fbSmall.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
            this.fbSmall.FretPenWidth = 2F;
            this.fbSmall.FretsShown = 4;
            this.fbSmall.HelpButtonVisible = false;
            this.fbSmall.InstrumentGuid = new System.Guid("498cf1e9-813b-4ac4-b510-ed93e70e4e5f");
            this.fbSmall.Interactive = false;
            this.fbSmall.Location = new System.Drawing.Point(394, 364);
            this.fbSmall.Margin = new System.Windows.Forms.Padding(2);
            this.fbSmall.Name = "fbSmall";
            this.fbSmall.NeckAspect = 0.7F;
            this.fbSmall.NeckColor = System.Drawing.Color.White;
            this.fbSmall.Orientation = Fretboarder.Fretboarder.EOrientation.Landscape;
            this.fbSmall.Size = new System.Drawing.Size(99, 120);
            this.fbSmall.StartingFret = 0;
            this.fbSmall.TabIndex = 11;
            this.fbSmall.Title = "G Major";
            // 
            // fb1
            // 
            this.fb1.AllowFingerNames = true;
            this.fb1.AutoFret = false;
            this.fb1.AutoscaleFont = true;
            this.fb1.BackColor = System.Drawing.Color.SeaShell;
            this.fb1.BarreColor = System.Drawing.Color.Crimson;
            this.fb1.BarreFret = -1;
            this.fb1.BoardFillPercent = 80;
            this.fb1.Chromatic = default(Fretboarder.Fretboarder.EChromatic);
            this.fb1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fb1.FingerColor = System.Drawing.Color.Blue;
            this.fb1.FingerNames = "IMRPT";
            this.fb1.FollowVisibleChanges = true;
            this.fb1.Font = new System.Drawing.Font("Microsoft Sans Serif", 60F);
            this.fb1.FretPenWidth = 2F;
            this.fb1.FretsShown = 4;
            this.fb1.HelpButtonVisible = false;
            this.fb1.InstrumentGuid = new System.Guid("498cf1e9-813b-4ac4-b510-ed93e70e4e5f");
            this.fb1.Interactive = true;
            this.fb1.Location = new System.Drawing.Point(0, 0);
            this.fb1.Margin = new System.Windows.Forms.Padding(12);
            this.fb1.Name = "fb1";
            this.fb1.NeckAspect = 0.5F;
            this.fb1.NeckColor = System.Drawing.Color.Cyan;
            this.fb1.Orientation = Fretboarder.Fretboarder.EOrientation.Landscape;
            this.fb1.Size = new System.Drawing.Size(1085, 1272);
            this.fb1.StartingFret = 0;
            this.fb1.TabIndex = 0;
            this.fb1.Title = "G Major";
            // 
            // butnToggleHelp
            // 
            this.butnToggleHelp.Location = new System.Drawing.Point(36, 653);
            this.butnToggleHelp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.butnToggleHelp.Name = "butnToggleHelp";
            this.butnToggleHelp.Size = new System.Drawing.Size(271, 35);
            this.butnToggleHelp.TabIndex = 18;
            this.butnToggleHelp.Text = "Toggle Help Image";
            this.butnToggleHelp.UseVisualStyleBackColor = true;
            this.butnToggleHelp.Click += new System.EventHandler(this.butnToggleHelp_Click);
            // 
            // FormFretboardTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1632, 1305);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FormFretboardTest";
            this.Text = "Form Test Chords: ";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.Button butnFingers;
        private System.Windows.Forms.Button butnOrient;
        private System.Windows.Forms.Button butnNoFingers;
        private System.Windows.Forms.Button butnStartFret;
        private System.Windows.Forms.Button butnToggleFrets;
        private System.Windows.Forms.Button butnToggleTitle;
        private System.Windows.Forms.Button butnToggleAspect;
        private System.Windows.Forms.Button butnBarre;
        private System.Windows.Forms.Button butnAutoFret;
        private System.Windows.Forms.Button butnBadFingers;
        private System.Windows.Forms.Button butnSaveImage;
        private Fretboarder.Fretboarder fbSmall;
        private System.Windows.Forms.Button butnClone;
        private System.Windows.Forms.Button butnSaveImageSmall;
        private System.Windows.Forms.Button butnChangeInstrument;
        private System.Windows.Forms.Button butnToggleFont;
        private System.Windows.Forms.ToolStripMenuItem menuActions;
        private System.Windows.Forms.ToolStripMenuItem menuActionsTest;
        private System.Windows.Forms.ToolStripMenuItem menuOptionsTestAdapter;
        private System.Windows.Forms.Button butnToggleFingerColor;
        private System.Windows.Forms.Button butnToggleAutoscaleFont;
        private Fretboarder.Fretboarder fb1;
        private System.Windows.Forms.Button butnToggleHelp;
    }
}
