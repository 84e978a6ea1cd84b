namespace ZenraTra.Forms
{
	partial class FormException
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.TextBox tbxDetails;
		private System.Windows.Forms.Button butnOK;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.tbxDetails = new System.Windows.Forms.TextBox();
			this.butnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblMessage.Location = new System.Drawing.Point(12, 9);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(560, 60);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "";
			// 
			// tbxDetails
			// 
			this.tbxDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbxDetails.Location = new System.Drawing.Point(12, 72);
			this.tbxDetails.Multiline = true;
			this.tbxDetails.Name = "tbxDetails";
			this.tbxDetails.ReadOnly = true;
			this.tbxDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.tbxDetails.Size = new System.Drawing.Size(560, 220);
			this.tbxDetails.TabIndex = 1;
			this.tbxDetails.WordWrap = false;
			// 
			// butnOK
			// 
			this.butnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butnOK.Location = new System.Drawing.Point(472, 302);
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size(100, 30);
			this.butnOK.TabIndex = 2;
			this.butnOK.Text = "OK";
			this.butnOK.UseVisualStyleBackColor = true;
			// 
			// FormException
			// 
			this.AcceptButton = this.butnOK;
			this.CancelButton = this.butnOK;
			this.ClientSize = new System.Drawing.Size(584, 344);
			this.Controls.Add(this.butnOK);
			this.Controls.Add(this.tbxDetails);
			this.Controls.Add(this.lblMessage);
			this.MinimizeBox = false;
			this.Name = "FormException";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Error";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
