using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenraTra.General
{
	/// <summary>
	/// Angles and the placing of controls within their container.
	/// </summary>
	public static class TrigUtilities
	{
		/// <summary>
		/// A point given in ctl's coordinates, in those of its container.
		/// </summary>
		public static Point SelfPointToParent(Control ctl, Point pnt)
		{
			return new Point(pnt.X + ctl.Left, pnt.Y + ctl.Top);
		}

		/// <summary>
		/// True when the point lies inside the rectangle or on its edge.
		/// </summary>
		public static bool PointInRect(Point pnt, Rectangle rc)
		{
			return pnt.X >= rc.Left && pnt.X <= rc.Right && pnt.Y >= rc.Top && pnt.Y <= rc.Bottom;
		}

		/// <summary>
		/// The same angle in [0, 360).
		/// </summary>
		public static double ReduceDegrees(double dDeg)
		{
			dDeg %= 360.0;
			return dDeg < 0 ? dDeg + 360.0 : dDeg;
		}

		public static double DegreesFromRadians(double dRad)
		{
			return dRad * 180.0 / Math.PI;
		}

		/// <summary>
		/// The control's bounds in its container's coordinates.
		/// </summary>
		public static Rectangle ContainerRectangle(Control ctl)
		{
			return new Rectangle(ctl.Location, ctl.Size);
		}

		/// <summary>
		/// The control's centre in its container's coordinates.
		/// </summary>
		public static Point ContainerCentriod(Control ctl)
		{
			return new Point(ctl.Left + ctl.Width / 2, ctl.Top + ctl.Height / 2);
		}
	}
}
