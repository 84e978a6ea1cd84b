namespace ChordEdit {
    partial class FormGang {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
            this.butnStart = new System.Windows.Forms.Button();
            this.butnClose = new System.Windows.Forms.Button();
            this.butnBrowse = new System.Windows.Forms.Button();
            this.lbxRender = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pbarOp = new System.Windows.Forms.ProgressBar();
            this.label2 = new System.Windows.Forms.Label();
            this.butnClear = new System.Windows.Forms.Button();
            this.ckbxRenderIndex = new System.Windows.Forms.CheckBox();
            this.ckbxBrowse = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // butnStart
            // 
            this.butnStart.Location = new System.Drawing.Point(570, 76);
            this.butnStart.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butnStart.Name = "butnStart";
            this.butnStart.Size = new System.Drawing.Size(87, 28);
            this.butnStart.TabIndex = 0;
            this.butnStart.Text = "Start";
            this.butnStart.UseVisualStyleBackColor = true;
            this.butnStart.Click += new System.EventHandler(this.butnStart_Click);
            // 
            // butnClose
            // 
            this.butnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butnClose.Location = new System.Drawing.Point(570, 5);
            this.butnClose.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butnClose.Name = "butnClose";
            this.butnClose.Size = new System.Drawing.Size(87, 28);
            this.butnClose.TabIndex = 1;
            this.butnClose.Text = "Cancel";
            this.butnClose.UseVisualStyleBackColor = true;
            this.butnClose.Click += new System.EventHandler(this.butnClose_Click);
            // 
            // butnBrowse
            // 
            this.butnBrowse.Location = new System.Drawing.Point(570, 41);
            this.butnBrowse.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butnBrowse.Name = "butnBrowse";
            this.butnBrowse.Size = new System.Drawing.Size(87, 28);
            this.butnBrowse.TabIndex = 3;
            this.butnBrowse.Text = "Browse...";
            this.butnBrowse.UseVisualStyleBackColor = true;
            this.butnBrowse.Click += new System.EventHandler(this.butnBrowse_Click);
            // 
            // lbxRender
            // 
            this.lbxRender.FormattingEnabled = true;
            this.lbxRender.ItemHeight = 16;
            this.lbxRender.Location = new System.Drawing.Point(14, 31);
            this.lbxRender.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lbxRender.Name = "lbxRender";
            this.lbxRender.Size = new System.Drawing.Size(549, 116);
            this.lbxRender.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Files to Render:";
            // 
            // pbarOp
            // 
            this.pbarOp.Location = new System.Drawing.Point(14, 180);
            this.pbarOp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pbarOp.Name = "pbarOp";
            this.pbarOp.Size = new System.Drawing.Size(549, 16);
            this.pbarOp.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 158);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(123, 16);
            this.label2.TabIndex = 7;
            this.label2.Text = "Operation Progress:";
            // 
            // butnClear
            // 
            this.butnClear.Location = new System.Drawing.Point(570, 112);
            this.butnClear.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.butnClear.Name = "butnClear";
            this.butnClear.Size = new System.Drawing.Size(87, 28);
            this.butnClear.TabIndex = 8;
            this.butnClear.Text = "Clear";
            this.butnClear.UseVisualStyleBackColor = true;
            this.butnClear.Click += new System.EventHandler(this.butnClear_Click);
            // 
            // ckbxRenderIndex
            // 
            this.ckbxRenderIndex.AutoSize = true;
            this.ckbxRenderIndex.Location = new System.Drawing.Point(234, 156);
            this.ckbxRenderIndex.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ckbxRenderIndex.Name = "ckbxRenderIndex";
            this.ckbxRenderIndex.Size = new System.Drawing.Size(155, 20);
            this.ckbxRenderIndex.TabIndex = 9;
            this.ckbxRenderIndex.Text = "Create \'index.html\' file";
            this.ckbxRenderIndex.UseVisualStyleBackColor = true;
            this.ckbxRenderIndex.CheckedChanged += new System.EventHandler(this.ckbxRenderIndex_CheckedChanged);
            // 
            // ckbxBrowse
            // 
            this.ckbxBrowse.AutoSize = true;
            this.ckbxBrowse.Location = new System.Drawing.Point(404, 158);
            this.ckbxBrowse.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.ckbxBrowse.Name = "ckbxBrowse";
            this.ckbxBrowse.Size = new System.Drawing.Size(150, 20);
            this.ckbxBrowse.TabIndex = 10;
            this.ckbxBrowse.Text = "Browse created index";
            this.ckbxBrowse.UseVisualStyleBackColor = true;
            // 
            // FormGang
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(666, 209);
            this.ControlBox = false;
            this.Controls.Add(this.ckbxBrowse);
            this.Controls.Add(this.ckbxRenderIndex);
            this.Controls.Add(this.butnClear);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pbarOp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbxRender);
            this.Controls.Add(this.butnBrowse);
            this.Controls.Add(this.butnClose);
            this.Controls.Add(this.butnStart);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormGang";
            this.Text = "Render Multiple Files";
            this.Load += new System.EventHandler(this.FormGang_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button butnStart;
        private System.Windows.Forms.Button butnClose;
        private System.Windows.Forms.Button butnBrowse;
        private System.Windows.Forms.ListBox lbxRender;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ProgressBar pbarOp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button butnClear;
        private System.Windows.Forms.CheckBox ckbxRenderIndex;
        private System.Windows.Forms.CheckBox ckbxBrowse;
    }
}
