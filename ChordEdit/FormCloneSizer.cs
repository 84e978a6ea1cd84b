/*
 * Runs a modal dialog that lets the user size, reshape, recolor, retitle and optionally save a
 * copy of a chord diagram before it goes to the clipboard. The constructor takes the caller's
 * chord and default size. Load copies the chord into the hidden fbSource control, and most control
 * changes flow through CorrectAndShowSize, which pushes the settings onto fbSource and redraws a
 * scaled preview through ShowPreviewImage. The cFiddle counter is raised around programmatic
 * control updates so their change events skip the redraw. On OK the chosen size and visible
 * settings go into the configuration, and on any close the settings are cloned into the static
 * LastParameters, which the next instance starts from.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Fretboarder;

namespace ChordEdit {
    public class FormCloneSizer : Form {
        /// <summary>
        /// Class to aid logic for remembering the dialog parameters from last time
        /// </summary>
        public class CloneParameters : ICloneable {
            /// <summary>
            /// Overwritten with the caller's size in the constructor, so the zero value only lasts
            /// until then.
            /// </summary>
            public SizeF SizeDefault = new SizeF(0, 0);
            public SizeF SizeDesired = new SizeF(0, 0);
            /// <summary>
            /// Replaced in the constructor by the caller's height divided by width, so this initial
            /// value is only seen if that step is skipped.
            /// </summary>
            public float AspectDefault = 1.0909091f;
            public Fretboarder.Fretboarder.VisibleParameters StoredVisibileParameters;
            /// <summary>
            /// A value of -1 marks "not yet measured"; Load sets it from the picture box's left
            /// offset before any preview is drawn.
            /// </summary>
            public int ChordImageMargin = -1;
            /// <summary>
            /// Both originals start at -1 and are filled from the cloned chord in
            /// CloneOriginalChord, then from the spinners on close.
            /// </summary>
            public float NeckAspectOriginal = -1;
            public float BoardFillPercentOriginal = -1;
            public Fretboarder.Fretboarder.EOrientation
                Orientation = Fretboarder.Fretboarder.EOrientation.Horizontal;
            public bool MaintainAspectRatio = true;
            public bool TransparentBackground;
            /// <summary>
            /// Clone this instance in a deep manner, i.e. semi-shallow
            /// </summary>
            /// <returns>The clone</returns>
            public CloneParameters Clone() {
                // MemberwiseClone copies every field, and SizeF and the other value fields come
                // across as independent copies.
                CloneParameters cpClone = (CloneParameters)(
                    (ICloneable)(this)).Clone();
                // Only the VisibleParameters reference would otherwise be shared, so the clone
                // gets its own object built from this one and changes through one reference don't
                // reach the other.
                cpClone.StoredVisibileParameters =
                    new Fretboarder.Fretboarder.VisibleParameters(this.StoredVisibileParameters);
                return cpClone;
            }
            object ICloneable.Clone() {
                return this.MemberwiseClone();
            }
        }
        /// <summary>
        /// Static cache of prior parameters
        /// </summary>
        public static CloneParameters LastParameters { get; set; }
        static FormCloneSizer() {
            // Null means no dialog has closed yet, so the first instance keeps the field defaults
            // of a fresh CloneParameters.
            FormCloneSizer.LastParameters = null;
        }
        /// <summary>
        /// Local instance to aid adjustments without side effects
        /// </summary>
        CloneParameters Parameters = new CloneParameters();

        private Configurator cfg;
        /// <summary>
        /// Suppression counter: each ValueChanged or CheckedChanged handler returns at once while
        /// it is above zero, so code can set controls without triggering a redraw per assignment.
        /// </summary>
        private int cFiddle;
        private Point ptImage = new Point();
        /// <summary>
        /// Holds the label's designer text, "Image Size: ", so CorrectAndShowSize can append the
        /// current dimensions without accumulating them.
        /// </summary>
        private string sSizeText;
        private Size szOriginal = new Size(-1, -1);
        /// <summary>
        /// Read-only accessor for desired size after the user has OK'ed the dialog
        /// </summary>
        public Size SizeDesired {
            get {
                // Truncates the float size toward zero, for example 480.9 by 360.2 gives 480 by
                // 360.
                return new Size((int)Parameters.SizeDesired.Width,
                                (int)Parameters.SizeDesired.Height);
            }
        }
        /// <summary>
        /// Necessary to clone chord for manipulation resulting in override title if any
        /// </summary>
        Fretboarder.Fretboarder fbOriginal;
        /// <summary>
        /// Called by clients to optain overridden title
        /// </summary>
        /// <returns>The string, if any</returns>
        public string GetOverrideTitle() {
            // fbSource carries any title entered through HandleEditChordName; the caller's chord
            // is never retitled.
            if(fbSource != null)
                return fbSource.Title;
            return null;
        }
        /// <summary>
        /// Constructor that sets up the interaction with the user
        /// </summary>
        /// <param name="szDefault">The clipboard's default initial size </param>
        /// <param name="fbInput">The source chord to be cloned for all preview editing </param>
        public FormCloneSizer(Size szDefault, Fretboarder.Fretboarder fbInput) {
            this.cfg = ChordEdit.CurrentConfiguration;
            this.fbOriginal = fbInput;
            // Starting from a clone keeps this dialog's edits off the shared snapshot until it
            // closes.
            if(LastParameters != null) {
                Parameters = LastParameters.Clone();
            }
            Parameters.SizeDefault = szDefault;
            // Height over width, for example 480 by 360 gives 0.75; CurrentSize multiplies the
            // horizontal spinner by this when the aspect box is checked.
            Parameters.AspectDefault =
                (float)(szDefault.Height) / (float)(szDefault.Width);
            InitializeComponent();
        }
        /// <summary>
        /// Loads the preview object and does initial adjustments
        /// </summary>
        private void FormCloneSizer_Load(object sender, EventArgs e) {
            // The chord must be cloned first, because the transparency and orientation resets and
            // every later step read or write fbSource.
            CloneOriginalChord(fbOriginal);
            ResetTransparency();
            ResetOrientation();
            butnSaveAs.Enabled = cfg.AllowAdvancedFeatures;
            // Captured before CorrectAndShowSize first rewrites the label.
            sSizeText = lblSizeImage.Text;
            this.ptImage = this.pbxChord.Location;

            Parameters.SizeDesired = (SizeF)(fbSource.Size);
            // The picture box's left offset becomes the uniform margin; copying it to Top makes it
            // equal on that side too, and GetImageMaxSize subtracts it on both sides of each axis.
            Parameters.ChordImageMargin = this.pbxChord.Left;
            this.pbxChord.Top = Parameters.ChordImageMargin;
            // Raised so that setting the four spinners and the aspect box fires no redraw; a
            // single CorrectAndShowSize follows once all are set.
            this.cFiddle++;
            this.nudHorz.Value = (decimal)(
                Parameters.SizeDefault.Width);
            this.nudVert.Value = (decimal)(
                Parameters.SizeDefault.Height);
            this.nudAspect.Value = (decimal)fbSource.NeckAspect;
            this.nudFill.Value = fbSource.BoardFillPercent;
            ResetMaintainAspectRatio();
            this.ckbxAspect.Text = String.Format(
                "Maintain {0} Aspect Ratio",
                Parameters.AspectDefault);
            this.cFiddle--;
            CorrectAndShowSize();
            HandleActivation();
        }
        /// <summary>
        /// Clone chord object that is currently on the main form so clipboard will look same
        /// </summary>
        /// <param name="fbOriginal">The chord object to clone </param>
        private void CloneOriginalChord(Fretboarder.Fretboarder fbOriginal) {
            // Put it somewhere out of the way while manipulating the clone
            Point ptOriginalLocation = fbSource.Location;
            // The control is moved off to the right of the form, beyond its width, for the brief
            // show and hide, then put back at its old location.
            fbSource.Location = new Point(this.Width * 2, 0);
            fbSource.Visible = true;
            fbSource.Visible = false;
            fbSource.Location = ptOriginalLocation;
            FrettedChordAdapter.CloneFretboarderProperties(fbOriginal, this.fbSource);
            // Visible settings saved from the previous OK are preferred; only when none exist are
            // they built from the caller's chord.
            Parameters.StoredVisibileParameters = cfg.ImageParameters;
            if(Parameters.StoredVisibileParameters == null) {
                Parameters.StoredVisibileParameters =
                    new Fretboarder.Fretboarder.VisibleParameters(fbOriginal);
            }
            Parameters.StoredVisibileParameters.Synchronize(fbSource);
            // Recorded after the property copy so they reflect the chord as received, before any
            // spinner edits.
            Parameters.NeckAspectOriginal = fbSource.NeckAspect;
            Parameters.BoardFillPercentOriginal = fbSource.BoardFillPercent;
            szOriginal = fbSource.Size;
        }
        /// <summary>
        /// Computes the maximum initial size for the preview object based on its container size
        /// </summary>
        /// <returns>The initial maximum size</returns>
        private SizeF GetImageMaxSize() {
            int nWidth, nHeight;
                Size sz = this.gpbxChord.ClientSize;
                // Subtracts the margin from both sides; for example a 552 by 470 client area with
                // a margin of 20 gives 512 by 430.
                nWidth = sz.Width - Parameters.ChordImageMargin * 2;
                nHeight = this.gpbxChord.ClientSize.Height - Parameters.ChordImageMargin * 2;
            SizeF szfResult = new SizeF(nWidth, nHeight);
            return szfResult;
        }
        /// <summary>
        /// Helper computes the current desired size for image output
        /// </summary>
        /// <returns>The current size</returns>
        private Size CurrentSize() {
            float fHorz = Convert.ToSingle(nudHorz.Value);
            float fVert = Convert.ToSingle(nudVert.Value);
            if(ckbxAspect.Checked) {
                // With the aspect box checked the vertical spinner is ignored; for example 480
                // wide at 0.75 gives 360 high, truncated by the int casts below.
                fVert = fHorz * Parameters.AspectDefault;
            }
            return new Size((int)fHorz, (int)fVert);
        }
        /// <summary>
        /// Called all over to dynamically display chord when sizes are adjusted. 
        /// Recomputes the preview size, displays its parameters and shows the preview image 
        /// </summary>
        private void CorrectAndShowSize() {
            // Spinner values are pushed onto fbSource first so the image rendered at the end
            // reflects them.
            fbSource.NeckAspect = (float)nudAspect.Value;
            fbSource.BoardFillPercent = (int)nudFill.Value;
            // A checked orientation box means Horizontal and an unchecked one Vertical;
            // ResetOrientation maps the stored value back the same way.
            Parameters.Orientation = ckbxOrientation.Checked ?
                Fretboarder.Fretboarder.EOrientation.Horizontal :
                Fretboarder.Fretboarder.EOrientation.Vertical;
            fbSource.Orientation = Parameters.Orientation;
            SizeF szf = (SizeF)CurrentSize();
            if(ckbxAspect.Checked) {
                // Guards the nudVert write below so its ValueChanged handler does not re-enter
                // this method.
                cFiddle++;
                szf.Height = szf.Width * Parameters.AspectDefault;
                decimal d = (decimal)szf.Height;
                // The spinner throws if given a value outside its range, so the range is widened
                // first: 3000 wide at 1.5 gives 4500, which lifts a 4000 maximum to 4600, and a
                // value below the minimum drops the minimum to zero.
                if(nudVert.Maximum < d) {
                    nudVert.Maximum = d + 100;
                }
                else if(d < nudVert.Minimum) {
                    nudVert.Minimum = 0;
                }
                nudVert.Value = d;
                cFiddle--;
            }
            // Produces text such as "Image Size: 480x360" from the label text captured at load.
            string s = String.Format("{0} {1}x{2}",
                                    sSizeText,
                                    (int)szf.Width,
                                    (int)szf.Height);
            lblSizeImage.Text = s;
            HandleActivation();
        }
        /// <summary>
        /// Simple enable/disable the vertical keypad
        /// </summary>
        private void HandleActivation() {
            // The vertical spinner is locked while the aspect box is checked because its value is
            // derived from the horizontal one.
            nudVert.Enabled = !ckbxAspect.Checked;
            ShowPreviewImage();
        }
        /// <summary>
        /// Brings up a popup to edit chord name
        /// </summary>
        private void HandleEditChordName() {
            using(FormChordName fcn = new FormChordName()) {
                string sTitle = fbSource.Title;
                fcn.ChordName = sTitle;
                DialogResult dirslt = fcn.ShowDialog(this);
                // Only an OK result changes the title; a cancel leaves fbSource untouched and
                // skips the redraw.
                if(dirslt == DialogResult.OK) {
                    fbSource.Title = fcn.ChordName;
                    ShowPreviewImage();
                }
            }
        }
        /// <summary>
        /// Saves preview image to a file. Has side effects of remembering image name and type 
        /// </summary>
        private void HandleSaveImageAs() {
            string sError = null;
            Color xOrgBack = fbSource.BackColor;
            // Transparency is applied to fbSource only for the duration of the save; the finally
            // block puts the previous color back.
            if(ckbxXparent.Checked) {
                fbSource.BackColor = Color.Transparent;
            }
            try {
                string sPath = cfg.PriorSaveImagePath;
                string sFile = Fretboarder.Fretboarder.GetImageFileName(sPath); ;
                // A null file name or unrecognised format ends the save quietly; the early return
                // still runs the finally block.
                if(sFile == null)
                    return;
                ImageFormat fmtSave = Fretboarder.Fretboarder.ImageFormatFromPath(sFile);
                if(fmtSave == null)
                    return;
                using(Image img = fbSource.CreateGraphImage(ckbxXparent.Checked)) {
                    img.Save(sFile, fmtSave);
                    // The path is remembered only after Save succeeds, so the next save starts
                    // from the last file written.
                    cfg.PriorSaveImagePath = sFile;
                }
            }
            catch(Exception ex) {
                sError = ex.Message;
            }
            finally {
                if(xOrgBack != fbSource.BackColor) {
                    fbSource.BackColor = xOrgBack;
                }
            }
            if(sError != null) {
                // Shown after the finally block, so the background color is already restored when
                // the message box appears.
                MessageBox.Show(this, sError, "Error Saving Image");
            }
        }

        /// <summary>
        /// Helper to save the current image to a hard code high definition TVset 1920x1080
        /// </summary>
        private void HandleSaveImageAs_1920x1080() {
            // Renders the chord without transparency and composes it onto a fixed 1920 by 1080
            // canvas before saving.
            string sError = null;
            //we are not bothering to clone the parameters so no need to save original background
            try {
                string sFile = Fretboarder.Fretboarder.GetImageFileName(null); ;
                if(sFile == null)
                    return;
                ImageFormat fmtSave = Fretboarder.Fretboarder.ImageFormatFromPath(sFile);
                if(fmtSave == null)
                    return;
                using(Bitmap imgMod = fbSource.CreateGraphImage(false)) {
                    using(Image imgBlank = new Bitmap(1920, 1080)) {
                        // The offsets place the chord flush against the bottom-right corner; for
                        // example a 400 by 300 image lands at 1520, 780, and one larger than the
                        // canvas gets negative offsets so its top and left fall outside it.
                        int nXoffset = imgBlank.Width - imgMod.Width;
                        int nYoffset = imgBlank.Height - imgMod.Height;
                        Rectangle rctImage = new Rectangle(nXoffset, nYoffset, imgMod.Width, imgMod.Height);
                        using(Graphics grf = Graphics.FromImage(imgBlank)) {
                            using(SolidBrush sbr = new SolidBrush(Color.Transparent)) {
                                grf.FillRectangle(sbr, 0, 0, imgBlank.Width, imgBlank.Height);
                                grf.DrawImage(imgMod, rctImage);
                            }
                        }

                        imgBlank.Save(sFile, fmtSave);
                    }
                }
            }
            catch(Exception e) {
                sError = e.Message;
            }
            if(sError != null) {
                MessageBox.Show(this, sError, "Error Saving Image");
            }
        }
        /// <summary>
        /// Helper to make a new image out of the old
        /// </summary>
        /// <param name="img">Image to scale </param>
        /// <param name="szNew">New size </param>
        /// <returns>The new image</returns>
        public static Image ResizeImage(Image img, Size szNew) {
            // The returned bitmap belongs to the caller; the source image is drawn stretched to
            // exactly szNew, so any aspect correction must already be in szNew.
            Bitmap bmpResult = new Bitmap(szNew.Width, szNew.Height);
            using(Graphics grf = Graphics.FromImage((Image)bmpResult)) {
                grf.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                grf.DrawImage(img, 0, 0, szNew.Width, szNew.Height);
            }
            return (Image)bmpResult;
        } 
        /// <summary>
        /// Helper to return a proportionately scaled size
        /// </summary>
        /// <param name="fRatio">How much to scale by </param>
        /// <param name="szf">Original size </param>
        /// <returns>The scaled size</returns>
        private Size ScaleSize(float fRatio, SizeF szf) {
            // Both dimensions are multiplied by the same ratio and truncated toward zero.
            Size szResult = new Size((int)(szf.Width * fRatio),
                                     (int)(szf.Height * fRatio));
            return szResult;
        }
        /// <summary>
        /// Returns an image size scaled to fit within a bounding rectangle
        /// </summary>
        /// <param name="szfFrame">The size of the bounding rectangle</param>
        /// <param name="szfImage">The original image size to wedge into the frame size</param>
        /// <returns>The final image size</returns>
        private Size GetScaledImageSize(SizeF szfFrame, SizeF szfImage) {
            // Fits by height first and falls back to width; for a 512 by 430 frame and a 480 by
            // 360 image, height gives 573 by 430, too wide, so width gives 512 by 384.
            float fRatio = szfFrame.Height / szfImage.Height;  // first do height
            Size szResult = ScaleSize(fRatio, szfImage);       // scale the rectangle
            if(szResult.Width > szfFrame.Width) {              // if is wider than the frame        
                fRatio = szfFrame.Width / szfImage.Width;      //   then do width instead
                szResult = ScaleSize(fRatio, szfImage);        //   scale the rectangle
            }
            return szResult;
        }
        /// <summary>
        /// Helper to actually show the preview image
        /// </summary>
        private void ShowPreviewImage() {
            // The old preview is detached before disposal so the picture box never paints a
            // disposed image.
            if(this.pbxChord.Image != null) {
                Image xOld = this.pbxChord.Image;
                this.pbxChord.Image = null;
                xOld.Dispose();
            }
            // Rendering at the chosen output size makes the preview show the real proportions,
            // which are then scaled to fit the group box.
            fbSource.Size = CurrentSize();
            fbSource.SetImageOnClipboard(false);
            // The preview is rendered by putting the chord on the system clipboard and reading it
            // back, so each refresh replaces whatever the clipboard held. This relies on the call
            // above having placed an image there.
            // Mono's clipboard gives no image back to the process that set it: draw it instead.
            using(Image img = Clipboard.GetImage() ?? fbSource.GetImage()) {
                SizeF szfMax = GetImageMaxSize();
                SizeF szfRef = new SizeF(img.Size);
                Size szScaled = GetScaledImageSize(szfMax, szfRef);
                Image imgScaled = ResizeImage(img, szScaled);
                // Normal mode draws the scaled bitmap at the box's top-left without stretching,
                // while the box itself covers the whole available area.
                pbxChord.SizeMode = PictureBoxSizeMode.Normal;
                this.pbxChord.BackColor = Color.Transparent;
                this.pbxChord.Size = new Size((int)szfMax.Width,
                                              (int)szfMax.Height);
                // The picture box keeps this bitmap until the next refresh disposes it; the
                // rendered source image is disposed when the using block ends.
                this.pbxChord.Image = imgScaled;
            }
        }
        /// <summary>
        /// Handler to capture all the preview dialog settings and return OK  
        /// </summary>
        private void butnOK_Click(object sender, EventArgs e) {
            // Captured here so the SizeDesired property returns the size chosen at OK time rather
            // than the default.
            Parameters.SizeDesired = (SizeF)CurrentSize();
            // Stored in the configuration so that CloneOriginalChord starts the next dialog from
            // these visible settings. A transparent preview keeps the background behind it.
            cfg.ImageParameters = new Fretboarder.Fretboarder.VisibleParameters(fbSource);
            // When transparent, the stored background color is written back so the transparency
            // choice does not replace the saved color.
            if(ckbxXparent.Checked)
                cfg.ImageParameters.BackColor = Parameters.StoredVisibileParameters.BackColor;
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The designer also gives this button a Cancel result, so the dialog closes without
        /// updating the configuration; FormClosing still records the settings.
        /// </summary>
        private void butnCancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
        }

        private void nudHorz_ValueChanged(object sender, EventArgs e) {
            // Each value and check handler below follows the same pattern: skip while cFiddle is
            // raised, otherwise recompute and redraw.
            if(cFiddle > 0)
                return;
            CorrectAndShowSize();
        }

        private void nudVert_ValueChanged(object sender, EventArgs e) {
            if(cFiddle > 0)
                return;
            CorrectAndShowSize();
        }

        private void ckbxAspect_CheckedChanged(object sender, EventArgs e) {
            if(cFiddle > 0)
                return;
            CorrectAndShowSize();
        }

        private void nudAspect_ValueChanged(object sender, EventArgs e) {
            if(cFiddle > 0)
                return;
            CorrectAndShowSize();
        }

        private void nudFill_ValueChanged(object sender, EventArgs e) {
            if(cFiddle > 0)
                return;
            CorrectAndShowSize();
        }

        private void ckbxOrientation_CheckedChanged(object sender, EventArgs e) {
            if(cFiddle > 0)
                return;
            CorrectAndShowSize();
        }
        /// <summary>
        /// Popup for color change dialog
        /// </summary>
        private void butnColors_Click(object sender, EventArgs e) {
            // The color dialog receives fbSource; on OK the preview is rebuilt through
            // CorrectAndShowSize rather than only redrawn.
            using(FormFretColors ffc = new FormFretColors(fbSource)) {
                if(ffc.ShowDialog() == DialogResult.OK) {
                    CorrectAndShowSize();
                }
            }
        }

        private void butnName_Click(object sender, EventArgs e) {
            HandleEditChordName();
        }

        private void butnSaveAs_Click(object sender, EventArgs e) {
            HandleSaveImageAs();
        }

        private void FormCloneSizer_ResizeEnd(object sender, EventArgs e) {
            // The group box is anchored on all sides, so a resize changes its client area and the
            // preview must be refitted to it.
            ShowPreviewImage();
        }

        private void ckbxXparent_CheckedChanged(object sender, EventArgs e) {
            if(cFiddle > 0)
                return;
            // Transparency does not affect the size, so only the background is updated and the
            // preview redrawn.
            CaptureTransparency();
            ShowPreviewImage();
        }
        /// <summary>
        /// Preset the aspect ratio based on history
        /// </summary>
        private void ResetMaintainAspectRatio() {
            // Guarded so setting the box from history does not trigger a redraw before Load has
            // finished setting up.
            cFiddle++;
            ckbxAspect.Checked = Parameters.MaintainAspectRatio;
            cFiddle--;
        }
        /// <summary>
        /// Records the aspect ratio setting based on user input
        /// </summary>
        private void CaptureMaintainAspectRatio() {
            // Reads the box state into the working parameters without touching fbSource.
            Parameters.MaintainAspectRatio = ckbxAspect.Checked;
        }
        /// <summary>
        /// Sets the transparency check box based on history without side effects
        /// </summary>
        private void ResetTransparency() {
            this.cFiddle++;
            // The assignment sets the box and its value is then tested; only a true value forces a
            // transparent background, otherwise fbSource keeps the color copied from the caller's
            // chord.
            if(ckbxXparent.Checked = Parameters.TransparentBackground) {
                fbSource.BackColor = Color.Transparent;
            }
            this.cFiddle--;
        }
        /// <summary>
        /// Sets the orientation based on history without side effects
        /// </summary>
        private void ResetOrientation() {
            cFiddle++;
            ckbxOrientation.Checked = Parameters.Orientation ==
                Fretboarder.Fretboarder.EOrientation.Horizontal;
            cFiddle--;
        }
        /// <summary>
        /// Takes transparency from UX and coordinates with temporary parameter storage 
        /// </summary>
        private void CaptureTransparency() {
            // Starts from the stored background so unchecking transparency restores that color.
            Color xOrgColor = Parameters.StoredVisibileParameters.BackColor;
            // The assignment both records the box state in the parameters and selects the
            // transparent branch.
            if(Parameters.TransparentBackground = ckbxXparent.Checked) {
                xOrgColor = Color.Transparent;
            }
            fbSource.BackColor = xOrgColor;
        }
        /// <summary>
        /// Handler to remember all UX setting for possible recall on next usage  
        /// </summary>
        private void FormCloneSizer_FormClosing(object sender, FormClosingEventArgs e) {
            // Runs on both OK and Cancel, so the spinner values are remembered either way; the
            // next constructor clones this snapshot and then overwrites SizeDefault with its own
            // argument.
            Parameters.SizeDefault.Width = (float)this.nudHorz.Value;
            Parameters.SizeDefault.Height = (float)this.nudVert.Value;
            Parameters.NeckAspectOriginal = (float)nudAspect.Value;
            Parameters.BoardFillPercentOriginal = (float)nudFill.Value;
            Parameters.MaintainAspectRatio = ckbxAspect.Checked;
            // A clone is stored so later changes to this instance's parameters cannot reach the
            // shared snapshot.
            FormCloneSizer.LastParameters = Parameters.Clone();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            // Disposes designer components only when called from Dispose, not from a finalizer.
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and attaches the change handlers; fbSource is created
        /// hidden because it is only used to render images and is never shown directly.
        /// </summary>
        private void InitializeComponent() {
            this.butnOK = new System.Windows.Forms.Button();
            this.butnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.nudHorz = new System.Windows.Forms.NumericUpDown();
            this.lblSizeImage = new System.Windows.Forms.Label();
            this.nudVert = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ckbxAspect = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.gpbxChord = new System.Windows.Forms.GroupBox();
            this.pbxChord = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nudAspect = new System.Windows.Forms.NumericUpDown();
            this.nudFill = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.ckbxOrientation = new System.Windows.Forms.CheckBox();
            this.butnColors = new System.Windows.Forms.Button();
            this.butnName = new System.Windows.Forms.Button();
            this.butnSaveAs = new System.Windows.Forms.Button();
            this.ckbxXparent = new System.Windows.Forms.CheckBox();
            this.fbSource = new Fretboarder.Fretboarder();
            ((System.ComponentModel.ISupportInitialize)(this.nudHorz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVert)).BeginInit();
            this.gpbxChord.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbxChord)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAspect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFill)).BeginInit();
            this.SuspendLayout();
            // 
            // butnOK
            // 
            this.butnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnOK.Location = new System.Drawing.Point(484, 13);
            this.butnOK.Margin = new System.Windows.Forms.Padding(4);
            this.butnOK.Name = "butnOK";
            this.butnOK.Size = new System.Drawing.Size(94, 32);
            this.butnOK.TabIndex = 0;
            this.butnOK.Text = "OK";
            this.butnOK.UseVisualStyleBackColor = true;
            this.butnOK.Click += new System.EventHandler(this.butnOK_Click);
            // 
            // butnCancel
            // 
            this.butnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butnCancel.Location = new System.Drawing.Point(484, 54);
            this.butnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.butnCancel.Name = "butnCancel";
            this.butnCancel.Size = new System.Drawing.Size(94, 32);
            this.butnCancel.TabIndex = 1;
            this.butnCancel.Text = "Cancel";
            this.butnCancel.UseVisualStyleBackColor = true;
            this.butnCancel.Click += new System.EventHandler(this.butnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(401, 26);
            this.label1.TabIndex = 2;
            this.label1.Text = "Choose the size for the clipboard image:";
            // 
            // nudHorz
            // 
            this.nudHorz.Location = new System.Drawing.Point(207, 52);
            this.nudHorz.Maximum = new decimal(new int[] {
            3000,
            0,
            0,
            0});
            this.nudHorz.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudHorz.Name = "nudHorz";
            this.nudHorz.Size = new System.Drawing.Size(120, 32);
            this.nudHorz.TabIndex = 3;
            this.nudHorz.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudHorz.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudHorz.ValueChanged += new System.EventHandler(this.nudHorz_ValueChanged);
            // 
            // lblSizeImage
            // 
            this.lblSizeImage.Location = new System.Drawing.Point(23, 217);
            this.lblSizeImage.Name = "lblSizeImage";
            this.lblSizeImage.Size = new System.Drawing.Size(328, 28);
            this.lblSizeImage.TabIndex = 4;
            this.lblSizeImage.Text = "Image Size: ";
            // 
            // nudVert
            // 
            this.nudVert.Location = new System.Drawing.Point(207, 94);
            this.nudVert.Maximum = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            this.nudVert.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudVert.Name = "nudVert";
            this.nudVert.Size = new System.Drawing.Size(120, 32);
            this.nudVert.TabIndex = 5;
            this.nudVert.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudVert.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nudVert.ValueChanged += new System.EventHandler(this.nudVert_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(102, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(116, 26);
            this.label2.TabIndex = 6;
            this.label2.Text = "Horizontal:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(120, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 26);
            this.label3.TabIndex = 7;
            this.label3.Text = "Vertical:";
            // 
            // ckbxAspect
            // 
            this.ckbxAspect.AutoSize = true;
            this.ckbxAspect.Location = new System.Drawing.Point(23, 261);
            this.ckbxAspect.Name = "ckbxAspect";
            this.ckbxAspect.Size = new System.Drawing.Size(250, 30);
            this.ckbxAspect.TabIndex = 8;
            this.ckbxAspect.Text = "Maintain Aspect Ratio";
            this.ckbxAspect.UseVisualStyleBackColor = true;
            this.ckbxAspect.CheckedChanged += new System.EventHandler(this.ckbxAspect_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(342, 54);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(68, 26);
            this.label4.TabIndex = 9;
            this.label4.Text = "pixels";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(340, 92);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(68, 26);
            this.label5.TabIndex = 10;
            this.label5.Text = "pixels";
            // 
            // gpbxChord
            // 
            this.gpbxChord.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gpbxChord.Controls.Add(this.pbxChord);
            this.gpbxChord.Location = new System.Drawing.Point(26, 361);
            this.gpbxChord.Name = "gpbxChord";
            this.gpbxChord.Size = new System.Drawing.Size(552, 499);
            this.gpbxChord.TabIndex = 11;
            this.gpbxChord.TabStop = false;
            this.gpbxChord.Text = "Preview Image";
            // 
            // pbxChord
            // 
            this.pbxChord.BackColor = System.Drawing.Color.Black;
            this.pbxChord.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pbxChord.Location = new System.Drawing.Point(20, 37);
            this.pbxChord.Name = "pbxChord";
            this.pbxChord.Size = new System.Drawing.Size(100, 50);
            this.pbxChord.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbxChord.TabIndex = 0;
            this.pbxChord.TabStop = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(28, 136);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(198, 26);
            this.label6.TabIndex = 12;
            this.label6.Text = "Neck Aspect Ratio:";
            // 
            // nudAspect
            // 
            this.nudAspect.DecimalPlaces = 2;
            this.nudAspect.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudAspect.Location = new System.Drawing.Point(207, 132);
            this.nudAspect.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.nudAspect.Name = "nudAspect";
            this.nudAspect.Size = new System.Drawing.Size(120, 32);
            this.nudAspect.TabIndex = 13;
            this.nudAspect.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudAspect.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAspect.ValueChanged += new System.EventHandler(this.nudAspect_ValueChanged);
            // 
            // nudFill
            // 
            this.nudFill.Location = new System.Drawing.Point(207, 169);
            this.nudFill.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudFill.Name = "nudFill";
            this.nudFill.Size = new System.Drawing.Size(120, 32);
            this.nudFill.TabIndex = 15;
            this.nudFill.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudFill.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudFill.ValueChanged += new System.EventHandler(this.nudFill_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(32, 173);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(191, 26);
            this.label7.TabIndex = 14;
            this.label7.Text = "Board Fill Percent:";
            // 
            // ckbxOrientation
            // 
            this.ckbxOrientation.AutoSize = true;
            this.ckbxOrientation.Location = new System.Drawing.Point(299, 261);
            this.ckbxOrientation.Name = "ckbxOrientation";
            this.ckbxOrientation.Size = new System.Drawing.Size(144, 30);
            this.ckbxOrientation.TabIndex = 16;
            this.ckbxOrientation.Text = "Orientation";
            this.ckbxOrientation.UseVisualStyleBackColor = true;
            this.ckbxOrientation.CheckedChanged += new System.EventHandler(this.ckbxOrientation_CheckedChanged);
            // 
            // butnColors
            // 
            this.butnColors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnColors.Location = new System.Drawing.Point(414, 166);
            this.butnColors.Name = "butnColors";
            this.butnColors.Size = new System.Drawing.Size(164, 36);
            this.butnColors.TabIndex = 17;
            this.butnColors.Text = "Change Colors";
            this.butnColors.UseVisualStyleBackColor = true;
            this.butnColors.Click += new System.EventHandler(this.butnColors_Click);
            // 
            // butnName
            // 
            this.butnName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnName.Location = new System.Drawing.Point(414, 219);
            this.butnName.Name = "butnName";
            this.butnName.Size = new System.Drawing.Size(164, 36);
            this.butnName.TabIndex = 18;
            this.butnName.Text = "Change Title";
            this.butnName.UseVisualStyleBackColor = true;
            this.butnName.Click += new System.EventHandler(this.butnName_Click);
            // 
            // butnSaveAs
            // 
            this.butnSaveAs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.butnSaveAs.Location = new System.Drawing.Point(451, 103);
            this.butnSaveAs.Name = "butnSaveAs";
            this.butnSaveAs.Size = new System.Drawing.Size(127, 47);
            this.butnSaveAs.TabIndex = 19;
            this.butnSaveAs.Text = "Save As...";
            this.butnSaveAs.UseVisualStyleBackColor = true;
            this.butnSaveAs.Click += new System.EventHandler(this.butnSaveAs_Click);
            // 
            // ckbxXparent
            // 
            this.ckbxXparent.AutoSize = true;
            this.ckbxXparent.Location = new System.Drawing.Point(23, 309);
            this.ckbxXparent.Name = "ckbxXparent";
            this.ckbxXparent.Size = new System.Drawing.Size(275, 30);
            this.ckbxXparent.TabIndex = 20;
            this.ckbxXparent.Text = "Transparent Background";
            this.ckbxXparent.UseVisualStyleBackColor = true;
            this.ckbxXparent.CheckedChanged += new System.EventHandler(this.ckbxXparent_CheckedChanged);
            // 
            // fbSource
            // 
            this.fbSource.AllowFingerNames = true;
            this.fbSource.AutoFret = false;
            this.fbSource.AutoscaleFont = true;
            this.fbSource.BarreColor = System.Drawing.Color.Crimson;
            this.fbSource.BarreFret = -1;
            this.fbSource.BoardFillPercent = 80;
            this.fbSource.Chromatic = default(Fretboarder.Fretboarder.EChromatic);
            this.fbSource.FingerColor = System.Drawing.Color.Blue;
            this.fbSource.FingerNames = "IMRPT";
            this.fbSource.FollowVisibleChanges = false;
            this.fbSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F);
            this.fbSource.FretPenWidth = 2F;
            this.fbSource.FretsShown = 4;
            this.fbSource.HelpButtonVisible = false;
            this.fbSource.InstrumentGuid = new System.Guid("498cf1e9-813b-4ac4-b510-ed93e70e4e5f");
            this.fbSource.Interactive = false;
            this.fbSource.Location = new System.Drawing.Point(451, 269);
            this.fbSource.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.fbSource.Name = "fbSource";
            this.fbSource.NeckAspect = 0.25F;
            this.fbSource.NeckColor = System.Drawing.Color.PapayaWhip;
            this.fbSource.Orientation = Fretboarder.Fretboarder.EOrientation.Vertical;
            this.fbSource.Size = new System.Drawing.Size(108, 84);
            this.fbSource.StartingFret = 0;
            this.fbSource.TabIndex = 21;
            this.fbSource.Title = "G Major";
            this.fbSource.Visible = false;
            // 
            // FormCloneSizer
            // 
            this.AcceptButton = this.butnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 26F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.butnCancel;
            this.ClientSize = new System.Drawing.Size(604, 882);
            this.Controls.Add(this.fbSource);
            this.Controls.Add(this.ckbxXparent);
            this.Controls.Add(this.butnSaveAs);
            this.Controls.Add(this.butnName);
            this.Controls.Add(this.butnColors);
            this.Controls.Add(this.ckbxOrientation);
            this.Controls.Add(this.nudFill);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.nudAspect);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.gpbxChord);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ckbxAspect);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nudVert);
            this.Controls.Add(this.lblSizeImage);
            this.Controls.Add(this.nudHorz);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.butnCancel);
            this.Controls.Add(this.butnOK);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(626, 824);
            this.Name = "FormCloneSizer";
            this.Text = "Choose Clipboard Image Size";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormCloneSizer_FormClosing);
            this.Load += new System.EventHandler(this.FormCloneSizer_Load);
            this.ResizeEnd += new System.EventHandler(this.FormCloneSizer_ResizeEnd);
            ((System.ComponentModel.ISupportInitialize)(this.nudHorz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVert)).EndInit();
            this.gpbxChord.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbxChord)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudAspect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudFill)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button butnOK;
        private System.Windows.Forms.Button butnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudHorz;
        private System.Windows.Forms.Label lblSizeImage;
        private System.Windows.Forms.NumericUpDown nudVert;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox ckbxAspect;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox gpbxChord;
        private System.Windows.Forms.PictureBox pbxChord;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown nudAspect;
        private System.Windows.Forms.NumericUpDown nudFill;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox ckbxOrientation;
        private System.Windows.Forms.Button butnColors;
        private System.Windows.Forms.Button butnName;
        private System.Windows.Forms.Button butnSaveAs;
        private System.Windows.Forms.CheckBox ckbxXparent;
        /// <summary>
        /// The working copy of the caller's chord; every setting in the dialog is applied here, and
        /// both the preview and the saved images are rendered from it.
        /// </summary>
        private Fretboarder.Fretboarder fbSource;
    }
}
