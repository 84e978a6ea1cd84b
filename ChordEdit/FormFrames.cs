using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenraTra.General;
using ZenraTra.Config;

namespace ChordEdit
{
public partial class FormFrames : Form
   {
   // types and services

   public enum ESearchChoice {
      /// <summary>
      /// Values are used as combo box indexes: FullName 0, MusicalName 1, Variant 2, Note 3. They
      /// must follow the order of the cbxSearchMode items.
      /// </summary>
      FullName,
      MusicalName,
      Variant,
      Note
      }

   /// <summary>
   /// Raised with the frame that was double-clicked, when exactly one item is selected.
   /// </summary>
   public delegate void FrameSelected(FrameID frmid);

   // fields and properties

   private FormFramesInventory frmInv;
   /// <summary>
   /// Counter that is above zero while code sets controls itself. Handlers that check it return
   /// early, so a programmatic SelectedIndex change doesn't trigger an extra LoadImages. Every
   /// increment is paired with a decrement.
   /// </summary>
   private int cFiddle;
   public static FormFrames CurrentFormFrames {
      get;
      set;
      }
   private Configurator Config {
      get;
      set;
      }
   /// <summary>
   /// Parallel to imglstFrames.Images. Entry i is the frame whose image is image i, so both must be
   /// rebuilt together in RefreshImages.
   /// </summary>
   private List<FrameID> KnownFramesList
      {
      get;
      set;
      }
   /// <summary>
   /// Parallel to the items in lvFrames. Entry i is the frame shown as list item i, so a selected
   /// index can be turned back into a frame.
   /// </summary>
   private List<FrameID> ShownFramesList {
      get;
      set;
      }
   public event FrameSelected FrameSelectedEvent;
   private ChordParser Parser {
      get;
      set;
      }
   private bool ShowingFileNames {
      get {return Config.FramesShowFileName;}
      set {Config.FramesShowFileName = value;}
      }

   /// <summary>
   /// Searches are case-sensitive until the user picks otherwise from the status bar button.
   /// </summary>
   private bool bCaseSens = true;

   // construcion / destruction

   public FormFrames()
      {
      // Config must be assigned first, because the event hookup and the parser lookup below both
      // go through it.
      Config = ChordEdit.CurrentConfiguration;

      Config.FramesDictionaryReloadedEvent +=
         new Configurator.FramesDictionaryReloaded(Config_FramesDictionaryReloadedEvent);

      KnownFramesList = new List<FrameID>();
      ShownFramesList = new List<FrameID>();

      Parser = Config.GetCurrentChordParser();

      // Only one instance is tracked. HandleClose resets it to null.
      CurrentFormFrames = this;
      InitializeComponent();
      }

   void Config_FramesDictionaryReloadedEvent()
      {
      RefreshImages();
      }

   /// <summary>
   /// Raise the event since a 'selection' has occurred.  Subscribers can
   /// determine what was selected, respond to the event and raise a
   /// different event indicating the search request is complete.
   /// </summary>
   private void RaiseFrameSelectedEvent()
      {
      if (FrameSelectedEvent == null)
         return;

      // ignore event if no valid selection

      if (lvFrames.SelectedIndices.Count != 1)
         return;

      // MultiSelect is false and the count was checked to be exactly 1, so this index is valid in
      // ShownFramesList.
      int iSel = lvFrames.SelectedIndices[0];

      FrameSelectedEvent.Invoke(ShownFramesList[iSel]);
      }

   private void HandleCaseSensButtonText()
      {
      tsbutnCase.Text = bCaseSens ? "Case: Sensitive" : "Case: Insensitive";
      }

   private void HandleLoad()
      {
      cFiddle++;
      // Raises SelectedIndexChanged. The cFiddle guard stops that from loading images before
      // RefreshImages has filled the lists.
      cbxSearchMode.SelectedIndex = 0;                // full name

      menuOptionsInventory.Visible = Config.AllowAdvancedFeatures;
      menuOptionsParser.Visible = Config.AllowAdvancedFeatures;
      menuOptionsConvention.Checked = Config.UseFrameNamingConvention;
      menuOptionsPreserveSearch.Checked = Config.PreserveFramesSearch;
      menuOptionsFileNames.Checked = Config.FramesShowFileName;

      this.Text = Config.GetInstrumentTitle(this.Text);
      cFiddle--;

      HandleCaseSensButtonText();
      RefreshImages();
      }

