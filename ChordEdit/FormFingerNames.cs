using System;
using System.Windows.Forms;

namespace ChordEdit
{
	/// <summary>
	/// Chooses the letters drawn on the fretted fingers of a fretboard. The five letters stand, in
	/// order, for the index, middle, ring and little fingers and the thumb.
	/// </summary>
	public partial class FormFingerNames : Form
	{
		/// <summary>
		/// English letters (the default), finger numbers, and the Spanish letters of classical
		/// guitar (indice, medio, anular, chiquito, pulgar).
		/// </summary>
		private static readonly string[] asPresets = { Fretboarder.Fretboarder.FingerNamesDefault, "1234T", "IMACP" };

		public FormFingerNames()
		{
			InitializeComponent();
			cbxNames.MaxLength = Fretboarder.Fretboarder.FingerNamesDefault.Length;
			cbxNames.Items.AddRange(asPresets);
			cbxNames.Text = Fretboarder.Fretboarder.FingerNamesCurrent;
			HandleActivation();
		}

		/// <summary>
		/// The chosen names; the Fretboarder accepts only strings of the default's length.
		/// </summary>
		public string FingerNamesChosen
		{
			get { return cbxNames.Text; }
		}

		private void HandleActivation()
		{
			butnOK.Enabled = cbxNames.Text.Length == Fretboarder.Fretboarder.FingerNamesDefault.Length;
		}

		private void cbxNames_TextChanged(object sender, EventArgs e)
		{
			HandleActivation();
		}
	}
}
