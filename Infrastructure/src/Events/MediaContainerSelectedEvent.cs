/*
 * Prism aggregator event whose payload is a single int value.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Events;

namespace Infrastructure.Events
{
    public class MediaContainerSelectedEvent : CompositePresentationEvent<int>
    {
    }
}
