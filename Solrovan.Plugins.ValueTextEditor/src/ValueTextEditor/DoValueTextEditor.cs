using System;
using D3API.Common;
using D3API.Generic;
using Solrovan;
using Solrovan.Events;
using Solrovan.Plugins;
using Solrovan.Sys;

namespace ValueTextEditor
{
    /// <summary>
    /// The value server side of the value text editor: it reads each item's value with
    /// GET_VALUE:&lt;ValueName&gt;, writes it with SET_VALUE:&lt;ValueName&gt; ("format" and "value"),
    /// hands on every SET_VALUE of its items, and tells whether the value server answers.
    /// </summary>
    public class DoValueTextEditor : IEventEndPoint
    {
        readonly string _UniqueID;
        readonly string _LogEventID;
        IEventServerConnection EventSubscription;
        bool _connected;

        public volatile SettingItemCollection<SettingItem> Items = new SettingItemCollection<SettingItem>();

        /// <summary>
        /// A value event of one of the items, from the value server.
        /// </summary>
        public event Action<IEvent> ReceivedSetValue;

        /// <summary>
        /// True at the first answer of the value server, false when its host disconnects.
        /// </summary>
        public event Action<bool> Connected;

        /// <summary>
        /// The event address of the value server; empty means the local "ValueServer".
        /// </summary>
        public string ValueServerAddress { get; set; }

        public DoValueTextEditor(string uniqueID, string log_event_id)
        {
            _UniqueID = uniqueID;
            _LogEventID = log_event_id;
            DebugLog.Register(_LogEventID, "ValueTextEditor plugin", true);
            EventSubscription = EventManager.Connect(this, _UniqueID);
        }

        string ServerAddress
        {
            get { return string.IsNullOrEmpty(ValueServerAddress) ? "ValueServer" : ValueServerAddress; }
        }

        public string EventEndPointName { get { return _UniqueID; } }

        public void Add(SettingItem item)
        {
            if (item == null)
                return;
            Items.Add(item);
        }

        public void Start()
        {
            EventSubscription.Subscribe("SET_VALUE", null, null);
            EventSubscription.Subscribe("HOST_CONNECTED", null, null);
            EventSubscription.Subscribe("HOST_DISCONNECTED", null, null);
        }

        public void Shutdown()
        {
            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        public bool SendRead(SettingItem item)
        {
            return Send("GET_VALUE", item, false);
        }

        public bool SendWrite(SettingItem item)
        {
            return Send("SET_VALUE", item, true);
        }

        bool Send(string type, SettingItem item, bool with_value)
        {
            if (item == null || string.IsNullOrEmpty(item.ValueName))
                return false;
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = type + ":" + item.ValueName;
            evt.Receiver = ServerAddress;
            evt.Sender = _UniqueID;
            if (with_value)
            {
                evt.SetValue("format", item.Format.ToString());
                evt.SetValue("value", item.CurrentText ?? string.Empty);
            }
            bool sent = EventManager.FireEvent(evt);
            if (!sent)
                DebugLog.DoDbgLog(_LogEventID, _UniqueID, "Failed to send event " + evt.Type + ".", EVT_LOG_TYPE.DL_ERROR);
            return sent;
        }

        void SetConnected(bool connected)
        {
            if (_connected == connected)
                return;
            _connected = connected;
            if (Connected != null)
                Connected(connected);
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public IEvent OnEvent(IEvent incoming)
        {
            string server_host = new EvtAddress(ServerAddress).Host;
            if (incoming.Type.StartsWith("SET_VALUE:"))
            {
                string value_name = incoming.Type.Substring("SET_VALUE:".Length);
                if (Array.Exists(Items.Fixed, i => i.ValueName == value_name))
                {
                    SetConnected(true);
                    if (ReceivedSetValue != null)
                        ReceivedSetValue(incoming);
                }
            }
            else if (incoming.Type == "HOST_DISCONNECTED" && (string)incoming.GetValue("HOST_NAME") == server_host)
            {
                SetConnected(false);
            }
            else if (incoming.Type == "HOST_CONNECTED" && (string)incoming.GetValue("HOST_NAME") == server_host)
            {
                foreach (SettingItem item in Items.Fixed)
                    SendRead(item);
            }
            return null;
        }
    }
}
