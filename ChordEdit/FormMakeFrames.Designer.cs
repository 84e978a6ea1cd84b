namespace ChordEdit
{
	partial class FormMakeFrames
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.butnOK = new System.Windows.Forms.Button();
			this.butnCancel = new System.Windows.Forms.Button();
			this.progBar = new System.Windows.Forms.ProgressBar();
			this.lblInfo = new System.Windows.Forms.Label();
			this.ckbxOverwrite = new System.Windows.Forms.CheckBox();
			this.lbxResults = new System.Windows.Forms.ListBox();
			this.ckbxClear = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// butnOK
			// 
			this.butnOK.Location = new System.Drawing.Point( 473, 12 );
			this.butnOK.Name = "butnOK";
			this.butnOK.Size = new System.Drawing.Size( 132, 38 );
			this.butnOK.TabIndex = 0;
			this.butnOK.Text = "Run";
			this.butnOK.UseVisualStyleBackColor = true;
			this.butnOK.Click += new System.EventHandler( this.butnOK_Click );
			// 
			// butnCancel
			// 
			this.butnCancel.Location = new System.Drawing.Point( 473, 56 );
			this.butnCancel.Name = "butnCancel";
			this.butnCancel.Size = new System.Drawing.Size( 132, 38 );
			this.butnCancel.TabIndex = 1;
			this.butnCancel.Text = "Close";
			this.butnCancel.UseVisualStyleBackColor = true;
			this.butnCancel.Click += new System.EventHandler( this.butnCancel_Click );
			// 
			// progBar
			// 
			this.progBar.Location = new System.Drawing.Point( 23, 425 );
			this.progBar.Name = "progBar";
			this.progBar.Size = new System.Drawing.Size( 582, 23 );
			this.progBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progBar.TabIndex = 2;
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point( 23, 29 );
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size( 426, 53 );
			this.lblInfo.TabIndex = 3;
			// 
			// ckbxOverwrite
			// 
			this.ckbxOverwrite.AutoSize = true;
			this.ckbxOverwrite.Checked = true;
			this.ckbxOverwrite.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ckbxOverwrite.Location = new System.Drawing.Point( 27, 386 );
			this.ckbxOverwrite.Name = "ckbxOverwrite";
			this.ckbxOverwrite.Size = new System.Drawing.Size( 204, 24 );
			this.ckbxOverwrite.TabIndex = 14;
			this.ckbxOverwrite.Text = "Overwrite existing frames";
			this.ckbxOverwrite.UseVisualStyleBackColor = true;
			this.ckbxOverwrite.CheckedChanged += new System.EventHandler( this.ckbxOverwrite_CheckedChanged );
			// 
			// lbxResults
			// 
			this.lbxResults.FormattingEnabled = true;
			this.lbxResults.ItemHeight = 20;
			this.lbxResults.Location = new System.Drawing.Point( 23, 115 );
			this.lbxResults.Name = "lbxResults";
			this.lbxResults.Size = new System.Drawing.Size( 426, 264 );
			this.lbxResults.TabIndex = 15;
			// 
			// ckbxClear
			// 
			this.ckbxClear.AutoSize = true;
			this.ckbxClear.Location = new System.Drawing.Point( 276, 386 );
			this.ckbxClear.Name = "ckbxClear";
			this.ckbxClear.Size = new System.Drawing.Size( 244, 24 );
			this.ckbxClear.TabIndex = 16;
			this.ckbxClear.Text = "Clear all frames before running";
			this.ckbxClear.UseVisualStyleBackColor = true;
			this.ckbxClear.CheckedChanged += new System.EventHandler( this.ckbxClear_CheckedChanged );
			// 
			// FormMakeFrames
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 9F, 20F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 622, 466 );
			this.ControlBox = false;
			this.Controls.Add( this.ckbxClear );
			this.Controls.Add( this.lbxResults );
			this.Controls.Add( this.ckbxOverwrite );
			this.Controls.Add( this.lblInfo );
			this.Controls.Add( this.progBar );
			this.Controls.Add( this.butnCancel );
			this.Controls.Add( this.butnOK );
			this.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( ( byte )( 0 ) ) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding( 4, 5, 4, 5 );
			this.Name = "FormMakeFrames";
			this.Text = "Generate User Library Frames";
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button butnOK;
		private System.Windows.Forms.Button butnCancel;
		private System.Windows.Forms.ProgressBar progBar;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.CheckBox ckbxOverwrite;
		private System.Windows.Forms.ListBox lbxResults;
		private System.Windows.Forms.CheckBox ckbxClear;
	}
}
