/*
 * Sends requests to a router matrix and turns its replies and notifications into typed .NET
 * events. Each request method builds an event through MatrixRequest, which stamps it with a
 * command id and a caller-chosen request id. The method then adds any payload nodes and fires the
 * event through EventManager toward the matrix address held in the settings. Incoming traffic
 * reaches OnEvent once Activate has connected this endpoint and subscribed. OnEvent routes it by
 * event type to OnMatrixReply, OnMatrixNotify or OnMatrixMeterEvent, which pick an Extract helper
 * and raise the matching public event with the parsed entity. Activate and Deactivate share
 * matrixLock and the eventSubscription field, whose null value marks the inactive state.
 */
using Solrovan;
using Solrovan.Events;
using Solrovan.Sys;
using D3API.Common.ValueContainer;
using MatrixTypes;
using System;
using System.Collections.Generic;
using ControlSettings;

namespace RouterManualControl
{
    /// <summary>
    /// Public events are raised from within OnEvent; a handler left null is skipped, so a
    /// notification that arrives while nobody is subscribed is not kept for later.
    /// </summary>
    public class MatrixControlProtocol : IMatrixControlProtocol, IEventEndPoint
    {
        #region events
        /// <summary>
        /// Raised only for a get_status reply; the status is true when the reply's Status value is
        /// non-zero.
        /// </summary>
        public event MatrixStatusEvent OnMatrixReplyStatus;

        /// <summary>
        /// OnMatrixChanged carries a matrix parsed from a matrix-changed notification, and
        /// OnMatrixReplyConfig one parsed from a get_config reply.
        /// </summary>
        public event MatrixConfig OnMatrixChanged;
        public event MatrixConfig OnMatrixReplyConfig;
        /// <summary>
        /// Receives the request id and the reply's error text for a failed request, except one with
        /// error_id 1, which is dropped.
        /// </summary>
        public event MatrixError OnMatrixError;

        /// <summary>
        /// These item events fire both for list replies (EventType.Reply) and for pushed changes
        /// (EventType.Notify); handlers tell them apart through the entity's EventType.
        /// </summary>
        public event CustomItemReplyEvent OnLoadPresetItems;
        public event CustomItemReplyEvent OnLoadMacrosItems;
        public event CustomItemReplyEvent OnLoadTemplatesItems;
        public event CustomItemReplyEvent OnLoadScheduleItems;
        public event CustomItemReplyEvent OnLoadMeterItems;
        /// <summary>
        /// Unlike the other item events, it also passes the tag returned by
        /// OnMatrixNormalReplyEvent for the same reply, or null for notifications.
        /// </summary>
        public event CustomItemReplyEventEx OnLoadCustomValueItems;
        
        public event CustomItemReplyEvent OnLoadMatrixSettingsItem;
        /// <summary>
        /// Fired from pfl_changed notifications only.
        /// </summary>
        public event CustomItemReplyEvent OnLoadPflItems;

        /// <summary>
        /// Raised only when the host named in a HOST_CONNECTED or HOST_DISCONNECTED event equals
        /// the Host of the settings' event address.
        /// </summary>
        public event MatrixEvent OnHostConnected;
        public event MatrixEvent OnHostDisconnected;

        /// <summary>
        /// Called for every successful reply before the command-specific event, including create,
        /// update, remove and execute commands that have no event of their own. Its return value
        /// becomes the tag handed to OnLoadCustomValueItems.
        /// </summary>
        public event MatrixNormalReplyEvent OnMatrixNormalReplyEvent;
        #endregion

        #region commands ids

        /// <summary>
        /// Each request writes its command id into the CommandId value, and the reply echoes that
        /// id back so OnMatrixReply can switch on it.
        /// </summary>
        const string CmdId_GetStatus				= "get_status";
        const string CmdId_GetConfig				= "get_config";
        const string CmdId_SetConnect               = "set_connect";
        const string CmdId_SetPinState              = "set_pin_state";

        /// <summary>
        /// Notification command ids: matrix_data_changed carries child nodes named like the item
        /// containers below, and matrix_schedule_changed carries schedule items.
        /// </summary>
        const string CmdId_MatrixDataChanged        = "matrix_data_changed";
        const string CmdId_MatrixScheduleChanged	= "matrix_schedule_changed";

        //presets
        const string CmdId_CreatePreset				= "create_preset";
        const string CmdId_RemovePresets			= "remove_presets";
        const string CmdId_UpdatePreset				= "update_preset";
        const string CmdId_ExecPreset               = "exec_preset";
        const string CmdId_GetPresetsList           = "get_presets_list";
        /// <summary>
        /// Also used as the container name of each preset node in replies and notifications, which
        /// ExtractPresetItems and OnMatrixNotify match against.
        /// </summary>
        const string CmdId_PresetNotify             = "preset";

        //macros
        const string CmdId_CreateMacro              = "create_macro";
        const string CmdId_RemoveMacros             = "remove_macros";
        const string CmdId_UpdateMacro              = "update_macro";
        const string CmdId_ExecMacro                = "exec_macro";
        const string CmdId_GetMacrosList            = "get_macros_list";
        /// <summary>
        /// Also the container name of each macro node in replies and notifications.
        /// </summary>
        const string CmdId_MacroNotify              = "macro";

