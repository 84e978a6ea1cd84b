/*
 * Saves a one-chord library plain and compressed, loads each file back and compares the frets,
 * root, quality and LastUpdated stamp.
 */
using System.IO;
using System.Linq;
using FrettedInstrument;
using Xunit;

namespace ChordEdit.Tests
{
	public class GeneralTests
	{
		[Fact]
		public void ChordLibrarySavedPlainAndCompressedLoadsBack()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			// -1 marks a string not played; the list runs from the lowest string.
			var xfc = new XFrettedChord { FretList = new FretSet(new[] { -1, 3, 2, 0, 1, 0 }), RootNote = "C", ChordType = "m", Quality = 0.5f };
			var xens = new XChordNoteEnsemble();
			xens.Add(xfc, true);
			var xcdb = new XChordDatabase();
			xcdb.Add("m", xens);

			foreach (bool bCompressed in new[] { false, true }) {
				string sfn = Path.Combine(dir, bCompressed ? "z.xchd" : "p.xchd");
				xcdb.Save(sfn, bCompressed);
				// plain files are XML text, compressed ones are not
				Assert.Equal(!bCompressed, File.ReadAllText(sfn).Contains("<XChordDatabase"));

				XChordDatabase back = XChordDatabase.LoadXml(sfn, bCompressed);
				XFrettedChord xfcBack = back.ChordEnumerator().Single();
				Assert.Equal(new[] { -1, 3, 2, 0, 1, 0 }, xfcBack.FretList);
				Assert.Equal("C", xfcBack.RootNote);
				Assert.Equal(0.5f, xfcBack.Quality);
				// LastUpdated comes back unchanged, so loading does not stamp the library anew.
				Assert.Equal(xcdb.LastUpdated, back.LastUpdated);
			}
		}
	}
}
