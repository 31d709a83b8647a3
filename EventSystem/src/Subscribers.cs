/*
 * Holds registered event endpoints keyed by endpoint name and offers every event to all of them.
 * Each subscriber delivers only events addressed to it. An endpoint registered under "MAIN_THREAD"
 * keeps the registering thread's SynchronizationContext for delivery.
 */
using System;
using System.Collections.Concurrent;
using TORBEVIA.Diagnostics;
using Solrovan.Events;

namespace EventSystem
{
    class Subscribers : ConcurrentDictionary<String, Subscriber>
    {
        public bool TryAdd(IEventEndPoint end_point, string thread_name_notification)
        {
            return base.TryAdd(end_point.EventEndPointName, new Subscriber(end_point) { ThreadName = thread_name_notification,
                MainThread = thread_name_notification == "MAIN_THREAD" ? System.Threading.SynchronizationContext.Current : null });
        }

        public void RaiseOnEventOnSubscribers(IEvent data_event)
        {
            foreach (var subscriber in this.Values)
            {
                // A failing endpoint is reported through Debug.Fail and does not stop delivery to
                // the rest.
                try { subscriber.RaiseMyEvent(data_event); } catch (Exception e) { Debug.Fail("End point on event failed:" + e.ToString()); }
            }
        }
    }
}
