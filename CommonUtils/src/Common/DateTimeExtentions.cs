/*
 * Lists each day from start to end inclusive in one-day steps, keeping start's time of day; empty
 * when end precedes start.
 */
using System;
using System.Collections.Generic;

namespace CommonUtils.Common
{
	public static class DateTimeExtentions
	{
		public static List<DateTime> GetDatesBetween(this DateTime start_date, DateTime end_date)
		{
			var result = new List<DateTime>();
			for (var i = start_date; i <= end_date; i = i.AddDays(1))
			{
				result.Add(i);
			}

			return result;
		}
	}
}
