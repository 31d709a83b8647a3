namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// The kind of a stored media format (ELEM/AudioFormat/type, ELEM/VideoFormat/type).
    /// </summary>
    public enum MediaFormatType
    {
        Audio = 0,
        Video = 1
    }
}
