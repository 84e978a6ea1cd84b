/*
 * Shows a help window: the constructor stores a title and resource key and builds the rich text
 * box, then the form's Load event calls LoadRtf, which sets the caption and fills the box with RTF
 * fetched by that key.
 */
using System;
using System.Windows.Forms;
using ZenraTra.Forms;

namespace ChordEdit
{
    public class FormHelpDoc : Form
    {
        string Title;
        string RtfResource;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RichTextBox rchtbxHelp;

        public FormHelpDoc(string sTitle, string sRtfResource)
        {
            Title = sTitle;
            RtfResource = sRtfResource;
            InitializeComponent();
        }

        /// <summary>
        /// Runs only from Load, after InitializeComponent has created rchtbxHelp.
        /// </summary>
        private void LoadRtf()
        {
            this.Text = Title;
            ResHelperForms m_resHelper;

            m_resHelper = new ResHelperForms();
            string sRtf = m_resHelper.GetResourceString(RtfResource);
            // The text must be valid RTF markup.
            this.rchtbxHelp.Rtf = sRtf;
        }

        private void FormHelpDoc_Load(object sender, EventArgs e)
        {
            LoadRtf();
        }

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
            this.rchtbxHelp = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rchtbxHelp
            // 
            this.rchtbxHelp.BackColor = System.Drawing.SystemColors.Info;
            this.rchtbxHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rchtbxHelp.Location = new System.Drawing.Point(0, 0);
            this.rchtbxHelp.Name = "rchtbxHelp";
            this.rchtbxHelp.Size = new System.Drawing.Size(528, 505);
            this.rchtbxHelp.TabIndex = 0;
            this.rchtbxHelp.Text = "";
            // 
            // FormHelpDoc
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(528, 505);
            this.Controls.Add(this.rchtbxHelp);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormHelpDoc";
            this.Text = "Title";
            this.Load += new System.EventHandler(this.FormHelpDoc_Load);
            this.ResumeLayout(false);
        }
    }
}
