namespace ChordEdit
{
	partial class FormConvert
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
			this.lblFiles = new System.Windows.Forms.Label();
			this.lbxFiles = new System.Windows.Forms.ListBox();
			this.butnAdd = new System.Windows.Forms.Button();
			this.ckbxOverwrite = new System.Windows.Forms.CheckBox();
			this.butnConvert = new System.Windows.Forms.Button();
			this.lbxResults = new System.Windows.Forms.ListBox();
			this.butnClose = new System.Windows.Forms.Button();
			this.dlgOpen = new System.Windows.Forms.OpenFileDialog();
			this.SuspendLayout();
			// 
			// lblFiles
			// 
			this.lblFiles.AutoSize = true;
			this.lblFiles.Location = new System.Drawing.Point(12, 9);
			this.lblFiles.Name = "lblFiles";
			this.lblFiles.Size = new System.Drawing.Size(310, 17);
			this.lblFiles.TabIndex = 0;
			this.lblFiles.Text = "Each file is written in the other format beside it:";
			// 
			// lbxFiles
			// 
			this.lbxFiles.FormattingEnabled = true;
			this.lbxFiles.HorizontalScrollbar = true;
			this.lbxFiles.ItemHeight = 16;
			this.lbxFiles.Location = new System.Drawing.Point(12, 30);
			this.lbxFiles.Name = "lbxFiles";
			this.lbxFiles.Size = new System.Drawing.Size(440, 148);
			this.lbxFiles.TabIndex = 1;
			// 
			// butnAdd
			// 
			this.butnAdd.Location = new System.Drawing.Point(12, 186);
			this.butnAdd.Name = "butnAdd";
			this.butnAdd.Size = new System.Drawing.Size(100, 30);
			this.butnAdd.TabIndex = 2;
			this.butnAdd.Text = "Add Files...";
			this.butnAdd.UseVisualStyleBackColor = true;
			this.butnAdd.Click += new System.EventHandler(this.butnAdd_Click);
			// 
			// ckbxOverwrite
			// 
			this.ckbxOverwrite.AutoSize = true;
			this.ckbxOverwrite.Location = new System.Drawing.Point(124, 191);
			this.ckbxOverwrite.Name = "ckbxOverwrite";
			this.ckbxOverwrite.Size = new System.Drawing.Size(160, 21);
			this.ckbxOverwrite.TabIndex = 3;
			this.ckbxOverwrite.Text = "Overwrite existing files";
			this.ckbxOverwrite.UseVisualStyleBackColor = true;
			// 
			// butnConvert
			// 
			this.butnConvert.Location = new System.Drawing.Point(352, 186);
			this.butnConvert.Name = "butnConvert";
			this.butnConvert.Size = new System.Drawing.Size(100, 30);
			this.butnConvert.TabIndex = 4;
			this.butnConvert.Text = "Convert";
			this.butnConvert.UseVisualStyleBackColor = true;
			this.butnConvert.Click += new System.EventHandler(this.butnConvert_Click);
			// 
			// lbxResults
			// 
			this.lbxResults.FormattingEnabled = true;
			this.lbxResults.HorizontalScrollbar = true;
			this.lbxResults.ItemHeight = 16;
			this.lbxResults.Location = new System.Drawing.Point(12, 224);
			this.lbxResults.Name = "lbxResults";
			this.lbxResults.Size = new System.Drawing.Size(440, 116);
			this.lbxResults.TabIndex = 5;
			// 
			// butnClose
			// 
			this.butnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butnClose.Location = new System.Drawing.Point(352, 350);
			this.butnClose.Name = "butnClose";
			this.butnClose.Size = new System.Drawing.Size(100, 30);
			this.butnClose.TabIndex = 6;
			this.butnClose.Text = "Close";
			this.butnClose.UseVisualStyleBackColor = true;
			// 
			// dlgOpen
			// 
			this.dlgOpen.Multiselect = true;
			// 
			// FormConvert
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnClose;
			this.ClientSize = new System.Drawing.Size(464, 392);
			this.Controls.Add(this.butnClose);
			this.Controls.Add(this.lbxResults);
			this.Controls.Add(this.butnConvert);
			this.Controls.Add(this.ckbxOverwrite);
			this.Controls.Add(this.butnAdd);
			this.Controls.Add(this.lbxFiles);
			this.Controls.Add(this.lblFiles);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormConvert";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Convert Song Files";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblFiles;
		private System.Windows.Forms.ListBox lbxFiles;
		private System.Windows.Forms.Button butnAdd;
		private System.Windows.Forms.CheckBox ckbxOverwrite;
		private System.Windows.Forms.Button butnConvert;
		private System.Windows.Forms.ListBox lbxResults;
		private System.Windows.Forms.Button butnClose;
		private System.Windows.Forms.OpenFileDialog dlgOpen;
	}
}
