namespace IntegrationService.DbSync
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Synchronization item.
    /// </summary>
    internal class SyncItem
    {
        /// <summary>
        /// <see cref="IntegrationAdapter.MediaItemInfo"/> from EDB.
        /// </summary>
        public IntegrationAdapter.MediaItemInfo EdbItemInfo { get; set; }

        /// <summary>
        /// <see cref="IntegrationAdapter.MediaItemInfo"/> from MDB.
        /// </summary>
        public IntegrationAdapter.MediaItemInfo MdbItemInfo { get; set; }

        /// <summary>
        /// Synchronization hash.
        /// </summary>
        public DBApi.intgr_SyncElemItemsData Hash { get; set; }

        /// <summary>
        /// <see cref="object.ToString"/>
        /// </summary>
        public override string ToString()
        {
            // Either side or the hash may be null for an item from the outer join, so each part is
            // checked before reading its id.
            return string.Join(" ",
                EdbItemInfo == null ? "EDB item empty" : ("EDB item UID: " + EdbItemInfo.UID),
                MdbItemInfo == null ? "MDB item empty" : ("MDB item UID: " + MdbItemInfo.UID),
                Hash == null ? "Hash item empty" : ("Hash item UID: " + Hash.Id));
        }
    }

    /// <summary>
    /// Synchronization item extensions.
    /// </summary>
    internal static class SyncItemExt
    {
        /// <summary>
        /// Get <see cref="IntegrationAdapter.MediaItemInfo"/> from <see cref="SyncItem"/> collection.
        /// </summary>
        /// <param name="sync_items">List of <see cref="SyncItem"/>.</param>
        /// <param name="is_mdb">Whether require mdb or edb <see cref="IntegrationAdapter.MediaItemInfo"/>.</param>
        /// <returns>List of <see cref="IntegrationAdapter.MediaItemInfo"/> from <see cref="SyncItem"/> collection.</returns>
        public static IEnumerable<IntegrationAdapter.MediaItemInfo> GetMiis(this IEnumerable<SyncItem> sync_items, bool is_mdb)
        {
            // For items missing that side the sequence yields null entries, so callers should pass
            // only items from buckets where that side exists.
            return is_mdb ? sync_items.Select(x => x.MdbItemInfo) : sync_items.Select(x => x.EdbItemInfo);
        }

        /// <summary>
        /// Get list of uids from <see cref="SyncItem"/>.
        /// </summary>
        /// <param name="sync_items">List of <see cref="SyncItem"/>.</param>
        /// <param name="is_mdb">Whether <see cref="IntegrationAdapter.MediaItemInfo.UID"/> mdb or edb.</param>
        /// <returns>List of mdb or edb UIDs.</returns>
        public static IEnumerable<string> GetUids(this List<SyncItem> sync_items, bool is_mdb)
        {
            // Throws NullReferenceException if any item lacks the requested side, since UID is
            // read from a null info; e.g. EDB UIDs from the AddMdb bucket of EDB-only items are
            // fine, MDB UIDs there are not.
            return GetMiis(sync_items, is_mdb).Select(x => x.UID);
        }
    }
}
