/*
 * Declares broadcast data access: editor and selector dialogs parented to a native window handle,
 * cached and uncached lookup by id, listing by an optional network id, interval items for a
 * broadcast over a date range, and a DataChanged event.
 */
using D23API.Broadcasts.Models;
using System;
using System.Collections.Generic;

namespace D23API.Broadcasts.Managers
{
    public interface IBroadcastDataManager
    {
        void ShowBroadcastEditor(IntPtr owner_window, int network_id);
        IBroadcast ShowBroadcastSelector(IntPtr owner_window, int network_id, int selected_id);

        bool RefreshBroadcastCache();

        IBroadcast GetBroadcastCached(int broadcast_id);

        IBroadcast GetBroadcast(int broadcast_id);
        IEnumerable<IBroadcast> GetBroadcasts(int? network_id);

        IEnumerable<BroadcastIntervalItem> GetBroadcastIntervalItems(int network_id, IBroadcast broadcast, DateTime begin, DateTime end);

        event EventHandler DataChanged;
    }
}
