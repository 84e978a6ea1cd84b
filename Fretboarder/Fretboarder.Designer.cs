namespace Fretboarder
{
   partial class Fretboarder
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

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Fretboarder));
         this.pbxHelp = new System.Windows.Forms.PictureBox();
         ((System.ComponentModel.ISupportInitialize)(this.pbxHelp)).BeginInit();
         this.SuspendLayout();
         // 
         // pbxHelp
         // 
         this.pbxHelp.BackColor = System.Drawing.Color.Transparent;
         this.pbxHelp.Image = ((System.Drawing.Image)(resources.GetObject("pbxHelp.Image")));
         this.pbxHelp.InitialImage = null;
         this.pbxHelp.Location = new System.Drawing.Point(50, 93);
         this.pbxHelp.Name = "pbxHelp";
         this.pbxHelp.Size = new System.Drawing.Size(48, 48);
         this.pbxHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
         this.pbxHelp.TabIndex = 0;
         this.pbxHelp.TabStop = false;
         this.pbxHelp.Click += new System.EventHandler(this.pbxHelp_Click);
         // 
         // Fretboarder
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.pbxHelp);
         this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
         this.Name = "Fretboarder";
         this.Size = new System.Drawing.Size(169, 188);
         this.Load += new System.EventHandler(this.Fretboarder_Load);
         this.FontChanged += new System.EventHandler(this.Fretboarder_FontChanged);
         this.VisibleChanged += new System.EventHandler(this.Fretboarder_VisibleChanged);
         ((System.ComponentModel.ISupportInitialize)(this.pbxHelp)).EndInit();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.PictureBox pbxHelp;
   }
}
