/*
 * Maps a DateTime's weekday to a two-letter Cyrillic abbreviation, one case per DayOfWeek member,
 * as an extension method callable on any date value.
 */
using System;

namespace ReportService.Extentions
{
    public static class DateTimeExtension
    {
        public static string ConvertDayOfWeek(this DateTime date)
        {
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Friday:
                    return "Пт";
                case DayOfWeek.Monday:
                    return "Пн";
                case DayOfWeek.Saturday:
                    return "Сб";
                case DayOfWeek.Sunday:
                    return "Вс";
                case DayOfWeek.Thursday:
                    return "Чт";
                case DayOfWeek.Tuesday:
                    return "Вт";
                case DayOfWeek.Wednesday:
                    return "Ср";
                default:
                    // DateTime.DayOfWeek yields only the seven members handled above, so this
                    // message-less exception fires only for a value outside them.
                    throw new ApplicationException();
            }
        }
    }
}
