// Stand-in for Wintellect Power Collections' OrderedBag<T> (the library is not served by a package registry).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>A sorted collection that may hold equal items; an item equal to others goes after them.</summary>
    [Serializable]
    public class OrderedBag<T> : ICollection<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly Comparison<T> comparison;

        public OrderedBag() : this(Comparer<T>.Default.Compare) { }

        public OrderedBag(Comparison<T> comparison)
        {
            this.comparison = comparison;
        }

        public int Count { get { return items.Count; } }

        public bool IsReadOnly { get { return false; } }

        public T this[int index] { get { return items[index]; } }

        public void Add(T item)
        {
            int index;
            int count = Algorithms.BinarySearch(items, item, comparison, out index);
            items.Insert(index + count, item);
        }

        public bool Remove(T item) { return items.Remove(item); }

        public bool Contains(T item) { return items.Contains(item); }

        public void Clear() { items.Clear(); }

        public void CopyTo(T[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return items.GetEnumerator(); }
    }
}
