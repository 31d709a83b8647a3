using System.Collections.Generic;

namespace Controls.Collections.WrapperCollection
{
    /// <summary>
    /// Интерфейс значения, вернувшегося из хранилища коллекции обертки
    /// </summary>
    public interface IDataWrapperValue
    {
        /// <summary>
        /// Параметры конкретного элемента
        /// </summary>
		IDictionary<string, object> Params { get; }
    }
}
