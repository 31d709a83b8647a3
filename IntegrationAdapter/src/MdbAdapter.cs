/*
 * Treats a category tree in the media base as a set of stations: each station is a child category
 * under a root ("TEST_STATIONS" unless the constructor is given another), and the adapter lists,
 * reads, creates, updates, marks deleted and restores the items filed there. GetAdapterCategory
 * builds every category path, so all queries share the same root and station segments. Deletion
 * adds the station's "Deleted" category to an item, reading treats that category or a Deleted flag
 * of 1 as deleted, and restoring removes the category again. Schedule calls return empty results,
 * write a debug log line or throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Text;
using D23API.Fields;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;
using TORBEVIA.Integration.Base;
using TORBEVIA.Integration.Base.Adapter;
using TORBEVIA.ScheduleManager;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Interfaces;
using PlayerContract;

namespace IntegrationAdapter
{
    [Licence("Services.Integation.MdbAdapter")]
    public class MdbAdapter : AdapterBase
    {
        /// <summary>
        /// Readonly, yet still assignable in the constructor, which replaces the default root when
        /// a test category is given.
        /// </summary>
        private readonly string AdapterRoot = DefaultAdapterRoot;

        private const string DefaultAdapterRoot = "TEST_STATIONS";

        /// <summary>
        /// Starts as false; the AllowToCreate property only reads it.
        /// </summary>
        public bool _allowToCreate = false;

        #region Constructors

        public MdbAdapter(IDebugLog debug_log, Contracts.IMdbProvider mdb_provider, IScheduleTypesFactory sch_type_factory, Contracts.Settings.IPropertyLayoutHelper layout_helper, IMediaBlockTemplates block_templates, string adapter_test_category = null)
            : base(debug_log, mdb_provider, sch_type_factory, layout_helper, block_templates)
        {
            // A null or empty test category keeps the default root.
            if (!string.IsNullOrEmpty(adapter_test_category))
                AdapterRoot = adapter_test_category;
        }

        #endregion

        public bool AllowToCreate
        {
            get { return _allowToCreate; }
        }

        /// <summary>
        /// Подготовка пути для работы с простыми категориями
        /// </summary>
        private string GetAdapterCategory(string station, string cat = null)
        {
            // An empty station stops a debug build here; in any build the caller gets an empty
            // string instead of a path.
            if (string.IsNullOrEmpty(station))
            {
                Debug.Fail("Station should not be empty");
                return string.Empty;
            }

            // The capacity is the three parts plus two separators, enough for the longest path
            // this method can build.
            var sbCatName = StringBuilderCache.Acquire(AdapterRoot.Length + station.Length + (cat != null ? cat.Length : 0) + 2);

            sbCatName.Append(AdapterRoot);
            // A backslash is added only when neither side already has one, so "TEST_STATIONS" and
            // "FM1" give "TEST_STATIONS\FM1" and never a doubled separator.
            if (!AdapterRoot.EndsWith(@"\") && !station.StartsWith(@"\"))
                sbCatName.Append(@"\");
            sbCatName.Append(station);
            // With no cat no separator is added, and appending a null cat adds nothing, so
            // GetAdapterCategory("%") gives "TEST_STATIONS\%" and ("FM1", "Deleted") gives
            // "TEST_STATIONS\FM1\Deleted".
            if (!string.IsNullOrEmpty(cat) && !station.EndsWith(@"\") && !cat.StartsWith(@"\"))
                sbCatName.Append(@"\");
            sbCatName.Append(cat);

            return StringBuilderCache.GetStringAndRelease(sbCatName);
        }

        /// Get information about available stations
        public override IEnumerable<StationInfo> GetAvailableStations()
        {
            // Every partition except MT_UNDEFINED is queried for values of attribute 1 matching
            // "root\%".
            var atr_vals = new List<MediaAttributeValue>();
            foreach (PartitionEnum partition in Enum.GetValues(typeof(PartitionEnum)))
            {
                if (partition == PartitionEnum.MT_UNDEFINED)
                {
                    continue;
                }

                // Keeping names with exactly one backslash leaves only direct children of the
                // root, so "TEST_STATIONS\FM1" passes and "TEST_STATIONS\FM1\Rock" does not.
                atr_vals.AddRange(MDBApi.GetAttributeValuesByName(GetAdapterCategory("%"), 1, partition).Where(x => x.Name.Count(c => c == '\\') == 1));
            }

            // Upper-casing comes before Distinct, so one station found in several partitions or
            // letter cases yields one entry; its title and UID are both the last path segment.
            return atr_vals.Select(atr_Val => atr_Val.Name.ToUpper())
                .Distinct()
                .Select(cat_name => new StationInfo { Title = Path.GetFileName(cat_name), UID = Path.GetFileName(cat_name) });
        }

        /// Get information about available fields
        public override IEnumerable<FieldDescription> GetAvailableFields(string station_id, FieldPurposes purpose)
        {
            // Mdb have no variants of fields for different applications
            return IntegrationServiceHelper.GetMdbFields(MDBApi, SchTypeFactory, false);
        }

        // Get information about available values
        public override IEnumerable<object> GetAvailableValues(string station_id, FieldDescription field)
        {
            // No field offers a list of choices here, for any station or field.
            return Enumerable.Empty<object>();
        }

        public override bool IsHumanReadableUsed
        {
            get { return true; }
        }

        /// <summary>
        /// The method gets available categories (with or without partition filter)
        /// </summary>
        protected override List<FieldValueWithTitle> GetAvailableCategories(string station_id, string part_string = null)
        {
            var atr_vals = new List<MediaAttributeValue>();
            PartitionEnum part = PartitionEnum.MT_UNDEFINED;

            // part_string must be the enum's integer value as text; any other text makes int.Parse
            // throw.
            if (!string.IsNullOrEmpty(part_string))
                part = (PartitionEnum)int.Parse(part_string);

            foreach (PartitionEnum partition in Enum.GetValues(typeof(PartitionEnum)))
            {
                if (partition == PartitionEnum.MT_UNDEFINED)
                    continue;

                // MT_UNDEFINED stands for no filter, so every partition is searched; otherwise
                // only the matching one is.
                if (part == PartitionEnum.MT_UNDEFINED || part == partition)
                    atr_vals.AddRange(MDBApi.GetAttributeValuesByName(GetAdapterCategory(station_id, "%"), 1, partition));
            }

            // Value carries the attribute value id as text and Title its last path segment, so
            // "TEST_STATIONS\FM1\Rock" shows as "Rock".
            return atr_vals.Select(x => new
                                        FieldValueWithTitle
                                        {
                                            Title = Path.GetFileName(x.Name), Value = x.Id.ToString()
                                        })
                        .ToList();
        }

        /// <summary>
        /// Get items from the database
        /// </summary>
        /// <param name="station_id">Station ID</param>
        /// <param name="ids">List of DB item id</param>
        /// <returns>List of resulting items (items that were not found due to deletion will be omitted)</returns>
        public override List<MediaItemInfo> GetDBItems(string station_id, PartitionEnum partition, IEnumerable<string> ids)
        {
            // Ids are parsed as integers; an item counts as deleted when its Deleted flag is 1 or
            // any of its categories ends in "\Deleted".
            var media_items = MDBApi.GetItems(ids.Select(int.Parse))
                .Select(x => new MediaItemInfo(x.Identity.ToString(),
                x.MediaItem.MediaInfo.ID_Number,
                x.CalculateTimeStamp(),
                x.Deleted == 1 || x.GetCategories().Any(cat => cat.AttributeValue.EndsWith(@"\Deleted")),
                x.Partition,
                x)).ToList();

            foreach (MediaItemInfo info_item in media_items)
            {
                // The item's type is the last segment of its first category; First throws if an
                // item has no categories.
                string itemTypeCategory = Path.GetFileName(info_item.DataBaseItem.GetCategories().First().AttributeValue);
                // The import categories are looked up once per item and indexed by the item's
                // partition, which throws if that partition has no entry.
                Dictionary<PartitionEnum, string> catNames = GetImportCategories(station_id);
                string itemCategory = catNames[info_item.PartitionType];

                // Attribute 1 is the category attribute, the same id that DeleteDbItems and
                // RestoreDbItems edit; Single throws unless exactly one attribute has it.
                var cat_attr = MDBApi.GetAttribses(false).Single(x => x.Id == 1);

                // Categories are cleared first, so without a matching mapping the item goes back
                // with none.
                info_item.DataBaseItem.SetCategoryValues("");

                // Only when the station maps the field "DB_ATTRIB:" plus that attribute's name is
                // the category rebuilt, e.g. import category "IMPORT\Music" and first category
                // "TEST_STATIONS\FM1\Rock" give "IMPORT\Music\Rock".
                if (FieldMappingInfo[station_id].Any(x => x.SolrovanFieldId == "DB_ATTRIB:" + cat_attr.Name))
                    info_item.DataBaseItem.SetCategoryValues(itemCategory + @"\" + itemTypeCategory);
            }

            return media_items;
        }

        /// <summary>
        /// Gets items from station and import categories
        /// </summary>
        public override Dictionary<string, MediaItemInfo> GetAllExternalItems(string station_id)
        {
            var sch_cat_datas = new Dictionary<string, MediaItemInfo>();
            foreach (PartitionEnum part in Enum.GetValues(typeof(PartitionEnum)))
            {
                if (part == PartitionEnum.MT_UNDEFINED)
                    continue;
                // Each partition's whole station subtree is read, including the station's
                // "Deleted" category.
                IEnumerable<IDataBaseItem> db = MDBApi.GetCategoryContentRecursive(GetAdapterCategory(station_id), part, true);

                var media_items = db.Select(x => new MediaItemInfo(x.Identity.ToString(),
                    x.MediaItem.MediaInfo.ID_Number,
                    x.CalculateTimeStamp(),
                    x.Deleted == 1 || x.GetCategories().Any(cat => cat.AttributeValue.EndsWith(@"\Deleted")),
                    part,
                    x));

                foreach (MediaItemInfo mdb_item in media_items)
                {
                    // Entries are keyed by item identity, so an identity seen in a later partition
                    // replaces the earlier entry.
                    sch_cat_datas[mdb_item.UID] = mdb_item;
                }
            }

            return sch_cat_datas;
        }

        /// <summary>
        /// Add or update items in database according to import categories
        /// </summary>
        protected override bool AddOrUpdateDbItems(string station_id, List<MediaItemInfo> add_items,
                                                                    List<MediaItemInfo> update_items,
                                                                    Dictionary<PartitionEnum, string> import_categories,
                                                                    IFieldMapping[] field_maping)

        {
            // Position 0 holds the items to create and position 1 those to update; the loop below
            // relies on that order.
            var items = new[] { add_items, update_items };

            // Identity 0 marks an item as new for the create call.
            foreach (MediaItemInfo item in add_items)
                item.DataBaseItem.Identity = 0;

            // Items to update carry their database identity in UID as integer text.
            foreach (MediaItemInfo item in update_items)
                item.DataBaseItem.Identity = int.Parse(item.UID);

            for (int index = 0; index < items.Length; index++)
            {
                foreach (PartitionEnum partition in Enum.GetValues(typeof(PartitionEnum)))
                {
                    if (partition == PartitionEnum.MT_UNDEFINED)
                        continue;
                    // Items are sent in one batch per partition and list.
                    var item_list = items[index].Where(x => x.PartitionType == partition);
                    if (item_list.Any())
                    {
                        IEnumerable<IDataBaseItem> attached_items = item_list.Select(x => x.DataBaseItem);
                        if (index == 0)
                        {
                            // A failed batch returns false at once; batches already written stay
                            // written.
                            if (!MDBApi.CreateItemsAndUpdateModel(attached_items))
                                return false;
                        }
                        else if (!MDBApi.UpdateItemsAndUpdateModel(attached_items))
                            return false;

                        foreach (MediaItemInfo attachedItem in item_list)
                        {
                            // UID and Timestamp are re-read from the database item after the call,
                            // so added items pick up the identity it then carries.
                            attachedItem.UID = attachedItem.DataBaseItem.Identity.ToString();
                            attachedItem.Timestamp = attachedItem.DataBaseItem.CalculateTimeStamp();
                        }
                    }
                }
            }

            return true;
        }

        public override void DeleteDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition)
        {
            // Ids must be integer text; GetItems returns the items to mark.
            var identities = ids.Select(x => int.Parse(x));
            var items = MDBApi.GetItems(identities);
            // Так как в будущем возможны сценарии, когда может быть смешана категория импорта из разных разделов,
            // Перед удалением необходимо разбить на группы, где разделы равны
            var grouped_by_part = items.GroupBy(x => x.Partition);

            foreach (var groupped_item in grouped_by_part)
            {

                foreach (var item in groupped_item)
                {
                    // The station's "Deleted" path is added as a category value, which GetDBItems
                    // and GetAllExternalItems then read as deleted; each item is saved on its own.
                    item.MediaItem.PropertyStorage.AddMdbAttributeValue(1, GetAdapterCategory(station_id, "Deleted"));
                    MDBApi.UpdateItem(item);
                }
            }
        }

        /// <summary>
        /// Takes the station's "Deleted" category off the items again, as DeleteDbItems put it on.
        /// </summary>
        public override void RestoreDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition)
        {
            // This is the same path DeleteDbItems adds, so restoring removes exactly that marker.
            string deleted = GetAdapterCategory(station_id, "Deleted");
            foreach (var item in MDBApi.GetItems(ids.Select(int.Parse)))
            {
                var categories = item.MediaItem.PropertyStorage.GetMdbAttribute(1);
                // All matching values are removed, ignoring case; items without the category
                // attribute or without the marker are skipped and not saved.
                if (categories == null || categories.Values.RemoveAll(x => string.Compare(x.AttributeValue, deleted, true) == 0) == 0)
                    continue;
                MDBApi.UpdateItem(item);
            }
        }

        /// <summary>
        /// The media base has no music schedule of its own: the interval is empty.
        /// </summary>
        public override IMediaScheduleIntervalInfo GetSchedule(string station_id, DateTime from, DateTime to, string postfix)
        {
            // The interval keeps the requested bounds and holds no entries.
            return new MediaScheduleIntervalInfoImpl { BeginDate = from, EndDate = to };
        }

        /// <summary>
        /// The media base keeps its own play history: nothing goes to another system.
        /// </summary>
        public override void ReconcileItem(string station_id, string schedule_pos, DateTime air_time, TimeSpan air_runtime)
        {
            // Aired items are only written to the debug log.
            DebugLog.Write(LogLevelEnum.Debug, string.Format("Station:{0} item in pos:{1} aired:{2} dur:{3}", station_id, schedule_pos, air_time, air_runtime), "ReconcileItem");
        }

        public override string AddScheduleItem(string station_id, string schedule_pos, bool before_or_after, string id_number, PartitionEnum partition)
        {
            // Every change to a schedule position throws, since there is no schedule to edit.
            throw new NotSupportedException("The media base has no music schedule");
        }

        public override void ChangeScheduleItem(string station_id, string schedule_pos, string id_number, PartitionEnum partition)
        {
            throw new NotSupportedException("The media base has no music schedule");
        }

        public override void DeleteScheduleItem(string station_id, string schedule_pos)
        {
            throw new NotSupportedException("The media base has no music schedule");
        }

        /// <summary>
        /// The media base has no rotation of its own to offer variants from.
        /// </summary>
        public override IEnumerable<MediaItemInfo> GetVariants(string station_id, string schedule_pos, DateTime datetime, int max_count, List<FieldOperation> filter, string postfix)
        {
            // No variants are offered for any position or filter.
            return Enumerable.Empty<MediaItemInfo>();
        }

        /// <summary>
        /// Get partitions
        /// </summary>
        public override IEnumerable<PartitionInfo> GetPartitions()
        {
            var atr_vals = new List<PartitionInfo>();
            foreach (PartitionEnum partition in Enum.GetValues(typeof(PartitionEnum)))
            {
                if (partition == PartitionEnum.MT_UNDEFINED)
                {
                    continue;
                }

                // A partition is listed when it holds at least one direct child of the root, the
                // same test GetAvailableStations uses; the result does not depend on any station.
                var partition_attr = MDBApi.GetAttributeValuesByName(GetAdapterCategory("%"), 1, partition).Where(x => x.Name.Count(c => c == '\\') == 1);

                if (partition_attr.Any())
                    atr_vals.Add(new PartitionInfo { ID = (int)partition, Name = partition.ToString() });
            }

            return atr_vals;
        }
    }
}
