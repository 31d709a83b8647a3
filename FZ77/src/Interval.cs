/*
 * Holds a time span from From to Until. SplitDays cuts it at each midnight, so every piece lies
 * within a single day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace FZ77
{
    public struct Interval
    {
        [DataMember]
        public DateTime From { get; private set; }
        [DataMember]
        public DateTime Until { get; private set; }

        public TimeSpan Duration { get { return Until - From; } }

        public Interval(DateTime from, DateTime until) : 
            this()
        {
            From = from;
            Until = until;
        }

        public List<Interval> SplitDays()
        {
            var result = new List<Interval>(2);
            if (From.Date == Until.Date)
            {
                result.Add(this);
            }
            else
            {
                // From day 1 22:00 to day 3 02:00, this gives 22:00 to midnight, then the whole of
                // day 2, then 00:00 to 02:00 on day 3. The last piece is skipped when Until falls
                // exactly on midnight.
                TimeSpan tsDay = TimeSpan.FromDays(1);
                DateTime nextDate = From.Date + tsDay;
                result.Add(new Interval(From, nextDate));
                for (DateTime dayStart = nextDate; nextDate + tsDay <= Until; dayStart = nextDate)
                {
                    nextDate += tsDay;
                    result.Add(new Interval(dayStart, nextDate));
                }
                if (nextDate != Until)
                {
                    result.Add(new Interval(nextDate, Until));
                }
            }
            return result;
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", From, Until);
        }
    }


}
