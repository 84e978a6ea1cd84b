/*
 * Maps between the token enums used by the song-file syntax and their literal characters and
 * keyword strings, and maps lyric-tag keywords to parsed group kinds. The static constructor fills
 * every table once, before any accessor runs, and the tables are only read after that. Each
 * character or keyword is registered through a SetToken overload that writes the forward and
 * reverse dictionaries together, so lookups work in both directions. Forward lookups by enum throw
 * for an enum value that was never registered. Reverse lookups by text return Unknown instead.
 */
using System.Collections.Generic;

namespace ChordEdit
{
	public static class LexicalHelpers
	{
		#region constants

		private const char chTemplatePragma = '#';                // is the template selector name
		private const char chTemplatePropertyOpen = '{';
		private const char chTemplatePropertyClose = '}';

		private const char chPropertyOpen = '[';
		private const char chPropertyClose = ']';
		private const char chPropertySep = ':';

		private const char chGroupOpen = '(';
		private const char chGroupClose = ')';
		private const char chGroupSep = '|';

		private const char chChordSep = ',';
		private const char chGroupSepAlt = ':';

		private const char chChordSplitMark = '/';

		private const char chMacroStart = '%';
		private const char chUserGroup = '$';
		

		private const char chMeta = '\\';    // escape char; means "the next character isn't to be interpreted its normal way"
		private const char chNul = '\0';

		// this section holds the song file properties
		private const string sKeyTitle = "title";
		private const string sKeyInstructions = "instructions";
		private const string sKeyFontSize = "fontsize";
		private const string sKeyAdditional = "additional";
		private const string sKeyComposer = "composer";
		private const string sKeyKeyOrig = "keywritten";
		private const string sKeyKeyRender = "keyplayed";
		private const string sKeyLyrics = "lyrics";
		private const string sKeyStyle = "css";
		private const string sKeyComment = "comment";
		private const string sKeyIndex = "index";
		private const string sKeyUpdated = "updated";       // store the last modified date for each track

		private const string sPragmaIf = "if";				// if the <tag> [then] <yes-clause> <else> <no-clause>
		private const string sPragmaEndif = "endif";        // if the <true> <tag> [then] <yes-clause> <else> <no-clause> <endif>

		// XML identifiers not holding a value; a lyric instruction to the browser, but not a metadata token
		private const string sLyricTagBreak = "break";
		private const string sLyricTagPara = "para";
		private const string sLyricTagNote = "note";
		private const string sLyricTagPage = "page";
		private const string sLyricTagWarn = "warn";
		private const string sLyricTagHide = "hide";
		private const string sLyricTagInline = "inline";
		private const string sLyricTagBreath = "breath";
		private const string sLyricTagBeat = "beat";
		private const string sLyricTagMeasure = "measure";
		private const string sLyricTagHTML = "html";
		private const string sLyricTagFrames = "frames";
		private const string sLyricTagNoFrames = "noframes";

		#endregion

		#region Tables

		/// <summary>
		/// Forward and reverse tables are filled in pairs: each enum-to-text entry has a matching
		/// text-to-enum entry, as long as no character or keyword is registered for two different
		/// enums.
		/// </summary>
		static private Dictionary<ECharToken, char> dictCharTokens = new Dictionary<ECharToken,char>();
		static private Dictionary<char, ECharToken> dictTokenChars = new Dictionary<char, ECharToken>();
		static private Dictionary<EStringToken, string> dictStringTokens = new Dictionary<EStringToken, string>();
		static private Dictionary<string, EStringToken> dictTokenStrings = new Dictionary<string, EStringToken>();

		static private Dictionary<EStringToken, EParsedGroup> dictGroupTypes = new Dictionary<EStringToken, EParsedGroup>();

