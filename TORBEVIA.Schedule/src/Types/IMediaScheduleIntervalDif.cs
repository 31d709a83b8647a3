/*
 * Schedule diff narrowed by a schedule id and a begin and end date.
 */
using System;

namespace TORBEVIA.Schedule.Types
{
    public interface IMediaScheduleIntervalDif : IMediaScheduleDif
    {
        string ScheduleId { get; }

        DateTime BeginDate { get; }
        DateTime EndDate { get; }
    }
}
