/*
 * Shows the license text in a rich text box filled on Load from the "eula.rtf" resource. With the
 * control box off, the Accept and Cancel buttons close the form with DialogResult OK or Cancel
 * when it is shown through ShowDialog.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Resources;

namespace ChordEdit
{
    public class FormEula : Form
    {
        private System.ComponentModel.IContainer components = null;
        private RichTextBox rchtbxEula;
        private Button butnAccept;
        private Button butnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.rchtbxEula = new System.Windows.Forms.RichTextBox();
            this.butnAccept = new System.Windows.Forms.Button();
            this.butnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rchtbxEula
            // 
            this.rchtbxEula.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rchtbxEula.BackColor = System.Drawing.Color.Beige;
            this.rchtbxEula.Location = new System.Drawing.Point(3, 13);
            this.rchtbxEula.Name = "rchtbxEula";
            this.rchtbxEula.Size = new System.Drawing.Size(531, 477);
            this.rchtbxEula.TabIndex = 0;
            this.rchtbxEula.Text = "";
            // 
            // butnAccept
            // 
            this.butnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butnAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butnAccept.Location = new System.Drawing.Point(146, 496);
            this.butnAccept.Name = "butnAccept";
            this.butnAccept.Size = new System.Drawing.Size(87, 25);
            this.butnAccept.TabIndex = 1;
            this.butnAccept.Text = "Accept";
            this.butnAccept.UseVisualStyleBackColor = true;
            // 
            // butnCancel
            // 
            this.butnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butnCancel.Location = new System.Drawing.Point(303, 496);
            this.butnCancel.Name = "butnCancel";
            this.butnCancel.Size = new System.Drawing.Size(87, 25);
            this.butnCancel.TabIndex = 2;
            this.butnCancel.Text = "Cancel";
            this.butnCancel.UseVisualStyleBackColor = true;
            // 
            // FormEula
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(549, 524);
            this.ControlBox = false;
            this.Controls.Add(this.butnCancel);
            this.Controls.Add(this.butnAccept);
            this.Controls.Add(this.rchtbxEula);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FormEula";
            this.Text = "ChordEdit End User License Agreement";
            this.Load += new System.EventHandler(this.FormEula_Load);
            this.ResumeLayout(false);

        }

        public FormEula()
        {
            InitializeComponent();
        }

        void LoadEulaText()
        {
            ZenraTra.Forms.ResHelperForms rhf = new ZenraTra.Forms.ResHelperForms();
            string sRtf = rhf.GetResourceString("eula.rtf");
            this.rchtbxEula.Rtf = sRtf;

			// The handler is attached after the Rtf is assigned, and links in the text open
			// through their own link text.
			this.rchtbxEula.LinkClicked += new LinkClickedEventHandler(rchtbxEula_LinkClicked);
        }

		void rchtbxEula_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			string sLink = e.LinkText;

			// Process.Start gives the link text to the shell, so the default handler for that kind
			// of link opens it.
			Process.Start(sLink);
		}

        private void FormEula_Load(object sender, EventArgs e)
        {
            LoadEulaText();
        }

    }
}
