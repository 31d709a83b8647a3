/*
 * An element whose length runs from its air time to an end time, minus excluded intervals.
 * GetIntervals yields the remaining pieces split by day, and Duration sums them.
 */
using Solrovan;
using Solrovan.SolrovanMedia;
using System;
using System.Collections.Generic;

namespace FZ77
{
    public class RecordedElement : Element
    {
        private List<Interval> excludedIntervals = new List<Interval>();

        public RecordedElement(IMediaElem mediaElem) : base(mediaElem)
        {
            
        }

        private DateTime? endTime;

        public DateTime EndTime
        {
            // An unset end time reads as DateTime.MaxValue.
            get { return endTime.GetValueOrDefault(DateTime.MaxValue); }
            set { endTime = value; }
        }

        public List<Interval> GetIntervals()
        {
            var result = new List<Interval>();
            excludedIntervals.Sort((interval1, interval2) => interval1.From.CompareTo(interval2.From));
            // AirTime must be set, since AirTime.Value throws otherwise.
            DateTime lastDate = AirTime.Value;
            foreach (var excl in excludedIntervals)
            {
                if (excl.From == excl.Until)
                    continue; // to avoid degenerative intervals
                if (excl.From > lastDate)
                {
                    result.AddRange(new Interval(lastDate, excl.From).SplitDays());
                }
                // lastDate only moves forward, so overlapping or nested exclusions merge. With air
                // time 10:00, end 12:00 and an exclusion of 10:30 to 11:00, the result is 10:00 to
                // 10:30 and 11:00 to 12:00, which is 1 h 30 min.
                if (excl.Until > lastDate)
                {
                    lastDate = excl.Until;                   
                }
            }
            result.AddRange(new Interval(lastDate, EndTime).SplitDays());

            return result;
        }

        public override TimeSpan Duration
        {
            get
            {
                // Without an end time the length is unbounded and is reported as
                // TimeSpan.MaxValue.
                if (endTime == null)
                    return TimeSpan.MaxValue;
                TimeSpan result = TimeSpan.Zero;
                foreach (Interval interval in GetIntervals())
                {
                    result += interval.Duration;
                }
                return result;
            }
            // Duration is always derived from the intervals, so setting it throws.
            set { throw new InvalidOperationException(); }
        }

        public void ExcludeInterval(Interval interval)
        {
            excludedIntervals.Add(interval);
        }
    }


}
