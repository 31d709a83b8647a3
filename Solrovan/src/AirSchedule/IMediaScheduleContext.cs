using System;

namespace Solrovan.AirSchedule
{
    /// <summary>
    /// НЕ ИСПОЛЬЗОВАТЬ, ЕСЛИ ТЫ ПЛАГИН!
    /// 
    /// An interface to access to current block, schedule and their containers.
    /// Plugins must not use it.
    /// Target object must import an instance of this interface from environment
    /// and dispose it when its work was done.
    /// </summary>
    public interface IMediaScheduleContext : IDisposable
    {
        /// <summary>
        /// Return the schuedule block object that applied to target object
        /// </summary>
        IScheduleBlock ContextBlock { get; }

        /// <summary>
        /// Return the schedule object that applied to target object
        /// </summary>
        ISchedule ContextSchedule { get; }

        /// <summary>
        /// Return the schedule folder that applied to target object
        /// </summary>
        IScheduleFolder ContextScheduleFolder { get; }
    }
}
