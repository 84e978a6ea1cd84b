using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Xml.XPath;
using System.IO;
using System.Resources;
using ZenraTra.Forms;
using ZenraTra.MT;
using ZenraTra.General;
using FrettedInstrument;
using KeyMusic;
using ICSharpCode.SharpZipLib.Zip;

namespace ChordEdit
{
	public partial class FormEdit : Form
	{
		public enum EBrowseFile
		{
			Template,
			StyleSheet,
			Preview
		}

		public enum EEditAction
		{
			Cut,
			Copy,
			Paste,
			SelectAll,
			Undo,
			Restore,
			SpellChord
		}

		public enum EFindAction
		{
			Find,
			Replace,
			ReplaceAll
		}

		private enum EMacroEvent
		{
			None,
			ListIndexChanged,
			NameChanged,
			DefinitionChanged,
			AddClicked,
			DeleteClicked,
			Reload,
			Clear
		}

		private enum ETest
		{
            GenerateChords,
            TestFretboarder,
            SetFretboardColors,
            TestMusicXML
		}

		// Eula acceptance
		protected bool VerifyEULA()
		{
			// Stays false for any EulaState other than Ask, Decline or Accept, since the switch
			// has no default branch.
			bool bAcceptedEula = false;

			try
			{
				switch (CurrentConfiguration.EulaState)
				{
					case Configurator.EEULAState.Ask:
					case Configurator.EEULAState.Decline:
						{
							 // The main window is shown first so the modal licence dialog opens
							 // over it as its owner.
							 Show();
						FormEula formEula = new FormEula();
						// ShowDialog does not dispose the form when it closes, so it is disposed
						// here once the answer has been read.
						DialogResult answer = formEula.ShowDialog(this);
						formEula.Dispose();
						
						if (answer == DialogResult.OK)
						{
							 CurrentConfiguration.EulaState = Configurator.EEULAState.Accept;
						}
						else
						{
							 // Anything but OK, including closing the dialog, records Decline.
							 // Decline shares the Ask branch, so the licence is offered again next
							 // time.
							 CurrentConfiguration.EulaState = Configurator.EEULAState.Decline;
						}
						
						// The result is read back from the configuration rather than from the
						// answer, so it reflects what was actually stored.
						bAcceptedEula = CurrentConfiguration.EulaState == Configurator.EEULAState.Accept;
						} break;

					case Configurator.EEULAState.Accept:
						{
						 bAcceptedEula = true;
						}break;
				}
			}
			catch (Exception ex)
			{
				// Any failure, including one from storing the state, counts as not accepted.
				MessageBox.Show(this, ex.Message, "End User License Agreement");
				bAcceptedEula = false;
			}

			return bAcceptedEula;
		}

		#region FormEdit events
        
		// Form.Load event handler
		// Intercepts the form load event, so we can interfere immediately after pre-processing and before showing.
		private void FormEdit_Load(object sender, EventArgs e)
		{
			 HandleLoad();
		}

		// Form.Shown event handler.
		private void FormEdit_Shown(object sender, EventArgs e)
		{
			 HandleShown();
		}

		// Timer event handler
		private void timer_Tick(object sender, EventArgs e)
		{
			 HandleTimer();
		}
        
		// Occurs every time the form loses focus, including when the Forms menu is opened.
		// Not used because it is received spuriously, and sometimes when other windows close
		//
		private void FormEdit_Activated(object sender, System.EventArgs e)
		{
		}

		// Careful! Forms.Closing can be called more than once, apparently
		private void FormEdit_FormClosing(object sender, FormClosingEventArgs e)
		{
            // Returning false from HandleClosing keeps the window open. The close then has to be
            // started again.
            if (!HandleClosing())
            {
                e.Cancel = true;
            }
		}

        // Form Closed event handler
        // Called after Form.Closing passes but before the items added to the close collection have been executed.
        private void FormEdit_FormClosed(object sender, FormClosedEventArgs e)
        {
            HandleClose();
        }

		// Step up from TextBox or ComboBox to form as key receiver.
		private void FormEdit_KeyDown(object sender, KeyEventArgs e)
		{
            // The form sees this before the focused TextBox or ComboBox only when KeyPreview is
            // set.
            if (e.Control && e.KeyCode == Keys.F)
            {
                e.Handled = true;
                // SuppressKeyPress also drops the KeyPress, so the focused control never gets the
                // Ctrl+F character.
                e.SuppressKeyPress = true;

                HandleFindStart();
            }
        }

