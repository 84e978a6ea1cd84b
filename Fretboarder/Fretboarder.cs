using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.IO;                    // Path, Stream, StreamReader

using ZenraTra;
using ZenraTra.Forms;

using System.Xml.Serialization; 
using System.Drawing.Drawing2D;     // Matrix
using KeyMusic;
using FrettedInstrument;

namespace Fretboarder
{
   public partial class Fretboarder : UserControl
   {
      #region InteractiveBehavior

      #region VisibleParameters
      /// <summary>
      /// Holds the six colours shared between Fretboarder instances. Each colour is kept as an ARGB
      /// integer. The Color properties are XmlIgnore wrappers over those integers, so XmlSerializer
      /// writes only the ColorArgb values.
      /// </summary>
      public class VisibleParameters
      {
         #region ColorDefaults
         /// <summary>
         /// These defaults are used by the parameterless constructor and by the control's own
         /// colour fields.
         /// </summary>
         public static Color NeckColorDefault
         {
            get
            {
               return Color.PapayaWhip;
            }
         }

         public static Color BarreColorDefault
         {
            get
            {
               return Color.Crimson;
            }
         }
         public static Color FingerColorDefault
         {
            get
            {
               return Color.Blue;
            }
         }
         public static Color BackColorDefault
         {
            get
            {
               return Color.SeaShell;
            }
         }

         public static Color FontColorDefault
         {
            get
            {
               return Color.Black;
            }
         }

         public static Color LineColorDefault
         {
            get
            {
               return Color.Black;
            }
         }
         #endregion // ColorDefaults

         #region Identity
         /// <summary>
         /// FromArgb(ToArgb()) keeps the channel values but not a known-colour name. The getter
         /// therefore never returns a named colour, and == against Color.PapayaWhip is false even
         /// for the default.
         /// </summary>
         [XmlIgnore]
         public Color NeckColor
         {
            get
            {
               return Color.FromArgb(ColorArgbNeck);
            }
            set
            {
               ColorArgbNeck = value.ToArgb();
            }
         }

         [XmlIgnore]
         public Color BarreColor
         {
            get
            {
               return Color.FromArgb(ColorArgbBarre);
            }
            set
            {
               ColorArgbBarre = value.ToArgb();
            }
         }

         [XmlIgnore]
         public Color FingerColor
         {
            get
            {
               return Color.FromArgb(ColorArgbFinger);
            }
            set
            {
               ColorArgbFinger = value.ToArgb();
            }
         }

         [XmlIgnore]
         public Color BackColor
         {
            get
            {
               return Color.FromArgb(ColorArgbBackcolor);
            }
            set
            {
               ColorArgbBackcolor = value.ToArgb();
            }
         }

         [XmlIgnore]
         public Color FontColor
         {
            get
            {
               return Color.FromArgb(ColorArgbFont);
            }
            set
            {
               ColorArgbFont = value.ToArgb();
            }
         }

         [XmlIgnore]
         public Color LineColor
         {
            get
            {
               return Color.FromArgb(ColorArgbLine);
            }
            set
            {
               ColorArgbLine = value.ToArgb();
            }
         }

         /// <summary>
         /// These integers are what gets serialized. For example, opaque black is stored as
         /// -16777216, which is 0xFF000000 read as a signed int.
         /// </summary>
         public int ColorArgbNeck { get; set; }
         public int ColorArgbBarre { get; set; }
         public int ColorArgbFinger { get; set; }
         public int ColorArgbBackcolor { get; set; }
         public int ColorArgbFont { get; set; }
         public int ColorArgbLine { get; set; }
         #endregion // Identity

         #region ConstructorsStorageSynchronization

         public VisibleParameters()
         {
            NeckColor = NeckColorDefault;
            BarreColor = BarreColorDefault;
            FingerColor = FingerColorDefault;
            BackColor = BackColorDefault;
            FontColor = FontColorDefault;
            LineColor = LineColorDefault;
         }
         /// <summary>
         /// Copies the values one by one. A null argument throws NullReferenceException.
         /// </summary>
         public VisibleParameters(VisibleParameters vp)
         {
            NeckColor = vp.NeckColor;
            BarreColor = vp.BarreColor;
            FingerColor = vp.FingerColor;
            BackColor = vp.BackColor;
            FontColor = vp.FontColor;
            LineColor = vp.LineColor;
         }
         /// <summary>
         /// Fills the colours from the control through Store.
         /// </summary>
         public VisibleParameters(Fretboarder fb)
         {
            Store(fb);
         }

         /// <summary>
         /// Returns a new instance on every call, so changing it does not affect other holders.
         /// </summary>
         public static VisibleParameters Defaults()
         {
            VisibleParameters vp = new VisibleParameters();
            return vp;
         }

         /// <summary>
         /// Store the control's color information in this container.
         /// </summary>
         /// <param name="fb"></param>
         public void Store(Fretboarder fb)
         {
            // FontColor comes from the control's ForeColor.
            NeckColor = fb.NeckColor;
            BarreColor = fb.BarreColor;
            FingerColor = fb.FingerColor;
            BackColor = fb.BackColor;
            FontColor = fb.ForeColor;
            LineColor = fb.LineColor;
         }

         /// <summary>
         /// Synchronize the given control to the colors held in this container.
         /// </summary>
         /// <param name="fb"></param>
         public void Synchronize(Fretboarder fb)
         {
            // The control's neck, barre, finger and line setters each call
            // FireVisibleParametersChangedEvent. One Synchronize can therefore notify the other
            // followers once per colour.
            fb.NeckColor = NeckColor;
            fb.BarreColor = BarreColor;
            fb.FingerColor = FingerColor;
            fb.BackColor = BackColor;
            fb.ForeColor = FontColor;
            fb.LineColor = LineColor;
         }

         #endregion ConstructorsStorageSynchronization
      }
      #endregion //VisibleParameters


      #region StaticLinkage
      /// <summary>
      /// A static variable to contain the user-updated visible parameters.
      /// In particular, the last storage can be recovered for display in
      /// the GUI.
      /// </summary>
      private static VisibleParameters currentVisibleParameters = VisibleParameters.Defaults();

      /// <summary>
      /// Static, so a subscribed control stays referenced until it unsubscribes in
      /// OnHandleDestroyed. A null argument means the shared CurrentVisibleParameters changed.
      /// Otherwise the argument is the instance whose colours changed.
      /// </summary>
      public static event VisibleParametersChanged VisibleParametersChangedEvent = null;

      //==========================================================================

      private static int cVisibleParametersChangedFollowers = 0;
      /// <summary>
      /// Returns the count before incrementing, so only the very first caller ever gets 0. The
      /// count is never decremented, so a control that joins after every earlier one has gone still
      /// gets a non-zero value.
      /// </summary>
      public static int IncrementVisibleParametersChangedFollowers()
      {
         return cVisibleParametersChangedFollowers++;
      }

      /// <summary>
      /// Every finger-name string must have exactly this length of five characters. Finger numbers
      /// 1 to 5 index it from one.
      /// </summary>
      public static string FingerNamesDefault
      {
         get
         {
            return sFingerNamesDefault;
         }
      }

      public static event FingerNamesOverrideChanged FingerNamesOverrideChangedEvent = null;

      /// <summary>
      /// this is the current state used by all Fretboarder instances.
      /// </summary>
      private static string sFingerNamesCurrent = sFingerNamesDefault;
      /// <summary>
      /// Shared by all instances; changes reach them through FingerNamesOverrideChangedEvent.
      /// </summary>
      public static string FingerNamesCurrent
      {
         get
         {
            return sFingerNamesCurrent;
         }
         set
         {
            // An equal value returns here without raising the event.
            if (string.Compare(sFingerNamesCurrent, value) == 0)
               return;

            // A null value passes the comparison above and then throws NullReferenceException
            // here. Any other wrong length throws ApplicationException and leaves the current
            // names unchanged.
            if (value.Length != Fretboarder.sFingerNamesDefault.Length)
               throw new ApplicationException("Fretboarder: invalid current finger names change");

            sFingerNamesCurrent = value;

            // Raised after the store, so handlers that read FingerNamesCurrent see the new value.
            if (FingerNamesOverrideChangedEvent != null)
               FingerNamesOverrideChangedEvent(sFingerNamesCurrent);
         }
      }

      public static VisibleParameters CurrentVisibleParameters
      {
         get
         {
            return currentVisibleParameters;
         }
         // Stores the given object itself. Holders of the previous object keep their reference.
         // Followers copy only the neck, barre and finger colours from the new one.
         set
         {
            currentVisibleParameters = value;

            if (VisibleParametersChangedEvent != null)
               VisibleParametersChangedEvent(null);  // all instances notified, with null argument = the statics have changed.
         }
      }

      /// <summary>
      /// To help the designer show something, the designer will not update
      /// the current fingering from the instrument.
      /// </summary>
      private bool UseDesignDefaults
      {
         // True only in the designer while the default instrument is loaded. In that state the
         // fingers and the title show the sample below instead of the real state.
         get
         {
            return DesignMode && currentInstrument.Identity == Instrument.DefaultInstrumentGuid;
         }
      }

      /// <summary>
      /// With design defaults the getter returns a fresh sample each time, so edits to it are
      /// discarded, and the setter is ignored.
      /// </summary>
      Fingerings CurrentFingers
      {
         get
         {
            if (UseDesignDefaults)
               return DesignTimeFingers();

            return this.dictFingers;
         }
         set
         {
            if(UseDesignDefaults)
               return;

            this.dictFingers = value;
         }
      }

      /// <summary>
      /// A sample fingering shown in the designer.
      /// </summary>
      private Fingerings DesignTimeFingers()
      {
         // The sample puts strings 1, 5 and 6 at frets 3, 2 and 3, with fingers 3, 1 and 2.
         Fingerings fingers = new Fingerings();
         fingers.Add(1, new FretFinger(3, 3));
         fingers.Add(5, new FretFinger(2, 1));
         fingers.Add(6, new FretFinger(3, 2));
         return fingers;
      }

      private static string DesignTimeTitle
      {
         get
         {
            return "G Major";
         }
      }

      /// <summary>
      /// Raises only for a following instance outside the designer. It never raises while this
      /// instance is applying another instance's colours; without that last check, each copied
      /// colour would be broadcast again.
      /// </summary>
      public void FireVisibleParametersChangedEvent()
      {
         if(DesignMode)
            return;
         if(!this.bFollowVisibleParameterChanges)
            return;
         if(bFollowingChangesInProgress)
            return;

         if(VisibleParametersChangedEvent != null)
            VisibleParametersChangedEvent(this);
      }

      /// <summary>
      /// Followers copy only the neck, barre and finger colours. Back, line and font colours are
      /// not taken over here.
      /// </summary>
      void Fretboarder_VisibleParametersChangedEvent(Fretboarder fb)
      {
         if(fb == this)       // we are the source of the change - do nothing
            return;

         if(DesignMode)
            return;

         // Set before the setters below so their FireVisibleParametersChangedEvent calls return at
         // once.
         this.bFollowingChangesInProgress = true;
         if(fb == null)
         {
            // the static info has changed, so each instance needs to
            // fetch the up-to-date info.
            this.NeckColor = Fretboarder.CurrentVisibleParameters.NeckColor;
            this.BarreColor = Fretboarder.CurrentVisibleParameters.BarreColor;
            this.FingerColor = Fretboarder.CurrentVisibleParameters.FingerColor;
         }
         else
         {
            this.NeckColor = fb.NeckColor;
            this.BarreColor = fb.BarreColor;
            this.FingerColor = fb.FingerColor;
         }

         this.bFollowingChangesInProgress = false;
      }

