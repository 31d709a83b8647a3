/*
 * Works out, for each pairing of an EDB item, an MDB item and a stored sync hash, which set of
 * sync actions applies, and groups the items by that set. The constructor builds a table from a
 * three-part item state to action flags, adjusts some rows by the external items control mode, and
 * prepares one list per action set in ActionsItems. FillActions pairs EDB items, MDB items and
 * hashes into SyncItem records, classifies each record, looks up its actions, may reduce an Update
 * to a hash-only refresh, and appends the record to the matching list. The lists are never
 * cleared, so repeated calls accumulate.
 */
namespace IntegrationService.DbSync
{
    using TORBEVIA.Diagnostics;
    using NetHelpers;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Helper class which used to get necessary actions for all data.
    /// </summary>
    internal class ActionResolver
    {
        /// <summary>
        /// Action bitmap.
        /// </summary>
        [Flags]
        public enum Actions
        {
            /// <summary>
            /// Values are distinct powers of two, so any combination ORs into one number; the
            /// combined values, not single flags, are the keys of both dictionaries below.
            /// </summary>
            None = 0,
            AddEdb = 1,
            AddMdb = 2,
            AddOrUpdateHash = 4,
            RestoreEdb = 8,
            RestoreMdb = 16,
            Update = 32,
            DeleteEdb = 64,
            DeleteMdb = 128,
            DeleteHash = 256
        }

        /// <summary>
        /// Absent means the side has no record at all (null info), as opposed to a record that
        /// carries the Deleted flag.
        /// </summary>
        private enum DbItemState { Present = 0, LogicalyDeleted = 1, Absent = 2 }
        /// <summary>
        /// Derived only from the two MD5 fields of the stored hash; a zero field is read as that
        /// side being gone.
        /// </summary>
        private enum HashState { NotExist = 0, BothPresent = 1, BothDeleted = 2, MdbDeleted = 3 }

        /// <summary>
        /// Used as a dictionary key: struct default equality and hashing compare the three stored
        /// values, so two separately constructed states with equal parts find the same table row.
        /// </summary>
        private struct SyncItemState
        {
            private DbItemState EdbItemState { get; set; }
            private DbItemState MdbItemState { get; set; }
            private HashState HashState { get; set; }

            /// <summary>
            /// The this() call initialises the struct before the auto-properties are assigned in
            /// the body.
            /// </summary>
            public SyncItemState(DbItemState edb_item_state, DbItemState mdb_item_state, HashState hash_state)
                : this()
            {
                EdbItemState = edb_item_state;
                MdbItemState = mdb_item_state;
                HashState = hash_state;
            }

            /// <summary>
            /// Classifies a joined record. For example, an EDB item with Deleted set, no MDB item
            /// and no hash gives LogicalyDeleted, Absent, NotExist.
            /// </summary>
            public SyncItemState(SyncItem sync_item_infos)
                : this()
            {
                if (sync_item_infos.EdbItemInfo == null)
                {
                    EdbItemState = DbItemState.Absent;
                }
                else
                {
                    EdbItemState = sync_item_infos.EdbItemInfo.Deleted ? DbItemState.LogicalyDeleted : DbItemState.Present;
                }

                if (sync_item_infos.MdbItemInfo == null)
                {
                    MdbItemState = DbItemState.Absent;
                }
                else
                {
                    MdbItemState = sync_item_infos.MdbItemInfo.Deleted ? DbItemState.LogicalyDeleted : DbItemState.Present;
                }

                if (sync_item_infos.Hash == null)
                {
                    HashState = HashState.NotExist;
                }
                else
                {
                    // Both MD5 values zero is checked first, so BothDeleted wins over the other
                    // cases.
                    if (sync_item_infos.Hash.SolrovanElemMd5 == 0 && sync_item_infos.Hash.ExternalElemMd5 == 0)
                    {
                        HashState = HashState.BothDeleted;
                    }
                    else if (sync_item_infos.Hash.SolrovanElemMd5 != 0 && sync_item_infos.Hash.ExternalElemMd5 != 0)
                    {
                        HashState = HashState.BothPresent;
                    }
                    else if (sync_item_infos.Hash.SolrovanElemMd5 == 0 && sync_item_infos.Hash.ExternalElemMd5 != 0)
                    {
                        // Only a zero Solrovan hash with a non-zero external hash is the
                        // MDB-deleted case by meaning.
                        HashState = HashState.MdbDeleted;
                    }
                    else
                    {
                        // The reverse case (external zero, Solrovan non-zero) is also classified
                        // as MdbDeleted, so it uses the same table rows.
                        HashState = HashState.MdbDeleted;
                    }
                }
            }
        }

