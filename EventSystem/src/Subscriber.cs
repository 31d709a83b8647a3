using System.Threading;
using Solrovan.Events;

namespace EventSystem
{
    /// <summary>
    /// Forwards an event to one endpoint only when the event names that endpoint as its receiver.
    /// </summary>
    class Subscriber
    {
        private IEventEndPoint EndPoint;

        public string ThreadName;
        public bool Signed;
        /// <summary>The context of the thread that connected as "MAIN_THREAD", where it has one.</summary>
        public SynchronizationContext MainThread;

        private string EventEndPointName { get { return this.EndPoint.EventEndPointName; } }

        public Subscriber(IEventEndPoint end_point)
        {
            this.EndPoint = end_point;
            this.Signed = true;
        }

        public void RaiseMyEvent(IEvent received_event)
        {
            // Events with no receiver are never delivered, so broadcasts do not reach any
            // subscriber.
            if (received_event.Receiver != null && received_event.Receiver == this.EventEndPointName)
            {
                // Sent, not posted: the event counts as handled only when OnEvent has returned.
                IEvent reply = null;
                if (this.MainThread != null)
                    this.MainThread.Send(e => reply = this.EndPoint.OnEvent((IEvent)e), received_event);
                else
                    reply = this.EndPoint.OnEvent(received_event);
                // The event an endpoint returns is its answer, sent on to its receiver.
                if (reply != null)
                    EventManager.FireEvent(reply);
            }
        }
    }
}
