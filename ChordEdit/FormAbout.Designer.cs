namespace ChordEdit
{
	partial class FormAbout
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
			this.lblName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblAssemblies = new System.Windows.Forms.Label();
			this.lbxAssemblies = new System.Windows.Forms.ListBox();
			this.butnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblName.Location = new System.Drawing.Point(12, 12);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(90, 25);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "ChordEdit";
			// 
			// lblVersion
			// 
			this.lblVersion.AutoSize = true;
			this.lblVersion.Location = new System.Drawing.Point(14, 44);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(56, 17);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = "Version";
			// 
			// lblAssemblies
			// 
			this.lblAssemblies.AutoSize = true;
			this.lblAssemblies.Location = new System.Drawing.Point(14, 74);
			this.lblAssemblies.Name = "lblAssemblies";
			this.lblAssemblies.Size = new System.Drawing.Size(151, 17);
			this.lblAssemblies.TabIndex = 2;
			this.lblAssemblies.Text = "Referenced assemblies:";
			// 
			// lbxAssemblies
			// 
			this.lbxAssemblies.FormattingEnabled = true;
			this.lbxAssemblies.ItemHeight = 16;
			this.lbxAssemblies.Location = new System.Drawing.Point(17, 94);
			this.lbxAssemblies.Name = "lbxAssemblies";
			this.lbxAssemblies.Size = new System.Drawing.Size(360, 148);
			this.lbxAssemblies.TabIndex = 3;
			// 
			// butnOK
			// 
			this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butnOK.Location = new System.Drawing.Point(290, 252);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(87, 30);
			this.butnOK.TabIndex = 4;
			this.butnOK.Text = "OK";
			this.butnOK.UseVisualStyleBackColor = true;
			// 
			// FormAbout
			// 
			this.AcceptButton = this.butnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.butnOK;
			this.ClientSize = new System.Drawing.Size(392, 294);
			this.Controls.Add(this.butnOK);
			this.Controls.Add(this.lbxAssemblies);
			this.Controls.Add(this.lblAssemblies);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About ChordEdit";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblAssemblies;
		private System.Windows.Forms.ListBox lbxAssemblies;
		private System.Windows.Forms.Button butnOK;
	}
}
