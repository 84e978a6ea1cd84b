using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenraTra.Forms
{
	/// <summary>
	/// Panel holding graph nodes and the arcs between them. Its context menu saves the drawn graph
	/// as an image; right clicks on its nodes and arcs open the same menu.
	/// </summary>
	public class GPanel : System.Windows.Forms.Panel
	{
		public delegate void NodeActor(GNode gnd);
		public delegate void ArcActor(GArc garc);

		public GPanel()
		{
			ToolStripMenuItem ctxMnuSaveImage = new ToolStripMenuItem();
			ctxMnuSaveImage.Name = "ctxMnuSaveImage";
			ctxMnuSaveImage.Text = "Save Image...";
			ctxMnuSaveImage.Click += new EventHandler(ctxMnuSaveImage_Click);
			ctxMnuSave.Items.Add(ctxMnuSaveImage);
			this.ContextMenuStrip = ctxMnuSave;
			this.BackColor = Color.White;
		}

		/// <summary>
		/// The GPanel that holds the control, or null.
		/// </summary>
		public static GPanel GPanelParent(Control ctl)
		{
			return ctl.Parent as GPanel;
		}

		public static TimeSpan ArcRecalculateDelayDefault { get { return GArc.RecalculateDelayDefault; } }

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public ContextMenuStrip ContextMenuSave { get { return ctxMnuSave; } }

		public TimeSpan ArcRecalculateDelay { get { return tsArcRecalculateDelay; } set { tsArcRecalculateDelay = value; } }
		public Size NodeSize { get { return szNode; } set { szNode = value; } }
		public Color DefaultNodeColor { get { return clrNodeDefault; } set { clrNodeDefault = value; } }
		public Color DefaultArcColor { get { return clrArcDefault; } set { clrArcDefault = value; } }

		public virtual Font NodeFont
		{
			get { return fntNode; }
			set
			{
				fntNode = value;
				Action(delegate(GNode gnd) { gnd.Font = value; }, null);
			}
		}

		/// <summary>
		/// Adds the node; bDefaults gives it the panel's node size, colour and font.
		/// </summary>
		public void CreateNode(GNode gnd, bool bDefaults)
		{
			if (bDefaults)
			{
				gnd.Size = NodeSize;
				gnd.NodeColor = DefaultNodeColor;
				gnd.Font = NodeFont;
			}
			Controls.Add(gnd);
		}

		/// <summary>
		/// Adds the arc; bDefaults gives it the panel's arc colour and recalculation delay.
		/// </summary>
		public void CreateArc(GArc garc, bool bDefaults)
		{
			if (bDefaults)
			{
				garc.ForeColor = DefaultArcColor;
				garc.RecalculateDelay = ArcRecalculateDelay;
			}
			Controls.Add(garc);
		}

		public virtual void Destroy(GArc garc)
		{
			Controls.Remove(garc);
			garc.NodeParent = null;
			garc.NodeChild = null;
			garc.Dispose();
		}

		/// <summary>
		/// Destroys the node together with every arc that ends on it.
		/// </summary>
		public void Destroy(GNode gnd)
		{
			List<GArc> lstArcs = Collect<GArc>().FindAll(delegate(GArc garc) { return garc.NodeParent == gnd || garc.NodeChild == gnd; });
			Destroy(gnd, lstArcs);
		}

		protected virtual void Destroy(GNode gnd, List<GArc> lstArcs)
		{
			foreach (GArc garc in lstArcs)
				Destroy(garc);
			Controls.Remove(gnd);
			gnd.Dispose();
		}

		public virtual void Clear()
		{
			foreach (GArc garc in Collect<GArc>())
				Destroy(garc);
			foreach (GNode gnd in Collect<GNode>())
				Destroy(gnd);
		}

		/// <summary>
		/// The panel's own controls of type T, in z-order.
		/// </summary>
		public List<T> Collect<T>() where T : Control
		{
			List<T> lst = new List<T>();
			foreach (Control ctl in Controls)
				if (ctl is T)
					lst.Add((T)ctl);
			return lst;
		}

		/// <summary>
		/// Applies ndAct to every node and acAct to every arc; either may be null.
		/// </summary>
		public void Action(NodeActor ndAct, ArcActor acAct)
		{
			if (ndAct != null)
				foreach (GNode gnd in Collect<GNode>())
					ndAct(gnd);
			if (acAct != null)
				foreach (GArc garc in Collect<GArc>())
					acAct(garc);
		}

		/// <summary>
		/// Mouse-up on a node or arc: the right button opens the panel's menu there.
		/// </summary>
		public void ControlMouseUp(Control ctl, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				ContextMenuSave.Show(ctl, e.Location);
		}

		/// <summary>
		/// Writes the panel as it is drawn, nodes and arcs included, to an image file whose type
		/// follows the extension (PNG when unknown).
		/// </summary>
		public void SaveImage(string sPath)
		{
			foreach (GArc garc in Collect<GArc>())
				garc.PrepareForImage();
			using (Bitmap bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
			{
				using (Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(BackColor);
					// Back to front: the last control in Controls is the bottom one.
					for (int i = Controls.Count - 1; i >= 0; i--)
					{
						Control ctl = Controls[i];
						if (!ctl.Visible)
							continue;
						// Nodes and arcs paint only their own shapes, so the bounds are clip enough.
						g.SetClip(ctl.Bounds);
						g.TranslateTransform(ctl.Left, ctl.Top);
						InvokePaint(ctl, new PaintEventArgs(g, new Rectangle(Point.Empty, ctl.Size)));
						g.ResetTransform();
						g.ResetClip();
					}
				}
				bmp.Save(sPath, GraphHelper.ImageFormatFromPath(sPath));
			}
		}

		private void ctxMnuSaveImage_Click(object sender, EventArgs e)
		{
			string sPath = GraphSaver.GetGraphFileName(sImagePathLast);
			if (sPath == null)
				return;
			sImagePathLast = sPath;
			SaveImage(sPath);
		}

		protected Font fntNode = new Font("Tahoma", 8F);

		private ContextMenuStrip ctxMnuSave = new ContextMenuStrip();
		private TimeSpan tsArcRecalculateDelay = ArcRecalculateDelayDefault;
		private Size szNode = new Size(80, 40);
		private Color clrNodeDefault = Color.LightSteelBlue;
		private Color clrArcDefault = Color.MidnightBlue;
		private string sImagePathLast = null;
	}
}
