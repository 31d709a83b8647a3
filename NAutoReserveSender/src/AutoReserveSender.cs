/*
 * Watches schedule-change events for the configured schedule folders and reduces each changed
 * day's blocks to a list of reserved and free boundaries. It reports the list in an
 * AUTO_RESERVE_INFO event to the destination set by configuration. ProcessConfig fills the
 * destination and the folder table, and ConfigFinished checks them. OnEvent maps a
 * SCHEDULE_CHANGED event to a folder and day, and OnScheduleChanged opens that day's schedule,
 * merges its blocks, caches the result per folder and date, and fires only when it differs. A
 * GET_AUTO_RESERVE_INFO event resends every cached day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan;
using Solrovan.Plugins;
using Solrovan.Events;
using System.IO;

namespace NAutoReserveSender
{
    public class ScheduleInfo
    {
		/// <summary>
		/// Each pair is a millisecond offset from the start of the day and whether a reserved span
		/// begins (true) or ends (false) there. It stays null until OnScheduleChanged assigns it.
		/// </summary>
		public List<KeyValuePair<int, bool>> Intervals;
        /// <summary>
        /// Keeps only the calendar date, with Kind Unspecified, so the source's UTC or local kind
        /// is not carried into dictionary keys or comparisons.
        /// </summary>
        public static DateTime GetDayStart(DateTime date_time)
        {
            return new DateTime(date_time.Year, date_time.Month, date_time.Day);
        }
    }

    public class ScheduleFolderInfo
    {
        /// <summary>
        /// Keyed by day start, with one entry per day that has been reported for this folder.
        /// </summary>
        public Dictionary<DateTime, ScheduleInfo> Schedules = new Dictionary<DateTime, ScheduleInfo>();
        public string OutId;

        public ScheduleFolderInfo() { }
        public ScheduleFolderInfo(string out_id)
        {
            OutId = out_id;
        }
        /// <summary>
        /// Dates before today's local day start are gathered first and removed afterwards, because
        /// removing entries while enumerating the dictionary would throw.
        /// </summary>
        public void RemoveOldSchedules()
        {
            List<DateTime> date_for_removal = new List<DateTime>();
            DateTime today = ScheduleInfo.GetDayStart(DateTime.Now);
            foreach (var pair in Schedules)
            {
                if (pair.Key < today)
                    date_for_removal.Add(pair.Key);
            }
            foreach (var date_trem in date_for_removal)
            {
                Schedules.Remove(date_trem);
            }
        }
    }

    public class AutoReserveSender : IBasePlugin, IConfigMember, IConfigPart, IEventEndPoint
    {
        /// <summary>
        /// Block bounds are clamped to this value, so anything running past midnight ends at the
        /// end of the day.
        /// </summary>
        static int MaxBlockTime = 24 * 60 * 60 * 1000; // one day in ms

        IPluginSite PluginSite;
        IEventServerConnection EventSubscription;

        /// <summary>
        /// Receiver of the notify events; a "dst" config line replaces it.
        /// </summary>
        string Dst = "NOTIFY";

        /// <summary>
        /// Keys are lower-cased folder paths from "sch" lines, so the lower-cased directory
        /// computed in OnEvent matches regardless of case.
        /// </summary>
        Dictionary<string, ScheduleFolderInfo> ScheduleFolders = new Dictionary<string, ScheduleFolderInfo>();
        
        #region IBasePlugin
        public void SetSite(IPluginSite site)
        {
            PluginSite = site;

            EventSubscription = EventManager.Connect(this, "MAIN_THREAD");
            EventSubscription.Subscribe("SCHEDULE_CHANGED", null, null);
        }
        public void Shutdown()
        {
            EventSubscription.Disconnect();

            EventSubscription = null;
            PluginSite = null;
        }

        #endregion

        #region IConfigMember

        /// <summary>
        /// Throws when the destination is empty, for example after a "dst" line with an empty
        /// value. Folders the schedule manager cannot find are logged but do not stop
        /// configuration.
        /// </summary>
        public void ConfigFinished()
        {
            if (String.IsNullOrEmpty(Dst))
            {
                throw new Solrovan.FentetorAssException("No destination was set");
            }
            foreach(var pair in ScheduleFolders)
            {
                var sf = Solrovan.AirSchedule.ScheduleManager.GetScheduleFolder(pair.Key);
                if (sf != null)
                {
                    sf.AskOpenAhead();
                }
                else
                {
                    DbgLogErr("Can not find schedule by path:" + pair.Key);
                }
            }
        }

        void DbgLogErr(string str)
        {
            Solrovan.Sys.DebugLog.DoDbgLog("MAIN", "AutoReserveSender", str, Solrovan.Sys.EVT_LOG_TYPE.DL_ERROR);
        }

        void DbgLogMsg(string str)
        {
            Solrovan.Sys.DebugLog.DoDbgLog("MAIN", "AutoReserveSender", str, Solrovan.Sys.EVT_LOG_TYPE.DL_TEXT);
        }

        /// <summary>
        /// The keyword in strings[0] is case-insensitive: "dst &lt;receiver&gt;" or "sch
        /// &lt;out_id&gt; &lt;folder path&gt;". A wrong argument count or an unknown keyword
        /// returns false. A repeated folder path makes Dictionary.Add throw.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            switch (strings[0].ToLower())
            {
                case "dst":
                    if (strings.Length != 2)
                        return false;
                    Dst = strings[1];
                    break;
                case "sch":
                    if (strings.Length != 3)
                        return false;
                    var out_id = strings[1];
                    var folder_path = strings[2].ToLower();
                    ScheduleFolders.Add(folder_path, new ScheduleFolderInfo(out_id));
                    break;
                default:
                    return false;
            }
            return true;
        }

        #endregion

        #region IEventEndPoint

        public string EventEndPointName
        {
            get { return PluginSite.UniqueId; }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public IEvent OnEvent(IEvent evt)
        {
            if (evt.Type == "SCHEDULE_CHANGED")
            {
                // The folder is the directory of the changed schedule's path; events for folders
                // not configured are ignored.
                var path = Convert.ToString(((IValueContainer)evt).GetValue("schedule_path"));
                var schedule_folder_path = Path.GetDirectoryName(path);
                ScheduleFolderInfo schedule_info;
                if (!ScheduleFolders.TryGetValue(schedule_folder_path.ToLower(), out schedule_info))
                    return null;
                long date_time_ftime = 0;
                // schedule_date is read as a FILETIME tick count; a value that does not parse
                // leaves 0 and is logged and dropped.
                long.TryParse(((IValueContainer)evt).GetValue("schedule_date").ToString(), out date_time_ftime);
                if (date_time_ftime == 0)
                {
                    DbgLogMsg("SCHEDULE_CHANGED Bad schedule_date");
                    return null;
                }
                // The day is taken from the UTC date of that timestamp.
                DateTime date_time = ScheduleInfo.GetDayStart(DateTime.FromFileTimeUtc(date_time_ftime));
                OnScheduleChanged(schedule_info, schedule_folder_path, date_time);
            }
            else if (evt.Type == "GET_AUTO_RESERVE_INFO")
            {
                foreach (var folder_pair in ScheduleFolders)
                {
                    // Stale days are pruned first, so only today and later are resent.
                    folder_pair.Value.RemoveOldSchedules();
                    foreach (var sihedule_pair in folder_pair.Value.Schedules)
                    {
                        FireNotifyEvent(folder_pair.Value.OutId, sihedule_pair.Value, sihedule_pair.Key);
                    }
                    if (folder_pair.Value.Schedules.Count() == 0)
                    {
                        DbgLogMsg("GET_AUTO_RESERVE_INFO Schedule is not ready:" + folder_pair.Key);
                    }
                }
            }
            return null;
        }

        #endregion


        /// <summary>
        /// Opens the schedule for one day, delegates to the overload below, and disposes the
        /// schedule afterwards. It returns false when the folder or the day cannot be opened.
        /// </summary>
        public bool OnScheduleChanged(ScheduleFolderInfo schedule_folder_info, string schedule_folder_path, DateTime date_time)
        {
            schedule_folder_info.RemoveOldSchedules();
            var schedule_folder = Solrovan.AirSchedule.ScheduleManager.GetScheduleFolder(schedule_folder_path);
            if (schedule_folder == null)
            {
                DbgLogErr("OnScheduleChanged failed ScheduleManager.GetScheduleFolder(schedule_folder_path):" + schedule_folder_path);
                return false;
            }
            var schedule = schedule_folder.OpenSchedule(date_time);
            if (schedule == null)
            {
                DbgLogErr("OnScheduleChanged failed schedule_folder.OpenSchedule path=" + schedule_folder_path + " date=" + date_time.ToString());
                return false;
            }
            bool ret = OnScheduleChanged(schedule_folder_info, schedule);

            schedule.Dispose();
            return ret;
        }
        /// <summary>
        /// Days before today return true without any work. Example with blocks given as (time,
        /// size) in ms: (1000,500), (1200,800), (3000,100). The first gives (1000,true) with the
        /// end at 1500. The second overlaps and extends the end to 2000. The third starts after
        /// 2000 and adds (2000,false) and (3000,true). The final step adds (3100,false).
        /// </summary>
        public bool OnScheduleChanged(ScheduleFolderInfo schedule_folder_info, Solrovan.AirSchedule.ISchedule schedule)
        {
            var schedule_date = ScheduleInfo.GetDayStart(schedule.Date);
            if (schedule_date < ScheduleInfo.GetDayStart(DateTime.Now))
                return true;

            List<KeyValuePair<int, bool>> intervals = new List<KeyValuePair<int, bool>>();
            int last_end_reserve = -1;
            foreach (Solrovan.AirSchedule.IScheduleBlock block in schedule.Blocks)
            {
                // Blocks with BB_RETR behaviour and zero-length blocks never count as reserved.
                if (block.BlockBehaviour == Solrovan.AirSchedule.EBlockBehaviour.BB_RETR ||
                    block.Size == 0)
                    continue;
                var begin_block = Math.Min(MaxBlockTime, block.Time);
                var end_block = Math.Min(MaxBlockTime, block.Time + block.Size);
                // A block that lies entirely inside the span already covered adds nothing.
                if (end_block <= last_end_reserve)
                    continue;
                // A block that starts exactly at the current end is not greater than it, so it
                // extends the span instead of opening a new one.
                if (begin_block > last_end_reserve)
                {
                    // There is no false boundary before the first reserved span, since nothing has
                    // ended yet.
                    if (last_end_reserve >= 0)
                        intervals.Add(new KeyValuePair<int, bool>(last_end_reserve, false));
                    intervals.Add(new KeyValuePair<int, bool>(begin_block, true));
                    last_end_reserve = end_block;
                }
                else if (last_end_reserve < end_block)
                    last_end_reserve = end_block;
            }
            if (last_end_reserve >= 0)
                intervals.Add(new KeyValuePair<int, bool>(last_end_reserve, false));

            ScheduleInfo schedule_info;
            // A new day always fires. A known day fires only when its boundary list changed,
            // element by element.
            if (!schedule_folder_info.Schedules.TryGetValue(schedule_date, out schedule_info))
            {
                schedule_info = new ScheduleInfo();
                schedule_folder_info.Schedules.Add(schedule_date, schedule_info);
            }
            else if (schedule_info.Intervals.SequenceEqual(intervals))
                return true;

            schedule_info.Intervals = intervals;
            FireNotifyEvent(schedule_folder_info.OutId, schedule_info, schedule_date);

            return true;
        }

        /// <summary>
        /// Builds one event per folder and day, holding out_id, the date as yyyy-MM-dd, and a
        /// "blocks" node with one child per boundary carrying state 1 or 0.
        /// </summary>
        void FireNotifyEvent(string out_id, ScheduleInfo schedule_info, DateTime schedule_date)
        {
            var ev = EventManager.CreateFentetorEvent();
            ev.Type = "AUTO_RESERVE_INFO";
            ev.Receiver = Dst;
            ev.Sender = PluginSite.UniqueId;
            ((IValueContainer)ev).SetValue("out_id", out_id);
            ((IValueContainer)ev).SetValue("date", schedule_date.ToString("yyyy-MM-dd"));
            var f_blocks = ((IValueContainer)ev).CreateNode("blocks", null);
            foreach (var pair in schedule_info.Intervals)
            {
                // Milliseconds are turned into ticks (10000 per ms) and added to the day start, so
                // 3600000 becomes the child "i01:00:00.000".
                var b_time_span = schedule_date + new TimeSpan(Convert.ToInt64(pair.Key) * TimeSpan.TicksPerMillisecond);
                // The end-of-day boundary would format as the next day's 00:00, so it is named
                // "i24:00:00.000" explicitly.
                var f_block = f_blocks.CreateNode(pair.Key == MaxBlockTime ? "i24:00:00.000" : "i" + b_time_span.ToString("HH:mm:ss.fff"), null);
                f_block.SetValue("state", pair.Value ? 1 : 0);
            }
            EventManager.FireEvent(ev);
        }
    }
}
