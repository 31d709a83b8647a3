/*
 * Runs a configurable TCP client as a plugin that connects the event bus to one remote host.
 * TcpConnect creates a DoTcpConnect in SetSite, passes it Address, Terminator and WriteToLog
 * options from ProcessConfig, and starts it in ConfigFinished, so calls must come in that order.
 * DoTcpConnect keeps a background thread that retries the connection every ten seconds while it is
 * down. It answers SEND_DATA events by appending the terminator and sending the bytes. It cuts
 * incoming bytes into terminator-delimited blocks, fired as ON_DATA_RECEIVE events, and reports
 * connection changes as CONNECTION_STATE events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using Solrovan;
using Solrovan.Plugins;
using Solrovan.Sys;
using GalroTor.Connection.Plugins;
using Solrovan.Events;

namespace GalroTor.Plugins
{
    /// <summary>
    /// SetSite must run before ProcessConfig, ConfigFinished or Shutdown is useful, because the
    /// connection field stays null until then and ProcessConfig and ConfigFinished dereference it.
    /// </summary>
    [Browsable(false)]
    [DependsFrom(typeof(ExternalPlugin))]
    public class TcpConnect : IBasePlugin, IConfigMember, IConfigPart
    {
        private IPluginSite PluginSite;
        /// <summary>
        /// Passed to DoTcpConnect as the debug-log category for its normal (non-error) messages.
        /// </summary>
        private string log_event_id = "DO_TCP_CONNECT";
        private DoTcpConnect connection;

        public void SetSite(IPluginSite site)
        {
            PluginSite = site;
            // PluginSite is assigned first because EventEndPointName reads it, so the connection's
            // UniqueID becomes the site's unique id and is used as Sender on every event it fires.
            connection = new DoTcpConnect(EventEndPointName, log_event_id);
        }

        /// <summary>
        /// After this PluginSite is null, so reading EventEndPointName afterwards throws a
        /// NullReferenceException.
        /// </summary>
        public void Shutdown()
        {
            // Shutdown the connection.
            if (connection != null)
                connection.Shutdown();

            PluginSite = null;
        }

        /// <summary>
        /// Expects exactly {option name, value}; returns false for any other shape or an unknown
        /// option, true once a known option is applied.
        /// </summary>
        public bool ProcessConfig(string[] strings)
        {
            // {Option,Parameters}
            if (strings == null || strings.Length != 2)
                return false;

            string param = strings[1].Trim();
            switch (strings[0])
            {
                // Address of AxiaNode Communication Server
                case "Address":
                    // "xxx.xx.x.x:XXXXX"
                    if (strings[1].Contains(":"))
                    {
                        var ss = param.Split(':');
                        connection.Host = ss[0];

                        int port = 0;
                        if (!int.TryParse(ss[1], out port))
                        {
                            DebugLog.DoDbgLog("MAIN", EventEndPointName, "Option Port not correctly.", EVT_LOG_TYPE.DL_ERROR);
                            return false;
                        }
                        connection.Port = port;
                    }
                    else
                    {
                        DebugLog.DoDbgLog("MAIN", EventEndPointName, "Option Address and Port not correctly.", EVT_LOG_TYPE.DL_ERROR);
                        return false;
                    }

                    return true;
                // The value is hex pairs, e.g. "0D0A" gives bytes 0x0D, 0x0A. Odd length is
                // rejected, a non-hex pair makes int.Parse throw a FormatException out of
                // ProcessConfig, and an empty value yields an empty array, which turns framing
                // off.
                case "Terminator":
                    var s = param;

                    if (s.Length % 2 != 0)
                    {
                        DebugLog.DoDbgLog("MAIN", EventEndPointName, "Option Terminator not correctly.", EVT_LOG_TYPE.DL_ERROR);
                        return false;
                    }

                    var list = new List<byte>();
                    for (int i = 0; i < s.Length; i += 2)
                    {
                        var value = Convert.ToByte(int.Parse(s.Substring(i, 2), System.Globalization.NumberStyles.HexNumber));
                        list.Add(value);
                    }
                    connection.Terminator = list.ToArray();
                    return true;
                // Only a value starting with "ASCII" changes the setting; anything else, "BINARY"
                // included, leaves the default hex logging and still returns true.
                case "WriteToLog":
                    // Option{WriteToLog=(BINARY|ASCII)}
                    if (param.StartsWith("ASCII"))
                        connection.WriteLogBinary = false;

                    return true;

            }

            return false;
        }

        /// <summary>
        /// Host and Port must already be set by the Address option, since the loop thread starts
        /// connecting from here.
        /// </summary>
        public void ConfigFinished()
        {
            connection.Start();
        }

        public string EventEndPointName
        {
            get { return this.PluginSite.UniqueId; }
        }
    }
}

namespace GalroTor.Connection.Plugins
{
    /// <summary>
    /// Event endpoint that subscribes to SEND_DATA at construction and routes the base class's
    /// Error, Connected, Disconnected and Sended notifications into CONNECTION_STATE events and log
    /// lines.
    /// </summary>
    public class DoTcpConnect : TCPConnectionBytes, Solrovan.Events.IEventEndPoint
    {
        /// <summary>
        /// The event subscription object.
        /// </summary>
        private IEventServerConnection EventSubscription = null;
        /// <summary>
        /// Replaced by the constructor; used as Sender of outgoing events and as the log source.
        /// </summary>
        public string UniqueID = "DoTcpConnect";
        private string LogEventID = "MAIN";
        /// <summary>
        /// Chooses the log format in getDataToLog: true gives hex digits, false gives ASCII text.
        /// </summary>
        public bool WriteLogBinary = true;

        /// <summary>
        /// Thread that handles the continous connections.
        /// </summary>
        private System.Threading.Thread thrConnect;

        /// <summary>
        /// Event object used with WaitOne to delay the retry loop.
        /// </summary>
        private System.Threading.ManualResetEvent thrWaitEvent;
        /// <summary>
        /// Set only after a successful Connect in ConnectionLoop and cleared by Reconnect and Stop;
        /// while false, OnEvent drops SEND_DATA requests.
        /// </summary>
        private bool _Started;

        /// <summary>
        /// Holds received bytes across OnReceive calls, so a frame split over several reads stays
        /// here until its terminator arrives.
        /// </summary>
        private volatile List<byte> buffer = new List<byte>(1024);

        public DoTcpConnect(string uniqueID, string log_event_id)
        {
            this.UniqueID = uniqueID;
            this.LogEventID = log_event_id;
            // The same event id is reused for all of this object's normal log lines.
            DebugLog.Register(this.LogEventID, "Tcp connect plugin");

            // Create the event subscription object.
            EventSubscription = EventManager.Connect(this, "DoTcpConnect");

            // Subscribe to events.
            EventSubscription.Subscribe("SEND_DATA", null, null);

            // These handlers turn base-class notifications into events on the bus or log lines.
            this.Error += new ErrorHandler(DoTcpConnect_Error);
            this.Connected += new СonnectedHandler(DoTcpConnect_Connected);
            this.Disconnected += new DisconnectedHandler(DoTcpConnect_Disconnected);
            this.Sended += new DataHandler(DoTcpConnect_Sended);
        }

        /// <summary>
        /// Does not stop an earlier loop thread itself; Start calls Stop first for that.
        /// </summary>
        private void Reconnect()
        {
            Disconnect();
            _Started = false;

            thrConnect = new System.Threading.Thread(new ThreadStart(ConnectionLoop));
            thrConnect.Name = "DO_TCP_CONNECT_THR";
            thrConnect.Start();
        }

        /// <summary>
        /// Called from ConfigFinished and again after a failed send in OnEvent to rebuild the
        /// connection.
        /// </summary>
        public void Start()
        {
            if (thrConnect != null)
                Stop();
            Reconnect();
        }

        public void Stop()
        {
            // WaitOne(0) only tests the event without blocking, so a missing or already signalled
            // event means there is nothing to stop.
            if (thrWaitEvent == null || thrWaitEvent.WaitOne(0))
                return;

            // Signalling ends the loop's WaitOne; the thread then gets five seconds to exit before
            // it is aborted.
            thrWaitEvent.Set();

            if (thrConnect != null && thrConnect.IsAlive)
                if (!thrConnect.Join(5000))
                    thrConnect.Abort();

            thrConnect = null;
            _Started = false;
        }

        /// <summary>
        /// Leaves EventSubscription null, so the object cannot take events again after this.
        /// </summary>
        internal void Shutdown()
        {
            Stop();

            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        /// <summary>
        /// Waits ten seconds before each attempt, the first included, and exits once thrWaitEvent
        /// is signalled. A failed Connect or an exception is logged and retried on the next pass.
        /// </summary>
        private void ConnectionLoop()
        {
            DebugLog.DoDbgLog(this.LogEventID, UniqueID, "Start DoConnection loop.");

            if (thrWaitEvent != null)
                thrWaitEvent.Close();
            // A fresh unsignalled event per run keeps a signal left from an earlier Stop from
            // ending this loop at once.
            thrWaitEvent = new System.Threading.ManualResetEvent(false);

            while (!thrWaitEvent.WaitOne(10000, true)) // retry rate to retry connection
            {
                if (IsConnected)
                    continue;

                // _Started stays true after a lost connection, so this line is logged on each
                // retry until the link is back, but not during the first attempts.
                if (_Started)
                    DebugLog.DoDbgLog("MAIN", UniqueID, string.Format("Disconnected {0}:{1}", Host, Port), EVT_LOG_TYPE.DL_ERROR);

                try
                {
                    if (!this.Connect())
                    {
                        DebugLog.DoDbgLog("MAIN", UniqueID, string.Format("Not connection to {0}:{1}", Host, Port), EVT_LOG_TYPE.DL_ERROR);
                        continue;
                    }

                    DebugLog.DoDbgLog(this.LogEventID, UniqueID, string.Format("Connect to AxiaNode by address {0}:{1}", Host, Port));
                    _Started = true;
                }
                catch (Exception ex)
                {
                    DebugLog.DoDbgLog("MAIN", UniqueID, ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
                }
            }

            DebugLog.DoDbgLog(this.LogEventID, UniqueID, "Stop DoConnection loop.");
        }

        public string EventEndPointName
        {
            get
            {
                return UniqueID;
            }
        }

        /// <summary>
        /// Every event is accepted; OnEvent does the filtering.
        /// </summary>
        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        /// <summary>
        /// Returns null for events that are not SEND_DATA and while not connected; otherwise
        /// replies OK or ERROR to the sender.
        /// </summary>
        public IEvent OnEvent(IEvent incoming)
        {
            if (!incoming.Type.StartsWith("SEND_DATA"))
                return null;

            if (!_Started)
                return null;

            try
            {
                var obj = incoming.GetValue("Data");
                if (obj == null || !(obj is byte[]))
                    return ErrorMessage("The received event TCP_SEND does not contain an \"data\" argument.", incoming.Sender);

                var incomData = (byte[])obj;
                // With 3 data bytes and a 2-byte terminator, the array is resized to 5 and the
                // terminator is copied to offsets 3 and 4; Array.Resize makes a new array, so the
                // event's stored array is left as it was.
                if (this.Terminator != null && this.Terminator.Length > 0)
                {
                    int len = incomData.Length;
                    Array.Resize(ref incomData, len + this.Terminator.Length);
                    Array.Copy(this.Terminator, 0, incomData, len, this.Terminator.Length);
                }

                var dataToLog = this.getDataToLog(incomData);
                string strError;
                try
                {
                    if (!SendEvent(incomData))
                    {
                        strError = string.Format("Error: Could not send SEND_DATA to {2}:{3} {0}={1}", this.WriteLogBinary ? "BIN" : "ASCII", dataToLog, this.Host, this.Port);
                        // Turning a false result into an exception sends both failure paths
                        // through the same catch below.
                        throw new Exception(strError);
                    }
                }
                catch (Exception ex)
                {
                    strError = string.Format("Error: {0} SEND_DATA: to {3}:{4} {1}={2}", ex.Message, this.WriteLogBinary ? "BIN" : "ASCII", dataToLog, this.Host, this.Port);
                    // Restarting clears _Started, so further SEND_DATA events are dropped until
                    // the loop reconnects, at least ten seconds later.
                    this.Start();
                    return ErrorMessage(strError, incoming.Sender);
                }

                return OkMessage(dataToLog, incoming.Sender);
            }
            catch (Exception ex)
            {
                return ErrorMessage(ex.ToString(), incoming.Sender);
            }
        }

        private void DoTcpConnect_Sended(byte[] buffer)
        {
            var dataToLog = getDataToLog(buffer);
            if (!string.IsNullOrEmpty(dataToLog))
                DebugLog.DoDbgLog(this.LogEventID, this.UniqueID, string.Format("SEND to {2}:{3} {0}={1}", this.WriteLogBinary ? "BIN" : "ASCII", dataToLog, this.Host, this.Port));
        }

        /// <summary>
        /// Without a terminator each received chunk is forwarded as is; with one, only complete
        /// frames are forwarded.
        /// </summary>
        protected override void OnReceive(byte[] receive)
        {
            if (receive == null || receive.Length == 0)
                return;

            var dataToLog = getDataToLog(receive);
            if (!string.IsNullOrEmpty(dataToLog))
                DebugLog.DoDbgLog(this.LogEventID, this.UniqueID, string.Format("RECEIVE from {2}:{3} {0}={1}", this.WriteLogBinary ? "BIN" : "ASCII", dataToLog, this.Host, this.Port));

            try
            {
                if (this.Terminator != null && this.Terminator.Length > 0)
                {
                    buffer.AddRange(receive);

                    // Takes out every complete frame in the buffer and returns when no terminator
                    // is left, keeping the trailing partial frame.
                    while (buffer.Count > 0)
                    {
                        var index = ByteSearch(buffer, Terminator);
                        // A terminator at index 0 gives an empty block.
                        if (index < 0)
                            return;
                        // The block is index bytes, so it excludes the terminator.
                        // For example, with "AB\r\n" and a 2-byte terminator at index 2, the block
                        // is "AB" and 4 bytes are removed.
                        var block = new byte[index];
                        buffer.CopyTo(0, block, 0, block.Length);
                        buffer.RemoveRange(0, index + Terminator.Length);
                        SendOnDataReceive(block);
                    }
                }
                else
                    SendOnDataReceive(receive);
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("MAIN", UniqueID, ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
        }

        /// <summary>
        /// Linear scan returning the first index at or after start where the whole pattern matches,
        /// or -1. Also -1 for an empty list or pattern, or a pattern longer than the list. For [41
        /// 42 0D 0A] and pattern [0D 0A] it returns 2.
        /// </summary>
        private static int ByteSearch(List<byte> searchIn, byte[] searchBytes, int start = 0)
        {
            int found = -1;
            bool matched = false;

            //only look at this if we have a populated search array and search bytes with a sensible start
            if (searchIn.Count > 0 && searchBytes.Length > 0 && start <= (searchIn.Count - searchBytes.Length) && searchIn.Count >= searchBytes.Length)
            {
                //iterate through the array to be searched
                for (int i = start; i <= searchIn.Count - searchBytes.Length; i++)
                {
                    //if the start bytes match we will start comparing all other bytes
                    if (searchIn[i] == searchBytes[0])
                    {
                        if (searchIn.Count > 1)
                        {
                            //multiple bytes to be searched we have to compare byte by byte
                            matched = true;
                            // Compares the rest of the pattern; for a one-byte pattern the loop
                            // runs zero times, so matched stays true.
                            for (int y = 1; y <= searchBytes.Length - 1; y++)
                            {

                                if (searchIn[i + y] != searchBytes[y])
                                {
                                    matched = false;
                                    break;
                                }
                            }
                            //everything matched up
                            if (matched)
                            {
                                found = i;
                                break;
                            }
                            else
                            {
                                continue;
                            }

                        }
                        else
                        {
                            //search byte is only one bit nothing else to do
                            found = i;
                            break; //stop the loop
                        }

                    }
                }

            }
            return found;
        }

        /// <summary>
        /// A null array or an empty one gives an empty string, which makes the Sended and OnReceive
        /// handlers skip logging.
        /// </summary>
        private string getDataToLog(byte[] data)
        {
            if (data == null)
                return String.Empty;

            System.Text.StringBuilder sb = new System.Text.StringBuilder(data.Length * 2);
            int i = 0;
            if (this.WriteLogBinary)
            {
                foreach (byte b in data)
                {
                    // Hex output stops after 60 bytes: 61 bytes give 120 hex characters plus
                    // "...", while exactly 60 bytes give 120 characters with no marker.
                    if (i++ == 60 && data.Length > 60)
                    {
                        sb.Append("...");
                        break;
                    }
                    sb.AppendFormat("{0:x2}", b);
                }
            }
            else
                sb.Append(System.Text.Encoding.ASCII.GetString(data));

            return sb.ToString();
        }

        private void DoTcpConnect_Connected()
        {
            SendConnectedState(true, null);
        }

        private void DoTcpConnect_Disconnected()
        {
            SendConnectedState(false, null);
        }

        private void DoTcpConnect_Error(Exception ex)
        {
            // Errors are reported with the current IsConnected value and the exception text in the
            // Error field.
            SendConnectedState(this.IsConnected, ex.ToString());
        }


        /// <summary>
        /// Sends an ok message.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="receiver"></param>
        /// <returns></returns>
        private IEvent OkMessage(string message, string receiver)
        {
            // Create event object.
            DebugLog.DoDbgLog(this.LogEventID, UniqueID, message);
            // The OK reply goes only to the requesting sender, and the sent data is logged under
            // the plugin's own event id.
            IEvent reply = EventManager.CreateFentetorEvent();
            reply.Type = "OK";
            reply.Receiver = receiver;
            reply.Sender = UniqueID;
            return reply;
        }

        private IEvent ErrorMessage(string message, string receiver)
        {
            // Create event object.
            DebugLog.DoDbgLog("MAIN", UniqueID, message, EVT_LOG_TYPE.DL_ERROR);
            IEvent reply = EventManager.CreateFentetorEvent();
            reply.Type = "ERROR";
            reply.Receiver = receiver;
            reply.Sender = UniqueID;
            // The same text that is logged as an error is returned to the sender in "description".
            reply.SetValue("description", message);
            return reply;
        }

        private void SendOnDataReceive(byte[] receivedBlock)
        {
            // Create event object.
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = "ON_DATA_RECEIVE";
            // A null Receiver broadcasts the block to all listeners; a failed FireEvent is only
            // logged, and the block is lost.
            evt.Receiver = null;
            evt.Sender = UniqueID;
            evt.SetValue("Data", receivedBlock);

            bool rt = EventManager.FireEvent(evt);
            if (!rt)
                DebugLog.DoDbgLog("MAIN", UniqueID, "Failed to send event " + evt.Type + ".", EVT_LOG_TYPE.DL_ERROR);
        }

        private void SendConnectedState(bool state, string error)
        {
            // Create event object.
            IEvent evt = EventManager.CreateFentetorEvent();
            evt.Type = "CONNECTION_STATE";
            evt.Receiver = null;
            evt.Sender = UniqueID;
            // Connected is sent as the integer 1 or 0 rather than a bool, and Error is set only
            // for a non-empty message.
            evt.SetValue("Connected", state ? 1 : 0);
            if (!string.IsNullOrEmpty(error))
                evt.SetValue("Error", error);

            bool rt = EventManager.FireEvent(evt);
            if (!rt)
                DebugLog.DoDbgLog("MAIN", UniqueID, "Failed to send event " + evt.Type + ".", EVT_LOG_TYPE.DL_ERROR);
        }

    }
}
