using System;
using System.Collections;
using System.Collections.Generic;

namespace MediaPlanner
{
    /// <summary>
    /// A list that cannot change once made: settings hold it so that a setting's value is replaced
    /// whole, never edited in place. Equal when the items are equal, in order.
    /// </summary>
    [Serializable]
    public sealed class ImmutableList<T> : IEnumerable<T>
    {
        private readonly T[] items;

        public ImmutableList(IEnumerable<T> items)
        {
            this.items = new List<T>(items).ToArray();
        }

        public int Count
        {
            get { return items.Length; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public bool Contains(T item)
        {
            return Array.IndexOf(items, item) >= 0;
        }

        public T[] ToArray()
        {
            return (T[])items.Clone();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return ((IEnumerable<T>)items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public override bool Equals(object obj)
        {
            ImmutableList<T> other = obj as ImmutableList<T>;
            if (other == null || other.items.Length != items.Length)
                return false;
            for (int i = 0; i < items.Length; i++)
                if (!EqualityComparer<T>.Default.Equals(items[i], other.items[i]))
                    return false;
            return true;
        }

        public override int GetHashCode()
        {
            int hash = items.Length;
            foreach (T item in items)
                hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
            return hash;
        }
    }
}
