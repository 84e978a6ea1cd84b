/*
 * Lets the user pick a MusicXML or compressed .mxl file, converts it to plain text with
 * MusicXMLConverter for the rich text box, and sums up its title, composer and key in the label.
 * Loading runs only from the Load button. Close sets DialogResult to OK, which closes the form
 * when it was shown with ShowDialog.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
namespace ChordEdit
{
    public partial class FormTestMusicXML : Form
    {
        /// <summary>
        /// Holds the converter from the latest open, and is null after a failed open.
        /// </summary>
        MusicXMLConverter mxc;                          ///<summary>Music XML converter</summary>

        public FormTestMusicXML()
        {
            InitializeComponent();
        }

        ///<summary>Handle the load button</summary>
        private void HandleLoad()
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.AddExtension = true;
                openFileDialog.DefaultExt = ".musicxml";
                openFileDialog.Filter = "MusicXML files (*.MusicXML|*.MusicXML|Compressed MusicXML file (*.mxl)|*.mxl";
                // Cleared before the dialog appears, so cancelling leaves the box empty.
                rchtbxScore.Clear();

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.lblXml.Text = openFileDialog.FileName;  // Show the file name

                    string error;

                    this.mxc = MusicXMLConverter.Open(openFileDialog.FileName, out error);
                  
                    // The code treats a null result from Open as failure, with the reason passed
                    // back through error.
                    if (this.mxc == null)
                        MessageBox.Show(String.Format("Load failed: {0}", error));

                    else
                    {
                        // convert to plain text
                        string resultant = this.mxc.Convert();

                        // Assign the text
                        this.rchtbxScore.Text = resultant;  // Assign the text
                        // Assign the label
                        StringBuilder sb = new StringBuilder();
                        sb.Append(openFileDialog.FileName);
                        // Replaces the bare file name shown earlier with text such as "path, Title
                        // 'X', Composer 'Y', Key Z".
                        sb.AppendFormat(", Title '{0}', Composer '{1}', Key {2}", 
                            this.mxc.Title(),
                            this.mxc.Composer(),
                            this.mxc.KeySignature());
                        this.lblXml.Text = sb.ToString();
                    }
                }
            }
        }

        #region Event handlers

        ///<summary>Handle close buttonc click</summary>
        private void butnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void butnLoad_Click(object sender, EventArgs e)
        {
            HandleLoad();
        }
        #endregion
    }
}
