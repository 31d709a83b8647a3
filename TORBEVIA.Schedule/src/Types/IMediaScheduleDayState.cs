/*
 * Read-only per-date state: a CheckState plus a numeric message code and a message text.
 */
using System;

namespace TORBEVIA.Schedule.Types
{
    public interface IMediaScheduleDayState
    {
        DateTime ScheduleDate { get; }
        CheckState DayState { get; }
        int MessageCode { get; }
        string MessageText { get; }
    }
}
