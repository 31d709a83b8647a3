/*
 * Server connection that reports whether it is connected, disconnects, and subscribes by type,
 * receiver and sender, optionally with a host name.
 */
namespace Solrovan.Events
{
    public interface IEventServerConnection
    {
        bool Connected { get; }

        void Disconnect();

        void Subscribe(string type, string receiver, string sender, string host_name);
        void Subscribe(string type, string receiver, string sender);

        void UnSubscribe();
    }
}
