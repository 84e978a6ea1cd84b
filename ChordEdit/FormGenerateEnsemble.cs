/*
 * Shows a dialog that, once the user picks an existing folder, writes the ensemble's XML file
 * there and then saves one PNG per chord fingering under root and chord-name subfolders. Each
 * fingering is drawn on the fretboard control and captured from it. EnumerateChords supplies the
 * fingerings lazily, so database reads are interleaved with drawing and saving. HandleRun calls
 * Application.DoEvents after each chord, and the Run/Stop button, the checkbox and form closing
 * only set the Continue and DisplayChords flags that the loop checks. The form closes itself when
 * a run ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Fretboarder;
using FrettedInstrument;

namespace ChordEdit
  {
  public partial class FormGenerateEnsemble : Form
    {
    #region Construct

    /// <summary>
    /// ImageParameters is a clone of the last FormCloneSizer settings when any exist; otherwise it
    /// stays null and RefreshFrettedChord falls back to fixed vertical defaults.
    /// </summary>
    public FormGenerateEnsemble(
          Instrument currentInstrument,
          XChordDatabase xchd
          )
      {
      Instrument  = currentInstrument;
      Database  = xchd;
      IsRunning   = false;
      Continue    = true;
      SizeImage   = new Size(300, 420);
      DisplayChords = true;

      InitializeComponent();

      Ensemble    = new ChordImageEnsemble();
      Ensemble.Create();

      if (FormCloneSizer.LastParameters != null)
        ImageParameters = FormCloneSizer.LastParameters.Clone();
      }

    #endregion // Construct

    #region Construct Attributes

    FormCloneSizer.CloneParameters ImageParameters;
    /// <summary>
    /// While above zero, ckbxShow_CheckedChanged ignores events, so HandleActivation can set
    /// Checked without flipping DisplayChords.
    /// </summary>
    int cEventNest;

    #endregion // Construct Attributes

    #region Properties

    XChordDatabase Database
      {
      get;
      set;
      }

    Instrument Instrument
      {
      get;
      set;
      }

    Size SizeImage
      {
      get;
      set;
      }

    /// <summary>
    /// Captured in HandleLoad; ToggleImageLocation returns the image here when chords are
    /// displayed.
    /// </summary>
    Point LocationImage
      {
      get;
      set;
      }

    bool IsRunning
      {
      get;
      set;      
      }

    /// <summary>
    /// Cleared by a Stop click or by form closing, and read by the loop after each saved chord.
    /// </summary>
    bool Continue
      {
      get;
      set;      
      }

    bool DisplayChords
      {
      get;
      set;      
      }

    ChordImageEnsemble Ensemble
      {
      get;
      set;      
      }

    /// <summary>
    /// Pairs one fingering with the root note and chord type it was listed under.
    /// </summary>
    public class ChordTuple : Tuple<string, string, FrettedChord>
      {
      #region Properties

      public string     RootNote             { get { return Item1; } }
      public string     ChordType            { get { return Item2; } }
      public FrettedChord Chord              { get { return Item3; } }

      #endregion // Properties

      #region Construction

      public ChordTuple(string sRoot, string sType, FrettedChord fchd) 
        : base (sRoot, sType, fchd)
        {
        }

      #endregion // Construction

      } // ChordTuple: Tuple<string, string, FrettedChord>
      

    #endregion // Properties

    #region Utility

    /// <summary>
    /// Builds one regex character class from the escaped invalid file-name and path characters,
    /// then replaces each match, so "G/B" becomes "G!B".
    /// </summary>
    public static string RemoveIllegalFileNameChars(string sInput, string replacement = "!")
      {
      string sInvalid   = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
      var invalidRegStr = string.Format(@"[{0}]", Regex.Escape(sInvalid));
      var regex         = new Regex(invalidRegStr);
      string sReplaced  = regex.Replace(sInput, replacement);
        
      return sReplaced;
      }

    #endregion // Utility

    #region Event Handlers

    /// <summary>
    /// The window is sized and the fretboard configured before the image location is recorded, so
    /// the stored point is the one RefreshFrettedChord restores.
    /// </summary>
    void HandleLoad()
      {
      RefreshWindowSize();
      RefreshFrettedChord();

      LocationImage = fbImage.Location;

      cEventNest++;

      HandleActivation();

      cEventNest--;
      }

    void RefreshWindowSize()
      {
      // Height is the frame size, plus the image's top offset, plus SizeImage height, plus 30 of
      // padding; a 39-pixel frame, top 317 and height 420 give 806.
      int iHeight = Height - ClientRectangle.Height;  // Border
      iHeight    += fbImage.Top;                      // Vertical offset of fretboarder chord image.
      iHeight    += SizeImage.Height;                 // Fretboarder chord image height.
      iHeight    += 30;                               // Padding
      Height      = iHeight;
      }

    /// <summary>
    /// When chords are hidden, the control is moved one form width to the right, outside the client
    /// area.
    /// </summary>
    void ToggleImageLocation()
      {
      Point ptLocation = LocationImage;

      if (!DisplayChords)
        ptLocation.X = Width + LocationImage.X;

      fbImage.Location = ptLocation;
      }

    void HandleActivation()
      {
      butnRun.Enabled     = Directory.Exists(tbxFolder.Text);
      ckbxShow.Checked    = DisplayChords;
      }


    /// <summary>
    /// DoEvents in the loop lets this method run again on a Stop click; that call only clears
    /// Continue, and the running loop exits at its next check.
    /// </summary>
    void HandleRun()
      {
      if (IsRunning)
        {
        Continue = false;
        return;
        }

      // The remembered visibility lets the loop notice checkbox changes made during a run.
      bool bCurrentVisibility = fbImage.Visible = DisplayChords;

      #region Check Destinaion Folder

      string sDir = tbxFolder.Text;

      if (!Directory.Exists(sDir))
        return;
        
      #endregion // Check Destinaion Folder

      string sError     = null;   // null indicates no error condition

      #region Init

      butnRun.Text      = "Stop";
      IsRunning         = true;
      // Sentinel values differ from any real root or type, so the first chord always resets the
      // file counter to 1.
      string sRootPrev  = "XXXXXX";
      string sTypePrev  = "XXXXXX";

      string sPathFileName;
      int iChordCount;
      int iFileCount;
      
      #endregion // Init

      #region Generate

      try
        {
        #region Write Ensemble File

        // The ensemble file goes in the top-level folder and replaces any earlier one; a failed
        // save throws so the catch reports sError.
        sPathFileName = Path.Combine(sDir, Ensemble.FileName);

        if (File.Exists(sPathFileName))       // Delete previous file.
          File.Delete(sPathFileName);

        if (!Ensemble.Save(sPathFileName, out sError))
          throw new ApplicationException("unable to generate ensemble XML file.");

        #endregion // Write Ensemble File

        iChordCount = 0;
        iFileCount  = 0;
        foreach (ChordTuple ct in EnumerateChords())
          {
          #region Set Image Visibility

          // DisplayChords can change mid-run through the checkbox, which is processed during
          // DoEvents.
          if (bCurrentVisibility != DisplayChords)
            {
            fbImage.Visible = DisplayChords;
            bCurrentVisibility = DisplayChords;

            ToggleImageLocation();
            fbImage.Refresh();
            }

          #endregion

          #region Generate Chord Name Variables
          
          string sRootCurrent = ct.RootNote;
          string sTypeCurrent = ct.ChordType;
          string sChordName   = sRootCurrent + sTypeCurrent;

          // All fingerings of one root and type arrive together, so the counter restarts at 1 for
          // each chord folder.
          if ((sRootCurrent != sRootPrev) || (sTypeCurrent != sTypePrev))
            {
            sRootPrev   = sRootCurrent;
            sTypePrev   = sTypeCurrent;
            iFileCount  = 1;
            }
          else
            {
            iFileCount++;
            }
          #endregion // Generate Chord Name
          

          #region Generate Image

          // The adapter puts the chord on fbImage; RefreshFrettedChord then reapplies size and
          // colours before the repaint.
          FrettedChordAdapter fchdAdp = new FrettedChordAdapter(Instrument, fbImage);
          fchdAdp.SetChord(ct.Chord);

          RefreshFrettedChord();
          fbImage.Refresh();
          Refresh();

          #endregion // Generate Image

          #region Create Destination Directory

          // Files are laid out as folder, then root, then root plus type, then a number, e.g. G,
          // then Gm7, then 003.png.
          sPathFileName = sDir;
          sPathFileName = Path.Combine(sPathFileName, RemoveIllegalFileNameChars(sRootCurrent, "!"));   // Create Root Diretory

          if (!CreateDirectoryIfNecessary(sPathFileName))
            {
            sError = "Unable to create note directory/folder: " + sRootCurrent;
            break;
            }

          sPathFileName = Path.Combine(sPathFileName, RemoveIllegalFileNameChars(sChordName, "!"));     // Create Chord Name Directory

          if (!CreateDirectoryIfNecessary(sPathFileName))
            {
            sError = "Unable to create chord type directory/folder: " + sTypeCurrent;
            break;
            }

          #endregion // Create Destination Directory

          #region Save Chord Image

          // D3 pads to three digits; the 100-fingering cap keeps the highest name at 100.png.
          string sChordNum = iFileCount.ToString("D3") + ".png";
          string sPathFileNameChordNum = Path.Combine(sPathFileName, RemoveIllegalFileNameChars(sChordNum, "!"));

          if (File.Exists(sPathFileNameChordNum))
            File.Delete(sPathFileNameChordNum);

          // SaveChordImage shows its own message, so breaking with sError still null avoids a
          // second box.
          bool bSucceeded = SaveChordImage(sPathFileNameChordNum);

          if (!bSucceeded)
            break;

          #endregion // Save Chord Image


          // The count is incremented before it is shown, so it includes the chord just saved.
          tbxProgress.Text  = string.Format("{0} chords generated. Working on ({1}, {2}).", ++iChordCount, sRootCurrent, sTypeCurrent);
          // Pumps pending messages so Stop, the checkbox and closing can act between chords.
          Application.DoEvents();

          if (!Continue)
            {
            sError = "Operation canceled.";
            break;
            }
          }
        }
      catch (Exception ex)
        {
        sError = ex.Message;
        }
      #endregion // Generate

      #region Cleanup

      // The form closes after every run, whether it finished, failed or was cancelled.
      if (sError != null)
        MessageBox.Show(this, sError, "Error Generating Images");

      butnRun.Text      = "Run";
      IsRunning         = false;

      Close();

      #endregion // Cleanup
      }

    #endregion // Event Handlers

    #region Methods

    /// <summary>
    /// Any exception from CreateDirectory is reported as false rather than thrown.
    /// </summary>
    bool CreateDirectoryIfNecessary(string sDir)
      {
      if (Directory.Exists(sDir))
        return true;
      
      try
        {
        Directory.CreateDirectory(sDir);
        return true;
        }
      catch 
        {
        return false;
        }
      }

    /// <summary>
    /// The control is hidden and parked at twice the form width while layout properties change,
    /// then put back at its earlier location. It always ends visible, so the hidden-chords state is
    /// kept by the off-screen location ToggleImageLocation set.
    /// </summary>
    void RefreshFrettedChord()
      {
      #region Save Original Settings

      Point ptLocation = fbImage.Location;

      fbImage.Visible   = false;
      fbImage.Location  = new Point(Width*2, 0);

      #endregion // Save Original Settings
  
      #region Set Fretboard Settings
  

      // Without saved parameters, a vertical neck of SizeImage size on white is used; otherwise
      // the stored orientation, size and colours apply, with a transparent background if
      // requested.
      if (ImageParameters == null)
        {
        fbImage.Orientation       = Fretboarder.Fretboarder.EOrientation.Vertical;
        fbImage.NeckAspect        = 0.63f;
        fbImage.BoardFillPercent  = 60;
        fbImage.Width             = SizeImage.Width;
        fbImage.Height            = SizeImage.Height;

        fbImage.NeckColor         = Color.White;
        fbImage.BackColor         = Color.Transparent;
        }
      else
        {
        fbImage.Orientation       = ImageParameters.Orientation;
        fbImage.NeckAspect        = ImageParameters.NeckAspectOriginal;
        fbImage.BoardFillPercent  = (int) ImageParameters.BoardFillPercentOriginal;
        fbImage.Width             = (int) ImageParameters.SizeDesired.Width;
        fbImage.Height            = (int) ImageParameters.SizeDesired.Height;

        fbImage.NeckColor         = ImageParameters.StoredVisibileParameters.NeckColor;
        fbImage.BackColor         = ImageParameters.TransparentBackground ? Color.Transparent : ImageParameters.StoredVisibileParameters.BackColor;
        }
      #endregion // Set Fretboard Settings

      #region Restore Original Settings

      fbImage.Location  = ptLocation;
      fbImage.Visible   = true;

      #endregion // Restore Original Settings
      }

    /// <summary>
    /// Reports failure with a message box and returns false; true means the PNG was written.
    /// </summary>
    bool SaveChordImage(string sPathFileName)
      {
      string sError         = null;
      
      try
        {
        // Create the PNG.
        ImageFormat imgFormat   = ImageFormat.Png;
        
        using (Bitmap b = fbImage.CreateGraphImage(false))
          {
          using (Image img = new Bitmap(fbImage.Width, fbImage.Height))
            {
            // The graph is aligned to the bottom-right of a control-sized canvas; a 300x420
            // control with a 280x400 graph places it at (20, 20).
            int idxLeft = img.Width - b.Width;
            int idxTop  = img.Height - b.Height;
            Rectangle rect = new Rectangle(idxLeft, idxTop, b.Width, b.Height);

            using (Graphics g = Graphics.FromImage(img))
              {
              using (var brushTransparent = new SolidBrush(Color.Transparent))
                {
                g.FillRectangle(brushTransparent, 0, 0, img.Width, img.Height);    
                g.DrawImage(b, rect);
                }
              }

            img.Save(sPathFileName, imgFormat);
            }
          }
        }
      catch (Exception exc)
        {
        sError = exc.Message;
        }

      if (sError != null)
        MessageBox.Show(this, sError, "Error Saving Image");

      return sError == null;
      }

    /// <summary>
    /// Yields nothing when Database is null; notes form the outer loop and chord types the inner
    /// one, and lists that convert to null are skipped.
    /// </summary>
    IEnumerable<ChordTuple> EnumerateChords()
      {
      if (Database != null)
        {
        foreach (string sRoot in Ensemble.AllNotes)
          {
          foreach (string sType in Ensemble.AllChordTypes)
            {
            XChordList xcl    = Database.GetChordList(sType, sRoot);

            xcl.QualitySort();
            List<FrettedChord> lstfchd = xcl.Convert();

            if (lstfchd != null)
              {
              int iCount = 0;

              foreach (FrettedChord fchd in lstfchd)
                {
                ChordTuple ct = new ChordTuple(sRoot, sType, fchd);
                yield return ct;

                // At most 100 fingerings are yielded per root and type, after quality sorting.
                if (++iCount >= 100)  // Reasonable limit
                  break;
                }
              }
            }
          }
        }
      }

    #endregion // Methods

    #region Callbacks

    private void FormGenerateEnsemble_Load(object sender, EventArgs e)
      {
      HandleLoad();
      }

    /// <summary>
    /// The text is cleared first, so cancelling leaves Run disabled; a valid choice disables this
    /// button, fixing the folder.
    /// </summary>
    private void butnFolder_Click(object sender, EventArgs e)
      {
      tbxFolder.Text = string.Empty;

      using (var dlg = new FolderBrowserDialog())
        {
        dlg.Description           = "Choose top level folder for expansion";
        dlg.ShowNewFolderButton   = true;
        
        if (dlg.ShowDialog(this) == DialogResult.OK)
          {
          if (!Directory.Exists(dlg.SelectedPath))
            return;

          tbxFolder.Text            = dlg.SelectedPath;
          butnFolder.Enabled        = false;
          }
        }

      HandleActivation();
      }

    private void butnRun_Click(object sender, EventArgs e)
      {
      HandleRun();
      }

    private void ckbxShow_CheckedChanged(object sender, EventArgs e)
      {
      if (cEventNest > 0)
        return;

      cEventNest++;

      // Toggles rather than reading Checked, relying on DisplayChords matching the box.
      DisplayChords = !DisplayChords;

      HandleActivation();

      cEventNest--;
      }

    private void FormGenerateEnsemble_FormClosing(object sender, FormClosingEventArgs e)
      {
      // Stops a running loop at its next check.
      Continue = false;
      }

    #endregion // Callbacks
    }
  }
