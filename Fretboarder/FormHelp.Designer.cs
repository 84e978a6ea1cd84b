namespace Fretboarder
{
   partial class FormHelp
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
         if(disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.tbxHelp = new System.Windows.Forms.TextBox();
         this.butnClose = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // tbxHelp
         // 
         this.tbxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
         this.tbxHelp.Location = new System.Drawing.Point(12, 12);
         this.tbxHelp.Multiline = true;
         this.tbxHelp.Name = "tbxHelp";
         this.tbxHelp.ReadOnly = true;
         this.tbxHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
         this.tbxHelp.Size = new System.Drawing.Size(360, 200);
         this.tbxHelp.TabIndex = 1;
         // 
         // butnClose
         // 
         this.butnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.butnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.butnClose.Location = new System.Drawing.Point(297, 222);
         this.butnClose.Name = "butnClose";
         this.butnClose.Size = new System.Drawing.Size(75, 27);
         this.butnClose.TabIndex = 0;
         this.butnClose.Text = "Close";
         this.butnClose.UseVisualStyleBackColor = true;
         this.butnClose.Click += new System.EventHandler(this.butnClose_Click);
         // 
         // FormHelp
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.butnClose;
         this.ClientSize = new System.Drawing.Size(384, 261);
         this.Controls.Add(this.butnClose);
         this.Controls.Add(this.tbxHelp);
         this.MinimizeBox = false;
         this.MaximizeBox = false;
         this.Name = "FormHelp";
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "Fretboard Help";
         this.TopMost = true;
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.TextBox tbxHelp;
      private System.Windows.Forms.Button butnClose;
   }
}
