/*
 * Data holder for one broadcast slot: a date, a start time and a duration.
 */
using System;

namespace D23API.Broadcasts.Models
{
    public class BroadcastIntervalItem
    {
        public DateTime Date { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan Duration { get; set; }
    }
}