		/// <summary>
		/// The indexer is used rather than Add, so registering a key again replaces its entry
		/// instead of throwing. If two enums shared one character, the reverse map would keep only
		/// the later enum, while the forward map would keep both.
		/// </summary>
		static private void SetToken(ECharToken ect, char ch)
		{
			dictCharTokens[ect] = ch;
			dictTokenChars[ch] = ect;
		}
		static private void SetToken(EStringToken est, string s)
		{
			dictStringTokens[est] = s;
			dictTokenStrings[s] = est;
		}

		/// <summary>
		/// Only the enum-to-group direction is stored, because callers go from a recognised keyword
		/// to its group kind.
		/// </summary>
		static private void SetGroupType(EParsedGroup egrp, EStringToken strtok)
		{
			dictGroupTypes[strtok] = egrp;
		}

		static private void LoadGroupTypes()
		{
			SetGroupType(EParsedGroup.Break, EStringToken.LyricTagBreak);
			SetGroupType(EParsedGroup.Paragraph, EStringToken.LyricTagPara);
			SetGroupType(EParsedGroup.Note, EStringToken.LyricTagNote);
			SetGroupType(EParsedGroup.Inline, EStringToken.LyricTagInline);
			SetGroupType(EParsedGroup.Breath, EStringToken.LyricTagBreath);
			SetGroupType(EParsedGroup.Beat, EStringToken.LyricTagBeat);
			SetGroupType(EParsedGroup.Measure, EStringToken.LyricTagMeasure);
			SetGroupType(EParsedGroup.Warning, EStringToken.LyricTagWarn);
			SetGroupType(EParsedGroup.Hide, EStringToken.LyricTagHide);
			SetGroupType(EParsedGroup.Page, EStringToken.LyricTagPage);
			SetGroupType(EParsedGroup.HTML, EStringToken.LyricTagHTML);
			SetGroupType(EParsedGroup.Frames, EStringToken.LyricTagFrames);
			SetGroupType(EParsedGroup.NoFrames, EStringToken.LyricTagNoFrames);
		}

		/// <summary>
		/// The colon is registered here only as the property separator.
		/// </summary>
		static private void LoadCharTokens()
		{
			SetToken(ECharToken.TemplatePragma, chTemplatePragma);
			SetToken(ECharToken.TemplatePropOpen, chTemplatePropertyOpen);
			SetToken(ECharToken.TemplatePropClose, chTemplatePropertyClose);
			SetToken(ECharToken.FilePropertyOpen, chPropertyOpen);
			SetToken(ECharToken.FilePropertyClose, chPropertyClose);
			SetToken(ECharToken.FilePropertySep, chPropertySep);
			// This character is given inline rather than through a named constant.
			SetToken(ECharToken.VariantMark, '!');			// a ! start a variant marker, and followed by the group label (if any)

			SetToken(ECharToken.GroupOpen, chGroupOpen);
			SetToken(ECharToken.GroupClose, chGroupClose);
			SetToken(ECharToken.GroupSep, chGroupSep);
			SetToken(ECharToken.ChordSep, chChordSep);
			SetToken(ECharToken.ChordSplit, chChordSplitMark);

			SetToken(ECharToken.MacroStart, chMacroStart);
			SetToken(ECharToken.UserGroup, chUserGroup);

			SetToken(ECharToken.Meta, chMeta);
			SetToken(ECharToken.Nul, chNul);
		}

