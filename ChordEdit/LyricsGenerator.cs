/*
 * Turns chord-annotated lyrics text into HTML, rewrites its chords into another key, and tidies
 * its groups. GenerateLyrics first calls ExpandMacros, which replays the text from a character
 * stack so that macro bodies are rescanned. It then walks the expanded text one character at a
 * time: plain text goes straight into the shared HTML builder, and delimited groups are buffered
 * and handed to GenerateGroup. Each line's opening div is inserted afterwards at a recorded index,
 * once the line's chord kind is known. Transpose and CleanupLyrics read the raw lyrics instead and
 * return rewritten source text. The two StringBuilder fields are scratch state that each public
 * method clears, so calls must not overlap.
 */
namespace ChordEdit
{
   using System;
   using System.Collections.Generic;
   using System.Text;

   using ZenraTra;
   using ZenraTra.General;
   using ZenraTra.MT;
   using ZenraTra.Forms;
   using FrettedInstrument;

   public class LyricsGenerator
   {
      private const string sDivLyrics = "lyrics";
      private const string sDivLyricsRight = "lyricsRight";
      private const string sDivLyricsLeft = "lyricsLeft";
      /// <summary>
      /// The three line classes are chosen by InsertDivOpen from the strongest chord kind seen on
      /// the line.
      /// </summary>
      protected const string sDivChordLine = "<div class=\"chordline\">";
      protected const string sDivNoChordLine = "<div class=\"nochordline\">";
      protected const string sDivChordImageLine = "<div class=\"chordimgline\">";
      /// <summary>
      /// Opens a div whose class is the argument; used for the outer lyrics block, the left and
      /// right column blocks, and user groups.
      /// </summary>
      protected const string sDivFormat = "<div class=\"{0}\">\r\n";
      protected const string sDivEnd = "</div>\r\n";
      protected const string sDivNote = "<div class=\"noteline\">{0}</div>";
      protected const string sDivWarn = "<div class=\"warnline\">{0}</div>";
      protected const string sDivInline = "<div class=\"inline\">{0}</div>";
      protected const string sDivBreath = "<div class=\"breath\">{0}</div>";
      protected const string sDivBeat = "<div class=\"beat\">{0}</div>";
      protected const string sDivMeasure = "<div class=\"measure\">{0}</div>";
      /// <summary>
      /// Delimiter characters are looked up once when the type loads; every scanner below compares
      /// raw characters against them.
      /// </summary>
      private static readonly char chGroupOpen = LexicalHelpers.Token(ECharToken.GroupOpen);
      private static readonly char chGroupClose = LexicalHelpers.Token(ECharToken.GroupClose);
      private static readonly char chGroupSep = LexicalHelpers.Token(ECharToken.GroupSep);
      private static readonly char chChordSplitMark = LexicalHelpers.Token(ECharToken.ChordSplit);
      private static readonly char chMacroStart = LexicalHelpers.Token(ECharToken.MacroStart);
      private static readonly char chUserGroup = LexicalHelpers.Token(ECharToken.UserGroup);
      private static readonly char chMeta = LexicalHelpers.Token(ECharToken.Meta);
      private static readonly char chVariant = LexicalHelpers.Token(ECharToken.VariantMark);
      private static readonly char chNul = LexicalHelpers.Token(ECharToken.Nul);
      /// <summary>
      /// A chord renders as sSpan1, the chord text, an optional frame image, sSpan2, the padded
      /// words and sSpan3, so the chord sits in a strong span just before its words.
      /// </summary>
      protected const string sSpan1 = "\r\n<span><strong><span>.</span>";
      protected const string sSpan2 = "<span>.</span></strong>";
      protected const string sSpan3 = "</span>";
      protected const string sImgChord = "<img src=\"{0}/{1}\"/>";
      protected const string sDivPageBreak = "<div class=\"lyricsPage\"><hr /></div>";
      /// <summary>
      /// Takes the song title as {0} and the page number as {1}.
      /// </summary>
      protected const string sDivPageBreakTitle = "<div class=\"lyricsPage\"><div class=\"lyricsHeader\" ><div class=\"pageTitle\">{0}</div><div class=\"pageNumber\">Page {1}</div></div></div>";
      private const string sNbsp = "&nbsp;";

      /// <summary>
      /// Ranks a line's chord content, from None up to Frame; GenerateGroup only ever raises a
      /// line's rank, never lowers it.
      /// </summary>
      protected enum EChordGenerated
      {
         None = 0,
         Chord = 1,
         Frame = 2,
      }

      public int LineNumber { get; set; }
      public int BreakNumber { get; set; }
      public bool FramesDesired { get; set; }
      public SongProperties Properties { get; private set; }
      public Dictionary<string, EditGroup> GroupsTable { get; set; }

