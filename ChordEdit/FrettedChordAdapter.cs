namespace ChordEdit {
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.Drawing;
    using KeyMusic;
    using FrettedInstrument;
    using Fretboarder;

    /// <summary>
    /// Fretboarder/Chord adapter
    /// </summary>
    public class FrettedChordAdapter {
        #region Static convenience members
        /// <summary>
        /// The chord is copied first because SetChord clears the target and writes its own title
        /// and barre. The Title and BarreFret copies below then overwrite those with the source's
        /// values.
        /// </summary>
        public static void CloneFretboarderProperties( Fretboarder fbSource, Fretboarder fbTarget) {
            FrettedChordAdapter fbaSource = new FrettedChordAdapter(fbSource);
            FrettedChord chd = fbaSource.GetChord();

            // The target adapter uses the target's current instrument, so SetChord visits only
            // that instrument's strings. Constructing it also sets AutoFret on the target.
            FrettedChordAdapter fbaTarget = new FrettedChordAdapter(fbTarget);
            fbaTarget.SetChord(chd);

            fbTarget.Size = fbSource.Size;
            fbTarget.Title = fbSource.Title;
            fbTarget.BarreFret = fbSource.BarreFret;
            fbTarget.Orientation = fbSource.Orientation;
            fbTarget.FretsShown = fbSource.FretsShown;
            fbTarget.StartingFret = fbSource.StartingFret;
            fbTarget.NeckAspect = fbSource.NeckAspect;
            fbTarget.BoardFillPercent = fbSource.BoardFillPercent;
            // Only the family and size are carried over, so the target gets a new Font in the
            // default style.
            fbTarget.Font = new Font(fbSource.Font.FontFamily, fbSource.Font.Size);
            fbTarget.AutoscaleFont = fbSource.AutoscaleFont;

            Fretboarder.VisibleParameters vp = new Fretboarder.VisibleParameters(fbSource);
            vp.Synchronize(fbTarget);
        }
        #endregion

        #region Properties
        protected KeyMusic.Scales.ENoteNames eChromatic;
        public KeyMusic.Scales.ENoteNames ChromaticTitle {
            get { return eChromatic; }
            set { eChromatic = value; }
        }

        protected Fretboarder fb;
        public Fretboarder Control {
            get { return fb; }
        }

        // Current Instrument
        protected Instrument currentInstrument;
        #endregion
        #region Construction
        public FrettedChordAdapter(Fretboarder fb)
          : this(fb.CurrentInstrument, fb) {
        }

        public FrettedChordAdapter(Instrument instr, Fretboarder fb) {
            this.fb = fb;
            // Constructing an adapter always turns AutoFret on and binds the control to the
            // instrument's identity.
            fb.AutoFret = true;
            fb.InstrumentGuid = instr.Identity;
            currentInstrument = instr; // memberize who or what is being displayed in the fretboarder
        }
        #endregion

        // Wipes out all state of the fretboard. Does not change the instrument.
        public void ClearChord() {
            fb.Title = null;
            fb.Clear();
        }

        /// <summary>
        /// Set the fretboard state to what the current chord demands. If the optional title is not given, 
        /// use the default title, else use the given title.
        /// </summary>
        public void SetChord(FrettedInstrument.FrettedChord gchd, string sTitle = null) {
            ClearChord(); // So don't need to worry about setting strings not on the fretboard

            fb.Chromatic = (Fretboarder.EChromatic)eChromatic;
            for (int iString = 0; iString < currentInstrument.StringCount; iString++) {
                int iFret = gchd.FretOnString(iString);

                // Get the finger, if one is set.
                int iFinger = -1;
                // A negative fret marks a string that is not played, so it gets no finger (-1).
                if (iFret >= 0) {
                    // String numbers here and in SetFinger are 1-based, while the loop index is
                    // 0-based.
                    FrettedInstrument.FingeringHandler.EFingering fingering = FrettedInstrument.FingeringHandler.Get(iString + 1, gchd.Fingerings);
                    // The default fingering value means no finger and is stored as -1.
                    iFinger = fingering == default(FingeringHandler.EFingering) ? -1 : (int)fingering;
                }
                fb.SetFinger(iString + 1, iFret, iFinger);
            }
            fb.BarreFret = gchd.BarreFret;

            // Did they pass in a title? If not, create one from the chord name
            if (sTitle == null) {
                sTitle = GetTitle(gchd.GetChord, eChromatic);
            }
            fb.Title = sTitle;
        } // SetChord

        // Get the right title for the given root and chord type in the given chromatic
        public static string GetTitle(Note ntRoot, ChordType chdType, KeyMusic.Scales.ENoteNames eChromatic = default(KeyMusic.Scales.ENoteNames)) {
            // A null type or root becomes "?" in its place, so a missing root gives "?" followed
            // by the type name.
            string sChdType = chdType == null ? "?" : chdType.TypeName;
            string sRoot = ntRoot == null ? "?" : ntRoot.Name(eChromatic);
            return sRoot + sChdType;
        }

        // Get the right title for the given root and chord type in the given chromatic
        public static string GetTitle(Chord chd, KeyMusic.Scales.ENoteNames eChromatic) {
            return GetTitle(chd.RootNote, chd.Type, eChromatic);
        }

        // Get the currently selected positions as a chord
        public FrettedInstrument.FrettedChord GetChord() {
            var frets = fb.GetFrets();
            FrettedChord gchd = new FrettedChord(currentInstrument);
            uint fingerings = fb.GetFingerings();
            gchd.SetFrets(frets, fingerings);
            // The barre is copied separately because SetFrets takes only frets and fingerings.
            gchd.BarreFret = fb.BarreFret;
            return gchd;
        }

        public override string ToString() {
            if (fb != null) {
                return fb.Description;
            }
            return base.ToString();
        }

        // Check whether all strings are 'open'. (No note sounds.)
        public bool IsVoid() {
            var frets = fb.GetFrets();
            // Any fret of zero or more sounds. The method returns true when every fret is
            // negative, and also when no frets are returned.
            foreach (int fret in frets) {
                if (fret >= 0)
                    return false;
            }

            return true;
        }
    }
}
