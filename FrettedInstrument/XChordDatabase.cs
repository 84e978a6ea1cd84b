using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;

using ZenraTra.General;
using ZenraTra.Config;

using KeyMusic;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace FrettedInstrument
{
    /// <summary>
    /// The XML-serializable version of a chord dictionary, distinct from a chord database, which will be 
    /// standardized across instruments, since all instruments key off the chord type and note names.
    /// </summary>
    [Serializable]
    public class XChordDatabase
    {
        /// <summary>
        /// Use this to verify the database version.
        /// </summary>                    
        public static string CurrentDatabaseVersion = "1.1";

        /// <summary>
        /// Keyed by chord type name; each entry holds the per-root-note chord lists for that type.
        /// Add and both indexer setters admit only names that pass Validate, so chord types unknown
        /// to ChordAnalyzer are rejected on those paths.
        /// </summary>
        private SerializableDictionary<string, XChordNoteEnsemble> dict = new SerializableDictionary<string, XChordNoteEnsemble>();

        /// <summary>
        /// Version of the database.
        /// </summary>                    
        private string sDatabaseVersion = CurrentDatabaseVersion;

        /// <summary>
        /// Starts empty and is filled in by the constructor when a default instrument exists, so a
        /// database built without any instrument keeps Guid.Empty.
        /// </summary>
        private Guid gidInstrumentGuid = Guid.Empty;

        /// <summary>
        /// Statistical parameters new in this version of software (12/28/2013).
        /// </summary>                    
        private string paramGroupName = string.Empty;
        /// <summary>
        /// Compared for exact equality against ChordStatistics.Parameters.LastUpdated in
        /// VerifyParameterSet, so any change in the stored value marks the parameter set as stale.
        /// </summary>
        private DateTime paramLastUpdated = FileUtilities.DateVoid;

        // This value is filled in by the Save() method with DateTime.Now.
        //
        private DateTime dtLastUpdated = FileUtilities.DateVoid;

        /// <summary>
        /// Defaults to master, so Explain reports the string-set and playable counts unless a
        /// caller clears this flag.
        /// </summary>
        private bool bIsMaster = true;
        /// <summary>
        /// Tells if this database is stored in the proper location, and hence its settings are 
        /// present and authoritative. If not, loading the master database will result in a 
        /// complete overwrite, while loading of the user database will result in settings copied 
        /// from the master database overwriting it, but only if requested.
        /// </summary>
        public bool IsMaster
        {
            set { bIsMaster = value; }
            get { return bIsMaster; }
        }

        /// <summary>
        /// Number of string sets on this instrument, uniqued to its string count, and resulting 
        /// from a generation process based upon the instrument max fret and desired span.
        /// </summary>
        private int cStringSet;
        public int StringSetCount
        {
            set { cStringSet = value; }
            get { return cStringSet; }
        }

        /// <summary>
        /// Number of chord note ensembles found, also uniqued to the instrument string count.
        /// </summary>
        private int cChordCombinations;
        public int ChordCombinationsCount
        {
            set { cChordCombinations = value; }
            get { return cChordCombinations; }
        }

        /// <summary>
        /// Count of playables discovered on string sets.
        /// </summary>
        private int cPlayable;
        public int PlayablesCount
        {
            set { cPlayable = value; }
            get { return cPlayable; }
        }

        /// <summary>
        /// New for version 1.1.
        /// </summary>
        public string ParameterGroupName
        {
            set { paramGroupName = value; }
            get { return paramGroupName; }
        }

        /// <summary>
        /// New for version 1.1.
        /// The last date on which chord statistical parameters were updated and the master chord 
        /// database being created for application.
        /// </summary>
        public DateTime ParametersLastUpdated
        {
            set { paramLastUpdated = value; }
            get { return paramLastUpdated; }
        }

        /// <summary>
        /// _Date_ and _time_ at which the database was most recently saved.
        /// </summary>
        public DateTime LastUpdated
        {
            set { dtLastUpdated = value; }
            get { return dtLastUpdated; }
        }

        /// <summary>
        /// Enables verification that database structure matches code expectations.
        /// </summary>
        /// <returns>True if the database is at the level expected, false otherwise.</returns>
        public bool VerifyVersion()
        {
            // A plain string comparison, so "1.1" and "1.10" count as different versions.
            return DatabaseVersion == CurrentDatabaseVersion;
        }

        /// <summary>
        /// Unique identification of the database. 
        /// </summary>
        public string DatabaseVersion
        {
            set { sDatabaseVersion = value; }
            get { return sDatabaseVersion; }
        }

        /// <summary>
        /// A representation of the chord type signature, usually the value computed by 
        /// the ChordAnalyzer.ChordTypeSignature() method.
        /// </summary>
        private long lCurrentChordTypeSignature;
        public long CurrentChordTypeSignature
        {
            set { lCurrentChordTypeSignature = value; }
            get { return lCurrentChordTypeSignature; }
        }

        /// <summary>
        /// For associating this database with the proper instrument and tuning; also used for 
        /// initial verification in the Fretboard application when loading its master database.
        /// </summary>
        public Guid InstrumentGuid
        {
            set { gidInstrumentGuid = value; }
            get { return gidInstrumentGuid; }
        }
        public Instrument GetInstrument()
        {
            // With Guid.Empty or an unknown identity the lookup may not yield an instrument, and
            // Explain reads Name and TuningName from the result without checking it.
            return Instrument.Find(InstrumentGuid);
        }

        /// <summary>
        /// The actual dictionary used to manage keyed chords.
        /// A runtime database may be initialized to support whatever combination of instrument and tuning 
        /// is appropriate, but a serialized version includes an instrument and tuning description as 
        /// 'Guid'-type identifiers (on the top-level, non-dictionary XChordDatabase class). 
        /// </summary>
        public SerializableDictionary<string, XChordNoteEnsemble> Dictionary
        {
            set { dict = value; }
            get { return dict; }
        }

        public XChordNoteEnsemble this[string sChordName]
        {
            set
            {
                // The setter checks the chord type, but the getter below does not, and an absent
                // key throws KeyNotFoundException from the dictionary.
                if (!XChordDatabase.Validate(sChordName))
                    throw new ApplicationException("XChordDatabase: invalid chord type");

                // Assignment replaces any existing ensemble for this type, unlike Add, which
                // throws on a duplicate key.
                Dictionary[sChordName] = value;
            }
            get
            {
                return Dictionary[sChordName];
            }
        }

        /// <summary>
        /// Establishes defaults, associating the database with the default instrument when one 
        /// is available.
        /// </summary>
        public XChordDatabase()
        {
            // Runs on every construction, including deserialization, so a loaded file's stored
            // InstrumentGuid overwrites this default afterwards.
            Instrument instrObj = FrettedInstrument.Instrument.FindDefaultInstrument();
            if (instrObj != null)
                gidInstrumentGuid = instrObj.Identity;
        }

        /// <summary>
        /// Wraps the dictionary addition method, and performs essential validation at the same time.
        /// </summary>
        /// <param name="sChordType"></param>
        /// <param name="xcne"></param>
        public void Add(string sChordType, XChordNoteEnsemble xcne)
        {
            // Validate the chord type.
            //
            if (!XChordDatabase.Validate(sChordType))
                throw new ApplicationException("XChordDatabase: invalid chord type");

            // Add this ensemble to our dictionary.
            //
            Dictionary.Add(sChordType, xcne);
        }

        public bool TryGetValue(string sChordName, out XChordNoteEnsemble xens)
        {
            return Dictionary.TryGetValue(sChordName, out xens);
        }

        /// <summary>
        /// Revalidates each fretted chord by testing to see if the current quality measure remains 
        /// valid. This must be done when a new statistical analysis set has been applied, as quality 
        /// measure adjustments are performed at a later time, and apply to new chords only.
        /// </summary>
        public void ReassessQuality()
        {
            // Every ensemble is reassessed in place, so a new statistics set is applied across all
            // stored chords and not only to chords added later; the database then carries the
            // stamp of the parameters it was scored with.
            foreach (XChordNoteEnsemble xens in dict.Values)
            {
                xens.ReassessQuality();
            }
            ParameterGroupName = ChordStatistics.CurrentParameterGroupName;
            ParametersLastUpdated = ChordStatistics.Parameters.LastUpdated;
        }

        #region -- Adaptations and Changes ------------------------------------

        /// <summary>
        /// Abstracts away the retrieval and testing of the XChordNoteEnsemble, and simply retrieves 
        /// the requested XChordList.
        /// </summary>
        /// <param name="sChordName">Chord name (use ChordAnalyzer for help with these)</param>
        /// <param name="sNoteName">Root note name (C, D, E, F, G, A, B)</param>
        /// <returns></returns>
        public XChordList this[string sChordName, string sNoteName]
        {
            set
            {
                // Both names are checked before anything is created, so an invalid note name never
                // leaves behind a new empty ensemble.
                if (!Validate(sChordName))
                    throw new ApplicationException("XChordDatabase: invalid chord type");
                if (!XChordNoteEnsemble.Validate(sNoteName))
                    throw new ApplicationException("XChordDatabase: invalid note name");

                XChordNoteEnsemble xens;
                // The ensemble is created on demand, so a null assignment to an unknown chord type
                // still adds an empty ensemble for that type.
                if (!TryGetValue(sChordName, out xens))
                {
                    xens = new XChordNoteEnsemble();
                    this[sChordName] = xens;
                }

                // A null value removes this root note's list instead of storing null, so
                // GetChordList never returns a stored null entry.
                if (value == null)
                {
                    xens.Remove(sNoteName);
                }
                else
                {
                    xens[sNoteName] = value;
                }
            }
            get
            {
                // Returns null, never throws, when either the chord type or the root note is
                // absent.
                XChordList xcd = GetChordList(sChordName, sNoteName);
                return xcd;
            }
        }

        /// <summary>
        /// Wraps the test for existence of the requested chord ensemble and chord list.
        /// </summary>
        /// <param name="sChordName"></param>
        /// <param name="sNoteName"></param>
        public XChordList GetChordList(string sChordName, string sNoteName)
        {
            XChordNoteEnsemble xens;
            if (!TryGetValue(sChordName, out xens))
                return null;

            XChordList xcd = null;
            if (!xens.TryGetValue(sNoteName, out xcd))
                return null;

            return xcd;
        }

        /// <summary>
        /// Identifies the existence of a chord at the given location by fret group.
        /// </summary>
        /// <param name="gchd">Chord/group to match</param>
        /// <returns>Located XFrettedChord, or null if no chord was found.</returns>
        public XFrettedChord FindChord(FrettedChord gchd)
        {
            string sChordName, sNoteName;
            // Without a chord type and root, the chord cannot be placed in any list, so the result
            // is simply "not found".
            if (!GetChordInfo(gchd, out sChordName, out sNoteName))
                return null;

            XChordList xcl = GetChordList(sChordName, sNoteName);
            if (xcl == null)
                return null;

            // Wrapped as an XFrettedChord so the list can match it by frets alone.
            XFrettedChord xcd = new XFrettedChord(gchd);
            int iIndex;
            XFrettedChord xcdFnd = xcl.FindByFrets(xcd, out iIndex);

            return xcdFnd;
        }

        /// <summary>
        /// Finds the index of the selected chord.
        /// </summary>
        /// <param name="gchd"></param>
        /// <returns></returns>
        public int IndexOfChord(FrettedChord gchd)
        {
            string sChordName, sNoteName;
            if (!GetChordInfo(gchd, out sChordName, out sNoteName))
                return -1;

            XChordList xcl = GetChordList(sChordName, sNoteName);
            if (xcl == null)
                return -1;

            XFrettedChord xcd = new XFrettedChord(gchd);
            int iIndex;
            // The index comes from FindByFrets and is only used when that call finds a match;
            // otherwise -1 is returned.
            if (xcl.FindByFrets(xcd, out iIndex) != null)
                return iIndex;
            
            return -1;
        }

        /// <summary>
        /// Deletes the requested chord. Returns false if the chord is not found, true otherwise.
        /// </summary>
        /// <param name="gchd"></param>
        /// <returns></returns>
        public bool DeleteChord(FrettedChord gchd)
        {
            string sChordName, sNoteName;
            if (!XChordDatabase.GetChordInfo(gchd, out sChordName, out sNoteName))
                return false;

            XChordList xcl =GetChordList(sChordName, sNoteName);
            if (xcl == null)
                return false;

            return xcl.Delete(gchd);
        }

        /// <summary>
        /// Deletes the requested chord. Returns false if the chord is not found, true otherwise.
        /// </summary>
        /// <param name="xcd"></param>
        /// <returns></returns>
        public bool DeleteChord(XFrettedChord xcd)
        {
            // Looked up from the chord's own type and root, so a chord whose fields disagree with
            // where it is stored is not found and false is returned.
            XChordList xcl = GetChordList(xcd.ChordType, xcd.RootNote);
            if (xcl == null)
                return false;

            return xcl.Delete(xcd);
        }

        /// <summary>
        /// As an administrative function for building the master database, we don't want duplicate 
        /// chords, or chords which do not rank as well as one we already have, to get entered into 
        /// the database.
        /// </summary>
        /// <param name="xcd">Chord, with fret groups, notes and a type.</param>
        /// <param name="bNoDup">True to ensure no ducplicated fret groups are entered</param>
        public bool SetChord(XFrettedChord xcd, bool bNoDup)
        {
            // This is just a convenience method accessing direct-indexed data. See the 
            // overload below if you wish to preset type and root note values.
            //
            XChordNoteEnsemble xens;
            // Only the ensemble is found or created here; the root-note list is left to the
            // ensemble's Add, which reads RootNote from the chord.
            if (!TryGetValue(xcd.ChordType, out xens))
            {
                // Validated only when a new ensemble is about to be created; Add validates again,
                // so an invalid type throws either way.
                if (!XChordDatabase.Validate(xcd.ChordType))
                    throw new ApplicationException("XChordDatabase: invalid chord type");

                xens = new XChordNoteEnsemble();
                Add(xcd.ChordType, xens);
            }

            return xens.Add(xcd, bNoDup);
        }

        /// <summary>
        /// bFront is accepted but not used in this body; the chord is always added through the
        /// ensemble's Add.
        /// </summary>
        public bool SetChord(string sChordName, string sNoteName, FrettedChord gchd, bool bNoDup, bool bFront = false)
        {
            XChordNoteEnsemble xens;
            if (!TryGetValue(sChordName, out xens))
            {
                if (!XChordDatabase.Validate(sChordName))
                    throw new ApplicationException("XChordDatabase: invalid chord type");

                xens = new XChordNoteEnsemble();
                Add(sChordName, xens);
            }

            // Works on a copy, and the explicit names override any type or root the copy carried,
            // so the stored chord is filed under exactly these keys.
            XFrettedChord xcd = new XFrettedChord(gchd);
            xcd.RootNote = sNoteName;
            xcd.ChordType = sChordName;
            return xens.Add(xcd, bNoDup);
        }

        /// <summary>
        /// Finds or creates the ChordNoteEnsemble and ChordList objects, and adds a new copy of this 
        /// to the list, using the chord type and root note held by the chord itself.
        /// </summary>
        /// <param name="gchd"></param>
        /// <param name="bNoDups"></param>
        /// <param name="bFront"></param>
        public bool SetChord(FrettedChord gchd, bool bNoDups, bool bFront = false)
        {
            string sChordName, sNoteName;
            if (!GetChordInfo(gchd, out sChordName, out sNoteName))
                return false;

            // The inner result is discarded, so true only means the chord had chord info, not that
            // it was added; a duplicate rejected under bNoDups still yields true.
            SetChord(sChordName, sNoteName, gchd, bNoDups, bFront);
            return true;
        }

        public static bool GetChordInfo(FrettedChord gchd, out string sChordName, out string sNoteName)
        {
            // The outputs are cleared first so callers see null names whenever false is returned.
            sChordName = sNoteName = null;
            if (!gchd.HasChordInfo())
                return false;

            Chord chd = gchd.GetChord;
            // These two strings must match the keys that SetChord writes, or FindChord and
            // DeleteChord miss chords that were stored.
            sChordName = chd.Type.TypeName;
            sNoteName = chd.RootNote.ToString();
            return true;
        }

        #endregion -- Adaptations and Changes ------------------------------------
        /// <summary>
        /// Lazy iterator over every stored chord; changing the dictionaries while it is being
        /// enumerated throws from the underlying collections.
        /// </summary>
        public IEnumerable<XFrettedChord> ChordEnumerator()
        {
            foreach (XChordNoteEnsemble xens in dict.Values)
            {
                foreach (XChordList xcl in xens.Values)
                {
                    foreach (XFrettedChord xcd in xcl)
                    {
                        yield return xcd;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the number of XFrettedChord objects counted in this XChordDatabase. Typically 
        /// used for tracing purposes.
        /// </summary>                    
        public int Tally()
        {
            int cFrettedChords = 0;
            foreach (XChordNoteEnsemble xens in dict.Values)
            {
                // The total is the sum of per-ensemble tallies; an empty database gives 0.
                cFrettedChords += xens.Tally();
            }

            return cFrettedChords;
        }

        /// <summary>
        /// Produces a sorted list of similiar fret group chords. Each iteration on this method
        /// provides an actual object containing notes--there is no other decoding required.
        /// </summary>
        /// <param name="xgchd">Chord to test against.</param>
        /// <returns>An enumerable list of XFrettedChord objects, sorted by relevance.</returns>
        public List<XFrettedChord> SimiliarySort(XFrettedChord xgchd)
        {
            // A full copy of every chord is sorted, so the cost grows with the whole database and
            // not with one chord type.
            List<XFrettedChord> lstxgchd = new List<XFrettedChord>(ChordEnumerator());
            XFrettedChord.DistanceSorter sortdst = new XFrettedChord.DistanceSorter(xgchd);
            lstxgchd.Sort(sortdst);

            return lstxgchd;
        }

        /// <summary>
        /// Provides compatible functionality to the earlier version of the database, which retrieved 
        /// a list of all chords of the form chord_type-root_note. This is not equivilent to the 
        /// XChordList type.
        /// </summary>
        public bool GetChords(string sFullChordName, out XChordList xlst)
        {
            xlst = null;

            // Get the component parts of the full chord name, and verify that we have a valid 
            // chord type and root note identified.
            //
            string sRootNote;
            string sTypeName;
            // The last argument selects a split mode of SplitChordString; a null note means the
            // name could not be parsed.
            Note note = Scales.SplitChordString(sFullChordName, out sRootNote, out sTypeName, false);
            if (note == null)
                return false;

            // With valid type and note information, find the chord list for this combination. 
            //
            xlst = GetChordList(sTypeName, sRootNote);
            return xlst != null;
        }

        public bool GetChords(string sFullChordName, out List<FrettedChord> lstgchd)
        {
            lstgchd = null;
            XChordList xlst;
            if (!GetChords(sFullChordName, out xlst))
                return false;

            // Converts every entry to FrettedChord objects; the list returned is a new one, and
            // its entries are not linked back to the database.
            lstgchd = xlst.Convert();
            return true;
        }

        public bool ChordTypeSignatureMatches()
        {
            // A signature of the current chord type table; when it differs from the stored value,
            // chord types changed since the file was saved.
            long lChordTypeSignature = ChordAnalyzer.ChordTypeSignature();
            return lChordTypeSignature == CurrentChordTypeSignature;
        }

        public void ForceChordTypeSignature()
        {
            CurrentChordTypeSignature = ChordAnalyzer.ChordTypeSignature();
        }

        /// <summary>
        /// Simple validation of a chord type name using the KM ChordAnalyzer command interface.
        /// Use this to keep the database clean, or to verify chord types.
        /// </summary>
        /// <param name="sTypeName"></param>
        /// <returns></returns>
        public static bool Validate(string sTypeName)
        {
            ChordType ct;
            // Case and spelling must match the keys of DictChordTypes exactly.
            return ChordAnalyzer.DictChordTypes.TryGetValue(sTypeName, out ct);
        }

        public static XChordDatabase LoadXml(string sfn, bool bCompressed = true)
        {
            // With this setting in place, we know to let serializable chord objects load 
            // -- normally, they would not serialize at all, thus saving overhead on saving 
            // the fretboard state file.
            //
            XFrettedChord.SerializationActive = true;

            if (!File.Exists(sfn))
                throw new FileNotFoundException(string.Format("file '{0}' does not exist", sfn));

            // Do the thing
            //
            XChordDatabase xcdb = ZStreamer<XChordDatabase>.Load(sfn, bCompressed);

            // Turned off again so later serialization of fretted chords, such as the fretboard
            // state file, skips chord data.
            XFrettedChord.SerializationActive = false;

            return xcdb;
        }

        /// <summary>
        /// Serializes this object to the given file, replacing any existing file, and records 
        /// the save time and current chord type signature.
        /// </summary>                    
        public void Save(string sfnOut, bool bCompressed = true)
        {
            // Set before writing so the saved file carries its own save time.
            LastUpdated = DateTime.Now;
            XFrettedChord.SerializationActive = true;    // Enable serialization

            // Save the result
            //
            if (File.Exists(sfnOut))
                File.Delete(sfnOut);

            // Embedd the chord dictionary signature, for use to determine if it has become 
            // subrogated by changes in chord type.
            //
            CurrentChordTypeSignature = ChordAnalyzer.ChordTypeSignature();

            // The signature and time set above must be in place before this call, or the file
            // would record stale values.
            ZStreamer<XChordDatabase>.Save(this, sfnOut, bCompressed);

            XFrettedChord.SerializationActive = false; // Disable serialization.
        }

        /// <summary>
        /// A utility function for maintaining the size of the chord database. Call this to ensure that 
        /// no more than the requested number of chords are retained per unique chord type / note 
        /// combination, as identified by the XChordList object instances.
        /// </summary>
        /// <param name="cChordMax">Number of chord fret groupings to maintain.</param>
        public void Trim(int cChordMax)
        {
            foreach (XChordNoteEnsemble xens in dict.Values)
            {
                // Each ensemble applies the same per-list limit, so the cap holds for each chord
                // type and root note pair, not for the whole database.
                xens.Trim(cChordMax);
            }
        }

        /// <summary>
        /// Validates that the currently active statistical group is what was used to initialize 
        /// this database.
        /// </summary>                    
        public bool VerifyParameterSet()
        {
            // Both the group name and its update time must match; a renamed or refreshed parameter
            // group fails the check.
            return 
                ParameterGroupName == ChordStatistics.CurrentParameterGroupName &&
                ParametersLastUpdated == ChordStatistics.Parameters.LastUpdated;
        }

        /// <summary>
        /// Diagnostic method to report database status.
        /// </summary>
        /// <returns>Descriptive text giving database properties.</returns>
        public string Explain()
        {
            Instrument instr = GetInstrument();

            StringBuilder sb = new StringBuilder();
            // instr is used without a null check, so an unresolved InstrumentGuid makes this
            // throw.
            sb.AppendFormat("Database is {0} for instrument {1}, tuning {2}. Last updated {3}.\r\n",
                (IsMaster == true) ? "Master" : "User",
                instr.Name, instr.TuningName, LastUpdated);
            sb.AppendFormat("Version is {0}. Parameter group name is '{1}', last updated on {2}\r\n",
                DatabaseVersion, ParameterGroupName, paramLastUpdated);
            if (IsMaster == true)
            {
                sb.AppendFormat("{0} string sets. {1} playable chord forms found. {2} note/chord combinations.\r\n", 
                    StringSetCount.ToString("N0"),
                    PlayablesCount.ToString("N0"), 
                    ChordCombinationsCount.ToString("N0"));
                // The product is in int, so large counts can overflow before formatting.
                sb.AppendFormat("{0} chords selected out of {1} total possibilities tested.\r\n", 
                    Tally().ToString("N0"), 
                    (PlayablesCount * ChordCombinationsCount).ToString("N0"));
            }

            return sb.ToString();
        }
    }
}
