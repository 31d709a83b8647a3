/*
 * Exposes the integration service: create, edit and delete of data sources, stations, sync
 * databases, category mappings, reconcile schedules and field mappings, plus the schedule
 * operations that read, add, change and delete items through an external adapter. Each schedule
 * call resolves a schedule id to its reconcile schedule and that schedule's station, builds an
 * adapter for the station's data source, and passes the station's id-number postfix. Background
 * work lives in one concurrent dictionary of jobs keyed by kind and id. Two one-shot timers each
 * run the due jobs of their own kind and then re-arm themselves. The constructor loads jobs from
 * the database before starting the timers; later edits and deletes add or remove jobs, and Dispose
 * stops the timers before interrupting every job left.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Timers;
using Contracts;
using TORBEVIA.Core;
using TORBEVIA.Core.Settings;
using TORBEVIA.Integration.Base;
using TORBEVIA.Integration.Base.Adapter;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Interfaces;
using D3ServiceBase;
using D23API.Fields;
using DBApi;
using IntegrationAdapter;
using IntegrationContracts;
using IntegrationService.DbQueries;
using IntegrationService.DbSync;
using IntegrationService.DbSync.IntegrationDbSync;
using NetHelpers;
using CommonUtils.Log.Helpers;
using TORBEVIA.ScheduleManager;
using TORBEVIA.ScheduleManager.CatalogManager;

namespace IntegrationService
{
    /// <summary>
    /// With a single instance and multiple concurrency, one object serves every call and calls may
    /// run in parallel on it. Service calls and both timer threads therefore share its fields, such
    /// as the job dictionary. IncludeExceptionDetailInFaults sends exception details to the client
    /// when a method rethrows, as GetAvailableFields does. The KnownType entries let the serializer
    /// handle FieldOperation and FieldValueWithTitle values, including the FieldOperation filter
    /// list taken by GetVariants.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [KnownType(typeof(List<FieldOperation>))]
    [KnownType(typeof(FieldOperation))]
    [KnownType(typeof(FieldValueWithTitle))]
    [KnownType(typeof(List<FieldValueWithTitle>))]
    class IntegrationService: D3ServiceDbBase, IIntegrationService, IDisposable, ID2ScheduleIntegration
    {
        /// <summary>
        /// Uses two joins to reach every intgr_SyncElemItemsData row whose sync database belongs to
        /// the station whose id fills {0}. It sets both ExternalElemTimestamp and
        /// SolrovanElemTimestamp to 0. ResetLastSyncedStamp runs it whenever a station's field
        /// mapping is created or changes.
        /// </summary>
        private const string RESET_QUERY_UPDATE =
            "UPDATE intgr_SyncElemItemsData SET ExternalElemTimestamp = 0, SolrovanElemTimestamp = 0 FROM intgr_SyncElemItemsData INNER JOIN intgr_SyncDataBases ON intgr_SyncElemItemsData.SyncedDbId = intgr_SyncDataBases.Id INNER JOIN intgr_Stations ON intgr_SyncDataBases.StationId = intgr_Stations.Id WHERE (intgr_Stations.Id = {0}) ";

        /// <summary>
        /// These message templates feed the KeyNotFoundException texts below; {0} gets a row id, a
        /// station UID or an adapter name, depending on the caller.
        /// </summary>
        private const string DATA_SOURCE_NOT_FOUND_MSG = "DataSource with id {0} was not found";
        private const string STATION_NOT_FOUND_MSG = "Integration station with id {0} was not found";
        private const string CAN_NOT_CREATE_ADAPTOR = "Can not create adaptor of type {0}";
        private const string RECONCILE_SCHEDULE_NOT_FOUND_MSG = "Reconcile schedule with id {0} was not found";
        private const string FIELD_MAPPING_NOT_FOUND_MSG = "Field mapping with id {0} was not found";
        private const string SYNC_DB_NOT_FOUND_MSG = "SyncDataDases  with id {0} was not found";
        private const string SYNC_ATTR_VAL_NOT_FOUND_MSG = "SyncToAttrVals  with id {0} was not found";

        /// <summary>
        /// A single helper instance is handed to every adapter and every IntegrationDbSync this
        /// service creates.
        /// </summary>
        private readonly Contracts.Settings.IPropertyLayoutHelper _layoutHelperBase = new PropertyLayoutHelperBase();
        private readonly IScheduleTypesFactory _scheduleFactory;
        private readonly IMediaSystem _mediaSystem;
        private readonly IMediaScheduleManager _scheduleManager;
        private readonly LicenceManager _licenceManager;

        /// <summary>
        /// Holds the dictionary built by the latest GetMdbFields call; each call swaps in a new
        /// one.
        /// </summary>
        private Dictionary<string, string> _mdbFields = new Dictionary<string, string>();

        /// <summary>
        /// Repeat interval for reconcile jobs, fixed at 5 minutes; sync jobs take theirs from the
        /// sync database's AutoSyncTimeout instead.
        /// </summary>
        private readonly TimeSpan _reconcileInterval = TimeSpan.FromMinutes(5);
        /// <summary>
        /// GetTriggerKey joins these prefixes to a row id, giving for example "Reconcile_7" and
        /// "SyncDb_7". A reconcile schedule and a sync database with the same id therefore get
        /// separate jobs.
        /// </summary>
        private const string RECONCILE_KEY = "Reconcile";
        private const string SYNC_DB_KEY = "SyncDb";

        /// <summary>
        /// Keyed by GetTriggerKey. Service calls add and remove entries, and each timer pass reads
        /// and removes them, possibly at the same time. Each timer handler picks out only the jobs
        /// whose type matches its own.
        /// </summary>
        private readonly ConcurrentDictionary<string,JobToExecute> _jobsInSchedules = new ConcurrentDictionary<string, JobToExecute>();

        /// <summary>
        /// Resolves to the PATTERN folder under D2Root; every adapter gets a MediaBlockTemplates
        /// built from it.
        /// </summary>
        private readonly string _templatePath;
        /// <summary>
        /// Set first thing in Dispose; SafeHandler checks it so that neither a new pass starts nor
        /// a finished pass re-arms its timer after disposal.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// After each pass a timer is re-armed with this many milliseconds. Due jobs are thus
        /// checked about once a second, plus however long the pass took.
        /// </summary>
        private const int JOBS_TIMER_INTERVAL = 1000;

        /// <summary>
        /// Both timers use AutoReset = false, so each fires once per Start. Passes of the same
        /// timer never overlap, but a reconcile pass and a sync pass may run at the same time.
        /// </summary>
        private readonly Timer _reconcileTimer;
        private readonly Timer _syncTimer;
        
        /// <summary>
        /// Text written into each job's log entry when the jobs are scheduled at startup.
        /// </summary>
        const string SERVICE_INITIALIZED = "Service initialized";



        #region Private methods



        /// <summary>
        /// Uses the first sync database found for the station. The stored PostFix has its dots
        /// removed and a single leading dot added, so "a.b" becomes ".ab". A null or empty PostFix
        /// is returned as it is. It throws when the station has no sync database; the schedule
        /// methods catch and log that. RemovePostfixIfAny strips this same suffix back off incoming
        /// id numbers.
        /// </summary>
        string GetStationPostfix(int station_id)
        {
            using (var db = GetDbContext(true))
            {
                var db_item = db.intgr_SyncDataBases.FirstOrDefault(x => x.StationId == station_id);
                if (db_item == null)
                {
                    throw new Exception("No dbs for schedule" + station_id);
                }
                return !String.IsNullOrEmpty(db_item.PostFix) ? "." + db_item.PostFix.Replace(".","") : db_item.PostFix;
            }
        }



        /// <summary>
        /// The integration station of a schedule: the station of its reconcile schedule.
        /// </summary>
        intgr_Stations GetStationByD2Schedule(int d2_schedule_id)
        {
            using (var db = GetDbContext(true))
            {
                // If several reconcile schedules point at the same schedule id, the first row the
                // query returns decides the station.
                var reconcile_schedule = db.intgr_ReconcileSchedules.FirstOrDefault(x => x.ScheduleId == d2_schedule_id);
                if (reconcile_schedule == null)
                {
                    throw new KeyNotFoundException(String.Format(RECONCILE_SCHEDULE_NOT_FOUND_MSG, d2_schedule_id));
                }
                var station = db.intgr_Stations.Find(reconcile_schedule.StationId);
                if (station == null)
                {
                    throw new KeyNotFoundException(String.Format(STATION_NOT_FOUND_MSG, reconcile_schedule.StationId));
                }
                return station;
            }
        }



        /// <summary>
        /// The operation log entries with the given ids (entries that were never logged, null ids, are left out).
        /// </summary>
        List<OperationsLog> GetLastOperationLog(IEnumerable<int?> log_ids)
        {
            // Null ids stand for entries never logged and are dropped before the query, so
            // Contains compares plain ints.
            var ids = log_ids.Where(x => x.HasValue).Select(x => x.Value).ToList();
            using (var db = GetDbContext(true))
            {
                // Only ids that exist in OperationsLog yield rows, a repeated id yields its row
                // once, and the result order is not tied to the order of the ids.
                return db.OperationsLog.Where(x => ids.Contains(x.Id)).ToList();
            }
        }



        /// <summary>
        /// Undoes the suffix from GetStationPostfix. For postfix ".ab", "123.ab" becomes "123",
        /// while "123" and "123.cd" come back unchanged. A null or empty postfix returns id_number
        /// as it is.
        /// </summary>
        string RemovePostfixIfAny(string postfix, string id_number)
        {
            if (String.IsNullOrEmpty(postfix))
            {
                return id_number;
            }
            if (id_number.EndsWith(postfix))
            {
                return id_number.Remove(id_number.Length - postfix.Length);
            }
            return id_number;
        }

#endregion

        #region ID2ScheduleIntegration



        /// <summary>
        /// Resolves station and adapter, gives the adapter the station's field mappings, then asks
        /// it for the schedule between from and to, passing the station postfix. Each returned
        /// block is serialized to a byte array with the shared schedule factory. On any exception
        /// the error is logged and the list is returned as built so far, so the caller may get an
        /// empty or partial list instead of an error.
        /// </summary>
        public List<byte[]> GetD2Schedule(int d2_schedule_id, DateTime from, DateTime to)
        {
            var blocks = new List<byte[]>();
            try
            {
                var station = GetStationByD2Schedule(d2_schedule_id);
                var adapter = GetAdapter(station.UID);
                // The field mapping is set on this adapter before GetSchedule runs, using the
                // mappings stored for the station's row id.
                adapter.SetFieldMapping(station.UID, ((DBApi.DBEntities)MyDBApi.Context).GetFieldMappings(station.Id));
                var schedule_info = adapter.GetSchedule(station.UID, from, to, GetStationPostfix(station.Id));

                foreach (var schedule_block in schedule_info.Blocks)
                {
                    var converted_block = BlockReaderHepler.WriteMediaBlockToArray(schedule_block, _scheduleFactory);
                    blocks.Add(converted_block);
                }

            }
            catch (Exception e)
            {
                DebugStream.LogError("GetD2Schedule failed", e.Expand());
            }
            return blocks;
        }



        /// <summary>
        /// Asks the adapter for up to max_result candidate items for a position and time, filtered
        /// by the given field operations, and returns them as one serialized media block. In debug
        /// variants mode each candidate becomes a placeholder entry. Otherwise only local items
        /// whose id number equals a candidate UID and that sit in the station's categories are
        /// taken. Any exception is logged and an empty array returned.
        /// </summary>
        public byte[] GetVariants(int d2_schedule_id, string pos_id, DateTime time, int max_result, List<FieldOperation> filter)
        {
            try
            {
                var station = GetStationByD2Schedule(d2_schedule_id);
                var adapter = GetAdapter(station.UID);
                var items = adapter.GetVariants(station.UID, pos_id, time, max_result, filter, GetStationPostfix(station.Id)).ToList();

                var converter = new DbConverterPh(_scheduleFactory);
                var schedule_block = _scheduleFactory.CreateMediaBlock(0);
                if (IntegrationServiceTuning.debugVariantsMode)
                {
                    // Placeholder entries get consecutive ids from 0, and the candidate UID serves
                    // as both name and ID_Number.
                    uint id = 0;
                    foreach (var item in items)
                    {
                        var schedule_item = _scheduleFactory.NewScheduleInfo(id++, item.UID.ToString(), TimeSpan.Zero);
                        schedule_item.MediaItem.MediaInfo.ID_Number = item.UID.ToString();
                        schedule_block.ScheduleItems.Add(schedule_item);
                    }
                }
                else
                {
                    using (var db = (DBApi.DBEntities)MyDBApi.Context)
                    {

                        // Candidate UIDs are compared as strings; no station postfix is added
                        // here.
                        var ids = items.Select(x => x.UID.ToString());

                        // Limits the lookup to the categories configured for this station's UID.
                        var categories = db.GetStationCategories(station.UID);

                        var db_items = db.GetItemsWithIdNumberInCategories(ids, categories, true);
                        foreach (var item in db_items)
                        {
                            var data_item = converter.CreateDataBaseItem(item, db);
                            var schedule_item = _scheduleFactory.CreateScheduleItemFromDataBase(data_item);
                            // Sets InBlockId to the item's position before adding, so the first
                            // item gets 0, the second 1 and so on.
                            schedule_item.InBlockId = (uint)schedule_block.ScheduleItems.Count;
                            schedule_block.AddAndAssignInBlockId(schedule_item);
                        }
                    }
                }
                var converted_block = BlockReaderHepler.WriteMediaBlockToArray(schedule_block, _scheduleFactory);
                return converted_block;
            }
            catch (Exception e)
            {
                DebugStream.LogError("GetD2Schedule failed", e.Expand());
                return new byte[0];
            }
        }



        /// <summary>
        /// The station postfix is stripped first, so the adapter gets the external id; with postfix
        /// ".ab", "123.ab" is sent as "123". The partition int is cast straight to PartitionEnum.
        /// Errors are logged and not reported to the caller.
        /// </summary>
        public void UpdateSchItem(int d2_schedule_id, string pos_id, string id_number, int partition)
        {
            try
            {
                var station = GetStationByD2Schedule(d2_schedule_id);
                var adapter = GetAdapter(station.UID);
                id_number = RemovePostfixIfAny(GetStationPostfix(station.Id), id_number);
                adapter.ChangeScheduleItem(station.UID, pos_id, id_number, (PartitionEnum)partition);
            }
            catch (Exception e)
            {
                DebugStream.LogError("UpdateSchItem failed", e.Expand());
            }
        }



        /// <summary>
        /// Inserts an item before or after pos_id (as chosen by before_or_after) after stripping
        /// the station postfix from id_number. Returns the adapter's string result, or an empty
        /// string if any step throws.
        /// </summary>
        public string AddSchItem(int d2_schedule_id, string pos_id, bool before_or_after, string id_number, int partition)
        {
            try
            {
                var station = GetStationByD2Schedule(d2_schedule_id);
                var adapter = GetAdapter(station.UID);
                id_number = RemovePostfixIfAny(GetStationPostfix(station.Id), id_number);
                return adapter.AddScheduleItem(station.UID, pos_id, before_or_after, id_number, (PartitionEnum)partition);
            }
            catch (Exception e)
            {
                DebugStream.LogError("AddSchItem failed", e.Expand());
                return String.Empty;
            }
        }



        /// <summary>
        /// Errors in station lookup, adapter creation or the delete itself are logged and
        /// swallowed.
        /// </summary>
        public void DelSchItem(int d2_schedule_id, string pos_id)
        {
            try
            {
                var station = GetStationByD2Schedule(d2_schedule_id);
                var adapter = GetAdapter(station.UID);
                adapter.DeleteScheduleItem(station.UID, pos_id);
            }
            catch (Exception e)
            {
                DebugStream.LogError("DelSchItem failed", e.Expand());
            }
        }



        /// <summary>
        /// Distinct is applied, so a schedule with several reconcile schedules is listed once.
        /// </summary>
        public List<int> GetIntegratedSchedules()
        {
            
            using (var context = GetDbContext(true))
            {
                return context.intgr_ReconcileSchedules.Select(x => x.ScheduleId).Distinct().ToList();
            }
        }



        /// <summary>
        /// Unlike the other schedule methods this one rethrows after logging, so a failure reaches
        /// the caller as a fault.
        /// </summary>
        public List<FieldDescription> GetAvailableFields(int d2_schedule_id, FieldPurposes purpose)
        {
            try
            {
                var station = GetStationByD2Schedule(d2_schedule_id);
                var adapter = GetAdapter(station.UID);
                return adapter.GetAvailableFields(station.UID, purpose).ToListCast();
            }
            catch (Exception e)
            {
                DebugStream.LogError("GetAvailableFields failed", e.Expand());
                throw;
            }
        }



        /// <summary>
        /// Any failure is logged and yields an empty list, so the caller cannot tell a failure
        /// apart from a field that has no values.
        /// </summary>
        public List<object> GetAvailableValues(int d2_schedule_id, FieldDescription field)
        {
            try
            {
                var station = GetStationByD2Schedule(d2_schedule_id);
                var adapter = GetAdapter(station.UID);
                return adapter.GetAvailableValues(station.UID, field).ToListCast();
            }
            catch (Exception e)
            {
                DebugStream.LogError("DelSchItem failed", e.Expand());
                return new List<object>();
            }
        }



        #endregion

        #region ID2Integration

        /// <summary>
        /// Stores the dependencies, opens the separate log stream and builds the template path
        /// before anything else runs. Both timers are created with a 1 ms first interval, so the
        /// first pass starts almost as soon as Start is called. Jobs are loaded from the database
        /// before the timers start, so that first pass already sees them. If loading throws, the
        /// error is logged and the timers still start with whatever jobs were added.
        /// </summary>
        public IntegrationService(IDebugLogStream debug_log_stream, SettingsManager settings_manager, IMediaScheduleManager schedule_manager, IScheduleTypesFactory schedule_factory, IMdbProvider mdb_provider,
            IMediaSystem media_system, LicenceManager licence_manager)
            : base(debug_log_stream)
        {
            _scheduleManager = schedule_manager;
            _scheduleFactory = schedule_factory;
            _mediaSystem = media_system;
            _mdbProvider = mdb_provider;
            _licenceManager = licence_manager;
            CreateUserSeparateStream();

            _templatePath = Path.Combine(settings_manager.HardcodedSettingsInstance.D2Root, "PATTERN");

            // One-shot timer; SafeHandler sets the 1000 ms interval and restarts it after each
            // pass.
            _reconcileTimer = new Timer
                                {
                                    AutoReset = false,
                                    Interval = 1
                                };

            _syncTimer = new Timer
                                 {
                                     AutoReset = false,
                                     Interval = 1
                                 };

            _reconcileTimer.Elapsed += ReconcileTimerOnElapsed;
            _syncTimer.Elapsed += SyncTimerOnElapsed;

            try
            {
                ScheduleReconcileJobs();
                ScheduleSyncJobs();
            }
            catch (Exception e)
            {
                DebugStream.WriteException(e);
            }

            _reconcileTimer.Start();
            _syncTimer.Start();
        }



        /// <summary>
        /// Gets, or creates, the stream with this id from the parent log and writes one trace line
        /// to it saying that it was created.
        /// </summary>
        protected override void CreateUserSeparateStream()
        {
            var file_settings = new DebugLogDescription
            {
                Id = "IntergationServiceUserLog",
                Description = "Debug log for Integration Service"
            };

            var file_stream = DebugStream.Parent.GetStream(file_settings.Id, file_settings);
            file_stream.Write(LogLevelEnum.Trace, String.Format("Created a stream {0} with writing to a separate file", file_settings.Description), "CreateUserSeparateStream");
        }
        #endregion

        #region IIntegrationService implementation

        /// <summary>
        /// Passes this type's namespace, "IntegrationService", with the required version to the
        /// base check.
        /// </summary>
        public bool CheckComponent(int ver)
        {
            return base.CheckComponent(GetType().Namespace, ver);
        }



        public List<intgr_DataSources> GetDataSources()
        {
            ThrowIfConnectionIsNotSet();
            using (var context = GetDbContext(true))
            {
                return context.intgr_DataSources.ToList();
            }
        }



        /// <summary>
        /// When UID is null or empty, a new GUID string is written into the caller's object before
        /// it is added. The result is whatever CreateItem returns.
        /// </summary>
        public bool CreateDataSource(intgr_DataSources data_source)
        {
            if (String.IsNullOrEmpty(data_source.UID))
            {
                data_source.UID = Guid.NewGuid().ToString();
            }
            return CreateItem(db_context =>
                                {
                                    db_context.intgr_DataSources.Add(data_source);
                                } );
        }



        public bool EditDataSource(intgr_DataSources data_source)
        {
            return EditItem(db_context =>
                            {
                                // Looks up the row by Id and throws KeyNotFoundException inside
                                // the delegate if it is missing; otherwise CopyFrom moves the sent
                                // values onto the tracked row.
                                var existing = db_context.intgr_DataSources.Find(data_source.Id);
                                if (existing == null)
                                {
                                    throw new KeyNotFoundException(String.Format(DATA_SOURCE_NOT_FOUND_MSG, data_source.Id));
                                }
                                existing.CopyFrom(data_source);
                            });
        }



        /// <summary>
        /// Throws KeyNotFoundException inside the delegate when the id is unknown; the result is
        /// whatever DeleteItem returns.
        /// </summary>
        public bool DeleteDataSource(int data_source_id)
        {
            return DeleteItem(db_context =>
                            {
                                var item = db_context.intgr_DataSources.Find(data_source_id);
                                if(item == null)
                                {
                                    throw new KeyNotFoundException(String.Format(DATA_SOURCE_NOT_FOUND_MSG, data_source_id));
                                }
                                db_context.intgr_DataSources.Remove(item);
                            });
        }



        public List<intgr_Stations> GetStoredStations()
        {
            using (var context = GetDbContext(true))
            {
                return context.intgr_Stations.ToList();
            }
        }



        /// <summary>
        /// Unlike CreateDataSource, no UID is generated here; the station is stored as sent.
        /// </summary>
        public bool CreateStation(intgr_Stations station)
        {

            return CreateItem(db_context =>
                              {
                                  db_context.intgr_Stations.Add(station);
                              });
        }



        public bool EditStation(intgr_Stations station)
        {
            return EditItem(db_context =>
                             {
                                 // Same find, throw-if-missing and CopyFrom pattern as
                                 // EditDataSource, applied to stations.
                                 var item = db_context.intgr_Stations.Find(station.Id);
                                 if (item == null)
                                 {
                                     throw new KeyNotFoundException(String.Format(STATION_NOT_FOUND_MSG, station.Id));
                                 }
                                 item.CopyFrom(station);
                             });
        }



        public bool DeleteStation(int station_id)
        {
            return DeleteItem(db_context =>
                            {
                                var station = db_context.intgr_Stations.Find(station_id);
                                if (station == null)
                                {
                                    throw new KeyNotFoundException(String.Format(STATION_NOT_FOUND_MSG, station_id));
                                }
                                
                                db_context.intgr_Stations.Remove(station);
                            });
        }



        public List<intgr_SyncDataBases> GetSyncDataBases()
        {
            ThrowIfConnectionIsNotSet();
            using (var context = GetDbContext(true))
            {
                return context.intgr_SyncDataBases.ToList();
            }
        }



        /// <summary>
        /// A repeating sync job is registered only when the insert succeeded and auto-sync is on.
        /// Its interval comes from AutoSyncTimeout in seconds.
        /// </summary>
        public bool CreateSyncDb(intgr_SyncDataBases sync_db)
        {
            var res = CreateItem(db_context =>
            {
                db_context.intgr_SyncDataBases.Add(sync_db);
            });
            if (res && sync_db.IsAutoSyncEnabled)
            {
                AddSyncJob(sync_db, true);
            }
            return res;
        }



        /// <summary>
        /// Only StationId, PostFix, IsAutoSyncEnabled and AutoSyncTimeout are taken from new_state.
        /// The job is rebuilt only when the auto-sync flag or timeout changed and EditItem
        /// succeeded. A postfix change alone updates the stored id numbers but leaves the job as it
        /// is.
        /// </summary>
        public bool EditSyncDb(intgr_SyncDataBases new_state)
        {
            bool is_need_to_update = false;

            var res = EditItem(db_context =>
            {
                var item = db_context.intgr_SyncDataBases.Find(new_state.Id);
                if (item == null)
                {
                    throw new KeyNotFoundException(String.Format(SYNC_DB_NOT_FOUND_MSG, new_state.Id));
                }


                item.StationId = new_state.StationId;

                // Dots are stripped from the new postfix so it compares with the stored one in the
                // same ".x" form GetStationPostfix produces.
                if (!String.IsNullOrEmpty(new_state.PostFix))
                {
                    new_state.PostFix = new_state.PostFix.Replace(".", "");
                }
                var old_non_empty_postfix = String.IsNullOrEmpty(item.PostFix) ? String.Empty : "." + item.PostFix.Replace(".", "");
                var new_non_empty_postfix = String.IsNullOrEmpty(new_state.PostFix) ? String.Empty : "." + new_state.PostFix;

                // Old "a" and new "b" turn "123.a" into "123.b". With an empty old postfix the
                // suffix is "", every id ends with "", and "123" becomes "123.b". With an empty
                // new postfix, "123.a" becomes "123".
                if (old_non_empty_postfix != new_non_empty_postfix)
                {
                    foreach (var items_map in item.intgr_SyncElemItemsData)
                    {
                        // Ids that do not end with the old suffix are left unchanged.
                        if (items_map.PH.ID_Number.EndsWith(old_non_empty_postfix))
                        {
                            items_map.PH.ID_Number = items_map.PH.ID_Number.Remove(items_map.PH.ID_Number.Length - old_non_empty_postfix.Length) +
                                                     new_non_empty_postfix;
                        }
                    }
                    item.PostFix = new_state.PostFix;
                }

                // When neither the flag nor the timeout changed the delegate ends here;
                // is_need_to_update stays false and the job is untouched.
                if (item.IsAutoSyncEnabled == new_state.IsAutoSyncEnabled &&
                    item.AutoSyncTimeout == new_state.AutoSyncTimeout)
                {
                    return;
                }
                
                is_need_to_update = true;
                item.IsAutoSyncEnabled = new_state.IsAutoSyncEnabled;
                item.AutoSyncTimeout = new_state.AutoSyncTimeout;
                // The captured variable now points at the tracked row, so the job rebuilt below
                // uses the stored values.
                new_state = item;
                
            }, false);
            if (is_need_to_update)
            {
                if (res)
                {
                    // The old job is removed and interrupted first; otherwise AddJob would find
                    // the same key and refuse the new timeout.
                    RemoveJob(new_state.Id, SYNC_DB_KEY);
                    if (new_state.IsAutoSyncEnabled)
                    {
                        AddSyncJob(new_state, true);
                    }
                }
            }
            return res;
            
        }



        /// <summary>
        /// Deletion runs in two DeleteItem calls. The first removes the database's category
        /// mappings; if it fails, false is returned at once. The second removes the element item
        /// rows and then the database row. The job is removed only when the second call succeeds.
        /// </summary>
        public bool DeleteSyncDb(int sync_db_id)
        {
            bool res = DeleteItem(db_context =>
            {

                var item = db_context.intgr_SyncDataBases.Find(sync_db_id);
                if (item == null)
                {
                    throw new KeyNotFoundException(String.Format(SYNC_DB_NOT_FOUND_MSG, sync_db_id));
                }

                // Only the category mapping rows are removed in this step; the sync database row
                // itself is removed in the next call.
                db_context.intgr_SyncToAttrVals.RemoveRange(item.intgr_SyncToAttrVals);
            }, false);
            if (!res)
            {
                return false;
            }
            res = DeleteItem(db_context =>
                            {
                                var item = db_context.intgr_SyncDataBases.Find(sync_db_id);
                                if (item == null)
                                {
                                    throw new KeyNotFoundException(String.Format(SYNC_DB_NOT_FOUND_MSG, sync_db_id));
                                }
                                db_context.intgr_SyncElemItemsData.RemoveRange(item.intgr_SyncElemItemsData);
                                db_context.intgr_SyncDataBases.Remove(item);
                            }, false);
            if (res)
            {
                RemoveJob(sync_db_id, SYNC_DB_KEY);
            }
            return res;
        }



        /// <summary>
        /// Returns only the category mappings whose SyncedDbId equals sync_db_id.
        /// </summary>
        public List<intgr_SyncToAttrVals> GetCategories(int sync_db_id)
        {
            ThrowIfConnectionIsNotSet();
            using (var context = GetDbContext(true))
            {
                return context.intgr_SyncToAttrVals.Where(x => x.SyncedDbId == sync_db_id).ToList();
            }
        }



        /// <summary>
        /// The attribute values that the categories of the given sync databases map to, by id, with their names.
        /// </summary>
        public Dictionary<int, string> GetDataBaseAttrVals(List<intgr_SyncDataBases> data_baseses)
        {
            ThrowIfConnectionIsNotSet();
            var db_ids = data_baseses.Select(x => x.Id).ToList();
            using (var context = GetDbContext(true))
            {
                return context.intgr_SyncToAttrVals.Where(x => db_ids.Contains(x.SyncedDbId))
                    .Select(x => x.ATTRIB_VALS).Distinct().ToDictionary(x => x.id, x => x.Name);
            }
        }



        /// <summary>
        /// Find returns null for an unknown id, and that null is returned as it is.
        /// </summary>
        public ATTRIB_VALS GetFentetorCategory(int id)
        {
            ThrowIfConnectionIsNotSet();
            ATTRIB_VALS res;
            using (var context = GetDbContext(true))
            {
                res = context.ATTRIB_VALS.Find(id);
            }
            return res;
        }



        /// <summary>
        /// Reads the station id and UID for the sync database, then asks that station's adapter for
        /// external categories of the given type. An unknown sync database or station makes Find
        /// return null, and the following property access throws.
        /// </summary>
        public Dictionary<string, string> GetExternalCategories(int data_base_id, string type)
        {
            int station_id;
            string station_uid;
            using (var context = GetDbContext())
            {
                station_id = context.intgr_SyncDataBases.Find(data_base_id).StationId;
                station_uid = context.intgr_Stations.Find(station_id).UID;
            }
            var adapter = GetAdapter(station_id);
            return adapter.GetCategoriesWithType(station_uid, type);
        }



        public bool CreateSyncAttrVals(intgr_SyncToAttrVals sync_attr_val)
        {
            return CreateItem(db_context =>
                              {
                                  db_context.intgr_SyncToAttrVals.Add(sync_attr_val);
                              });
        }



        /// <summary>
        /// The previous attrval_id is saved before CopyFrom overwrites it. AppendPhToOtherAttrVals
        /// runs only when the attribute value actually changed, getting the old id and then the new
        /// one.
        /// </summary>
        public bool EditSyncAttrVals(intgr_SyncToAttrVals sync_attr_val)
        {
            return EditItem(db_context =>
                             {
                                 var sync_attr = db_context.intgr_SyncToAttrVals.Find(sync_attr_val.id);
                                 if (sync_attr == null)
                                 {
                                     throw new KeyNotFoundException(String.Format(SYNC_ATTR_VAL_NOT_FOUND_MSG, sync_attr_val.id));
                                 }
                                 var prev_attr_id = sync_attr.attrval_id;
                                 var new_attr_id = sync_attr_val.attrval_id;
                                 sync_attr.CopyFrom(sync_attr_val);

                                 if (prev_attr_id != new_attr_id)
                                 {
                                     db_context.AppendPhToOtherAttrVals(prev_attr_id, new_attr_id);
                                 }
                             }, false);
        }



        /// <summary>
        /// Throws KeyNotFoundException inside the delegate when the id is unknown; otherwise
        /// removes the mapping row.
        /// </summary>
        public bool DeleteSyncAttrVals(int sync_attr_val_id)
        {
            return DeleteItem(db_context =>
                              {
                                  var item = db_context.intgr_SyncToAttrVals.Find(sync_attr_val_id);
                                  if (item == null)
                                  {
                                      throw new KeyNotFoundException(String.Format(SYNC_ATTR_VAL_NOT_FOUND_MSG, sync_attr_val_id));
                                  }

                                  db_context.intgr_SyncToAttrVals.Remove(item);
                              });
        }



        public List<intgr_ReconcileSchedules> GetReconcileSchedules()
        {
            ThrowIfConnectionIsNotSet();
            using (var context = GetDbContext(true))
            {
                return context.intgr_ReconcileSchedules.ToList();
            }
        }



        /// <summary>
        /// Once the insert succeeds and auto reconcile is on, a repeating job with the fixed
        /// 5-minute interval is registered.
        /// </summary>
        public bool CreateReconcileSchedule(intgr_ReconcileSchedules reconcile_schedule)
        {
            var res = CreateItem(db_context =>
                              {
                                  db_context.intgr_ReconcileSchedules.Add(reconcile_schedule);
                              });
            if (res && reconcile_schedule.IsAutoReconcileEnabled)
            {
                AddReconcileJob(reconcile_schedule, true);
            }
            return res;
        }



        /// <summary>
        /// All fields are copied, but the job is removed and re-added only when
        /// IsAutoReconcileEnabled flips. Changing other fields of an enabled schedule leaves its
        /// existing job in the dictionary.
        /// </summary>
        public bool EditReconcileSchedule(intgr_ReconcileSchedules reconcile_schedule)
        {
            bool is_need_to_update = false;
            var res = EditItem(
                db_context =>
                {
                    var item = db_context.intgr_ReconcileSchedules.Find(reconcile_schedule.id);
                    if (item == null)
                    {
                        throw new KeyNotFoundException(String.Format(RECONCILE_SCHEDULE_NOT_FOUND_MSG, reconcile_schedule.id));
                    }
                    if (item.IsAutoReconcileEnabled != reconcile_schedule.IsAutoReconcileEnabled)
                    {
                        is_need_to_update = true;
                    }
                    item.CopyFrom(reconcile_schedule);
                    // Points the captured variable at the tracked row, so any new job is built
                    // from the stored values.
                    reconcile_schedule = item;
                }, true);
            if (res)
            {
                if (is_need_to_update)
                {
                    RemoveJob(reconcile_schedule.id, RECONCILE_KEY);
                    if (reconcile_schedule.IsAutoReconcileEnabled)
                    {
                        AddReconcileJob(reconcile_schedule, true);
                    }
                }
            }
            return res;
        }



        /// <summary>
        /// The job is removed and interrupted only after the row was deleted successfully.
        /// </summary>
        public bool DeleteReconcileSchedule(int reconcile_schedule_id)
        {

            var res = DeleteItem(db_context =>
                                 {
                                     var item = db_context.intgr_ReconcileSchedules.Find(reconcile_schedule_id);
                                     if (item == null)
                                     {
                                         throw new KeyNotFoundException(String.Format(RECONCILE_SCHEDULE_NOT_FOUND_MSG, reconcile_schedule_id));
                                     }

                                     db_context.intgr_ReconcileSchedules.Remove(item);
                                 });
            if (res)
            {
                RemoveJob(reconcile_schedule_id, RECONCILE_KEY);
            }
            return res;
        }



        public List<intgr_FieldMapping> GetFieldMappingItems()
        {
            ThrowIfConnectionIsNotSet();
            using (var context = GetDbContext(true))
            {
                return context.intgr_FieldMapping.ToList();
            }
        }



        /// <summary>
        /// Returns only the mappings whose StationId equals station_id.
        /// </summary>
        public List<intgr_FieldMapping> GetStationFieldMapping(int station_id)
        {
            ThrowIfConnectionIsNotSet();
            using (var context = GetDbContext(true))
            {
                return context.intgr_FieldMapping.Where(mapping => mapping.StationId == station_id).ToList();
            }
        }



        /// <summary>
        /// After a successful insert, a new context runs the timestamp reset for the mapping's
        /// station. The reset is a raw SQL command that executes at once and does not wait for a
        /// later SaveChanges.
        /// </summary>
        public bool CreateFieldMapping(intgr_FieldMapping field_mapping)
        {
            var res = CreateItem(db_context =>
                              {
                                  db_context.intgr_FieldMapping.Add(field_mapping);
                              });
            if (res)
            {
                using (var db = GetDbContext())
                {
                    ResetLastSyncedStamp(db, field_mapping.StationId);
                }
            }
            return res;
        }



        /// <summary>
        /// Equality is checked before CopyFrom overwrites the row; only a real difference triggers
        /// the reset. The reset's SQL runs immediately through ExecuteSqlCommand, inside the
        /// delegate, so it goes out before EditItem saves the edited mapping.
        /// </summary>
        public bool EditFieldMapping(intgr_FieldMapping field_mapping)
        {
            return EditItem(db_context =>
                             {
                                 var item = db_context.intgr_FieldMapping.Find(field_mapping.Id);
                                 if (item == null)
                                 {
                                     throw new KeyNotFoundException(String.Format(FIELD_MAPPING_NOT_FOUND_MSG, field_mapping.Id));
                                 }
                                 var is_equal = item.Equals(field_mapping);
                                 item.CopyFrom(field_mapping);
                                 if (!is_equal)
                                 {
                                     ResetLastSyncedStamp(db_context, item.StationId);
                                 }
                             });
        }

        /// <summary>
        /// The station id is formatted straight into RESET_QUERY_UPDATE and run at once on the
        /// given context's connection.
        /// </summary>
        private void ResetLastSyncedStamp(DBApi.DBEntities db_context, int station_id)
        {
            string sql_command = String.Format(RESET_QUERY_UPDATE, station_id);
            db_context.Database.ExecuteSqlCommand( sql_command );
        }

        public bool DeleteFieldMapping(int field_mapping_id)
        {
            return DeleteItem(db_context =>
                             {
                                 // Throws KeyNotFoundException inside the delegate when the id is
                                 // unknown; otherwise removes the mapping row.
                                 var item = db_context.intgr_FieldMapping.Find(field_mapping_id);
                                 if (item == null)
                                 {
                                     throw new KeyNotFoundException(String.Format(FIELD_MAPPING_NOT_FOUND_MSG, field_mapping_id));
                                 }
                                 db_context.intgr_FieldMapping.Remove(item);
                             });
        }

        

        /// <summary>
        /// Builds a map from field UID to title. A later field with the same UID overwrites an
        /// earlier one through the indexer. The fixed "Deleted" entry is added last, so it replaces
        /// any field with that UID. Clear empties the previously stored dictionary before the new
        /// one replaces it, and the stored instance is what gets returned.
        /// </summary>
        public Dictionary<string, string> GetMdbFields()
        {
            _mdbFields.Clear();
            ThrowIfConnectionIsNotSet();
            var attr_vals = new Dictionary<string, string>();
            var fields = IntegrationServiceHelper.GetMdbFields(MyDBApi, _scheduleFactory, false);
            foreach (var field in fields)
            {
                attr_vals[field.UID] = field.Title;
            }
            attr_vals["Deleted"] = "Deletion mark";
            _mdbFields = attr_vals;
            return _mdbFields;
        }



        public List<SCHEDULES> GetSchedules()
        {
            ThrowIfConnectionIsNotSet();
            using (var context = GetDbContext(true))
            {
                return context.SCHEDULES.ToList();
            }
        }



        /// <summary>
        /// Requires component version 16, or logs a warning naming the update script and returns
        /// false. The job is non-repeating, and it returns false if a job with the same key already
        /// exists, such as the schedule's auto job. An unknown id leaves reconcile null, and
        /// AddReconcileJob then throws on reconcile.id.
        /// </summary>
        public bool StartReconcileOperation(int id)
        {
            if (!CheckComponent(16))
            {
                DebugStream.Write(LogLevelEnum.Warning, String.Format("Component version is less than {0}. It is necessary to execute the update script {1}", 16, "mdb_service_integration_update.sql"), "StartReconcileOperation");
                return false;
            }

            ThrowIfConnectionIsNotSet();
            intgr_ReconcileSchedules reconcile;
            using (var context = GetDbContext(true))
            {
                reconcile = context.intgr_ReconcileSchedules.Find(id);
            }
            return AddReconcileJob(reconcile, false);
        }



        /// <summary>
        /// Same version gate as StartReconcileOperation. FirstOrDefault gives null for an unknown
        /// id, and AddSyncJob then throws on the Id access. It returns false when a job for this
        /// database is already registered.
        /// </summary>
        public bool StartSyncOperation(int id)
        {
            if (!CheckComponent(16))
            {
                DebugStream.Write(LogLevelEnum.Warning, String.Format("Component version is less than {0}. It is necessary to execute the update script {1}", 16, "mdb_service_integration_update.sql"), "StartSyncOperation");
                return false;
            }

            ThrowIfConnectionIsNotSet();
            intgr_SyncDataBases sync_data_base;
            using (var context = GetDbContext(true))
            {
                sync_data_base = context.intgr_SyncDataBases.FirstOrDefault(x => x.Id == id);
            }
            return AddSyncJob(sync_data_base, false);
        }



        /// <summary>
        /// Schedules that were never logged have a null LogId and yield no entry, so the result may
        /// be shorter than the input.
        /// </summary>
        public List<OperationsLog> GetLastReconcileState(List<intgr_ReconcileSchedules> schedules)
        {
            var ids = schedules.Select(reconcile_schedules => reconcile_schedules.LogId);
            return GetLastOperationLog(ids);
        }



        public List<OperationsLog> GetLastDbSyncState(List<intgr_SyncDataBases> data_baseses)
        {
            var ids = data_baseses.Select(bases => bases.LogId);
            return GetLastOperationLog(ids);
        }



        /// <summary>
        /// Passes the licence manager to the factory, which returns the adapters it reports as
        /// supported.
        /// </summary>
        public Dictionary<string, string> GetAdapters()
        {
            return IntegrationAdapterFactory.GetSupportedAdapters(_licenceManager);
        }



        /// <summary>
        /// The adapter is created while the context is open, but the station query to the external
        /// system runs after it is disposed.
        /// </summary>
        public List<StationInfo> GetStationsFromAdapter(int data_source_id)
        {
            IIntegrationAdapter adapter;
            using (var context = GetDbContext())
            {
                var data_source = context.intgr_DataSources.Find(data_source_id);
                if (data_source == null)
                {
                    throw new KeyNotFoundException(String.Format(DATA_SOURCE_NOT_FOUND_MSG, data_source_id));
                }
                adapter = GetAdapter(data_source);
                if (adapter == null)
                {
                    throw new KeyNotFoundException(String.Format(CAN_NOT_CREATE_ADAPTOR, data_source.AdapterName));
                }
            }
            return adapter.GetAvailableStations().ToList();
        }



        /// <summary>
        /// An unknown station makes Find return null, and reading DataSourceId throws.
        /// </summary>
        public List<StationInfo> GetAdapterStationsByStation(int station_id)
        {
            int data_source_id;
            using (var context = GetDbContext())
            {
                data_source_id = context.intgr_Stations.Find(station_id).DataSourceId;
            }
            return GetStationsFromAdapter(data_source_id);
        }



        /// <summary>
        /// Queries fields with FieldPurposes.None and appends a synthetic field with UID "DEL"
        /// titled "Deletion mark" after the adapter's own fields.
        /// </summary>
        public List<FieldDescription> GetFieldInfoFromAdapter(int station_id)
        {
            intgr_Stations station;
            using (var context = GetDbContext())
            {
                station = context.intgr_Stations.Find(station_id);
                if (station == null)
                {
                    throw new KeyNotFoundException(String.Format(STATION_NOT_FOUND_MSG, station_id));
                }
            }
            var adapter = GetAdapter(station.UID);
            var res = adapter.GetAvailableFields(station.UID, FieldPurposes.None).ToList();
            var field = new FieldDescription() { UID = "DEL", Title = "Deletion mark" };
            res.Add(field);
            return res;
        }



        public List<PartitionInfo> GetTypesFromAdapter(int station_id)
        {
            // Builds the station's adapter and returns the partitions it reports.
            var adapter = GetAdapter(station_id);
            return adapter.GetPartitions().ToList();
        }



        /// <summary>
        /// An unknown sync database makes Find return null, and reading StationId throws.
        /// </summary>
        public List<PartitionInfo> GetTypesBySyncDb(int sync_id)
        {
            int station_id;
            using (var context = GetDbContext())
            {
                station_id = context.intgr_SyncDataBases.Find(sync_id).StationId;
            }
            return GetTypesFromAdapter(station_id);
        }
        #endregion



        #region IDisposable implementation

        /// <summary>
        /// Repeat calls return at once. The flag is set before the timers stop, so a pass already
        /// running on a timer thread will not re-arm its timer in its finally block. The timers are
        /// unhooked, stopped and disposed before the jobs are interrupted. Interrupted jobs stay in
        /// the dictionary, and any error while stopping them is logged.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;

            if(_reconcileTimer != null)
            {
                _reconcileTimer.Elapsed -= ReconcileTimerOnElapsed;
                _reconcileTimer.Stop();
                _reconcileTimer.Dispose();
            }

            if (_syncTimer != null)
            {
                _syncTimer.Elapsed -= SyncTimerOnElapsed;
                _syncTimer.Stop();
                _syncTimer.Dispose();
            }
            
            try
            {
                StopAll();
            }
            catch (Exception e)
            {
                DebugStream.WriteException(e);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// For example, id 12 with SYNC_DB_KEY gives "SyncDb_12".
        /// </summary>
        static string GetTriggerKey(int sync_db_id, string sync_key)
        {
            return String.Format("{0}_{1}", sync_key, sync_db_id);
        }



        /// <summary>
        /// Does nothing if no job has this key. Otherwise the entry is removed before the job is
        /// interrupted, so a timer pass that starts later no longer sees it.
        /// </summary>
        void RemoveJob(int db_id, string key)
        {
            var job_key = GetTriggerKey(db_id, key);
            JobToExecute deleted;
            if (!_jobsInSchedules.TryRemove(job_key, out deleted))
            {
                return;
            }
            DebugStream.Write(LogLevelEnum.Trace, String.Format("Remove Job {0} from schedule", job_key), "RemoveJob");
            Stop(deleted);
        }



        /// <summary>
        /// Reconcile jobs are stopped through Interupt and sync jobs through Interrupt; a job of
        /// any other type is left alone.
        /// </summary>
        void Stop(JobToExecute deleted)
        {
            var reconcile = deleted.Job as IntegrationReconcileSchedule;
            if (reconcile != null)
            {
                reconcile.Interupt();
                return;
            }

            var sync = deleted.Job as IntegrationDbSync;
            if (sync != null)
            {
                sync.Interrupt();
            }

        }



        /// <summary>
        /// One timer pass for a single job type. Enumerating a ConcurrentDictionary does not throw
        /// when entries are added or removed meanwhile, so jobs may change during the pass. The
        /// finally block re-arms the calling timer even after an error, unless the service was
        /// disposed.
        /// </summary>
        void SafeHandler<T>(Timer caller_timer, Action<T> to_do) where T : class
        {
            if (_isDisposed)
            {
                return;
            }
            try
            {
                try
                {
                    foreach (var item in _jobsInSchedules)
                    {
                        var job = item.Value.Job as T;
                        // A job of the other type, or one not yet due, is skipped. For example,
                        // NextExecution 12:00:05 checked at 12:00:03 waits for a later pass.
                        if (job == null || item.Value.NextExecution > DateTime.Now)
                        {
                            continue;
                        }

                        // A job that throws is logged, and its execution time is still advanced
                        // below, so a failing job retries at its next scheduled time and not every
                        // second.
                        try
                        {
                            to_do(job);
                        }
                        catch (Exception ex)
                        {
                            DebugStream.WriteException(ex);
                        }
                        item.Value.UpdateExecutionTime();
                        // A NextExecution of DateTime.MinValue after the update means the job is
                        // not to run again, so its entry is dropped.
                        if (item.Value.NextExecution == DateTime.MinValue)
                        {
                            JobToExecute rem;
                            _jobsInSchedules.TryRemove(item.Key, out rem);
                        }
                    }
                }
                catch (Exception e)
                {
                    DebugStream.WriteException(e);
                }
            }
            finally
            {
                if (!_isDisposed)
                {
                    caller_timer.Interval = JOBS_TIMER_INTERVAL;
                    caller_timer.Start();
                }
            }
        }



        /// <summary>
        /// ContainsKey is checked first so the factory, which builds an adapter, is not called for
        /// a key already present. Two parallel calls can both pass that check; TryAdd then keeps
        /// the first, and the second returns false and drops the job it built. The method returns
        /// true only when its job was stored.
        /// </summary>
        bool AddJob<T, TU>(int id, string key, TimeSpan interval, bool repeated, TU provider, Func<TU, T> factory) where T : class
        {

            var job_key = GetTriggerKey(id, key);
            if (_jobsInSchedules.ContainsKey(job_key))
            {
                return false;
            }
            var job = factory(provider);
            var trigger = new JobToExecute(job, repeated, interval, true);
            if (!_jobsInSchedules.TryAdd(job_key, trigger))
            {
                return false;
            }
            var add_method_message = repeated ? String.Format("Add repeating {0} job to execution {1} with interval {2}", key, job_key, interval) : 
                String.Format("Add non-repeating {0} job to execution {1}", key, job_key);
            DebugStream.Write(LogLevelEnum.Trace, add_method_message, "AddJob");
            return true;
        }



        /// <summary>
        /// Picks sync settings by adapter type. GSelectorAdapter gets NonDeleteNonCreate.
        /// MdbAdapter gets NonDeleteCreate when AllowToCreate is set, else NonDeleteNonCreate, and
        /// keeps items in the sync category when they are deleted. Any other adapter gets
        /// DeleteCreate and removes deleted items from the sync category. Conflicts are always
        /// moved to the Mdb side.
        /// </summary>
        IntegrationDbSync CreateDbSyncObject(intgr_SyncDataBases sync_data_base)
        {
            var setting = new DbSyncSettings();
            var adapter = GetAdapter(sync_data_base.StationId);
            setting.ExternalItemsControlMode = adapter is GSelectorAdapter ? ExternalItemsControlMode.NonDeleteNonCreate : ExternalItemsControlMode.DeleteCreate;
            setting.MoveSideAboutConflicts = ApplyChangesTypes.ToMdb;
            var mdb_adapter = adapter as MdbAdapter;
            if (mdb_adapter != null)
            {
                setting.RemoveFromSyncCategoryWhenDeleted = false;
                setting.ExternalItemsControlMode = mdb_adapter.AllowToCreate ? ExternalItemsControlMode.NonDeleteCreate : ExternalItemsControlMode.NonDeleteNonCreate;
            }
            else
            {
                setting.RemoveFromSyncCategoryWhenDeleted = true;
            }
            return new IntegrationDbSync(adapter, _layoutHelperBase, _mdbProvider, DebugStream.Parent, sync_data_base, setting);
        }



        /// <summary>
        /// Each sync database gets a state-0 log entry with the initialization text. The first
        /// SaveChanges stores that entry before its Id is copied into a missing LogId, and a second
        /// SaveChanges stores the link. Only databases with auto-sync on get a repeating job.
        /// </summary>
        void ScheduleSyncJobs()
        {
            using (var context = GetDbContext(true))
            {
                var sync_dbs = context.intgr_SyncDataBases.ToList();

                foreach (var sync_db in sync_dbs)
                {
                    var log = context.UpdateLogState(0, SERVICE_INITIALIZED, sync_db.LogId);
                    context.SaveChanges();
                    if (sync_db.LogId == null)
                    {
                        sync_db.LogId = log.Id;
                        context.SaveChanges();
                    }
                    if (sync_db.IsAutoSyncEnabled)
                    {
                        AddSyncJob(sync_db, true);
                    }
                }
            }
        }



        /// <summary>
        /// AutoSyncTimeout is read as seconds, so 300 gives a 5-minute interval between runs.
        /// </summary>
        bool AddSyncJob(intgr_SyncDataBases sync_db_item, bool repeated)
        {
            return AddJob(sync_db_item.Id, SYNC_DB_KEY, TimeSpan.FromSeconds(sync_db_item.AutoSyncTimeout), repeated,
                sync_db_item, CreateDbSyncObject);
        }



        void SyncTimerOnElapsed(object sender, ElapsedEventArgs elapsed_event_args)
        {
            // Runs SyncDb on every due sync job.
            SafeHandler<IntegrationDbSync>(_syncTimer, sync => sync.SyncDb());
        }



        /// <summary>
        /// Builds the adapter for the schedule's station and wraps it, together with the schedule
        /// manager, in a reconcile job.
        /// </summary>
        IntegrationReconcileSchedule CreateReconcileObject(intgr_ReconcileSchedules reconcile)
        {
            var adapter = GetAdapter(reconcile.StationId);
            return new IntegrationReconcileSchedule(adapter, _mdbProvider, DebugStream.Parent, reconcile, _scheduleManager);
        }



        /// <summary>
        /// Uses the same log and save sequence as ScheduleSyncJobs, applied to reconcile schedules;
        /// only those with auto reconcile on get a repeating job.
        /// </summary>
        void ScheduleReconcileJobs()
        {
            using (var context = GetDbContext(true))
            {
                var res = context.intgr_ReconcileSchedules.ToList();
                foreach (var reconcile in res)
                {
                    var log = context.UpdateLogState(0, SERVICE_INITIALIZED, reconcile.LogId);
                    context.SaveChanges();
                    if (reconcile.LogId == null)
                    {
                        reconcile.LogId = log.Id;
                        context.SaveChanges();
                    }

                    if (reconcile.IsAutoReconcileEnabled)
                    {
                        AddReconcileJob(reconcile, true);
                    }   
                }
            }
        }



        /// <summary>
        /// Unlike sync jobs, the interval here is always the fixed _reconcileInterval.
        /// </summary>
        bool AddReconcileJob(intgr_ReconcileSchedules reconcile, bool repeated)
        {
            return AddJob(reconcile.id, RECONCILE_KEY, _reconcileInterval, repeated, reconcile, CreateReconcileObject);
        }



        void ReconcileTimerOnElapsed(object sender, ElapsedEventArgs elapsed_event_args)
        {
            // Runs ReconcileSchedule on every due reconcile job.
            SafeHandler<IntegrationReconcileSchedule>(_reconcileTimer, sync => sync.ReconcileSchedule());
        }



        void StopAll()
        {
            // Each job is interrupted but left in the dictionary.
            foreach (var task in _jobsInSchedules)
            {
                Stop(task.Value);
            }
        }



        /// <summary>
        /// Finds the station by UID and then its data source, and creates the adapter while the
        /// context is still open. It throws KeyNotFoundException when the station or data source is
        /// missing or no adapter can be built.
        /// </summary>
        IIntegrationAdapter GetAdapter(string station_uid)
        {
            IIntegrationAdapter adapter = null;
            using (var context = GetDbContext())
            {
                var station = context.intgr_Stations.FirstOrDefault(x => x.UID == station_uid);
                if (station == null)
                {
                    throw new KeyNotFoundException(String.Format(STATION_NOT_FOUND_MSG, station_uid));
                }
                var data_source = context.intgr_DataSources.FirstOrDefault(x => x.Id == station.DataSourceId);
                if (data_source == null)
                {
                    throw new KeyNotFoundException(String.Format(DATA_SOURCE_NOT_FOUND_MSG, station.DataSourceId));
                }
                adapter = GetAdapter(data_source);
                if (adapter == null)
                {
                    throw new KeyNotFoundException(String.Format(CAN_NOT_CREATE_ADAPTOR, data_source.AdapterName));
                }
            }
            return adapter;
        }



        /// <summary>
        /// Same chain as the UID overload, but it finds the station by its row id.
        /// </summary>
        IIntegrationAdapter GetAdapter(int station_id)
        {
            IIntegrationAdapter adapter = null;
            intgr_Stations station = null;
            using (var context = GetDbContext(true))
            {
                station = context.intgr_Stations.Find(station_id);
                if (station == null)
                {
                    throw new KeyNotFoundException(String.Format(STATION_NOT_FOUND_MSG, station_id));
                }
                var data_source = context.intgr_DataSources.Find(station.DataSourceId);
                if (data_source == null)
                {
                    throw new KeyNotFoundException(String.Format(DATA_SOURCE_NOT_FOUND_MSG, station.DataSourceId));
                }
                adapter = GetAdapter(data_source);
                if (adapter == null)
                {
                    throw new KeyNotFoundException(String.Format(CAN_NOT_CREATE_ADAPTOR, data_source.AdapterName));
                }
            }
            return adapter;
        }



        /// <summary>
        /// Builds a new MediaBlockTemplates from the template path on each call and hands the
        /// shared dependencies to the factory. Callers treat a null result as an adapter that could
        /// not be created.
        /// </summary>
        IIntegrationAdapter GetAdapter(IDataSource data_source)
        {
            return IntegrationAdapterFactory.CreateAdapter(data_source, _layoutHelperBase, _scheduleFactory, DebugStream.Parent, _mdbProvider,
                new MediaBlockTemplates(_templatePath, _scheduleFactory), _mediaSystem, _licenceManager);
        }
        #endregion
    }
}
