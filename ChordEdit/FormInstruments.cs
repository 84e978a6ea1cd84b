/*
 * Edits a working copy of the instrument dictionary and shows it in a list sorted by name, then
 * tuning name. ShownGuids is filled in the same order as the list rows, so a selected row index
 * maps back to an instrument. Add, update and remove change the copy, set bChanged, and rebuild
 * the list with the affected instrument selected. Making an instrument current only records
 * GuidSelectedCurrent and marks it in the list. Every rebuild and every selection change ends in
 * HandleActivation, so the buttons follow the selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FrettedInstrument;

namespace ChordEdit
{
	/// <summary>
	/// Lists the instruments with their tunings; adds, edits and removes them, and picks the one
	/// the program works with. Edits go to a copy: after OK, Instruments is that copy (null when
	/// nothing changed) and GuidSelectedCurrent the instrument picked (empty when none was).
	/// </summary>
	public partial class FormInstruments : Form
	{
		/// <summary>
		/// Tuning values are MIDI note numbers.
		/// </summary>
		private const int iMidiMax = 127;

		public FormInstruments()
		{
			InitializeComponent();
			Working = Instrument.CloneDictionary();
			GuidCurrent = ChordEdit.CurrentConfiguration.CurrentInstrumentGuid;
			GuidSelectedCurrent = Guid.Empty;
			bChanged = false;
			// Guid.Empty selects no row, so HandleActivation leaves update, remove and current
			// disabled at first.
			LoadList(Guid.Empty);
		}

		private bool bChanged;
		private InstrumentDictionary Working { get; set; }
		private Guid GuidCurrent { get; set; }
		/// <summary>
		/// Parallel to the items of lvwInstruments.
		/// </summary>
		private List<Guid> ShownGuids { get; set; }

		public InstrumentDictionary Instruments
		{
			// Only add, update and remove set bChanged, so a dialog that just picked a current
			// instrument returns null here with GuidSelectedCurrent set.
			get { return bChanged ? Working : null; }
		}

		public Guid GuidSelectedCurrent { get; private set; }

		private Instrument SelectedInstrument
		{
			// Returns an instrument only for exactly one selected row; the row index is valid in
			// ShownGuids because LoadList adds rows and Guids together.
			get { return lvwInstruments.SelectedIndices.Count == 1 ? Working[ShownGuids[lvwInstruments.SelectedIndices[0]]] : null; }
		}

		private void LoadList(Guid gidSelect)
		{
			// A pick made in this dialog takes the "current" mark from the configuration's current
			// instrument.
			Guid gidCurrent = GuidSelectedCurrent != Guid.Empty ? GuidSelectedCurrent : GuidCurrent;
			lvwInstruments.Items.Clear();
			ShownGuids = new List<Guid>();
			foreach (Instrument instr in Working.Values.OrderBy(i => i.Name).ThenBy(i => i.TuningName))
			{
				ListViewItem lvi = new ListViewItem(new string[] {
						instr.Name, instr.TuningName, instr.TuningNotes.ToString(),
						instr.Identity == gidCurrent ? "current" : (instr.BuiltIn ? "built-in" : string.Empty) });
				lvwInstruments.Items.Add(lvi);
				ShownGuids.Add(instr.Identity);
				lvi.Selected = instr.Identity == gidSelect;
			}
			HandleActivation();
		}

		private void HandleActivation()
		{
			Instrument instr = SelectedInstrument;
			butnUpdate.Enabled = instr != null;
			// A built-in instrument comes back whenever the dictionary is updated.
			butnRemove.Enabled = instr != null && !instr.BuiltIn;
			butnCurrent.Enabled = instr != null;
		}

		private void ShowSelected()
		{
			Instrument instr = SelectedInstrument;
			if (instr != null)
			{
				tbxName.Text = instr.Name;
				tbxTuningName.Text = instr.TuningName;
				tbxTuning.Text = instr.Tuning.ToString();
				// NumericUpDown throws when Value is set outside Minimum..Maximum, so the stored
				// value is clamped first, e.g. 30 shows as 24 when Maximum is 24.
				nudHighestFret.Value = Math.Max(nudHighestFret.Minimum, Math.Min(nudHighestFret.Maximum, instr.HighestFret));
				nudMaxSpread.Value = Math.Max(nudMaxSpread.Minimum, Math.Min(nudMaxSpread.Maximum, instr.MaxFretSpread));
			}
			lblStatus.Text = string.Empty;
			HandleActivation();
		}

		/// <summary>
		/// Builds an instrument from the fields, or returns null with the reason shown. Name and
		/// tuning name together must differ from every other instrument's.
		/// </summary>
		private Instrument InstrumentFromFields(Guid gid)
		{
			string sName = tbxName.Text.Trim();
			string sTuningName = tbxTuningName.Text.Trim();
			if (sName.Length == 0 || sTuningName.Length == 0)
			{
				lblStatus.Text = "Give the instrument and its tuning a name.";
				return null;
			}
			// Skipping gid lets an update keep its own names; for an add the fresh Guid matches no
			// instrument.
			if (Working.Values.Any(i => i.Identity != gid && i.Name == sName && i.TuningName == sTuningName))
			{
				lblStatus.Text = string.Format("There is a {0} tuned {1} already.", sName, sTuningName);
				return null;
			}
			FretSet fsTuning = new FretSet();
			// Empty entries are dropped, so "64, 59;55" gives 64, 59 and 55.
			foreach (string sNote in tbxTuning.Text.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int iMidi;
				if (!int.TryParse(sNote, out iMidi) || iMidi < 0 || iMidi > iMidiMax)
				{
					// Clearing on the first bad entry rejects the whole tuning through the Count
					// check below, the same as empty text.
					fsTuning.Clear();
					break;
				}
				fsTuning.Add(iMidi);
			}
			if (fsTuning.Count == 0)
			{
				lblStatus.Text = string.Format("The tuning is the MIDI note of each open string, first string first, e.g. 64,59,55,50,45,40 (0 to {0}).", iMidiMax);
				return null;
			}
			lblStatus.Text = string.Empty;
			return new Instrument(gid, sName, sTuningName, fsTuning, (int)nudHighestFret.Value, (int)nudMaxSpread.Value);
		}

		private void HandleAdd()
		{
			Instrument instr = InstrumentFromFields(Guid.NewGuid());
			if (instr == null)
			{
				return;
			}
			Working.Add(instr);
			bChanged = true;
			LoadList(instr.Identity);
		}

		private void HandleUpdate()
		{
			Instrument instrOld = SelectedInstrument;
			// The update button is enabled only when one row is selected, so instrOld is not null
			// here.
			Instrument instr = InstrumentFromFields(instrOld.Identity);
			if (instr == null)
			{
				return;
			}
			// The fields hold no built-in flag, so it is copied from the instrument being
			// replaced.
			instr.BuiltIn = instrOld.BuiltIn;
			Working[instr.Identity] = instr;
			bChanged = true;
			LoadList(instr.Identity);
		}

		private void HandleRemove()
		{
			Instrument instr = SelectedInstrument;
			Working.Remove(instr.Identity);
			// Dropping the pick keeps GuidSelectedCurrent from naming an instrument that is no
			// longer in Working.
			if (GuidSelectedCurrent == instr.Identity)
			{
				GuidSelectedCurrent = Guid.Empty;
			}
			bChanged = true;
			LoadList(Guid.Empty);
		}

		private void HandleMakeCurrent()
		{
			// bChanged stays as it is: the pick alone reaches the caller through
			// GuidSelectedCurrent.
			GuidSelectedCurrent = SelectedInstrument.Identity;
			LoadList(GuidSelectedCurrent);
		}

		private void lvwInstruments_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowSelected();
		}

		private void butnAdd_Click(object sender, EventArgs e)
		{
			HandleAdd();
		}

		private void butnUpdate_Click(object sender, EventArgs e)
		{
			HandleUpdate();
		}

		private void butnRemove_Click(object sender, EventArgs e)
		{
			HandleRemove();
		}

		private void butnCurrent_Click(object sender, EventArgs e)
		{
			HandleMakeCurrent();
		}
	}
}
