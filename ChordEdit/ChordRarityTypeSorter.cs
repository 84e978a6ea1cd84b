/*
 * Sorts chord types by ascending Rarity, returning the difference of the two values.
 */
using System.Collections.Generic;
using KeyMusic;

namespace ChordEdit
{
	public class ChordRarityTypeSorter : IComparer<ChordType>
	{
		#region IComparer<ChordType> Members

		int IComparer<ChordType>.Compare(ChordType x, ChordType y)
		{
			int iDif = x.Rarity() - y.Rarity();
			return iDif;
		}

		#endregion
	}
}
