using System;
using System.Collections;

namespace Solrovan.AirSchedule
{
    /// <summary>
    /// One day's schedule. It is IDisposable, so every schedule that is opened must be disposed.
    /// </summary>
    public interface ISchedule : IDisposable
    {
        /// <summary>
        /// Get schedule instance date
        /// </summary>
        DateTime Date { get; }

        /// <summary>
        /// DT_SCHEDULE.ID
        /// </summary>
        uint DbId { get; }

        /// <summary>
        /// Get path for schedule file
        /// </summary>
        string Path { get; }

        /// <summary>
        /// Get readonly state
        /// </summary>
        bool ReadOnly { get; }

        /// <summary>
        /// Get the main schedule ID
        /// </summary>
        uint MainScheduleId { get; }

        /// <summary>
        /// The full XML form; GetAsXMLSimple is the reduced one.
        /// </summary>
        string GetAsXML();

        /// <summary>
        /// Save in simple XML-format
        /// </summary>
        string GetAsXMLSimple();

        /// <summary>
        /// Replaces the schedule content from XML and returns false when it cannot be applied.
        /// </summary>
        bool SetByXML(string xml);

        /// <summary>
        /// Return enumerator to blocks in schedule
        /// </summary>
        IEnumerable Blocks { get; }

        /// <summary>
        /// Update time block-by-block according to 'Duration' plan.
        /// If an error occurres during update process and 'ignore' flag is not set
        /// then thow an exception.
        /// Notice, that time shifting depending on BlockBehaviour
        /// </summary>
        void UpdateTimeValues(bool ignore_wrong_state);

        /// <summary>
        /// Set block for deletion. This action will happen on schedule commit time
        /// </summary>
        /// <param name="reason">Details of any auto or manual edit</param>
        /// <returns>Is there successfull edit happened</returns>
        bool DeleteBlock(uint GlobalId, FileEditInfo reason);

        /// <summary>
        /// Return a block object by type
        /// </summary>
        /// <param name="type">NULL - get any type formas first match</param>
        IScheduleBlock FindBlock(uint? find_after, TimeSpan time_in_day, BlockType? type, EBlockBehaviour? behaviour);
    }
}
