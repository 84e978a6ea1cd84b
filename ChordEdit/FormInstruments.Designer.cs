namespace ChordEdit
{
	partial class FormInstruments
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

		private void InitializeComponent()
		{
			this.lvwInstruments = new System.Windows.Forms.ListView();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colTuningName = new System.Windows.Forms.ColumnHeader();
			this.colNotes = new System.Windows.Forms.ColumnHeader();
			this.colState = new System.Windows.Forms.ColumnHeader();
			this.lblName = new System.Windows.Forms.Label();
			this.tbxName = new System.Windows.Forms.TextBox();
			this.lblTuningName = new System.Windows.Forms.Label();
			this.tbxTuningName = new System.Windows.Forms.TextBox();
			this.lblTuning = new System.Windows.Forms.Label();
			this.tbxTuning = new System.Windows.Forms.TextBox();
			this.lblHighestFret = new System.Windows.Forms.Label();
			this.nudHighestFret = new System.Windows.Forms.NumericUpDown();
			this.lblMaxSpread = new System.Windows.Forms.Label();
			this.nudMaxSpread = new System.Windows.Forms.NumericUpDown();
			this.lblStatus = new System.Windows.Forms.Label();
			this.butnAdd = new System.Windows.Forms.Button();
			this.butnUpdate = new System.Windows.Forms.Button();
			this.butnRemove = new System.Windows.Forms.Button();
			this.butnCurrent = new System.Windows.Forms.Button();
			this.butnOK = new System.Windows.Forms.Button();
			this.butnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudHighestFret)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxSpread)).BeginInit();
			this.SuspendLayout();
			// 
			// lvwInstruments
			// 
			this.lvwInstruments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.colName,
			this.colTuningName,
			this.colNotes,
			this.colState});
			this.lvwInstruments.FullRowSelect = true;
			this.lvwInstruments.HideSelection = false;
			this.lvwInstruments.Location = new System.Drawing.Point(12, 12);
			this.lvwInstruments.MultiSelect = false;
			this.lvwInstruments.Name = "lvwInstruments";
			this.lvwInstruments.Size = new System.Drawing.Size(560, 200);
			this.lvwInstruments.TabIndex = 0;
			this.lvwInstruments.UseCompatibleStateImageBehavior = false;
			this.lvwInstruments.View = System.Windows.Forms.View.Details;
			this.lvwInstruments.SelectedIndexChanged += new System.EventHandler(this.lvwInstruments_SelectedIndexChanged);
			// 
			// colName
			// 
			this.colName.Text = "Instrument";
			this.colName.Width = 130;
			// 
			// colTuningName
			// 
			this.colTuningName.Text = "Tuning";
			this.colTuningName.Width = 130;
			// 
			// colNotes
			// 
			this.colNotes.Text = "Strings";
			this.colNotes.Width = 200;
			// 
			// colState
			// 
			this.colState.Text = "";
			this.colState.Width = 80;
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(12, 225);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(75, 17);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Instrument:";
			// 
			// tbxName
			// 
			this.tbxName.Location = new System.Drawing.Point(120, 222);
			this.tbxName.Name = "tbxName";
			this.tbxName.Size = new System.Drawing.Size(150, 22);
			this.tbxName.TabIndex = 2;
			// 
			// lblTuningName
			// 
			this.lblTuningName.AutoSize = true;
			this.lblTuningName.Location = new System.Drawing.Point(290, 225);
			this.lblTuningName.Name = "lblTuningName";
			this.lblTuningName.Size = new System.Drawing.Size(56, 17);
			this.lblTuningName.TabIndex = 3;
			this.lblTuningName.Text = "Tuning:";
			// 
			// tbxTuningName
			// 
			this.tbxTuningName.Location = new System.Drawing.Point(370, 222);
			this.tbxTuningName.Name = "tbxTuningName";
			this.tbxTuningName.Size = new System.Drawing.Size(150, 22);
			this.tbxTuningName.TabIndex = 4;
			// 
			// lblTuning
			// 
			this.lblTuning.AutoSize = true;
			this.lblTuning.Location = new System.Drawing.Point(12, 255);
			this.lblTuning.Name = "lblTuning";
			this.lblTuning.Size = new System.Drawing.Size(100, 17);
			this.lblTuning.TabIndex = 5;
			this.lblTuning.Text = "Strings (MIDI):";
			// 
			// tbxTuning
			// 
			this.tbxTuning.Location = new System.Drawing.Point(120, 252);
			this.tbxTuning.Name = "tbxTuning";
			this.tbxTuning.Size = new System.Drawing.Size(400, 22);
			this.tbxTuning.TabIndex = 6;
			// 
			// lblHighestFret
			// 
			this.lblHighestFret.AutoSize = true;
			this.lblHighestFret.Location = new System.Drawing.Point(12, 285);
			this.lblHighestFret.Name = "lblHighestFret";
			this.lblHighestFret.Size = new System.Drawing.Size(87, 17);
			this.lblHighestFret.TabIndex = 7;
			this.lblHighestFret.Text = "Highest fret:";
			// 
			// nudHighestFret
			// 
			this.nudHighestFret.Location = new System.Drawing.Point(120, 283);
			this.nudHighestFret.Maximum = new decimal(new int[] {
			36,
			0,
			0,
			0});
			this.nudHighestFret.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.nudHighestFret.Name = "nudHighestFret";
			this.nudHighestFret.Size = new System.Drawing.Size(60, 22);
			this.nudHighestFret.TabIndex = 8;
			this.nudHighestFret.Value = new decimal(new int[] {
			15,
			0,
			0,
			0});
			// 
			// lblMaxSpread
			// 
			this.lblMaxSpread.AutoSize = true;
			this.lblMaxSpread.Location = new System.Drawing.Point(290, 285);
			this.lblMaxSpread.Name = "lblMaxSpread";
			this.lblMaxSpread.Size = new System.Drawing.Size(117, 17);
			this.lblMaxSpread.TabIndex = 9;
			this.lblMaxSpread.Text = "Widest fret span:";
			// 
			// nudMaxSpread
			// 
			this.nudMaxSpread.Location = new System.Drawing.Point(420, 283);
			this.nudMaxSpread.Maximum = new decimal(new int[] {
			12,
			0,
			0,
			0});
			this.nudMaxSpread.Minimum = new decimal(new int[] {
			3,
			0,
			0,
			0});
			this.nudMaxSpread.Name = "nudMaxSpread";
			this.nudMaxSpread.Size = new System.Drawing.Size(60, 22);
			this.nudMaxSpread.TabIndex = 10;
			this.nudMaxSpread.Value = new decimal(new int[] {
			3,
			0,
			0,
			0});
			// 
			// lblStatus
			// 
			this.lblStatus.ForeColor = System.Drawing.Color.DarkRed;
			this.lblStatus.Location = new System.Drawing.Point(12, 312);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(560, 36);
			this.lblStatus.TabIndex = 11;
			// 
			// butnAdd
			// 
			this.butnAdd.Location = new System.Drawing.Point(12, 354);
			this.butnAdd.Name = "butnAdd";
			this.butnAdd.Size = new System.Drawing.Size(87, 30);
			this.butnAdd.TabIndex = 12;
			this.butnAdd.Text = "Add";
			this.butnAdd.UseVisualStyleBackColor = true;
			this.butnAdd.Click += new System.EventHandler(this.butnAdd_Click);
			// 
			// butnUpdate
			// 
			this.butnUpdate.Location = new System.Drawing.Point(105, 354);
			this.butnUpdate.Name = "butnUpdate";
			this.butnUpdate.Size = new System.Drawing.Size(87, 30);
			this.butnUpdate.TabIndex = 13;
			this.butnUpdate.Text = "Update";
			this.butnUpdate.UseVisualStyleBackColor = true;
			this.butnUpdate.Click += new System.EventHandler(this.butnUpdate_Click);
			// 
			// butnRemove
			// 
			this.butnRemove.Location = new System.Drawing.Point(198, 354);
			this.butnRemove.Name = "butnRemove";
			this.butnRemove.Size = new System.Drawing.Size(87, 30);
			this.butnRemove.TabIndex = 14;
			this.butnRemove.Text = "Remove";
			this.butnRemove.UseVisualStyleBackColor = true;
			this.butnRemove.Click += new System.EventHandler(this.butnRemove_Click);
			// 
			// butnCurrent
			// 
			this.butnCurrent.Location = new System.Drawing.Point(291, 354);
			this.butnCurrent.Name = "butnCurrent";
			this.butnCurrent.Size = new System.Drawing.Size(100, 30);
			this.butnCurrent.TabIndex = 15;
			this.butnCurrent.Text = "Use This One";
			this.butnCurrent.UseVisualStyleBackColor = true;
			this.butnCurrent.Click += new System.EventHandler(this.butnCurrent_Click);
			// 
			// butnOK
			// 
			this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butnOK.Location = new System.Drawing.Point(391, 400);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(87, 30);
			this.butnOK.TabIndex = 16;
			this.butnOK.Text = "OK";
			this.butnOK.UseVisualStyleBackColor = true;
			// 
			// butnCancel
			// 
			this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnCancel.Location = new System.Drawing.Point(485, 400);
			this.butnCancel.Name = "butnCancel";
			this.butnCancel.Size = new System.Drawing.Size(87, 30);
			this.butnCancel.TabIndex = 17;
			this.butnCancel.Text = "Cancel";
			this.butnCancel.UseVisualStyleBackColor = true;
			// 
			// FormInstruments
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnCancel;
			this.ClientSize = new System.Drawing.Size(584, 442);
			this.Controls.Add(this.butnCancel);
			this.Controls.Add(this.butnOK);
			this.Controls.Add(this.butnCurrent);
			this.Controls.Add(this.butnRemove);
			this.Controls.Add(this.butnUpdate);
			this.Controls.Add(this.butnAdd);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.nudMaxSpread);
			this.Controls.Add(this.lblMaxSpread);
			this.Controls.Add(this.nudHighestFret);
			this.Controls.Add(this.lblHighestFret);
			this.Controls.Add(this.tbxTuning);
			this.Controls.Add(this.lblTuning);
			this.Controls.Add(this.tbxTuningName);
			this.Controls.Add(this.lblTuningName);
			this.Controls.Add(this.tbxName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lvwInstruments);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormInstruments";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Instruments";
			((System.ComponentModel.ISupportInitialize)(this.nudHighestFret)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxSpread)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ListView lvwInstruments;
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colTuningName;
		private System.Windows.Forms.ColumnHeader colNotes;
		private System.Windows.Forms.ColumnHeader colState;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox tbxName;
		private System.Windows.Forms.Label lblTuningName;
		private System.Windows.Forms.TextBox tbxTuningName;
		private System.Windows.Forms.Label lblTuning;
		private System.Windows.Forms.TextBox tbxTuning;
		private System.Windows.Forms.Label lblHighestFret;
		private System.Windows.Forms.NumericUpDown nudHighestFret;
		private System.Windows.Forms.Label lblMaxSpread;
		private System.Windows.Forms.NumericUpDown nudMaxSpread;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button butnAdd;
		private System.Windows.Forms.Button butnUpdate;
		private System.Windows.Forms.Button butnRemove;
		private System.Windows.Forms.Button butnCurrent;
		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
	}
}
