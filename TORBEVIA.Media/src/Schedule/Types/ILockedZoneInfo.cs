namespace TORBEVIA.Schedule.Types
{
    using System.Collections.Generic;

    /// <summary>
    /// The locked zones of a track.
    /// </summary>
    public interface ILockedZoneInfo
    {
        List<ILockedZoneElem> LockedZoneElems { get; }
    }
}
