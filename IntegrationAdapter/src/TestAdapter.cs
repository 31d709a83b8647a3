/*
 * Implements the integration adapter over a test setup in which the local media database serves
 * both sides of the sync. The constructor builds the fixed partition list and one extension
 * category per partition, and the station, field and partition queries return fixed sets. Items
 * are marked as test-side through the categories in _attrVals, keyed by partition type: Create and
 * Update write clones carrying that category, GetAllExternalItems reads back the items under those
 * categories, and DeleteDbItems and RestoreDbItems add or remove a DEL subcategory.
 * PrepareTestData seeds sync rows in two saved passes, and reconcile reports are only logged and
 * collected in ReconcileItems. Editing the schedule is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Administration.Base.Interfaces;
using TORBEVIA.Core;
using TORBEVIA.Integration.Base.Adapter;
using TORBEVIA.Schedule.Types;
using Contracts;
using TORBEVIA.Schedule.Types.Interfaces;
using DBApi;
using D23API;
using D23API.Fields;
using PlayerContract;

namespace IntegrationAdapter
{
    public partial class TestAdapter : IIntegrationAdapter
    {
        #region Static

        #region Constants
        /// <summary>
        /// {0} receives one PH_IN clause per category found, joined by SQL_OR_SEPARATOR; DISTINCT
        /// keeps an item that satisfies more than one clause from appearing twice.
        /// </summary>
        private const string NEW_BASE_QUERY = @"SELECT DISTINCT PH.id AS UID, CAST(PH.TmStamp AS bigint) AS Timestamp
                                            FROM PH 
                                            WHERE ({0})";

        private const string PH_IN = @"PH.id IN (SELECT *  FROM dbo.ufnGetPhIdentities({0}))";

        private const string SQL_OR_SEPARATOR = " or ";

        private const string INTGR_TESTADAPTER_M = "Intgr_TestAdapter_M";
        private const string INTGR_TESTADAPTER_J = "Intgr_TestAdapter_J";

        /// <summary>
        /// Subcategory that DeleteDbItems appends under a test category and that RestoreDbItems and
        /// CreateTestData look for as a name suffix.
        /// </summary>
        private const string DEL_CAT = "DEL";

        #endregion

        public static TestAdapter Instance { get; set; }

        #endregion

        #region Members

        private IDataSource _dataSource;
        private IDebugLogStream _debugLogStream;
        private IDBApi _mdbApi;

        /// <summary>
        /// Maps partition type to the category that marks an item as test-side; only types 2 and 3
        /// are present, so Create, Update and DeleteDbItems throw KeyNotFoundException for an item
        /// of any other partition.
        /// </summary>
        private readonly Dictionary<int, string> _attrVals = new Dictionary<int, string>
            {
                { 2, INTGR_TESTADAPTER_J },
                { 3, INTGR_TESTADAPTER_M }
            };

        private readonly List<PartitionInfo> _testTypes = new List<PartitionInfo>();
        /// <summary>
        /// Keyed by partition ID as text ("0" to "3"), each holding one entry named after the
        /// partition plus "ExtensionCategory"; read by GetCategoriesWithType.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> TypesCategories = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// Only appended to in this class, by ReconcileItem; public so a caller can compare the
        /// reports with play history through ReconcileItem.Equals.
        /// </summary>
        public readonly List<ReconcileItem> ReconcileItems = new List<ReconcileItem>();
        /// <summary>
        /// Field mappings per station; SetFieldMapping replaces a station's whole set.
        /// </summary>
        private readonly Dictionary<string, IEnumerable<IFieldMapping>> _fDictionary = new Dictionary<string, IEnumerable<IFieldMapping>>();

        /// <summary>
        /// Null until SetDbAttributesCache is called.
        /// </summary>
        private Dictionary<PartitionEnum, Dictionary<int, string>> _cDictionary;

        #endregion Members

        #region Constructor
        /// <summary>
        /// FillAvailableTypes must run first: FillAvailableTypesCategories iterates _testTypes and
        /// would otherwise add no categories.
        /// </summary>
        public TestAdapter(IDataSource data_source, IDebugLog debug_log, IMdbProvider mdb_provider)
        {
            _dataSource = data_source;
            _debugLogStream = debug_log.GetStream(GetType().Name);
            _mdbApi = mdb_provider.GetDbService<IDBApi>();

            FillAvailableTypes();
            FillAvailableTypesCategories();
        }

        private void FillAvailableTypesCategories()
        {
            foreach (PartitionInfo info in _testTypes)
            {
                Dictionary<string, string> categories = new Dictionary<string, string>
                    {
                        {info.Name + "ExtensionCategory", @"Extension Category"}
                    };
                // Dictionary.Add throws on a repeated key, so the IDs in _testTypes must stay
                // distinct.
                TypesCategories.Add(info.ID.ToString(), categories);
            }
        }

        private void FillAvailableTypes()
        {
            _testTypes.Add(new PartitionInfo { ID = 0, Name = "Music" });
            _testTypes.Add(new PartitionInfo { ID = 1, Name = "Jingles" });
            _testTypes.Add(new PartitionInfo { ID = 2, Name = "News" });
            _testTypes.Add(new PartitionInfo { ID = 3, Name = "Program" });
        }
        #endregion Constructor

        #region IIntegrationAdapter Impl

        #region GetBaseData

        public IEnumerable<StationInfo> GetAvailableStations()
        {
            List<StationInfo> result = new List<StationInfo>
                {
                    new StationInfo { UID = "TestRadio1", Title = "Test Radio 1 Station" },
                    new StationInfo { UID = "TestRadio2", Title = "Test Radio 2 Station" },
                    new StationInfo { UID = "TestRadio3", Title = "Test Radio 3 Station" }
                };
            return result;
        }

        /// <summary>
        /// The same six fields come back for every station and purpose; five use numeric UIDs and
        /// one uses the DB_ATTRIB: prefix followed by an attribute name.
        /// </summary>
        public IEnumerable<FieldDescription> GetAvailableFields(string station_id, FieldPurposes purpose)
        {
            List<FieldDescription> result = new List<FieldDescription>
                {
                    new FieldDescription { UID = "1", Title = "ID" },
                    new FieldDescription { UID = "2", Title = "Mood" },
                    new FieldDescription { UID = "3", Title = "Title" },
                    new FieldDescription { UID = "4", Title = "File" },
                    new FieldDescription { UID = "5", Title = "EID" },
                    new FieldDescription { UID = "DB_ATTRIB:Category intern", Title = "Category intern" }
                };

            return result;
        }

        /// <summary>
        /// A null type merges the categories of all partitions; this works because each key
        /// contains its partition name, otherwise Add would throw on a duplicate. A known type
        /// returns the stored dictionary itself, so a caller's changes persist into later calls,
        /// while an unknown type gives a new empty dictionary rather than null.
        /// </summary>
        public Dictionary<string, string> GetCategoriesWithType(string station_id, string type)
        {
            Dictionary<string, string> result;

            if (type == null)
            {
                result = new Dictionary<string, string>();

                foreach (Dictionary<string, string> dictionary in TypesCategories.Values)
                {
                    foreach (KeyValuePair<string, string> pair in dictionary)
                    {
                        result.Add(pair.Key, pair.Value);
                    }
                }
            }
            else
            {
                if(!TypesCategories.TryGetValue(type, out result))
                {
                    result = new Dictionary<string, string>();
                }
            }

            return result;
        }

        /// <summary>
        /// Automatic change detection can be turned off because both passes only call Add, which
        /// sets the entity state directly. Each pass is saved on its own, so the rows of
        /// CreateIntgrData stay stored even if the second pass throws.
        /// </summary>
        public void PrepareTestData(intgr_SyncToAttrVals intgr_attr_vals)
        {
            using (DBEntities ctx = (DBEntities)_mdbApi.Context)
            {
                ctx.Configuration.AutoDetectChangesEnabled = false;
                CreateIntgrData(ctx, intgr_attr_vals);
                ctx.SaveChanges();

                CreateTestData(ctx, intgr_attr_vals);
                ctx.SaveChanges();
            }
        }

        private void CreateTestData(DBEntities ctx, intgr_SyncToAttrVals sync_to_attr)
        {
            // Picks the partition whose test category equals ExternalCatID; e.g.
            // "Intgr_TestAdapter_M" gives key 3. First throws InvalidOperationException when
            // neither name matches.
            KeyValuePair<int, string> attrval = _attrVals.First(pair => pair.Value == sync_to_attr.ExternalCatID);
            var filter = QueryableExtensions.CreateFilterForNested(attrval.Key, attrval.Value);
            var filtered_vals = ctx.ATTRIB_VALS.Where(filter);
            foreach (ATTRIB_VALS vals in filtered_vals)
            {
                // Categories ending in DEL, ForAdd or ForRestore get no sync row; each remaining
                // suffix below sets up a different state of the row.
                if (vals.Name.EndsWith(DEL_CAT) ||
                    vals.Name.EndsWith("ForAdd") ||
                    vals.Name.EndsWith("ForRestore")) continue;
                
                // Here the PH is the external side: its id is the external id and its ID_Number,
                // parsed as int, is the Solrovan id; both Md5 values are 10.
                if (vals.Name.EndsWith("ForDelete"))
                {
                    foreach (PH_TO_ATTRVALS phAttr in vals.PH_TO_ATTRVALS)
                    {
                        var ph = phAttr.PH;
                        // Convert.ToInt32 throws FormatException on a non-numeric ID_Number and
                        // returns 0 for a null one.
                        var id = Convert.ToInt32(ph.ID_Number);
                        var sync_elem = new intgr_SyncElemItemsData
                        {
                            SyncedDbId = sync_to_attr.SyncedDbId,
                            SolrovanElemId = id,
                            ExternalElemId = ph.id.ToString(),
                            ExternalElemMd5 = 10,
                            SolrovanElemMd5 = 10,
                        };
                        ctx.intgr_SyncElemItemsData.Add(sync_elem);
                    }
                    continue;
                }

                // ForSkip rows record timestamps instead of Md5 values: the external one comes
                // from this PH and the Solrovan one from the PH found by ID_Number, so that row
                // must exist.
                if (vals.Name.EndsWith("ForSkip"))
                {
                    foreach (PH_TO_ATTRVALS phAttr in vals.PH_TO_ATTRVALS)
                    {
                        var ph = phAttr.PH;
                        var id = Convert.ToInt32(ph.ID_Number);
                        var sync_elem = new intgr_SyncElemItemsData
                        {
                            SyncedDbId = sync_to_attr.SyncedDbId,
                            SolrovanElemId = id,
                            ExternalElemId = ph.id.ToString(),
                            ExternalElemTimestamp = ph.GetTimestamp(),
                            SolrovanElemTimestamp = ctx.PH.Find(id).GetTimestamp(),
                        };
                        ctx.intgr_SyncElemItemsData.Add(sync_elem);
                    }
                    continue;
                }

                // ForUpdate rows get differing Md5 values, 0 on the Solrovan side and 1 on the
                // external side. A name with none of the checked suffixes falls through all
                // branches and adds nothing.
                if (vals.Name.EndsWith("ForUpdate"))
                {
                    foreach (PH_TO_ATTRVALS phAttr in vals.PH_TO_ATTRVALS)
                    {
                        var ph = phAttr.PH;
                        var id = Convert.ToInt32(ph.ID_Number);
                        var sync_elem = new intgr_SyncElemItemsData
                            {
                                SyncedDbId = sync_to_attr.SyncedDbId,
                                SolrovanElemId = id,
                                ExternalElemId = ph.id.ToString(),
                                SolrovanElemMd5 = 0,
                                ExternalElemMd5 = 1,
                            };
                        ctx.intgr_SyncElemItemsData.Add(sync_elem);
                    }
                }

            }
        }

        /// <summary>
        /// First pass: builds sync rows from the category tree under attrval_id, with the local PH
        /// as the Solrovan side and ID_Number as the external id. This is the reverse of
        /// CreateTestData.
        /// </summary>
        private static void CreateIntgrData(DBEntities ctx, intgr_SyncToAttrVals sync_to_attr)
        {
            // Starts from the configured category row itself rather than from a name; Find returns
            // null for an unknown attrval_id.
            var attrvals = ctx.ATTRIB_VALS.Find(sync_to_attr.attrval_id);
            var filter = QueryableExtensions.CreateFilterForNested(attrvals);
            var filtered_vals = ctx.ATTRIB_VALS.Where(filter);
            foreach (ATTRIB_VALS vals in filtered_vals)
            {
                // Here the skipped suffix is Deleted, the same category suffix that GetDBItems
                // treats as deleted.
                if (vals.Name.EndsWith("Deleted") ||
                    vals.Name.EndsWith("ForAdd") ||
                    vals.Name.EndsWith("ForRestore")) continue;

                // The roles are swapped: PH.id is the Solrovan id and ID_Number, kept as text, is
                // the external id.
                if (vals.Name.EndsWith("ForDelete"))
                {
                    foreach (PH_TO_ATTRVALS phAttr in vals.PH_TO_ATTRVALS)
                    {
                        var ph = phAttr.PH;
                        var sync_elem = new intgr_SyncElemItemsData
                            {
                                SyncedDbId = sync_to_attr.SyncedDbId,
                                SolrovanElemId = ph.id,
                                ExternalElemId = ph.ID_Number,
                                ExternalElemMd5 = 10,
                                SolrovanElemMd5 = 10,
                            };
                        ctx.intgr_SyncElemItemsData.Add(sync_elem);
                    }
                    continue;
                }

                if (vals.Name.EndsWith("ForSkip"))
                {
                    foreach (PH_TO_ATTRVALS phAttr in vals.PH_TO_ATTRVALS)
                    {
                        var ph = phAttr.PH;
                        // ID_Number must parse as int here, because it is used to look up the PH
                        // that supplies the external timestamp.
                        var id = Convert.ToInt32(ph.ID_Number);
                        var sync_elem = new intgr_SyncElemItemsData
                            {
                                SyncedDbId = sync_to_attr.SyncedDbId,
                                SolrovanElemId = ph.id,
                                ExternalElemId = ph.ID_Number,
                                ExternalElemTimestamp = ctx.PH.Find(id).GetTimestamp(),
                                SolrovanElemTimestamp = ph.GetTimestamp(),
                            };
                        ctx.intgr_SyncElemItemsData.Add(sync_elem);
                    }
                    continue;
                }

                // Md5 values mirror the ForUpdate rows of CreateTestData: 1 on the Solrovan side,
                // 0 on the external side.
                if (vals.Name.EndsWith("ForUpdate"))
                {
                    foreach (PH_TO_ATTRVALS phAttr in vals.PH_TO_ATTRVALS)
                    {
                        var ph = phAttr.PH;
                        var sync_elem = new intgr_SyncElemItemsData
                            {
                                SyncedDbId = sync_to_attr.SyncedDbId,
                                SolrovanElemId = ph.id,
                                ExternalElemId = ph.ID_Number,
                                SolrovanElemMd5 = 1,
                                ExternalElemMd5 = 0,
                            };
                        ctx.intgr_SyncElemItemsData.Add(sync_elem);
                    }

                }

            }
        }

        #endregion GetBaseData

        #region ReconcileItem
        /// <summary>
        /// Only writes a debug log line and stores the report in memory; nothing is sent to the
        /// database.
        /// </summary>
        public void ReconcileItem(string station_id, string schedule_pos, DateTime air_time, TimeSpan air_runtime)
        {           
            _debugLogStream.Write(LogLevelEnum.Debug, string.Format("Station:{0} reconcile item in pos:{1} aired:{2} dur:{3}",
                                                  station_id, schedule_pos, air_time, air_runtime), "ReconcileItem");
           
            ReconcileItems.Add(new ReconcileItem(station_id, schedule_pos, air_time, air_runtime));
        }
        #endregion

        #endregion

        #region Additional

        public void SetFieldMapping(string station_id, IEnumerable<IFieldMapping> mapping)
        {
            _fDictionary[station_id] = mapping;
        }

        public void SetDbAttributesCache(Dictionary<PartitionEnum, Dictionary<int, string>> cache)
        {
            _cDictionary = cache;
        }

        #endregion Additional

        #region Import

        /// <summary>
        /// Ids are converted with Convert.ToInt32, so a non-numeric id throws before the lookup.
        /// </summary>
        public List<MediaItemInfo> GetDBItems(string station_id, PartitionEnum partition, IEnumerable<string> ids)
        {
            var dbis = _mdbApi.GetItems(ids.Select(s => Convert.ToInt32(s))); 

            List<MediaItemInfo> items = new List<MediaItemInfo>(dbis.Length);

            foreach (var dbi in dbis)
            {
                // Built before the changes below, so the info keeps the original ID_Number and
                // identity. The deleted flag is set by Deleted == 1 or by any category ending in
                // \Deleted.
                MediaItemInfo info =
                    new MediaItemInfo(dbi.Identity.ToString(), dbi.MediaItem.MediaInfo.ID_Number,
                                      dbi.CalculateTimeStamp(),
                                      dbi.Deleted == 1 || dbi.GetCategories().Any(cat => cat.AttributeValue.EndsWith("\\Deleted")),
                                      dbi.Partition, dbi);
                // Turns each loaded item into new-item form: ID_Number takes the old identity
                // (e.g. 42 becomes "42"), category attribute 1 is dropped, and Identity 0 marks it
                // as new, so AddOrUpdateDbItems on the other side finds a non-empty ID_Number.
                dbi.MediaItem.MediaInfo.ID_Number = dbi.Identity.ToString();
                dbi.MediaItem.PropertyStorage.DelProperty(new MdbAttributePropertyImpl("1"));
                dbi.Identity = 0;
                items.Add(info);
            }

            return items;
        }

        #region AddOrUpdateDbItems
        public bool AddOrUpdateDbItems(string station_id, IEnumerable<MediaItemInfo> items)
        {
            // A lazy projection: Create enumerates it twice, so items must yield the same objects
            // on each pass.
            IEnumerable<IDataBaseItem> dbis = items.Select(info => info.DataBaseItem);
            
            // If any item has an ID_Number, the whole batch goes to Update, including items
            // without one; only a batch whose ID_Numbers are all null or empty is created.
            if (items.Any(info => !string.IsNullOrEmpty(info.DataBaseItem.MediaItem.MediaInfo.ID_Number)))
            {
                //update
                return Update(dbis);
            }
            
            //create
            return Create(dbis);
        }

        /// <summary>
        /// The caller's items are cloned, so only the clones are written as new rows and the
        /// originals keep their identity.
        /// </summary>
        private bool Create(IEnumerable<IDataBaseItem> dbis)
        {
            
            List<IDataBaseItem> cloned_dbis = new List<IDataBaseItem>();

            //clone all items and add attrib cat
            foreach (var dbi in dbis)
            {
            	var item = (IDataBaseItem)dbi.Clone();
                cloned_dbis.Add(item);

                // The clone's ID_Number carries the source identity, which later serves as the key
                // for finding the clone again.
                item.MediaItem.MediaInfo.ID_Number =  item.Identity.ToString();
                item.MediaItem.PropertyStorage.DelProperty(new MdbAttributePropertyImpl("1"));
                // Category attribute 1 is replaced with the test category of the item's partition.
                item.MediaItem.PropertyStorage.AddOrUpdateStorage(1u, "Categories", _attrVals[item.PartitionType]);

                item.Identity = 0;
            }
            
            //save all new to db
			if (!_mdbApi.CreateItemsAndUpdateModel(cloned_dbis))
            {
                // On failure the caller's items are left unchanged.
                return false;
            }

            //update ext ids from cloned
            foreach (var dbi in dbis)
            {
				// Finds the clone by the source identity stored in its ID_Number, so this relies
				// on the create call giving each clone its new Identity while keeping ID_Number;
				// two sources with the same identity both match the first clone, and a missing
				// clone throws NullReferenceException. The source then holds the new row's
				// identity, e.g. Identity 42 gives ID_Number "107" when the clone was stored as
				// 107.
				var clone = cloned_dbis.Find(item => item.MediaItem.MediaInfo.ID_Number == dbi.Identity.ToString());
                dbi.MediaItem.MediaInfo.ID_Number = clone.Identity.ToString();
            }

            return true;
        }

        private bool Update(IEnumerable<IDataBaseItem> dbis)
        {
            List<IDataBaseItem> cloned_dbis = new List<IDataBaseItem>();

            //clone all items and add attrib cat
            foreach (var dbi in dbis)
            {
                var item = (IDataBaseItem)dbi.Clone();
                cloned_dbis.Add(item);

                // Swaps the two ids: the row to update is the one named by ID_Number, and the
                // source identity moves into ID_Number; e.g. Identity 42 with ID_Number "107"
                // becomes Identity 107 with ID_Number "42". A non-numeric ID_Number throws.
                int from = item.Identity;
                item.Identity = Convert.ToInt32(item.MediaItem.MediaInfo.ID_Number);
                item.MediaItem.MediaInfo.ID_Number = from.ToString();

                item.MediaItem.PropertyStorage.DelProperty(new MdbAttributePropertyImpl("1"));
                item.MediaItem.PropertyStorage.AddOrUpdateStorage(1u, "Categories", _attrVals[item.PartitionType]);
            }

            //save all to db
            if (!_mdbApi.UpdateItemsAndUpdateModel(cloned_dbis))
            {
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// The items of the two test categories (and the categories under them) with their time
        /// stamps, keyed by their identity.
        /// </summary>
        public Dictionary<string, MediaItemInfo> GetAllExternalItems(string station_id)
        {
            var clauses = new List<string>();
            var parameters = new List<object>();
            foreach (string category in _attrVals.Values)
            {
                // A category missing from the database is left out of the query.
                var value = _mdbApi.FindByName(category, 1);
                if (value == null)
                    continue;
                // Parameters are numbered by how many categories were found so far, so if only the
                // second category exists it still becomes @p0.
                clauses.Add(string.Format(PH_IN, "@p" + parameters.Count));
                parameters.Add(new System.Data.SqlClient.SqlParameter("@p" + parameters.Count, value.Id));
            }
            var result = new Dictionary<string, MediaItemInfo>();
            // With no category found the query is not run, since an empty WHERE () would not be
            // valid SQL.
            if (clauses.Count == 0)
                return result;
            // Rows are keyed by UID through the indexer, so a UID that repeats keeps the timestamp
            // of its last row.
            using (var ctx = _mdbApi.Context)
                foreach (var row in ctx.Database.SqlQuery<ExternalRow>(string.Format(NEW_BASE_QUERY, string.Join(SQL_OR_SEPARATOR, clauses)), parameters.ToArray()))
                    result[row.UID.ToString()] = new MediaItemInfo(row.UID.ToString()) { Timestamp = row.Timestamp };
            return result;
        }

        /// <summary>A row of NEW_BASE_QUERY.</summary>
        private class ExternalRow
        {
            /// <summary>
            /// Property names match the UID and Timestamp aliases of NEW_BASE_QUERY, which SqlQuery
            /// uses to fill them; the column types must convert to int and long.
            /// </summary>
            public int UID { get; set; }
            public long Timestamp { get; set; }
        }

        /// <summary>
        /// The test fields take any value: none is offered.
        /// </summary>
        public IEnumerable<object> GetAvailableValues(string station_id, FieldDescription field)
        {
            return Enumerable.Empty<object>();
        }

        /// <summary>
        /// A deleted test item goes into the DEL category under its test category.
        /// </summary>
        public void DeleteDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition)
        {
            // Each item gets the DEL subcategory of its partition's test category, e.g.
            // Intgr_TestAdapter_M\DEL for partition 3, and is saved one item at a time.
            foreach (var dbi in _mdbApi.GetItems(ids.Select(s => Convert.ToInt32(s))))
            {
                dbi.MediaItem.PropertyStorage.AddMdbAttributeValue(1, _attrVals[(int)dbi.Partition] + "\\" + DEL_CAT);
                _mdbApi.UpdateItem(dbi);
            }
        }

        /// <summary>
        /// Takes the DEL category of DeleteDbItems off the items again.
        /// </summary>
        public void RestoreDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition)
        {
            foreach (var dbi in _mdbApi.GetItems(ids.Select(s => Convert.ToInt32(s))))
            {
                // Attribute 1 holds the categories; every value ending in \DEL is removed, and the
                // item is saved only when at least one was removed, so items without categories or
                // without DEL are left untouched.
                var categories = dbi.MediaItem.PropertyStorage.GetMdbAttribute(1);
                if (categories != null && categories.Values.RemoveAll(x => x.AttributeValue.EndsWith("\\" + DEL_CAT)) > 0)
                    _mdbApi.UpdateItem(dbi);
            }
        }

        public bool IsRestoreSupported { get { return true; } }
        public IEnumerable<PartitionInfo> GetPartitions()
        {
            // Returns the internal list itself, not a copy.
            return _testTypes;
        }

        #endregion

        #region Schedule

        public bool IsDeleteSupported { get { return true; } }

        /// <summary>
        /// The test system has no music schedule: the interval is empty.
        /// </summary>
        public IMediaScheduleIntervalInfo GetSchedule(string station_id, DateTime from, DateTime to, string postfix)
        {
            return new MediaScheduleIntervalInfoImpl { BeginDate = from, EndDate = to };
        }

        public string AddScheduleItem(string station_id, string schedule_pos, bool before_or_after, string id_number, PartitionEnum partition)
        {
            throw new NotSupportedException("The test system has no music schedule");
        }

        public void ChangeScheduleItem(string station_id, string schedule_pos, string id_number, PartitionEnum partition)
        {
            throw new NotSupportedException("The test system has no music schedule");
        }

        public void DeleteScheduleItem(string station_id, string schedule_pos)
        {
            throw new NotSupportedException("The test system has no music schedule");
        }

        public IEnumerable<MediaItemInfo> GetVariants(string station_id, string schedule_pos, DateTime datetime, int max_count, List<FieldOperation> filter, string postfix)
        {
            return Enumerable.Empty<MediaItemInfo>();
        }

        #endregion

        #region HumanReadable
        public bool IsHumanReadableUsed { get { return false; } }
        #endregion
    }
}
