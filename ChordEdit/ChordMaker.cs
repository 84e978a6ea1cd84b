/*
 * Renders every fretted chord in a chord database to a PNG frame file on a background thread and
 * reports each file as it is written. The worker's DoWork handler walks the database, and for each
 * chord CreateImage draws it on one shared hidden fretboard control and saves the image.
 * GetChordNamePath and OverwriteAllowed pick a file name that does not collide with frames already
 * written in this run. A per-run dictionary of written file names is the state these methods
 * share. Any exception ends the run and is kept in Error.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using Fretboarder;
using FrettedInstrument;
using ZenraTra.Config;
using ZenraTra.General;
using KeyMusic;

namespace ChordEdit
{
    public class ChordMaker : BackgroundWorker
    {
        /// <summary>
        /// Single off-screen fretboard reused for every chord, so each image reflects only the most
        /// recent SetChord call.
        /// </summary>
        private Fretboarder.Fretboarder fbSmall;

        public bool OverwriteExistingFrames { get; set; }

        public bool ClearFramesFolder { get; set; }

        private XChordDatabase Database { get; set; }
        private Instrument CurrentInstrument { get; set; }
        private Fretboarder.Fretboarder ChordImage
        { get { return fbSmall; } }
        private Configurator Config
        { get { return ChordEdit.CurrentConfiguration; } }
        private string FramesFolder { get; set; }

        /// <summary>
        /// File names already written during this run, keyed without regard to case;
        /// OverwriteAllowed consults it to force numbered names for repeated chords.
        /// </summary>
        private CaseInsensitiveStringKeySerializableDictionary<string> dictFrames = new CaseInsensitiveStringKeySerializableDictionary<string>();

        /// <summary>
        /// Set by DoWork when it catches an exception; because DoWork catches it,
        /// RunWorkerCompleted sees no error, so callers must read this property instead.
        /// </summary>
        public Exception Error { get; set; }

        /// <summary>
        /// Passed as the user state of each ReportProgress call; WasSaved is always true as
        /// constructed here.
        /// </summary>
        public class Result
        {
            public string Path { get; set; }
            public XFrettedChord Chord { get; set; }
            public string ChordName { get; set; }
            public bool WasSaved { get; set; }

            public Result(string sPath, XFrettedChord xfchd, string sName, bool bWasSaved)
            {
                this.Path = sPath;
                this.Chord = xfchd;
                this.ChordName = sName;
                this.WasSaved = bWasSaved;
            }
        }

        public ChordMaker(XChordDatabase xcdb, Instrument inst)
        {
            // Must run first, because it creates fbSmall, which the InstrumentGuid assignment
            // below dereferences.
            InitializeComponent();

            OverwriteExistingFrames = true;
            ClearFramesFolder = false;
            this.Error = null;

            this.WorkerSupportsCancellation = this.WorkerReportsProgress = true;

            Database = xcdb;
            CurrentInstrument = inst;
            // Replaces the default instrument set in InitializeComponent with the one being
            // rendered.
            fbSmall.InstrumentGuid = CurrentInstrument.Identity;
            this.FramesFolder = Config.GetFramesSubFolderName();
            this.DoWork += new DoWorkEventHandler(ChordMaker_DoWork);
        }

        void ChordMaker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Clearing happens once, before any frame is written, so frames from earlier runs
                // cannot block the base names.
                if (ClearFramesFolder)
                {
                    FileUtilities.ClearDirectory(this.FramesFolder, null); 
                }

                string sChordImagePath = null;
                string sMyChordName;
                Result r;

                foreach (XFrettedChord xfc in Database.ChordEnumerator())
                {
                    sChordImagePath = null;
                    sMyChordName = CreateImage(xfc, out sChordImagePath);
                    r = new Result(sChordImagePath, xfc, sMyChordName, true);
                    // A percentage of -1 signals that no percentage is known; the Result carries
                    // the path and name for the listener.
                    ReportProgress(-1, r);
                    // Cancellation is checked only after a chord is saved and reported, so a
                    // cancelled run still completes its current frame.
                    if (CancellationPending)
                    {
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                string s = ex.Message;
                this.Error = ex;
            }
        }

        private string CreateImage(XFrettedChord xfc, out string sImagePath)
        {
            sImagePath = null;
            FrettedChord fc = xfc.GetChord();


            // The adapter draws onto ChordImage, the shared control, and then GetImage captures
            // its current drawing.
            FrettedChordAdapter fca = new FrettedChordAdapter(CurrentInstrument, ChordImage)
            {
                ChromaticTitle = KeyMusic.Scales.ENoteNames.Default
            };
            fca.SetChord(fc, null); 

            Image img = ChordImage.GetImage();
            string sChordName;
            string sPath = GetChordNamePath(fc, img, out sChordName);

            if(File.Exists(sPath))
            {
                FileUtilities.DeleteFile(sPath);
            }

            img.Save(sPath, ImageFormat.Png);
            sImagePath = sPath;

            {
                string sFileName = Path.GetFileName(sPath);
                // Recording the name makes OverwriteAllowed refuse this path for later chords in
                // the same run.
                this.dictFrames.Add(sFileName, sPath);
            }

            return sChordName;
        }

        /// <summary>
        /// Names go "C", then "C!-1", "C!-2" and upward. With a barre they go "F!3rd", then "F!3rd-1" and so
        /// on. Numbering continues until a name is accepted.
        /// </summary>
        private string GetChordNamePath(FrettedChord fchd, Image imgChord, out string sChordName)
        {
            sChordName = null; 
            // For a chord with no barre that is named C, the path is based on "C". A chord named F
            // with a barre at fret 3 is based on "F!3rd".
            string sBase = fchd.GetChord.Name(null); 

            // If this chord has a barre, we add !barrename to the chord name
            string sTestName = null; 
            int barre = fchd.BarreFret;
            if (barre > 0)
            {
                sBase = string.Format("{0}!{1}", sBase, BarreFretName(barre));
                sTestName = FrameFilePath(sBase);
                if(OverwriteAllowed(sTestName))
                {
                    sChordName = sBase; 
                    return sTestName;
                }
            }


            else
            {
                sTestName = FrameFilePath(sBase);
                if (OverwriteAllowed(sTestName))
                {
                    sChordName = sBase;
                    return sTestName;
                }
            }


            // The loop has no upper bound and ends only when OverwriteAllowed accepts a candidate
            // name.
            for (int i = 1; ; i++)
            {
                StringBuilder sb = new StringBuilder(sBase);
                // The marker is added only once. A base of "C" yields "C!-1", "C!-2" and so on,
                // while "F!3rd" yields "F!3rd-1".
                if(!sb.ToString().Contains("!"))
                {
                    sb.Append("!"); 
                }
                sb.AppendFormat("-{0}", i);
                string sScratch = sb.ToString();
                sTestName = FrameFilePath(sScratch); 
                if(OverwriteAllowed(sTestName))
                {
                    sChordName = sScratch; 
                    return sTestName; 
                }
            }
        }

        /// <summary>
        /// Returns true when the file is absent. When it exists, this returns false if overwriting
        /// is off, and otherwise returns true only if this run has not written that file name yet.
        /// </summary>
        private bool OverwriteAllowed(string sPath)
        {
            Contract.Requires(!string.IsNullOrEmpty(sPath)); 
            if (!File.Exists(sPath))
            {
                return true; 
            }

            if(!this.OverwriteExistingFrames)
            {
                return false; 
            }

            string sFileName = Path.GetFileName(sPath); 
            return !this.dictFrames.ContainsKey(sFileName);
        }

        private string BarreFretName(int iBarre)
        {
            // The index is the fret minus one. Fret 2 gives "2nd", and frets 4 and above fall back
            // to "th", so fret 11 gives "11th".
            string[] snums = {"st", "nd", "rd", "th" }; 
            string sSuff = snums[snums.Length - 1]; 
            if(iBarre - 1 < snums.Length)
            {
                sSuff = snums[iBarre - 1]; 
            }

            return string.Format("{0}{1}", iBarre, sSuff); 
        }

        private string FrameFilePath(string sFrameName)
        {
            string sFile = FrameID.EncodeChordFileName(sFrameName);
            if (sFile == null)
            {
                return null;
            }

            return Path.Combine(FramesFolder, sFile);
        }

        private void InitializeComponent()
        {
            this.fbSmall = new Fretboarder.Fretboarder();
            this.fbSmall.AllowFingerNames = true;
            this.fbSmall.AutoFret = true;
            this.fbSmall.BackColor = Color.White;
            this.fbSmall.BarreColor = Color.Crimson;
            this.fbSmall.BarreFret = -1;
            this.fbSmall.BoardFillPercent = 70;
            this.fbSmall.Chromatic = Fretboarder.Fretboarder.EChromatic.None;
            this.fbSmall.FingerColor = Color.Blue;
            this.fbSmall.FingerNames = "IMRPT";
            this.fbSmall.FollowVisibleChanges = false;
            this.fbSmall.Font = new Font("Microsoft Sans Serif", 6.5F);
            this.fbSmall.FretPenWidth = 2F;
            this.fbSmall.FretsShown = 4;
            this.fbSmall.InstrumentGuid = new Guid("498cf1e9-813b-4ac4-b510-ed93e70e4e5f");
            this.fbSmall.Interactive = false;
            this.fbSmall.Location = new Point(74, 22);
            this.fbSmall.Margin = new Padding(3, 4, 3, 4);
            this.fbSmall.Name = "fbSmall";
            this.fbSmall.NeckAspect = 0.83F;
            this.fbSmall.NeckColor = Color.White;
            this.fbSmall.Orientation = Fretboarder.Fretboarder.EOrientation.Vertical;
            this.fbSmall.Size = new Size(66, 73);
            this.fbSmall.StartingFret = 0;
            this.fbSmall.TabIndex = 12;
            this.fbSmall.Title = "";
        }

    }
}
