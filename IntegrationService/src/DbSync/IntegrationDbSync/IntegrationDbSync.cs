/*
 * Synchronizes media items between the MDB, reached through IDBApi and an Entity Framework
 * context, and an external database, reached through IIntegrationAdapter, for one configured sync
 * database and its station. SyncDb loads the configuration: sync categories per partition,
 * attribute names and field mappings. CreateSyncItemsInfo then reads both sides in parallel and
 * lets ActionResolver group item pairs by the actions they need. SyncItems feeds each group
 * through DoPaging in pages of 100, where create, restore, update, delete and hash-record steps
 * run against the two databases. Per-item CRC hashes in intgr_SyncElemItemsData record the last
 * synced state of each side, with 0 marking a deleted or missing side. MDB ID numbers carry an
 * optional postfix in storage, which is stripped while items are compared in memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Entity;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Contracts;
using Contracts.Settings;
using TORBEVIA.Administration.Base;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Interfaces;
using DBApi;
using IntegrationAdapter;
using IntegrationService.DbQueries;
using NetHelpers;
using PlayerContract;

namespace IntegrationService.DbSync.IntegrationDbSync
{
    public class IntegrationDbSync
    {
        /// <summary>
        /// Ten minutes: the longest the paired read tasks in CreateSyncItemsInfo and the paired
        /// write tasks in UpdateItemsForPage are waited on before a TimeoutException is thrown.
        /// </summary>
        private const int MILLISECONDS_TIMEOUT = 600000;

        /// <summary>
        /// Keys of page statistics buckets. Each is joined with GetDbName, so "Created on " becomes
        /// "Created on MDB" or "Created on EDB".
        /// </summary>
        private const string CREATED_ON = "Created on ";
        private const string RESTORED_ON = "Restored on ";
        private const string DELETED_ON = "Deleted on ";
        private const string UPDATED_ON = "Updated on ";
        private const string FAILED_CREATED_ON = "Failed creating on ";
        private const string FAILED_RESTORED_ON = "Failed restoring on ";
        private const string FAILED_DELETED_ON = "Failed deleting on ";
        private const string FAILED_UPDATED_ON = "Failed updating on ";

        /// <summary>
        /// Bucket keys for hash-record operations. These are used as they are, without a database
        /// name.
        /// </summary>
        private const string UPDATED_HASHES = "Updated hashes";
        private const string CREATED_HASHES = "Created hashes";
        private const string DELETED_HASHES = "Deleted hashes";
        private const string FAILED_UPDATED_HASHES = "Failed updating hashes";
        private const string FAILED_CREATED_HASHES = "Failed creating hashes";
        private const string FAILED_DELETED_HASHES = "Failed deleting hashes";

        /// <summary>
        /// Separates an MDB ID_Number from the station postfix; for example "A123" with postfix
        /// "tv" is stored as "A123.tv".
        /// </summary>
        public const string PostfixSeparator = ".";

        private readonly IPropertyLayoutHelper _layoutHelperBase;
        private readonly IIntegrationAdapter _adapter;
        /// <summary>
        /// DoPaging replaces this with a fresh instance for each page and sets it to null after
        /// paging ends. The *InDb and hash methods record into it, so they are only meant to run
        /// while a page is being processed.
        /// </summary>
        private PageIntegrationStatistics _currentPageStatistics;
        private Stopwatch _progressTime;

        /// <summary>
        /// Cancelled by Interrupt. _cancellationToken is its token and is passed to each Task.Run.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        private CancellationToken _cancellationToken = default(CancellationToken);

        private readonly IDBApi _mdbApi;

        private readonly IDebugLogStream _debugLogStream;
        private readonly IDebugLogStream _debugLogStreamUser;

        /// <summary>
        /// Set by the constructor, then replaced in SyncDb by the entity loaded through
        /// DbContextWithoutDetect, so later edits to it belong to that context.
        /// </summary>
        private intgr_SyncDataBases _syncDataBase;
        /// <summary>
        /// Station postfix with separators removed, or null when none is configured. It is read by
        /// the postfix helpers and by the MDB query.
        /// </summary>
        private string IdnumberPostfix;

        private readonly DbSyncSettings _dbSyncSettings;

        private intgr_Stations _syncStation;

        /// <summary>
        /// For each partition, a map from attribute id to attribute name. SyncDb fills it for every
        /// PartitionEnum value and passes it to the adapter as its attribute cache.
        /// </summary>
        private readonly Dictionary<PartitionEnum, Dictionary<int, string>> _dicAttribs = new Dictionary<PartitionEnum, Dictionary<int, string>>();

        /// <summary>
        /// Field mappings of the station. Their order sets the order of values in
        /// CalculateItemHash, so reordering them changes every computed hash.
        /// </summary>
        private List<intgr_FieldMapping> _fieldMappingList;

        /// <summary>
        /// One sync category per MDB partition. Its keys decide which partitions are read from
        /// either side.
        /// </summary>
        private Dictionary<PartitionEnum, SyncCategory> _syncCategories;

        /// <summary>
        /// Reset when SyncDb starts its work and set when it ends, so that Interrupt can wait for
        /// the run to stop.
        /// </summary>
        private readonly AutoResetEvent _finished = new AutoResetEvent(false);

        /// <summary>
        /// Static, so one context is shared by all instances. DbContextWithoutDetect creates it on
        /// first use, and SyncDb disposes and clears it after a successful run.
        /// </summary>
        private static DBEntities _dbContextWithoutDetect;

        private readonly SummaryIntegrationStatistics _summaryStatistics = new SummaryIntegrationStatistics();
        
        /// <summary>
        /// Copies field values across a sync item before an update. When MDB is the target, each
        /// field mapped toward MDB is read from the external layout and written into the MDB
        /// layout, skipping Deleted, ID_Number and null values. The MDB ID_Number is then set to
        /// the external one with the postfix added. When the external side is the target, its
        /// DataBaseItem is replaced outright by a clone of the MDB one, so no field mapping applies
        /// in that direction.
        /// </summary>
        private void UpdateModels(SyncItem sync_item, bool is_mdb)
        {
            if (is_mdb)
            {
                PartitionEnum sync_item_partition = sync_item.MdbItemInfo.PartitionType;
                IPropertyLayout mdb_prop_layout = CreatePropertyLayout(sync_item.MdbItemInfo);
                IPropertyLayout edb_prop_layout = CreatePropertyLayout(sync_item.EdbItemInfo);
                List<intgr_FieldMapping> field_mapping_list = _fieldMappingList;
                foreach (intgr_FieldMapping field_mapping in field_mapping_list.Where(field_mapping => field_mapping.SyncToMdb))
                {
                    if (field_mapping.SolrovanFieldId == "Deleted")
                        continue;

                    if (field_mapping.SolrovanFieldId == "ID_Number")
                        continue; //пока что не трогаем ID_Number, поле из структуры. Оно одновременно является полем уникальности и должно быть рассчитано отдельно.

                    // Values are read as objects rather than strings, so attribute value lists can
                    // be passed on whole to SetPropValueToLayout.
                    object prop_value = GetPropValueFromLayout(field_mapping, edb_prop_layout, sync_item_partition,
                        AttrValueTransformTypes.AttrValueAsObject);

                    if (prop_value == null)
                        continue;

                    // For a category field the value is the external list of categories. The MDB
                    // item's own categories that IsSubCategoryOf does not relate to this
                    // partition's sync category are appended to it, so the MDB item keeps them
                    // while its sync-category entries come from the external side.
                    if (field_mapping.IsCategory)
                    {
                        IEnumerable<IMdbAttributeValue> cats = sync_item.MdbItemInfo.DataBaseItem.GetCategories();
                        IEnumerable<IMdbAttributeValue> cats_to_add = cats.Where(x => !x.IsSubCategoryOf(_syncCategories[sync_item.MdbItemInfo.PartitionType].CategoryName));
                        // Обновляем приемщика категориями, кроме той категории для которой настривается синк
                        (prop_value as List<IMdbAttributeValue>).AddRange(cats_to_add);
                    }
                    SetPropValueToLayout(field_mapping, mdb_prop_layout, sync_item_partition, prop_value);
                }
                // Устанавливаем постфикс для ID_Number
                sync_item.MdbItemInfo.MediaItem.MediaInfo.ID_Number =
                    AddPostfixToSecodaryUID(sync_item.EdbItemInfo.MediaItem.MediaInfo.ID_Number);
            }
            else
            {
                // The MDB DataBaseItem must implement ICloneable; otherwise the cast throws
                // InvalidCastException.
                sync_item.EdbItemInfo.DataBaseItem = (IDataBaseItem)((ICloneable)sync_item.MdbItemInfo.DataBaseItem).Clone();
            }
        }
        
        /// <summary>
        /// Writes one mapped value into a layout. Plain properties go through SetPropertyValue by
        /// field id. Attribute fields need an AttributeDbName and a value that is a sequence of
        /// IMdbAttributeValue. Failures are only logged, so one bad field does not stop the rest of
        /// the item.
        /// </summary>
        private void SetPropValueToLayout(IFieldMapping field_mapping, IPropertyLayout prop_layout, PartitionEnum partition, object prop_value)
        {
            string error_message;
            if (field_mapping.IsAttribute == false)
            {
                if (prop_layout.SetPropertyValue(field_mapping.SolrovanFieldId, prop_value, out error_message) == false)
                {
                    _debugLogStream.Write(LogLevelEnum.Warning, 
                        string.Format("Elem {0}: Can`t set property '{1}' with value '{2}'. Out message: '{3}'", 
                            prop_layout.Name, field_mapping.SolrovanFieldId, prop_value, error_message));
                }
            }
            else
            {
                if (string.IsNullOrEmpty(field_mapping.AttributeDbName))
                {
                    _debugLogStream.Write(LogLevelEnum.Error, 
                        string.Format("Elem {0}: Can`t find attribute id in field '{1}'", prop_layout.Name, field_mapping.SolrovanFieldId));
                    return;
                }
                
                if (prop_value is IEnumerable<IMdbAttributeValue>)
                {
                    var attr_values = (IEnumerable<IMdbAttributeValue>)prop_value;
                    IMdbAttribute attr;
                    // The attribute id is taken from the first value. For an empty list it is
                    // looked up by name instead, so the attribute can still be written with no
                    // values. If the name is unknown (key 0), GetAttribute has already logged it
                    // and nothing is written.
                    var first_val = attr_values.FirstOrDefault();
                    if (first_val == null)
                    {
                        var attr_tmp = GetAttribute(field_mapping.AttributeDbName, partition);
                        if (attr_tmp.Key == 0) return;
                        attr = new MdbAttributeImpl { DbId = (uint)attr_tmp.Key };
                    }
                    else
                    {
                        attr = first_val.Attribute;
                    }
                        
                    if (prop_layout.SetAttrPropertyValue(attr.DbId.ToString(), attr.AttributeName, attr_values, out error_message) == false)
                    {
                        _debugLogStream.Write(LogLevelEnum.Warning, 
                            string.Format("Elem {0}: Can`t set attribute property '{1}' with value '{2}'. Out message: '{3}'", 
                                prop_layout.Name, field_mapping.SolrovanFieldId, prop_value, error_message));
                    }
                }
            }
        }
        
        /// <summary>
        /// Chooses how GetPropValueFromLayout returns attribute values: as the raw object for
        /// copying between layouts, or as a string for hashing.
        /// </summary>
        private enum AttrValueTransformTypes
        {
            AttrValueAsObject,
            AttrValueAsString
        }
        
        /// <summary>
        /// Reads one mapped value. Plain properties come from GetPropertyValue. Attributes are
        /// resolved to an id by name and read with GetAttrPropertyValue. With AttrValueAsString, a
        /// single value gives its AttributeValue and a list gives JoinValuesToString, so
        /// CalculateItemHash can append text; any other value is returned unchanged.
        /// </summary>
        private object GetPropValueFromLayout(IFieldMapping field_mapping, IPropertyLayout prop_layout, PartitionEnum partition, AttrValueTransformTypes transform)
        {
            object prop_value;
            if (!field_mapping.IsAttribute)
            {
                prop_value = prop_layout.GetPropertyValue(field_mapping.SolrovanFieldId);
            }
            else
            {
                var attr = GetAttribute(field_mapping.AttributeDbName, partition);
                // Key 0 is the default KeyValuePair, meaning the name was not found. Returning
                // null makes callers skip the field.
                if (attr.Key == 0) return null;

                prop_value = prop_layout.GetAttrPropertyValue(attr.Key.ToString(), attr.Value);
                if (transform == AttrValueTransformTypes.AttrValueAsObject)
                    return prop_value;

                if (prop_value is IMdbAttributeValue)
                    return ((IMdbAttributeValue) prop_value).AttributeValue;

                if (prop_value is IEnumerable<IMdbAttributeValue>)
                    return ((IEnumerable<IMdbAttributeValue>) prop_value).JoinValuesToString();
            }
            
            return prop_value;
        }

        /// <summary>
        /// Finds an attribute by name with a linear scan of the partition's id-to-name map. A miss
        /// returns a pair with Key 0 and a null Value and is written to the user log. The partition
        /// must be a key of _dicAttribs, which SyncDb fills for every PartitionEnum value.
        /// </summary>
        private KeyValuePair<int, string> GetAttribute(string attr_name, PartitionEnum partition)
        {
            var attribute = _dicAttribs[partition].FirstOrDefault(x => x.Value == attr_name);
            if (attribute.Key == 0)
            {
                _debugLogStreamUser.Write(LogLevelEnum.Error, string.Format("Can`t find attribute with name '{0}' for partition '{1}' in DB", attr_name, partition));
            }
            return attribute;
        }

        /// <summary>
        /// Hashes the fields of one side that flow in the given direction: ToMdb uses fields with
        /// SyncToMdb, and ToExternal uses those with SyncToExternal. Deleted is skipped, and null
        /// values add nothing. The string forms are concatenated in mapping order and run through
        /// CRC.CalcCrc. The uint result is cast to int, so values above int.MaxValue come out
        /// negative. A deleted item hashes to 0, the same value UpdateHash uses for a missing side.
        /// </summary>
        private int CalculateItemHash(MediaItemInfo item, ApplyChangesTypes changes_types)
        {
            if (item.Deleted)
                return 0;
            
            var prop_layout = CreatePropertyLayout(item);
            var partition = item.PartitionType;
            // The builder comes from a pool, and GetStringAndRelease below returns it.
            var stringBuilder = StringBuilderCache.Acquire();
            
            foreach (var fieldMapping in _fieldMappingList)
            {
                if (!fieldMapping.SyncToMdb && !fieldMapping.SyncToExternal)
                    continue;

                if (!(fieldMapping.SyncToMdb && changes_types == ApplyChangesTypes.ToMdb ||
                      fieldMapping.SyncToExternal && changes_types == ApplyChangesTypes.ToExternal))
                    continue;

                if (fieldMapping.SolrovanFieldId == "Deleted")
                    continue;

                var val = GetPropValueFromLayout(fieldMapping, prop_layout, partition, AttrValueTransformTypes.AttrValueAsString);
                if (val != null) stringBuilder.Append(val);
            }
            
            var crcString = StringBuilderCache.GetStringAndRelease(stringBuilder);
            return (int) CRC.CalcCrc(crcString, uint.MaxValue);
        }
        
        /// <summary>
        /// Builds a property layout over the item's DataBaseItem, named after that item so log
        /// messages can identify it. ScheduleItem.ConstructLayout then adds the partition's
        /// attributes from the item's PropertyStorage.
        /// </summary>
        private IPropertyLayout CreatePropertyLayout(MediaItemInfo item)
        {
            var prop_layout = _layoutHelperBase.TryBuildPropertyLayout(item.DataBaseItem);
            prop_layout.Name = item.DataBaseItem.ToString();
            var partition = item.PartitionType;
            TORBEVIA.Schedule.TypesFactory.ScheduleItem.ConstructLayout(prop_layout, _dicAttribs[partition], item.MediaItem.PropertyStorage, partition, true);
            return prop_layout;
        }

        /// <summary>
        /// Reads every item of one side. For MDB, the postfix is stripped and duplicated ID numbers
        /// are cleared in the database; items left without a secondary UID are then dropped, which
        /// removes the duplicates that ClearDuplicatedIdNumbers cleared. External items are the
        /// values of the adapter's dictionary of all items for the station. Both sides are then
        /// limited to partitions that have a sync category. The result is lazy and is materialized
        /// in CreateSyncItemsInfo.
        /// </summary>
        private IEnumerable<MediaItemInfo> GetAllExistingDbItems(bool is_mdb)
        {
            var allExistedMediaItems = new List<MediaItemInfo>();
            if (is_mdb)
            {
                allExistedMediaItems = GetMdbMediaItemInfos();

                foreach (var mdbMii in allExistedMediaItems)
                {
                    SetSecondaryUID(mdbMii, RemovePostfixFromSecodaryUID(mdbMii.SecondaryUID));
                }

                ClearDuplicatedIdNumbers(allExistedMediaItems);

                allExistedMediaItems.RemoveAll(x => x.SecondaryUID == null);
            }
            else
            {
                allExistedMediaItems = _adapter.GetAllExternalItems(_syncStation.UID).Select(x => x.Value).ToList();
            }

            return allExistedMediaItems.Where(x => _syncCategories.Keys.Contains(x.PartitionType));
        }
        
        /// <summary>
        /// Fetches full DataBaseItems for the given side and stores them in the matching sync
        /// items. MDB UIDs are parsed as ints, so a non-numeric UID throws FormatException.
        /// External items are fetched for all partitions at once. Any failure is logged, sets the
        /// run state to Error and is rethrown to the page.
        /// </summary>
        private void LoadDataBaseItems(List<SyncItem> sync_items, bool is_mdb)
        {
            try
            {
                if (!sync_items.Any()) return;
                List<MediaItemInfo> miiList;
                if (is_mdb)
                {
                    var ids = sync_items.GetUids(is_mdb).Select(int.Parse);
                    var dataBaseItems = _mdbApi.GetItems(ids);
                    miiList = GetMiisFromDataBaseItems(dataBaseItems);
                }
                else
                {
                    miiList = _adapter.GetDBItems(_syncStation.UID, PartitionEnum.MT_UNDEFINED, sync_items.GetUids(is_mdb)).ToList();
                    foreach (var x in miiList)
                    {
                        // Attribute 1 holds categories. External items without it get their
                        // partition's sync category name, which requires that partition to be a
                        // key of _syncCategories.
                        if (x.MediaItem.PropertyStorage.AttributeExists(1u))
                            continue;

                        var cat = _syncCategories[x.PartitionType];
                        x.MediaItem.PropertyStorage.AddOrUpdateStorage(1u, "Categories", cat.CategoryName);
                    }
                }

                SetMediaItemsToSyncItems(sync_items, miiList, is_mdb);

                if (miiList.Any())
                {
                    _debugLogStreamUser.Write(LogLevelEnum.Info, string.Format("Success selecting {0} items from {1}", miiList.Count, GetDbName(is_mdb)));
                }
            }
            catch (Exception ex)
            {
                WriteException(ex, string.Format("Fail while selecting {0} items from {1}", sync_items.Count(), GetDbName(is_mdb)));
                throw;
            }
        }
        
        /// <summary>
        /// Wraps raw MDB items into MediaItemInfo records, with the item id as UID and ID_Number as
        /// secondary UID. An item counts as deleted when its Deleted flag is 1 or any of its
        /// categories ends with "\Deleted", the trash categories that DeleteItemsInDb moves items
        /// into. The postfix is stripped so the secondary UID compares with the external side.
        /// </summary>
        private List<MediaItemInfo> GetMiisFromDataBaseItems(IEnumerable<IDataBaseItem> data_base_items)
        {
            var mis = data_base_items.Select(data_base_item => new MediaItemInfo(data_base_item.Identity.ToString(),
                data_base_item.MediaItem.MediaInfo.ID_Number,
                data_base_item.CalculateTimeStamp(),
                data_base_item.Deleted == 1 || data_base_item.GetCategories().Any(cat => cat.AttributeValue.EndsWith(@"\Deleted")),
                data_base_item.Partition,
                data_base_item)).ToList();
            
            foreach (var mdbMii in mis)
            {
                SetSecondaryUID(mdbMii, RemovePostfixFromSecodaryUID(mdbMii.SecondaryUID));
            }
            
            return mis;
        }

        /// <summary>
        /// Prepares new target items by cloning the source side's MediaItemInfo: is_mdb true fills
        /// MdbItemInfo from the external item, and false fills EdbItemInfo from the MDB item. UID
        /// is cleared so the target database assigns one. An MDB copy takes the external
        /// SecondaryUID when human-readable ids are in use, and the external UID otherwise. An
        /// external copy gets no secondary UID.
        /// </summary>
        private void CloneDataBaseItems(List<SyncItem> sync_items, bool is_mdb)
        {
            foreach (var sync_item in sync_items)
            {
                var original_mii = is_mdb ? sync_item.EdbItemInfo : sync_item.MdbItemInfo;
                var mii = (MediaItemInfo)original_mii.Clone(); 

                mii.UID = null;
                if (is_mdb)
                {
                    sync_item.MdbItemInfo = mii;
                    SetSecondaryUID(sync_item.MdbItemInfo, _adapter.IsHumanReadableUsed ? sync_item.EdbItemInfo.SecondaryUID : sync_item.EdbItemInfo.UID);
                }
                else
                {
                    sync_item.EdbItemInfo = mii;
                    SetSecondaryUID(sync_item.EdbItemInfo, null);
                }
            }
        }

        /// <summary>
        /// Places each fetched item into the sync item with the same UID on that side, using a
        /// linear search per item. Fetched items that match no sync item are only logged.
        /// </summary>
        private void SetMediaItemsToSyncItems(List<SyncItem> sync_items, IEnumerable<MediaItemInfo> media_items, bool is_mdb)
        {
            foreach (var media_item in media_items)
            {
                if (is_mdb)
                {
                    var sync_item = sync_items.FirstOrDefault(x => x.MdbItemInfo.UID == media_item.UID);
                    if (sync_item != null)
                    {
                        sync_item.MdbItemInfo = media_item;
                    }
                    else
                    {
                        SelectedButNotPlaced(media_item, is_mdb);
                    }
                }
                else
                {
                    var sync_item = sync_items.FirstOrDefault(x => x.EdbItemInfo.UID == media_item.UID);
                    if (sync_item != null)
                    {
                        sync_item.EdbItemInfo = media_item;
                    }
                    else
                    {
                        SelectedButNotPlaced(media_item, is_mdb);
                    }
                }
            }
        }

        /// <summary>
        /// Creates items on one side and records them as created or failed in the page statistics.
        /// For MDB, the postfix is added to ID numbers before the write so it is stored. The new
        /// Identity and timestamp are then read back into UID and Timestamp, and the postfix is
        /// removed again for in-memory comparisons. A false result is counted as failed and
        /// returned. An exception is counted, logged and rethrown to DoPaging.
        /// </summary>
        private bool CreateItemsInDb(IEnumerable<MediaItemInfo> create_items, bool is_mdb)
        {
            bool success;
            try
            {
                if (is_mdb)
                {
                    AddPostfixToSecodaryUIDs(create_items);
                    success = _mdbApi.CreateItemsAndUpdateModel(create_items.Select(info => info.DataBaseItem));
                    foreach (var mdb_mii in create_items)
                    {
                        mdb_mii.UID = mdb_mii.DataBaseItem.Identity.ToString();
                        mdb_mii.Timestamp = mdb_mii.DataBaseItem.CalculateTimeStamp();
                    }
                    RemovePostfixFromSecodaryUIDs(create_items);
                }
                else
                {
                    success = _adapter.AddOrUpdateDbItems(_syncStation.UID, create_items);
                }
            }
            catch (Exception ex)
            {
                _currentPageStatistics[FAILED_CREATED_ON + GetDbName(is_mdb)].AddRange(create_items);
                LogCreatingFail(create_items, ex, is_mdb);
                throw;
            }
            if (success)
            {
                _currentPageStatistics[CREATED_ON + GetDbName(is_mdb)].AddRange(create_items);
            }
            else
            {
                _currentPageStatistics[FAILED_CREATED_ON + GetDbName(is_mdb)].AddRange(create_items);
            }
            return success;
        }

        /// <summary>
        /// Restores deleted items. In MDB, items are taken out of the "&lt;category&gt;\Deleted"
        /// trash category of every sync partition, restored by id, and flagged as not deleted. On
        /// the external side, restoring needs adapter support; otherwise NotSupportedException is
        /// thrown and counted as a failed restore.
        /// </summary>
        private void RestoreInDb(IEnumerable<MediaItemInfo> restore_items, PartitionEnum partition, bool is_mdb)
        {
            try
            {
                if (is_mdb)
                {
                    var dict =
                        _syncCategories.ToDictionary(x => x.Key, y => Path.Combine(y.Value.CategoryName, "Deleted"));
                    var ids = GetUids(restore_items).Select(int.Parse);
                    _mdbApi.RemoveFromCategory(ids, dict, true);
                    _mdbApi.RestoreItemsByIds(ids);
                    foreach (var resotre_item in restore_items)
                    {
                        resotre_item.Deleted = false;
                    }
                }
                else
                {
                    if (!_adapter.IsRestoreSupported) throw new NotSupportedException();

                    var item = restore_items.FirstOrDefault();
                    if (item == null)
                        item = new MediaItemInfo(string.Empty);
                    partition = item.PartitionType;
                    _adapter.RestoreDbItems(_syncStation.UID, GetUids(restore_items), PartitionEnum.MT_UNDEFINED);
                }
                _currentPageStatistics[RESTORED_ON + GetDbName(is_mdb)].AddRange(restore_items);
            }
            catch (Exception ex)
            {
                _currentPageStatistics[FAILED_RESTORED_ON + GetDbName(is_mdb)].AddRange(restore_items);
                LogRestoringFail(restore_items, ex, is_mdb);
                throw;
            }
        }

        /// <summary>
        /// Deletes items on one side and records the outcome in the page statistics, as the other
        /// *InDb methods do.
        /// </summary>
        private void DeleteItemsInDb(IEnumerable<MediaItemInfo> delete_items, bool is_mdb)
        {
            try
            {
                if (is_mdb)
                {
                    // В мбд мы не удаляем, а переносим в корзину для каждой категории
                    var dict =
                        _syncCategories.ToDictionary(x => x.Key, y => MdbValuesFactory.CombineCategoryNames(y.Value.CategoryName, "Deleted"));
                    
                    // When this setting is on, each item is first taken out of every category
                    // string that contains its partition's sync category name. This reads the
                    // DataBaseItem, and DeleteItemsForPage loads it for exactly this case.
                    if (_dbSyncSettings.RemoveFromSyncCategoryWhenDeleted)
                    {
                        foreach (var item in delete_items)
                        {
                            var cat_name = _syncCategories[item.DataBaseItem.Partition].CategoryName;
                            foreach (var category_string in item.DataBaseItem.GetCategoryStrings().Where(x => x.Contains(cat_name)))
                                _mdbApi.RemoveFromCategory(new[] {item.Id}, new Dictionary<PartitionEnum, string>() {{item.PartitionType, category_string}}, false);
                        }
                    }

                    // The trash category is added through the shared context, so it is SaveChanges
                    // on that context that writes it. The Deleted flag set afterwards makes
                    // CalculateItemHash return 0 for these items.
                    _mdbApi.AddToCategory(GetUids(delete_items).Select(int.Parse), dict, DbContextWithoutDetect);
                    DbContextWithoutDetect.SaveChanges();
                    foreach (var delete_item in delete_items)
                    {
                        delete_item.Deleted = true;
                    }
                }
                else
                {
                    if (!_adapter.IsDeleteSupported) throw new NotSupportedException();
                    _adapter.DeleteDbItems(_syncStation.UID, GetUids(delete_items), PartitionEnum.MT_UNDEFINED);
                }
                _currentPageStatistics[DELETED_ON + GetDbName(is_mdb)].AddRange(delete_items);
            }
            catch (Exception ex)
            {
                _currentPageStatistics[FAILED_DELETED_ON + GetDbName(is_mdb)].AddRange(delete_items);
                LogDeletingFail(delete_items, ex, is_mdb);
                throw;
            }
        }

        /// <summary>
        /// Updates items on one side, with the same postfix handling and statistics as
        /// CreateItemsInDb. The MDB write and the read-back of Identity and timestamp run inside a
        /// DbgLock.
        /// </summary>
        private bool UpdateItemsInDb(IEnumerable<MediaItemInfo> update_items, bool is_mdb)
        {
            bool success;
            
            try
            {
                if (is_mdb)
                {
                    AddPostfixToSecodaryUIDs(update_items);
                    using (var lockObj = new DbgLock(null, "IDBApi.UpdateItemsAndUpdateModel"))
                    {
                        success =
                            _mdbApi.UpdateItemsAndUpdateModel(
                                update_items.Select(info => info.DataBaseItem), null);
                        foreach (var mdb_mii in update_items)
                        {
                            mdb_mii.UID = mdb_mii.DataBaseItem.Identity.ToString();
                            mdb_mii.Timestamp = mdb_mii.DataBaseItem.CalculateTimeStamp();
                        }
                    }
                    RemovePostfixFromSecodaryUIDs(update_items);
                }
                else
                {
                    success = _adapter.AddOrUpdateDbItems(_syncStation.UID, update_items);
                }
            }
            catch (Exception ex)
            {
                _currentPageStatistics[FAILED_UPDATED_ON + GetDbName(is_mdb)].AddRange(update_items);
                LogUpdatingFail(update_items, ex, is_mdb);
                throw;
            }
            
            if (success)
            {
                _currentPageStatistics[UPDATED_ON + GetDbName(is_mdb)].AddRange(update_items);
            }
            else
            {
                _currentPageStatistics[FAILED_UPDATED_ON + GetDbName(is_mdb)].AddRange(update_items);
            }
            return success;
        }

        /// <summary>
        /// Adds the station postfix to each item's secondary UID and to its DataBaseItem ID_Number
        /// before an MDB write.
        /// </summary>
        private void AddPostfixToSecodaryUIDs(IEnumerable<MediaItemInfo> item_infos)
        {
            foreach (var item_info in item_infos)
            {
                SetSecondaryUID(item_info, AddPostfixToSecodaryUID(item_info.SecondaryUID));
            }
        }

        /// <summary>
        /// Reverses AddPostfixToSecodaryUIDs after an MDB write.
        /// </summary>
        private void RemovePostfixFromSecodaryUIDs(IEnumerable<MediaItemInfo> item_infos)
        {
            foreach (var item_info in item_infos)
            {
                SetSecondaryUID(item_info, RemovePostfixFromSecodaryUID(item_info.SecondaryUID));
            }
        }

        /// <summary>
        /// Keeps the MediaItemInfo secondary UID and the ID_Number of its DataBaseItem (when one is
        /// loaded) equal. The write paths store ID_Number, while comparisons use SecondaryUID.
        /// </summary>
        private static void SetSecondaryUID(MediaItemInfo mdb_mii, string secondary_uid)
        {
            mdb_mii.SecondaryUID = secondary_uid;
            if (mdb_mii.DataBaseItem != null)
            {
                mdb_mii.DataBaseItem.MediaItem.MediaInfo.ID_Number = secondary_uid;
            }
        }

        /// <summary>
        /// Strips a trailing separator plus postfix; for example, with postfix "tv", "A123.tv"
        /// becomes "A123". Other strings, null and empty pass through unchanged. With no postfix
        /// set, normalPostfix is only ".", so just a trailing dot is removed.
        /// </summary>
        private string RemovePostfixFromSecodaryUID(string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            var normalPostfix = PostfixSeparator + IdnumberPostfix;
            if (str.EndsWith(normalPostfix))
            {
                return str.Remove(str.Length - normalPostfix.Length);
            }
            return str;
        }
        
        /// <summary>
        /// Appends the separator and postfix, so "A123" becomes "A123.tv". Nothing changes when no
        /// postfix is set, when the value is null or empty, or when the suffix is already there, so
        /// calling it twice gives the same result as once.
        /// </summary>
        private string AddPostfixToSecodaryUID(string str)
        {
            if (string.IsNullOrEmpty(IdnumberPostfix) || string.IsNullOrEmpty(str) || str.EndsWith(PostfixSeparator + IdnumberPostfix))
                return str;

            str = str + PostfixSeparator + IdnumberPostfix;
            return str;
        }
        
        /// <summary>
        /// A lazy projection, enumerated again each time it is used.
        /// </summary>
        private static IEnumerable<string> GetUids(IEnumerable<MediaItemInfo> sync_items)
        {
            return sync_items.Select(x => x.UID);
        }
        
        /// <summary>
        /// Creates hash records for page items that lack one, then corrects the records of the
        /// whole page.
        /// </summary>
        private void AddOrReconcileHashesForPage(List<SyncItem> sync_items)
        {
            AddHashes(sync_items.Where(x => x.Hash == null).ToList());
            
            ReconcileHashes(sync_items);
        }

        /// <summary>
        /// Creates hash records for item pairs that have no record yet. Missing DataBaseItems are
        /// loaded first, because hashing reads them. Each side is hashed over the fields that flow
        /// out of it: the external item with ToMdb, and the MDB item with ToExternal. All records
        /// are saved in one SaveChanges. A failure is counted for the whole list and rethrown.
        /// </summary>
        private void AddHashes(List<SyncItem> sync_items)
        {
            try
            {
                if (!sync_items.Any()) return;
                LoadDataBaseItems(sync_items.Where(x => x.EdbItemInfo.DataBaseItem == null).ToList(), false);
                LoadDataBaseItems(sync_items.Where(x => x.MdbItemInfo.DataBaseItem == null).ToList(), true);

                foreach (var sync_item in sync_items)
                {
                    int edb_hash = CalculateItemHash(sync_item.EdbItemInfo, ApplyChangesTypes.ToMdb);
                    int mdb_hash = CalculateItemHash(sync_item.MdbItemInfo, ApplyChangesTypes.ToExternal);
                    sync_item.Hash = DbContextWithoutDetect.CreateElemData(_syncDataBase.Id, 
                        sync_item.MdbItemInfo.UID, sync_item.EdbItemInfo.UID, mdb_hash, edb_hash, sync_item.EdbItemInfo.Timestamp, sync_item.MdbItemInfo.Timestamp);
                }

                DbContextWithoutDetect.SaveChanges();
            }
            catch (Exception ex)
            {
                _currentPageStatistics[FAILED_CREATED_HASHES].AddRange(sync_items);
                LogHashesCreatingFail(sync_items, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Selects existing records whose stored external id differs from the current external UID,
        /// or that hold a nonzero hash for a side now deleted. In those records the external id is
        /// updated and each such hash is set to 0, so the record shows the deletion. Only the
        /// selected records are passed on to be saved.
        /// </summary>
        private void ReconcileHashes(List<SyncItem> sync_items)
        {
            sync_items = sync_items.Where(x => x.Hash != null && x.Hash.ExternalElemId != x.EdbItemInfo.UID ||
                                               x.Hash.SolrovanElemMd5 != 0 && x.MdbItemInfo.Deleted ||
                                               x.Hash.ExternalElemMd5 != 0 && x.EdbItemInfo.Deleted).ToList();

            foreach (var sync_item in sync_items)
            {
                sync_item.Hash.ExternalElemId = sync_item.EdbItemInfo.UID;
                if (sync_item.Hash.SolrovanElemMd5 != 0 && sync_item.MdbItemInfo.Deleted) sync_item.Hash.SolrovanElemMd5 = 0;
                if (sync_item.Hash.ExternalElemMd5 != 0 && sync_item.EdbItemInfo.Deleted) sync_item.Hash.ExternalElemMd5 = 0;
            }

            UpdateHashes(sync_items.Select(x => x.Hash));
        }
        
        /// <summary>
        /// Recomputes one half of an item's hash record. is_mdb true refreshes the external half
        /// from EdbItemInfo over ToMdb fields; false refreshes the MDB half from MdbItemInfo over
        /// ToExternal fields, each with its timestamp. A missing side gets hash 0 and keeps its old
        /// timestamp. An item with no record is left alone.
        /// </summary>
        private void UpdateHash(SyncItem sync_item, bool is_mdb)
        {
            if (sync_item.Hash == null) return;

            if (is_mdb)
            {
                if (sync_item.EdbItemInfo == null)
                {
                    sync_item.Hash.ExternalElemMd5 = 0;
                    return;
                }
                sync_item.Hash.ExternalElemMd5 = CalculateItemHash(sync_item.EdbItemInfo, ApplyChangesTypes.ToMdb);
                sync_item.Hash.ExternalElemTimestamp = sync_item.EdbItemInfo.Timestamp;
            }
            else
            {
                if (sync_item.MdbItemInfo == null)
                {
                    sync_item.Hash.SolrovanElemMd5 = 0;
                    return;
                }
                sync_item.Hash.SolrovanElemMd5 = CalculateItemHash(sync_item.MdbItemInfo, ApplyChangesTypes.ToExternal);
                sync_item.Hash.SolrovanElemTimestamp = sync_item.MdbItemInfo.Timestamp;
            }
        }
        
        /// <summary>
        /// The records are entities already changed in memory, so saving the shared context writes
        /// them. An empty list skips the database round trip.
        /// </summary>
        private void UpdateHashes(IEnumerable<intgr_SyncElemItemsData> hashes_to_update)
        {
            try
            {
                if (!hashes_to_update.Any()) return;
                DbContextWithoutDetect.SaveChanges();
            }
            catch (Exception ex)
            {
                _currentPageStatistics[FAILED_UPDATED_HASHES].AddRange(hashes_to_update);
                LogHashesUpdatingFail(hashes_to_update, ex);
                throw;
            }
        }

        /// <summary>
        /// Removes the page's hash records from the context and saves, which deletes them in the
        /// database.
        /// </summary>
        private void DeleteHashesForPage(List<SyncItem> sync_items)
        {
            var hashes = sync_items.Select(x => x.Hash);
            try
            {
                if (!hashes.Any()) return;
                DbContextWithoutDetect.intgr_SyncElemItemsData.RemoveRange(hashes);
                DbContextWithoutDetect.SaveChanges();
            }
            catch (Exception ex)
            {
                _currentPageStatistics[FAILED_DELETED_HASHES].AddRange(hashes);
                LogHashesDeletingFail(hashes, ex);
                throw;
            }
        }

        /// <summary>
        /// Makes the trash category "&lt;category&gt;\Deleted" of each category that the sync database maps to (attribute 1,
        /// in that category's partition), where deleted items are moved; a failure is logged and the sync goes on.
        /// </summary>
        private void TryCreateTrashCategories(DBEntities context)
        {
            try
            {
                foreach (var sync_to_attr_val in _syncDataBase.intgr_SyncToAttrVals)
                {
                    // Find returns an entity the context already tracks without a query, and loads
                    // it otherwise. A mapped category id that no longer exists is skipped.
                    var category = context.ATTRIB_VALS.Find(sync_to_attr_val.attrval_id);
                    if (category == null)
                    {
                        continue;
                    }
                    context.CreateAttrValsRecursive(MdbValuesFactory.CombineCategoryNames(category.Name, "Deleted"), category.Type, 1);
                }
            }
            catch (Exception ex)
            {
                _debugLogStream.Write(LogLevelEnum.Warning, string.Format("Can not create the trash categories: {0}", ex.Message), "TryCreateTrashCategories");
            }
        }

        private List<MediaItemInfo> GetMdbMediaItemInfos()
        {
            var cats = _syncCategories.Select(cat => new
            {
                catname = string.Format("{0}{1}{2}", cat.Value.CategoryName, '\\', "Deleted"),
                partition = cat.Value.Partition
            }).ToList();
            var parameters = cats.Select(x => (object)x.catname).ToList();
            var cat_list = string.Join(", ", cats.Select((x, index) => "@p" + index));
            var part_list = string.Join(", ", cats.Select(x => (int)x.partition));
            var cmd = string.Format(
                @"SELECT PH.id AS Id,
       PH.ID_Number AS SecondaryUID,
       CAST(PH.TmStamp AS bigint) AS Timestamp,
       PH.Type AS Partition,
       CAST((CASE
            WHEN PH.Deleted = 1
                 OR EXISTS
                   (SELECT PH_TO_ATTRVALS.id
                    FROM PH_TO_ATTRVALS
                    INNER JOIN ATTRIB_VALS ON PH_TO_ATTRVALS.attrval_id = ATTRIB_VALS.id
                    WHERE PH.id = PH_TO_ATTRVALS.ph_id
                      AND ATTRIB_VALS.Name in ({0})
                      AND ATTRIB_VALS.attr_id = 1 ) THEN 1
            ELSE 0
        END) as bit) AS Deleted
FROM PH
WHERE PH.ID_Number <> ''  
  AND PH.Archive = 0
  AND PH.Type in ({1})
	", cat_list, part_list);

            // Without a postfix, ID numbers containing any dot are left out. With a postfix such
            // as "tv", only ID numbers ending in ".tv" are read, so items carrying another postfix
            // are excluded.
            if (string.IsNullOrEmpty(IdnumberPostfix))
            {
                //postfix isn`t set, get items without postfix
                cmd += "AND PH.ID_Number NOT LIKE '%.%'";
            }
            else
            {
                //postfix is set, get items with postfix
                cmd += string.Format("AND PH.ID_Number LIKE '%.' + @p{0}", parameters.Count);
                parameters.Add(IdnumberPostfix);
            }
            _debugLogStream.Write(LogLevelEnum.Debug, string.Format("Query is {0}", cmd));
            IEnumerable<MediaItemInfo> allExistedMediaItems = DbContextWithoutDetect.Database.SqlQuery<MediaItemInfo>(cmd, parameters.ToArray()).ToList();
            return allExistedMediaItems.ToList();
        }

        /// <summary>
        /// Resolves MDB items that share an ID number within a partition. The item with the lowest
        /// numeric id keeps the number; the others have ID_Number cleared in the database and their
        /// secondary UID set to null, which makes GetAllExistingDbItems drop them. For example, if
        /// ids 7, 12 and 30 share "ABC", 7 keeps it and 12 and 30 are cleared. A summary of each
        /// group goes to the user log.
        /// </summary>
        private void ClearDuplicatedIdNumbers(List<MediaItemInfo> mdb_items)
        {
            var groppedDuplicates = GetDuplicatesGrouppedByIdNumber(mdb_items);
            
            if (!groppedDuplicates.Any())
                return;
            
            var logMsg = StringBuilderCache.Acquire();
            logMsg.AppendLine("Id_Number duplication found. Clear Id_Number for duplicates");
            
            var duplicatesWithoutOldest = GetDuplicatesWithoutOldest(groppedDuplicates, logMsg);

            var super_pointer = duplicatesWithoutOldest.ToList().Select(x => int.Parse(x.UID)).ToList();

            _mdbApi.ClearIdNumbers(super_pointer);

            foreach (var mdbMii in duplicatesWithoutOldest)
            {
                SetSecondaryUID(mdbMii, null);
            }
            
            _debugLogStreamUser.Write(LogLevelEnum.Warning, StringBuilderCache.GetStringAndRelease(logMsg));
        }

        /// <summary>
        /// Groups items that have a non-empty secondary UID by TypeNumberKey and keeps only the
        /// groups with more than one member.
        /// </summary>
        private static IEnumerable<IGrouping<TypeNumberKey, MediaItemInfo>> GetDuplicatesGrouppedByIdNumber(IEnumerable<MediaItemInfo> mdb_sync_info_items)
        {
            return mdb_sync_info_items
                .Where(info => !string.IsNullOrEmpty(info.SecondaryUID))
                .GroupBy(info => new TypeNumberKey { src = info })
                .Where(g => g.Count() > 1);
        }

        /// <summary>
        /// For each group, leaves the item with the smallest integer UID out of the result and logs
        /// which UIDs were cleared. Every UID must parse as an int.
        /// </summary>
        private static IEnumerable<MediaItemInfo> GetDuplicatesWithoutOldest(IEnumerable<IGrouping<TypeNumberKey, MediaItemInfo>> groupped_duplicates, StringBuilder log_msg)
        {
            var idNumberDuplications = new List<MediaItemInfo>();
            
            foreach (var groppedDuplicates in groupped_duplicates)
            {
                var key = groppedDuplicates.Key.src;
                var min = groppedDuplicates.Min(info => int.Parse(info.UID));

                var remain = groppedDuplicates.Where(duplicate => min != int.Parse(duplicate.UID));
                idNumberDuplications.AddRange(remain);

                log_msg.AppendFormat("IdNumber:{0}\nKept in:{1}\nCleared in:{2}", key.SecondaryUID, min, string.Join(",", remain.Select(x => x.UID)));
                log_msg.AppendLine();
            }
            return idNumberDuplications;
        }

        /// <summary>
        /// Copies items from one side to the other, with is_mdb naming the target. The source side
        /// is loaded, cloned into the target and created there. If creation returns false, the page
        /// stops here. After external items are created, each MDB item is given the external
        /// SecondaryUID or UID and updated in MDB, which stores the link to its external
        /// counterpart in its ID_Number.
        /// </summary>
        private void AddItemsForPage(List<SyncItem> sync_items, bool is_mdb)
        {
            LoadDataBaseItems(sync_items, !is_mdb);
            CloneDataBaseItems(sync_items, is_mdb);

            var create_miis = sync_items.GetMiis(is_mdb);
            if (!CreateItemsInDb(create_miis, is_mdb))
                return;
            
            if (is_mdb) return;

            foreach (var item in sync_items)
            {
                SetSecondaryUID(item.MdbItemInfo, _adapter.IsHumanReadableUsed ? item.EdbItemInfo.SecondaryUID : item.EdbItemInfo.UID);
            }
            UpdateItemsInDb(sync_items.GetMiis(!is_mdb), !is_mdb);
        }

        /// <summary>
        /// Deletes items on the side named by is_mdb, then refreshes both halves of each hash
        /// record, so a side now marked deleted hashes to 0.
        /// </summary>
        private void DeleteItemsForPage(List<SyncItem> sync_items, bool is_mdb)
        {
            if (!sync_items.Any())
                return;

            if (is_mdb && _dbSyncSettings.RemoveFromSyncCategoryWhenDeleted)
            {
                LoadDataBaseItems(sync_items, true);
            }
            
            DeleteItemsInDb(sync_items.GetMiis(is_mdb), is_mdb);
            
            foreach (var item in sync_items.Where(x => x.Hash != null))
            {
                UpdateHash(item, is_mdb);
                UpdateHash(item, !is_mdb);
            }

            UpdateHashes(sync_items.Where(x => x.Hash != null).Select(x => x.Hash));
        }

        private void RestoreItemsForPage(List<SyncItem> sync_items, bool is_mdb)
        {
            // Loads the side opposite to is_mdb. RestoreInDb itself only needs the UIDs of the
            // side being restored.
            LoadDataBaseItems(sync_items, !is_mdb);
            if (is_mdb)
            {
                // MDB restores run once per partition group.
                var gropes = sync_items.GroupBy(sync_item => sync_item.MdbItemInfo.PartitionType);
                foreach (var gr in gropes)
                {
                    RestoreInDb(gr.GetMiis(is_mdb), gr.Key, is_mdb);
                }
            }
            else
            {
                RestoreInDb(sync_items.GetMiis(is_mdb).ToList(), PartitionEnum.MT_UNDEFINED, is_mdb);
            }
            // Instead of computing hashes, the records of restored items get 1 in both hashes and
            // both timestamps. Being nonzero, these values no longer mark either side as deleted.
            foreach (var item in sync_items.Where(x => x.Hash != null))
            {
                item.Hash.ExternalElemMd5 = 1;
                item.Hash.SolrovanElemMd5 = 1;
                item.Hash.ExternalElemTimestamp = 1;
                item.Hash.SolrovanElemTimestamp = 1;
            }

            UpdateHashes(sync_items.Where(x => x.Hash != null).Select(x => x.Hash));
        }

        /// <summary>
        /// Lets ForUpdateDataPreparer, built from this class's loading, hashing, model-copy and
        /// hash-update methods, choose which items to write on each side. Both sides are then
        /// written in parallel. Task.WaitAll waits up to ten minutes and throws AggregateException
        /// if either write throws; a timeout is raised as TimeoutException. Hash records are
        /// prepared only after both writes finish, then saved.
        /// </summary>
        private void UpdateItemsForPage(List<SyncItem> sync_items)
        {
            var preparer = new ForUpdateDataPreparer(LoadDataBaseItems, CalculateItemHash, UpdateModels, UpdateHash, _dbSyncSettings);
            preparer.PrepareDataForUpdate(sync_items);
            
            var edb_update_task = Task.Run(() => UpdateItemsInDb(preparer.EdbMiisToUpdate, false), _cancellationToken);
            var mdb_update_task = Task.Run(() => UpdateItemsInDb(preparer.MdbMiisToUpdate, true), _cancellationToken);
            if (!Task.WaitAll(new[] { edb_update_task, mdb_update_task }, MILLISECONDS_TIMEOUT))
            {
                throw new TimeoutException("Task.WaitAll");
            }
            
            preparer.PrepareHashesToUpdate();
            
            UpdateHashes(sync_items.Where(x => x.Hash != null).Select(x => x.Hash));
        }
        
        /// <summary>
        /// True once Interrupt has cancelled the token source. It is checked between action groups
        /// and between pages, not inside a page.
        /// </summary>
        private bool _isInterrupted
        {
            get { return _cancellationToken.IsCancellationRequested; }
        }

        /// <summary>
        /// Takes the MDB context from IDBApi on first use and turns off automatic change detection,
        /// so tracked entities are not scanned before every query and save. Because the backing
        /// field is static, every instance uses the same context until SyncDb disposes it.
        /// </summary>
        private DBEntities DbContextWithoutDetect
        {
            get
            {
                if (_dbContextWithoutDetect != null)
                    return _dbContextWithoutDetect;

                _dbContextWithoutDetect = (DBEntities)_mdbApi.Context;
                _dbContextWithoutDetect.Configuration.AutoDetectChangesEnabled = false;
                return _dbContextWithoutDetect;
            }
        }

        /// <summary>
        /// Short side names used in log messages and statistics keys.
        /// </summary>
        private static string GetDbName(bool is_mdb)
        {
            return is_mdb ? "MDB" : "EDB";
        }

        /// <summary>
        /// Writes the run state to the operation log through DBContextLogging. When that returns a
        /// log record, its id is stored in the sync database row. Change detection is off on this
        /// context, so the LogId property is marked modified by hand for SaveChanges to write it.
        /// Errors go only to the debug log, so state logging cannot abort a sync.
        /// </summary>
        private void UpdateLogState(IntegrationStates state, string result)
        {
            try
            {
                var oplog = DBContextLogging.UpdateLogState(DbContextWithoutDetect, (int) state, result, _syncDataBase.LogId);
                if (oplog != null)
                {
                    _syncDataBase.LogId = oplog.Id;
                    DbContextWithoutDetect.intgr_SyncDataBases.Attach(_syncDataBase);
                    DbContextWithoutDetect.Entry(_syncDataBase).Property(e => e.LogId).IsModified = true;
                }
                DbContextWithoutDetect.SaveChanges();
            }
            catch (Exception ex)
            {
                _debugLogStream.WriteException(ex);
            }
        }

        /// <summary>
        /// Writes the message and exception text to the user log and the full exception to the
        /// debug log. Passing update_log_state false leaves the run state alone, as SyncDb and
        /// DoPaging do.
        /// </summary>
        private void WriteException(Exception ex, string format, bool update_log_state = true)
        {
            _debugLogStreamUser.Write(LogLevelEnum.Error, string.Format("{0}\nError:{1}", format, ex.Message), "WriteException");
            _debugLogStream.WriteException(ex);
            if (update_log_state)
            {
                UpdateLogState(IntegrationStates.Error, ex.Message);
            }
        }

        /// <summary>
        /// Starts the run timer that WriteSuccess reads, so this must run before WriteSuccess.
        /// </summary>
        private void WriteInProgress()
        {
            _progressTime = Stopwatch.StartNew();
            _debugLogStreamUser.Write(LogLevelEnum.Info, string.Format("*** Synchronization started for station: {0}", _syncStation.Title));
            UpdateLogState(IntegrationStates.InProgress, "Operation in progress");
        }

        private void WriteSuccess()
        {
            _progressTime.Stop();
            _debugLogStreamUser.Write(LogLevelEnum.Info, string.Format("Synchronization finished for station: {0}. Duration: {1}", _syncStation.Title, _progressTime.Elapsed.ToString(@"hh\:mm\:ss")));
            UpdateLogState(IntegrationStates.Success, "Operation success");
        }

        private void WriteInterrupted()
        {
            _debugLogStream.Write(LogLevelEnum.Warning, string.Format("Synchronization interrupted for station: {0}", _syncStation.Title));
            UpdateLogState(IntegrationStates.Interrupted, "Operation interrupted");
        }

        /// <summary>
        /// Logs a progress step for the station and stores it as the text of the in-progress state.
        /// </summary>
        private void WriteInProgress(string format)
        {
            _debugLogStreamUser.Write(LogLevelEnum.Info, string.Format("{0} station: {1}", format, _syncStation.Title));
            UpdateLogState(IntegrationStates.InProgress, format);
        }

        /// <summary>
        /// Writes the current page's statistics to the user log; an empty summary is not written.
        /// </summary>
        private void LogCurrentPageStatistics()
        {
            var page_file_info = _currentPageStatistics.ToString();
            if (!string.IsNullOrEmpty(page_file_info))
            {
                _debugLogStreamUser.Write(LogLevelEnum.Info, page_file_info);
            }
        }

        private void LogSummaryStatistics()
        {
            _debugLogStreamUser.Write(LogLevelEnum.Info, _summaryStatistics.ToString());
        }

        /// <summary>
        /// Logs the start of one action group with its item count. A group with a restore flag
        /// returns after its restore message, so its later flags are not logged. When conflicts
        /// move toward the external side, restore and update groups also log a warning.
        /// </summary>
        private void WriteStartProcessing(ActionResolver.Actions actions, int count)
        {
            if (count == 0) return;
            if (actions.HasFlag(ActionResolver.Actions.AddEdb))
            {
                WriteInProgress(string.Format("Start creating items on {0}: {1}", GetDbName(false), count));
            }
            if (actions.HasFlag(ActionResolver.Actions.AddMdb))
            {
                WriteInProgress(string.Format("Start creating items on {0}: {1}", GetDbName(true), count));
            }
            if (actions.HasFlag(ActionResolver.Actions.RestoreEdb))
            {
                WriteInProgress(string.Format("Start restoring items on {0}: {1}", GetDbName(false), count));
                if (this._dbSyncSettings.MoveSideAboutConflicts == ApplyChangesTypes.ToExternal)
                {
                    _debugLogStreamUser.Write(LogLevelEnum.Warning, "bad implementation. Теряются поля, которые должны переноситься только в сторону мбд.");
                }
                return;
            }
            if (actions.HasFlag(ActionResolver.Actions.RestoreMdb))
            {
                WriteInProgress(string.Format("Start restoring items on {0}: {1}", GetDbName(true), count));
                if (this._dbSyncSettings.MoveSideAboutConflicts == ApplyChangesTypes.ToExternal)
                {
                    _debugLogStreamUser.Write(LogLevelEnum.Warning, "bad implementation. Теряются поля, которые должны переноситься только в сторону мбд.");
                }
                return;
            }
            if (actions.HasFlag(ActionResolver.Actions.Update))
            {
                WriteInProgress(string.Format("Start updating {0} items", count));
                if (this._dbSyncSettings.MoveSideAboutConflicts == ApplyChangesTypes.ToExternal)
                {
                    _debugLogStreamUser.Write(LogLevelEnum.Warning, "bad implementation. Теряются поля, которые должны переноситься только в сторону мбд.");
                }
            }
            if (actions.HasFlag(ActionResolver.Actions.DeleteEdb))
            {
                WriteInProgress(string.Format("Start deleting items on {0}: {1}", GetDbName(false), count));
            }
            if (actions.HasFlag(ActionResolver.Actions.DeleteMdb))
            {
                WriteInProgress(string.Format("Start deleting items on {0}: {1}", GetDbName(true), count));
            }
        }

        /// <summary>
        /// Logs a fetched item that matched no sync item on that side.
        /// </summary>
        private void SelectedButNotPlaced(MediaItemInfo media_item, bool is_mdb)
        {
            _debugLogStream.Write(LogLevelEnum.Warning, GetDbName(is_mdb) + " item selected, but not placed. UID: " + media_item.UID);
        }
        
        /// <summary>
        /// New items are listed by their description DbName, since items cloned for creation have
        /// their UID cleared by CloneDataBaseItems.
        /// </summary>
        private void LogCreatingFail(IEnumerable<MediaItemInfo> create_miis, Exception ex, bool is_mdb)
        {
            LogFail(FAILED_CREATED_ON, create_miis.Select(x => x.MediaItem.Description.DbName), ex, GetDbName(is_mdb));
        }

        private void LogRestoringFail(IEnumerable<MediaItemInfo> restore_miis, Exception ex, bool is_mdb)
        {
            LogFail(FAILED_RESTORED_ON, GetUids(restore_miis), ex, GetDbName(is_mdb));
        }

        private void LogDeletingFail(IEnumerable<MediaItemInfo> delete_miis, Exception ex, bool is_mdb)
        {
            LogFail(FAILED_DELETED_ON, GetUids(delete_miis), ex, GetDbName(is_mdb));
        }

        private void LogUpdatingFail(IEnumerable<MediaItemInfo> update_miis, Exception ex, bool is_mdb)
        {
            LogFail(FAILED_UPDATED_ON, GetUids(update_miis), ex, GetDbName(is_mdb));
        }

        /// <summary>
        /// Builds a message such as "Failed updating on EDB [5, 9]" and logs it with the exception,
        /// which also sets the run state to Error.
        /// </summary>
        private void LogFail(string action_name, IEnumerable<string> infos, Exception ex, string from)
        {
            WriteException(ex, String.Format("{0}{1} [{2}]", action_name, from, string.Join(", ", infos)));
        }
        
        private void LogHashesCreatingFail(List<SyncItem> create_hashes, Exception ex)
        {
            LogHashesFail(FAILED_CREATED_HASHES, create_hashes.Select(x => x.ToString()), ex);
        }

        private void LogHashesUpdatingFail(IEnumerable<intgr_SyncElemItemsData> hashes_to_update, Exception ex)
        {
            LogHashesFail(FAILED_UPDATED_HASHES, hashes_to_update.Select(x => x.ToString()), ex);
        }

        private void LogHashesDeletingFail(IEnumerable<intgr_SyncElemItemsData> hashes_to_delete, Exception ex)
        {
            LogHashesFail(FAILED_DELETED_HASHES, hashes_to_delete.Select(x => x.ToString()), ex);
        }

        /// <summary>
        /// Same as LogFail, for hash-record operations, which have no side name.
        /// </summary>
        private void LogHashesFail(string action_name, IEnumerable<string> infos, Exception ex)
        {
            WriteException(ex, String.Format("{0} [{1}]", action_name, string.Join(", ", infos)));
        }

        /// <summary>
        /// Takes the IDBApi service from the provider and opens a debug stream and a user-facing
        /// stream under the names shown. The token source is linked to a default token, which
        /// cannot be cancelled, so only Cancel on the source cancels it. _cancellationToken is then
        /// replaced by the source's token.
        /// </summary>
        public IntegrationDbSync(IIntegrationAdapter adapter, IPropertyLayoutHelper layout_helper,
            IMdbProvider mdb_provider, IDebugLog debug_log, intgr_SyncDataBases sync_db, DbSyncSettings settings)
        {
            _adapter = adapter;
            _layoutHelperBase = layout_helper;
            _mdbApi = mdb_provider.GetDbService<IDBApi>();
            _debugLogStream = debug_log.GetStream("IntergationService");
            _debugLogStreamUser = debug_log.GetStream("IntergationServiceUserLog");

            _dbSyncSettings = settings;
            _syncDataBase = sync_db;

            _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_cancellationToken);
            _cancellationToken = _cancellationTokenSource.Token;
        }

        /// <summary>
        /// Runs one full sync. A disconnected IDBApi or an integration component older than version
        /// 16 ends the run through the catch before anything else happens. The sync database row is
        /// reloaded through the shared context, the station and postfix are read from it, the
        /// configuration is loaded, and SyncItems runs. The catch logs the exception with the
        /// station title without changing the run state itself. _finished is signaled after the try
        /// and catch, so Interrupt can return.
        /// </summary>
        public void SyncDb()
        {
            try
            {
                if (!_mdbApi.IsConnected)
                {
                    throw new System.ServiceModel.FaultException<D3Services.Base.ConnectionException>(new D3Services.Base.ConnectionException());
                }

                if (!_mdbApi.CheckComponent("IntegrationService", 16))
                {
                    throw new VersionNotFoundException(string.Format("Component version is less than {0}. It is necessary to execute the update script {1}", 16, "mdb_service_integration_update.sql"));
                }
                
                _finished.Reset();

                var sync_db_id = _syncDataBase.Id;
                // Reloaded so the entity belongs to the shared context, which UpdateLogState
                // attaches it to and saves through.
                _syncDataBase = DbContextWithoutDetect.intgr_SyncDataBases.FirstOrDefault(x => x.Id == sync_db_id);
                if (_syncDataBase == null)
                {
                    throw new DataException("No database with id=" + sync_db_id);
                }
                _syncStation = _syncDataBase.intgr_Stations;
                // The configured postfix is kept without separators, so ".tv" and "tv" both give
                // "tv".
                IdnumberPostfix = !string.IsNullOrEmpty(_syncDataBase.PostFix) ? _syncDataBase.PostFix.Replace(PostfixSeparator, "") : null;

                WriteInProgress();

                TryCreateTrashCategories(DbContextWithoutDetect);

                // Only the category links that belong to this sync database are used.
                var syncToAttrVals =
                    _syncDataBase.intgr_SyncToAttrVals.Where(x => x.SyncedDbId == _syncDataBase.Id).ToList();

                var cats = _mdbApi.GetAttributeValuesByIds(syncToAttrVals.Select(x => x.attrval_id).ToList(), false, DbContextWithoutDetect);

                // Keyed by the category's partition; if two mapped categories share a partition,
                // the later one replaces the earlier.
                _syncCategories = new Dictionary<PartitionEnum, SyncCategory>();
                foreach (var cat in cats)
                {
                    // First throws InvalidOperationException if no link has this category id.
                    var synctoattr = syncToAttrVals.First(x => x.attrval_id == cat.Id);
                    var el = new SyncCategory 
                        { 
                            CategoryName = cat.Name, 
                            CatId = cat.Id, 
                            Partition = cat.Partition, 
                            ExternalPartition = synctoattr.ExternalPartition, 
                            DefaulExtCat = synctoattr.ExternalCatID,
                            IdInIntegrTable = synctoattr.id
                        };
                    _syncCategories[cat.Partition] = el;
                }
                
                // Every partition value gets an attribute map, not only the synced ones, so
                // _dicAttribs lookups by any partition find a key.
                foreach (PartitionEnum partition in Enum.GetValues(typeof(PartitionEnum)))
                {
                    _dicAttribs[partition] = _mdbApi.GetAttribses(partition, DbContextWithoutDetect).ToDictionary(c => c.Id,
                        attrib => attrib.Name);
                }
                
                _fieldMappingList = DbContextWithoutDetect.GetFieldMappings(_syncDataBase.StationId);
                
                // The adapter receives the station's mappings and the attribute cache before any
                // item is read from it.
                _adapter.SetFieldMapping(_syncStation.UID, _fieldMappingList);
                _adapter.SetDbAttributesCache(_dicAttribs);

                var field_mappings = StringBuilderCache.Acquire();
                foreach (var field_mapping in _fieldMappingList)
                {
                    field_mappings.AppendLine(field_mapping.ToString());
                }

                _debugLogStream.Write(LogLevelEnum.Info, StringBuilderCache.GetStringAndRelease(field_mappings));

                SyncItems();
                
                WriteSuccess();

                // After a successful run, the shared context is saved, disposed and cleared, so
                // the next run or instance creates a new one.
                _dbContextWithoutDetect.SaveChanges();
                _dbContextWithoutDetect.Dispose();
                _dbContextWithoutDetect = null;
            }
            catch (Exception ex)
            {
                WriteException(ex, String.Format("Synchronization stoped for station: {0}", _syncStation != null ? _syncStation.Title : null), false);
            }
            _finished.Set();
        }

        /// <summary>
        /// Requests cancellation and blocks for up to five seconds for SyncDb to signal _finished.
        /// It then records the Interrupted state even if the wait timed out. A call made after
        /// cancellation returns at once.
        /// </summary>
        public void Interrupt()
        {
            if (_isInterrupted)
                return;

            _cancellationTokenSource.Cancel();
            if (_finished.WaitOne(5000) == false)
            {
                _debugLogStream.Write(LogLevelEnum.Warning, "Synchronization operation is not interrupted for timeout");
            }

            WriteInterrupted();
        }

        /// <summary>
        /// Builds the action groups, then runs each group's items through DoPaging. On each page,
        /// the group's flags are applied in a fixed order: adds, restores, update, deletes, then
        /// hash records. An interrupt stops the run at the next group or page boundary and skips
        /// the summary.
        /// </summary>
        private void SyncItems()
        {
            if (_isInterrupted) return;

            var sync_items_info = CreateSyncItemsInfo();

            _debugLogStreamUser.Write(LogLevelEnum.Info, "Sync operation started");
            
            foreach (var actions_items in sync_items_info.ActionsItems)
            {
                if (_isInterrupted) return;

                WriteStartProcessing(actions_items.Key, actions_items.Value.Count);

                DoPaging(actions_items.Value, page =>
                {
                    if (actions_items.Key.HasFlag(ActionResolver.Actions.AddEdb))
                        AddItemsForPage(page, false);
                    if (actions_items.Key.HasFlag(ActionResolver.Actions.AddMdb))
                        AddItemsForPage(page, true);
                    if (actions_items.Key.HasFlag(ActionResolver.Actions.RestoreEdb))
                        RestoreItemsForPage(page, false);
                    if (actions_items.Key.HasFlag(ActionResolver.Actions.RestoreMdb))
                        RestoreItemsForPage(page, true);
                    if (actions_items.Key.HasFlag(ActionResolver.Actions.Update))
                        UpdateItemsForPage(page);
                    if (actions_items.Key.HasFlag(ActionResolver.Actions.DeleteEdb))
                        DeleteItemsForPage(page, false);
                    if (actions_items.Key.HasFlag(ActionResolver.Actions.DeleteMdb))
                        DeleteItemsForPage(page, true);
                    if (actions_items.Key.HasFlag(ActionResolver.Actions.AddOrUpdateHash))
                        AddOrReconcileHashesForPage(page);
                    if (actions_items.Key.HasFlag(ActionResolver.Actions.DeleteHash))
                        DeleteHashesForPage(page);
                });
            }
            
            LogSummaryStatistics();

            _debugLogStreamUser.Write(LogLevelEnum.Info, "Sync operation finished");
        }

        /// <summary>
        /// Collects both sides and hands them, with the stored hash records, to ActionResolver. It
        /// pairs items by secondary UID when the adapter uses human-readable ids, and by id
        /// otherwise.
        /// </summary>
        private ActionResolver CreateSyncItemsInfo()
        {
            WriteInProgress("Start changes collecting");

            IEnumerable<MediaItemInfo> edb_items = new List<MediaItemInfo>();
            IEnumerable<MediaItemInfo> mdb_items = new List<MediaItemInfo>();
            // Hash records load on this thread first, then both sides are read in parallel. The
            // two results are used only after both tasks have finished.
            var hashes = _syncDataBase.intgr_SyncElemItemsData.ToList();
            
            var edb_task = Task.Run(() => edb_items = GetAllExistingDbItems(false), _cancellationToken);
            var mdb_task = Task.Run(() => mdb_items = GetAllExistingDbItems(true), _cancellationToken);
            
            if (!Task.WaitAll(new[] { edb_task, mdb_task }, MILLISECONDS_TIMEOUT))
            {
                throw new TimeoutException("Task.WaitAll");
            }
            
            var actions_resolver = new ActionResolver(_dbSyncSettings, _adapter.IsHumanReadableUsed ? MergeItemsByEnum.BySecondaryUID : MergeItemsByEnum.ById);
            actions_resolver.FillActions(edb_items.ToList(), mdb_items.ToList(), hashes);
            
            _debugLogStreamUser.Write(LogLevelEnum.Info, "End changes collecting");
            WriteInProgress("Information collected\n");
            
            return actions_resolver;
        }

        /// <summary>
        /// Processes items in pages of 100 under a DbgLock. Each page gets fresh statistics. An
        /// exception inside a page is logged and reported to Debug.Fail, and the next page still
        /// runs. After each page, its statistics join the summary and its items drop their item
        /// infos and hash references to free memory, so those SyncItem objects hold no data after
        /// their page.
        /// </summary>
        private void DoPaging(List<SyncItem> sync_items, Action<List<SyncItem>> action)
        {
            var splitter = new PageSplitter<SyncItem>(sync_items, 100);
            while (splitter.NextPageExists)
            {
                using (var lockObj = new DbgLock(null, null))
                {
                    if (_isInterrupted)
                        break;

                    _currentPageStatistics = new PageIntegrationStatistics();

                    // Initialized before the try so that the cleanup below has a list even when
                    // GetNextPage throws.
                    List<SyncItem> page = new List<SyncItem>();
                    try
                    {
                        page = splitter.GetNextPage().ToList();

                        action(page);
                    }
                    catch (Exception ex)
                    {
                        WriteException(ex, "Synchronization stopped for page", false);
                        TORBEVIA.Diagnostics.Debug.Fail(ex, "Synchronization stopped for page");
                    }

                    LogCurrentPageStatistics();

                    _summaryStatistics.AddPage(_currentPageStatistics);

                    // Освобождаю память для обработанной страницы
                    foreach (var sync_item in page)
                    {
                        sync_item.EdbItemInfo = null;
                        sync_item.MdbItemInfo = null;
                        sync_item.Hash = null;
                    }
                }
            }

            _currentPageStatistics = null;
        }
        
        /// <summary>
        /// Group key for duplicate ID numbers. Two keys are equal when their items have the same
        /// partition and secondary UIDs that match ignoring case.
        /// </summary>
        private class TypeNumberKey : IEquatable<TypeNumberKey>
        {
            public MediaItemInfo src;
            
            public bool Equals(TypeNumberKey other)
            {
                return (src.PartitionType == other.src.PartitionType) && 
                       string.Compare(src.SecondaryUID, other.src.SecondaryUID, true) == 0;
            }

            public override int GetHashCode()
            {
                return src.SecondaryUID.GetHashCode() + (int)src.PartitionType;
            }
        }
    }
}
