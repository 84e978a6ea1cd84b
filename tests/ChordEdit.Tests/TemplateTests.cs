/*
 * Drives the main window through a MainWindowSession, which writes song files, starts the
 * application, clicks menus, answers dialogs and records any dialogs left unanswered. The first
 * test repeats the rendering steps by hand: it parses a song, sets the style sheet and font size,
 * generates lyrics and renders a page, then checks the HTML and the CSS written beside it. The
 * other tests render through the user interface, using a nested #if user template, a multiple
 * render with an index page, and each entry under Help > Examples. An empty session.Dialogs at the
 * end means no error dialog appeared.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using App = global::ChordEdit.ChordEdit;

namespace ChordEdit.Tests
{
	/// <summary>
	/// The files shipped beside the program: the templates and style sheet that songs are rendered
	/// through, and the example songs of Help > Examples.
	/// </summary>
	public class TemplateTests
	{
		[Fact]
		public void SongRenderedThroughShippedTemplateHasTitleLyricsAndChords()
		{
			using (var session = new MainWindowSession())
			{
				session.Start();
				Configurator cfg = App.CurrentConfiguration;
				// Until it is changed, the configuration points at the shipped template.
				Assert.Equal(Configurator.DefaultTemplatePath, cfg.TemplateFile);
				string sfn = session.WriteSong("Shipped.chl",
					"[title:Shipped Song]\n[composer:Some Body]\n[keywritten:A]\n[keyplayed:A]\n(A|Sing it) (D|loud)\n");

				// The steps of FormGang.RenderFile, with the font size the Properties tab adds.
				InputChordFileParser parser = new InputChordFileParser(sfn);
				parser.Parse();
				// Only the file name is stored, so the page links to the style sheet by a relative
				// href.
				parser.Properties[EStringToken.StyleSheet] = Path.GetFileName(cfg.StyleSheet);
				parser.Properties[EStringToken.FontSize] = "20";
				new LyricsGenerator(parser.Properties, new Dictionary<string, string>(), parser.Lyrics, true).GenerateLyrics();
				RenderParameters rp = new RenderParameters { LyricsFilePath = sfn, Properties = parser.Properties };
				// Generate returns the path of the page it wrote, and that file is read back.
				string sPage = File.ReadAllText(new Renderer(rp).Generate());

				Assert.Contains("<title>Shipped Song</title>", sPage);
				Assert.Contains("Some Body", sPage);
				Assert.DoesNotContain("class=\"additional\"", sPage);
				Assert.Contains("href=\"ChordDefault.css\"", sPage);
				// Spaces inside a lyric are written as non-breaking spaces.
				Assert.Contains("Sing&nbsp;it", sPage);
				Assert.Contains("<span>.</span>D<span>.</span>", sPage);
				string sCss = File.ReadAllText(Path.Combine(session.PreviewDir, "ChordDefault.css"));
				Assert.Contains("font-size: 20pt;", sCss);
				// The font size fills the style sheet's conditional block, and the #if directive
				// itself does not remain in the written CSS.
				Assert.DoesNotContain("#if fontsize", sCss);
			}
		}

		[Fact]
		public void NestedIfInAUserTemplateShowsOnlyWhenBothHold()
		{
			using (var session = new MainWindowSession())
			{
				// The outer #if tests composer and the inner one tests title; the song has a title
				// but no composer, so the inner line must not appear.
				string sfnTemplate = session.WriteSong("User.htm", "User template\n#if composer\nBy {composer}\n#if title\nCalled {title}\n#endif\n#endif\n");
				session.Start(session.WriteSong("Nested.chl", "[title:Nested]\n(G|Hello)\n"));
				// The template is set after start-up and takes effect when the preview tab renders
				// the song.
				App.CurrentConfiguration.TemplateFile = sfnTemplate;
				session.ShowTab("tbpgPreview");
				string sPage = File.ReadAllText(Path.Combine(session.PreviewDir, "Nested.htm"));
				Assert.Contains("User template", sPage);
				Assert.DoesNotContain("Called", sPage);
				Assert.Empty(session.Dialogs);
			}
		}

		[Fact]
		public void RenderMultipleWritesBothSongsAndAnIndexListingThem()
		{
			using (var session = new MainWindowSession())
			{
				string sfnFirst = session.WriteSong("First.chl", "[title:Apple Song]\n[keywritten:G]\n(G|one)\n");
				string sfnSecond = session.WriteSong("Second.chl", "[title:Berry Song]\n[keywritten:C]\n(C|two)\n");
				bool bStarted = false;
				// Fills the first FormGang that appears: it lists both songs, ticks the index
				// option and clicks Start. Returning false leaves every other form unanswered;
				// bStarted stops a second FormGang from being handled.
				session.Answer = f =>
				{
					if (!(f is FormGang) || bStarted)
						return false;
					bStarted = true;
					ListBox lbxRender = (ListBox)f.Controls.Find("lbxRender", true).Single();
					lbxRender.Items.Add(sfnFirst);
					lbxRender.Items.Add(sfnSecond);
					((CheckBox)f.Controls.Find("ckbxRenderIndex", true).Single()).Checked = true;
					((Button)f.Controls.Find("butnStart", true).Single()).PerformClick();
					return true;
				};
				session.Start();
				session.Click("mnuActionsMultiple");

				Assert.True(bStarted);
				Assert.Empty(session.Dialogs);
				Assert.Contains("Berry Song", File.ReadAllText(Path.Combine(session.PreviewDir, "Second.htm")));
				string sIndex = File.ReadAllText(Path.Combine(session.PreviewDir, "index.html"));
				// The index links each song's .htm page under its title.
				Assert.Contains("<a href=\"First.htm\">Apple Song</a>", sIndex);
				Assert.Contains("<a href=\"Second.htm\">Berry Song</a>", sIndex);
			}
		}

		[Fact]
		public void EveryShippedExampleOpensThroughHelpExamples()
		{
			using (var session = new MainWindowSession())
			{
				session.Start();
				ToolStripItem[] aItems = session.Menu("mnuHelpExamples").DropDownItems.Cast<ToolStripItem>().ToArray();
				// The pattern *.chl* matches both .chl and .chlx files, so there must be one menu
				// item for each example file.
				Assert.Equal(Directory.GetFiles(Configurator.ExamplesDirectory, "*.chl*").Length, aItems.Length);
				Assert.Contains(aItems, mnu => ((string)mnu.Tag).EndsWith(".chlx"));
				foreach (ToolStripItem mnu in aItems)
				{
					mnu.PerformClick();
					// Gives the window time to load the song before its controls are read.
					session.Pump(100);
					// The menu names the file; the song opened must be that one.
					string sTitle = session.Control<TextBox>("tbxTitle").Text;
					Assert.False(string.IsNullOrEmpty(sTitle));
					// The menu text must start with the loaded song's title.
					Assert.StartsWith(sTitle, mnu.Text);
					// A "|" shows that the lyrics were loaded with their chord groups.
					Assert.Contains("|", session.Control<TextBox>("tbxLyrics").Text);
					Assert.NotEqual("Unknown", session.Control<ComboBox>("cbxKeyOrig").Text);
				}
				Assert.Empty(session.Dialogs);
			}
		}
	}
}
