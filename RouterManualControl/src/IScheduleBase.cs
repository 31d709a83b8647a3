/*
 * A time span from Begin to End; the protocol's GetSchedule takes it.
 */
using System;

namespace RouterManualControl
{
    public interface IScheduleBase
    {
        DateTime Begin { get; set; }
        DateTime End { get; set; }
    }
}
