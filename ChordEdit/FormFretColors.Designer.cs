namespace ChordEdit {
    partial class FormFretColors {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
            this.butnOK = new System.Windows.Forms.Button();
            this.butnCancel = new System.Windows.Forms.Button();
            this.grpColors = new System.Windows.Forms.GroupBox();
            this.butnSetFont = new System.Windows.Forms.Button();
            this.pbxFont = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.butnSetBackground = new System.Windows.Forms.Button();
            this.pbxBackground = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.butnSetBarre = new System.Windows.Forms.Button();
            this.butnSetFinger = new System.Windows.Forms.Button();
            this.butnSetNeck = new System.Windows.Forms.Button();
            this.pbxBarre = new System.Windows.Forms.PictureBox();
            this.pbxFinger = new System.Windows.Forms.PictureBox();
            this.pbxNeck = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.butnSetLine = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.pbxLine = new System.Windows.Forms.PictureBox();
            this.grpColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFont)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxBackground)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxBarre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFinger)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxNeck)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxLine)).BeginInit();
            this.SuspendLayout();
            // 
            // butnOK
            // 
            this.butnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butnOK.Location = new System.Drawing.Point(57, 415);
            this.butnOK.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.butnOK.Name = "butnOK";
            this.butnOK.Size = new System.Drawing.Size(79, 32);
            this.butnOK.TabIndex = 0;
            this.butnOK.Text = "OK";
            this.butnOK.UseVisualStyleBackColor = true;
            this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
            // 
            // butnCancel
            // 
            this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butnCancel.Location = new System.Drawing.Point(224, 415);
            this.butnCancel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.butnCancel.Name = "butnCancel";
            this.butnCancel.Size = new System.Drawing.Size(79, 32);
            this.butnCancel.TabIndex = 1;
            this.butnCancel.Text = "Cancel";
            this.butnCancel.UseVisualStyleBackColor = true;
            this.butnCancel.Click += new System.EventHandler(this.butnCancel_Click);
            // 
            // grpColors
            // 
            this.grpColors.Controls.Add(this.pbxLine);
            this.grpColors.Controls.Add(this.butnSetLine);
            this.grpColors.Controls.Add(this.label6);
            this.grpColors.Controls.Add(this.butnSetFont);
            this.grpColors.Controls.Add(this.pbxFont);
            this.grpColors.Controls.Add(this.label5);
            this.grpColors.Controls.Add(this.butnSetBackground);
            this.grpColors.Controls.Add(this.pbxBackground);
            this.grpColors.Controls.Add(this.label4);
            this.grpColors.Controls.Add(this.butnSetBarre);
            this.grpColors.Controls.Add(this.butnSetFinger);
            this.grpColors.Controls.Add(this.butnSetNeck);
            this.grpColors.Controls.Add(this.pbxBarre);
            this.grpColors.Controls.Add(this.pbxFinger);
            this.grpColors.Controls.Add(this.pbxNeck);
            this.grpColors.Controls.Add(this.label3);
            this.grpColors.Controls.Add(this.label2);
            this.grpColors.Controls.Add(this.label1);
            this.grpColors.Location = new System.Drawing.Point(9, 22);
            this.grpColors.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.grpColors.Name = "grpColors";
            this.grpColors.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.grpColors.Size = new System.Drawing.Size(331, 367);
            this.grpColors.TabIndex = 2;
            this.grpColors.TabStop = false;
            this.grpColors.Text = "Colors";
            // 
            // butnSetFont
            // 
            this.butnSetFont.Location = new System.Drawing.Point(253, 266);
            this.butnSetFont.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.butnSetFont.Name = "butnSetFont";
            this.butnSetFont.Size = new System.Drawing.Size(54, 31);
            this.butnSetFont.TabIndex = 14;
            this.butnSetFont.Text = "Set...";
            this.butnSetFont.UseVisualStyleBackColor = true;
            this.butnSetFont.Click += new System.EventHandler(this.butnSetFont_Click);
            // 
            // pbxFont
            // 
            this.pbxFont.BackColor = System.Drawing.Color.Black;
            this.pbxFont.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbxFont.Location = new System.Drawing.Point(160, 259);
            this.pbxFont.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbxFont.Name = "pbxFont";
            this.pbxFont.Size = new System.Drawing.Size(72, 38);
            this.pbxFont.TabIndex = 13;
            this.pbxFont.TabStop = false;
            this.pbxFont.Click += new System.EventHandler(this.pbxFont_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(75, 270);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 22);
            this.label5.TabIndex = 12;
            this.label5.Text = "Font color:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // butnSetBackground
            // 
            this.butnSetBackground.Location = new System.Drawing.Point(252, 211);
            this.butnSetBackground.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.butnSetBackground.Name = "butnSetBackground";
            this.butnSetBackground.Size = new System.Drawing.Size(54, 31);
            this.butnSetBackground.TabIndex = 11;
            this.butnSetBackground.Text = "Set...";
            this.butnSetBackground.UseVisualStyleBackColor = true;
            this.butnSetBackground.Click += new System.EventHandler(this.butnSetBackground_Click);
            // 
            // pbxBackground
            // 
            this.pbxBackground.BackColor = System.Drawing.Color.Black;
            this.pbxBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbxBackground.Location = new System.Drawing.Point(159, 204);
            this.pbxBackground.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbxBackground.Name = "pbxBackground";
            this.pbxBackground.Size = new System.Drawing.Size(72, 38);
            this.pbxBackground.TabIndex = 10;
            this.pbxBackground.TabStop = false;
            this.pbxBackground.Click += new System.EventHandler(this.pbxBackground_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 213);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(155, 22);
            this.label4.TabIndex = 9;
            this.label4.Text = "Background color:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // butnSetBarre
            // 
            this.butnSetBarre.Location = new System.Drawing.Point(252, 152);
            this.butnSetBarre.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.butnSetBarre.Name = "butnSetBarre";
            this.butnSetBarre.Size = new System.Drawing.Size(54, 31);
            this.butnSetBarre.TabIndex = 8;
            this.butnSetBarre.Text = "Set...";
            this.butnSetBarre.UseVisualStyleBackColor = true;
            this.butnSetBarre.Click += new System.EventHandler(this.butnSetBarre_Click);
            // 
            // butnSetFinger
            // 
            this.butnSetFinger.Location = new System.Drawing.Point(252, 88);
            this.butnSetFinger.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.butnSetFinger.Name = "butnSetFinger";
            this.butnSetFinger.Size = new System.Drawing.Size(54, 31);
            this.butnSetFinger.TabIndex = 7;
            this.butnSetFinger.Text = "Set...";
            this.butnSetFinger.UseVisualStyleBackColor = true;
            this.butnSetFinger.Click += new System.EventHandler(this.butnSetFinger_Click);
            // 
            // butnSetNeck
            // 
            this.butnSetNeck.Location = new System.Drawing.Point(252, 30);
            this.butnSetNeck.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.butnSetNeck.Name = "butnSetNeck";
            this.butnSetNeck.Size = new System.Drawing.Size(54, 31);
            this.butnSetNeck.TabIndex = 6;
            this.butnSetNeck.Text = "Set...";
            this.butnSetNeck.UseVisualStyleBackColor = true;
            this.butnSetNeck.Click += new System.EventHandler(this.butnSetNeck_Click);
            // 
            // pbxBarre
            // 
            this.pbxBarre.BackColor = System.Drawing.Color.Black;
            this.pbxBarre.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbxBarre.Location = new System.Drawing.Point(159, 146);
            this.pbxBarre.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbxBarre.Name = "pbxBarre";
            this.pbxBarre.Size = new System.Drawing.Size(72, 38);
            this.pbxBarre.TabIndex = 5;
            this.pbxBarre.TabStop = false;
            this.pbxBarre.Click += new System.EventHandler(this.pbxBarre_Click);
            // 
            // pbxFinger
            // 
            this.pbxFinger.BackColor = System.Drawing.Color.Black;
            this.pbxFinger.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbxFinger.Location = new System.Drawing.Point(159, 86);
            this.pbxFinger.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbxFinger.Name = "pbxFinger";
            this.pbxFinger.Size = new System.Drawing.Size(72, 38);
            this.pbxFinger.TabIndex = 4;
            this.pbxFinger.TabStop = false;
            this.pbxFinger.Click += new System.EventHandler(this.pbxFinger_Click);
            // 
            // pbxNeck
            // 
            this.pbxNeck.BackColor = System.Drawing.Color.Black;
            this.pbxNeck.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbxNeck.Location = new System.Drawing.Point(159, 27);
            this.pbxNeck.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbxNeck.Name = "pbxNeck";
            this.pbxNeck.Size = new System.Drawing.Size(72, 38);
            this.pbxNeck.TabIndex = 3;
            this.pbxNeck.TabStop = false;
            this.pbxNeck.Click += new System.EventHandler(this.pbxNeck_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(67, 156);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(103, 22);
            this.label3.TabIndex = 2;
            this.label3.Text = "Barre color:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(60, 99);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 22);
            this.label2.TabIndex = 1;
            this.label2.Text = "Finger color:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(70, 42);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 22);
            this.label1.TabIndex = 0;
            this.label1.Text = "Neck color:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // butnSetLine
            // 
            this.butnSetLine.Location = new System.Drawing.Point(251, 321);
            this.butnSetLine.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.butnSetLine.Name = "butnSetLine";
            this.butnSetLine.Size = new System.Drawing.Size(54, 31);
            this.butnSetLine.TabIndex = 17;
            this.butnSetLine.Text = "Set...";
            this.butnSetLine.UseVisualStyleBackColor = true;
            this.butnSetLine.Click += new System.EventHandler(this.butnSetLine_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(77, 327);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(93, 22);
            this.label6.TabIndex = 15;
            this.label6.Text = "Line color:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pbxLine
            // 
            this.pbxLine.BackColor = System.Drawing.Color.Black;
            this.pbxLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbxLine.Location = new System.Drawing.Point(160, 314);
            this.pbxLine.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.pbxLine.Name = "pbxLine";
            this.pbxLine.Size = new System.Drawing.Size(72, 38);
            this.pbxLine.TabIndex = 18;
            this.pbxLine.TabStop = false;
            this.pbxLine.Click += new System.EventHandler(this.pbxLine_Click);
            // 
            // FormFretColors
            // 
            this.AcceptButton = this.butnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butnCancel;
            this.ClientSize = new System.Drawing.Size(353, 460);
            this.Controls.Add(this.grpColors);
            this.Controls.Add(this.butnCancel);
            this.Controls.Add(this.butnOK);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormFretColors";
            this.Text = "Set Chord Colors";
            this.Load += new System.EventHandler(this.FormFretColors_Load);
            this.grpColors.ResumeLayout(false);
            this.grpColors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFont)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxBackground)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxBarre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFinger)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxNeck)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxLine)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button butnOK;
        private System.Windows.Forms.Button butnCancel;
        private System.Windows.Forms.GroupBox grpColors;
        private System.Windows.Forms.Button butnSetBarre;
        private System.Windows.Forms.Button butnSetFinger;
        private System.Windows.Forms.Button butnSetNeck;
        private System.Windows.Forms.PictureBox pbxBarre;
        private System.Windows.Forms.PictureBox pbxFinger;
        private System.Windows.Forms.PictureBox pbxNeck;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Button butnSetBackground;
        private System.Windows.Forms.PictureBox pbxBackground;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button butnSetFont;
        private System.Windows.Forms.PictureBox pbxFont;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button butnSetLine;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pbxLine;
    }
}
