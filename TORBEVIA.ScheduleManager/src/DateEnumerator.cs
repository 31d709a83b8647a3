/*
 * Yields each calendar date from from through to, inclusive, at midnight; yields nothing when to
 * is earlier.
 */
using System;
using System.Collections.Generic;

namespace TORBEVIA.ScheduleManager
{
	public class DateEnumerator
	{
		public static IEnumerable<DateTime> EachDay(DateTime from, DateTime to)
		{
			for (var day = from.Date; day.Date <= to.Date; day = day.AddDays(1))
			{
				yield return day;
			}
		}
	}
}