      /// <summary>
      /// bFollowVisibleParameterChanges is the property value.
      /// bCurrentlyFollowingVisibleParameterChanges records whether the handler is subscribed, so
      /// the handler is never added twice. bFirstVisibleParameterChangeFollower marks the instance
      /// whose colours seed the shared parameters.
      /// </summary>
      bool bFollowVisibleParameterChanges = false;
      bool bCurrentlyFollowingVisibleParameterChanges = false;
      bool bFirstVisibleParameterChangeFollower = false;
      bool bFollowingChangesInProgress = false;

      /// <summary>
      /// This is the method by which an instance can leave or join the family of
      /// instances that synchronize on selected GUI values.
      /// </summary>
      /// <param name="bFollow"> false - become independent from the family of synchronized
      ///                 true  - rejoin the family</param>
      /// <returns></returns>
      bool FollowVisibleParameterChanges(bool bFollow)
      {
         // Returns the state before the call in every case: unchanged here, and !bFollow after a
         // change below.
         if(bFollow == this.bCurrentlyFollowingVisibleParameterChanges)
            return this.bCurrentlyFollowingVisibleParameterChanges;

         if(bFollow)
         {
            // Only the first follower ever gets 0 from the counter.
            this.bFirstVisibleParameterChangeFollower = Fretboarder.IncrementVisibleParametersChangedFollowers() == 0;
            VisibleParametersChangedEvent += Fretboarder_VisibleParametersChangedEvent;
         }
         else
         {
            VisibleParametersChangedEvent -= Fretboarder_VisibleParametersChangedEvent;
         }
         this.bCurrentlyFollowingVisibleParameterChanges = bFollow;
         return !this.bCurrentlyFollowingVisibleParameterChanges;
      }

      #endregion // StaticLinkage

      #region LocalLinkage
      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public bool FollowVisibleChanges
      {
         get
         {
            return this.bFollowVisibleParameterChanges;
         }
         // Subscribes immediately, even before load. The later call in OnLoad then finds the state
         // unchanged and does not subscribe again.
         set
         {
            if(this.bFollowVisibleParameterChanges == value)
               return;

            this.bFollowVisibleParameterChanges = value;
            FollowVisibleParameterChanges(value);
            this.ForceRedraw();
         }
      }

      #region AutoscaleFont
      [EditorBrowsable(EditorBrowsableState.Always)]
      [Browsable(true)]
      public bool AutoscaleFont
      {
         get
         {
            return this.bAutoscalingFont;
         }
         set
         {
            if(this.bAutoscalingFont == value)
               return;

            // ResizeRescaleFont runs before the repaint so the repaint uses the new font size.
            this.bAutoscalingFont = value;
            ResizeRescaleFont();
            ForceRedraw();
         }
      }
      #endregion // AutoscaleFont

      #region HelpButtonVisible

      /// <summary>
      /// Toggle the display of a small icon that opens the help form.
      /// Useful for setting this to false while designing applications.
      /// </summary>
      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public bool HelpButtonVisible
      {
         get
         {
            return this.bHelpButtonVisible;
         }
         // Only moves or hides the help picture box, so the diagram itself is not repainted.
         set
         {
            if(this.bHelpButtonVisible == value)
               return;

            this.bHelpButtonVisible = value;
            ResizePositionHelpImageButton();
         }
      }
      #endregion
      #endregion // LocalLinkage

      #region Interactive
      #region Markers
      /// <summary>
      /// Raised after the user has changed the fingering by clicking.
      /// </summary>
      public event InteractiveChange InteractiveChangeEvent = null;

      #endregion // Markers

      #region Identity
      [EditorBrowsable(EditorBrowsableState.Always)]
      [Browsable(true)]
      public bool Interactive
      {
         get
         {
            return this.bInteractive;
         }
         // When false, OnMouseDown ignores clicks. The public methods still change the fingering.
         set
         {
            if(this.bInteractive == value)
               return;

            this.bInteractive = value;
            ForceRedraw();
         }
      }

      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public bool AllowFingerNames
      {
         get
         {
            return this.bAllowFingerNames;
         }
         // When false, IsValidFinger rejects every finger. New placements then carry no finger and
         // no letters are drawn.
         set
         {
            if(this.bAllowFingerNames == value)
               return;

            this.bAllowFingerNames = value;
            ForceRedraw();
         }
      }


      /// <summary>
      /// The starting fret and the number of frets shown follow the current fingering.
      /// </summary>
      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public bool AutoFret
      {
         get
         {
            return this.bAutoFret;
         }
         // When true, every ForceRedraw recomputes StartingFret and FretsShown from the fingering.
         // This overwrites values set through those properties.
         set
         {
            if(this.bAutoFret == value)
               return;

            this.bAutoFret = value;
            ForceRedraw();
         }
      }


      [EditorBrowsable(EditorBrowsableState.Always)]
      [Browsable(true)]
      public Fretboarder.EOrientation Orientation
      {
         get
         {
            return eOrient;
         }
         set
         {
            if(value == eOrient)
               return;
            eOrient = value;
            Recalculate();
         }
      }

      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public Guid InstrumentGuid
      {
         get
         {
            return currentInstrumentGuid;
         }
         // An unknown identifier falls back to the default instrument. SetInstrument then clears
         // the fingering and the barre, even when the fallback is the instrument already shown.
         set
         {
            if(currentInstrumentGuid == value)
               return;

            Instrument inst = Instrument.Find(value);
            if(inst == null)
            {
               inst = Instrument.FindDefaultInstrument();
               value = inst.Identity;
            }

            currentInstrumentGuid = value;
            SetInstrument();
         }
      }

      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public int StartingFret
      {
         get
         {
            return this.iFretStart;
         }
         // Invalid values are silently ignored: a negative start, or one that would push the shown
         // range past FretMax. For example, FretMax 19 with 4 frets shown allows starts 0 to 15.
         set
         {
            if(iFretStart == value)
               return;
            if(value < 0)
               return;
            if(value + FretsShown > FretMax)
               return;

            iFretStart = value;
            Recalculate();
         }
      }

      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public int FretsShown
      {
         get
         {
            return cFretsShown;
         }
         // The equality test runs before clamping. The value is clamped to 4..17 and then to
         // FretMax - StartingFret, and that last clamp can go below 4. For example, with FretMax
         // 19 and start 17, a request of 20 becomes 17 and then 2.
         set
         {
            if(cFretsShown == value)
               return;

            if(value > Fretboarder.cFretsShownMax)
               value = Fretboarder.cFretsShownMax;

            if(value < Fretboarder.cFretsShownMin)
               value = Fretboarder.cFretsShownMin;

            if (StartingFret + value > FretMax)
               value = FretMax - StartingFret;

            cFretsShown = value;
            Recalculate();
         }
      }

      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public string FingerNames
      {
         get
         {
            return sFingerNames;
         }
         // A null, blank or wrong-length value falls back to the default names. This setter does
         // not change the shared FingerNamesCurrent.
         set
         {
            if (string.IsNullOrWhiteSpace(value) || value.Length != Fretboarder.FingerNamesDefault.Length)
               value = Fretboarder.FingerNamesDefault;

            sFingerNames = value;
            ForceRedraw();
         }
      }

      /// <summary>
      /// Do what it says.
      /// </summary>
      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public Color NeckColor
      {
         get
         {
            return clrNeck;
         }
         // There is no equality test, so assigning the same colour still repaints and notifies
         // followers; the other colour setters behave the same way.
         set
         {
            clrNeck = value;
            ForceRedraw();
            FireVisibleParametersChangedEvent();
         }
      }

      [EditorBrowsable(EditorBrowsableState.Always)]
      [Browsable(true)]
      public Color BarreColor
      {
         get
         {
            return clrBarre;
         }
         set
         {
            clrBarre = value;
            ForceRedraw();
            FireVisibleParametersChangedEvent();
         }
      }

      [EditorBrowsable(EditorBrowsableState.Always)]
      [Browsable(true)]
      public Color FingerColor
      {
         get
         {
            return clrFinger;
         }
         set
         {
            clrFinger = value;
            ForceRedraw();
            FireVisibleParametersChangedEvent();
         }
      }

      [EditorBrowsable(EditorBrowsableState.Always)]
      [Browsable(true)]
      public Color LineColor
      {
         get
         {
            return clrLine;
         }
         set
         {
            clrLine = value;
            ForceRedraw();
            FireVisibleParametersChangedEvent();
         }
      }

      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public int BoardFillPercent
      {
         get
         {
            return iPctFill;
         }
         // Clamped to 10..80 percent of the control width.
         set
         {
            if(iPctFill == value)
               return;

            if(value > iPctFillMax)
               value = iPctFillMax;

            if(value < iPctFillMin)
               value = iPctFillMin;

            iPctFill = value;
            Recalculate();
         }
      }


      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public float NeckAspect
      {
         get
         {
            return fNeckRatio;
         }
         // Changes under 0.01 are ignored. The value is clamped to fNeckRatioMin..fNeckRatioMax.
         set
         {
            if(Math.Abs(fNeckRatio - value) < 0.01)
               return;

            if(value > fNeckRatioMax)
               value = fNeckRatioMax;

            if(value < fNeckRatioMin)
               value = fNeckRatioMin;

            fNeckRatio = value;
            Recalculate();
         }
      }

      /// <summary>
      /// The "width" of the fret marks
      /// </summary>
      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public float FretPenWidth
      {
         get
         {
            return this.fFretPenWidth;
         }
         // Clamped to 0.5..10. The nut is drawn at three times this width.
         set
         {
            if(this.fFretPenWidth == value)
               return;

            if(value > Fretboarder.fFretPenWidthDefaultMax)
               value = Fretboarder.fFretPenWidthDefaultMax;

            if(value < Fretboarder.fFretPenWidthDefaultMin)
               value = Fretboarder.fFretPenWidthDefaultMin;

            this.fFretPenWidth = value;
            Recalculate();
         }
      }

      [EditorBrowsable(EditorBrowsableState.Always)]
      [Browsable(true)]
      public String Title
      {
         get
         {
            // In the designer with the default instrument, the sample title is shown whatever text
            // was stored.
            if(UseDesignDefaults)
               return DesignTimeTitle;

            return sTitleText;
         }
         set
         {
            sTitleText= value;
            ForceRedraw();
         }
      }

      [Browsable(true)]
      [EditorBrowsable(EditorBrowsableState.Always)]
      public int BarreFret
      {
         get
         {
            return iBarreFret;
         }
         // Values below 1 remove the barre, and values at or above FretMax are ignored.
         // ChangeBarreFret also moves the fingers.
         set
         {
            ChangeBarreFret(value);
         }
      }

      [EditorBrowsable(EditorBrowsableState.Always)]
      [Browsable(true)]
      public EChromatic Chromatic
      {
         get
         {
            return this.eChromatic;
         }
         // The note name list is rebuilt before the repaint that reads it.
         set
         {
            if(this.eChromatic == value)
               return;

            this.eChromatic = value;
            SetNoteNames();
            ForceRedraw();
         }
      }
      #endregion //Identity


      #endregion //Interactive


      #endregion InteractiveBehavior

      #region DimensionBehavior

      /// <summary>
      /// The fret ratios are built once, before any instance or static member is used.
      /// </summary>
      static Fretboarder()
      {
         ComputeFretRatios();
      }

      public FrettedInstrument.Instrument CurrentInstrument
      {
         get
         {
            return currentInstrument;
         }
      }

      public int StringCount
      {
         get
         {
            return currentInstrument.StringCount;
         }
      }


      public int FretMax
      {
         get
         {
            return currentInstrument.HighestFret;
         }
      }

