using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MatrixTypes;
using Solrovan.Sys;

namespace RouterManualControl
{
    /// <summary>
    /// One matrix (the main or the reserve one) as the panels see it: its state, its pins, and a
    /// manager for each kind of item it stores. Each manager's requests go out through the
    /// matrix protocol with a request id; the reply or error with that id, or the timeout of the
    /// router settings, comes back to the manager that asked.
    /// </summary>
    public class MaxtixControl : IMatrixControl
    {
        /// <summary>
        /// A request the matrix has not answered yet.
        /// </summary>
        private class Request
        {
            public DateTime Sent;
            public IReplyEvent Manager;
            public ICustomItem Item;
        }

        public event MatrixStatusChange OnMatrixStatusChange;
        public event MatrixConfigChange OnMatrixConfigChange;

        private readonly IMatrixControlProtocol protocol;
        private readonly object locker = new object();
        private readonly Dictionary<string, Request> requests = new Dictionary<string, Request>();
        private List<MatrixPin> config = new List<MatrixPin>();
        private bool active;
        private Timer timeoutTimer;

        private readonly CustomItemManager presetManager = new CustomItemManager();
        private readonly CustomItemManager macrosManager = new CustomItemManager();
        private readonly CustomItemManager templateManager = new CustomItemManager();
        private readonly CustomItemManager configManager = new CustomItemManager();
        private readonly CustomItemManager pflManager = new CustomItemManager();
        private readonly ScheduleItemManager scheduleManager = new ScheduleItemManager();
        private readonly MeterManager meterManager = new MeterManager();
        private readonly Dictionary<string, CustomSettingManager> valueManagers = new Dictionary<string, CustomSettingManager>();

