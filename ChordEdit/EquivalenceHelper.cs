using System;
using System.Collections.Generic;
using KeyMusic;

namespace ChordEdit
{
	/// <summary>
	/// Given a chord, find a set of chord names that are equivalent
	/// but named differently.
	/// </summary>
	public class EquivalenceHelper
	{
		/// <summary>
		/// The list of alternatives must match these criteria.
		/// </summary>
		[Flags]
		public enum EChoice
		{
			/// <summary>
			/// Full and Partial choose which kinds of equivalence are enumerated; RequireFrame and
			/// RequireChordType only tighten verification.
			/// </summary>
			Full = 1,
			Partial = 2,
			RequireFrame=4,		// An actual fretboard-frame mapping must exist for this chord
			RequireChordType = 8, // The parsed chord must have a chord type
		}

		public EquivalenceHelper()
		{
		}

		/// <summary>
		/// Find each chord that's different than the given one, in the ways we support, as chosen by the flags.
		/// </summary>
		protected IEnumerable<string> EnumerateEquivalences(string sChord, EChoice ech)
		{ return FrameDictionary.EnumerateEquivalences(sChord, (((int)ech & (int)EChoice.Full)>0), (((int)ech & (int)EChoice.Partial) > 0)); }
		
		/// <summary>
		/// Try to find a target chord and a list of alternative (equivalent) chords.
		/// If the input chord works, it's chosen.
		/// Otherwise, we see if there's an equivalent that works
		/// (every 'equivalent' enumeration is collected, skipping duplicates,
		/// and verified until a correct one is found).
		/// </summary>
		/// <returns>true: a correct chord was found.</returns>
		public bool Find(string sChord, EChoice ech, out string sChordCorrect, out List<string> lstAlternatives)
		{
			// Outputs are set before the blank check, so callers always get a non-null list even
			// when false is returned.
			sChordCorrect = null;
			lstAlternatives = new List<string>();

			if (string.IsNullOrWhiteSpace(sChord))
				return false;

			//if given chord is verified
			if (Verify(sChord, ech))
			{ sChordCorrect = sChord; lstAlternatives.Add(sChord); }

			// Enumeration runs to the end even after a match, so the list holds every distinct
			// alternative; a verified input stays first.
			foreach(string sAlternative in EnumerateEquivalences(sChord, ech))
			{
				if (!lstAlternatives.Contains(sAlternative))
				{
					lstAlternatives.Add(sAlternative);
					// Only the first alternative that verifies is picked; later ones are not
					// verified at all.
					if (sChordCorrect == null)
						if (Verify(sAlternative, ech))
							sChordCorrect = sAlternative;
				}
			}

			return sChordCorrect != null && lstAlternatives.Count > 0;
		}

		private bool Verify(string sChord, EChoice ech)
		{
			if (string.IsNullOrWhiteSpace(sChord)) return false;

			Chord c;
			bool bOk = false;
			bool bMustHaveFrame = (((int)ech & (int)EChoice.RequireFrame) > 0);
			bool bMustHaveChordType = (((int)ech & (int)EChoice.RequireChordType) > 0); 
			// Verify throws rather than returning false when no configuration exists, so Find can
			// throw too.
			var config = ChordEdit.CurrentConfiguration;
			if (config == null)
				throw new ApplicationException("EquivalenceHeper.Verify: no configuration available.");
				
			// An unparsable chord fails regardless of flags; the frame lookup uses the raw string,
			// not the parsed chord.
			if (ParsedGroup.VerifyParsability(sChord, out c))
				bOk =	((!bMustHaveChordType || (c != null && c.Type != null)) &&
						(!bMustHaveFrame || config.Frames.AnyExist(sChord)));

			return bOk;
		}
	}
}
