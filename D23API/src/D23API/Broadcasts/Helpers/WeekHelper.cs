using System;
using System.Globalization;

namespace D23API.Broadcasts.Helpers
{
    public class WeekData
    {
        public bool IsEvenWeek { get; set; }
        public int WeekOfMonth { get; set; }
        public int WeekOfYear { get; set; }

        public WeekData(int week_of_month, int week_of_year, bool even)
        {
            WeekOfMonth = week_of_month;
            WeekOfYear = week_of_year;
            IsEvenWeek = even;
        }
    }

    public static class WeekHelper
    {
        public static int GetWeekOfYear(DateTime date)
        {
            CultureInfo clr = CultureInfo.CurrentCulture;
            // Uses ISO-style weeks (Monday start, first week holds four days) on the current
            // culture's calendar.
            return clr.Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        public static int GetWeekOfMonth(DateTime date)
        {
            // Counted relative to the week of the 1st, e.g. 1st in week 5 and date in week 7 gives
            // 3. Weeks start on Monday and are counted within the month, so the year boundary
            // does not affect the result.
            var first = new DateTime(date.Year, date.Month, 1);
            return (date.Day - 1 + ((int)first.DayOfWeek + 6) % 7) / 7 + 1;
        }

        public static WeekData GetCurrentWeek(DateTime date)
        {
            var of_month = GetWeekOfMonth(date);
            var of_year = GetWeekOfYear(date);
            // Evenness comes from the week of the year, not the week of the month.
            var even = ((of_year % 2) == 0);
            return new WeekData(of_month, of_year, even);
        }
    }
}
