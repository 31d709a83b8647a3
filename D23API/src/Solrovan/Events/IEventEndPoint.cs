/*
 * Named event target that can accept an event or answer one with another.
 */
namespace Solrovan.Events
{
    public interface IEventEndPoint
    {
        string EventEndPointName { get; }

        bool OnAcceptEvent(IEvent evt);
        IEvent OnEvent(IEvent incoming);
    }
}
