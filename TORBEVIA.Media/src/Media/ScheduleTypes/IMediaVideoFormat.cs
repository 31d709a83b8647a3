namespace TORBEVIA.Media.ScheduleTypes
{
    using System;

    /// <summary>
    /// Video format of a schedule item (ELEM/VideoFormat).
    /// </summary>
    public interface IMediaVideoFormat : ICloneable
    {
        /// <summary>
        /// True when no format data is set; an empty format is neither loaded nor saved.
        /// </summary>
        bool IsEmpty { get; }
    }
}
