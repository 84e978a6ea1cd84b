namespace ChordEdit
{
   partial class FormChordInfo
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      private System.Windows.Forms.Button butnClose;
      private System.Windows.Forms.RichTextBox rchtbxInfo;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.TextBox tbxChordName;
      private System.Windows.Forms.Button butnCopy;
      private System.Windows.Forms.Button butnParams;

      /// <summary>
      /// Required method for Designer support.
      /// </summary>
      private void InitializeComponent()
      {
         this.butnClose = new System.Windows.Forms.Button();
         this.rchtbxInfo = new System.Windows.Forms.RichTextBox();
         this.label1 = new System.Windows.Forms.Label();
         this.tbxChordName = new System.Windows.Forms.TextBox();
         this.butnCopy = new System.Windows.Forms.Button();
         this.butnParams = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // butnClose
         // 
         this.butnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.butnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.butnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.butnClose.Location = new System.Drawing.Point(548, 8);
         this.butnClose.Margin = new System.Windows.Forms.Padding(4);
         this.butnClose.Name = "butnClose";
         this.butnClose.Size = new System.Drawing.Size(101, 41);
         this.butnClose.TabIndex = 0;
         this.butnClose.Text = "Close";
         this.butnClose.UseVisualStyleBackColor = true;
         // 
         // rchtbxInfo
         // 
         this.rchtbxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
         this.rchtbxInfo.Location = new System.Drawing.Point(16, 55);
         this.rchtbxInfo.Margin = new System.Windows.Forms.Padding(4);
         this.rchtbxInfo.Name = "rchtbxInfo";
         this.rchtbxInfo.ReadOnly = true;
         this.rchtbxInfo.Size = new System.Drawing.Size(633, 274);
         this.rchtbxInfo.TabIndex = 1;
         this.rchtbxInfo.Text = "";
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(13, 15);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(129, 25);
         this.label1.TabIndex = 2;
         this.label1.Text = "Chord Name:";
         // 
         // tbxChordName
         // 
         this.tbxChordName.Location = new System.Drawing.Point(165, 12);
         this.tbxChordName.Name = "tbxChordName";
         this.tbxChordName.ReadOnly = true;
         this.tbxChordName.Size = new System.Drawing.Size(150, 30);
         this.tbxChordName.TabIndex = 3;
         // 
         // butnCopy
         // 
         this.butnCopy.Location = new System.Drawing.Point(344, 8);
         this.butnCopy.Name = "butnCopy";
         this.butnCopy.Size = new System.Drawing.Size(101, 41);
         this.butnCopy.TabIndex = 4;
         this.butnCopy.Text = "Copy";
         this.butnCopy.UseVisualStyleBackColor = true;
         this.butnCopy.Click += new System.EventHandler(this.butnCopy_Click);
         // 
         // butnParams
         // 
         this.butnParams.Location = new System.Drawing.Point(451, 8);
         this.butnParams.Name = "butnParams";
         this.butnParams.Size = new System.Drawing.Size(90, 41);
         this.butnParams.TabIndex = 5;
         this.butnParams.Text = "Params";
         this.butnParams.UseVisualStyleBackColor = true;
         this.butnParams.Click += new System.EventHandler(this.butnParams_Click);
         // 
         // FormChordInfo
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(665, 362);
         this.ControlBox = false;
         this.Controls.Add(this.butnParams);
         this.Controls.Add(this.butnCopy);
         this.Controls.Add(this.tbxChordName);
         this.Controls.Add(this.label1);
         this.Controls.Add(this.rchtbxInfo);
         this.Controls.Add(this.butnClose);
         this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.Margin = new System.Windows.Forms.Padding(4);
         this.MinimumSize = new System.Drawing.Size(604, 339);
         this.Name = "FormChordInfo";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Chord Quality Information";
         this.Load += new System.EventHandler(this.FormChordInfo_Load);
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
