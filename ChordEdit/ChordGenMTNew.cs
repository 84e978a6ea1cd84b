using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;

using ZenraTra.MT;
using FrettedInstrument;

using KeyMusic;

using System.Windows.Forms;

namespace ChordEdit
{
    /// <summary>
    /// The new version uses the Chord Generator to get everything
    /// from the ground up, and also uses pruning to reduce the size
    /// of the lists until pruning can yield no more.
    /// </summary>
    public class ChordGenMTNew : MTJobStandard
    {
        /// <summary>
        /// Both the control and the delegate must be set, or exceptions from work items are not
        /// reported.
        /// </summary>
        public delegate void UserExceptionNotify(Exception ex, JobPendingItemBase pend, JobDoneItemBase done);
        UserExceptionNotify ntfyDelegate;
        Control ctrlNotify;
        public void SetNotificationDelegate(Control ctrl, UserExceptionNotify usex)
        {
            this.ctrlNotify = ctrl;
            this.ntfyDelegate = usex;
        }
        private Boolean AreNotificationsActive()
        {
            return ctrlNotify != null && ntfyDelegate != null;
        }


        private XChordDatabase xchddb;                              // The Xml Chord Database along with its data...

        public Instrument CurrentInstrument 
        { 
            get { return this.currentInstrument; }
        }

        public XChordDatabase Database 
        {
            get { return xchddb; }
        }

        int cStringSet;                     // the number of string sets
        int cChordPairsPosted;              // the number of chords done
        int cChordPairsDone;

        /// <summary>
        /// Holds one playables list per string set. A string set is added only once its worker
        /// finishes.
        /// </summary>
        private Dictionary<StringSet, List<StringSet>> dictPlayables = null;    // Step one -- all physically playable chords...

        public List<StringSet> Playables
        {
            get { return lstssPlayables; }
            set { lstssPlayables = value; }
        }
        /// <summary>
        /// Built only after every string set has reported, by concatenating the lists in dictionary
        /// enumeration order.
        /// </summary>
        private List<StringSet> lstssPlayables = null;          // Used in conjunction with dictPlayables;
                                                                // this is the combination of all the playble
                                                                // lists from th string sets.  Done last.
        private Instrument currentInstrument;                   // step 2 -- the current instrument....

        /// <summary>
        /// int.MaxValue means chord lists are never trimmed.
        /// </summary>
        private int cMaximumChordListLength = int.MaxValue;

        private Boolean bPruneDeadSubsets = false;
        /// <summary>
        /// Remove dead subset chords from the lists whenever
        /// one is proven to be identically the
        /// same as a chord of higher quality.
        /// </summary>
        public Boolean PruneDeadSubsets
        {
            get { return bPruneDeadSubsets; }
            set { bPruneDeadSubsets = value; }
        }

        public Dictionary<StringSet, List<StringSet>> DictPlayables 
        {
            get { return dictPlayables; }
            set { dictPlayables = value; }
        }

        /// <summary>
        /// Because we may be accessing the StringSetCount from different
        /// threads, we establish this read-only property so that all locks 
        /// are at least accomodated.
        /// 
        /// This increases the count by one and returns what the new
        /// value is.
        /// </summary>
        /// <returns></returns>
        public int AddPlayablesList(StringSet ss, List<StringSet> lstPlayables)
        {
            // The lockTaken form of Monitor.Enter guarantees Exit runs only if the lock was
            // actually acquired.
            Boolean bLocked = false;
            int cRet;

            try
            {
                Monitor.Enter(this, ref bLocked);
                // Dictionary.Add throws on a duplicate string set. The same set must not be posted
                // twice.
                dictPlayables.Add(ss, lstPlayables);
                cRet = dictPlayables.Keys.Count;
            }
            finally
            {
                if (bLocked)
                    Monitor.Exit(this);
            }
            return cRet;
        }

