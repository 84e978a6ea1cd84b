using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenraTra.General
{
	/// <summary>
	/// A line segment from Start to End in the coordinates of some control. It is a value: copies
	/// are independent.
	/// </summary>
	public struct Line
	{
		private Point pntStart;
		private Point pntEnd;

		public Line(int x1, int y1, int x2, int y2)
		{
			pntStart = new Point(x1, y1);
			pntEnd = new Point(x2, y2);
		}

		public Line(Line ln)
		{
			pntStart = ln.pntStart;
			pntEnd = ln.pntEnd;
		}

		private Line(Point pntStart, Point pntEnd)
		{
			this.pntStart = pntStart;
			this.pntEnd = pntEnd;
		}

		public Point Start { get { return pntStart; } set { pntStart = value; } }
		public Point End { get { return pntEnd; } set { pntEnd = value; } }

		/// <summary>
		/// Signed run from Start to End.
		/// </summary>
		public int XLength { get { return pntEnd.X - pntStart.X; } }
		/// <summary>
		/// Signed fall from Start to End (screen y grows downward).
		/// </summary>
		public int YLength { get { return pntEnd.Y - pntStart.Y; } }

		public double Length
		{
			get { return Math.Sqrt((double)XLength * XLength + (double)YLength * YLength); }
		}

		public Point Center
		{
			get { return new Point(pntStart.X + XLength / 2, pntStart.Y + YLength / 2); }
		}

		/// <summary>
		/// The smallest rectangle holding both ends.
		/// </summary>
		public Rectangle Bounds()
		{
			return Rectangle.FromLTRB(Math.Min(pntStart.X, pntEnd.X), Math.Min(pntStart.Y, pntEnd.Y),
				Math.Max(pntStart.X, pntEnd.X), Math.Max(pntStart.Y, pntEnd.Y));
		}

		/// <summary>
		/// Direction of travel from Start to End, counterclockwise from east with y pointing up,
		/// in [0, 2pi) radians, or in [0, 360) degrees when bDegrees is true.
		/// </summary>
		public double Slope(bool bDegrees)
		{
			double dRad = Math.Atan2(-YLength, XLength);
			if (dRad < 0)
				dRad += 2 * Math.PI;
			return bDegrees ? TrigUtilities.DegreesFromRadians(dRad) : dRad;
		}

		public Line Reverse()
		{
			return new Line(pntEnd, pntStart);
		}

		/// <summary>
		/// From the coordinates of ctl to those of its container.
		/// </summary>
		public Line ToContainer(Control ctl)
		{
			return Offset(ctl.Left, ctl.Top);
		}

		/// <summary>
		/// From the coordinates of ctl's container to those of ctl.
		/// </summary>
		public Line FromContainer(Control ctl)
		{
			return Offset(-ctl.Left, -ctl.Top);
		}

		private Line Offset(int dx, int dy)
		{
			return new Line(pntStart.X + dx, pntStart.Y + dy, pntEnd.X + dx, pntEnd.Y + dy);
		}
	}
}
