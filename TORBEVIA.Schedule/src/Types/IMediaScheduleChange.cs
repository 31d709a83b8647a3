/*
 * Two callbacks with identical arguments, ScheduleChanging and ScheduleChanged.
 */
namespace TORBEVIA.Schedule.Types
{
    public interface IMediaScheduleChange
    {
        void ScheduleChanging(IMediaSchedule schedule, IMediaScheduleDif diff);
        void ScheduleChanged(IMediaSchedule schedule, IMediaScheduleDif diff);
    }
}
