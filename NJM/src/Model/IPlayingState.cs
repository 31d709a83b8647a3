using System.Collections.Generic;
using System.Collections.Specialized;

namespace NJM.Model
{
    /// <summary>
    /// The buttons of a player that are playing now; a change of the list is reported to the remote side.
    /// </summary>
    public interface IPlayingState : IList<IPlayingButton>, INotifyCollectionChanged
    {
    }
}
