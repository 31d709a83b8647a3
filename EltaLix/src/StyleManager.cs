/*
 * Chooses Excel style ids for calendar cells from the day of the week, with Saturday and Sunday
 * treated as the weekend. Header cells get a weekend or default style for the top or bottom row,
 * and grid block cells get a bonus, weekend or default style.
 */
using System;

namespace EltaLix
{
    public class StyleManager
    {
        internal static string GetWeekdayStyleForHeaderTop(DateTime date)
        {
            if(date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                return ExcelStyles.CalendarWeekend_Top;

            return ExcelStyles.CalendarDefault_Top;
        }

        internal static string GetWeekdayStyleForHeaderBottom(DateTime date)
        {
            if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                return ExcelStyles.CalendarWeekend_Bottom;

            return ExcelStyles.CalendarDefault_Bottom;
        }

        internal static string GetWeekdayStyle(DateTime date, bool sortedIsWeekend, bool isBonus = false)
        {
            // A bonus row takes precedence over any weekday or weekend rule.
            if (isBonus)
                return ExcelStyles.Block_Yellow;

            // For a row flagged as weekend the mapping is inverted: Saturday and Sunday get
            // Block_Default and weekdays get Block_Weekend.
            if (sortedIsWeekend)
            {
                if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                    return ExcelStyles.Block_Default;
                return ExcelStyles.Block_Weekend;
            }

            if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                return ExcelStyles.Block_Weekend;

            return ExcelStyles.Block_Default;
        }
    }
}
