/*
 * Serves as a TCP connection client that works through an event bus and never touches a socket. It
 * registers as an endpoint, subscribes to connection-state and data events from one module
 * address, and sends data as SEND_DATA events addressed to that module. Incoming events are routed
 * by type to virtual handlers that subclasses override. An auto-reset wait event, signalled at the
 * start, serves as a gate around Send and OnReceive; each waits at most 5 seconds to take it and
 * sets it again when done.
 */
using System;
using System.Threading;

using D3API;
using D3API.Common;

using GalroTor.Connection;
using Solrovan;
using Solrovan.Events;

namespace GalroTor.Connection.Plugins
{
    public class TcpConnectClient  : IEventEndPoint, IDisposable
    {
        IEventServerConnection EventSubscription;
        
        public string UniqueID;
        public string TCPConnectAddress;
        protected string _LogEventID;
        
        /// <summary>
        /// Parsed form of the connection address; it stays at its default value when the address is
        /// empty.
        /// </summary>
        private D3API.Common.SolrovanModuleId TCPConnectAddressMID = new SolrovanModuleId();
            
        /// <summary>
        /// Starts signalled, so the first Send or receive passes at once; subclasses may hold it
        /// across several calls.
        /// </summary>
        protected AutoResetEvent _WaitEvent = new AutoResetEvent(true);

        public TcpConnectClient(string uniqueID, string log_event_id, string address)
        {
                        
            UniqueID = uniqueID;
            TCPConnectAddress = address;
            
            _LogEventID = log_event_id;
            if (string.IsNullOrEmpty(_LogEventID))
                _LogEventID = "MAIN";
            
            EventSubscription = EventManager.Connect(this, null);

            if (!string.IsNullOrEmpty(address))
                TCPConnectAddressMID = new SolrovanModuleId(address);

            // With no host in the parsed address, the subscriptions name only its event address;
            // otherwise they are also limited to that host.
            if (string.IsNullOrEmpty(TCPConnectAddressMID.Host))
            {
                EventSubscription.Subscribe("CONNECTION_STATE", null, TCPConnectAddressMID.EventAddress);
                EventSubscription.Subscribe("ON_DATA_RECEIVE", null, TCPConnectAddressMID.EventAddress);
            }
            else
            {
                EventSubscription.Subscribe("CONNECTION_STATE", null, TCPConnectAddressMID.EventAddress, TCPConnectAddressMID.Host);
                EventSubscription.Subscribe("ON_DATA_RECEIVE", null, TCPConnectAddressMID.EventAddress, TCPConnectAddressMID.Host);
            }
        }

        #region  Receive

        public event TCPConnectionBytes.DataHandler Receive;

        public event Action<string> Error;
        public event Action<bool> ConnectionState;
            
        #endregion 

        #region IEventEndPoint

        public string EventEndPointName
        {
            get { return UniqueID; }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        //для приема событий из ядра
        public IEvent OnEvent(IEvent incoming)
        {
            switch (incoming.Type)
            {
                case "ERROR":
                    string descr = ((string)incoming.GetValue("description"));
                    OnError(descr);
                    break;

                case "CONNECTION_STATE":
                    // Unboxing requires a boxed uint, otherwise this throws InvalidCastException;
                    // only the value 1 counts as connected.
                    uint connected = (uint)incoming.GetValue("Connected");
                    OnConnectedState(connected == 1);

                    // A connection-state event may also carry an error text, which is reported
                    // after the state.
                    var error = incoming.GetValue("Error");
                    if (error != null)
                        OnError((string)error);
                    break;

                case "ON_DATA_RECEIVE":
                    OnReceive((byte[])incoming.GetValue("Data"));
                    break;
            }

            return null;
        }

        #endregion

        #region Events

        protected virtual void OnReceive(byte[] data)
        {
            try
            {
                // If the gate is not taken within 5 seconds, the chunk is dropped and Receive is
                // not raised.
                if (!_WaitEvent.WaitOne(5000))
                    return;

                if (Receive != null)
                    Receive(data);
            }
            finally
            {
                _WaitEvent.Set();
            }
        }

        protected virtual void OnError(string message)
        {
            if (Error != null)
                Error(message);
        }

        protected virtual void OnConnectedState(bool state)
        {
            if (ConnectionState != null) 
                ConnectionState(state);
        }

        #endregion



        public void Dispose()
        {
            EventSubscription.Disconnect();
            EventSubscription = null;
        }

        /// <summary>
        /// Returns false for null data, for a gate not taken within 5 seconds, or when FireEvent
        /// returns false.
        /// </summary>
        public bool Send(byte[] data)
        {
            if (data == null)
                return false;

            try
            {

                if (!_WaitEvent.WaitOne(5000))    //synchronization packet
                    return false;

                IEvent toSend = EventManager.CreateFentetorEvent();

                toSend.Type = "SEND_DATA";
                toSend.Receiver = TCPConnectAddress;
                toSend.Sender = UniqueID;
                toSend.SetValue("Data", data);

                bool result = EventManager.FireEvent(toSend);

                return result;
            }
            finally
            {
                _WaitEvent.Set();
            }
        } 
    }
    
}
