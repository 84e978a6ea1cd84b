/*
 * Each test opens a dialog modeless, fills its text boxes and presses its buttons through helpers
 * that find controls by name, then checks the files, settings or rendered lyrics the dialog's work
 * leaves behind. Config hands every test the one process-wide configuration, creating it under a
 * temporary folder only when none exists. Tests that alter that shared state (frames usage,
 * equivalences, frame files, chord types) put it back in finally blocks, because later tests in
 * the same run read the same configuration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FrettedInstrument;
using KeyMusic;
using Xunit;
using ZenraTra.Config;

namespace ChordEdit.Tests
{
	/// <summary>
	/// The dialogs the program opens, driven through their controls as a user would (shown
	/// modeless, so nothing blocks), followed by what their callers do after OK.
	/// </summary>
	public class DialogTests
	{
		static string TempDir()
		{
			// The "N" format gives the GUID as 32 hex digits without hyphens, so each call makes a
			// new, empty folder; nothing here deletes it.
			return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dlgtest-" + Guid.NewGuid().ToString("N"))).FullName;
		}

		/// <summary>
		/// The program's settings, loaded as at start-up; the settings folder goes to a temporary
		/// folder unless another test has set the settings up already.
		/// </summary>
		static Configurator Config()
		{
			if (!ChordEdit.HasConfiguration())
			{
				// The path is moved before Load runs, so the loaded settings and any folders made
				// from them sit under the temporary folder.
				XMLConfig.ConfigurationPath = TempDir();
				ChordEdit.SetConfiguration(Configurator.Load());
			}
			Configurator cfg = ChordEdit.CurrentConfiguration;
			// No default frames stand beside the test assembly to fill a new frames folder.
			Directory.CreateDirectory(cfg.GetFramesSubFolderName());
			return cfg;
		}

		/// <summary>
		/// Find with true searches nested containers too; Single throws when the name is missing or
		/// shared, and the cast throws when the control has another type, so a renamed or retyped
		/// control fails the test at once.
		/// </summary>
		static T Find<T>(Form form, string sName) where T : Control
		{
			return (T)form.Controls.Find(sName, true).Single();
		}

		/// <summary>
		/// Setting Text raises TextChanged just as typing does, so the dialog reacts as it would to
		/// a user.
		/// </summary>
		static void Type(Form form, string sName, string sText)
		{
			Find<TextBox>(form, sName).Text = sText;
		}

		static void Click(Form form, string sName)
		{
			Find<Button>(form, sName).PerformClick();
		}

		[Fact]
		public void SongConvertedToXmlAndBackKeepsTitleKeyAndLyrics()
		{
			Config();
			string sfn = Path.Combine(TempDir(), "Song.chl");
			// The song holds a title tag, a written-key tag and one lyric line whose chords are
			// written as (chord|word) pairs.
			File.WriteAllText(sfn, "[title:Morning Song]\r\n[keywritten:G]\r\n(G|Morning) has (D7|broken)\r\n");
			string sfnXml = Path.ChangeExtension(sfn, ".chlx");
			using (FormConvert form = new FormConvert())
			{
				form.Show();
				Find<ListBox>(form, "lbxFiles").Items.Add(sfn);
				Click(form, "butnConvert");
				Assert.StartsWith("<?xml", File.ReadAllText(sfnXml));
				// The source is deleted before converting back, so the file the parser reads below
				// can only be the one rebuilt from the XML.
				File.Delete(sfn);
				Find<ListBox>(form, "lbxFiles").Items.Add(sfnXml);
				Click(form, "butnConvert");
			}

			InputChordFileParser parser = new InputChordFileParser(sfn);
			parser.Parse();
			Assert.Equal("Morning Song", parser.Properties[EStringToken.Title]);
			Assert.Equal("G", parser.Properties[EStringToken.KeyWritten]);
			// The lyrics come back with their CRLF line ending intact.
			Assert.Equal("(G|Morning) has (D7|broken)\r\n", parser.Lyrics);
		}

		[Fact]
		public void InstrumentAddedInDialogReachesSettings()
		{
			Configurator cfg = Config();
			using (FormInstruments form = new FormInstruments())
			{
				form.Show();
				Type(form, "tbxName", "Bouzouki");
				Type(form, "tbxTuningName", "Irish GDAD");
				// The tuning is typed as a comma-separated list; the assertion below expects the
				// same numbers in the same order.
				Type(form, "tbxTuning", "62, 57, 50, 43");
				Click(form, "butnAdd");
				Click(form, "butnOK");
				// The form was shown modeless, so DialogResult stays readable after OK without a
				// modal loop returning it.
				Assert.Equal(DialogResult.OK, form.DialogResult);
				// What View > Instruments does after OK.
				cfg.UpdateInstrumentDictionary(form.Instruments, true);
			}

			// Single fails if the dialog added the instrument twice or not at all.
			Instrument instr = cfg.Instruments.Values.Single(i => i.Name == "Bouzouki");
			Assert.Equal(new[] { 62, 57, 50, 43 }, instr.Tuning);
			// The update also gives a new instrument its own frames folder.
			Assert.True(Directory.Exists(cfg.GetInstrumentSubFolderName(instr, Configurator.EInstrumentFolder.Frames)));

			// A list that lacks a built-in gets it back, and its folder stays.
			Instrument instrBuiltIn = Instrument.Find("Guitar", "DADGAD");
			string sFolder = Directory.CreateDirectory(cfg.GetInstrumentSubFolderName(instrBuiltIn, Configurator.EInstrumentFolder.Frames)).FullName;
			// A full copy of the instrument list minus one built-in, handed to the same update the
			// dialog's caller uses.
			InstrumentDictionary dict = Instrument.CloneDictionary();
			dict.Remove(instrBuiltIn.Identity);
			cfg.UpdateInstrumentDictionary(dict, true);
			Assert.Contains(instrBuiltIn.Identity, cfg.Instruments.Keys);
			Assert.True(Directory.Exists(sFolder));
		}

		static string Render(string sLyrics)
		{
			// Written and played keys are both C, so no transposing changes the chord names the
			// frame lookup sees.
			SongProperties props = new SongProperties();
			props[EStringToken.KeyWritten] = "C";
			props[EStringToken.KeyPlayed] = "C";
			LyricsGenerator lygen = new LyricsGenerator(props, new Dictionary<string, string>(), sLyrics, true);
			lygen.GenerateLyrics();
			// The generator leaves its output in the Lyrics property of the properties it was
			// given.
			return props[EStringToken.Lyrics];
		}

		[Fact]
		public void EquivalenceAddedInDialogLetsRenderUseThatFrame()
		{
			Configurator cfg = Config();
			string sFrame = Path.Combine(cfg.GetFramesSubFolderName(), "Csus4.png");
			using (Bitmap bmp = new Bitmap(20, 24))
				bmp.Save(sFrame, ImageFormat.Png);
			// The reload puts the new file into the configuration's frames dictionary, which
			// Render consults.
			cfg.ReloadFramesDictionary();
			EquivalentFormList eqvflSaved = cfg.EquivalentForms;
			EFramesUsage efuSaved = cfg.FramesUsage;
			// Always makes the renderer use a frame whenever one is found, so whether the frame
			// file appears in the output shows whether the lookup succeeded.
			cfg.FramesUsage = EFramesUsage.Always;
			try
			{
				// With only Csus4.png on disk and no equivalence yet, "Csus" finds no frame.
				Assert.DoesNotContain("Csus4.png", Render("(Csus|hold)"));
				using (FormEquiv form = new FormEquiv())
				{
					form.Show();
					Type(form, "tbxLeft", "sus");
					Type(form, "tbxRight", "sus4");
					Click(form, "butnAdd");
					Click(form, "butnOK");
				}
				// Once "sus" is mapped to "sus4", Csus resolves to the Csus4 frame, which the page
				// references under Images/.
				Assert.Contains("Images/Csus4.png", Render("(Csus|hold)"));
			}
			finally
			{
				cfg.FramesUsage = efuSaved;
				// Restoring the saved equivalence list undoes what the dialog added for later
				// tests.
				cfg.UpdateEquivalenceMap(eqvflSaved);
				File.Delete(sFrame);
				cfg.ReloadFramesDictionary();
			}
		}

		static void AddChordType(FormChordTypes form, string sName, params int[] aItems)
		{
			Type(form, "tbxNameNew", sName);
			// The Add command is a menu item, so it is found by name in the flattened menu tree
			// and clicked.
			MainWindowSession.MenuItems(form.MainMenuStrip.Items).Single(mnu => mnu.Name == "menuEditAdd").PerformClick();
			foreach (int iItem in aItems)
			{
				Find<CheckedListBox>(form, "ckbxTypeTones").SetItemChecked(iItem, true);
				// Pending window messages are handled after each tick, before the next item is
				// ticked.
				Application.DoEvents();
			}
		}

		// Each ticked tone is stored as its degree; VII stays 12 and IX folds to II.
		[Fact]
		public void TonesTickedInChordTypesAreStoredAsTheirDegrees()
		{
			using (var session = new MainWindowSession())
			{
				// The warnings before a save are answered Yes.
				session.Answer = f =>
				{
					// Any form other than the save warning is left alone only if it is the
					// chord-types form under test; every other form returns false, so the watcher
					// closes it and records its title.
					if (f.Text != "Save Chord Types Warnings")
						return f is FormChordTypes;
					// The ampersand is stripped because it marks the mnemonic letter in the
					// button's text.
					f.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == "Yes").PerformClick();
					return true;
				};
				try
				{
					using (FormChordTypes form = new FormChordTypes(Config()))
					{
						form.Show();
						AddChordType(form, "Maj9sus4", 11, 14);
						ListBox lbxTypes = Find<ListBox>(form, "lbxChordTypes");
						var ti = (FormChordTypes.TypeItem)lbxTypes.SelectedItem;
						// The tones read back from the selected list entry include the degrees
						// ticked on top of the ones the new type starts with.
						Assert.Equal(new[] { ERoman.I, ERoman.III, ERoman.V, ERoman.VII, ERoman.II }, ti.Type.Tones);
						// A name in the list, saved or not, is not added twice.
						AddChordType(form, "Maj9sus4");
						Assert.Single(lbxTypes.Items.Cast<FormChordTypes.TypeItem>(), t => t.Type.TypeName == "Maj9sus4");
						MainWindowSession.MenuItems(form.MainMenuStrip.Items).Single(mnu => mnu.Name == "menuFileSave").PerformClick();
					}
					// Reopened over the saved types, another new type saves beside them.
					using (FormChordTypes form = new FormChordTypes(Config()))
					{
						form.Show();
						AddChordType(form, "m9sus4", 11);
						MainWindowSession.MenuItems(form.MainMenuStrip.Items).Single(mnu => mnu.Name == "menuFileSave").PerformClick();
					}
					Assert.True(ChordAnalyzer.DictChordTypes.ContainsKey("m9sus4"));
					// Exactly one form the test did not answer opened, and its title was empty.
					Assert.Equal(new[] { "" }, session.Dialogs);
				}
				finally
				{
					// Restoring the default chord types removes the ones saved here from the
					// static dictionary that later tests read.
					ChordAnalyzer.ResetDefaultChordTypes();
				}
			}
		}

		[Fact]
		public void FrameImportedFromPngIsStoredUnderItsCheckedName()
		{
			Configurator cfg = Config();
			string sPng = Path.Combine(TempDir(), "scan.png");
			using (Bitmap bmp = new Bitmap(20, 24))
				bmp.Save(sPng, ImageFormat.Png);
			string sFolder = cfg.GetFramesSubFolderName();
			using (FormNewFrame form = new FormNewFrame(sPng))
			{
				form.Show();
				// Two variant marks: no frame file name.
				Type(form, "tbxName", "G7!barE!2");
				Click(form, "butnOK");
				// The rejected name keeps the dialog from closing with OK and writes no frame
				// file.
				Assert.NotEqual(DialogResult.OK, form.DialogResult);
				Assert.Empty(Directory.GetFiles(sFolder, "G7*"));

				Type(form, "tbxName", "D/F#!barE");
				Click(form, "butnOK");
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}

			// The "/" in the chord name becomes "_" in the stored file name, while the frames
			// dictionary below is keyed by the name with "/".
			string sStored = Path.Combine(sFolder, "D_F#!barE.png");
			try
			{
				Assert.True(File.Exists(sStored));
				Assert.Equal("D/F#!barE", cfg.Frames["D/F#!barE"].NameWithVariant);
			}
			finally
			{
				File.Delete(sStored);
				// The reload drops the deleted frame from the shared dictionary.
				cfg.ReloadFramesDictionary();
			}
		}
	}
}
