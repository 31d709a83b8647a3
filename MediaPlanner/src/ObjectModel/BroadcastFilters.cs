/*
 * Keeps a list of broadcast filters and answers whether a time, a date or an id matches any of
 * them. Separately, it loads broadcast filters and interval items from a data manager that it gets
 * once through the plugin manager. BroadcastFilters treats an empty list as matching every time
 * and date but no id. BroadcastUtils resolves its manager lazily under a lock and returns null or
 * an empty list when no manager is available.
 */
using D23API.Broadcasts.Models;
using System;
using System.Linq;
using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    public class BroadcastFilters
    {
        #region Properties

        public List<BroadcastFilter> BroadcastItems { get; set; }
        #endregion

        #region Constructors
        public BroadcastFilters()
        {
            BroadcastItems = new List<BroadcastFilter>();
        }

        #endregion
        
        #region Public methods

        public bool CheckBroadcastByTime(DateTime start_time, int duration)
        {
            // An empty filter list means no restriction, so every time passes.
            if (BroadcastItems.Count == 0)
                return true;

            // Only the time of day is kept: the date and any milliseconds of start_time are
            // dropped.
            var start_time1 = new TimeSpan(start_time.Hour, start_time.Minute, start_time.Second);
            // The end is not wrapped at midnight, so 23:30 with duration 3,600,000 ms gives a
            // TimeSpan of 24:30:00.
            var end_time1 = start_time1.Add(TimeSpan.FromMilliseconds(duration));

            // A match on any description entry of any filter is enough; each entry's interval runs
            // from StartTime to StartTime plus Duration.
            return BroadcastItems.Any(x => x.Description.Any(y => IsIntersectionByTime(start_time1, end_time1, y.StartTime, y.StartTime.Add(y.Duration))));
        }

        public bool CheckBroadcastByDate(DateTime date)
        {
            if (BroadcastItems.Count == 0)
                return true;

            // Only the date parts are compared, so any times on the two values are ignored.
            return BroadcastItems.Any(x => x.Description.Any(y => y.Date.Date == date.Date));
        }

        public bool CheckBroadcastById(int broadcast_id)
        {
            // There is no empty-list shortcut here, so an empty list gives false.
            return BroadcastItems.Any(x => x.Id == broadcast_id);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Interval 2 is half-open. Three cases count: interval 1 starts inside interval 2, it
        /// ends strictly inside interval 2, or it covers interval 2 whole.
        /// </summary>
        private static bool IsIntersectionByTime(TimeSpan beg_time1, TimeSpan end_time1, TimeSpan beg_time2, TimeSpan end_time2)
        {
            // Example: 10:00–10:30 against 10:15–11:00 fails this test but passes the next one.
            // 09:00–10:15 against 10:15–11:00 fails all three tests, because touching ends do not
            // count.
            if (beg_time2 <= beg_time1 && beg_time1 < end_time2)
                return true;
            if (beg_time2 < end_time1 && end_time1 < end_time2)
                return true;
            if (beg_time1 < beg_time2 && end_time2 <= end_time1)
                return true;
            return false;
        }

        #endregion
    }

    public static class BroadcastUtils
    {
        #region Properties

        private static readonly object _dataManagerLock = new object();

        /// <summary>
        /// The field is volatile so a thread that skips the lock still sees a fully assigned
        /// manager.
        /// </summary>
        private static volatile D23API.Broadcasts.Managers.IBroadcastDataManager _dataManager;

        private static D23API.Broadcasts.Managers.IBroadcastDataManager DataManager
        {
            get
            {
                // Double-checked locking: the outer test avoids the lock once the manager is set,
                // and the inner test stops two threads from both importing.
                if(_dataManager == null)
                {
                    lock(_dataManagerLock)
                    {
                        if(_dataManager == null)
                        {
                            // The as cast gives null if the import is not an
                            // IBroadcastDataManager; the field then stays null, and the next
                            // access tries the import again.
                            _dataManager = Solrovan.SolrovanEnvironment.PluginManagerImpl.
                                           CompositeImport(typeof(D23API.Broadcasts.Managers.IBroadcastDataManager)) as D23API.Broadcasts.Managers.IBroadcastDataManager;
                        }
                    }
                }

                return _dataManager;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Получение эфирной опции, соответствующей идентификатору.
        /// </summary>
        /// <param name="id">Идентификатор эфирной опции.</param>
        /// <returns>Эфирная опция.</returns>
        public static BroadcastFilter GetBroadcast(int id)
        {
            if(DataManager != null)
            {
                var broadcast = DataManager.GetBroadcast(id);
                // The manager's result is wrapped in a new BroadcastFilter; a null result passes
                // through as null.
                return broadcast == null ? null : new BroadcastFilter(broadcast);
            }

            return null;
        }

        /// <summary>
        /// Получение списка всех эфирных опций по идентификатору СМИ.
        /// </summary>
        /// <param name="network_id">Идентификатор СМИ.</param>
        /// <returns>Список всех эфирных опций.</returns>
        public static List<BroadcastFilter> GetBroadcasts(int? network_id = null)
        {
            if(DataManager != null)
            {
                var broadcasts = DataManager.GetBroadcasts(network_id);
                // Callers always get a list, never null, even when the manager returns null.
                return broadcasts == null ? new List<BroadcastFilter>() : broadcasts.Select(x => new BroadcastFilter(x)).ToList();
            }
            
            return new List<BroadcastFilter>();
        }

        public static List<BroadcastIntervalItem> GetBroadcastIntervalItems(int network_id, IBroadcast broadcast, DateTime begin, DateTime end)
        {
            if (DataManager != null)
            {
                var interval_items = DataManager.GetBroadcastIntervalItems(network_id, broadcast, begin, end);
                // The result is copied into a new list; a null result becomes an empty one.
                return interval_items == null ? new List<BroadcastIntervalItem>() : interval_items.ToList();
            }

            return new List<BroadcastIntervalItem>();
        }
        #endregion
    }
}
