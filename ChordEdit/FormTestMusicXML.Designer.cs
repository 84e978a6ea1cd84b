namespace ChordEdit
{
    partial class FormTestMusicXML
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.butnClose = new System.Windows.Forms.Button();
            this.butnLoad = new System.Windows.Forms.Button();
            this.lblXml = new System.Windows.Forms.Label();
            this.rchtbxScore = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // butnClose
            // 
            this.butnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnClose.Location = new System.Drawing.Point(855, 23);
            this.butnClose.Name = "butnClose";
            this.butnClose.Size = new System.Drawing.Size(118, 42);
            this.butnClose.TabIndex = 0;
            this.butnClose.Text = "Close";
            this.butnClose.UseVisualStyleBackColor = true;
            this.butnClose.Click += new System.EventHandler(this.butnClose_Click);
            // 
            // butnLoad
            // 
            this.butnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnLoad.Location = new System.Drawing.Point(855, 86);
            this.butnLoad.Name = "butnLoad";
            this.butnLoad.Size = new System.Drawing.Size(118, 42);
            this.butnLoad.TabIndex = 1;
            this.butnLoad.Text = "Load...";
            this.butnLoad.UseVisualStyleBackColor = true;
            this.butnLoad.Click += new System.EventHandler(this.butnLoad_Click);
            // 
            // lblXml
            // 
            this.lblXml.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblXml.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblXml.Location = new System.Drawing.Point(13, 23);
            this.lblXml.Name = "lblXml";
            this.lblXml.Size = new System.Drawing.Size(804, 61);
            this.lblXml.TabIndex = 2;
            this.lblXml.Text = "<file loaded>";
            // 
            // rchtbxScore
            // 
            this.rchtbxScore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rchtbxScore.Location = new System.Drawing.Point(13, 105);
            this.rchtbxScore.Name = "rchtbxScore";
            this.rchtbxScore.Size = new System.Drawing.Size(804, 407);
            this.rchtbxScore.TabIndex = 3;
            this.rchtbxScore.Text = "";
            // 
            // FormTestMusicXML
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(983, 529);
            this.Controls.Add(this.rchtbxScore);
            this.Controls.Add(this.lblXml);
            this.Controls.Add(this.butnLoad);
            this.Controls.Add(this.butnClose);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormTestMusicXML";
            this.Text = "Test MusicXML";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button butnClose;
        private System.Windows.Forms.Button butnLoad;
        private System.Windows.Forms.Label lblXml;
        private System.Windows.Forms.RichTextBox rchtbxScore;
    }
}
