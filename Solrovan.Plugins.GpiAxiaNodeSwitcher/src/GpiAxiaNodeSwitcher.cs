/*
 * A plugin that links indicator events to a remote node reached over a line-based text protocol,
 * in both directions. Configuration lines fill two group tables, and ConfigFinished then
 * subscribes to DU_IND_ON/DU_IND_OFF and starts a background loop that keeps the node connection
 * up. An indicator event for a group's Out id sends a DST command selecting that group's main or
 * reserved stream address. DST replies from the node are parsed, and each one fires a SWITCH_IND
 * event saying whether the reserved stream is active. The expected call order is SetSite, then
 * ProcessConfig for each line, then ConfigFinished, then Shutdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;

using Solrovan.Events;
using Solrovan.Sys;
using System.ComponentModel;
using GalroTor.Connection;

namespace Solrovan.Plugins
{
    [Browsable(false)]
    [DependsFrom(typeof(Solrovan.Plugins.ExternalPlugin))]
    public class GpiAxiaNodeSwitcher : IBasePlugin, IConfigMember, IConfigPart, IEventEndPoint
    {
        private const string log_sub_id = "GpiAxiaNodeSwitcher";

        private IPluginSite PluginSite;
        private IEventServerConnection EventSubscription;
        
        private AxiaNodeConnector axia_nodeConnector;
        private string nodeHost;
        /// <summary>
        /// Default port, kept when the "ip" value carries no ":port" part.
        /// </summary>
        private int nodePort = 93;

        /// <summary>
        /// When set by "remote_host", the DU_IND subscriptions are limited to events from this
        /// host.
        /// </summary>
        private string remoteHostName;

        /// <summary>
        /// Volatile so the connection thread sees the false written by Disconnect and leaves its
        /// loop.
        /// </summary>
        private volatile bool doConnection;
        private Thread thrConnect;

        /// <summary>
        /// Keyed by NodeNumber and used by Reserve and getContainer; GroupsByIndID holds the same
        /// Group objects keyed by Out. Both tables are locked on themselves when written.
        /// </summary>
        private volatile Dictionary<int, Group> Groups = new Dictionary<int, Group>();
        private volatile Dictionary<string, Group> GroupsByIndID = new Dictionary<string, Group>();

        #region IBasePlugin Members

        /// <summary>
        /// EventSubscription is created here, so this must run before ConfigFinished and Shutdown,
        /// which both use it.
        /// </summary>
        public void SetSite(IPluginSite site)
        {
            PluginSite = site;

            EventSubscription = EventManager.Connect(this, "PluginThread");
            EventSubscription.Subscribe("HOST_CONNECTED", null, null);
            EventSubscription.Subscribe("HOST_DISCONNECTED", null, null);
        }

        /// <summary>
        /// Event delivery is cut first so no further DU_IND event can reach Reserve while the
        /// connector is being torn down.
        /// </summary>
        public void Shutdown()
        {
            EventSubscription.Disconnect();
            EventSubscription = null;
            PluginSite = null;

            Disconnect();
        }

        #endregion

        #region IConfigMember Members
        /// <summary>
        /// Subscriptions are made only after all config lines are read, so remoteHostName is final;
        /// Reconnect then starts the connection thread.
        /// </summary>
        public void ConfigFinished()
        {
            if (remoteHostName != null)
            {
                EventSubscription.Subscribe("DU_IND_ON", null, null, remoteHostName);
                EventSubscription.Subscribe("DU_IND_OFF", null, null, remoteHostName);
            }
            else
            {
                EventSubscription.Subscribe("DU_IND_ON", null, null);
                EventSubscription.Subscribe("DU_IND_OFF", null, null);
            }

            Reconnect();
        }

        /// <summary>
        /// Handles one config line already split into tokens. Unknown keywords fall through and
        /// return true. Any exception, such as a failed int.Parse, an empty array or a duplicate
        /// key, is caught and returns false.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            try
            {
                switch (strings[0].ToLower())
                {
                    case "ip":
                        if (strings.Length != 2)
                        {
                            return false;
                        }
                        // Split always yields at least one element, so the host is always taken.
                        // For "nodehost" the port stays 93, and for "nodehost:4010" it becomes
                        // 4010. With more than one colon, only the first part is used and the port
                        // is left unchanged.
                        string[] psHost = strings[1].Split(':');

                        if (psHost.Length >= 1)
                            nodeHost = psHost[0];
                        else
                        {
                            return false;
                        }

                        if (psHost.Length == 2)
                        {
                            // On a failed parse, TryParse sets nodePort to 0 before false is
                            // returned.
                            if (!int.TryParse(psHost[1], out nodePort)) return false;
                        }
                    break;

                    case "ch_info":
                        // Expects "ch_info node out in main reserved"; tokens beyond the sixth are
                        // ignored.
                        if (strings.Length < 6) return false;

                        Group grp = new Group();
                        grp.NodeNumber = int.Parse(strings[1]);
                        grp.Out = strings[2];
                        grp.In = strings[3];
                        grp.Main = int.Parse(strings[4]);
                        grp.Reserved = int.Parse(strings[5]);

                        lock (GroupsByIndID)
                        {
                            // A second group with the same Out id throws ArgumentException here,
                            // and the line is rejected through the catch block.
                            GroupsByIndID.Add(grp.Out, grp);
                        }

                        int num = grp.NodeNumber;
                        if (Groups.ContainsKey(num))
                        {
                            return false;
                        }

                        lock (Groups)
                        {
                            Groups.Add(num, grp);
                        }
                    break;

                    case "remote_host":
                        if (strings.Length != 2) return false;
                        remoteHostName = strings[1];
                    break;
                }  
            }
            catch
            {
                return false;
            }

            return true;
        }

        #endregion

        #region IEventEndPoint Members

        public string EventEndPointName
        {
            get
            {
                return PluginSite.UniqueId;
            }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        /// <summary>
        /// For DU_IND_* events, the IND_ID value picks the group, and a type ending in "_ON"
        /// selects the reserved stream; otherwise the main stream is selected. Unknown indicator
        /// ids are ignored. Those events then match no case in the switch below, and null is always
        /// returned.
        /// </summary>
        public IEvent OnEvent(IEvent incoming)
        {
            if (incoming.Type.StartsWith("DU_IND_"))
            {
                // Assumes the event implements IValueContainer; if it does not, the cast throws.
                string ind_id = (string) ((IValueContainer) incoming).GetValue("IND_ID");
                bool on = incoming.Type.EndsWith("_ON");


                lock (GroupsByIndID)
                {
                    if (GroupsByIndID.ContainsKey(ind_id))
                    {
                        Group grp = GroupsByIndID[ind_id];
                        if (grp.Out == ind_id)
                        {
                            // Reserve runs while the GroupsByIndID lock is held and reads Groups
                            // without taking its lock.
                            Reserve(on, grp.NodeNumber);
                        }
                    }
                }
            }


            switch (incoming.Type)
            {
                case "HOST_CONNECTED":
                    DebugLog.DoDbgLog("MAIN",
                                      log_sub_id,
                                      "Client host is connected.");
                    break;

                case "HOST_DISCONNECTED":
                    DebugLog.DoDbgLog("MAIN",
                                      log_sub_id,
                                      "Client host is disconnected.",
                                      EVT_LOG_TYPE.DL_ERROR);
                    break;

            }

            return null;
        }
        #endregion

        #region AxiaNode Connection

        /// <summary>
        /// Disconnect runs first, so only one connection loop and one connector exist at a time.
        /// The handlers are attached before the thread starts, so no callback from the new
        /// connector is missed.
        /// </summary>
        private void Reconnect()
        {
            Disconnect();

            axia_nodeConnector = new AxiaNodeConnector { Host = nodeHost, Port = nodePort };
            axia_nodeConnector.Sended += axia_nodeConnector_Sended;
            axia_nodeConnector.Error += axia_nodeConnector_Error;
            axia_nodeConnector.Disconnected += axia_nodeConnector_Disconnected;
            axia_nodeConnector.GetContainer += getContainer;
            axia_nodeConnector.GetOther += axia_nodeConnector_GetOther;
            axia_nodeConnector.ToLog += axia_nodeConnector_ToLog;

            doConnection = true;
            thrConnect = new Thread(() =>
                                     {
                                         DebugLog.DoDbgLog("MAIN",
                                                           log_sub_id,
                                                           "Start DoConnection loop.");

                                         while (doConnection)
                                         {
                                             // The sleep comes before the check, so the first
                                             // connect attempt happens one second after start, and
                                             // retries after a failure come at about one-second
                                             // intervals.
                                             Thread.Sleep(1000);
                                             if (!axia_nodeConnector.IsConnected)
                                             {
                                                 if (axia_nodeConnector.Connect())
                                                 {
                                                     DebugLog.DoDbgLog("MAIN",
                                                                                           log_sub_id,
                                                                                           string.Format("Connect to AxiaNode by address {0}:{1}", nodeHost, nodePort));

                                                     // After every successful connect, LOGIN is sent and
                                                     // then DST, in that order.
                                                     axia_nodeConnector.SendEvent(Encoding.ASCII.GetBytes("LOGIN\n"));
                                                     axia_nodeConnector.SendEvent(Encoding.ASCII.GetBytes("DST\n"));
                                                 }
                                                 else
                                                 {
                                                     DebugLog.DoDbgLog("MAIN",
                                                                       log_sub_id,
                                                                       string.Format("Not connected to {0}:{1}", nodeHost, nodePort),
                                                                       EVT_LOG_TYPE.DL_ERROR);
                                                 }
                                             }
                                         }

                                         DebugLog.DoDbgLog("MAIN",
                                                           log_sub_id,
                                                           "Stop DoConnection loop.");
                                     });
            thrConnect.Start();
        }

        /// <summary>
        /// Join waits up to five seconds; the loop's one-second sleep normally lets it finish
        /// sooner. Abort is used only when the loop has not finished in that time.
        /// </summary>
        private void Disconnect()
        {
            doConnection = false;
            if (thrConnect != null && !thrConnect.Join(5000))
            {
                thrConnect.Abort();
            }

            if (axia_nodeConnector != null)
            {
                axia_nodeConnector.Disconnect();
            }
            axia_nodeConnector = null;
        }

        void axia_nodeConnector_Sended(byte[] buffer)
        {
            if (buffer == null) return;

            DebugLog.DoDbgLog("MAIN",
                                                  log_sub_id,
                                                  string.Format("Send command: {0}", Encoding.ASCII.GetString(buffer)));
        }

        void axia_nodeConnector_Disconnected()
        {
            DebugLog.DoDbgLog("MAIN",
                                                  log_sub_id,
                                                  "Сonnection with AxiaNode is closed.");
        }
        
        void axia_nodeConnector_Error(Exception ex)
        {
            // Socket exceptions are logged at the default level; any other exception is logged as
            // DL_ERROR.
            if (ex is System.Net.Sockets.SocketException)
            {
                DebugLog.DoDbgLog("MAIN",
                                  log_sub_id,
                                  ex.ToString());
            }
            else
            {
                DebugLog.DoDbgLog("MAIN",
                                  log_sub_id,
                                  ex.ToString(),
                                  EVT_LOG_TYPE.DL_ERROR);
            }
        }

        void axia_nodeConnector_GetOther(string[] resultItems)
        {
            // Reconnect is queued to the thread pool, so the connector is torn down outside its
            // own callback. The break means that several ERROR items in one batch queue only one
            // reconnect.
            if (resultItems == null || resultItems.Length == 0) return;
            foreach (string item in resultItems)
            {
                if (item.StartsWith("ERROR"))
                {
                    ThreadPool.QueueUserWorkItem(param => { Reconnect(); });
                    break;
                }
            }
        }

        void axia_nodeConnector_ToLog(string[] resultItems)
        {
            StringBuilder log_line = new StringBuilder();
            // AppendLine adds its own newline after the embedded "\n", so a blank line follows the
            // header.
            log_line.AppendLine("Get item(s) from AxiaNode:\n");
            foreach (string item in resultItems)
            {
                log_line.AppendLine(item);
            }
            DebugLog.DoDbgLog("MAIN",
                              log_sub_id,
                              log_line.ToString());
        }

        private readonly Regex parseDstItem = new Regex("DST ([0-9]*).*ADDR:\\\"(.*)\\\".*");
        
        void getContainer(string[] resultItems)
        {
            if (resultItems == null || resultItems.Length == 0) return;

            foreach (string item in resultItems)
            {
                // BEGIN and END items frame a reply and carry no state.
                if (item.StartsWith("BEGIN") ||
                    item.StartsWith("END")) continue;

                if (item.StartsWith("DST"))
                {
                    Match stateItem = parseDstItem.Match(item);
                    // If the item does not match, group 1 is empty and int.Parse throws out of
                    // this handler.
                    int num = int.Parse(stateItem.Groups[1].Value);
                    string rtpa = stateItem.Groups[2].Value.Split(' ')[0];
                    DebugLog.DoDbgLog("MAIN",
                                      log_sub_id,
                                      string.Format("Parsed string DST NUM: {0} RTPA: {1}", num, rtpa));
                    lock (Groups)
                    {
                        if (!Groups.ContainsKey(num))
                        {
                            DebugLog.DoDbgLog("MAIN",
                                             log_sub_id,
                                             string.Format("Settings to stream {0} is not found.", num));
                            continue;
                        }

                        // Switch runs while the Groups lock is held.
                        Switch(Groups[num], rtpa);
                    }
                }
            }
        }

        private void Switch(Group group, string rtpa)
        {
            int numsp = CalcRTPN(rtpa);
            int on = group.Reserved == numsp ? 1 : 0;

            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = "SWITCH_IND";
            ((IValueContainer)evt).SetValue("ON", on);
            ((IValueContainer)evt).SetValue("STR_ID", group.In);
            evt.Sender = PluginSite.UniqueId;
            evt.Receiver = "DU_MAN";
            if (EventManager.FireEvent(evt))
                DebugLog.DoDbgLog("MAIN",
                                  log_sub_id,
                                  string.Format("Send event: SWITCH_IND STR_ID = {0}, ON = {1}", group.In, on));
            else
                DebugLog.DoDbgLog("MAIN",
                                  log_sub_id,
                                  string.Format("Event: SWITCH_IND STR_ID = {0}, ON = {1} not sended.", group.In, on),
                                  EVT_LOG_TYPE.DL_ERROR);
        }

        private void Reserve(bool value, int gpi_num)
        {
            if (!Groups.ContainsKey(gpi_num)) return;
            Group grp = Groups[gpi_num];
            string rtpa = CalcRTPA(value ? grp.Reserved : grp.Main);
            string request = string.Format("DST {0} ADDR:\"{1}\"\n", grp.NodeNumber, rtpa);
            try
            {
                axia_nodeConnector.SendEvent(Encoding.ASCII.GetBytes(request));
            }
            catch (Exception e)
            {
                DebugLog.DoDbgLog("MAIN",
                                  log_sub_id,
                                  e.ToString(),
                                  EVT_LOG_TYPE.DL_ERROR);
            }
        }

        /// <summary>
        /// Splits the stream number into the last two octets. For 300, D is 300 % 256 = 44 and C is
        /// (300 - 44) / 256 = 1, which gives 239.192.1.44. Numbers above 65535 make C larger than
        /// 255.
        /// </summary>
        private string CalcRTPA(int rtpn)
        {
            int D = rtpn % 256;
            int C = (rtpn - D) / 256;

            return string.Format("239.192.{0}.{1}", C, D);
        }

        /// <summary>
        /// Anything other than four dot-separated parts gives 0. Only the third and fourth parts
        /// are used, and non-numeric parts make int.Parse throw.
        /// </summary>
        private int CalcRTPN(string rtpa)
        {
            string[] part = rtpa.Split('.');

            if (part.Length != 4) return 0;

            return CalcRTPN(int.Parse(part[2]), int.Parse(part[3]));
        }

        private int CalcRTPN(int C, int D)
        {
            return (C*256) + D;
        }

        /// <summary>
        /// One ch_info line. NodeNumber is the node destination number, and Out is the indicator id
        /// matched against IND_ID. In is sent as STR_ID in SWITCH_IND, and Main and Reserved are
        /// the stream numbers converted by CalcRTPA.
        /// </summary>
        private class Group
        {
            public int NodeNumber;
            public string Out;
            public string In;
            public int Main;
            public int Reserved;
        }

        #endregion
    }
}