        public MaxtixControl(IMatrixControlProtocol protocol)
        {
            this.protocol = protocol;

            foreach (string location in new[] { CustomValueTypeName.Layout, CustomValueTypeName.IndicatorSettings, CustomValueTypeName.MatrixLayout })
                valueManagers.Add(location, new CustomSettingManager(this, new CommonValueLocation(location)));

            presetManager.OnTryLoadItems += entity => Send(presetManager, null, id => protocol.GetPresetsList(id));
            presetManager.OnTrySaveItem += item => SaveItem(presetManager, item,
                (id, i) => protocol.CreatePreset(id, (IItemEvent)i), (id, i) => protocol.UpdatePreset(id, (IItemEvent)i), (id, i) => protocol.RemovePreset(id, (IItemEvent)i));
            presetManager.OnTrySaveItems += list => SaveItems(presetManager, list, (id, removed) => protocol.RemovePresets(id, removed.Cast<IItemEvent>()));
            presetManager.OnExecute += item => Send(presetManager, item, id => protocol.ExecutePreset(id, (IItemEvent)item));

            macrosManager.OnTryLoadItems += entity => Send(macrosManager, null, id => protocol.GetMacrosList(id));
            macrosManager.OnTrySaveItem += item => SaveItem(macrosManager, item,
                (id, i) => protocol.CreateMacros(id, (IItemEvent)i), (id, i) => protocol.UpdateMacros(id, (IItemEvent)i), (id, i) => protocol.RemoveMacros(id, (IItemEvent)i));
            macrosManager.OnTrySaveItems += list => SaveItems(macrosManager, list, (id, removed) => protocol.RemoveMacroses(id, removed.Cast<IItemEvent>()));
            macrosManager.OnExecute += item => Send(macrosManager, item, id => protocol.ExecuteMacros(id, (IItemEvent)item));

            templateManager.OnTryLoadItems += entity => Send(templateManager, null, id => protocol.GetTemplatesList(id));
            templateManager.OnTrySaveItem += item => SaveItem(templateManager, item,
                (id, i) => protocol.CreateTemplate(id, (IDefaultItemEvent)i), (id, i) => protocol.UpdateTemplate(id, (IDefaultItemEvent)i), (id, i) => protocol.RemoveTemplate(id, (IDefaultItemEvent)i));
            templateManager.OnTrySaveItems += list => SaveItems(templateManager, list, (id, removed) => protocol.RemoveTemplates(id, removed.Cast<IDefaultItemEvent>()));

            scheduleManager.OnTryLoadItems += entity => Send(scheduleManager, null, id => protocol.GetSchedule(id, scheduleManager));
            scheduleManager.OnTrySaveItem += item => SaveItem(scheduleManager, item,
                (id, i) => protocol.CreateScheduleModifier(id, (IDefaultItemEvent)i), (id, i) => protocol.UpdateScheduleModifier(id, (IDefaultItemEvent)i), (id, i) => protocol.RemoveScheduleModifier(id, (IDefaultItemEvent)i));

            configManager.OnTryLoadItems += entity => Send(configManager, null, id => protocol.GetConfiguration(id));
            configManager.OnTrySaveItem += item => Send(configManager, item, id => protocol.SetConfiguration(id, (IDefaultItemSaveEvent)item));

            pflManager.OnTryLoadItems += entity => Send(pflManager, null, id => protocol.GetPflList(id));
            pflManager.OnTrySaveItem += item => Send(pflManager, item, id => protocol.SetPfl(id, (IDefaultItemSaveEvent)item));

            meterManager.OnSubscribeItems += entity => Send(meterManager, null,
                id => protocol.SubscribeMeters(id, entity.Items.Collections().GroupBy(item => item.Id).Select(group => group.First()).ToList()));

            protocol.OnHostConnected += () => protocol.GetStatusRequest(NewRequest(null, null));
            protocol.OnHostDisconnected += () => SetActive(false);
            protocol.OnMatrixReplyStatus += status => SetActive(status.Status);
            protocol.OnMatrixReplyConfig += OnMatrixConfig;
            protocol.OnMatrixChanged += OnMatrixConfig;
            protocol.OnMatrixError += OnMatrixError;
            protocol.OnMatrixNormalReplyEvent += OnMatrixNormalReply;

            protocol.OnLoadPresetItems += presetManager.ReplyItemsLoaded;
            protocol.OnLoadMacrosItems += macrosManager.ReplyItemsLoaded;
            protocol.OnLoadTemplatesItems += templateManager.ReplyItemsLoaded;
            protocol.OnLoadScheduleItems += scheduleManager.ReplyItemsLoaded;
            protocol.OnLoadMeterItems += meterManager.ReplyItemsLoaded;
            protocol.OnLoadMatrixSettingsItem += configManager.ReplyItemsLoaded;
            protocol.OnLoadPflItems += pflManager.ReplyItemsLoaded;
            protocol.OnLoadCustomValueItems += OnLoadCustomValueItems;
        }

        #region IMatrixControl: state and switching

        /// <summary>
        /// True while the matrix reports that it works.
        /// </summary>
        public bool IsActive()
        {
            return active;
        }

        /// <summary>
        /// Connects to the event bus and asks the matrix for its state.
        /// </summary>
        public void Activate()
        {
            protocol.Activate();
            lock (locker)
            {
                if (timeoutTimer == null)
                    timeoutTimer = new Timer(CheckTimeouts, null, 1000, 1000);
            }
            protocol.GetStatusRequest(NewRequest(null, null));
        }

        public void Deactivate()
        {
            lock (locker)
            {
                if (timeoutTimer != null)
                    timeoutTimer.Dispose();
                timeoutTimer = null;
                requests.Clear();
            }
            protocol.Deactivate();
            SetActive(false);
        }

        public void SetConnectRequest(ICommutationAction action)
        {
            SetConnectRequest(new List<MatrixMixArgs>
            {
                new MatrixMixArgs { InputPin = action.InputPin, OutputPin = action.OutputPin, Action = action.Action }
            });
        }

        public void SetConnectRequest(List<MatrixMixArgs> mixArgsItems)
        {
            protocol.SetConnectRequest(NewRequest(null, null), mixArgsItems);
        }

        public void GetConfigRequest()
        {
            protocol.GetConfigRequest(NewRequest(null, null));
        }

        public void SetPinState(List<MatrixStateArgs> stateArgsItems)
        {
            protocol.SetPinState(NewRequest(null, null), stateArgsItems);
        }