		// Deal with resizing after the user has completed it.
		private void FormEdit_ResizeEnd(object sender, EventArgs e)
		{
			 HandleFinishResize();
		}
        #endregion //FormEdit events

        #region Menu event handlers
		
		#region File menu handlers

        // New
		private void mnuFileNew_Click(object sender, EventArgs e)
		{
			HandleNew();
		}

		// Open
		private void mnuFileOpen_Click(object sender, EventArgs e)
		{
			HandleOpen(null);
		}

		// Save
		private void mnuFileSave_Click(object sender, EventArgs e)
		{
			HandleSave(bSaveAs: false);
		}

        // Save As
		private void mnuFileSaveAs_Click(object sender, EventArgs e)
		{
            HandleSave(bSaveAs: true);
		}

		private void mnuFileStyle_Click(object sender, EventArgs e)
		{
		}

        private void tabEdit_Selecting(object sender, TabControlCancelEventArgs e)
        {
        }

		// Tab changed
        private void tabEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // cFiddle above zero means the code itself is changing controls. Every guarded handler
            // ignores the events this raises.
            if (cFiddle > 0)
            {
                return;
            }

            HandleTabSelectionChange();
        }

		// store in internal variable for later selection processing
		// called before tabEdit_SelectedIndexChanged
		private void tabEdit_Deselecting(object sender, TabControlCancelEventArgs e)
		{
			tabEdit.Tag = tabEdit.SelectedTab;
		}

		private void butnBrowseTemp_Click(object sender, EventArgs e)
		{
			 HandleBrowseFile(EBrowseFile.Template);
		}

		private void butnBrowseStyle_Click(object sender, EventArgs e)
		{
			 HandleBrowseFile(EBrowseFile.StyleSheet);
		}

		private void butnBrowsePreview_Click(object sender, EventArgs e)
		{
			 HandleBrowseFile(EBrowseFile.Preview);
		}

		private void menuFilePrint_Click(object sender, EventArgs e)
		{
			 HandlePrintPreview(false);
		}

		private void menuFilePageSetup_Click(object sender, EventArgs e)
		{
			 HandlePrintPreview(true);
		}

		private void menuFileImportMusicXML_Click(object sender, EventArgs e)
		{
			HandleImportMusicXml();
		}

		// Exit
		private void mnuFileExit_Click(object sender, EventArgs e)
		{
			// Close the form, which closes the application, unless
            // there are only non-main windows displaying.
			Close();
		}
		#endregion

		#region Actions menu handlers

		// Browse via Chrome	
		private void menuActionsBrowseChrome_Click(object sender, EventArgs e)
		{
			HandleBrowse(BrowserLauncher.EBrowser.Chrome);
		}

		// Browse via Edge	
		private void menuActionsBrowseEdge_Click(object sender, EventArgs e)
		{
			HandleBrowse(BrowserLauncher.EBrowser.Edge);
		}

		// Browse via IE	
		private void menuActionsBrowseIE_Click(object sender, EventArgs e)
		{
			HandleBrowse(BrowserLauncher.EBrowser.IE);
		}

		// Browse via FF
		private void menuActionsBrowseFF_Click(object sender, EventArgs e)
		{
			HandleBrowse(BrowserLauncher.EBrowser.Firefox);
		}

		// Browse via Default
		private void menuActionsBrowseDefault_Click(object sender, EventArgs e)
		{
			HandleBrowse(BrowserLauncher.EBrowser.Default);
		}
        
		// Activate/deactivate menu items before the menu is displayed
		private void mnuActions_DropDownOpening(object sender, EventArgs e)
		{
			HandleActivation(true);
		}

		// Edit active template file
		private void mnuActionsEditTemplate_Click(object sender, EventArgs e)
		{
			HandleEditTemplate(EBrowseFile.Template);
		}

		// Clear preview display
		private void mnuActionsClearPreview_Click(object sender, EventArgs e)
		{
			HandleClearPreview();
		}

		// Edit active style sheet
		private void mnuActionsEditCSS_Click(object sender, EventArgs e)
		{
			 HandleEditTemplate(EBrowseFile.StyleSheet);
		}

		// Multiple files from folder
		private void mnuActionsMultiple_Click(object sender, EventArgs e)
		{
			 HandleRenderMultiple();
		}

        // Convert from text to XML format
        private void mnuActionsConvertFormats_Click(object sender, EventArgs e)
        {
            HandleConvertFormats();
        }

