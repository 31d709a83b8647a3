namespace TORBEVIA.Schedule.Types
{
    using System;

    /// <summary>
    /// Pairs a property with its value; Value is an untyped object and must be cast by the reader.
    /// </summary>
    public interface IPropertyValue : ICloneable
    {
        /// <summary>
        /// объект свойства
        /// </summary>
        IProperty Property { get; }

        /// <summary>
        /// значение свойства (уточнить типы string, uint, bool)
        /// </summary>
        object Value { get; set; }
    }
}
