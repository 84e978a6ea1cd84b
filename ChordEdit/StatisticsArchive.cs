/*
 * StatisticsArchive gathers per-chord quality statistics into a two-level lookup, keyed first by
 * chord name and then by chord signature, and saves or loads it as plain XML or in compressed
 * form, chosen by file extension. Load and Save switch the thread culture to invariant while they
 * run and restore it in a finally block. Both report failure through an out message instead of
 * throwing. CreateFromDatabase builds a fresh archive by recomputing each chord's quality from an
 * XChordDatabase. Audit compares such a database-built archive with one loaded from a file, in
 * both directions, through an AuditHelper that accumulates the counts and text.
 */
using System;
using System.Linq;
using System.Text;

using System.Globalization;
using System.Threading;
using System.IO;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ZenraTra.General;
using FrettedInstrument;

namespace ChordEdit
{
    /// <summary>
    /// A completely self contained read-only database of the
    /// physical quality data gathered for a specific instrument.
    /// 
    /// All notes GUID's and xxxIndex items are composed into the note
    ///   string representations.  The string representation is what
    ///   is stored in the archive.
    /// </summary>
    [Serializable]
    public class StatisticsArchive 
    {
        #region Create dialog filters
        /// <summary>
        /// These two extensions feed both the dialog filter and IsArchiveCompressed. The comparison
        /// there uses string equality, which is case-sensitive, so only the exact ".xchaz" text
        /// selects the compressed format.
        /// </summary>
        private static String ArchiveExtension = ".xcha";
        private static String ArchiveExtensionCompressed = ".xchaz";

        public static String DialogFilter()
        {
            // Builds two description|pattern pairs joined by '|', giving "Chord Statistics Archive
            // (*.xcha)|*.xcha|Compressed Chord Statistics Archive (*.xchaz)|*.xchaz".
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Chord Statistics Archive (*{0})|*{0}", ArchiveExtension);
            sb.AppendFormat("|Compressed Chord Statistics Archive (*{0})|*{0}", ArchiveExtensionCompressed);
            return sb.ToString();
        }
        #endregion

        #region Load/Store

        public static Boolean IsArchiveCompressed(String sfn)
        {
            String sExt = Path.GetExtension(sfn);
            return (sExt == ArchiveExtensionCompressed);
        }
        public DateTime ArchiveDate { get; set; }
        public Guid InstrumentGuid { get; set; }

        /// <summary>
        /// Copy of Assessment triples used to create this
        /// fare from the FrettedChordGenerator
        /// </summary>
        public FrettedInstrument.NamedListAssessmentTriple AssessmentTriples { get; set; }


        /// <summary>
        /// Maps a chord name to a SignatureArchive, which in turn maps a chord signature to its
        /// ChordStatistics. Add and Find walk both levels.
        /// </summary>
        public ChordArchive Archive = new ChordArchive();

        /// <summary>
        /// XmlSerializer calls this parameterless constructor when reading a text archive. The
        /// date, instrument and parameters taken here from the current configuration are then
        /// replaced by any values read from the file.
        /// </summary>
        public StatisticsArchive() 
        {
            ArchiveDate = DateTime.Now;
            Instrument instr = ChordEdit.CurrentConfiguration.CurrentInstrument;
            InstrumentGuid = instr.Identity;
            Archive = new ChordArchive();
            AssessmentTriples = FrettedInstrument.ChordStatistics.Parameters.ToList();
        }

        /// <summary>
        /// Load the object contained in the specified
        /// sfn file into the static.  Return null if it fails.
        /// </summary>
        /// <param name="sfn"></param>
        /// <returns></returns>
        public static StatisticsArchive Load(String sfn, out String sMsg)
        {
            sMsg = null;

            // With the invariant culture, numbers and dates are read in the same format whatever
            // the user's locale. The finally block restores the caller's culture even when loading
            // throws.
            CultureInfo oldCI = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            StatisticsArchive sa = null;
            try
            {
                // Any exception from either loader is caught, its message is returned through
                // sMsg, and null is returned.
                sa = IsArchiveCompressed(sfn) ? LoadCompressed(sfn) : LoadText(sfn);
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
                sa = null;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = oldCI;
            }
            return sa;
        }