   private void HandleClose()
      {
      FormsHelpers.DisposeAndClear(imglstFrames);

      // The menu check states are written back to the configuration when the form closes.
      Config.PreserveFramesSearch = menuOptionsPreserveSearch.Checked;
      Config.FramesShowFileName = menuOptionsFileNames.Checked;

      CloseInventory();

      Config.FramesDictionaryReloadedEvent -= new Configurator.FramesDictionaryReloaded(Config_FramesDictionaryReloadedEvent);

      CurrentFormFrames = null;
      }

   /// <summary>
   /// Refresh all images.
   /// Searching is preserved.
   /// </summary>
   private void RefreshImages()
      {
      cFiddle++;
      KnownFramesList = new List<FrameID>();

      FormsHelpers.DisposeAndClear(imglstFrames);

      imglstFrames.ImageSize = Config.StandardFrameSize;

      // create image list sorted by chord name

      List<string> listNames = new List<string>(Config.Frames.Keys);
      // Names are sorted, so images and KnownFramesList come out in name order.
      listNames.Sort();

      int iIndex = 0;

      lvFrames.LargeImageList = imglstFrames;
      // Old items refer to images that were just disposed, so they are cleared before the list is
      // rebuilt.
      lvFrames.Items.Clear();

      foreach (string sName in listNames)
         {
         FrameID frmid;
         if (Config.Frames.TryGetValue(sName, out frmid))
            {
            Image img = Config.LoadFrameImage(frmid);

            KnownFramesList.Add(frmid);
            imglstFrames.Images.Add(img);

            iIndex++;
            }
         }

      // When Preserve Search is off, any reload of the dictionary also clears the user's search
      // text.
      if (!menuOptionsPreserveSearch.Checked)
         {
         tbxSearch.Text = null;
         }

      LoadImages();
      cFiddle--;
      }

   /// <summary>
   /// Determine if one string matches the other.
   /// </summary>
   /// <param name="bComplete">Matching must the entire string.</param>
   /// <param name="sExamine">Candidate to test.</param>
   /// <param name="sSearch">Candidate to test against.</param>
   /// <returns>Match status.</returns>
   private bool MatchSearch(bool bComplete, string sExamine, string sSearch)
      {
      bool b = false;

      if (bCaseSens)
         {
         b = bComplete ? sExamine == sSearch : sExamine.Contains(sSearch);
         }

      else
         {
         if (bComplete)
            {
            // The whole-string comparison ignores case.
            b = string.Compare(sExamine, sSearch, true) == 0;
            }

         else
            {
            // The ignore-case substring test uses the current culture.
            b = StandardHelpers.Contains(sExamine, sSearch, StringComparison.CurrentCultureIgnoreCase);
            }
         }

      return b;
      }

   /// <summary>
   /// Determine if a given frame's name suggests a match to a given string,
   /// depending on the current search choice.
   /// </summary>
   /// <param name="frmid">Frame to attempt to match.</param>
   /// <param name="sSearch">String to search for.</param>
   /// <returns>Match status.</returns>
   private bool SearchText(FrameID frmid, string sSearch)
      {
      // 0 == Full Name
      // 1 == Musical Only
      // 2 == Variant Only

      string sArea = null;
      bool bCompleteMatch = false;

      ESearchChoice escChoice = CurrentSearchChoice();

      switch (escChoice)
         {
         case ESearchChoice.MusicalName:
            sArea = frmid.Root;
            break;

         case ESearchChoice.Variant:
            sArea = frmid.Variant;
            break;

         case ESearchChoice.FullName:
            sArea = frmid.NameWithVariant;
            break;

         case ESearchChoice.Note:
            // A Note search compares the whole extracted root with the search text, not a
            // substring. It ignores the variant and the rest of the name.
            bCompleteMatch = true;
            sArea = ReplaceableGroup.RootFromChordName(frmid.Root);
            break;
         } // switch

      // Null fields and null searches become empty strings, so MatchSearch never calls Contains or
      // == on null. An empty field then matches only an empty search.
      if (string.IsNullOrEmpty(sArea))
         {
         sArea = string.Empty;
         }

      if (string.IsNullOrEmpty(sSearch))
         {
         sSearch = string.Empty;
         }

      bool bMatch = MatchSearch(bCompleteMatch, sArea, sSearch);

      return bMatch;
      }