      public int MaxFretSpread
      {
         get
         {
            return currentInstrument.MaxFretSpread;
         }
      }
      #endregion // DimensionBehavior

      #region FretRatios

      /// <summary>
      /// The twelfth root of two, about 1.059463, is the ratio between neighbouring semitones.
      /// </summary>
      static private float fMusicBase12 = (float)Math.Pow(2.0, 1.0/12.0);
      /// <summary>
      /// The relative length of each successive fret, starting with 1 for the first fret.
      /// </summary>
      static List<float> ListFretRatios = null;

      /// <summary>
      /// Entry i is 2^(-i/12): 1, 0.9439, 0.8909, 0.8409, and so on. Entry 12 is 0.5, so twelve
      /// frets halve the length. Only 20 entries exist, so every index into the list must stay
      /// below 20.
      /// </summary>
      static private void ComputeFretRatios()
      {
         ListFretRatios = new List<float>();
         float fCurrent = 1.0f;
         // each fret is shorter than the previous one by the twelfth root of two.
         for(int i = 0; i < 20; i++)     // fixed number of frets is safer
         {
            ListFretRatios.Add(fCurrent);
            fCurrent *= 1.0f/fMusicBase12;
         }
      }

      /// <summary>
      /// Sum of the first cFret ratios. For example, 4 gives 1 + 0.9439 + 0.8909 + 0.8409 = 3.6757.
      /// A cFret above 20 throws ArgumentOutOfRangeException.
      /// </summary>
      private static float FretRatioSum(int cFret)
      {
         float fSum = 0;
         for(int i = 0; i < cFret; i++)
         {
            fSum += ListFretRatios[i];
         }

         return fSum;
      }
      #endregion // FretRatios


      #region FretboarderMembers

      #region Limits
      const int iPctFillMax = 80;
      const int iPctFillMin = 10;
      /// <summary>
      /// fNeckRatioMin also serves as the click acceptance fraction in TransformClick and as the
      /// barre width fraction in DrawBarre. Changing it changes both.
      /// </summary>
      const float fNeckRatioMin = 0.1f;
      const float fNeckRatioMax = 0.8433333f;
      const int cFretsShownMin = 4;
      const int cFretsShownMax = 17;
      const float fFretPenWidthDefault = 2f;
      const float fFretPenWidthDefaultMin = 0.5f;
      const float fFretPenWidthDefaultMax = 10f;
      const float fPenBarreHeightRatio = 30f;
      /// <summary>
      /// Keep this length: all finger-name validation compares against it.
      /// </summary>
      const string sFingerNamesDefault = "IMRPT";
      const float fNeckRatioDefault = 0.25f;
      #endregion // Limits

      /// <summary>
      /// The number of frets drawn on the board.
      /// </summary>
      int cFretsShown = Fretboarder.cFretsShownMin;

      /// <summary>
      /// Percent of the inside rectangle (of the given control) to use for the fret board.
      /// </summary>
      int iPctFill = iPctFillMax;

      /// <summary>
      /// Fret board height = fNeckRatio * fret board length
      /// </summary>
      float fNeckRatio = fNeckRatioDefault;

      /// <summary>
      /// The base width of fret string lines.
      /// the nut (first, left-most fret) has a value three times this one.
      /// </summary>
      float fFretPenWidth = Fretboarder.fFretPenWidthDefault;

      /* Initial color defaults - see VisibleParameters above.
       */
      Color clrNeck = VisibleParameters.NeckColorDefault;
      Color clrFinger = VisibleParameters.FingerColorDefault;
      Color clrBarre = VisibleParameters.BarreColorDefault;
      Color clrLine = VisibleParameters.LineColorDefault;

      /// <summary>
      /// A string that is painted above the fret board.
      /// </summary>
      string sTitleText = string.Empty;

      /// <summary>
      /// Allow drawing of finger names on the finger marks.
      /// </summary>
      bool bAllowFingerNames = true;

      /// <summary>
      /// Resize the font for the new control size automatically when the control
      /// changes.
      /// </summary>
      bool bAutoscalingFont = true;

      /// <summary>
      /// iBarreFret = -1 - no barre - all fingers get set on their own
      /// iBarreFret > 0  - an active barre is drawn at the iBarreFret fret.
      /// </summary>
      int iBarreFret = -1;

      /// <summary>
      /// The latest value of the member that can be changed by the developer.
      /// </summary>
      string sFingerNames = FingerNamesDefault;

      /// <summary>
      /// Used in  font resizing operations when the control size changes and
      /// "AutoscaleFont" == false;
      /// </summary>
      float fControlAreaOriginal = -1;

      /// <summary>
      /// Used in  font resizing operations when the control size changes and
      /// "AutoscaleFont" == false;
      /// </summary>
      float fFontSizeOriginal = 8.25f;

      /// <summary>
      /// The default field values give horizontal orientation, a start at fret 0, no interaction,
      /// no AutoFret, common note names and a hidden help button.
      /// </summary>
      EOrientation eOrient;
      int iFretStart;
      bool bInteractive;
      bool bAutoFret;
      EChromatic eChromatic;
      bool bHelpButtonVisible;
      #endregion // FretboarderMembers


      #region MousePositionRegulation

      /// <summary>
      /// A timer for resolving single vs double clicks
      /// </summary>
      Timer tmrClick = new Timer();

      /// <summary>
      /// The very next click on the timer will be the first until whole thing gets reset.
      /// </summary>
      bool bFirstClick = true;

      /// <summary>
      /// (-1,-1) means no click is pending.
      /// </summary>
      Point ptClickLast = new Point(-1, -1);

      /// <summary>
      /// The double-click area is centred on the first click. A second click must land inside it to
      /// count.
      /// </summary>
      Rectangle rClickLast = new Rectangle(0, 0, 0, 0);

      /// <summary>
      /// Milliseconds elapsed since the first click.
      /// </summary>
      int cMsClick = 0;


      /// <summary>
      /// Determined at timer resolution time
      /// </summary>
      bool bDoubleClick = false;
      #endregion // MousePositionRegulation



      #region References
      /// <summary>
      /// The unique identifier for the current instrument.
      /// </summary>
      Guid currentInstrumentGuid = Guid.Empty;

      /// <summary>
      /// This is the tuning info.  Notes, strings, etc.
      /// </summary>
      Instrument currentInstrument = null;

      /// <summary>
      /// The note names used for the current chromatic preference.
      /// </summary>
      List<string> ListNoteNames = null;

      /// <summary>
      /// This is the finger mapping.
      /// </summary>
      Fingerings dictFingers = new Fingerings();
      #endregion // References


      #region Constructor/Load

      /// <summary>
      /// SetInstrument runs after InitializeComponent and before the host sets any property.
      /// StringCount, FretMax and the note names are therefore available from the start.
      /// </summary>
      public Fretboarder()
      {
         InitializeComponent();
         SetInstrument();
      }

      bool bControlLoaded = false;

      protected override void OnLoad(EventArgs e)
      {
         base.OnLoad(e);
         // The flag keeps the subscriptions below from being added more than once.
         if(bControlLoaded)
            return;

         // With 100 ms ticks, a click is resolved on the first tick at or past the system
         // double-click time. For example, 500 ms takes 5 ticks.
         tmrClick.Interval = 100;
         tmrClick.Tick += new EventHandler(tmrClick_Tick);

         // Capture the current overridden value for the (still writable) finger names
         sFingerNames = Fretboarder.FingerNamesCurrent;
         FingerNamesOverrideChangedEvent += Fretboarder_FingerNamesOverrideChangedEvent;

         if(this.FollowVisibleChanges)
         {
            FollowVisibleParameterChanges(true);
            // The first follower publishes its colours as the shared ones; later followers adopt
            // the shared colours.
            if(this.bFirstVisibleParameterChangeFollower)
               Fretboarder.CurrentVisibleParameters.Store(this);
            else
               Fretboarder.CurrentVisibleParameters.Synchronize(this);
         }

         // Subscribed only after the synchronisation above, so the BackColor it assigns is not
         // announced again.
         this.BackColorChanged += Fretboarder_BackColorChanged;
         // OnResize ignores resizes until the control is loaded, so this is the first layout and
         // font scaling.
         FinishResize();
         bControlLoaded = true;
      }

      /// <summary>
      /// BackColor is inherited, so its changes are announced from this event rather than from a
      /// setter.
      /// </summary>
      void Fretboarder_BackColorChanged(object sender, EventArgs e)
      {
         FireVisibleParametersChangedEvent();
      }
      #endregion // Constructor/Load

      #region FinalizeCode

      protected override void OnHandleDestroyed(EventArgs e)
      {
         // Leaves both static events so their static delegates no longer hold this control.
         base.OnHandleDestroyed(e);
         FollowVisibleParameterChanges(false);
         FingerNamesOverrideChangedEvent -= Fretboarder_FingerNamesOverrideChangedEvent;
      }
      #endregion // FinalizeCode

      #region ControlEvents
      private void HandleLoad()
      {
         CaptureFontScalingParameters();
      }

      private void HandleHelpButtonClick()
      {
         // Clicks on a hidden button are ignored.
         if(!this.bHelpButtonVisible)
            return;

         HelpFormController.ShowForm(null);
         return;
      }

      void HandleVisibleChanged()
      {
      }

      private void pbxHelp_Click(object sender, EventArgs e)
      {
         HandleHelpButtonClick();
      }

      private void Fretboarder_VisibleChanged(object sender, EventArgs e)
      {
         HandleVisibleChanged();
      }

      private void Fretboarder_Load(object sender, EventArgs e)
      {
         HandleLoad();
      }

      void ResizePositionHelpImageButton()
      {
         if(!bHelpButtonVisible)
         {
            this.pbxHelp.Visible = false;
            return;
         }

         // The button is placed at 32 x 32 in the top-right corner of the display rectangle.
         Rectangle rSelfClient = DisplayRectangle;

         Size szHelp = new Size(32, 32);
         this.pbxHelp.Size = szHelp;
         this.pbxHelp.Location = new System.Drawing.Point(rSelfClient.Width - szHelp.Width, 0);
         this.pbxHelp.BackColor = Color.Transparent;
         this.pbxHelp.Visible = true;
         this.pbxHelp.Refresh();
      }

      /// <summary>
      /// Follows changes of the finger names shared by all Fretboarder controls.
      /// </summary>
      /// <param name="sFingerNames"></param>
      void Fretboarder_FingerNamesOverrideChangedEvent(string sFingerNames)
      {
         // Goes through the FingerNames setter, which validates and repaints.
         this.FingerNames = sFingerNames;
      }

      #endregion // Control Events

      #region FontControl

      /// <summary>
      /// The area of a square whose side is the shorter side of the neck rectangle.
      /// </summary>
      /// <returns></returns>
      private float GetControlArea()
      {
         // this is the fret board area
         RectangleF rfNeck = ComputeNeckRectangle();

         // the length of a "side" of a square box
         float fSide = (rfNeck.Width < rfNeck.Height ? rfNeck.Width : rfNeck.Height);

         // returns the area of that square box.
         return fSide*fSide;
      }

      private float GetControlAreaNew()
      {
         // the length of a "side" of a square box
         float fSide = (this.Width < this.Height ? (float)this.Width : (float)this.Height);

         // returns the area of that square box.
         return fSide*fSide;
      }

      private float GetControlAreaOld()
      {
         return this.Width * this.Height;
      }

      /// <summary>
      /// With AutoscaleFont on, the point size is the GetControlArea value divided by this factor.
      /// For example, a 600 x 150 neck gives 150 * 150 / 2000 = 11.25 points.
      /// </summary>
      const float fAutoscaleFontPointToAreaFactor = 2000;




