/*
 * A bounded key–value cache over a ConcurrentDictionary that evicts the least recently used
 * unlocked entries whenever Set pushes the count above Capacity. Each removal, whether by Remove,
 * eviction or Clear, raises RemoveItem with the removed value so that the owner can release what
 * it holds; Set raises UpdateItem. Reads through TryGet refresh an entry's use time through
 * CacheItem.Value.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace WrapperCollection
{
    /// <summary>
    /// Thread Safe 
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class CacheManager<TKey, TValue> : IEnumerable<TKey>
    {
        private const int DefaultCapacity = 5;

        protected ConcurrentDictionary<TKey, CacheItem<TKey, TValue>> Cache;

        public event Action<TKey, TValue> RemoveItem;
        public event Action<TKey, TValue> UpdateItem;

        public CacheManager()
            : this(DefaultCapacity)
        { }

        /// <summary>
        /// A capacity of zero is accepted, and then every Set evicts the item it has just added,
        /// since 1 − 0 = 1.
        /// </summary>
        public CacheManager(int capacity)
        {
            Capacity = capacity;

            Cache = new ConcurrentDictionary<TKey, CacheItem<TKey, TValue>>();
        }

        public void Set(TKey key, TValue data)
        {
            Set(key, data, false);
        }
        /// <summary>
        /// lockValue sorts the item after every unlocked item in Compress, so it is evicted only
        /// when the unlocked items alone cannot bring the count down. Replacing an existing key
        /// overwrites the old item without raising RemoveItem for it.
        /// </summary>
        public void Set(TKey key, TValue data, bool lockValue)
        {
            CacheItem<TKey, TValue> item = new CacheItem<TKey, TValue>(key, data);
            item.IsLock = lockValue;

            Cache[key] = item;
            OnUpdateItem(key, data);

            Compress();
        }
        private void OnRemoveItem(TKey key, TValue value)
        {
            Action<TKey, TValue> ev = RemoveItem;

            if (ev != null)
            {
                ev(key, value);
            }
        }

        private void OnUpdateItem(TKey key, TValue value)
        {
            Action<TKey, TValue> ev = UpdateItem;

            if (ev != null)
            {
                ev(key, value);
            }
        }



        public bool Remove(TKey key)
        {
            CacheItem<TKey, TValue> item;
            bool result = Cache.TryRemove(key, out item);

            if (result)
            {
                OnRemoveItem(key, item.Value);
            }

            return result;
        }

        public bool IsCached(TKey key)
        {
            return Cache.ContainsKey(key);
        }

        public bool TryGet(TKey key, out TValue data)
        {
            data = default(TValue);

            CacheItem<TKey, TValue> item;
            if (!Cache.TryGetValue(key, out item))
            {
                return false;
            }

            data = item.Value;
            return true;
        }

        /// <summary>
        /// Returns false when the key is not cached.
        /// </summary>
        public bool SetLock(TKey key, bool lockValue)
        {
            CacheItem<TKey, TValue> item = null;
            if (!Cache.TryGetValue(key, out item))
            {
                return false;
            }

            item.IsLock = lockValue;
            return true;
        }

        private int _Capacity;
        public int Capacity
        {
            get
            {
                return _Capacity;
            }
            protected set
            {
                if (value < 0)
                {
                    throw new ArgumentException("Capacity < 0");
                }
                _Capacity = value;
            }
        }

        public int Count
        {
            get { return Cache.Count; }
        }

        /// <summary>
        /// Items are removed one at a time so that RemoveItem fires for each. Cache.Clear then
        /// drops anything added in between, without raising the event for it.
        /// </summary>
        public void Clear()
        {
            var array = Cache.Values.ToArray();

            for (int i = 0; i < array.Length; i++)
            {
                Remove(array[i].Key);
            }

            Cache.Clear();

        }

        /// <summary>
        /// Remove Old Data if cache size is greater then Capactiy
        /// </summary>
        protected virtual void Compress()
        {
            // For example, capacity 3 with 5 entries gives a count of 2. After sorting by
            // CacheItem.CompareTo, the first two entries, which are the oldest unlocked ones, are
            // removed.
            int count = Cache.Count - Capacity;
            if (count > 0)
            {
                List<CacheItem<TKey>> list = new List<CacheItem<TKey>>(Cache.Values);

                list.Sort();

                for (int i = 0; i < count; i++)
                {
                    Remove(list[i].Key);
                }
            }
        }



        [Conditional("DEBUG")]
        void Log(string format, params object[] args)
        {
        }

        public IEnumerator<TKey> GetEnumerator()
        {
            return Cache.Keys.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