   /// <summary>
   /// Filter out all the frame images not to be shown, i.e., those that
   /// do not match any user search.
   /// </summary>
   private void LoadImages()
      {
      string sSearch = tbxSearch.Text;

      // Whitespace-only text counts as no search, so every frame is shown.
      if (string.IsNullOrWhiteSpace(sSearch))
         {
         sSearch = null;
         }

      // clear out any existing display

      lvFrames.BeginUpdate();
      lvFrames.Items.Clear();

      // basis for search below is controlled by user setting

      int iIndex = 0;
      ShownFramesList = new List<FrameID>();

      foreach (Image img in imglstFrames.Images)
         {
         // Works only while KnownFramesList has exactly one entry per image, in the same order.
         FrameID frmid = KnownFramesList[iIndex];

         bool b = string.IsNullOrEmpty(sSearch);

         if (!b)
            {
            b = SearchText(frmid, sSearch);
            }

         if (b)
            {
            ShownFramesList.Add(frmid);

            ListViewItem lvi = new ListViewItem(ShowingFileNames ? 
               frmid.FileName : frmid.NameWithVariant);

            // Points into the full image list, not the filtered one. With frames 0..9 and only
            // frame 7 matching, the single item still uses image 7.
            lvi.ImageIndex = iIndex;
            
            // determine if a chord name would be accepted by an available parser

            if (Config.UseFrameNamingConvention && Parser != null)
               {
               string s;
               Parser.Parse(frmid, out s);

               if (Parser.Parse(frmid, out s) == false)
                  {
                  lvi.ForeColor = Color.Red;
                  lvi.Font = new Font(lvi.Font, FontStyle.Bold);
                  }

               else if (ChordEdit.IsTestingMode)
                  {
                  // For a frame named C7 this builds "(C7|test word)". Bold dark cyan marks a name
                  // that cannot form a valid group.
                  string sGroup = string.Format("({0}|test word)", frmid.NameWithVariant);
                  ReplaceableGroup rpg = new ReplaceableGroup(sGroup, false);
                  if (rpg.Valid == false)
                     {
                     lvi.ForeColor = Color.DarkCyan;
                     lvi.Font = new Font(lvi.Font, FontStyle.Bold);
                     }
                  }
               }

            lvi.ToolTipText = string.Format("{0}, '{1}'", frmid.NameWithVariant, frmid.FileName);
            lvFrames.Items.Add(lvi);
            }

         iIndex++;
         } // each image

      lvFrames.EndUpdate();
      statusLabelLeft.Text = string.Format("{0} frames found", lvFrames.Items.Count);
      }
   
   /// <summary>
   /// Determine current search selection from the combo box.
   /// </summary>
   /// <returns>Enumerator describing search choice.</returns>
   private ESearchChoice CurrentSearchChoice()
      {
      // The cast depends on ESearchChoice and the cbxSearchMode items staying in the same order.
      // Inserting, removing or reordering either one silently changes which field is searched.
      ESearchChoice escChoice = (ESearchChoice)cbxSearchMode.SelectedIndex;
      return escChoice;
      }

   /// <summary>
   /// Acquire the currently selected frame identity.
   /// </summary>
   /// <returns>Valid FrameID if given.</returns>
   private FrameID GetSelectedFrame()
      {
      // Returns null for no selection. The delete, rename and clone handlers treat that as nothing
      // to do.
      if (lvFrames.SelectedIndices.Count != 1)
         {
         return null;
         }

      int i = lvFrames.SelectedIndices[0];
      return ShownFramesList[i];
      }