        //templates
        const string CmdId_CreateTemplate           = "create_template";
        const string CmdId_RemoveTemplate           = "remove_templates";
        const string CmdId_UpdateTemplate           = "update_template";
        const string CmdId_GetTemplatesList         = "get_templates";
        /// <summary>
        /// Also the container name of each template node in replies and notifications.
        /// </summary>
        const string CmdId_TemplateNotify           = "template";
        const string CmdId_CreateScheduleModifier   = "create_schedule_modifier";
        const string CmdId_RemoveScheduleModifier   = "remove_schedule_modifier";
        const string CmdId_UpdateScheduleModifier   = "update_schedule_modifier";
        const string CmdId_GetScheduleModifierList  = "get_schedule_modifiers";

        /// <summary>
        /// The request carries a schedule_interval node, and the reply's TimeFrom and TimeTo come
        /// back in the same tick form that GetSchedule sends.
        /// </summary>
        const string CmdId_GetSchedule				= "get_schedule";

        const string CmdId_CmnSetValue             = "set_value";
        const string CmdId_CmnRemoveValue          = "remove_value";
        const string CmdId_CmnGetValuesList        = "list_values";
        /// <summary>
        /// Container name of each value node, both in set and remove requests and in list replies
        /// and notifications.
        /// </summary>
        const string CmdId_CmnValueNotify          = "value";

        const string CmdId_GetPflList              = "get_pfl";
        const string CmdId_SetPfl                  = "set_pfl";
        /// <summary>
        /// Notification command id only; PFL changes are not handled as replies.
        /// </summary>
        const string CmdId_PflChangedNotify        = "pfl_changed";

        /// <summary>
        /// get_settings is also matched as a child container name inside matrix_data_changed
        /// notifications.
        /// </summary>
        const string CmdId_GetConfigurationSettings    = "get_settings";
        const string CmdId_SetConfigurationSettings    = "set_settings";

        //meters
        const string CmdId_SubscribeMeters         = "subscribe_meters";

        /// <summary>
        /// Event type of meter events, which OnEvent routes to OnMatrixMeterEvent without reading a
        /// command id.
        /// </summary>
        const string MatrixMeterEventName	= "MTR";

        /// <summary>
        /// Values of the reply's res field; only error is tested, and any other value is handled as
        /// success.
        /// </summary>
        const string ResultTypeOk					= "ok";
        const string ResultTypeError				= "error";

        /// <summary>
        /// Host events are subscribed without a module or host filter, so OnEvent compares the
        /// HOST_NAME value itself.
        /// </summary>
        const string HostConnectedEvent         = "HOST_CONNECTED";
        const string HostDisconnectedEvent      = "HOST_DISCONNECTED";
        const string HostName                   = "HOST_NAME";


        #endregion

        #region instance variables

        /// <summary>
        /// Null while inactive; Activate sets it and Deactivate clears it, so it also serves as the
        /// activation flag.
        /// </summary>
        IEventServerConnection eventSubscription = null;
        IMatrixSettings matrixSettings;

        #endregion
        #region instance variables Lock

        /// <summary>
        /// Guards only Activate and Deactivate; the request methods and OnEvent run without it.
        /// </summary>
        object matrixLock = new object();

        #endregion

        /// <summary>
        /// Only the reference is stored and read again on each use, so Name and Address are read at
        /// each request rather than once here.
        /// </summary>
        public MatrixControlProtocol(IMatrixSettings settings)
        {
            matrixSettings = settings;
        }

        #region IMatrixControlProtocol Members

        /// <summary>
        /// Not thread safe
        /// </summary>
        public IMatrixSettings Settings { get { return matrixSettings; } }

        /// <summary>
        /// Activate implementation.
        /// </summary>
        public void Activate()
        {
            // Holding the lock makes a concurrent second Activate see the subscription set by the
            // first and return.
            lock (matrixLock)
            {
                if (eventSubscription != null)
                {
                    // already activated
                    return;
                }

                // The thread name embeds the matrix name; for example, a matrix named Studio gives
                // MatrixControlProtocolThread_Studio.
                string eventThreadName = string.Format("MatrixControlProtocolThread_{0}", matrixSettings.Name);
                // Connects before subscribing, because ReSubscribeEvents calls methods on
                // eventSubscription and needs it set.
                eventSubscription = EventManager.Connect(this, eventThreadName);

                // subscribe events
                ReSubscribeEvents();
            }
        }

        /// <summary>
        /// Deactivate implementation.
        /// </summary>
        public void Deactivate()
        {
            lock (matrixLock)
            {
                if (eventSubscription == null)
                {
                    return;
                }

                // unsubscribe events
                eventSubscription.UnSubscribe();
                // Unsubscribes before disconnecting, then clears the field so that a later
                // Activate connects afresh.
                eventSubscription.Disconnect();
                eventSubscription = null;
            }
        }

