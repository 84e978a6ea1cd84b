using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZenraTra.Forms
{
	/// <summary>
	/// A graph node: a named shape whose region is the shape itself, so clicks and arc ends
	/// outside the shape do not count as inside the node.
	/// </summary>
	public class GNode : System.Windows.Forms.UserControl
	{
		public delegate void OnShapeChangeDelegate(GNode gnd);
		public event OnShapeChangeDelegate OnShapeChange;

		public enum EShape { Ellipse, Rectangle };

		public GNode()
		{
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.UpdateStyles();
			this.Name = "GNode";
			ForeColor = Color.Black;
			UpdateRegion();
		}

		public EShape Shape
		{
			get { return eShape; }
			set
			{
				if (eShape == value) return;
				eShape = value;
				UpdateRegion();
				Invalidate();
				if (OnShapeChange != null)
					OnShapeChange(this);
			}
		}

		public string NodeName
		{
			get { return sNodeName; }
			set { sNodeName = value; Invalidate(); }
		}

		public Color NodeColor
		{
			get { return clrNode; }
			set { clrNode = value; Invalidate(); }
		}

		/// <summary>
		/// Where a ray from the node's centre, leaving at dSlope radians (counterclockwise from
		/// east, y up), crosses the node's outline; in the container's coordinates.
		/// </summary>
		public Point Intersection(double dSlope)
		{
			double a = Width / 2.0, b = Height / 2.0;
			double dx = Math.Cos(dSlope), dy = -Math.Sin(dSlope);
			double t;
			if (eShape == EShape.Ellipse)
				t = 1.0 / Math.Sqrt((dx * dx) / (a * a) + (dy * dy) / (b * b));
			else
				t = Math.Min(dx == 0 ? double.MaxValue : a / Math.Abs(dx), dy == 0 ? double.MaxValue : b / Math.Abs(dy));
			return new Point(Left + (int)Math.Round(a + t * dx), Top + (int)Math.Round(b + t * dy));
		}

		private GraphicsPath ShapePath()
		{
			GraphicsPath gp = new GraphicsPath();
			Rectangle rc = new Rectangle(0, 0, Math.Max(1, Width - 1), Math.Max(1, Height - 1));
			if (eShape == EShape.Ellipse)
				gp.AddEllipse(rc);
			else
				gp.AddRectangle(rc);
			return gp;
		}

		private void UpdateRegion()
		{
			// One pixel larger than the drawn shape, so the region takes in the outline.
			using (GraphicsPath gp = new GraphicsPath())
			{
				if (eShape == EShape.Ellipse)
					gp.AddEllipse(0, 0, Width + 1, Height + 1);
				else
					gp.AddRectangle(new Rectangle(0, 0, Width + 1, Height + 1));
				Region = new Region(gp);
			}
		}

		protected override void OnResize(EventArgs e)
		{
			UpdateRegion();
			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (GraphicsPath gp = ShapePath())
			using (SolidBrush brsh = new SolidBrush(clrNode))
			using (Pen pn = new Pen(ForeColor))
			{
				g.FillPath(brsh, gp);
				g.DrawPath(pn, gp);
			}
			if (!string.IsNullOrEmpty(sNodeName))
			{
				using (StringFormat sf = new StringFormat())
				using (SolidBrush brsh = new SolidBrush(ForeColor))
				{
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
					g.DrawString(sNodeName, Font, brsh, new RectangleF(0, 0, Width, Height), sf);
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			GPanel gpnl = GPanel.GPanelParent(this);
			if (gpnl != null)
				gpnl.ControlMouseUp(this, e);
			base.OnMouseUp(e);
		}

		private EShape eShape = EShape.Ellipse;
		private string sNodeName = null;
		private Color clrNode = Color.LightSteelBlue;
	}
}
