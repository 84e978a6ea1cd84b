namespace ChordEdit
{
	partial class FormChordsSimilar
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
			this.lblGiven = new System.Windows.Forms.Label();
			this.lbxChords = new System.Windows.Forms.ListBox();
			this.butnOK = new System.Windows.Forms.Button();
			this.butnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblGiven
			// 
			this.lblGiven.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblGiven.Location = new System.Drawing.Point(12, 9);
			this.lblGiven.Name = "lblGiven";
			this.lblGiven.Size = new System.Drawing.Size(400, 20);
			this.lblGiven.TabIndex = 0;
			// 
			// lbxChords
			// 
			this.lbxChords.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lbxChords.FormattingEnabled = true;
			this.lbxChords.ItemHeight = 16;
			this.lbxChords.Location = new System.Drawing.Point(12, 32);
			this.lbxChords.Name = "lbxChords";
			this.lbxChords.Size = new System.Drawing.Size(400, 292);
			this.lbxChords.TabIndex = 1;
			this.lbxChords.SelectedIndexChanged += new System.EventHandler(this.lbxChords_SelectedIndexChanged);
			this.lbxChords.DoubleClick += new System.EventHandler(this.lbxChords_DoubleClick);
			// 
			// butnOK
			// 
			this.butnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnOK.Location = new System.Drawing.Point(231, 334);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(87, 30);
			this.butnOK.TabIndex = 2;
			this.butnOK.Text = "Find";
			this.butnOK.UseVisualStyleBackColor = true;
			this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
			// 
			// butnCancel
			// 
			this.butnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnCancel.Location = new System.Drawing.Point(325, 334);
			this.butnCancel.Name = "butnCancel";
			this.butnCancel.Size = new System.Drawing.Size(87, 30);
			this.butnCancel.TabIndex = 3;
			this.butnCancel.Text = "Cancel";
			this.butnCancel.UseVisualStyleBackColor = true;
			// 
			// FormChordsSimilar
			// 
			this.AcceptButton = this.butnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnCancel;
			this.ClientSize = new System.Drawing.Size(424, 376);
			this.Controls.Add(this.butnCancel);
			this.Controls.Add(this.butnOK);
			this.Controls.Add(this.lbxChords);
			this.Controls.Add(this.lblGiven);
			this.MinimizeBox = false;
			this.Name = "FormChordsSimilar";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Similar Chords";
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label lblGiven;
		private System.Windows.Forms.ListBox lbxChords;
		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
	}
}
