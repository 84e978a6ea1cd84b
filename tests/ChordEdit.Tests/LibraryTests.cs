using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FrettedInstrument;
using Xunit;

namespace ChordEdit.Tests
{
	public class LibraryTests
	{
		// Options > Test > Generate Chord Library for the current instrument; returns the saved master.
		static XChordDatabase GenerateMaster(MainWindowSession session)
		{
			session.Answer = f => f is FormGenChordLibrary;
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
			Assert.Empty(session.Dialogs);
			return XChordDatabase.LoadXml(FormBrowseChords.LibraryFileName(true));
		}

		// The chord browser over a user library of the given 'A' chords (frets from the lowest
		// string on) and an empty master, with its User tab chosen.
		static FormBrowseChords OpenUserTab(MainWindowSession session, params int[][] aaFrets)
		{
			Instrument inst = ChordEdit.CurrentConfiguration.CurrentInstrument;
			XChordDatabase xchdbUser = new XChordDatabase { IsMaster = false, InstrumentGuid = inst.Identity };
			foreach (int[] aFrets in aaFrets)
			{
				FrettedChord gchd = new FrettedChord(inst);
				Assert.True(gchd.SetFrets(aFrets.ToList()));
				gchd.SetChordInfo("A");
				xchdbUser.SetChord(gchd, true);
			}
			xchdbUser.Save(FormBrowseChords.LibraryFileName(false));
			new XChordDatabase { IsMaster = true, InstrumentGuid = inst.Identity }.Save(FormBrowseChords.LibraryFileName(true));
			session.Click("menuViewGuitarChords");
			FormBrowseChords frmBrowse = Application.OpenForms.OfType<FormBrowseChords>().Single();
			((TabControl)frmBrowse.Controls.Find("tabRight", true).Single()).SelectedIndex = 1;
			session.Pump(300);
			return frmBrowse;
		}

		[Fact]
		public void MasterLibraryIsGeneratedAndSavedWithChords()
		{
			using (var session = new MainWindowSession())
			{
				ChordEdit.SetConfiguration(Configurator.Load());
				XChordDatabase db = GenerateMaster(session);
				Assert.InRange(db.Tally(), 1, 10 * db.ChordCombinationsCount);
			}
		}

		// A library generated for an instrument other than Guitar Standard names that
		// instrument, so the chord browser takes it.
		[Fact]
		public void GeneratedMasterLibraryNamesItsInstrument()
		{
			using (var session = new MainWindowSession())
			{
				ChordEdit.SetConfiguration(Configurator.Load());
				Instrument inst = Instrument.Find("Ukulele", "Standard");
				ChordEdit.CurrentConfiguration.CurrentInstrumentGuid = inst.Identity;
				Assert.Equal(inst.Identity, GenerateMaster(session).InstrumentGuid);
			}
		}

		// The User tab is the editable user library. Its chord shows when the tab is first
		// chosen, the toolbar's delete removes it, and Save User writes the library without it.
		[Fact]
		public void ChordDeletedOnTheUserTabLeavesTheUserLibrary()
		{
			using (var session = new MainWindowSession())
			{
				session.Answer = f => f is FormBrowseChords;
				session.Start();
				FormBrowseChords frmBrowse = OpenUserTab(session, new[] { -1, 0, 2, 2, 2, 0 });
				Control ucchdUser = frmBrowse.Controls.Find("User", true).Single();
				Assert.StartsWith("Showing chord 1 of 1 for 'A'.", ucchdUser.Controls.Find("lblInfo", true).Single().Text);

				((ToolStrip)ucchdUser.Controls.Find("toolStrip", true).Single()).Items["tsbutnDelete"].PerformClick();
				Assert.Equal(0, frmBrowse.UserDatabase.Tally());
				Assert.StartsWith("No 'A' chords in user database.", ucchdUser.Controls.Find("lblInfo", true).Single().Text);
				MainWindowSession.MenuItems(frmBrowse.MainMenuStrip.Items).Single(mnu => mnu.Name == "menuFileSaveUser").PerformClick();
				Assert.Equal(0, XChordDatabase.LoadXml(FormBrowseChords.LibraryFileName(false)).Tally());
				frmBrowse.Close();
				Assert.Empty(session.Dialogs);
			}
		}

