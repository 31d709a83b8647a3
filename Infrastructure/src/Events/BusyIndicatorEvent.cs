/*
 * Prism aggregator event carrying a single bool payload to its subscribers.
 */
using Microsoft.Practices.Prism.Events;

namespace Infrastructure.Events
{
    public class BusyIndicatorEvent : CompositePresentationEvent<bool>
    {
    }
}
