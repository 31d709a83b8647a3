/*
 * Calendar helpers on DateTime and a ranking for IDay rules. DayHelpers.GetPriorityDay sorts rules
 * with CompareDay and then takes the first one that matches, so this ranking decides which rule
 * wins when several fit a date. GetDayOfWeek and IsWorkDay produce the numbers that a rule's
 * WeekDay is checked against.
 */
using System;

using D23API.Broadcasts.Models;

namespace D23API.Broadcasts.Extensions
{
    public static class DayExtensions
    {
        /// <summary>
        /// True for Monday through Friday and false for Saturday and Sunday.
        /// </summary>
        public static bool IsWorkDay(this DateTime date)
        {
            return ((date.DayOfWeek != DayOfWeek.Sunday) &&
                    (date.DayOfWeek != DayOfWeek.Saturday));
        }

        /// <summary>
        /// Numbers the week from Monday as 1–7. Monday gives 1 and Saturday gives 6. Sunday, which
        /// DayOfWeek numbers 0, gives 7.
        /// </summary>
        public static int GetDayOfWeek(this DateTime date)
        {
            return ((date.DayOfWeek == DayOfWeek.Sunday) ? 7 : (int)date.DayOfWeek);
        }

        /// <summary>
        /// Comparison for List.Sort that returns -1, 0 or 1, and the lower rank sorts first. Date
        /// rules are ranked by month and then day. Periodic rules are ranked by week and then
        /// weekday.
        /// </summary>
        public static int CompareDay(this IDay day, IDay other)
        {
            bool day_by_date = (day.WeekDay == null && day.MonthDay != null && day.MonthNum != null);
            bool other_by_date = (other.WeekDay == null && other.MonthDay != null && other.MonthNum != null);

            if (day_by_date != other_by_date)
            {
                // A rule fixed to a calendar date has no weekday but has both month and day set.
                // Such a rule always ranks before any periodic rule.
                return day_by_date ? -1 : 1;
            }

            if (day_by_date)
            {
                if (day.MonthNum != other.MonthNum || day.MonthNum == null || other.MonthNum == null)
                {
                    return (day.MonthNum >= other.MonthNum) ? 1 : -1;
                }

                if (day.MonthDay != other.MonthDay || day.MonthDay == null || other.MonthDay == null)
                {
                    return (day.MonthDay >= other.MonthDay) ? 1 : -1;
                }

                return 0;
            }

            // A null or zero week means any week. It is replaced by PeriodicWeeks.Max before the
            // comparison, so it ranks as that value and not as zero.
            PeriodicWeeks week = (PeriodicWeeks)(day.Week ?? 0);

            if (week == 0)
            {
                week = PeriodicWeeks.Max;
            }

            PeriodicWeeks other_week = (PeriodicWeeks)(other.Week ?? 0);

            if (other_week == 0)
            {
                other_week = PeriodicWeeks.Max;
            }

            if (week != other_week)
            {
                return (week >= other_week) ? 1 : -1; // меньшее значение - более приоритетный день
            }

            int? week_day = day.WeekDay;

            // An unset weekday becomes 10. That places it after weekdays 1–7 and after 8 and 9,
            // which DayHelpers matches against work days and weekend days. For example, a Monday
            // rule (1) sorts before a work-day rule (8), and that sorts before an any-day rule.
            if (week_day == null || week_day == 0)
            {
                week_day = 10;
            }

            int? other_week_day = other.WeekDay;

            if (other_week_day == null || other_week_day == 0)
            {
                other_week_day = 10;
            }

            if (week_day != other_week_day || week_day == null || other_week_day == null)
            {
                return (week_day >= other_week_day) ? 1 : -1; // меньшее значение - более приоритетный день
            }

            return 0;
        }
    }
}
