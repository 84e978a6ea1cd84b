using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FrettedInstrument;

namespace ChordEdit
{
	/// <summary>
	/// Lists the library chords whose frets lie nearest to a given chord, nearest first. The one
	/// picked is handed back as CurrentChordMatch.
	/// </summary>
	public partial class FormChordsSimilar : Form
	{
		/// <summary>
		/// Only this many of the nearest chords are listed.
		/// </summary>
		private const int cChordsShown = 50;

		public FormChordsSimilar(XChordDatabase xcdb, FrettedChord fchdGiven)
		{
			InitializeComponent();
			CurrentChordMatch = null;
			ChordsShown = new List<XFrettedChord>();

			XFrettedChord xcdGiven = new XFrettedChord(fchdGiven);
			lblGiven.Text = string.Format("Chords like {0} [{1}]:", xcdGiven.ChordName(), xcdGiven.FretList);
			foreach (XFrettedChord xcd in xcdb.SimiliarySort(xcdGiven))
			{
				// The given fingering itself is no alternative to it.
				if (xcd.Compare(xcdGiven) == 0)
				{
					continue;
				}
				ChordsShown.Add(xcd);
				lbxChords.Items.Add(string.Format("{0} [{1}], distance {2:0.00}",
						xcd.ChordName(), xcd.FretList, xcdGiven.Distance(xcd)));
				if (ChordsShown.Count >= cChordsShown)
				{
					break;
				}
			}
			HandleActivation();
		}

		/// <summary>
		/// The chord picked, set when the dialog closes with OK; otherwise null.
		/// </summary>
		public FrettedChord CurrentChordMatch { get; private set; }

		/// <summary>
		/// Parallel to the items of lbxChords.
		/// </summary>
		private List<XFrettedChord> ChordsShown { get; set; }

		private void HandleActivation()
		{
			butnOK.Enabled = lbxChords.SelectedIndex >= 0;
		}

		private void HandleOK()
		{
			int i = lbxChords.SelectedIndex;
			if (i < 0)
			{
				return;
			}
			CurrentChordMatch = ChordsShown[i].GetChord();
			DialogResult = DialogResult.OK;
		}

		private void lbxChords_SelectedIndexChanged(object sender, EventArgs e)
		{
			HandleActivation();
		}

		private void lbxChords_DoubleClick(object sender, EventArgs e)
		{
			HandleOK();
		}

		private void butnOK_Click(object sender, EventArgs e)
		{
			HandleOK();
		}
	}
}