      protected Configurator Config { get; set; }
      protected EFramesUsage FramesUsage { get; set; }
      /// <summary>
      /// Set and cleared by Frames and NoFrames groups as they are met; it changes output only when
      /// FramesUsage is Declared, and GenerateLyrics resets it for each run.
      /// </summary>
      protected bool bDeclaredFramesActive;
      protected Dictionary<string, string> dictMacros;
      /// <summary>
      /// Cap on the total expansion characters pushed in one ExpandMacros run; a self-referencing
      /// macro exceeds it instead of looping forever.
      /// </summary>
      private int cMacroCharsMax = 100000;
      /// <summary>
      /// Starts at 1 and is pre-incremented by GeneratePageBreak, so the first page header reads
      /// Page 2.
      /// </summary>
      protected int cPage = 1;

      /// <summary>
      /// Output buffer for GenerateLyrics, which ExpandMacros also uses as its own output;
      /// ExpandMacros empties it, so it cannot run while HTML is being built.
      /// </summary>
      protected StringBuilder sbldHtml = new StringBuilder();
      /// <summary>
      /// Holds either the group being collected (GenerateLyrics, Transpose) or the macro name being
      /// read (ExpandMacros).
      /// </summary>
      protected StringBuilder sbldGroup = new StringBuilder();

      public KeyHolder WrittenKey { get { return khWritten; } }
      public KeyHolder RenderKey { get { return khRender; } }

      protected KeyHolder khWritten = new KeyHolder();
      protected KeyHolder khRender = new KeyHolder();
      protected string sLyrics;
      public string Lyrics { get { return sLyrics; } }
      /// <summary>
      /// Running total checked against cMacroCharsMax; reset only at the start of ExpandMacros.
      /// </summary>
      protected int cMacroCharsPushed;

      public LyricsGenerator(
         SongProperties dictProps,
         Dictionary<string, string> dictMacros,
         string sLyrics,
         bool bFramesDesired)
      {
         Config = ChordEdit.CurrentConfiguration;
         FramesUsage = Config.FramesUsage;
         this.dictMacros = dictMacros;
         Properties = dictProps;
         this.sLyrics = sLyrics;
         // With FramesUsage set to Never, FramesDesired stays false whatever the caller asks.
         FramesDesired = (Config.FramesUsage != EFramesUsage.Never) ?
            bFramesDesired : false;
         GroupsTable = null;

         // Initialize chord keys.
         string sKeyWritten = dictProps[EStringToken.KeyWritten];
         string sKeyPlayed = dictProps[EStringToken.KeyPlayed];
         // Written and played keys come from the song properties; ParsedGroup.Transpose is handed
         // this instance when chords are transposed.
         khWritten = KeyHolder.FromString(sKeyWritten);
         khRender = KeyHolder.FromString(sKeyPlayed);
      }

      /// <summary>
      /// Counts how many times each group key occurs. When GroupsTable is null, as it is until
      /// GenerateLyrics runs, nothing is recorded.
      /// </summary>
      private void AddToGroupsTable(string sKey, EditGroup egrp)
      {
         // If no dictionary is provided, this mode isn't needed.
         if (GroupsTable == null)
            return;

         EditGroup egrpExisting;
         // When the key is already present, the stored count is carried over into the new entry,
         // which then replaces the stored one, so the newest EditGroup holds the running total.
         if (GroupsTable.TryGetValue(sKey, out egrpExisting))
         {
            // This group exists, just increment the counter.
            egrp.UsageCount += egrpExisting.UsageCount;
         }

         // Counts this occurrence. For example, a stored count of 2 raises the new entry's count
         // by 3 in total.
         egrp.UsageCount += 1;
         GroupsTable[sKey] = egrp;
      }