		// A user library that fails to load is left as it is, not replaced by an empty one.
		[Fact]
		public void UserLibraryThatFailsToLoadIsKept()
		{
			using (var session = new MainWindowSession())
			{
				session.Answer = f => f is FormBrowseChords;
				session.Start();
				string sfnUser = FormBrowseChords.LibraryFileName(false);
				File.WriteAllText(sfnUser, "not a library");
				new XChordDatabase { IsMaster = true, InstrumentGuid = ChordEdit.CurrentConfiguration.CurrentInstrument.Identity }.Save(FormBrowseChords.LibraryFileName(true));
				session.Click("menuViewGuitarChords");
				FormBrowseChords frmBrowse = Application.OpenForms.OfType<FormBrowseChords>().Single();
				Assert.Equal("not a library", File.ReadAllText(sfnUser));
				Assert.Equal(0, frmBrowse.UserDatabase.Tally());
				frmBrowse.Close();
				Assert.Equal(new[] { "Load Chord Database Failed." }, session.Dialogs);
			}
		}

		// Each number in a chord's line counts what its label says.
		[Fact]
		public void ChordLineCountsFrettedOpenAndDeadStrings()
		{
			using (var session = new MainWindowSession())
			{
				session.Answer = f => f is FormBrowseChords;
				session.Start();
				FormBrowseChords frmBrowse = OpenUserTab(session, new[] { 0, 0, 2, 2, 2, 0 }, new[] { -1, 0, 2, 2, 2, 0 });
				Control ucchdUser = frmBrowse.Controls.Find("User", true).Single();
				var lsInfo = new List<string>();
				for (int i = 0; i < 2; i++)
				{
					lsInfo.Add(ucchdUser.Controls.Find("lblInfo", true).Single().Text);
					((ToolStrip)ucchdUser.Controls.Find("toolStrip", true).Single()).Items["tsbutnFwd"].PerformClick();
				}
				Assert.Contains(lsInfo, s => s.Contains("3 strings fretted, 3 open, 0 dead."));
				Assert.Contains(lsInfo, s => s.Contains("3 strings fretted, 2 open, 1 dead."));
				frmBrowse.Close();
				Assert.Empty(session.Dialogs);
			}
		}

		// With no sort stored, the browser opens sorted by dead strings, then quality.
		[Fact]
		public void ChordBrowserFirstOpensWithTheDefaultSort()
		{
			using (var session = new MainWindowSession())
			{
				session.Answer = f => f is FormBrowseChords;
				session.Start();
				FormBrowseChords frmBrowse = OpenUserTab(session, new[] { 0, 0, 2, 2, 2, 0 });
				ToolStrip ts = (ToolStrip)frmBrowse.Controls.Find("User", true).Single().Controls.Find("toolStrip", true).Single();
				Assert.True(((ToolStripMenuItem)((ToolStripDropDownItem)ts.Items["tsddSort"]).DropDownItems["tsddSortDeadQuality"]).Checked);
				frmBrowse.Close();
				Assert.Empty(session.Dialogs);
			}
		}

		// After Adjust Quality > OK the reassessed master carries the stamp of the
		// parameters it was scored with, in the browser and once saved, so no mismatch warning shows.
		[Fact]
		public void ReassessedMasterLibraryCarriesTheCurrentParameterStamp()
		{
			using (var session = new MainWindowSession())
			{
				session.Answer = f =>
				{
					if (f is FormChordAssessment)
						((Button)f.Controls.Find("butnOK", true).Single()).PerformClick();
					return f is FormBrowseChords || f is FormChordAssessment;
				};
				session.Start();
				ChordEdit.CurrentConfiguration.AllowAdvancedFeatures = true;
				FormBrowseChords frmBrowse = OpenUserTab(session);
				session.Dialogs.Clear();   // an unstamped master warns when first read from disk
				foreach (string sMenu in new[] { "menuOptionsAdjustQuality", "menuFileSaveMaster" })
				{
					MainWindowSession.MenuItems(frmBrowse.MainMenuStrip.Items).Single(mnu => mnu.Name == sMenu).PerformClick();
					session.Pump(300);
				}
				Assert.True(XChordDatabase.LoadXml(FormBrowseChords.LibraryFileName(true)).VerifyParameterSet());
				frmBrowse.Close();
				Assert.Empty(session.Dialogs);
			}
		}
	}
}
