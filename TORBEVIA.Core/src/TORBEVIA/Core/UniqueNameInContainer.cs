using System;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Уникальность имен контейнеров и значений внутри контейнера
    /// </summary>
    [Flags]
    public enum UniqueNameInContainer
    {
        /// <summary>
        /// Имена могут дублироваться
        /// </summary>
        None = 0,

        /// <summary>
        /// Имена подконтейнеров уникальны
        /// </summary>
        UniqueContainersName = 1,

        /// <summary>
        /// Имена значений уникальны
        /// </summary>
        UniqueValuesName = 2
    }
}
