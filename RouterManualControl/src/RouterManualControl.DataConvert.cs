/*
 * Converts between DateTime ticks, counted from year 1, and ticks counted from 1 January 1601, the
 * Windows file-time epoch. For example, DateTime(1601,1,1).Ticks converts to 0.
 */
using System;

namespace RouterManualControl
{
    public class Converter
    {
        private Converter() { }

        #region Date/time

        static DateTime startDate = new DateTime(1601, 1, 1);

        public static long FromTicksToFileTimeTicks(long ticks)
        {
            return ticks - startDate.Ticks;
        }
        public static long FromFileTimeTicksToTicks(long ticks)
        {
            return ticks + startDate.Ticks;
        }

        #endregion
    }
}