   /// <summary>
   /// Handle deletion of the selected frame.
   /// </summary>
   private void HandleDeleteSelected()
      {
      FrameID frmid = GetSelectedFrame();

      if (frmid != null)
         {
         Config.DeleteFrame(frmid, false);
         }
      }

   /// <summary>
   /// Handle cloning of the selected frame.
   /// </summary>
   private void HandleCloneSelected()
      {
      FrameID frmid = GetSelectedFrame();

      if (frmid != null)
         {
         HandleFrameRenameClone(frmid, FormNewFrame.EMode.Clone);
         }
      }

   /// <summary>
   /// Handle renaming of a frame.
   /// </summary>
   private void HandleRenameSelected()
      {
      FrameID frmid = GetSelectedFrame();

      if (frmid != null)
         {
         HandleFrameRenameClone(frmid, FormNewFrame.EMode.Rename);
         }
      }

   /// <summary>
   /// Handle form to allow rename of a frame.
   /// </summary>
   /// <param name="frmid">Invoke on frame to be renamed.</param>
   /// <param name="emd">Rename or clone operation to be handled.</param>
   private void HandleFrameRenameClone(FrameID frmid, FormNewFrame.EMode emd)
      {
      using (FormNewFrame form = new FormNewFrame(frmid, emd))
         {
         form.ShowDialog(this);
         }
      }

   /// <summary>
   /// Import a new frame from a user selected file.
   /// </summary>
   private void HandleFileImport()
      {
      openFileDialog.Title = "Choose Chord Frame Image to Import";

      if (openFileDialog.ShowDialog(this) == DialogResult.OK)
         {
         string sFile = openFileDialog.FileName;

         using (FormNewFrame form = new FormNewFrame(sFile))
            {
            form.ShowDialog(this);
            }
         }
      }

   /// <summary>
   /// Import a new frame from the user's clipboard.
   /// </summary>
   private void HandleClipboardImport()
      {
      using (FormNewFrame form = new FormNewFrame())
         {
         form.ShowDialog(this);
         }
      }

   /// <summary>
   /// Show frame inventory form.
   /// </summary>
   private void HandleInventory()
      {
      if (frmInv == null)
         {
         frmInv = new FormFramesInventory();

         frmInv.FormClosing +=
            new FormClosingEventHandler(frmInv_FormClosing);

         frmInv.SearchRequestEvent +=
            new FormFramesInventory.SearchRequest(frmInv_SearchRequestEvent);

         frmInv.Show();
         }

      else
         {
         frmInv.Focus();
         }
      }

   /// <summary>
   /// Response to the search request event on inventory form.
   /// </summary>
   /// <param name="sChord">Chord to find, possibly with exclamation mark.</param>
   void frmInv_SearchRequestEvent(string sChord)
      {
      // handle regardless of the search sought

      HandleSearchRequest(sChord, ESearchChoice.FullName);

      // search for this chord name

      if (!string.IsNullOrEmpty(sChord))
         {
         cFiddle++;

         // checking case that there is a "punctuation after the name
         // the only possibility is an exclamation mark (see ChordDictionary.cs).

         if (sChord[sChord.Length - 1] == '!')
            {
            sChord = sChord.Substring(0, sChord.Length - 1);
            }

         tbxSearch.Text = sChord;
         // The inventory's requests always search by full name.
         cbxSearchMode.SelectedIndex = 0;    // full name
         cFiddle--;
         LoadImages();
         }
      }