      /// <summary>
      /// Load the instrument for the current identifier (or the default one) and clear the diagram.
      /// </summary>
      void SetInstrument()
      {
         // Guid.Empty means no instrument has been chosen yet.
         if(currentInstrumentGuid == Guid.Empty)
         {
            Instrument inst = Instrument.FindDefaultInstrument();
            currentInstrumentGuid = inst.Identity;
         }

         currentInstrument = Instrument.Find(currentInstrumentGuid);
         SetNoteNames();
         // String numbers of one instrument mean nothing on another, so the fingering and barre
         // are cleared.
         Clear();
      }


      /// <summary>
      /// Apply clicks to toggle fingers on various strings.
      /// </summary>
      protected override void OnMouseDown(MouseEventArgs e)
      {
         // The base call comes first so MouseDown subscribers still get the event when the control
         // is not interactive.
         base.OnMouseDown(e);

         if(!this.Interactive)
            return;

         HandleMouseDown(e);
      }

      protected override void OnResize(EventArgs e)
      {
         base.OnResize(e);

         // Ignores resizes raised while ResizeRescaleFont replaces the Font, so a font change does
         // not start another rescale.
         if(bFontChanging)
            return;
         if(!bControlLoaded)
            return;

         FinishResize();
      }

      void FinishResize()
      {
         // Capture comes first so the first measured area becomes the reference. The rescale comes
         // before the repaint so the finger font matches.
         CaptureFontScalingParameters();
         ResizeRescaleFont();
         ResizePositionHelpImageButton();
         ForceRedraw();
      }

      /// <summary>
      /// Determine the rescale factors for the font.  This method only
      /// makes sense in the initialization.
      /// </summary>
      void CaptureFontScalingParameters()
      {
         // Captures only once, on the first call that finds a positive area. A zero-sized control
         // retries on a later call.
         if(this.fControlAreaOriginal > 0)
            return;

         float fOriginalControlArea = GetControlArea();
         this.fControlAreaOriginal = fOriginalControlArea;
         this.fFontSizeOriginal = this.Font.Size;
      }

      /// <summary>
      /// Rescale the font to the current control size.
      /// </summary>
      void ResizeRescaleFont()
      {
         // With AutoscaleFont off and no captured reference area, the font is left alone.
         if(!this.bAutoscalingFont && fControlAreaOriginal < 1)
            return;

         float fNewFontSize = -1;
         float fCurrentControlArea = GetControlArea();

         if(bAutoscalingFont)
         {
            fNewFontSize = fCurrentControlArea / (fAutoscaleFontPointToAreaFactor);
         }
         else
         {
            // The size scales with area: 8.25 points captured at area 2500 becomes 33 points at
            // area 10000. Either result is then clamped to 6.5..60 points.
            fNewFontSize = this.fFontSizeOriginal * fCurrentControlArea / this.fControlAreaOriginal;
         }

         // To preserve readability
         if(fNewFontSize > fFontPointSizeMaximum)
            fNewFontSize = fFontPointSizeMaximum;
         else if(fNewFontSize < fFontPointSizeMinimum)
            fNewFontSize = fFontPointSizeMinimum;

         // The flag makes OnResize and Fretboarder_FontChanged ignore the change this assignment
         // raises.
         bFontChanging = true;
         this.Font = new Font(this.Font.FontFamily.Name, fNewFontSize);
         bFontChanging = false;
         SetFingerFont();
      }

      const float fFontPointSizeMaximum = 60;
      const float fFontPointSizeMinimum = 6.5f;
      const float fScalingFingerFont = 0.7f;

      #region SeveralFonts
      Font fntFinger = null;
      /// <summary>
      /// Disposes the previous finger font. The new one is bold at 0.7 of the control font, so 10
      /// points gives 7.
      /// </summary>
      void SetFingerFont()
      {
         if(fntFinger != null)
         {
            fntFinger.Dispose();
            fntFinger = null;
         }

         fntFinger = new Font(this.Font.FontFamily.Name, this.Font.Size*fScalingFingerFont, FontStyle.Bold);
      }

      bool bFontChanging = false;
      /// <summary>
      /// With AutoscaleFont on, a font set by the host keeps its family but its size is recomputed
      /// at once. The reference size captured first is not replaced.
      /// </summary>
      void Fretboarder_FontChanged(object sender, System.EventArgs e)
      {
         if(!bControlLoaded)
            return;

         // ignore events caused by our own Font change
         if(bFontChanging)
            return;

         CaptureFontScalingParameters();

         ResizeRescaleFont();
      }
      #endregion // SeveralFonts
      #endregion // Font Control

      #region Interactive_UserMethods

      public void ClearFingers()
      {
         // In the designer this clears a throwaway sample.
         this.CurrentFingers.Clear();
         ForceRedraw();
      }

      /// <summary>
      /// Blank the fretboard display and remove the barre.
      /// </summary>
      public void Clear()
      {
         // Reset directly rather than through ChangeBarreFret, so no barre fingers are re-added.
         this.iBarreFret = -1;
         ClearFingers();
      }

      /// <summary>
      /// Give a string a fingering - iFret is the absolute fret number, -1 removes the fingering.
      /// Fails when the fret is below an active barre.
      /// </summary>
      /// <param name="iString"></param>
      /// <param name="iFret"></param>
      /// <returns></returns>
      public bool SetFinger(int iString, int iFret, int iFinger = -1)
      {
         // the first index for iString is 1
         if(iString < 1 || iString > this.StringCount)
            return false;

         // Strings are numbered from 1. Frets above FretMax are refused.
         if(iFret > FretMax)
            return false;

         // iFret==-1 means there is no finger assigned to the string
         if(iFret < 0)
         {
            // remove the entry from the dictionary
            if(!CurrentFingers.ContainsKey(iString))
               return false;

            // Removal falls through to the repaint and returns true.
            CurrentFingers.Remove(iString);
         }
         else if(iFret < this.iBarreFret)
            return false;

         // With a barre at fret 3, frets 0 to 2 were refused above, open strings included. Open
         // strings never carry a finger. Finger numbers outside 1..5, or any finger while names
         // are disallowed, are stored as -1.
         if(iFret >= 0)
         {
            //validate the iFinger value only if it's some kind of finger placement
            if(iFret == 0 || !IsValidFinger(iFinger))
               iFinger = -1;

            CurrentFingers[iString] = new FretFinger(iFret, iFinger);
         }

         // SetFinger does not raise InteractiveChangeEvent; only clicks do.
         ForceRedraw();
         return true;
      }

      /// <summary>
      /// The fret assigned to the string.
      /// -1 is "no fret assigned".
      /// 0       the string is played open.
      /// 1, 2, ...   the fret on the instrument.
      /// </summary>
      /// <param name="iString"></param>
      /// <returns></returns>
      public int GetFret(int iString)
      {
         FretFinger kvp;
         int iFret;

         // -1 when the string has no entry, 0 when it is open, otherwise the absolute fret.
         if(!CurrentFingers.TryGetValue(iString, out kvp))
            iFret = -1;
         else
            iFret = kvp.Fret;

         return iFret;
      }

      public bool IsActive()
      {
         // True as soon as any string has an entry, open strings included.
         for(int i = 1; i <= this.StringCount; i++)
         {
            if(GetFret(i) >= 0)
               return true;
         }
         return false;
      }

      public int GetFinger(int iString)
      {
         FretFinger kvp;

         int iFret;

         // -1 when there is no entry. Entries without a named finger also hold -1.
         if(!CurrentFingers.TryGetValue(iString, out kvp))
            iFret = -1;
         else
            iFret = kvp.Finger;   // contains only a number, not a character.

         return iFret;
      }

      public bool GetFretFinger(int iString, out int iFret, out int iFinger)
      {
         // Both outputs are -1 when the string has no entry.
         iFret = iFinger = -1;
         FretFinger kvp;
         if(!CurrentFingers.TryGetValue(iString, out kvp))
            return false;

         iFret = kvp.Fret;
         iFinger = kvp.Finger;
         return true;
      }

      /// <summary>
      /// Callers use this to get the assigned fret of every string, in string order.
      /// </summary>
      /// <returns></returns>
      public List<int> GetFrets()
      {
         // One entry per string, with index 0 holding string 1.
         List<int> lstFingers = new List<int>();
         int iFret;
         for(int i = 1; i <= this.StringCount; i++)
         {
            iFret = GetFret(i);
            lstFingers.Add(iFret);
         }

         return lstFingers;
      }

      /// <summary>
      /// Pack the assigned fingers of all strings into one value.
      /// </summary>
      /// <returns></returns>
      public UInt32 GetFingerings()
      {
         int iStringCount = this.StringCount;
         UInt32 uiFretting = 0;
         int iFinger;
         for(int i = 1; i <= iStringCount; i++)
         {
            iFinger = GetFinger(i);
            // Strings with no finger number are skipped and leave the packed value as it was.
            if(iFinger > 0)
               uiFretting = FingeringHandler.Set(i, uiFretting, (FingeringHandler.EFingering)iFinger);
         }

         return uiFretting;
      }
      #endregion // Interactive_UserMethods

      #region Interactive
      private string GetFingerName(int ifng)
      {
         // Finger numbers are one-relative: 1 takes the first character of sFingerNames. Invalid
         // numbers give null.
         if(!IsValidFinger(ifng))
            return null;

         char chFinger = this.sFingerNames[ifng - 1];
         string sfng = chFinger.ToString();
         return sfng;
      }

      /// <summary>
      /// returns true only if the supplied value corresponds to a named finger.
      /// </summary>
      /// <param name="ifng"></param>
      /// <returns></returns>
      private bool IsValidFinger(int ifng)
      {
         if(bAllowFingerNames == false)
            return false;
         if(ifng < 1)
            return false;
         // The bounds come from sFingerNames, which always has the default length.
         if(ifng > sFingerNames.Length)
            return false;

         return true;
      }

      private void SetNoteNames()
      {
         // Each list is copied, so later edits do not touch the Scales lists. An unlisted enum
         // value keeps the previous list.
         switch(eChromatic)
         {
            case EChromatic.Common:
               this.ListNoteNames = new List<string>(Scales.ListNoteNamesCommon);
               break;
            case EChromatic.Flat:
               this.ListNoteNames = new List<string>(Scales.ListNoteNamesFlat);
               break;
            case EChromatic.Sharp:
               this.ListNoteNames = new List<string>(Scales.ListNoteNamesSharp);
               break;
         }
      }

      /// <summary>
      /// The barre is active when the barre fret setting is > 0.
      /// </summary>
      private bool BarreActive
      {
         get
         {
            // Fret 0 is not a barre. ChangeBarreFret stores -1 for every value below 1.
            return this.iBarreFret > 0;
         }
      }
      #endregion // Interactive

      #region InteractiveWorkMethods

      /// <summary>
      /// Count the strings at the end that are not fretted (open or unassigned).
      /// </summary>
      /// <returns></returns>
      private int CountContiguousFinalDeadOpen()
      {
         // Counts from the highest string down to the first one with a fret above 0. For example,
         // on six strings with string 2 at fret 1, string 6 open and strings 3 to 5 empty, the
         // result is 4. With no fretted string the result is StringCount.
         int cDeadOpen = 0;
         for(int i = this.StringCount; i >= 1; i--)
         {
            FretFinger ff;
            int iFret;
            if(CurrentFingers.TryGetValue(i, out ff) && (iFret = ff.Fret) > 0)
               break;

            cDeadOpen++;
         }
         return cDeadOpen;
      }

