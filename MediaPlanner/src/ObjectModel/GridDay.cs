/*
 * Plain model of one grid day, holding week day, month, month day and periodic week, for the API's
 * IDay interface.
 */
namespace MediaPlanner.ObjectModel {
    using D23API.Broadcasts.Models;
    public class GridDay : D23API.Broadcasts.Models.IDay {
        public GridDay() {
            Id = 0;
            GridId = 0;
            WeekDay = default;
            MonthNum = default;
            MonthDay = default;
        }
        public int Id { get; set; }
        public int GridId { get; set; }
        public int? WeekDay { get; set; }
        public int? MonthNum { get; set; }
        public int? MonthDay { get; set; }
        /// <summary>
        /// Week is an int view of PeriodWeek; setting null stores enum value 0.
        /// </summary>
        public int? Week { get { return (int)PeriodWeek; } set { PeriodWeek = (PeriodicWeeks)(value.HasValue ? value.Value : 0); } }
        public PeriodicWeeks PeriodWeek { get; set; }
    }
}
