/*
 * Event endpoint that accepts every incoming event and answers it by calling one delegate, whose
 * result becomes the reply. The connection to the event manager opens on the first Subscribe,
 * using the notify thread name, and later subscriptions reuse it. Disconnect drops the connection,
 * and a later Subscribe opens a new one. Without a module name, the endpoint name is "DER:"
 * followed by a new GUID, so each unnamed receiver gets a different address.
 */
using System;
using Solrovan.Events;
using Solrovan.Sys;

namespace Solrovan.Plugins
{
    /// <summary>
    /// Event receiver for methods calls
    /// </summary>
    public class DelegateEventReceiver : IEventEndPoint
    {
        private string ModuleName;
        private string NotifyThreadName;
        private IEventServerConnection Connection;
        private OnEventDelegate eventDelegate;
        public DelegateEventReceiver(OnEventDelegate event_delegate, string module_name = null, string notify_thread = null)
        {
            NotifyThreadName = notify_thread ?? "DelegateEventReceiver";
            // The null-coalescing operator replaces only null, so an empty module name passed in
            // is kept and then rejected by the check below.
            ModuleName = module_name ?? "DER:" + Guid.NewGuid().ToString();

            eventDelegate = event_delegate;

            if (string.IsNullOrEmpty(ModuleName)) throw new FentetorException("Module address should by specified");
            if (null == eventDelegate) throw new FentetorException("Delegate should by specified");


        }
        #region IEventEnfPoint Members

        public string EventEndPointName
        {
            get { return ModuleName; }
        }

        public bool OnAcceptEvent(IEvent evt)
        {
            // No filtering happens here: every event is accepted and passed on to OnEvent.
            return true;
        }

        public IEvent OnEvent(IEvent incoming)
        {
            return eventDelegate(incoming);
        }
        #endregion
        #region Subscription
        public void Subscribe(string evt, string receiver, string sender, string host)
        {
            // Connects only when no connection is held yet.
            if (null == Connection) Connection = D23Environment.EventManagerImpl.Connect(this, NotifyThreadName);
            Connection.Subscribe(evt, receiver, sender, host);
        }
        public bool CheckConnection { get { return null != Connection && Connection.Connected; } }
        public void Disconnect()
        {
            if (null != Connection)
            {
                Connection.Disconnect();
                // Clearing the field makes CheckConnection report false and lets the next
                // Subscribe reconnect.
                Connection = null;
            }
        }
        #endregion
    }
}