        /// <summary>
        /// Re subscribe events.
        /// </summary>
        private void ReSubscribeEvents()
        {
           // With no address, the endpoint stays connected but subscribes to nothing, and only a
           // debug log message records why.
           if (string.IsNullOrEmpty(matrixSettings.Address))
		   {
			   DebugLog.DoDbgLog("RouterManualControlPlugin", "MSG", string.Format("Event address for matrix \"{0}\" was not specified", matrixSettings.Name), EVT_LOG_TYPE.DL_TEXT);
			   return;
		   }

            // Drops existing subscriptions first, then subscribes to matrix notifications filtered
            // by the event address module and host, plus the two host events.
            eventSubscription.UnSubscribe();

            // Reply/Notify
            eventSubscription.Subscribe(MatrixProtocolEvents.MatrixNotifyEvent, null, matrixSettings.EvtAddress.Module, matrixSettings.EvtAddress.Host);

            // host connected/disconnected
            eventSubscription.Subscribe(HostConnectedEvent, null, null);
            eventSubscription.Subscribe(HostDisconnectedEvent, null, null);
        }

        #endregion

        #region IEventEndPoint Members

        /// <summary>
        /// Used both as the endpoint name and as the Sender of every outgoing request.
        /// </summary>
        public string EventEndPointName
        {
            get { return this.matrixSettings.Name; }
        }

        /// <summary>
        /// Approve to exchange the event(s) through the event manager.
        /// </summary>
        /// <param name="evt">The event, passed through with event queue</param>
        public bool OnAcceptEvent(IEvent evt)
        {
            // Every event is accepted; filtering happens in OnEvent.
            return true;
        }

        /// <summary>
        /// Process the event.
        /// </summary>
        public IEvent OnEvent(IEvent evt)
        {
            // Ignores events whose sender is this endpoint's own name, such as the requests this
            // class fires itself.
            if (evt.Sender == EventEndPointName)
            { return null; }

            if ((evt.Type == HostConnectedEvent) && (OnHostConnected != null))
            {
                // A missing HOST_NAME loads as an empty string, which matches only an event
                // address whose Host is also empty.
                string sHost = VCLoader.Load(evt, HostName, "");
                if ((matrixSettings.EvtAddress != null) && (matrixSettings.EvtAddress.Host==sHost))
                {
                    OnHostConnected();
                }
            }

            if ((evt.Type == HostDisconnectedEvent) && (OnHostDisconnected != null))
            {
                string sHost = VCLoader.Load(evt, HostName, "");
                if ((matrixSettings.EvtAddress != null) && (matrixSettings.EvtAddress.Host == sHost))
                {
                    OnHostDisconnected();
                }
            }

            // Replies, notifications and meter events go to their own dispatchers; the return
            // value is always null.
            if (evt.Type == MatrixProtocolEvents.MatrixReplyEvent)
            { OnMatrixReply(evt); }

            if (evt.Type == MatrixProtocolEvents.MatrixNotifyEvent)
            { OnMatrixNotify(evt); }

            if (evt.Type == MatrixMeterEventName)
            { OnMatrixMeterEvent(evt); }
            
            return null;
        }

        /// <summary>
        /// Any non-zero Status counts as true: a value of 2 gives true, and a missing value loads
        /// as 0 and gives false.
        /// </summary>
        IMatrixStatus ExtractStatus(IEvent evt, EventType eventType)
        {
            IMatrixStatus status = new MatrixStatus();

            int nStatus = VCLoader.Load(evt, "Status", 0);
            status.Status = nStatus != 0;

            return status;
        }


        /// <summary>
        /// Matrix.Load reads the whole event, so the same parser serves get_config replies and
        /// matrix-changed notifications.
        /// </summary>
        IMatrixEntity ExtractMatrixConfig(IEvent evt, EventType eventType)
        {
            IMatrixEntity matrix = new Matrix();

            matrix.Load(evt);

            return matrix;
        }

        #endregion
        #region IMatrixControlProtocol Members

        /// <summary>
        /// Every outgoing request starts here. The settings' Address becomes the receiver, and
        /// reqId is sent so the reply can be tied back to the caller through
        /// OnMatrixNormalReplyEvent and OnMatrixError.
        /// </summary>
        IEvent MatrixRequest(string cmdId, string reqId)
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Sender = this.EventEndPointName;
            evt.Type = MatrixTypes.MatrixProtocolEvents.MatrixRequestEvent;
            evt.Receiver = matrixSettings.Address;
            evt.SetValue(MatrixTypes.MatrixProtocolValue.CommandId, cmdId);
            evt.SetValue(MatrixTypes.MatrixProtocolValue.RequestId, reqId);
            return evt;
        }

