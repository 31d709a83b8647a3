using System;

namespace Solrovan.AirSchedule
{
    /// <summary>
    /// A schedule folder holding one schedule per date. Every ISchedule it returns has to be
    /// disposed.
    /// </summary>
    public interface IScheduleFolder : IScheduleInfo
    {
        /// <summary>
        /// Открыть расписание
        /// </summary>
        /// <returns>Объект, соответствующий расписанию</returns>
        ISchedule OpenSchedule(DateTime date);

        /// <summary>
        /// Открыть расписание
        /// </summary>
        /// <returns>Объект, соответствующий расписанию</returns>
        ISchedule OpenScheduleExclusive(DateTime date);

        /// <summary>
        /// Requests that schedules be opened in advance.
        /// </summary>
        void AskOpenAhead();
    }
}
