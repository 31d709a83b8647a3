/*
 * Keeps timelines of reserve on/off points per output, received from a configured sender, and
 * hands them to a scheduler that later calls back so the switcher changes reserve state. Once
 * configuration has set both addresses, ConfigFinished registers the scheduler, subscribes to
 * events and starts a polling timer. That timer asks the sender for data whenever no answer
 * arrived within the timeout. Each AUTO_RESERVE_INFO event replaces one day of one output's
 * timeline under a lock on Timelines, and GetItems reads the same dictionary under that lock.
 * WasAskedTill links the two: a received day starting before the last range handed out triggers a
 * scheduler refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Plugins;
using Solrovan.Events;
using Solrovan.Sys;
using Solrovan;
using System.Threading;

namespace AutoReserveReceiver
{
    /// <summary>
    /// Timelines maps each out_id to a list kept sorted by TimelineItem.CompareTo, which every
    /// BinarySearch below relies on.
    /// </summary>
    public class Receiver : IBasePlugin, IConfigMember, IConfigPart, IEventEndPoint, ImScheduler
    {
        private IPluginSite PluginSite;
        private IEventServerConnection EventSubscription;
        /// <summary>
        /// Also serves as the time part 24:00 that marks a day's end on that same date.
        /// </summary>
        private readonly TimeSpan OneDay = new TimeSpan(1, 0, 0, 0);
        private EvtAddress SenderAddress, SwitcherAddress;
        private Dictionary<string, List<TimelineItem>> Timelines = new Dictionary<string, List<TimelineItem>>();

        /// <summary>
        /// Once 60 seconds pass without AUTO_RESERVE_INFO, every 30-second timer tick sends a new
        /// request until an answer arrives.
        /// </summary>
        private static TimeSpan AnswerTimeout = new TimeSpan(0, 0, 60);
        /// <summary>
        /// Starting one timeout in the past makes the first tick, 10 seconds after ConfigFinished,
        /// see 70 seconds elapsed and request state.
        /// </summary>
        private DateTime LastAnswer = DateTime.UtcNow - AnswerTimeout;
        /// <summary>
        /// End of the last range returned by GetItems; the early initial date keeps refresh off for
        /// known outputs until the scheduler first asks.
        /// </summary>
        private DateTime WasAskedTill = new DateTime(1900, 1, 1);
        private Timer Timer;
        private ImChronos Chronos = null;

        #region plugin initialization implementation
        public void SetSite(IPluginSite site)
        {
            PluginSite = site;
        }

        /// <summary>
        /// The null checks on Timer and EventSubscription cover the case where ConfigFinished
        /// returned early.
        /// </summary>
        public void Shutdown()
        {
            if (Timer != null)
            {
                Timer.Dispose();
                Timer = null;
            }
            FentetorChronos.RemoveScheduler(SchedulerId);
            if (EventSubscription != null)
                EventSubscription.Disconnect();
            EventSubscription = null;
            PluginSite = null;
        }

        /// <summary>
        /// If either address is missing or invalid, the plugin logs an error and stays inactive: no
        /// subscription, scheduler registration or timer.
        /// </summary>
        public void ConfigFinished()
        {
            if(SenderAddress is null || !SenderAddress.IsValid)
            {
                DebugLog.DoDbgLog("MAIN", "AutoReserveReceiver", "Sender address was not set", EVT_LOG_TYPE.DL_ERROR);
                return;
            }

            if (SwitcherAddress is null || !SwitcherAddress.IsValid)
            {
                DebugLog.DoDbgLog("MAIN", "AutoReserveReceiver", "Switcher address was not set", EVT_LOG_TYPE.DL_ERROR);
                return;
            }
            FentetorChronos.AddScheduler(this);
            EventSubscription = EventManager.Connect(this, "AutoReserveReceiver");
            // Reserve data is accepted only from the sender's host.
            EventSubscription.Subscribe("AUTO_RESERVE_INFO", null, null, SenderAddress.Host);
            // For a remote sender, HOST_CONNECTED lets the plugin re-request data as soon as that
            // host reconnects.
            if(!SenderAddress.IsLocal)
            {
                EventSubscription.Subscribe("HOST_CONNECTED", null, null);
            }
            Timer = new Timer(TimerTester, null, 10000, 30000);
        }

        /// <summary>
        /// Runs on a timer thread and polls only while answers are overdue, so a steady stream of
        /// AUTO_RESERVE_INFO suppresses requests.
        /// </summary>
        private void TimerTester(object state)
        {
            if (DateTime.UtcNow-LastAnswer>AnswerTimeout)
            {
                RequestState();
            }
        }

        /// <summary>
        /// The reply arrives asynchronously as AUTO_RESERVE_INFO and is handled by OnReserveInfo.
        /// </summary>
        private void RequestState()
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = "GET_AUTO_RESERVE_INFO";
            evt.Receiver = SenderAddress.Address;
            evt.Sender = PluginSite.UniqueId;
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Accepts exactly two tokens: a case-insensitive key "sender" or "switcher", then an
        /// address; anything else returns false.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            if (strings.Length != 2)
                return false;
            switch(strings[0].ToLower())
            {
                case "sender":
                    // The field is assigned before validation, so an invalid address stays stored;
                    // ConfigFinished checks IsValid again.
                    SenderAddress = new EvtAddress(strings[1]);
                    if (!SenderAddress.IsValid) return false;
                    break;
                case "switcher":
                    SwitcherAddress = new EvtAddress(strings[1]);
                    if (!SwitcherAddress.IsValid) return false;
                    break;
                default:
                    return false;
            }
            return true;
        }

        #endregion plugin initialization implementation

        #region events processing implementation

        public string EventEndPointName
        {
            get { return PluginSite.UniqueId; }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        /// <summary>
        /// Returns null, so no reply event is produced.
        /// </summary>
        public IEvent OnEvent(IEvent evt)
        {
            switch (evt.Type)
            {
                case "AUTO_RESERVE_INFO":
                    OnReserveInfo(evt);
                    break;
                case "HOST_CONNECTED":
                    OnHostConected(evt);
                    break;
                default:
                    DebugLog.DoDbgLog("MAIN", PluginSite.UniqueId, "Unknown event:" + evt.Type, EVT_LOG_TYPE.DL_ERROR);
                    break;
            }
            return null;
        }

        private void OnHostConected(IEvent evt)
        {
            string host = evt.GetValue("HOST_NAME").ToString();
            if (host != SenderAddress.Host)
                return;
            // Two timeouts back guarantees the elapsed time exceeds AnswerTimeout, so the next
            // tick, within 30 seconds, requests fresh data.
            LastAnswer = DateTime.UtcNow - AnswerTimeout - AnswerTimeout; // odstup od poslednej otazky
        }

        /// <summary>
        /// Each block's container name, after its first character, holds a two-digit hour followed
        /// by the rest of a time. For a remainder "08:30:00", kh is 8, "00:30:00" parses to 30
        /// minutes, and the point lies at 08:30 on date d.
        /// </summary>
        private void OnReserveInfo(IEvent evt)
        {
            LastAnswer = DateTime.UtcNow;
            string out_id = evt.GetValue("out_id").ToString();
            string ds = evt.GetValue("date").ToString();
            // The date must be exactly yyyy-MM-dd; any other text throws and the event is not
            // processed.
            DateTime d = DateTime.ParseExact(ds, "yyyy-MM-dd", null);
            IValueContainer blocks = evt.FindNode("blocks");
            List<TimelineItem> items = new List<TimelineItem>();
            foreach (IValueContainer block in blocks)
            {
                bool on = (int.Parse(block.GetValue("state").ToString()) != 0);
                string ks = block.ContainerName.Substring(1);
                int kh = int.Parse(ks.Substring(0, 2));
                TimeSpan time_of_day = new TimeSpan(kh, 0, 0);
                TimeSpan kmsec;
                if (!TimeSpan.TryParse("00" + ks.Substring(2), out kmsec))
                {
                    DebugLog.DoDbgLog("MAIN", PluginSite.UniqueId, "Can't parse time:" + ks, EVT_LOG_TYPE.DL_ERROR);
                    continue;
                }
                // A point at or past 24:00 may only switch off; an on point there is skipped.
                if (time_of_day>=OneDay && on!=false)
                {
                    DebugLog.DoDbgLog("MAIN", PluginSite.UniqueId, "Block starts ater day end. Ignored. Time:" + ks, EVT_LOG_TYPE.DL_ERROR);
                    continue;
                }
                // Example: remainder "24:00:00" gives 24 hours plus zero, equal to OneDay, stored
                // as an off point on date d with time part 24:00.
                time_of_day = time_of_day + kmsec;
                if(time_of_day>OneDay)
                    time_of_day = OneDay;
                items.Add(new TimelineItem(d, time_of_day, on, out_id));
                // Blocks enumerated after a day-end point are not read.
                if (time_of_day >= OneDay) break;
            }
            // The checks below only log malformed input; the points are still stored.
            items.Sort();
            if(items.Count!=0)
            {
                if ((items.Count % 2) == 1)
                    DebugLog.DoDbgLog("MAIN", PluginSite.UniqueId, "Number of points should be EVEN", EVT_LOG_TYPE.DL_ERROR);
                if(!items.First().On || items.Last().On)
                    DebugLog.DoDbgLog("MAIN", PluginSite.UniqueId, "First point should be ON and last OFF", EVT_LOG_TYPE.DL_ERROR);
            }
            // A day with no points, or whose first point is after midnight, gets an off point at
            // 00:00, so the state from midnight is defined.
            if(items.Count==0 || items.First().Time>d)
            {
                items.Insert(0, new TimelineItem(d, TimeSpan.Zero, false, out_id));
            }
            bool refresh = false;
            lock (Timelines)
            {
                List<TimelineItem> ac = null;
                Timelines.TryGetValue(out_id, out ac);
                if (ac==null)
                {
                    ac = new List<TimelineItem>();
                    Timelines.Add(out_id, ac);
                    refresh = true; // je to nova linka, chceme aktualizaciu
                }
                // For a known output, a refresh is needed only if the new day starts before the
                // end of the range the scheduler already fetched.
                if (!refresh)
                    refresh = (items.Count > 0) && ((items[0].Time < WasAskedTill));
                // from and till bound day d. Because CompareTo orders by date first, a stored (d,
                // 24:00) point sorts before (d+1, 00:00) and is removed with the rest of day d.
                TimelineItem from = new TimelineItem(d, TimeSpan.Zero, false, null);
                TimelineItem till = new TimelineItem(d+OneDay, TimeSpan.Zero, false, null);
                int ifrom0 = ac.BinarySearch(from);
                // ~ on a negative BinarySearch result gives the insertion index, so ifrom and
                // itill are positions even without an exact match.
                int ifrom = (ifrom0 >= 0) ? ifrom0 : (~ifrom0);
                int itill0 = ac.BinarySearch(till);
                int itill = (itill0 >= 0) ? itill0 : (~itill0);
                int remove_count = itill-ifrom;
                if (remove_count>0)
                    ac.RemoveRange(ifrom, remove_count);

                // zmazeme historiu
                ac.InsertRange(ifrom, items);
                TimelineItem keep_from = new TimelineItem(DateTime.Now.Date-OneDay, TimeSpan.Zero, false, null);
                // Keeps history from the start of yesterday, local time. Without an exact match,
                // ~keep_from0 - 1 is the last point before the cutoff, which is kept so the state
                // there stays known. With points at 22:00 two days ago and 06:00 yesterday,
                // insertion index 1 gives 0, and nothing is removed.
                int keep_from0 = ac.BinarySearch(keep_from);
                if (keep_from0 < 0)
                    keep_from0 = ~keep_from0 - 1;
                if (keep_from0 > 0)
                    ac.RemoveRange(0, keep_from0);

                // vypiseme debug
                string debug = out_id;
                foreach (TimelineItem ti in ac)
                {
                    debug += "\n\t" + ti.ToString();
                }
                DebugLog.DoDbgLog("MAIN", PluginSite.UniqueId, "Current state is:\n"+debug, EVT_LOG_TYPE.DL_NONE);
            }
            // Refresh runs after the lock is released, so Timelines is not held while the
            // scheduler works.
            if (refresh)
                Chronos.Refresh(this);
        }

        #endregion events processing implementation

        #region ImScheduler implementation
        /// <summary>
        /// Needs PluginSite; Shutdown reads it before clearing the site.
        /// </summary>
        public virtual string SchedulerId
        {
            get 
            {
                return PluginSite.UniqueId;
            }
        }

        /// <summary>
        /// Returns each output's points in [from, to), collapsed so consecutive points alternate on
        /// and off. With prehistory, it also includes the last point before from, which gives the
        /// state in force at from.
        /// </summary>
        public virtual List<ImScheduled> GetItems(DateTime from, DateTime to, bool prehistory)
        {
            List<ImScheduled> ret = new List<ImScheduled>();
            lock(Timelines)
            {
                foreach(KeyValuePair<string, List<TimelineItem>> current_k in Timelines)
                {
                    List<TimelineItem> current = current_k.Value;
                    TimelineItem s;
                    // A midnight bound is written as (previous date, 24:00), which sorts before
                    // (date, 00:00). A day-end point stored on the previous date therefore counts
                    // as that midnight: included at from, excluded at to.
                    if (from.TimeOfDay==TimeSpan.Zero)
                        s = new TimelineItem(from.Date-OneDay, OneDay, false, null);
                    else
                        s = new TimelineItem(from.Date, from.TimeOfDay, false, null);

                    TimelineItem e;
                    if (to.TimeOfDay==TimeSpan.Zero)
                        e = new TimelineItem(to.Date-OneDay, OneDay, false, null);
                    else
                        e = new TimelineItem(to.Date, to.TimeOfDay, false, null);
                    int s0 = current.BinarySearch(s);
                    int start_pos = (s0 >= 0) ? s0 : (~s0);
                    int e0 = current.BinarySearch(e);
                    int end_pos = (e0 >= 0) ? e0 : (~e0);

                    // Steps back one position to the point just before the range; at position 0
                    // there is nothing earlier.
                    if (start_pos>0)
                    {
                        if (prehistory)
                            start_pos -= 1; // ide o prehistoriu, takze nas zaujima aj posledny bod pred zaciatkom rozsahu
                    }

                    // zabalime hodnoty do listu
                    List<TimelineItem> for_return = new List<TimelineItem>();
                    for (int i=start_pos;i<end_pos;i++)
                    {
                        TimelineItem x = current[i];
                        if (for_return.Count == 0)
                        {
                            for_return.Add(x);
                            continue;
                        }
                        // Two points at the same instant, such as (d, 24:00) off and (d+1, 00:00)
                        // on, resolve in favour of the later one: the earlier is removed and i--
                        // re-checks the current point against the new last entry.
                        if(for_return.Last().Time == x.Time) // aktualny odpovedom predchadzajucemu, nastala hluchacka
                        { // koli prediho
                            for_return.RemoveAt(for_return.Count - 1);
                            i--;
                            continue;
                        }
                        // A point repeating the previous state changes nothing and is dropped.
                        if (for_return.Last().On != x.On)
                        {
                            for_return.Add(x);
                        }
                    }
                    foreach (TimelineItem ti in for_return)
                    {
                        ret.Add(ti);
                    }
                }
                // Set under the lock shared with OnReserveInfo, which compares incoming days
                // against it.
                WasAskedTill = to;
            }
            return ret;
        }
        /// <summary>
        /// Sends one SWITCH_BY_SCH event to the switcher with a node per dictionary entry. Only the
        /// first item of each list decides the state, and ReserveSet is fixed at 1.
        /// </summary>
        public virtual void Happend(Dictionary<string, List<ImScheduled>> happend)
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = "SWITCH_BY_SCH";
            evt.Receiver = SwitcherAddress.Address;
            evt.Sender = PluginSite.UniqueId;
            int cnt = 0;
            foreach (var kv in happend)
            {
                // Each list must be non-empty and hold TimelineItem objects, as GetItems returns.
                TimelineItem first = kv.Value[0] as TimelineItem;
                // Node names are zero-padded counters, 0000, 0001 and so on, in enumeration order.
                IValueContainer item_node = evt.CreateNode(cnt.ToString("D4"), "");
                item_node.SetValue("Output", kv.Key);
                item_node.SetValue("ReserveSet", 1);
                item_node.SetValue("ReserveOn", first.On ? 1 : 0);
                cnt++;
            }
            EventManager.FireEvent(evt);

        }
        public virtual void OnInclude(ImChronos chronos)
        {
            Chronos = chronos;
        }
        public virtual void OnExclude()
        {

        }
        #endregion ImScheduler implementation

        /// <summary>
        /// Stores date and time of day separately so 24:00 can belong to its own date: (d, 24:00)
        /// and (d+1, 00:00) share one Time, yet compare as different, with the former first.
        /// </summary>
        internal class TimelineItem : ImScheduled, ImTextSource, IComparable<TimelineItem>
        {
            internal DateTime _DateOnly;
            internal TimeSpan _TimeOnly;
            internal string _Axis;
            public bool On;

            public virtual DateTime Time
            {
                get { return _DateOnly + _TimeOnly; }
            }
            public virtual string Axis
            {
                get { return _Axis; }
            }
            public TimelineItem(DateTime date_only, TimeSpan time_only, bool on, string axis)
            {
                _DateOnly = date_only;
                _TimeOnly = time_only;
                _Axis = axis;
                On = on;
            }
            /// <summary>
            /// An empty field name returns the Enable or Disable text chosen through
            /// TextTranslator.RET, "axis" returns the axis, and any other name returns null.
            /// </summary>
            public virtual string GetText(string filed_name)
            {
                switch (filed_name)
                {
                    case "":
                        if (On)
                            return TextTranslator.RET("Резерв: Разрешить", "Reserve: Enable");
                        else
                            return TextTranslator.RET("Резерв: Запретить", "Reserve: Disable");
                    case "axis":
                        return Axis;
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Orders by date, then time of day, never by the combined Time.
            /// </summary>
            public virtual int CompareTo(TimelineItem y)
            {
                int date_compare = _DateOnly.CompareTo(y._DateOnly);
                if (date_compare != 0) return date_compare;
                return _TimeOnly.CompareTo(y._TimeOnly);
            }
            public override string ToString()
            {
                // A time part of a full day or more is shown as a day count in parentheses,
                // marking a day-end point.
                return Time.ToString()+ (_TimeOnly.Days == 0 ? "" : "(" + _TimeOnly.Days .ToString()+ ") ") + " \t " + On.ToString();
            }
        }
    }
}
