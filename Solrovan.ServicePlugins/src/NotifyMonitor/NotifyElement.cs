/*
 * Pairs a received event with its arrival-time text, forming one entry of the log kept by
 * NotifyMonitorBl.
 */
using Solrovan.Events;

namespace Solrovan.ServicePlugins.NotifyMonitor
{
    struct NotifyElement
    {
        public string nTime;
        public IEvent nEvent;

        public NotifyElement(string time, IEvent ev)
        {
            this.nTime = time;
            this.nEvent = ev;
        }
    }
}
