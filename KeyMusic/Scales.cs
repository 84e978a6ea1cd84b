using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace KeyMusic
{
    // Overrided chromatic from normal - so A#, F#, etc
    public class NoteNameOverride : Tuple<string, string, string>
    {
        /// <summary>
        /// The three names are kept in the order normal, sharp, flat.
        /// </summary>
        public NoteNameOverride(string sNormal, string sSharp, string sFlat) : base (sNormal, sSharp, sFlat)
        {
        }

        public string Normal
        {
            get { return this.Item1; }
        }
        public string Sharp
        {
            get { return this.Item2; }
        }
        public string Flat
        {
            get { return this.Item3; }
        }

        /// <summary>
        /// Return name for specified enum 
        /// </summary>
        /// <returns></returns>
        public string Name(Scales.ENoteNames enm)
        {
            switch (enm)
            {
                case Scales.ENoteNames.Common: return this.Normal;
                case Scales.ENoteNames.Sharp: return this.Sharp;
                // Any value other than Common or Sharp gets the flat name.
                default:
                case Scales.ENoteNames.Flat: return this.Flat;
            }
        }
    }

    // Defines note names, keys and scales.
    public static class Scales
    {
        /// <summary>
        /// We presumed always that the 12 notes of the scale can be 
        /// covered by the 7 notesnames.  But there's no reason,
        /// even in chromatic music, why there wouldn't be overrides,
        /// for example E# or Cb to override the un-overridden value of F or B, respectively.  We
        /// match these semantics with note values 9 and 3, respectively.
        /// </summary>
        public static Dictionary<Note, NoteNameOverride> DictOverrides = null;


        // Parameterize the lookups. As things become more complex, need to
        // deal with sharp/flat designations too, at least for display.
        // Normalize to one or the other for now

        public static Dictionary<int, string> DictNoteSharp = null;
        public static Dictionary<int, string> DictNoteFlat = null;
        public static Dictionary<int, string> DictNoteCommon = null;


        public enum ENoteNames
        {
            Common=0,
            Sharp,
            Flat,
            // Naturals keep their one name; the others give both, e.g. "A#/Bb".
            CombineFlatAndSharp,
            // The names as they stand, without a choice of sharps or flats: the common ones.
            Leave,
            Default = Common,
            Sharps = Sharp,
            Flats = Flat,
            // Keys with sharps or flats in their signature spell with sharps or flats throughout.
            SharpMajor = Sharp,
            FlatMajor = Flat
        };
        public static Dictionary<string, int> DictFlatNote = null;
        public static Dictionary<string, int> DictSharpNote = null;
        public static Dictionary<int, KeyInfo> DictKeyInfoRoot = null;
        public static Dictionary<string, KeyInfo> DictKeyInfoName = null;

        /// <summary>
        /// Get an "inclusive" string-from-enum mapping for either Note or key value
        /// that includes all forms: sharp, flat and combinations.
        /// </summary>
        public static Dictionary<EKeyNoteAll, string> DictAllNoteNames = null;


        public static Dictionary<string, EKeyNoteAll> DictAllEnumFromNote = null;

        /// <summary>
        /// Get all note names into a list, for selecting a mapping, say, from note to chord
        /// </summary>
        static public readonly List<string> ListNoteNamesCommon = null;
        static public readonly List<string> ListNoteNamesFlat = null;
        static public readonly List<string> ListNoteNamesSharp = null;

        // Map from a Roman note symbol to our internal index numeral.
        public static Dictionary<string, int> DictRomanNameToNote = null;

        // helpers that define and parse alphabet parts of our note names
        static public readonly List<char> RomanChars = new List<char>() { 'I', 'V', 'X' };
        static public readonly List<char> NoteChars = new List<char>() { 'A', 'B', 'C', 'D', 'E', 'F', 'G' };

        // One octave of Roman numerals.
        private static ERoman[] RomanOctave = { ERoman.I, ERoman.Is, ERoman.II, ERoman.IIs,
                ERoman.III, ERoman.IV, ERoman.IVs, ERoman.V, ERoman.Vs,
                ERoman.VI, ERoman.VIs, ERoman.VII};

        /// <summary>
        /// Map out the semantics of single-character names to differentiate
        /// A# (sharp) from Ab (flat), for example.
        /// </summary>
        public static char SharpChar
        {
            get { return '#';  }
        }
        public static char FlatChar { get { return 'b'; } }

        public static bool IsValidRomanNoteNameChar(char ch)
        {
            return RomanChars.Contains(ch);
        }
        public static bool IsValidNoteChar(char ch)
        {
            return NoteChars.Contains(ch);
        }

        /// <summary>
        /// Drop a sharp or flat sign following the note letter.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string StripChromatic(string s)
        {
            if (!string.IsNullOrWhiteSpace(s) && s.Length >= 2)
            {
                if (s[1] == SharpChar || s[1] == FlatChar)
                {
                    return s.Substring(0, 1);
                }
            }
            return s;
        }

        /// <summary>
        /// InitializeAllNoteNames must run first, because every NoteName call below reads
        /// DictAllNoteNames.
        /// </summary>
        static Scales()
        {
            // set fields as needed
            // First initialize our enum from string mapping 
            InitializeAllNoteNames();


            // One octave, choosing sharp/flatness as we go.
            string[]  sharp = { NoteName(EKeyNoteAll.A), 
                    NoteName(EKeyNoteAll.As), NoteName(EKeyNoteAll.B), 
                    NoteName(EKeyNoteAll.C), NoteName(EKeyNoteAll.Cs), 
                    NoteName(EKeyNoteAll.D), NoteName(EKeyNoteAll.Ds),
                    NoteName(EKeyNoteAll.E), NoteName(EKeyNoteAll.F),
                    NoteName(EKeyNoteAll.Fs), NoteName(EKeyNoteAll.G), 
                    NoteName(EKeyNoteAll.Gs) };
            // Index i of each array is note value i + 1 in EKeyNote (A = 1 up to Ab = 12), so the
            // three arrays must stay in step.
            string[] flat = { NoteName(EKeyNoteAll.A),
                    NoteName(EKeyNoteAll.Bb), NoteName(EKeyNoteAll.B),
                    NoteName(EKeyNoteAll.C), NoteName(EKeyNoteAll.Db),
                    NoteName(EKeyNoteAll.D), NoteName(EKeyNoteAll.Eb),
                    NoteName(EKeyNoteAll.E), NoteName(EKeyNoteAll.F),
                    NoteName(EKeyNoteAll.Gb), NoteName(EKeyNoteAll.G), 
                    NoteName(EKeyNoteAll.Ab)}; 
            string[] common = { NoteName(EKeyNoteAll.A),
                    NoteName(EKeyNoteAll.Bb), NoteName(EKeyNoteAll.B),
                    NoteName(EKeyNoteAll.C), NoteName(EKeyNoteAll.Cs),
                    NoteName(EKeyNoteAll.D), NoteName(EKeyNoteAll.Eb),
                    NoteName(EKeyNoteAll.E), NoteName(EKeyNoteAll.F),
                    NoteName(EKeyNoteAll.Fs), NoteName(EKeyNoteAll.G), 
                    NoteName(EKeyNoteAll.Ab)};

            DictNoteSharp = new Dictionary<int,string>();
            DictNoteFlat = new Dictionary<int,string>();
            DictNoteCommon = new Dictionary<int,string>();
            DictFlatNote = new Dictionary<string,int>();
            DictSharpNote = new Dictionary<string,int>();
            ListNoteNamesCommon = new List<string>();
            ListNoteNamesFlat = new List<string>();
            ListNoteNamesSharp = new List<string>();

            int i;
            for (i = 0; i < sharp.Length; i++)
            {
                // Note values are 1 to 12, so all dictionaries are keyed from 1, not 0.
                DictNoteSharp[i + 1] = sharp[i];
                DictNoteFlat[i + 1] = flat[i];
                DictNoteCommon[i + 1] = common[i];
                DictSharpNote[sharp[i]] = i + 1;
                DictFlatNote[flat[i]] = i + 1;
                ListNoteNamesCommon.Add(common[i]);
                ListNoteNamesFlat.Add(flat[i]);
                ListNoteNamesSharp.Add(sharp[i]);
            }

            // assign overrides
            DictSharpNote[NoteName(EKeyNoteAll.Bs)] = 4;
            // Like B#, E# is not in the sharp array (which holds F), so it is added here; keys
            // that spell F as E# get it from DictOverrides.
            DictSharpNote[NoteName(EKeyNoteAll.Es)] = 9;
            DictFlatNote[NoteName(EKeyNoteAll.Cb)] = 3;
            DictFlatNote[NoteName(EKeyNoteAll.Fb)] = 8;

            // mapping we may need
            DictRomanNameToNote = MapRomanNameToNote();

            // Overrides and key info build Note and Chord objects, so they come after the name
            // tables are filled.
            InitializeOverrides();
            InitializeKeyInfo();
        }


        private static void InitializeOverrides()
        {
            DictOverrides = new Dictionary<Note, NoteNameOverride>();
            Note nt;
            NoteNameOverride ovr;

            nt = new Note(EKeyNote.Es);
            ovr = new NoteNameOverride(Scales.NoteName(EKeyNoteAll.F),
                Scales.NoteName(EKeyNoteAll.Es), 
                Scales.NoteName(EKeyNoteAll.F));

            // Dictionary.Add throws on a duplicate key, so each note may be listed only once here.
            DictOverrides.Add(nt, ovr);

            nt = new Note(EKeyNote.B);
            ovr = new NoteNameOverride(Scales.NoteName(EKeyNoteAll.B),
                Scales.NoteName(EKeyNoteAll.B), 
                Scales.NoteName(EKeyNoteAll.Cb));

            DictOverrides.Add(nt, ovr);

            nt = new Note(EKeyNote.E);
            ovr = new NoteNameOverride(Scales.NoteName(EKeyNoteAll.E),
                    Scales.NoteName(EKeyNoteAll.E),
                    Scales.NoteName(EKeyNoteAll.Fb));

            DictOverrides.Add(nt, ovr);

            nt = new Note(EKeyNote.C);
            ovr = new NoteNameOverride(Scales.NoteName(EKeyNoteAll.C),
                    Scales.NoteName(EKeyNoteAll.Bs),
                    Scales.NoteName(EKeyNoteAll.C));

            DictOverrides.Add(nt, ovr);

            nt = new Note(EKeyNote.Fs);
            ovr = new NoteNameOverride(Scales.NoteName(EKeyNoteAll.Fs),
                    Scales.NoteName(EKeyNoteAll.Fs),
                    Scales.NoteName(EKeyNoteAll.Gb));

            DictOverrides.Add(nt, ovr);
        }




        /// <summary>
        /// Convert an enum value to its note name, 's' becoming the sharp sign.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static string ConvertFromEnum(EKeyNoteAll e)
        {
            string s = e.ToString();
            // Only the sharp suffix 's' is replaced. Flat enum names already end in 'b', which
            // matches FlatChar.
            if (s.Contains('s'))
            {
                s = s.Replace('s', KeyMusic.Scales.SharpChar);
            }
            return s;
        }

        /// <summary>
        /// Map the all note names into one place so any potential "First In Wins" issues
        /// drop out.
        /// </summary>
        private static void InitializeAllNoteNames()
        {
            Scales.DictAllNoteNames = new Dictionary<EKeyNoteAll, string>();
            Scales.DictAllEnumFromNote = new Dictionary<string, EKeyNoteAll>();

            // Every EKeyNoteAll value must convert to a different string, or Add throws during
            // static setup.
            EKeyNoteAll[] arr = (EKeyNoteAll[])Enum.GetValues(typeof(EKeyNoteAll));
            // EKeyNoteAll.As => 'A#'
            foreach (EKeyNoteAll n in arr)
            {
                string str = ConvertFromEnum(n);
                DictAllNoteNames.Add(n, str);
                DictAllEnumFromNote.Add(str, n);
            }
        }

        /// <summary>
        /// Translate between .Net enum and displayable note name.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static string NoteName(EKeyNoteAll ekna)
        {
            string sName;

            if (!DictAllNoteNames.TryGetValue(ekna, out sName))
            {
                throw new ApplicationException("KeyMusic.Scales: request for non-existent note name");
            }

            return sName;
        }

        /// <summary>
        /// Map "I", "IVs", etc. to numeral enum used for analysis.
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, int> MapRomanNameToNote()
        {
            Dictionary< string,int > di;
            di = new Dictionary< string,int >();

            // ERoman has aliases with the same value, such as Is and IIb, so a name is parsed and
            // not taken from the enum's value list.
            string [] sRomanStrings = Enum.GetNames(typeof(ERoman));
            foreach (string str in sRomanStrings)
            {
                int iValue = (int)Enum.Parse(typeof(ERoman), str);
                // represent # as 's'
                string sKey = str;
                if (str.Contains("s"))  
                {
                    sKey = str.Replace('s', KeyMusic.Scales.SharpChar);
                }
                di.Add(sKey, iValue);
            }

            return di;
        }

        /// <summary>
        /// Create the major scale as a note set, using
        /// a bit mask for efficiency.
        /// </summary>
        /// <returns></returns>
        public static NoteSet Major()
        {
            // A 12-bit mask, one bit for each semitone.
            string str = "101010110101";
            int i = Convert.ToInt32(str, 2);
            return new NoteSet(i);
        }

        /// <summary>
        /// Get a complete list of notes in an octave.
        /// </summary>
        public static NoteList AllNotes()
        {
            return new NoteList(RomanOctave);
        }

        /// <summary>
        /// Like AddRange(iEnumerable) except unique
        /// </summary>
        /// <param name="lsts"></param>
        /// <param name="ieStrs"></param>
        private static void AddUnique(List<string> lsts, IEnumerable<string> ieStrs)
        {
            foreach(string str in ieStrs)
            {
                if (!lsts.Contains(str))
                {
                    lsts.Add(str);
                }
            }
        }


        /// <summary>
        /// A list of note names, all possible for editing the tables, picking notes, other.
        /// </summary>
        /// <param name="enn">How to deal with sharps, flats if we have those </param>
        /// <returns>nicely sorted list of displayable/selectable note names</returns>
        public static List<string> AllNoteNames(ENoteNames enn = ENoteNames.Common)
        {
            List<string> lstNames = new List<string>();
            NoteList noteList = AllNotes();
            foreach (Note nt in noteList)
            {
                lstNames.Add(nt.Name(enn));
            }

            lstNames.Sort();
            return lstNames;
        }

        public static List<string> AllNoteNamesPossible()
        {
            List<string> lstNames = new List<string>();

            // use only dictionaries for now
            AddUnique(lstNames, Scales.DictSharpNote.Keys);
            AddUnique(lstNames, Scales.DictFlatNote.Keys);

            lstNames.Sort();
            return lstNames;
        }

        public static List<string> AllRomanNoteNames(bool bAllPossible)
        {
            // The short list is sorted as text, so it is not in pitch order.
            List<string> lstNames = null;
            if (bAllPossible)
            {
                lstNames = new List<string>(DictRomanNameToNote.Keys);
            }
            else
            {
                lstNames = new List<string>(new string[] { "I", "IIb", "II", 
                    "IIIb", "III", "IV", "Vb", "V", "VIb", "VI", "VIIb", "VII"});
            }

            lstNames.Sort();
            return lstNames;
        }

        /// <summary>
        /// Make maps key=>(number of sharps/flats)
        /// </summary>
        private static void InitializeKeyInfo()
        {
            // in: loops of fifths and fourths
            // out: maps between various representations

            // Get the sharps working
            DictKeyInfoName = new Dictionary<string, KeyInfo>();
            DictKeyInfoRoot = new Dictionary<int, KeyInfo>();
            // The sharp keys are built by adding one accidental for each step up a fifth, starting
            // from C with none.
            Chord ch = new Chord(0);    // in key of C, no overrides
            Note nt = new Note(EKeyNote.C);
            // Starting from B, each fifth step lands on the next sharp to add: F#, then C#, and so
            // on.
            Note ntFifth = new Note(EKeyNote.B);

            while (true)
            {
                // pass in ch, the accidentals
                // as built up at time from C
                KeyInfo ki = new KeyInfo(nt, true, ch);
                DictKeyInfoName[ki.Name] = ki;
                DictKeyInfoRoot[ki.Root.Value] = ki;
                // The loop stops once F# has been added, so the sharp side is C through F#.
                if (ki.Name == NoteName(EKeyNoteAll.Fs))
                {
                    break;
                }
                ntFifth.TransposeRelative(ERoman.V);

                Chord chFifth = ntFifth.ToChord();
                ch = new Chord(ch.Value | chFifth.Value);

                nt.TransposeRelative(ERoman.V);
            }


            // Then reset ch, nt for the flats.
            ch = new Chord(0);
            nt = new Note(EKeyNote.C);
            
            // The flat keys reuse ntFifth where the sharp loop left it, and step by fourths to add
            // each flat.
            while (true)
            {
                // cf with key of G for rationale
                ntFifth.TransposeRelative(ERoman.IV);
                Chord chFifth = ntFifth.ToChord();
                
                ch = new Chord(ch.Value | chFifth.Value);

                // root of key doesn't come from the 
                // note implied by the accidentals.
                nt.TransposeRelative(ERoman.IV);    // next key to test for

                // add to list
                KeyInfo ki = new KeyInfo(nt, false, ch);

                // A later entry for the same root value replaces an earlier one in
                // DictKeyInfoRoot. Gb and F# share a root, so F# is replaced.
                DictKeyInfoName[ki.Name] = ki;
                DictKeyInfoRoot[ki.Root.Value] = ki;

                // loop while not just added Gb
                if (ki.Name == NoteName(EKeyNoteAll.Gb))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// From external representation to internal representation of a note.
        /// Need to deal with a lot of overrides, for example: A#, Bb, E#.
        /// 
        /// If the parameter is what looks like an actual
        /// note, don't parse it as a Roman numeral, ie "Bb" is okay.
        /// </summary>
        /// <param name="sChordName"></param>
        /// <returns></returns>
        public static Note SplitChordString(string sChordName,
            out string sRootNote, out string sRemains, 
            bool bAllowRoman=false)
        {
            sRootNote = sRemains = null;

            // 1.  Sanity check
            if (string.IsNullOrWhiteSpace(sChordName)) { return null; }

            // 2.  Eats leading, trailing whitespace
            sChordName = sChordName.Trim();

            // 3.  Start scanning, keep going until we hit a non-"I*" character.
            //     The character must be IVX to be part of Roman-style numeral
            int iChord = 0;
            // Roman parsing is used only when the first character is I, V or X, so note letters
            // are not read as numerals.
            bAllowRoman = bAllowRoman && IsValidRomanNoteNameChar(sChordName[0]);

            if (bAllowRoman)
            {
                while (true)
                {
                    // The scan takes the longest run of I, V and X characters from the start, such
                    // as "VII" in "VIIm7".
                    iChord += 1;
                    if (sChordName.Length <= iChord) { break; }

                    if (!IsValidRomanNoteNameChar(sChordName[iChord])) { break; }
                }
            }
            else
            {
                // non-roman: a single letter A-G
                char ch = sChordName[iChord++];

                if (!IsValidNoteChar(ch))
                {
                    return null;
                }
            }


            // 4.  Check for # or b directly following the note char.
            //     we allow stuff like: A#m, Fbdim.
            if (sChordName.Length > iChord)
            {
                char ch = sChordName[iChord];
                if (ch == KeyMusic.Scales.SharpChar || ch == KeyMusic.Scales.FlatChar)
                {
                    iChord += 1;      // count this as part of new string
                }
            }
            sRemains = sChordName.Substring(iChord);

            sRootNote = sChordName.Substring(0, iChord);

            // Returns null if the root text is not a known note or numeral, even though sRootNote
            // and sRemains are already set.
            Note nt = Scales.NamedNote(sRootNote, bAllowRoman);
            return nt;
        }

        /// <summary>
        /// Name of the note, transposed by the given semitones, in the given naming style.
        /// </summary>
        /// <param name="note"></param>
        /// <param name="enms"></param>
        /// <param name="iTranspose"></param>
        /// <returns></returns>
        public static string NoteName(Note note, ENoteNames enms, int iTranspose = 0)
        {
            Note ntNew = new Note(note);
            // Transposing a copy leaves the caller's note unchanged.
            ntNew.Transpose(iTranspose);        // relative semitones.

            Dictionary<int, string> dictSelectedCache = DictNoteCommon;
            switch (enms)   // ENoteNames
            {
                default:
                case ENoteNames.Common: break;
                case ENoteNames.Sharp: dictSelectedCache = DictNoteSharp; break;
                case ENoteNames.Flat: dictSelectedCache = DictNoteFlat; break;
                case ENoteNames.CombineFlatAndSharp:
                    if (DictNoteCommon[ntNew.Value].Length > 1)
                        return DictNoteSharp[ntNew.Value] + "/" + DictNoteFlat[ntNew.Value];
                    break;
            }

            // The indexer throws if the value is not 1 to 12.
            return dictSelectedCache[ntNew.Value];
        }
        
        /// <summary>
        /// Get a note from its name, or null if the name is unknown.
        /// </summary>
        /// <param name="sNote"></param>
        /// <returns></returns>
        public static Note NamedNote(string sNote, bool bAllowRoman = false)
        {
            // int.MaxValue marks that no name matched, since no note value can reach it.
            int iValue = int.MaxValue;   // max==not found since we want valid ones

            // Sharp names are checked before flat ones, so a name found in both tables takes its
            // sharp value.
            if (Scales.DictSharpNote.ContainsKey(sNote))
            {
                iValue = Scales.DictSharpNote[sNote];
            }
            else if( Scales.DictFlatNote.ContainsKey(sNote))
            {
                iValue = Scales.DictFlatNote[sNote];
            }
            else if (bAllowRoman && Scales.DictRomanNameToNote.ContainsKey(sNote))
            {
                iValue = Scales.DictRomanNameToNote[sNote];
            }

            if (iValue == int.MaxValue) { return null; }
            return new Note(iValue);
        }

        /// <summary>
        /// Lookup sharp-based and flat-based strings for this note
        /// </summary>
        /// <param name="nt"></param>
        /// <param name="sSharp"></param>
        /// <param name="sFlat"></param>
        public static bool GetChromatics(Note nt, out string sSharp, out string sFlat)
        {
            sSharp = sFlat = null;

            if (nt == null) { return false; }

            if (!Scales.DictNoteSharp.TryGetValue(nt.Value, out sSharp)) { return false; }  // hopefully not null!
            if (!Scales.DictNoteFlat.TryGetValue(nt.Value, out sFlat)) { return false; }    // hopefully not null!
            return true;
        }

        public static bool GetChromatics(string sNote, out string sSharp, out string sFlat)
        {
            sSharp = sFlat = null;
            Note nt = new Note(sNote, false);
            return GetChromatics(nt, out sSharp, out sFlat);
        }


        /// <summary>
        /// Do we know about all these note names?
        /// </summary>
        /// <param name="lstNoteNames"></param>
        /// <returns></returns>
        public static bool ValidateNotes(List<string> lstNoteNames)
        {
            foreach (string str in lstNoteNames)
            {

                Note nt = Scales.NamedNote(str);

                if (null == nt) { return false; }
            }



            return true;
        }


        /// <summary>
        /// Parse a string of note names separated by commas, semicolons or spaces.
        /// </summary>
        /// <param name="sNotes"></param>
        public static List<string>  ParseNoteNames(string  sNotes)
        {
            if (string.IsNullOrWhiteSpace(sNotes)) { return null; }

            List<string> lstNotes = new List<string>();

            // Commas, semicolons and spaces are all separators; empty pieces from repeated
            // separators are skipped.
            string[] arr = sNotes.Split(',', ';', ' ');
            foreach (string str in arr)
            {
                if (string.IsNullOrWhiteSpace(str)) { continue; }

                {

                    string strTrim = str.Trim();
                    lstNotes.Add(strTrim);
                }
            }

            // One unknown name makes the whole string fail and returns null.
            if (Scales.ValidateNotes(lstNotes))
            {
                return lstNotes;
            }

            return null;
        }

    }

}
