using System;
using System.Collections.Generic;

using FrettedInstrument;
using KeyMusic;

namespace ChordEdit
{
	/// <summary>
	/// This class generats playable chords from a list of chord names.
	/// </summary>
	public class FrettedChordGenerator
	{
		/// <summary>
		/// Thrown by TestContinue to unwind the recursive search. Callers of the searches must
		/// catch it.
		/// </summary>
		public class FCGException : Exception
		{ 
			public FCGException(string sMsg) : base (sMsg) { }
		}

		// this delegate polls the user interface to make sure the user hasn't
		//  terminated the request since it can take a substantial amount of time.
		public delegate bool ContinueSearching();

		// operational data
		protected ContinueSearching SearchCallout;
		protected Instrument currentInstrument;

		#region init

		/// <summary>
		/// Initialize the generator with an instrument, which holds the number of strings and highest fret number.
		/// This is all the information required to create all possible sets of frets to generate chords
		/// </summary>
		/// <param name="instr"></param>
		/// <param name="srch"></param>
		public FrettedChordGenerator(Instrument instr, ContinueSearching srch = null)
		{
			currentInstrument = instr;
			SearchCallout = srch;
		}

		/// <summary>
		/// With no callout, a search always runs to completion.
		/// </summary>
		void TestContinue()
		{
			if (SearchCallout != null && !SearchCallout())
				throw new FCGException("FrettedChordGenerator: Searching terminated by request");
		}

		#endregion

		#region operation

		/// <summary>
		/// Based on search criteria, find a string set (chord position on the neck) for
		/// a single named chord.
		/// </summary>
		/// <param name="sChordName"></param>
		/// <param name="lstPlayable"></param>
		/// <returns></returns>
		public XChordList FindChords(string sChordName, List<StringSet> lstPlayable)
		{
			ChordType chdt = null;
			XChordList lstChords = new XChordList();
			string sKeyName, sTypeName;
			Note n = Scales.SplitChordString(sChordName, out sKeyName, out sTypeName, false);
			if (n == null)				// a chord base must be specified to syntheize a chord
				return lstChords;       // return an empty list: no results
			// if the chord type is unknown, no chord can be built
			if (!ChordAnalyzer.DictChordTypes.TryGetValue(sTypeName, out chdt))
				return lstChords;
			Chord chordRequested = chdt.GetTransposed(n);
			// Scratch objects reused for every candidate string set.
			Chord cTmp = new Chord();
			FrettedChord fcTmp = new FrettedChord(currentInstrument);
			foreach (StringSet ss in lstPlayable)
			{
				TestContinue();
				// try this string set
				ss.SetChord(cTmp);
				// if its notes are compatible with the chord requested, 
				//  it's a candidate
				if (chordRequested.MinimallyCompatible(cTmp))
				{
					fcTmp.SetFrets(ss.FretList);
					fcTmp.SetChordInfo(chordRequested);
					ChordStatistics cs;
					if (fcTmp.EstablishQuality(out cs, false))
					{
						XFrettedChord xfc = new XFrettedChord(fcTmp);
						lstChords.Add(xfc);
					}
				}
			}
			lstChords.Sort(new XFrettedChord.QualitySorter());
			return lstChords;
		}
		#endregion

		#region exhaustive chord listing generator

		/// <summary>
		/// From the nut up to the instrument's highest fret, find all possible playable chords.
		/// It's a compouting intensive job all around because it finds all permutations
		/// of the highest fret possible while checking each string to see if it can
		/// play the specified fret. The result can contain sets of frets that are
		/// equal. This function calls AllStringSetCombinations and GetPlayables.
		/// </summary>
		/// <returns></returns>
		public List<StringSet> AllPlayables()
		{
			// Each string combination is expanded separately, so the result can hold equal fret
			// sets.
			List<StringSet> lstPlayable = new List<StringSet>();
			// get all possible combinations of strings that can be actively played
			List<StringSet> lstStringableStrings = AllStringSetCombinations();
			foreach (StringSet strset in lstStringableStrings)
			{
				StringSet ssTry = new StringSet(currentInstrument);
				// from this set of strings that can be played at once or unused,
				//  find all combinations of frets that can sound
				GetPlayables(strset, 0, ssTry, ref lstPlayable);
			}
			return lstPlayable;
		}

