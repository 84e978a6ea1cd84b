using System;

using FrettedInstrument;

namespace ChordEdit
{
	/// <summary>
	/// Per-string fret values: 0 or more is a fret to press, -1 (Unused) is a string the chord may
	/// leave silent, and -2 (Unclaimed) is a string not chosen at all.
	/// </summary>
	public class StringSet : StringGroup, IComparable<StringSet>, IEquatable<StringSet>
	{
		// frets for a string hold these values indicating if the string
		//  non-negative: string must be fretted to the specified level
		//  Unclaimed (-2): the string has no owner, that is, nothing has been chosen to specify what this string's for
		//  Unused (-1): A chord may be generated from this string set, but the string is not necessary
		public const int Unclaimed = -2;

        /// <summary>
        /// Create a new instance of a group of strings for a specified instrument.
        /// The new object is initialized to a set of unused frets.
        /// </summary>
        /// <param name="instr">The insturment associated with this set of strings</param>
        public StringSet(Instrument instr)
			: base(instr)
		{
			// A new set starts with every string Unused (-1), not Unclaimed.
			Init();
		}

		/// <summary>
		/// Create a new instance of a group of fretted strings from an existing one
		/// </summary>
		/// <param name="ss">The set from which to copy frets</param>
		public StringSet(StringSet ss)
			: base(ss)
		{
		}

		/// <summary>
		/// Set all members of the fret fist to the supplied value. It's a convenience method
		/// as it's used a lot of places throughout the software.
		/// </summary>
		/// <param name="iValue">This value defaults to -1 (unused), but some flavors are set to Unclaimed or 0</param>
		public void Init(int iValue = -1)
		{
			// Assumes FretList already holds StringCount entries.
			for (int ii = 0; ii < StringCount; ii++)
				FretList[ii] = iValue;
		}

		/// <summary>
		/// Count the number of claimed strings in the set
		/// </summary>
		/// <returns></returns>
		public int Claimed()
		{
			// Counts every string that isn't Unclaimed, Unused included. For example, {-2, -1, 0,
			// 3} gives 3.
			int iClaimed = 0;
			foreach (int iFret in FretList)
			{
				if (iFret != Unclaimed)
					iClaimed++;
			}
			return iClaimed;
		}

		#region IComparable, IEquatable interfaces

		int System.IComparable<StringSet>.CompareTo(StringSet other)
		{
			return Compare(other);
		}


		/// <summary>
		/// List.Contains uses this equality through EqualityComparer.Default, so two sets with
		/// equal frets count as duplicates.
		/// </summary>
		bool System.IEquatable<StringSet>.Equals(StringSet other)
		{
			return Compare(other) == 0;
		}

		#endregion
	}
}