      /// <summary>
      /// Move or remove the barre going across the neck
      /// for several strings.
      /// </summary>
      /// <param name="iFretBarre"></param>
      private void ChangeBarreFret(int iFretBarre)
      {
         // Values at or above FretMax are ignored, and the same fret needs no change.
         if(iFretBarre >= this.FretMax)
            return;

         if(iFretBarre == iBarreFret)
            return;

         if(iFretBarre < 1)
            iFretBarre = -1;

         bool bRemove = iFretBarre < 1;

         // Built anew and swapped in at the end, so CurrentFingers is never seen half changed.
         Fingerings dictFingersToChange = new Fingerings();
         int cDeadStrings = CountContiguousFinalDeadOpen();

         int i = 1;
         // Runs up to the last fretted string. Fingers above the new barre stay. Fingers at or
         // below it, or on the old barre fret, become barre entries (no finger) at the new fret,
         // or are dropped when the barre is removed. For example, on six strings with string 1 at
         // 3, string 2 at 1 and string 6 open, a barre at 2 leaves string 1 at 3, moves string 2
         // to 2 and keeps string 6 open.
         for(; i <= StringCount - cDeadStrings; i++)
         {
            FretFinger kvp;
            // if the value is larger than the barre fret, the barre function can't touch it.
            if(CurrentFingers.TryGetValue(i, out kvp))
            {
               if(kvp.Fret <= iFretBarre || kvp.Fret == iBarreFret)
                  kvp = null;
               else
                  kvp = new FretFinger(kvp.Fret, kvp.Finger);
            }
            else
               kvp = null;

            // the string is not fretted above the barre, so we put a new finger in place from here.
            if(kvp == null && !bRemove)
               kvp = new FretFinger(iFretBarre);

            if(kvp != null && kvp.Fret >= 0)
               dictFingersToChange.Add(i, kvp);
         }

         // add the dead open strings to the fretting now, because we want them on every barre movement
         for(; i <= StringCount; i++)
         {
            FretFinger kvp;
            // Trailing unfretted strings are copied unchanged, whether open or not.
            if(CurrentFingers.TryGetValue(i, out kvp))
               dictFingersToChange.Add(i, new FretFinger(kvp.Fret, kvp.Finger));      // no alteration needed here
         }

         this.iBarreFret = iFretBarre;
         // Goes through the property, whose setter is ignored in the designer.
         this.CurrentFingers = dictFingersToChange;                 // keep in sync with internal reference
         this.ForceRedraw();
      }

      private void FireInteractiveChangeEvent()
      {
         if(this.InteractiveChangeEvent == null)
            return;

         this.InteractiveChangeEvent();
      }

      #endregion // InteractiveWorkMethods

      #region Outputs

      /// <summary>
      /// Save this control as an image file.
      /// </summary>
      private void SaveImage(string sfnImage)
      {
         Color clrBkgnd = this.BackColor;
         Cursor cursorSave = Cursor.Current;
         // The wait cursor covers rendering and writing, and the previous cursor is put back
         // afterwards.
         Cursor.Current = Cursors.WaitCursor;

         SaveBitmap(sfnImage, clrBkgnd);
         Cursor.Current = cursorSave;
      }

      private void SaveScaledImage(string sfnImage, Size sz)
      {
         Color clrBkgnd = this.BackColor;
         Cursor cursorSave = Cursor.Current;
         Cursor.Current = Cursors.WaitCursor;

         SaveScaledBitmap(sfnImage, sz, clrBkgnd);
         Cursor.Current = cursorSave;
      }

      /// <summary>
      /// Generate a bitmap from this control and save it in the format given
      /// by the file extension.
      /// </summary>
      /// <param name="sfnImage"></param>
      private void SaveBitmap(string sfnImage, Color clrBkgnd)
      {
         // The format comes from the extension. An extension not listed in
         // GetImageFormatFromExtension gives null, which Image.Save rejects with
         // ArgumentNullException.
         using(Bitmap bmp = CreateGraphImage(clrBkgnd))
         {
            // guess the image format on the path
            System.Drawing.Imaging.ImageFormat ifmt = ImageFormatFromPath(sfnImage);

            // do somnething with the bitmap - SAVE IT
            bmp.Save(sfnImage, ifmt);
         }
      }



      /// <summary>
      /// Produce an image file that is a scaled version of the entire bitmap. A missing
      /// width or height is computed from the control's aspect ratio.
      /// 
      /// szImage is the effective size of the image.  No marginal areas are added.
      /// </summary>
      /// <param name="sfnImage"></param>
      /// <param name="szImage"></param>
      private void SaveScaledBitmap(string sfnImage, Size szImage, Color clrBkgnd)
      {
         // check the sizing of the request for image proportions (if not supplied)
         if(szImage.Width <= 0 || szImage.Height <= 0)
         {
            Size szThis = this.Size;

            // When both sizes are missing, the control size is used.
            if(szImage.Width <= 0 && szImage.Height <= 0)
            {
               szImage = szThis;
            }
            else if(szImage.Width <= 0)
            {
               // compute width:  w/h same => w1/h = w2/h2 => w1 = (w2/h) * h1 => w1 = w2*h1/h
               float f = (float)szThis.Width/(float)szThis.Height;
               // The width follows from the height and the control's aspect ratio, truncated. For
               // example, a 169 x 188 control and a height of 376 give 338.
               float w = szImage.Height*f;
               szImage.Width = (int)w;
            }
            else if(szImage.Height <= 0)
            {
               // compute height: 
               float f = (float)szThis.Height/(float)szThis.Width;
               float h = szImage.Width*f;
               szImage.Height = (int)h;
            }
         }
         // The full-size render is stretched to szImage by the Bitmap(Image, Size) constructor.
         using(Bitmap bmpRaw = CreateGraphImage(clrBkgnd))
         {
            // size the scaled image to the requested size.
            using(Bitmap bmp = new Bitmap(bmpRaw, szImage))
            {
               // guess the image format on the path
               System.Drawing.Imaging.ImageFormat ifmt = ImageFormatFromPath(sfnImage);

               // do somnething with the bitmap - SAVE IT
               bmp.Save(sfnImage, ifmt);
            }
         }
      }

      /// <summary>
      /// Create an image
      /// </summary>
      /// <returns></returns>
      public Bitmap CreateGraphImage(bool bTransparentBackground = false)
      {
         // The caller owns the returned bitmap and must dispose it.
         return CreateGraphImage(this.BackColor, bTransparentBackground);
      }

      private Bitmap CreateGraphImage(Color clrBkgnd, bool bTransparentBackground = false)
      {
         Rectangle rBounds = new Rectangle(0, 0, this.Width, this.Height);

         Bitmap bmp = new Bitmap(rBounds.Width, rBounds.Height, PixelFormat.Format32bppArgb);

         // associates an actual drawing surface with the Graphics object
         Graphics gpx = Graphics.FromImage(bmp);

         // HandlePaint draws only the diagram, so the background is filled first.
         using(Brush brsh = new SolidBrush(clrBkgnd))
         {
            gpx.FillRectangle(brsh, rBounds);
         }

         HandlePaint(gpx);
        
         // MakeTransparent clears every pixel of exactly the background colour, including drawn
         // elements of that colour.
         if(bTransparentBackground)
            bmp.MakeTransparent(clrBkgnd);

         return bmp;
      }

      static public string GetImageFileName(String sPriorPath = null)
      {
         // With no prior path, the remembered one is used. Only a non-empty answer is remembered.
         if(sPriorPath == null)
            sPriorPath = PriorSaveImagePath;

         string sfn = GraphSaver.GetGraphFileName(sPriorPath);
         if(!string.IsNullOrEmpty(sfn))
            PriorSaveImagePath = sfn;

         return sfn;
      }

      static string sPriorSaveImagePath = null;

      static public string PriorSaveImagePath
      {
         get
         {
            return sPriorSaveImagePath;
         }
         set
         {
            sPriorSaveImagePath = value;
         }
      }

      /// <summary>
      /// Ask the user for a file name and save this control as
      /// an image file under that name.
      /// </summary>
      public void SaveImage()
      {
         // Does nothing in the designer; a null file name saves nothing.
         if(this.DesignMode)
            return;

         string sfnImage = GetImageFileName();

         if(sfnImage != null)
         {
            this.Refresh();      // repaint the control graphic before the save
            SaveImage(sfnImage);
         }
      }

      public void SaveImage(Size sz)
      {
         if(this.DesignMode)
            return;

         string sfnImage = GetImageFileName();

         if(sfnImage != null)
         {
            this.Refresh();      // repaint the control graphic before the save
            SaveScaledImage(sfnImage, sz);
         }
      }

      public void SetImageOnClipboard(bool bTransparentBackground = false)
      {
         if(this.DesignMode)
            return;

         // Clipboard.SetImage needs an STA thread and otherwise throws ThreadStateException.
         // Not disposed: Mono's clipboard keeps the bitmap itself and reads it when asked.
         Bitmap bmp = CreateGraphImage(this.BackColor);
         if(bTransparentBackground)
            bmp.MakeTransparent(this.BackColor);

         Clipboard.SetImage(bmp);
      }
      /// <summary>
      /// Get an image from the currently painted graphics.
      /// <remarks>
      /// Can be used with the Clipboard.SetImage method etc.
      /// </remarks>
      /// </summary>
      /// <returns></returns>
      public Image GetImage()
      {
         // The caller owns the returned image.
         if(this.DesignMode)
            return null;

         Color clrBkgnd = this.BackColor;

         return CreateGraphImage(clrBkgnd);
      }
      #endregion // Outputs

      #region Graphics

      #region AccurateReDraws
      void ForceRedraw()
      {
         // Every change that affects the picture ends here. AutoFret is applied before Invalidate
         // so the next paint uses the recomputed range.
         if(AutoFret)
            PerformAutoFret();

         Invalidate();

      }

      void Recalculate()
      {
         ForceRedraw();
      }

      /// <summary>
      /// In this method, we determine which frets to draw so that the fingering
      /// fits on the fretboard.
      /// <remarks>
      /// Without fingers, or with fingers in the low frets, the frets are shown
      /// starting from the nut (0). At least cFretsShownMin frets are shown.
      /// </remarks>
      /// </summary>
      private void PerformAutoFret()
      {
         // With no fingers, frets 0 to 4 are shown.
         if(CurrentFingers.Count == 0)
         {
            cFretsShown = Fretboarder.cFretsShownMin;
            this.iFretStart = 0;
            return;
         }

         int iMin = int.MaxValue;
         int iMax = int.MinValue;
         bool bFound = false;
         int iFret;
         foreach(int i in CurrentFingers.Keys)
         {
            iFret = CurrentFingers[i].Fret;
            bFound = bFound || iFret > 0;
            if(iFret > 0)
            {
               if(iFret < iMin)
                  iMin = iFret;
               if(iFret > iMax)
                  iMax = iFret;
            }
         }

         // With only open strings, the range below becomes frets 0..5, so five frets are shown.
         if(!bFound)
         {
            iMin = 0;
            iMax = Fretboarder.cFretsShownMin;
         }
         // If the highest fret is below 5, the view starts at the nut. Otherwise one fret is added
         // below the lowest finger.
         if(iMax < Fretboarder.cFretsShownMin + 1)
            iMin = 0;
         else if(iMin > 0)
            iMin--;

         // now we have to show one more fret other than iMax
         iMax++;
         #region Handle neck-and-neck condition
         int iRange = iMax - iMin;
         #endregion // Handle neck-and-neck condition
         #region make sure we show the mininum
         int iFretSpan = Fretboarder.cFretsShownMin;
         #endregion // make sure we show the mininum
         #region Handle starting point
         int iFretStart = 0;
         // Perform this calculation before cFretsShown is updated, of course
         int iHalf = iRange + iMin;
         #endregion //Handle starting point
         // The values set here bypass the clamps in the FretsShown and StartingFret setters.
         if(iRange >= iFretSpan)
            iFretSpan = iRange;

         if(iFretSpan < Fretboarder.cFretsShownMin)
            iFretSpan = Fretboarder.cFretsShownMin;

         // iHalf is iRange + iMin, so this test reduces to iMin > 0. For example, fingers at 5 and
         // 7 give iMin 4, iMax 8 and a range of 4, so frets 4 to 8 are shown. Fingers at 2 and 3
         // start at the nut with 4 frets.
         if(iFretStart + iRange < iHalf)
         {
            iFretStart = iMin;

            if(iFretStart < 0)
               iFretStart = 0;
         }

         this.iFretStart = iFretStart;
         this.cFretsShown = iFretSpan;
      }
      #endregion // AccurateReDraws