      /// <summary>
      /// Scan through the lyrics.  When we hit a newline, dump
      /// the appropriate opening <div class=...> element at the
      /// front of the line, close the line with a </div> element,
      /// and continue on.
      /// </summary>
      public void GenerateLyrics()
      {
         // A fresh table per run, so usage counts come only from this pass, including macro uses
         // recorded during ExpandMacros.
         GroupsTable = new Dictionary<string, EditGroup>();
         // Macros are expanded before anything else, so groups produced by macros are parsed like
         // typed ones. ExpandMacros reuses sbldHtml, which is why the buffer is cleared only
         // afterwards.
         string sLyrics = ExpandMacros();
         sbldHtml.Length = 0;
         LineNumber = 1;
         BreakNumber = 0;
         bDeclaredFramesActive = false;
         cPage = 1;
         // Output nests as: the lyrics div, then a left or right column div, then one div per
         // line.
         sbldHtml.AppendFormat(sDivFormat, sDivLyrics);
         InsertBreakDivs();
         EChordGenerated ecgCurrent = EChordGenerated.None;
         // Index in sbldHtml where the current line began, or -1 between lines; InsertDivOpen
         // later inserts the line's opening tag there.
         int idxLineStart = -1;
         bool bInLine = false;
         bool bParaBreakPending = false;
         bool bGroupStarted = false;
         foreach (char ch in sLyrics)
         {
            // The first character of every line, including a bare newline, records the start. An
            // empty source line therefore still yields an empty nochordline div.
            if (!bInLine)
            {
               // Invariant: idxLineStart is -1 whenever bInLine is false.
               if (idxLineStart >= 0)
                  throw new ApplicationException("LyricsGenerator.GenerateLyrics: internal error (1)");
               idxLineStart = sbldHtml.Length;
               bInLine = true;
            }

            // The line was already opened above, so a CR at the start of a line still counts as
            // line content.
            if (ch == '\r')
            {
               // Ignore CR character in conversion.
               continue;
            }
            else if (ch == '\n')
            {
               // The opening div can only be inserted now, because the chord kind of the whole
               // line was unknown until its end.
               if (bInLine)
               {
                  InsertDivOpen(ecgCurrent, idxLineStart);
                  idxLineStart = -1;
                  sbldHtml.Append(sDivEnd);
                  bInLine = false;
               }
               // A break group seen on this line closes the current column at the end of the line
               // and opens the next one, whose side comes from BreakNumber's parity.
               if (bParaBreakPending)
               {
                  sbldHtml.Append(sDivEnd);
                  InsertBreakDivs();
                  bParaBreakPending = false;
               }
               // Chord context is per line and starts again at None.
               ecgCurrent = EChordGenerated.None;
               ++LineNumber;
            }
            else if (ch == chGroupOpen)
            {
               bGroupStarted = true;
               sbldGroup.Length = 0;
               sbldGroup.Append(ch);
            }
            else if ((ch == chGroupClose) && (bGroupStarted != false))
            {
               sbldGroup.Append(ch);
               ParsedGroup pgrp;
               // GenerateGroup appends the group's HTML and may raise the line's chord kind.
               ecgCurrent = GenerateGroup(ecgCurrent, LineNumber, out pgrp);
               bGroupStarted = false;
               sbldGroup.Length = 0;
               // Only Paragraph and Page groups end the output line early; Break only marks a
               // column change for the next newline, and only once per line, so two breaks on one
               // line add 1 to BreakNumber, not 2.
               switch (pgrp.GroupType)
               {
                  case EParsedGroup.Paragraph:
                  case EParsedGroup.Page:
                     break;
                  case EParsedGroup.Break:
                     if (bParaBreakPending)
                        continue;
                     bParaBreakPending = true;
                     ++BreakNumber;
                     continue;
                  default:
                     continue;
               }

               // Text after a paragraph or page group on the same source line opens a new output
               // line on the next character.
               if (bInLine)
               {
                  InsertDivOpen(ecgCurrent, idxLineStart);
                  idxLineStart = -1;
                  sbldHtml.Append(sDivEnd);
                  bInLine = false;
               }

               if (pgrp.GroupType == EParsedGroup.Page)
                  GeneratePageBreak();
               else
                  sbldHtml.Append("<br />");
            }
            else if (bGroupStarted)
            {
               // Spaces inside a group are kept raw, not turned into &nbsp;, so the group parser
               // sees them.
               sbldGroup.Append(ch);
            }
            else if (ch == ' ')
            {
               // Every space outside a group becomes its own &nbsp;, so runs of spaces keep their
               // width in HTML.
               sbldHtml.Append(sNbsp);
            }
            else
               sbldHtml.Append(ch);
         }

         // Wrap up any open div.
         if (bInLine)
         {
            // A final line without a trailing newline is closed here with its own chord kind.
            InsertDivOpen(ecgCurrent, idxLineStart);
            sbldHtml.Append(sDivEnd);
         }

         // Closes the open column div, then the lyrics div.
         sbldHtml.Append(sDivEnd);
         sbldHtml.Append(sDivEnd);
         Properties[EStringToken.Lyrics] = sbldHtml.ToString();
      }

