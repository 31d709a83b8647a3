namespace TORBEVIA.Schedule.Types
{
    using System;

    /// <summary>
    /// описание свойства
    /// </summary>
    public interface IPropertyDescription
    {
        /// <summary>
        /// объект свойства
        /// </summary>
        IProperty Property { get; }

        /// <summary>
        /// отображаемое имя свойства (localized)
        /// </summary>
        string UserName { get; }

        /// <summary>
        /// описание свойства (localized)
        /// </summary>
        string Description { get; }

        /// <summary>
        /// тип значения свойства (string, uint...)
        /// </summary>
        Type ValueType { get; }
    }
}
