using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FrettedInstrument;
using Xunit;

namespace ChordEdit.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void MasterLibraryIsGeneratedAndSavedWithChords()
		{
			using (var session = new MainWindowSession())
			{
				session.Answer = f => f is FormGenChordLibrary;
				ChordEdit.SetConfiguration(Configurator.Load());
				using (var form = new FormGenChordLibrary(ChordEdit.CurrentConfiguration.CurrentInstrument))
				{
					form.Show();
					// The smallest maximum, 10 chords per note and type.
					((ComboBox)form.Controls.Find("cbxMax", true).Single()).SelectedIndex = 0;
					((Button)form.Controls.Find("butnStart", true).Single()).PerformClick();
					DateTime dtEnd = DateTime.Now.AddMinutes(3);
					while (form.Visible && DateTime.Now < dtEnd)
						session.Pump(100);
					Assert.Equal(DialogResult.OK, form.DialogResult);
				}
				XChordDatabase db = XChordDatabase.LoadXml(FormBrowseChords.LibraryFileName(true));
				Assert.InRange(db.Tally(), 1, 10 * db.ChordCombinationsCount);
				Assert.Empty(session.Dialogs);
			}
		}

		// Issue 14: the User tab is the editable user library. Its chord shows when the tab is first
		// chosen, the toolbar's delete removes it, and Save User writes the library without it.
		[Fact]
		public void ChordDeletedOnTheUserTabLeavesTheUserLibrary()
		{
			using (var session = new MainWindowSession())
			{
				session.Answer = f => f is FormBrowseChords;
				session.Start();
				Instrument inst = ChordEdit.CurrentConfiguration.CurrentInstrument;
				FrettedChord gchd = new FrettedChord(inst);
				Assert.True(gchd.SetFrets(new List<int> { -1, 0, 2, 2, 2, 0 }));
				gchd.SetChordInfo("A");
				XChordDatabase xchdbUser = new XChordDatabase { IsMaster = false, InstrumentGuid = inst.Identity };
				xchdbUser.SetChord(gchd, true);
				xchdbUser.Save(FormBrowseChords.LibraryFileName(false));
				new XChordDatabase { IsMaster = true, InstrumentGuid = inst.Identity }.Save(FormBrowseChords.LibraryFileName(true));
				session.Click("menuViewGuitarChords");
				FormBrowseChords frmBrowse = Application.OpenForms.OfType<FormBrowseChords>().Single();
				Control ucchdUser = frmBrowse.Controls.Find("User", true).Single();
				((TabControl)frmBrowse.Controls.Find("tabRight", true).Single()).SelectedIndex = 1;
				session.Pump(300);
				Assert.StartsWith("Showing chord 1 of 1 for 'A'.", ucchdUser.Controls.Find("lblInfo", true).Single().Text);

				((ToolStrip)ucchdUser.Controls.Find("toolStrip", true).Single()).Items["tsbutnDelete"].PerformClick();
				Assert.Null(frmBrowse.UserDatabase.FindChord(gchd));
				Assert.StartsWith("No 'A' chords in user database.", ucchdUser.Controls.Find("lblInfo", true).Single().Text);
				MainWindowSession.MenuItems(frmBrowse.MainMenuStrip.Items).Single(mnu => mnu.Name == "menuFileSaveUser").PerformClick();
				Assert.Equal(0, XChordDatabase.LoadXml(FormBrowseChords.LibraryFileName(false)).Tally());
				frmBrowse.Close();
				Assert.Empty(session.Dialogs);
			}
		}
	}
}
