using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZenraTra.Forms
{
	/// <summary>
	/// Streams of (x, y) points to be graphed, and the window of x (domain) and y (range) that is
	/// shown. Until a window is set the whole of the data is shown.
	/// </summary>
	public class GraphDataset
	{
		private List<PointF[]> lstStreams = new List<PointF[]>();
		private float fDomainLow = float.NaN;
		private float fDomainHigh = float.NaN;
		private float fRangeLow = float.NaN;
		private float fRangeHigh = float.NaN;

		internal List<PointF[]> Streams { get { return lstStreams; } }

		internal void AddStream(PointF[] apntf)
		{
			lstStreams.Add(apntf);
		}

		/// <summary>
		/// The extent of all the data. A span of nothing (one value, or no data) is widened to one
		/// unit around it.
		/// </summary>
		public void MeasureDimensions(out float fDomainLow, out float fDomainHigh, out float fRangeLow, out float fRangeHigh)
		{
			fDomainLow = fRangeLow = float.MaxValue;
			fDomainHigh = fRangeHigh = float.MinValue;
			foreach (PointF[] apntf in lstStreams)
			{
				foreach (PointF pntf in apntf)
				{
					fDomainLow = Math.Min(fDomainLow, pntf.X);
					fDomainHigh = Math.Max(fDomainHigh, pntf.X);
					fRangeLow = Math.Min(fRangeLow, pntf.Y);
					fRangeHigh = Math.Max(fRangeHigh, pntf.Y);
				}
			}
			if (fDomainLow > fDomainHigh)
			{
				fDomainLow = fRangeLow = 0;
				fDomainHigh = fRangeHigh = 0;
			}
			Widen(ref fDomainLow, ref fDomainHigh);
			Widen(ref fRangeLow, ref fRangeHigh);
		}

		private static void Widen(ref float fLow, ref float fHigh)
		{
			if (fLow < fHigh) return;
			fLow -= 0.5F;
			fHigh += 0.5F;
		}

		/// <summary>
		/// Sets the window shown. Returns false, keeping the window, unless each low is below its
		/// high.
		/// </summary>
		public bool RescaleDimensions(float fDomainLow, float fDomainHigh, float fRangeLow, float fRangeHigh)
		{
			// NaN fails both comparisons, so it is refused too.
			if (!(fDomainLow < fDomainHigh) || !(fRangeLow < fRangeHigh))
				return false;
			this.fDomainLow = fDomainLow;
			this.fDomainHigh = fDomainHigh;
			this.fRangeLow = fRangeLow;
			this.fRangeHigh = fRangeHigh;
			return true;
		}

		/// <summary>
		/// The window shown: the one set by RescaleDimensions, else the extent of the data.
		/// </summary>
		internal RectangleF Window()
		{
			if (float.IsNaN(fDomainLow))
			{
				float dl, dh, rl, rh;
				MeasureDimensions(out dl, out dh, out rl, out rh);
				return RectangleF.FromLTRB(dl, rl, dh, rh);
			}
			return RectangleF.FromLTRB(fDomainLow, fRangeLow, fDomainHigh, fRangeHigh);
		}
	}
}
