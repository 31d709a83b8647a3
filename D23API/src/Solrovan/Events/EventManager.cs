/*
 * Static facade that passes every event call, and HostName, to the IEventManager held in
 * Implementation, which D23Environment.Init assigns. Each member dereferences Implementation, so
 * any call made before it is set throws a NullReferenceException.
 */
namespace Solrovan.Events
{
    public sealed class EventManager
    {
        static public IEventManager Implementation;
        static public string HostName { get { return Implementation.HostName; } }

        static public IEvent CreateFentetorEvent() { return Implementation.CreateFentetorEvent(); }

        static public bool FireEvent(IEvent evt) { return Implementation.FireEvent(evt); }

        static public IEvent SendEvent(IEvent evt) { return Implementation.SendEvent(evt); }

        static public IEventServerConnection Connect(IEventEndPoint target, string notification_thread_name) { return Implementation.Connect(target, notification_thread_name); }

        static public void DisableLog(string evt_type, string sender, string receiver) { Implementation.DisableLog(evt_type, sender, receiver); }
    }
}
