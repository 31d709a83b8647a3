using System;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Интерфейс для Value
    /// </summary>
    public interface IValue : IName, ICloneable
    {
       /// <summary>
        /// Value 
        /// </summary>
        object Value
        {
            get;
            set;
        }

        /// <summary>
        /// Get object in specified type
        /// </summary>
        /// <param name="type">type</param>
        /// <returns>value</returns>
        object GetObject(Type type);
    }
}