		/// <summary>
		/// Every keyword is lower case. StringToken lowercases its input before the reverse lookup,
		/// so matching does not depend on case.
		/// </summary>
		static private void LoadStringTokens()
		{
			SetToken(EStringToken.Title, sKeyTitle);
			SetToken(EStringToken.Instructions, sKeyInstructions);
			SetToken(EStringToken.Additional, sKeyAdditional);
			SetToken(EStringToken.Composer, sKeyComposer);
			SetToken(EStringToken.KeyWritten, sKeyKeyOrig);
			SetToken(EStringToken.KeyPlayed, sKeyKeyRender);
			SetToken(EStringToken.Lyrics, sKeyLyrics);
			SetToken(EStringToken.StyleSheet, sKeyStyle);
			SetToken(EStringToken.Index, sKeyIndex);
			SetToken(EStringToken.Updated, sKeyUpdated);		// date of last update
			SetToken(EStringToken.Comment, sKeyComment);

			SetToken(EStringToken.PragmaIf, sPragmaIf);
			SetToken(EStringToken.PragmaEndif, sPragmaEndif);

			SetToken(EStringToken.LyricTagBreak, sLyricTagBreak);
			SetToken(EStringToken.LyricTagPara, sLyricTagPara);
			SetToken(EStringToken.LyricTagNote, sLyricTagNote);
			SetToken(EStringToken.LyricTagPage, sLyricTagPage);
			SetToken(EStringToken.LyricTagWarn, sLyricTagWarn);
			SetToken(EStringToken.LyricTagHide, sLyricTagHide);
			SetToken(EStringToken.LyricTagInline, sLyricTagInline);
			SetToken(EStringToken.LyricTagBreath, sLyricTagBreath);
			SetToken(EStringToken.LyricTagBeat, sLyricTagBeat);
			SetToken(EStringToken.LyricTagMeasure, sLyricTagMeasure);
			SetToken(EStringToken.LyricTagHTML, sLyricTagHTML);
			SetToken(EStringToken.LyricTagFrames, sLyricTagFrames);
			SetToken(EStringToken.LyricTagNoFrames, sLyricTagNoFrames);

			SetToken(EStringToken.FontSize, sKeyFontSize);
		}

		/// <summary>
		/// Static field initializers run before this body, so the dictionaries already exist when
		/// the Load methods fill them. Each Load method writes only its own tables, so their order
		/// does not matter.
		/// </summary>
		static LexicalHelpers()
		{
			LoadCharTokens();
			LoadStringTokens();
			LoadGroupTypes();
		}
		#endregion

		#region accessors

		/// <summary>
		/// Throws KeyNotFoundException if the enum value was never registered by LoadCharTokens.
		/// </summary>
		static public char Token(ECharToken ech)
		{
			return dictCharTokens[ech];
		}

		/// <summary>
		/// Throws KeyNotFoundException if the enum value was never registered by LoadStringTokens.
		/// </summary>
		static public string Token(EStringToken est)
		{
			return dictStringTokens[est];
		}

		/// <summary>
		/// The input is lowercased first, so "Title" finds "title" and returns Title. An
		/// unregistered word such as "chorus" returns Unknown. A null string throws, because
		/// ToLower is called on it.
		/// </summary>
		static public EStringToken StringToken(string s)
		{
			EStringToken est;
			if (!dictTokenStrings.TryGetValue(s.ToLower(), out est))
				est = EStringToken.Unknown;
			return est;
		}

		/// <summary>
		/// Unlike StringToken, the character is matched exactly as given. Any character not
		/// registered returns Unknown.
		/// </summary>
		static public ECharToken CharToken(char ch)
		{
			ECharToken ect;
			if (!dictTokenChars.TryGetValue(ch, out ect))
				ect = ECharToken.Unknown;
			return ect;
		}

		/// <summary>
		/// Returns false for any string token without a group entry; egrp is then the default value
		/// of EParsedGroup.
		/// </summary>
		static public bool GroupToken(EStringToken strtok, out EParsedGroup egrp)
		{
			return dictGroupTypes.TryGetValue(strtok, out egrp);
		}

		/// <summary>
		/// Chains the keyword lookup and the group lookup. For example, "NOTE" becomes "note", then
		/// LyricTagNote, then Note, and the method returns true. "title" resolves to Title, which
		/// has no group entry, so the method returns false.
		/// </summary>
		static public bool GroupToken(string sTok, out EParsedGroup egrp)
		{
			// Sets a defined out value so the early return below still hands back None.
			egrp = EParsedGroup.None;
			var est = StringToken(sTok);
			if (est == EStringToken.Unknown)
				return false;
			return GroupToken(est, out egrp);
		}
		#endregion
	}
}
