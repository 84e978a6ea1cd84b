using System;

namespace ChordEdit
{
	/// <summary>
	/// An edit group is one of
	///   a chord, string list to be parsed into chord
	///   a macro value, string list to be parsed into chord
	///   a user group value, string list to be parsed into a chord
	///   an inline lyric instruction, such as |note, string list of note text
	/// </summary>
	public struct EditGroup : IComparable
	{
		public enum EType
		{
			Chord = 0,
			Macro,
			CommandWithArgument,
			Command,
			Void
		}

		/// <summary>
		/// Struct constructors must call this() before assigning auto-properties. New groups start
		/// parsed OK with a zero usage count.
		/// </summary>
		public EditGroup(EType typ, string sInsert = null)
			: this()
		{
			Type = typ;
			Data = sInsert;
			ParseOK = true;
			UsageCount = 0;
		}
		/// <summary>
		/// A lyric token can only yield Command or CommandWithArgument, never Chord, Macro or Void.
		/// </summary>
		public EditGroup(EStringToken estok, string sInsert = null)
			: this(TokenType(estok), sInsert)
		{
		}

		#region accessors

		/// <summary>
		/// Get or set the type of the data string
		/// </summary>
		public EType Type { get; set; }
		/// <summary>
		/// Get or set the data represented by a group: a chord, macro, or user group definition
		/// </summary>
		public string Data { get; set; }
		/// <summary>
		/// If this set is interpreted from the edit box, this flags whether it could be parsed.
		/// </summary>
		public bool ParseOK { get; set; }
		/// <summary>
		/// This counts how many times the group was found in the edit text. It doesn't tell anything
		/// about how it's used in the song.
		/// </summary>
		public int UsageCount { get; set; }

		#endregion

		private static EType TokenType(EStringToken estkn)
		{
			if (!HasArgument(estkn))
				return EType.Command;
			return EType.CommandWithArgument;
		}

		public void SetTokenType(EStringToken estkn)
		{
			Type = TokenType(estkn);

		}

		/// <summary>
		/// Only note, warn, hide, inline and html take an argument. Every other token, break and
		/// para included, is a bare Command.
		/// </summary>
		static private bool HasArgument(EStringToken est)
		{
			bool b = false;
			switch (est)
			{
				case EStringToken.LyricTagNote:
				case EStringToken.LyricTagWarn:
				case EStringToken.LyricTagHide:
				case EStringToken.LyricTagInline:
				case EStringToken.LyricTagHTML:
					b = true;
					break;
			}
			return b;
		}

		public override string ToString()
		{
			return string.Format("{0}: '{1}'", Type, Data);
		}

		#region IComparable Members

		/// <summary>
		/// Orders by Type in enum order, then by Data, with a null Data sorting first. obj must be
		/// a boxed EditGroup.
		/// </summary>
		int IComparable.CompareTo(object obj)
		{
			EditGroup g = (EditGroup)obj;
			if (Type != g.Type)
				return Type - g.Type;
			return string.Compare(Data, g.Data);
		}

		#endregion
	}
}
