// ChordEdit Source File

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ZenraTra.General;
using KeyMusic;

namespace ChordEdit
{
    // Encapsulation of the replaceable field format
    public class ReplaceableGroup
    {
        // "({chord}|{replaceable words})"; // ({chord}|{replaceable words}) or
        // words( -OR- |words)

        private static readonly char CharVariantMark;
        /// <summary>
        /// The variant mark as a one-character string, for Contains checks. It is set in the static
        /// constructor.
        /// </summary>
        private static readonly string VariantString;

        /// <summary>
        /// Escaped characters allowed in a chord name, placed inside the character class of
        /// sRegExAllFormat. SetLexicalCharSet replaces it.
        /// </summary>
        private static string sLexChordName = @"\/\#\!\+\-\w\$";

        /// <summary>
        /// Always overwritten in the static constructor by formatting sRegExAllFormat with
        /// sLexChordName, so this literal is never used for matching.
        /// </summary>
        private static string sRegExAll = @"(?<head>[\s]*)\((?<chord>\s*[\/\!\+\-\#\$\w]+\s*)(\|(?<words>[^\)]*)\))?(?<tail>[\s]*)?";
        /// <summary>
        /// The pattern has head whitespace, a literal '(', then the chord characters. An optional
        /// "|words)" part follows, then tail whitespace. A closing paren is only matched when words
        /// are present, so "(G)" matches just "(G".
        /// </summary>
        private static string sRegExAllFormat = @"(?<head>[\s]*)\((?<chord>\s*[{0}]+\s*)(\|(?<words>[^\)]*)\))?(?<tail>[\s]*)?";
        /// <summary>
        /// The compiled regex that every Scan uses. It is rebuilt whenever the chord character set
        /// changes.
        /// </summary>
        private static Regex reAll = null;

        // Group Property = 'chord' "/" 'variant'
        public string ChordText { get; set; }
        public string Words { get; set; }
        public string Head { get; set; }
        public string Tail { get; set; }
        /// <summary>
        /// A group counts as valid only when Scan found a non-empty chord. Unparsed text sits in
        /// Tail with ChordText empty.
        /// </summary>
        public bool Valid { get { return !string.IsNullOrEmpty(ChordText); } }
        /// <summary>
        /// True when the text has no ')' after its first '('. Only Scan sets it to true.
        /// </summary>
        public bool Partial { get; private set; }

        static ReplaceableGroup()
        {
            // Static field initializers run before this body, so SetLexicalPattern below formats
            // the default sLexChordName.
            CharVariantMark = LexicalHelpers.Token(ECharToken.VariantMark);
            VariantString = "" + CharVariantMark;
            SetLexicalPattern();
        }

        private static void SetLexicalPattern()
        {
            sRegExAll = string.Format(sRegExAllFormat, sLexChordName);
            reAll = new Regex(sRegExAll, RegexOptions.Compiled);
            TestRG();
        }

        private static void TestRG()
        {
        }

        /// <summary>
        /// Each supplied character is escaped with a backslash. '$' and word characters are always
        /// appended, and the shared regex is rebuilt for all later parses.
        /// </summary>
        public static void SetLexicalCharSet(List<char> lstchOther)
        {
            StringBuilder sbCharSet = new StringBuilder();
            foreach (char ch in lstchOther)
            {
                sbCharSet.AppendFormat("\\{0}", ch);
            }

            // required
            sbCharSet.Append("\\$");
            sbCharSet.Append("\\w"); // A-Z, a-z, _, and 0-9

            sLexChordName = sbCharSet.ToString();
            SetLexicalPattern();

            // The check runs after the new pattern is installed. It throws when the tokens differ
            // from the literals the regex hardcodes.
            if (!VerifyCharacterSet())
            {
                throw new ApplicationException("ReplaceableGroup: character set mismatch.");
            }
        }

        // TabEdit and ChordEdit need the same characters
        private static bool VerifyCharacterSet()
        {
            char chLeftCurly = LexicalHelpers.Token(ECharToken.GroupOpen);
            char chRightCurly = LexicalHelpers.Token(ECharToken.GroupClose);
            char chVBar = LexicalHelpers.Token(ECharToken.GroupSep);
            char chSlashSplit = LexicalHelpers.Token(ECharToken.ChordSplit);

            // The regex and AsString write '(', ')' and '|' literally, and the code splits chords
            // on '/'. So the tokens must equal exactly these characters.
            bool b =
                (chLeftCurly == '(' &&
                chRightCurly == ')' &&
                chVBar == '|' &&
                chSlashSplit == '/');

            return b;
        }

