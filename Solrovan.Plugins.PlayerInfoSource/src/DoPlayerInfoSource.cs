/*
 * Relays player modules' NOTIFY events to a value server as SET_VALUE events. For each configured
 * SettingItem whose PlayerAddress matches the sender, it forwards the PARAMS values, a progress
 * value per playing element and a serialized queue of the schedule blocks and elements those
 * elements point to. Start runs a background loop that re-sends ASK_NOTIFY every 15 seconds to
 * every module that accepted one, each request asking for 30 seconds of PROGRESS notifications.
 * Schedules are opened and read through ParentCtrl.Invoke and cached by date and name, and each
 * sender's element list is cached so the queue is rebuilt only when it changes. Construct, Add
 * items and Start in that order, and end with Stop or Shutdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using Solrovan;
using Solrovan.Sys;
using Solrovan.AirSchedule;
using D3API.Generic;
using D3API.Common;
using Solrovan.Events;

namespace Solrovan.Plugins
{
    /// <summary>
    /// Receives events from EventManager as an endpoint named by UniqueID. OnEvent runs on the
    /// connection's thread, while the subscribe loop has its own thread, so the shared sets and
    /// caches are locked where they change.
    /// </summary>
    internal class DoPlayerInfoSource : IEventEndPoint
    {
        /// <summary>
        /// Signature for callbacks that receive this source and one of its SettingItems.
        /// </summary>
        public delegate void SettingItemHandler(DoPlayerInfoSource sender, SettingItem item);

        /// <summary>
        /// Serialization settings used by elementInfoMethod for each block and element it writes
        /// into the queue event. Children and gain lists are left out, while subject text,
        /// calculated fields and the block file name are kept.
        /// </summary>
        private static ScheduleSerializeOptions _serializeOptions = new ScheduleSerializeOptions()
        {
            PElemSaveSubjectText = true,
            PElemSaveCalculatedFields = true,
            SaveBlockCalculatedFields = true,
            BlkSaveFileName = true,
            SaveChildren = false, 
            SaveGainlist = false
        };

        /// <summary>
        /// Length of the PROGRESS subscription asked for in each ASK_NOTIFY. The renewal loop in
        /// Start repeats every 15000 ms, so a subscription is renewed twice within this 30000 ms
        /// window.
        /// </summary>
        private const int TO_PROGRESS_SUBSCRIBE_DURATION_MS = 30000;

        /// <summary>
        /// Sender name on every event fired here and the endpoint name returned by
        /// EventEndPointName. The constructor replaces this default.
        /// </summary>
        public string UniqueID = "DoIndicatorInfoSource";
        
        private string LogEventID = "MAIN";
        /// <summary>
        /// Configured items. Its Update event is wired to UpdateInfoByItem in the constructor, and
        /// OnEvent reads its Fixed view.
        /// </summary>
        public volatile SettingItemCollection<SettingItem> Items = new SettingItemCollection<SettingItem>();

        private IEventServerConnection EventSubscription;
        private Control ParentCtrl;

        private volatile bool destroy; 
        private ManualResetEvent eventSubscribeUpdate;
        private Thread thrSubscribeUpdate;

        /// <summary>
        /// Module names whose ASK_NOTIFY was fired successfully. The loop in Start re-sends
        /// ASK_NOTIFY to each of them, and the set is also the lock object for that loop and for
        /// subscribeToProgress.
        /// </summary>
        private volatile HashSet<string> subscribe_to_progress = new HashSet<string>();
        /// <summary>
        /// Value ids already announced with SET_VALUE_OPTIONS, so each
        /// "&lt;ValueName&gt;.progress.&lt;k&gt;" id is announced once per instance.
        /// </summary>
        private volatile HashSet<string> set_value_options = new HashSet<string>();
        /// <summary>
        /// Per-sender cache of the last element list and the queue event built from it. It is keyed
        /// by the NOTIFY sender address.
        /// </summary>
        private volatile Dictionary<string, ElemsCacheData> playersElmsCache = new Dictionary<string, ElemsCacheData>();
        /// <summary>
        /// Time of the last cache cleanup check in elementInfoMethod. Together with
        /// _ClearCacheWaitMinutes it limits cleanup to once per minute.
        /// </summary>
        private DateTime _ClearCacheDT = DateTime.Now;
        private int _ClearCacheWaitMinutes = 1;
        /// <summary>
        /// Opened schedules grouped by date and then by schedule name. Being sorted, Keys.First()
        /// is always the oldest date, which is the one the cleanup removes.
        /// </summary>
        private volatile SortedDictionary<DateTime, Dictionary<string, ISchedule>> schedulesCacheByDate = new SortedDictionary<DateTime, Dictionary<string, ISchedule>>();

        public DoPlayerInfoSource(string uniqueID, string log_event_id, Control parent_control)
        {
            this.UniqueID = uniqueID;
            this.LogEventID = log_event_id;
            this.ParentCtrl = parent_control;

            // Item updates trigger UpdateItem and a progress subscription for the item's player
            // through UpdateInfoByItem.
            this.Items.Update += UpdateInfoByItem;

            DebugLog.Register(LogEventID, "Player InfoSource plugin", false);

            // Connects this endpoint and subscribes to NOTIFY with no sender filter. UpdateItem
            // later adds subscriptions for specific hosts and modules.
            EventSubscription = EventManager.Connect(this, "PluginThread");
            EventSubscription.Subscribe("NOTIFY", null, null);
        }

        internal void Shutdown()
        {
            // Stop runs before the disconnect, so the renewal loop can no longer fire ASK_NOTIFY
            // once the connection is gone.
            Stop();

            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        internal void Add(SettingItem item)
        {
            // Null items are ignored. Adding to Items may raise its Update event and so reach
            // UpdateInfoByItem.
            if (item == null)
                return;

            Items.Add(item);
        }

        internal void Start()
        {
            eventSubscribeUpdate = new ManualResetEvent(false);
            // Renewal loop: the first pass runs at once. WaitOne returns false after each 15 s
            // timeout, which repeats the pass, and true once Stop sets the event, which ends the
            // thread. subscribeToProgress takes the same lock again on this thread, which Monitor
            // allows. It adds nothing here because every name is already in the set, so the
            // foreach is not disturbed.
            thrSubscribeUpdate = new Thread(new ThreadStart(() =>
                {
                    const int WAIT_INTERVAL_MS = 15000;

                    do
                    {
                        lock (subscribe_to_progress)
                        {
                            foreach (string module_name in subscribe_to_progress)
                            {
                                subscribeToProgress(module_name);
                            }
                        }
                    } while (!eventSubscribeUpdate.WaitOne(WAIT_INTERVAL_MS, true));
                }));
            thrSubscribeUpdate.Start();
        }

        internal void Stop()
        {
            // Marks the instance as shutting down. The Invoke wrappers check this flag before
            // marshalling to ParentCtrl.
            destroy = true;
            if (eventSubscribeUpdate != null)
            {
                eventSubscribeUpdate.Set();

                // Waits up to 5 s for the loop to see the signal and leave. A pass that is still
                // blocked in FireEvent is aborted after that.
                if (!thrSubscribeUpdate.Join(5000))
                {
                    DebugLog.DoDbgLog(LogEventID, UniqueID, "Thread SubscribeUpdate is Aborted!", EVT_LOG_TYPE.DL_ERROR);
                    thrSubscribeUpdate.Abort();
                }

                eventSubscribeUpdate.Close();
            }

            // Clearing the handle makes a second Stop skip the signal and join block.
            eventSubscribeUpdate = null;
        }

        internal void UpdateInfoByItem(D3API.Generic.ISettingItem item)
        {
            if (item == null)
                return;

            // The cast assumes the collection only holds SettingItem, so any other ISettingItem
            // throws InvalidCastException here.
            var item_set = (SettingItem)item;
            UpdateItem(item_set);

            // Runs even when UpdateItem returned early because the schedule was not found.
            subscribeToProgress(item_set.PlayerAddress);  // Subscribe.
        }

        private void subscribeToProgress(string module_name)
        {
            // A null or empty address is never subscribed or added to the renewal set.
            if (string.IsNullOrEmpty(module_name))
                return;

            lock (subscribe_to_progress)
            {
                // Asks the player module to send PROGRESS notifications directly to this endpoint
                // for TO_PROGRESS_SUBSCRIBE_DURATION_MS.
                var evt = EventManager.CreateFentetorEvent();
                evt.Type = "ASK_NOTIFY";
                evt.Receiver = module_name;
                evt.Sender = UniqueID;
                evt.SetValue("NOTIFY_NAME", "PROGRESS");
                evt.SetValue("NOTIFY_MS", TO_PROGRESS_SUBSCRIBE_DURATION_MS);
                evt.SetValue("NOTIFY_DIRECT", 1);

                // The module joins the renewal set only after a successful fire. After a failure,
                // the next UpdateInfoByItem for it is the only retry.
                if (EventManager.FireEvent(evt))
                {
                    if (!subscribe_to_progress.Contains(module_name))
                        subscribe_to_progress.Add(module_name);
                }
                else
                {
                    DebugLog.DoDbgLog("MAIN", UniqueID, "Failed to send event ASK_NOTIFY. Player module name is \"" + module_name + "\".", EVT_LOG_TYPE.DL_ERROR);
                }
            }
        }

        public string EventEndPointName
        {
            get { return UniqueID; }
        }

        /// <summary>
        /// Accepts every event, and OnEvent then drops all types except NOTIFY.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public IEvent OnEvent(IEvent incoming)
        {
            // The return value is always null: this handler sends its results as separate events
            // and never replies directly.
            if (incoming == null || incoming.Type != "NOTIFY")
                return null;

            try
            {
                var notify_params = incoming.FindNode("PARAMS");
                var notify_progress = incoming.FindNode("PROGRESS");
                // Fixed is used as a stable view while other threads may change Items.
                var items = this.Items.Fixed;
                string sender = incoming.Sender;

                foreach (ISettingItem i in items)
                {
                    SettingItem sitem = (SettingItem)i;
                    // Only items bound to this sender with both a ValueName and a Schedule are
                    // handled. Several items may share one sender, and each gets its own events.
                    if (sitem.PlayerAddress != sender || string.IsNullOrEmpty(sitem.ValueName) || string.IsNullOrEmpty(sitem.Schedule))
                        continue;

                    SendPlayerInfo(notify_params, sitem);

                    // Element info.
                    //< Check Elems Cache.
                    ElemsCacheData ec = null;
                    // Without a PROGRESS node, only the PARAMS values above are sent for this
                    // item.
                    if (notify_progress != null)
                    {
                        // ELEMS is the number of ELEM_<k> child nodes that GetElemsCache reads. A
                        // negative count throws when the array is created, and the outer catch
                        // logs it.
                        int elems_count = Convert.ToInt32(notify_progress.GetValue("ELEMS"));
                        ElemsCache[] cache_new = GetElemsCache(elems_count, notify_progress, sitem.Schedule);
                        ElemsCache[] cache_last = null;
                        // The element cache is keyed by sender only, so items sharing a sender
                        // share one cache entry.
                        lock (playersElmsCache)
                        {
                            if (playersElmsCache.ContainsKey(sender))
                            {
                                ec = playersElmsCache[sender];
                                cache_last = ec.ElemsCache;
                            }

                            // The queue is rebuilt only when this sender has no cached list or the
                            // list differs element by element. When it is rebuilt, each block and
                            // element is looked up again in the schedule.
                            if (cache_last == null || !this.ElmsCacheEqual(cache_last, cache_new))
                            {
                                IEvent elems = this.GetElems(cache_new, notify_progress, sitem.Schedule);
                                if (ec == null)
                                {
                                    ec = new ElemsCacheData();
                                    playersElmsCache.Add(sender, ec);
                                }

                                ec.ElemsCache = cache_new;
                                ec.EventElems = elems;
                            }
                        }
                        //>

                        if (ec != null)
                        {
                            // Элементы.
                            for (int k = 0; k < ec.ElemsCache.Length; k++)
                            {
                                ElemsCache cache = ec.ElemsCache[k];

                                // Each cached element is matched back to its ELEM_<k> node in this
                                // notification to read the current position and size.
                                IValueContainer elem_node = null;
                                if (elem_node == null)
                                    elem_node = notify_progress.FindNode(cache.elem_name);
                                if (elem_node == null)
                                {
                                    DebugLog.DoDbgLog("MAIN", UniqueID, "Element name \"" + cache.elem_name + "\" is not found in node \"PROGRESS\".", EVT_LOG_TYPE.DL_ERROR);
                                    continue;
                                }

                                // Для SET_VALUE_OPTIONS сообщить что имя Value-зависит от информации прогресса. (а затем послать SET_VALUE*)
                                string value_id_rcs = string.Format("{0}.progress.{1}", sitem.ValueName, k);
                                // Example: ValueName "Player1" and k = 2 give
                                // "Player1.progress.2". The options event is sent before the first
                                // SET_VALUE for that id, with StoreValue 0. If it fails, the whole
                                // handler returns and the remaining elements and items are skipped
                                // for this notification.
                                if (!this.set_value_options.Contains(value_id_rcs))
                                {
                                    IEvent value_options = EventManager.CreateFentetorEvent();
                                    value_options.Type = "SET_VALUE_OPTIONS";
                                    value_options.Receiver = sitem.GetValueServerEventAddress();
                                    value_options.Sender = UniqueID;
                                    value_options.SetValue("ValueId", value_id_rcs);
                                    value_options.SetValue("StoreValue", 0);
                                    if (EventManager.FireEvent(value_options))
                                    {
                                        lock (set_value_options)
                                        {
                                            set_value_options.Add(value_id_rcs);
                                        }
                                    }
                                    else
                                    {
                                        DebugLog.DoDbgLog("MAIN", UniqueID, "Failed to send event SET_VALUE_OPTIONS. Value ID = \"" + value_id_rcs + "\".", EVT_LOG_TYPE.DL_ERROR);
                                        return null;
                                    }
                                }

                                // Both values are tenths, as the divisions by 10 below show. They
                                // are read on every notification, even when the element list has
                                // not changed.
                                uint elmPosS10 = Convert.ToUInt32(elem_node.GetValue("POS_S10"));
                                uint elmSizeS10 = Convert.ToUInt32(elem_node.GetValue("SIZE_S10"));

                                IEvent evt_send_elems = EventManager.CreateFentetorEvent();
                                evt_send_elems.Type = "SET_VALUE:" + value_id_rcs;
                                evt_send_elems.Receiver = sitem.GetValueServerEventAddress();
                                evt_send_elems.Sender = UniqueID;
                                // Example: SIZE_S10 = 1200 and POS_S10 = 300 give State Running,
                                // StartPos 120 and Position (1200 − 300) / 10 = 90. When POS_S10
                                // is 0 the state is Stopped, and StartPos and Position are both
                                // the size over 10.
                                evt_send_elems.SetValue("State", ((elmPosS10 != 0) ? ETimerState.Running : ETimerState.Stopped).ToString());
                                evt_send_elems.SetValue("StartPos", Convert.ToSingle(elmSizeS10) / 10f);
                                evt_send_elems.SetValue("Position", (Convert.ToSingle(elmSizeS10) - Convert.ToSingle(elmPosS10)) / 10f);
                                if (EventManager.FireEvent(evt_send_elems))
                                {
                                    lock (set_value_options)
                                    {
                                        set_value_options.Add(value_id_rcs);
                                    }
                                }
                                else
                                    DebugLog.DoDbgLog("MAIN", UniqueID, "Failed to send event " + evt_send_elems.Type + ".", EVT_LOG_TYPE.DL_ERROR);
                            }

                            // With no elements, elementInfoMethod only creates an empty event
                            // (elmNum −1), so an empty queue is sent on every such notification.
                            if (ec.ElemsCache == null || ec.ElemsCache.Length == 0)
                            {
                                // just empty queue:
                                this.elementInfoMethod(null, 0, 0, -1, false, sitem.Schedule, ref ec.EventElems);
                            }
                            // EventElems is non-null only just after a rebuild or in the empty
                            // case above. So a non-empty queue is sent only once per change of the
                            // element list.
                            if (ec.EventElems != null)
                            {
                                // Очередь Элементов.
                                ec.EventElems.Type = string.Format("SET_VALUE:{0}.queue", sitem.ValueName);
                                ec.EventElems.Receiver = sitem.GetValueServerEventAddress();
                                ec.EventElems.Sender = UniqueID;
                                if (!EventManager.FireEvent(ec.EventElems))
                                    DebugLog.DoDbgLog("MAIN", UniqueID, "Failed to send event " + ec.EventElems.Type + ".", EVT_LOG_TYPE.DL_ERROR);

                                // Clearing the event stops an unchanged list from being re-sent on
                                // later notifications.
                                ec.EventElems = null;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("MAIN", UniqueID, e.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }

            return null;
        }

        private bool elementInfoMethod(string blk_filename, uint blockID, uint elmID, int elmNum, bool playing, string scheduleName, ref IEvent elements)
        {
            // Элементы в текущем блоке.
            // Give 1 minute to clear cache.
            if (DateTime.Now.Hour >= 1)
            {
                // Cleanup check, done at most once per _ClearCacheWaitMinutes and never between
                // 00:00 and 00:59. Example: if the cache holds yesterday and today, Count is 2, so
                // yesterday's group is removed and its schedules disposed. A single remaining date
                // is always kept.
                TimeSpan tsDt = DateTime.Now - this._ClearCacheDT;
                if (tsDt.TotalMinutes >= this._ClearCacheWaitMinutes)
                {
                    this._ClearCacheDT = DateTime.Now;
                    if (this.schedulesCacheByDate.Count > 1)
                    {
                        DateTime dtKey = this.schedulesCacheByDate.Keys.First();
                        lock (this.schedulesCacheByDate)
                        {
                            Dictionary<string, ISchedule> sch_current = this.schedulesCacheByDate[dtKey];
                            // The group is removed from the cache before its schedules are
                            // disposed, so a later lookup opens a new schedule for that date.
                            this.schedulesCacheByDate.Remove(this.schedulesCacheByDate.Keys.First());
                            DebugLog.DoDbgLog(this.LogEventID, this.EventEndPointName, string.Format("Clear cache for schedules {0}, schedules count = {1}.", dtKey, sch_current.Count), EVT_LOG_TYPE.DL_NONE);
                            lock (sch_current)
                            {
                                foreach (string name in sch_current.Keys)
                                {
                                    try
                                    {
                                        ISchedule sch = sch_current[name];
                                        DateTime dt = sch.Date;

                                        // Disposal goes through ParentCtrl when called off its
                                        // thread, in the same way schedules are opened and read
                                        // below. It is skipped while shutting down or when the
                                        // control is being disposed, though the log line after it
                                        // is still written.
                                        MethodInvoker func = new MethodInvoker(() =>
                                        {
                                            sch.Dispose();
                                        });

                                        if (this.ParentCtrl.InvokeRequired)
                                        {
                                            if (!this.destroy && !this.ParentCtrl.Disposing)
                                                this.ParentCtrl.Invoke(func);
                                        }
                                        else
                                            func();

                                        DebugLog.DoDbgLog(this.LogEventID, this.EventEndPointName, string.Format("Schedule {0} \"{1}\" disposed.", name, dt.ToString("dd.MM.yyyy")), EVT_LOG_TYPE.DL_NONE);
                                    }
                                    catch (Exception e)
                                    {
                                        DebugLog.DoDbgLog("MAIN", this.EventEndPointName, e.ToString(), EVT_LOG_TYPE.DL_ERROR);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The caller's queue event is created on first use and shared across calls, so each
            // element adds its node to the same event.
            if (elements == null)
                elements = EventManager.CreateFentetorEvent();

            // elmNum −1 only makes sure the event exists and writes no element node.
            if (elmNum == -1)
                return true;

            if (blk_filename == null)
                blk_filename = string.Empty;

            IScheduleBlock sch_block = null;
            IMediaElem bl_elem = null;
            bool bPlaying = playing;
            // The cache date is today's date whether or not a block file name is given.
            DateTime schedule_dt = this.getBlkDateTime(blk_filename);
            ISchedule schedule = null;

            //< Get Schedule from list or on create: schedule_dt, blk_filename.
            lock (this.schedulesCacheByDate)
            {
                Dictionary<string, ISchedule> schedules = null;
                // Looks up a cached schedule for this date and name. An unknown date gets an empty
                // group first, so a failed open still leaves that date in the cache.
                if (this.schedulesCacheByDate.ContainsKey(schedule_dt))
                {
                    schedules = this.schedulesCacheByDate[schedule_dt];
                    if (schedules.ContainsKey(scheduleName))
                        schedule = schedules[scheduleName];
                }
                else
                {
                    schedules = new Dictionary<string, ISchedule>();
                    this.schedulesCacheByDate.Add(schedule_dt, schedules);
                }

                // Opens the schedule from the first folder whose Name equals scheduleName. It is
                // cached only when opening succeeded, so a missing schedule is tried again on the
                // next call.
                if (schedule == null && schedules != null)
                {
                    try
                    {
                        MethodInvoker func = new MethodInvoker(() =>
                        {
                            IScheduleFolder[] folders = this.getScheduleFolders();
                            if (folders != null)
                            {
                                foreach (IScheduleFolder f in folders)
                                {
                                    if (f.Name == scheduleName)
                                    {
                                        schedule = f.OpenSchedule(schedule_dt);
                                        DebugLog.DoDbgLog(this.LogEventID, this.EventEndPointName, string.Format("OpenSchedule: {0} \"{1}\"", schedule_dt, scheduleName),             EVT_LOG_TYPE.DL_NONE);
                                        break;
                                    }
                                }
                            }
                        });

                        if (this.ParentCtrl.InvokeRequired)
                        {
                            if (!this.destroy && !this.ParentCtrl.Disposing)
                                this.ParentCtrl.Invoke(func);
                        }
                        else
                            func();
                    }
                    catch (Exception e)
                    {
                        schedule = null;
                        DebugLog.DoDbgLog("MAIN", this.EventEndPointName, e.ToString(), EVT_LOG_TYPE.DL_ERROR);
                    }
                    if (schedule != null)
                        schedules.Add(scheduleName, schedule);
                }
            }
            //>

            if (schedule == null)
            {
                DebugLog.DoDbgLog("MAIN", this.EventEndPointName, string.Format("Schedule \"{0}\" not found.", scheduleName), EVT_LOG_TYPE.DL_ERROR);
                return false;
            }

            //< Если расписание не загружено, то появляется "Schedule Manager: UI Thread set" и ошибка висяка CTopScheduledOverlappedThreadPoolId размера Size, Право на выполнение не применяется.
            try
            {
                MethodInvoker func = new MethodInvoker(() =>
                {
                    // Finds the first block whose FileName matches blk_filename, ignoring case,
                    // and in it the element whose IdInScheduleBlock equals elmID. If that block
                    // lacks the element, later blocks with the same file name are searched, and
                    // sch_block ends as the last matching block.
                    foreach (IScheduleBlock sch in schedule.Blocks)
                    {
                        if (string.Compare(sch.FileName, blk_filename, true) == 0)
                        {
                            sch_block = sch;
                            foreach (IMediaElem elm in sch.Elements)
                            {
                                if (elm.IdInScheduleBlock == elmID)
                                {
                                    bl_elem = elm;
                                    break;
                                }
                            }

                            if (sch_block != null && bl_elem != null)
                                break;
                        }
                    }

                    // The Clone results, not the schedule's own objects, are the ones serialized
                    // later, outside this delegate.
                    sch_block = sch_block == null ? null : (IScheduleBlock)sch_block.Clone();
                    if (bl_elem != null)
                        bl_elem = (IMediaElem)bl_elem.Clone();

                    System.Windows.Forms.Application.DoEvents();
                });

                if (this.ParentCtrl.InvokeRequired)
                {
                    if (!this.destroy && !this.ParentCtrl.Disposing)
                        this.ParentCtrl.Invoke(func);
                }
                else
                    func();
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("MAIN", this.EventEndPointName, e.ToString(), EVT_LOG_TYPE.DL_ERROR);
                return false;
            }
            //>

            var evt_elm = elements.CreateNode(string.Format("ELEM_{0}", elmNum), null);
            // Adds node ELEM_<elmNum> to the queue event, matching the k index in GetElems. Status
            // is "Playing" when the element's POS_S10 was non-zero.
            evt_elm.SetValue("Status", bPlaying ? "Playing" : "Loaded");

            // Block and Elem subnodes are written only for what was found, so an element missing
            // from the schedule still gets a node with only Status.
            if (sch_block != null)
            {
                var evt_blk = evt_elm.CreateNode("Block", null);
                sch_block.SaveTo(evt_blk, _serializeOptions);
            }
            if (bl_elem != null)
            {
                var evt_elem = evt_elm.CreateNode("Elem", null);
                bl_elem.SaveTo(evt_elem, _serializeOptions);
            }

            return true;
        }

        private DateTime getBlkDateTime(string blk_filename)
        {
            // Both branches return today's date, so every schedule is cached and opened under the
            // current date.
            if (string.IsNullOrEmpty(blk_filename))
                return DateTime.Now.Date;

            return DateTime.Now.Date;
        }

        private IScheduleFolder[] getScheduleFolders()
        {
            IScheduleFolder[] schFolders = null;
            try
            {
                // GetScheduleFolders is called non-silently through ParentCtrl when needed. Any
                // exception, or a skipped Invoke during shutdown, yields null.
                MethodInvoker func = new MethodInvoker(() =>
                {
                    bool silent = false;
                    schFolders = ScheduleManager.GetScheduleFolders(silent);
                });

                if (this.ParentCtrl.InvokeRequired)
                {
                    if (!this.destroy && !this.ParentCtrl.Disposing)
                        this.ParentCtrl.Invoke(func);
                }
                else
                    func();
            }
            catch
            {
                schFolders = null;
            }

            return schFolders;
        }

        private void UpdateItem(SettingItem item)
        {
            // A Schedule that names no known folder stops here with a logged error, before any
            // NOTIFY subscription is added.
            if (item.Schedule != null)
            {
                bool bSchedule = false;
                IScheduleFolder[] folders = this.getScheduleFolders();
                if(folders != null)
                {
                    foreach (IScheduleFolder f in folders)
                    {
                        if (f.Name == item.Schedule)
                        {
                            bSchedule = true;
                            break;
                        }
                    }
                }
                if (!bSchedule)
                {
                    DebugLog.DoDbgLog("MAIN", this.EventEndPointName, string.Format("Schedule \"{0}\" is not found", item.Schedule), EVT_LOG_TYPE.DL_ERROR);
                    return;
                }
            }

            // When the item's player has a host, the subscription is limited to that host and
            // module. Otherwise the unfiltered NOTIFY subscription is repeated.
            if (!string.IsNullOrEmpty(item.PlayerAddressMID.Host))
                EventSubscription.Subscribe("NOTIFY", item.PlayerAddressMID.Module, null, item.PlayerAddressMID.Host);
            else
                EventSubscription.Subscribe("NOTIFY", null, null);
        }

        // ---------- Plugin Structures -------------

        private struct ElemsCache
        {
            /// <summary>
            /// Identity of one element in a player's progress list. Two lists are equal only if all
            /// four fields match at every index.
            /// </summary>
            public string elem_name;
            public string blk_filename;
            public UInt32 ID;
            public UInt32 blockID;

            public override bool Equals(object obj)
            {
                if (obj == null || !(obj is ElemsCache))
                    return false;

                ElemsCache elmsCache = (ElemsCache)obj;
                // File names are compared ignoring case, like the block lookup in
                // elementInfoMethod. Names and ids must match exactly.
                return this.elem_name == elmsCache.elem_name && string.Compare(this.blk_filename, elmsCache.blk_filename, true) == 0 && this.ID == elmsCache.ID && this.blockID == elmsCache.blockID;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        private class ElemsCacheData
        {
            /// <summary>
            /// The last element list seen for a sender and the queue event built from it. The event
            /// is null after it has been sent.
            /// </summary>
            public ElemsCache[] ElemsCache = null;
            public IEvent EventElems = null;
        }

        // ---------- Plugin Constants and Enumerations ---------
        internal enum PlayerMode : uint
        {
            PM_AUTO_NONE = 0,
            PM_AUTO_AUTO = 1,
            PM_AUTO_LIVE = 2,
            /// <summary>
            /// Mode value on which SendPlayerInfo sends nothing.
            /// </summary>
            UNKNOWN = UInt32.MaxValue
        };

        // ----------- Plugin Private Methods --------------
        private bool ElmsCacheEqual(ElemsCache[] oldElemsCache, ElemsCache[] newElemsCache)
        {
            // A null list or a change in length counts as different, which makes OnEvent rebuild
            // the queue.
            if (oldElemsCache == null || newElemsCache == null || newElemsCache.Length != oldElemsCache.Length)
                return false;

            for (int k = 0; k < oldElemsCache.Length; k++)
            {
                if (!oldElemsCache[k].Equals(newElemsCache[k]))
                    return false;
            }

            return true;
        }

        private IEvent GetElems(ElemsCache[] elemsCache, IValueContainer notify_progress, string schedule_name)
        {
            // A null list or empty schedule name yields no event. Elements whose ELEM_<k> node is
            // missing are skipped, so the result may have gaps in its numbering or stay null.
            if (elemsCache == null || string.IsNullOrEmpty(schedule_name))
                return null;

            IEvent events = null;

            for (int k = 0; k < elemsCache.Length; k++)
            {
                ElemsCache cache = elemsCache[k];

                IValueContainer elem_node = null;
                if (elem_node == null)
                    elem_node = notify_progress.FindNode(cache.elem_name);
                if (elem_node == null)
                {
                    DebugLog.DoDbgLog("MAIN", UniqueID, "Element name \"" + cache.elem_name + "\" is not found in node \"PROGRESS\".", EVT_LOG_TYPE.DL_ERROR);
                    continue;
                }
                uint elmPosS10 = Convert.ToUInt32(elem_node.GetValue("POS_S10"));
                uint elmSizeS10 = Convert.ToUInt32(elem_node.GetValue("SIZE_S10"));

                // k, not the element's ID, names the node in the queue event. The return value is
                // ignored, so an element whose schedule or block cannot be read just adds no node.
                elementInfoMethod(cache.blk_filename, cache.blockID, cache.ID, k, elmPosS10 != 0, schedule_name, ref events);
            }

            return events;
        }

        private ElemsCache[] GetElemsCache(int elems_count, IValueContainer notify_progress, string schedule_name)
        {
            // Entries whose node is missing keep elem_name, a null blk_filename and zero ids. They
            // still take part in the cache comparison.
            ElemsCache[] elemsCache = new ElemsCache[elems_count];

            for (int k = 0; k < elems_count; k++)
            {
                // Элементы.
                elemsCache[k].elem_name = "ELEM_" + k.ToString();

                IValueContainer elem_node = notify_progress.FindNode(elemsCache[k].elem_name);
                if (elem_node == null)
                {
                    DebugLog.DoDbgLog("MAIN", UniqueID, "Element name \"" + elemsCache[k].elem_name + "\" is not found in node \"PROGRESS\".", EVT_LOG_TYPE.DL_ERROR);
                    continue;
                }

                // Missing fields default to an empty file name and zero ids, so they compare equal
                // across notifications.
                object tmp = elem_node.GetValue("BLK_FILE_NAME");
                elemsCache[k].blk_filename = tmp == null ? string.Empty : tmp.ToString();

                tmp = elem_node.GetValue("ID");
                elemsCache[k].ID = tmp == null ? 0 : Convert.ToUInt32(tmp);

                tmp = elem_node.GetValue("BLOCK_ID");
                elemsCache[k].blockID = tmp == null ? 0 : Convert.ToUInt32(tmp);
            }

            return elemsCache;
        }

        private void SendPlayerInfo(IValueContainer notify_params, SettingItem settingItem)
        {
            if (notify_params == null)
                return;

            // MODE is cast directly to PlayerMode, so values without a named member still pass
            // this check. Only UNKNOWN (UInt32.MaxValue) stops the send.
            PlayerMode mode = (PlayerMode)Convert.ToUInt32(notify_params.GetValue("MODE"));

            if (mode == PlayerMode.UNKNOWN)
                return;

            try
            {
                IEvent evt = EventManager.CreateFentetorEvent();
                evt.Type = "SET_VALUE:" + settingItem.ValueName;
                evt.Receiver = settingItem.GetValueServerEventAddress();
                evt.Sender = UniqueID;
                // Every PARAMS value is copied under its own name into a single
                // SET_VALUE:<ValueName> event. Exceptions while building or firing it are
                // swallowed with no log.
                foreach (IValue v in notify_params.Values)
                {
                    evt.SetValue(v.Name, v.Value);
                }

                if (!EventManager.FireEvent(evt))
                    DebugLog.DoDbgLog("MAIN", UniqueID, "Failed to send event " + evt.Type + ".", EVT_LOG_TYPE.DL_ERROR);
            }
            catch
            {
            }
        }

    }
}