        public Boolean AllPlayablesCollected() 
        {
            int cStringSetsCnt;
            Boolean bLocked = false;
            Boolean bRet;

            try
            {
                Monitor.Enter(this, ref bLocked);
                cStringSetsCnt = dictPlayables.Keys.Count;
                // StringSetCount takes the same lock on this. Monitor is reentrant, so calling it
                // while the lock is held does not deadlock.
                bRet = (cStringSetsCnt == StringSetCount);
            }
            finally
            {
                if (bLocked)
                    Monitor.Exit(this);
            }
            return bRet;
        }
        /// <summary>
        /// Returns false until every string set's list has arrived. Once it returns true, Playables
        /// holds the combined list.
        /// </summary>
        public Boolean CollectPlayablesForAllStringSets()
        {
            if (!AllPlayablesCollected()) 
                return false;

            Boolean bLocked = false;

            try
            {
                Monitor.Enter(this, ref bLocked);

                lstssPlayables = new List<StringSet>();
                foreach (List<StringSet> lstSS in dictPlayables.Values)
                    lstssPlayables.AddRange(lstSS);
            }
            finally
            {
                if (bLocked)
                    Monitor.Exit(this);
            }

            return true;
        }

        /// <summary>
        /// Because when multiple threads are using this class, we need
        /// to make sure the reads and writes are locked.
        /// </summary>
        public int StringSetCount
        {
            get
            {
                Boolean bLocked = false;
                int cRet;

                try
                {
                    Monitor.Enter(this, ref bLocked);
                    cRet = cStringSet;
                }
                finally
                {
                    if (bLocked) 
                        Monitor.Exit(this);
                }

                return cRet;
            }
            set 
            {
                Boolean bLocked = false;
                try
                {
                    Monitor.Enter(this, ref bLocked);
                    cStringSet = value;
                }
                finally
                {
                    if (bLocked) 
                        Monitor.Exit(this);
                }
            }
        }
        public int MaximumChordListLength
        {
            get { return cMaximumChordListLength; }
            set { cMaximumChordListLength = value; }
        }

        public ChordGenMTNew(Instrument instr, int cThread)
            : base(cThread)
        {
            this.currentInstrument = instr;
            xchddb = new XChordDatabase();
            xchddb.InstrumentGuid = instr.Identity;
            // Stamps the database with the parameter group and its update time at construction.
            // Changing parameters later does not change this stamp.
            xchddb.IsMaster = true;
            xchddb.ParameterGroupName = ChordStatistics.CurrentParameterGroupName;
            xchddb.ParametersLastUpdated = ChordStatistics.Parameters.LastUpdated;

            Worker.Name = this.GetType().Name;
            Worker.ExceptionNotifier = ExceptionNotificationHandler;
        }

        /// <summary>
        /// WinForms GUI runs on same thread as notification handler,
        /// so we can use the control BeginInvoke method to call the
        /// notification delegate on the main too thread where it found the
        /// invokable delegate we pass to this object (when not headless).
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="pend"></param>
        /// <param name="done"></param>
        private void ExceptionNotificationHandler(Exception ex, JobPendingItemBase pend, JobDoneItemBase done) 
        {
            FrettedChordGenerator.FCGException fcg = ex as FrettedChordGenerator.FCGException;
            // FCGException is dropped silently. Any other exception is posted to the UI thread
            // through BeginInvoke. This does not block the worker, but it requires the control's
            // handle to exist.
            if (fcg == null)                                                // Then this one not expected -- not one of those superfluous exceptions.
            {
                if (AreNotificationsActive())
                    ctrlNotify.BeginInvoke(ntfyDelegate, new object[]{ex, pend, done});
            }
        }

        private void CaptureStatisticsToDatabase() 
        {
            // Call this only after all chord results are in, because it reads Playables and the
            // posted total.
            this.Database.StringSetCount = this.StringSetCount;
            this.Database.ChordCombinationsCount = this.cChordPairsPosted;
            this.Database.PlayablesCount = Playables.Count;
        }


        /// <summary>
        /// With no pending item supplied, the pipeline starts at CollectStringSets. From there it
        /// runs: one CollectPlayablesForStringSet per string set, their done items, one
        /// ProcessChord per chord name, and finally DoneProcessChord.
        /// </summary>
        public override bool Start(JobPendingItemBase pend = null)
        {
            if (pend == null)
                pend = new CollectStringSets(this);
            return base.Start(pend);
        }