   /// <summary>
   /// Set various form settings prior to search.
   /// </summary>
   /// <param name="sChord">Chord form to find, possibly containing exclamation point.</param>
   /// <param name="esc">Full name, partial or musical only search candidate.</param>
   public void HandleSearchRequest(string sChord, ESearchChoice esc)
      {
      // Also guards the index at sChord.Length - 1 against an empty string.
      if (string.IsNullOrWhiteSpace(sChord))
         {
         return;
         }

      // Trimming comes first, so the '!' test sees the real last character. "  Ab! " becomes "Ab".
      // Only one trailing '!' is removed. A lone "!" leaves an empty search, which shows every
      // frame.
      sChord = sChord.Trim();

      cFiddle++;

      // checking case that there is a "punctuation after the name
      // the only possibility is an exclamation mark (see ChordDictionary.cs).

      if (sChord[sChord.Length - 1] == '!')
         {
         sChord = sChord.Substring(0, sChord.Length - 1);
         }

      tbxSearch.Text = sChord;
      cbxSearchMode.SelectedIndex = (int)esc;
      cFiddle--;
      LoadImages();
      }

   /// <summary>
   /// Respond to close event on frame inventory.
   /// </summary>
   /// <param name="sender">Ignored.</param>
   /// <param name="e">Ignored.</param>
   void frmInv_FormClosing(object sender, FormClosingEventArgs e)
      {
      // Clearing the field lets HandleInventory open a fresh inventory form next time instead of
      // focusing a closed one.
      frmInv = null;
      }

   /// <summary>
   /// Close the inventory if it is assigned.
   /// </summary>
   private void CloseInventory()
      {
      if (frmInv != null)
         {
         // Unsubscribing before Close means frmInv_FormClosing will not run. The field is
         // therefore cleared explicitly below.
         frmInv.FormClosing -=
            new FormClosingEventHandler(frmInv_FormClosing);

         frmInv.SearchRequestEvent -=
            new FormFramesInventory.SearchRequest(frmInv_SearchRequestEvent);

         if (!frmInv.IsDisposed)
            {
            frmInv.Close();
            frmInv.Dispose();
            frmInv = null;
            }
         }
      }

   /// <summary>
   /// Set menu visibility, enabling as appropriate.
   /// </summary>
   private void PrepareFramesContextMenu()
      {
      bool b = lvFrames.SelectedIndices.Count == 1;

      // Delete, rename and clone need exactly one selected frame.
      ctxmnuFramesDelete.Enabled = b;
      ctxmnuFramesRename.Enabled = b;
      ctxmnuFramesClone.Enabled = b;
      }

   /// <summary>
   /// Show form to edit the parser definition file.
   /// </summary>
   private void HandleShowParser()
      {
      using (FormEditParser form = new FormEditParser())
         {
         DialogResult dlgr = form.ShowDialog(this);

         // The parser is reloaded only when the editor is confirmed. The list is then redrawn so
         // the name colours follow the new rules.
         if (dlgr == DialogResult.OK)
            {
            Parser = Config.GetCurrentChordParser();
            LoadImages();
            }
         }
      }

   /// <summary>
   /// Invoke a test function.
   /// </summary>
   private void HandleTest()
      {
      }
      
   private void FormFrames_Load(object sender, EventArgs e)
      {
      HandleLoad();
      }

   private void FormFrames_FormClosing(object sender, FormClosingEventArgs e)
      {
      HandleClose();
      }

   private void menuActionsClose_Click(object sender, EventArgs e)
      {
      Config.FramesDictionaryReloadedEvent -= new Configurator.FramesDictionaryReloaded(Config_FramesDictionaryReloadedEvent);
      this.Close();
      }

   private void tbxSearch_TextChanged(object sender, EventArgs e)
      {
      }

   private void butnSearch_Click(object sender, EventArgs e)
      {
      LoadImages();
      }
      
   private void ckbxMusical_CheckedChanged(object sender, EventArgs e)
      {
      LoadImages();
      }

   private void lvFrames_MouseDoubleClick(object sender, MouseEventArgs e)
      {
      RaiseFrameSelectedEvent();
      }      

   private void menuImportClipboard_Click(object sender, EventArgs e)
      {
      HandleClipboardImport();
      }

   private void menuImportFile_Click(object sender, EventArgs e)
      {
      HandleFileImport();
      }

   private void menuEditDeleteSelected_Click(object sender, EventArgs e)
      {
      HandleDeleteSelected();
      }

