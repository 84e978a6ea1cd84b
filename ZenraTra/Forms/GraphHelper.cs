using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace ZenraTra.Forms
{
	/// <summary>
	/// Draws the dataset of an IGraphable in a box of the graphable's size: title at the top,
	/// legend (the window shown) at the bottom, the data plotted between them.
	/// </summary>
	public class GraphHelper
	{
		private IGraphable igr;
		private GraphDataset gds;
		// Per stream, the data points in box pixels, with runs falling on one pixel kept once.
		private List<PointF[]> lstBuckets = new List<PointF[]>();
		private Size szBucketized = Size.Empty;

		private static readonly int iMargin = 4;
		private static readonly int cGridDivisions = 10;

		public GraphHelper(IGraphable igr, GraphDataset gds)
		{
			this.igr = igr;
			this.gds = gds;
			Bucketize();
		}

		public GraphDataset Dataset { get { return gds; } }

		/// <summary>
		/// The box the graph is drawn in: the graphable's size.
		/// </summary>
		public Size BoxSize { get { return igr.Size; } }

		/// <summary>
		/// Maps the data in the dataset's window to the pixels of the plot area.
		/// </summary>
		public void Bucketize()
		{
			lstBuckets.Clear();
			szBucketized = BoxSize;
			if (gds == null) return;
			RectangleF rcfWin = gds.Window();
			Rectangle rcPlot = PlotRectangle();
			foreach (PointF[] apntf in gds.Streams)
			{
				List<PointF> lst = new List<PointF>();
				foreach (PointF pntf in apntf)
				{
					PointF pntfPix = new PointF(
						Clamp(rcPlot.Left + (pntf.X - rcfWin.Left) / rcfWin.Width * rcPlot.Width),
						Clamp(rcPlot.Bottom - (pntf.Y - rcfWin.Top) / rcfWin.Height * rcPlot.Height));
					if (lst.Count > 0 && Point.Round(lst[lst.Count - 1]) == Point.Round(pntfPix))
						continue;
					lst.Add(pntfPix);
				}
				lstBuckets.Add(lst.ToArray());
			}
		}

		// Far-off points are held near the box so that drawing them cannot overflow.
		private static float Clamp(float f)
		{
			return Math.Max(-10000F, Math.Min(20000F, f));
		}

		private Rectangle PlotRectangle()
		{
			int iTop = iMargin + (string.IsNullOrEmpty(igr.Title) ? 0 : igr.TitleFont.Height + iMargin);
			int iBottom = BoxSize.Height - iMargin - igr.LegendFont.Height - iMargin;
			return Rectangle.FromLTRB(iMargin, iTop, Math.Max(iMargin + 1, BoxSize.Width - iMargin), Math.Max(iTop + 1, iBottom));
		}

		/// <summary>
		/// Writes the drawn graph to an image file whose type follows the extension (PNG when
		/// unknown).
		/// </summary>
		public void SaveGraphImage(string sPath)
		{
			if (BoxSize != szBucketized)
				Bucketize();
			using (Bitmap bmp = new Bitmap(BoxSize.Width, BoxSize.Height))
			{
				using (Graphics g = Graphics.FromImage(bmp))
					Draw(g);
				bmp.Save(sPath, ImageFormatFromPath(sPath));
			}
		}

		private void Draw(Graphics g)
		{
			g.Clear(igr.BackColor);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			Rectangle rcPlot = PlotRectangle();
			using (StringFormat sf = new StringFormat())
			{
				sf.Alignment = StringAlignment.Center;
				if (!string.IsNullOrEmpty(igr.Title))
					using (SolidBrush brsh = new SolidBrush(igr.TitleColor))
						g.DrawString(igr.Title, igr.TitleFont, brsh, new RectangleF(0, iMargin, BoxSize.Width, igr.TitleFont.Height), sf);
				if (gds != null)
				{
					RectangleF rcfWin = gds.Window();
					string sLegend = String.Format("x {0:G4} to {1:G4}, y {2:G4} to {3:G4}", rcfWin.Left, rcfWin.Right, rcfWin.Top, rcfWin.Bottom);
					using (SolidBrush brsh = new SolidBrush(igr.LegendColor))
						g.DrawString(sLegend, igr.LegendFont, brsh, new RectangleF(0, rcPlot.Bottom + iMargin, BoxSize.Width, igr.LegendFont.Height), sf);
				}
			}
			DrawGrid(g, rcPlot);
			g.SetClip(rcPlot);
			using (Pen pn = new Pen(igr.LineColor, igr.GraphWidth))
			using (SolidBrush brshLine = new SolidBrush(igr.LineColor))
			using (SolidBrush brshPoint = new SolidBrush(igr.PointColor))
			{
				pn.DashStyle = igr.LineStyle;
				foreach (PointF[] apntf in lstBuckets)
				{
					switch (igr.GraphType)
					{
						case EGraphType.Line:
							if (apntf.Length > 1) g.DrawLines(pn, apntf);
							break;
						case EGraphType.Smooth:
							if (apntf.Length > 1) g.DrawCurve(pn, apntf);
							break;
						case EGraphType.Bar:
							DrawBars(g, brshLine, rcPlot, apntf);
							break;
					}
					if (igr.Points)
					{
						float fSize = igr.PointSize;
						foreach (PointF pntf in apntf)
							g.FillEllipse(brshPoint, pntf.X - fSize, pntf.Y - fSize, 2 * fSize, 2 * fSize);
					}
				}
			}
			g.ResetClip();
		}

		/// <summary>
		/// Bars stand on y = 0, or on the nearer edge of the plot when 0 is outside the window.
		/// </summary>
		private void DrawBars(Graphics g, Brush brsh, Rectangle rcPlot, PointF[] apntf)
		{
			if (apntf.Length == 0) return;
			RectangleF rcfWin = gds.Window();
			float fBase = rcPlot.Bottom + rcfWin.Top / rcfWin.Height * rcPlot.Height;
			fBase = Math.Max(rcPlot.Top, Math.Min(rcPlot.Bottom, fBase));
			float fWidth = Math.Max(1F, (float)rcPlot.Width / apntf.Length - 1);
			foreach (PointF pntf in apntf)
				g.FillRectangle(brsh, pntf.X - fWidth / 2, Math.Min(pntf.Y, fBase), fWidth, Math.Abs(fBase - pntf.Y));
		}

		private void DrawGrid(Graphics g, Rectangle rcPlot)
		{
			EGraphGrid eg = igr.GridLines;
			if (eg == EGraphGrid.Vertical || eg == EGraphGrid.Both)
			{
				using (Pen pn = new Pen(igr.GridColorVert))
				{
					pn.DashStyle = igr.GridStyleVert;
					for (int i = 0; i <= cGridDivisions; i++)
					{
						float x = rcPlot.Left + (float)rcPlot.Width * i / cGridDivisions;
						g.DrawLine(pn, x, rcPlot.Top, x, rcPlot.Bottom);
					}
				}
			}
			if (eg == EGraphGrid.Horizontal || eg == EGraphGrid.Both)
			{
				using (Pen pn = new Pen(igr.GridColorHorz))
				{
					pn.DashStyle = igr.GridStyleHorz;
					for (int i = 0; i <= cGridDivisions; i++)
					{
						float y = rcPlot.Top + (float)rcPlot.Height * i / cGridDivisions;
						g.DrawLine(pn, rcPlot.Left, y, rcPlot.Right, y);
					}
				}
			}
		}

		internal static ImageFormat ImageFormatFromPath(string sPath)
		{
			switch (Path.GetExtension(sPath).ToLowerInvariant())
			{
				case ".jpg":
				case ".jpeg": return ImageFormat.Jpeg;
				case ".bmp": return ImageFormat.Bmp;
				case ".gif": return ImageFormat.Gif;
				case ".tiff": return ImageFormat.Tiff;
				default: return ImageFormat.Png;
			}
		}

		/// <summary>
		/// Sample data for showing a graph at design time: cStream streams of cPoint points each,
		/// made the same way on every call.
		/// </summary>
		public static GraphDataset CreateDesignTimeDataset(EGraphDesign ed, int cStream, int cPoint)
		{
			GraphDataset gds = new GraphDataset();
			Random rnd = new Random(17);
			int cStep = Math.Max(1, cPoint - 1);
			for (int s = 0; s < cStream; s++)
			{
				PointF[] apntf = new PointF[cPoint];
				float fValue = 100;
				for (int i = 0; i < cPoint; i++)
				{
					double t = (double)i / cStep;
					switch (ed)
					{
						case EGraphDesign.FunctionSine:
							apntf[i] = new PointF((float)(t * 2 * Math.PI), (float)Math.Sin(t * 2 * Math.PI + s * Math.PI / cStream));
							break;
						case EGraphDesign.FunctionCircle:
							apntf[i] = new PointF((float)((s + 1) * Math.Cos(t * 2 * Math.PI)), (float)((s + 1) * Math.Sin(t * 2 * Math.PI)));
							break;
						case EGraphDesign.Logarithmic:
							apntf[i] = new PointF(i + 1, (float)((s + 1) * Math.Log(i + 1)));
							break;
						case EGraphDesign.Currency:
							// A walk of daily moves of at most 2%, in whole cents.
							fValue = (float)Math.Round(fValue * (1 + (rnd.NextDouble() - 0.5) * 0.04), 2);
							apntf[i] = new PointF(i, fValue);
							break;
						case EGraphDesign.Default:
						case EGraphDesign.Generic:
							apntf[i] = new PointF(i, (float)rnd.NextDouble() + s);
							break;
						default:
							throw new ArgumentOutOfRangeException("ed", ed, "not a graph design");
					}
				}
				gds.AddStream(apntf);
			}
			return gds;
		}
	}
}