      /// <summary>
      /// Tranpose lyrics using the current written and render keys.
      /// </summary>
      /// <returns></returns>
      public string Transpose()
      {
         // Works on the unexpanded sLyrics, so macro references stay macro references in the
         // result.
         StringBuilder sbldTransposed = new StringBuilder();
         bool bGroupStarted = false;
         bool bMeta = false;
         LineNumber = 1;
         foreach (char ch in sLyrics)
         {
            // The meta character and the one character after it are copied straight to the output,
            // whatever that next character is.
            if (bMeta || (ch == chMeta))
            {
               sbldTransposed.Append(ch);
               bMeta = !bMeta;
            }
            else if (ch == chGroupOpen)
            {
               // An opener inside an unclosed group flushes the partial group unchanged and starts
               // a new one.
               if (bGroupStarted)
                  sbldTransposed.Append(sbldGroup.ToString());
               bGroupStarted = true;
               sbldGroup.Length = 0;
               sbldGroup.Append(ch);
            }
            else if ((ch == chGroupClose) && (bGroupStarted != false))
            {
               sbldGroup.Append(ch);
               string sGroup = sbldGroup.ToString();
               bGroupStarted = false;
               sbldGroup.Length = 0;
               // Each closed group is parsed on its own; only Chord groups are rebuilt, and every
               // other group is copied exactly as typed.
               ParsedGroup pgrp = GetParsedGroup(sGroup);
               string sChordText = pgrp.Chord;
               string sWords = pgrp.Words;

               // Only chords are transposed; ChordWithVariant keeps any variant mark that belongs
               // to the chord text.
               if (pgrp.GroupType == EParsedGroup.Chord)
               {
                  pgrp.Transpose(this);
                  sChordText = pgrp.ChordWithVariant;
               }

               string sTransposed = null;
               if (string.IsNullOrEmpty(sWords))
               {
                  sTransposed = string.Format("{0}{1}{2}",
                     chGroupOpen, sChordText, chGroupClose);
               }
               else
               {
                  sTransposed = string.Format("{0}{1}{2}{3}{4}",
                     chGroupOpen, sChordText, chGroupSep, sWords, chGroupClose);
               }

               // A chord group is rebuilt as opener, chord, then separator and words only when
               // there are words, then closer; spacing inside the original group is not carried
               // over.
               sbldTransposed.Append((pgrp.GroupType == EParsedGroup.Chord) ? sTransposed : sGroup);
            }
            else if (bGroupStarted)
            {
               sbldGroup.Append(ch);
            }
            else
            {
               // Lines are counted only outside groups, so a newline inside an unclosed group is
               // not counted.
               if (ch == '\n')
                  ++LineNumber;
               sbldTransposed.Append(ch);
            }
         }

         // An opener with no closer is kept as it stands.
         if (bGroupStarted)
            sbldTransposed.Append(sbldGroup.ToString());
         return sbldTransposed.ToString();
      }

      private ParsedGroup GetParsedGroup(string sGroup)
      {
         ParsedGroup pgrp = new ParsedGroup(sGroup, this);
         return pgrp;
      }

      /// <summary>
      /// Returns cBlanks copies of &amp;nbsp;, or an empty string when cBlanks is zero or negative.
      /// </summary>
      private static string FillBlanks(int cBlanks)
      {
         StringBuilder sbldBlanks = new StringBuilder();
         for (int i = 0; i < cBlanks; ++i)
            sbldBlanks.Append(sNbsp);
         return sbldBlanks.ToString();
      }


      /// <summary>
      /// Replace each blank ' ' with "&nbsp;" in the specified string.
      /// If the string is shorter than the width specified, also append
      /// "&nbsp" until the specified number of character positions has
      /// been generated.
      /// </summary>
      /// <param name="sWord"></param>
      /// <param name="cSpacesMinimum"></param>
      /// <returns></returns>
      private static string ExpandWord(string sWord, int cSpacesMinimum)
      {
         if (sWord == null)
            sWord = string.Empty;
         StringBuilder sbldExpanded = new StringBuilder();
         foreach (char ch in sWord)
         {
            if (ch == ' ')
               sbldExpanded.Append(sNbsp);
            else
               sbldExpanded.Append(ch);
         }

         // Padding counts source characters, so each space in the word counts as one position. For
         // example, "la" with a minimum of 5 gets three &nbsp; appended.
         for (int i = sWord.Length; i < cSpacesMinimum; ++i)
            sbldExpanded.Append(sNbsp);

         return sbldExpanded.ToString();
      }

      private string ExpandedGroupWordText(ParsedGroup pgrp)
      {
         // Frames and plain chords have separate configured minimum widths for the words under
         // them.
         int iMinChars = (pgrp.Frame != null) ? Config.MinWordWidthWithFrame :
            Config.MinWordWidthNoFrame;
         // The chord text plus its configured padding can widen the minimum. For example, "Am7"
         // (3) with a pad of 2 gives 5, which replaces a configured 4.
         if ((pgrp.Chord.Length + Config.MinCharChordPad) > iMinChars)
            iMinChars = (pgrp.Chord.Length + Config.MinCharChordPad);

         // A chord with no words still reserves iMinChars positions, so consecutive chords do not
         // run together.
         string sGroupWords = string.IsNullOrEmpty(pgrp.Words) ?
            FillBlanks(iMinChars) : ExpandWord(pgrp.Words, iMinChars);
         return sGroupWords;
      }

