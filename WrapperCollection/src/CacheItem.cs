/*
 * Cache entries record when they were last used so that CacheManager can order them for eviction.
 * The time is stamped on creation and refreshed on every read of Value.
 */
using System;

namespace WrapperCollection
{
    public class CacheItem<TKey> : IComparable<CacheItem<TKey>>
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


        #region IComparable<CacheItem> Members

        // Compare by LastUsedTime
        // Old data first
        public int CompareTo(CacheItem<TKey> y)
        {
            // Unlocked items sort before locked ones, since false compares below true. Only within
            // the same lock state does the older LastUsedTime come first.
            if (IsLock == y.IsLock)
            {
                return LastUsedTime.CompareTo(y.LastUsedTime);
            }

            return IsLock.CompareTo(y.IsLock);
        }

        #endregion
    }


    public class CacheItem<TKey, TValue> : CacheItem<TKey>
    {
        private TValue _Value;
        public TValue Value
        {
            get
            {
                // Reading Value counts as use, so a TryGet on the cache delays eviction of that
                // item.
                UpdateTime();
                return _Value;
            }
            protected set { _Value = value; }
        }

        public CacheItem(TKey key, TValue data)
            : base()
        {
            Key = key;
            Value = data;
        }
    }
}
