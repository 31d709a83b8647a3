using System;
using System.Collections.Generic;
using System.Linq;
using Wintellect.PowerCollections;

namespace MediaPlanner.Collections {
    /// <summary>
    /// Класс, содержащий реализации различных методов работы со списками.
    /// </summary>
    public static class ListUtils {
        /// <summary>
        /// Подсчет количества элементов в перечислении.
        /// </summary>
        /// <typeparam name="T">Тип элементов.</typeparam>
        /// <param name="seq">Перечисление с элементами.</param>
        /// <returns>
        /// Число элементов в перечислении.
        /// </returns>
        public static int Count<T>(IEnumerable<T> seq) {
            // Walks the whole sequence; an endless sequence never returns.
            int count = 0;

            foreach (T item in seq)
                count++;

            return count;
        }

        /// <summary>
        /// Фильтрация перечисления.
        /// </summary>
        /// <typeparam name="T">Тип элементов.</typeparam>
        /// <param name="seq">Перечисление с элементами.</param>
        /// <param name="predicate">Условие фильтрации.</param>
        /// <returns>
        /// Новое перечисление с элементами, для которых условие выполняется.
        /// </returns>
        public static IEnumerable<T> Filter<T>(IEnumerable<T> seq, Predicate<T> predicate) {
            // Lazy: the predicate runs only as the result is enumerated, against the source as it
            // is at that moment.
            foreach (T item in seq)
                if (predicate(item)) yield return item;
        }

        /// <summary>
        /// Поиск элемента по условию.
        /// </summary>
        /// <typeparam name="T">Тип элементов.</typeparam>
        /// <param name="seq">Перечисление с элементами.</param>
        /// <param name="predicate">Условие поиска.</param>
        /// <param name="result">Найденный элемент.</param>
        /// <returns>
        /// true, если элемент найден, false — в противном случае.
        /// </returns>
        public static bool Find<T>(IEnumerable<T> seq, Predicate<T> predicate, out T result) {
            foreach (T item in seq)
                if (predicate(item)) {
                    result = item;
                    return true;
                }

            // On no match the out value is default(T), which for reference types cannot be told
            // apart from a found null.
            result = default(T);
            return false;
        }

        /// <summary>
        /// Преобразование перечисления.
        /// </summary>
        /// <typeparam name="T">Тип значений исходного перечисления.</typeparam>
        /// <typeparam name="U">Тип значений нового перечисления.</typeparam>
        /// <param name="seq">Перечисление для отображения.</param>
        /// <param name="mapper">Делегат преобразования.</param>
        /// <returns>
        /// Новое перечисление, содержащее преобразованные элементы.
        /// </returns>
        public static IEnumerable<U> Map<T, U>(IEnumerable<T> seq, Fun<T, U> mapper) {
            foreach (T item in seq)
                yield return mapper(item);
        }

        /// <summary>
        /// Получение фрагмента списка.
        /// </summary>
        /// <typeparam name="T">Тип элементов списка.</typeparam>
        /// <param name="list">Список.</param>
        /// <param name="startIndex">Стартовый индекс.</param>
        /// <param name="endIndex">Индекс окончания.</param>
        /// <returns>
        /// Перечисление с элементми списка, находящимися внутри указанного диапазона.
        /// </returns>
        public static IEnumerable<T> Range<T>(IList<T> list, int startIndex, int endIndex) {
            // Both bounds are inclusive: startIndex 2 and endIndex 4 yield three elements;
            // out-of-range indices throw only when enumerated.
            for (int i = startIndex; i <= endIndex; i++)
                yield return list[i];
        }

        /// <summary>
        /// Проверка того, что всем элементам перечисления удовлетворяет заданное условие.
        /// </summary>
        /// <typeparam name="T">Тип элементов перечисления.</typeparam>
        /// <param name="seq">Перечисление с элементами.</param>
        /// <param name="predicate">Условие.</param>
        /// <returns>
        /// true, если всем элементам удовлетворяет условие, false — в противном случае.
        /// </returns>
        public static bool TrueForAll<T>(IEnumerable<T> seq, Predicate<T> predicate) {
            foreach (T item in seq)
                if (!predicate(item)) return false;

            return true;
        }
        /// <summary>
        /// Преобразование перечисления в массив.
        /// </summary>
        /// <typeparam name="T">Тип элементов перечисления.</typeparam>
        /// <param name="seq">Перечисление с элементами.</param>
        /// <returns>
        /// Массив с элементами.
        /// </returns>
        public static T[] ToArray<T>(IEnumerable<T> seq) {
            List<T> list = new List<T>();
            
            foreach (T item in seq)
                list.Add(item);

            return list.ToArray();
        }

        /// <summary>
        /// Расчет максимального элемента.
        /// </summary>
        /// <typeparam name="T">Тип элементов.</typeparam>
        /// <param name="seq">Элементы.</param>
        /// <returns>
        /// Максимальный элемент.
        /// </returns>
        public static T Max<T>(IEnumerable<T> seq) where T : IComparable<T> {
            return Max(seq, (x, y) => x.CompareTo(y));
        }

        /// <summary>
        /// Вычисление максимального элемента.
        /// </summary>
        /// <typeparam name="T">Тип элементов.</typeparam>
        /// <param name="seq">Элементы.</param>
        /// <param name="comparer">Делегат сравнения.</param>
        /// <returns>
        /// Максимальный элемент.
        /// </returns>
        public static T Max<T>(IEnumerable<T> seq, Comparison<T> comparer) {
            // A later element replaces the current result only if strictly greater, so among equal
            // maxima the first one wins.
            return Max(seq, (x, y) => comparer(x, y) > 0);
        }

        /// <summary>
        /// Расчет минимального элемента.
        /// </summary>
        /// <typeparam name="T">Тип элементов.</typeparam>
        /// <param name="seq">Элементы.</param>
        /// <returns>
        /// Минимальный элемент.
        /// </returns>
        public static T Min<T>(IEnumerable<T> seq) where T : IComparable<T> {
            return Min(seq, (x, y) => x.CompareTo(y));
        }

        /// <summary>
        /// Вычисление минимального элемента.
        /// </summary>
        /// <typeparam name="T">Тип элементов.</typeparam>
        /// <param name="seq">Элементы.</param>
        /// <param name="comparer">Делегат сравнения.</param>
        /// <returns>
        /// Минимальный элемент.
        /// </returns>
        public static T Min<T>(IEnumerable<T> seq, Comparison<T> comparer) {
            // Reuses the private scan with the relation reversed, so it returns the first smallest
            // element.
            return Max(seq, (x, y) => comparer(x, y) < 0);
        }

        /// <summary>
        /// Returns default(T) for an empty sequence instead of throwing, so an empty input and a
        /// default-valued maximum look the same.
        /// </summary>
        private static T Max<T>(IEnumerable<T> seq, BinaryPredicate<T> relation) {
            T result = default(T);
            bool empty = true;

            foreach (T item in seq)
                if (empty || relation(item, result)) {
                    result = item;
                    empty = false;
                }

            return result;
        }
    }
}