        /// <summary>
        /// Merge items by UID or by SecondaryUID.
        /// </summary>
        private readonly MergeItemsByEnum _mergeBy;

        /// <summary>
        /// Lookup table from item state to the action flags to run; rows are replaced per control
        /// mode in the constructor, and states without a row are reported in FillActions.
        /// </summary>
        private readonly Dictionary<SyncItemState, Actions> _statesToActions;
        /// <summary>
        /// Actions <=> SyncItems which can be used for mass synchronization (by SQL queries).
        /// </summary>
        public readonly Dictionary<Actions, List<SyncItem>> ActionsItems;

        /// <summary>
        /// Constructor for <see cref="ActionResolver"/>.
        /// </summary>
        /// <param name="db_sync_settings">Settings for synchronization.</param>
        /// <param name="merge_by">Merge items by UID or by SecondaryUID.</param>
        public ActionResolver(DbSyncSettings db_sync_settings, MergeItemsByEnum merge_by)
        {
            // No row exists for an absent EDB item together with an absent MDB item, nor for an
            // absent MDB item with any hash state other than NotExist; such records fall to the
            // Debug.Fail branch.
            _statesToActions = new Dictionary<SyncItemState, Actions>
            {
                {new SyncItemState(DbItemState.Absent, DbItemState.Present, HashState.NotExist), Actions.None},
                {new SyncItemState(DbItemState.Absent, DbItemState.LogicalyDeleted, HashState.NotExist), Actions.None},

                {new SyncItemState(DbItemState.Present, DbItemState.Absent, HashState.NotExist), Actions.AddMdb | Actions.AddOrUpdateHash},
                {new SyncItemState(DbItemState.Present, DbItemState.Present, HashState.NotExist), Actions.AddOrUpdateHash | Actions.Update},
                {new SyncItemState(DbItemState.Present, DbItemState.LogicalyDeleted, HashState.NotExist), Actions.AddOrUpdateHash | Actions.RestoreMdb | Actions.Update},

                {new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.Absent, HashState.NotExist), Actions.AddMdb | Actions.AddOrUpdateHash},
                {new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.Present, HashState.NotExist), Actions.AddOrUpdateHash | Actions.DeleteMdb},
                {new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.LogicalyDeleted, HashState.NotExist), Actions.AddOrUpdateHash},

                {new SyncItemState(DbItemState.Absent, DbItemState.Present, HashState.MdbDeleted), Actions.DeleteMdb | Actions.DeleteHash},
                {new SyncItemState(DbItemState.Absent, DbItemState.LogicalyDeleted, HashState.MdbDeleted), Actions.DeleteHash},

                {new SyncItemState(DbItemState.Present, DbItemState.Present, HashState.MdbDeleted), Actions.AddOrUpdateHash | Actions.Update},
                {new SyncItemState(DbItemState.Present, DbItemState.LogicalyDeleted, HashState.MdbDeleted), Actions.AddOrUpdateHash},