      /// <summary>
      /// Parses the current group buffer, writes its HTML and determines
      /// whether a chord group is handled as a frame.
      /// </summary>
      /// <param name="ecgCurrent">Chord context of the current line.</param>
      /// <param name="iLineNumber">Current line number.</param>
      /// <param name="pgrp">Receives the parsed group.</param>
      /// <returns></returns>
      private EChordGenerated GenerateGroup(
         EChordGenerated ecgCurrent,
         int iLineNumber,
         out ParsedGroup pgrp)
      {
         EChordGenerated ecgChord = EChordGenerated.None;

         // Parses whatever sbldGroup holds, delimiters included.
         pgrp = GetParsedGroup(sbldGroup.ToString());
         if (pgrp.GroupType != EParsedGroup.Empty)
         {
            EditGroup eg = new EditGroup(EditGroup.EType.Void, null);
            eg.ParseOK = pgrp.ParseOK;
            // Chords are keyed by their normalized text with variant, other groups by their raw
            // text, so identical chords typed differently share one count.
            string sKey = pgrp.Group;
            switch (pgrp.GroupType)
            {
               case EParsedGroup.Chord:
                  eg.Data = sKey = pgrp.ChordWithVariant;
                  eg.Type = EditGroup.EType.Chord;
                  break;
               default:
                  eg.Data = pgrp.Group;
                  eg.SetTokenType(pgrp.StringToken);
                  break;
            }
            // After the switch the entry must have a concrete type; a group whose token type
            // leaves it Void stops generation.
            if (eg.Type == EditGroup.EType.Void)
               throw new ApplicationException("LyricsGenerator.GenerateGroup: invalid parse");

            AddToGroupsTable(sKey, eg);
         }

         switch (pgrp.GroupType)
         {
            case EParsedGroup.Note:
               sbldHtml.AppendFormat(sDivNote, pgrp.Words);
               break;
            case EParsedGroup.Inline:
               sbldHtml.AppendFormat(sDivInline, pgrp.Words);
               break;
            case EParsedGroup.Breath:
               sbldHtml.AppendFormat(sDivBreath, pgrp.Words);
               break;
            case EParsedGroup.Beat:
               sbldHtml.AppendFormat(sDivBeat, pgrp.Words);
               break;
            case EParsedGroup.Measure:
               sbldHtml.AppendFormat(sDivMeasure, pgrp.Words);
               break;
            case EParsedGroup.Warning:
               sbldHtml.AppendFormat(sDivWarn, pgrp.Words);
               break;
            case EParsedGroup.User:
               // User groups use their Chord part as the div class and their Words part as the div
               // content.
               sbldHtml.AppendFormat(sDivFormat, pgrp.Chord);
               sbldHtml.Append(pgrp.Words);
               sbldHtml.Append(sDivEnd);
               break;
            case EParsedGroup.HTML:
            case EParsedGroup.Empty:
               sbldHtml.Append(pgrp.Words);
               break;
            case EParsedGroup.Frames:
               bDeclaredFramesActive = true;
               break;
            case EParsedGroup.NoFrames:
               bDeclaredFramesActive = false;
               break;
            case EParsedGroup.Chord:
               // A chord is drawn as a frame when frames are always on, or when they are declared
               // and a Frames group has been seen earlier in the lyrics.
               bool bChordIsFrame = (FramesUsage == EFramesUsage.Always) ||
                  (((FramesUsage == EFramesUsage.Declared) && bDeclaredFramesActive));
               // Transpose runs before the frame check, so any frame belongs to the transposed
               // chord.
               pgrp.Transpose(this);
               // A chord that is not drawn as a frame drops its frame, which ExpandedGroupWordText
               // then treats as a plain chord when picking the minimum width; a chord with no
               // frame falls back to plain text.
               if (!bChordIsFrame)
                  pgrp.ResetFrame();
               else if (pgrp.Frame == null)
                  bChordIsFrame = false;  // chord doesn't have frame.

               string sChord = pgrp.Chord;
               string sGroupWords = ExpandedGroupWordText(pgrp);
               if (!bChordIsFrame)
               {
                  sbldHtml.AppendFormat("{0}{1}{2}{3}{4}",
                     sSpan1, sChord, sSpan2, sGroupWords, sSpan3);
               }
               else
               {
                  // The image path is the frames preview folder followed by the frame's URI-safe
                  // name.
                  string sImgChord = string.Format(LyricsGenerator.sImgChord,
                     Configurator.FramesPreviewFolderName, pgrp.Frame.UriSafeName());
                  sbldHtml.AppendFormat("{0}{1}{2}{3}{4}{5}",
                     sSpan1, sChord, sImgChord, sSpan2, sGroupWords, sSpan3);
               }
               ecgChord = (bChordIsFrame) ? EChordGenerated.Frame : EChordGenerated.Chord;
               break;
            case EParsedGroup.Break:
               break;

            default:
               break;
         }

         // Did we just get a frame entry or a chord?
         switch (ecgChord)
         {
            // Frame outranks Chord: a line with any frame gets the image-line class, whichever
            // comes first.
            case EChordGenerated.Chord:
               if (ecgCurrent != EChordGenerated.Frame)
                  ecgCurrent = EChordGenerated.Chord;
               break;
            case EChordGenerated.Frame:
               ecgCurrent = EChordGenerated.Frame;
               break;
         }
         return ecgCurrent;
      }

