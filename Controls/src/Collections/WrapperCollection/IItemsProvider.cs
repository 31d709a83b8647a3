using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Controls.Collections.WrapperCollection
{
    /// <summary>
    /// Поставщик данных для коллекции обертки, который предоставляет данные, когда происходит их запрос через интерфейс обертки
    /// </summary>
    public interface IItemsProvider<TKey, TValue>
    {
        /// <summary>
        /// Получить ключи
        /// </summary>
        /// <param name="propName">Имя свойства отсортированного элемента, null без сортировки</param>
        /// <param name="order">Порядок сортировки</param>
		IEnumerable<TKey> GetKeys(string propName, ListSortDirection order);

        /// <summary>
        /// Получить данные
        /// </summary>
        /// <param name="key">Ключи, позиций необходимых элементов</param>
		TValue[] GetData(TKey[] key);
    }
}
