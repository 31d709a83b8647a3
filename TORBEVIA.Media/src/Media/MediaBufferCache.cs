/*
 * Pools native media buffers by size so they can be reused instead of reallocated. Each cache maps
 * a size category to a list of spare buffers, each stamped with the time it was returned.
 * ObtainMediaBuffer takes a fitting spare or makes a new buffer, PutMediaBufferToCache hands one
 * back, and PassAcrossCacheToReleaseExpiredBuffers frees spares older than the hold time. Each
 * instance guards its map with its own lock. The extension class copies between buffers, managed
 * arrays and raw pointers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using TORBEVIA.Core;
using TORBEVIA.Helpers;

namespace TORBEVIA.Media
{
	public static class IMediaBufferExtension
	{
		/// <summary>
		/// Sets DataSize and copies that many bytes from the start of data into buffer memory; a
		/// size above BufferSize throws before anything changes.
		/// </summary>
		public static void SetData(this IMediaBuffer buffer, byte[] data, int data_size)
		{
			if (data_size > buffer.BufferSize)
			{
				throw new ArgumentOutOfRangeException("bufferSize must be greater than dataSize!");
			}

			buffer.DataSize = data_size;
			Marshal.Copy(data, 0, buffer.Data, data_size);
		}

		public static void Copy(this IMediaBuffer src, int src_pos, byte[] dst, int dst_pos, int size)
		{
			var src_ptr = IntPtr.Add(src.Data, src_pos);
			Marshal.Copy(src_ptr, dst, dst_pos, size);
		}

		/// <summary>
		/// Zero length or a null buffer does nothing. The bound is DataSize, not BufferSize: with
		/// DataSize 640, offset 600 and length 50 the end is 650, so it throws.
		/// </summary>
		public static void CopyFrom(this IMediaBuffer buff, int offsetBuffer, IntPtr startSrc, int offsetSrc, int lenth)
		{
			if (lenth == 0 || buff == null)
				return;

			if (offsetBuffer + lenth > buff.DataSize)
				throw new IndexOutOfRangeException("Индекс последнего элемента копируемых данных выходит за границы буфера.");

			IntPtr srcBegIndexBuff = IntPtr.Add (buff.Data, offsetBuffer);
			IntPtr srcBegIndexSrc = IntPtr.Add (startSrc, offsetSrc);
			srcBegIndexBuff.MemCpy (srcBegIndexSrc, new UIntPtr ((uint)lenth));
		}

		/// <summary>
		/// Copies to the start of the buffer and leaves DataSize unchanged; the caller must keep
		/// length within BufferSize.
		/// </summary>
		public static void CopyFrom(this IMediaBuffer destBuff, IntPtr startSrc, int length)
		{
			if (length == 0 || destBuff == null)
				return;

			IntPtr destPtr = IntPtr.Add(destBuff.Data, 0);
			IntPtr srcPtr = IntPtr.Add(startSrc, 0);
			destPtr.MemCpy(srcPtr, new UIntPtr((uint)length));
		}


	}


	public class MediaBufferCache : IMediaBufferCache
	{
		/// <summary>
		/// Registers with the static collection that drives expiry sweeps, starts with a 60000 ms
		/// hold time and counts the instance.
		/// </summary>
		public MediaBufferCache(IDebugLog dbglog, string cache_id)
		{
			_isDisposed = false;
			_myName = this.GetType().Name + "#" + cache_id;
			_debugLog = dbglog;
			_debugLogStream = dbglog.GetStream(_myName);

			_SetMaxLifeTime(60000);

			_synchCache = new object();

            _cache = new SortedDictionary<uint, List<MediaBufferItem>>();
			_cacheCollection.AddCache(this);

			CurrentCounter.OnCreate();
		}


		private bool _isDisposed;
		/// <summary>
		/// A cache that reaches the finalizer undisposed is disposed there, and a warning is
		/// logged.
		/// </summary>
		~MediaBufferCache()
		{
			if (false == _isDisposed)
			{
				Dispose();
				_debugLogStream.Write(LogLevelEnum.Warning, string.Format("{0} was not disposed!", this.GetType().Name), _myName);
			}
		}
		/// <summary>
		/// Runs once: it unregisters from the sweep collection, sets the flag, then releases every
		/// spare under the lock. Afterwards Obtain returns null, and buffers handed back are
		/// released rather than kept.
		/// </summary>
		public void Dispose()
		{
			if (!_isDisposed)
			{
				_cacheCollection.RemoveCache(this);
				_isDisposed = true;
				using (new DbgLock(_synchCache))
				{
					_ClearCache();
				}

				_debugLogStream.Write(LogLevelEnum.Trace, string.Format("{0} is dead", _myName));
				CurrentCounter.OnDispose();
			}
		}
		//IMediaBufferCache implementation
        static object _syncObject = new object();
        private static readonly MediaBufferCacheCollection _cacheCollection = new MediaBufferCacheCollection();
        private static volatile InstanceCounter _innerCounter = null;
        /// <summary>
        /// Lazily creates one counter shared by all caches with double-checked locking; it logs to
        /// the stream of whichever cache created it.
        /// </summary>
        private InstanceCounter CurrentCounter {
            get {
                if(null != _innerCounter) {
                    return _innerCounter;
                }
                InstanceCounter result;
                using(new DbgLock(_syncObject)) {
                    if(null != _innerCounter) {
                        result = _innerCounter;
                    } else {
                        _innerCounter = new InstanceCounter(_debugLogStream, 100, "MediaBufferCache Instances");
                    }
                }
                return _innerCounter;
            }
        }
		private string _myName;
		private IDebugLog _debugLog;
		private IDebugLogStream _debugLogStream;

		private object _synchCache;
		private long _ticksPerSecond;
		private long _maxSpareLifeTime;

		/// <summary>
		/// Sizes below 8 (1 &lt;&lt; 3) all fall into category 0.
		/// </summary>
		private const int _log2DeltaSize = 3; // optimal offset between neighboring buffers in cachecolection
		private const uint _minDeltaSize = (uint)(1) << _log2DeltaSize;
		private const uint _maxLinSteps = 8;

		public string CacheIdName
		{
			get
			{
				return _myName;
			}
		}

		public void InitMediaBufferCache(uint hold_time_msecs)
		{
            using(new DbgLock(_synchCache)) {
				_ClearCache();
				_SetMaxLifeTime(hold_time_msecs);
			}
		}

		public void ReleaseAllMediaBuffers()
		{
            using(new DbgLock(_synchCache)) {
				_ClearCache();
			}
		}

		/// <summary>
		/// Returns null once disposed. The lookup runs under the cache lock. If no spare fits, a
		/// new MediaBuffer is built with a reference to this cache; a reused spare gets AddRef and
		/// cleared memory first.
		/// </summary>
		public IMediaBuffer ObtainMediaBuffer(int length)
		{
			IMediaBuffer result = null;
            if(!_isDisposed) {
                using(new DbgLock(_synchCache)) {
                    result = _GetCachedBuffer(length);
                }
                if(null == result) {
                    using(new DbgLock(null, "CreateMediaBuffer")) {
                        result = new MediaBuffer(this, length, _debugLog);
                    }
                } else {
                    result.AddRef();
                    result.ClearMemory();
                }
            }
			return result;
		}

		public void PutMediaBufferToCache(IMediaBuffer buffer)
		{
            using(new DbgLock(_synchCache)) {
				_PutBufferToCache(buffer);
			}
		}

		// --- end of interface part ---

		// need to be called from MediaBufferCacheCollection
		public int PassAcrossCacheToReleaseExpiredBuffers()
		{
            if(_isDisposed) {
                return 0;
            }
			// Each loop pass takes the lock, picks the first category key above the last one
			// handled, removes its expired items and drops the lock. Only then are those buffers
			// released, so no release runs under the lock. The loop ends when no higher key
			// remains, and the count of released buffers is returned.
			List<IMediaBuffer> doomedToDelete = new List<IMediaBuffer>() { Capacity = 100 };
			int deletednum = 0;
			long cur_timestamp = Stopwatch.GetTimestamp();
			uint cache_category = 0;
			bool exit_loop;
			do
			{
				exit_loop = true;
				Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;
                using(new DbgLock(_synchCache))
                    if(0 != _cache.Count) {
                        foreach(var pair in _cache) {
                            uint next_cat = pair.Key;
                            if(next_cat <= cache_category) {
                                continue;
                            }
                            cache_category = next_cat;
                            for(int i = 0; i < pair.Value.Count; ) {
                                var item = pair.Value[i];
                                // extra check by timestamp (may be clock was reset)
                                // a cache item would be marked as expired by
                                // a certain offset
                                if(item.TimeStamp + _maxSpareLifeTime < cur_timestamp) {
                                    doomedToDelete.Add(item.MediaBufferRef);
                                    pair.Value.RemoveAt(i);
                                    deletednum++;
                                } else {
                                    i++;
                                }
                            }
                            // Emptied lists stay in the map; breaking after one category lets the
                            // lock go between categories.
                            exit_loop = false;
                            break;
                        }
                    }
				Thread.CurrentThread.Priority = ThreadPriority.Normal;

				foreach(var next in doomedToDelete) {
					next.CachedBufferRelease();
				}
				doomedToDelete.Clear();
			} while(false == exit_loop);
			return deletednum;
		}

		/// <summary>
		/// Counts spares in the category bsize maps to, which can include buffers of other nearby
		/// sizes.
		/// </summary>
		public int BufferCountBySize(int bsize)
		{
			uint category = _BufferSize2CacheCategory(bsize);
            List<MediaBufferItem> buff = null;
            if(!_cache.TryGetValue(category, out buff)) {
                return 0;
            }
            if(null == buff) {
                return 0;
            }
            return buff.Count;
		}

		public int TotalBufferCount
		{
            get {
                int result = 0;
                foreach(var pair in _cache) {
                    if(null != pair.Value) {
                        result += pair.Value.Count;
                    }
                }

                return result;
            }
		}

		private struct MediaBufferItem {
			public long TimeStamp;
			public IMediaBuffer MediaBufferRef;
		}

        private SortedDictionary<uint, List<MediaBufferItem> > _cache;

		private void _SetMaxLifeTime(uint millisecs)
		{
			_ticksPerSecond = Stopwatch.Frequency;
			// Converts milliseconds to Stopwatch ticks: at a frequency of 10,000,000 per second,
			// 60000 ms gives 600,000,000 ticks.
			_maxSpareLifeTime = ((long)millisecs * _ticksPerSecond) / 1000;
		}

		/// <summary>
		/// Rounds a size to a multiple of one eighth of its highest power of two. A coarse-to-fine
		/// search with shift steps of 7, 3 and then 1 finds that power. It stops when size AND the
		/// two's complement of griddivisor equals griddivisor, meaning griddivisor &lt;= size &lt;
		/// 2*griddivisor. For 100 it stops at 64.
		/// </summary>
		private uint _BufferSize2CacheCategory(int source_siz, bool round_up = false)
		{
			if(source_siz < 0) {
				throw new ArgumentOutOfRangeException();
			}

			uint source_size = (uint)source_siz;

			// for small sizes the only zero cache category is set
			if(source_size < _minDeltaSize) {
				if(!round_up) {
					return 0;
				} else {
					return _minDeltaSize;
				}
			}

			// select upper bound for the cache category
			uint loggriddivisor = 14;
			uint griddivisor = _minDeltaSize << (int)(loggriddivisor);
			while(true) {
				if(1 < loggriddivisor) {
					loggriddivisor >>= 1;
				}
				if(source_size < griddivisor) {
                    griddivisor >>= (int)(loggriddivisor);
				} else if(griddivisor == (source_size & (~griddivisor + 1))) {
                    // exist power of two
					break;
				} else {
                    griddivisor <<= (int)(loggriddivisor);
				}
			}

			// transform value into it's cache category
			// but containing step is from method presumption 
			ulong step = griddivisor;
            // Steps of one eighth are walked up from that power: for 100 the step is 8, the walk
            // goes 64, 72 and on to 104, then falls back to 96; with round_up it keeps 104. An
            // exact multiple returns itself, and results above uint.MaxValue are clamped.
            griddivisor >>= 3;
			ulong final_griddivisor = (uint)step << 1;
			do {
				if(step == source_size) {
					break;
				}

				if(step > source_size) {
					if(round_up) {
						break;
                    } else {
                        step -= griddivisor;
                        break;
                    }
				} else {
					step += griddivisor;
				}
			} while(step < final_griddivisor);
			if(step > uint.MaxValue) {
				return uint.MaxValue;
			}
			return (uint)step;
		}

		/// <summary>
		/// Looks only in the exact category and scans from the end, so the most recently returned
		/// spare is tried first. Because categories round down, a spare there can still be too
		/// small: a request for 100 maps to 96 and skips a 97-byte buffer.
		/// </summary>
		private IMediaBuffer _GetCachedBuffer(int length)
		{
            if(_isDisposed) {
                return null;
            }
			uint category = _BufferSize2CacheCategory(length);
            List<MediaBufferItem> category_cache = null;
            if(!_cache.TryGetValue(category, out category_cache))
            {
				return null;
            }
            if(null == category_cache) {
                return null;
            }

			int len = category_cache.Count;
            while(len > 0) {
                len--;
				var item = category_cache[len];
				var result = item.MediaBufferRef;
				if(result.BufferSize >= length) {
					category_cache.RemoveAt(len);

					result.DataSize = length;
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Null is ignored, and after disposal the buffer is released instead of kept. Otherwise it
		/// is filed under the category of its full BufferSize, creating the list on first use, and
		/// stamped with the current time for expiry.
		/// </summary>
		private void _PutBufferToCache(IMediaBuffer buffer)
		{
            if(null == buffer) {
                return;
            }

			if(_isDisposed) {
				buffer.CachedBufferRelease();
				return;
			}

			uint category = _BufferSize2CacheCategory(buffer.BufferSize);
            List<MediaBufferItem> category_cache = null;
            if(!_cache.TryGetValue(category, out category_cache) || null == category_cache) {
                category_cache = new List<MediaBufferItem>();
                _cache.Add(category, category_cache);
            }
            MediaBufferItem newitem;
            newitem.TimeStamp = Stopwatch.GetTimestamp();
            newitem.MediaBufferRef = buffer;
            category_cache.Add(newitem);
		}

		/// <summary>
		/// Caller holds the cache lock; every spare is released before the map is emptied.
		/// </summary>
		private void _ClearCache()
		{
            foreach(var pair in _cache) {
				for(int i = 0; i < pair.Value.Count; i++) {
					pair.Value[i].MediaBufferRef.CachedBufferRelease();
				}
			}
			_cache.Clear();
		}
	}
}