        private void mnuOptionsFramesDeclared_Click(object sender, EventArgs e)
        {
            SwitchFramesUsage(EFramesUsage.Declared);
        }

        private void mnuOptionsFramesAlways_Click(object sender, EventArgs e)
        {
            SwitchFramesUsage(EFramesUsage.Always);
        }

        private void mnuOptionsFramesNever_Click(object sender, EventArgs e)
        {
            SwitchFramesUsage(EFramesUsage.Never);
        }

        // Formerly frettedchordtest
        private void menuOptionsEquiv_Click(object sender, EventArgs e)
        {
            ShowEquivalenceForm();
        }

        private void menuOptionsTestGenChords_Click(object sender, EventArgs e)
        {
            HandleTestFunction(ETest.GenerateChords);
        }

		private void menuOptionsTestFretboarder_Click(object sender, EventArgs e)
		{
			HandleTestFunction(ETest.TestFretboarder);
		}

		private void menuOptionsTestFretboardColors_Click(object sender, EventArgs e)
		{
			HandleTestFunction(ETest.SetFretboardColors);
		}

		private void menuOptionsTestMusicXML_Click(object sender, EventArgs e)
		{
			HandleTestFunction(ETest.TestMusicXML);
		}

		// Set default file format to Text
		private void mnuOptionsFileFormatText_Click(object sender, EventArgs e)
		{
            SetDefaultFileFormat(EDocumentType.Text);
		}

		// Set default file format to XML
		private void mnuOptionsFileFormatXML_Click(object sender, EventArgs e)
		{
            SetDefaultFileFormat(EDocumentType.XML);
		}
		#endregion

		#region Properties combo controls

		// Original key changed
		private void cbxKeyOrig_SelectedIndexChanged(object sender, EventArgs e)
		{
            if (cFiddle > 0)
            {
                return;
            }
            // Raising cFiddle makes the cbxKeyRender assignment below skip its own handler, so the
            // song is marked dirty once. The decrement must always be reached, or every guarded
            // handler stays silent.
            cFiddle++;
            MarkSongDirty();
			
			// Set rendered key, if need be, to the same
			cbxKeyRender.SelectedIndex = cbxKeyOrig.SelectedIndex;

			// Send off change event again, this time, to cause song to go stale.
            HandleActivation(true);
            // Restores cFiddle to its value on entry, which is zero here because of the guard
            // above.
            cFiddle--;
		}

