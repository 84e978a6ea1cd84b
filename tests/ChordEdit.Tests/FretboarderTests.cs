using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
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

		[Fact]
		public void ResHelperFormsReadsEmbeddedTextByName()
		{
			string sRtf = new ResHelperForms().GetResourceString("ChordTypeHelp.rtf");
			Assert.StartsWith(@"{\rtf", sRtf);
		}

		// The designers of FormFrames, FormFramesInventory and UCChord read these; a missing
		// .resources throws MissingManifestResourceException when the form is created.
		[Fact]
		public void FormDesignerResourcesAreEmbedded()
		{
			Assembly asm = typeof(FB).Assembly;
			Assert.IsType<Icon>(new ResourceManager("ChordEdit.FormFrames", asm).GetObject("$this.Icon"));
			Assert.IsType<Bitmap>(new ResourceManager("ChordEdit.FormFrames", asm).GetObject("tsbutnCase.Image"));
			Assert.IsType<Bitmap>(new ResourceManager("ChordEdit.FormFramesInventory", asm).GetObject("tsbutnExit.Image"));
			Assert.IsType<Bitmap>(new ResourceManager("ChordEdit.UCChord", asm).GetObject("tsbutnPlayChord.Image"));
		}
	}
}
