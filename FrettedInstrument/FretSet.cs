/*
 * Holds one fret value per string, which CountSpecial reads as -1 dead, -2 claimed, 0 open and
 * positive for fretted. Equality, ordering and hashing all work position by position, so two sets
 * match only when every string agrees. GetSignature packs a set into a ulong and FromSignature
 * rebuilds it. GetBarreWidth, GetBarreFret and GetLowestFretExcept inspect the values to find
 * barres and finger counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FrettedInstrument
{
	public class FretSet : List<int>, IComparable<FretSet>, IEquatable<FretSet>
	{
		// utility predicate
		static Predicate<int> p = f => f >= 0;

		public enum ESpecial { Dead, Open, Fretted, Claimed, NotPlayed }

		public FretSet () : base ()
		{
		}

		public FretSet (FretSet fset)
		{
			Copy (fset);
		}

		public FretSet (List<int> lstFret)
		{
			Copy (lstFret);
		}

		public FretSet (IEnumerable<int> enumint)
		{
			Copy (enumint);
		}

		void Copy (IEnumerable<int> enumint)
		{
			List<int> lst = new List<int> (enumint);
			Copy (lst);
		}

		void Copy (List<int> fset)
		{
			Clear ();
			foreach (int iFret in fset)
			{
				Add (iFret);
			}
		}

		/// <summary>
		/// True when the set is empty or every string is dead or claimed.
		/// </summary>
		public bool IsVoid ()
		{
			if (Count == 0)
				return true;
			int i = FindIndex (p);
			return (i < 0);
		}

		/// <summary>
		/// Returns the difference at the first string that differs, e.g. 3,5 against 3,2 gives 3;
		/// fset must have at least Count entries or the indexer throws.
		/// </summary>
		public int Compare (FretSet fset)
		{
			for (int i = 0; i < Count; i++)
			{
				int diff = this[i] - fset[i];
				if (diff != 0)
					return diff;
			}
			return 0;
		}

		public int CountSpecial (ESpecial esp)
		{
			int c = 0;
			foreach (int iFret in this)
			{
				switch (esp)
				{
					case ESpecial.Claimed:
						if (iFret == -2)
							c++;
						break;
					case ESpecial.Dead:
						if (iFret == -1)
							c++;
						break;
					case ESpecial.Open:
						if (iFret == 0)
							c++;
						break;
					case ESpecial.Fretted:
						if (iFret > 0)
							c++;
						break;
					case ESpecial.NotPlayed:
						// dead or claimed: the string does not sound
						if (iFret < 0)
							c++;
						break;
				}
			}
			return c;
		}

		/// <summary>
		/// True when each string that sounds in other (fret 0 or more) holds the same fret here;
		/// strings dead or claimed in other are ignored, so this set may differ only where other is
		/// silent.
		/// </summary>
		public bool IsDeadSubset (FretSet other)
		{
			if (Count != other.Count)
				throw new ApplicationException ("FretSet: invalid call to IsDeadSubset");
			for (int i = 0; i < Count; i++)
			{
				int myFret = this[i];
				int otherFret = other[i];
				if ((myFret != otherFret) && (otherFret >= 0))
					return false;
			}
			return true;
		}

		// IComparable interface
		int IComparable<FretSet>.CompareTo (FretSet other)
		{
			return Compare (other);
		}

		// == and != operators
		public static bool operator == (FretSet fs1, FretSet fs2)
		{
			if ((object)fs1 == null || (object)fs2 == null)
				return ((object)fs1 == (object)fs2);
			return (fs1.Compare (fs2) == 0);
		}

		public static bool operator != (FretSet fs1, FretSet fs2)
		{
			return !(fs1 == fs2);
		}

		// IEquatable interface, plus the associated override of Equals object method
		bool IEquatable<FretSet>.Equals (FretSet other)
		{
			return (Compare (other) == 0);
		}

		public override bool Equals (object obj)
		{
			if ((object)this == null && obj == null)
				return true;
			if (obj == null)
				return false;
			return this == (FretSet)obj;
		}

		public override string ToString ()
		{
			StringBuilder s = new StringBuilder ();
			foreach (int iFret in this)
			{
				if (s.Length > 0)
					s.Append (',');
				s.Append (iFret);
			}
			return s.ToString ();
		}

		public override int GetHashCode ()
		{
			int hash = 2342424;
			foreach (int iFret in this)
			{
				// Shifting before each xor makes the hash depend on string order, in step with the
				// positional equality.
				hash = (hash << 1) ^ iFret;
			}
			return hash;
		}

		/// <summary>
		/// The byte cast stores -1 as 0xFF and -2 as 0xFE, which ExtractSig maps back.
		/// </summary>
		static ulong AppendSig (ulong usig, int iFret)
		{
			usig <<= 8;
			usig |= (byte)iFret;
			return usig;
		}

		static ulong ExtractSig (ulong usig, out int iFret)
		{
			iFret = (int)(usig & (ulong)0xFF);
			switch (iFret)
			{
				case 0xFF:
					iFret = -1;
					break;
				case 0xFE:
					iFret = -2;
					break;
			}
			return usig >> 8;
		}

		/// <summary>
		/// Walks from the last string down, so the first string lands in the byte just above the
		/// count byte; e.g. 0,2,-1 builds 0xFF, then 0xFF02, then 0xFF0200, and finally 0xFF020003
		/// with count 3.
		/// </summary>
		public ulong GetSignature ()
		{
			ulong usig = 0;
			int i = Count;
			while (--i >= 0)
			{
				int iFret = this[i];
				if ((iFret < -2) || (iFret > 0xFF))
					throw new ApplicationException ("FretSet: invalid fret value in GetSignature.");
				usig = AppendSig (usig, iFret);
			}
			usig = AppendSig (usig, Count);
			return usig;
		}

		/// <summary>
		/// Reads the count from the low byte, then one value per byte in string order, undoing
		/// GetSignature.
		/// </summary>
		public static FretSet FromSignature (ulong usig)
		{
			int nCount;
			usig = ExtractSig (usig, out nCount);
			List<int> lst = new List<int> ();
			int i = -1;
			while (++i < nCount)
			{
				int val;
				usig = ExtractSig (usig, out val);
				lst.Add (val);
			}
			return new FretSet (lst);
		}

		// GetBarreWidth: How many strings could the specified fret barre if the caller chose to?
		public int GetBarreWidth (int iBarreFret)
		{
			// Counts the leading strings, from index 0, whose fret is at least iBarreFret; e.g.
			// 3,3,5,2 with fret 3 gives 3, and a zero or negative fret returns -1.
			if (iBarreFret <= 0)
				return -1;
			int i = 0;
			for (; i < Count; i++)
			{
				if (this[i] < iBarreFret)
					break;
			}
			return i;
		}

		// GetBarreFret: Find fret number of barre, if any, and update finger count accordingly.
		public int GetBarreFret (out int cFingersRequired)
		{
			cFingersRequired = int.MaxValue;
			if (IsVoid ())
				return -1;	// no valid frets at all

			Dictionary<int, int> dictionary = new Dictionary<int, int> ();
			int iBarreFret = -1;
			int nMinFret = int.MaxValue;
			int nMinFretIfOpenIgnored = int.MaxValue;
			int iMaxFret = int.MinValue;
			int nFretted = 0;
			int nOpen = 0;
			int nDead = 0;
			// cUsedForTop counts dead strings in an unbroken run from index 0; cUsedForBottom
			// counts open strings at the end of the set and is reset by any string that is not
			// open.
			int cUsedForTop = 0;
			int cUsedForBottom = 0;
			for (int i = 0; i < Count; i++)
			{
				int iFret = this[i];
				if (iFret < nMinFret)
					nMinFret = iFret;
				if (iFret > iMaxFret)
					iMaxFret = iFret;
				if (iFret >= 0)
				{
					if (iFret > 0)
					{
						nFretted++;
						cUsedForBottom = 0;
						if (iFret < nMinFretIfOpenIgnored)
							nMinFretIfOpenIgnored = iFret;
					}
					else
					{
						nOpen++;
						cUsedForBottom++;
					}
				}
				else
				{
					nDead++;
					if (cUsedForTop == i)
						cUsedForTop++;
					cUsedForBottom = 0;
				}

				int count;
				if (!dictionary.TryGetValue (iFret, out count))
					count = 0;
				count++;
				dictionary[iFret] = count;
			}

			if (nMinFret == int.MaxValue)
				return iBarreFret;	// shouldn't happen!

			cFingersRequired = nFretted;	// start with simple accounting, subject to adjustments below

			// Simple open chords are assigned iBarreFret = -1
			if (nOpen == 0 && nDead == 0 && Count <= 4)
				iBarreFret = -1;
			else
			{
				// not valid if we've used up fingers elsewhere
				bool bWithinLimit = ((nOpen == 0 || nOpen > 0 && nOpen == cUsedForBottom) && (nDead == 0 || nDead > 0 && nDead == cUsedForTop));

				// Should we consider an open string that is definitely being ignored when looking for barres?
				if (bWithinLimit && (nMinFretIfOpenIgnored != int.MaxValue))
				{
					// Reached only when all open strings trail and all dead strings lead; the
					// lowest fretted value then replaces a minimum of 0 or -1, so a barre can
					// still be found.
					nMinFret = nMinFretIfOpenIgnored;
				}

				// See if we've got a concrete barre fret
				if (nMinFret > 0)
				{
					int n;
					if (dictionary.TryGetValue (nMinFret, out n) && n >= 2)
					{
						// e.g. -1,3,3,5,0: the dead string leads and the open one trails, so the
						// minimum becomes 3, which appears twice; the barre is fret 3 and three
						// fretted strings need two fingers.
						iBarreFret = nMinFret;
						cFingersRequired -= (n - 1);
					}
				}

				// See if we've got a barre at the high end too?
				if (iMaxFret != nMinFret)
				{
					// Counts a run of equal fretted values from index 0, leaving out the last
					// string; a run of two or more saves fingers when it sits at the highest fret,
					// or at the lowest fretted one when no barre was found.
					int cStrings = 0;
					int cMatchFret = int.MaxValue;
					for (int i = 0; i < Count - 1; i++)
					{
						int iFret = this[i];
						if (iFret < 1)
							break;
						if (cMatchFret == int.MaxValue)
							cMatchFret = iFret;
						if (cMatchFret != iFret)
							break;
						cStrings++;
					}
					if (cStrings > 1)
					{
						if (((iBarreFret < 0) && (cMatchFret == nMinFretIfOpenIgnored)) || (cMatchFret == iMaxFret))
						{
							cFingersRequired -= (cStrings - 1);
						}
					}
				}
			}
			return iBarreFret;
		}

		/// <summary>
		/// Lowest fretted (positive) value over every string except iStringExcepted, or
		/// int.MaxValue when there is none; an index outside the set excludes nothing.
		/// </summary>
		public int GetLowestFretExcept (int iStringExcepted)
		{
			int nMinFret = int.MaxValue;
			for (int iString = 0; iString < Count; iString++)
			{
				if (iString == iStringExcepted)
					continue;
				int iFret = this[iString];
				if ((iFret >= 1) && (iFret < nMinFret))
					nMinFret = iFret;
			}
			return nMinFret;
		}
	}
}
