/*
 * Keeps a bounded cache of values by key in a concurrent dictionary and evicts the least recently
 * used entries once Count exceeds Capacity. Set stores a new entry, raises UpdateItem and then
 * trims the cache. Explicit removals, Clear and trimming all go through Remove, which raises
 * RemoveItem with the removed value. Locked entries sort after unlocked ones, so trimming takes
 * them last.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Controls.Collections.WrapperCollection
{
    public class CacheManager<TKey, TValue> : IEnumerable<TKey> 
    {
        private const int DefaultCapacity = 5;  

        private ConcurrentDictionary<TKey,CacheItem<TKey, TValue>> Cache;

        public event Action<TKey, TValue> RemoveItem;

        public event Action<TKey, TValue> UpdateItem;

        public CacheManager()
        {
            Cache = new ConcurrentDictionary<TKey, CacheItem<TKey, TValue>>();     
            Capacity = DefaultCapacity;
        }

        public CacheManager(int capacity) : this()
        {
            Capacity = capacity;
        }

        public void Set(TKey key, TValue data)
        {
            Set(key, data, false);
        }

        public void Set(TKey key, TValue data, bool lockValue)
        {            
            // A new entry replaces any existing one for the key without raising RemoveItem, and
            // its last-use time starts at the current time.
            var item = new CacheItem<TKey, TValue>(key, data);
            item.IsLock = lockValue;
            Cache[key] = item;
            OnUpdateItem(key, data);
            // Trimming runs after the notification, so with Capacity 0 the entry just set is
            // removed again at once.
            Compress();
        }

        private void OnRemoveItem(TKey key, TValue value)
        {
            if (RemoveItem != null)
            {
                RemoveItem(key, value);
            }            
        }

        private void OnUpdateItem(TKey key, TValue value)
        {
            if (UpdateItem != null)
            {
                UpdateItem(key, value);
            }
        }

        public bool Remove(TKey key)
        {
            CacheItem<TKey, TValue> item;
            // Only the call that actually removes the entry raises RemoveItem, so concurrent
            // removals of one key notify once.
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
            CacheItem<TKey, TValue> store;
            if (!Cache.TryGetValue(key, out store)) { return false; }
            // Reading Value refreshes the entry's last-use time, so a lookup counts as a use.
            data = store.Value;
            return true;
        }

        public bool SetLock(TKey key, bool lockValue)
        {
            CacheItem<TKey, TValue> store = null;
            if (!Cache.TryGetValue(key, out store)) { return false; }
            store.IsLock = lockValue;
            return true;
        }

        private int _Capacity;
        public int Capacity 
        { 
            get { return _Capacity; }
            protected set 
            {
                // Zero is accepted; a negative capacity throws.
                if (value < 0)
                {
                    throw new ArgumentException("Capacity < 0");
                }
                _Capacity = value;
            }
        }

        public int Count
        {
            get
            {
                return Cache.Count;                
            }
        }

        public void Clear()
        {
            // Going through Remove raises RemoveItem for each entry; the final Cache.Clear drops
            // entries added meanwhile without notification.
            foreach (var item in Cache.Values.ToArray())
            {
                Remove(item.Key);
            }
            Cache.Clear();
        }

        /// <summary>
        /// Once the count exceeds Capacity, the oldest entries go until Capacity remain.
        /// </summary>
        private void Compress()
        {
            // For Count 7 and Capacity 5, the first two entries in sort order go: unlocked before
            // locked, oldest first. Locked entries go only when there are too few unlocked ones.
            int delCount = Cache.Count - Capacity;
            if (delCount <= 0) { return; }
            var list = new List<CacheItem<TKey>>(Cache.Values);
            list.Sort();
            for (int i = 0; i < delCount; i++)
            {
                Remove(list[i].Key);
            }
        }

        [Conditional("DEBUG")]
        private void Log(string format, params object[] args)
        { 
            
        }
        
        #region IEnumerable
        
        public IEnumerator<TKey> GetEnumerator()
        {            
            // Enumerates the dictionary's keys, so enumerating does not throw when the cache
            // changes meanwhile.
            return Cache.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        
        #endregion
    }
}
