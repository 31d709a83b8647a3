using D3API.Common;

namespace ValueRemoteSource.Client.Model
{
    /// <summary>
    /// Перечисление, содержащее кодировку источника данных
    /// </summary>
    public enum EncodingEnum
    {
        /// <summary>
        /// По умолчанию
        /// </summary>
        Default,
        /// <summary>
        /// Windows-1251
        /// </summary>
        Win1251,
        /// <summary>
        /// Windows-1252
        /// </summary>
        Win1252,
        /// <summary>
        /// UTF8
        /// </summary>
        UTF8,
        /// <summary>
        /// UTF16
        /// </summary>
        UTF16
    }
}
