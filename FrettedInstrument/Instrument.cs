using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

using ZenraTra.Config;
using KeyMusic;

namespace FrettedInstrument
{
    //========================================================================
    // 
    //========================================================================
    [Serializable]
    public class Instrument
    {
        /// <summary>
        /// This is both the default and the lower limit for MaxFretSpread. Initialize raises any
        /// smaller value to this one.
        /// </summary>
        private const int    cMaxFretSpreadMinDefault   = 3;

        // Dictionary of all active Instruments
        //-------------------------------------
        private static InstrumentDictionary dictInstruments;	    // Guid => Instrument

        //---------------------------------------------------------------------
        // Return a FretSet filled with the relevant Standard MIDI tuning
        // data.
        //---------------------------------------------------------------------
        private static FretSet GuitarStandardMidiTuning()
        {
            // Values are MIDI note numbers listed from string 1 to the last string. Their count
            // sets StringCount.
            return new FretSet(new int[] {64, 59, 55, 50, 45, 40});

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        private static FretSet Guitar_DADGAD_MidiTuning()
        {
            return new FretSet(new int[] {62, 57, 55, 50, 45, 38});

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        private static FretSet Guitar_OpenG_MidiTuning()
        {
            return new FretSet(new int[] {62, 59, 55, 50, 43, 38});

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        private static FretSet Guitar_OpenD_MidiTuning()
        {
            return new FretSet(new int[] {62, 57, 54, 50, 45, 38});

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        private static FretSet MandolinStandard()
        {
            return new FretSet(new int[] {76,69,62,55});

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        private static FretSet UkuleleStandard()
        {
            return new FretSet(new int[]
            {
                69,
                64,
                60,
                55,
            });

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        static Instrument()
        {
            // Runs once before first use, so Find and Instruments always see at least the built-in
            // set.
            dictInstruments = GetDefaultInstruments();

        }   // static Instrument()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public static Guid DefaultInstrumentGuid
        {
            // A fixed value, so every read yields an equal Guid. UpdateDictionary relies on it to
            // spot a loaded default entry.
            get { return new Guid("{498cf1e9-813b-4ac4-b510-ed93e70e4e5f}"); }
        }

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public static Instrument DefaultInstrument()
        {
            Guid gid = Instrument.DefaultInstrumentGuid;

            // Marked built-in so UpdateDictionary can put it back when a loaded list lacks it.
            return new Instrument(gid, "Guitar", "Standard", Instrument.GuitarStandardMidiTuning(), 15, 3)
                        { bBuiltIn = true };

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        private static InstrumentDictionary GetDefaultInstruments()
        {
            // Builds a fresh dictionary on each call. UpdateDictionary compares against it, so
            // later edits to the live dictionary never change this set.
            InstrumentDictionary dict = new InstrumentDictionary();

            dict.Clear();

            Instrument         it = Instrument.DefaultInstrument();
            dict.Add(it);

            // DADGAD
            Guid gidDADGAD = new Guid("{c18f986c-7092-4b97-b7b4-c1b86c937c2c}");
            Instrument itDADGAD = new Instrument(gidDADGAD, "Guitar", "DADGAD", Instrument.Guitar_DADGAD_MidiTuning(), 15, 3);
            itDADGAD.bBuiltIn = true;
            dict.Add(itDADGAD);

            // Open G
            Guid OpenG_gid = new Guid("{5f7fc743-aa61-49e4-8cbd-3575e34c647c}");
            Instrument itOpenG = new Instrument(OpenG_gid, "Guitar", "Open G", Instrument.Guitar_OpenG_MidiTuning(), 15, 3);
            itOpenG.bBuiltIn = true;
            dict.Add(itOpenG);

            // Open D
            Guid OpenD_gid = new Guid("{1ff6f0cf-b973-445b-a182-af49f5dd04e3}");
            Instrument itOpenD = new Instrument(OpenD_gid, "Guitar", "Open D", Instrument.Guitar_OpenD_MidiTuning(), 15, 3);
            itOpenD.bBuiltIn = true;
            dict.Add(itOpenD);

            // Mandolin Standard
            Guid gidMandolinStd = new Guid("{ee7e9074-b454-4ebd-820d-bc9b19d159b4}");
            Instrument itMandolinStd = new Instrument(gidMandolinStd, "Mandolin", "Standard", Instrument.MandolinStandard(), 15, 5);
            itMandolinStd.bBuiltIn = true;
            dict.Add(itMandolinStd);

            // Ukulele Standard
            Guid gidUkuleleStd = new Guid("e58e2cf7-789b-4942-9414-33297e14bc75");
			// Every built-in needs a distinct fixed Guid and BuiltIn set to true. Without the
			// flag, UpdateDictionary will not restore it.
			Instrument itUkuleleStd = new Instrument(gidUkuleleStd, "Ukulele", "Standard", Instrument.UkuleleStandard(), 10, 5);
			itUkuleleStd.bBuiltIn = true;
			dict.Add(itUkuleleStd);
            //-----------------------------------------------------------------

            return dict;

        }   // GetDefaultInstruments()

        //---------------------------------------------------------------------
        // Find an instrument with the given unique identifier.
        //---------------------------------------------------------------------
        public static Instrument Find(Guid gid)
        {
            Instrument it;

            // Returns null rather than throwing when the Guid is unknown.
            if (Instrument.dictInstruments.TryGetValue(gid, out it))
            {
                return it;
            }

            return null;
        }

        //---------------------------------------------------------------------
        // Return an IEnumerable that can be used to iterate over all..
        //---------------------------------------------------------------------
        public static IEnumerable<Instrument> Instruments()
        {
            // Enumerates lazily over the dictionary current when enumeration starts. A later
            // UpdateDictionary swaps the reference and does not affect a running loop.
            foreach (Instrument inst in Instrument.dictInstruments.Values)
            {
                yield return inst;
            }
        }

        //---------------------------------------------------------------------
        // Convenience method for finding the (presumed) default instrument.
        //---------------------------------------------------------------------
        public static Instrument FindDefaultInstrument()
        {
            // Can return null only if the live dictionary lacks the default Guid, which
            // UpdateDictionary prevents.
            return Find(Instrument.DefaultInstrumentGuid);
        }

        //---------------------------------------------------------------------
        // Find an instrument with the given name and tuning.
        //---------------------------------------------------------------------
        public static Instrument Find(string sName,
                                      string sTuning)
        {
            // Linear scan; the first match wins if two entries share a name and tuning. The
            // comparison is exact and case-sensitive.
            foreach (Instrument it in Instrument.Instruments())
            {
                if ((it.Name == sName) && (it.TuningName == sTuning))
                {
                    return it;
                }
            }

            return null;

        }   // find()

        //---------------------------------------------------------------------
        // Return the entire global dictionary so that it may be serialized
        // by some external agent at its convenience.
        //---------------------------------------------------------------------
        public static InstrumentDictionary Dictionary
        {
            // Returns the live dictionary, not a copy. Changes made through it take effect at
            // once, so use CloneDictionary for a detached copy.
            get { return Instrument.dictInstruments; }
        }

        //---------------------------------------------------------------------
        // Update the global Instrument dictionary with entries from the
        // passed-in dictionary.  This is done so we can deserialize from
        // outside this class.
        //---------------------------------------------------------------------
        public delegate void                 NotifyInstrumentUpdate(Instrument instr, ENotify entfy);
        /// <summary>
        /// Replaces the live dictionary with a new one built from dict. The old one is kept until
        /// the end so that AddingInstrument and RemovingInstrument notices can be worked out against it.
        /// </summary>
        public static void UpdateDictionary(InstrumentDictionary dict, NotifyInstrumentUpdate ntfy = null)
        {
            bool bHasDefault = false;
            InstrumentDictionary dictNew = new InstrumentDictionary();

            foreach (KeyValuePair<Guid, Instrument> kvp in dict)
            {
                // Loaded instruments arrive through the default constructor, which leaves derived
                // lists empty. This rebuilds them and throws if Tuning is null.
                kvp.Value.Initialize();

                if (kvp.Value.Identity == Instrument.DefaultInstrumentGuid)
                {
                    bHasDefault = true;
                }

                // Always replace existing (or built-in) instruments with the ones provided.
                dictNew.Add(kvp.Key, new Instrument(kvp.Value));

                // An AddingInstrument notice is raised only for keys the old dictionary lacked. A replaced
                // entry raises no notice.
                if (!Instrument.dictInstruments.ContainsKey(kvp.Key) && (ntfy != null)) { ntfy(kvp.Value, ENotify.AddingInstrument); }
            }

            // Make sure we always have a default instrument.
            if (!bHasDefault)
            {
                // The check goes by Identity, not by key. The fallback is added only when no
                // loaded entry carries the default Guid.
                Instrument it = Instrument.DefaultInstrument();
                dictNew.Add(it.Identity, it);
            }

            InstrumentDictionary dictBuiltIn = Instrument.GetDefaultInstruments();

            // Handle removal
            foreach (KeyValuePair<Guid, Instrument> kvp in Instrument.dictInstruments)
            {
                // Runs before built-ins are restored, so a built-in is left out here: it is put back
                // below and keeps what it has.
                if (!dictNew.ContainsKey(kvp.Key) && !dictBuiltIn.ContainsKey(kvp.Key) && (ntfy != null)) { ntfy(kvp.Value, ENotify.RemovingInstrument); }
            }

            // Periodically during development, new instruments get added,
            // but user instrument files are not updated.  So, we need to
            // detect missing built-in instruments and, if need be, update
            // teh user's instrument file.
            //-------------------------------------------------------------
            foreach (Instrument it in dictBuiltIn.Values) 
            {
                if (it.BuiltIn && !dictNew.ContainsKey(it.Identity))
                {
                    // Stored copies keep BuiltIn true, so they are restored again on the next
                    // update if they go missing.
                    dictNew.Add(new Instrument(it));
                }
            }

            // The swap happens last, so readers never see a half-built dictionary.
            Instrument.dictInstruments = dictNew;
            
        }   // UpdateDictionary()

        //---------------------------------------------------------------------
        // Return a deep copy of global instrument dictionary in case
        // some external agent needs it for serialization or something.
        //---------------------------------------------------------------------
        public static InstrumentDictionary CloneDictionary()
        {
            InstrumentDictionary dictClone = new InstrumentDictionary();

            foreach (KeyValuePair<Guid, Instrument> kvp in Instrument.dictInstruments)
            {
                // Each entry is copy-constructed, so the clone's Instrument objects are separate
                // from the live ones.
                dictClone.Add(kvp.Key, new Instrument(kvp.Value));
            }

            return dictClone;

        }   // CloneDictionary()

        //---------------------------------------------------------------------
        // The tuple {Guid, Name, Tuning} is required to be unique, and 
        // there will usually be just on Tuning for a given instrument (for now, at
        // least).  The identifier is just for convenience for the dictionary
        // and the rest are for display purposes.
        //---------------------------------------------------------------------
        public Guid     Identity    { get; set; }   // unique
        public string   Name        { get; set; }   // e.g. "Guitar"
        public string   TuningName  { get; set; }   // e.g. "Standard"
        public FretSet  Tuning
        {
            get { return fsTuning; }
            set { fsTuning = value; }
        }
        private FretSet fsTuning;

        // Expose things we really don't need to serialize to XML
        // so the designer won't allow them to get serialized.
        //-----------------------------------------------------------------
        public int HighestFret
        {
            get;
            set;
        }

        /// <summary>
        /// Derived from Tuning by Initialize, so it is not written to XML. StringSteps and
        /// TuningNotes always have one element per tuning entry.
        /// </summary>
        [XmlIgnore()]
        public List<int> StringSteps
        {
            get;
            set;
        }

        [XmlIgnore()]
        public NoteList TuningNotes
        {
            get;
            set;
        }

        [XmlIgnore()]
        public int StringCount
        {
            // Throws if Tuning is null, as it is after the default constructor.
            get { return this.Tuning.Count; }
        }

        public bool BuiltIn
        {
            get { return this.bBuiltIn; }
            set { this.bBuiltIn = value; }
        }
        private bool bBuiltIn;

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public int MaxFretSpread
        {
            get { return this.cMaxFretSpread; }
            set { this.cMaxFretSpread = value; }
        }
        /// <summary>
        /// Starts at the minimum so a deserialized instrument without a value still gets a usable
        /// spread.
        /// </summary>
        private int cMaxFretSpread	= Instrument.cMaxFretSpreadMinDefault;

        //---------------------------------------------------------------------
        // Initialize things in a default manner solely in order to use
        // the default constructor.
        //---------------------------------------------------------------------
        public Instrument()
        {
            Identity            = Guid.Empty;
            Name = TuningName   = null;
            Tuning              = null;
            // -1 marks "not yet set". The XML serializer needs this constructor and fills the
            // properties afterward.
            HighestFret         = -1;
            this.bBuiltIn       = false;
            this.cMaxFretSpread 	= Instrument.cMaxFretSpreadMinDefault;

            TuningNotes         = new NoteList();
            StringSteps         = new List<int>();

        }   // ()

        //---------------------------------------------------------------------
        // 
        //---------------------------------------------------------------------
        public enum ENotify
        {
            AddingInstrument,
            RemovingInstrument
        }

        //---------------------------------------------------------------------
        // Initialize an instrument.
        //---------------------------------------------------------------------
        public Instrument(Guid    gid,
                          string  sName,
                          string  sTuning,
                          FretSet fsTune,
                          int     iHighestFret,
                          int     cMaxFretSpread = Instrument.cMaxFretSpreadMinDefault)
        : this()
        {
            this.Identity   = gid;
            this.Name       = sName;
            this.TuningName = sTuning;
            // The FretSet passed in is stored as given. Initialize then derives steps and notes
            // from it.
            this.fsTuning   = fsTune;
            HighestFret     = iHighestFret;
            this.MaxFretSpread 	= cMaxFretSpread;

            Initialize();

        }   // ()

        //---------------------------------------------------------------------
        // Initialize by copy-construction.
        //---------------------------------------------------------------------
        public Instrument(Instrument instr)
        : this()
        {
            this.Identity   = instr.Identity;
            this.Name       = instr.Name;
            this.TuningName = instr.TuningName;
            // The tuning reference is assigned, not rebuilt. The derived lists are built fresh by
            // Initialize.
            this.fsTuning   = instr.Tuning;
            HighestFret     = instr.HighestFret;
            this.MaxFretSpread 	= instr.MaxFretSpread;
            this.bBuiltIn       = instr.BuiltIn;

            Initialize();

        }   // ()

        //---------------------------------------------------------------------
        // Initialize internal state.
        //---------------------------------------------------------------------
        private void Initialize()
        {
            // New lists replace the old ones, so calling this again does not append duplicate
            // entries.
            TuningNotes = new NoteList();
            StringSteps = new List<int>();

            for (int i = 0; i < Tuning.Count; i++)
            {
                // Each tuning value is read as an EMidi and turned into a step. StringSteps[i] and
                // TuningNotes[i] match string i + 1.
                int iStep = Note.IntValueFrom((EMidi)Tuning[i]);
                StringSteps.Add(iStep);

                Note note = new Note(iStep);
                TuningNotes.Add(note);
            }

            // Clamps values below the minimum upward. For example, a spread of 1 becomes 3, while
            // 5 stays 5.
            if (MaxFretSpread < Instrument.cMaxFretSpreadMinDefault)
            {
                MaxFretSpread = Instrument.cMaxFretSpreadMinDefault;
            }

            // A guard that the list holds exactly one step per string.
            if (StringSteps.Count != Tuning.Count)
            {
                throw new ApplicationException("Instrument: initialization error (2)");
            }
        }

    }   // class Instrument
}