        #endregion

        #region IMatrixControl: pins

        public List<MatrixPin> GetMatrixConfig()
        {
            lock (locker)
                return new List<MatrixPin>(config);
        }

        public List<MatrixPin> GetInputPins()
        {
            return GetMatrixConfig().FindAll(pin => pin.InputType == InputType.Input);
        }

        public List<MatrixPin> GetOutputPins()
        {
            return GetMatrixConfig().FindAll(pin => pin.InputType == InputType.Output);
        }

        public MatrixPin FindPin(string id, InputType type)
        {
            return GetMatrixConfig().Find(pin => pin.Id == id && pin.InputType == type);
        }

        #endregion

        #region IMatrixControl: managers

        public IMatrixSettings Settings
        {
            get { return protocol.Settings; }
        }

        public ICustomItemManager PresetManager { get { return presetManager; } }
        public ICustomItemManager MacrosManager { get { return macrosManager; } }
        public ICustomItemManager TemplateManager { get { return templateManager; } }
        public IClippedManager ScheduleManager { get { return scheduleManager; } }
        public ISubscribeMeter SubscribeMeter { get { return meterManager; } }
        public ICustomItemManager ConfigManager { get { return configManager; } }
        public ICustomItemManager PflManager { get { return pflManager; } }
        public ICustomItemManager IndicatorLayoutManager { get { return valueManagers[CustomValueTypeName.Layout]; } }
        public ICustomItemManager IndicatorSettingsManager { get { return valueManagers[CustomValueTypeName.IndicatorSettings]; } }
        public ICustomItemManager MatrixLayoutManager { get { return valueManagers[CustomValueTypeName.MatrixLayout]; } }

        #endregion

        #region Stored values (layouts, indicator settings, matrix layouts)

        /// <summary>
        /// Asks for the values stored under the location (CustomSettingManager.LoadItems).
        /// </summary>
        public void GetValuesList(ICommonValueLocation location)
        {
            Send(ValueManager(location.LocationId), null, id => protocol.GetValuesList(id, location));
        }

        /// <summary>
        /// Stores the value, or removes it when its state is Removing.
        /// </summary>
        public void SaveValue(ICustomItem item)
        {
            IReplyEvent manager = ValueManager(((ICommonValueLocation)item).LocationId);
            if (StateOf(item) == ItemState.Removing)
                Send(manager, item, id => protocol.RemoveValue(id, (ICommonValueLocationPath)item));
            else
                Send(manager, item, id => protocol.SetValue(id, (IDefaultItemSaveEvent2)item));
        }

        /// <summary>
        /// The values in the Removing state go in one remove request; the others are stored one
        /// by one.
        /// </summary>
        public void SaveValues(List<ICustomItem> items)
        {
            List<ICustomItem> removed = items.FindAll(item => StateOf(item) == ItemState.Removing);
            if (removed.Count > 0)
                Send(ValueManager(((ICommonValueLocation)removed[0]).LocationId), removed[0],
                    id => protocol.RemoveValues(id, removed.Cast<ICommonValueLocationPath>()));

            foreach (ICustomItem item in items.Where(item => StateOf(item) != ItemState.Removing))
                SaveValue(item);
        }

        private CustomSettingManager ValueManager(string locationId)
        {
            CustomSettingManager manager;
            return valueManagers.TryGetValue(locationId, out manager) ? manager : null;
        }

        /// <summary>
        /// A reply goes to the manager that asked (the tag); a notice to the manager of the
        /// location it names.
        /// </summary>
        private void OnLoadCustomValueItems(object tag, ICustomItemEntity entity)
        {
            IReplyEvent manager = tag as IReplyEvent;
            ICustomItemEntityEx located = entity as ICustomItemEntityEx;
            if (manager == null && located != null && located.Location != null)
                manager = ValueManager(located.Location.LocationId);
            if (manager != null)
                manager.ReplyItemsLoaded(entity);
        }

        #endregion

        #region Requests and replies

        private static ItemState StateOf(ICustomItem item)
        {
            ICustomItemState state = item as ICustomItemState;
            return state != null ? state.State : ItemState.None;
        }

