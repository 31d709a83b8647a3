namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// The kind of a stored media format (ELEM/AudioFormat/type, ELEM/VideoFormat/type).
    /// </summary>
    public enum MediaFormatType
    {
        Unknown = 0,
        Audio = 1,
        Video = 2
    }
}
