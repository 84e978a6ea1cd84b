using System;

namespace ZenraTra.General
{
	public static class MathUtilities
	{
		public static float ToPower(float fBase, float fPower)
		{
			return (float)Math.Pow(fBase, fPower);
		}

		/// <summary>
		/// The inverse of ToPower: NthRoot(ToPower(x, n), n) is x for x at or above 0.
		/// </summary>
		public static float NthRoot(float fValue, float fN)
		{
			return (float)Math.Pow(fValue, 1.0 / fN);
		}
	}
}