        public FrettedChordGenerator MakeGenerator() 
        {
            FrettedChordGenerator gen = new FrettedChordGenerator(CurrentInstrument, this.ShouldWeKeepGoing);
            return gen;
        }

        /// <summary>
        /// FrettedChordGenerator calls this delegate to see if it should stop running
        /// pulling generation iterators.
        /// </summary>
        /// <returns></returns>
        public Boolean ShouldWeKeepGoing() 
        {
            // Generators poll this, so stopping the job also ends chord generation that is still
            // in progress.
            return Running;
        }

        #region Generators for the AllString set data (lazily evaluated)
        /// <summary>
        /// Returns an IEnumerable of all the chord names.  Only needs to be done once for
        /// the entire operation.
        /// </summary>
        /// <returns></returns>
        protected IEnumerable<string> GetAllChordNames()
        {
            // Sorting the chord types keeps the posting order stable between runs. The loop yields
            // types × note names entries; for example, 10 types and 12 note names give 120 chord
            // names.
            List<ChordType> lstct = new List<ChordType>(ChordAnalyzer.DictChordTypes.Values);
            lstct.Sort();
            foreach (var ct in lstct)
            {
                foreach (string sNote in Scales.AllNoteNames())
                {
                    // The name is the note followed directly by the type name. DoneProcessChord
                    // relies on Scales.SplitChordString to separate them again.
                    string sChord = sNote + ct.TypeName;
                    yield return sChord;
                }
            }
        }
        #endregion

        #region Pend Classes
        public class GenPendingItem : JobPendingItemBase
        {
            public GenPendingItem(ChordGenMTNew gen)
                : base(gen)
            {
            }

            public ChordGenMTNew Generator
            {
                get { return (ChordGenMTNew)base.Job; }
            }
        }

        public class GenDoneItem : JobDoneItemBase
        {
            public GenDoneItem(ChordGenMTNew gen)
                : base(gen)
            {
            }

            public ChordGenMTNew Generator
            {
                get { return (ChordGenMTNew)base.Job; }
            }
        }

        /// <summary>
        /// We're using this pending item as just a work abstraction.
        /// In this case, this processes an array of notes coming in
        /// and computes the note/height configuration.
        /// </summary>
        public class CollectStringSets : GenPendingItem
        {
 
            public CollectStringSets(ChordGenMTNew gen) : base(gen)
            {

            }

            public override JobDoneItemBase Process()
            {
                // Each work item builds its own generator, so no generator is shared between
                // threads.
                FrettedChordGenerator gen = Generator.MakeGenerator();
                var lstStringSets = gen.AllStringSetCombinations();
                // The count and the dictionary must be in place before any string set is posted.
                // Otherwise AddPlayablesList would meet a null dictionary, and the completion
                // check would compare against a stale count. With zero string sets nothing is
                // posted, and the chord stage never starts.
                Generator.StringSetCount = lstStringSets.Count;
                Generator.DictPlayables = new Dictionary<StringSet, List<StringSet>>();

                Trace.WriteLine(String.Format("ChordGenMTNew: {0} string sets on instrument '{1}' in tuning '{2}'.", 
                    lstStringSets.Count,
                    Generator.CurrentInstrument.Name,
                    Generator.CurrentInstrument.TuningName));

                CollectPlayablesForStringSet codA;
                foreach (StringSet ss in lstStringSets)
                {
                    codA = new CollectPlayablesForStringSet(Generator, ss);
                    Job.PutPending(codA);
                }                
                // This step only posts further work, so it produces no done item.
                return null;
            }
        }

        /// <summary>
        /// Pending item (get to done follows)
        /// Find the playable chord combinations for each string set.
        /// </summary>
        public class CollectPlayablesForStringSet : GenPendingItem
        {
            public StringSet Strings { get; set; }

            public CollectPlayablesForStringSet(ChordGenMTNew gen, StringSet ss)
                : base(gen)
            {
                Strings = ss;
            }

