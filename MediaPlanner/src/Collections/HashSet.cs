using System;
using System.Collections.Generic;
using System.Linq;

namespace MediaPlanner.Collections
{
    /// <summary>
    /// Hash-множество.
    /// </summary>
    /// <typeparam name="T">Тип элементов множества.</typeparam>
    public class HashSet<T> : IEnumerable<T>
    {
        /// <summary>
        /// A dictionary used as a set: each element is stored as both key and value, so lookups and
        /// removals cost one hash probe.
        /// </summary>
        private readonly Dictionary<T, T> data;
        private int hashCode;
        /// <summary>
        /// Marks the cached hash code stale; every mutating method sets it so GetHashCode
        /// recomputes lazily.
        /// </summary>
        private bool needHash = true;

        /// <summary>
        /// Создание пустого множества.
        /// </summary>
        public HashSet()
        {
            data = new Dictionary<T, T>();
        }

        /// <summary>
        /// Количество элементов.
        /// </summary>
        public int Count
        {
            get { return data.Count; }
        }

        /// <summary>
        /// Только для чтения.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Создание множества из перечисления.
        /// </summary>
        /// <param name="initial">Перечисление с элементами.</param>
        public HashSet(IEnumerable<T> initial)
            : this()
        {
            AddMany(initial);
        }

