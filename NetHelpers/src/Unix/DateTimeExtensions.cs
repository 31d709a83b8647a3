using System;

namespace NetHelpers.Unix
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The next whole multiple of span after time that is at least min_distance away: with 10 and 1 minutes,
        /// 12:03 gives 12:10 and 12:09:30 gives 12:20.
        /// </summary>
        public static DateTime RoundUp(this DateTime time, TimeSpan span, TimeSpan min_distance)
        {
            if (span <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException("span");
            var next = new DateTime((time.Ticks / span.Ticks + 1) * span.Ticks, time.Kind);
            while (next - time < min_distance)
                next = next.Add(span);
            return next;
        }
    }
}
