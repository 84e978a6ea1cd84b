/*
 * Checks that Configurator settings survive a save followed by a fresh Load, including the macro
 * dictionary, the EULA state and the order of the file and folder histories.
 * XMLConfig.ConfigurationPath is static state shared by every test, so the first test points it at
 * a new temp folder and puts the old value back in a finally block. The second test works inside a
 * MainWindowSession and builds its history entries from files and folders it really creates there.
 */
using System.IO;
using System.Linq;
using Xunit;
using ZenraTra.Config;

namespace ChordEdit.Tests
{
	public class ConfigTests
	{
		[Fact]
		public void ConfiguratorSettingsSaveAndLoadBack()
		{
			// A new random folder holds no Settings.xml yet, which the first assertion relies on.
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			string sOld = XMLConfig.ConfigurationPath;
			XMLConfig.ConfigurationPath = dir;
			try {
				Assert.False(Configurator.DoesConfigurationFileExist());
				Configurator cfg = Configurator.Load();   // no file yet: fresh defaults
				cfg.LyricsFontSize = 21;
				cfg.Macros["chorus"] = "[C]la [G]la";
				cfg.EulaState = Configurator.EEULAState.Accept;
				string sMsg;
				Assert.True(cfg.Save(out sMsg), sMsg);
				// Save writes to ChordEdit/Settings.xml under the configuration path.
				Assert.True(File.Exists(Path.Combine(dir, "ChordEdit", "Settings.xml")));
				Assert.True(Configurator.DoesConfigurationFileExist());

				Configurator back = Configurator.Load();
				Assert.Equal(21, back.LyricsFontSize);
				Assert.Equal("[C]la [G]la", back.Macros["chorus"]);
				Assert.Equal(Configurator.EEULAState.Accept, back.EulaState);
			}
			finally {
				// Put the static path back, even after a failed assertion, so later tests do not
				// read or write this temp folder.
				XMLConfig.ConfigurationPath = sOld;
			}
		}

		[Fact]
		public void RecentFilesAndFoldersKeepTheirOrderOverARestart()
		{
			using (var session = new MainWindowSession())
			{
				string[] asFiles = new[] { "a.chl", "b.chl", "c.chl" }.Select(s => session.WriteSong(s, "(G|la)\n")).ToArray();
				string[] asFolders = new[] { "a", "b", "c" }.Select(s => Directory.CreateDirectory(Path.Combine(session.Dir, s)).FullName).ToArray();
				Configurator cfg = Configurator.Load();
				cfg.FileHistory.AddRange(asFiles);
				cfg.FolderHistory.AddRange(asFolders);
				string sMsg;
				Assert.True(cfg.Save(out sMsg), sMsg);

				Configurator back = Configurator.Load();
				// Assert.Equal compares the arrays element by element, so the saved order must
				// come back unchanged, not just the same entries.
				Assert.Equal(asFiles, back.FileHistory);
				Assert.Equal(asFolders, back.FolderHistory);
			}
		}
	}
}
