namespace ChordEdit
{
	partial class FormEditParser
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
			this.tbxParser = new System.Windows.Forms.TextBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.butnOK = new System.Windows.Forms.Button();
			this.butnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tbxParser
			// 
			this.tbxParser.AcceptsReturn = true;
			this.tbxParser.AcceptsTab = true;
			this.tbxParser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.tbxParser.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbxParser.Location = new System.Drawing.Point(12, 12);
			this.tbxParser.Multiline = true;
			this.tbxParser.Name = "tbxParser";
			this.tbxParser.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbxParser.Size = new System.Drawing.Size(560, 380);
			this.tbxParser.TabIndex = 0;
			this.tbxParser.WordWrap = false;
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.lblStatus.ForeColor = System.Drawing.Color.DarkRed;
			this.lblStatus.Location = new System.Drawing.Point(12, 398);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(560, 20);
			this.lblStatus.TabIndex = 1;
			// 
			// butnOK
			// 
			this.butnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnOK.Location = new System.Drawing.Point(391, 424);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(87, 30);
			this.butnOK.TabIndex = 3;
			this.butnOK.Text = "OK";
			this.butnOK.UseVisualStyleBackColor = true;
			this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
			// 
			// butnCancel
			// 
			this.butnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnCancel.Location = new System.Drawing.Point(485, 424);
			this.butnCancel.Name = "butnCancel";
			this.butnCancel.Size = new System.Drawing.Size(87, 30);
			this.butnCancel.TabIndex = 4;
			this.butnCancel.Text = "Cancel";
			this.butnCancel.UseVisualStyleBackColor = true;
			// 
			// FormEditParser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnCancel;
			this.ClientSize = new System.Drawing.Size(584, 466);
			this.Controls.Add(this.butnCancel);
			this.Controls.Add(this.butnOK);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.tbxParser);
			this.MinimizeBox = false;
			this.Name = "FormEditParser";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Chord Name Parser";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TextBox tbxParser;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
	}
}
