namespace TORBEVIA.Schedule.Types
{
    /// <summary>
    /// Тип файла
    /// </summary>
    public enum MediaType
    {
        /// <summary>
        /// Numeric values may be stored, so existing numbers must not change.
        /// </summary>
        Audio = 0,
        Video = 1,
        AutoText = 2,
        Graph = 3,
        /// <summary>
        /// No media: the type of a media info read from no stored container.
        /// </summary>
        kNotExist = -1
    };
}
