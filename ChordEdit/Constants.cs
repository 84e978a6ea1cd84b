using System;

namespace ChordEdit
{

/// <summary>ECharToken - type of character that this character represents</summary>
public enum ECharToken
{
	Unknown,
	TemplatePragma,
	TemplatePropOpen,
	TemplatePropClose,
	FilePropertyOpen,
	FilePropertyClose,
	FilePropertySep,
	GroupOpen,
	GroupClose,
	GroupSep,
	ChordSplit,
	ChordSep,
	MacroStart,
	UserGroup,
	Meta,
	NewLine,
	LineFeed,
	VariantMark,
	Nul,
};

/// <summary>Known keys</summary>
public enum EStringToken
{
	Unknown,

	Title,
	Instructions,
	Additional,
	Composer,
	KeyWritten,
	KeyPlayed,
	Lyrics,
	StyleSheet,
	Comment,
	Index,
	Updated,

	PragmaIf,
	PragmaEndif,

	LyricTagBreak,
	LyricTagPara,
	LyricTagNote,
	LyricTagPage,
	LyricTagWarn,
	LyricTagHide,
	LyricTagInline,
	LyricTagBreath,
	LyricTagBeat,
	LyricTagMeasure,
	LyricTagHTML,
	LyricTagFrames,
	LyricTagNoFrames,

	FontSize,
}

/// <summary>Paragraph group is open</summary>
public enum EParsedGroup
{
	None,

	Break,
	Paragraph,
	Note,
	Inline,
	Breath,
	Beat,
	Measure,
	Warning,
	Hide,
	Page,
	Chord,
	User,
	HTML,
	Frames,
	NoFrames,
	Tab,
	Empty,
}

/// <summary>Can this document be exported as text or xml?</summary>
public enum EDocumentType
{
	Text,
	XML,
}

/// <summary>ENoteKeys - note keys, 0 is default and means not chromatic</summary>
public enum ENoteKey
{
	/// <summary>
	/// Values 1 to 12 rise one semitone each from A, so C is 4 and D is 6; inserting or reordering
	/// members shifts every later pitch.
	/// </summary>
	A = 1,
	Bb,
	B,
	C,
	Db,
	D,
	Eb,
	E,
	F,
	Gb,
	G,
	Ab,

	/// <summary>
	/// Unknown (13) and Roman (14) lie past the twelve pitches, so a 1 to 12 range test excludes
	/// them.
	/// </summary>
	Unknown,
	Roman,
};

/// <summary>ERomanKey - Roman key, 0 is default and means not a valid Roman key</summary>
public enum ERomanKey
{
	/// <summary>
	/// Value is semitones above the tonic plus one, so V is 8, sharing ENoteKey's 1 to 12 span.
	/// </summary>
	I = 1,
	IIb,
	II,
	IIIb,
	III,
	IV,
	Vb,
	V,
	VIb,
	VI,
	VIIb,
	VII,
}

/// <summary>Represents document frames usage</summary>
public enum EFramesUsage
{
	/// <summary>Default, frames usage declared in template</summary>
	Declared,
	/// <summary>always use frames, no need to declare - [fonly]</summary>
	Always,
	/// <summary>never use frames, ever</summary>
	Never,
}

/// <summary>Key classification</summary>
public enum EKeyType
{
	Special,
	Nonchromatic,
	Chromatic,
}

#pragma warning restore 1591

}
