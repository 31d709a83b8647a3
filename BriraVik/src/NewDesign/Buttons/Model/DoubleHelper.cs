/*
 * Extension methods for double values: replace NaN with a fallback, and clamp a value to a range.
 */
using System;
using System.Windows;
using NJM.Model;

namespace BriraVik.NewDesign.Buttons.Model
{
	public static class DoubleHelper
	{
		public static double ToZeroIfNan(this double d, double default_value = 0)
		{
			if (!Double.IsNaN(d))
			{
				return d;
			}

			return default_value;
		}

		/// <summary>
		/// The max check runs first, so if min_value exceeds max_value, min wins. For example, 5
		/// with min 8 and max 3 becomes 3, then 8.
		/// </summary>
		public static double LimitValue(this double value, double min_value, double max_value)
		{
			if (value > max_value)
			{
				value = max_value;
			}

			if (value < min_value)
			{
				value = min_value;
			}

			return value;
		}
	}
}
