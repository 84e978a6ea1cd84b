/*
 * A disposable session gives each test its own temporary settings folder and preview folder,
 * resets the process-wide configuration, and can write settings that already accept the licence. A
 * WinForms timer checks the open forms every 100 ms. Each form the test's Answer callback does not
 * claim is closed and its title recorded, so a dialog never waits for a user. Start builds the
 * main window as the program does, registers it as the application's edit form and pumps messages
 * until start-up settles. The tests then drive the window through its menus and controls and check
 * text boxes, written files and the recorded dialogs. Dispose restores the configuration path and
 * removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenraTra.Config;
using App = global::ChordEdit.ChordEdit;

namespace ChordEdit.Tests
{
	/// <summary>
	/// The main window as Main creates it, with a settings folder and a preview folder of its own.
	/// Unless the test answers the licence itself, it starts behind it: the settings are written as
	/// the program writes them after a user accepted. Any other dialog that opens is closed and
	/// recorded in Dialogs, so a failing job fails its test instead of waiting for a user.
	/// </summary>
	internal sealed class MainWindowSession : IDisposable
	{
		/// <summary>
		/// Captured when the session is created, before the constructor redirects the path, so
		/// Dispose can put back the path the process had.
		/// </summary>
		private readonly string sConfigPathOld = XMLConfig.ConfigurationPath;
		/// <summary>
		/// A WinForms timer fires on the UI thread only while messages are processed: during Pump,
		/// during DoEvents, or inside the message loop of a modal dialog. That last case is how it
		/// reaches dialogs that would otherwise block.
		/// </summary>
		private readonly Timer timerDialogs = new Timer { Interval = 100 };

		public string Dir { get; }
		public string PreviewDir { get; }
		public FormEdit Form { get; private set; }
		public List<string> Dialogs { get; } = new List<string>();
		/// <summary>Gets the first look at every other form; returns true when it answered it.</summary>
		public Func<Form, bool> Answer { get; set; }

		public MainWindowSession(bool bAccepted = true)
		{
			Dir = Path.Combine(Path.GetTempPath(), "ChordEditTest_" + Guid.NewGuid().ToString("N"));
			PreviewDir = Path.Combine(Dir, "Preview");
			Directory.CreateDirectory(PreviewDir);
			XMLConfig.ConfigurationPath = Path.Combine(Dir, "Home");
			Directory.CreateDirectory(XMLConfig.ConfigurationPath);
			// Clearing the configuration makes the next load read from the new folder instead of
			// reusing one held from an earlier test.
			App.SetConfiguration(null);
			if (bAccepted)
			{
				Configurator cfg = Configurator.Load();
				cfg.EulaState = Configurator.EEULAState.Accept;
				cfg.PreviewFolder = PreviewDir;
				string sMsg;
				// Save reports why it failed through its out message, which becomes the
				// assertion's text.
				Assert.True(cfg.Save(out sMsg), sMsg);
			}
			timerDialogs.Tick += (s, e) => WatchDialogs();
			timerDialogs.Start();
		}

		public string SettingsFile => Path.Combine(XMLConfig.FolderPathDefault(), XMLConfig.SettingsFileNameDefault);

		private void WatchDialogs()
		{
			// The forms are copied into a list first, because closing one changes OpenForms while
			// it is being enumerated.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
			{
				if (f == Form || !f.Visible || f.IsDisposed)
					continue;
				// Answer sees each form before the watcher does; a form it claims is neither
				// closed nor recorded.
				if (Answer != null && Answer(f))
					continue;
				Dialogs.Add(f.Text);
				f.Close();
			}
		}

		/// <summary>What Main does, then the form is shown and left to finish its start.</summary>
		public FormEdit Start(string sInitialFile = null)
		{
			Form = new FormEdit();
			// The application's static EditForm property is set through reflection, so code that
			// reaches the main window through the application class finds this instance.
			typeof(App).GetProperty("EditForm").SetValue(null, Form);
			if (sInitialFile != null)
				Form.InitialFile = sInitialFile;
			Form.Show();
			// Pumping lets the start finish, including any licence dialog, which Answer or the
			// watcher handles.
			Pump();
			return Form;
		}

		/// <summary>
		/// DoEvents in a loop with 10 ms sleeps keeps messages, timer ticks and deferred work
		/// running for about cms milliseconds; the default is 500.
		/// </summary>
		public void Pump(int cms = 500)
		{
			DateTime dtEnd = DateTime.Now.AddMilliseconds(cms);
			while (DateTime.Now < dtEnd)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		public T Control<T>(string sName) where T : Control
		{
			return (T)Form.Controls.Find(sName, true).Single();
		}

		/// <summary>Chooses a page of the main window's tabs, as a click on its tab does.</summary>
		public void ShowTab(string sPage)
		{
			Control<TabControl>("tabEdit").SelectedTab = Control<TabPage>(sPage);
			// Pumping afterwards gives work triggered by the tab change, such as writing the
			// preview page, time to complete.
			Pump(300);
		}

		public ToolStripMenuItem Menu(string sName)
		{
			return MenuItems(Form.MainMenuStrip.Items).Single(mnu => mnu.Name == sName);
		}

		/// <summary>
		/// Walks the menu tree depth-first, each item before its children. Only ToolStripMenuItem
		/// entries are returned or descended into, so separators and other item kinds are skipped.
		/// </summary>
		internal static IEnumerable<ToolStripMenuItem> MenuItems(ToolStripItemCollection items)
		{
			foreach (ToolStripMenuItem mnu in items.OfType<ToolStripMenuItem>())
			{
				yield return mnu;
				foreach (ToolStripMenuItem mnuSub in MenuItems(mnu.DropDownItems))
					yield return mnuSub;
			}
		}

		/// <summary>A click as the user makes it: only on an enabled item.</summary>
		public void Click(string sMenu)
		{
			ToolStripMenuItem mnu = Menu(sMenu);
			// A disabled item is reported by name, instead of the click being attempted on it.
			Assert.True(mnu.Enabled, sMenu + " is disabled");
			mnu.PerformClick();
			Pump(200);
		}

		public string WriteSong(string sName, string sText)
		{
			string sfn = Path.Combine(Dir, sName);
			File.WriteAllText(sfn, sText);
			return sfn;
		}

		public void Dispose()
		{
			// The timer stops first, so it cannot close forms while the session tears down.
			timerDialogs.Stop();
			timerDialogs.Dispose();
			if (Form != null && !Form.IsDisposed)
				Form.Dispose();
			typeof(App).GetProperty("EditForm").SetValue(null, null);
			// The edit form and the configuration are cleared so that the next test loads its own
			// settings.
			App.SetConfiguration(null);
			XMLConfig.ConfigurationPath = sConfigPathOld;
			// Only an IOException from the delete is swallowed, so a folder that cannot be removed
			// does not fail the test.
			try { Directory.Delete(Dir, true); } catch (IOException) { }
		}
	}

	public class MainWindowTests
	{
		/// <summary>
		/// Normalises line endings and drops trailing newlines, so text from a text box and from a
		/// file compare equal: "a\r\nb\r\n" becomes "a\nb".
		/// </summary>
		private static string Lines(string s) => s.Replace("\r\n", "\n").TrimEnd('\n');
		/// <summary>
		/// Returns every descendant control, each one before its own children.
		/// </summary>
		private static IEnumerable<Control> AllControls(Control ctl) => ctl.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));

		[Fact]
		public void LicenceIsAskedAtEveryStartUntilAccepted()
		{
			using (var session = new MainWindowSession(bAccepted: false))
			{
				string sAnswer = "butnCancel";
				List<string> lstLicences = new List<string>();
				session.Answer = f =>
				{
					if (!(f is FormEula) || sAnswer == null)
						return false;
					lstLicences.Add(f.Controls.Find("rchtbxEula", true).Single().Text);
					((Button)f.Controls.Find(sAnswer, true).Single()).PerformClick();
					// Clearing the answer means only one licence form per start is answered; any
					// further one returns false and is closed and recorded by the watcher.
					sAnswer = null;
					return true;
				};
				// Declined: the program closes, and the next start asks again.
				FormEdit form = session.Start();
				Assert.True(form.IsDisposed || !form.Visible, "still open after the licence was declined");
				Assert.Contains("<EulaState>Decline</EulaState>", File.ReadAllText(session.SettingsFile));
				Assert.Contains("License Agreement", lstLicences.Single());

				// Dropping the configuration makes the next Start read the settings file just
				// written with Decline.
				App.SetConfiguration(null);
				sAnswer = "butnAccept";
				form = session.Start();
				// A second licence shown on this start proves a declined licence is asked again.
				Assert.Equal(2, lstLicences.Count);
				Assert.True(form.Enabled);
				session.Click("mnuFileExit");
				Assert.Contains("<EulaState>Accept</EulaState>", File.ReadAllText(session.SettingsFile));

				// Accepted: the next start goes straight to the main window.
				App.SetConfiguration(null);
				form = session.Start();
				// The count stays at 2 because an accepted licence is not shown again.
				Assert.Equal(2, lstLicences.Count);
				Assert.True(form.Enabled && form.Visible);
				Assert.Empty(session.Dialogs);
			}
		}

		[Fact]
		public void SongOpenedEditedAndSavedComesBackTheSame()
		{
			using (var session = new MainWindowSession())
			{
				string sfn = session.WriteSong("RoundTrip.chl",
					"[title:Round Trip]\n[keywritten:G]\n[keyplayed:G]\n(G|One) two (C|three)\n");
				session.Start(sfn);
				TextBox tbxLyrics = session.Control<TextBox>("tbxLyrics");
				TextBox tbxTitle = session.Control<TextBox>("tbxTitle");
				Assert.Equal("Round Trip", tbxTitle.Text);
				Assert.Equal("(G|One) two (C|three)", Lines(tbxLyrics.Text));

				tbxTitle.Text = "Round Trip Two";
				// The new lyrics use CRLF line endings and a second line, so the save has to write
				// both lines.
				tbxLyrics.Text = "(G|One) two (C|three)\r\n(D|four) five\r\n";
				session.Click("mnuFileSave");

				InputChordFileParser parser = new InputChordFileParser(sfn);
				parser.Parse();
				Assert.Equal("Round Trip Two", parser.Properties[EStringToken.Title]);
				Assert.Equal("G", parser.Properties[EStringToken.KeyWritten]);
				Assert.Equal(Lines(tbxLyrics.Text), Lines(parser.Lyrics));
				// The title carries no "*" after a save, showing the changed mark was cleared.
				Assert.DoesNotContain("*", session.Form.Text);
				Assert.Empty(session.Dialogs);
			}
		}

		[Fact]
		public void TransposeMovesTheChordsToThePlayedKey()
		{
			using (var session = new MainWindowSession())
			{
				string sfn = session.WriteSong("Transpose.chl",
					"[title:Transpose]\n[keywritten:C]\n[keyplayed:D]\n(C|Hello) (G7|world) (Am|again)\n");
				session.Start(sfn);
				session.Click("mnuEditTranspose");
				// Written key C and played key D move every chord up a whole tone: C to D, G7 to
				// A7, Am to Bm.
				Assert.Equal("(D|Hello) (A7|world) (Bm|again)", Lines(session.Control<TextBox>("tbxLyrics").Text));
				// The key box then shows the played key as the song's key.
				Assert.Equal("D", session.Control<ComboBox>("cbxKeyOrig").Text);
				Assert.Empty(session.Dialogs);
			}
		}

		[Fact]
		public void TransposeLeavesGroupsThatAreNotChordsAsTyped()
		{
			using (var session = new MainWindowSession())
			{
				session.Start(session.WriteSong("Markers.chl", "[keywritten:G]\n[keyplayed:A]\n(G|one) ($mine|hello) (breath) (beat) (measure)\n(oh (G|two) (D\n"));
				session.Click("mnuEditTranspose");
				// An opener with no closer stays, with all that follows it.
				Assert.Equal("(A|one) ($mine|hello) (breath) (beat) (measure)\n(oh (A|two) (D", Lines(session.Control<TextBox>("tbxLyrics").Text));
				Assert.Empty(session.Dialogs);
			}
		}

		[Fact]
		public void ExpandMacrosKeepsUnknownTagsAndTheLastCharacter()
		{
			using (var session = new MainWindowSession())
			{
				session.Start();
				TextBox tbxLyrics = session.Control<TextBox>("tbxLyrics");
				// No macros defined: the text stays as typed.
				tbxLyrics.Text = "100% pure %word";
				session.Click("mnuEditExpand");
				Assert.Equal("100% pure %word", tbxLyrics.Text);

				session.ShowTab("tbpgMacros");
				session.Control<TextBox>("tbxMacName").Text = "m";
				session.Control<TextBox>("tbxMacDef").Text = "Y";
				session.Control<Button>("butnMacAdd").PerformClick();
				session.ShowTab("tbpgLyrics");
				// An unknown macro name after "%" is kept as typed, together with the character
				// that follows it.
				tbxLyrics.Text = "a %zz.";
				session.Click("mnuEditExpand");
				Assert.Equal("a %zz.", tbxLyrics.Text);
				// A "%" as the last character stays in the text.
				tbxLyrics.Text = "sale 100%";
				session.Click("mnuEditExpand");
				Assert.Equal("sale 100%", tbxLyrics.Text);
				tbxLyrics.Text = "a %m";
				session.Click("mnuEditExpand");
				Assert.Equal("a Y", tbxLyrics.Text);
				// The escape mark keeps the character after it as typed.
				tbxLyrics.Text = "a \\%m";
				session.Click("mnuEditExpand");
				Assert.Equal("a %m", tbxLyrics.Text);
				Assert.Empty(session.Dialogs);
			}
		}

		[Fact]
		public void FindTakesTheMatchAtTheCaretAndReplaceChangesTheMatchFound()
		{
			using (var session = new MainWindowSession())
			{
				session.Start();
				TextBox tbxLyrics = session.Control<TextBox>("tbxLyrics");
				tbxLyrics.Text = "la la la";
				session.Click("mnuEditFind");
				session.Control<TextBox>("tbxFind").Text = "la";
				session.Control<TextBox>("tbxReplace").Text = "LA";
				session.Control<Button>("butnFind").PerformClick();
				// Find selects the first match at the caret, which is position 0 here.
				Assert.Equal(0, tbxLyrics.SelectionStart);
				session.Control<Button>("butnReplace").PerformClick();
				// Replace changes only the match Find selected, not all three.
				Assert.Equal("LA la la", tbxLyrics.Text);
				Assert.Empty(session.Dialogs);
			}
		}

		[Fact]
		public void PreviewTabWritesTheRenderedPageIntoThePreviewFolder()
		{
			using (var session = new MainWindowSession())
			{
				string sfn = session.WriteSong("PreviewSong.chl",
					"[title:Preview Song]\n[keywritten:G]\n[keyplayed:G]\n(G|Hello) (Em|there)\n");
				session.Start(sfn);
				session.ShowTab("tbpgPreview");
				// The page is named after the song file, with .htm, inside the session's preview
				// folder.
				string sPage = File.ReadAllText(Path.Combine(session.PreviewDir, "PreviewSong.htm"));
				Assert.Contains("Preview Song", sPage);
				Assert.Contains("<span>.</span>Em<span>.</span>", sPage);
				// The stylesheet is written next to the page in the preview folder.
				Assert.True(File.Exists(Path.Combine(session.PreviewDir, "ChordDefault.css")));
				Assert.Empty(session.Dialogs);
			}
		}

		[Fact]
		public void ClearPreviewDeletesThePreviewFolder()
		{
			using (var session = new MainWindowSession())
			{
				session.Start(session.WriteSong("Clear.chl", "[title:Clear]\n(G|Hello)\n"));
				session.ShowTab("tbpgPreview");
				Assert.True(File.Exists(Path.Combine(session.PreviewDir, "Clear.htm")));
				session.Click("mnuActionsClearPreview");
				// The whole preview folder is removed, not only the page in it.
				Assert.False(Directory.Exists(session.PreviewDir));
				Assert.Empty(session.Dialogs);
			}
		}

		[Fact]
		public void RestoreBringsBackTheLyricsBeforeTranspose()
		{
			using (var session = new MainWindowSession())
			{
				session.Start(session.WriteSong("Restore.chl", "[keywritten:C]\n[keyplayed:D]\n(C|Hello) (G7|world)\n"));
				session.Click("mnuEditTranspose");
				session.Click("mnuEditRestore");
				// Restore gives back the lyrics exactly as they were before Transpose ran.
				Assert.Equal("(C|Hello) (G7|world)", Lines(session.Control<TextBox>("tbxLyrics").Text));
				Assert.Empty(session.Dialogs);
			}
		}

		// A song that fails to open leaves the editor marking edits as changes.
		[Fact]
		public void EditAfterAFailedOpenMarksTheSongChanged()
		{
			using (var session = new MainWindowSession())
			{
				string sfn = session.WriteSong("Reopen.chl", "[title:Reopen]\n(G|Hello)\n");
				session.Start(sfn);
				// The file on disk is replaced with content whose reopening the assertion below
				// expects to fail.
				File.WriteAllText(sfn, "[fontsize:99]\n(G|Hello)\n");
				// The open dialog offers the current song; the user opens it again.
				session.Answer = f =>
				{
					if (f.Text != "Open Lyrics File")
						return false;
					// The buttons are searched through all nested controls and the first "Open" is
					// taken, since a file dialog's buttons sit inside containers.
					AllControls(f).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
					return true;
				};
				session.Click("mnuFileOpen");
				// The failed open shows exactly one dialog, titled "Opening Files", which the
				// watcher closes.
				Assert.Equal(new[] { "Opening Files" }, session.Dialogs);
				session.Control<TextBox>("tbxLyrics").AppendText("(C|World)\r\n");
				// The trailing "*" in the title shows the edit was recorded as an unsaved change.
				Assert.EndsWith("*", session.Form.Text);
			}
		}

		// A Transpose that fails leaves the editor marking edits as changes.
		[Fact]
		public void EditAfterAFailedTransposeMarksTheSongChanged()
		{
			using (var session = new MainWindowSession())
			{
				session.Start(session.WriteSong("BadChord.chl", "[keywritten:C]\n[keyplayed:D]\n(C/|la)\n"));
				session.Click("mnuEditTranspose");
				// The chord "C/" makes Transpose fail with exactly one dialog, an expansion error.
				Assert.Equal(new[] { "Macro/Transpose Expansion Error" }, session.Dialogs);
				session.Control<TextBox>("tbxLyrics").AppendText("(C|World)\r\n");
				Assert.EndsWith("*", session.Form.Text);
			}
		}
	}
}