		// Rendered key changed
		private void cbxKeyRender_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cFiddle > 0)
            {
                return;
            }
            // The rendered-key handler only marks the song dirty. Keeping it in step with the
            // original key happens only in the handler above.
            MarkSongDirty();
		}
		#endregion
		
		#region Help Menu Handlers
		
		// About box
		private void mnuHelpAbout_Click(object sender, EventArgs e)
		{
			HandleAbout();
		}
        
		private void mnuHelpGuide_Click(object sender, EventArgs e)
		{
			ShowHelpGuide(null, null);
		}

        private void mnuHelpUnReg_Click(object sender, EventArgs e)
        {
            HandleApplicationUnregister();
        }

        private void mnuHelpReg_Click(object sender, EventArgs e)
        {
            HandleApplicationRegister();
        }
		#endregion

        #endregion //Menu event handlers
		
        #region Lyrics events
		// Text changed
		private void tbxLyrics_TextChanged(object sender, EventArgs e)
		{
            if (cFiddle > 0)
            {
                return;
            }
            MarkSongDirty();
		}

		private void tbxLyrics_Enter(object sender, EventArgs e)
		{
			// So that ctrl-c works even if not actively editing! Important for ChordHelper.
			HandleEditActivation(true);
		}

		private void tbxLyrics_Leave(object sender, EventArgs e)
		{
			// So that Ctrl-C doesn't maniplate Chord window when not needed.
			HandleEditActivation(false);
		}

		// Called if the user double-clicks on a chord.
		private void tbxLyrics_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            HandleLyricsDoubleClick();
        }
        
		private void tbxTitle_TextChanged(object sender, EventArgs e)
		{
			if (cFiddle > 0)
            {
                return;
            }
            MarkSongDirty();
		}
		#endregion
		
		#region Macro events

		// Macro selection
		private void lvwMacros_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cFiddle > 0)
            {
                return;
            }
            HandleMacroEvent(EMacroEvent.ListIndexChanged);
		}

		// Macro name changed
		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			if (cFiddle > 0)
            {
                return;
            }
            HandleMacroEvent(EMacroEvent.NameChanged);
		}
		
		// Macro definition changed
		private void textBox2_TextChanged(object sender, EventArgs e)
		{
			if (cFiddle > 0)
            {
                return;
            }
            HandleMacroEvent(EMacroEvent.DefinitionChanged);
		}

		// Add macro clicked
		private void butnMacAdd_Click(object sender, EventArgs e)
		{
			HandleMacroEvent(EMacroEvent.AddClicked);
		}

		// Delete macro clicked
		private void butnMacDelete_Click(object sender, EventArgs e)
		{
			HandleMacroEvent(EMacroEvent.DeleteClicked);
		}

		#endregion
		
		#region Edit menu
		
		// Expand macros
		private void mnuEditExpand_Click(object sender, EventArgs e)
		{
			HandleExpandMacros();
		}
		
		// Chord Cleanup
		private void mnuEditCleanup_Click(object sender, EventArgs e)
		{
			HandleCleanupLyrics(bRepair:false);
		}

		// Chord Repair
		private void mnuEditRepair_Click(object sender, EventArgs e)
		{
			HandleCleanupLyrics(bRepair:true);
		}

		// Transpose
		private void mnuEditTranspose_Click(object sender, EventArgs e)
		{
			HandleTranspose();
		}
		
        // Select All
        private void mnuEditSelectAll_Click(object sender, EventArgs e)
        {
            PerformEditAction(EEditAction.SelectAll);
        }

		// Paste
		private void mnuEditPaste_Click(object sender, EventArgs e)
		{
			PerformEditAction(EEditAction.Paste);
		}

		// Copy
		private void mnuEditCopy_Click(object sender, EventArgs e)
		{
			PerformEditAction(EEditAction.Copy);
		}

		// Cut
		private void mnuEditCut_Click(object sender, EventArgs e)
		{
			PerformEditAction(EEditAction.Cut);
		}

		// Undo
		private void mnuEditUndo_Click(object sender, EventArgs e)
		{
			PerformEditAction(EEditAction.Undo, null);
		}

		// Restore
		private void mnuEditRestore_Click(object sender, EventArgs e)
		{
			PerformEditAction(EEditAction.Restore, null);
		}
		
		// Font
		private void mnuEditFont_Click(object sender, EventArgs e)
		{
			HandleFont();
		}

		// Fg color
		private void mnuEditColorFg_Click(object sender, EventArgs e)
		{
			HandleColor(bForeground:true);
		}

		// Bg color
		private void mnuEditColorBg_Click(object sender, EventArgs e)
		{
			HandleColor(bForeground:false);
		}

		// Retry decorating the lyric box
		private void ctxmnuLyrics_Opening(object sender, CancelEventArgs e)
		{
			// Cancelling Opening stops the context menu appearing when the lyric box could not be
			// prepared for it.
			bool bAlive = TryHandleLyricsContextMenu();
			if (!bAlive)
			{
				e.Cancel = true;
			}
		}

		// Font bigger
		private void menuEditFontLarger_Click(object sender, EventArgs e)
		{
			HandleLyricsFontChange(bLarger:true);	
		}

		// Font smaller
		private void menuEditFontSmaller_Click(object sender, EventArgs e)
		{
			HandleLyricsFontChange(bLarger:false);
		}

        // Start find
        private void mnuEditFind_Click(object sender, EventArgs e)
        {
            HandleFindStart();
        }

        // Find text changed
        private void tbxFind_TextChanged(object sender, EventArgs e)
        {
            HandleFindActivation();
        }

        // Replace text changed
        private void tbxReplace_TextChanged(object sender, EventArgs e)
        {
            HandleFindActivation();
        }

        // Find
        private void butnFind_Click(object sender, EventArgs e)
        {
            HandleFind(EFindAction.Find);
        }

        // Replace
        private void butnReplace_Click(object sender, EventArgs e)
        {
            HandleFind(EFindAction.Replace);
        }

        // Replace all
        private void butnRepAll_Click(object sender, EventArgs e)
        {
            HandleFind(EFindAction.ReplaceAll);
        }

        // Enter finds, Escape returns to the lyrics
        private void tbxFind_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Keys.Return is 13, the carriage return, and Keys.Escape is 27, the escape character.
            // Both compare directly with KeyChar.
            switch (e.KeyChar)
            {
                case (char)Keys.Return:
                    HandleFind(EFindAction.Find);
                    break;
                case (char)Keys.Escape:
                    tbxLyrics.Focus();
                    break;
            }
        }

        // Enter replaces, Escape returns to the lyrics
        private void tbxReplace_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same keys as the find box, but Enter performs a single Replace rather than Find.
            switch (e.KeyChar)
            {
                case (char)Keys.Return:
                    HandleFind(EFindAction.Replace);
                    break;
                case (char)Keys.Escape:
                    tbxLyrics.Focus();
                    break;
            }
        }

        /// <summary>
        /// A single-use snapshot of a TextBox's text, taken when the item is built. Undo restores
        /// it once and then clears the item.
        /// </summary>
        public class RestoreItem
        {
            private TextBox tbxTarget;
            private RestorationAction restAction;
            private string sLyrics;

            public RestoreItem(TextBox tbxTarget, RestorationAction restAction=null)
            {
                this.tbxTarget = tbxTarget;
                // The text is captured here, so the item must be built before the box is changed.
                sLyrics = tbxTarget.Text;
                this.restAction = restAction;
            }

            public void Undo()
            {
                // A cleared item, or one built with a null box, makes Undo do nothing.
                if (tbxTarget == null)
                {
                    return;
                }

                // The text is restored before the callback runs, so the callback sees the restored
                // lyrics.
                tbxTarget.Text = sLyrics;
                // Copied to a local before the null check and the call.
                RestorationAction restAct = restAction;
                if (restAct != null)
                {
                    restAct(this);
                }
                // The selection is made after the callback, so the whole restored text ends up
                // selected even if the callback moved it.
                tbxTarget.SelectAll();
                // Clearing makes any later Undo on this item return at once.
                Clear();
            }

            private void Clear()
            {
                tbxTarget = null;
                sLyrics = null;
                restAction = null;
            }
        }

        /// <summary>
        /// Receives the item whose Undo is running; its fields are still set during the call.
        /// </summary>
        public delegate void RestorationAction(RestoreItem ritem);
		#endregion
		
		#region View Menu

		// View Lyrics
		private void mnuViewLyrics_Click(object sender, EventArgs e)
		{
			SelectTabIfNecessary(tbpgLyrics);
		}

		// View Properties
		private void mnuViewProps_Click(object sender, EventArgs e)
		{
			SelectTabIfNecessary(tbpgProps);
		}

		// View Macros
		private void mnuViewMacros_Click(object sender, EventArgs e)
		{
			SelectTabIfNecessary(tbpgMacros);
		}

		// View Preview
		private void mnuViewPreview_Click(object sender, EventArgs e)
		{
			SelectTabIfNecessary(tbpgPreview);
		}

		// View Journal
		private void mnuViewJournal_Click(object sender, EventArgs e)
		{
			SelectTabIfNecessary(tbpgJournal);
		}

		// View Frames Form
		private void menuViewFramesForm_Click(object sender, EventArgs e)
		{
			ToggleFramesForm();
		}

        // View Chords library
        private void menuViewGuitarChords_Click(object sender, EventArgs e)
        {
            ToggleChordLibraryForm();
        }

        // View Chord Helper
        private void MenuViewChordHelper_Click(object sender, System.EventArgs e)
        {
            ToggleChordHelperForm();
        }

        // View Instruments
        private void menuViewInstruments_Click(object sender, System.EventArgs e)
        {
            HandleFormInstruments();
        }
        #endregion //View menu

        // Erase journal
        private void tsbutnJnlErase_Click(object sender, EventArgs e)
        {
            EraseJournal();
        }

        // Edit journal
        private void tsbutnJnlEdit_Click(object sender, EventArgs e)
        {
            SaveAndEditJournal();
        }

        // Value changed from tbar (font size)
        private void tbarFontSize_ValueChanged(object sender, EventArgs e)
        {
            HandleLyricsFontSizeChange();
        }

        private void butnMarkerReset_Click(object sender, System.EventArgs e)
        {
            HandleMarkerReset();
        }

        // Reread the section headers as marker configuration changes.
        private void tbxBreath_Leave(object sender, System.EventArgs e)
        {
            SetDefaultMarkers();
        }

        // Reread the section headers as marker configuration changes.
        private void tbxBeat_Leave(object sender, System.EventArgs e)
        {
            SetDefaultMarkers();
        }

        // Reread the section headers as marker configuration changes.
        private void tbxMeasure_Leave(object sender, System.EventArgs e)
        {
            SetDefaultMarkers();
        }
	}
}
