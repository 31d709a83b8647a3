/*
 * Splits sync items into those needing an update on the Edb side, the Mdb side, or both, then
 * narrows the lists by content hashes and exposes the resulting media item infos.
 * PrepareDataForUpdate runs a fixed pipeline. It groups items by timestamps against the stored
 * hash record and loads full data through the injected loader. It then sets aside items whose
 * timestamps moved but whose recomputed hashes still match, drops those from the update lists,
 * applies the model callback and collects the results. The private lists carry state between steps
 * and into PrepareHashesToUpdate, so that method must run after PrepareDataForUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBApi;
using IntegrationAdapter;

namespace IntegrationService.DbSync.IntegrationDbSync
{
    class ForUpdateDataPreparer
    {
        /// <summary>
        /// Results of PrepareDataForUpdate; they stay null until it has run.
        /// </summary>
        public List<MediaItemInfo> EdbMiisToUpdate;
        public List<MediaItemInfo> MdbMiisToUpdate;
        private readonly Action<List<SyncItem>, bool> _loadDataBaseItems;
        private readonly Func<MediaItemInfo, ApplyChangesTypes, int> _calculateItemHash;
        private readonly Action<SyncItem, bool> _updateModels;
        private readonly Action<SyncItem, bool> _updateHash;
        private readonly DbSyncSettings _dbSyncSettings;
        /// <summary>
        /// Working lists that each step rebuilds; the TsOnly lists hold items whose timestamps
        /// changed while their recomputed hashes still match the stored ones.
        /// </summary>
        List<SyncItem> _edbUpdateSyncItems;
        List<SyncItem> _mdbUpdateSyncItems;
        List<SyncItem> _bothUpdateSyncItems;
        List<SyncItem> _edbTsOnlySyncItems;
        List<SyncItem> _mdbTsOnlySyncItems;
        List<SyncItem> _bothTsOnlySyncItems;

        public ForUpdateDataPreparer(Action<List<SyncItem>, bool> fill_full_information, 
            Func<MediaItemInfo, ApplyChangesTypes, int> calculate_item_hash, Action<SyncItem, bool> update_models, 
            Action<SyncItem, bool> update_hash, DbSyncSettings db_sync_settings)
        {
            _loadDataBaseItems = fill_full_information;
            _calculateItemHash = calculate_item_hash;
            _updateModels = update_models;
            _updateHash = update_hash;
            _dbSyncSettings = db_sync_settings;
        }

        public void PrepareDataForUpdate(List<SyncItem> sync_items)
        {
            GroupByTimeStamps(sync_items);

            LoadIDataBaseItems();

            FillTsOnly();

            FilterByHashes();

            UpdateMiis();

            FillItemsToUpdate();
        }

        private void GroupByTimeStamps(List<SyncItem> sync_items)
        {
            // Example: stored SolrovanElemTimestamp 3 and ExternalElemTimestamp 7, with current
            // Mdb timestamp 5 and Edb timestamp 7, puts the item here because only the Mdb side
            // moved. Items whose two timestamps both match the stored ones fall into no list and
            // are dropped.
            _edbUpdateSyncItems = sync_items.Where(x => x.Hash != null && x.MdbItemInfo.Timestamp != x.Hash.SolrovanElemTimestamp && x.EdbItemInfo.Timestamp == x.Hash.ExternalElemTimestamp).ToList();
            _mdbUpdateSyncItems = sync_items.Where(x => x.Hash != null && x.MdbItemInfo.Timestamp == x.Hash.SolrovanElemTimestamp && x.EdbItemInfo.Timestamp != x.Hash.ExternalElemTimestamp).ToList();
            // Because && binds tighter than ||, the condition reads as "Hash is null, or both
            // timestamps differ", so items with no stored Hash always land here.
            _bothUpdateSyncItems = sync_items.Where(x => x.Hash == null || x.MdbItemInfo.Timestamp != x.Hash.SolrovanElemTimestamp && x.EdbItemInfo.Timestamp != x.Hash.ExternalElemTimestamp).ToList();
        }

        private void LoadIDataBaseItems()
        {
            _loadDataBaseItems(_edbUpdateSyncItems, true);
            _loadDataBaseItems(_mdbUpdateSyncItems, false);
            // The both list is loaded with each flag value, since its items may be sent either
            // way.
            _loadDataBaseItems(_bothUpdateSyncItems, true);
            _loadDataBaseItems(_bothUpdateSyncItems, false);
        }

        private void FillTsOnly()
        {
            // Must run before FilterByHashes, which reassigns these same lists without the
            // matching items. Items with a null Hash never count as timestamp-only.
            _edbTsOnlySyncItems = _edbUpdateSyncItems.Where(x => x.Hash.SolrovanElemMd5 == _calculateItemHash(x.MdbItemInfo, ApplyChangesTypes.ToExternal)).ToList();
            _mdbTsOnlySyncItems = _mdbUpdateSyncItems.Where(x => x.Hash.ExternalElemMd5 == _calculateItemHash(x.EdbItemInfo, ApplyChangesTypes.ToMdb)).ToList();
            _bothTsOnlySyncItems = _bothUpdateSyncItems.Where(x => x.Hash != null ? x.Hash.SolrovanElemMd5 == _calculateItemHash(x.MdbItemInfo, ApplyChangesTypes.ToExternal) && x.Hash.ExternalElemMd5 == _calculateItemHash(x.EdbItemInfo, ApplyChangesTypes.ToMdb) : false).ToList();
        }

        private void FilterByHashes()
        {
            _edbUpdateSyncItems = _edbUpdateSyncItems.Where(x => x.Hash.SolrovanElemMd5 != _calculateItemHash(x.MdbItemInfo, ApplyChangesTypes.ToExternal)).ToList();
            // Both-changed items whose Mdb content differs while their Edb content matches its
            // stored hash move into the Edb list.
            _edbUpdateSyncItems.AddRange(_bothUpdateSyncItems.Where(x => x.Hash != null ? x.Hash.SolrovanElemMd5 != _calculateItemHash(x.MdbItemInfo, ApplyChangesTypes.ToExternal) && x.Hash.ExternalElemMd5 == _calculateItemHash(x.EdbItemInfo, ApplyChangesTypes.ToMdb) : false));
            _mdbUpdateSyncItems = _mdbUpdateSyncItems.Where(x => x.Hash.ExternalElemMd5 != _calculateItemHash(x.EdbItemInfo, ApplyChangesTypes.ToMdb)).ToList();
            // This reload covers only the filtered Mdb items with the true flag and runs before
            // both-list items are appended; those were already loaded with true.
            _loadDataBaseItems(_mdbUpdateSyncItems, true);
            _mdbUpdateSyncItems.AddRange(_bothUpdateSyncItems.Where(x => x.Hash != null ? x.Hash.SolrovanElemMd5 == _calculateItemHash(x.MdbItemInfo, ApplyChangesTypes.ToExternal) && x.Hash.ExternalElemMd5 != _calculateItemHash(x.EdbItemInfo, ApplyChangesTypes.ToMdb) : false));
            // The both list keeps items with no Hash and items where both contents differ.
            _bothUpdateSyncItems = _bothUpdateSyncItems.Where(x => x.Hash != null ? x.Hash.SolrovanElemMd5 != _calculateItemHash(x.MdbItemInfo, ApplyChangesTypes.ToExternal) && x.Hash.ExternalElemMd5 != _calculateItemHash(x.EdbItemInfo, ApplyChangesTypes.ToMdb) : true).ToList();
        }

        private void UpdateMiis()
        {
            // exclude_ts_only is true, so timestamp-only items get no model updates.
            MakeActionForAll(_updateModels, true);
        }

        private void FillItemsToUpdate()
        {
            // GetMiis takes false for the Edb list and true for the Mdb list, matching the flags
            // MakeActionForAll passes. Both-list items appear in both results.
            EdbMiisToUpdate = _edbUpdateSyncItems.GetMiis(false).ToList();
            MdbMiisToUpdate = _mdbUpdateSyncItems.GetMiis(true).ToList();
            EdbMiisToUpdate.AddRange(_bothUpdateSyncItems.GetMiis(false));
            MdbMiisToUpdate.AddRange(_bothUpdateSyncItems.GetMiis(true));
        }

        /// <summary>
        /// Reads the lists that PrepareDataForUpdate built, so calling it first throws on null
        /// lists. Unlike UpdateMiis, it also covers timestamp-only items.
        /// </summary>
        public void PrepareHashesToUpdate()
        {
            MakeActionForAll(_updateHash, false);
        }

        private void MakeActionForAll(Action<SyncItem, bool> action, bool exclude_ts_only = false)
        {
            foreach (var item in _edbUpdateSyncItems)
            {
                action(item, false);
            }
            foreach (var item in _mdbUpdateSyncItems)
            {
                action(item, true);
            }
            foreach (var item in _bothUpdateSyncItems)
            {
                // MoveSideAboutConflicts picks which side runs first for conflicting items; any
                // value other than ToMdb or ToExternal skips these items entirely.
                switch (_dbSyncSettings.MoveSideAboutConflicts)
                {
                    case ApplyChangesTypes.ToMdb:
                        action(item, true);
                        action(item, false);
                        break;
                    case ApplyChangesTypes.ToExternal:
                        action(item, false);
                        action(item, true);
                        break;
                }
            }
            if(exclude_ts_only)
                return;
            foreach (var item in _edbTsOnlySyncItems)
            {
                action(item, false);
            }
            foreach (var item in _mdbTsOnlySyncItems)
            {
                action(item, true);
            }
            foreach (var item in _bothTsOnlySyncItems)
            {
                // Timestamp-only items from the both list always run true then false, whatever the
                // conflict setting.
                action(item, true);
                action(item, false);
            }
        }


    }
}
