namespace ValueXPlayer.Plugins
{
    /// <summary>
    /// Stored in the item Status and written as text by SaveAsScheduleItem; TryStateChanged only
    /// ever assigns UNKNOWN or PLAYING.
    /// </summary>
    public enum XPlayerItemState
    {
        UNKNOWN,
        PLAYING,
        FAULT
    }
    /// <summary>
    /// OnEventParamHandler casts the numeric MODE value straight to this enum, so member order
    /// fixes the wire values: Playlist 0, Live 1, Resource 2, UNKNOWN 3.
    /// </summary>
    public enum XPlayerMode
    {
        Playlist,
        Live,
        Resource,
        UNKNOWN
    }
}
