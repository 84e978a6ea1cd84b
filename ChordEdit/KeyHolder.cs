/*
 * Models a key as an ENoteKey plus a sharped flag, and offers static helpers over a shared table
 * of KeyData built for each enum member in the static constructor. Lookups such as IsSharped,
 * Chromatic and Info read that table and throw for values outside it. Transposition treats key
 * values as 1 to 12 and wraps them modulo 12, and a Roman mode maps the result onto ERomanKey
 * numerals.
 */
using System.Collections.Generic;
using ZenraTra.General;
using KeyMusic;

namespace ChordEdit
{
	public class KeyHolder
	{
		/// <summary>
		/// All instances share this table, which is filled once with an entry for every ENoteKey
		/// member, so only values cast from other ints miss.
		/// </summary>
		protected static Dictionary<ENoteKey, KeyData> DictKeyData;
		protected bool bSharped;

		static KeyHolder()
		{
			DictKeyData = new Dictionary<ENoteKey, KeyData>();

			KeyData kd;

			foreach (ENoteKey eNoteKey in System.Enum.GetValues(typeof(ENoteKey)))
			{
				kd = new KeyData(eNoteKey);
				DictKeyData[eNoteKey] = kd;
			}

		}

		/// <summary>
		/// This is the base key for Roman transposition in TransposeRoot, so changing it shifts
		/// every numeral that TransposeRoot produces.
		/// </summary>
		public static ENoteKey RomanTemp
		{
			get { return ENoteKey.A; }
		}

		public static bool IsValidRomanNoteNameChar(char ch)
		{
			return Scales.IsValidRomanNoteNameChar(ch);
		}

		public static string RomanNoteName(ENoteKey ek)
		{
			// The ERomanKey name with the same numeric value as ek, or null if there is none.
			return System.Enum.GetName(typeof(ERomanKey), (int)ek);
		}

		public static ENoteKey Transpose(ENoteKey ekRoot, int iDistance)
		{
			// Keys are numbered from 1, so subtracting 1 gives 0..11. Example: root value 3 moved
			// by -5 gives 2-5 = -3, and C# % keeps the sign, so -3 % 12 stays -3. The fix-up makes
			// it 9, and the result is value 10.
			int iRoot = (int) ekRoot - 1;

			int iDest = iRoot + iDistance;

			iDest %= 12;

			if (iDest < 0)
			{
				iDest += 12;
			}

			ENoteKey ekRet = (ENoteKey) (1 + iDest);

			return ekRet;
		}

		public static ENoteKey Transpose(ENoteKey ekNote, ENoteKey ekRoot, ENoteKey ekDesired)
		{
			// The method shifts ekNote by the distance from ekRoot to ekDesired. Example: note 2,
			// root 5 and desired 3 give a shift of -2 and an iDest of -1, which becomes 11 and
			// returns value 12.
			int iShift = (int)ekDesired - (int)ekRoot;

			int iDest = iShift + (int) ekNote - 1;

			// For key values 1 to 12 the sum lies in -11..22, so adding 12 once before the
			// remainder lands it in 0..11.
			if (iDest < 0)
			{
				iDest += 12;
			}

			iDest %= 12;
			ENoteKey ekRet = (ENoteKey)(1 + iDest);

			return ekRet;
		}

		public static KeyHolder FromString(string sKey)
		{
			ENoteKey ekey = ENoteKey.Unknown;
			bool bIsSharped = false;

			// The match ignores case and accepts either spelling. The first match in dictionary
			// order wins, and its Sharped flag is used even when the plain name matched.
			foreach (KeyData kd in DictKeyData.Values)
			{
				if (string.Compare(sKey, kd.Name, true) == 0 ||
					string.Compare(sKey, kd.SharpedName, true) == 0)
				{
					ekey = kd.Key;
					bIsSharped = kd.Sharped;
					break;
				}
			}

			if (ekey == ENoteKey.Unknown)
			{
				ekey = GenericHelpers.EnumFromString<ENoteKey>(sKey);
			}

			return new KeyHolder(ekey, bIsSharped);
		}

		public static KeyData KeyItem(ENoteKey ek)
		{
			if (!DictKeyData.ContainsKey(ek))
			{
				throw (new System.ApplicationException("KeyHolder: request for invalid KeyData"));
			}

			return (DictKeyData[ek]);
		}

		public static KeyInfo Info(ENoteKey ek)
		{
			if (!DictKeyData.ContainsKey(ek))
			{
				throw (new System.ApplicationException("KeyHolder: request for invalid KeyInfo"));
			}

			return (DictKeyData[ek].Info);
		}

		public static bool IsChromatic(ENoteKey ek)
		{
			return (KeyItem(ek).Chromatic);
		}

		public static bool IsSharped(ENoteKey ek)
		{
			return (KeyItem(ek).Sharped);
		}

