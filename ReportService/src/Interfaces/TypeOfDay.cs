/*
 * Enumerates five kinds of calendar day, numbered 0 to 4 in declaration order by default.
 */
namespace ReportService.Interfaces
{
		public enum TypeOfDay
		{
			WorkDay,
            WeekEnd,
            WeekEndWorkDay,
            DayOff,
            HoliDay,
		}
}
