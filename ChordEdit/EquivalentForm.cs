using System;

namespace ChordEdit
{
	/// <summary>
	/// Two spellings of (part of) a chord name taken as equal, e.g. "+" and "aug". A partial form
	/// applies inside a chord name ("min" in "Amin7"); a full one only to a whole chord type.
	/// Serialized in the settings, so it keeps a parameterless constructor and public setters.
	/// </summary>
	public class EquivalentForm : IEquatable<EquivalentForm>
	{
		public string Left { get; set; }
		public string Right { get; set; }
		public bool PartialOnly { get; set; }

		public EquivalentForm()
		{
		}

		public EquivalentForm(string sLeft, string sRight, bool bPartial)
		{
			Left = sLeft;
			Right = sRight;
			PartialOnly = bPartial;
		}

		public bool Equals(EquivalentForm eqvf)
		{
			return eqvf != null && Left == eqvf.Left && Right == eqvf.Right && PartialOnly == eqvf.PartialOnly;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as EquivalentForm);
		}

		public override int GetHashCode()
		{
			return (Left + "\n" + Right).GetHashCode() ^ PartialOnly.GetHashCode();
		}
	}
}
