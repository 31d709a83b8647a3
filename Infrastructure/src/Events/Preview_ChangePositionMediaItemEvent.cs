/*
 * Prism aggregator event carrying a plugin ID, an item id and an int Delta for the position
 * change.
 */
using Microsoft.Practices.Prism.Events;

namespace Infrastructure.Events
{
    public class Preview_ChangePositionMediaItemEvent : CompositePresentationEvent<ChangePositionMediaItemArgs>
    {
    }


    public class ChangePositionMediaItemArgs
    {
        public string PluginID;
        public int Id;
        public int Delta;
    }
}
