using System;
using System.Windows.Forms;

namespace ChordEdit
{
	/// <summary>
	/// Edits the parse tree that chord and frame names are checked against. OK hands the text to
	/// the settings, which keep it as an override only if it loads and still parses every chord
	/// type; the built-in tree, or an empty text, drops the override.
	/// </summary>
	public partial class FormEditParser : Form
	{
		public FormEditParser()
		{
			InitializeComponent();
			Config = ChordEdit.CurrentConfiguration;
			bool bOverride = Config.OverrideChordParser && !string.IsNullOrEmpty(Config.ChordParserTree);
			tbxParser.Text = bOverride ? Config.ChordParserTree : ChordParser.DefaultParseTreeAsString();
			tbxParser.Select(0, 0);
		}

		private Configurator Config { get; set; }

		private static string Normalized(string s)
		{
			return s.Replace("\r", string.Empty).Trim();
		}

		private void HandleOK()
		{
			string sParser = tbxParser.Text;
			// The built-in tree is not kept as an override, so later built-in changes still apply.
			if (Normalized(sParser) == Normalized(ChordParser.DefaultParseTreeAsString()))
			{
				sParser = null;
			}
			else if (!string.IsNullOrWhiteSpace(sParser))
			{
				int idxString;
				string sMsg;
				if (!ChordParser.TestParseString(sParser, out idxString, out sMsg))
				{
					lblStatus.Text = sMsg;
					tbxParser.Select(Math.Max(0, Math.Min(idxString, sParser.Length)), 0);
					tbxParser.Focus();
					return;
				}
			}

			// A tree that loads but fails the chord types is refused by the settings with a
			// message; the dialog then stays open for another try.
			if (Config.UpdateChordParser(sParser))
			{
				DialogResult = DialogResult.OK;
			}
		}

		private void butnOK_Click(object sender, EventArgs e)
		{
			HandleOK();
		}
	}
}
