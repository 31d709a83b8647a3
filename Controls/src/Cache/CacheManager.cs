/*
 * Keyed cache that creates values on demand through CreateFunction and drops them once they have
 * gone unused for RemoveTimeout. Reading an item's Value refreshes its LastUsedTime. A timer sweep
 * every 60 seconds removes stale entries, calling RemoveAction and then disposing values that
 * implement IDisposable. Dictionary access is wrapped in a DbgLock scope on the dictionary, and
 * enumeration works on a snapshot of the keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Diagnostics;
using TORBEVIA.Core;

namespace Controls.Cache
{
	public class CacheManager<TKey, TValue> : IEnumerable<TKey> where TValue : class
	{
		#region private
		private Dictionary<TKey, CacheItem<TKey, TValue>> Cache;
		private Timer timer;
		/// <summary>
		/// Idle time after which an item is dropped, checked only when the sweep runs. For example,
		/// with 2 minutes, an item last used at 0 s is still there after the ticks at about 60 s
		/// and 120 s and is removed at about 180 s.
		/// </summary>
		private TimeSpan RemoveTimeout;

		public Func<TKey, TValue> CreateFunction { get; protected set; }
		public Action<TKey, TValue> RemoveAction { get; protected set; }

		/// <summary>
		/// Sweep period, separate from RemoveTimeout. The field initializer runs before the
		/// constructor body, so the Timer gets 60 s as both its due time and its period.
		/// </summary>
		private TimeSpan Timeout = TimeSpan.FromSeconds(60);
		#endregion

		protected CacheManager(TimeSpan timeout)
		{
			if (Cache == null)
			{
				Cache = new Dictionary<TKey, CacheItem<TKey, TValue>>();
			}
			RemoveTimeout = timeout;

			// System.Threading.Timer calls OnTimer on a thread-pool thread, so RemoveAction and
			// Dispose run there during sweeps.
			timer = new Timer(OnTimer, null, Timeout, Timeout);
		}

		public CacheManager(TimeSpan timeout,
			Func<TKey, TValue> create, Action<TKey, TValue> remove)
			: this(timeout)
		{
			this.CreateFunction = create;
			this.RemoveAction = remove;
		}

		public CacheManager(TimeSpan timeout,
			Func<TKey, TValue> create, Action<TKey, TValue> remove,
			IEqualityComparer<TKey> comparer)
			: this(timeout, create, remove)
		{
			// Replaces the dictionary made by the protected constructor so that lookups use the
			// given comparer. The running timer reads the field again on each tick.
			this.Cache = new Dictionary<TKey, CacheItem<TKey, TValue>>(comparer);
		}

		private void OnTimer(object state)
		{
			var dt = DateTime.Now;
			using (var lk = new DbgLock(Cache))
			{
				// Values are copied first because Remove changes the dictionary inside the loop.
				var items = Cache.Values.ToArray();
				foreach (var item in items)
				{
					if ((dt - item.LastUsedTime) > RemoveTimeout)
					{
						Remove(item.Key);
					}
				}
			}
		}

		#region private methods
		private void OnRemoveItem(TKey key, TValue value)
		{
			Action<TKey, TValue> action = RemoveAction;
			if (action != null) action(key, value);
		}

		private bool Remove(TKey key)
		{
			CacheItem<TKey, TValue> item;
			if (!Cache.TryGetValue(key, out item))
			{
				return false;
			}

			// The removal hook and disposal run only for an entry that was actually removed.
			if (Cache.Remove(key))
			{
				if (item != null)
				{
					// RemoveAction runs before Dispose, so it still gets a value that has not been
					// disposed.
					OnRemoveItem(key, item.Value);

					//dispose in any case
					var disp = item.Value as IDisposable;
					if (disp != null) disp.Dispose();
				}
				return true;
			}
			return false;
		}
		#endregion

		/// <summary>
		/// check if object is cached
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool IsCached(TKey key)
		{
			bool cached;
			using (var lk = new DbgLock(Cache))
			{
				cached = Cache.ContainsKey(key);
			}
			return cached;
		}

		/// <summary>
		/// cache object and return cached object.
		/// If object is not found - create and return it.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public TValue Get(TKey key)
		{
			CacheItem<TKey, TValue> item;
			TValue value;
			using (var lk = new DbgLock(Cache))
			{
				if (!Cache.TryGetValue(key, out item))
				{
					// CreateFunction runs inside the DbgLock scope. A null result is stored and
					// returned like any other value.
					var newValue = CreateFunction(key);
					item = new CacheItem<TKey, TValue>(key, newValue);
					Cache.Add(key, item);
				}
				// Reading Value refreshes LastUsedTime, so both a cache hit and a new insert count
				// as a use.
				value = item.Value;
			}

			return value;
		}

		/// <summary>
		/// count of cached objects
		/// </summary>
		public int Count
		{
			get { return Cache.Count; }
		}

		/// <summary>
		/// remove all cached items
		/// and dispose all disposable objects
		/// </summary>
		public void Clear()
		{
			using (var lk = new DbgLock(Cache))
			{
				var keys = Cache.Values.ToArray();
				for (int i = 0; i < keys.Length; i++)
				{
					// Removing entries one by one runs RemoveAction and Dispose for each of them,
					// which Cache.Clear alone would not do.
					Remove(keys[i].Key);
				}


				//just be sure that no items are in the cache
				Cache.Clear();
			}
		}

		[Conditional("DEBUG")]
		void Log(string format, params object[] args)
		{
		}

		#region IEnumerable<TKey> Members
		public IEnumerator<TKey> GetEnumerator()
		{
			// Enumerates a snapshot of the keys taken under the lock; the sweep may remove items
			// while the caller enumerates it.
			TKey[] keys;
			using (var lk = new DbgLock(Cache))
			{
				keys = Cache.Keys.ToArray();
			}
			return ((IEnumerable<TKey>)keys).GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion

	}

	/// <summary>
	/// Base item holding the key and the time of last use. CompareTo sorts older uses before newer
	/// ones.
	/// </summary>
	class CacheItem<TKey> : IComparable<CacheItem<TKey>>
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
			// Uses local time, the same clock OnTimer compares against.
			_LastUsedTime = DateTime.Now;
		}

		#region IComparable<CacheItem<TKey>> Members

		public int CompareTo(CacheItem<TKey> y)
		{
			return this.LastUsedTime.CompareTo(y.LastUsedTime);
		}

		#endregion
	}

	class CacheItem<TKey, TValue> : CacheItem<TKey>
	{
		private TValue _Value;

		public TValue Value
		{
			get
			{
				UpdateTime();
				return _Value;
			}
			protected set { _Value = value; }
		}

		public CacheItem(TKey key, TValue data)
		{
			this.Key = key;
			// The Value setter does not touch the time; the base constructor has already set it to
			// the creation time.
			this.Value = data;
		}
	}

}