        /// <summary>
        /// Parses sText without wrapping it in parens and formats it back without a forced
        /// separator. It passes only if the group is valid, the text round-trips to sTextTest (or
        /// to sText when that is null), and Partial matches.
        /// </summary>
        public static bool VerifyGroupParse(string sText, string sTextTest = null, bool bPartial = false)
        {
            ReplaceableGroup rgTest = new ReplaceableGroup(sText, false);
            if (sTextTest == null)
            {
                sTextTest = sText;
            }
            bool bTest = rgTest.Valid && rgTest.AsString(false) == sTextTest && rgTest.Partial == bPartial;
            return bTest;
        }

        public static ENoteKey SplitChordParts(string sChord, out string sNote, out string sMusicalChord, bool bAllowRoman = false)
        {
            string sVariant, sChordName;
            return SplitChordParts(sChord, out sNote, out sChordName, out sMusicalChord, out sVariant, bAllowRoman);
        }

        /// <summary>
        /// Returns Unknown for blank input, for a failed variant split, or when Scales finds no
        /// note. Otherwise it casts the note's Value to ENoteKey. The variant is removed before the
        /// name reaches Scales.
        /// </summary>
        public static ENoteKey SplitChordParts(string sChord, out string sNote, out string sChordName, out string sMusicalChord, out string sVariant, bool bAllowRoman = false)
        {
            sMusicalChord = null;
            sNote = sVariant = sChordName = null;
            if (string.IsNullOrWhiteSpace(sChord))
                return ENoteKey.Unknown;

            if (!SplitVariant(sChord, out sChordName, out sVariant))
                return ENoteKey.Unknown;

            Note n = Scales.SplitChordString(sChordName, out sNote, out sMusicalChord, bAllowRoman);
            if (n != null)
            {
                return (ENoteKey)n.Value;
            }
            return ENoteKey.Unknown;
        }

        public static bool SplitVariant(string sName, out string sLeft, out string sRight)
        {
            sRight = sLeft = null;

            // Splitting on the mark gives one piece without a mark and two pieces with one mark.
            // Two or more marks give three or more pieces and fail.
            string[] asSplit = sName.Split(CharVariantMark);
            bool bSplitOK = asSplit.Length == 1 || asSplit.Length == 2;
            if (bSplitOK)
            {
                bSplitOK = !string.IsNullOrWhiteSpace(asSplit[0]);
            }
            // sLeft is filled even on failure. sRight stays null unless there are exactly two
            // pieces and the left one is non-blank.
            sLeft = asSplit[0];
            if (bSplitOK && asSplit.Length == 2)
            {
                sRight = asSplit[1];
            }
            return bSplitOK;
        }

        protected static ENoteKey NoteFromRomanChordName(string sChord, out string sRemain)
        {
            sRemain = string.Empty;
            // Roman chord names may not carry a variant.
            if (sChord.Contains(VariantString)) // ROMAN-no variant
            {
                return ENoteKey.Unknown;
            }

            string sNote;
            Note n = Scales.SplitChordString(sChord, out sNote, out sRemain, true);
            if (n == null || !Scales.IsValidRomanNoteNameChar(sNote[0]))
            {
                return ENoteKey.Unknown;
            }

            // The parsed note's Value is used as a 1-based degree. Degree 1 maps to
            // KeyHolder.RomanTemp itself, and degree 2 transposes it by one.
            ENoteKey key = KeyHolder.Transpose(KeyHolder.RomanTemp, n.Value - 1);

            return key;
        }

        // ({chord}|{replaceable words})
        public static ENoteKey NoteFromChordName(string sChord, out string sRemain)
        {
            string sNote;
            // The three-out overload fills sRemain with the chord quality after the root. Any
            // variant is dropped.
            ENoteKey eKey = SplitChordParts(sChord, out sNote, out sRemain);
            return eKey;
        }

        public static string RootFromChordName(string sChord)
        {
            string sNote, sRemain;
            ENoteKey eKey = SplitChordParts(sChord, out sNote, out sRemain);
            if (eKey == ENoteKey.Unknown)
            {
                return null;
            }
            return sNote;
        }

        /// <summary>
        /// With bNaked the text is wrapped, so "G|la" is parsed as "(G|la)". If parsing fails, the
        /// whole text is kept in Tail, so AsString still returns the input unchanged.
        /// </summary>
        public ReplaceableGroup(string sText, bool bNaked = false)
        {
            sText.ThrowIfNull(sText);
            if (bNaked)
            {
                sText = '(' + sText + ')';
            }
            if (!Scan(sText))
            {
                Clear();
                Tail = sText;
            }
        }

        public ReplaceableGroup()
        {
            // ({Chord}|{Replaceable Words});
            Clear();
        }