      /// <summary>
      /// Insert the line-div open string using the source enum as a
      /// context.
      /// </summary>
      private void InsertDivOpen(EChordGenerated ecg, int idxLineStart)
      {
         // Callers must pass a start recorded for the current line, never the -1 marker.
         if (idxLineStart < 0)
            throw new ApplicationException("LyricsGenerator.InsertDivOpen: invalid line start.");

         string sDivOpen = sDivNoChordLine;
         switch (ecg)
         {
            case EChordGenerated.Chord:
               sDivOpen = sDivChordLine;
               break;
            case EChordGenerated.Frame:
               sDivOpen = sDivChordImageLine;
               break;
         }

         // Inserting shifts everything after the index, which is harmless only because no other
         // index into sbldHtml is kept while a line is open.
         sbldHtml.Insert(idxLineStart, sDivOpen);
      }

      private void InsertBreakDivs()
      {
         string sDiv = sDivLyricsLeft;
         // Even break numbers open the left column and odd ones the right. For example, 0 gives
         // left, the first break (1) gives right, and the second (2) gives left again.
         if ((BreakNumber & 1) > 0)
            sDiv = sDivLyricsRight;
         sbldHtml.AppendFormat(sDivFormat, sDiv);
      }

      private void GeneratePageBreak()
      {
         // Closes both the current column div and the lyrics div before the page marker.
         sbldHtml.Append(sDivEnd);
         sbldHtml.Append(sDivEnd);

         string sTitle = null;
         if (Properties.TryGetValue(EStringToken.Title, out sTitle))
         {
            // The title header and page number appear only when the song has a Title property;
            // otherwise a plain rule is used.
            sbldHtml.AppendFormat(sDivPageBreakTitle, sTitle, ++cPage);
         }
         else
         {
            sbldHtml.Append(sDivPageBreak);
         }
         sbldHtml.AppendFormat(sDivFormat, sDivLyrics);
         // Rounds BreakNumber up to the next even value, so every new page starts with a left
         // column. For example, 0 becomes 2 and 1 becomes 2.
         ++BreakNumber;
         if ((BreakNumber & 1) > 0)
            ++BreakNumber;
         InsertBreakDivs();
      }

      #region Macro Expansion

      private Stack<char> StackLyrics()
      {
         Stack<char> stkLyrics = new Stack<char>();
         if (!string.IsNullOrEmpty(sLyrics))
            StackString(stkLyrics, sLyrics);
         return stkLyrics;
      }

      /// <summary>
      /// Pushes from last to first, so popping gives the string in its original order.
      /// </summary>
      private void StackString(Stack<char> stk, string sValue)
      {
         int cMax = sValue.Length;
         while ((--cMax) >= 0)
            stk.Push(sValue[cMax]);
      }

      /// <summary>
      /// Scan the contents of a lyrics sheet working out macro expansions.
      /// </summary>
      public string ExpandMacros()
      {
         cMacroCharsPushed = 0;
         // Scanning a stack lets expansions be pushed back and read before the rest of the text,
         // which is how nested macros expand.
         Stack<char> stkLyrics = StackLyrics();
         sbldGroup.Length = 0;
         sbldHtml.Length = 0;

         // sbld points at sbldHtml for normal text and at sbldGroup while a macro name is being
         // read.
         StringBuilder sbld = sbldHtml;
         bool bStarted = false;
         bool bMeta = false;
         while (stkLyrics.Count > 0)
         {
            char ch = stkLyrics.Pop();

            // The meta character itself is dropped here, and the next character is kept literally,
            // even a macro start.
            if (bMeta || (ch == chMeta))
            {
               if (bMeta)
                  sbld.Append(ch);
               bMeta = !bMeta;
               continue;
            }

            // A macro name ends at the first terminator, or at the end of input.
            bool bMacroTerminator = MacroTerminator(ch);
            if (bStarted)
            {
               if (bMacroTerminator || (stkLyrics.Count == 0))
               {
                  // When input ends in the middle of a name, the last character belongs to the
                  // name, and chNul marks that no terminator has to be pushed back.
                  if (stkLyrics.Count == 0 && !bMacroTerminator)
                  {
                     sbldGroup.Append(ch);
                     ch = chNul;
                  }
                  // GenerateMacro consumes the name and returns the next character to process,
                  // which may be the restored terminator or the first character of the expansion.
                  ch = GenerateMacro(stkLyrics, ch);
                  sbldGroup.Length = 0;
                  sbld = sbldHtml;
                  bStarted = false;
                  // chNul means there is nothing left to process for this step.
                  if (ch == chNul)
                     continue;
               }
            }

            // A macro start, including one returned as a terminator, begins a new name, so two
            // adjacent macros both expand.
            if (ch == chMacroStart)
            {
               sbldGroup.Length = 0;
               sbld = sbldGroup;
               bStarted = true;
            }
            else
               sbld.Append(ch);
         }

         // A macro start that ends the lyrics is written back as typed.
         if (bStarted)
            GenerateMacro(stkLyrics, chNul);
         return sbldHtml.ToString();
      }

