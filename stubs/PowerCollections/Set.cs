// Stand-in for Wintellect Power Collections' Set<T> (the library is not served by a package registry).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>An unordered collection of distinct items, on a hash set.</summary>
    [Serializable]
    public class Set<T> : ICollection<T>
    {
        private readonly HashSet<T> items;

        public Set() { items = new HashSet<T>(); }

        public Set(IEnumerable<T> collection) { items = new HashSet<T>(collection); }

        public Set(IEqualityComparer<T> equalityComparer) { items = new HashSet<T>(equalityComparer); }

        public int Count { get { return items.Count; } }

        public bool IsReadOnly { get { return false; } }

        /// <summary>Adds the item; false when it was there already (it is then replaced).</summary>
        public bool Add(T item)
        {
            bool had = items.Remove(item);
            items.Add(item);
            return !had;
        }

        void ICollection<T>.Add(T item) { Add(item); }

        public void AddMany(IEnumerable<T> collection)
        {
            foreach (T item in collection)
                Add(item);
        }

        public bool Remove(T item) { return items.Remove(item); }

        public int RemoveMany(IEnumerable<T> collection)
        {
            int count = 0;
            foreach (T item in new List<T>(collection))
                if (items.Remove(item))
                    count++;
            return count;
        }

        public bool Contains(T item) { return items.Contains(item); }

        public void Clear() { items.Clear(); }

        public void CopyTo(T[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }

        public void ForEach(Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        public T[] ToArray()
        {
            var array = new T[items.Count];
            items.CopyTo(array);
            return array;
        }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}
