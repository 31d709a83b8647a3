/*
 * Prism aggregator event whose payload names a plugin together with container and category ids as
 * plain public fields.
 */
using Microsoft.Practices.Prism.Events;

namespace Infrastructure.Events
{
    public class MediaCategorySelectedEvent : CompositePresentationEvent<MediaCategorySelectedArgs>
    {
    }


    public class MediaCategorySelectedArgs
    {
        public string PluginID;
        public int ContainerId;
        public int CategoryId;
    }
}
