namespace TORBEVIA.Media.ScheduleTypes
{
    using System;

    /// <summary>
    /// Audio format of a schedule item (ELEM/AudioFormat).
    /// </summary>
    public interface IMediaAudioFormat : ICloneable
    {
        /// <summary>
        /// True when no format data is set; an empty format is neither loaded nor saved.
        /// </summary>
        bool IsEmpty { get; }
    }
}