      #region PlaneGeometry

      /// <summary>
      /// Convert dimensions in rectangles and points into the current landscape or portrait orientation.
      /// </summary>
      /// <param name="bWidth"></param>
      /// <param name="szf"></param>
      /// <returns></returns>
      private float AspectValue(bool bWidth, SizeF szf)
      {
         // == binds before ^, so this reads (!bWidth) ^ (Orientation == Horizontal). Horizontal
         // returns the width for bWidth; vertical returns the height.
         if(!bWidth ^ this.Orientation == EOrientation.Horizontal)
            return szf.Width;

         return szf.Height;
      }

      /// <summary>
      /// Calculate the rectangle of the fret neck, centered in the control.
      /// </summary>
      /// <returns></returns>
      private RectangleF ComputeNeckRectangle()
      {
         // Everything is computed in horizontal layout coordinates; Rotate maps them to the screen
         // when drawing.
         SizeF sz = new SizeF(this.Size);

         float fWidthNeck = AspectValue(true, sz);
         float fHeightNeck = AspectValue(false, sz);
         float fFillPct = ((float)iPctFill)/100.0f;
         float width = -1;
         float height = -1;

         // small control area - set a floor; it comes before the fit, so an empty area (a control
         // not laid out yet) cannot keep the loop below from ending
         if(fHeightNeck < 50)
            fHeightNeck = 50;
         if(fWidthNeck < 50)
            fWidthNeck = 50;
         // shrink the fill until the neck height fits in 90% of the control height
         while(true)
         {
            // Shrinks the fill by 10 percent per pass until the neck height is under 90 percent of
            // the cross dimension. For example, a 169 x 188 horizontal control with 80 percent
            // fill and aspect 0.25 gives width 135.2 and height 33.8 on the first pass, with left
            // 16.9 and top 77.1.
            width = fWidthNeck*fFillPct;
            height = width * this.NeckAspect;
            if(height < 0.9f * fHeightNeck)
               break;
            fFillPct *= 0.9f;
         }
         float fLeft = (fWidthNeck - width) / 2;
         float fTop = (fHeightNeck / 2) - (height / 2);

         RectangleF rf = new RectangleF(fLeft, fTop, width, height);
         
         return rf;
      }

      /// <summary>
      /// Transform the horizontal layout coordinates to the current orientation.
      /// For the vertical orientation, x and y are swapped (a reflection on the diagonal).
      /// </summary>
      /// <param name="rf"></param>
      /// <returns></returns>
      private RectangleF Rotate(RectangleF rf)
      {
         if(Orientation == EOrientation.Horizontal)
            return rf;

         // Swapping the coordinates reflects them on the diagonal. The reflection is its own
         // inverse, so the same Rotate brings a screen click back into layout coordinates.
         PointF ptfNew = new PointF(rf.Top, rf.Left);
         SizeF szfNew = new SizeF(rf.Height, rf.Width);
         RectangleF rfNew = new RectangleF(ptfNew, szfNew);

         return rfNew;
      }

      private PointF Rotate(PointF ptf)
      {
         if(Orientation == EOrientation.Horizontal)
            return ptf;

         return new PointF(ptf.Y, ptf.X);
      }
      #endregion // PlaneGeometry

      #region DrawingElements

      /// <summary>
      /// Whenever the control is repainted, redraw the picture of the neck.
      /// </summary>
      /// <param name="e"></param>
      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);

