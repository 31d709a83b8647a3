/*
 * Extension helpers converting DateTime to and from Unix-epoch seconds and Windows file-time
 * ticks; the two file-time methods only forward to the framework's own file-time conversions.
 */
using System;

namespace Solrovan.DateConverter
{
    public static class DateTimeConvertion
    {
        public static DateTime Date_1601 = new DateTime(1601, 1, 1);
        public static DateTime Date_1970 = new DateTime(1970, 1, 1);
        public static long delta_1970_1601 = Date_1970.Ticks - Date_1601.Ticks;

        public const long NanoToSec = 10000000L;
        /// <summary>
        /// Конвертация в CTime
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static Int64 ToCTime(this DateTime dt)
        {
            // Rebases file time to the Unix epoch, then divides by NanoToSec, ten million ticks
            // per second, truncating toward zero: a time 1.5 s before the epoch in UTC gives -1.
            Int64 ret = dt.ToFileTimeUtc() - delta_1970_1601;
            ret /= NanoToSec;
            return ret;
        }
        /// <summary>
        /// Конвертация из CTime
        /// </summary>
        /// <param name="ctime_seconds"></param>
        /// <returns></returns>
        public static DateTime FromCTime(Int64 ctime_seconds, DateTimeKind kind = DateTimeKind.Unspecified)
        {
            // No time-zone conversion happens here; kind only labels the result.
            return new DateTime(ctime_seconds * NanoToSec + Date_1970.Ticks, kind);
        }

        public static DateTime DateTimeFromInt64(Int64 ticks)
        {
            return DateTime.FromFileTimeUtc(ticks);
        }

        public static Int64 Int64FromDateTime(DateTime date)
        {
            return date.ToFileTimeUtc();
        }
    }
}