      /// <summary>
      /// Generate replacement for macro tag: if tag not found,
      /// create a generic replacement for the tag.
      /// </summary>
      /// <param name="stkLyrics"></param>
      /// <param name="ch"></param>
      private char GenerateMacro(Stack<char> stkLyrics, char ch)
      {
         // sbldGroup holds the macro name without the start character.
         string sTag = sbldGroup.ToString();
         string sExpansion;
         // An unknown name is written back with its start character, so the text passes through
         // unchanged. For example, "start+foo, space" stays as it was and the space is then
         // re-read.
         if ((dictMacros == null) || !dictMacros.TryGetValue(sTag, out sExpansion))
         {
            sbldHtml.Append(chMacroStart);
            sbldHtml.Append(sTag);
            if (ch != chNul)
               stkLyrics.Push(ch);
         }
         else
         {
            // If there is a circular reference we are going to overflow
            // and crash.  This will at least prevent a crash and let us
            // present an error.
            cMacroCharsPushed += sExpansion.Length;
            // The limit counts all expansion text over the whole run, not the nesting depth, so
            // many large legitimate macros can also trip it.
            if (cMacroCharsPushed >= cMacroCharsMax)
               throw new ApplicationException("Too much macro expansion: probable circular reference.");

            // Restore terminator.
            if (ch != chNul)
               stkLyrics.Push(ch);
            // The terminator is pushed first, so it is read after the whole expansion.
            StackString(stkLyrics, sExpansion);

            // Add this as a macro group.
            EditGroup egMacro = new EditGroup(EditGroup.EType.Macro,
               string.Format("{0}{1}", chMacroStart, sTag));
            // Macro usage is counted under its start character plus name, next to the group
            // counts.
            AddToGroupsTable(egMacro.Data, egMacro);
         }

         if (stkLyrics.Count <= 0)
            return chNul;
         return stkLyrics.Pop();
      }

      /// <summary>
      /// Macro names are made of letters, digits and underscores; any other character ends the name
      /// and is processed on its own.
      /// </summary>
      private static bool MacroTerminator(char ch)
      {
         if (char.IsWhiteSpace(ch) || (ch == chMacroStart))
            return true;

         if (ch == '_')
            return false;
         return !char.IsLetterOrDigit(ch);
      }

      #endregion

      /// <summary>
      /// Rewrites the source text, holding each group separator back by one character so that a
      /// separator just before a group closer is dropped. Closed groups are then optionally
      /// chord-repaired and retrimmed, and journal entries mark the start and end.
      /// </summary>
      public string CleanupLyrics(bool bRepairChords)
      {
         string sBeginMark = bRepairChords ? "Begin Repair..." : "Begin Cleanup...";
         string sCleanupMark = bRepairChords ? "Repair Complete." : "Cleanup Complete.";
         char chGroupClose = LexicalHelpers.Token(ECharToken.GroupClose);
         char chGroupSep = LexicalHelpers.Token(ECharToken.GroupSep);
         EquivalenceHelper equivHelp = new EquivalenceHelper();
         Configurator cfg = ChordEdit.CurrentConfiguration;
         cfg.PostJournalNow(sBeginMark);
  
         StringBuilder sb = new StringBuilder();
         int iLine = 1;
         bool bSawGroupSep = false;
         foreach (char ch in sLyrics)
         {
            // Lines are counted by CR characters, so the numbers in the journal lines depend on CR
            // line endings.
            if (ch == '\r') ++iLine;
            // A held separator is emitted only when ordinary text follows it.
            if ((ch != chGroupClose) && (ch != chGroupSep))
            {
               if (bSawGroupSep)
                  sb.Append(chGroupSep);
               bSawGroupSep = false;
               sb.Append(ch);
            }
            else if (ch == chGroupSep)
            {
               // Of two consecutive separators, the first is emitted and the second is held.
               if (bSawGroupSep)
                  sb.Append(chGroupSep);
               bSawGroupSep = true;
            }
            else if (ch == chGroupClose)
            {
               // A separator held right before a closer is discarded.
               bSawGroupSep = false;
               sb.Append(ch);  // end group

               // When we succeed in repairing a chord, we pass through.
               // Otherwise the WordsTail catchall backs us up.
               if (bRepairChords)
                  CleanupChordGroup(cfg, equivHelp, iLine, sb);

               // Look back to see whether we have an isolated tail.
               CleanupWordsTail(sb);
            }
         }

         // If the last character was a groupsep we need to pass it through;
         // likely it belongs to an isolated tail.
         if (bSawGroupSep)
            sb.Append(chGroupSep);

         // Journal markers bracket every message posted by the chord repairs.
         cfg.PostJournalNow(sCleanupMark);
         return sb.ToString();
      }

