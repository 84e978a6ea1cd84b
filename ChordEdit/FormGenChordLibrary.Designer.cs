namespace ChordEdit
	{
	partial class FormGenChordLibrary
		{
		private System.ComponentModel.IContainer components = null;

		//--------------------------------------------------------------------------

		protected override void Dispose( bool disposing )
			{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
			}

		//--------------------------------------------------------------------------

		private void InitializeComponent()
			{
			this.components = new System.ComponentModel.Container();
			this.butnStart = new System.Windows.Forms.Button();
			this.butnStop = new System.Windows.Forms.Button();
			this.pbarMain = new System.Windows.Forms.ProgressBar();
			this.lblLarge = new System.Windows.Forms.Label();
			this.lblTime = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.cbxMax = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cbxThreads = new System.Windows.Forms.ComboBox();
			this.ckbxPruneDead = new System.Windows.Forms.CheckBox();
			this.ckbxAutoClose = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			//
			// butnStart
			//
			this.butnStart.Location = new System.Drawing.Point(601, 13);
			this.butnStart.Name = "butnStart";
			this.butnStart.Size = new System.Drawing.Size(95, 42);
			this.butnStart.TabIndex = 0;
			this.butnStart.Text = "Start";
			this.butnStart.UseVisualStyleBackColor = true;
			this.butnStart.Click += new System.EventHandler(this.butnStart_Click);
			//
			// butnStop
			//
			this.butnStop.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnStop.Location = new System.Drawing.Point(601, 73);
			this.butnStop.Name = "butnStop";
			this.butnStop.Size = new System.Drawing.Size(95, 42);
			this.butnStop.TabIndex = 1;
			this.butnStop.Text = "Stop";
			this.butnStop.UseVisualStyleBackColor = true;
			this.butnStop.Click += new System.EventHandler(this.butnStop_Click);
			//
			// pbarMain
			//
			this.pbarMain.Location = new System.Drawing.Point(12, 260);
			this.pbarMain.Name = "pbarMain";
			this.pbarMain.Size = new System.Drawing.Size(684, 49);
			this.pbarMain.TabIndex = 2;
			//
			// lblLarge
			//
			this.lblLarge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblLarge.Location = new System.Drawing.Point(12, 13);
			this.lblLarge.Name = "lblLarge";
			this.lblLarge.Size = new System.Drawing.Size(583, 70);
			this.lblLarge.TabIndex = 3;
			//
			// lblTime
			//
			this.lblTime.Location = new System.Drawing.Point(67, 229);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(528, 26);
			this.lblTime.TabIndex = 4;
			this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// timer1
			//
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			//
			// cbxMax
			//
			this.cbxMax.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxMax.FormattingEnabled = true;
			this.cbxMax.Location = new System.Drawing.Point(298, 98);
			this.cbxMax.Name = "cbxMax";
			this.cbxMax.Size = new System.Drawing.Size(121, 37);
			this.cbxMax.TabIndex = 5;
			//
			// label1
			//
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 101);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(399, 29);
			this.label1.TabIndex = 6;
			this.label1.Text = "Maximum chords per note and type: ";
			//
			// label2
			//
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(13, 142);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(297, 29);
			this.label2.TabIndex = 7;
			this.label2.Text = "Processing threads to use:";
			//
			// cbxThreads
			//
			this.cbxThreads.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxThreads.FormattingEnabled = true;
			this.cbxThreads.Location = new System.Drawing.Point(298, 138);
			this.cbxThreads.Name = "cbxThreads";
			this.cbxThreads.Size = new System.Drawing.Size(121, 37);
			this.cbxThreads.TabIndex = 8;
			//
			// ckbxPruneDead
			//
			this.ckbxPruneDead.AutoSize = true;
			this.ckbxPruneDead.Checked = true;
			this.ckbxPruneDead.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckbxPruneDead.Location = new System.Drawing.Point(17, 180);
			this.ckbxPruneDead.Name = "ckbxPruneDead";
			this.ckbxPruneDead.Size = new System.Drawing.Size(909, 33);
			this.ckbxPruneDead.TabIndex = 9;
			this.ckbxPruneDead.Text = "Prune similar dead string versions. (Discard chords differing only by dead strings.)";
			this.ckbxPruneDead.UseVisualStyleBackColor = true;
			//
			// ckbxAutoClose
			//
			this.ckbxAutoClose.AutoSize = true;
			this.ckbxAutoClose.Checked = true;
			this.ckbxAutoClose.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckbxAutoClose.Location = new System.Drawing.Point(524, 138);
			this.ckbxAutoClose.Name = "ckbxAutoClose";
			this.ckbxAutoClose.Size = new System.Drawing.Size(262, 33);
			this.ckbxAutoClose.TabIndex = 10;
			this.ckbxAutoClose.Text = "Close when finiished";
			this.ckbxAutoClose.UseVisualStyleBackColor = true;
			//
			// FormGenChordLibrary
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(14F, 29F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(716, 325);
			this.ControlBox = false;
			this.Controls.Add(this.ckbxAutoClose);
			this.Controls.Add(this.ckbxPruneDead);
			this.Controls.Add(this.cbxThreads);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbxMax);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.lblLarge);
			this.Controls.Add(this.pbarMain);
			this.Controls.Add(this.butnStop);
			this.Controls.Add(this.butnStart);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.Name = "FormGenChordLibrary";
			this.Text = "Generate Chord Library";
			this.ResumeLayout(false);
			this.PerformLayout();
			}

		//--------------------------------------------------------------------------

		private System.Windows.Forms.Button butnStart;
		private System.Windows.Forms.Button butnStop;
		private System.Windows.Forms.ProgressBar pbarMain;
		private System.Windows.Forms.Label lblLarge;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ComboBox cbxMax;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbxThreads;
		private System.Windows.Forms.CheckBox ckbxPruneDead;
		private System.Windows.Forms.CheckBox ckbxAutoClose;
		}
	}