         using(Graphics gpx = this.CreateGraphics())
         {
            HandlePaint(gpx);
         }
      }
      #endregion // DrawingElements


      #region GraphicsOutputFormats
      /// <summary>
      /// Given an image file name, glean the format that should be used to save it.
      /// </summary>
      static public System.Drawing.Imaging.ImageFormat ImageFormatFromPath(string spath)
      {
         string sext = Path.GetExtension(spath);
         System.Drawing.Imaging.ImageFormat ifmt = GetImageFormatFromExtension(sext);

         return ifmt;
      }

      /// <summary>
      /// Given an image file extension
      /// </summary>
      /// <param name="sext"></param>
      /// <returns></returns>
      static public System.Drawing.Imaging.ImageFormat GetImageFormatFromExtension(string sext)
      {
         System.Drawing.Imaging.ImageFormat ifmt = null;
         // Path.GetExtension includes the dot. An empty or unlisted extension returns null, and a
         // null extension throws from ToLower.
         switch(sext.ToLower())
         {
            case ".bmp":
               ifmt = System.Drawing.Imaging.ImageFormat.Bmp;
               break;
            case ".emf":
               ifmt = System.Drawing.Imaging.ImageFormat.Emf;
               break;
            case ".exif":
               ifmt = System.Drawing.Imaging.ImageFormat.Exif;
               break;
            case ".gif":
               ifmt = System.Drawing.Imaging.ImageFormat.Gif;
               break;
            case ".jpeg":
            case ".jpg":
               ifmt = System.Drawing.Imaging.ImageFormat.Jpeg;
               break;
            case ".png":
               ifmt = System.Drawing.Imaging.ImageFormat.Png;
               break;
            case ".tiff":
               ifmt = System.Drawing.Imaging.ImageFormat.Tiff;
               break;
            case ".wmf":
               ifmt = System.Drawing.Imaging.ImageFormat.Wmf;
               break;
         }

         return ifmt;
      }
      #endregion GraphicsOutputFormats
      #endregion // Graphics

      #region Clicks
      /// <summary>
      /// A single click places, cycles or removes a finger at the clicked string and fret.
      /// </summary>
      void HandleMouseClick(Point ptClick)
      {
         int iString = -1;
         int iFret = -1;

         // Clicks too far from any string and fret crossing are ignored.
         if(!TransformClick(ptClick, out iString, out iFret))
            return;

         // bCtrl holds the Shift state.
         bool bCtrl = (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == Keys.Shift;

         if(iFret > 0)
         {
            // iFret counts shown fret lines from the left edge. Adding iFretStart gives the
            // absolute fret.
            int iModifiedFret = this.iFretStart + iFret;
            // if this is true, then the barre is active and we are on the low side of it
            bool bOffBarreOnEmptyPortion = this.BarreActive && iModifiedFret < this.iBarreFret;

            /* with shift on the barre fret, we remove the fingers from iString to the last string.
             */
            if(!bOffBarreOnEmptyPortion)
            {
               #region Custom Barre
               // Shift on the barre fret at string 3 or higher removes the entries from that
               // string to the last. The barre fret itself stays.
               if(this.BarreActive && iModifiedFret == this.iBarreFret && bCtrl != false && iString >= 3)
               {
                  /* since we are only here after touching a point in the active barre, we can simply
                   * wipe out the fingers.  However, the barre fret stays the same.
                   */
                  for(int i = iString; i <= this.StringCount; i++)
                  {
                     if(CurrentFingers.ContainsKey(i))
                        CurrentFingers.Remove(i);
                  }
               }
               else if(!bCtrl) // otherwise, place the finger on the fret and string that was touched
               {
                  // A new placement has no finger. Clicking the same fret above the barre again
                  // cycles the finger: none, 1, 2, 3, 4, 5, then none again.
                  int iFinger = -1;
                  int iModified = this.iFretStart + iFret;      // convert this to absolute fret number
                  FretFinger kvp;
                  // cycle the finger name when the same fret above the barre is clicked again
                  if(CurrentFingers.TryGetValue(iString, out kvp) && 
                     kvp.Fret > this.iBarreFret &&
                     kvp.Fret == iModified)
                  {
                     iFinger = kvp.Finger;
                     if(iFinger <= 0)
                        iFinger = 1;
                     else if(++iFinger > Fretboarder.FingerNamesDefault.Length)
                        iFinger = -1;
                  }

                  CurrentFingers[iString] = new FretFinger (iModified, iFinger);
               }
               #endregion // Custom Barre
            }
         }
         else
         {
            #region String Touching

            // Shift on the nut column changes nothing and raises no event.
            if(bCtrl)
               return;

            int iExistingFret = -1;
            FretFinger ffTemp;
            if(CurrentFingers.TryGetValue(iString, out ffTemp))
               iExistingFret = ffTemp.Fret;
            ffTemp = null;

            // Disambiguate the possible outcomes
            int iFretNew = -1;
            // Clicking the nut cycles the string. Without a barre: empty goes to open, open goes
            // to empty, and fretted goes to empty. With a barre: empty goes to the barre fret, a
            // fret at or above the barre goes to the barre fret, and open or below the barre goes
            // to empty.
            if(iExistingFret < 0)
               iFretNew = this.iBarreFret > 0 ? this.iBarreFret : 0;
            else if(iExistingFret != 0)
            {
               if(iExistingFret >= iBarreFret)
                  iFretNew = this.iBarreFret;
            }
            else
               iFretNew = -1;

            if(iFretNew >= 0)
               CurrentFingers[iString] = new FretFinger(iFretNew);
            else
            {
               if(CurrentFingers.ContainsKey(iString))
                  CurrentFingers.Remove(iString);
            }

            #endregion // String Touching
         }

         ForceRedraw();
         // Raised after every resolved click on the neck, including clicks that changed nothing,
         // such as Shift clicks or clicks below the barre.
         FireInteractiveChangeEvent();
      }

      /// <summary>
      /// Double click sets the barre on the clicked fret, or removes it when
      /// the barre fret or the nut is clicked.
      /// </summary>
      /// <param name="ptClick"></param>      
      void HandleMouseDoubleClick(Point ptClick)
      {
         int iString = -1;
         int iFret = -1;

         if(!TransformClick(ptClick, out iString, out iFret))
            return;

         int iNewFret = -1;

         // The nut column leaves iNewFret at -1, removing the barre. Clicking the barre fret
         // removes it as well.
         if(iFret > 0)
         {
            iFret += iFretStart;
            iNewFret = iFret >= 0 && iFret != this.BarreFret ? iFret : -1;
         }

         ChangeBarreFret(iNewFret);
         FireInteractiveChangeEvent();
      }

      /// <summary>
      /// Find the string and the fret nearest to the click.
      /// </summary>
      /// <param name="ptClick"></param>
      /// <param name="iStringClick"></param>
      /// <param name="iFretClick"></param>
      /// <returns></returns>
      bool TransformClick(Point ptClick, out int iStringClick, out int iFretClick)
      {
         iStringClick = iFretClick = -1;

         // Rotated first so the search below works in horizontal layout coordinates.
         RectangleF rfNeck = ComputeNeckRectangle();
         PointF ptfClick = new PointF((float)ptClick.X, (float)ptClick.Y);
         ptfClick = Rotate(ptfClick);       // bring the click into the horizontal layout coordinates.

         // With AutoFret, the search includes the line at the far end of the neck. Index 0 is the
         // left edge.
         List<PointF> lstFret = FretPositions(rfNeck, AutoFret);
         PointF ptfNearestClick = new PointF(-1, -1);

         #region LocationSearchForOptimalFix

         #region HorizontalSearch
         float fMinDistHoriz = float.MaxValue;        // working minimums
         int iFretClosest = -1;                       // fret number of closest point
         
         /************** FRET SEARCH ALGORITHM ***************/
         int i;
         PointF ptfTest;    // a local test locus 
         for(i = 0; i < lstFret.Count; i++)
         {
            ptfTest = lstFret[i];

            // only the distance along the neck matters for the fret
            float fDist = Math.Abs(ptfTest.X - ptfClick.X);
            if(fDist < fMinDistHoriz)
            {
               fMinDistHoriz = fDist;
               iFretClosest = i;
               ptfNearestClick.X = ptfTest.X;            // minimum x-distal point
            }
         }
         /************** FRET SEARCH ALGORITHM ***************/
         #endregion // HorizontalSearch

         #region VerticalSearch
         float fStringHeight = StringHeight(rfNeck);
         float fMinDistVert = float.MaxValue;        // working minimums
         int iStringClosest = -1;                       // string number of closest point
         /************** STRING SEARCH ALGORITHM ***************/
         for(i = 0; i < StringCount; i++)
         {
            float fYcoordHere = rfNeck.Top + i * fStringHeight;
            float fDist = Math.Abs(fYcoordHere - ptfClick.Y);
            if(fDist < fMinDistVert)
            {
               fMinDistVert = fDist;
               // In vertical orientation the string numbers run the other way.
               iStringClosest = Orientation == EOrientation.Horizontal ? i + 1 : StringCount - i;
               ptfNearestClick.Y = fYcoordHere;            // minimum y-distal point
            }
         }
         #endregion // VerticalSearch
         #region NegativeSearchResults
         if(iFretClosest < 0 || iStringClosest < 0)
            return false;

         #endregion // NegativeSearchResults

         /************** STRING SEARCH ALGORITHM ***************/
         #endregion // LocationSearchForOptimalFix

         #region Gausian distance between the closest fret and the click

         float fDistance = GaussianDistance(ptfClick, ptfNearestClick);
         PointF ptfZero = new PointF(0, 0);
         PointF ptfOther = new PointF(this.Width, this.Height);
         ptfOther = Rotate(ptfOther);
         float fDistMax = GaussianDistance(ptfZero, ptfOther);
         float fPct = fDistance/fDistMax;     // the distance relative to the control diagonal
         #endregion // Gausian distance between the closest fret and the click

         iStringClick = iStringClosest;
         iFretClick = iFretClosest;

         // Accepted only when the nearest fret-line and string crossing is closer than 10 percent
         // (fNeckRatioMin) of the control diagonal. For 169 x 188, that is about 25.3 pixels of
         // 252.8. The outputs are set even when the click is refused.
         bool bSuccess = fPct < fNeckRatioMin;
         return bSuccess;
      }

      /// <summary>
      /// Once the double click time has elapsed, resolve the click as single or double:
      /// it is double when a second click came within the double click rectangle
      /// of the first one.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void tmrClick_Tick(object sender, EventArgs e)
      {
         // Elapsed time is counted in timer intervals, not measured.
         this.cMsClick += tmrClick.Interval;

         if(cMsClick < SystemInformation.DoubleClickTime)
            return;

         // turn tick events off and handle the click
         tmrClick.Stop();
         // Exactly one of the two handlers runs per resolved click sequence, then the state is
         // reset for the next one.
         if(this.bDoubleClick)
            HandleMouseDoubleClick(ptClickLast);   // restored from cached location
         else
            HandleMouseClick(ptClickLast);

         this.bFirstClick = true;
         this.bDoubleClick = false;
         this.ptClickLast = new Point(-1, -1);
         this.cMsClick = 0;
         this.rClickLast = new Rectangle(0, 0, 0, 0);
      }

      private void HandleMouseDown(MouseEventArgs e)
      {
         // Every press updates the location. A double click, or a second press outside the
         // double-click area, therefore acts at the latest press.
         this.ptClickLast = e.Location;

         if(bFirstClick)
         {
            // record the state (time, position) of the click
            bFirstClick = false;
            this.rClickLast = new Rectangle(e.X - SystemInformation.DoubleClickSize.Width/2, e.Y - SystemInformation.DoubleClickSize.Height/2,
                                      SystemInformation.DoubleClickSize.Width, SystemInformation.DoubleClickSize.Height);
            cMsClick = 0;
            tmrClick.Start();
         }
         else
         {
            // if the second click is in time and in this rectangle, then it's a double click
            if(this.rClickLast.Contains(e.Location) && this.cMsClick < SystemInformation.DoubleClickTime)
               this.bDoubleClick = true;
         }
      }

      /// <summary>
      /// Euclidean distance: (0,0) to (3,4) gives 5.
      /// </summary>
      float GaussianDistance(PointF pt1, PointF pt2)
      {
         float fResult = 0;

         float diff = Math.Abs(pt1.X - pt2.X);
         fResult += diff * diff;

         diff = Math.Abs(pt1.Y - pt2.Y);
         fResult += diff * diff;

         fResult = (float)Math.Sqrt(fResult);
         return fResult;
      }
      #endregion // Clicks

      #region UserDrawing
      /// <summary>
      /// Draw the unique color of the neck.  (Note that this may be different
      /// from the background, so it's easier to see where the edges are.)
      /// </summary>
      /// <param name="g"></param>
      /// <param name="rfNeck"></param>
      private void DrawNeck(Graphics g, RectangleF rfNeck)
      {
         RectangleF rfNeckOriented = Rotate(rfNeck);
         using(Brush bsh = new SolidBrush(this.clrNeck))
            g.FillRectangle(bsh, rfNeckOriented);
      }


      /// <summary>
      /// Fret lines are spaced by the ratios and scaled so FretsShown spaces fill the neck. For
      /// example, 4 frets on width 135.2 give offsets 0, 36.8, 71.5 and 104.3, plus 135.2 with
      /// bExtra.
      /// </summary>
      private List<PointF> FretPositions(RectangleF rfNeck, bool bExtra = false)
      {
         // Total the number of fret lengths iFretsShown
         float fNeckLength = rfNeck.Width;
         float fRatioSum = FretRatioSum(FretsShown);
         float factor = fNeckLength/fRatioSum;

         float fPos = 0;
         List<PointF> lstPtFret = new List<PointF>();
         int iEnd = FretsShown + (bExtra ? 1 : 0);
         for(int i = 0; i < iEnd; i++)
         {
            PointF pt = new PointF(rfNeck.Left + fPos*factor, rfNeck.Top);
            lstPtFret.Add(pt);

            fPos += ListFretRatios[i];
         }
         return lstPtFret;
      }

      private float StringHeight(RectangleF rfNeck)
      {
         // Strings run from the top edge to the bottom edge. For example, six strings on a neck
         // 33.8 high are 6.76 apart.
         return rfNeck.Height / (StringCount - 1);         // this is the distance between strings in pixels
      }

      private void DrawFrets(Graphics g, RectangleF rfNeck, List<PointF> lstPtFret)
      {
         using(Brush brsh = new SolidBrush(this.clrLine))
         {
            Pen penFrets = new Pen(brsh, FretPenWidth * 3);
            using(Pen pen = new Pen(brsh, FretPenWidth))
            {
               // The first line is drawn at three times the pen width only when the view starts at
               // the nut.
               bool bFirst = this.StartingFret == 0;    // the nut is shown when we are handling fret zero
               foreach(PointF ptLeft in lstPtFret)
               {
                  // horiz->horiz doesn't do anything,
                  // horiz->vert mirrors the point on the diagonal
                  PointF pt1 = Rotate(ptLeft);
                  PointF pt2 = Rotate(new PointF(ptLeft.X, ptLeft.Y + rfNeck.Height));
                  g.DrawLine(bFirst ? penFrets : pen, pt1, pt2);
                  bFirst = false;
               }
            }
            penFrets.Dispose();
         }
      }

      /// <summary>
      /// Draws the strings with equal spacing, as many as the instrument has.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="rfNeck"></param>
      private void DrawStrings(Graphics g, RectangleF rfNeck)
      {
         float fStringHeight = StringHeight (rfNeck);

         using(Brush brsh = new SolidBrush(this.clrLine))
         {
            using(Pen pen = new Pen(brsh, FretPenWidth))
            {
               for(int i = 0; i < StringCount; i++)
               {
                  float fDiff = fStringHeight*i;
                  PointF pt1 = new PointF(rfNeck.Left, rfNeck.Top + fDiff);
                  PointF pt2 = new PointF(rfNeck.Left + rfNeck.Width, rfNeck.Top + fDiff);
                  pt1 = Rotate(pt1);
                  pt2 = Rotate(pt2);
                  g.DrawLine(pen, pt1, pt2);
               }
            }
         }
      }


      /// <summary>
      /// The finger text colour is the finger colour with its RGB bits flipped: the default blue
      /// 0xFF0000FF gives yellow 0xFFFFFF00.
      /// </summary>
      private Color ComputeFingerTextColor()
      {
         /* The finger names are drawn in the inverted finger color, so they
          * contrast with the finger mark.
          */
         Color clrFontFinger = Color.FromArgb(this.FingerColor.ToArgb() ^ 0xffffff);   // invert the RGB, keep the alpha
         return clrFontFinger;
      }

      /// <summary>
      /// Draw a mark for each fretted finger in the shown fret range, with the finger name on it.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="rfNeck"></param>
      /// <param name="lstFret"></param>
      private void DrawFingers(Graphics g, RectangleF rfNeck, List<PointF> lstFret)
      {
         if(this.CurrentFingers.Count == 0)
            return;

         if(fntFinger == null)
            SetFingerFont();

         float fStringHeight = StringHeight(rfNeck);
         // Earlier point minus later point, so this value is negative. The X adjustment below then
         // centres the mark half the last fret spacing to the left of fret line iFret.
         float fFretLength = lstFret[lstFret.Count - 2].X - lstFret[lstFret.Count - 1].X;
         float fFretLengthHalf = fFretLength/2;
         float height = (float)rfNeck.Height;
         float width = lstFret.Count;
         height /= width;
         // The mark diameter is 90 percent of the smaller of two sizes: neck height per fret
         // point, and string spacing. For example, 33.8 over 4 points gives 7.6 and six strings
         // give 6.08, so 6.08 is used.
         height *= 0.9f;
         float f1 = fStringHeight *0.9f;
         if(height > f1)
            height = f1;
         
         
         Color clrText = ComputeFingerTextColor();
         using(Brush brshFinger = new SolidBrush(this.FingerColor))
         {
            using(Brush brshText = new SolidBrush(clrText))
            {

               foreach(int iString in CurrentFingers.Keys)
               {
                  if(iString < 1 || iString > this.CurrentInstrument.StringCount)
                     continue;

                  FretFinger kvpFretFinger = CurrentFingers[iString];
                  int iFret = kvpFretFinger.Fret;
                  // Only frets inside the shown range are drawn. Open strings and frets at or
                  // below StartingFret get no mark.
                  if(iFret <= StartingFret)
                     continue;
                  if(iFret < 1)
                     continue;
                  if(iFret > (StartingFret + FretsShown))
                     continue;

                  iFret -= StartingFret;  // gives one-relative fret on the active fretboard
                  if(lstFret.Count <= iFret)
                     continue;

                  PointF pt = lstFret[iFret];
                  int iOrientString = iString;
                  // Vertical orientation reverses the string order to match TransformClick.
                  if(Orientation == EOrientation.Vertical)
                     iOrientString = StringCount + 1 - iString;

                  pt.Y += (fStringHeight*(iOrientString - 1)) - height /2;   
                  pt.X -= height / 2 - fFretLengthHalf;

                  SizeF sz = new SizeF(height, height);
                  RectangleF rf = new RectangleF(pt, sz);
                  rf = Rotate(rf);
                  g.FillEllipse(brshFinger, rf);

                  // draw the letter for the finger on the ellipse, if the finger is valid
                  if(IsValidFinger(kvpFretFinger.Finger))
                  {
                     string sFingerName = GetFingerName(kvpFretFinger.Finger);
                     StringFormat sfmt = new StringFormat();
                     sfmt.LineAlignment = StringAlignment.Center;
                     sfmt.Alignment = StringAlignment.Center;

                     DrawText(g, brshText, sFingerName, rf, sfmt, fntFinger);
                  }
               }
            }
         }
      }

      /// <summary>
      /// Write the title centered above the fret area
      /// </summary>
      /// <param name="g"></param>
      /// <param name="rfNeck"></param>
      private void DrawTitle(Graphics g, RectangleF rfNeck)
      {
         if(string.IsNullOrEmpty(this.Title))
            return;

         // The Foreground Color is the font color
         using(Brush brsh = new SolidBrush(this.ForeColor))
         {
            SizeF sfTitle = g.MeasureString(this.Title, this.Font);

            RectangleF rfNeckOriented = Rotate(rfNeck);
            StringFormat sfmt = new StringFormat();
            sfmt.Alignment |= StringAlignment.Center;
            sfmt.LineAlignment |= StringAlignment.Center;
            RectangleF rfTitle;
            if(this.Orientation == EOrientation.Horizontal)
            {
               // Centred over the neck, two text heights above it, and kept inside the top edge
               // below.
               PointF ptTitle = new PointF(rfNeckOriented.X + rfNeckOriented.Width / 2 - sfTitle.Width / 2,
                                                 rfNeckOriented.Y - sfTitle.Height*2);
               rfTitle = new RectangleF(ptTitle, sfTitle);
            }
            else
            {
               PointF ptTitle = new PointF(rfNeckOriented.X + rfNeckOriented.Width / 2 - sfTitle.Width / 2,
                                                 rfNeckOriented.Y - sfTitle.Height*2);
               rfTitle = new RectangleF(ptTitle, sfTitle);
            }

            // don't leave the control
            if(rfTitle.Y < 0)
               rfTitle.Y = 0;

            DrawText(g, brsh, this.Title, rfTitle, sfmt);
         }


      }

      private void DrawText(Graphics g, Brush brsh, string sText, RectangleF rfText, StringFormat sfmt = null, Font fntUse = null)
      {
         // Null or empty text draws nothing.
         if(string.IsNullOrEmpty(sText))
            sText = string.Empty;

         if(sfmt == null)
            sfmt = new StringFormat();
         if(fntUse == null)
            fntUse = this.Font;

         g.DrawString(sText, fntUse, brsh, rfText, sfmt);
      }

      /// <summary>
      /// Return the number of strings covered by this barre
      /// count left to right starting at 1.
      /// </summary>
      /// <returns></returns>
      private int GetBarreWidth()
      {
         // Counts from string 1 up to the highest string with a fret above 0. With no such string
         // the result is 0.
         if(BarreFret <= 0)
            return -1;

         if(this.BarreFret <= this.StartingFret)
            return -1;

         // go down to the last string that has a fret assigned to it
         int cStrings = this.StringCount;
         for(; cStrings > 0; cStrings--)
         {
            FretFinger kvp;
            if(CurrentFingers.TryGetValue(cStrings, out kvp) && kvp.Fret > 0)
               break;
         }
         return cStrings;
      }

      private void DrawBarre(Graphics g, RectangleF rfNeck, List<PointF> lstFret)
      {
         // Nothing is drawn without a barre, or when the barre lies at or left of the first shown
         // fret.
         if(this.BarreFret <= 0)
            return;
      
         if(this.BarreFret <= this.StartingFret)
            return;

         int iBarreHere = this.BarreFret - this.StartingFret;
         if(iBarreHere >= lstFret.Count)
            return;

         PointF ptBarre = lstFret[iBarreHere];
         PointF ptBarreLeft = new PointF(0, ptBarre.Y);
         if(iBarreHere > 0)
            ptBarreLeft = lstFret[iBarreHere - 1];

         // The barre sits three quarters of the way from the barre line back toward the previous
         // line.
         PointF ptBarrePos = new PointF (ptBarre.X - (ptBarre.X - ptBarreLeft.X)*0.75f,
                                               ptBarre.Y);
         
         // the barre extends a little beyond the outer strings
         float fBarreHeightExtra = rfNeck.Height / 12;
         float fBarreWidth = Math.Abs(ptBarre.X - ptBarreLeft.X) * Fretboarder.fNeckRatioMin;
         using(Brush brsh = new SolidBrush(this.clrBarre))
         {

            float fBarreHeight = rfNeck.Height;
            float fStringHeight = fBarreHeight / this.StringCount;
            fStringHeight *= GetBarreWidth();
            float fbhc = Orientation == EOrientation.Horizontal ? 0 : fBarreHeight - fStringHeight;
            // The bar is anchored at string 1's edge, the bottom in vertical layout and the top
            // in horizontal layout. It covers GetBarreWidth spacings of neck
            // height / StringCount and reaches one twelfth of the neck height past each end.
            PointF ptRect = new PointF (ptBarrePos.X, ptBarrePos.Y +fbhc - fBarreHeightExtra);
            SizeF sz = new SizeF (fBarreWidth, fStringHeight + fBarreHeightExtra*2);
            RectangleF rfBarre = new RectangleF (ptRect, sz);
            rfBarre = Rotate(rfBarre);
            g.FillRectangle(brsh, rfBarre);
         }
      }

      /// <summary>
      /// Labels appear at the bottom of the fret- parallel to "x"-axis of the fretboard
      /// </summary>
      /// <param name="g"></param>
      /// <param name="rfNeck"></param>
      private void DrawLabels(Graphics g, RectangleF rfNeck, List<PointF> lstFret)
      {
         using(Brush brsh = new SolidBrush(this.ForeColor))
         {
            // Labels start at StartingFret and increase by one per drawn line. The spaces pad the
            // measured width.
            int iFret = StartingFret;
            foreach(PointF pt in lstFret)
            {
               float fOffsetHeight = Orientation == EOrientation.Horizontal ? rfNeck.Height : rfNeck.Height;
               PointF ptLabel = new PointF(pt.X, pt.Y + fOffsetHeight);
               string s = string.Format(" {0} ", iFret++);
               SizeF sz = g.MeasureString(s, this.Font);

               ptLabel.X -= sz.Width / 2;

               RectangleF rfLabel = new RectangleF (ptLabel, sz);
               rfLabel = Rotate(rfLabel);

               // keep the measured text size in either orientation
               rfLabel = new RectangleF (rfLabel.Location, sz);
               DrawText(g, brsh, s, rfLabel);
            }
         }
      }

      /// <summary>
      /// Using the tuning of the string and its assigned fret,
      /// present the name of the note. "X" when the string is not played.
      /// </summary>
      /// <param name="iString"></param>
      /// <returns></returns>
      private string GetNote(int iString)
      {
         // "X" for an out-of-range string or a string without an entry.
         if(iString < 1 || iString > StringCount)
            return "X";

         int ifret = -1;
         if(!CurrentFingers.ContainsKey(iString))
            return "X";

         ifret = CurrentFingers[iString].Fret;

         // this is of type "KeyMusic.Note"; the current list runs in note-value order (A = 1), so its value gives its name
         Note nte = currentInstrument.TuningNotes[iString - 1];      // index is zero-relative, but string number is 1 relative
         int iIndex = nte.Value - 1;

         // Each fret adds one step, and the index wraps. For example, with 12 names, index 7 at
         // fret 7 gives 2.
         iIndex += ifret;
         if(iIndex >= ListNoteNames.Count)
            iIndex %= ListNoteNames.Count;

         return ListNoteNames[iIndex];
      }

      /// <summary>
      /// Draw the note name of each string beside the nut. Only drawn when
      /// there is a fingering or a barre.
      /// </summary>
      /// <param name="g"></param>
      /// <param name="rfNeck"></param>
      private void DrawNotes(Graphics g, RectangleF rfNeck)
      {
         // Nothing is drawn without fingers or a barre.
         if(CurrentFingers.Count < 1 && !this.BarreActive)
            return;

         float fStringHeight = StringHeight(rfNeck);
         RectangleF rfNeckOriented = Rotate(rfNeck);
         using(Brush brsh = new SolidBrush(this.ForeColor))
         {
            StringFormat sfmt = new StringFormat();

            sfmt.Alignment |= StringAlignment.Center;
            sfmt.LineAlignment |= StringAlignment.Center;

            Font fntCurrent = this.Font;
            // If "Bb" is wider than the string spacing, the font is shrunk in proportion. For
            // example, 10 points, 20 pixels wide, with a spacing of 15 gives 7.5 points. Only that
            // shrunk font is disposed at the end, never the control font.
            float fWidthNote = g.MeasureString("Bb", this.Font).Width;
            bool bAdjusted = fWidthNote > fStringHeight;       // check width
            if(bAdjusted)
            {
              float  f = this.Font.Size*(fStringHeight/fWidthNote);
              fntCurrent  = new Font(this.Font.FontFamily, f);
            }

            for(int iLabel = 1; iLabel <= StringCount; iLabel++)
            {
               string sLabel = GetNote(iLabel);
               SizeF sz = g.MeasureString(sLabel, fntCurrent);

               PointF pt;
               // Horizontal: centred in the margin left of the neck, beside each string. Vertical:
               // below the neck, with strings in reverse order.
               if(this.Orientation == EOrientation.Horizontal)
               {
                  pt = new PointF(rfNeckOriented.X / 2 - sz.Width / 2,
                                      rfNeckOriented.Y + fStringHeight * (iLabel - 1) - sz.Height / 2);
               }
               else
               {
                  pt = new PointF(rfNeckOriented.X + (fStringHeight * (StringCount - iLabel) - sz.Width / 2),
                                       rfNeckOriented.Y + rfNeckOriented.Height);

               }

               RectangleF rf = new RectangleF(pt, sz);
               DrawText(g, brsh, sLabel, rf, sfmt, fntCurrent);
            }

            if(bAdjusted)
            {
               fntCurrent.Dispose();
               fntCurrent = null;
            }
         }
      }
      #endregion // UserDrawing

      #region MethodsThatUseThings

      /// <summary>
      /// Draw the whole diagram on the given graphics.
      /// </summary>
      /// <param name="g"></param>
      private void HandlePaint(Graphics g)
      {
         // The neck and fret positions are computed once and shared. The drawing order decides
         // what lies on top: fingers over the barre, text last.
         RectangleF rfNeck = ComputeNeckRectangle();     // preprocess

         List<PointF> lstFret = FretPositions(rfNeck);

         DrawNeck(g, rfNeck);
         DrawFrets(g, rfNeck, lstFret);
         DrawStrings(g, rfNeck);
         DrawBarre(g, rfNeck, lstFret);
         DrawFingers(g, rfNeck, lstFret);
         DrawNotes(g, rfNeck);
         DrawLabels(g, rfNeck, lstFret);
         DrawTitle(g, rfNeck);
      }
      #endregion // MethodsThatUseThings
   }
}
