namespace TORBEVIA.Schedule.Types
{
    using System;

    /// <summary>
    /// Identifies a dynamic property by a string id; this is the key IPropertyStorage looks values
    /// up by.
    /// </summary>
    public interface IProperty : ICloneable
    {
        /// <summary>
        /// id объекта
        /// </summary>
        string Id { get; }
    }
}
