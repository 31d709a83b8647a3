/*
 * Bridges input states from the device managers on remote hosts to value servers, turning each
 * configured item's GPI bit or indicator into a 1/0 value. Items arrive through Add; each update
 * of the collection subscribes to that item's source host, asks that host for the current state
 * and pushes the item to its value server. Afterwards OnEvent matches incoming GPI and indicator
 * changes by source host and key, flips IsActive and re-sends only on real change. Host connect
 * and disconnect events resend items or clear them to inactive, and Subscribe must be called after
 * construction for the general subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Solrovan.Plugins
{
    using Solrovan.Events;
    using Solrovan.Sys;

    using D3API.Common.Helper;
    using D3API.Common.ValueContainer;
    using D3API.Generic;

    internal class DoGPI : IEventEndPoint
    {
        /// <summary>
        /// Event-bus connection opened in the constructor; Shutdown disconnects it and sets it to
        /// null, so no subscribing or handling may follow Shutdown.
        /// </summary>
        IEventServerConnection EventSubscription;      
        
        #region Event
        private string _UniqueID = "DoValueGPI";
        private string _LogEventID = "VALUE_GPI";
        /// <summary>
        /// Configured items; Items_Update runs for each item update and OnEvent works on the Fixed
        /// array taken from here.
        /// </summary>
        public volatile SettingItemCollection<SettingItem> Items = new SettingItemCollection<SettingItem>();
 
        public string EventEndPointName { get { return this._UniqueID; } }

        /// <summary>
        /// The handler is attached before connecting, and the log ID is registered before anything
        /// can log under it.
        /// </summary>
        public DoGPI(string uniqueID, string log_event_id)
        {
            _UniqueID = uniqueID;
            _LogEventID = log_event_id;
            Items.Update += new UpdateItemMethod(Items_Update);
            DebugLog.Register(_LogEventID, "ValueGPI plugin", true);
            EventSubscription = EventManager.Connect(this, _UniqueID);
        }
        /// <summary>
        /// These subscriptions pass no host, unlike the per-host ones that Items_Update adds for
        /// each item.
        /// </summary>
        public void Subscribe()
        {
            EventSubscription.Subscribe("DU_GPI", null, null);
            EventSubscription.Subscribe("DU_IND_ON", null, null);
            EventSubscription.Subscribe("DU_IND_OFF", null, null);
            EventSubscription.Subscribe("HOST_CONNECTED", null, null);
            EventSubscription.Subscribe("HOST_DISCONNECTED", null, null);
        }
        /// <summary>
        /// With an empty host, only items whose SourceHost equals "" are set inactive and re-sent
        /// before the connection is dropped.
        /// </summary>
        internal void Shutdown()
        {
            OnHostDisconnected("", Items.Fixed);
            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        internal void Add(SettingItem item)
        {
            if (item == null)
                return;
            Items.Add(item);
        }

        /// <summary>
        /// Sends SET_VALUE:&lt;ValueName&gt; carrying State 1 or 0 plus the bit number and
        /// description; with no ValueServerAddress the item's fallback receiver is used, and a
        /// failed send is only logged.
        /// </summary>
        private void item_SendToValueServer(SettingItem item)
        {
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = string.Format("SET_VALUE:{0}", item.ValueName);
            evt.Receiver = item.GetValueServerEventAddress();
            evt.Sender = _UniqueID;
            evt.SetValue("Description", item.Description);
            evt.SetValue("Number", item.DuGPIBitNum);
            evt.SetValue("State", item.IsActive ? 1 : 0);

            if (!EventManager.FireEvent(evt))
                DebugLog.DoDbgLog("MAIN", _UniqueID, "Failed to send event SET_VALUE. Value name \"" + item.ValueName + "\".",
                EVT_LOG_TYPE.DL_ERROR);
        }

        /// <summary>
        /// GPI items (non-empty COM name) listen for DU_GPI from their host, the others for
        /// DU_IND_ON and DU_IND_OFF; the value is then requested and the current state pushed at
        /// once.
        /// </summary>
        private void Items_Update(ISettingItem _item)
        {
            SettingItem item = (SettingItem)_item;
            if (!String.IsNullOrEmpty(item.SourceHost))
            {
                if (!String.IsNullOrEmpty(item.DuGPI_COMName))
                {
                    EventSubscription.Subscribe("DU_GPI", null, null, item.SourceHost);
                }

                else
                {
                    EventSubscription.Subscribe("DU_IND_ON", null, null, item.SourceHost);
                    EventSubscription.Subscribe("DU_IND_OFF", null, null, item.SourceHost);
                }
            }

            RequestValue(item);
            //send to legacy vs
            item_SendToValueServer(item);
        }

        
        /// <summary>
        /// Every item of the host is set inactive and re-sent, even when it was already inactive.
        /// </summary>
        private void OnHostDisconnected(string disconnected_host, IEnumerable<SettingItem> fitems)
        {
            foreach (SettingItem item in fitems)
            {
                if (disconnected_host == item.SourceHost)
                {
                    if (item.IsActive == true)
                    {
                        item.IsActive = false;
                    }
                    item_SendToValueServer(item);
                }
            }
        }

        /// <summary>
        /// Asks the DU_MAN application on the item's source host for the GPI word by COM name or
        /// for the indicator by ID; the reply comes back as DU_GPI or DU_IND_* events.
        /// </summary>
        private void RequestValue(SettingItem item)
        {
            if (!String.IsNullOrEmpty(item.DuGPI_COMName))
            {
                EventHelper.FireEvent("GET_GPI", EvtAddress.GetEvtAddress(item.SourceHost, "DU_MAN"),
                    _UniqueID, new { COM_NAME = item.DuGPI_COMName });
            }
            else
            {
                EventHelper.FireEvent("GET_IND", EvtAddress.GetEvtAddress(item.SourceHost, "DU_MAN"),
                   _UniqueID, new { IND_ID = item.IndID });
            }
        }
        #endregion
        /// <summary>
        /// Accepts every event; filtering happens by event type and sender host in OnEvent.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public IEvent OnEvent(IEvent incoming)
        {

            SettingItem[] fitems = Items.Fixed;

            // Items match only when the sender's host equals their SourceHost, so an item
            // configured for one host ignores the same COM name or indicator on another.
            var sender = new EvtAddress(incoming.Sender);
            var remote_host = sender.Host;

            switch (incoming.Type)
            {
                case "DU_IND_ON":
                case "DU_IND_OFF":
                    {
                        // ON gives true and OFF false; the value is re-sent only when it differs
                        // from IsActive.
                        bool new_state = incoming.Type == "DU_IND_ON";
                        string ind_id = (string)incoming.GetValue("IND_ID");
                        foreach (var item in fitems)
                        {
                            if (item.IndID == ind_id && remote_host == item.SourceHost)
                            {
                                if (new_state != item.IsActive)
                                {
                                    item.IsActive = new_state;
                                    item_SendToValueServer(item);
                                }
                            }
                        }
                    }
                    break;

                case "DU_GPI":
                    {
                        var gpi_comm_name = (string)incoming.GetValue("DU_COM_NAME");
                        long oldval = VCLoader.Load(incoming, "OLD_VAL", 0L);
                        long newval = VCLoader.Load(incoming, "NEW_VAL", 0L);

                        byte[] oldbytes = BitConverter.GetBytes(oldval);
                        byte[] newbytes = BitConverter.GetBytes(newval);

                        foreach (var item in fitems)
                        {
                            if (item.DuGPI_COMName == gpi_comm_name && remote_host == item.SourceHost)
                            {
                                // Bit numbers outside 1..32 are ignored, so items parsed with
                                // DuGPIBitNum 0 never react.
                                if (item.DuGPIBitNum >= 1 && item.DuGPIBitNum <= 32)
                                {
                                    int bnum = item.DuGPIBitNum - 1;

                                    int z = bnum / 8; // [0..3]
                                    
                                    // Reduces to bnum - 8*z, the bit within byte z; e.g. bit 10
                                    // gives bnum 9, z 1, shift 1, which on a little-endian machine
                                    // is bit 9 of NEW_VAL.
                                    int bsh = 8 - 8 * (z + 1) + bnum; // [0..7]
                                    int newbit = (newbytes[z] >> bsh) & 1;
                                    
                                    // Active when the bit equals DuGPIBitVal: with DuGPIBitVal
                                    // false a cleared bit means active.
                                    bool new_state = ((newbit == 1) == item.DuGPIBitVal);
                                    if (new_state != item.IsActive)
                                    {
                                        item.IsActive = new_state;
                                        item_SendToValueServer(item);
                                    }
                                }
                            }
                        }
                    }
                    break;

                case "HOST_CONNECTED":
                    {
                        var host_name = (string)incoming.GetValue("HOST_NAME");
                        foreach (var item in fitems)
                        {
                            //send to legacy vs
                            var vs_host = new EvtAddress(item.ValueServerAddress).Host;
                            // A connecting value server gets the current state of its items again,
                            // independent of their source host.
                            if (vs_host == host_name)
                                item_SendToValueServer(item);

                            //request actual value if connected host is a this valuegpi item host
                            if (host_name == item.SourceHost)
                                RequestValue(item);
                        }
                    }
                    break;

                case "HOST_DISCONNECTED":
                    OnHostDisconnected((string)incoming.GetValue("HOST_NAME"), fitems);
                    break;
            }

            // No reply event is returned for any type.
            return null;
        }
    }
}
