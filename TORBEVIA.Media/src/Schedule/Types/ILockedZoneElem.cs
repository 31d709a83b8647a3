namespace TORBEVIA.Schedule.Types
{
    using System;

    /// <summary>
    /// One locked zone of a track: its index and its bounds.
    /// </summary>
    public interface ILockedZoneElem : ICloneable
    {
        int Index { get; set; }
        double Begin { get; set; }
        double End { get; set; }
    }
}
