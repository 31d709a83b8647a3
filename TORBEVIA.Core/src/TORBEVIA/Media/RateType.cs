namespace TORBEVIA.Media
{
    /// <summary>
    /// Типы представления эталона
    /// </summary>
    public enum RateType
    {
        /// <summary>
        /// Аудио
        /// </summary>
        AudioInteger = 0,
        
        /// <summary>
        /// Целочисленное видео
        /// </summary>
        VideoInteger,
        
        /// <summary>
        /// Рациональное видео
        /// </summary>
        VideoRational,
        
        /// <summary>
        /// 29,97 ND режим
        /// </summary>
        VideoRat2997,
    }
}