        /// <summary>
        /// Добавление одного элемента.
        /// </summary>
        /// <param name="item">Новый элемент.</param>
        /// <returns>
        /// true, если добавляемый элемент не принадлежал множеству, false — в противном случае.
        /// </returns>
        public bool Add(T item)
        {
            // Adding an existing element leaves the set and the cached hash untouched and returns
            // false.
            if (!Contains(item))
            {
                data.Add(item, item);
                needHash = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Добавление набора элементов.
        /// </summary>
        /// <param name="items">Добавляемы элементы.</param>
        public void AddMany(IEnumerable<T> items)
        {
            foreach (T item in items)
                Add(item);
        }

        /// <summary>
        /// Удаление всех элементов.
        /// </summary>
        public void Clear()
        {
            data.Clear();
            needHash = true;
        }
        
        /// <summary>
        /// Проверка на принадлежность множеству.
        /// </summary>
        /// <param name="item">Элемент для проверки.</param>
        /// <returns>
        /// true, если элемент принадлежит множеству, false — в противном случае.
        /// </returns>
        public bool Contains(T item)
        {
            return data.ContainsKey(item);
        }

        /// <summary>
        /// Копирование содержимого множества в массив.
        /// </summary>
        /// <param name="array">Массив, в который выполняется копирование.</param>
        /// <param name="arrayIndex">С какого индекса массива начинать копирование.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            data.Keys.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Удаление одного элемента из множества.
        /// </summary>
        /// <param name="item">Удаляемый элемент.</param>
        /// <returns>
        /// true, если удаляемый элемент существовал в множестве, false — в противном случае.
        /// </returns>
        public bool Remove(T item)
        {            
            if (data.ContainsKey(item))
            {
                data.Remove(item);
                needHash = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Удаление набора элементов из множества.
        /// </summary>
        /// <param name="items">Удаляемые элементы.</param>
        public void RemoveMany(IEnumerable<T> items)
        {
            foreach (T item in items)
                Remove(item);
        }

        #region Методы, реализующие различные операции с множествами.

        /// <summary>
        /// Объединение множеств.
        /// </summary>
        /// <param name="other">Объединяемое множество.</param>
        public void Unit(HashSet<T> other)
        {
            AddMany(other);
        }

        /// <summary>
        /// Пересечение множеств.
        /// </summary>
        /// <param name="other">Пересекаемое множество.</param>
        public void Intersect(HashSet<T> other)
        {            
            // The filtered sequence is copied to a list before RemoveMany removes from this set, so
            // the dictionary is not changed during its own enumeration.
            RemoveMany(new List<T>(ListUtils.Filter(this, item => !other.Contains(item))));
        }

        /// <summary>
        /// Вычитание множеств.
        /// </summary>
        /// <param name="other">Вычитаемое множество.</param>
        public void Complement(HashSet<T> other)
        {
            // Elements of other that are absent here are simply ignored by Remove.
            RemoveMany(other);
        }

        /// <summary>
        /// Проверка на наличие пересекающихся элементов.
        /// </summary>
        /// <param name="other">Множество для сравнение.</param>
        /// <returns>
        /// true, если есть пересекающиеся элементы, false — в противном случае.
        /// </returns>
        /// <remarks>
        /// Если необходимо именно количество пересекающихся элементов, то лучше использовать
        /// конструкцию вида (this &amp; other).Count.
        /// </remarks>
        public bool IntersectsWith(HashSet<T> other)
        {
            foreach (T item in this)
                if (other.Contains(item))
                    return true;

            return false;
        }

        /// <summary>
        /// Проверка на включение.
        /// </summary>
        /// <param name="other">Множество для сравнения.</param>
        /// <returns>
        /// true, если данное множество является подмножеством other, false — в противном случае.
        /// </returns>
        /// <remarks>
        /// Пустое множество является подмножеством других множеств.
        /// </remarks>
        public bool IsSubsetOf(HashSet<T> other)
        {
            // A larger set can never be a subset, so the element scan is skipped; an empty set
            // passes with no scan.
            if (other.Count < Count)
                return false;

            foreach (T item in this)
                if (!other.Contains(item))
                    return false;

            return true;
        }

        #endregion

        #region Override-методы.

        /// <summary>
        /// Проверка объекта на равенство данному множеству.
        /// </summary>
        /// <param name="obj">Объект для вычисления.</param>
        /// <returns>
        /// true, если объекты равны, false — в противном случае.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;

            if (obj is HashSet<T>)
            {
                HashSet<T> other = (HashSet<T>)obj;
                // Equal counts plus one-way inclusion prove both sets hold the same elements.
                return Count == other.Count && IsSubsetOf(other);
            }

            return false;
        }

        /// <summary>
        /// Вычисление хеш-кода.
        /// </summary>
        /// <returns>
        /// Текущий хеш-код.
        /// </returns>
        public override int GetHashCode()
        {            
            // The hash is an XOR of element hashes seeded with 12, so it does not depend on order;
            // for elements hashing to 3 and 5 it is 12^3^5 = 10.
            if (needHash)
            {
                needHash = false;
                hashCode = 12;
                // A null element would throw here, because GetHashCode is called on each item.
                foreach (T item in this)
                    hashCode ^= item.GetHashCode();
            }

            return hashCode;
        }

        #endregion

        #region IEnumerable

        /// <summary>
        /// Получение енумератора для обхода множества.
        /// </summary>
        /// <returns>
        /// Енумератор.
        /// </returns>
        public IEnumerator<T> GetEnumerator()
        {
            return data.Keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return data.Keys.GetEnumerator();
        }

        #endregion

        #region Перегрузка операторов.

        /// <summary>
        /// Пересечение множеств.
        /// </summary>
        /// <param name="a">Первое множество.</param>
        /// <param name="b">Второе множество.</param>
        /// <returns>
        /// Результат пересечения.
        /// </returns>
        public static HashSet<T> operator &(HashSet<T> a, HashSet<T> b)
        {
            // Operators copy the left operand first, so neither argument is modified.
            HashSet<T> result = new HashSet<T>(a);
            result.Intersect(b);
            return result;
        }

        /// <summary>
        /// Объединение множеств.
        /// </summary>
        /// <param name="a">Первое множество.</param>
        /// <param name="b">Второе множество.</param>
        /// <returns>
        /// Результат объединения.
        /// </returns>
        public static HashSet<T> operator |(HashSet<T> a, HashSet<T> b)
        {
            HashSet<T> result = new HashSet<T>(a);
            result.Unit(b);
            return result;
        }

        /// <summary>
        /// Вычитание множеств.
        /// </summary>
        /// <param name="a">Первое множество.</param>
        /// <param name="b">Второе множество.</param>
        /// <returns>
        /// Результат бычитания.
        /// </returns>
        public static HashSet<T> operator -(HashSet<T> a, HashSet<T> b)
        {
            HashSet<T> result = new HashSet<T>(a);
            result.Complement(b);
            return result;
        }

        #endregion
    }
}