		/// <summary>
		/// Starting with a set of playable strings, find all property frets for those strings.
		/// </summary>
		/// <param name="ss">A set of strings that can be played simultaneously or at rest</param>
		/// <returns></returns>
		public List<StringSet> GetPlayables(StringSet ss)
		{
			// start off with no string making any sound
			List<StringSet> lstplayable = new List<StringSet>();
			StringSet ssTry = new StringSet(currentInstrument);
			GetPlayables(ss, 0, ssTry, ref lstplayable);
			return lstplayable;
		}

		private void GetPlayables(StringSet ss, int iString,
			StringSet ssTry, ref List<StringSet> lstssPlayable)
		{
			TestContinue();
			// Every string has been assigned, so the candidate is tested as a whole. Only playable
			// ones are kept.
			if (iString >= ss.FretList.Count)
			{
				ChordStatistics cs;
				if (ChordStatistics.Playable(ssTry, out cs, false))
				{
					// A copy is needed because ssTry is overwritten by the next iteration.
					StringSet ssNew = new StringSet(ssTry);
					lstssPlayable.Add(ssNew);
				}
				return;
			}
			// Claimed strings (Unused or fretted) are enumerated. Unclaimed ones keep ssTry's
			// initial -1.
			if (ss.FretList[iString] > StringSet.Unclaimed)
			{
				// Tries frets 0 through HighestFret - 1. With 4 claimed strings and HighestFret
				// 12, that is 12^4 = 20736 candidates.
				for (int iFret = 0; iFret < currentInstrument.HighestFret; iFret++)
				{
					ssTry.FretList[iString] = iFret;
					GetPlayables(ss, iString + 1, ssTry, ref lstssPlayable);
				}
			}
			else
				GetPlayables(ss, iString + 1, ssTry, ref lstssPlayable);
		}

		/// <summary>
		/// Find all combinations of strings that are independently playable by listing
		/// all n-(n-1) combinations. This finds all ways of allocating 3..NStrings
		/// existing strings (that is, strings that haven't been unclaimed) on the fingerboard.
		/// </summary>
		/// <returns></returns>
		public List<StringSet> AllStringSetCombinations()
		{
			// Starts with all strings Unclaimed, then collects every way of claiming exactly ix
			// strings, for ix from StringCount down to 3. Four strings give 1 + 4 = 5 sets; six
			// strings give 1 + 6 + 15 + 20 = 42.
			StringSet ss = new StringSet(currentInstrument);
			ss.Init(StringSet.Unclaimed);
			List<StringSet> lstss = new List<StringSet>();
			for (int ix = currentInstrument.StringCount; ix >= 3; ix--)
				GetStringSets(ix, 0, ss, lstss);
			return lstss;
		}

		private void GetStringSets(int cString, int iString, 
			StringSet strset, List<StringSet> lststrset)
		{
			int cPlayable = strset.Claimed();
			if (cPlayable >= cString)
			{
				// Contains compares with a linear scan using Compare == 0.
				if (!lststrset.Contains(strset))
					lststrset.Add(strset);
				return;
			}
			for (int ii = iString; ii < strset.FretList.Count; ii++)
			{
				// Only Unclaimed strings (-2) are candidates. Each one is claimed as Unused, and
				// GetPlayables later assigns it frets.
				if (strset.FretList[ii] < -1)
				{
					StringSet ssNew = new StringSet(strset);
					ssNew.FretList[ii] = -1;
					// Passing ii makes later picks move forward only, so each combination is built
					// once, in index order.
					GetStringSets(cString, ii, ssNew, lststrset);
				}
			}
		}

		#endregion
	}
}
