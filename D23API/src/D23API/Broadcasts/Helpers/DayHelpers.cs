/*
 * Decides which IDay rule applies to a date. GetPriorityDay sorts a copy of the rules with
 * CompareDay, so date rules are tried before periodic ones. It returns the first rule that passes
 * the tests CheckDayForDate applies to a single rule, or null if none passes. Both methods take
 * their week numbers from WeekHelper.GetCurrentWeek.
 */
using System;
using System.Collections.Generic;

using D23API.Broadcasts.Models;
using D23API.Broadcasts.Extensions;

namespace D23API.Broadcasts.Helpers
{
    public static class DayHelpers
    {
        public static IDay GetPriorityDay(IEnumerable<IDay> days, DateTime date)
        {
            int src_month = date.Month;
            int src_day = date.Day;
            int src_weekday = date.GetDayOfWeek();
            // Weekday codes 8 and 9 stand for any work day and any weekend day. They are checked
            // alongside the exact 1–7 number of the date.
            int src_kind = date.IsWorkDay() ? 8 : 9;

            WeekData week = WeekHelper.GetCurrentWeek(date);

            // The rules are sorted in a new list, so the caller's sequence keeps its order.
            List<IDay> ordered_days = new List<IDay>(days);
            ordered_days.Sort((IDay a, IDay b) => a.CompareDay(b));

            foreach (IDay day in ordered_days)
            {
                // A date rule matches only its exact month and day. For example, MonthNum 3 with
                // MonthDay 8 matches 8 March of any year.
                if (day.WeekDay == null && day.MonthNum == src_month && day.MonthDay == src_day)
                {
                    return day;
                }

                // Date rules that don't match are skipped; they are never tested as periodic
                // rules.
                if (day.WeekDay == null && day.MonthNum != null && day.MonthDay != null)
                {
                    continue;
                }

                // A set week must equal either the week of the month or the week of the year. For
                // example, Week 2 matches the second week of any month and also week 2 of the
                // year.
                if ((PeriodicWeeks)(day.Week ?? 0) != 0 &&
                    day.Week != week.WeekOfMonth && day.Week != week.WeekOfYear)
                {
                    continue;
                }

                // A rule passes here when its weekday is unset or zero, equals the date's 1–7
                // number, or equals the date's 8 or 9 kind.
                if ((day.WeekDay != src_weekday) &&
                    (day.WeekDay != src_kind) &&
                    (day.WeekDay != null && day.WeekDay != 0))
                {
                    continue;
                }

                return day;
            }

            return null;
        }

        /// <summary>
        /// Runs the same tests as the loop in GetPriorityDay on a single rule. It returns true
        /// exactly where that loop would return this rule.
        /// </summary>
        public static bool CheckDayForDate(this IDay day, DateTime date)
        {
            int src_month = date.Month;
            int src_day = date.Day;
            int src_weekday = date.GetDayOfWeek();
            int src_kind = date.IsWorkDay() ? 8 : 9;

            WeekData week = WeekHelper.GetCurrentWeek(date);

            if (day.WeekDay == null && day.MonthNum == src_month && day.MonthDay == src_day)
            {
                return true;
            }

            if (day.WeekDay == null && day.MonthNum != null && day.MonthDay != null)
            {
                return false;
            }

            if ((PeriodicWeeks)(day.Week ?? 0) != 0 &&
                day.Week != week.WeekOfMonth && day.Week != week.WeekOfYear)
            {
                return false;
            }

            if ((day.WeekDay != src_weekday) &&
                (day.WeekDay != src_kind) &&
                (day.WeekDay != null && day.WeekDay != 0))
            {
                return false;
            }

            return true;
        }
    }
}
