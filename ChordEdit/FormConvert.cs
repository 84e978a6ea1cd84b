using System;
using System.IO;
using System.Windows.Forms;

namespace ChordEdit
{
	/// <summary>
	/// Converts song files between the text (.chl) and the XML (.chlx) format. Each chosen file is
	/// read as the program opens it and written beside it in the other format, as the program
	/// saves it.
	/// </summary>
	public partial class FormConvert : Form
	{
		public FormConvert()
		{
			InitializeComponent();
			dlgOpen.Filter = DocumentTypes.OpenAllFilter();
		}

		private void HandleAddFiles()
		{
			dlgOpen.Title = "Choose Song Files to Convert";
			if (dlgOpen.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			foreach (string sfn in dlgOpen.FileNames)
			{
				if (!lbxFiles.Items.Contains(sfn))
				{
					lbxFiles.Items.Add(sfn);
				}
			}
		}

		/// <summary>
		/// A file whose converted copy exists already is skipped unless overwriting is chosen. One
		/// failure does not stop the others; every file gets a line in the results.
		/// </summary>
		private void HandleConvert()
		{
			lbxResults.Items.Clear();
			foreach (string sfn in lbxFiles.Items)
			{
				string sfnOut = InputChordFileParser.ForceExtension(sfn, !InputChordFileParser.IsXml(sfn));
				string sResult;
				if (File.Exists(sfnOut) && !ckbxOverwrite.Checked)
				{
					sResult = string.Format("{0}: skipped, {1} exists", Path.GetFileName(sfn), Path.GetFileName(sfnOut));
				}
				else
				{
					try
					{
						InputChordFileParser parser = new InputChordFileParser(sfn);
						parser.Parse();
						OutputChordFileGenerator ofg = new OutputChordFileGenerator(parser.Properties, Path.GetDirectoryName(sfnOut), sfnOut);
						ofg.Generate(parser.Lyrics);
						sResult = string.Format("{0}: written as {1}", Path.GetFileName(sfn), Path.GetFileName(sfnOut));
					}
					catch (Exception ex)
					{
						sResult = string.Format("{0}: failed, {1}", Path.GetFileName(sfn), ex.Message);
					}
				}
				lbxResults.Items.Add(sResult);
			}
			lbxFiles.Items.Clear();
		}

		private void butnAdd_Click(object sender, EventArgs e)
		{
			HandleAddFiles();
		}

		private void butnConvert_Click(object sender, EventArgs e)
		{
			HandleConvert();
		}
	}
}
