using System;
using System.ComponentModel;

namespace Controls.Collections.WrapperCollection
{
    /// <summary>
    /// Contract for a keyed collection that can be reordered by a property name and mapped between
    /// positions and keys.
    /// </summary>
    internal interface ISortWrapCollection<TKey>
    {
        /// <summary>
        /// Raised after Sort so that consumers can refresh positions that now point to different
        /// keys.
        /// </summary>
        event EventHandler Sorted;

        /// <summary>
        /// Метод для применения сортировки коллекции
        /// </summary>
        /// <param name="name">Имя свойства для сортировки</param>
        /// <param name="order">Порядок сортировки</param>
        void Sort(string name, ListSortDirection order);

        /// <summary>
        /// Метод для нахождения ключа по его позиции в коллекции
        /// </summary>
        /// <param name="index">Позиция ключа в коллекции</param>
        /// <returns>Искомый ключ</returns>
        TKey FindKeyFromIndex(int index);

        /// <summary>
        /// Метод для нахождения позиции по его ключу в коллекции
        /// </summary>
        /// <param name="key">Ключ искомой позиции</param>
        /// <returns>Требуемая позиция в коллекции</returns>
        int FindIndexFromKey(TKey key);

        /// <summary>
        /// Индексатор для поиска элемента по позиции
        /// </summary>
        /// <returns>Элемент из коллекции</returns>
        object this[int index] { get; }

        /// <summary>
        /// Размер коллекции или ключей
        /// </summary>
        int Count { get; }
    }
}
