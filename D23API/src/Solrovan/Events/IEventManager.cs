/*
 * Creates, fires and sends events, where sending returns an event. Connects endpoints on a named
 * notification thread and disables logging by type, sender and receiver.
 */
namespace Solrovan.Events
{
    public interface IEventManager
    {
        string HostName { get; }

        IEvent CreateFentetorEvent();

        bool FireEvent(IEvent evt);
        IEvent SendEvent(IEvent evt);

        IEventServerConnection Connect(IEventEndPoint target, string notification_thread_name);

        void DisableLog(string evt_type, string sender, string receiver);
    }
}
