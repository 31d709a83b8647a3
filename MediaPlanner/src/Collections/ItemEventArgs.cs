using System;

namespace MediaPlanner.Collections
{
    /// <summary>
    /// Аргументы события обработки элемента.
    /// </summary>
    /// <typeparam name="T">Тип элемента.</typeparam>
    public class ItemEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Read-only, so handlers all see the same element the event was raised for.
        /// </summary>
        private readonly T item;

        /// <summary>
        /// Создание объекта с указанием элемента события.
        /// </summary>
        /// <param name="item">Элемент события.</param>
        public ItemEventArgs(T item)
        {            
            this.item = item;
        }

        /// <summary>
        /// Получение текущего элемента.
        /// </summary>
        public T Item
        {
            get { return item; }
        }
    }
}
