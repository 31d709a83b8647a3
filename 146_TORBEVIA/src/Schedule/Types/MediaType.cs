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
        AutoText = 2
    };
}
