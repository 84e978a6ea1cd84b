using System;
using System.Windows.Forms;
using KeyMusic;

namespace ChordEdit
{
	/// <summary>
	/// Edits the weights the chord analyzer scores candidate chords with. OK stores them in the
	/// settings and hands them to the analyzer; Cancel leaves both as they were.
	/// </summary>
	public partial class FormChordWeights : Form
	{
		public FormChordWeights(Configurator cfg)
		{
			InitializeComponent();
			Config = cfg;
			// A copy is edited, so nothing changes before OK.
			Weights = CopyWeights(Config.ChordScoringWeights ?? new ChordAnalyzer.ScoringWeights());
			pgWeights.SelectedObject = Weights;
		}

		private Configurator Config { get; set; }
		private ChordAnalyzer.ScoringWeights Weights { get; set; }

		private static ChordAnalyzer.ScoringWeights CopyWeights(ChordAnalyzer.ScoringWeights sw)
		{
			return new ChordAnalyzer.ScoringWeights
			{
				PenaltyExtraTonesInTest = sw.PenaltyExtraTonesInTest,
				PenaltyMissingTonesInType = sw.PenaltyMissingTonesInType,
				PenaltyRootMissing = sw.PenaltyRootMissing,
				Rarity = sw.Rarity,
				PenaltyFifthNotPresent = sw.PenaltyFifthNotPresent,
				PenaltyNotesNotInKey = sw.PenaltyNotesNotInKey,
				PenaltyExtraTonesIgnored = sw.PenaltyExtraTonesIgnored
			};
		}

		private void butnOK_Click(object sender, EventArgs e)
		{
			Config.ChordScoringWeights = Weights;
			ChordAnalyzer.Weights = Weights;
			DialogResult = DialogResult.OK;
		}
	}
}
