/*
 * Draws a filled arrow (a rectangular trunk plus an optional pie-slice head) from a parent GNode
 * to a child GNode in the same container, moving and resizing itself to cover the line and
 * clipping its Region to that shape. Node move, resize, shape and visibility events, property
 * setters and the control's own size and position changes all feed SchedulePainting. When
 * RecalculateDelay is positive, that work is deferred: the first reason is kept, a timestamp is
 * stored, the control is hidden if it has a GPanel owner, and timer1 later runs CheckPainting once
 * the delay has passed. A recalculation runs CalculateLine, then ResizeToFitAndMove, then
 * ComputePath and the Region, then stores a display signature; ForcePainting then restores
 * visibility and invalidates. Focus drives selection, and the counters iSelfResize and
 * iSelfVisibilityChange mark changes the control makes itself so that the events they raise are
 * ignored.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using ZenraTra.General;

namespace ZenraTra.Forms
{
	public class GArc : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The arrowhead fields are set from the static defaults. The styles make the control do
		/// all of its own painting in WM_PAINT without erasing a background, so OnPaint draws only
		/// the filled path.
		/// </summary>
		public GArc()
		{
			InitializeComponent();
			iArrowheadLength = iArrowheadLengthDefault;
			idegArrowheadSweep = idegArrowheadSweepDefault;
			this.SetStyle( ControlStyles.SupportsTransparentBackColor, true );
			this.SetStyle( ControlStyles.UserPaint, true );
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.Opaque, true );
			this.UpdateStyles();
			BackColor = Color.Transparent;
		}

		#region Control Initialization
		
		/// <summary>
		/// Looks up the GPanel ancestor. The warning flag is static, so the trace message is
		/// written once per process for all arcs. A null owner means ChangeVisibility never hides
		/// the arc and mouse-up is not forwarded.
		/// </summary>
		private void GetOwner ()
		{
			gpnlOwner = GPanel.GPanelParent(this);
			if (gpnlOwner == null && !bGPanelWarningIssued)
			{
				Trace.WriteLine("GArc Warning: parent container is not derived from GPanel: visibility control will be suppressed");
				bGPanelWarningIssued = true;
			}
		}
		
		/// <summary>
		/// The owner is resolved before scheduling because ChangeVisibility needs it to decide
		/// whether hiding is allowed. The cache is built first so OnPaint has a brush.
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad(e);
			GetOwner();
			UpdateCache();
			SchedulePainting(ECalcReason.Load);
		}

		protected override void OnParentChanged( EventArgs e )
		{
			base.OnParentChanged (e);
			GetOwner();
		}

		/// <summary>
		/// Unhooks the node event handlers so the nodes stop calling into this arc once it is
		/// disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				DetachParent();
				DetachChild();
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// timer1 is created already enabled with no interval set, so it ticks at the Windows Forms
		/// default interval.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			//
			// GArc
			//
			ForeColor = System.Drawing.Color.MidnightBlue;
			this.Name = "GArc";
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
		#region "Properties"
		/// <summary>
		/// This is the 300 ms default that every new arc starts with.
		/// </summary>
		public static TimeSpan RecalculateDelayDefault
		{
			get { return tsRecalculateMinimumDefault; }
		}

		/// <summary>
		/// Hidden from the designer because the constructor fixes it to Transparent.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		new public System.Drawing.Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}
		
		/// <summary>
		/// Setting the colour rebuilds the cached pen and brush but leaves the line geometry alone.
		/// </summary>
		override public System.Drawing.Color ForeColor 
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
				UpdateCache();
			}
		}

		/// <summary>
		/// ForcePainting(true) rebuilds the brush and repaints. The colour is shown only while the
		/// arc is selected and ShowSelection is true.
		/// </summary>
		public System.Drawing.Color SelectedColor 
		{
			get
			{
				return clrSelected;
			}
			set
			{
				clrSelected = value;
				ForcePainting(true);
			}
		}
		public bool ShowSelection
		{
			get { return bShowSelection; }
			set 
			{
				bShowSelection = value;
				ForcePainting(true);
			}
		}
		
		/// <summary>
		/// fPenWidth is also the trunk thickness in ComputePath, so a change needs both a new cache
		/// and new geometry.
		/// </summary>
		public float PenWidth
		{
			get { return fPenWidth; }
			set 
			{
				if (fPenWidth == value) return;
				fPenWidth = value;
				UpdateCache();
				SchedulePainting(ECalcReason.PropertyChange);
			}
		}
		
		/// <summary>
		/// There is no equality check here, so assigning the same mode still schedules a
		/// recalculation.
		/// </summary>
		public EConnectMode ConnectMode
		{
			get { return eConnectMode; }
			set { eConnectMode = value; SchedulePainting(ECalcReason.PropertyChange); }
		}
		
		/// <summary>
		/// The setter goes through ParentChange, which moves the event subscriptions from the old
		/// node to the new one.
		/// </summary>
		public GNode NodeParent
		{
			set {ParentChange(value);}
			get {return gndParent;}
		}
		
		public GNode NodeChild
		{
			set {ChildChange(value);}
			get {return gndChild;}
		}
		
		/// <summary>
		/// This value only picks the corner-to-corner default line. CalculateLine overwrites it
		/// with the direction computed from the final slope.
		/// </summary>
		public EOrient Orientation
		{
			get {return orientation;}
			set
			{
				if (value == orientation) return;
				orientation = value;
				OrientationChange();
			}
		}
		
		/// <summary>
		/// Only used in Connections mode. EConnect.Default lets CalculateConnectionLine search
		/// every side for the shortest line.
		/// </summary>
		public EConnect ConnectChild
		{
			get {return econnChild;}
			set 
			{
				if (econnChild == value) return;
				econnChild = value;
				ParentChildChange(ECalcReason.ChildChange);
			}
		}
		
		public EConnect ConnectParent
		{
			get {return econnParent;}
			set 
			{
				if (econnParent == value) return;
				econnParent = value;
				ParentChildChange(ECalcReason.ParentChange);
			}
		}
	  
		/// <summary>
		/// A zero or negative delay turns deferral off. The setter forces the control visible,
		/// which bypasses the deferral check in ChangeVisibility.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public TimeSpan RecalculateDelay
		{
			get { return tsRecalculateMinimum; }
			set 
			{
				tsRecalculateMinimum = value; 
				ChangeVisibility(true, true);
			}
		}
	  
		/// <summary>
		/// The arrowhead's opening angle in degrees. A head is drawn only above 15 degrees and with
		/// a length of at least 3.
		/// </summary>
		public int ArrowheadSweep
		{
			get { return idegArrowheadSweep; }
			set 
			{
				if (idegArrowheadSweep == value) return;
				idegArrowheadSweep = value;
				SchedulePainting(ECalcReason.PropertyChange);
			}
		}
		
		/// <summary>
		/// The arrowhead length in pixels. Its double, ArrowheadRectEdge, is both the pie's
		/// bounding square and the margin around the line.
		/// </summary>
		public int ArrowheadSize
		{
			get {return iArrowheadLength;}
			set
			{
				if (iArrowheadLength == value) return;
				iArrowheadLength = value;
				SchedulePainting(ECalcReason.PropertyChange);
			}
		}
		
		/// <summary>
		/// When true, the arc is hidden whenever an attached node is hidden.
		/// </summary>
		public bool FollowVisibility
		{
			get { return bFollowVisibility; }
			set 
			{ 
				bFollowVisibility = value;
				HandleFollowVisibility();
			}
		}
		#endregion
		#region protected definitions
		/// <summary>
		/// Builds a compact hash of position and size. For example, location (10,20) and size 30x40
		/// give 200&lt;&lt;8 = 51200, plus 1200, which is 52400.
		/// </summary>
		protected long ControlSignature (Control ctl)
		{
			long lTmp = ctl.Location.X * ctl.Location.Y;
			lTmp <<= 8;
			lTmp += (ctl.Width * ctl.Height);
			return lTmp;
		}
		
		/// <summary>
		/// Shifts left two bits and adds the shape ordinal, so a shape change alters the signature.
		/// </summary>
		protected long NodeSignature (GNode gnd)
		{
			long lTmp = ControlSignature(gnd);
			lTmp <<= 2;
			lTmp += (int) gnd.Shape;
			return lTmp;
		}
		
		/// <summary>
		/// Adding 1 to the mode ensures Centriods also contributes a non-zero value. With the
		/// defaults, the arrowhead term is 12 XOR 30 = 18.
		/// </summary>
		protected long ArcSignature (GArc garc)
		{
			long lTmp = ControlSignature(garc);
			lTmp <<= 2;
			lTmp += ((int) garc.ConnectMode) + 1;
			lTmp <<= 4;
			lTmp += (garc.iArrowheadLength ^ garc.idegArrowheadSweep);
			return lTmp;
		}
		
		/// <summary>
		/// Parent, child and arc signatures are weighted by different constants and summed. The sum
		/// is shifted left so that the low bit holds only the "selected and highlighted" state,
		/// which SignatureDiffersBySelectionOnly relies on.
		/// </summary>
		protected long DisplaySignature ()
		{
			long lTmp = 0;
			if (gndParent != null) lTmp += NodeSignature(gndParent) * 0x123;
			if (gndChild != null) lTmp += NodeSignature(gndChild) * 0xD81;
			lTmp += ArcSignature(this) * 0x5D;
			lTmp <<= 1;
			if (bSelected && bShowSelection) lTmp ^= 0x1;
			return lTmp;
		}
		
		/// <summary>
		/// Compares everything except the selection bit. It also returns true when the two
		/// signatures are identical.
		/// </summary>
		protected bool SignatureDiffersBySelectionOnly (long lSig1, long lSig2)
		{
			long l1 = lSig1 >> 1;
			long l2 = lSig2 >> 1;
			return (l1 == l2);
		}

		/// <summary>
		/// Runs any deferred recalculation that is already due, so an image taken next shows
		/// current geometry. A change still inside its delay is left pending.
		/// </summary>
		internal void PrepareForImage ()
		{
			CheckPainting();
		}
		
		/// <summary>
		/// Disposes the previous pen and brush before replacing them. Only the brush is used by
		/// OnPaint.
		/// </summary>
		protected void UpdateCache()
		{
			Color clrTmp = bSelected && bShowSelection ? clrSelected : ForeColor;
			if (pnCached != null) pnCached.Dispose();
			pnCached = new Pen(clrTmp, fPenWidth);
			if (brshCached != null) brshCached.Dispose();
			brshCached = new SolidBrush(clrTmp);
		}

		/// <summary>
		/// With the default size of 12, this gives 24.
		/// </summary>
		protected int ArrowheadRectEdge 
		{
			get {return ArrowheadSize << 1;}
		}
		
		/// <summary>
		/// True for the defaults of 12 px and 30 degrees.
		/// </summary>
		protected bool IsArrowheadActive
		{
			get {return (iArrowheadLength >= 3 && idegArrowheadSweep > 15);}
		}
		
		/// <summary>
		/// Resizes made by ResizeToFitAndMove are ignored, because scheduling from them would start
		/// another recalculation.
		/// </summary>
		protected override void OnResize (EventArgs e)
		{
			base.OnResize(e);
			if (iSelfResize == 0)
				SchedulePainting(ECalcReason.Resize);
		}
		
		protected void OnParentResize (object sender, System.EventArgs e)
		{
			SchedulePainting(ECalcReason.ParentResize);
		}
		
		protected void OnParentMove (object sender, System.EventArgs e)
		{
			SchedulePainting(ECalcReason.ParentMove);
		}
		
		protected void OnParentShapeChange (GNode gnd)
		{
			SchedulePainting(ECalcReason.ParentShapeChange);
		}
		
		protected void OnChildShapeChange (GNode gnd)
		{
			SchedulePainting(ECalcReason.ChildShapeChange);
		}
		
		protected void OnChildResize (object sender, System.EventArgs e)
		{
			SchedulePainting(ECalcReason.ChildResize);
		}
		
		protected void OnChildMove (object sender, System.EventArgs e)
		{
			SchedulePainting(ECalcReason.ChildMove);
		}
		
		/// <summary>
		/// When both nodes are attached and deferral is on, a move is not even passed to the base
		/// class, since the next recalculation sets the position itself.
		/// </summary>
		protected override void OnMove (EventArgs e)
		{
			if (iSelfResize > 0)
				return;
			if (gndParent != null && gndChild != null && IsPaintingDeferrable)
				return;
			base.OnMove (e);
			SchedulePainting(ECalcReason.SelfMove);
		}
		
		/// <summary>
		/// Assigning the current node does nothing, which avoids subscribing the same handlers
		/// twice. The old node is detached before the field is replaced.
		/// </summary>
		protected void ParentChange (GNode gnd)
		{
			if (gnd == gndParent) return;
			DetachParent();
			gndParent = gnd;
			if (gndParent != null) 
			{
				gndParent.Move += new System.EventHandler(OnParentMove);
				gndParent.Resize += new System.EventHandler(OnParentResize);
				gndParent.OnShapeChange += new GNode.OnShapeChangeDelegate(OnParentShapeChange);
				gndParent.VisibleChanged += new EventHandler(OnParentVisiblityChanged);
			}
			ParentChildChange(ECalcReason.ParentChange);
		}
		
		protected void ChildChange(GNode gnd)
		{	  
			if (gnd == gndChild) return;
			DetachChild();
			gndChild = gnd;
			if (gndChild != null) 
			{
				gndChild.Move += new System.EventHandler(OnChildMove);
				gndChild.Resize += new System.EventHandler(OnChildResize);
				gndChild.OnShapeChange += new GNode.OnShapeChangeDelegate(OnChildShapeChange);
				gndChild.VisibleChanged += new EventHandler(OnChildVisibilityChanged);
			}
			ParentChildChange(ECalcReason.ChildChange);
		}
		
		// Removes this arc's handlers from its parent node, if it has one.
		private void DetachParent()
		{
			if (gndParent != null) 
			{
				gndParent.Move -= new System.EventHandler(OnParentMove);
				gndParent.Resize -= new System.EventHandler(OnParentResize);
				gndParent.OnShapeChange -= new GNode.OnShapeChangeDelegate(OnParentShapeChange);
				gndParent.VisibleChanged -= new EventHandler(OnParentVisiblityChanged);
			}
		}

		// Removes this arc's handlers from its child node, if it has one.
		private void DetachChild()
		{
			if (gndChild != null) 
			{
				gndChild.Move -= new System.EventHandler(OnChildMove);
				gndChild.Resize -= new System.EventHandler(OnChildResize);
				gndChild.OnShapeChange -= new GNode.OnShapeChangeDelegate(OnChildShapeChange);
				gndChild.VisibleChanged -= new EventHandler(OnChildVisibilityChanged);
			}
		}

		/// <summary>
		/// The arc should show when every attached node is visible or when following is off.
		/// Visible is set directly rather than through ChangeVisibility, so OnVisibleChanged treats
		/// the change as external and records it in bVisiblePrior.
		/// </summary>
		protected void HandleFollowVisibility()
		{
			bool bVisible = RelationsVisible || !FollowVisibility;
			if (bVisible != ShouldBeVisible)
			{
				this.Visible = bVisible;
			}
		}

		/// <summary>
		/// Events from a node that is no longer the child are ignored.
		/// </summary>
		protected void OnChildVisibilityChanged(object sender, EventArgs e)
		{
			GNode gnd = sender as GNode;
			if (gnd == null || gnd != gndChild) return;
			HandleFollowVisibility();
		}

		protected void OnParentVisiblityChanged(object sender, EventArgs e)
		{
			GNode gnd = sender as GNode;
			if (gnd == null || gnd != gndParent) return;
			HandleFollowVisibility();
		}

		protected void ParentChildChange(ECalcReason eReason)
		{
			HandleFollowVisibility();
			SchedulePainting(eReason);
		}
		
		protected void OrientationChange()
		{
			SchedulePainting(ECalcReason.OrientationChange);
		}
		
		/// <summary>
		/// Acts only in deferral mode unless forced. Hiding also needs a GPanel owner, while
		/// showing does not. The counter marks the change as the control's own, so OnVisibleChanged
		/// keeps the remembered visibility.
		/// </summary>
		protected void ChangeVisibility (bool bVisible, bool bForce)
		{
			if ((IsPaintingDeferrable || bForce) && this.Visible != bVisible)
			{
				if (gpnlOwner != null || bVisible)
				{
					++iSelfVisibilityChange;
					Visible = bVisible;
					--iSelfVisibilityChange;
				}
			}
		}
		
		/// <summary>
		/// An external change records the wanted visibility. Becoming visible schedules a
		/// recalculation because the geometry may be stale.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
			if (iSelfVisibilityChange == 0) // Was this our doing or by another?
			{
				bVisiblePrior = Visible;
				if (Visible)
					SchedulePainting(ECalcReason.VisbilityChange);
			}
		}

		/// <summary>
		/// While deferring, Visible may be false only because of the temporary hide, so the
		/// remembered value is used instead.
		/// </summary>
		protected bool ShouldBeVisible
		{
			get {return IsPaintingDeferrable ? bVisiblePrior : Visible;}
		}
		
		/// <summary>
		/// A missing node counts as visible.
		/// </summary>
		protected bool RelationsVisible
		{
			get
			{
				return ((gndChild == null || gndChild.Visible) &&
					 (gndParent == null || gndParent.Visible));
			}
		}
		#region Deferred Painting and Recalculation
		/// <summary>
		/// The first reason is kept until a recalculation resets it to Unknown. Each call restarts
		/// the timestamp, so the delay runs from the latest change: a node dragged steadily with a
		/// 300 ms delay is redrawn only after it has been still for 300 ms. With no delay, the
		/// recalculation runs at once.
		/// </summary>
		protected void SchedulePainting(ECalcReason eReason)
		{
			if (IsPaintingDeferrable)
			{
				if (eCalcReasonDeferred == ECalcReason.Unknown)
					eCalcReasonDeferred = eReason;
				SetDeferredTicks(true);
				if (this.Visible)
				{
					bVisiblePrior = true;
					ChangeVisibility(false, false);
				}
			}
			else
				Recalculate(eReason);
		}
		
		protected bool IsPaintingDeferrable
		{
			get {return tsRecalculateMinimum.Ticks > 0;}
		}
		
		protected bool IsPaintingDeferred
		{
			get {return RecalculateDeferredTicks > 0;}
		}
		
		protected long RecalculateDeferredTicks 
		{
			get {return cRecalculateDeferredTicks;}
		}
		
		/// <summary>
		/// Measured in 100-ns DateTime ticks. It is only meaningful while a stamp is pending, which
		/// CheckPainting checks first.
		/// </summary>
		protected long DeferredTicksElapsed
		{
			get
			{
				return DateTime.Now.Ticks - RecalculateDeferredTicks;
			}
		}
		
		/// <summary>
		/// A value of -1 means nothing is pending. When a change is scheduled or completed, the
		/// timer is turned on or off to match.
		/// </summary>
		protected void SetDeferredTicks (bool bSet)
		{
			cRecalculateDeferredTicks = bSet ? DateTime.Now.Ticks : -1;
			if (timer1.Enabled != bSet)
				timer1.Enabled = bSet;
		}
		
		protected void Recalculate(ECalcReason eReason)
		{
			Recalculate(eReason, false);
		}

		/// <summary>
		/// The reason is cleared after the line is computed so the next scheduled change records
		/// its own reason.
		/// </summary>
		protected void Recalculate(ECalcReason eReason, bool bUpdateCache)
		{
			CalculateLine(eReason);
			eCalcReasonDeferred = ECalcReason.Unknown;
			ForcePainting(bUpdateCache);
		}
		
		/// <summary>
		/// Restores the visibility undone by a deferral hide, then invalidates so OnPaint draws the
		/// new path.
		/// </summary>
		protected void ForcePainting(bool bUpdateCache)
		{
			if (bUpdateCache)
				UpdateCache();
			ChangeVisibility(ShouldBeVisible, false);
			this.Invalidate();
		}
		#endregion
		/// <summary>
		/// Selection is first stored, and then the display signature is compared with the one saved
		/// at the last recalculation; if they match, nothing happens. Selecting an unfocused arc
		/// calls Focus, which comes back here through OnGotFocus. If only the selection bit
		/// differs, the brush colour is rebuilt and the arc repainted. Otherwise a full
		/// recalculation runs.
		/// </summary>
		protected void HandleSelection(bool bSelNow, ESelectReason esr)
		{
			bool bChanged = bSelNow ^ bSelected;
			bSelected = bSelNow;
			long lDisplaySignatureCurrent = DisplaySignature();
			if (lDisplaySignatureCurrent != lDisplaySignature)
			{
				if (bSelected && !Focused)
					Focus(); // Come here again, OnGotFocus
				if (SignatureDiffersBySelectionOnly(lDisplaySignatureCurrent, lDisplaySignature))
				{
					ForcePainting(true);
				}
				else
				{
					Recalculate(ECalcReason.SelectionChange, true);
				}
				lDisplaySignature = DisplaySignature();
			}
		}
		
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			HandleSelection(true, ESelectReason.OnGotFocus);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			HandleSelection(false, ESelectReason.OnLostFocus);
		}
		
		/// <summary>
		/// The chosen node must be non-null because it is dereferenced. Default becomes South for
		/// the parent and North for the child, so the line leaves the parent's bottom and enters
		/// the child's top. For an 80x40 node, South is (40,40) in node coordinates before
		/// conversion to container coordinates.
		/// </summary>
		protected Point ConnectionPoint (bool bChild, EConnect econn)
		{
			GNode gnd = bChild ? gndChild : gndParent; // The subject node
			Debug.Assert(this.Parent == gnd.Parent, "parent/child node not in same container");
			Point pnt = new Point(0, 0); // Default in case of default E_CONNECT value: return upper left corner
			if (econn == EConnect.Default)
			{
				econn = (EConnect) (bChild ? EConnect.North : EConnect.South); // Default value for child/parent relationship
			}
			
			switch (econn)
			{
				case EConnect.North: pnt.X = gnd.Width / 2; pnt.Y = 0; break;
				case EConnect.South: pnt.X = gnd.Width / 2; pnt.Y = gnd.Height; break;
				case EConnect.East: pnt.X = gnd.Width; pnt.Y = gnd.Height / 2; break;
				case EConnect.West: pnt.X = 0; pnt.Y = gnd.Height / 2; break;
			}
			return TrigUtilities.SelfPointToParent(gnd, pnt);
		}
		
		/// <summary>
		/// If both endpoints are already inside the current bounds shrunk by the margin, the bounds
		/// stay as they are. Otherwise the bounds become the line's box grown by the margin on
		/// every side: with a margin of 24, a 100x50 box at (100,100) becomes 148x98 at (76,76).
		/// The counter suppresses the resulting resize, move and paint handling, and the line is
		/// finally converted to this control's coordinates.
		/// </summary>
		protected void ResizeToFitAndMove (ref Line lnNew)
		{
			Rectangle rcArc = new Rectangle(this.Location, this.Size);
			rcArc.Inflate(-ArrowheadRectEdge, -ArrowheadRectEdge);
			if (!(TrigUtilities.PointInRect(lnNew.Start, rcArc) 
				&& TrigUtilities.PointInRect(lnNew.End, rcArc)))
			{
				Rectangle rcRequired = lnNew.Bounds();
				rcRequired.Inflate(ArrowheadRectEdge, ArrowheadRectEdge);
				++iSelfResize;
				this.Location = rcRequired.Location;
				this.Size = rcRequired.Size;
				--iSelfResize;
			}
			lnNew = lnNew.FromContainer(this);
		}

		/// <summary>
		/// Maps the slope angle in radians to the quadrant the arrow points toward. For example,
		/// π/4 gives SWNE. Angles outside 0 to 3π/2 keep NWSE. The slope is returned for
		/// ComputePath's rotation.
		/// </summary>
		private EOrient ComputeArrowSlope (out double dRadSlope)
		{
			// translate "orientation" to indicate the direction of travel by the arrowhead
			EOrient eTmp = EOrient.NWSE;
			dRadSlope = lnArc.Slope(false);
			double dQuarter = Math.PI / 2;
			if (dRadSlope >= 0 && dRadSlope < dQuarter)
			{
				eTmp = EOrient.SWNE; 
			}
			else if (dRadSlope >= dQuarter && dRadSlope < Math.PI)
			{
				eTmp = EOrient.SENW; 
			}
			else if (dRadSlope >= Math.PI && dRadSlope < Math.PI + dQuarter)
			{
				eTmp = EOrient.NESW; 
			}
			return eTmp;
		}
		
		/// <summary>
		/// A diagonal across the control's own client area, chosen by orientation; it is kept for
		/// any end without a node. For NESW, it runs from (Width,0) to (0,Height).
		/// </summary>
		protected Line DefaultLinePoints ()
		{
			// Default endpoints
			Line lnNew = new Line(0, 0, 0, 0);
			switch (orientation)
			{
				case EOrient.NESW:
					lnNew.Start = new Point(Width, lnNew.Start.Y);
					lnNew.End = new Point(lnNew.End.X, Height);
					break;
				case EOrient.NWSE:
					lnNew.End = new Point(Width, Height);
					break;
				case EOrient.SENW:
					lnNew.Start = new Point(Width, Height);
					break;
				case EOrient.SWNE:
					lnNew.Start = new Point(lnNew.Start.X, Height);
					lnNew.End = new Point(Width, lnNew.End.Y);
					break;
			}
			return lnNew;
		}
		#region Arc shape is void if arc line is contained within the node(s)
		private bool InternalTerminus (GNode gnd)
		{
			if (gnd == null || gnd.Region == null) return false;
			int iMidlineWidthMinimum = 2;
			Rectangle rcAdjusted = new Rectangle(lnArc.Start, new Size(lnArc.XLength, lnArc.YLength));
			if (Math.Abs(rcAdjusted.Height) > iMidlineWidthMinimum) 
				rcAdjusted.Inflate(new Size(0, rcAdjusted.Height > 0 ? -iMidlineWidthMinimum : iMidlineWidthMinimum)); 
			if (Math.Abs(rcAdjusted.Width) > iMidlineWidthMinimum) 
				rcAdjusted.Inflate(new Size(rcAdjusted.Width > 0 ? -iMidlineWidthMinimum : iMidlineWidthMinimum, 0)); 

			Line lnArcMidline = new Line(rcAdjusted.Left, rcAdjusted.Top, rcAdjusted.Left + rcAdjusted.Width, rcAdjusted.Top + rcAdjusted.Height);
			Line lnArcRelative = lnArcMidline.ToContainer(this);
			Line lnTermninus = lnArcRelative.FromContainer(gnd);
			bool bStart = gnd.Region.IsVisible(lnTermninus.Start);
			bool bEnd = gnd.Region.IsVisible(lnTermninus.End);
			return (bStart || bEnd);
		}


		/// <summary>
		/// If both nodes exist and the line is longer than the larger node in both width and
		/// height, the line is never void. Otherwise it is void when its length does not exceed
		/// iHeadLength, when an end falls inside the child, or when an end falls inside the parent.
		/// </summary>
		private bool IsLineVoid()
		{
			int iHeadLength = IsArrowheadActive ? 3 : ArrowheadSize;
			if (gndChild != null && gndParent != null) 
			{
				Size sz = new Size(Math.Max(gndChild.Size.Width, gndParent.Size.Width),
					Math.Max(gndChild.Size.Height, gndParent.Size.Height));
				int iMax = (int) lnArc.Length;
				if (iMax > sz.Height && iMax > sz.Width)
					return false;
			}
			return !((iHeadLength < (int) lnArc.Length) &&
					 !InternalTerminus(gndChild)) ||
					 InternalTerminus(gndParent);
		}
		#endregion
		/// <summary>
		/// The Region clips both painting and hit-testing to the arrow shape. A void line leaves an
		/// empty path and so an empty Region.
		/// </summary>
		private void ComputePathSetRegion()
		{
			ComputePath();
			Region = new Region(gpathCached);
		}

		/// <summary>
		/// The arrow is built lying along the x axis, centred on the origin, and then rotated and
		/// moved onto the line. For a length of 100 and a head size of 12, the trunk spans x = -50
		/// to 38. The head's 24-px square spans x = 38 to 62, and its wedge opens around 180
		/// degrees from the centre at x = 50, so the tip lands exactly at the line's end.
		/// </summary>
		private bool ComputePath()
		{
			gpathCached.Reset();
			if (IsLineVoid())
			{
				return false;
			}

			// Slide to arc origin
			Point pntCenter = lnArc.Center;
			Matrix mOrigin = new Matrix();
			try
			{
				mOrigin.Translate(-pntCenter.X, -pntCenter.Y);
				gpathCached.Transform(mOrigin);
			}
			finally 
			{
				if (mOrigin != null)
					((IDisposable)mOrigin).Dispose();
			}
			// Define arc centered around arc origin
			float fArcLength = (float) lnArc.Length;
			float fHalfLength = fArcLength / 2;
			float fHalfWidth = fPenWidth;
			float fArrowAdjust = fArcLength;
			if (IsArrowheadActive) fArrowAdjust -= ArrowheadSize;
			RectangleF rcTrunk = new RectangleF(new PointF(-(fArcLength / 2), -(fHalfWidth / 2)), new SizeF(fArrowAdjust, fHalfWidth));
			gpathCached.AddRectangle(rcTrunk);
			
			if (IsArrowheadActive)
			{
				float fStartAngle = 180.0F- idegArrowheadSweep / 2F;
				Rectangle rcHead = new Rectangle(new Point((int)(rcTrunk.X + rcTrunk.Width), -ArrowheadSize), new Size(ArrowheadRectEdge, ArrowheadRectEdge));
				gpathCached.AddPie(rcHead, fStartAngle, idegArrowheadSweep);
			}	
			double dSlope = dRadSlopeLast;
			Matrix mSlope = new Matrix();
			try
			{
				// Rotates by the negated slope in degrees, reduced by ReduceDegrees, and then
				// translates back to the line's centre.
				double dSlopeRot = TrigUtilities.ReduceDegrees(360-TrigUtilities.DegreesFromRadians(dSlope));
				mSlope.Rotate((float) dSlopeRot);
				gpathCached.Transform(mSlope);
				Matrix mRestore = new Matrix();
				try
				{
					mRestore.Translate(pntCenter.X, pntCenter.Y);
					gpathCached.Transform(mRestore);
				}
				finally {
					if (mRestore != null) ((IDisposable)mRestore).Dispose();
				}
			}
			finally 
			{
				if (mSlope != null)
					((IDisposable)mSlope).Dispose();
			}
			return true;
		}
		
		/// <summary>
		/// True only when both nodes exist and their container rectangles overlap.
		/// </summary>
		private bool ParentIntersect()
		{
			if (gndChild == null || gndParent == null) return false;
			Rectangle rcChild = TrigUtilities.ContainerRectangle(gndChild);
			Rectangle rcParent = TrigUtilities.ContainerRectangle(gndParent);
			return rcChild.IntersectsWith(rcParent);
		}
		
		/// <summary>
		/// Builds the line, derives the orientation and slope from it, sets the shape, and saves
		/// the display signature so that HandleSelection can later tell a selection-only change
		/// from a geometry change.
		/// </summary>
		private void CalculateLine(ECalcReason eReason)
		{
			Line lnNew = DefaultLinePoints();
			switch (eConnectMode)
			{
				case EConnectMode.Centriods:
					lnNew = CalculateCentriodLine(eReason, lnNew);
					break;
				case EConnectMode.Connections:
					lnNew = CalculateConnectionLine(eReason, lnNew);
					break;
			}
			lnArc = lnNew;
			orientation = ComputeArrowSlope(out dRadSlopeLast);
			
			ComputePathSetRegion();
			lDisplaySignature = DisplaySignature();
		}
		
		/// <summary>
		/// Places each end on its chosen side. For each end set to Default, the loops try the sides
		/// North to West (ordinals 1 to 4) and keep the pair giving the strictly shortest line,
		/// starting from the South-to-North pair. With no nodes, the default line is returned
		/// unchanged.
		/// </summary>
		protected Line CalculateConnectionLine (ECalcReason eReason, Line lnNew)
		{
			if (gndParent != null || gndChild != null)
			{
				lnNew = lnNew.ToContainer(this);
				bool bDefaultFound = false;
				if (gndParent != null)
				{
					lnNew.Start = ConnectionPoint(false, econnParent);
					bDefaultFound = econnParent == EConnect.Default;
				}
				if (gndChild != null)
				{
					lnNew.End = ConnectionPoint(true, econnChild);
					bDefaultFound = bDefaultFound || (econnChild == EConnect.Default);
				}
				if (bDefaultFound)
				{
					//  Minimize the distance of a non-specific connection for parent and/or child 
					Line lnEnd = new Line(lnNew);
					double dNormalLength = lnEnd.Length;
					int iEnd = (int) econnParent;
					EConnect econnFirst = econnParent;
					EConnect econnNext = econnChild;
					EConnect econnFirstMinimum = econnNext;
					EConnect econnNextMinimum = econnNext;
					while (true)
					{
						if (gndParent != null && econnParent == EConnect.Default)
						{
							if (++iEnd > 4) break;
							econnFirst = (EConnect) iEnd;
							lnEnd.Start = ConnectionPoint(false, econnFirst);
						}
						// Iterate across all four corners of the two ouside boundaries
						int iNext = (int) econnChild;
						while (true)
						{
							if (gndChild != null && econnChild == EConnect.Default)
							{
								if (++iNext > 4) break;
								econnNext = (EConnect) iNext;
								lnEnd.End = ConnectionPoint(true, econnNext);
							}
							double dTrialLength = lnEnd.Length;
							if (dTrialLength < dNormalLength)
							{
								lnNew = lnEnd;
								dNormalLength = dTrialLength;
								econnNextMinimum = econnNext;
								econnFirstMinimum = econnFirst;
							}
							// Check to see if we have reached the limits of all permutations
							if (!(gndChild != null && econnChild == EConnect.Default && iNext < 4))
								break;
						}
						if (!(gndParent != null && econnParent == EConnect.Default && iEnd < 4))
							break;
					}
				}
				ResizeToFitAndMove(ref lnNew);
			}
			return lnNew;
		}
		
		/// <summary>
		/// Starts centre to centre, then replaces each end with the point where that node's outline
		/// meets the line, using Intersection. The child's slope is taken from the reversed line
		/// after the parent's end has already moved, so the child's direction depends on that new
		/// point.
		/// </summary>
		private Line CalculateCentriodLine (ECalcReason eReason, Line lnNew)
		{
			if (gndParent != null || gndChild != null)
			{
				lnNew = lnNew.ToContainer(this);
				
				// If a Parent exists, use its centroid (else use our upper left)...point #1
				if (gndParent != null)
				{
					lnNew.Start = TrigUtilities.ContainerCentriod(gndParent);
				}
				
				// If a Child exists, use its centroid (else use our lower right)...point #2
				if (gndChild != null)
				{
					lnNew.End = TrigUtilities.ContainerCentriod(gndChild);
				}
				
				// Locate an arrow edge that is intersected by the slope
				double dSlope;
				if (gndParent != null)
				{
					dSlope = lnNew.Slope(false);
					lnNew.Start = gndParent.Intersection(dSlope);
				}
				if (gndChild != null)
				{
					dSlope = lnNew.Reverse().Slope(false);
					lnNew.End = gndChild.Intersection(dSlope);
				}
				ResizeToFitAndMove(ref lnNew);
			}
			return lnNew;
		}
		#region Paint
		/// <summary>
		/// Paints only the cached path, and nothing while a self-resize is in progress or the clip
		/// area is empty.
		/// </summary>
		protected override void OnPaint ( PaintEventArgs e )
		{
			if (iSelfResize == 0 && !e.ClipRectangle.IsEmpty)
			{
				e.Graphics.FillPath(brshCached, gpathCached);
			}
		}

		/// <summary>
		/// Clears the pending stamp before recalculating. The cache is rebuilt so the colour
		/// matches the current selection.
		/// </summary>
		private void CheckPainting()
		{
			if (IsPaintingDeferred)
			{
				if (DeferredTicksElapsed >= tsRecalculateMinimum.Ticks)
				{
					SetDeferredTicks(false);
					Recalculate(eCalcReasonDeferred, true);
				}
			}
		}
		#endregion
		#endregion

		#region Events

		/// <summary>
		/// The counter stops a nested tick from starting a second CheckPainting while one is
		/// running.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			if (cTimerEntered == 0)
			{
				++cTimerEntered;
				CheckPainting();
				--cTimerEntered;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Passes the mouse-up to the owning GPanel before normal handling.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (gpnlOwner != null)
			{
				gpnlOwner.ControlMouseUp(this, e);
			}
			base.OnMouseUp(e);
		}

		/// <summary>
		/// The defaults are a 12-px head, a 30-degree sweep and a 300 ms recalculation delay.
		/// </summary>
		private static readonly int iArrowheadLengthDefault			 = 12;
		private static readonly int idegArrowheadSweepDefault			= 30;
		private static readonly TimeSpan tsRecalculateMinimumDefault	= new TimeSpan(0, 0, 0, 0, 300);
		
		private static Boolean bGPanelWarningIssued = false;
		
		/// <summary>
		/// While a recalculation is deferred, the first reason since the last recalculation is the
		/// one passed on.
		/// </summary>
		protected enum ECalcReason
		{
			Unknown,
			Load,
			Resize,
			PropertyChange,
			OrientationChange,
			ParentChange,
			ParentShapeChange,
			ChildChange,
			ChildShapeChange,
			ParentMove,
			ChildMove,
			ParentResize,
			ChildResize,
			ScrollHorz,
			ScrollVert,
			SelfMove,
			VisbilityChange,
			SelectionChange,
			SyncError
		}
		
		protected enum ESelectReason
		{
			OnGotFocus,
			OnLostFocus,
			OnEnter,
			OnLeave
		}
		
		
		private IContainer components;
		private Timer timer1;

		// Properties
		private TimeSpan tsRecalculateMinimum = tsRecalculateMinimumDefault;
		private EOrient orientation = EOrient.SENW;		
		private EConnectMode eConnectMode = EConnectMode.Centriods;
		private int iArrowheadLength = iArrowheadLengthDefault;
		private int idegArrowheadSweep = idegArrowheadSweepDefault;
		private float fPenWidth = 1.0F;
		private GNode gndParent = null;
		private GNode gndChild = null;
		private GPanel gpnlOwner = null;

		private EConnect econnParent = EConnect.Default;
		private EConnect econnChild = EConnect.Default;
		
		// Data
		private Line lnArc = new Line();
		private double dRadSlopeLast = 0;
		/// <summary>
		/// Holds the DateTime ticks of the most recently scheduled change, or -1 when none is
		/// pending.
		/// </summary>
		private long cRecalculateDeferredTicks = -1;
		private int cTimerEntered = 0;
		/// <summary>
		/// Non-zero while ResizeToFitAndMove sets Location and Size.
		/// </summary>
		private int iSelfResize = 0;
		/// <summary>
		/// Non-zero while ChangeVisibility sets Visible, so OnVisibleChanged ignores that change.
		/// </summary>
		private int iSelfVisibilityChange = 0;
		
		// Cache info
		private bool bVisiblePrior = true;
		private bool bFollowVisibility = true;
		private GraphicsPath gpathCached = new GraphicsPath();
		private Pen pnCached = null;
		private SolidBrush brshCached = null;
		private ECalcReason eCalcReasonDeferred = ECalcReason.Unknown;
		private bool bShowSelection = true;
		private bool	bSelected = false;
		private Color clrSelected = Color.Cyan;
		/// <summary>
		/// The signature saved by the last CalculateLine or HandleSelection.
		/// </summary>
		private long lDisplaySignature = 0;

		#region Public
		/// <summary>
		/// The connection search relies on the ordinals 1 to 4 being the four sides.
		/// </summary>
		public enum EConnect {Default, North, South, East, West, Last=West};
		public enum EConnectMode {Centriods, Connections};
		public enum EOrient {SWNE = 0, NWSE, NESW, SENW};
		#endregion
		#endregion
	}
}
