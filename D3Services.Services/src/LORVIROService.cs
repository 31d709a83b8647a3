/*
 * Hosts one shared WCF service instance that keeps one ObbeVexProxy per LORVIRO login, built from
 * schedule-keyed setting items, and turns the events those proxies raise into media database items
 * and schedule edits. Bookings and media offers that carry a GUID are queued for a low-priority
 * background thread. That thread finds the media in the database or downloads and encodes it,
 * applies the requested updates, and then queues a confirmation. Items without a GUID are written
 * at once. Confirmations are sent by a task that retries the head of the queue until the server
 * accepts it, and for protocol requests that task also sends back the play history of the
 * requested bookings. A one-shot 30-second timer, restarted after each run, downloads files for
 * the items returned by GetEmptyLorviroItems.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using LORVIRO;
using Configurator;
using NetHelpers;
using TORBEVIA.Core;
using TORBEVIA.LORVIRO.Base.Interfaces;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Media;
using TORBEVIA.ScheduleManager.Extensions;
using TORBEVIA.ScheduleManager.Editor;
using D3Services.Base.Interfaces;
using TORBEVIA.LORVIRO.Base;
using Timer = System.Timers.Timer;
using System.Security;
using System;
using System.Threading.Tasks;
using PlayerContract;
using PlayHistory = TORBEVIA.Schedule.Types.PlayHistory;
using IRASService = TORBEVIA.LORVIRO.Base.Interfaces.IRASService;
using IRASServiceCallback = TORBEVIA.LORVIRO.Base.Interfaces.IRASServiceCallback;

namespace D3Services.Services
{
    /// <summary>
    /// Single instance with Multiple concurrency means this one object serves all calls and all
    /// proxy events at the same time. That is why the shared dictionaries and queues are concurrent
    /// types.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class LORVIROService : ServiceBase<IRASServiceCallback>, IRASService
    {
        public const string Key = "LORVIROService";

        private IDBApi MyDBApi;
        private SettingsManager _SettingsManager;
        private IDebugLog _DebugLog;
        private IDebugLogStream _MainDebugLogStream;
        private IMediaScheduleManager _ScheduleManager;
        private IScheduleTypesFactory _ScheduleTypesFactory;
        private IMediaSystem _MediaSystem;
        private Timer _LorviroRequestTimer;
        /// <summary>
        /// Keyed by login name, not by schedule key. Two setting items with the same login share
        /// one entry, and InitLorviroItem replaces the older proxy with the newer one.
        /// </summary>
        private ConcurrentDictionary<string, ObbeVexProxy> _logins = new ConcurrentDictionary<string, ObbeVexProxy>();
        private Thread _downloadThread;
        /// <summary>
        /// Auto-reset signal that wakes the download thread. AddInfoToQueue sets it after each
        /// enqueue, and Dispose sets it so the thread can see the cancellation.
        /// </summary>
        private AutoResetEvent _downloadResetEvent;
        /// <summary>
        /// One token source serves two purposes: it ends the download loop, and it is passed into
        /// EncodeToFormat so an encoding in progress can stop on Dispose.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Pending downloads in arrival order. Only the download thread removes items, apart from
        /// Dispose, which empties the queue.
        /// </summary>
        private ConcurrentQueue<MediaInfoQueueItem> MediaInfos;
        /// <summary>
        /// Pending event confirmations. The head is removed only after ConfirmEvent succeeds for
        /// it, so a failing send blocks the ones behind it.
        /// </summary>
        private ConcurrentQueue<ConfirmedGuid> EventConfirmed;
        /// <summary>
        /// Empty until the MediaDirectory getter first resolves it; after that the getter returns
        /// the cached value.
        /// </summary>
        private string _MediaDirectory = string.Empty;
        /// <summary>
        /// Fallback extension for a download whose media info gives no extension, either in its
        /// FileExtension or in its name.
        /// </summary>
        private const string TempFileExt = ".mp3";
        private const string LorviroDbgLog = "LORVIRO_DBG_LOG";
        /// <summary>
        /// The caller's dictionary is kept rather than copied, so Add, Edit and Delete change that
        /// same instance.
        /// </summary>
        private ConcurrentDictionary<string, LORVIROSettingItem> _items;

        /// <summary>
        /// Key under which the exchange GUID string is stored in a media item's value container.
        /// CheckUpdateAction reads it back to know what to download.
        /// </summary>
        private const string LORVIROGuidPropertyName = "LORVIROGuid";

        /// <summary>
        /// Exposes the live dictionary, so callers see proxies being added and removed while they
        /// read it.
        /// </summary>
        public IDictionary<string, ObbeVexProxy> Logins
        {
            get { return _logins; }
        }

        /// <summary>
        /// Resolves the storage folder of the LORVIRO category on first use and pushes it to every
        /// proxy already registered. InitLorviroItem adds its proxy before reading this property,
        /// so that proxy is included.
        /// </summary>
        private string MediaDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(_MediaDirectory))
                    return _MediaDirectory;

                // Re-checks inside the lock so that only the first of several racing callers
                // queries the database and updates the proxies.
                using (new DbgLock(_MediaDirectory))
                {
                    if (!string.IsNullOrEmpty(_MediaDirectory))
                        return _MediaDirectory;
                    string lorviro_category_name = _SettingsManager.D2SettingsInstance.LorviroCategoryName;
                    // A null category makes category.Id throw. During InitLorviroItem that
                    // exception ends up as an Error state on the proxy.
                    var category = MyDBApi.FindByName(lorviro_category_name, (int)BaseParameters.IdOwning.Yes);
                    _MediaDirectory = _SettingsManager.D2SettingsInstance.GetStorageForLorviro(category.Id);
                    foreach (var proxy in _logins.Values)
                    {
                        proxy.ObbeVex.MediaDownloadDirectory = _MediaDirectory;
                    }
                }
                return _MediaDirectory;
            }
        }

        /// <summary>
        /// Checks the dependencies, builds the timer, queues and thread, and creates a proxy for
        /// every setting item. Only then does it start the timer and the thread. Logins of
        /// non-manual items run synchronously here, so construction waits for each one.
        /// </summary>
        public LORVIROService(IDebugLog debugLog, IDBApi dbApi, ConcurrentDictionary<string, LORVIROSettingItem> items, SettingsManager settings_manager, IMediaScheduleManager scheduleManager, IScheduleTypesFactory scheduleTypesFactory, IMediaSystem mediaSystem) : base(debugLog)
        {
            MyDBApi = dbApi;
            _SettingsManager = settings_manager;
            _items = items;
            _MediaSystem = mediaSystem;
            if (MyDBApi == null || _SettingsManager == null || _items == null || _MediaSystem == null)
                throw new ArgumentNullException();

            _DebugLog = debugLog;
            _MainDebugLogStream = debugLog.GetStream(GetType().Name);

            _ScheduleManager = scheduleManager;
            if (_ScheduleManager == null)
                throw new ArgumentNullException();

            _ScheduleTypesFactory = scheduleTypesFactory;
            if (_ScheduleTypesFactory == null)
                throw new ArgumentNullException();

            // 30000 ms is 30 s. AutoReset is false, so the timer fires once and CheckUpdateAction
            // restarts it in its finally block. Two checks therefore never overlap.
            _LorviroRequestTimer = new Timer { Interval = 30000d };
            _LorviroRequestTimer.Elapsed += CheckUpdateAction;
            _LorviroRequestTimer.AutoReset = false;

            MediaInfos = new ConcurrentQueue<MediaInfoQueueItem>();
            EventConfirmed = new ConcurrentQueue<ConfirmedGuid>();
            _cts = new CancellationTokenSource();
            _downloadResetEvent = new AutoResetEvent(false);
            // The thread is not marked as background, so it keeps running until Dispose cancels
            // the token and wakes it.
            _downloadThread = new Thread(DownloadMediaItemAction)
            {
                Name = "LorviroDownloadQueue",
                Priority = ThreadPriority.Lowest,
            };

            foreach (var item in items.Values)
            {
                InitLorviroItem(item);
            }

            _LorviroRequestTimer.Start();
            _downloadThread.Start();
        }

        /// <summary>
        /// Creates a log stream for the item's schedule key and registers a proxy under the item's
        /// login. It then points the proxy at the media folder, subscribes its events and, unless
        /// startup is manual, logs in. A failure inside the try leaves the proxy registered but in
        /// the Error state.
        /// </summary>
        private void InitLorviroItem(LORVIROSettingItem lorviro_setting_item)
        {
            var log_desc = new DebugLogDescription
            {
                Id = lorviro_setting_item.ScheduleKey,
                Description = string.Format("Debug log for schedule {0} in LORVIRO", lorviro_setting_item.ScheduleKey),
            };

            var logStream = _DebugLog.GetStream(string.Format("LORVIRO_STREAM_{0}", lorviro_setting_item.ScheduleKey), log_desc);

            // If the login is already registered, the old proxy's handlers are detached and the
            // proxy is disposed, and the new proxy takes its place. Otherwise a new proxy is
            // simply added.
            var proxy = _logins.AddOrUpdate(
                lorviro_setting_item.Login,
                (key) => new ObbeVexProxy(lorviro_setting_item, logStream),
                (key, oldValue) =>
                {
                    if (oldValue != null)
                        UnsubsribeFromObbeVexEvents(oldValue);
                    return new ObbeVexProxy(lorviro_setting_item, logStream);
                });

            try
            {
                proxy.ObbeVex.MediaDownloadDirectory = MediaDirectory;
                // Automatic download is turned off, so media arrives only through
                // DownloadMediaItem, called from the download queue and from the timer.
                proxy.ObbeVex.AutoMediaDownload = false;
                SubsribeToObbeVexEvents(proxy);
                // A manual item is subscribed but not logged in. ChangeServiceState with isEnabled
                // true performs the login later.
                if (lorviro_setting_item.StartupType == ObbeVexStartupType.Manual)
                    return;

                proxy.ObbeVex.Login(lorviro_setting_item.Login, GetSecurePassword(lorviro_setting_item.Password), true);
                proxy.SetIsLogin(true);
                proxy.SetState(ObbeVexState.OK, null, "InitLorviroItem");
                proxy.DebugLogStream.Write(LogLevelEnum.Info, string.Format("Lorviro user {0} login to LORVIRO succesfully", lorviro_setting_item.Login), "InitLorviroItem");
            }
            catch (System.Exception ex)
            {
                // Any login or setup exception is recorded on the proxy rather than thrown, so
                // construction and AddLORVIROItem go on.
                proxy.SetState(ObbeVexState.Error, ex, "InitLorviroItem");
            }
        }

        /// <summary>
        /// Detaches every handler attached in SubsribeToObbeVexEvents and then disposes the
        /// proxy. The two lists must stay in step.
        /// </summary>
        void UnsubsribeFromObbeVexEvents(ObbeVexProxy proxy)
        {
            if (proxy == null)
                return;
            proxy.ObbeVex.ServerConnectionInterrupted -= _obbeVex_ServerConnectionInterrupted;
            proxy.ObbeVex.BookingStatusReceived -= _obbeVex_BookingStatusReceived;
            proxy.ObbeVex.BookingDeleted -= _obbeVex_BookingDeleted;
            proxy.ObbeVex.BookingReceived -= _obbeVex_BookingReceived;
            proxy.ObbeVex.BookingsDeleted -= _obbeVex_BookingsDeleted;
            proxy.ObbeVex.BookingsReceived -= _obbeVex_BookingsReceived;
            proxy.ObbeVex.BroadcastingProtocolRequested -= _obbeVex_BroadcastingProtocolRequested;
            proxy.ObbeVex.MediaAvailable -= _obbeVex_MediaAvailable;
            proxy.ObbeVex.MediaExchangeRequested -= _obbeVex_MediaExchangeRequested;
            proxy.Dispose();
        }

        /// <summary>
        /// All proxies share these same instance handlers. The handlers therefore work out the
        /// login from the event's Recipient, or from the sender for a connection interruption.
        /// </summary>
        void SubsribeToObbeVexEvents(ObbeVexProxy proxy)
        {
            if (proxy == null)
                return;
            proxy.ObbeVex.ServerConnectionInterrupted += _obbeVex_ServerConnectionInterrupted;
            proxy.ObbeVex.BookingStatusReceived += _obbeVex_BookingStatusReceived;
            proxy.ObbeVex.BookingDeleted += _obbeVex_BookingDeleted;
            proxy.ObbeVex.BookingReceived += _obbeVex_BookingReceived;
            proxy.ObbeVex.BookingsDeleted += _obbeVex_BookingsDeleted;
            proxy.ObbeVex.BookingsReceived += _obbeVex_BookingsReceived;
            proxy.ObbeVex.BroadcastingProtocolRequested += _obbeVex_BroadcastingProtocolRequested;
            proxy.ObbeVex.MediaAvailable += _obbeVex_MediaAvailable;
            proxy.ObbeVex.MediaExchangeRequested += _obbeVex_MediaExchangeRequested;
        }

        /// <summary>
        /// Copies the characters of the plain password into a new SecureString through a fixed
        /// pointer, which requires unsafe compilation. A null password makes psw.Length throw.
        /// </summary>
        private static SecureString GetSecurePassword(string psw)
        {
            unsafe
            {
                fixed (char* psw_ptr = psw)
                {
                    var spsw = new SecureString(psw_ptr, psw.Length);
                    return spsw;
                }
            }
        }

        /// <summary>
        /// Returns the proxy's own stream for a known login. An empty or unknown key falls back to
        /// the service's main stream, so logging never needs a null check.
        /// </summary>
        private IDebugLogStream GetLogStreamByLoginKey(string login_key)
        {
            if (string.IsNullOrEmpty(login_key))
                return _MainDebugLogStream;
            ObbeVexProxy proxy;
            if (!_logins.TryGetValue(login_key, out proxy))
                return _MainDebugLogStream;
            return proxy.DebugLogStream;
        }

        /// <summary>
        /// Picks the first proxy whose setting has this schedule key, otherwise the main stream.
        /// </summary>
        private IDebugLogStream GetLogStreamBySchedule(string schedule)
        {
            var proxy = _logins.Values.FirstOrDefault(x => x.SettingItem.ScheduleKey == schedule);
            if (proxy == null)
                return _MainDebugLogStream;
            return proxy.DebugLogStream;
        }

        /// <summary>
        /// Edit (a retry) is a remove followed by an add. The add is skipped when the remove failed, and the
        /// settings are saved only while result still reports success.
        /// </summary>
        public ServiceResponseBase ExecuteAction(ServiceAction act, string scheduleKey, LORVIROSettingItem item)
        {
            var result = new ServiceResponseBase();

            switch (act)
            {
                case ServiceAction.Add:
                    // Errors caught inside InitLorviroItem do not change result, so an Add whose
                    // login failed still reports success.
                    AddLORVIROItem(scheduleKey, item, result);
                    break;

                case ServiceAction.Edit:
                    RemoveLORVIROItem(scheduleKey, result);
                    if (result.IsSuccess)
                        AddLORVIROItem(scheduleKey, item, result);
                    break;

                case ServiceAction.Delete:
                    RemoveLORVIROItem(scheduleKey, result);
                    break;

                default:
                    break;
            }

            if (result.IsSuccess)
                _SettingsManager.SaveLazy();

            return result;
        }

        /// <summary>
        /// TryAdd refuses a schedule key that is already present, so Add never overwrites an
        /// existing setting; use Edit to replace one.
        /// </summary>
        private void AddLORVIROItem(string scheduleKey, LORVIROSettingItem item, ServiceResponseBase result)
        {
            if (!_items.TryAdd(scheduleKey, item))
            {
                result.IsSuccess = false;
                result.ErrorText = "If the key already exists, this method returns false.";
                return;
            }

            InitLorviroItem(item);
        }

        /// <summary>
        /// Removes the setting first and then the proxy of its login. If the proxy is missing, the
        /// setting stays removed and the result reports failure.
        /// </summary>
        private void RemoveLORVIROItem(string scheduleKey, ServiceResponseBase result)
        {
            LORVIROSettingItem item;
            if (!_items.TryRemove(scheduleKey, out item))
            {
                result.IsSuccess = false;
                result.ErrorText = "true if an object was removed successfully; otherwise, false!";
                return;
            }

            ObbeVexProxy proxy;
            // The proxy is keyed by login, so when several schedule keys share one login, removing
            // any of them removes the shared proxy.
            if (!_logins.TryRemove(item.Login, out proxy))
            {
                result.IsSuccess = false;
                result.ErrorText = string.Format("Could not find ObbeVex by Login {0}", item.Login);
                return;
            }

            if (proxy != null)
                proxy.Dispose();
        }

        /// <summary>
        /// Returns null when the schedule key is unknown.
        /// </summary>
        public LORVIROSettingItem GetSetting(string scheduleKey)
        {
            LORVIROSettingItem item;
            _items.TryGetValue(scheduleKey, out item);
            return item;
        }

        public ICollection<LORVIROSettingItem> GetSettings()
        {
            return _items.Values;
        }

        /// <summary>
        /// Reads Values once into a local variable, so the array size and the loop use the same
        /// collection.
        /// </summary>
        public LORVIROData[] GetData()
        {
            var proxies = _logins.Values;
            var data = new LORVIROData[proxies.Count];
            int i = 0;
            foreach (var proxy in proxies)
            {
                data[i++] = proxy.GetData();
            }
            return data;
        }

        /// <summary>
        /// Resolves a proxy in two steps: schedule key to setting item, then setting login to
        /// proxy. On any miss it returns false with a message, and the proxy is null.
        /// </summary>
        private bool TryGetAdapter(string scheduleKey, out string errorText, out ObbeVexProxy proxy)
        {
            if (string.IsNullOrEmpty(scheduleKey))
            {
                proxy = null;
                errorText = "scheduleKey could not be a null or empty!";
                return false;
            }

            LORVIROSettingItem item;
            if (!_items.TryGetValue(scheduleKey, out item))
            {
                proxy = null;
                errorText = string.Format("Could not found settings by scheduleKey {0}!", scheduleKey);
                return false;
            }

            if (!_logins.TryGetValue(item.Login, out proxy))
            {
                errorText = string.Format("Could not found LORVIRO instance by login {0}!", item.Login);
                return false;
            }

            errorText = null;
            return true;
        }

        /// <summary>
        /// Does nothing and reports success when the proxy's IsLogin already equals isEnabled.
        /// Otherwise it logs in or out. IsLogin is updated only if that call succeeds; on an
        /// exception the proxy gets the Error state and the response carries the exception message.
        /// </summary>
        public ServiceResponseBase ChangeServiceState(string scheduleKey, bool isEnabled)
        {
            string errorText;
            ObbeVexProxy proxy;
            if (!TryGetAdapter(scheduleKey, out errorText, out proxy))
                return new ServiceResponseBase(errorText);

            var data = proxy.GetData();
            if (data.State.IsLogin == isEnabled)
                return new ServiceResponseBase();

            ServiceResponseBase result = new ServiceResponseBase();
            try
            {
                if (isEnabled)
                {
                    proxy.ObbeVex.Login(proxy.SettingItem.Login, GetSecurePassword(proxy.SettingItem.Password), true);
                    proxy.SetState(ObbeVexState.OK, null, "ChangeServiceState");
                }
                else
                {
                    proxy.ObbeVex.Logout();
                    proxy.SetState(ObbeVexState.Unknown, null, "ChangeServiceState");
                }

                proxy.SetIsLogin(isEnabled);
            }
            catch (System.Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorText = ex.Message;
                proxy.SetState(ObbeVexState.Error, ex, "ChangeServiceState");
            }

            return result;
        }

        /// <summary>
        /// Clears the stored error on the proxy of this schedule key. Unknown keys return
        /// TryGetAdapter's message.
        /// </summary>
        public ServiceResponseBase ClearLastError(string scheduleKey)
        {
            string errorText;
            ObbeVexProxy proxy;
            if (!TryGetAdapter(scheduleKey, out errorText, out proxy))
                return new ServiceResponseBase(errorText);

            proxy.ClearError();

            return new ServiceResponseBase();
        }

        /// <summary>
        /// An item whose Info has no GUID is dropped without a log entry. An item with null Info is
        /// still queued, and the download thread logs it and removes it on its next pass.
        /// </summary>
        void AddInfoToQueue(MediaInfoQueueItem info_queue_item)
        {
            if (info_queue_item.Info != null)
            {
                if (!info_queue_item.Info.GUId.HasValue)
                    return;
            }

            MediaInfos.Enqueue(info_queue_item);
            // Several Set calls before the thread wakes count as one signal. That is harmless
            // because each wake drains the whole queue.
            _downloadResetEvent.Set();
        }

        /// <summary>
        /// Ignored after Dispose. Otherwise it enqueues the confirmation and starts a task that
        /// drains the queue in order. Each head is peeked, sent, and dequeued only after
        /// ConfirmEvent succeeds. A failed send waits 500 ms and retries the same head without
        /// limit.
        /// </summary>
        void AddConfirmedToQueue(ConfirmedGuid event_id)
        {
            if (_isDisposed)
                return;

            EventConfirmed.Enqueue(event_id);

            if (EventConfirmed.IsEmpty)
                return;

            Task.Factory.StartNew(() =>
            {
                ConfirmedGuid confirmed_guid;
                // Taking the lock on the queue object lets only one task drain at a time, which
                // keeps confirmations in arrival order. Other tasks wait for the lock and then
                // find the remaining items.
                lock (EventConfirmed)
                while (EventConfirmed.TryPeek(out confirmed_guid))
                {
                    // Waits up to about 5 s for the login's proxy to appear, for example while
                    // InitLorviroItem is replacing it.
                    ObbeVexProxy proxy = WaitForLogins(confirmed_guid.LoginKey);

                    if (proxy == null)
                    {
                        _MainDebugLogStream.Write(LogLevelEnum.Error, "ObbeVexProxy == null after period waiting for logins? smth wents wrong with LORVIRO");
                        // Returning leaves the head in the queue. The task started by the next
                        // AddConfirmedToQueue call tries it again.
                        return;
                    }

                    try
                    {
                        proxy.ObbeVex.ConfirmEvent(confirmed_guid.OperationToCofirmed);
                        proxy.SetState(ObbeVexState.OK, null, "AddConfirmedToQueue");
                        proxy.DebugLogStream.Write(LogLevelEnum.Info, string.Format("Send from {0} confirmed with guid {1}", proxy.SettingItem.Login, confirmed_guid.OperationToCofirmed));
                    }
                    catch (System.Exception ex)
                    {
                        proxy.SetState(ObbeVexState.Error, ex, "AddConfirmedToQueue");
                        Thread.Sleep(500);
                        continue;
                    }

                    // Only confirmations created by a protocol request carry this flag. For those,
                    // the play history is sent to the requester after the event is confirmed.
                    if (EventConfirmed.TryDequeue(out confirmed_guid))
                        if(confirmed_guid.Actions.HasFlag(ActionAfterDownload.BroadcastingProtocolRequested))
                            CheckBookingsOnAir(proxy, confirmed_guid.Bookings, confirmed_guid.Recipient);
                }
            });
        }

        /// <summary>
        /// Removes the dots from the recipient and returns the first registered login contained in
        /// the result, or null if none is. For example, recipient "ab.cd@host" becomes "abcd@host",
        /// which matches login "abcd". If several logins match, the dictionary's enumeration order
        /// decides which one is returned.
        /// </summary>
        string GetLoginKey(string receipient)
        {
            var rec = receipient.Replace(".", "");
            return _logins.Keys.FirstOrDefault(rec.Contains);
        }

        /// <summary>
        /// Returns null when no proxy is registered under key.
        /// </summary>
        private ObbeVexProxy FindReciver(string key)
        {
            ObbeVexProxy proxy;
            _logins.TryGetValue(key, out proxy);
            return proxy;
        }

        /// <summary>
        /// Polls every 500 ms. try_count starts at 10 and is decremented after each sleep, so the
        /// method gives up with null after 10 sleeps, about 5 s.
        /// </summary>
        ObbeVexProxy WaitForLogins(string key)
        {
            int try_count = 10;
            ObbeVexProxy proxy = FindReciver(key);
            while (proxy == null)
            {
                Thread.Sleep(500);
                proxy = FindReciver(key);
                if (--try_count == 0)
                    if (proxy == null)
                        return null;
            }
            return proxy;
        }

        /// <summary>
        /// Runs until cancelled. Each signal drains the queue from its head, and an item is
        /// dequeued once a file path exists for it or once no file can be obtained for it.
        /// </summary>
        private void DownloadMediaItemAction()
        {
            var token = _cts.Token;
            while (!token.IsCancellationRequested)
            {
                // After Dispose cancels the token and sets the event, the thread still runs one
                // drain before the loop condition sees the cancellation.
                _downloadResetEvent.WaitOne();
                Thread.Sleep(500);
                MediaInfoQueueItem media_info_item;
                while (MediaInfos.TryPeek(out media_info_item))
                {
                    // Counts attempts per item, starting from 10. When it reaches 0 without a
                    // file, the item is dropped from the queue and the drain moves on.
                    media_info_item.RetryCount--;
                    string result_path = string.Empty;
                    // Items with Info use their login's stream. An item without Info has no login
                    // to log under here, so it uses the main stream.
                    var logStream = GetLogStreamByLoginKey((media_info_item.Info != null) ? media_info_item.ConfirmedGuid.LoginKey : "");

                    if (media_info_item.Info != null)
                    {
                        var info_json = ObjectToStringExpander.Expand(media_info_item.Info);

                        // If the database already holds a file for this GUID, no download is
                        // needed. CreateOrUpdateDBItem is cleared so UpdateDBItem is not run
                        // again, while the schedule flags still apply.
                        if (media_info_item.Info.GUId.HasValue)
                        {
                            var item = MyDBApi.GetLorviroItem(media_info_item.Info.GUId.Value.ToString());
                            if (item != null)
                                result_path = item.MediaItem.File.File;
                            if (!string.IsNullOrEmpty(result_path))
                                if (media_info_item.Actions.HasFlag(ActionAfterDownload.CreateOrUpdateDBItem))
                                {
                                    media_info_item.Actions &= ~ActionAfterDownload.CreateOrUpdateDBItem;
                                    logStream.Write(LogLevelEnum.Info, string.Format("MediaInfo {0} has found in MDB", info_json));
                                }
                        }

                        ObbeVexProxy proxy;
                        // A download is tried only when no file is known yet and the login still
                        // has a proxy. A missing proxy counts as a failed attempt.
                        if (string.IsNullOrEmpty(result_path) && _logins.TryGetValue(media_info_item.ConfirmedGuid.LoginKey, out proxy))
                        {
                            result_path = DownloadMediaItem(media_info_item.Info, proxy);

                            if (!string.IsNullOrEmpty(result_path))
                                logStream.Write(LogLevelEnum.Info, string.Format("MediaInfo {0} downloaded sucessfully", info_json));
                        }

                        if (string.IsNullOrEmpty(result_path))
                        {
                            if (media_info_item.RetryCount == 0)
                            {
                                var info = ObjectToStringExpander.Expand(media_info_item);
                                logStream.Write(LogLevelEnum.Info, string.Format("MediaInfo {0} exceeded retry count. Break cicle", info));
                                MediaInfos.TryDequeue(out media_info_item);
                                continue;

                            }

                            // The same head item is retried after 200 ms, so every item behind it
                            // waits. With RetryCount starting at 10, an item gets ten attempts and
                            // nine 200 ms pauses before it is dropped.
                            Thread.Sleep(200);
                            continue;
                        }
                    }

                    // An empty path can only reach this point for an item without Info, because
                    // items with Info either got a path or continued above.
                    if (string.IsNullOrEmpty(result_path))
                    {
                        logStream.Write(LogLevelEnum.Info, string.Format("Couldn't downloaded file from {0} File path after retry is null or empty", media_info_item));
                        MediaInfos.TryDequeue(out media_info_item);
                    }
                    else
                    {
                        // The item is dequeued before its actions run, so it is not retried if one
                        // of them fails.
                        MediaInfos.TryDequeue(out media_info_item);

                        if (media_info_item.Actions.HasFlag(ActionAfterDownload.CreateOrUpdateDBItem))
                            UpdateDBItem(media_info_item.Info, logStream, result_path);

                        if (media_info_item.Actions.HasFlag(ActionAfterDownload.CreateOrUpdateSchedule))
                            UpdateScheduleItem(media_info_item.Booking, media_info_item.Actions, media_info_item.ConfirmedGuid.LoginKey);
                        if (media_info_item.Actions.HasFlag(ActionAfterDownload.OnlyUpdateScheduleItem))
                            UpdateScheduleItem(media_info_item.Booking, media_info_item.Actions, media_info_item.ConfirmedGuid.LoginKey);
                        // Only items that got a file are confirmed. Items dropped after exhausting
                        // their retries are never confirmed.
                        AddConfirmedToQueue(media_info_item.ConfirmedGuid);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a MediaInfo from the play-history GUID and name, with the other fields empty or
        /// zero.
        /// </summary>
        private MediaInfo CreateMediaInfo(TORBEVIA.Schedule.Types.PlayHistory history)
        {
            var media_info = new MediaInfo(string.Empty, new Guid(history.Guid), history.Name, string.Empty, null, 0, null,null);
            return media_info;
        }

        /// <summary>
        /// Rebuilds a booking from a play-history row. A missing block time becomes
        /// default(DateTime), so both date and hour come out at their minimum, and missing
        /// positions become 0. Position, order and split types are copied from the requested
        /// booking with the same id.
        /// </summary>
        private Booking CreateBooking(TORBEVIA.Schedule.Types.PlayHistory history, Booking requested_booking)
        {
            DateTime block_datetime = history.BlockTime ?? default(DateTime);

            MediaInfo mi = CreateMediaInfo(history);
            Booking booking = new Booking(history.BookingId,
                string.Empty,
                block_datetime.Date,
                block_datetime.Hour,
                history.BlockPos ?? 0,
                history.ElemInBlockPos ?? 0,
                requested_booking.PositionType,
                requested_booking.OrderType,
                string.Empty,
                string.Empty,
                0,
                0,
                0,
                0,
                mi,
                requested_booking.SplitType,
                string.Empty,
                string.Empty,
                string.Empty);
            return booking;
        }

        private bool CheckBookingsOnAir(ObbeVexProxy proxy, Booking[] bookingsRequest, string recipient)
        {
            IObbeVex obbeVex = proxy.ObbeVex;
            // The protocol id is "DIGV_" plus the first 15 hex digits of a fresh GUID, 20
            // characters in all.
            string id = string.Format("DIGV_{0}", System.Guid.NewGuid().ToString("N").Substring(0, 15));
            BroadcastingProtocol brProtocol = new BroadcastingProtocol(id);
            var reqBookings = new List<Booking>(bookingsRequest);
            var reqBookingsId = new List<string>(reqBookings.Select(x => x.PublicId));

            // Play history is read for all requested public ids at once. Rows whose BookingId
            // matches no requested booking are skipped, and each matching row adds its own entry.
            var plHistories = MyDBApi.GetLorviroBookingPlayHistory(reqBookingsId);
            foreach (PlayHistory playHistory in plHistories)
            {
                Booking bookingRequest = reqBookings.Find(x => x.PublicId == playHistory.BookingId);
                if (bookingRequest != null)
                {
                    Booking bookingOnAir = CreateBooking(playHistory, bookingRequest);
                    brProtocol.AddBooking(bookingOnAir);
                }
            }

            try
            {
                // Sends one protocol containing every matched booking to recipient, which for
                // protocol requests is the original sender. On failure it returns false and the
                // proxy records the error.
                obbeVex.SendBroadcastingProtocol(recipient, brProtocol, "");
                proxy.SetState(ObbeVexState.OK, null, "CheckBookingsOnAir");
                return true;
            }
            catch (System.Exception ex)
            {
                proxy.SetState(ObbeVexState.Error, ex, "CheckBookingsOnAir");
                return false;
            }
        }

        /// <summary>
        /// Downloads one media item to a temporary file and encodes it into the media folder in the
        /// default audio format. It returns the stored path, or an empty string when there is no
        /// GUID, when the download fails, or when encoding fails or is cancelled.
        /// </summary>
        private string DownloadMediaItem(MediaInfo media_info, ObbeVexProxy proxy)
        {
            IObbeVex obbeVex = proxy.ObbeVex;

            if (!media_info.GUId.HasValue)
            {
                proxy.DebugLogStream.Write(LogLevelEnum.Info, "Couldn't load file without Lorviro GUID");
                return string.Empty;
            }

            proxy.DebugLogStream.Write(LogLevelEnum.Info, "MediaInfo with public id has GUID" + media_info.GUId + "Try to download it");

            // The extension is taken from FileExtension, then from Name, then from ".mp3". For
            // example, Name "spot.wav" with an empty FileExtension gives the base name "spot" and
            // the extension ".wav".
            string fileName = Path.GetFileNameWithoutExtension(media_info.Name);
            string fileExt;
            if (!string.IsNullOrEmpty(media_info.FileExtension))
                fileExt = media_info.FileExtension;
            else
            {
                fileExt = Path.GetExtension(media_info.Name);
                if (string.IsNullOrEmpty(fileExt))
                    fileExt = TempFileExt;
            }
            // GetTempFileName creates an empty file. Deleting it and appending the extension gives
            // a free path that FileMode.CreateNew can create without an IOException.
            var tmpName = Path.GetTempFileName();
            File.Delete(tmpName);
            var tmpPath = tmpName + fileExt;

            using (var logRecord = IDebugLogStreamExtension.CreateTimer(proxy.DebugLogStream, "DownloadMediaTimer", new TimeSpan()))
            {
                logRecord.AppendFormat("Begin downloading file by temporary path {0}!", tmpPath);
                try
                {
                    using (var memStream = obbeVex.DownloadMedia(media_info))
                    using (var resultStream = new FileStream(tmpPath, FileMode.CreateNew, FileAccess.Write, FileShare.Read))
                    {
                        memStream.CopyTo(resultStream);
                        resultStream.Flush();
                        proxy.SetState(ObbeVexState.OK, null, "DownloadMediaItem");
                    }
                }
                catch (System.Exception ex)
                {
                    proxy.SetState(ObbeVexState.Error, ex, "DownloadMediaItem");
                    return string.Empty;
                }
            }
            // The final name comes from the media name in the media folder. It is built outside
            // the try blocks, so an exception here reaches the caller.
            var result_file_name = _MediaSystem.GenerateStorageFileName(fileName + fileExt, MediaDirectory, _MediaSystem.DefaultAudioFormat);

            using (var logRecordEncoding = IDebugLogStreamExtension.CreateTimer(proxy.DebugLogStream, "EncodeToFormatTimer", new TimeSpan()))
            {
                logRecordEncoding.AppendKeyVal("sourceFilePath", tmpPath);
                logRecordEncoding.AppendKeyVal("destinationFilePath", result_file_name);
                try
                {
                    _MediaSystem.EncodeToFormat(tmpPath, result_file_name, _MediaSystem.DefaultAudioFormat, _cts.Token);
                    // Encoding cancelled by Dispose yields an empty path, so callers treat the
                    // item as not downloaded.
                    if (_cts.IsCancellationRequested)
                        result_file_name = string.Empty;
                    File.Delete(tmpPath);
                    proxy.DebugLogStream.Write(LogLevelEnum.Info, string.Format("Deleted temporary file = {0}", tmpPath));
                }
                catch (System.Exception ex)
                {
                    proxy.DebugLogStream.WriteException(ex);
                    result_file_name = string.Empty;
                }
            }
            return result_file_name;
        }

        /// <summary>
        /// Each run downloads files for the items returned by GetEmptyLorviroItems, using the first
        /// registered proxy whatever login those items came from, and then writes all of them back.
        /// </summary>
        private void CheckUpdateAction(object sender, System.Timers.ElapsedEventArgs e)
        {
            // These early returns come before the try block, so the finally that restarts the
            // timer does not run when the service is disposed or has no proxy.
            if (_isDisposed)
                return;

            var proxy = _logins.Values.FirstOrDefault();
            if (proxy == null)
                return;

            try
            {
                // Items without a LORVIROGuid value are left as they are but are still passed to
                // UpdateLorviroElements. A failed download sets the file path to an empty string.
                var maybeEmptyItems = MyDBApi.GetEmptyLorviroItems();
                foreach (var item in maybeEmptyItems)
                {
                    string publicId = string.Empty;
                    var MyProperty = item.MediaItem.PropertyStorage.GetProperty(LORVIROGuidPropertyName);
                    if (MyProperty != null)
                        publicId = (string)MyProperty.Value;
                    if (!string.IsNullOrEmpty(publicId))
                    {
                        proxy.DebugLogStream.Write(LogLevelEnum.Info, "Check MediaInfo for file with public id" + publicId);
                        // new Guid throws FormatException for a stored value that is not a GUID.
                        // That exception ends the whole pass before UpdateLorviroElements, and the
                        // finally block still restarts the timer.
                        MediaInfo mediaInfo = new MediaInfo("", new Guid(publicId), publicId, TempFileExt, null, 0, null,null);
                        var result_path = DownloadMediaItem(mediaInfo, proxy);
                        item.MediaItem.File.File = result_path;
                    }
                }
                MyDBApi.UpdateLorviroElements(maybeEmptyItems);
            }
            catch (System.Exception ex)
            {
                proxy.DebugLogStream.WriteException(ex);
            }
            finally
            {
                _LorviroRequestTimer.Start();
            }
        }

        /// <summary>
        /// Logs the deletion request and removes the booking's schedule item from the login's
        /// schedule. Failures are only logged inside DeleteScheduleItem.
        /// </summary>
        private void DeletedBookinghandler(string public_id, string sender, string recipient, Guid event_id)
        {
            var login_key = GetLoginKey(recipient);
            var debugLogStream = GetLogStreamByLoginKey(login_key);
            debugLogStream.Write(LogLevelEnum.Info, string.Format("LORVIRO service got request for deleting booking with operation GUID {0} PublicId  {1} from {2}", event_id, public_id, sender));
            DeleteScheduleItem(public_id, login_key);
        }

        /// <summary>
        /// Returns false when the booking was queued for download; the download thread then sends
        /// the confirmation. Returns true when it was handled at once without a file, and the
        /// caller must then confirm it.
        /// </summary>
        private bool RecievedBookinghandler(Booking recieved_booking, string sender, Guid event_id, string recipient)
        {
            var login_key = GetLoginKey(recipient);
            var debugLogStream = GetLogStreamByLoginKey(login_key);
            debugLogStream.Write(LogLevelEnum.Info, string.Format("LORVIRO service got booking with operation guid {0}: {1}, from {2}", event_id, ObjectToStringExpander.Expand(recieved_booking), sender));

            MediaInfo info = recieved_booking.MediaInfo;

            if (info.GUId.HasValue)
            {
                // The Booking setter also copies the booking's MediaInfo into Info, which is what
                // the download thread reads.
                var item = new MediaInfoQueueItem
                {
                    Booking = recieved_booking,
                    Actions = ActionAfterDownload.CreateOrUpdateDBItem | ActionAfterDownload.CreateOrUpdateSchedule,
                    ConfirmedGuid = new ConfirmedGuid
                    {
                        LoginKey = login_key,
                        OperationToCofirmed = event_id
                    }
                };
                AddInfoToQueue(item);
                return false;
            }
            else
            {
                debugLogStream.Write(LogLevelEnum.Info, "File does not have GUID - create ScheduleItem and DBItem without file");
                UpdateDBItem(info, debugLogStream);
                UpdateScheduleItem(recieved_booking, ActionAfterDownload.Undefined, login_key);
                return true;
            }
        }

        /// <summary>
        /// Only logs the status. The Confirmed case is empty, and no confirmation is queued for
        /// this event.
        /// </summary>
        void _obbeVex_BookingStatusReceived(object sender, BookingStatusReceivedEventArgs e)
        {
            string bookingId = e.Status.PublicBookingId;
            BookingStatusType bookingStatus = e.Status.Status;
            var login_key = GetLoginKey(e.Recipient);
            var debugLogStream = GetLogStreamByLoginKey(login_key);
            debugLogStream.Write(LogLevelEnum.Info, string.Format("LORVIRO service got BookingStatusReceived event for booking {0} with status {1} from {2}", bookingId, bookingStatus, e.Sender));
            switch (bookingStatus)
            {
                case BookingStatusType.Confirmed:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// The whole batch is confirmed here only when every booking was handled at once. Each
        /// queued booking carries the same EventId, and the download thread confirms it once its
        /// file is ready.
        /// </summary>
        void _obbeVex_BookingsReceived(object sender, BookingsReceivedEventArgs e)
        {
            Booking[] bookings = e.Bookings;
            bool success = true;
            string login_key = GetLoginKey(e.Recipient);
            foreach (var booking in bookings)
            {
                if (!RecievedBookinghandler(booking, e.Sender, e.EventId, login_key)) success = false;
            }

            if (success) AddConfirmedToQueue(new ConfirmedGuid { LoginKey = login_key, OperationToCofirmed = e.EventId });
        }

        /// <summary>
        /// Builds a list of ids for the log and checks that the login has a proxy. It then queues a
        /// confirmation flagged BroadcastingProtocolRequested. Recipient is set to e.Sender, so the
        /// play history goes back to whoever asked for it.
        /// </summary>
        void _obbeVex_BroadcastingProtocolRequested(object sender, BroadcastingProtocolRequestedEventArgs e)
        {
            StringBuilder s = new StringBuilder();
            foreach (var booking in e.Bookings)
            {
                s.AppendFormat("BookingId:{0};", booking.PublicId);
            }

            string key = GetLoginKey(e.Recipient);
            var debugLogStream = GetLogStreamByLoginKey(key);

            debugLogStream.Write(LogLevelEnum.Info, string.Format("LORVIRO service got BroadcastingProtocolRequested event with Bookings {0} from {1}", s.ToString(), e.Sender));

            var proxy = _logins.Values.FirstOrDefault(x => x.SettingItem.Login == key);
            if (proxy == null)
            {
                debugLogStream.Write(LogLevelEnum.Info, string.Format("Can`t find Sender with login {0}", key));
                return;
            }

            AddConfirmedToQueue(new ConfirmedGuid
                                    {LoginKey = key, OperationToCofirmed = e.EventId, Bookings = e.Bookings, Recipient = e.Sender,
                                        Actions = ActionAfterDownload.BroadcastingProtocolRequested});
        }

        /// <summary>
        /// Confirms now only when the booking needed no download; otherwise the download thread
        /// confirms it later.
        /// </summary>
        void _obbeVex_BookingReceived(object sender, BookingReceivedEventArgs e)
        {
            var key = GetLoginKey(e.Recipient);
            if (RecievedBookinghandler(e.Booking, e.Sender, e.EventId, key))
                AddConfirmedToQueue(new ConfirmedGuid {LoginKey = key, OperationToCofirmed = e.EventId});
        }

        /// <summary>
        /// Deletes each booking's schedule item and then confirms the event once, whatever the
        /// individual deletions did.
        /// </summary>
        void _obbeVex_BookingsDeleted(object sender, BookingsDeletedEventArgs e)
        {
            string[] public_ids = e.PublicIds;

            var key = GetLoginKey(e.Recipient);
            foreach (string public_id in public_ids)
            {
                DeletedBookinghandler(public_id, e.Sender, key, e.EventId);
            }

            AddConfirmedToQueue(new ConfirmedGuid { LoginKey = key, OperationToCofirmed = e.EventId });
        }

        /// <summary>
        /// Same as the batch case for a single public id: delete, then confirm.
        /// </summary>
        void _obbeVex_BookingDeleted(object sender, BookingDeletedEventArgs e)
        {
            var key = GetLoginKey(e.Recipient);
            DeletedBookinghandler(e.PublicId, e.Sender, key, e.EventId);
            AddConfirmedToQueue(new ConfirmedGuid { LoginKey = key, OperationToCofirmed = e.EventId });
        }

        /// <summary>
        /// Builds the item from the downloaded file when there is one, otherwise as an empty media
        /// item. The exchange GUID is stored under LORVIROGuidPropertyName so GetLorviroItem can find it.
        /// </summary>
        private void UpdateDBItem(MediaInfo bookingMedia, IDebugLogStream logStream, string result_path = null)
        {
            try
            {
                IDataBaseItem item = null;
                // Without a GUID the item could never be found again by GetLorviroItem, so nothing
                // is written.
                if (!bookingMedia.GUId.HasValue)
                {
                    logStream.Write(LogLevelEnum.Error, "Incoming MediaInfo must have GUID");
                    return;
                }
                var publicId = bookingMedia.GUId.Value.ToString();
                if (!string.IsNullOrEmpty(result_path))
                {
                    item = _ScheduleTypesFactory.CreateDataBaseItemFromFile(result_path);
                }
                else
                {
                    item = _ScheduleTypesFactory.CreateDataBaseItem();
                    var mediaItem = _ScheduleTypesFactory.CreateMediaItemAndInit();
                    item.MediaItem = mediaItem;
                }

                // The value container is created and attached if the media item has none, so the
                // GUID always has a place to go.
                var property = item.MediaItem.PropertyStorage.GetProperty(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER);
                if (property == null)
                {
                    IValueContainer container = new ValueContainer(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER, UniqueNameInContainer.None);
                    property = PropertyStorageExtension.GetMediaItemProperty(container.Name, container);
                    item.MediaItem.PropertyStorage.AddPropertyValue(property);
                }
                var cnt = property.Value as IValueContainer;
                cnt.AddValue(LORVIROGuidPropertyName, publicId);

                item.MediaItem.Description.Title = bookingMedia.Name;
                var property_ = MyDBApi.GetLorviroAttribute();
                item.MediaItem.PropertyStorage.AddPropertyValue(property_);
                item.PartitionType = 1;
                var cat = MyDBApi.GetLorviroCategory(_SettingsManager.D2SettingsInstance.LorviroCategoryName);
                item.MediaItem.PropertyStorage.AddPropertyValue(cat);

                // An existing item keeps its database identity and its stored property storage.
                // The container, attribute and category just added are replaced by the stored
                // ones, while the title and file come from the new item.
                var dbItem = MyDBApi.GetLorviroItem(publicId);
                if (dbItem == null)
                {
                    item = MyDBApi.CreateItem(item);
                    // CreateItem returning null is logged as fatal rather than thrown.
                    if (item == null)
                        logStream.Write(LogLevelEnum.Fatal, string.Format("Can`t add DataBaseItem to DB with id number {0}", bookingMedia.PublicId));
                }
                else
                {
                    item.Identity = dbItem.Identity;
                    item.MediaItem.PropertyStorage = dbItem.MediaItem.PropertyStorage;
                    item = MyDBApi.UpdateItem(item);
                    if (item == null) 
                        logStream.Write(LogLevelEnum.Fatal, string.Format("Can`t update DataBaseItem on DB with id number {0}", bookingMedia.PublicId));
                }
            }
            catch (System.Exception ex)
            {
                logStream.WriteException(ex);
            }
        }

        /// <summary>
        /// Finds the booking's hour interval and either inserts a new schedule item into the
        /// booking's commercial block or replaces the existing one in place. Every failure is
        /// logged as fatal and nothing is changed.
        /// </summary>
        private void UpdateScheduleItem(Booking booking, ActionAfterDownload action, string recepient)
        {
            var logStream = GetLogStreamByLoginKey(recepient);
            // search_by_id is true, meaning no fallback to the booking's own date, for
            // OnlyUpdateScheduleItem and Undefined. It is false only when CreateOrUpdateSchedule
            // is set.
            IMediaScheduleInterval scheduleInterval = GetScheduleInterval(booking, recepient, action.HasFlag(ActionAfterDownload.CreateOrUpdateSchedule) == false);
            
            if (scheduleInterval == null)
            {
                logStream.Write(LogLevelEnum.Fatal, string.Format("Can`t open interval for booking {0}", booking.PublicId));
                return;
            }
         
            IScheduleItem scheduleItem = FindScheduleItem(scheduleInterval, booking.PublicId);

            if ((action.HasFlag(ActionAfterDownload.OnlyUpdateScheduleItem)) && (scheduleItem == null))
            {
                logStream.Write(LogLevelEnum.Fatal, string.Format("Can`t find schedule item for booking {0} in interval {1}-{2}", booking.PublicId, scheduleInterval.BeginDate, scheduleInterval.EndDate));
                return;
            }

            // The database item found by GUID is used when there is one. Bookings without a GUID
            // get null here.
            var dbItem = booking.MediaInfo.GUId.HasValue ? MyDBApi.GetLorviroItem(booking.MediaInfo.GUId.Value.ToString()) : null;

            if (scheduleItem == null)
            {
                if (dbItem != null)
                {
                    scheduleItem = _ScheduleTypesFactory.CreateScheduleItemFromDataBase(dbItem);
                }
                else
                {
                    var mediaInfo = booking.MediaInfo;
                    var mediaItem = _ScheduleTypesFactory.CreateMediaItemAndInit();
                    var property = mediaItem.PropertyStorage.GetProperty(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER);
                    if (property == null)
                    {
                        IValueContainer container = new ValueContainer(ValueContainerSerializer.INTERNAL_VALUE_CONTAINER, UniqueNameInContainer.None);
                        property = PropertyStorageExtension.GetMediaItemProperty(container.Name, container);
                        mediaItem.PropertyStorage.AddPropertyValue(property);
                    }
                    var cnt = property.Value as IValueContainer;
                    // Nullable Guid.ToString() returns an empty string when there is no value, so
                    // a booking without a GUID stores an empty LORVIROGuid.
                    cnt.AddValue(LORVIROGuidPropertyName, mediaInfo.GUId.ToString());

                    mediaItem.Description.Title = mediaInfo.Name;
                    scheduleItem = _ScheduleTypesFactory.CreateScheduleItem(mediaItem);
                }
                // The block is chosen by the booking's 1-based commercial block number. If that
                // number is out of range, nothing is inserted.
                scheduleItem.Block = GetMediaBlockByBooking(scheduleInterval, booking);
                if (scheduleItem.Block == null)
                {
                    logStream.Write(LogLevelEnum.Fatal, "Couldn't find any Block by booking in inteval");
                    return;
                }
                scheduleItem.AddBookingId(booking.PublicId);
                InsertScheduleItem(scheduleInterval, scheduleItem);
                logStream.Write(LogLevelEnum.Info, string.Format("Schedule item with booking id {0} inserted in block {1} successfully", booking.PublicId, scheduleItem.Block.StartTime));
            }
            else
            {
                // The replacement keeps the old item's Block and InBlockId, so it takes the same
                // slot in the same block.
                var newScheduleItem = _ScheduleTypesFactory.CreateScheduleItemFromDataBase(dbItem);
                newScheduleItem.Block = scheduleItem.Block;
                newScheduleItem.InBlockId = scheduleItem.InBlockId;
                newScheduleItem.AddBookingId(booking.PublicId);
                UpdateScheduleItem(scheduleInterval, newScheduleItem);
                logStream.Write(LogLevelEnum.Info, string.Format("Schedule item with booking id {0} updated in block {1} successfully", booking.PublicId, scheduleItem.Block.StartTime));
            }
        }

        /// <summary>
        /// Looks up the block time recorded for the booking and opens the hour interval that starts
        /// there. It finds the item by LORVIRO id and removes it; each miss is logged as fatal.
        /// </summary>
        private void DeleteScheduleItem(string bookingId, string login)
        {
            var currentSchedule = GetCurrentMediaSchedule(login);
            var logStream = GetLogStreamByLoginKey(login);
            if (currentSchedule == null)
                return;
            DateTime dateTime = MyDBApi.GetBlockDateTimeByBookingId(currentSchedule.Name, bookingId);
            // DateTime.MinValue is how GetBlockDateTimeByBookingId reports that no block was
            // found.
            if (dateTime == DateTime.MinValue)
            {
                logStream.Write(LogLevelEnum.Fatal, string.Format("Can`t find schedule block for booking with id {0} in schedule {1}", bookingId, currentSchedule.Name));
                return;
            }
            DateTime beginDate = dateTime;
            // The interval runs from the block time to 59 min 59 s later, for example 14:00:00 to
            // 14:59:59.
            DateTime endDate = beginDate.AddMinutes(59).AddSeconds(59);
            IMediaScheduleInterval scheduleInterval = currentSchedule.OpenScheduleInterval(beginDate, endDate);
            if (scheduleInterval == null)
            {
                logStream.Write(LogLevelEnum.Fatal, string.Format("Can`t find schedule item for booking with id {0}", bookingId));
                return;
            }

            IScheduleItem scheduleItem = FindScheduleItem(scheduleInterval, bookingId);
            if (scheduleItem == null)
            {
                logStream.Write(LogLevelEnum.Fatal, string.Format("Can`t find schedule item for booking with id {0}", bookingId));
                return;
            }
            
            DeleteScheduleItem(scheduleInterval, scheduleItem);
        }

        /// <summary>
        /// Maps a login to its setting item's ScheduleKey and looks that schedule up. Null is
        /// returned, and logged, when either step fails.
        /// </summary>
        IMediaSchedule GetCurrentMediaSchedule(string key)
        {
            ObbeVexProxy proxy;
            LORVIROSettingItem setting = null;

            if (_logins.TryGetValue(key, out proxy))
                setting = proxy.SettingItem;

            if (setting == null)
            {
                GetLogStreamByLoginKey(key).Write(LogLevelEnum.Fatal, "Can`t find settings with User login: " + key);
                return null;
            }
            
            var schedule = _ScheduleManager.FindScheduleById(setting.ScheduleKey);
            if (schedule == null)
            {
                proxy.DebugLogStream.Write(LogLevelEnum.Fatal, "Can`t find schedule with id Default");
                return null;
            }
            return schedule;
        }

        /// <summary>
        /// Re-resolves the login from the passed string and takes the recorded block time of the
        /// booking. When there is no recorded time and search_by_id is false, it falls back to the
        /// booking's Date plus Hour, but only for today or later; for example Hour 14 gives 14:00.
        /// Past bookings get null.
        /// </summary>
        IMediaScheduleInterval GetScheduleInterval(Booking booking, string login, bool search_by_id)
        {
            var login_key = GetLoginKey(login);
            var currentSchedule = GetCurrentMediaSchedule(login_key);
            if (currentSchedule == null)
            {
                var logStream = GetLogStreamByLoginKey(login);
                logStream.Write(LogLevelEnum.Fatal, string.Format("Can`t find schedule by key {0}", login_key));
                return null;
            }
            DateTime dateTime = MyDBApi.GetBlockDateTimeByBookingId(currentSchedule.Name, booking.PublicId);
            if ((dateTime == DateTime.MinValue) && (search_by_id == false))
            {
                var today = DateTime.Now;
                if (today.Date <= booking.Date)
                    dateTime = booking.Date.AddHours(booking.Hour);
            }
            
            if (dateTime == DateTime.MinValue)
            {
                var logStream = GetLogStreamByLoginKey(login);
                logStream.Write(LogLevelEnum.Fatal, string.Format("Can`t find schedule block for booking with id {0} in schedule {1}", booking.PublicId, currentSchedule.Name));
                return null;
            }
            DateTime beginDate = dateTime;
            DateTime endDate = beginDate.AddMinutes(59).AddSeconds(59);
            return currentSchedule.OpenScheduleInterval(beginDate, endDate);
        }

        /// <summary>
        /// booking.Block is 1-based and counts only commercial blocks, so Block 2 is the second
        /// commercial block whatever other blocks lie between. Returns null when out of range,
        /// including 0.
        /// </summary>
        IMediaBlock GetMediaBlockByBooking(IMediaScheduleInterval scheduleInterval, Booking booking)
        {
            int commercialBlockNumber = 0;
            foreach (IMediaBlock mediaBlock in scheduleInterval.Blocks)
            {
                if (mediaBlock.Type == BlockTypes.CommercialBlock)
                {
                    commercialBlockNumber++;
                    if (commercialBlockNumber == booking.Block)
                        return mediaBlock;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first schedule item in any block of the interval that carries this LORVIRO
        /// id, or null.
        /// </summary>
        IScheduleItem FindScheduleItem(IMediaScheduleInterval scheduleInterval, string publicId)
        {
            foreach (IMediaBlock mediaBlock in scheduleInterval.Blocks)
            {
                IScheduleItem scheduleItem = mediaBlock.ScheduleItems.Find(x => x.IsSameLorviroId(publicId));
                if (scheduleItem != null)
                    return scheduleItem;
            }
            return null;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the interval does not implement the editor
        /// interface. Each edit is wrapped in its own BeginEdit and EndEdit pair.
        /// </summary>
        void InsertScheduleItem(IMediaScheduleInterval scheduleInterval, IScheduleItem scheduleItem)
        {
            IMediaScheduleIntervalEditor scheduleIntervalEditor = (IMediaScheduleIntervalEditor)scheduleInterval;
            IEditOperation editOperation = scheduleIntervalEditor.BeginEdit(new EditOperationInfo("Create schedule item from booking", string.Empty, "", "FentetorUserName"));
            editOperation.OnCheckOperationState += editOperation_OnCheckOperationState;
            editOperation.InsertScheduleItem(scheduleItem, null, true);
            scheduleIntervalEditor.EndEdit(editOperation);
        }

        void UpdateScheduleItem(IMediaScheduleInterval scheduleInterval, IScheduleItem scheduleItem)
        {
            IMediaScheduleIntervalEditor scheduleIntervalEditor = (IMediaScheduleIntervalEditor)scheduleInterval;
            IEditOperation editOperation = scheduleIntervalEditor.BeginEdit(new EditOperationInfo("Update schedule item from booking", string.Empty, "", "FentetorUserName"));
            editOperation.OnCheckOperationState += editOperation_OnCheckOperationState;
            editOperation.UpdateScheduleItem(scheduleItem);
            scheduleIntervalEditor.EndEdit(editOperation);
        }

        void DeleteScheduleItem(IMediaScheduleInterval scheduleInterval, IScheduleItem scheduleItem)
        {
            IMediaScheduleIntervalEditor scheduleIntervalEditor = (IMediaScheduleIntervalEditor)scheduleInterval;
            IEditOperation editOperation = scheduleIntervalEditor.BeginEdit(new EditOperationInfo("Remove schedule item from booking", string.Empty, "", "FentetorUserName"));
            editOperation.OnCheckOperationState += editOperation_OnCheckOperationState;
            editOperation.RemoveScheduleItem(scheduleItem);
            scheduleIntervalEditor.EndEdit(editOperation);
        }

        void editOperation_OnCheckOperationState(EditOperationState operationState)
        {
        }

        /// <summary>
        /// Queues a database-only action. Info is set directly and no Booking is attached, so no
        /// schedule item is touched.
        /// </summary>
        void _obbeVex_MediaAvailable(object sender, MediaAvailableEventArgs e)
        {
            var key = GetLoginKey(e.Recipient);

            var logStream = GetLogStreamByLoginKey(key);
            logStream.Write(LogLevelEnum.Info, string.Format("LORVIRO service got MediaAvailable event with operation GUID {0}: MediaInfo {1} from {2}", e.EventId, NetHelpers.ObjectToStringExpander.Expand(e.Info), e.Sender));

            var item = new MediaInfoQueueItem
            {
                Info = e.Info,
                Actions = ActionAfterDownload.CreateOrUpdateDBItem,
                ConfirmedGuid = new ConfirmedGuid
                {
                    LoginKey = key,
                    OperationToCofirmed = e.EventId
                }
            };
            AddInfoToQueue(item);
        }

        /// <summary>
        /// A booking without MediaInfo is confirmed straight away. One with a GUID is queued to
        /// update the database item and an existing schedule item. One without a GUID is written at
        /// once and then confirmed.
        /// </summary>
        void _obbeVex_MediaExchangeRequested(object sender, MediaExchangeRequestedEventArgs e)
        {
            Booking booking = e.Booking;
            var key = GetLoginKey(e.Recipient);
            var logStream = GetLogStreamByLoginKey(key);
            logStream.Write(LogLevelEnum.Info, string.Format("LORVIRO service got MediaExchange event with operation GUID {0}: Booking.PublicId={1} Booking.MediaInfo.Guid={2} from {3}", e.EventId, booking.PublicId, (booking.MediaInfo != null) ? booking.MediaInfo.GUId.GetValueOrDefault().ToString() : "null", e.Sender));
            MediaInfo info = booking.MediaInfo;
            if (info == null)
            {
                AddConfirmedToQueue(new ConfirmedGuid { LoginKey = key, OperationToCofirmed = e.EventId });
                return;
            }
            if (info.GUId.HasValue)
            {
                var item = new MediaInfoQueueItem
                {
                    Booking = booking,
                    Actions = ActionAfterDownload.CreateOrUpdateDBItem | ActionAfterDownload.OnlyUpdateScheduleItem ,
                    ConfirmedGuid = new ConfirmedGuid
                    {
                        LoginKey = key,
                        OperationToCofirmed = e.EventId
                    }
                };
                AddInfoToQueue(item);
            }
            else
            {
                logStream.Write(LogLevelEnum.Info, "File does not have GUID - create ScheduleItem and DBItem without file");
                UpdateDBItem(info, logStream);
                // The raw recipient is passed here; GetScheduleInterval turns it into a login key
                // itself.
                UpdateScheduleItem(booking, ActionAfterDownload.Undefined, e.Recipient);
                AddConfirmedToQueue(new ConfirmedGuid
                {
                    LoginKey = key,
                    OperationToCofirmed = e.EventId
                });
            }
        }

        /// <summary>
        /// Marks the proxy that raised the event as Error, found by reference equality with the
        /// sender. No reconnection is attempted here.
        /// </summary>
        void _obbeVex_ServerConnectionInterrupted(object sender, EventArgs e)
        {
            var adapter = sender as IObbeVex;
            if (adapter == null)
            {
                _MainDebugLogStream.Write(LogLevelEnum.Error, "Could not cast sender to IObbeVex!");
                return;
            }

            ObbeVexProxy proxy = _logins.Values.FirstOrDefault(o => o.ObbeVex == adapter);
            if (proxy == null)
            {
                _MainDebugLogStream.Write(LogLevelEnum.Error, string.Format("Could not found IObbeVex by reference in logins dictinary!"));
                return;
            }

            proxy.SetState(ObbeVexState.Error, null, "_obbeVex_ServerConnectionInterrupted");
        }

        /// <summary>
        /// Sets the flag first so timer callbacks and new confirmations stop. It then cancels the
        /// token and wakes the download thread, stops the timer, and waits up to 5 s for the thread
        /// before disposing the token source and the event. Queued downloads and confirmations are
        /// discarded without being sent.
        /// </summary>
        public override void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            _cts.Cancel();
            _downloadResetEvent.Set();
            _LorviroRequestTimer.Stop();
            _LorviroRequestTimer.Dispose();
            try
            {
                _downloadThread.Join(5000);
            }
            catch (ThreadInterruptedException ex)
            {
                _MainDebugLogStream.WriteException(ex);
            }
            _cts.Dispose();
            _downloadResetEvent.Dispose();
            ConfirmedGuid tempConfirmedGuid;
            while(EventConfirmed.TryDequeue(out tempConfirmedGuid))
            { }
            MediaInfoQueueItem tempMediaInfo;
            while(MediaInfos.TryDequeue(out tempMediaInfo))
            { }
            foreach(var proxy in _logins.Values)
            {
                proxy.Dispose();
            }
            _logins.Clear();
            base.Dispose();
        }

        /// <summary>
        /// Bit flags combined per queue item. A received booking uses 1|2 = 3, a media exchange
        /// uses 1|4 = 5, a media offer uses 1, and protocol requests use 16 on the confirmation
        /// only.
        /// </summary>
        [Flags]
        private enum ActionAfterDownload
        {
            Undefined = 0,
            CreateOrUpdateDBItem = 1,
            CreateOrUpdateSchedule = 2,
            OnlyUpdateScheduleItem = 4,
            DeleteFromSchedule = 8,
            BroadcastingProtocolRequested = 16,
        }

        private class MediaInfoQueueItem
        {
            private Booking _Booking;
            public Booking Booking
            {
                get
                {
                    return _Booking;
                }
                set
                {
                    _Booking = value;
                    // Setting Booking overwrites Info with the booking's MediaInfo, so Booking
                    // must not be null. In an object initializer, an Info assigned after Booking
                    // wins.
                    Info = Booking.MediaInfo;
                }
            }
            public MediaInfo Info;
            public ActionAfterDownload Actions;
            /// <summary>
            /// Number of download attempts before this item is dropped from the queue.
            /// </summary>
            public int RetryCount = 10;
            /// <summary>
            /// The confirmation sent once the item has its file. Its LoginKey also selects the
            /// proxy used for the download.
            /// </summary>
            public ConfirmedGuid ConfirmedGuid;
        }

        private class ConfirmedGuid
        {
            public Guid OperationToCofirmed;
            public string LoginKey;
            /// <summary>
            /// Actions, Bookings and Recipient are filled only for protocol requests. They carry
            /// what CheckBookingsOnAir needs after the event is confirmed.
            /// </summary>
            public ActionAfterDownload Actions;
            public Booking[] Bookings;
            public string Recipient;
        }
    }
}
