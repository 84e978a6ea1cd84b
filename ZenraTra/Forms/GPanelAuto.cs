/*
 * Displays a directed graph as node and arc controls placed by an arranger, and keeps them in step
 * with the graph. Assigning DirectedGraph clears the panel, has the arranger prepare the vertices,
 * creates a node for each selected vertex, then an arc for each selected edge whose ends both got
 * nodes, and finally subscribes to the graph's birth, death and change events. Vertices and nodes,
 * and edges and arcs, hold two-way links that the create and destroy paths set and clear, and
 * checks on those links decide whether an arc is built. Zoom menu items multiply a running scale
 * that sizes new nodes, the node font and the arranger's coordinates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

using ZenraTra.General;
using Dgraph = ZenraTra.General.Dgraph;

namespace ZenraTra.Forms
{
	public class GPanelAuto : GPanel
	{
		/// <summary>
		/// Multiplies each dimension and truncates toward zero; 50 x 30 at 1.2 gives 60 x 36, and
		/// at 1.44 gives 72 x 43.
		/// </summary>
		public static Size Scale(Size sz, SizeF szfFactor)
		{
			return new Size((int)(sz.Width * szfFactor.Width), (int)(sz.Height * szfFactor.Height));
		}

		/// <summary>
		/// Divides and truncates, so a round trip can lose a pixel: 43 / 1.44 gives 29 where the
		/// height was 30.
		/// </summary>
		public static Size Unscale(Size sz, SizeF szfFactor)
		{
			return new Size((int)(sz.Width / szfFactor.Width), (int)(sz.Height / szfFactor.Height));
		}

		private Font fntNodeScaled = null;
		private ToolStripMenuItem ctxMnuLayout = null;
		private ToolStripMenuItem ctxMnuZoom = null;
		private ToolStripMenuItem ctxMnuZoomIn = null;
		private ToolStripMenuItem ctxMnuZoomOut = null;
		private ToolStripMenuItem ctxMnuZoomNormal = null;

		public GPanelAuto()
		{
			SetControlStyles();
			InitializePrivateControls();
			// Runs after the field initializers, so the 1000 x 1000 default is replaced by three
			// quarters of the primary screen, e.g. 1920 x 1080 gives 1440 x 810.
			Rectangle rctScreen = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
			szPanelSizeMaximum = new Size(rctScreen.Width * 3 / 4, rctScreen.Height * 3 / 4);
		}

		private void InitializePrivateControls()
		{
			// A separate copy, so RescaleNodesFont can dispose it without disposing the node font
			// itself.
			fntNodeScaled = (Font)NodeFont.Clone();

			// 'Layout' menu item
			ctxMnuLayout = new ToolStripMenuItem();
			ctxMnuLayout.Name = "ctxMnuLayout";
			ctxMnuLayout.Size = new System.Drawing.Size(174, 22);
			ctxMnuLayout.Text = "Layout Graph";
			ctxMnuLayout.Click += new System.EventHandler(ctxMnuLayoutClicked);

			// 'Zoom' with submenu items
			ctxMnuZoom = new ToolStripMenuItem();
			ctxMnuZoom.Name = "ctxMnuZoom";
			ctxMnuZoom.Size = new System.Drawing.Size(174, 22);
			ctxMnuZoom.Text = "Zoom";

			// Zoom only opens its submenu, so it has no click handler.
			ContextMenuSave.Items.AddRange(new ToolStripItem[] { ctxMnuLayout, ctxMnuZoom });

			ctxMnuZoomIn = new ToolStripMenuItem();
			ctxMnuZoomIn.Name = "ctxMnuZoomIn";
			ctxMnuZoomIn.Size = new System.Drawing.Size(174, 22);
			ctxMnuZoomIn.Text = "In";
			ctxMnuZoomIn.Click += new System.EventHandler(ctxMnuZoomIn_Click);

			ctxMnuZoomOut = new ToolStripMenuItem();
			ctxMnuZoomOut.Name = "ctxMnuZoomOut";
			ctxMnuZoomOut.Size = new System.Drawing.Size(174, 22);
			ctxMnuZoomOut.Text = "Out";
			ctxMnuZoomOut.Click += new System.EventHandler(ctxMnuZoomOut_Click);

			ctxMnuZoomNormal = new ToolStripMenuItem();
			ctxMnuZoomNormal.Name = "ctxMnuZoomNormal";
			ctxMnuZoomNormal.Size = new System.Drawing.Size(174, 22);
			ctxMnuZoomNormal.Text = "Normal (100%)";
			ctxMnuZoomNormal.Click += new System.EventHandler(ctxMnuZoomNormal_Click);

			ctxMnuZoom.DropDownItems.AddRange(new ToolStripItem[] { ctxMnuZoomNormal, ctxMnuZoomIn, ctxMnuZoomOut });
		}

		public override Font NodeFont
		{ 
			set
			{
				// Setting the font also rebuilds the scaled copy and gives it to every existing
				// node, so nodes follow the current zoom.
				fntNode = value;
				RescaleNodesFont();
			}

			get
			{
				return fntNode; 
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Font NodeFontScaled { get { return fntNodeScaled; } }
		/// <summary>
		/// Returns the running total, not the per-step factor.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public SizeF ScaleFactor { get { return szfScaleBase; } }

		/// <summary>
		/// Per-step factor: In multiplies the running scale by 1.2, Out by 1 / 1.2.
		/// </summary>
		private SizeF szfScaleFactor = new SizeF(1.2f, 1.2f);

		protected override void OnCreateControl()
		{
			fntNodeScaled = (Font)fntNode.Clone();
			base.OnCreateControl();
		}

		/// <summary>
		/// Product of every step applied so far; two Zoom In steps make it 1.44.
		/// </summary>
		private SizeF szfScaleBase = new SizeF(1.0f, 1.0f);

		private void Rescale(SizeF szfFactor)
		{
			// Accumulated first so the arranger, the font and the menu text below all see the new
			// total.
			szfScaleBase = new SizeF(szfScaleBase.Width * szfFactor.Width, szfScaleBase.Height * szfFactor.Height);

			// Only the step is applied here, because the controls already carry the earlier steps.
			base.Scale(szfFactor);

			Arranger.ScaleFactor = szfScaleBase;
			RescaleNodesFont();

			// Shows the inverse of the total as a percentage: after one Zoom In the total is 1.2,
			// giving 83.
			float zoom = (1.0f / szfScaleBase.Width) * 100.0f;
			string menutext = String.Format("Normal (From {0}% to 100%)", (int)zoom);
			ctxMnuZoomNormal.Text = menutext;
		}

		private void RescaleNodesFont()
		{
			if (fntNodeScaled != null)
				fntNodeScaled.Dispose();
			float size = fntNode.Size * szfScaleBase.Width;
			fntNodeScaled =  new Font(fntNode.FontFamily, size, fntNode.Style, fntNode.Unit);

			Action(new GPanel.NodeActor(ScaleNode), null);
		}

		private void ctxMnuZoomOut_Click(object sender, EventArgs e)
		{
			Rescale(new SizeF(1.0f / szfScaleFactor.Width, 1.0f / szfScaleFactor.Height));
		}

		private void ctxMnuZoomIn_Click(object sender, EventArgs e)
		{
			Rescale(szfScaleFactor);
		}

		private void ctxMnuZoomNormal_Click(object sender, EventArgs e)
		{
			// Inverting the total makes this step bring it back to about 1; from 1.44 the step is
			// 1 / 1.44.
			SizeF szfFactor = new SizeF(1.0f / szfScaleBase.Width, 1.0f / szfScaleBase.Height);
			Rescale(szfFactor);
		}

		private void ScaleNode(GNode gnd)
		{
			gnd.Font = fntNodeScaled;
		}

		private bool bSynchronize = true;
		/// <summary>
		/// When false, graph events are ignored and the panel stays as it is until the graph is
		/// reassigned or laid out again.
		/// </summary>
		public bool Synchronize { get { return bSynchronize; } set { bSynchronize = value; } }

		class GPanelAutoLayout : LayoutEngine
		{
			/// <summary>
			/// Does nothing and returns false, so WinForms does not reposition the children;
			/// placement comes from the arranger and the zoom code.
			/// </summary>
			public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
			{
				return false;
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override LayoutEngine LayoutEngine
		{ 
			get
			{
				return new GPanelAutoLayout();
			}
		}

		
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public GraphLayoutEngineBase Arranger
		{ 
			get { return lyoDefault; } 
			set { lyoDefault = value; }
		}

		private GraphLayoutEngineBase lyoDefault = new GraphLayoutEngine();
		
		// Maximum dimension size of display - default is 1000 x 1000 pixels
		private static Size szPanelSizeMaximumDefault = new System.Drawing.Size(1000, 1000);

		// Maximum size of panel - set from the primary screen on construction
		private Size szPanelSizeMaximum = szPanelSizeMaximumDefault;
		
		/// <summary>
		/// Read only by Load, so a change takes effect the next time the graph is assigned or laid
		/// out.
		/// </summary>
		public Size PanelSizeMaximum { get { return szPanelSizeMaximum; } set { szPanelSizeMaximum = value; } }
		
		// Gap between nodes in pixels - default is 2 x 2 pixels between
		private static Size szNodeGapDefault = new System.Drawing.Size(2, 2);

		// Node gap for spacing between node drawing areas
		private Size szNodeGap = szNodeGapDefault;

		public Size NodeGap { get { return szNodeGap; } set { szNodeGap = value; } }
		
		private GNode.EShape eNodeShape = GNode.EShape.Ellipse;
		/// <summary>
		/// Applied only to nodes created afterwards.
		/// </summary>
		public GNode.EShape NodeShape { get { return eNodeShape; } set { eNodeShape = value; } }

		private IGraphGraph igAuto = null;
		
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public IGraphGraph DirectedGraph { get { return igAuto; } set { Reset(value, false); } }

		/// <summary>
		/// Null while nothing is bound, which makes every event check fail.
		/// </summary>
		private Dgraph Graph { get { return igAuto != null ? igAuto.Self : null; } }
		
		GPanel.NodeActor ndAct = null;
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public GPanel.NodeActor NodeCreationAction { get { return ndAct; } set { ndAct = value; } }
		
		GPanel.ArcActor acAct = null;
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public GPanel.ArcActor ArcCreationAction { get { return acAct; } set { acAct = value; } }

		public override void Destroy(GArc garc)
		{
			if (garc is GArcAuto)
			{
				GArcAuto gva = (GArcAuto)garc;
				IGraphEdge ige = gva.Edge;
				// Clearing the edge's link lets CreateAndInitializeArc build a new arc for this
				// edge later, since it only creates one when the link is null.
				if (ige != null) {
					ige.Arc = null;
					gva.Edge = null;
				}
			}
			base.Destroy(garc);
		}

		protected override void Destroy(GNode gnd, List<GArc> lstArcs)
		{
			if (gnd is GNodeAuto)
			{
				GNodeAuto gvn = (GNodeAuto)gnd;
				IGraphVertex igv = gvn.Vertex;
				// Clearing the vertex's link also stops new arcs attaching to this node, as arcs
				// need both end nodes linked.
				if (igv != null)
				{
					igv.Node = null;
					gvn.Vertex = null;
				}
			}
			base.Destroy(gnd, lstArcs);	
		}

		/// <summary>
		/// Removes nodes whose vertex the arranger no longer selects; nodes without a vertex link
		/// are kept.
		/// </summary>
		public void Prune()
		{
			List<GNode> lstGnode = Collect<GNode>();
			List<GNode> lstRemove = new List<GNode>();
			foreach (GNode gn in lstGnode)
			{
				if (gn is GNodeAuto)
				{
					GNodeAuto gav = (GNodeAuto)gn;
					IGraphVertex igv = gav.Vertex;
					if (igv != null)
					{
						Dgraph.Vertex dvtx = igv.Self;
						if (!Arranger.SelectVertex(dvtx))
							lstRemove.Add(gn);
					}
				}
			}
			foreach (GNode gn in lstRemove)
			{
				Destroy(gn);
			}
		}

		protected void SetControlStyles()
		{
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			// Update the styles
			this.UpdateStyles();
		}
		
		private void Reset(IGraphGraph igNew, bool bForce)
		{
			// Reassigning the same graph does nothing unless forced, as RedoLayout does.
			if (igNew == igAuto && !bForce)
				return;

			Clear();
			
			igAuto = igNew;
			if (igAuto != null)
			{
				igAuto.Panel = this;
				Load();
				Bind(igAuto.Self);
			}
		}
		
		public override void Clear()
		{
			if (igAuto != null)
			{
				IGraphGraph igLocal = igAuto;
				// The field is nulled before unbinding and clearing, so any graph event raised
				// meanwhile fails SyncWithGraph and is ignored.
				igAuto = null;
				
				Unbind(igLocal.Self);
				igLocal.Panel = null;
			}
			
			base.Clear();
		}
		
		// Binding & unbinding
		private void Bind(Dgraph dg)
		{
			dg.EntityBirthEvent += new global::ZenraTra.General.Dgraph.EntityBirth(DgraphEntityBirthEvent);
			dg.EntityDeathEvent += new global::ZenraTra.General.Dgraph.EntityDeath(DgraphEntityDeathEvent);
			dg.EntityChangeEvent += new global::ZenraTra.General.Dgraph.EntityChange(DgraphEntityChangeEvent);
		}
		
		private void Unbind(Dgraph dg)
		{
			// A new delegate for the same method and target compares equal, so this removes the
			// handler added in Bind.
			dg.EntityBirthEvent -= new global::ZenraTra.General.Dgraph.EntityBirth(DgraphEntityBirthEvent);
			dg.EntityDeathEvent -= new global::ZenraTra.General.Dgraph.EntityDeath(DgraphEntityDeathEvent);
			dg.EntityChangeEvent -= new global::ZenraTra.General.Dgraph.EntityChange(DgraphEntityChangeEvent);
		}

		// Prepare layout
		private void Load()
		{
			// The arranger gets the current gap, node size, maximum and zoom before Prepare
			// returns the vertices to show.
			Arranger.Initialize();
			Arranger.NodeGap = NodeGap;
			Arranger.NodeSize = NodeSize;
			Arranger.PanelMaximum = PanelSizeMaximum;
			Arranger.ScaleFactor = szfScaleBase;
			List<Dgraph.Vertex> lstDvtx = Arranger.Prepare(Graph);
			
			// Panel size is set before nodes are created because ArrangeVertex fits vertices into
			// this.Size.
			SuspendLayout();
			
			// Specify size of panel
			this.Size = Arranger.PanelSize;
			
			// Draw basic bubbles for our nodes
			foreach (Dgraph.Vertex dvtx in lstDvtx)
			{
				// All nodes come first, because an arc is only built when both end vertices
				// already have nodes.
				GNode gnd = CreateAndInitializeNode(dvtx, true);
			}
			
			// 'from' & 'to' relations only - no recursion then back
			foreach (Dgraph.Vertex dvtx in lstDvtx)
			{

				// Iterate twice
				for (int iType = 0; iType < 2; iType++)
				{
					bool bParent = iType == 0;
					// An edge is reached from both ends and on both passes; CreateAndInitializeArc
					// returns the existing arc on repeats.
					Dgraph.RelationEnumerator<Dgraph.Vertex, Dgraph.Edge> enumRelations = new Dgraph.RelationEnumerator<Dgraph.Vertex, Dgraph.Edge>(dvtx, Dgraph.ERelation.None);
					Dgraph.Edge edg = null;
					while ((edg = enumRelations.GetNextEdge()) != null)
					{
						Dgraph.Vertex dvtxParent = edg.Parent;
						Dgraph.Vertex dvtxChild = edg.Child;

						Debug.Assert(dvtxParent == dvtx || dvtxChild == dvtx);

						GArc garc;
						garc = CreateAndInitializeArc(edg);
					}
				}
			}

			this.Size = Arranger.PanelSize;
			SetControlStyles();
			ResumeLayout();
		}
		

		private void RedoLayout()
		{
			if (DirectedGraph == null)
				return;
			Reset(DirectedGraph, true);
		}


		private GNode CreateAndInitializeNode(Dgraph.Vertex vtx, bool bLayout)
		{
			// Rejected vertices get no node, and no arcs are then built to them.
			if (!Arranger.SelectVertex(vtx))
				return null;

			GNodeAuto gvn = new GNodeAuto();
			CreateNode(gvn, false);
			gvn.Size = Scale(NodeSize, szfScaleBase);
			gvn.Shape = NodeShape;
			
			// Set name properties from vertex
			gvn.NodeName = vtx.DisplayName;
			// E.g. serial 7 gives Node_7.
			string strName = String.Format("Node_{0}", vtx.Serial);
			gvn.Name = strName;
			gvn.NodeColor = DefaultNodeColor;
			gvn.Vertex = (IGraphVertex)vtx;
			((IGraphVertex)vtx).Node = gvn;

			// When loading, vertices with a non-negative top level get a layout position; births
			// from events pass false and are fitted into the current panel size.
			if (bLayout && vtx.TopLevel >= 0)
				gvn.Location = Arranger.LayoutVertex(vtx);
			else
				gvn.Location = Arranger.ArrangeVertex(vtx, this.Size);
			ScaleNode(gvn);

			// The callback runs last, so it sees the node with its size, links, location and font
			// set.
			if (ndAct != null)
				ndAct(gvn);

			return gvn;
		}

		private GArc CreateAndInitializeArc(Dgraph.Edge edg)
		{
			Dgraph.Vertex dvtxParent = edg.Parent;
			Dgraph.Vertex dvtxChild = edg.Child;

			GArcAuto gva = null;
			bool bCreateArc = false;

			IGraphEdge ige = edg as IGraphEdge;
			IGraphVertex igvParent = dvtxParent as IGraphVertex;
			IGraphVertex igvChild = dvtxChild as IGraphVertex;
			if (ige != null)
			{
				// An edge that already has an arc gets it back unchanged, which makes repeated
				// calls harmless.
				gva = ige.Arc;

				// Check if either parent or child failed to create their nodes
				bCreateArc = gva == null && igvChild != null && igvParent != null
					&& igvParent.Node != null && igvChild.Node != null
					&& Arranger.SelectEdge(edg);
			}

			if (bCreateArc)
			{
				gva = new GArcAuto();
				CreateArc(gva, false);
				// The delay is copied only when the panel's setting differs from the default.
				if (ArcRecalculateDelay != ArcRecalculateDelayDefault)
					gva.RecalculateDelay = ArcRecalculateDelay;
				gva.NodeParent = igvParent.Node;
				gva.NodeChild = igvChild.Node;

				string strName = String.Format("Arc_{0}", edg.Serial);
				gva.Name = strName;
				gva.ForeColor = DefaultArcColor;

				gva.Edge = (IGraphEdge)edg;
				ige.Arc = gva;
				if (acAct != null)
					acAct(gva);
			}

			// Null when the edge lacks the interface, an end has no node, or the arranger rejects
			// the edge.
			return gva;
		}
		
		private void ChangedNode(GNode gn, Dgraph.Vertex vtx)
		{
			// A change can hide a vertex by destroying its node, but vertices without a node never
			// reach here, so a change cannot bring one back.
			bool ok = Arranger.SelectVertex(vtx);
			if (ok)
			{
				gn.NodeName = vtx.DisplayName;
			}
			else
			{
				Destroy(gn);
			}
		}

		private void ChangedArc(GArc garc, Dgraph.Edge edg)
		{
			bool ok = Arranger.SelectEdge(edg);
			if (!ok)
			{
				Destroy(garc);
			}
		}
		
		// Check if graph we're getting events from is equal to us and
		// if events should be synchronized.... 
		private bool SyncWith(object sender)
		{
			Dgraph dg = sender as Dgraph;
			return dg != null && SyncWithGraph(dg);
		}

		private bool SyncWithGraph(Dgraph dg)
		{
			// Events count only when they come from the bound graph and synchronization is on.
			return dg != null && dg == Graph && Synchronize;
		}
		
		
		// Synchronize panel with Graph events....

		// Death events
		private void DgraphEntityDeathEvent(object sender, Dgraph.Anchor anc)
		{
			if (!SyncWith(sender))
				return;

			if (anc is Dgraph.Vertex)
			{
				Dgraph.Vertex vtx = (Dgraph.Vertex)(anc);
				IGraphVertex igv = (IGraphVertex)vtx;
				if (igv != null)
				{
					GNode gn = igv.Node;
					// Destroy goes through the overrides, which also clear the two-way links.
					if (gn != null)
						Destroy(gn);
				}
				return;
			}

			if (anc is Dgraph.Edge)
			{
				Dgraph.Edge edg = (Dgraph.Edge)(anc);
				IGraphEdge iedg = (IGraphEdge)edg;
				if (iedg != null) {
					GArc garc = iedg.Arc;
					if (garc != null)
						Destroy(garc);
				}
				return;
			}
		}
		
		// Birth events
		private void DgraphEntityBirthEvent(object sender, Dgraph.Anchor anc)
		{
			if (!SyncWith(sender))
				return;

			if (anc is Dgraph.Vertex)
			{
				Dgraph.Vertex vtx = (Dgraph.Vertex)(anc);
				GNode gn = CreateAndInitializeNode(vtx, false);
				return;
			}
			
			if (anc is Dgraph.Edge)
			{
				Dgraph.Edge edg = (Dgraph.Edge)(anc);
				// An edge born before its end vertices have nodes gets no arc, and later vertex
				// births do not revisit it.
				GArc garc = CreateAndInitializeArc(edg);
				return;
			}
		}

		private void DgraphEntityChangeEvent(object sender, Dgraph.Anchor anc)
		{
			if (!SyncWith(sender))
				return;
			
			if (anc is Dgraph.Vertex)
			{
				Dgraph.Vertex vtx = (Dgraph.Vertex)(anc);
				IGraphVertex igv = vtx as IGraphVertex;
				if (igv != null && igv.Node != null)
				{
					ChangedNode(igv.Node, vtx);
				}
				return;
			}
			
			if (anc is Dgraph.Edge)
			{
				Dgraph.Edge edg = (Dgraph.Edge)(anc);
				IGraphEdge ige = edg as IGraphEdge;
				if (ige != null && ige.Arc != null)
				{
					ChangedArc(ige.Arc, edg);
				}
				return;
			}
		}

        
        /// <summary>
        /// Rebuilds the whole panel from the bound graph with a fresh layout.
        /// </summary>
        private void ctxMnuLayoutClicked(object sender, EventArgs e)
        {
            RedoLayout();
        }
	}
}
