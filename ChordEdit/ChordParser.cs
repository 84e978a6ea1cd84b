/*
 * Parses chord names by walking a tree of ParseElement nodes and, when a parse stops short, lists
 * what could come next. Each node is a list of children with an optional string Value and a Usage:
 * a Sequence node must match every child in order, while an Alternatives node takes the child
 * whose Value is the longest prefix of the remaining text and then descends into it. The static
 * constructor builds a default tree once, and a parser either shares that tree or loads its own
 * from the brace-and-quote text that SaveToString writes. Parse leaves the last node that consumed
 * characters in StopElement, and ParseSuggestions then reads it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Text;
using ZenraTra.General;
using KeyMusic;
using System.Text.RegularExpressions;

namespace ChordEdit
{
    /// <summary>
    /// Each instance keeps the tree it parses against plus the result of its latest Parse.
    /// StopElement and LastParseSuccessful are overwritten by every Parse call, so suggestions
    /// always refer to the most recent one.
    /// </summary>
    public class ChordParser
    {
        // cached, picked up from default parse tree input
        private static ParseElement RootElement;
        /// <summary>
        /// Template for the optional sharp or flat after an extension number. It is not parsed
        /// against directly; instead its three children are deep-cloned into each of the "6" to
        /// "13" nodes by the ParseElement(ParseList, ...) constructor.
        /// </summary>
        private static ParseElement SharpFlat;

        // ============================================================================================================== //
        #region Standard Parse List and ParseElement Classes
        // ================================================= //
        public class ParseList : List<ParseElement> {
            /// <summary>
            /// Copies the element references into the new list. Unlike the ParseElement(ParseList,
            /// ...) constructor, it does not clone them.
            /// </summary>
            public ParseList(IEnumerable<ParseElement> elems) : base(elems) {}
            public ParseList() {}
        }
        /// <summary>
        /// A node of the parse tree and, through its base list, the ordered list of its children.
        /// Child order matters: Sequence nodes match children in that order, IndexLongest keeps the
        /// earliest of equally long matches, and HasVoidTerminator looks only at the last child.
        /// </summary>
        public class ParseElement : ParseList, ICloneable {
            // serial number for new ParseElements, used for brief labels in display
            internal static int iSerial = 0;      // serial number generator

            #region Public Properties/Fields
            // ============================== //
            public ParseElement        Parent { get; set; }
            /// <summary>
            /// Usage assumed by the constructors, and by LoadFromString when no usage word follows
            /// a value. SaveToStringWorker writes the usage word only for nodes that differ from
            /// it.
            /// </summary>
            public static EUsage     DefaultUsage { get { return EUsage.Alternatives; } }
            public EUsage                Usage { get; private set; }
            /// <summary>
            /// Null marks an anonymous grouping node that matches nothing itself. string.Empty
            /// marks a terminator that matches zero characters, which makes its group optional.
            /// </summary>
            public string                Value { get; private set; }
            /// <summary>
            /// False for both null and the empty terminator. As a result, ParseElementEmpty never
            /// shows up as a suggestion, and GetContinueElement stops climbing at the first
            /// ancestor for which this is false.
            /// </summary>
            public bool                 HasValue { get { return !string.IsNullOrEmpty(Value); } }
            /// <summary>
            /// Taken from the static iSerial counter at construction, so clones get fresh numbers
            /// rather than their source's.
            /// </summary>
            internal int                Serial { get; set; }
            /// <summary>
            /// ParseLevel, MatchGroup and IndexLongest branch on this; MatchGroup and IndexLongest
            /// throw if they are handed a Sequence node.
            /// </summary>
            public bool                 IsParseSequence { get { return Usage == EUsage.Sequence; } }

            public enum EUsage {
                Sequence,       // must find elements in this list, in the order specified
                Alternatives,   // can give up at any time, returning elementary strings
            }
            // =============================================================================================================== //
            #endregion
            #region Cloning a ParseElement
            // ============================== //
            object ICloneable.Clone() {
                // Deep copy: Value, Usage and every descendant are copied recursively. Parent is
                // left null and each copy gets a new Serial, so parent links exist only after
                // SetParent runs over the tree that receives the clone.
                ParseElement peRet = new ParseElement(Value, Usage);
                ParseElement pe_child;
                foreach (ParseElement pe in this) {
                    pe_child = (ParseElement)((ICloneable)pe).Clone();
                    peRet.Add(pe_child);
                }
                return peRet;
            }
            // =============================================================================================================== //
            #endregion
            #region Constructors
            // ============================== //
            public ParseElement(EUsage eusg = EUsage.Alternatives) {
                // The post-increment hands out 0, 1, 2 and so on across all ParseElement instances
                // in the process.
                Serial = iSerial++;
                Usage = eusg;
                Value = null;
            }
            /// <summary>
            /// Each element of plist is deep-cloned rather than shared. Every node built from the
            /// same template, such as SharpFlat, therefore owns separate children whose Parent can
            /// point back to it alone. This constructor sets Serial itself instead of chaining to
            /// the parameterless one.
            /// </summary>
            public ParseElement(ParseList plist, string sValue = null, EUsage eusg = EUsage.Alternatives){
                Clear();
                foreach (ParseElement pe in plist)
                    Add((ParseElement)((ICloneable)pe).Clone());
                Serial = iSerial++;
                Usage = eusg;
                Value = sValue;
            }
            /// <summary>
            /// Chains to the usage-only constructor for Serial and Usage, then sets the value.
            /// </summary>
            public ParseElement(string s, EUsage eusg = EUsage.Alternatives) : this(eusg){
                Value = s;
            }
            // =============================================================================================================== //
            #endregion
            #region Debugging
            // ============================== //
            public bool IsConsistent() {
                // Rule checked recursively: among a node's direct children, either none has a
                // non-null Value or all do. This matters because IndexLongest throws on a null
                // Value. Example: children {"m", null} count 1 of 2 and return false, while {"m",
                // ""} count 2 of 2 and pass, since the empty string is not null.
                int iCount = 0;
                foreach (var pe in this) {
                    if (pe.Value != null)
                        iCount ++;
                    if (!pe.IsConsistent())
                        return false;
                }
                if (iCount > 0) return iCount == Count;
                return true;
            }
            /// <summary>
            /// Rewrites Parent for the whole subtree, top-down. LoadFromString and
            /// InitializeParseTree call it with null, so the root has no parent and Depth,
            /// ChildIndex and GetContinueElement can climb to it.
            /// </summary>
            public void SetParent(ParseElement peParent) {
                Parent = peParent;
                foreach (ParseElement pe in this) {
                    pe.SetParent(this);
                }
            }
            /// <summary>
            /// Counts the links up to the root: the root gives 0 and its children give 1.
            /// </summary>
            public int Depth() {
                int iDepth = 0;
                for (ParseElement pe = this; pe.Parent != null; pe = pe.Parent) iDepth ++;
                return iDepth;
            }
            /// <summary>
            /// Returns -1 for the root. Otherwise it returns the position found by List.IndexOf,
            /// which compares by reference here because neither List nor ParseElement overrides
            /// Equals.
            /// </summary>
            public int ChildIndex { get {
                if (Parent == null) return -1;
                return Parent.IndexOf(this);
            }}
            /// <summary>
            /// True when the last child is a zero-length terminator, meaning the group may be
            /// skipped. ParseElementGrouping and the default tree put ParseElementEmpty last, so
            /// this check sees it.
            /// </summary>
            public bool HasVoidTerminator {
                get { return Count > 0 && this[Count - 1].Value == string.Empty; }
            }
            public override string ToString() {
                return string.Format("ParseElement: value '{0}', {1} elements", Value, Count);
            }
            // =============================================================================================================== //
            #endregion
            #region Saving in and Restoring from Lisp-like Strings
            // ============================== //
            public string SaveToString() {
                // Produces the Lisp-like text that LoadFromString reads back. Each node starts on
                // a new line indented by tabs and shows null or its quoted value, then its usage
                // name if that is not Alternatives, then its children in braces. For example, a
                // Sequence root without a value begins with "null Sequence" followed by a line
                // holding " {".
                StringBuilder sb = new StringBuilder();
                int cDepth = 0;
                SaveToStringWorker(cDepth, sb);
                return sb.ToString();
            }
            /// <summary>
            /// A group's opening brace goes on its own line at the node's indent, and its children
            /// sit one tab deeper. A space separates siblings and follows each closing brace;
            /// GetToken relies on that whitespace to end unquoted words such as null and Sequence.
            /// </summary>
            private void SaveToStringWorker(int cDepth, StringBuilder sb) {
                tabber(cDepth, sb);
                if (Value == null) sb.Append("null");
                else sb.AppendFormat("\"{0}\"", Value);

                if (Usage != DefaultUsage)
                    sb.AppendFormat(" {0} ", Usage);

                if (Count > 0) {
                    tabber(cDepth, sb);
                    sb.Append(" {");

                    cDepth ++;
                    foreach (var pe in this) {
                        pe.SaveToStringWorker(cDepth, sb);
                        sb.Append(" ");
                    }
                    cDepth --;
                    tabber(cDepth, sb);
                    sb.Append("} ");
                }
            }
            /// <summary>
            /// Starts a new line by default, then emits cTabs tabs. The pre-decrement loop writes
            /// nothing for a count of zero or less.
            /// </summary>
            private void tabber(int cTabs, StringBuilder sb, bool bNl = true) {
                if (bNl) sb.Append("\r\n");
                while (--cTabs >= 0 ) sb.Append("\t");
            }
            /// <summary>
            /// Does not throw for malformed text. Any exception inside, including parse errors and
            /// an inconsistent tree, is caught: the result is null, sMessage carries the exception
            /// text and idxString shows how far the reader got. On success idxString is where the
            /// top-level element ended, and any text after it is ignored.
            /// </summary>
            public static ParseElement LoadFromString(string s, out int idxString, out string sMessage) {
                idxString = 0;
                sMessage = null;
                int idx = 0;
                ParseElement peRet = null;
                try {
                    if (!ParseSingleElement(s, ref idx, out peRet))
                        ThrowParseError("string parse tree does not parse correctly");
                    idxString = idx;

                    if (!peRet.IsConsistent())
                        ThrowParseError("resulting parse tree is inconsistent");
                    peRet.SetParent(null);
                } catch (Exception ex) {
                    idxString = idx;
                    peRet = null;
                    sMessage = ex.Message;
                }
                return peRet;
            }
            /// <summary>
            /// Reads this grammar: a value token (a bare word or a quoted string, where the text
            /// null in either form means no value), then an optional usage word, then an optional
            /// braced child list. Returns false when the input runs out before a value is found or
            /// inside a child list.
            /// </summary>
            private static bool ParseSingleElement(string s, ref int idx, out ParseElement pelem) {
                pelem = null;
                string sToken;
                EToken et = GetToken(s, ref idx, out sToken);
                switch (et) {
                case EToken.Word:
                case EToken.String:
                    string sValue = sToken;
                    if (sToken == "null") sValue = null;
                    int i00 = idx;
                    EUsage eusg = DefaultUsage;
                    // One-token lookahead. A bare word after the value must be an exact EUsage
                    // name, or ThrowParseError is called; any other token is pushed back by
                    // restoring idx to i00.
                    if ((et = GetToken(s, ref idx, out sToken)) == EToken.Word) {
                        // base and variant, we hope
                        eusg = sToken.EnumFromString<EUsage>();
                        if (string.Compare(eusg.ToString(), sToken) != 0) {
                            ThrowParseError("unrecognized word");
                        }
                    }
                    else idx = i00;     // not a word, must put the token back

                    pelem = new ParseElement(sValue, eusg);
                    if (!ParseElementList(pelem, s, ref idx))
                        return false;
                    break;

                case EToken.Void:       // has already been reported as error
                    break;

                // Reached when an OpenGroup or CloseGroup token stands where a value should be,
                // for example a brace directly after another opening brace.
                default:
                    ThrowParseError("ill-formed input string");
                    break;
                }

                return pelem != null;     // else, end of string reached
            }
            /// <summary>
            /// Prefixes the nested class name and hands the message to the outer ThrowParseError,
            /// which raises ApplicationException.
            /// </summary>
            private static void ThrowParseError(string sMsg) {
                ChordParser.ThrowParseError(string.Format("ChordParser.ParseElement: {0}", sMsg));
            }
            /// <summary>
            /// The braced list is optional: if no '{' follows, the position is restored and the
            /// node stays a leaf. Inside the braces, children are read until '}'. Reaching the end
            /// of input before that makes ParseSingleElement return false, which fails the whole
            /// load.
            /// </summary>
            private static bool ParseElementList(ParseElement pelem, string s, ref int idx) {
                // expect '{' at this point
                string sToken;
                int idx00 = idx;
                EToken et = GetToken(s, ref idx, out sToken);
                if    (et != EToken.OpenGroup) {
                    idx = idx00;            // no help for the out-paramters
                    return true;            // we're just done, don't need a list
                }
                
                while (true) {
                    idx00 = idx;
                    et = GetToken(s, ref idx, out sToken);
                    if (et == EToken.CloseGroup)
                        break;
                    // The peeked token was not '}', so the position is rewound and
                    // ParseSingleElement reads that token as the child's value.
                    idx = idx00;
                    ParseElement peChild = null;
                    if (!ParseSingleElement(s, ref idx, out peChild))
                        return false;
                    if (peChild != null)    // may occur if tree was empty ... or sloppy parentheses
                        pelem.Add(peChild);
                }
                return true;
            }
            enum EToken {
                Void, Word, String, OpenGroup, CloseGroup    // Void == "no more to get"
            }
            /// <summary>
            /// Debug aid that writes each token to Trace until the string is used up or a Void
            /// token comes back.
            /// </summary>
            internal static void TestTokenizer(string s) {
                int idx = 0;
                string sToken;
                EToken et = EToken.Void;
                while (idx != s.Length) {
                    et = GetToken(s, ref idx, out sToken);
                    Trace.WriteLine(string.Format("Token: {0}, text: '{1}'", et, (sToken == null? "<null>" : sToken)));
                    if (et == EToken.Void) return;
                }
            }
            /// <summary>
            /// Returns one token starting at idx and leaves idx just past it. A brace or closing
            /// quote sets the token type, and the next loop turn breaks, so idx lands one after
            /// that character; a bare word ends at the first whitespace, leaving idx on it.
            /// Example: for the text "m" {, with m in quotes, starting at 0, the first call returns
            /// String m with idx 3, and the next call skips the space and returns OpenGroup with
            /// idx 5.
            /// </summary>
            private static EToken GetToken(string s, ref int idx, out string sOut) {
                sOut = null;
                EToken et = EToken.Void;
                StringBuilder sb = new StringBuilder();
                bool bQuoted = false;
                int i = idx;
                for (; i < s.Length; i ++) {
                    if (et != EToken.Void)
                        break;
                    char c = s[i];
                    // Outside quotes, whitespace ends a pending word (a Word token, with idx left
                    // on the whitespace) or is skipped. Inside quotes, spaces and tabs fall
                    // through and become part of the value, while CR or LF abort the load.
                    if (char.IsWhiteSpace(c)) {
                        if (!bQuoted) {
                            if (sb.Length > 0) {
                                et = EToken.Word;
                                break;
                            }
                            continue;
                        }
                        switch (c) {
                        case '\r':
                        case '\n':
                            ThrowParseError("newline occurs in quoted string");
                            break;
                        }
                    }
                    // Braces and quotes are checked whether or not a quote is open, so these three
                    // characters are never appended to a token's text.
                    switch (c) { 
                    case '{': et = EToken.OpenGroup;    continue;
                    case '}': et = EToken.CloseGroup;   continue;
                    case '"': 
                        if (bQuoted) {
                            et = EToken.String;
                        } else {
                            bQuoted = true;
                        }
                        continue;
                    }
                    sb.Append(c);
                }
                // A word that runs to the very end of the input without trailing whitespace leaves
                // et as Void. Callers then treat it as end of input, even though sOut carries the
                // text.
                idx = i;
                if (idx >= s.Length) {
                    if (bQuoted)
                        ThrowParseError("unclosed quoted string");
                }
                // A pair of quotes with nothing between them still yields string.Empty rather than
                // null here. This is how ParseElementEmpty values survive a save-and-load round
                // trip.
                if (sb.Length > 0 || bQuoted)
                    sOut = sb.ToString();
                return et;
            }
            // =============================================================================================================== //
            #endregion
        }
        /// <summary>
        /// Zero-length terminator. IndexLongest matches it against any remaining text without
        /// consuming characters, and picks it only when no longer sibling matches, which makes its
        /// group optional.
        /// </summary>
        public class ParseElementEmpty : ParseElement {
            public ParseElementEmpty() : base(string.Empty, EUsage.Alternatives) {}
        }
        /// <summary>
        /// An Alternatives node whose children are whole families of names chosen by flags, plus
        /// optional extra strings. When it has a Value such as "#" or "/", that value is matched
        /// first, and one child must then follow unless Empty was requested. When its Value is
        /// null, it acts as an anonymous group.
        /// </summary>
        public class ParseElementGrouping : ParseElement {
            public ParseElementGrouping(EGroupings eng = EGroupings.Notes, string sValue = null, IEnumerable<string> ieString = null ) 
                    : base(sValue, EUsage.Alternatives) {
                // Children are added in a fixed order: note names from Scales.DictAllNoteNames,
                // Romans, alterations, extra strings, and then the terminator. So the Empty flag
                // always puts ParseElementEmpty last, where HasVoidTerminator looks.
                Clear();
                if (eng.HasFlag(EGroupings.Notes))
                Scales.DictAllNoteNames.ForEachValue(val => 
                        Add(new ParseElement(val, EUsage.Alternatives)));

                if (eng.HasFlag(EGroupings.Romans))
                foreach (string s in AllRomans) Add(new ParseElement(s, EUsage.Alternatives));
                if (eng.HasFlag(EGroupings.Alterations))
                foreach (string s in AllAlterations) Add(new ParseElement(s, EUsage.Alternatives));

                if (ieString != null) ieString.ForEach(sNext => 
                        Add(new ParseElement(sNext, EUsage.Alternatives)));
                if (eng.HasFlag(EGroupings.Empty)) Add(new ParseElementEmpty());
            }

            /// <summary>
            /// Flags combine; for example, Notes | Romans forms the chord-root group in the default
            /// tree.
            /// </summary>
            [Flags] 
            public enum EGroupings { 
                Empty       = 0x0001,       // empty parsing terminator
                Notes       = 0x0002,
                Romans      = 0x0004,
                Alterations = 0x0008,
            }
            /// <summary>
            /// IndexLongest takes the longest prefix, so for "IV#7" the entry "IV#" wins over "IV"
            /// and "I", and "7" is left for the later groups.
            /// </summary>
            public static readonly string[] AllRomans = { "I", "I#", "IIb", "II", "II#", "IIIb", "III", "IV", "IV#", "Vb", "V", "V#", "VIb", "VI", "VI#", "VIIb", "VII" };
            /// <summary>
            /// The numbers allowed after a "#" or "b" grouping node.
            /// </summary>
            public static readonly string[] AllAlterations = { "5", "7", "9", "11", "13" };
        }
        // =============================================================================================================== //
        #endregion
        // ============================================================================================================== //
        #region Initializing ParseTree
        // ================================================= //
        private static void InitializeParseTree() {
            // Builds the static template and then the tree. An anonymous Alternatives group with a
            // trailing ParseElementEmpty is what makes a step optional.
            SharpFlat = new ParseElement(ParseElement.EUsage.Alternatives) { 
                new ParseElementGrouping(ParseElementGrouping.EGroupings.Alterations, "#", null), 
                new ParseElementGrouping(ParseElementGrouping.EGroupings.Alterations, "b", null),
                new ParseElementEmpty(),
            };
            // Root Sequence, matched left to right: root note or Roman numeral (required, since it
            // has no terminator), quality, extension number with its own optional sharp or flat, a
            // further sharp or flat alteration, sus4 or add2, a slash bass note or "/9", then an
            // optional variant part. Example: "IVm7b9#11" consumes "IV", then "m", then "7" with
            // its cloned "b" and "9", then "#" with "11", for all 9 characters.
            RootElement = new ParseElement(ParseElement.EUsage.Sequence) {
                    new ParseElementGrouping(ParseElementGrouping.EGroupings.Notes | ParseElementGrouping.EGroupings.Romans ),

                    new ParseElement(ParseElement.EUsage.Alternatives){
                        new ParseElement("mMaj", ParseElement.EUsage.Alternatives),
                        new ParseElement("m", ParseElement.EUsage.Alternatives),
                        new ParseElement("Maj", ParseElement.EUsage.Alternatives),
                        new ParseElement("dim", ParseElement.EUsage.Alternatives),
                        new ParseElement("aug", ParseElement.EUsage.Alternatives),
                        new ParseElementEmpty(),
                    },
                    new ParseElement(ParseElement.EUsage.Alternatives){
                        new ParseElement("5", ParseElement.EUsage.Alternatives),
                        new ParseElement(SharpFlat, "6", ParseElement.EUsage.Alternatives),
                        new ParseElement(SharpFlat, "7", ParseElement.EUsage.Alternatives),
                        new ParseElement(SharpFlat, "9", ParseElement.EUsage.Alternatives),
                        new ParseElement(SharpFlat, "11", ParseElement.EUsage.Alternatives),
                        new ParseElement(SharpFlat, "13", ParseElement.EUsage.Alternatives),
                        new ParseElementEmpty(),
                    },
                    new ParseElement(ParseElement.EUsage.Alternatives){
                        new ParseElementGrouping(ParseElementGrouping.EGroupings.Alterations, "#", null), 
                        new ParseElementGrouping(ParseElementGrouping.EGroupings.Alterations, "b", null),
                        new ParseElementEmpty(),
                    },
                    new ParseElement(ParseElement.EUsage.Alternatives){
                        new ParseElement("sus4", ParseElement.EUsage.Alternatives),
                        new ParseElement("add2", ParseElement.EUsage.Alternatives),
                        new ParseElementEmpty(),
                    },
                    new ParseElement(ParseElement.EUsage.Alternatives){
                        new ParseElementGrouping( ParseElementGrouping.EGroupings.Notes, "/", new string[] { "9" } ), 
                        new ParseElementEmpty(),
                    },
                    new ParseElement(ParseElement.EUsage.Alternatives){
                        new ParseElement( FrameID.VariantSeparatorAsString, ParseElement.EUsage.Sequence){
    
                            // Inside the variant Sequence comes a bar, drone or bass designation.
                            // "bar" and "drone" must be followed by one of their listed strings
                            // and "bass" by a note name, since none of the three carries a
                            // terminator.
                            new ParseElement(ParseElement.EUsage.Alternatives){
                                new ParseElement("bar", ParseElement.EUsage.Alternatives){
                                    new ParseElement("E", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("A", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("C", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("G", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("D", ParseElement.EUsage.Alternatives), 
                                },
                                new ParseElement("drone", ParseElement.EUsage.Alternatives){
                                    new ParseElement("E", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("A", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("D", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("G", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("EA", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("AD", ParseElement.EUsage.Alternatives), 
                                    new ParseElement("DG", ParseElement.EUsage.Alternatives), 
                                },
                                new ParseElementGrouping( ParseElementGrouping.EGroupings.Notes, "bass", null), 
                                new ParseElementEmpty()
                            },
                            new ParseElement(ParseElement.EUsage.Alternatives){
                                new ParseElement("1st", ParseElement.EUsage.Alternatives), 
                                new ParseElement("2nd", ParseElement.EUsage.Alternatives), 
                                new ParseElement("3rd", ParseElement.EUsage.Alternatives), 
                                new ParseElement("4th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("5th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("6th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("7th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("8th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("9th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("10th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("11th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("12th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("13th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("14th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("15th", ParseElement.EUsage.Alternatives), 
                                new ParseElement("16th", ParseElement.EUsage.Alternatives), 
                                new ParseElementEmpty()
                            },
                            new ParseElement(ParseElement.EUsage.Alternatives){
                                new ParseElement("-", ParseElement.EUsage.Alternatives){
                                    // The digits under "-" have no terminator, so a "-" must be
                                    // followed by exactly one digit from 1 to 9.
                                    new ParseElement("1", ParseElement.EUsage.Alternatives),
                                    new ParseElement("2", ParseElement.EUsage.Alternatives),
                                    new ParseElement("3", ParseElement.EUsage.Alternatives),
                                    new ParseElement("4", ParseElement.EUsage.Alternatives),
                                    new ParseElement("5", ParseElement.EUsage.Alternatives),
                                    new ParseElement("6", ParseElement.EUsage.Alternatives),
                                    new ParseElement("7", ParseElement.EUsage.Alternatives),
                                    new ParseElement("8", ParseElement.EUsage.Alternatives),
                                    new ParseElement("9", ParseElement.EUsage.Alternatives),
                                }, 
                                new ParseElementEmpty(),
                            }
                        },
                        new ParseElementEmpty(),
                    },
                };

            // Links every node to its parent; the suggestion code climbs these links.
            RootElement.SetParent(null);

            // Checks the all-or-none value rule on the finished tree. A failure here throws from
            // the static constructor and so surfaces as a type initialization failure.
            if (!RootElement.IsConsistent())
                ThrowParseError ("ChordParser: built-in parse tree not consistent (2)");
        }

        // =============================================================================================================== //
        #endregion
        // ============================================================================================================== //
        #region Construction
        // ================================================= //
        static ChordParser() {
            // Runs once before the type is first used, so every instance made with the default
            // constructor shares this same RootElement object rather than a copy.
            InitializeParseTree();
            RegExMatchNumerics = new Regex(StrRegExMatchNumerics, RegexOptions.Compiled);
        }

        /// <summary>
        /// Serializes the built-in tree into the text form that the string constructor accepts.
        /// </summary>
        public static string DefaultParseTreeAsString() {
            ParseElement peRoot = RootElement;
            return peRoot.SaveToString();
        }

        /// <summary>
        /// Parse and tree errors in this file are raised here as ApplicationException.
        /// LoadFromString catches them and reports the message instead.
        /// </summary>
        public static void ThrowParseError(string sMsg) {
            throw new ApplicationException(sMsg);
        }
        #endregion
        // ============================================================================================================== //
        #region Object-Specific Stuff
        // ============================================================================================================== //
        #region Special Public Properties
        // ================================================= //
        public ParseElement TopElement { 
            // The tree Parse starts from. The default constructor points it at the shared static
            // tree, so changes made to the nodes through it affect every parser using that tree.
            get; set; }
        /// <summary>
        /// The last node that consumed at least one character in the latest Parse, or null after
        /// ResetSuggestions. Zero-length terminators never become the stop element.
        /// </summary>
        public ParseElement StopElement { 
            get; private set; }
        /// <summary>
        /// True only when the latest Parse consumed the whole string, its numbers were unique and
        /// the Roman rule was met.
        /// </summary>
        public bool LastParseSuccessful { 
            get; private set; }
        /// <summary>
        /// Returns the distinct characters found in all node values under TopElement, in the order
        /// they are first met. By default letters and digits are skipped, leaving symbols such as
        /// '#', '/' and '-'.
        /// </summary>
        public List<char> LexicalSet(bool bIgnoreAlphaNumerics = true) {
            List<char> lstCharsInParsing = new List<char>();
            AccumulateLexicalSet(bIgnoreAlphaNumerics, TopElement, lstCharsInParsing);
            return lstCharsInParsing;
        }
        /// <summary>
        /// Pre-order walk: a node's own value is handled before its children.
        /// </summary>
        private void AccumulateLexicalSet(bool bIgnoreAlphaNumerics, ParseElement pel, List<char> lstch) {
            AddLexSet(bIgnoreAlphaNumerics, pel.Value, lstch);
            foreach (var pe in pel) {
                AccumulateLexicalSet(bIgnoreAlphaNumerics, pe, lstch);
            }
        }
        /// <summary>
        /// Skips null or empty strings. Each character is added once, however often it appears.
        /// </summary>
        public static void AddLexSet(bool bIgnoreAlphaNumerics, string s, List<char> lstch) {
            if (string.IsNullOrEmpty(s)) return;
            foreach (char ch in s) {
                if (bIgnoreAlphaNumerics && char.IsLetterOrDigit(ch)) continue;
                if (!lstch.Contains(ch)) lstch.Add(ch);
            }
            return;
        }
        // =============================================================================================================== //
        #endregion
        // ================================================= //
        private const string StrRegExMatchNumerics = @"[\d]{1,2}";
        /// <summary>
        /// Built in the static constructor from StrRegExMatchNumerics. It matches runs of one or
        /// two digits, so "13" is one match and "135" splits into "13" and "5".
        /// </summary>
        private static Regex RegExMatchNumerics { get; set; }

        #region Constructors and Setup
        // ================================================= //
        public ChordParser() {
            // Starts with no stop element and no successful parse, then adopts the shared tree and
            // rechecks it.
            ResetSuggestions();
            LastParseSuccessful = false;
            TopElement = RootElement;
            if (!TopElement.IsConsistent())
                ThrowParseError ("ChordParser: built-in parse tree not consistent");
        }
        /// <summary>
        /// Loads a private tree from saved text. Malformed or inconsistent text throws
        /// ApplicationException carrying the loader's message.
        /// </summary>
        public ChordParser(string sParserSaved) {      // as saved in .config file
            ResetSuggestions();
            LastParseSuccessful = false;
            string sMsg = null;
            int idxString = 0;
            TopElement = ParseString(sParserSaved, out idxString, out sMsg);
            if (TopElement == null) ThrowParseError(sMsg);
        }
        // =============================================================================================================== //
        #endregion
        // ============================================================================================================== //
        #region Chord Parsing Data Initializer (for building Parse Trees from AppConfig XML)
        // ================================================= //
        public bool VerifyParsable(string sType, string sRoot) {
            // The root comes first, then the type name; for root "X" and type "m7" the parsed
            // string is "Xm7". Because Parse is called with EOptions.None, any full string that
            // IsRoman accepts fails this check.
            string sFull = sRoot + sType;
            string sParseMax;
            return Parse(sFull, EOptions.None, out sParseMax) && sParseMax.Length == sFull.Length;
        }

        /// <summary>
        /// Passes the chord type's TypeName as the suffix.
        /// </summary>
        public bool VerifyParsable(ChordType cType, string sRoot) {
            return VerifyParsable(cType.TypeName, sRoot);
        }

        /// <summary>
        /// Hands VerifyParsable to ChordAnalyzer.VerifyChordTypes as the check to run. Only a
        /// returned code of 0 counts as success.
        /// </summary>
        public bool VerifyAllChordTypes() {
            int iErrorCode = ChordAnalyzer.VerifyChordTypes(VerifyParsable, false);
            return iErrorCode == 0;
        }
        // =============================================================================================================== //
        #endregion
        #region Streamlined Chord Parsing API
        // ================================================= //
        public void ResetSuggestions() {
            // Makes ParseSuggestions start again from TopElement.
            StopElement = null;
        }

        /// <summary>
        /// Wraps LoadFromString. It supplies a generic message when none was set, and it rechecks
        /// consistency, turning an inconsistent tree into null with its own message.
        /// </summary>
        private static ParseElement ParseString(string sText, out int idxString, out string sMessage){
            sMessage = null;
            idxString = -1;
            ParseElement peRet = ParseElement.LoadFromString(sText, out idxString, out sMessage);
            if (peRet == null) {
                if (sMessage == null) sMessage = "General parsing failure.";
            } else if (!peRet.IsConsistent()){
                sMessage = "ChordParser: override parse tree not consistent";
                peRet = null;
            }
            return peRet;
        }
        /// <summary>
        /// Validation only: the loaded tree is discarded and just success is reported, with the
        /// same position and message outputs as ParseString.
        /// </summary>
        public static bool TestParseString(string sText, out int idxString, out string sMessage) {
            sMessage = null;
            idxString = -1;
            ParseElement peWorker = ParseString(sText, out idxString, out sMessage);
            return peWorker != null;

        }
        /// <summary>
        /// Round-trip check of the current tree. The tree is saved, tokenized to Trace and
        /// reloaded, and the reloaded copy replaces TopElement. A failed reload throws and leaves
        /// TopElement unchanged.
        /// </summary>
        private void TestParseTreeParsing() {
            ResetSuggestions();
            LastParseSuccessful = false;

            string sParserSaved = TopElement.SaveToString();
            Trace.WriteLine(sParserSaved);
            ParseElement.TestTokenizer(sParserSaved);

            int idxString = 0;
            string sMessage = null;
            ParseElement pelemTry = ParseString(sParserSaved, out idxString, out sMessage);
            if (pelemTry == null) ThrowParseError(sMessage);

            TopElement = pelemTry;
        }

        /// <summary>
        /// Only the text before the first "!" is checked. Each run of one or two digits counts as
        /// one number, and any number seen twice makes the chord invalid. Example: "7b9#11" gives
        /// 7, 9 and 11 and passes, while "7#9b9" gives 9 twice and fails.
        /// </summary>
        public bool MusicalNumericsAreUnique(string sChordFull) {
            string[] asParts = sChordFull.Split("!".ToCharArray());
            if (asParts.Length == 0) throw new ApplicationException("ChordParser: invalid chord in MusicalNumericsAreUnique()");
            string sMusPart = asParts[0];
            MatchCollection mc = RegExMatchNumerics.Matches(sMusPart);
            List<string> lst = new List<string>();
            foreach (var mcThing in mc) {
                if (lst.Contains(mcThing.ToString())) return false;
                lst.Add(mcThing.ToString());
            }
            return true;
        }

        /// <summary>
        /// Parses the frame's NameWithVariant with default options, so names that IsRoman accepts
        /// fail.
        /// </summary>
        public bool Parse(FrameID frmid, out string sParseMax) {
            return Parse(frmid.NameWithVariant, EOptions.None, out sParseMax);
        }
        /// <summary>
        /// Success needs four things: ParseLevel succeeds, it consumes every character,
        /// MusicalNumericsAreUnique holds, and, unless AllowRoman is set, IsRoman is false for the
        /// input. sParseMax is set in every case, and on success it equals sChord.
        /// </summary>
        public bool Parse(string sChord, EOptions eopt, out string sParseMax) {
            /* Attempt to parse the chord starting with as many characters of the parameter sChord.
             * If some trailing characters can't be parsed, the suggestions for what might have
             * come next will be contained in StopElement.ParseSuggestions().
             * If a complete match can't be made, sParseMax is the prefix string that
             * could be parsed successfully. 
             */
            sParseMax = null;
            // Clearing first means StopElement reflects only this call.
            ResetSuggestions();
            int iCharCount = 0;
            // cchParsed keeps the count consumed even when ParseLevel fails, so sParseMax is the
            // matched prefix in both cases.
            LastParseSuccessful = ParseLevel(TopElement, sChord, ref iCharCount);
            sParseMax = sChord.Substring(0, iCharCount);
            LastParseSuccessful = LastParseSuccessful && sParseMax.Length == sChord.Length && MusicalNumericsAreUnique(sParseMax);
            // The Roman test uses the whole input, not just the parsed prefix.
            if (!eopt.HasFlag(EOptions.AllowRoman))
                LastParseSuccessful &= !IsRoman(sChord);
            return LastParseSuccessful;
        }

        /// <summary>
        /// Alternatives nodes are delegated to MatchGroup. A Sequence node runs each child in order
        /// on the shared cursor and stops at the first child that fails, keeping the characters
        /// consumed so far.
        /// </summary>
        private bool ParseLevel(ParseElement pelemStart, string sChord, ref int cchParsed) {
            bool bRet = true;
            if (!pelemStart.IsParseSequence) {      // alternatives
                bRet = MatchGroup(pelemStart, sChord, ref cchParsed);
            } else {                                // sequence
                foreach (var pelem in pelemStart) {
                    if (!ParseLevel(pelem, sChord, ref cchParsed)) {
                        bRet = false;   // couldn't match all the items in pelemStart (sequence)
                        break;
                    }
                }
            }
            return bRet;
        }
        /// <summary>
        /// Picks the longest matching child through IndexLongest and advances the cursor by its
        /// length. If that child has children of its own, the parse continues inside it. With no
        /// matching child, which can happen in a group without a terminator, the result is false
        /// and the cursor stays put. Example: at "7b9" in the extension group, "7" matches 1
        /// character, then its cloned sharp/flat children see "b9".
        /// </summary>
        private bool MatchGroup(ParseElement pelemStart, string sChord, ref int cchParsed) {
            if (pelemStart.IsParseSequence) ThrowParseError("ChordParser.MatchGroup: invalid call");
            bool bRet = false;

            int iCharsParsed;
            int iIndex = IndexLongest(pelemStart, sChord, cchParsed, out iCharsParsed);
            if( iIndex >= 0 ) {             // match found, see if there is more
                ParseElement pelem = pelemStart[iIndex];
                // An empty terminator matches with length 0, so the cursor and StopElement are
                // left alone.
                if (iCharsParsed > 0) {     // will be non-zero or we wouldn't have added it to the Alternatives
                    cchParsed += iCharsParsed;
                    StopElement = pelem;
                }
                // A leaf ends this branch successfully. Otherwise the child's own children decide,
                // as with "#", which needs one of 5, 7, 9, 11 or 13 to follow.
                bRet = pelem.Count == 0 || 
                        ParseLevel(pelem, sChord, ref cchParsed);
            }
            return bRet;
        }

        /// <summary>
        /// Returns the index of the child whose Value is the longest prefix of the text from
        /// cchStart on, with that length in cchPart, or -1 with cchPart -1 if nothing matches.
        /// String.Compare here is case-sensitive and culture-aware. Among equally long matches the
        /// first child wins, and the empty terminator matches anything but loses to any longer
        /// match. Example: on "mMaj7", the quality group's "mMaj" (4) and "m" (1) both match, so it
        /// returns index 0 with length 4.
        /// </summary>
        private int IndexLongest(ParseElement pe, string sChord, int cchStart, out int cchPart) {
            if (pe.IsParseSequence) 
                ThrowParseError("ChordParser.IndexLongest: invalid call");


            cchPart = -1;
            int iRet = -1;
            int cchLongest = -1;
            // cchStart never exceeds sChord.Length, since matched lengths are prefixes of what
            // remains. At the end of the input the substring is empty and only zero-length values
            // match.
            string sChordPart = sChord.Substring(cchStart, sChord.Length - cchStart);
            for (int i = 0; i < pe.Count; i++) {
                ParseElement peIth = pe[i];
                string sName = peIth.Value;
                if (sName == null) 
                    ThrowParseError("ChordParser.IndexLongest: unexpected null string value in ParseElement");
                // A value longer than the remaining text cannot match.
                if( sChordPart.Length >= sName.Length   &&
                    String.Compare(sName, 0, sChordPart, 0, sName.Length) == 0   ) {
                    if( iRet < 0 || cchLongest < sName.Length ) {
                        iRet = i;
                        cchLongest = sName.Length;
                    }
                }
            }
            if (iRet >= 0)      // match found
                cchPart = cchLongest;
            return iRet;
        }
        /// <summary>
        /// Looks only at the first character and lets Scales decide whether it belongs to Roman
        /// notation. Empty or whitespace input is not Roman.
        /// </summary>
        public bool IsRoman(string sChord) {
            if (string.IsNullOrWhiteSpace(sChord)) return false;
            return Scales.IsValidRomanNoteNameChar(sChord[0]);
        }

        /// <summary>
        /// Suggestions continue from StopElement, or from the start of TopElement when nothing has
        /// been consumed. Example: after a reset on the default tree, only the root group is listed
        /// (its note names and Roman numerals), because that group has no terminator. The optional
        /// filter keeps only the strings it accepts.
        /// </summary>
        public List<string> ParseSuggestions(Predicate<string> fltr = null) {
            List<string> lstOut = new List<string>();
            ParseElement pe = StopElement != null? StopElement : TopElement;
            GatherAlternatives(pe, lstOut);
            if (fltr != null) {
                lstOut = lstOut.FindAll(fltr);
            }
            return lstOut;
        }
        /// <summary>
        /// For a leaf, finds where the enclosing Sequence goes next. It climbs to the nearest
        /// ancestor without a value, then returns that ancestor's parent with iChildIndex set to
        /// the sibling after it; it returns null when no such ancestor exists or the ancestor is
        /// the root. Example: for "m" the ancestor is the anonymous quality group, at index 1 in
        /// the root, so the root comes back with iChildIndex 2. For "E" under "bar", the walk
        /// resumes at the ordinals in the variant sequence.
        /// </summary>
        private ParseElement GetContinueElement(ParseElement pe, out int iChildIndex) {
            iChildIndex = -1;
            if (pe.Usage == ParseElement.EUsage.Sequence) return pe;
            ParseElement peParent;
            for (peParent = pe; (peParent = peParent.Parent) != null; ) {
                if (!peParent.HasValue) break;
            }
            if (peParent == null || peParent.Parent == null) return null;

            iChildIndex = peParent.ChildIndex + 1;
            if (iChildIndex == 0) ThrowParseError("ChordParser.GetContinueElement: invalid child index");

            return peParent.Parent;
        }
        /// <summary>
        /// Adds to lstout in place. A leaf first moves to its continuation through
        /// GetContinueElement. A Sequence node then lists the values of its Alternatives children
        /// from that index on, moving to the next child only while the current one ends with a
        /// terminator. Example: continuing at index 2 of the default root lists the extension
        /// numbers, "#" and "b", "sus4" and "add2", "/", and the variant separator's value, since
        /// each of those groups is optional.
        /// </summary>
        private void GatherAlternatives(ParseElement pe, List<string> lstout) {
            if (pe == null) return;

            ParseElement peWorker = pe;
            int iContinueAt = 0;
            if (peWorker.Count == 0) {
                if ((peWorker = GetContinueElement(pe, out iContinueAt)) == null)
                    return;     // dead end
            }

            if (peWorker.Usage == ParseElement.EUsage.Sequence) {   // find all possible continuations 
                for (int i = iContinueAt; i < peWorker.Count; i ++) {
                    ParseElement peNext = peWorker[i];
                    // Children that are not Alternatives groups, or that have no children, are
                    // passed over without ending the walk.
                    if (peNext.Usage != ParseElement.EUsage.Alternatives
                            || peNext.Count < 1 )	// incompletely constructed
                        continue;
                    // Read before listing, because only a group that can be skipped lets later
                    // children contribute.
                    bool bContinue = peNext.HasVoidTerminator;
                        
                    foreach (ParseElement peCont in peNext) {
                        if (peCont.HasValue)
                            lstout.Add(peCont.Value);
                    }
                    if (!bContinue)
                        return;
                }
                return;
            }
            // Reached for a non-leaf Alternatives node, such as StopElement "7" with its cloned
            // sharp/flat children.
            GatherChildren(peWorker, lstout);
        }
        /// <summary>
        /// Lists a node's valued children and recurses into anonymous ones, so nested groups are
        /// flattened. When the node's parent is a Sequence and the node has no terminator, listing
        /// stops after the first valued child. Returns whether anything was added. Example: for "7"
        /// the result is "#" and "b"; its terminator is skipped because it has no value.
        /// </summary>
        private bool GatherChildren(ParseElement pe, List<string> lstout) {
            ParseElement.EUsage eusg = pe.Parent != null ? pe.Parent.Usage : ParseElement.EUsage.Alternatives;
            int iCountTest = lstout.Count;
            bool bLookPastMatch = pe.HasVoidTerminator;
            foreach (ParseElement peNext in pe){
                if (peNext.HasValue) {
                    lstout.Add(peNext.Value);
                    if (eusg != ParseElement.EUsage.Sequence || bLookPastMatch)
                        continue;
                    break;
                } 
                GatherChildren(peNext, lstout);
            }
            return iCountTest < lstout.Count;
        }
        // =============================================================================================================== //
        #endregion
        // ============================================================================================================== //
        #region Common Parse Options
        // ================================================= //
        [Flags]
        public enum EOptions {
            /// <summary>
            /// With None, Parse rejects any input that IsRoman accepts.
            /// </summary>
            None,
            AllowRoman          = 0x0001,   // include Roman numeric chords in parsing
        }
        // =============================================================================================================== //
        #endregion
        // ============================================================================================================== //
        #endregion Object-Specific Stuff
    }
}
