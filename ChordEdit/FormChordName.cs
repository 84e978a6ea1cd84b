using System;
using System.Windows.Forms;

namespace ChordEdit
{
	/// <summary>
	/// Edits the chord name drawn as the title of a chord image.
	/// </summary>
	public partial class FormChordName : Form
	{
		public FormChordName()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Set before the dialog opens and read back after OK.
		/// </summary>
		public string ChordName
		{
			get { return tbxChordName.Text; }
			set { tbxChordName.Text = value ?? string.Empty; }
		}
	}
}
