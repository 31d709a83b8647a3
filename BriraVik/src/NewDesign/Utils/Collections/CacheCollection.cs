/*
 * Keeps the most recently added items up to a fixed count, newest first. Each Add inserts at the
 * front and drops items from the back until the limit holds.
 */
namespace BriraVik.NewDesign.Utils.Collections
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class CacheCollection<T>
    {
        private readonly int _size;

        private readonly LinkedList<T> _cache = new LinkedList<T>();

        public CacheCollection(int size = 10)
        {
            this._size = size;
        }

        public void Add(T item)
        {
            // With size 3, adding a, b, c, d leaves d, c, b. With size 0, every Add leaves the
            // cache empty.
            this._cache.AddFirst(item);

            while (this._cache.Count > this._size)
            {
                this._cache.RemoveLast();
            }
        }

        public T FirstOrDefault(Func<T, bool> predicate)
        {
            return this._cache.FirstOrDefault(predicate);
        }

        public void Clear()
        {
            this._cache.Clear();
        }

        public List<T> ToList()
        {
            return this._cache.ToList();
        }
    }
}
