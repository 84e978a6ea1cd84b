/*
 * Builds the note-name and chord-type-name lists for a PortableChordEnsemble and saves through
 * that ensemble. AllNotes, AllChordTypes and FileName pass straight through to the ensemble, so
 * Create fills the ensemble's own lists.
 */
using System;
using System.Collections.Generic;
using KeyMusic;

namespace ChordEdit
{
	public class ChordImageEnsemble
	{
		public DateTime TimeStamp { get; set; }
		public List<string> AllNotes { get { return Ensemble.AllNotes; } }
		public List<string> AllChordTypes { get { return Ensemble.AllChordTypes; } }

		public PortableChordEnsemble Ensemble { get; set; }
		public string FileName { get { return Ensemble.FileName; } }

		public ChordImageEnsemble()
		{
			Ensemble = new PortableChordEnsemble();
		}

		/// <summary>
		/// Each call appends to the ensemble's lists without clearing them, so calling it again
		/// adds a second full set of names.
		/// </summary>
		public void Create()
		{
			LoadAllNotesList();
			LoadAllChordTypes();
		}

		private void LoadAllNotesList()
		{
			// Starts on A and steps up one at a time until the note is A again, so each name is
			// added once, in order from A.
			Note n = new Note(EKeyNote.A);
			do
			{
				string sNoteName = n.Name();
				AllNotes.Add(sNoteName);
				n.Transpose(1);
			} while (!n.IsKeyNote(EKeyNote.A));
		}

		private void LoadAllChordTypes()
		{
			List<ChordType> lstRarityOrder = new List<ChordType>(ChordAnalyzer.DictChordTypes.Values);
			// Lower Rarity values come first, so the names are added in that order.
			lstRarityOrder.Sort(new ChordRarityTypeSorter());		// sort on Rarity

			foreach(ChordType ct in lstRarityOrder)
			{
				AllChordTypes.Add(ct.TypeName);
			}
		}

		public bool Save(string sfn, out string sMsg)
		{
			return Ensemble.Save(sfn, out sMsg);
		}
	}
}