        /// <summary>
        /// Returns as soon as the request is fired; the status arrives later through
        /// OnMatrixReplyStatus, matched by the get_status command id.
        /// </summary>
        public void GetStatusRequest(string reqId)
        {
            IEvent evt = MatrixRequest(CmdId_GetStatus, reqId);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// The configuration arrives later through OnMatrixReplyConfig.
        /// </summary>
        public void GetConfigRequest(string reqId)
        {
            IEvent evt = MatrixRequest(CmdId_GetConfig, reqId);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Adds one mix_args child node per item in list order; an empty list still fires a
        /// set_connect request with no nodes.
        /// </summary>
        public void SetConnectRequest(string reqId, List<MatrixMixArgs> mixArgsItems)
        {
            IEvent evt = MatrixRequest(CmdId_SetConnect, reqId);

            IValueContainer valueNode;

            foreach (MatrixMixArgs item in mixArgsItems)
            {
                valueNode = evt.CreateNode("mix_args", "");
                // A null InputPin is sent as an empty id, while OutputPin has no null check and
                // must be set.
                valueNode.SetValue("InputPinId", item.InputPin != null ? item.InputPin.Id : "");
                valueNode.SetValue("OutputPinId", item.OutputPin.Id);
                // The Action value is sent as its integer form.
                valueNode.SetValue("Action", Convert.ToInt32(item.Action));
                valueNode.SetValue("CurrentGainLevel", item.CurrentGainLevel);
            }
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Sends one state_args node per item; a null MatrixPin becomes an empty Id, and ActionBits
        /// travel as an integer named ActionMask.
        /// </summary>
        public void SetPinState(string reqId, List<MatrixStateArgs> stateArgsItems)
        {
            IEvent evt = MatrixRequest(CmdId_SetPinState, reqId);

            IValueContainer valueNode;

            foreach (MatrixStateArgs item in stateArgsItems)
            {
                valueNode = evt.CreateNode("state_args", "");
                valueNode.SetValue("Id", item.MatrixPin!=null?item.MatrixPin.Id:"");                
                valueNode.SetValue("ActionMask", Convert.ToInt32(item.ActionBits));
            }
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Builds an entity from every child node named preset and skips all others; an event
        /// without such nodes yields an entity with no items.
        /// </summary>
        ICustomItemEntity ExtractPresetItems(IEvent evt, EventType eventType)
        {
            ICustomItemEntity customItemEntity = new CustomItemEntity();
            customItemEntity.EventType = eventType;

            IPresetItem item;
            foreach (IValueContainer node in evt)
            {
                if (node.ContainerName != CmdId_PresetNotify)
                {
                    continue;
                }

                item = new PresetItem();
                item.Load(node);

                customItemEntity.Items.Add(item);
            }

            return customItemEntity;
        }

        /// <summary>
        /// Create and update differ only in command id; the item writes its own fields into the
        /// event through Save.
        /// </summary>
        public void CreatePreset(string reqId, IItemEvent itemEvent)
        {
            IEvent evt = MatrixRequest(CmdId_CreatePreset, reqId);
            itemEvent.Save(evt);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// The single-item remove shares the remove_presets command with RemovePresets; both set
        /// exclude_from_macros to 1 before the item writes its removal data.
        /// </summary>
        public void RemovePreset(string reqId, IItemEvent itemEvent)
        {
            IEvent evt = MatrixRequest(CmdId_RemovePresets, reqId);

            evt.SetValue("exclude_from_macros", 1);            
            itemEvent.Remove(evt);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// All items go into one request, so the matrix receives one remove_presets call under a
        /// single reqId.
        /// </summary>
        public void RemovePresets(string reqId, IEnumerable<IItemEvent> itemEvents)
        {
            IEvent evt = MatrixRequest(CmdId_RemovePresets, reqId);
            evt.SetValue("exclude_from_macros", 1);            
            foreach (IItemEvent itemEvent in itemEvents)
            {
                itemEvent.Remove(evt);
            }
            EventManager.FireEvent(evt);
        }

        public void UpdatePreset(string reqId, IItemEvent itemEvent)
        {
            IEvent evt = MatrixRequest(CmdId_UpdatePreset, reqId);
            itemEvent.Save(evt);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// The item writes its own execution payload through IItemEvent.Execute; this method only
        /// supplies the command.
        /// </summary>
        public void ExecutePreset(string reqId, IItemEvent itemEvent)
        {
            IEvent evt = MatrixRequest(CmdId_ExecPreset, reqId);
            itemEvent.Execute(evt);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// The list arrives later through OnLoadPresetItems with EventType.Reply.
        /// </summary>
        public void GetPresetsList(string reqId)
        {
            IEvent evt = MatrixRequest(CmdId_GetPresetsList, reqId);
            EventManager.FireEvent(evt);
        }

        #endregion

        /// <summary>
        /// Uses the same scan as ExtractPresetItems but keeps only child nodes named macro.
        /// </summary>
        ICustomItemEntity ExtractMacrosItems(IEvent evt, EventType eventType)
        {
            ICustomItemEntity customItemEntity = new CustomItemEntity();
            customItemEntity.EventType = eventType;

            MacrosItem item;
            foreach (IValueContainer node in evt)
            {
                if (node.ContainerName != CmdId_MacroNotify)
                {
                    continue;
                }

                item = new MacrosItem();
                item.Load(node);

                customItemEntity.Items.Add(item);
            }

            return customItemEntity;
        }

        public void CreateMacros(string reqId, IItemEvent itemEvent)
        {
            IEvent evt = MatrixRequest(CmdId_CreateMacro, reqId);
            itemEvent.Save(evt);
            EventManager.FireEvent(evt);
        }

        public void RemoveMacros(string reqId, IItemEvent itemEvent)
        {
            IEvent evt = MatrixRequest(CmdId_RemoveMacros, reqId);
            itemEvent.Remove(evt);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Unlike preset removal, macro removal sets no exclude_from_macros value.
        /// </summary>
        public void RemoveMacroses(string reqId, IEnumerable<IItemEvent> itemEvents)
        {
            IEvent evt = MatrixRequest(CmdId_RemoveMacros, reqId);
            foreach (IItemEvent itemEvent in itemEvents)
            {
                itemEvent.Remove(evt);
            }
            EventManager.FireEvent(evt);
        }

        public void UpdateMacros(string reqId, IItemEvent itemEvent)
        {
            IEvent evt = MatrixRequest(CmdId_UpdateMacro, reqId);
            itemEvent.Save(evt);
            EventManager.FireEvent(evt);
        }

        public void ExecuteMacros(string reqId, IItemEvent itemEvent)
        {
            IEvent evt = MatrixRequest(CmdId_ExecMacro, reqId);
            itemEvent.Execute(evt);
            EventManager.FireEvent(evt);
        }

        public void GetMacrosList(string reqId)
        {
            IEvent evt = MatrixRequest(CmdId_GetMacrosList, reqId);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// All template and schedule-modifier requests, removals included, let the item write
        /// itself into the event with Save, whatever the command.
        /// </summary>
        public void CreateTemplate(string reqId, IDefaultItemEvent item)
        {
            IEvent evt = MatrixRequest(CmdId_CreateTemplate, reqId);
            item.Save(evt);
            EventManager.FireEvent(evt);
        }

        public void RemoveTemplate(string reqId, IDefaultItemEvent item)
        {
            IEvent evt = MatrixRequest(CmdId_RemoveTemplate, reqId);
            item.Save(evt);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Every item saves into the same request, so a list of templates goes out as one
        /// remove_templates call.
        /// </summary>
        public void RemoveTemplates(string reqId, IEnumerable<IDefaultItemEvent> items)
        {
            IEvent evt = MatrixRequest(CmdId_RemoveTemplate, reqId);
            foreach (IDefaultItemEvent item in items)
            {
                item.Save(evt);
            }
            EventManager.FireEvent(evt);
        }

        public void UpdateTemplate(string reqId, IDefaultItemEvent item)
        {
            IEvent evt = MatrixRequest(CmdId_UpdateTemplate, reqId);
            item.Save(evt);
            EventManager.FireEvent(evt);
        }

        public void GetTemplatesList(string reqId)
        {
            IEvent evt = MatrixRequest(CmdId_GetTemplatesList, reqId);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Keeps only child nodes named template and parses each one as a ScheduleTemplate.
        /// </summary>
        ICustomItemEntity ExtractTemplatesItems(IEvent evt, EventType eventType)
        {
            ICustomItemEntity customItemEntity = new CustomItemEntity();
            customItemEntity.EventType = eventType;

            IScheduleTemplate item;
            foreach (IValueContainer node in evt)
            {
                if (node.ContainerName != CmdId_TemplateNotify)
                {
                    continue;
                }

                item = new ScheduleTemplate();
                item.Load(node);

                customItemEntity.Items.Add(item);
            }

            return customItemEntity;
        }

        public void CreateScheduleModifier(string reqId, IDefaultItemEvent item)
        {
            IEvent evt = MatrixRequest(CmdId_CreateScheduleModifier, reqId);
            item.Save(evt);
            EventManager.FireEvent(evt);
        }

        public void UpdateScheduleModifier(string reqId, IDefaultItemEvent item)
        {
            IEvent evt = MatrixRequest(CmdId_UpdateScheduleModifier, reqId);
            item.Save(evt);
            EventManager.FireEvent(evt);
        }

        public void RemoveScheduleModifier(string reqId, IDefaultItemEvent item)
        {
            IEvent evt = MatrixRequest(CmdId_RemoveScheduleModifier, reqId);
            item.Save(evt);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Begin and End are converted from DateTime ticks with Converter before sending;
        /// ExtractScheduleItems applies the reverse conversion to the reply's TimeFrom and TimeTo.
        /// </summary>
        public void GetSchedule(string reqId, IScheduleBase schedule)
        {
            IEvent evt = MatrixRequest(CmdId_GetSchedule, reqId);
            IValueContainer scheduleNode = evt.CreateNode("schedule_interval", "");
            scheduleNode.SetValue("StartTime", Converter.FromTicksToFileTimeTicks(schedule.Begin.Ticks));
            scheduleNode.SetValue("EndTime", Converter.FromTicksToFileTimeTicks(schedule.End.Ticks));

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Serves both get_schedule replies and matrix_schedule_changed notifications.
        /// </summary>
        ICustomItemEntity ExtractScheduleItems(IEvent evt, EventType eventType)
        {
            ICustomItemEntity customItemEntity = new CustomItemEntity();
            customItemEntity.EventType = eventType;

            // times
            long? timeFrom = (long?)evt.GetValue("TimeFrom");
            // The casts expect each value to be a boxed long or absent. A zero or missing time is
            // left out of CustomParams, so handlers must check for the key before reading it.
            long? timeTo = (long?)evt.GetValue("TimeTo");

            if (timeFrom.HasValue && (timeFrom.Value != 0))
            {
                customItemEntity.CustomParams.Add("TimeFrom", Converter.FromFileTimeTicksToTicks(timeFrom.Value));
            }

            if (timeTo.HasValue && (timeTo.Value != 0))
            {
                customItemEntity.CustomParams.Add("TimeTo", Converter.FromFileTimeTicksToTicks(timeTo.Value));
            }

            // items
            IScheduleItem item;
            foreach (IValueContainer node in evt)
            {
                // Only children named schedule_item become items; other nodes in the same event
                // are skipped.
                if (node.ContainerName != "schedule_item")
                {
                    continue;
                }

                item = new ScheduleItem();
                item.Load(node);

                customItemEntity.Items.Add(item);
            }

            return customItemEntity;
        }

        /// <summary>
        /// Each item's Id goes into its own pin node, and all of them go out in one
        /// subscribe_meters request.
        /// </summary>
        public void SubscribeMeters(string reqId, List<ICustomItem> items)
        {
            IEvent evt = MatrixRequest(CmdId_SubscribeMeters, reqId);

            IValueContainer valueNode;

            foreach (ICustomItem item in items)
            {
                valueNode = evt.CreateNode("pin", "");
                valueNode.SetValue("Id", item.Id);
            }

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Unlike the other extractors, this one has no container-name filter: every child node of
        /// a meter event is parsed as a MeterItem.
        /// </summary>
        ICustomItemEntity ExtractMeterItems(IEvent evt, EventType eventType)
        {
            ICustomItemEntity customItemEntity = new CustomItemEntity();
            customItemEntity.EventType = eventType;

            IMeterItem item;
            foreach (IValueContainer node in evt)
            {
                item = new MeterItem();
                item.Load(node);

                customItemEntity.Items.Add(item);
            }

            return customItemEntity;
        }

        /// <summary>
        /// The item saves into a value child node rather than the event root, matching the node
        /// name that ExtractValuesItems looks for.
        /// </summary>
        public void SetValue(string reqId, IDefaultItemSaveEvent2 item)
        
        {
            IEvent evt = MatrixRequest(CmdId_CmnSetValue, reqId);
            IValueContainer valueNode = evt.CreateNode(CmdId_CmnValueNotify, "");
            item.Save(valueNode);

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Only the location path is sent, as the Id of a single value node.
        /// </summary>
        public void RemoveValue(string reqId, ICommonValueLocationPath commonValue)
        {
            IEvent evt = MatrixRequest(CmdId_CmnRemoveValue, reqId);
            IValueContainer valueNode = evt.CreateNode(CmdId_CmnValueNotify, "");
            valueNode.SetValue("Id", commonValue.LocationPath);

            EventManager.FireEvent(evt);
        }

        public void RemoveValues(string reqId, IEnumerable<ICommonValueLocationPath> commonValues)
        {
            IEvent evt = MatrixRequest(CmdId_CmnRemoveValue, reqId);

            IValueContainer valueNode;

            foreach (ICommonValueLocationPath item in commonValues)
            {
                valueNode = evt.CreateNode(CmdId_CmnValueNotify, "");
                valueNode.SetValue("Id", item.LocationPath);
            }

            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// An update is sent as the same set_value request as SetValue.
        /// </summary>
        public void UpdateValue(string reqId, IDefaultItemSaveEvent2 item)
        {
            SetValue(reqId, item);
        }

        /// <summary>
        /// The location id is written on the event root, not in a value node.
        /// </summary>
        public void GetValuesList(string reqId, ICommonValueLocation commonValue)
        {
            IEvent evt = MatrixRequest(CmdId_CmnGetValuesList, reqId);
            evt.SetValue("Id", commonValue.LocationId);
 
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Chooses the item type from the Id path prefix, which is the Layout, IndicatorSettings or
        /// MatrixLayout name followed by a backslash. For example, if the Layout name were L, an Id
        /// of L\main matches at index 0 and yields a LayoutItem, while x\L\main matches none and is
        /// skipped.
        /// </summary>
        ICustomItemEntity ExtractValuesItems(IEvent evt, EventType eventType)
        {
            ICustomItemEntityEx customItemEntity = new CustomItemEntityEx();
            customItemEntity.EventType = eventType;

            string locationPath;
            IDefaultItemLoadEvent item;

            ICustomItem customItem;

            foreach (IValueContainer valueEvent in evt)
            {
                if (valueEvent.ContainerName != CmdId_CmnValueNotify)
                {
                    continue;
                }

                locationPath = VCLoader.Load(valueEvent, "Id", "");
                item = null;

                if (locationPath.IndexOf(string.Format(@"{0}\", CustomValueTypeName.Layout)) == 0)
                {
                    item = new LayoutItem();
                    // Location is overwritten by each recognized node, so a mixed list ends up
                    // with the location of the last recognized node.
                    customItemEntity.Location = new CommonValueLocation(CustomValueTypeName.Layout);
                }
                else if (locationPath.IndexOf(string.Format(@"{0}\", CustomValueTypeName.IndicatorSettings)) == 0)
                {
                    item = new CommonIndicatorSettings();
                    customItemEntity.Location = new CommonValueLocation(CustomValueTypeName.IndicatorSettings);
                } 
                else if (locationPath.IndexOf(string.Format(@"{0}\", CustomValueTypeName.MatrixLayout)) == 0)
                {
                    item = new MatrixLayoutItem();
                    customItemEntity.Location = new CommonValueLocation(CustomValueTypeName.MatrixLayout);
                }

                // Nodes with any other prefix are dropped without notice.
                if (item != null)
                {
                    item.Load(valueEvent);

                    customItem = item as ICustomItem;
                    // Each of the three item types has to implement ICustomItem, or the whole
                    // extraction throws.
                    if (customItem == null)
                        throw new Solrovan.FentetorAssException("ICustomItem could not be null");

                    customItemEntity.Items.Add(customItem);
                }
            }

            return customItemEntity;
        }

        public void GetConfiguration(string reqId)
        {
            var evt = MatrixRequest(CmdId_GetConfigurationSettings, reqId);
            EventManager.FireEvent(evt);
        }

        public void SetConfiguration(string reqId, IDefaultItemSaveEvent item)
        {
            var evt = MatrixRequest(CmdId_SetConfigurationSettings, reqId);
            item.Save(evt);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// The whole event is loaded into one MatrixConfiguration, so the entity always holds
        /// exactly one item.
        /// </summary>
        ICustomItemEntity ExtractMatrixSettingsItem(IEvent evt, EventType eventType)
        {
            ICustomItemEntity customItemEntity = new CustomItemEntity();
            customItemEntity.EventType = eventType;
            IMatrixConfiguration item = new MatrixConfiguration();
            item.Load(evt);
            customItemEntity.Items.Add(item);
            return customItemEntity;
        }

        /// <summary>
        /// A get_pfl reply has no case in OnMatrixReply, so only OnMatrixNormalReplyEvent or
        /// OnMatrixError see it.
        /// </summary>
        public void GetPflList(string reqId)
        {
            var evt = MatrixRequest(CmdId_GetPflList, reqId);
            EventManager.FireEvent(evt);
        }

        public void SetPfl(string reqId, IDefaultItemSaveEvent item)
        {
            var evt = MatrixRequest(CmdId_SetPfl, reqId);
            item.Save(evt);
            EventManager.FireEvent(evt);
        }

        /// <summary>
        /// Reads the current PFL from the shared RouterMatrixManager settings for each pfl node;
        /// with no settings or no current PFL, nothing is added.
        /// </summary>
        ICustomItemEntity ExtractPflItems(IEvent evt, EventType eventType)
        {
            ICustomItemEntity customItemEntity = new CustomItemEntity();
            customItemEntity.EventType = eventType;
            foreach (IValueContainer node in evt)
            {
                if (node.ContainerName!="pfl")
                {
                    continue;
                }
                IRouterControlSettings settings = RouterMatrixManager.SettingsManager.Settings;
                if (settings == null)
                    continue;
                IPflItem pfl = settings.CurrentPfl;
                if (pfl == null)
                    continue;
                IPflItem item = new PflItem();
                item.Load(node);
                // Only entries for the same destination pin as the current PFL are passed on; for
                // example, with a current PFL on pin 7, a pfl node for pin 7 is kept and one for
                // pin 3 is dropped.
                if (item.DstPin.Id != pfl.DstPin.Id)
                    continue;
                customItemEntity.Items.Add(item);
            }
            return customItemEntity;
        }

        /// <summary>
        /// The reply's command id decides which event fires. Commands without a case, such as
        /// create, update, remove, execute and get_pfl, reach callers only through
        /// OnMatrixNormalReplyEvent or OnMatrixError.
        /// </summary>
        void OnMatrixReply(IEvent evt)
        {
            string cmdId = Convert.ToString(evt.GetValue(MatrixProtocolValue.CommandId));
            string reqId = Convert.ToString(evt.GetValue(MatrixProtocolValue.RequestId));

            string resp = Convert.ToString(evt.GetValue("res"));

            // Any other res value, including a missing one, continues as success.
            if (resp == ResultTypeError)
            {
                int errId = VCLoader.Load(evt, "error_id", 0);
                // An error with error_id 1 returns without raising OnMatrixError or any other
                // event.
                if (errId == 1)
                {
                    return;
                }
                        
                // The error text is read from the value named error.
                string err = Convert.ToString(evt.GetValue(ResultTypeError));
                
                if (OnMatrixError != null)
                {
                    IReplyError replyError = new ReplyError(err);
                    OnMatrixError(reqId, replyError);
                }

                return;
            }

            Object handlerTag=null;
            // Runs before the switch so that its tag is available to the values-list case.
            if (OnMatrixNormalReplyEvent != null)
            {
                handlerTag=OnMatrixNormalReplyEvent(reqId);
            }
            
            switch (cmdId)
            {
                case CmdId_GetStatus:
                    if (OnMatrixReplyStatus != null)
                    { OnMatrixReplyStatus(ExtractStatus(evt, EventType.Reply)); }
                    break;

                case CmdId_GetConfig:
                    if (OnMatrixReplyConfig != null)
                    { OnMatrixReplyConfig(ExtractMatrixConfig(evt, EventType.Reply)); }
                    break;

                case CmdId_GetPresetsList:
                    if (OnLoadPresetItems != null)
                    { OnLoadPresetItems(ExtractPresetItems(evt, EventType.Reply)); }
                    break;

                case CmdId_GetMacrosList:
                    if (OnLoadMacrosItems != null)
                    { OnLoadMacrosItems(ExtractMacrosItems(evt, EventType.Reply)); }
                    break;

                case CmdId_GetTemplatesList:
                    if (OnLoadTemplatesItems != null)
                    { OnLoadTemplatesItems(ExtractTemplatesItems(evt, EventType.Reply)); }
                    break;

                case CmdId_GetSchedule:
                    if (OnLoadScheduleItems != null)
                    { OnLoadScheduleItems(ExtractScheduleItems(evt, EventType.Reply)); }
                    break;

                case CmdId_CmnGetValuesList:
                    if (OnLoadCustomValueItems != null)
                    {  OnLoadCustomValueItems(handlerTag, ExtractValuesItems(evt, EventType.Reply)); }
                    break;

                case CmdId_GetConfigurationSettings:
                    if (OnLoadMatrixSettingsItem != null)
                    { OnLoadMatrixSettingsItem(ExtractMatrixSettingsItem(evt, EventType.Reply)); }
                    break;

            }
        }

        /// <summary>
        /// Notifications carry no request id, so the entities extracted here are marked
        /// EventType.Notify.
        /// </summary>
        void OnMatrixNotify(IEvent evt)
        {

            string cmdId = Convert.ToString(evt.GetValue(MatrixProtocolValue.CommandId));

            // The matrix-changed id comes from MatrixProtocolCmd rather than from the local
            // constants.
            if (cmdId == MatrixProtocolCmd.MatrixChangedCmd)
            {
                if (OnMatrixChanged != null)
                {
                    OnMatrixChanged(ExtractMatrixConfig(evt, EventType.Notify));
                };
            }
            else if (cmdId == CmdId_MatrixDataChanged)
            {
                // The handler fires once for each matching child node, and each call extracts
                // every node of that kind from the whole event again.
                foreach (IValueContainer valueEvent in evt)
                {
                    if (valueEvent.ContainerName == CmdId_PresetNotify)
                    {
                        if (OnLoadPresetItems != null)
                        {
                            OnLoadPresetItems(ExtractPresetItems(evt, EventType.Notify));
                        }
                    }
                    else if (valueEvent.ContainerName == CmdId_MacroNotify)
                    {
                        if (OnLoadMacrosItems != null)
                        {
                            OnLoadMacrosItems(ExtractMacrosItems(evt, EventType.Notify));
                        }
                    }
                    else if (valueEvent.ContainerName == CmdId_TemplateNotify)
                    {
                        if (OnLoadTemplatesItems != null)
                        {
                            OnLoadTemplatesItems(ExtractTemplatesItems(evt, EventType.Notify));
                        }
                    }
                    else if (valueEvent.ContainerName == CmdId_CmnValueNotify)
                    {
                        if (OnLoadCustomValueItems != null)
                        {
                            // Notifications pass a null tag, because no reply handler was
                            // consulted.
                            OnLoadCustomValueItems(null, ExtractValuesItems(evt, EventType.Notify));
                        }
                    }
                    else if (valueEvent.ContainerName == CmdId_GetConfigurationSettings)
                    {
                        if (OnLoadMatrixSettingsItem != null)
                        {
                            OnLoadMatrixSettingsItem(ExtractMatrixSettingsItem(evt, EventType.Notify));
                        }
                    }
                }
            }
            else if (cmdId == CmdId_MatrixScheduleChanged)
            {
                if (OnLoadScheduleItems != null)
                {
                    OnLoadScheduleItems(ExtractScheduleItems(evt, EventType.Notify));
                }
            }
            else if (cmdId == CmdId_PflChangedNotify)
            {
                if (OnLoadPflItems != null)
                {
                    OnLoadPflItems(ExtractPflItems(evt, EventType.Notify));
                }
            }
            
        }

        /// <summary>
        /// Meter events skip the reply and notify dispatch, and their entity is tagged
        /// EventType.MTR.
        /// </summary>
        void OnMatrixMeterEvent(IEvent evt)
        {
            if (OnLoadMeterItems != null)
            {
                OnLoadMeterItems(ExtractMeterItems(evt, EventType.MTR));
            }
        }
    }
}
