/*
 * Declares week selectors for periodic positions and an IDay contract whose weekday, month,
 * month-day and week parts are each nullable.
 */
namespace D23API.Broadcasts.Models
{
    public enum PeriodicWeeks
    {
        WeekAny = 0,
        Week1 = 1,
        Week2 = 2,
        Week3 = 3,
        Week4 = 4,
        Week5 = 5,
        WeekOdd = 6,
        WeekEven = 7,
        /// <summary>
        /// Max is one past WeekEven.
        /// </summary>
        Max = 8
    }

    public interface IDay
    {
        int? WeekDay { get; set; }
        int? MonthNum { get; set; }
        int? MonthDay { get; set; }
        int? Week { get; set; }
    }
}
