namespace Solrovan.AirSchedule
{
    /// <summary>
    /// Descriptive data of a schedule folder, all of which can be written.
    /// </summary>
    public interface IScheduleInfo
    {
        /// <summary>
        /// DT_SCHEDULE_FOLDER.ID
        /// </summary>
        uint DbId { get; set; }

        /// <summary>
        /// Name of folder - shows in UI
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Path to shedule path
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// Get/Set the main schedule ID
        /// </summary>
        uint MainScheduleId { get; set; }

        /// <summary>
        /// A container for extra settings of the folder.
        /// </summary>
        IValueContainer AdvancedNode { get; set; }
    }
}
