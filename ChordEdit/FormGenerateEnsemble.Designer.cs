namespace ChordEdit
  {
  partial class FormGenerateEnsemble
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
      this.label1 = new System.Windows.Forms.Label();
      this.butnFolder = new System.Windows.Forms.Button();
      this.tbxFolder = new System.Windows.Forms.TextBox();
      this.butnRun = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.tbxProgress = new System.Windows.Forms.TextBox();
      this.fbImage = new Fretboarder.Fretboarder();
      this.label3 = new System.Windows.Forms.Label();
      this.ckbxShow = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(19, 40);
      this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(229, 25);
      this.label1.TabIndex = 1;
      this.label1.Text = "Select Destination Folder";
      // 
      // butnFolder
      // 
      this.butnFolder.Location = new System.Drawing.Point(256, 36);
      this.butnFolder.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.butnFolder.Name = "butnFolder";
      this.butnFolder.Size = new System.Drawing.Size(100, 29);
      this.butnFolder.TabIndex = 2;
      this.butnFolder.Text = "Select...";
      this.butnFolder.UseVisualStyleBackColor = true;
      this.butnFolder.Click += new System.EventHandler(this.butnFolder_Click);
      // 
      // tbxFolder
      // 
      this.tbxFolder.Location = new System.Drawing.Point(24, 78);
      this.tbxFolder.Name = "tbxFolder";
      this.tbxFolder.ReadOnly = true;
      this.tbxFolder.Size = new System.Drawing.Size(532, 30);
      this.tbxFolder.TabIndex = 3;
      // 
      // butnRun
      // 
      this.butnRun.Location = new System.Drawing.Point(24, 134);
      this.butnRun.Margin = new System.Windows.Forms.Padding(4);
      this.butnRun.Name = "butnRun";
      this.butnRun.Size = new System.Drawing.Size(100, 29);
      this.butnRun.TabIndex = 4;
      this.butnRun.Text = "Run";
      this.butnRun.UseVisualStyleBackColor = true;
      this.butnRun.Click += new System.EventHandler(this.butnRun_Click);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(35, 192);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(96, 25);
      this.label2.TabIndex = 5;
      this.label2.Text = "Progress:";
      // 
      // tbxProgress
      // 
      this.tbxProgress.Location = new System.Drawing.Point(137, 192);
      this.tbxProgress.Name = "tbxProgress";
      this.tbxProgress.ReadOnly = true;
      this.tbxProgress.Size = new System.Drawing.Size(419, 30);
      this.tbxProgress.TabIndex = 6;
      // 
      // fbImage
      // 
      this.fbImage.AllowFingerNames = true;
      this.fbImage.AutoFret = false;
      this.fbImage.AutoscaleFont = true;
      this.fbImage.BarreColor = System.Drawing.Color.Crimson;
      this.fbImage.BarreFret = -1;
      this.fbImage.BoardFillPercent = 80;
      this.fbImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.fbImage.Chromatic = Fretboarder.Fretboarder.EChromatic.Sharp;
      this.fbImage.FingerColor = System.Drawing.Color.Blue;
      this.fbImage.FingerNames = "IMRPT";
      this.fbImage.FollowVisibleChanges = false;
      this.fbImage.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
      this.fbImage.FretPenWidth = 2F;
      this.fbImage.FretsShown = 4;
      this.fbImage.HelpButtonVisible = false;
      this.fbImage.InstrumentGuid = new System.Guid("498cf1e9-813b-4ac4-b510-ed93e70e4e5f");
      this.fbImage.Interactive = false;
      this.fbImage.LineColor = System.Drawing.Color.Black;
      this.fbImage.Location = new System.Drawing.Point(40, 317);
      this.fbImage.Margin = new System.Windows.Forms.Padding(4);
      this.fbImage.Name = "fbImage";
      this.fbImage.NeckAspect = 0.25F;
      this.fbImage.NeckColor = System.Drawing.Color.PapayaWhip;
      this.fbImage.Orientation = Fretboarder.Fretboarder.EOrientation.Horizontal;
      this.fbImage.Size = new System.Drawing.Size(225, 235);
      this.fbImage.StartingFret = 0;
      this.fbImage.TabIndex = 0;
      this.fbImage.Title = "G Major";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label3.Location = new System.Drawing.Point(33, 256);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(245, 40);
      this.label3.TabIndex = 7;
      this.label3.Text = "Current Chord";
      // 
      // ckbxShow
      // 
      this.ckbxShow.AutoSize = true;
      this.ckbxShow.Location = new System.Drawing.Point(186, 134);
      this.ckbxShow.Name = "ckbxShow";
      this.ckbxShow.Size = new System.Drawing.Size(317, 29);
      this.ckbxShow.TabIndex = 8;
      this.ckbxShow.Text = "Display chords while generating.";
      this.ckbxShow.UseVisualStyleBackColor = true;
      this.ckbxShow.CheckedChanged += new System.EventHandler(this.ckbxShow_CheckedChanged);
      // 
      // FormGenerateEnsemble
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(577, 803);
      this.Controls.Add(this.ckbxShow);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.tbxProgress);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.butnRun);
      this.Controls.Add(this.tbxFolder);
      this.Controls.Add(this.butnFolder);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.fbImage);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormGenerateEnsemble";
      this.Text = "FormGenerateEnsemble";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormGenerateEnsemble_FormClosing);
      this.Load += new System.EventHandler(this.FormGenerateEnsemble_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
      }

    #endregion

    private Fretboarder.Fretboarder fbImage;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button butnFolder;
    private System.Windows.Forms.TextBox tbxFolder;
    private System.Windows.Forms.Button butnRun;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox tbxProgress;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox ckbxShow;
    }
  }
