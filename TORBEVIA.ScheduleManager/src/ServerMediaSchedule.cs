/*
 * Serves one media schedule over a single block store by handing out time windows (intervals) and
 * passing the store's notifications to the windows they touch. Opening or moving a window loads
 * the requested range into the store, and closing a window clears its range again. Block diffs,
 * air-time diffs, day states and runtime calculated items are split per open interval and sent
 * through the interval's change interfaces; the full block diff then goes to the schedule-change
 * sink. Dispose marks the schedule closed, tells each open interval it is unavailable, unhooks the
 * events and disposes the store, after which opening or changing an interval returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using TORBEVIA.Core;
using D3API.Common.Generic;
using TORBEVIA.Schedule.Types;
using PlayerContract;

namespace TORBEVIA.ScheduleManager
{
    public class ServerMediaSchedule
        : IMediaSchedule, IMediaSchedulePath
    {
        /// <summary>
        /// Source of blocks and change events; this class subscribes to it in the constructor and
        /// disposes it in Dispose.
        /// </summary>
        IMediaBlockStore mediaBlockStore = null;
        /// <summary>
        /// Receives every block diff from the store after it has been forwarded to the open
        /// intervals.
        /// </summary>
        IMediaScheduleChange mediaScheduleChange = null;

        string id = string.Empty;
        public string Id
        {
            get { return id; }
        }

        string name = string.Empty;
        public string Name
        {
            get { return name; }
        }

        public string Path
        {
            get 
            {
                // Path is delegated to the store only when the store exposes one; otherwise it is
                // an empty string.
                if (mediaBlockStore is IMediaSchedulePath)
                {
                    return ((IMediaSchedulePath)mediaBlockStore).Path;
                }
                return "";
            }
        }
        /// <summary>
        /// Intervals currently open on this schedule; the handlers iterate over a ToArray snapshot
        /// so intervals added or removed while events are being sent do not affect the loop.
        /// </summary>
        ThreadSafeList<IMediaScheduleInterval> scheduleIntervals = new ThreadSafeList<IMediaScheduleInterval>();

        /// <summary>
        /// Set only by Dispose; it makes a second Dispose a no-op and makes OpenScheduleInterval
        /// and ChangeInterval return null.
        /// </summary>
        bool scheduleMarkToDelete = false;
        MediaScheduleRuntimeInfo scheduleRuntimeInfo = new MediaScheduleRuntimeInfo();
        public IRuntimeCalculatable CalculatableItems
        {
            get { return scheduleRuntimeInfo.CalculatableItems; }
        }

        /// <summary>
        /// The event subscriptions made here are removed only in Dispose, so until then the store's
        /// events keep this schedule referenced.
        /// </summary>
        public ServerMediaSchedule(IMediaScheduleInfo info, IMediaBlockStore blockStore, IMediaScheduleChange scheduleChange)
        {
            this.id = info.Id;
            this.name = info.Name;
            mediaBlockStore = blockStore;
            this.mediaScheduleChange = scheduleChange;
            mediaBlockStore.OnBlockChanged += OnBlockChanged;
            mediaBlockStore.OnScheduleStateChanged += OnScheduleStateChanged;
            scheduleRuntimeInfo.OnRuntimeCalculatableChanged += OnRuntimeCalculatableChanged;
            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Info, info.ToString(), "Create ServerMediaSchedule");
        }

        public IMediaScheduleInterval OpenScheduleInterval(DateTime from, DateTime to)
        {
            if (scheduleMarkToDelete)
            {
                MediaScheduleClientManager.DebugStream.Write(LogLevelEnum.Warning, string.Format("Server. Try to open interval in schedule {0} from {1} to {2} when schedule mark to deleted", id, from.ToString(), to.ToString()), "OpenScheduleInterval");
                return null;
            }
            // The range is loaded before the interval is built, so the interval is created over a
            // store that already holds its dates.
            mediaBlockStore.Load(from, to);
            var interval = new MediaScheduleInterval(this, from, to, mediaBlockStore);
            interval.OnScheduleIntervalDispose += OnScheduleIntervalDispose;
            // Registering the interval is what lets store events reach it; it leaves the list
            // through OnScheduleIntervalDispose.
            this.scheduleIntervals.Add(interval);
            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Info,
                string.Format("Server. {0}. Opened intervals count:{1}", interval.ToString(), scheduleIntervals.Count), "OpenScheduleInterval");
            return interval;
        }

        public IMediaScheduleInterval ChangeInterval(IMediaScheduleInterval interval, DateTime from, DateTime to)
        {
            if (scheduleMarkToDelete)
            {
                MediaScheduleClientManager.DebugStream.Write(LogLevelEnum.Warning, string.Format("Server. Try to change interval {0} in schedule {1} when schedule mark to deleted", interval.ToString(), id), "ChangeInterval");
                return null;
            }
            // The new range is loaded first, then the interval's current range is cleared, and
            // only then are the interval's bounds moved to the new dates.
            mediaBlockStore.Load(from, to);
            mediaBlockStore.Clear(interval.BeginDate, interval.EndDate);
            ((MediaScheduleInterval)interval).SetInterval(from, to);
            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Info, string.Format("Server. {0}", interval.ToString()), "ChangeInterval");
            return interval;
            
        }

        public void Dispose()
        {
            if (scheduleMarkToDelete) return;
            scheduleMarkToDelete = true;

            // Each interval receives a NotAvailable state naming this schedule before the events
            // are unhooked and the store is disposed.
            var intervals = scheduleIntervals.ToArray();
            foreach (var interval in intervals)
            {
                var sendScheduleState = new MediaScheduleState();
                sendScheduleState.ScheduleId = this.Id;
                sendScheduleState.MessageText = string.Format("Schedule with name {0} was closed", Name);
                sendScheduleState.ScheduleState = CheckState.NotAvailable;
                var changeState = interval as IMediaScheduleIntervalStateChange;
                // The cast is not null-checked, so every open interval is expected to implement
                // IMediaScheduleIntervalStateChange.
                changeState.SendScheduleStateChangeEvent(sendScheduleState);
            }
            mediaBlockStore.OnBlockChanged -= OnBlockChanged;
            mediaBlockStore.OnScheduleStateChanged -= OnScheduleStateChanged;
            scheduleRuntimeInfo.OnRuntimeCalculatableChanged -= OnRuntimeCalculatableChanged;
            mediaBlockStore.Dispose();
            scheduleIntervals.Clear();
        }

        public void SetMediaScheduleItemAirTime(MediaScheduleItemAirTime airTimeItem)
        {
            // The store must also implement IMediaBlockStoreEditor; otherwise editor is null and
            // the call throws.
            IMediaBlockStoreEditor editor = mediaBlockStore as IMediaBlockStoreEditor;
            editor.SetMediaScheduleItemAirTime(airTimeItem);
        }

        public void SetCalculatedItems(RuntimeCalculatable runtimeCalculatable)
        {
            scheduleRuntimeInfo.UpdateRuntimeCalculatable(runtimeCalculatable);
        }

        void OnRuntimeCalculatableChanged(object sender, RuntimeCalculatable rc)
        {
            var intervals = scheduleIntervals.ToArray();
            foreach (var interval in intervals)
            {
                // Intervals that do not implement IMediaScheduleIntervalChange are skipped rather
                // than failing.
                var intervalChange = interval as IMediaScheduleIntervalChange;
                if (intervalChange != null)
                {
                    intervalChange.SendCalculatedItems(rc);
                }
            }
        }

        /// <summary>
        /// Raised by an interval when it is disposed: its range is cleared from the store, the
        /// handler is detached and the interval leaves the open list; non-MediaScheduleInterval
        /// arguments are ignored.
        /// </summary>
        void OnScheduleIntervalDispose(IMediaScheduleInterval interval)
        {
            var intervalToDispose = interval as MediaScheduleInterval;
            if (intervalToDispose == null) return;
            mediaBlockStore.Clear(intervalToDispose.BeginDate, intervalToDispose.EndDate);
            intervalToDispose.OnScheduleIntervalDispose -= OnScheduleIntervalDispose;
            this.scheduleIntervals.Remove(intervalToDispose);
            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Info, string.Format("Server. Dispose interval {0}. Opened intervals count:{1}", interval.ToString(), scheduleIntervals.Count), "OnScheduleIntervalDispose");
        }

        bool CheckIntersections(IMediaScheduleInterval interval)
        {
            foreach (var item in scheduleIntervals)
            {
                if (item != interval && item.Intersect(interval)) return true;
            }
            return false;
        }

        void OnBlockChanged(object sender, IMediaScheduleDif diff)
        {
            var intervals = scheduleIntervals.ToArray();
            foreach (var interval in intervals)
            {
                var changeInterval = interval as IMediaScheduleIntervalChange;
                if (changeInterval != null)
                {
                    // A block is routed by the start times of both its old and new versions, so a
                    // block moved between windows reaches both of them; a new block is routed by
                    // its new start time.
                    var tmpMediaDifs = diff.ChangedBlocks.Where(item => {
                        var newBlock = item.NewItem as IMediaBlock;
                        var oldBlock = item.OldItem as IMediaBlock;
                        if (newBlock != null && oldBlock == null) return interval.Intersect(newBlock.StartTime);
                        else if (oldBlock != null) return interval.Intersect(oldBlock.StartTime) || (newBlock != null && interval.Intersect(newBlock.StartTime));
                        // An entry in which neither item is an IMediaBlock reaches no interval; a
                        // removed block (old only) is routed by its old start time.
                        return false;
                    }).ToList();
                    // Air-time diffs are routed by block identity rather than time: an interval
                    // gets a diff only if it currently holds a block whose Id equals the diff's
                    // MediaBlockId.
                    var tmpAirTimeDifs = diff.AirTimeInfoDifs.Where(item => {
                        var mb2 = interval.Blocks.FirstOrDefault(x => x.Id == item.MediaBlockId);
                        return mb2 != null;
                    }).ToList();
                    // Events are sent only when something matched, so an interval the diff does
                    // not touch receives no block or air-time event.
                    if (tmpMediaDifs.Count != 0)
                    {
                        var mediaDifs = new MediaScheduleDif();
                        mediaDifs.AddDiffItems(tmpMediaDifs);
                        var eventArgs = new ScheduleChangedEventArgs(mediaDifs);
                        changeInterval.SendBlockChangedEvent(eventArgs);
                    }
                    if (tmpAirTimeDifs.Count != 0)
                    {
                        var airTimeDif = new MediaScheduleAirTimeDif();
                        airTimeDif.AddAirTimeDiffItems(tmpAirTimeDifs);
                        changeInterval.SendAirTimeChangedEvent(airTimeDif);
                    }
                }

            }
            // The sink gets the whole diff once, after every interval has received its filtered
            // part.
            mediaScheduleChange.ScheduleChanged(this, diff);
        }

        void OnScheduleStateChanged(object sender, MediaScheduleState e)
        {
            foreach (var interval in scheduleIntervals)
            {
                // Only day states whose date falls inside the interval are kept; the interval is
                // still notified with an empty list when none match, and it receives the message
                // text and overall state unchanged.
                var dif = e.MediaDayStates.FindAll(x => interval.Intersect(x.ScheduleDate));
                var sendState = new MediaScheduleState();
                sendState.ScheduleId = this.Id;
                sendState.MediaDayStates = dif;
                sendState.MessageText = e.MessageText;
                sendState.ScheduleState = e.ScheduleState;
                var changeState = interval as IMediaScheduleIntervalStateChange;
                changeState.SendScheduleStateChangeEvent(sendState);
            }
        }
    }
}
