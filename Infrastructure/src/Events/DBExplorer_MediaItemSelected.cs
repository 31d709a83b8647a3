/*
 * Prism aggregator event carrying a MediaItemSelectedArgs with the plugin ID, numeric id, name and
 * file name of a media item.
 */
using Microsoft.Practices.Prism.Events;

namespace Infrastructure.Events
{
    public class DBExplorer_MediaItemSelectedEvent : CompositePresentationEvent<MediaItemSelectedArgs>
    {
    }

    public class MediaItemSelectedArgs
    {
        public string PluginID;
        public int Id;
        public string Name;
        public string FileName;
    }
}