            public override JobDoneItemBase Process()
            {
                FrettedChordGenerator gen = Generator.MakeGenerator();
                return new DoneCollectPlayablesForStringSet(Generator)
                                    {
                                        Strings = Strings,
                                        Playables = gen.GetPlayables(Strings)
                                    };
            }
        }

        /// <summary>
        /// Done item -- step 2
        /// Simply associates the StringSet with its Playables list result.
        /// If all the playable lists are all done, then the playables
        /// are removed and collated into the Generators playables
        /// property...
        /// </summary>
        public class DoneCollectPlayablesForStringSet : GenDoneItem
        {
            public List<StringSet> Playables { get; set; }
            public StringSet Strings { get; set; }

            public DoneCollectPlayablesForStringSet(ChordGenMTNew gen)
                : base(gen)
            {
                Playables = null;
                Strings = null;
            }
            public override void Process()
            {
                Generator.AddPlayablesList(Strings, Playables);
                // Only the done item that delivers the last string set goes on to post chord work.
                // All the others stop here.
                if (!Generator.CollectPlayablesForAllStringSets())
                    return;

                Trace.WriteLine(String.Format("ChordGenMTNew: {0} physically playable chords on this instrument.", Generator.Playables.Count));
                int cC = 0;
                ProcessChord pc;
                foreach (string sChord in Generator.GetAllChordNames())
                {
                    pc = new ProcessChord(Generator, sChord);
                    Job.PutPending(pc);
                    cC++;
                }
                Trace.WriteLine(String.Format("ChordGenMTNew: {0} chord note/types combinations.", cC));
                // DoneProcessChord compares its completed count against this total to recognize
                // the last result.
                Generator.cChordPairsPosted = cC;
            }
        }

        /// <summary>
        /// Pending item
        /// Compute the chord result for the associated chord with the
        /// playables list stored.
        /// </summary>
        public class  ProcessChord : GenPendingItem
        {
            public string ChordName { get; set; }

            public ProcessChord(ChordGenMTNew gen, string sChord)
                : base(gen)
            {
                ChordName = sChord;
            }

            public override JobDoneItemBase Process()
            {
                FrettedChordGenerator gen = Generator.MakeGenerator();
                DoneProcessChord pc = new DoneProcessChord(Generator, ChordName);
                pc.Chords = gen.FindChords(ChordName, Generator.Playables);
                // Pruning runs before trimming, so the length cap applies to the pruned list.
                if (Generator.PruneDeadSubsets)
                    pc.Chords = pc.Chords.PruneDeadSubsets(new XFrettedChord.QualitySorter(false));
                // Trim is called only when the list is longer than the cap.
                if (Generator.MaximumChordListLength < pc.Chords.Count)
                    pc.Chords.Trim(Generator.MaximumChordListLength, true);
                return pc;
            }
        }

        /// <summary>
        /// Done Item
        /// Put the result (XChordList) into the Generator.Database with the
        /// chord name used...
        /// </summary>
        public class DoneProcessChord : GenDoneItem
        {
            public string ChordName { get; set; }
            public XChordList Chords { get; set; }

            public DoneProcessChord(ChordGenMTNew gen, string sChord)
                : base(gen)
            {
                ChordName = sChord;
                Chords = null;
            }

            /// <summary>
            /// Note that we use the chord name as passed to file the 
            /// result in the appropriate place in the database.
            /// </summary>
            public override void Process()
            {
                String sNoteName;
                String sTypeName;
                // Splits the name built in GetAllChordNames back into its note and type parts. The
                // database is indexed by type first, then note.
                Scales.SplitChordString(ChordName, out sNoteName, out sTypeName, false);

                Generator.Database[sTypeName, sNoteName] = Chords;
                // Statistics are captured once the completed count reaches the number of chord
                // names posted.
                if (++Generator.cChordPairsDone >= Generator.cChordPairsPosted)
                {
                    Generator.CaptureStatisticsToDatabase();
                    Trace.WriteLine(String.Format("ChordGenMTNew: {0} chord results done; {1} chords found.", Generator.cChordPairsDone, Generator.Database.Tally()));
                }
            }
        }
        #endregion                                                  // Pend classes
    }
}
