using System;
using System.Globalization;
using System.Windows.Forms;
using FrettedInstrument;

namespace ChordEdit
{
	/// <summary>
	/// Edits the named parameter sets that chord quality is assessed with. The values shown are
	/// those of the set named in the box; OK stores them under that name, a new name making a new
	/// set, and makes that set the current one. The caller then reassesses the library.
	/// </summary>
	public partial class FormChordAssessment : Form
	{
		/// <summary>
		/// Above zero while the form fills its own controls.
		/// </summary>
		private int cFiddle;

		public FormChordAssessment()
		{
			InitializeComponent();
			// All edits go to copies, so Cancel leaves the live sets untouched.
			Groups = ChordStatistics.CloneCurrentParameterGroups();
			++cFiddle;
			foreach (string sName in Groups.Keys)
			{
				cbxGroup.Items.Add(sName);
			}
			cbxGroup.Text = ChordStatistics.CurrentParameterGroupName;
			--cFiddle;
			ShowGroup(ChordStatistics.CurrentParameterGroupName);
		}

		private AssessmentGroupDictionary Groups { get; set; }

		/// <summary>
		/// Copy of the set whose values are in the grid.
		/// </summary>
		private NamedListAssessmentTriple Edited { get; set; }

		private void ShowGroup(string sName)
		{
			// The set shown before keeps its edits until OK or Cancel.
			if (Edited != null)
			{
				Groups[Edited.Name] = Edited;
			}
			NamedListAssessmentTriple nlat;
			if (!Groups.TryGetValue(sName, out nlat))
			{
				return;
			}
			Edited = nlat.Clone();
			LoadGrid();
		}

		private void LoadGrid()
		{
			++cFiddle;
			dgvParams.Rows.Clear();
			foreach (AssessmentTriple at in Edited.EnumerateInOrder())
			{
				int i = dgvParams.Rows.Add(at.Name, at.Current.ToString(CultureInfo.CurrentCulture), at.Minimum, at.Maximum);
				DataGridViewRow row = dgvParams.Rows[i];
				row.Tag = at;
				AssessParameter apDefault = AssessParameter.GetDefault(at.Assess);
				if (apDefault != null)
				{
					row.Cells[colName.Index].ToolTipText = apDefault.Description;
				}
			}
			--cFiddle;
		}

		/// <summary>
		/// A value must be a number within its parameter's bounds.
		/// </summary>
		private static bool TryGetValue(AssessmentTriple at, object objValue, out float fValue)
		{
			return float.TryParse(Convert.ToString(objValue), NumberStyles.Float, CultureInfo.CurrentCulture, out fValue)
				&& fValue >= at.Minimum && fValue <= at.Maximum;
		}

		private void HandleOK()
		{
			string sName = cbxGroup.Text.Trim();
			if (sName.Length == 0)
			{
				lblStatus.Text = "Name the parameter set.";
				return;
			}
			Edited.Name = sName;
			Edited.LastUpdated = DateTime.Now;
			Groups[sName] = Edited;
			ChordStatistics.SetAssessments(Groups, sName);
			DialogResult = DialogResult.OK;
		}

		private void cbxGroup_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cFiddle > 0) { return; }

			ShowGroup((string)cbxGroup.SelectedItem);
		}

		private void dgvParams_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (cFiddle > 0 || e.ColumnIndex != colValue.Index) { return; }

			AssessmentTriple at = (AssessmentTriple)dgvParams.Rows[e.RowIndex].Tag;
			float fValue;
			if (!TryGetValue(at, e.FormattedValue, out fValue))
			{
				dgvParams.Rows[e.RowIndex].ErrorText = string.Format("A number from {0} to {1}", at.Minimum, at.Maximum);
				e.Cancel = true;
			}
		}

		private void dgvParams_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (cFiddle > 0 || e.RowIndex < 0 || e.ColumnIndex != colValue.Index) { return; }

			DataGridViewRow row = dgvParams.Rows[e.RowIndex];
			AssessmentTriple at = (AssessmentTriple)row.Tag;
			float fValue;
			if (TryGetValue(at, row.Cells[e.ColumnIndex].Value, out fValue))
			{
				at.Current = fValue;
				row.ErrorText = string.Empty;
			}
		}

		private void butnOK_Click(object sender, EventArgs e)
		{
			HandleOK();
		}
	}
}
