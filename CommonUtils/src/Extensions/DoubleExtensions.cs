/*
 * NaN checks; IsNaNOrZero also counts values within 1e-8 of zero as zero.
 */
using System;

namespace CommonUtils.Extensions
{
	public static class DoubleExtensions
	{
		public static bool IsNaN(this double value)
		{
			return double.IsNaN(value);
		}


		public static bool IsNaNOrZero(this double value)
		{
			return double.IsNaN(value) || Math.Abs(value) < 0.00000001;
		}
	}
}