   private void menuEdit_DropDownOpening(object sender, EventArgs e)
      {
      bool bEnable = lvFrames.SelectedIndices.Count == 1;

      menuEditDeleteSelected.Enabled = bEnable;
      menuEditRename.Enabled = bEnable;
      menuEditClone.Enabled = bEnable;

      // Clipboard import is offered only when the clipboard holds an image.
      menuImportClipboard.Enabled = Clipboard.ContainsImage();
      }

   private void tbxSearch_KeyPress(object sender, KeyPressEventArgs e)
      {
      Keys key = (Keys)e.KeyChar;

      switch (key)
         {
         // Enter arrives as the character 13, which equals Keys.Enter. Marking it handled keeps
         // the text box from taking the keystroke.
         case Keys.Enter:
            e.Handled = true;
            LoadImages();
            break;
         }
      }

   private void ctxmnuFramesDelete_Click(object sender, EventArgs e)
      {
      HandleDeleteSelected();
      }

   private void ctxmnuFramesRename_Click(object sender, EventArgs e)
      {
      HandleRenameSelected();
      }
      
   private void ctxmnuFrames_Opening(object sender, System.ComponentModel.CancelEventArgs e)
      {
      PrepareFramesContextMenu();
      }

   private void lvFrames_MouseDown(object sender, MouseEventArgs e)
      {
      if (e.Button == MouseButtons.Right)
         {
         Point pnt = new Point(e.X, e.Y);
         lvFrames.PointToClient(pnt);

         ListViewItem lvi = lvFrames.GetItemAt(pnt.X, pnt.Y);

         if (lvi != null)
            {
            // A right-click selects the item under the pointer before the context menu opens.
            lvi.Selected = true;
            }

         ctxmnuFrames.Show(lvFrames, pnt);
         }         
      }      

   private void menuEditRename_Click(object sender, EventArgs e)
      {
      HandleRenameSelected();
      }

   private void menuOptionsPreserveSearch_Click(object sender, EventArgs e)
      {
      if (cFiddle > 0)
         return;

      // The menu item does not toggle itself, so the check state is flipped here.
      menuOptionsPreserveSearch.Checked = !menuOptionsPreserveSearch.Checked;
      }

   private void menuOptionsFileNames_Click(object sender, EventArgs e)
      {
      if (cFiddle > 0)
         return;

      // ShowingFileNames writes straight through to the configuration, so the setting takes effect
      // before the relist.
      ShowingFileNames = !ShowingFileNames;
      menuOptionsFileNames.Checked = ShowingFileNames;
      LoadImages();
      }

   private void menuEditClone_Click(object sender, EventArgs e)
      {
      HandleCloneSelected();
      }

   private void ctxmnuFramesClone_Click(object sender, EventArgs e)
      {
      HandleCloneSelected();
      }

   private void cbxSearchMode_SelectedIndexChanged(object sender, EventArgs e)
      {
      if (cFiddle > 0)
         return;

      LoadImages();
      }

   private void menuOptionsInventory_Click(object sender, EventArgs e)
      {
      HandleInventory();
      }

   private void tsmenuCaseIns_Click(object sender, EventArgs e)
      {
      bCaseSens = false;
      HandleCaseSensButtonText();
      LoadImages();
      }

   private void tsmenuCaseSens_Click(object sender, EventArgs e)
      {
      bCaseSens = true;
      HandleCaseSensButtonText();
      LoadImages();
      }

   private void tsbutnCase_DropDownOpening(object sender, EventArgs e)
      {
      tsmenuCaseIns.Checked = !bCaseSens;
      tsmenuCaseSens.Checked = bCaseSens;
      }

   private void menuOptionsConvention_Click(object sender, EventArgs e)
      {
      Config.UseFrameNamingConvention = !Config.UseFrameNamingConvention;
      menuOptionsConvention.Checked = Config.UseFrameNamingConvention;

      LoadImages();
      }

   private void menuOptionsParser_Click(object sender, EventArgs e)
      {
      HandleShowParser();
      }
   }
}