      /// <summary>
      /// Replaces the group that ends the buffer with its retrimmed form; buffers that do not end
      /// in a full group, and groups that ReplaceableGroup marks invalid, are left alone.
      /// </summary>
      private void CleanupWordsTail(StringBuilder sb)
      {
         string sGroup = ExtractTailGroup(sb);
         if (string.IsNullOrWhiteSpace(sGroup))
            return;
         ReplaceableGroup rg = new ReplaceableGroup(sGroup, false);
         if (!rg.Valid)
            return;
         rg.Retrim();
         // The extracted group is exactly the buffer's suffix, so cutting its length off removes
         // it precisely.
         sb.Length -= sGroup.Length;
         sb.Append(rg.AsString(false));
      }

      /// <summary>
      /// Looks up an equivalent spelling for the chord in the trailing group, swaps it in and
      /// journals the change. It returns true only when the text was changed.
      /// </summary>
      private bool CleanupChordGroup(Configurator cfg, EquivalenceHelper equivHelp, int cLine, StringBuilder sb)
      {
         string sGroup = ExtractTailGroup(sb);
         if (sGroup == null)
            return false;
         ReplaceableGroup rg = new ReplaceableGroup(sGroup, false);
         if (!rg.IsMusical())
            return false;

         // Both full and partial matches are accepted, and a chord type is required.
         EquivalenceHelper.EChoice eqflags = EquivalenceHelper.EChoice.Full |
            EquivalenceHelper.EChoice.Partial | EquivalenceHelper.EChoice.RequireChordType;
         string sChord;
         List<string> lstChords;
         bool bok = equivHelp.Find(rg.ChordText, eqflags, out sChord, out lstChords);
         if (!bok)
         {
            cfg.PostJournalNow(string.Format(
               "Line {0}, could not replace suspicious chord '{1}'.",
               cLine, rg.ChordText));
            return false;
         }

         // An identical match needs no rewrite or journal line.
         if (sChord == rg.ChordText)
            return false;

         string sJournal = string.Format("Line {0}, replaced chord '{1}' with '{2}'.",
            cLine, rg.ChordText, sChord);
         cfg.PostJournalNow(sJournal);
         rg.ChordText = sChord;
         string sRestructureGroup = rg.AsString(false);
         // The repaired group replaces the original suffix; CleanupWordsTail then runs on this new
         // text.
         sb.Length -= sGroup.Length;
         sb.Append(sRestructureGroup);
         return true;
      }

      /// <summary>
      /// Returns a group starting with the group-open, if found, and
      /// passes all characters through to the end of the buffer.  The
      /// characters are not removed from the buffer.
      /// If no group open is found, null is returned.
      /// </summary>
      /// <param name="sb"></param>
      /// <returns></returns>
      private string ExtractTailGroup(StringBuilder sb)
      {
         char chGroupClose = LexicalHelpers.Token(ECharToken.GroupClose);
         char chGroupOpen = LexicalHelpers.Token(ECharToken.GroupOpen);
         int idxFirst = -1;

         // Scans back from the end of the buffer; an empty buffer skips the loop and yields null.
         int i = sb.Length;
         while ((--i) >= 0)
         {
            char ch = sb[i];
            // Only a buffer that ends in a group closer can have a tail group.
            if ((i == (sb.Length - 1)) && (ch != chGroupClose))
               break;

            if (ch == chGroupOpen)
            {
               idxFirst = i;
               break;
            }
         }

         if (idxFirst < 0)
            return null;

         StringBuilder sbldReturn = new StringBuilder();
         // Copies from the nearest opener to the end, delimiters included, so the caller can trim
         // exactly this many characters from the buffer.
         for (; (idxFirst < sb.Length); ++idxFirst)
            sbldReturn.Append(sb[idxFirst]);
         return sbldReturn.ToString();
      }


   }
}
