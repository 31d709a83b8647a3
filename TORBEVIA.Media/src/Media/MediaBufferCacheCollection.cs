/*
 * Keeps the set of live buffer caches and runs one background task while the set is non-empty.
 * Every 100 ms the task takes the next cache from a round-robin enumerator under the lock and,
 * outside it, asks that cache to release its expired buffers. Adding the first cache starts the
 * task and waits until it reports active. Removing the last cache requests a stop, waits for the
 * task to go inactive and collects it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    #region Collection of Buffer Caches

    internal class MediaBufferCacheCollection
    {
        object _sync;
        HashSet<MediaBufferCache> _caches;

        /// <summary>
        /// Set by every add or remove and on reaching the end of the set. It tells the task to take
        /// a fresh enumerator, since a HashSet enumerator cannot continue after the set changes.
        /// </summary>
        bool _cacheCollectionChanged;
        /// <summary>
        /// volatile so the spin-waits in AddCache and RemoveCache see the task's updates.
        /// </summary>
        volatile bool _garbageThreadActive, _garbageThreadStopReq;
        Task _activeTask;

        public MediaBufferCacheCollection()
        {
            _caches = new HashSet<MediaBufferCache>();
            _sync = new object();

            _cacheCollectionChanged = false;
            _garbageThreadActive = false;
            _garbageThreadStopReq = false;
        }

        public void AddCache(MediaBufferCache cache)
        {
            bool beginThread = false;

            using (DbgLock dbg = new DbgLock(_sync))
            {
                // A duplicate add leaves the count unchanged, so only a real change from 0 to 1
                // cache starts the task.
                beginThread = (_caches.Count == 0);
                _caches.Add(cache);
                _cacheCollectionChanged = true;                
            }

            // 0 -> 1 Cache. So we begin garbadge thread.
            if (beginThread)
            {
                if (_activeTask != null) throw new Exception("[MediaBufferCacheCollection] Task already started.");

                _garbageThreadActive = false;
                _garbageThreadStopReq = false;

                // Started outside the lock, since the task itself takes _sync. The wait that
                // follows ensures a quick RemoveCache sees the task as running and waits for it.
                _activeTask = Task.Factory.StartNew(_ThreadFunction);

                while (!_garbageThreadActive) Thread.Sleep(10);
            
            }
        }

        public void RemoveCache(MediaBufferCache cache)
        {
            bool stopThread = false;

            using (DbgLock dbg = new DbgLock(_sync))
            {
                _caches.Remove(cache);
                stopThread = (_caches.Count == 0);
                _cacheCollectionChanged = true;
            }

            // 1 -> 0  Last Cacche. We stop garbage thread.    
            if (stopThread)
            {
                // Set before waiting. The task checks it only after each 100 ms sleep, so stopping
                // can take about that long.
                _garbageThreadStopReq = true;

                while (_garbageThreadActive) Thread.Sleep(10);

                if (_activeTask != null)
                {
                    try
                    {
                        // The task has already left its loop; this only collects its completion,
                        // and any exception it carried is swallowed. The task is let go either way,
                        // so the next first cache starts a new one.
                        Task.WaitAll(_activeTask);
                        _activeTask.Dispose();
                    }
                    catch (Exception) { }
                    finally { _activeTask = null; }
                }

                _garbageThreadStopReq = false;
            }
        }

        private void _ThreadFunction()
        {
            // Set first, which releases the spin-wait in AddCache.
            _garbageThreadActive = true;

            HashSet<MediaBufferCache>.Enumerator iter;

            using (DbgLock dbg = new DbgLock(_sync))
            {
                iter = _caches.GetEnumerator();
            }

            try
            {
                do
                {
                    Thread.Sleep(100);

                    MediaBufferCache cache = null;   

                    using (DbgLock dbg = new DbgLock(_sync))
                    {                        
                        if (_caches.Count > 0)
                        {                            
                            if (_cacheCollectionChanged)
                            {
                                iter = _caches.GetEnumerator();
                                _cacheCollectionChanged = false;
                            }

                            if (iter.MoveNext())
                            {
                                cache = iter.Current;
                            }
                            else
                            {
                                // The end of the set yields no cache this tick and forces a fresh
                                // enumerator next tick, so a full round over 3 caches takes 4
                                // ticks, about 400 ms.
                                _cacheCollectionChanged = true;                                
                            }
                        }                        
                    }

                    // Checked after releasing the lock, so a stop request skips the pending cache
                    // pass.
                    if (_garbageThreadStopReq) break;

                    if(cache != null)
                        cache.PassAcrossCacheToReleaseExpiredBuffers();
                }
                while (!_garbageThreadStopReq);


            }
            finally
            {
                // Cleared even if a cache pass throws, so the wait in RemoveCache still ends.
                _garbageThreadActive = false;
            }
        }
    }

    #endregion
}
