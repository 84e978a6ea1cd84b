/*
 * Part of the lyrics editor form: it moves song metadata between tagged editor controls and
 * property collections, saves and renders the lyrics, and runs find/replace with undo. Each
 * property control carries its token string in Tag, so loading, saving and rendering all walk the
 * same PropertyControls set and look up values by that token. Saving writes the lyrics text with
 * the collected properties, then clears the dirty flag and updates the history menus, caption and
 * journal. Rendering first checks the preview folder and input files, then fills the browser with
 * the generated output. Helper windows are kept single-instance through fields that are reset when
 * each window closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using ZenraTra.Config;
using ZenraTra.Forms;
using ZenraTra.General;
using ZenraTra.MT;

using Sanford.Multimedia.Midi;
using FrettedInstrument;
using KeyMusic;

namespace ChordEdit
{
    #region FormEdit
    public partial class FormEdit : Form
    {
        #region File Menu and Toolstrip
        /// <summary>
        /// With bSaveAs false and the current file on disk, the file is overwritten without a
        /// dialog; otherwise the Save dialog picks the target, and cancelling it skips writing.
        /// HandleActivation still runs either way. Any exception becomes a message box, shown only
        /// after the cursor guard has been disposed.
        /// </summary>
        private void HandleSave(bool bSaveAs)
        {
            string sError = null;
            bool bOverWrote = false;
            using (ChordEdit.CursorGuard())
            {
                try
                {
                    string fnLyricsOld = this.sfnLyrics;
                    bool bOK = !bSaveAs && File.Exists(this.sfnLyrics);
                    if (!bOK)
                    {
                        // Normalizing a null previous name to empty lets the case-insensitive
                        // compare below run for a first save.
                        if (String.IsNullOrEmpty(fnLyricsOld))
                            fnLyricsOld = String.Empty;
                        if (this.sfnLyricsFolder != null)
                            this.dlgSave.InitialDirectory = this.sfnLyricsFolder;
                        if (this.sfnLyrics != null)
                            this.dlgSave.FileName = DocumentTypes.SetDefaultExtension(this.sfnLyrics);
                        this.dlgSave.Title = "Save Lyrics File";
                        this.dlgSave.Filter = DocumentTypes.FilterAll();
                        if (this.dlgSave.ShowDialog(this) == DialogResult.OK)
                        {
                            bOK = true;
                            this.sfnLyrics = this.dlgSave.FileName;
                            this.sfnLyricsFolder = Path.GetDirectoryName(this.sfnLyrics);
                            // True when the chosen path differs from the previous one, ignoring
                            // case; for example, saving "song.txt" as "SONG.TXT" leaves it false.
                            // Only then is the lyrics tab brought forward after the save.
                            bOverWrote = !(String.Compare(this.sfnLyrics, fnLyricsOld, true) == 0);
                        }
                    }
                    if (bOK)
                    {
                        // The generator gets the folder and path just assigned by the dialog, so
                        // the write goes to the new location.
                        SongProperties songProp = this.GetProperties();
                        OutputChordFileGenerator ofg = new OutputChordFileGenerator(songProp, sfnLyricsFolder, sfnLyrics);
                        ofg.Generate(this.tbxLyrics.Text);
                        // dtLyrics feeds the date shown in the status label, so it must be
                        // refreshed before UpdateCaption below.
                        songProp.GetDateUpdated(out this.dtLyrics);
                        this.bSongDirty = false;
                        // The old name is passed along with the new one so the history can relate
                        // the two entries.
                        this.AddToFileHistory(sfnLyrics, fnLyricsOld);
                        this.AddToFolderHistory(Path.GetDirectoryName(sfnLyrics), null);
                        this.UpdateCaption();
                        PostJournal(new JitemFileReference("Saved", this.sfnLyrics), false);
                        if (bOverWrote)
                            SelectTabIfNecessary(this.tbpgLyrics);
                    }
                }
                catch (Exception ex)
                {
                    sError = ex.Message;
                }
            }
            if (sError != null)
                MessageBox.Show(this, sError, "Save File Error");
            this.HandleActivation(true);
        }
        #endregion
        #region Edit Lyrics Properties 
        /// <summary>
        /// Both key combos are reset first because a combo keeps its reset value when the file has
        /// no value for its tag. A text box is always overwritten, even with null, so a field
        /// missing from the file is cleared. A track bar keeps its previous value when the value is
        /// missing or not an integer. A tag that LexicalHelpers does not recognize throws, which
        /// stops the whole load.
        /// </summary>
        private void ApplyLyricsFileProperties(InputChordFileParser inputParser)
        {
            // First, set predefined everything to nothing (null)
            (this.cbxKeyOrig).SelectedIndex = 0;
            (this.cbxKeyRender).SelectedIndex = 0;
         
            foreach (Control ctrl in this.PropertyControls)
            {
                string sTag = ctrl.Tag as string;
                if (sTag == null)
                    continue;
                EStringToken token = LexicalHelpers.StringToken( sTag);
                if (token == EStringToken.Unknown)
                    throw new ApplicationException("FormEdit.ApplyLyricsFileProperties: unknown property name on control");

                string sValue = null;
                // A missing property is treated the same as an explicit null, so the control
                // handling below only has to test sValue.
                if (!inputParser.Properties.TryGetValue(sTag, out sValue))
                    sValue = null;

                if (ctrl is TextBox)
                {
                    TextBox tbx = ctrl as TextBox;
                    tbx.Text = sValue;    // Possibly null
                    continue;
                }

                if (sValue == null)
                    continue;

                if (ctrl is ComboBox)
                {
                    ComboBox cbx = ctrl as ComboBox;
                    // The combo was filled with KeyHolder items, so selecting succeeds only if the
                    // parsed key equals one of them under the combo's item matching. The check
                    // below throws when the selection did not land on that key.
                    KeyHolder key = KeyHolder.FromString(sValue);
                    cbx.SelectedItem = key;
                    KeyHolder selevted = (KeyHolder)cbx.SelectedItem;
                    if (key != selevted)
                        throw new ApplicationException("FormEdit: KeyHolder result unexpected.");
                    continue;
                }

                if (ctrl is TrackBar)
                {
                    TrackBar bar = ctrl as TrackBar;
                    int count;
                    // A non-numeric value is ignored. A number outside the bar's Minimum..Maximum
                    // makes TrackBar.Value throw ArgumentOutOfRangeException.
                    if (int.TryParse(sValue, out count))
                        bar.Value = count;
                    continue;
                }
            }

            this.SetDefaultMarkers();

            // Takes the file's update date so the status label can show it.
            inputParser.Properties.GetDateUpdated(out this.dtLyrics);
        }

        /// <summary>
        /// Must run before ApplyLyricsFileProperties or GetProperties, because both skip controls
        /// whose Tag is not a string. The key combos are filled before their tags and selections
        /// are set, since SetKeyCombo can only select an item that already exists.
        /// </summary>
        private void InitializePropertyControls()
        {
            // We store the token strings in the Tags
            tbxAddl.Tag = LexicalHelpers.Token(EStringToken.Additional);
            tbxComp.Tag = LexicalHelpers.Token(EStringToken.Composer);
            tbxInst.Tag = LexicalHelpers.Token(EStringToken.Instructions);
            tbxTitle.Tag = LexicalHelpers.Token(EStringToken.Title);

            tbxBeat.Tag = LexicalHelpers.Token(EStringToken.LyricTagBeat);
            tbxMeasure.Tag = LexicalHelpers.Token(EStringToken.LyricTagMeasure);
            tbxBreath.Tag = LexicalHelpers.Token(EStringToken.LyricTagBreath);
            tbarFontSize.Tag = LexicalHelpers.Token(EStringToken.FontSize);

            this.LoadKeyCombo(this.cbxKeyOrig);
            cbxKeyOrig.Tag = LexicalHelpers.Token(EStringToken.KeyWritten);
            this.LoadKeyCombo(this.cbxKeyRender);
            cbxKeyRender.Tag = LexicalHelpers.Token(EStringToken.KeyPlayed);

            // Starting both combos on the Unknown key means KeyBasedGroups offers no chords until
            // a real key is chosen.
            SetKeyCombo(cbxKeyOrig, new KeyHolder(ENoteKey.Unknown));
            SetKeyCombo(cbxKeyRender, new KeyHolder(ENoteKey.Unknown));

            LoadDocumentTypesControls();
        }
        private void LoadDocumentTypesControls()
        {
            mnuOptionsFileFormatText.Tag = EDocumentType.Text;
            mnuOptionsFileFormatXML.Tag = EDocumentType.XML;
        }
        /// <summary>
        /// Every item under the file-format menu must carry an EDocumentType in Tag, as set by
        /// LoadDocumentTypesControls; the unboxing cast fails for an untagged item. Exactly the
        /// items equal to DocumentTypes.DefaultType end up checked.
        /// </summary>
        private void SyncDocumentTypesControls()
        {
            EDocumentType docType;
            foreach (ToolStripMenuItem mnu in mnuOptionsFileFormat.DropDownItems)
            {
                docType = (EDocumentType)mnu.Tag;
                mnu.Checked = docType == DocumentTypes.DefaultType;
            }
        }
        #endregion
        #region Get Property Collection(s)
        /// <summary>
        /// Builds a fresh collection from the same tagged controls that ApplyLyricsFileProperties
        /// fills. Empty text boxes add nothing, while a combo always adds its selected key's string
        /// and a track bar always adds its number. For example, a blank composer box with font size
        /// 12 yields no composer entry and a font size of "12". Repair runs on the finished set
        /// before it is returned.
        /// </summary>
        private SongProperties GetProperties()
        {
            SongProperties sp = new SongProperties();
            foreach (Control ctrl in this.PropertyControls)
            {
                string sTag = ctrl.Tag as string;
                if (sTag == null)
                    continue;
                EStringToken token = LexicalHelpers.StringToken(sTag);
                if (token == EStringToken.Unknown)
                    throw new ApplicationException("FormEdit.GetProperties: unknown property name on control");

                if (ctrl is TextBox)
                {
                    TextBox tbx = ctrl as TextBox;
                    if (!String.IsNullOrEmpty(tbx.Text))
                        sp[token] = tbx.Text;
                }
                else if (ctrl is ComboBox)
                {
                    ComboBox cbx = ctrl as ComboBox;
                    if (sTag != null)
                    {
                        // The KeyHolder's ToString output is what gets stored, so it must be a
                        // form KeyHolder.FromString can read back on load.
                        string sValue = cbx.SelectedItem.ToString();
                        sp[token] = sValue;
                    }
                }
                else if (ctrl is TrackBar)
                {
                    TrackBar bar = ctrl as TrackBar;
                    int count = tbarFontSize.Value;
                    string sValue = count.ToString();
                    sp[token] = sValue;
                }
            }
            if (!IsEmpty(tbxStyle))
            {
                // Only the style sheet's file name is stored, not its folder; for example, a path
                // ending in "\styles\plain.css" stores "plain.css".
                string s = Path.GetFileName(tbxStyle.Text);
                sp[EStringToken.StyleSheet] = s;
            }
            sp.Repair();
            return sp;
        }

        /// <summary>
        /// Starts from the full property set and keeps only the three lyric markup tags and the
        /// font size, so that a multiple rendering gets layout settings without this song's title,
        /// keys or composer.
        /// </summary>
        private SongProperties GetDefaultRenderingProperties()
        {
            SongProperties sp = this.GetProperties();
            List<EStringToken> tkwhitelist = new List<EStringToken>()
                { 
                    EStringToken.LyricTagBeat, 
                    EStringToken.LyricTagBreath, 
                    EStringToken.LyricTagMeasure, 
                    EStringToken.FontSize 
                };
            List<EStringToken> tkblacklist = new List<EStringToken>();
            // Tokens to drop are collected first and removed in a second pass, so sp is not
            // changed while its Tokens() sequence is being walked.
            foreach (EStringToken token in sp.Tokens())
            {
                if (!tkwhitelist.Contains(token))
                    tkblacklist.Add(token);
            }
            foreach (EStringToken token in tkblacklist)
            {
                sp.Remove(token);
            }

            return sp;
        }
        #endregion
        #region Output Generation: Invocation
        // Non-initializing output generation options:
        private RenderParameters GetBareOutputParameters()
        {
            // Callers fill the parameters themselves; RenderOutput, for one, sets Properties and
            // LyricsFilePath before rendering.
            RenderParameters rp = new RenderParameters();
            return rp;
        }

        #region Manage Preview Directory
        /// <summary>
        /// The browser is sent to a blank page before the folder is deleted, so it is no longer
        /// showing a file inside that folder. sfnGenOutLast is cleared whether or not the delete
        /// succeeded, so no later step relies on an output that may be gone.
        /// </summary>
        private void HandleClearPreview()
        {
            string sError = null;
            using (ChordEdit.CursorGuard())
            {
                try
                {
                    this.SelectTabIfNecessary(tbpgLyrics);
                    // Mono's WebBrowser throws on Url = null; a blank page empties it on both.
                    this.webBrowser1.Navigate("about:blank");
                    if (Directory.Exists(tbxPreview.Text))
                    {
                        FileUtilities.DeleteDirectory(tbxPreview.Text);
                    }
                    else
                    {
                        sError = "Preview directory does not exist";
                    }
                }
                catch (Exception ex)
                {
                    sError = ex.Message;
                }
                sfnGenOutLast = null;
            }
            if (sError != null)
                MessageBox.Show(this, sError, "Output Generation Failed");
        }

        /// <summary>
        /// An empty preview box counts as failure without asking the user anything.
        /// </summary>
        private bool VerifyCreatePreviewDirectory()
        {
            if (IsEmpty(this.tbxPreview))
                return false;
            else
                return VerifyCreatePreviewDirectory(tbxPreview.Text);
        }

        /// <summary>
        /// Returns whether the folder exists after the optional creation, so a "No" answer gives
        /// false. An exception from CreateDirectory is not caught here.
        /// </summary>
        private bool VerifyCreatePreviewDirectory(string sPath)
        {
            if (Directory.Exists(sPath))
                return true;
            if (YesNoQuestion("Output generation folder does not exist.  Create it?", "Create Temporary Folder"))
                Directory.CreateDirectory(sPath);
            return Directory.Exists(sPath);
        }
        #endregion
        #region Call for rendering of multiple line-ups at once
        /// <summary>
        /// Stops when the preview folder is missing and not created. The batch dialog receives only
        /// the layout properties from GetDefaultRenderingProperties, not the song metadata.
        /// </summary>
        private void HandleRenderMultiple()
        {
            if (!this.VerifyCreatePreviewDirectory())
                return;
            SongProperties sp = this.GetDefaultRenderingProperties();
            using (FormGang fg = new FormGang(GetBareOutputParameters(), dictMacroDefinitions, sp))
                fg.ShowDialog();
        }
        #endregion
        #region Call for file conversion to another format
        /// <summary>
        /// The conversion dialog is modal and disposed when it closes; this form passes it nothing.
        /// </summary>
        private void HandleConvertFormats()
        {
            using (FormConvert fcvt = new FormConvert())
                fcvt.ShowDialog();
        }
        #endregion
        #endregion
        #region Find & Replace
        // Find/Replace
        private void HandleFindActivation()
        {
            // bSomethingToReplace is computed but the buttons depend only on the find text. An
            // empty replace text is allowed, and replacing with it deletes each match.
            bool bSomethingToFind = !IsEmpty(tbxFind);
            bool bSomethingToReplace = !IsEmpty(tbxReplace);
            this.butnFind.Enabled = this.butnRepAll.Enabled = this.butnReplace.Enabled = bSomethingToFind;
        }

        /// <summary>
        /// Naive forward scan over tbxLyrics.Text from iSel up to, but not including, cchLgt. A
        /// match must end before cchLgt, and the return value is its start index, or -1 when there
        /// is none. The comparison is case sensitive.
        /// </summary>
        private int FindLyricsText(string sFind, int iSel, int cchLgt)
        {
            int iResult = -1;
            int idxMatched = 0;
            for (int i = iSel; i < cchLgt; i++)
            {
                char c = this.tbxLyrics.Text[i];
                char cMatch = sFind[idxMatched];
                if (c != cMatch)
                {
                    // On a mismatch the scan steps back to the position after the partial match
                    // began, so no overlapping candidate is skipped. For example, finding "aab" in
                    // "aaab": the mismatch at index 2 resets i to 0, the loop increments it to 1,
                    // and the match is found at 3 - 2 = 1.
                    i -= idxMatched;
                    idxMatched = 0;
                }
                else if (++idxMatched == sFind.Length)
                {
                    iResult = (i - (sFind.Length - 1));
                    break;
                }
            }
            return iResult;
        }

        /// <summary>
        /// A first pass runs from idxSelStart to the end of the text. If it finds nothing, bWrap is
        /// true and the start was past 0, a second pass covers 0 up to idxSelStart. A match found
        /// by either pass is selected and scrolled into view, and for Replace it is swapped for the
        /// replace text, which is then left selected. The return value is the match start, or -1.
        /// </summary>
        private int FindReplaceLyricsText(EFindAction efa, int idxSelStart, bool bWrap)
        {
            string sFind = this.tbxFind.Text;
            string sReplace = this.tbxReplace.Text;
            // Case sensitive for now...
            int cchFind = sFind.Length;
            int cchRepl = sReplace.Length;
            int idxat = FindLyricsText(sFind, idxSelStart, this.tbxLyrics.Text.Length);
            if (idxat < 0 && idxSelStart > 0)
            {
                if (bWrap)
                    idxat = FindLyricsText(sFind, 0, idxSelStart);
            }
            if (idxat >= 0)
            {
                int idxEnd = idxat + cchFind - 1;
                this.tbxLyrics.SelectionStart = idxat;
                this.tbxLyrics.SelectionLength = cchFind;
                if (efa == EFindAction.Replace)
                {
                    // The undo snapshot is taken before the text changes, so HandleRestore can
                    // bring back the original text.
                    CaptureRestore();
                    this.tbxLyrics.SelectedText = sReplace;
                    this.tbxLyrics.SelectionStart = idxat;
                    this.tbxLyrics.SelectionLength = cchRepl;
                }
                this.tbxLyrics.ScrollToCaret();
            }
            return idxat;
        }

        /// <summary>
        /// Shows one message box when nothing matched, or when ReplaceAll stops at its 10000 limit.
        /// A successful single Find or Replace shows no message.
        /// </summary>
        private void HandleFind(EFindAction efa)
        {
            bool bMatched = false;
            int iCount = 0;
            switch (efa)
            {
                case EFindAction.Find:
                case EFindAction.Replace:
                    // Starting after the current selection makes a repeated Find move on to the
                    // next match instead of finding the current one again. Replace starts at a
                    // selected match so that match is the one replaced. If nothing matches from
                    // there, the search wraps to the beginning.
                    int idxStart = this.tbxLyrics.SelectionStart;
                    if (efa == EFindAction.Find || this.tbxLyrics.SelectedText != this.tbxFind.Text)
                        idxStart += this.tbxLyrics.SelectionLength;
                    bMatched = (FindReplaceLyricsText(efa, idxStart, true) >= 0);
                    if (bMatched)
                        iCount++;
                    break;
                case EFindAction.ReplaceAll:
                    // Replace All runs without wrap, from the start of the text, and resumes just
                    // past each inserted replacement, so it stops at the end of the text. For
                    // example, replacing "a" with "ab" in "aa" matches at 0, resumes at 2, matches
                    // again, then finds nothing past 4, for a count of 2.
                    int idxSelStart = 0;
                    int cchRepl = this.tbxReplace.Text.Length;
                    while (true)
                    {
                        idxSelStart = FindReplaceLyricsText(EFindAction.Replace, idxSelStart, false);
                        if (idxSelStart < 0)
                            break;
                        if (++iCount >= 10000)
                            break;  // Prevent runaways in case a replace text is actually the same text being searched for.
                        idxSelStart += cchRepl;
                    }
                    bMatched = iCount > 0;
                    break;
            }
            string sError = null;
            if (!bMatched)
                sError = String.Format("No more occurences of '{0}'", this.tbxFind.Text);
            else if (iCount >= 10000)
                sError = String.Format("Too many replacements made: possible overlapping definitions.");
            if (sError != null)
                MessageBox.Show(this, sError, "Find/Replace");
        }
        #endregion
        #region Output Generation
        /// <summary>
        /// The checks run in a fixed order and only the first failure is reported. For example,
        /// with a preview folder set but missing and no style sheet, the message is about the
        /// folder. The lyrics text itself is checked last.
        /// </summary>
        private bool OutputReady(out string sError)
        {
            sError = null;
            bool bOK = false;
            if (IsEmpty(this.tbxPreview))
                sError = "Preview directory not set.";
            else if (!System.IO.Directory.Exists(this.tbxPreview.Text))
                sError = "Preview directory does not exist.";
            else if (IsEmpty(this.tbxStyle))
                sError = "Style sheet not set.";
            else if (!System.IO.File.Exists(this.tbxStyle.Text))
                sError = "Style sheet does not exist";
            else if (IsEmpty(this.tbxTemplate))
                sError = "Template not set.";
            else if (!File.Exists(this.tbxTemplate.Text))
                sError = "Template file does not exist";
            else if (IsEmpty(this.tbxLyrics))
                sError = "No lyrics entered yet.";
            else
                bOK = true;
            return bOK;
        }

        #region Ready Display
        /// <summary>
        /// The browser fills the preview tab only when rendering is possible; otherwise the same
        /// reason text goes on both the preview and property warning labels.
        /// </summary>
        private bool CheckRenderReady()
        {
            string sNeedy;
            bool bOK = this.OutputReady(out sNeedy);
            if (bOK)
            {
                this.lblPreviewWarn.Text = this.lblPropWarn.Text = null;
                this.lblPropWarn.Visible = this.lblPreviewWarn.Visible = false;
                this.lblPropWarn.Dock = DockStyle.None;
                this.webBrowser1.Visible = true;
                this.webBrowser1.Dock = DockStyle.Fill;
            }
            else
            {
                this.webBrowser1.Visible = false;
                this.webBrowser1.Dock = DockStyle.None;
                this.lblPreviewWarn.Text = this.lblPropWarn.Text = sNeedy;
                this.lblPropWarn.Visible = this.lblPreviewWarn.Visible = true;
                this.lblPreviewWarn.Dock = DockStyle.Fill;
            }
            // Force a layout so controls can show/hide appropriately
            this.tbpgPreview.PerformLayout();
            return bOK;
        }
        #endregion
        #region Output Generation: Internals
        private string RenderOutput()
        {
            string sError = null;
            string sResult = null;
            try
            {
                // There's probably a better way to manage this, but it's either this or pass it around
                // in half a dozen method calls
                CurrentConfiguration.Frames.ResetSubsitutions(null);

                // The journal summary after Generate reports on the substitution state reset
                // above.
                RenderParameters ogp = this.GetBareOutputParameters();
                // The lyrics are generated first so their resulting properties, and not the raw
                // control values, go to the renderer.
                LyricsGenerator lg = this.GetLyricsGenerator(true);
                lg.GenerateLyrics();
                ogp.Properties = lg.Properties;
                ogp.LyricsFilePath = this.sfnLyrics;
                Renderer og = new Renderer(ogp);
                // The string returned by Generate is treated as the output location;
                // RenderCurrentLyrics navigates the browser to it. On any exception the message is
                // shown and null is returned instead.
                sResult = og.Generate();
                PostJournalSubstitutionSummary();
            }
            catch (Exception ex)
            {
                sError = ex.Message;
            }
            if (sError != null)
            {
                MessageBox.Show(this, sError, "Output Generation Failed");
                sResult = null;
            }
            return sResult;
        }

        /// <summary>
        /// Catches what RenderCurrentLyrics lets through, such as a failure while creating the
        /// preview folder, so a render request shows a message instead of throwing out of the
        /// calling event handler.
        /// </summary>
        private bool TryRenderCurrentLyrics()
        {
            string sError = null;
            bool bOK = false;
            try
            {
                bOK = RenderCurrentLyrics();
            }
            catch (Exception ex)
            {
                sError = ex.Message;
                bOK = false;
            }
            if (sError != null)
                MessageBox.Show(this, sError, "Internal Error");
            return bOK;
        }

        /// <summary>
        /// Returns true only when output was produced and shown. When the preview folder is missing
        /// and not created, the lyrics tab is brought forward instead. A render blocked by
        /// OutputReady leaves the warning labels that CheckRenderReady set.
        /// </summary>
        private bool RenderCurrentLyrics()
        {
            bool bRendered = false;
            PostJournal(new JitemFileReference("Prepare to render", this.sfnLyrics), false);
            if (this.VerifyCreatePreviewDirectory())
            {
                using (ChordEdit.CursorGuard())
                {
                    if (this.CheckRenderReady())
                    {
                        string sOutput = this.RenderOutput();
                        if (sOutput != null)
                        {
                            // Recording the output path lets HandleClearPreview forget it when the
                            // preview folder is deleted.
                            sfnGenOutLast = sOutput;
                            this.webBrowser1.Navigate(sOutput);
                            this.webBrowser1.Focus();
                            PostJournal(new JitemFileReference("Rendered", sfnGenOutLast), false);
                            bRendered = true;
                        }
                    }
                }
            }
            else
            {
                this.tabEdit.SelectedTab = this.tbpgLyrics;
            }
            return bRendered;
        }
        #endregion
        #endregion
        #region Restoral
        /// <summary>
        /// This can be called in two ways.  Normally, the passed action is null, and the stack
        /// of actions that have occurred since the last time we were called is recorded.  
        /// However, if FormFrames needs to make a change to lyrics text (a substitution), it
        /// formats its own Action instance and calls us with it as a parameter.
        /// </summary>
        /// <param name="restAction">Pass null to have us record all the actions since the previous
        /// time we were called, normally.  Pass the SubstitutionChords instance only if you 
        /// need us to respond to changed lyrics caused by updating frames (see FramesForm)</param>
        private void CaptureRestore(FormEdit.RestorationAction restAction = null)
        {
            // The newest snapshot goes to index 0 and the oldest ones are dropped past
            // cLyricsRestoreDepth. For example, with a depth of 3 and 3 snapshots already stored,
            // the insert makes 4 and the last one is removed.
            RestoreItem ri = new RestoreItem(this.tbxLyrics, restAction);
            lstRestore.Insert(0, ri);
            while (lstRestore.Count > cLyricsRestoreDepth)
                lstRestore.RemoveAt(lstRestore.Count - 1);
            HandleRestoreActivation();
        }

        /// <summary>
        /// Undoes only the newest snapshot and discards it, so repeated calls step back one change
        /// at a time until the list is empty. The song is marked dirty because the text changed.
        /// </summary>
        private void HandleRestore()
        {
            if (!RestoreAvailable())
                return;
            RestoreItem ri = lstRestore[0];
            ri.Undo();
            lstRestore.RemoveAt(0);
            MarkSongDirty();
            HandleRestoreActivation();
        }

        /// <summary>
        /// Clears the snapshots without updating the Restore menu item's enabled state.
        /// </summary>
        private void ResetRestore()
        {
            lstRestore.Clear();
        }

        private bool RestoreAvailable() { return lstRestore.Count > 0; }
        private void HandleRestoreActivation()
        {
            this.mnuEditRestore.Enabled = this.RestoreAvailable();
        }
        #endregion
        #region File History Initialization
        private void LoadHistoryMenus()
        {
            this.LoadFileHistoryMenu();
            // Synthesize folder history from existing file history, as it is new and ofr Beta testers
            // that do have a file history will likely not have a folder history
            foreach (string s in CurrentConfiguration.FileHistory)
                CurrentConfiguration.FolderHistory.Add(Path.GetDirectoryName(s));
            this.LoadFolderHistoryMenu();
        }

        private void LoadFileHistoryMenu()
        {
            LoadHistoryMenu(this.mnuFileRecent, CurrentConfiguration.FileHistory);
        }

        private void LoadFolderHistoryMenu()
        {
            LoadHistoryMenu(this.mnuFileRecentFolders, CurrentConfiguration.FolderHistory);
        }

        /// <summary>
        /// Prune runs before the menu is built, so entries the list removes do not appear. Folder
        /// entries show the full path and file entries only the file name, but both keep the full
        /// path in Tag and in the tooltip. The parent menu is disabled when the list ends up empty.
        /// </summary>
        private void LoadHistoryMenu(ToolStripMenuItem mnuParent, FileHistoryList flist)
        {
            mnuParent.DropDownItems.Clear();
            flist.Prune(); // Remove nonexistant items
            EventHandler ehClick = this.RecentFile_Click;
            bool bFolders = flist is FolderHistoryList;
            if (bFolders)
                ehClick = this.RecentFolder_Click;
            // The assignment is the condition: Enabled is set and the items are added in one step.
            if (mnuParent.Enabled = (flist.Count > 0))
            {
                foreach (string s in flist)
                {
                    string sName = Path.GetFileName(s);
                    ToolStripMenuItem mnu = new ToolStripMenuItem(bFolders? s:sName);
                    mnu.Tag = s;
                    mnu.ToolTipText = s;
                    mnu.Click += ehClick;
                    mnuParent.DropDownItems.Add(mnu);
                }
            }
        }

        /// <summary>
        /// Recent files open through the same path as the bundled examples.
        /// </summary>
        private void RecentFile_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            string sFilename = mnu.Tag as string;
            if (sFilename != null)
                LoadExampleFile(sFilename);
        }

        private void RecentFolder_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            string sFolder = mnu.Tag as string;
            if (sFolder != null)
                HandleOpen(sFolder);
        }

        /// <summary>
        /// Any exception, such as a missing examples folder, empties and hides the Examples menu
        /// instead of failing. Display names are the file names without extension, passed through
        /// SplitPascalCase.
        /// </summary>
        private void LoadExamplesMenu()
        {
            bool bOK = false;
            try
            {
                string sExamples = Configurator.ExamplesDirectory;
                string sExt = DocumentTypes.FindAll();
                string[] files = System.IO.Directory.GetFiles(sExamples, sExt);
                this.mnuHelpExamples.DropDownItems.Clear();
                foreach (string sFile in files)
                {
                    string sName = Path.GetFileNameWithoutExtension(sFile);
                    sName = StandardHelpers.SplitPascalCase(sName, true);
                    ToolStripMenuItem mnu = new ToolStripMenuItem(sName);
                    mnu.Click += new EventHandler(tssExample_Click);
                    mnu.Tag = sFile;
                    this.mnuHelpExamples.DropDownItems.Add(mnu);
                }
                bOK = true;
            }
            catch
            {
                bOK = false;
                this.mnuHelpExamples.DropDownItems.Clear();
            }
            this.mnuHelpExamples.Visible = bOK;
        }

        private void tssExample_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            LoadExampleFile((string)mnu.Tag);
        }
        #endregion
        #region Combos & Constants
        /// <summary>
        /// Adds one KeyHolder for each ENoteKey value in enum order, so index 0 holds the first
        /// enum value. ApplyLyricsFileProperties relies on that index when it resets the combos.
        /// </summary>
        private void LoadKeyCombo(ComboBox cbx)
        {
            cbx.Items.Clear();
            foreach (ENoteKey etype in Enum.GetValues(typeof(ENoteKey)))
            {
                KeyHolder key = new KeyHolder(etype);
                cbx.Items.Add(key);
            }
            cbx.SelectedIndex = 0;
        }

        /// <summary>
        /// With no selection the result is an Unknown key instead of null, so callers such as
        /// KeyBasedGroups can read .Key directly.
        /// </summary>
        private KeyHolder GetKeyHolder(ComboBox cbx)
        {
            if (cbx.SelectedIndex < 0)
                return new KeyHolder(ENoteKey.Unknown);
            else
                return (KeyHolder)cbx.SelectedItem;
        }

        /// <summary>
        /// Finds the first item matching kh under KeyHolder's == comparison. When nothing matches
        /// it returns false and leaves the current selection as it was.
        /// </summary>
        private bool SetKeyCombo(ComboBox cbx, KeyHolder kh)
        {
            int iFind = -1;
            for (int i = 0; i < cbx.Items.Count; i++)
            {
                KeyHolder ki = (KeyHolder)cbx.Items[i];
                if (kh == ki)
                {
                    iFind = i;
                    break;
                }
            }
            if (iFind < 0)
                return false;
            cbx.SelectedIndex = iFind;
            return true;
        }

        // Application display
        private void UpdateCaption()
        {
            // Without a file the title is the bare caption. Otherwise it adds the file name and a
            // "*" while the song is dirty; for example, caption "ChordEdit" with a dirty
            // "song.txt" gives "ChordEdit: song.txt *". The status label gets the full path with
            // the same marker.
            string sStatusLabel = null;
            if (this.sfnLyrics == null)
            {
                this.Text = this.sFormCaption;
                sStatusLabel = null;
            }
            else
            {
                string sFile = Path.GetFileName(this.sfnLyrics);
                string sDirty = this.bSongDirty ? "*" : "";
                this.Text = string.Format("{0}: {1} {2}", this.sFormCaption, sFile, sDirty);
                sStatusLabel =  String.Format("{0} {1}", this.sfnLyrics, sDirty);
            }
            this.UpdateStatusLabelFileText(sStatusLabel);
        }

        /// <summary>
        /// The composed text is kept in sStatusLabelTextLast so a resize can truncate it again to
        /// the new label width. The date is left off when dtLyrics equals FileHelpers.DateVoid.
        /// </summary>
        private void UpdateStatusLabelFileText(string s)
        {
            string sModifier = String.Empty;
            if (dtLyrics != FileHelpers.DateVoid)
                sModifier = String.Format("({0})", dtLyrics.ToShortDateString());
            sStatusLabelTextLast = string.Format("{0} {1}", s, sModifier);
            RefreshStatusLabelFileText();
        }

        private void RefreshStatusLabelFileText()
        {
            DisplayHelpers.TruncatePathText( tssLabelFile, sStatusLabelTextLast);
            tssLabelFile.Text = DisplayHelpers.TruncatePathText(tssLabelFile, sStatusLabelTextLast);
        }
        #endregion
        #region Resizing
        /// <summary>
        /// Only the status text depends on the width, so it is the only part redone after a resize.
        /// </summary>
        private void HandleFinishResize()
        {
            RefreshStatusLabelFileText();
        }
        #endregion
        #region Chord and Frames Assistance
        /// <summary>
        /// A null or empty file name falls back to the configured user's guide. The file is always
        /// taken from the help folder and opened in the default browser. sBookmark is not used in
        /// the path.
        /// </summary>
        public void ShowHelpGuide(string sHelpFile = null, string sBookmark = null)
        {
            if (string.IsNullOrEmpty(sHelpFile))
                sHelpFile = Configurator.HelpUsersGuide;
            string sHelpDir = Configurator.HelpDirectory;
            string sHelpPath = System.IO.Path.Combine(sHelpDir, sHelpFile);
            ZenraTra.General.BrowserLauncher.BrowseFile(ZenraTra.General.BrowserLauncher.EBrowser.Default, sHelpPath);
        }

        /// <summary>
        /// Only one frames window exists at a time; a second request focuses it.
        /// FramesForm_FormClosing clears the field so the next request creates a new window.
        /// </summary>
        private void ToggleFramesForm()
        {
            if (this.FramesForm != null)
            {
                this.FramesForm.Focus();
                return;
            }
            this.FramesForm = new FormFrames();
            this.FramesForm.FormClosing += new FormClosingEventHandler(FramesForm_FormClosing);
            this.FramesForm.FrameSelectedEvent += new FormFrames.FrameSelected(FramesForm_FrameSelectedEvent);
            this.FramesForm.Show();
        }

        /// <summary>
        /// Same single-instance pattern as the frames window, with no events besides closing.
        /// </summary>
        private void ToggleChordLibraryForm()
        {
            if (this.ChordLibraryForm != null)
            {
                this.ChordLibraryForm.Focus();
                return;
            }
            this.ChordLibraryForm = new FormBrowseChords();
            this.ChordLibraryForm.FormClosing += new FormClosingEventHandler(ChordLibraryForm_FormClosing);
            this.ChordLibraryForm.Show();
        }

        void ChordLibraryForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.ChordLibraryForm = null;
        }

        /// <summary>
        /// The key info comes from the written-key combo, and only for a real key that is not
        /// marked Special and has info. An already open helper is focused and switched to that key;
        /// a new one is created with it, or with null.
        /// </summary>
        private void ToggleChordHelperForm()
        {
            KeyHolder key = (KeyHolder)cbxKeyOrig.SelectedItem;
            KeyInfo ki = null;
            if (key != null && key != null && !key.Special && key.Info() != null)
            {
                ki = key.Info();
            }
            if (this.ChordHelperForm != null)
            {
                this.ChordHelperForm.Focus();
                if (ki != null)
                    this.ChordHelperForm.SelectKey(ki);
                return;
            }
            this.ChordHelperForm = new FormChordHelper(CurrentConfiguration, ki);
            this.ChordHelperForm.FormClosing += new FormClosingEventHandler(ChordHelperForm_FormClosing);
            this.ChordHelperForm.ChordSelectedEvent += new FormChordHelper.ChordSelected(ChordHelperForm_ChordSelectedEvent);
            this.ChordHelperForm.SearchFramesEvent += new FormChordHelper.SearchFrames(ChordHelperForm_SearchFramesEvent);
            this.ChordHelperForm.Show();
        }

        /// <summary>
        /// Frame searches from the chord helper are dropped unless the frames window is open and
        /// FormFrames.CurrentFormFrames is set.
        /// </summary>
        void ChordHelperForm_SearchFramesEvent(string sChord)
        {
            if (FramesForm == null)
                return;
            if (FormFrames.CurrentFormFrames == null)
                return;
            FramesForm.Focus();
            FramesForm.HandleSearchRequest(sChord, FormFrames.ESearchChoice.FullName);
        }

        /// <summary>
        /// Chords are inserted only while the lyrics tab is selected, so a selection made in the
        /// helper while another tab is shown is ignored.
        /// </summary>
        void ChordHelperForm_ChordSelectedEvent(string sChord)
        {
            if (string.IsNullOrEmpty(sChord))
                return;
            if (this.tabEdit.SelectedTab != this.tbpgLyrics)
                return;
            EditGroup eg = new EditGroup(EditGroup.EType.Chord, sChord);
            this.ProcessEditGroup(eg);
        }

        void ChordHelperForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.ChordHelperForm = null;
        }

        /// <summary>
        /// The chosen frame is inserted by its name with variant, and only when its key is present
        /// in the configuration's frame dictionary.
        /// </summary>
        void FramesForm_FrameSelectedEvent(FrameID frmid)
        {
            if (this.tabEdit.SelectedTab != this.tbpgLyrics)
                return;
            FrameID frList;
            if (CurrentConfiguration.Frames.TryGetValue(frmid.Key, out frList))
            {
                EditGroup eg = new EditGroup(EditGroup.EType.Chord, frmid.NameWithVariant);
                this.ProcessEditGroup(eg);
            }
        }

        void FramesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.FramesForm = null;
        }
        #endregion
        #region MenuItem Click Test function
        /// <summary>
        /// Dispatches test menu choices to their dialogs; an ETest value not listed here does
        /// nothing.
        /// </summary>
        private void HandleTestFunction(ETest etst)
        {
            switch (etst)
            {
                case ETest.GenerateChords:
                    this.HandleFormGenChordLibrary();
                    break;
                case ETest.TestFretboarder:
                    this.HandleTestFretboarder();
                    break;
                case ETest.SetFretboardColors:
                    this.HandleFretboardColors();
                    break;
                case ETest.TestMusicXML:
                    this.HandleTestMusicXML();
                    break;
            }
        }

        private void HandleTestMusicXML()
        {
            using (FormTestMusicXML dlg = new FormTestMusicXML())
            {
                dlg.ShowDialog(this);
            }
        }

        private void HandleFretboardColors()
        {
            using (FormFretColors dlg = new FormFretColors(null))
            {
                dlg.ShowDialog(this);
            }
        }

        private void HandleTestFretboarder()
        {
            using (FormFretboardTest dlg = new FormFretboardTest())
            {
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Instrument edits are applied only when the dialog returns OK. A restart is requested
        /// when a different, non-empty current instrument was chosen, or when the configured
        /// current instrument can no longer be found; in that second case the current instrument
        /// falls back to the default first. The form then closes with RestartRequested set, so the
        /// restart happens outside this method.
        /// </summary>
        private void HandleFormInstruments()
        {
            DialogResult drslt = DialogResult.None;
            bool bReconstruct = false;
            using (FormInstruments dlgInstruments = new FormInstruments())
            {
                drslt = dlgInstruments.ShowDialog(this);
                if (drslt == DialogResult.OK)
                {
                    // A null dictionary means the dialog made no changes, so the stored
                    // instruments are left untouched.
                    if (dlgInstruments.Instruments != null) // dictionary; if null, no changes made
                        this.CurrentConfiguration.UpdateInstrumentDictionary(dlgInstruments.Instruments, true);
                    if (dlgInstruments.GuidSelectedCurrent != Guid.Empty && dlgInstruments.GuidSelectedCurrent != CurrentConfiguration.CurrentInstrumentGuid)
                    {
                        this.CurrentConfiguration.CurrentInstrumentGuid = dlgInstruments.GuidSelectedCurrent;
                        bReconstruct = true;
                    }
                    Instrument ins = Instrument.Find(CurrentConfiguration.CurrentInstrumentGuid);
                    if (ins == null)
                    {
                        this.CurrentConfiguration.CurrentInstrumentGuid = Instrument.DefaultInstrumentGuid;
                        bReconstruct = true;
                    }
                }
            }
            if (bReconstruct)
            {
                MessageBox.Show(this, "Primary instrument has changed or has been deleted. Application will now restart automatically, and changes will be applied.", "Instrument Changed");
                ChordEdit.RestartRequested = true;
                this.Close();
            }
        }

        private void HandleFormGenChordLibrary()
        {
            // We don't have to restart and reload the application because FormGenChordLibrary
            // uses the current (at the time of the call) instrument to perform it's functions.
            using (FormGenChordLibrary dlg = new FormGenChordLibrary(this.CurrentInstrument))
            {
                dlg.ShowDialog(this);
            }
        }
        #endregion
        #region Edit Groups helpers
        string TransposeRoot(KeyHolder khRoot, int iShift)
        {
            return khRoot.TransposeRoot(iShift);
        }

        /// <summary>
        /// Collects every EStringToken whose enum name contains "LyricTag", pairs it with its
        /// lexical token text, and sorts the groups by EditGroup's own ordering.
        /// </summary>
        private List<EditGroup> MarkupGroups()
        {
            List<EditGroup> listMarkups = new List<EditGroup>();
            EStringToken[] rgTokens = (EStringToken[])Enum.GetValues(typeof(EStringToken));
            foreach (EStringToken token in rgTokens)
            {
                string sToken = token.ToString();
                if (sToken.Contains("LyricTag"))
                {
                    EditGroup eg = new EditGroup(token, LexicalHelpers.Token(token));
                    listMarkups.Add(eg);
                }
            }
            listMarkups.Sort();

            return listMarkups;
        }

        /// <summary>
        /// Returns an empty list until an original key is chosen. The offsets 0, 5, 7, 9, 2 and 4
        /// are the semitone distances of the major scale's I, IV, V, vi, ii and iii degrees. The
        /// first three are added as plain roots and the last three with "m", then all six again
        /// with "7"; for example, in C major: C, F, G, Am, Dm, Em, C7, F7, G7, A7, D7, E7.
        /// </summary>
        private List<EditGroup> KeyBasedGroups()
        {
            List<EditGroup> listChords = new List<EditGroup>();
            KeyHolder khOrig = this.GetKeyHolder(this.cbxKeyOrig);
            if (khOrig.Key != ENoteKey.Unknown)
            {
                EditGroup egc = new EditGroup(EditGroup.EType.Chord, null);
                egc.Data = this.TransposeRoot(khOrig, 0);
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 5);
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 7);
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 9) + "m";
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 2) + "m";
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 4) + "m";
                listChords.Add(egc);

                egc.Data = this.TransposeRoot(khOrig, 0) + "7";
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 5) + "7";
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 7) + "7";
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 9) + "7";
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 2) + "7";
                listChords.Add(egc);
                egc.Data = this.TransposeRoot(khOrig, 4) + "7";
                listChords.Add(egc);
            }
            return listChords;
        }

        #endregion
    }
    #endregion
}