        /// <summary>
        /// Copies the four text parts, but Partial is always reset to false rather than copied.
        /// </summary>
        public ReplaceableGroup(ReplaceableGroup rg)
        {
            Clear();
            Partial = false;
            ChordText = rg.ChordText;
            Words = rg.Words;
            Head = rg.Head;
            Tail = rg.Tail;
        }

        protected bool Scan(string sText)
        {
            // Clearing first keeps values from an earlier parse out of the result. Scan does not
            // check m.Success, because an unmatched group yields an empty chord and the method
            // returns false.
            Clear();
            if (string.IsNullOrWhiteSpace(sText))
            {
                return false;
            }
            Match m = reAll.Match(sText);
            // Only the chord is trimmed. Head, Words and Tail keep their spacing so AsString can
            // rebuild the text exactly.
            ChordText = GetGroup(m, "chord", true);
            Head = GetGroup(m, "head", false);
            Words = GetGroup(m, "words", false);
            Tail = GetGroup(m, "tail", false);

            if (!string.IsNullOrWhiteSpace(ChordText))
            {
                // The regex requires '(' before any chord, so ichLParen is never negative here.
                // For example, "(G" finds no ')' and sets Partial to true.
                int ichLParen = sText.IndexOf('(');
                int ichRParen = sText.IndexOf(')', ichLParen);
                Partial = ichRParen < 0;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves trailing spaces from Words to the front of Tail. For example, Words "hi  " with
        /// Tail "x" becomes Words "hi" and Tail "  x". Leading and inner spaces stay in Words.
        /// </summary>
        public void Retrim()
        {
            if (Words.Length == 0 || Words[Words.Length - 1] != ' ')
                return;

            int ichWordsLen = 0;
            StringBuilder sbTail = new StringBuilder(Tail);
            int ich = Words.Length;
            while (--ich >= 0)
            {
                if (Words[ich] != ' ')
                    break;

                // The condtion above guarantees that
                // - Words is >= 1
                // - At least "Words[Words.Length-1]" is a space
                sbTail.Insert(0, ' ');
                ++ichWordsLen;
            }
            Tail = sbTail.ToString();
            Words = Words.Substring(0, Words.Length - ichWordsLen);
        }

        /// <summary>
        /// A chord counts as musical only when its name, variant removed, yields a known root note.
        /// </summary>
        public bool IsMusical()
        {
            if (!Valid)
            {
                return false;
            }
            string sNote, sMusical, sVariant, sChordName;
            ENoteKey note = SplitChordParts(ChordText, out sNote, out sChordName, out sMusical, out sVariant);
            return note != ENoteKey.Unknown;
        }

        public string ChordWithoutVariant()
        {
            return ChordTextPart(false);
        }

        public string VariantText()
        {
            return ChordTextPart(true);
        }

        /// <summary>
        /// Returns null when the group is invalid or the chord has more than one variant mark. The
        /// variant part is also null when there is no mark.
        /// </summary>
        protected string ChordTextPart(bool bVariant)
        {
            if (!Valid)
            {
                return null;
            }

            string sMain, sVariant;
            bool bSplit = SplitVariant(ChordText, out sMain, out sVariant);
            if (!bSplit)
            {
                return null;
            }
            return bVariant ? sVariant : sMain;
        }

        protected void Clear()
        {
            ChordText = Words = Head = Tail = string.Empty;
        }

        /// <summary>
        /// Groups that did not take part in the match have an empty Value, so they come back as
        /// string.Empty.
        /// </summary>
        protected static string GetGroup(Match m, string sGroup, bool bTrim = false)
        {
            Group g = m.Groups[sGroup];
            if (g == null)
            {
                return string.Empty;
            }
            string s = g.Value;
            if (string.IsNullOrEmpty(s))
            {
                return string.Empty;
            }
            if (bTrim)
            {
                s = s.Trim();
            }
            return s;
        }

        /// <summary>
        /// Without a chord, the parts are joined without parens. With Head " ", ChordText "G",
        /// Words "la" and Tail " ", the result is " (G|la) ". With no words it gives "(G)", or
        /// "(G|)" when bForceSeparator is set.
        /// </summary>
        public string AsString(bool bForceSeparator = false)
        {
            if (!Valid)
            {
                return string.Format("{0}{1}{2}", Head, Words, Tail);
            }
            if (!string.IsNullOrEmpty(Words))
            {
                return string.Format("{0}({1}|{2}){3}", Head, ChordText, Words, Tail);
            }
            else
            {
                return string.Format("{0}({1}{2}){3}", Head, ChordText, bForceSeparator ? "|" : string.Empty, Tail);
            }
        }

        public override string ToString()
        {
            if (!Valid)
            {
                return "ReplaceableGroup: Invalid";
            }
            return AsString();
        }
    }
}
