namespace ChordEdit
{
	partial class FormNewFrame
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
			if (disposing && pbxFrame.Image != null)
			{
				pbxFrame.Image.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.pbxFrame = new System.Windows.Forms.PictureBox();
			this.lblName = new System.Windows.Forms.Label();
			this.tbxName = new System.Windows.Forms.TextBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.butnOK = new System.Windows.Forms.Button();
			this.butnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pbxFrame)).BeginInit();
			this.SuspendLayout();
			// 
			// pbxFrame
			// 
			this.pbxFrame.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbxFrame.Location = new System.Drawing.Point(12, 12);
			this.pbxFrame.Name = "pbxFrame";
			this.pbxFrame.Size = new System.Drawing.Size(120, 130);
			this.pbxFrame.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pbxFrame.TabIndex = 0;
			this.pbxFrame.TabStop = false;
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new System.Drawing.Point(144, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(211, 17);
			this.lblName.TabIndex = 1;
			this.lblName.Text = "Frame name (chord!variant):";
			// 
			// tbxName
			// 
			this.tbxName.Location = new System.Drawing.Point(147, 34);
			this.tbxName.Name = "tbxName";
			this.tbxName.Size = new System.Drawing.Size(225, 22);
			this.tbxName.TabIndex = 2;
			this.tbxName.TextChanged += new System.EventHandler(this.tbxName_TextChanged);
			// 
			// lblStatus
			// 
			this.lblStatus.ForeColor = System.Drawing.Color.DarkRed;
			this.lblStatus.Location = new System.Drawing.Point(144, 62);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(228, 80);
			this.lblStatus.TabIndex = 3;
			// 
			// butnOK
			// 
			this.butnOK.Location = new System.Drawing.Point(191, 152);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(87, 30);
			this.butnOK.TabIndex = 4;
			this.butnOK.Text = "OK";
			this.butnOK.UseVisualStyleBackColor = true;
			this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
			// 
			// butnCancel
			// 
			this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnCancel.Location = new System.Drawing.Point(285, 152);
			this.butnCancel.Name = "butnCancel";
			this.butnCancel.Size = new System.Drawing.Size(87, 30);
			this.butnCancel.TabIndex = 5;
			this.butnCancel.Text = "Cancel";
			this.butnCancel.UseVisualStyleBackColor = true;
			// 
			// FormNewFrame
			// 
			this.AcceptButton = this.butnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnCancel;
			this.ClientSize = new System.Drawing.Size(384, 194);
			this.Controls.Add(this.butnCancel);
			this.Controls.Add(this.butnOK);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.tbxName);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.pbxFrame);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormNewFrame";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Frame";
			((System.ComponentModel.ISupportInitialize)(this.pbxFrame)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.PictureBox pbxFrame;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox tbxName;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
	}
}
