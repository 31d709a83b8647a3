/*
 * Relays audio meter levels to value servers: each configured item's levels go out as a SET_VALUE
 * event and are then raised locally through SetIndicatorEvent. As an item is updated in the
 * collection, it gets its update callback and, depending on its source type, an MTR subscription,
 * a node connection or a test sine. A background thread polls each distinct Node address for meter
 * data about FPS times a second. Incoming MTR events are matched to AxiaCommutation items and fed
 * into each item's meter, and the meter's peak and bar values are sent on. Stop disposes and
 * replaces the item collection, so items must be added again after each Stop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Solrovan.Events;
using Solrovan.Sys;

namespace Solrovan.Plugins
{
    internal class DoIndicatorInfoSource : IEventEndPoint
    {
        /// <summary>
        /// Handlers receive the values just sent for an item: peaks first, then smkL and smkR,
        /// which OnEvent fills with the meters' bar levels.
        /// </summary>
        public delegate void SetIndicatorEventHandler(SettingItem item, float peakL, float peakR, float smkL, float smkR);

        // Fields
        private volatile bool doConnection;
        /// <summary>
        /// Set by Start and cleared by Stop; Start calls Stop first when it is set, so only one
        /// polling loop runs at a time.
        /// </summary>
        private Thread thrConnect;

        // Events
        public event SetIndicatorEventHandler SetIndicatorEvent;
        /// <summary>
        /// Made in the constructor; Item_UpdateSourceType adds per-module MTR subscriptions to it,
        /// and Shutdown disconnects and clears it.
        /// </summary>
        private IEventServerConnection EventSubscription;

        // Methods
        private void OnSetIndicatorEvent(SettingItem item, float peakL, float peakR, float smkL, float smkR)
        {
            if (SetIndicatorEvent != null)
            {
                SetIndicatorEvent(item, peakL, peakR, smkL, smkR);
            }
        }

        public string UniqueID = "DoIndicatorInfoSource";
        private string LogEventID = "MAIN";
        public int FPS = 25;
        /// <summary>
        /// Replaced by Stop, which hooks Item_UpdateSourceType onto the new collection just as the
        /// constructor does here.
        /// </summary>
        public D3API.Generic.SettingItemCollection<SettingItem> Items = new D3API.Generic.SettingItemCollection<SettingItem>();

        // Methods
        public DoIndicatorInfoSource(string uniqueID, string log_event_id, int fps = 25)
        {
            UniqueID = uniqueID;
            LogEventID = log_event_id;
            FPS = fps;
            Items.Update += Item_UpdateSourceType;

            DebugLog.Register(LogEventID, "Indicator InfoSource plugin", false);
            EventSubscription = EventManager.Connect(this, "DoIndicatorInfoSource");
            EventSubscription.Subscribe("MTR", null, null);
        }
        /// <summary>
        /// Empty ValueName or ValueServerAddress makes it return without raising SetIndicatorEvent,
        /// but a failure while building or firing the event is swallowed and the local event is
        /// still raised.
        /// </summary>
        public void SendIndicatorValues(SettingItem item, float peakL, float peakR, float smkL, float smkR)
        {
            if (string.IsNullOrEmpty(item.ValueName)) { return; }
            if (UniqueID == null) { return; }

            try
            {
                IEvent req = EventManager.CreateFentetorEvent();
                // A ValueName of "Mic1" gives the type "SET_VALUE:Mic1".
                req.Type = "SET_VALUE:" + item.ValueName;
                if (string.IsNullOrEmpty(item.ValueServerAddress))
                {
                    return;
                }
                else
                {
                    req.Receiver = item.ValueServerAddress.Trim();
                }
                req.Sender = UniqueID;
                // Keys PL and PR carry the peaks, L and R the smkL and smkR values.
                req.SetValue("PL", peakL);
                req.SetValue("PR", peakR);
                req.SetValue("L", smkL);
                req.SetValue("R", smkR);
                EventManager.FireEvent(req);
            }
            catch
            {
            }

            OnSetIndicatorEvent(item, peakL, peakR, smkL, smkR);
        }
        public void Start()
        {
            if (thrConnect != null) { Stop(); }

            doConnection = true;
            thrConnect = new Thread(() =>
            {
                // Collects the addresses already queried in this pass, so two Node items sharing
                // address A send only one MTR query per pass.
                HashSet<string> nodes = new HashSet<string>();

                DebugLog.DoDbgLog(LogEventID, UniqueID, "Start request loop.", EVT_LOG_TYPE.DL_TEXT);
                while (doConnection)
                {
                    // Integer division: an FPS of 25 sleeps 40 ms, and an FPS of 30 sleeps 33 ms.
                    Thread.Sleep(1000 / FPS);
                    if (Items != null)
                    {
                        nodes.Clear();
                        // Reads the Items field on every pass, so the collection that Stop
                        // installs is picked up.
                        foreach (SettingItem item in Items.Fixed)
                        {
                            if ((item.SourceType == SettingItem.ESourceType.Node) &&
                                (item.SourceAddress != null) && (!nodes.Contains(item.SourceAddress)))
                            {
                                nodes.Add(item.SourceAddress);
                                NodeMTRConnect nc = item.NodeConnect(item.SourceAddress);
                                if ((item.SourceType == SettingItem.ESourceType.Node) && (nc != null))
                                {
                                    nc.SendQueryMTR();
                                }
                            }
                        }
                    }
                }
                DebugLog.DoDbgLog(LogEventID, UniqueID, "Stop request loop.", EVT_LOG_TYPE.DL_TEXT);
            });
            thrConnect.Name = "DO_MTR_SENDING_THR";
            thrConnect.Start();
        }
        public void Stop()
        {
            doConnection = false;
            // Waits up to 5 seconds for the loop to see the cleared flag, and aborts the thread
            // only if it is still running.
            if ((thrConnect != null) && (thrConnect.IsAlive) && (!thrConnect.Join(5000)))
            {
                thrConnect.Abort();
            }

            SettingItem.StopAll();

            // The new collection needs the update handler again, or added items would never be
            // subscribed or started.
            Items.Dispose();
            Items = new D3API.Generic.SettingItemCollection<SettingItem>();
            Items.Update += Item_UpdateSourceType;

            thrConnect = null;
        }
        internal void Shutdown()
        {
            Stop();

            EventSubscription.Disconnect();
            EventSubscription = null;
        }
        /// <summary>
        /// Подписка на адрес, запуск подключения к адресу
        /// </summary>
        public void Item_UpdateSourceType(D3API.Generic.ISettingItem item)
        {
            // Every updated item reports through SendIndicatorValues, whatever its source type.
            SettingItem.ESourceType ct = (item as SettingItem).SourceType;
            (item as SettingItem).UpdateMtr = SendIndicatorValues;
            switch (ct)
            {
                case SettingItem.ESourceType.AxiaCommutation:
                    {
                        if ((item as SettingItem).SourceAddress != null)
                        {
                            SettingItem si = item as SettingItem;
                            // Without a host the subscription is local to the module; otherwise it
                            // is also bound to that host.
                            if (String.IsNullOrEmpty(si.SourceAddressMID.Host))
                            {
                                EventSubscription.Subscribe("MTR", si.SourceAddressMID.Module, null);
                            }
                            else
                            {
                                EventSubscription.Subscribe("MTR", si.SourceAddressMID.Module, null, si.SourceAddressMID.Host);
                            }
                        }
                    }
                    break;
                // Node items are started here, and the polling loop in Start then queries them.
                case SettingItem.ESourceType.Node:
                    {
                        (item as SettingItem).StartAxiaNodeConnection(LogEventID);
                    }
                    break;
                case SettingItem.ESourceType.TestSinus:
                    {
                        (item as SettingItem).StartTestSinus();
                    }
                    break;
                default:
                    break;
            }
        }

        // IEventEndPoint Members
        public string EventEndPointName
        {
            get
            {
                return UniqueID;
            }
        }
        public bool OnAcceptEvent(IEvent evt)
        {
            // All events are accepted; OnEvent filters them by type.
            return true;
        }
        public IEvent OnEvent(IEvent incoming)
        {
            switch (incoming.Type)
            {
                case "MTR":
                    {
                        // With no items there is nothing to match, so the event is dropped.
                        if ((Items == null) || (Items.Count == 0)) { return null; }
                        SettingItem[] items = Items.Fixed;
                        float l = 0, r = 0;

                        // Each container is one meter: its name is the meter ID, and its "l" and
                        // "r" values are the new channel levels.
                        foreach (IValueContainer cont in incoming)
                        {
                            string meterID = cont.ContainerName;
                            l = Convert.ToSingle(cont.GetValue("l"));
                            r = Convert.ToSingle(cont.GetValue("r"));

                            for (int i = 0; i < items.Length; i++)
                            {
                                SettingItem item = items[i];
                                if (item == null) { continue; }
                                // An item matches only when all three agree, and every matching
                                // item gets the same levels.
                                if ((item.SourceType != SettingItem.ESourceType.AxiaCommutation) ||
                                     (item.MeterID != meterID) ||
                                     (item.SourceAddress != incoming.Sender))
                                {
                                    continue;
                                }

                                D3API.Common.MeterData md = item.Meter;
                                // The meter turns the raw levels into held peaks and bar values,
                                // which are read back and sent.
                                md.NewPeaks(l, r);

                                SendIndicatorValues(item, md.LeftChannel.Peak, md.RightChannel.Peak, md.LeftChannel.Bar, md.RightChannel.Bar);
                            }
                        }
                    }
                    break;
            }
            // No reply event is ever returned.
            return null;
        }
    }
}
