/*
 * Tests chord frames, the images shown beside lyrics, together with frame file naming, title
 * sorting and the Chord Helper list. NewConfiguration loads a Configurator from a temp folder and
 * installs it globally for ChordEdit, and Dispose clears it after each test. The render test
 * writes PNG frames, reloads the frame dictionary, generates lyrics and renders HTML. It then
 * checks which image links appear and which chord names were counted as substitutions.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using KeyMusic;
using Xunit;
using ZenraTra.Config;

namespace ChordEdit.Tests
{
	/// <summary>
	/// xUnit creates a new instance for each test and disposes it afterwards, so the global
	/// configuration is cleared after every test.
	/// </summary>
	public class FramesTests : System.IDisposable
	{
		// other tests set a configuration of their own
		public void Dispose()
		{
			ChordEdit.SetConfiguration(null);
		}

		/// <summary>A fresh configuration whose settings and frames live in a new temp folder.</summary>
		private static Configurator NewConfiguration(string dir)
		{
			// The path must be set before Load so that settings and frames are read from the new
			// folder.
			XMLConfig.ConfigurationPath = dir;
			ChordEdit.SetConfiguration(null);
			Configurator cfg = Configurator.Load();
			ChordEdit.SetConfiguration(cfg);
			return cfg;
		}

		[Fact]
		public void SongRendersWithMatchingFramesAndCountsSubstitutions()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			Configurator cfg = NewConfiguration(dir);
			string sFrames = Directory.CreateDirectory(cfg.GetFramesSubFolderName()).FullName;
			// Blank 8x8 PNGs are enough; only the encoded file names matter to the frame lookup.
			foreach (string sChord in new[] { "Am", "C", "F#m", "G/B" })
				using (Bitmap bmp = new Bitmap(8, 8))
					bmp.Save(Path.Combine(sFrames, FrameID.EncodeChordFileName(sChord)), ImageFormat.Png);
			// The frames dictionary is only refilled from the folder when it is reloaded, so this
			// call makes the four new files visible.
			Assert.True(cfg.ReloadFramesDictionary());
			cfg.PreviewFolder = Directory.CreateDirectory(Path.Combine(dir, "preview")).FullName;
			cfg.TemplateFile = Path.Combine(dir, "song.htm");
			File.WriteAllText(cfg.TemplateFile, "<body>{lyrics}</body>\n");
			cfg.StyleSheet = Path.Combine(dir, "song.css");
			File.WriteAllText(cfg.StyleSheet, "body {}\n");

			// as FormEdit.RenderOutput does, with frames declared by the song's tag
			cfg.Frames.ResetSubsitutions(null);
			SongProperties props = new SongProperties();
			props[EStringToken.KeyWritten] = "C";
			props[EStringToken.KeyPlayed] = "C";
			// Amin appears twice and has no frame of its own, only Am; D has no frame at all. C,
			// F#m and G/B match their files exactly.
			string sLyrics = "(frames)\n(Amin|Hel)lo (C|world) (F#m|and) (G/B|you) (D|too) (Amin|again)\n";
			LyricsGenerator lg = new LyricsGenerator(props, new Dictionary<string, string>(), sLyrics, true);
			lg.GenerateLyrics();
			RenderParameters ogp = new RenderParameters();
			ogp.Properties = lg.Properties;
			string sHtml = File.ReadAllText(new Renderer(ogp).Generate());

			Assert.Contains("Images/Am.png", sHtml);
			Assert.Contains("Images/C.png", sHtml);
			// In the link '#' is escaped as %23, while the file copied into the preview folder
			// keeps F#m.png as its name.
			Assert.Contains("Images/F%23m.png", sHtml);
			// A slash cannot be in a file name, so G/B is stored and linked as G_B.
			Assert.Contains("Images/G_B.png", sHtml);
			Assert.DoesNotContain("Images/D", sHtml);
			Assert.True(File.Exists(Path.Combine(cfg.PreviewFolder, "Images", "F#m.png")));
			SubstitutionDictionary subs = cfg.Frames.Substitutions;
			// Only names that did not match exactly are recorded: Amin, which maps to Am, and D,
			// which maps to nothing.
			Assert.Equal(new[] { "Amin", "D" }, subs.Keys.OrderBy(k => k).ToArray());
			Assert.Equal("Am", subs["Amin"].Frame.NameWithVariant);
			// Count is 2 because Amin occurs twice in the lyrics.
			Assert.Equal(2, subs["Amin"].Count);
			Assert.Null(subs["D"].Frame);
		}

		[Fact]
		public void FrameLookupFallsBackToVariantsAndEquivalentsInOrder()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			Configurator cfg = NewConfiguration(dir);
			// Frames are added from paths alone, and no files are written for them, so the lookup
			// works on names only.
			foreach (string sName in new[] { "Am!barE", "C!3rd", "C!1st", "E", "Em" })
				cfg.Frames.Add(new FrameID(Path.Combine(dir, FrameID.EncodeChordFileName(sName))));

			// the variant asked for, an equivalent spelling keeping the variant, the chord without
			// the variant, then the first variant of the chord by name
			Assert.Equal("Am!barE", cfg.Frames.FindBestMatch("Amin", "barE", 1).Key);
			Assert.Equal("E", cfg.Frames.FindBestMatch("E", "drone", 1).Key);
			Assert.Equal("Em", cfg.Frames.FindBestMatch("Emin", "drone", 1).Key);
			// With no variant asked for, C!1st is chosen over C!3rd even though C!3rd was added
			// first.
			Assert.Equal("C!1st", cfg.Frames.FindBestMatch("C", null, 1).Key);
			// AnyExist matches on the chord without its variant: C!9th is found through C's
			// frames, while Cm has none.
			Assert.True(cfg.Frames.AnyExist("C!9th"));
			Assert.False(cfg.Frames.AnyExist("Cm"));
		}

		[Fact]
		public void FrameFileNamesAreCheckedAndRoundTrip()
		{
			// An invalid file name character gives null instead of an escaped name.
			Assert.Null(FrameID.EncodeChordFileName("C:x"));
			// Names with two variant marks, or with an extension other than .png, are rejected;
			// the case of the extension does not matter.
			Assert.False(FrameID.VerifyChordFileName("/f/C!a!b.png"));
			Assert.False(FrameID.VerifyChordFileName("/f/C.jpg"));
			Assert.True(FrameID.VerifyChordFileName("/f/Am7!barE.PNG"));

			FrameID frid = new FrameID(Path.Combine("/f", FrameID.EncodeChordFileName("Bbm7/F!2")));
			Assert.Equal("Bbm7/F!2", frid.NameWithVariant);
			Assert.Equal("Bbm7/F", frid.Root);
			Assert.Equal("2", frid.Variant);
			// Root keeps the bass note after the slash; MusicalChord drops the root note Bb and
			// leaves the type and bass, m7/F.
			Assert.Equal("m7/F", frid.MusicalChord);
		}

		[Fact]
		public void GangIndexSortsTitlesWithoutLeadingArticles()
		{
			List<string> lstTitles = new List<string> { "The Water Is Wide", "Theme", "A Bicycle Built for Two", "L'Amour", "Amazing Grace" };
			lstTitles.Sort(new Articles.Comparer(new Articles(Articles.ELang.All)));
			// The sort keys are Water, Theme, Bicycle, Amour and Amazing. Amazing comes before
			// Amour, and "Theme" is not taken as the article "The".
			Assert.Equal(new[] { "Amazing Grace", "L'Amour", "A Bicycle Built for Two", "Theme", "The Water Is Wide" }, lstTitles);
		}

		[Fact]
		public void ChordHelperListsChordsForNotesBestFirst()
		{
			// as FormChordHelper.UpdateChordList does
			List<string> lstNotes = Scales.ParseNoteNames("E G C");
			List<ChordItem> lstItems = ChordAnalyzer.AnalyzeAndScore(lstNotes, null).Select(cres => new ChordItem(cres, true)).ToList();

			Assert.Equal("C", lstItems[0].Name);
			// ToString shows the name followed by its score in brackets.
			Assert.Equal(string.Format("C ({0})", lstItems[0].Score), lstItems[0].ToString());
			Assert.True(lstItems.Count > 1);
			// Scores must come in ascending order, so the best chord, C, with the lowest score, is
			// first.
			Assert.Equal(lstItems.Select(ci => ci.Score).OrderBy(i => i), lstItems.Select(ci => ci.Score));
		}
	}
}
