/*
 * Represents day selectors for pricing. A fixed set of shared instances covers any day, workdays,
 * weekends and each weekday, and FromDate builds instances for single dates. The static
 * constructor creates the shared instances once and registers them by Value so FromValue can find
 * them; date instances are built on demand and never registered. IsThatDate tests whether a
 * calendar date falls under a selector, and CompareTo orders selectors by accuracy rate.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MediaPlanner.Properties;

namespace MediaPlanner.ObjectModel
{
    public class Day : IComparable<Day>
    {
        /// <summary>
        /// Lookup from Value to the shared instances. FromValue throws KeyNotFoundException for any
        /// other number, including SpecificDayValue 9.
        /// </summary>
        private static readonly Dictionary<int, Day> days;

        public static readonly Day AnyDay;
        public static readonly Day Workday;
        public static readonly Day Weekend;
        public static readonly Day Monday;
        public static readonly Day Thuesday;
        public static readonly Day Wednesday;
        public static readonly Day Thursday;
        public static readonly Day Friday;
        public static readonly Day Saturday;
        public static readonly Day Sunday;
        /// <summary>
        /// Every instance from FromDate gets this value, which is kept out of the lookup table and
        /// so cannot clash with a predefined day.
        /// </summary>
        public static int SpecificDayValue;

        static Day()
        {
            AnyDay = new Day(10, Resources.Str_AnyDay, 100);
            Workday = new Day(0, Resources.Str_WorkDay, 50);
            Weekend = new Day(1, Resources.Str_Weekend, 50);
            // Weekday values run from 2 to 8, one above DayOfWeek for Monday through Saturday, and
            // IsThatDate relies on this. Names come from the thread culture in effect when the
            // type is first initialized.
            Monday = new Day(2, GetDayName(DayOfWeek.Monday), 10);
            Thuesday = new Day(3, GetDayName(DayOfWeek.Tuesday), 10);
            Wednesday = new Day(4, GetDayName(DayOfWeek.Wednesday), 10);
            Thursday = new Day(5, GetDayName(DayOfWeek.Thursday), 10);
            Friday = new Day(6, GetDayName(DayOfWeek.Friday), 10);
            Saturday = new Day(7, GetDayName(DayOfWeek.Saturday), 10);
            Sunday = new Day(8, GetDayName(DayOfWeek.Sunday), 10);
            days = new Dictionary<int, Day>();
            days.Add(AnyDay.Value, AnyDay);
            days.Add(Workday.Value, Workday);
            days.Add(Weekend.Value, Weekend);
            days.Add(Monday.Value, Monday);
            days.Add(Thuesday.Value, Thuesday);
            days.Add(Wednesday.Value, Wednesday);
            days.Add(Thursday.Value, Thursday);
            days.Add(Friday.Value, Friday);
            days.Add(Saturday.Value, Saturday);
            days.Add(Sunday.Value, Sunday);
            SpecificDayValue = 9;
        }

        private DateTime? dateTime=null;

        private Day(int value, string description, short accuracyRate)
        {
            this.value = value;
            this.description = description;
            this.accuracyRate = accuracyRate;
        }
        
        public static IEnumerable<Day> PredefinedDays
        {
            get { return days.Values; }
        }

        public int Value
        {
            get { return value; }
        }

        public bool IsHoliday
        {
            get { return IsHolidayDay; }
            set { IsHolidayDay = value; }
        }

        public DateTime? DateTime
        {
            get { return dateTime; }
        }

        public static Day FromValue(int value)
        {
            return days[value];
        }

        public static Day FromDate(DateTime date)
        {
            // The description is the day and month, so 5 March becomes "05.03". The year is kept
            // only in dateTime.
            return new Day(SpecificDayValue, date.ToString("dd.MM"), 5) { dateTime = date };
        }

        public override bool Equals(object obj)
        {
            if (obj.GetType() != GetType()) return false;
            var other = (Day)obj;
            // Equality uses value and description, so two date instances for the same day and
            // month in different years are equal.
            return other.value == value && other.description == description;
        }

        public override int GetHashCode()
        {
            return value ^ description.GetHashCode();
        }
        
        public override string ToString()
        {
            return description;
        }

        public bool IsThatDate(DateTime date)
        {

            if (ReferenceEquals(this, AnyDay))
                return true;

            // Date instances match on day and month only, so they match the same date in every
            // year.
            if (dateTime.HasValue && value == SpecificDayValue)
                return dateTime.Value.Day == date.Day && dateTime.Value.Month == date.Month;           
            
                var day = date.DayOfWeek;
                var isWorkday = (day >= DayOfWeek.Monday && day <= DayOfWeek.Friday);
                var isWeekend = day == DayOfWeek.Saturday || day == DayOfWeek.Sunday;

                // DayOfWeek counts Sunday as 0, so value minus 1 matches Monday (2) through
                // Saturday (7). Sunday (8) would need 7, so the last clause catches it. Workday
                // (0) never matches the first clause and relies on isWorkday.
                return (int)day == value - 1 || ReferenceEquals(this, Workday) && isWorkday || ReferenceEquals(this, Weekend) && isWeekend ||
                       value == 8 && day == DayOfWeek.Sunday;
        }
        
        public int CompareTo(Day other)
        {

            if (other == null)
                throw new ArgumentNullException();
            
            // Rates are 5 for a date, 10 for a weekday, 50 for workday or weekend, and 100 for any
            // day. Ascending order therefore puts narrower selectors first.
            return accuracyRate.CompareTo(other.accuracyRate);
        }

        private static string GetDayName(DayOfWeek dayOfWeek)
        {
            return Thread.CurrentThread.CurrentCulture.DateTimeFormat.GetDayName(dayOfWeek);
        }

        public bool IsHolidayDay;
        
        private readonly string description;
        private readonly int value;
        private readonly short accuracyRate;
    }
}