		public static bool IsSpecial(ENoteKey ek)
		{
			return (KeyItem(ek).Special);
		}

		public static bool IsRoman(ENoteKey ek)
		{
			return (KeyHolder.KeyItem(ek).Key == ENoteKey.Roman);
		}

		public static bool UseSharpedNoteNames(ENoteKey ek)
		{
			return (KeyItem(ek).UseSharpedNoteNames);
		}

		public static ENoteKey Convert(EKeyNote ekn)
		{
			ENoteKey eRet = (ENoteKey) ekn;

			return (eRet);
		}

		public static EKeyNote Convert(ENoteKey enk)
		{
			EKeyNote eRet = (EKeyNote) enk;

			return (eRet);
		}
			
		public static string SharpedName(ENoteKey ek)
		{
			if (!DictKeyData.ContainsKey(ek))
			{
				return (null);
			}

			return (DictKeyData[ek].SharpedName);
		}


		public static int RomanIndex(string sNote)
		{
			int i = 0;

			// The count follows GetValues order, which is sorted by underlying value, so the
			// result is a zero-based position rather than the member's numeric value.
			foreach (ERomanKey ek in System.Enum.GetValues(typeof(ERomanKey)))
			{
				string sName = ek.ToString();

				if (string.Compare(sName, sNote, true) == 0)
				{
					return (i);
				}

				++i;
			}

			return (-1);    // not found
		}
		protected ENoteKey ek = ENoteKey.Unknown;

		
		public KeyHolder(ENoteKey ek, bool bSharped)
		{
			this.ek = ek;
			this.bSharped = bSharped;
		}


		public KeyHolder(ENoteKey ek) : this(ek,IsSharped(ek))
		{
		}

		public KeyHolder() : this(ENoteKey.Unknown)
		{
		}


		public override bool Equals(object obj)
		{
			if (obj is KeyHolder)
			{
				return (this == (KeyHolder)obj);
			}

			return (false);
		}

		public override int GetHashCode()
		{
			// The hash is the key doubled plus the sharped bit, so value 5 sharped gives 11, and
			// it uses the same two fields that == compares.
			return ((int)ek * 2) + (bSharped ? 1 : 0);
		}

		public static bool operator !=(KeyHolder kha, KeyHolder khb)
		{
			return !(kha == khb);
		}

		public static bool operator ==(KeyHolder kha, KeyHolder khb)
		{
			bool bRet = false;

			// Casting to object keeps these null checks from recursing into this operator.
			if (null == (object)kha && null == (object)khb)
			{
				return true;
			}

			if (null == (object)kha && null != (object)khb)
			{
				return false;
			}

			if (null == (object)khb)
			{
				return false;
			}

			bRet = ((kha.Key == khb.Key) && (kha.Sharped == khb.Sharped));

			return (bRet);
		}

		public override string ToString()
		{ 
			if (Sharped)
			{
				return (KeyHolder.SharpedName(this.Key));
			}
			else
			{
				return (Key.ToString());
			}
		}

		public ENoteKey Key
		{
			get
			{
				return (this.ek);
			}

			set
			{ 
				ek = value;
				// Setting Key resets Sharped from the table, so Sharped must be set after Key to
				// keep an override.
				bSharped = IsSharped(ek);
			}
		}

		public bool Special
		{
			get
			{
				return (IsSpecial(this.Key));
			}
		}

		public bool Sharped
		{
			get
			{ 
				return (bSharped);
			}

			set
			{ 
				bSharped = value;
			}
		}

		public bool Chromatic
		{
			get
			{
				return (KeyHolder.KeyItem(this.ek).Chromatic);
			}
		}

		public bool KeyEqual(KeyHolder kh)
		{
			bool bRet = (kh.Key == this.Key && kh.Sharped == this.Sharped);

			return (bRet);
		}

		public KeyData Data()
		{
			return (KeyHolder.KeyItem(this.Key));
		}

		public KeyInfo Info()
		{
			return (KeyHolder.Info(this.Key));
		}

		public string TransposeRoot(int iShift)
		{
			if (ENoteKey.Unknown == Key)
			{
				return (Key.ToString());
			}

            if (ENoteKey.Roman != Key)
            {
                // The note is named through the original key's KeyInfo, so its spelling follows
                // that key rather than the shifted one.
                Note notWork = new KeyMusic.Note((int)Key);
                notWork.Transpose(iShift);
                KeyInfo kinfo = Scales.DictKeyInfoRoot[(int)Key];
                string sBeg = kinfo.NoteName(notWork);

                return (sBeg);
            }
            else
            {
                // Transpose wraps negative shifts too; from RomanTemp (value 1) it gives the numeral.
                ERomanKey erom = (ERomanKey)Transpose(RomanTemp, iShift);

                return(erom.ToString());
            }
		}
	}
}
