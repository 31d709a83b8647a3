/*
 * Converts tick counts to and from ticks counted from 1 January 1601 by subtracting or adding that
 * date's ticks.
 */
using System;

namespace TORBEVIA.ScheduleManager
{
	public class TimeConverter
	{
		private TimeConverter() { }

		static DateTime startDate = new DateTime(1601, 1, 1);

		public static long FromTicksToFileTimeTicks(long ticks)
		{
			return ticks - startDate.Ticks;
		}

		public static long FromFileTimeTicksToTicks(long ticks)
		{
			return ticks + startDate.Ticks;
		}
	}
}