        private static StatisticsArchive LoadText(String sfn)
        {
            StatisticsArchive sa = null;
            using (TextReader r = new StreamReader(sfn)) 
            {
                XmlSerializer ser = new XmlSerializer(typeof(StatisticsArchive ));
                sa = (StatisticsArchive)ser.Deserialize(r);
                r.Close();
            }
            return sa;
        }

        private static StatisticsArchive LoadCompressed(String sfn)
        {
            StatisticsArchive sa = ZStreamer<StatisticsArchive>.Load(sfn, true); 
            return sa;
        }

        /// <summary>
        /// ArchiveDate is stamped with the current time before writing, so the file records when it
        /// was saved. The method returns true exactly when no exception set sMsg.
        /// </summary>
        public Boolean Save(String sfn, out String sMsg)
        {
            sMsg = null;
            CultureInfo oldCI = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            ArchiveDate = DateTime.Now;

            try 
            {
                // An existing file is removed first, so a failed write leaves no old archive
                // behind under this name.
                if (File.Exists(sfn))
                    File.Delete(sfn);
                if (IsArchiveCompressed(sfn))
                {
                    SaveCompressed(sfn);
                } 
                else 
                {
                    SaveText(sfn);
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = oldCI;
            }
            return (sMsg == null);
        }

        private void SaveText(String sfn)
        {
            using (TextWriter w = new StreamWriter(sfn))
            {
                XmlSerializer ser = new XmlSerializer(this.GetType());
                ser.Serialize(w, this);
                w.Close();
            }
        }

        private void SaveCompressed(String sfn)
        {
            ZStreamer<StatisticsArchive>.Save(this, sfn, true);
        }
        #endregion

        #region Create data base from current instrument/tuning states
        /// <summary>
        /// Save the specified snapshot to the file after 
        /// re-casting it to a StaitsticsArchive.
        /// </summary>
        /// <param name="xchdb"></param>
        /// <param name="sfn"></param>
        /// <returns></returns>
        public static Boolean SaveToFile(XChordDatabase xchdb, String sfn, out String sMsg)
        {
            // A null result from CreateFromDatabase already carries its message in sMsg. The
            // method succeeds only when sMsg is still null at the end.
            sMsg = null;
            try
            {
                StatisticsArchive sa = CreateFromDatabase(xchdb, out sMsg);
                if (sa != null)
                {
                    if (! sa.Save(sfn, out sMsg) && sMsg == null)
                        sMsg = "Save StatisticsArchive failed.";
                }
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
            }
            return sMsg == null;
        }

        /// <summary>
        /// Using the current database as a basis, cull the chord statistics
        /// for each chord to the bare minumum.
        /// </summary>
        /// <param name="xchdb"></param>
        /// <param name="sMsg"></param>
        /// <returns></returns>
        public static StatisticsArchive CreateFromDatabase(XChordDatabase xchdb, out String sMsg)
        {
            sMsg = null;
            StatisticsArchive arch = null;

            try
            {
                arch = new StatisticsArchive();

                FrettedChord fc;
                ChordStatistics cq;

                // The quality of each chord in the database is recomputed through EstablishQuality
                // and filed under the chord's name and the signature held in the resulting
                // statistics.
                foreach (XFrettedChord xfc in xchdb.ChordEnumerator())
                {
                    fc = xfc.GetChord();

                    fc.EstablishQuality(out cq, false);
                    String sChordName  = fc.GetChord.Name(null);

                    arch.Add(sChordName, cq);
                }
            }
            catch (Exception ex)
            {
                sMsg= ex.Message;
            }
            // Any exception during the build discards the partly filled archive, so callers see
            // either a complete archive or null.
            if (sMsg != null)
                arch = null;
            return arch;
        }
        #endregion

        /// <summary>
        /// Steps run in this order: clear the helper, build an archive from the database, load the
        /// file, require the same instrument Guid, then compare. Each failure is turned into an
        /// exception so that a single catch reports it through sMsg and returns false.
        /// </summary>
        public static Boolean Audit(XChordDatabase xchdb, String sfn, out String sMsg, AuditHelper ah)
        {
            Boolean bRet = false;

            sMsg = null;
            try
            {
                if (ah == null)
                    throw new ApplicationException("StatisticsArchive.Audit: missing AuditHelper");
                ah.Clear();
                StatisticsArchive saFromDatabase = CreateFromDatabase(xchdb, out sMsg);
                if (saFromDatabase == null)
                    throw new ApplicationException(sMsg);

                StatisticsArchive saFromFile = Load(sfn, out sMsg);
                if (saFromFile == null)
                    throw new ApplicationException(sMsg);

                // If these aren't equal, then the StatisticsArchive
                // more than likely represents a different instument.
                if (saFromDatabase.InstrumentGuid != saFromFile.InstrumentGuid)
                    throw new ApplicationException("Statistics archives do not represent the same instrument.");

                // Are the statistics results in these two archives the same?
                saFromDatabase.PerformAudit(saFromFile, ah);

                bRet = true;
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// The first pass looks up every database entry in the file archive. ChordTypeIndex counts
        /// chord names, and ChordIndex restarts for each name. An entry missing from the file still
        /// gets audited with a null FromArchive after MissingFromHistory is counted. Matched counts
        /// the audits that return true.
        /// </summary>
        private void PerformAudit(StatisticsArchive saFromFile, AuditHelper ah)
        {
            ah.ChordTypeIndex = ah.ChordIndex = 0;
            String sChordName;
            ChordStatistics fromArchive;

            foreach (Tuple<String, SignatureArchive> kvpE in Archive.EnumerateByChordType())
            {
                sChordName = kvpE.Item1;
                ah.ChordTypeIndex++;
                ah.ChordIndex = 0;

                foreach (ChordStatistics csq in kvpE.Item2.EnumerateByQuality())
                {
                    ah.Count++;
                    ah.ChordIndex++;

                    if (!saFromFile.Find(sChordName, csq.ChordSignature, out fromArchive))
                    {
                        fromArchive = null;
                        ah.MissingFromHistory++;
                    }
                    // The helper is reset and then loaded with the current database/file pair
                    // before Audit judges it.
                    ah.Reset();
                    ah.FromDatabase = csq;
                    ah.FromArchive = fromArchive;
                    ah.ChordName = sChordName;
                    if (ah.Audit())
                        ah.Matched++;
                }
            }

            // Check the archive and find everything in the database, and
            // vice versa.
            ah.ChordTypeIndex = ah.ChordIndex = 0;
            // The second pass walks the file archive and audits only the entries this database
            // lacks. ChordIndex here keeps counting across all chord names instead of restarting.
            foreach (Tuple<String, SignatureArchive> kvpE in saFromFile.Archive.EnumerateByChordType())
            {
                ah.ChordTypeIndex ++;
                sChordName = kvpE.Item1;
                foreach (ChordStatistics csqFromFile in kvpE.Item2.EnumerateByQuality())
                {
                    ah.ChordIndex = ah.ChordIndex+1;
                    ulong ulSig = csqFromFile.ChordSignature;
                    ChordStatistics csqDatabase;
                    if (!Find(sChordName, ulSig, out csqDatabase))
                    {
                        // The section header is appended to the report text only before the first
                        // entry missing from the database.
                        if (ah.MissingFromDatabase == 0)
                            ah.Text.Append("\r\n=============== Missing from Database ==============\r\n");

                        ah.MissingFromDatabase++;

                        ah.Reset();
                        // The file entry is fetched again by signature from its own
                        // SignatureArchive, because Find only searched this database's archive.
                        ah.FromArchive = kvpE.Item2[ulSig];
                        ah.ChordName = sChordName;
                        ah.Audit();
                    }
                }
            }
        }

        private bool Find(String sChordName, ulong ulSig, out ChordStatistics chdstat)
        {
            chdstat = null;
            SignatureArchive sa;

            // Returns false if either the chord name or the signature is absent. In that case
            // chdstat stays null, either from the assignment above or from TryGetValue.
            return Archive.TryGetValue(sChordName, out sa) ? 
                sa.TryGetValue(ulSig, out chdstat) : false;
        }

        private void Add(String sChordName, ChordStatistics chdstat)
        {
            SignatureArchive sa;
            // A SignatureArchive is created the first time a chord name appears, so later
            // statistics for that name join the same inner lookup.
            if (! Archive.TryGetValue(sChordName, out sa))
            {
                sa = new SignatureArchive();
                Archive.Add(sChordName, sa);
            }
            sa.Add(chdstat.ChordSignature, chdstat);
        }
    }
}
