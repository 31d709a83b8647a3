/*
 * Base class for integration adapters that move media items between an external station system and
 * the media database. The constructor takes its collaborators once. The station-level lookups
 * below each read the sync tables through a context that is disposed when the call ends.
 * AddOrUpdateDbItems filters and splits the incoming items and hands them, with the field mapping
 * stored earlier by SetFieldMapping, to the derived class. Attribute fields are read by
 * GetPropertyValue and written by ConfigAttrVals; the per-partition attribute cache they share is
 * also used by ConstructLayout when building property layouts, and SetDbAttributesCache can
 * replace it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonAttributes;
using Contracts;
using Contracts.Settings;
using D23API.Fields;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using TORBEVIA.Integration.Base.Adapter;
using TORBEVIA.Media;
using TORBEVIA.ScheduleManager;
using TORBEVIA.ScheduleManager.Extensions;
using TORBEVIA.Schedule;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Interfaces;
using PlayerContract;
using DBApi;

namespace IntegrationAdapter
{
    public abstract partial class AdapterBase : IIntegrationAdapter
    {
        #region Fields

        /// <summary>
        /// Starts empty in the constructor; GetPartitions returns this same list instance, so
        /// whatever is added to it is what callers see.
        /// </summary>
        protected readonly List<PartitionInfo> TypeInfos;
        protected readonly IDebugLogStream DebugLog;
        protected readonly IDebugLogStream UserLog;
        protected readonly IScheduleTypesFactory SchTypeFactory;
        protected readonly IDBApi MDBApi;
        private readonly IMdbProvider _mdbProvider;
        protected readonly IPropertyLayoutHelper _layoutHelper;
        /// <summary>
        /// Per partition, maps attribute id to attribute name. It is null until ConfigAttrVals
        /// creates it lazily or SetDbAttributesCache assigns it, and ConstructLayout uses a
        /// partition's entry instead of the provider when one exists.
        /// </summary>
        private Dictionary<PartitionEnum, Dictionary<int, string>> _dbAttribsCache;
        /// <summary>
        /// A single "In" operation whose argument is a list of strings restricted to enumerated
        /// values.
        /// </summary>
        protected static readonly List<FieldOperationDescription> CategoryOperations = new List<FieldOperationDescription>
        {
            new FieldOperationDescription
            {
                UID = "In",
                Title = "One of",
                ArgumentType = typeof(List<string>),
                OnlyEnumeratedValues = true,
            },
        };
        protected readonly IMediaBlockTemplates _blockTemplates;
        #endregion

        protected AdapterBase(IDebugLog debug_log, IMdbProvider mdb_provider, IScheduleTypesFactory sch_type_factory, IPropertyLayoutHelper layout_helper, IMediaBlockTemplates block_templates)
        {
            DebugLog = debug_log.GetStream("IntergationService");
            UserLog = debug_log.GetStream("IntergationServiceUserLog");
            SchTypeFactory = sch_type_factory;
            _layoutHelper = layout_helper;
            _mdbProvider = mdb_provider;
            // The query helpers below cast MDBApi.Context to DBEntities and dispose it in a using
            // block, so each result is materialized with ToDictionary before the block closes.
            MDBApi = mdb_provider.GetDbService<IDBApi>();
            TypeInfos = new List<PartitionInfo>();
            _blockTemplates = block_templates;
        }

        #region Private methods
        /// <summary>
        /// Maps each external partition number of the station to the partition type of its linked
        /// attribute value. A null ExternalPartition becomes key 0, and ToDictionary throws if two
        /// rows end up with the same key, for example two rows with no external partition.
        /// </summary>
        protected Dictionary<int, PartitionEnum> GetStationPartitions(string station_uid)
        {
            using(var ctx = (DBEntities)MDBApi.Context)
            {
                var q = ctx
                    .intgr_SyncToAttrVals
                    .Where(vals => vals.intgr_SyncDataBases.intgr_Stations.UID == station_uid)
                    .ToDictionary(vals => vals.ExternalPartition ?? 0, vals => (PartitionEnum) vals.ATTRIB_VALS.Type);
                return q;
            }
        }

        /// <summary>
        /// The import category of each partition of the station: the category that its sync writes
        /// the items of that partition into.
        /// </summary>
        protected Dictionary<PartitionEnum, string> GetImportCategories(string station_id)
        {
            using(var ctx = (DBEntities)MDBApi.Context)
            {
                // Keyed by the attribute value's Type cast to PartitionEnum, so two sync rows of
                // one type for the same station make ToDictionary throw. The value is the
                // attribute value name, which ConfigAttrVals and GetPropertyValue use as the
                // "Category\" prefix.
                return ctx
                    .intgr_SyncToAttrVals
                    .Where(vals => vals.intgr_SyncDataBases.intgr_Stations.UID == station_id)
                    .ToDictionary(vals => (PartitionEnum) vals.ATTRIB_VALS.Type, vals => vals.ATTRIB_VALS.Name);
            }
        }

        protected Dictionary<int, intgr_SyncToAttrVals> IntgrSyncToAttrValses(string station_id)
        {
            using(var ctx = (DBEntities)MDBApi.Context)
            {
                // Same station filter as above, keyed by the raw integer Type and returning the
                // sync rows themselves; duplicate types throw here as well.
                var q = ctx
                    .intgr_SyncToAttrVals
                    .Where(vals => vals.intgr_SyncDataBases.intgr_Stations.UID == station_id)
                    .ToDictionary(vals => vals.ATTRIB_VALS.Type);
                return q;
            }
        }

        protected IDataBaseItem CreateEmptyDataBaseItem()
        {
            var mi = SchTypeFactory.CreateMediaItemAndInit();
            var db_item = SchTypeFactory.CreateDataBaseItemFromMediaItem(mi);
            // Passing true constructs the layout for every PartitionEnum value rather than only
            // the item's own partition; only the item is returned.
            CreatePropertyLayout(db_item, true);
            return db_item;
        }

        protected IPropertyLayout CreatePropertyLayout(IDataBaseItem db_item, bool all_attribs=false)
        {
            // The layout comes from the helper first, then ConstructLayout fills it from the
            // item's property storage for either every partition or just db_item.Partition.
            var property_layout = _layoutHelper.TryBuildPropertyLayout(db_item);
            
            if (all_attribs)
            {
                foreach (var type in (PartitionEnum[])Enum.GetValues(typeof(PartitionEnum)))
                    ConstructLayout(type, property_layout, db_item.MediaItem.PropertyStorage);
            } else
                ConstructLayout(db_item.Partition, property_layout, db_item.MediaItem.PropertyStorage);
            
            return property_layout;
        }

        protected IPropertyLayout CreatePropertyLayout(MediaItemInfo media_item_info)
        {
            return CreatePropertyLayout(media_item_info.DataBaseItem);
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Reads one mapped field from an item. A non-attribute field comes straight from the
        /// layout. An attribute field is resolved by database name and partition, found in the
        /// layout by id and name, and then unwrapped. Each lookup failure is logged as a warning
        /// and yields null rather than throwing.
        /// </summary>
        protected object GetPropertyValue(IFieldMapping mapping_info, IPropertyLayout item_prop_layout, MediaItemInfo media_item_info, Dictionary<PartitionEnum, string> import_categories)
        {
            if (!mapping_info.IsAttribute)
                return item_prop_layout.GetPropertyValue(mapping_info.SolrovanFieldId);
            var attrib = MDBApi.GetAttrib(mapping_info.AttributeDbName, media_item_info.PartitionType);

            // GetAttrib signals a missing attribute with Id 0, not with null.
            if(attrib.Id == 0)
            {
                DebugLog.Write(LogLevelEnum.Warning, string.Format("Can`t find attribute with name {0} for partition {1} in DB", mapping_info.AttributeDbName, media_item_info.PartitionType));
                return null;
            }

            var attr_info = item_prop_layout.GetAttrPropertyEditItem(attrib.Id.ToString(), attrib.Name);
            
            if(attr_info == null)
            {
                DebugLog.Write(LogLevelEnum.Warning, string.Format("Can`t find attribute id: {0} name:{1} for partition {2} in PropertyLayout", attrib.Id, mapping_info.AttributeDbName, media_item_info.PartitionType));
                return null;
            }

            var prop = attr_info.RealProperty;
            if(prop == null)
            {
                DebugLog.Write(LogLevelEnum.Warning, string.Format("Can`t find attribute id: {0} name:{1} for partition {2} in PropertyLayout", attrib.Id, mapping_info.AttributeDbName, media_item_info.PartitionType));
                return null;
            }
            
            // A single attribute value is returned as its string value.
            if (attrib.Id != 0 && prop is IMdbAttributeValue)
                return ((IMdbAttributeValue)prop).AttributeValue;
                    
            var attr_values = prop as IEnumerable<IMdbAttributeValue>;

            // A property that is neither a single value nor a list of values is returned as is.
            if(attr_values == null)
                return prop;
            
            // Attribute DbId 1 is the one ConfigAttrVals prefixes with the import category, so the
            // prefix is removed here. With category "News" and stored value "News\Sport", the
            // result is "Sport". Replace removes every occurrence of "News\", not only a leading
            // one.
            var first_value = attr_values.FirstOrDefault(x => x.Attribute.DbId == 1);

            if(first_value != null && import_categories.ContainsKey(media_item_info.PartitionType))
            {
                return first_value.AttributeValue.Replace(string.Format("{0}\\", import_categories[media_item_info.PartitionType]), string.Empty);
            }

            // Other lists are joined with ";", the separator ConfigAttrVals splits on, so values
            // "a" and "b" come back as "a;b".
            return string.Join(";", attr_values.Select(x=>x.AttributeValue));
        }

        protected void SetSimpleField(IPropertyLayout property_layout, IFieldMapping mapping_info, object value)
        {
            string out_message;
            // A failed set is only logged; the caller gets no indication.
            if (!property_layout.SetPropertyValue(mapping_info.SolrovanFieldId, value, out out_message))
            {
                DebugLog.Write(LogLevelEnum.Warning, string.Format("Can`t set property {0} with value {1}. Out message:{2}", mapping_info.SolrovanFieldId, value, out_message));
            }
        }

        /// <summary>
        /// Writes a ";"-separated value into an attribute field. The attribute id is resolved first
        /// from the caller's name-to-id cache, then from the instance cache for the partition, then
        /// from the database, where the attribute is created if it is missing. The parts are then
        /// stored as one list of attribute values.
        /// </summary>
        protected void ConfigAttrVals(IFieldMapping mapping_info, Dictionary<string, int> attribs_cache, PartitionEnum partition, string value, Dictionary<PartitionEnum, string> import_categories, IPropertyLayout schedule_item_prop_layout)
        {
            int attrib_id;
            if (string.IsNullOrEmpty(mapping_info.AttributeDbName))
            {
                DebugLog.Write(LogLevelEnum.Error, string.Format("Can`t find attribute id in field {0}", mapping_info.SolrovanFieldId));
                return;
            }

            // attribs_cache is keyed by name only, so a cache reused across partitions returns the
            // id found for the first partition.
            if (!attribs_cache.TryGetValue(mapping_info.AttributeDbName, out attrib_id))
            {
                if(_dbAttribsCache == null)
                    _dbAttribsCache = new Dictionary<PartitionEnum, Dictionary<int, string>>();

                Dictionary<int, string> attrib_cache;
                if(!_dbAttribsCache.TryGetValue(partition, out attrib_cache))
                {
                    attrib_cache = new Dictionary<int, string>();
                    _dbAttribsCache.Add(partition, attrib_cache);
                }
                
                // FirstOrDefault on a dictionary yields a default pair with Key 0 when no name
                // matches. That makes Key 0 mean "not cached", matching the Id 0 convention of
                // GetAttrib.
                var new_attrib_id = attrib_cache.FirstOrDefault(s=>s.Value == mapping_info.AttributeDbName);
                if (new_attrib_id.Key == 0)
                {
                    var attrib = MDBApi.GetAttrib(mapping_info.AttributeDbName, partition);
                    if(attrib.Id == 0)
                    {
                        DebugLog.Write(LogLevelEnum.Warning, string.Format("Can`t find attribute with name {0} for partition {1} in DB. Trying to create.", mapping_info.AttributeDbName, partition));
                        attrib = MDBApi.CreateAttrib(mapping_info.AttributeDbName, partition);
                        // If creation fails, nothing is cached and the property is left unset.
                        if (attrib == null)
                        {
                            DebugLog.Write(LogLevelEnum.Error, string.Format("Create attribute failed with name {0} for partition {1} in DB. Trying to create.", mapping_info.AttributeDbName, partition));
                            return;
                        }
                    }

                    new_attrib_id = new KeyValuePair<int, string>(attrib.Id, attrib.Name);

                    // Recording the id in the instance cache lets later calls for this partition,
                    // and ConstructLayout, skip the database.
                    attrib_cache.Add(new_attrib_id.Key, new_attrib_id.Value);
                }

                // The key is the name held in the cache or returned by the database. If it differs
                // from AttributeDbName, later lookups by AttributeDbName miss and repeat this
                // path.
                attribs_cache.Add(new_attrib_id.Value, new_attrib_id.Key);

                attrib_id = new_attrib_id.Key;
            }
            
            var attr_list = new List<IMdbAttributeValue>();
            var attr_info = new MdbAttributeImpl() { DbId = (uint)attrib_id, AttributeName = mapping_info.AttributeDbName };
            // A null value throws here. An empty string yields one empty part. "a; b" gives "a"
            // and "b" after trimming, and for attribute 1 with category "News" they become
            // "News\a" and "News\b".
            var vals = value.Split(_splitAttrListSeparator);
            foreach (var v in vals)
            {
                var tmp = v.Trim();
                if(attrib_id == 1 && import_categories.ContainsKey(partition))
                {
                    tmp = string.Format("{0}\\{1}", import_categories[partition], tmp);
                }

                attr_list.Add(new MdbAttributeValueImpl(attr_info, tmp));
            }
            
            string out_message;

            // The whole list is set in one call under the attribute id as a string; a failure is
            // only logged.
            if(!schedule_item_prop_layout.SetAttrPropertyValue(attr_info.DbId.ToString(), attr_info.AttributeName, attr_list, out out_message))
            {
                DebugLog.Write(LogLevelEnum.Warning, string.Format("Can`t set property {0} with value {1}. Out message:{2}", mapping_info.SolrovanFieldId, value, out_message));
            }
        }

        #endregion
        #region IIntegrationAdapter

        /// <summary>
        /// Same separator that GetPropertyValue uses when joining attribute lists.
        /// </summary>
        private readonly char[] _splitAttrListSeparator = new[] { ';' };

        /// <summary>
        /// An empty or null UID marks an item not yet in the database; ItemsToUpdate takes the
        /// complement, so together they cover every filtered item exactly once.
        /// </summary>
        private static List<MediaItemInfo> ItemsToAdd(IEnumerable<MediaItemInfo> filter_items)
        {
            return filter_items.Where(media_item_info => string.IsNullOrEmpty(media_item_info.UID)).ToList();
        }

        private static List<MediaItemInfo> ItemsToUpdate(IEnumerable<MediaItemInfo> filter_items)
        {
            return filter_items.Where(media_item_info => !string.IsNullOrEmpty(media_item_info.UID)).ToList();
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException if SetFieldMapping was never called for this
        /// station. Items whose partition has no import category or whose MediaInfo is null are
        /// dropped. When nothing is left, the method returns false without calling the derived
        /// overload. The mapping is enumerated into an array on each call.
        /// </summary>
        public virtual bool AddOrUpdateDbItems(string station_id, IEnumerable<MediaItemInfo> items)
        {
            var field_mapping = FieldMappingInfo[station_id];
            var import_categories = GetImportCategories(station_id);
            var filtred_items =
                items
                    .Where(media_item_info => import_categories.ContainsKey(media_item_info.PartitionType) && media_item_info.MediaItem.MediaInfo != null)
                    .ToArray();
            var add_items = ItemsToAdd(filtred_items);
            var update_items = ItemsToUpdate(filtred_items);
            var add_count = add_items.Count;
            var update_count = update_items.Count;
            if (add_count == 0 && update_count == 0)
            {
                return false;
            }
            return AddOrUpdateDbItems(station_id, add_items, update_items, import_categories, field_mapping.ToArray());
        }

        private void ConstructLayout(PartitionEnum partition, IPropertyLayout prop_layout, IPropertyStorage storage)
        {
            Dictionary<int, string> att_cache;
            // The shared ConstructLayout takes an object, either this partition's id-to-name
            // dictionary or the provider itself when no cached entry exists.
            var cache = (_dbAttribsCache != null && _dbAttribsCache.TryGetValue(partition, out att_cache)) ? (object)att_cache : _mdbProvider;
            TORBEVIA.Schedule.TypesFactory.ScheduleItem.ConstructLayout(prop_layout, cache, storage,  partition, true);
        }

        public virtual void SetFieldMapping(string station_id, IEnumerable<IFieldMapping> mapping)
        {
            // Replaces any earlier mapping for the station; the enumerable is stored as given and
            // enumerated again on each AddOrUpdateDbItems call.
            FieldMappingInfo[station_id] = mapping;
        }

        public virtual void SetDbAttributesCache(Dictionary<PartitionEnum, Dictionary<int, string>> cache)
        {
            // Keeps a reference to the caller's dictionary, so attributes that ConfigAttrVals
            // resolves later are added into it. Passing null makes ConfigAttrVals create a new one
            // on its next lookup miss.
            _dbAttribsCache = cache;
        }

        /// <summary>
        /// возможность удалить записи
        /// </summary>
        public virtual bool IsDeleteSupported
        {
            get { return true; }
        }
        /// <summary>
        /// возможность восстановить удаленные записи
        /// </summary>
        public virtual bool IsRestoreSupported
        {
            get { return true; }
        }
        public virtual IEnumerable<PartitionInfo> GetPartitions()
        {
            return TypeInfos;
        } 

        public virtual Dictionary<string, string> GetCategoriesWithType(string station_id, string type)
        {
            var res = GetAvailableCategories(station_id, type);
            // Keys are the category values as strings and values are their titles. Duplicate keys
            // make ToDictionary throw, and so does a null Value.
            return res.ToDictionary(o => o.Value.ToString(), title => title.Title);
        }
        #endregion

        public abstract bool IsHumanReadableUsed { get; }

        /// <summary>
        /// Receives at least one item across both lists, all already filtered to partitions with an
        /// import category and non-null MediaInfo.
        /// </summary>
        protected abstract bool AddOrUpdateDbItems(string station_id, List<MediaItemInfo> add_items, List<MediaItemInfo> update_items, Dictionary<PartitionEnum, string> import_categories, IFieldMapping[] field_maping);
        protected abstract List<FieldValueWithTitle> GetAvailableCategories(string station_id, string type = null);
        public abstract IEnumerable<StationInfo> GetAvailableStations();
        public abstract IEnumerable<FieldDescription> GetAvailableFields(string station_id, FieldPurposes purpose);
        public abstract IEnumerable<object> GetAvailableValues(string station_id, FieldDescription field);


        public abstract List<MediaItemInfo> GetDBItems(string station_id, PartitionEnum partition, IEnumerable<string> ids);
        public abstract void DeleteDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition);
        public abstract void RestoreDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition);
        public abstract IMediaScheduleIntervalInfo GetSchedule(string station_id, DateTime from, DateTime to, string postfix);
        public abstract void ReconcileItem(string station_id, String schedule_pos, DateTime air_time, TimeSpan air_runtime);
        public abstract string AddScheduleItem(string station_id, string schedule_pos, bool before_or_after, string id_number,
            PartitionEnum partition);
        public abstract void ChangeScheduleItem(string station_id, string schedule_pos, string id_number, PartitionEnum partition);
        public abstract void DeleteScheduleItem(string station_id, string schedule_pos);
        public abstract IEnumerable<MediaItemInfo> GetVariants(string station_id, string schedule_pos, DateTime datetime, int max_count, List<FieldOperation> filter, string postfix);
        public abstract Dictionary<string, MediaItemInfo> GetAllExternalItems(string station_id);

        /// <summary>
        /// Station id to field mapping, filled only through SetFieldMapping.
        /// </summary>
        protected readonly Dictionary<string, IEnumerable<IFieldMapping>> FieldMappingInfo = new Dictionary<string, IEnumerable<IFieldMapping>>();

        #region Helper
        /// <summary>
        /// Create info schedule item ref. Object just provide function, without any database state
        /// </summary>

        protected virtual IScheduleItem CreateScheduleInfo(
            string title,
            string id_number,
            string position_id,
            TimeSpan runtime = default(TimeSpan))
        {
            // The id number and the schedule position are written only when non-empty, so empty
            // arguments leave those fields at the factory's defaults.
            var mi = SchTypeFactory.NewInfo(title, runtime);
            if (!string.IsNullOrEmpty(id_number))
                mi.MediaInfo.ID_Number = id_number;
            var dbItem = SchTypeFactory.CreateDataBaseItemFromMediaItem(mi);
            var res_sch_item = SchTypeFactory.CreateScheduleItemFromDataBase(dbItem);
            if (!string.IsNullOrEmpty(position_id))
                res_sch_item.SetStringByXpath("ScheduleOnly/Integration/SchedulePositionId", position_id);
            return res_sch_item;
        }

        protected virtual IScheduleItem CreateScheduleRotation(
            string integr_category,
            string position_id,
            TimeSpan runtime = default(TimeSpan))
        {
            // Unlike the position, the integration category is always written, even when null or
            // empty. The rotation engine type is set on mi, the media item the schedule item was
            // created from.
            var mi = SchTypeFactory.NewRotation(runtime);
            var res_sch_item = SchTypeFactory.CreateScheduleItem(mi);
            if (!string.IsNullOrEmpty(position_id))
                res_sch_item.SetStringByXpath("ScheduleOnly/Integration/SchedulePositionId", position_id);
            res_sch_item.SetStringByXpath("Integration/IntegrationCategory", integr_category);
            mi.SetValueByXpath("Integration/RotationEngineType", 3);
            return res_sch_item;
        }

        protected IMediaBlock CreateBlockByTemplate(string template_name)
        {
            // A missing template does not stop the import. The error is logged to the user log and
            // a new music block is returned instead, titled with the missing name, for example
            // "Missed template:Morning".
            var template_block = _blockTemplates.GetMediaBlockTemplate(template_name);
            if (template_block != null)
            {
                return template_block;
            }
            UserLog.LogError("Import schedule", "No block template with id {0}", template_name);
            template_block = SchTypeFactory.CreateMediaBlock(0);
            template_block.Type = BlockTypes.MusicBlock;
            template_block.Title = "Missed template:" + template_name;
            return template_block;
        }
        #endregion
    }
}
