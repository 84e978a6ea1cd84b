using System;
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
	}
}
