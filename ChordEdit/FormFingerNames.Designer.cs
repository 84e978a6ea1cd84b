namespace ChordEdit
{
	partial class FormFingerNames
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
			this.lblInfo = new System.Windows.Forms.Label();
			this.cbxNames = new System.Windows.Forms.ComboBox();
			this.butnOK = new System.Windows.Forms.Button();
			this.butnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(12, 9);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(300, 40);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "One letter each for the index, middle, ring and little fingers, then the thumb:";
			// 
			// cbxNames
			// 
			this.cbxNames.FormattingEnabled = true;
			this.cbxNames.Location = new System.Drawing.Point(15, 52);
			this.cbxNames.Name = "cbxNames";
			this.cbxNames.Size = new System.Drawing.Size(120, 24);
			this.cbxNames.TabIndex = 1;
			this.cbxNames.TextChanged += new System.EventHandler(this.cbxNames_TextChanged);
			// 
			// butnOK
			// 
			this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butnOK.Location = new System.Drawing.Point(131, 90);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(87, 30);
			this.butnOK.TabIndex = 2;
			this.butnOK.Text = "OK";
			this.butnOK.UseVisualStyleBackColor = true;
			// 
			// butnCancel
			// 
			this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnCancel.Location = new System.Drawing.Point(225, 90);
			this.butnCancel.Name = "butnCancel";
			this.butnCancel.Size = new System.Drawing.Size(87, 30);
			this.butnCancel.TabIndex = 3;
			this.butnCancel.Text = "Cancel";
			this.butnCancel.UseVisualStyleBackColor = true;
			// 
			// FormFingerNames
			// 
			this.AcceptButton = this.butnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnCancel;
			this.ClientSize = new System.Drawing.Size(324, 132);
			this.Controls.Add(this.butnCancel);
			this.Controls.Add(this.butnOK);
			this.Controls.Add(this.cbxNames);
			this.Controls.Add(this.lblInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFingerNames";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Finger Names";
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.ComboBox cbxNames;
		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
	}
}
