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
                this.EndPoint.OnEvent(received_event);
            }
        }
    }
}