        private string NewRequest(IReplyEvent manager, ICustomItem item)
        {
            string id = Guid.NewGuid().ToString();
            if (manager != null)
                lock (locker)
                    requests[id] = new Request { Sent = DateTime.Now, Manager = manager, Item = item };
            return id;
        }

        private void Send(IReplyEvent manager, ICustomItem item, Action<string> request)
        {
            request(NewRequest(manager, item));
        }

        /// <summary>
        /// Creates, updates or removes the item as its state says; other states send nothing.
        /// </summary>
        private void SaveItem(IReplyEvent manager, ICustomItem item, Action<string, ICustomItem> create, Action<string, ICustomItem> update, Action<string, ICustomItem> remove)
        {
            switch (StateOf(item))
            {
                case ItemState.Creating:
                    Send(manager, item, id => create(id, item));
                    break;
                case ItemState.Updating:
                    Send(manager, item, id => update(id, item));
                    break;
                case ItemState.Removing:
                    Send(manager, item, id => remove(id, item));
                    break;
            }
        }

        /// <summary>
        /// The items in the Removing state go in one request; the others are saved one by one.
        /// </summary>
        private void SaveItems(CustomItemManager manager, List<ICustomItem> items, Action<string, List<ICustomItem>> removeAll)
        {
            List<ICustomItem> removed = items.FindAll(item => StateOf(item) == ItemState.Removing);
            if (removed.Count > 0)
                Send(manager, removed[0], id => removeAll(id, removed));

            foreach (ICustomItem item in items.Where(item => StateOf(item) != ItemState.Removing))
                manager.TrySaveItem(item);
        }

        private Request TakeRequest(string reqId)
        {
            Request request;
            lock (locker)
            {
                if (reqId != null && requests.TryGetValue(reqId, out request))
                {
                    requests.Remove(reqId);
                    return request;
                }
            }
            return null;
        }

        /// <summary>
        /// The answer is in: the request no longer times out. Its manager is the tag that a values
        /// list reply is handed to.
        /// </summary>
        private object OnMatrixNormalReply(string reqId)
        {
            Request request = TakeRequest(reqId);
            return request != null ? request.Manager : null;
        }

        private void OnMatrixError(string reqId, IReplyError error)
        {
            Request request = TakeRequest(reqId);
            if (request != null)
                request.Manager.ReplyError(request.Item, error);
            else
                DebugLog.DoDbgLog("RouterManualControlPlugin", "MSG", string.Format("Matrix \"{0}\" error: {1}", Settings.Name, error.Text), EVT_LOG_TYPE.DL_WARN);
        }

        /// <summary>
        /// Requests older than the router settings' timeout (seconds) are told to their managers
        /// as timed out.
        /// </summary>
        private void CheckTimeouts(object state)
        {
            DateTime limit = DateTime.Now.AddSeconds(-RouterMatrixManager.SettingsManager.Settings.Timeout);
            List<Request> expired = new List<Request>();
            lock (locker)
            {
                foreach (KeyValuePair<string, Request> pair in requests.Where(pair => pair.Value.Sent < limit).ToList())
                {
                    requests.Remove(pair.Key);
                    expired.Add(pair.Value);
                }
            }
            foreach (Request request in expired)
                request.Manager.ReplyTimeout(request.Item);
        }

        #endregion

        #region Matrix state

        private void OnMatrixConfig(IMatrixEntity matrix)
        {
            lock (locker)
                config = new List<MatrixPin>(matrix.Items);
            SetActive(matrix.Status);
            MatrixConfigChange handler = OnMatrixConfigChange;
            if (handler != null)
                handler(this);
        }

        /// <summary>
        /// Tells the change of the matrix state (working or not) once.
        /// </summary>
        private void SetActive(bool value)
        {
            lock (locker)
            {
                if (active == value)
                    return;
                active = value;
            }
            MatrixStatusChange handler = OnMatrixStatusChange;
            if (handler != null)
                handler(new MatrixStatus { Status = value });
        }

        #endregion
    }
}