                {new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.Present, HashState.MdbDeleted), Actions.AddOrUpdateHash | Actions.DeleteMdb},
                {new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.LogicalyDeleted, HashState.MdbDeleted), Actions.AddOrUpdateHash},

                {new SyncItemState(DbItemState.Absent, DbItemState.Present, HashState.BothPresent), Actions.DeleteMdb | Actions.DeleteHash},
                {new SyncItemState(DbItemState.Absent, DbItemState.LogicalyDeleted, HashState.BothPresent), Actions.DeleteHash},

                {new SyncItemState(DbItemState.Present, DbItemState.Present, HashState.BothPresent), Actions.AddOrUpdateHash | Actions.Update},
                {new SyncItemState(DbItemState.Present, DbItemState.LogicalyDeleted, HashState.BothPresent), Actions.AddOrUpdateHash},

                {new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.Present, HashState.BothPresent), Actions.AddOrUpdateHash | Actions.DeleteMdb},
                {new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.LogicalyDeleted, HashState.BothPresent), Actions.AddOrUpdateHash},

                {new SyncItemState(DbItemState.Absent, DbItemState.Present, HashState.BothDeleted), Actions.DeleteMdb | Actions.DeleteHash},
                {new SyncItemState(DbItemState.Absent, DbItemState.LogicalyDeleted, HashState.BothDeleted), Actions.DeleteHash},

                {new SyncItemState(DbItemState.Present, DbItemState.Present, HashState.BothDeleted), Actions.AddOrUpdateHash | Actions.Update},
                {new SyncItemState(DbItemState.Present, DbItemState.LogicalyDeleted, HashState.BothDeleted), Actions.AddOrUpdateHash | Actions.RestoreMdb | Actions.Update},

                {new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.Present, HashState.BothDeleted), Actions.AddOrUpdateHash | Actions.DeleteMdb},
                {new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.LogicalyDeleted, HashState.BothDeleted), Actions.AddOrUpdateHash},
            };

            // Every action set that the table, the mode overrides and the timestamp reduction can
            // produce has a list here; a value without a list would be dropped silently at the
            // lookup in FillActions.
            ActionsItems = new Dictionary<Actions, List<SyncItem>>
            {
                { Actions.AddEdb | Actions.AddOrUpdateHash, new List<SyncItem>() },
                { Actions.AddMdb | Actions.AddOrUpdateHash, new List<SyncItem>() },
                { Actions.AddOrUpdateHash | Actions.DeleteEdb, new List<SyncItem>() },
                { Actions.AddOrUpdateHash | Actions.DeleteMdb, new List<SyncItem>() },
                { Actions.DeleteMdb | Actions.DeleteHash, new List<SyncItem>() },
                { Actions.AddOrUpdateHash | Actions.RestoreEdb | Actions.Update, new List<SyncItem>() },
                { Actions.AddOrUpdateHash | Actions.RestoreMdb | Actions.Update, new List<SyncItem>() },
                { Actions.AddOrUpdateHash | Actions.Update, new List<SyncItem>() },
                { Actions.AddOrUpdateHash, new List<SyncItem>() },
                { Actions.DeleteHash, new List<SyncItem>() },
                { Actions.None, new List<SyncItem>() }
            };

            // Modes other than the two handled keep the default rows. For example,
            // Absent/Present/NotExist yields None by default but AddEdb | AddOrUpdateHash under
            // either create mode.
            switch (db_sync_settings.ExternalItemsControlMode)
            {
                case(ExternalItemsControlMode.DeleteCreate):
                    _statesToActions[new SyncItemState(DbItemState.Absent, DbItemState.Present, HashState.NotExist)] = Actions.AddEdb | Actions.AddOrUpdateHash;
                    // Only DeleteCreate lets a logically deleted MDB item with a hash present on
                    // both sides cause DeleteEdb instead of a hash-only refresh.
                    _statesToActions[new SyncItemState(DbItemState.Present, DbItemState.LogicalyDeleted, HashState.BothPresent)] = Actions.AddOrUpdateHash | Actions.DeleteEdb;
                    _statesToActions[new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.Present, HashState.BothDeleted)] = Actions.AddOrUpdateHash | Actions.RestoreEdb | Actions.Update;
                    break;
                case(ExternalItemsControlMode.NonDeleteCreate):
                    _statesToActions[new SyncItemState(DbItemState.Absent, DbItemState.Present, HashState.NotExist)] = Actions.AddEdb | Actions.AddOrUpdateHash;
                    _statesToActions[new SyncItemState(DbItemState.LogicalyDeleted, DbItemState.Present, HashState.BothDeleted)] = Actions.AddOrUpdateHash | Actions.RestoreEdb | Actions.Update;
                    break;
            } 
            _mergeBy = merge_by;
        }

        /// <summary>
        /// Fill actions for items.
        /// </summary>
        /// <param name="edb_items"></param>
        /// <param name="mdb_items"></param>
        /// <param name="hashes"></param>
        public void FillActions(List<IntegrationAdapter.MediaItemInfo> edb_items, List<IntegrationAdapter.MediaItemInfo> mdb_items, IEnumerable<DBApi.intgr_SyncElemItemsData> hashes)
        {
            // The join must come first, since classification reads the EdbItemInfo, MdbItemInfo
            // and Hash that the join sets on each SyncItem.
            var full_map = MakeFullOuterJoin(edb_items, mdb_items, hashes);
            FillActions(full_map);
        }

        private List<SyncItem> MakeFullOuterJoin(List<IntegrationAdapter.MediaItemInfo> edb_items, List<IntegrationAdapter.MediaItemInfo> mdb_items, IEnumerable<DBApi.intgr_SyncElemItemsData> hashes)
        {
            // EDB items are keyed by UID or SecondaryUID, per _mergeBy, together with partition;
            // two EDB items with the same key make ToDictionary throw.
            var all_items_dict = edb_items.ToDictionary(x => new Tuple<string, TORBEVIA.Schedule.Types.PartitionEnum>(_mergeBy == MergeItemsByEnum.ById ? x.UID : x.SecondaryUID, x.PartitionType), y => new SyncItem { EdbItemInfo = y });

            // Hashes are keyed by the MDB item id, so duplicate SolrovanElemId values throw here.
            var hashes_dict = hashes.ToDictionary(x => x.SolrovanElemId);

            // Records are emitted in MDB list order, followed by the EDB items that no MDB item
            // matched.
            var result_list = new List<SyncItem>();

            foreach (var mdb_item in mdb_items)
            {
                SyncItem sync_item = null;
                // MDB items are always matched by SecondaryUID and partition, whatever _mergeBy
                // is. Matched entries are taken out of the dictionary, so they are not added again
                // by the AddRange below.
                if (!all_items_dict.TryGetAndRemove(new Tuple<string, TORBEVIA.Schedule.Types.PartitionEnum>(mdb_item.SecondaryUID, mdb_item.PartitionType), out sync_item)) //check for not inited sync_item
                {
                    sync_item = new SyncItem();
                }
                
                sync_item.MdbItemInfo = mdb_item;
                
                DBApi.intgr_SyncElemItemsData element_info;
                // When no hash has this MDB id, TryGetValue leaves element_info null, so the
                // record is classified with HashState.NotExist.
                hashes_dict.TryGetValue(sync_item.MdbItemInfo.Id, out element_info);
                sync_item.Hash = element_info;
                
                result_list.Add(sync_item);
            }

            // EDB-only records get no hash, because hashes are found through the MDB id; they
            // always classify as EDB present or deleted, MDB absent, NotExist, which maps to
            // AddMdb | AddOrUpdateHash.
            result_list.AddRange(all_items_dict.Values);

            return result_list;
        }

        private void FillActions(List<SyncItem> full_map)
        {
            foreach (var val in full_map)
            {
                Actions actions;
                // A new SyncItemState is built per record and matched by value against the table
                // rows.
                if (_statesToActions.TryGetValue(new SyncItemState(val), out actions))
                {
                    actions = TryChangeUpdateToAddOrUpdateHashByTimestamps(actions, val);
                    List<SyncItem> actions_items;
                    // A record whose action set has no list is not stored anywhere.
                    if (ActionsItems.TryGetValue(actions, out actions_items))
                    {
                        actions_items.Add(val);
                    }
                }
                else
                {
                    // On a miss TryGetValue sets actions to None, so the message always shows
                    // None; the record is not placed in any list.
                    Debug.Fail("Unexpected actions set: " + actions + " for item: " + val);
                }
            }
        }

        /// <summary>
        /// Every row carrying Update has both an EDB and an MDB item, so both infos are non-null
        /// when the timestamps are read.
        /// </summary>
        private static Actions TryChangeUpdateToAddOrUpdateHashByTimestamps(Actions action, SyncItem sync_item_infos)
        {
            if (!action.HasFlag(Actions.Update))
            {
                return action;
            }
            // Both stored timestamps must equal the current item timestamps. Example: an Update |
            // RestoreMdb | AddOrUpdateHash set whose hash timestamps both match comes back as
            // AddOrUpdateHash alone, so the restore flag is dropped too.
            if (sync_item_infos.Hash != null && sync_item_infos.Hash.SolrovanElemTimestamp == sync_item_infos.MdbItemInfo.Timestamp && sync_item_infos.Hash.ExternalElemTimestamp == sync_item_infos.EdbItemInfo.Timestamp)
            {
                return Actions.AddOrUpdateHash;
            }
            return action;
        }
    }
}
