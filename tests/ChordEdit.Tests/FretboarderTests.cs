using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FrettedInstrument;
using Xunit;
using ZenraTra.Forms;
using FB = Fretboarder.Fretboarder;

namespace ChordEdit.Tests
{
	public class FretboarderTests
	{
		static int CountPixels(string sFile, Color clr)
		{
			int c = 0;
			using (Bitmap bmp = new Bitmap(sFile))
				for (int x = 0; x < bmp.Width; x++)
					for (int y = 0; y < bmp.Height; y++)
						if (bmp.GetPixel(x, y).ToArgb() == clr.ToArgb())
							c++;
			return c;
		}

		// The file name the Save Image dialog returns goes to the private SaveImage(string).
		static void SaveImage(FB fb, string sFile)
		{
			typeof(FB).GetMethod("SaveImage", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null)
				.Invoke(fb, new object[] { sFile });
		}

		[Fact]
		public void FretboardShowsChordGivenAsFretsAndSavesItAsPng()
		{
			string sFile = Path.Combine(Path.GetTempPath(), "fbtest-" + Guid.NewGuid().ToString("N") + ".png");
			using (Form frm = new Form())
			{
				FB fb = new FB();
				fb.Size = new Size(200, 240);
				frm.Controls.Add(fb);
				frm.Show();
				fb.FingerColor = Color.Blue;
				try
				{
					// As FrettedChordAdapter.SetChord feeds it: a fret (and no finger) per string, then barre and title.
					int[] aFrets = { 3, 2, 0, 0, 3, 3 };
					for (int iString = 0; iString < fb.StringCount; iString++)
						fb.SetFinger(iString + 1, aFrets[iString], -1);
					fb.BarreFret = -1;
					fb.Title = "G";
					SaveImage(fb, sFile);
					Assert.True(CountPixels(sFile, Color.Blue) > 20);

					fb.Clear();
					SaveImage(fb, sFile);
					Assert.Equal(0, CountPixels(sFile, Color.Blue));
				}
				finally
				{
					File.Delete(sFile);
				}
			}
		}

		// A tuning note is named in the chosen spelling, never "?".
		[Fact]
		public void OpenStringsAreNamedInTheChosenSpelling()
		{
			FB fb = new FB();
			fb.InstrumentGuid = Instrument.Find("Guitar", "Open D").Identity;
			for (int iString = 1; iString <= fb.StringCount; iString++)
				fb.SetFinger(iString, 0, -1);
			fb.Chromatic = FB.EChromatic.Flat;
			Assert.EndsWith("[D A Gb D A D]", fb.Description);
			fb.Chromatic = FB.EChromatic.Sharp;
			Assert.EndsWith("[D A F# D A D]", fb.Description);
		}

		// The bar of x13331 (string 1 high E, barre on fret 1) spans strings 1 to 5, from
		// dot to dot, in horizontal layout (string 1 at the top) as in vertical layout.
		[Fact]
		public void PartialBarreCoversTheStringsOfItsDotsInBothLayouts()
		{
			using (Form frm = new Form())
			{
				FB fb = new FB { Size = new Size(240, 240), FingerColor = Color.Blue, BarreColor = Color.Red };
				frm.Controls.Add(fb);
				frm.Show();
				int[] aFrets = { 1, 3, 3, 3, 1, -1 };
				for (int iString = 0; iString < fb.StringCount; iString++)
					fb.SetFinger(iString + 1, aFrets[iString], -1);
				fb.BarreFret = 1;
				foreach (FB.EOrientation eo in new[] { FB.EOrientation.Vertical, FB.EOrientation.Horizontal })
				{
					fb.Orientation = eo;
					using (Bitmap bmp = fb.CreateGraphImage())
					{
						// Across the strings: y in horizontal layout, x in vertical.
						Func<Color, int[]> span = clr => Enumerable.Range(0, bmp.Width * bmp.Height)
							.Where(i => bmp.GetPixel(i % bmp.Width, i / bmp.Width).ToArgb() == clr.ToArgb())
							.Select(i => eo == FB.EOrientation.Horizontal ? i / bmp.Width : i % bmp.Width)
							.ToArray();
						int[] aBar = span(Color.Red), aDots = span(Color.Blue);
						Assert.InRange(aBar.Min() - aDots.Min(), -2, 2);
						Assert.InRange(aBar.Max() - aDots.Max(), -2, 2);
					}
				}
			}
		}

		[Fact]
		public void ResHelperFormsReadsEmbeddedTextByName()
		{
			string sRtf = new ResHelperForms().GetResourceString("ChordTypeHelp.rtf");
			Assert.StartsWith(@"{\rtf", sRtf);
		}

		// The designers of FormFrames, FormFramesInventory and UCChord read their .resources;
		// a missing one throws MissingManifestResourceException when the program creates the form.
		[Fact]
		public void FramesFormsAndChordTabsAreCreatedWithoutMissingResources()
		{
			using (var session = new MainWindowSession())
			{
				session.Answer = f => f is FormFrames || f is FormFramesInventory || f is FormBrowseChords;
				session.Start();
				session.Click("menuViewFramesForm");
				FormFrames frmFrames = Application.OpenForms.OfType<FormFrames>().Single();
				MainWindowSession.MenuItems(frmFrames.MainMenuStrip.Items).Single(mnu => mnu.Name == "menuOptionsInventory").PerformClick();
				// An empty master library, so the browser does not offer to build one and close.
				new XChordDatabase().Save(FormBrowseChords.LibraryFileName(true));
				session.Click("menuViewGuitarChords");
				FormBrowseChords frmBrowse = Application.OpenForms.OfType<FormBrowseChords>().Single();
				Assert.IsType<UCChord>(frmBrowse.Controls.Find("CreateFind", true).Single());
				Form frmInventory = Application.OpenForms.OfType<FormFramesInventory>().Single();
				foreach (Form f in new Form[] { frmInventory, frmFrames, frmBrowse })
					f.Close();
			}
		}
	}
}
