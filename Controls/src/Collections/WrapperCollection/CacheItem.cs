/*
 * Cache entries that record a key, a lock flag and their last-use time, ordered so the entries to
 * evict first sort first.
 */
using System;

namespace Controls.Collections.WrapperCollection
{
    internal class CacheItem<TKey>:IComparable<CacheItem<TKey>>
    {
        public TKey Key { get; protected set; }

        private DateTime _LastUsedTime;
        public DateTime LastUsedTime 
        {
            get { return _LastUsedTime; }
            protected set { _LastUsedTime = value; }
        }

        public CacheItem()
        {
            UpdateTime();
        }

        protected void UpdateTime()
        {
            _LastUsedTime = DateTime.Now;
        }

        public bool IsLock { get; set; }
     
        public int CompareTo(CacheItem<TKey> y)
        {
            // Unlocked entries sort before locked ones, as false precedes true; within the same
            // lock state the older LastUsedTime comes first.
            if (IsLock == y.IsLock)
            {
                return LastUsedTime.CompareTo(y.LastUsedTime);
            }
            return IsLock.CompareTo(y.IsLock);
        }
    }

    internal class CacheItem<TKey,TValue>:CacheItem<TKey>
    {        
        private TValue _Value;
        public TValue Value { 
            get { 
                // Each read of Value counts as a use and refreshes LastUsedTime, delaying the
                // entry's eviction.
                UpdateTime();
                return _Value;
            }
            protected set { 
                _Value = value;
            } 
        }

        public CacheItem(TKey key, TValue data)
        {
            Key = key;
            Value = data;
        }
    }
}
