using System;
using System.Windows.Forms;

namespace ChordEdit
{
	/// <summary>
	/// Edits the chord name spellings taken as equal (e.g. "min" and "m"), by which a chord with no
	/// frame of its own finds the frame of an equal one. OK stores the list in the settings and
	/// rebuilds the equivalence map from it.
	/// </summary>
	public partial class FormEquiv : Form
	{
		public FormEquiv()
		{
			InitializeComponent();
			Config = ChordEdit.CurrentConfiguration;
			Forms = new EquivalentFormList();
			if (Config.EquivalentForms != null)
			{
				Forms.AddRange(Config.EquivalentForms);
			}
			LoadList();
			HandleActivation();
		}

		private Configurator Config { get; set; }

		/// <summary>
		/// The forms being edited; parallel to the items of lvwForms.
		/// </summary>
		private EquivalentFormList Forms { get; set; }

		private void LoadList()
		{
			lvwForms.Items.Clear();
			foreach (EquivalentForm eqvf in Forms)
			{
				lvwForms.Items.Add(new ListViewItem(new string[] { eqvf.Left, eqvf.Right, eqvf.PartialOnly ? "partial" : "full" }));
			}
		}

		private void HandleActivation()
		{
			string sLeft = tbxLeft.Text.Trim();
			string sRight = tbxRight.Text.Trim();
			butnAdd.Enabled = sLeft.Length > 0 && sRight.Length > 0 && sLeft != sRight;
			butnRemove.Enabled = lvwForms.SelectedIndices.Count > 0;
		}

		private void HandleAdd()
		{
			EquivalentForm eqvf = new EquivalentForm(tbxLeft.Text.Trim(), tbxRight.Text.Trim(), ckbxPartial.Checked);
			// The map holds both directions, so a pair given the other way round is no new form.
			EquivalentForm eqvfReversed = new EquivalentForm(eqvf.Right, eqvf.Left, eqvf.PartialOnly);
			if (Forms.Contains(eqvf) || Forms.Contains(eqvfReversed))
			{
				return;
			}
			Forms.Add(eqvf);
			LoadList();
			tbxLeft.Text = tbxRight.Text = string.Empty;
		}

		private void HandleRemove()
		{
			for (int i = lvwForms.SelectedIndices.Count - 1; i >= 0; i--)
			{
				Forms.RemoveAt(lvwForms.SelectedIndices[i]);
			}
			LoadList();
			HandleActivation();
		}

		private void butnOK_Click(object sender, EventArgs e)
		{
			Config.UpdateEquivalenceMap(Forms);
			DialogResult = DialogResult.OK;
		}

		private void butnAdd_Click(object sender, EventArgs e)
		{
			HandleAdd();
		}

		private void butnRemove_Click(object sender, EventArgs e)
		{
			HandleRemove();
		}

		private void tbx_TextChanged(object sender, EventArgs e)
		{
			HandleActivation();
		}

		private void lvwForms_SelectedIndexChanged(object sender, EventArgs e)
		{
			HandleActivation();
		}
	}
}
