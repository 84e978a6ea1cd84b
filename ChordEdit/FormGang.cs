/*
 * Batch-renders chord files picked by the user to HTML and can also write a title-sorted index
 * page linking to them. HandleBrowse fills the list box from a multi-select file dialog, and
 * HandleActivation keeps the buttons and the browse checkbox in step with the list and the index
 * checkbox. Start calls RenderItems, which runs RenderFile on each listed file and collects each
 * song's output path, title and composer. If an index is wanted, those entries are sorted, turned
 * into HTML table rows and handed to RenderIndex to expand a template. The form closes itself when
 * the batch ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using ZenraTra.General;

namespace ChordEdit {
    public partial class FormGang : Form {
        /// <summary>
        /// Holds the folder of the last file chosen, used as the dialog's starting folder on the
        /// next browse.
        /// </summary>
        private string sFolderLast; 
        /// <summary>
        /// Base render parameters; RenderFile clones them per file so one song's settings do not
        /// carry into the next.
        /// </summary>
        RenderParameters outParam;
        Dictionary<string, string> dictMacroDefs;
        /// <summary>
        /// Fallback song properties, merged into each parsed file only where the file lacks a key.
        /// </summary>
        SongProperties dictDefaultProperties;

        Configurator Configuration => ChordEdit.CurrentConfiguration;
        SubstitutionDictionary Substitutions { get; set; }

        public FormGang(RenderParameters outParam, Dictionary<string, string> dictMacroDefs, SongProperties dictDefaultProperties) {
            this.outParam = outParam;
            this.dictMacroDefs = dictMacroDefs;
            this.dictDefaultProperties = dictDefaultProperties;
            InitializeComponent();
        }

        private void HandleActivation() {
            // Start and Clear need at least one file; browsing the index only matters when an
            // index will be made.
            butnClear.Enabled = butnStart.Enabled = lbxRender.Items.Count > 0;
            ckbxBrowse.Enabled = ckbxRenderIndex.Checked;
        }

        private void HandleBrowse() {
            string sError = null;
            try {
                // The list is emptied before the dialog opens, so cancelling leaves it empty
                // rather than restoring the old selection.
                lbxRender.Items.Clear();

                using (OpenFileDialog dlg = new OpenFileDialog()) {
                    dlg.Title = "Select Files to Render";
                    if (sFolderLast != null) 
                        dlg.InitialDirectory = sFolderLast;
                    dlg.Filter = DocumentTypes.OpenAllFilter();
                    dlg.Multiselect = true;
                    dlg.CheckFileExists = true;
                    if (dlg.ShowDialog(this) == DialogResult.OK) {
                        foreach (string sFile in dlg.FileNames) {
                            // Overwritten on every pass, so it ends as the folder of the last
                            // returned file name.
                            sFolderLast = Path.GetDirectoryName(sFile);
                            lbxRender.Items.Add(sFile);
                        }
                    }
                }
            }
            catch (Exception ex) {
                sError = ex.Message;
            }
            if (sError != null)
                MessageBox.Show(this, sError, "File Selection Error");

            // Runs after success, cancel or error alike, so the buttons match whatever the list
            // now holds.
            HandleActivation();
        }

        private void RenderItems() {
            if (lbxRender.Items.Count < 1)
                return;

            string sError = null;
            pbarOp.Minimum = 0;
            // One step per file: with 3 files the bar runs 0 to 3 and is full after the last
            // render.
            pbarOp.Maximum = lbxRender.Items.Count;
            pbarOp.Value = 0;

            bool bMakeIndex = ckbxRenderIndex.Checked;
            bool bBrowseIndex = false;

            List<RenderedSong> lstSongs = new List<RenderedSong>();

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            try {
                ChordEdit.PostJournal(new JitemText($"Prepare to render {lbxRender.Items.Count} songs."), false);
                // A fresh substitution dictionary per batch, reset through the configured frames
                // before any file renders.
                Substitutions = new SubstitutionDictionary();
                Configuration.Frames.ResetSubsitutions(Substitutions);
                foreach (string sFile in lbxRender.Items) {
                    ChordEdit.PostJournal(new JitemText($"Rendering '{sFile}'."), false);
                    RenderedSong rsong = new RenderedSong();
                    string sOut = RenderFile(sFile, out rsong.sTitle, out rsong.sComposer);
                    if (bMakeIndex) { 
                        // RenderFile returns the generated path; the index links to it with an
                        // .htm extension.
                        rsong.sFile = Path.ChangeExtension(sOut, ".htm");
                        rsong.Repair();
                        lstSongs.Add(rsong);
                    }
                    ++pbarOp.Value;
                    ChordEdit.PostJournal(new JitemText($"Rendered '{sFile}'."), false);
                }

                if (bMakeIndex) { 
                    lstSongs.Sort(new RenderedSong.Sorter());

                    StringBuilder sbHtmlTableRows = new StringBuilder();
                    foreach (RenderedSong rsng in lstSongs) {
                        // Empty cells get a non-breaking space so the table cell still renders.
                        if (string.IsNullOrEmpty(rsng.sTitle))
                            rsng.sTitle = "&nbsp;";
                        if (string.IsNullOrEmpty(rsng.sComposer))
                            rsng.sComposer = "&nbsp;";
                        // Only the file name is used as the link, so it resolves relative to
                        // wherever the index page sits.
                        sbHtmlTableRows.AppendFormat("<tr class=\"trIndex\"><td><div class=\"divIndexCellName\"><a href=\"{0}\">{1}</a></div></td><td><div class=\"divIndexCellCmp\">{2}</div></td></tr>\r\n", this.convertFilePathToUrl(rsng.sFile), rsng.sTitle, rsng.sComposer);
                    }
                    // Browsing is offered only if the template existed and the index was really
                    // written.
                    if (RenderIndex(sbHtmlTableRows.ToString()))
                        bBrowseIndex = ckbxBrowse.Checked;
                    ChordEdit.PostJournal(new JitemText("Index generated."), false);
                }
            }
            catch (Exception ex) {
                // Any failure stops the remaining files and the index; files rendered earlier stay
                // on disk.
                sError = ex.Message;
            }
            Cursor.Current = System.Windows.Forms.Cursors.Default;

            if (sError != null) {
                ChordEdit.PostJournal(new JitemText($"Rendering error: {sError}."), false);
                MessageBox.Show(this, sError, "File Rendering Error");
            }
            else {
                ChordEdit.PostJournal(new JitemText($"Rendered {lbxRender.Items.Count} songs."), false);
                if (bBrowseIndex) {
                    ZenraTra.General.BrowserLauncher.BrowseFile(ZenraTra.General.BrowserLauncher.EBrowser.Smart, IndexFilePath());
                }
            }
            // Posted and the form closed whether the batch succeeded or failed.
            ChordEdit.EditForm.PostJournalSubstitutionSummary();
            Close();
        }

        /// <summary>
        /// Returns the last, escaped URI segment: C:\Songs\My Song.htm gives My%20Song.htm.
        /// </summary>
        private String convertFilePathToUrl(string sFilePath) {
            Uri fileUri = new Uri(sFilePath);
            string[] segments = fileUri.Segments;
            string last = segments[segments.Length - 1];
            return last;
        }

        /// <summary>
        /// Looks in the parsed file's properties first, then in the default properties.
        /// </summary>
        bool TryGetProperty(InputChordFileParser parser, EStringToken estkn, out string sResult) {
            sResult = null;
            if (parser.Properties.TryGetValue(estkn, out sResult)) {
                return true;
            }
            return dictDefaultProperties.TryGetValue(estkn, out sResult);
        }

        /// <summary>
        /// Existing keys are left alone, so a value set in the file always wins over a default.
        /// </summary>
        void ApplyDefaultProperties(SongProperties dictProps) {
            foreach (string sKey in dictDefaultProperties.Keys) {
                if (!dictProps.ContainsKey(sKey)) { 
                    dictProps.Add(sKey, dictDefaultProperties[sKey]);
                }
            }
        }

        string RenderFile(string sFile, out string sTitle, out string sComposer) {
            sTitle = null;
            sComposer = null;

            InputChordFileParser parser = new InputChordFileParser(sFile);
            parser.Parse();
            ApplyDefaultProperties(parser.Properties);
            // With no title anywhere, the file name without extension is split by the Pascal-case
            // helper.
            if (!TryGetProperty(parser, EStringToken.Title, out sTitle)) {
                sTitle = Path.GetFileNameWithoutExtension(sFile);
                sTitle = ZenraTra.General.StandardHelpers.SplitPascalCase(sTitle, true);
            }
            if (!TryGetProperty(parser, EStringToken.Composer, out sComposer)) {
                sComposer = "(unknown)";
            }

            string sWriteKey;
            if (!TryGetProperty(parser, EStringToken.KeyWritten, out sWriteKey)) {
                // A written key is required; the exception ends the whole batch in RenderItems.
                throw new ApplicationException($"FormGang: keywritten missing from input file '{sFile}'");
            }

            string sPlayKey;
            if (!TryGetProperty(parser, EStringToken.KeyPlayed, out sPlayKey)) {
                // With no played key, the song is played in the key it is written in.
                parser.Properties[EStringToken.KeyPlayed] = sWriteKey;
            }

            LyricsGenerator lgen = new LyricsGenerator(parser.Properties, dictMacroDefs, parser.Lyrics, true);
            lgen.GenerateLyrics();

            // Cloned so setting the path and properties here leaves the shared base parameters
            // unchanged.
            RenderParameters param = this.outParam.Clone();
            param.LyricsFilePath = sFile;
            param.Properties = parser.Properties;
            // Stored as a bare file name, so the page refers to the style sheet relative to its
            // own location.
            param.Properties[EStringToken.StyleSheet] = Path.GetFileName(Configuration.StyleSheet);

            Renderer htmlGen = new Renderer(param);
            return htmlGen.Generate();
        }

        private bool RenderIndex(string sHMLTableRows) {
            string sTemplateDir = Path.GetDirectoryName(Configuration.TemplateFile);
            // The index template must sit in the same folder as the configured song template.
            string sTemplateFile = Path.Combine(sTemplateDir, "IndexTemplate.htm");
            // A missing template silently skips the index, and RenderItems then will not open a
            // browser.
            if (!File.Exists(sTemplateFile))
                return false;

            SongProperties dictProps = new SongProperties();
            dictProps[EStringToken.StyleSheet] = Path.GetFileName(Configuration.StyleSheet);
            dictProps[EStringToken.Index] = sHMLTableRows;
            Renderer.ExpandTemplate(dictProps, sTemplateFile, IndexFilePath());
            return true;
        }

        private string IndexFilePath() {
            return Configuration.IndexFilePath; 
        }

        /// <summary>
        /// One index entry; sFile is the output page, sTitle and sComposer are shown in its row.
        /// </summary>
        protected class RenderedSong {
            public string sFile, sTitle, sComposer;
            
            public RenderedSong() {
                sFile = sTitle = sComposer = null;
            }

            /// <summary>
            /// Fills an empty title from the output file name, the same way RenderFile derives one
            /// from the input name.
            /// </summary>
            public void Repair() { 
                if (string.IsNullOrEmpty(sTitle)) {
                    sTitle = Path.GetFileNameWithoutExtension(sFile);
                    sTitle = ZenraTra.General.StandardHelpers.SplitPascalCase(sTitle, true);
                }
            }
            public override string ToString() {
                return sTitle;
            }

            /// <summary>
            /// Orders entries by title through the articles comparer, built for all languages
            /// unless another Articles set is given.
            /// </summary>
            public class Sorter : IComparer<RenderedSong> {
                Articles.Comparer ArtComparer { get; set; }
                public Sorter(Articles arts = null) { 
                    if (arts == null)
                        arts = new Articles(Articles.ELang.All);
                    ArtComparer = new Articles.Comparer(arts);
                }
                int IComparer<RenderedSong>.Compare(RenderedSong x, RenderedSong y) {
                    return ArtComparer.Compare(x.sTitle, y.sTitle);
                }
            }
        }


        private void butnClose_Click(object sender, EventArgs e) {

        }

        private void butnStart_Click(object sender, EventArgs e) {
            RenderItems();
        }

        private void FormGang_Load(object sender, EventArgs e) {
            HandleActivation();
        }

        private void butnBrowse_Click(object sender, EventArgs e) {
            HandleBrowse();
        }

        /// <summary>
        /// Emptying the list disables Start and Clear again.
        /// </summary>
        private void butnClear_Click(object sender, EventArgs e) {
            lbxRender.Items.Clear();
            HandleActivation();
        }

        /// <summary>
        /// Re-evaluated so the browse checkbox is enabled only while the index checkbox is checked.
        /// </summary>
        private void ckbxRenderIndex_CheckedChanged(object sender, EventArgs e) {
            HandleActivation();
        }
    }
}
