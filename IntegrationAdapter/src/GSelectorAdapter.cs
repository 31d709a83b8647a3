/*
 * Connects the local media database and scheduler to an external scheduling web service, reached
 * through a wrapper built from the data source URL. For media items, songs and links are read from
 * the service and mapped through field mappings into local database items. Local additions and
 * edits go the other way: they are serialized, imported, and then re-read through "modified since"
 * queries to pick up media ids and edit timestamps. For schedules, the station schedule is
 * fetched, each day's events are walked to build template-based media blocks, and placeholder
 * items are then swapped for real database items matched by ID number. Every schedule edit
 * re-reads the day, changes its event list and sends the whole schedule back. The constructor must
 * resolve the service URL and the optional db argument first, because every other member calls the
 * wrapper it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Text.RegularExpressions;
using D23API.Fields;
using DBApi;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.Types.Interfaces;
using TORBEVIA.Schedule.Types.Properties;
using TORBEVIA.Integration.Base.Adapter;
using TORBEVIA.Diagnostics;
using TORBEVIA.ScheduleManager;
using TORBEVIA.ScheduleManager.Extensions;
using IntegrationAdapter.GSelectorRefence;
using Contracts.Settings;
using NetHelpers.Unix;

namespace IntegrationAdapter
{
    /// <summary>
    /// 
    /// Смысла в SpotBlockEnd нет.
    /// SpotBlockStart является блоком и содержит время.
    /// Дальше идут вещи, которые складываем в блок.
    /// </summary>
    [LicenceAttribute("Services.Integation.GSelectorAdapter")]
    public class GSelectorAdapter : AdapterBase
    {
        // last value (type) и предыдущий (prefix)
        private const char SEPARATOR = '|';
        private const string SERVICE_ASMX = "GSImportExportService/GSImportExportService.asmx";
        /// <summary>
        /// Prefix of song external ids, for example "gs_s|42". ProcessSids, UpdateGSItems and
        /// ModifyGsItems.AddGSItem all route items on this value.
        /// </summary>
        private const string GS_S_PREFIX = "gs_s";
        /// <summary>
        /// Prefix of link external ids, for example "gs_l|7". It is the second of the two prefixes
        /// the routing code accepts; any other prefix is skipped.
        /// </summary>
        private const string GS_L_PREFIX = "gs_l";

        /// <summary>
        /// Read only by Parse, which takes the default audio format's sampling period from it to
        /// turn a number of seconds into a MediaTime.
        /// </summary>
        private readonly IMediaSystem _mediaSystem;
        /// <summary>
        /// Assigned once, at the end of the constructor. Every call to the external service in this
        /// class goes through this wrapper.
        /// </summary>
        private IServiceWraper _gsService;
        /// <summary>
        /// Returned by GetAvailableFields. The UIDs are the ExternalFieldId values that field
        /// mappings use. The "M_MARKS:" entries are the ones the marks routines look up by exact
        /// name.
        /// </summary>
        private readonly List<FieldDescription> _gsFieldsDescriptions;
        /// <summary>
        /// External partition ids. They are the keys of the dictionary that GetStationPartitions
        /// returns, and they are also the values ModifyGsItems.AddGSItem(int) accepts: 0 for songs
        /// and 1 for links.
        /// </summary>
        private const int SONG_PARTITION_ID = 0;
        private const int LINKS_PARTITION_ID = 1;
        /// <summary>
        /// Fixed schedule id that ImportSchedule sends with every reconciliation import.
        /// </summary>
        private const int GS_SCH_ID = 1;

        /// <summary>
        /// Reads the station's songs and then its links, each only when the station maps that
        /// external partition. All items go into one dictionary through FillMediaItemInfo, and each
        /// item is tagged with the mapped local partition. The result is empty when no partition is
        /// mapped or when any response cannot be used.
        /// </summary>
        public override Dictionary<string, MediaItemInfo> GetAllExternalItems(string station_id)
        {
            var part_ids = GetStationPartitions(station_id);
            if (part_ids.Count == 0)
            {
                return new Dictionary<string, MediaItemInfo>();
            }

            // Int32.Parse throws on a station id that is not a number, before any service call is
            // made.
            var uid = CovertStationId(station_id);
            PartitionEnum partition;
            Dictionary<string, MediaItemInfo> result = null;

            // partition receives the local partition mapped to the external song partition.
            // FillMediaItemInfo assigns that partition to every song it adds.
            if (part_ids.TryGetValue(SONG_PARTITION_ID, out partition))
            {
                string response;
                using (LogMeter.Meter)
                {
                    response = _gsService.GetStationSongs(uid);
                }
                GSelector gs;
                if (!TryConvertResponse(response, "GetStationSongs", out gs))
                {
                    return new Dictionary<string, MediaItemInfo>();
                }

                // The dictionary is created only after a usable response, so songs and links share
                // it only when both partitions are mapped.
                result = new Dictionary<string, MediaItemInfo>();

                // A failure in either partition discards everything, including songs already
                // collected, and returns an empty result.
                if (!gs.FillMediaItemInfo<Song>(result, partition))
                {
                    return new Dictionary<string, MediaItemInfo>();
                }
            }

            if (part_ids.TryGetValue(LINKS_PARTITION_ID, out partition))
            {
                string response;
                using (LogMeter.Meter)
                {
                    response = _gsService.GetStationLinks(uid);
                }
                GSelector gs;
                if (!TryConvertResponse(response, "GetStationLinks", out gs))
                {
                    return new Dictionary<string, MediaItemInfo>();
                }

                // result is still null here when the station maps only the links partition.
                if (result == null)
                {
                    result = new Dictionary<string, MediaItemInfo>();
                }

                if (!gs.FillMediaItemInfo<Link>(result, partition))
                {
                    return new Dictionary<string, MediaItemInfo>();
                }
            }

            // result is null when the station has partitions but neither key 0 nor key 1.
            // Otherwise it holds the items from every mapped partition.
            return result;
        }

        /// <summary>
        /// Fetches specific items by their external ids and converts them into local MediaItemInfo
        /// objects. Songs are appended before links. When either response cannot be used, the whole
        /// result is discarded, including any songs already converted.
        /// </summary>
        public override List<MediaItemInfo> GetDBItems(string station_id, PartitionEnum partition, IEnumerable<string> ids)
        {
            var part_ids = GetStationPartitions(station_id);
            if (part_ids.Count == 0)
            {
                return new List<MediaItemInfo>();
            }

            var uid = CovertStationId(station_id);

            int[] song_ids;
            int[] link_ids;
            // Splits the "prefix|number" ids into song numbers and link numbers. Either array
            // comes back null when no id of that kind is present.
            ProcessSids(ids, out song_ids, out link_ids);

            // Only mappings marked SyncToMdb are passed on, so external fields without that flag
            // are never copied into the returned local items.
            var mappings = FieldMappingInfo[station_id].Where(mapping => mapping.SyncToMdb).ToArray();
            var categories = GetImportCategories(station_id);

            PartitionEnum items_type;
            var result = new List<MediaItemInfo>();
            // Both conditions are needed. A null array means no song ids were requested, and a
            // missing key means the station has no song partition to tag the items with.
            if (song_ids != null && part_ids.TryGetValue(SONG_PARTITION_ID, out items_type))
            {
                var response = _gsService.GetStationSongsByID(uid, song_ids);
                GSelector res;
                if (!TryConvertResponse(response, "GetStationSongsByID", out res))
                {
                    return new List<MediaItemInfo>();
                }

                // This constructor leaves SyncAttr unset. That is enough here, because
                // FillMediaInfoList reads only the categories, the mappings and ItemsType.
                var helpers = new IntegrationHelpers(categories, mappings, items_type);
                FillMediaInfoList<Song>(helpers, result, res.CastItems<Song>());
            }
            // Links are read from a separate service call, and their converted items are appended
            // after the songs in the same result list.
            if (link_ids != null && part_ids.TryGetValue(LINKS_PARTITION_ID, out items_type))
            {
                var response = _gsService.GetStationLinksByID(uid, link_ids);
                GSelector res;
                if (!TryConvertResponse(response, "GetStationLinksByID", out res))
                {
                    return new List<MediaItemInfo>();
                }

                var helpers = new IntegrationHelpers(categories, mappings, items_type);
                FillMediaInfoList<Link>(helpers, result, res.CastItems<Link>());
            }
            return result;
        }

        /// <summary>
        /// Pushes local additions and field updates to the service, then reads the changes back.
        /// The method returns false only when a read-back query fails. Import failures are logged
        /// by ProcessResult but do not change the return value.
        /// </summary>
        protected override bool AddOrUpdateDbItems(string station_id, List<MediaItemInfo> add_items, List<MediaItemInfo> update_items, Dictionary<PartitionEnum, string> import_categories, TORBEVIA.Schedule.Types.Interfaces.IFieldMapping[] field_maping)
        {
            var s_int_id = CovertStationId(station_id);

            // This constructor takes the sync settings. Through them, each local partition maps to
            // an external partition and a default category, which AddGSItems and SetValues need.
            // ItemsType keeps its default value.
            var helpers = new IntegrationHelpers(import_categories, field_maping, IntgrSyncToAttrValses(station_id));

            // The time is captured before any import is sent, so items changed by this call are
            // included in the later "modified since" queries.
            var time_before_request = XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Utc);
            // New items are built with internal id 0, so the service creates them. Their ids are
            // only known after the "modified since" read-back below.
            if (add_items.Count > 0)
            {
                AddGSItems(s_int_id, helpers, add_items);
            }
            if (update_items.Count > 0)
            {
                // here is only fields update
                UpdateGSItems(s_int_id, helpers, update_items);
            }

            // The read-back runs only when something was sent. With both lists empty, no service
            // call is made and the method returns true.
            if (add_items.Count > 0 || update_items.Count > 0)
            {
                // Items just added get their media id and edit timestamp from the service's
                // "modified since" list, matched by title. time_before_request was taken before
                // the imports so that those edits fall inside the window.
                // Links and songs are both re-read whenever there are adds or updates. Each pass
                // updates matches in both lists.
                if (!UpdateSongs(s_int_id, time_before_request, add_items, update_items))
                {
                    return false;
                }
                if (!UpdateLinks(s_int_id, time_before_request, add_items, update_items))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Callers check this flag before calling delete. DeleteDbItems throws
        /// NotSupportedException whenever it is called.
        /// </summary>
        public override bool IsDeleteSupported
        {
            get { return false; }
        }
        
        /// <summary>
        /// Throws on every call, matching IsDeleteSupported returning false.
        /// </summary>
        public override void DeleteDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition)
        {
            throw new NotSupportedException();
        }

        public override bool IsRestoreSupported
        {
            get { return false; }
        }

        public override void RestoreDbItems(string station_id, IEnumerable<string> ids, PartitionEnum partition)
        {
            throw new NotSupportedException();
        }

        public override bool IsHumanReadableUsed {
            get { return true; }
        }

        /// <summary>
        /// Parses the query of a URI into a key/value dictionary. A null uri throws
        /// ArgumentNullException and an empty query gives an empty dictionary. Values are used as
        /// they appear in Uri.Query, with no percent-decoding in this method.
        /// </summary>
        public static Dictionary<string, string> DecodeQueryParameters(Uri uri)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            // Uri.Query is an empty string when the URI has no "?" part, so this check covers a
            // connection string without arguments.
            if (uri.Query.Length == 0)
            {
                return new Dictionary<string, string>();
            }
            
            // Removes the leading "?" that Uri.Query includes, so the first key does not start
            // with it.
            var tmp = uri.Query.TrimStart(new[] {'?'});
            // Because empty entries are removed, a pair such as "=x" splits into just "x". It then
            // gives key "x" with value "" rather than an empty key.
            var parameters = tmp.Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries);

            // Pairs are split on '&' or ';'. A value that itself contains '=' is rejoined, a key
            // with no value gives "", and repeated keys are joined with commas. Example:
            // "?db=a&db=b" gives db -> "a,b".
            return parameters.Select(parameter => parameter.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                    .GroupBy(parts => parts[0], parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1) :
                                             (parts.Length > 1 ? parts[1] : ""))
                    .ToDictionary(grouping => grouping.Key, grouping => string.Join(",", grouping));
        }

        /// <summary>
        /// Describes the service fields, registers the song and link partitions, and builds the
        /// service client from the data source connection string. The part before the query becomes
        /// the client URL. An optional db argument is resolved against the service's database list.
        /// Every other member depends on the wrapper assigned at the end, so any exception here
        /// leaves the adapter unusable.
        /// </summary>
        public GSelectorAdapter(IDebugLog debug_log, Contracts.IMdbProvider mdb_provider, IScheduleTypesFactory sch_type_factory,
                                Contracts.Settings.IPropertyLayoutHelper layout_helper, IDataSource data_source,
                                IMediaSystem media_system, IMediaBlockTemplates block_templates)
            : base(debug_log, mdb_provider, sch_type_factory, layout_helper, block_templates)
        {
            // The fields SetMarksToMdb and SetMarksToEdb look for by name are listed here, except
            // that Runtime is read only in the export direction. Composers is an array, and Artist
            // is the only string field without a length.
            _gsFieldsDescriptions = new List<FieldDescription>
                {
                    new FieldDescription{UID = "Title", Title = "Title", Type = "string", Length = 100},
                    new FieldDescription{UID = "SongArtist", Title = "Artist", Type = "string"},
                    new FieldDescription{UID = "SongAlbum", Title = "Album", Type = "string", Length = 100},
                    new FieldDescription{UID = "Category", Title = "Category", Type = "string", Length = 100},
                    new FieldDescription{UID = "CategoryGroup", Title = "Category Group", Type = "string", Length = 100},
                    new FieldDescription{UID = "InternalID", Title = "Internal ID", Type = "int", Length = 100},
                    new FieldDescription{UID = "FileName", Title = "File name", Type = "string", Length = 100},
                    new FieldDescription{UID = "M_MARKS:TrimStart", Title = "Trim start", Type = "float", Length = 100},
                    new FieldDescription{UID = "M_MARKS:TrimEnd", Title = "Trim end", Type = "float", Length = 100},
                    new FieldDescription{UID = "M_MARKS:HookStart", Title = "Hook start", Type = "float", Length = 100},
                    new FieldDescription{UID = "M_MARKS:HookEnd", Title = "Hook end", Type = "float", Length = 100},
                    new FieldDescription{UID = "M_MARKS:Intro1", Title = "Intro 1", Type = "float", Length = 100},
                    new FieldDescription{UID = "M_MARKS:Intro2", Title = "Intro 2", Type = "float", Length = 100},
                    new FieldDescription{UID = "M_MARKS:Intro3", Title = "Intro 3", Type = "float", Length = 100},
                    new FieldDescription{UID = "M_MARKS:EarlyNextToPlay", Title = "Early Next To Play", Type = "float", Length = 100},
                    new FieldDescription{UID = "M_MARKS:TotalTime", Title = "Total time", Type = "float", Length = 100},
                    new FieldDescription{UID = "M_MARKS:Runtime", Title = "Runtime", Type = "float", Length = 100},
                    new FieldDescription{UID = "Publisher", Title = "Publisher", Type = "string", Length = 100},
                    new FieldDescription{UID = "Isrc", Title = "Isrc", Type = "string", Length = 100},
                    new FieldDescription{UID = "License", Title = "License", Type = "string", Length = 100},
                    new FieldDescription{UID = "Label", Title = "Label", Type = "string", Length = 100},
                    new FieldDescription{UID = "RecordNumber", Title = "Record number", Type = "int", Length = 100},
                    new FieldDescription{UID = "Promoter", Title = "Promoter", Type = "string", Length = 100},
                    new FieldDescription{UID = "Country", Title = "Country", Type = "string", Length = 100},
                    new FieldDescription{UID = "Composers", Title = "Composers", Type = "Array"},
                    new FieldDescription{UID = "MediaId", Title = "Media ID", Type = "string", Length = 100},
                };

            // The ids registered here are the same constants that GetStationPartitions keys and
            // ModifyGsItems rely on, so the two lists must stay in step.
            TypeInfos.Add(new PartitionInfo{ID = SONG_PARTITION_ID, Name = "Songs"});
            TypeInfos.Add(new PartitionInfo{ID = LINKS_PARTITION_ID, Name = "Links"});

            DebugLog.WriteToConsole(LogLevelEnum.Info, string.Format("Start GSImportExportService on {0}", data_source.ConnectionString));

            _mediaSystem = media_system;

            // The Uri constructor throws for a connection string that is not an absolute URI,
            // which stops construction.
            var uri = new Uri(data_source.ConnectionString);
            // GetLeftPart(UriPartial.Path) keeps the scheme, authority and path and drops the
            // query. This keeps the db argument out of the client's URL.
            var service_url = uri.GetLeftPart(UriPartial.Path);

            var client = new GSImportExportService
            {
                Url = service_url
            };

            var databases = new List<GSelectorDatabase>();

            var parameters = DecodeQueryParameters(uri);
            GSelectorDatabase database = null;
            // With no query string, database stays null and the wrapper is built without a chosen
            // database.
            if (parameters.Count != 0)
            {
                // The only accepted query argument is db. The service URL is the part before the
                // query, and with no query no database is chosen.
                if (parameters.Count != 1 || parameters.Keys.First() != "db")
                {
                    UserLog.LogError("GSelector", "URL: Only one argument 'db' is supported URL {0}",
                                     data_source.ConnectionString);
                    throw new Exception("Bad URL");
                }

                // The database list is requested only when a db argument is given. A response that
                // is not well-formed XML makes LoadXml throw.
                var responce = client.GetDatabases();
                var doc = new XmlDocument();
                doc.LoadXml(responce);

                // Each Database element under the GSelectorDatabases root adds one entry.
                // XmlElement.GetAttribute returns an empty string for a missing attribute, so
                // absent fields become "".
                foreach (XmlElement node in doc.SelectNodes("/GSelectorDatabases/Database"))
                {
                    var new_db = new GSelectorDatabase
                    {
                        Server = node.GetAttribute("Server"),
                        Instance = node.GetAttribute("Instance"),
                        Database = node.GetAttribute("Database"),
                        DbGuid = node.GetAttribute("Guid")
                    };
                    databases.Add(new_db);
                }

                // A repeated db argument is joined by DecodeQueryParameters. For example,
                // "?db=a&db=b" gives "a,b", which matches only a database with that literal name.
                var db = parameters["db"];
                // The database is matched by name only; when several servers list the same name,
                // the first one is used.
                database = databases.FirstOrDefault(x => x.Database == db);
                // An unknown database name is logged to the user log and then fails construction.
                if (database == null)
                {
                    UserLog.LogError("GSelector", "No database found: {0}", db);
                    throw new Exception("Database not found");
                }
            }
            // The wrapper receives the client and the chosen database, which is null when the URL
            // has no query.
            _gsService = new GsServiceWrapper(client, database);
        }

        /// <summary>
        /// Returns the category list for a station. Type "0" selects song categories, "1" selects
        /// link categories, and a null or empty type gives both in one list. Any other type returns
        /// an empty list without a service call. A failure in either request returns an empty list.
        /// </summary>
        protected override List<FieldValueWithTitle> GetAvailableCategories(string station_id, string type = null)
        {
            // A non-numeric station id throws here, before any request.
            var id = Int32.Parse(station_id);
            GSelector res;
            string response;

            var list = new List<FieldValueWithTitle>();

            // all categories requested, no type specified
            if (String.IsNullOrEmpty(type) || type == 0.ToString())
            {
                // The result of this policy request is read as song categories, and the one below
                // as link categories. The false flag passed to SongCategories and LinkCategories
                // differs from GetAvailableValues, which passes true.
                response = _gsService.GetSpecificPolicy(id, 7);
                if (!TryConvertResponse(response, "GetSpecificPolicy", out res))
                {
                    return new List<FieldValueWithTitle>(0);
                }
                res.SongCategories(list, false);
            }

            // When type is empty, both blocks run and the link categories are appended after the
            // song categories in the same list.
            if (String.IsNullOrEmpty(type) || type == 1.ToString())
            {
                response = _gsService.GetSpecificPolicy(id, 12);
                if (!TryConvertResponse(response, "GetSpecificPolicy", out res))
                {
                    return new List<FieldValueWithTitle>(0);
                }
                res.LinkCategories(list, false);
            }

            return list;
        }

        /// <summary>
        /// Example: ids "gs_s|5", "gs_l|7", "x|1" and "gs_s" give song_ids [5] and link_ids [7],
        /// with two warnings. Parts after the second are ignored, so "gs_s|5|z" still gives 5.
        /// </summary>
        private void ProcessSids(IEnumerable<string> ids, out int[] song_ids, out int[] link_ids)
        {
            song_ids = null;
            link_ids = null;

            var songs = new List<int>();
            var links = new List<int>();
            // Duplicate ids are kept. "gs_s|5" listed twice puts 5 into the song array twice.
            foreach (var id in ids)
            {
                // External ids have the form "prefix|number", with gs_s for songs and gs_l for
                // links. Malformed ids are logged and skipped, not failed.
                var parts = id.Split(SEPARATOR);
                // An id with no separator has only one part and is skipped with a warning.
                if (parts.Length < 2)
                {
                    DebugLog.Write(LogLevelEnum.Warning, "Strange External id is " + id, "ProcessSids");
                    continue;
                }

                int int_id;
                if (!int.TryParse(parts[1], out int_id))
                {
                    DebugLog.Write(LogLevelEnum.Warning, "Strange External id is " + id, "ProcessSids");
                    continue;
                }

                // The prefix comparison is exact and case-sensitive, so "GS_S|5" falls to the
                // default branch.
                switch (parts[0])
                {
                    case GS_S_PREFIX:
                        songs.Add(int_id);
                        break;
                    case GS_L_PREFIX:
                        links.Add(int_id);
                        break;
                    default:
                        DebugLog.Write(LogLevelEnum.Warning, "Strange External id is " + id, "ProcessSids");
                        break;
                }
            }
            // An array stays null when it has no ids, and the caller then skips that service call
            // entirely.
            if (songs.Count > 0)
            {
                song_ids = songs.ToArray();
            }
            if (links.Count > 0)
            {
                link_ids = links.ToArray();
            }
        }

        /// <summary>
        /// работаем только с целыми числами
        /// </summary>
        private class IntegrationHelpers
        {
            /// <summary>
            /// Used when pushing items to the service. SyncAttr is filled here, and
            /// TryGetExternalPartition and TryGetExternalCategory dereference it, so those two
            /// methods need this constructor. ItemsType keeps its default value.
            /// </summary>
            public IntegrationHelpers(Dictionary<PartitionEnum, string> import_categories,
                                      TORBEVIA.Schedule.Types.Interfaces.IFieldMapping[] field_mappings,
                                      Dictionary<int, intgr_SyncToAttrVals> sync_attr)
            {
                ImportCategories = import_categories;
                FieldMappings = field_mappings;
                SyncAttr = sync_attr;
            }

            /// <summary>
            /// Used when reading items from the service. ItemsType tags the converted items, and
            /// SyncAttr stays null, so the TryGet methods must not be called on objects built this
            /// way.
            /// </summary>
            public IntegrationHelpers(Dictionary<PartitionEnum, string> import_categories,
                                      IFieldMapping[] field_mappings, PartitionEnum items_type)
            {
                ImportCategories = import_categories;
                FieldMappings = field_mappings;
                ItemsType = items_type;
            }

            public Dictionary<PartitionEnum, string> ImportCategories { get; private set; }

            public IFieldMapping[] FieldMappings { get; private set; }

            /// <summary>
            /// Keyed by the local partition cast to int, matching the casts in both TryGet methods.
            /// </summary>
            private Dictionary<int, intgr_SyncToAttrVals> SyncAttr { get; set; }

            public PartitionEnum ItemsType { get; private set; }

            /// <summary>
            /// Integer form of ItemsType, assigned to each new database item's PartitionType in
            /// FillMediaInfoList.
            /// </summary>
            public int ItemType
            {
                get
                {
                    return (int) ItemsType;
                }
            }

            /// <summary>
            /// Looks up the sync settings for a local partition. It fails when there is no entry,
            /// or when the entry has no external partition. AddGSItems skips items for which this
            /// returns false.
            /// </summary>
            public bool TryGetExternalPartition(PartitionEnum item_type, out int external_partition)
            {
                external_partition = 0;
                intgr_SyncToAttrVals el;
                if (!SyncAttr.TryGetValue((int)item_type, out el))
                {
                    return false;
                }

                if (!el.ExternalPartition.HasValue)
                {
                    return false;
                }
                external_partition = el.ExternalPartition.Value;

                return true;
            }

            /// <summary>
            /// Succeeds under the same condition as TryGetExternalPartition. It checks
            /// ExternalPartition, not the category, so it can return true with a null
            /// ExternalCatID, and SetValues then assigns a null category.
            /// </summary>
            public bool TryGetExternalCategory(PartitionEnum item_type, out string external_cat)
            {
                external_cat = null;
                intgr_SyncToAttrVals el;
                if (!SyncAttr.TryGetValue((int)item_type, out el))
                {
                    return false;
                }
                if (!el.ExternalPartition.HasValue)
                {
                    return false;
                }

                // The category id is passed as stored, with no parsing or check.
                external_cat = el.ExternalCatID;
                return true;
            }
        }

        /// <summary>
        /// Collects songs and links to send, kept in two lists so that each can be serialized into
        /// its own import document. Items are returned to the caller, which fills their fields
        /// after they are queued, so the values set later are the ones serialized on import.
        /// </summary>
        private class ModifyGsItems
        {
            private readonly List<Song> _songs = new List<Song>();
            private readonly List<Link> _links = new List<Link>();

            private IGSItem AddSong(int internal_id)
            {   
                var item = new Song(internal_id);
                _songs.Add(item);
                return item;
            }

            private IGSItem AddLink(int internal_id)
            {
                var item = new Link(internal_id);
                _links.Add(item);
                return item;
            }

            /// <summary>
            /// Used for updates. The prefix and number come from an existing external id. An
            /// unknown prefix returns null and nothing is queued.
            /// </summary>
            public IGSItem AddGSItem(string prefix, int internal_id)
            {
                switch (prefix)
                {
                    case GS_S_PREFIX:
                        return AddSong(internal_id);
                    case GS_L_PREFIX:
                        return AddLink(internal_id);
                    default:
                        return null;
                }
            }

            /// <summary>
            /// Used for new items. Internal id 0 marks the item as new, which SetValues reads to
            /// decide whether to apply a default category. Types other than 0 and 1 return null.
            /// </summary>
            public IGSItem AddGSItem(int type)
            {
                IGSItem item;
                switch (type)
                {
                    case SONG_PARTITION_ID:
                        item = AddSong(0);
                        break;
                    case LINKS_PARTITION_ID:
                        item = AddLink(0);
                        break;
                    default:
                        return null;
                }
                return item;
            }

            /// <summary>
            /// True when at least one song or link is queued. ImportGsItems makes no service call
            /// when it is false.
            /// </summary>
            public bool IsValid
            {
                get
                {
                    if (_songs.Count != 0) return true;
                    if (_links.Count != 0) return true;
                    return false;
                }
            }

            /// <summary>
            /// null when no songs are queued. Otherwise it returns the serialized document holding
            /// every queued song.
            /// </summary>
            public string ImportSongs()
            {
                if (_songs.Count == 0)
                {
                    return null;
                }

                return Import(_songs);
            }

            public string ImportLinks()
            {
                if (_links.Count == 0)
                {
                    return null;
                }

                return Import(_links);
            }
            
            /// <summary>
            /// Wraps the queued items in a new document and serializes it into the string sent to
            /// the import calls.
            /// </summary>
            private string Import(IEnumerable<object> items)
            {
                var gs = new GSelector(items);
                return gs.Serialize();
            }
        }

        /// <summary>
        /// Builds a lookup of the station's breaks, keyed by InternalID as a string. A later break
        /// with the same id overwrites an earlier one. A failed response gives an empty dictionary.
        /// Cast&lt;Break&gt; throws InvalidCastException if the response holds any other item type.
        /// </summary>
        private Dictionary<string, Break> GetStationBreaks(string station_id)
        {
            var result = new Dictionary<string, Break>();
            var response = _gsService.GetStationBreaks(int.Parse(station_id));
            GSelector gs;
            if (!TryConvertResponse(response, "GetStationBreaks", out gs))
            {
                return result;
            }

            foreach (var br in gs.Items.Cast<Break>())
            {
                // ToString of the numeric id gives keys such as "12", which GetStationBreak looks
                // up as strings.
                result[br.InternalID.ToString()] = br;
            }
            return result;
        }

        /// <summary>
        /// Marks mappings are skipped by the general field loops and handled by the dedicated marks
        /// routines.
        /// </summary>
        private static bool IsMarks(IFieldMapping field)
        {
            return Constants.IsMarks(field.ExternalFieldId);
        }

        /// <summary>
        /// Int32.Parse throws FormatException or OverflowException, so an invalid station id stops
        /// the call before any service request.
        /// </summary>
        private static int CovertStationId(string uid)
        {
            var id = Int32.Parse(uid);
            return id;
        }

        /// <summary>
        /// Applies one item read back from the service to the pending lists, setting the timestamp
        /// from LastEdited in ticks. Only an added item also receives the service's media id, as
        /// its ID number.
        /// </summary>
        private static void UpdateItems<T>(T gs_item, string title, List<MediaItemInfo> add_items, List<MediaItemInfo> update_items) where T : IGSItem
        {
            // Updated items are matched by the external id. Added items have none yet, so
            // they are matched by title, and the first item with the same title wins.
            var item = update_items.Find(info => info.UID == gs_item.ExternaID);
            if (item != null)
            {
                item.Timestamp = gs_item.LastEdited.Ticks;
                return;
            }

            // Added items are searched only after no update matched, so an item that appears in
            // both lists updates only the update entry.
            item = add_items.Find(info => info.MediaItem.Description.Title == title);
            if (item == null)
            {
                return;
            }
            // Only added items take the media id. Updated items already carry their ID number.
            item.MediaItem.MediaInfo.ID_Number = gs_item.MediaID;
            item.Timestamp = gs_item.LastEdited.Ticks;
        }

        /// <summary>
        /// Reads the station list. An error status yields an empty array, while an unreadable
        /// response throws from TryConvertResponse.
        /// </summary>
        public override IEnumerable<StationInfo> GetAvailableStations()
        {
            GSelector gs;
            // this call should result in OperationStatus not exception
            if (!TryConvertResponse(_gsService.GetStations(), "GetStations", out gs))
            {
                return new StationInfo[0];
            }

            return gs.ConvertToStationInfos();
        }

        /// <summary>
        /// For report fields, only the CategoryGroup description is returned, switched to
        /// multiselect with the category operations. Every other purpose gets the adapter's own
        /// description list itself, not a copy.
        /// </summary>
        public override IEnumerable<FieldDescription> GetAvailableFields(string station_id, FieldPurposes purpose)
        {
            if (purpose == FieldPurposes.ReportField)
            {
                // The CategoryGroup description is the shared instance, so setting its options
                // here also changes what later non-report calls return.
                var list = _gsFieldsDescriptions.Where(description => description.UID == "CategoryGroup").ToList();
                foreach (var field in list)
                {
                    field.Options = FieldOptions.Multiselect;
                    field.AvailableOperations = CategoryOperations;
                }
                return list;
            }
            return _gsFieldsDescriptions;
        }
        
        /// <summary>
        /// Checks the response to an import. It returns false without logging when the response
        /// cannot be read as an OperationStatus. A non-success status logs the station, the request
        /// name and the full response. request is only a label used in the log.
        /// </summary>
        private bool ProcessResult(string request, string response, int station_id)
        {
            OperationStatus op_res;
            // TryDeserialize is the string extension used by every response check in this class.
            if (!response.TryDeserialize(out op_res))
            {
                return false;
            }

            // Only the success value counts. Any other status is logged and reported as failure.
            if (op_res.Result != OperationStatusResult.success)
            {
                UserLog.Write(LogLevelEnum.Error, string.Format("Station: {0} - request failed:\r\n{1}\r\n{2}", station_id, request, response), "ProcessResult");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Turns a service response into the deserialized document. It returns true only for a
        /// valid document.
        /// </summary>
        private bool TryConvertResponse(string response, string method, out GSelector gs)
        {
            // The response is either the expected document or an OperationStatus. Anything else is
            // treated as a protocol error and throws instead of returning false.
            if (response.TryDeserialize(out gs))
            {
                // A document that deserializes but fails IsValid returns false with gs set to null
                // and nothing logged, unlike the OperationStatus path below.
                if (gs.IsValid)
                {
                    return true;
                }
                gs = null;
                return false;
            }
            
            OperationStatus op_status;
            if (!response.TryDeserialize(out op_status))
            {
                // Protocol break
                throw new ProtocolNotFoundException(method, response);
            }

            // Only the first 256 characters of the response are logged.
            UserLog.Write(LogLevelEnum.Error, "GSelector exchange error {0}. Method: {1}\n{2}", "GSelector error",
                op_status.ToString(), method, response.Substring(0, Math.Min(256, response.Length)));
            return false;
        }

        /// <summary>
        /// Converts service items into local items. Each item starts as a clone of one empty
        /// database item, is tagged with the helpers' partition, and gets every mapped non-marks
        /// field copied across. The marks and the media id follow, and the result is wrapped with
        /// its external id, its media id and its last-edited ticks.
        /// </summary>
        private void FillMediaInfoList<T>(IntegrationHelpers helpers, ICollection<MediaItemInfo> result, IEnumerable<T> gs_items) where T : IGSItem
        {
            // A single dictionary is shared by every item in this call and passed to
            // ConfigAttrVals for each attribute mapping.
            var attr_creator = new Dictionary<string, int>();
            // The empty item is created once. Each loop pass works on its own Clone of it.
            var empty_item = CreateEmptyDataBaseItem();
            foreach (var gs_item in gs_items)
            {
                // PartitionType is set right after cloning, before the property layout is built
                // from the item.
                var db_item = (IDataBaseItem) empty_item.Clone();
                // ItemType is the int value of the helpers' ItemsType, so every item in one call
                // gets the same partition.
                db_item.PartitionType = helpers.ItemType;

                // This layout exposes the service item's properties by their external field ids,
                // which the mappings refer to.
                var gs_layout = _layoutHelper.TryBuildPropertyLayout(gs_item);
                var db_layout = CreatePropertyLayout(db_item, false);
                foreach (var mapping in helpers.FieldMappings)
                {
                    // Marks are skipped here and written after the loop by SetMarksToMdb. That
                    // method writes TotalTime before TrimEnd, whose value is computed from
                    // marks.Duration.
                    if (IsMarks(mapping))
                    {
                        continue;
                    }
                    var p_name = mapping.ExternalFieldId;
                    if (!gs_layout.PropertyValueContainsProperty(p_name))
                    {
                        continue;
                    }
                    var value = gs_layout.GetPropertyValue(p_name);
                    if (value == null)
                    {
                        continue;
                    }

                    // Attribute mappings go through ConfigAttrVals with the import categories.
                    // Plain fields are copied directly by SetSimpleField.
                    if (mapping.IsAttribute)
                    {
                        ConfigAttrVals(mapping, attr_creator, helpers.ItemsType, value.ToString(), helpers.ImportCategories, db_layout);
                    }
                    else
                    {
                        SetSimpleField(db_layout, mapping, value);
                    }
                }
                // The marks must follow the field loop because SetMarksToMdb reads the finished
                // layout. Setting ID_Number afterwards means a mapped value for that field is
                // replaced by the media id.
                SetMarksToMdb(helpers.FieldMappings, db_item.MediaItem.Marks, db_layout, gs_layout);
                db_item.MediaItem.MediaInfo.ID_Number = gs_item.MediaID;
                // The external id, such as "gs_s|5", is the UID that GetDBItems and UpdateGSItems
                // later split.
                var media_item_info = new MediaItemInfo(gs_item.ExternaID, gs_item.MediaID, gs_item.LastEdited.Ticks, false, db_item.Partition, db_item);
                result.Add(media_item_info);
            }
        }

        /// <summary>
        /// Reads the songs changed since the given time and passes each one to UpdateItems, matched
        /// by its title name. It returns false when the response cannot be used.
        /// </summary>
        private bool UpdateSongs(int station_id, string xml_time_before_request, List<MediaItemInfo> add_items, List<MediaItemInfo> update_items)
        {
            var response = _gsService.GetModifiedStationSongs(station_id, xml_time_before_request);
            GSelector res;
            if (!TryConvertResponse(response, "GetModifiedStationSongs", out res))
            {
                return false;
            }

            foreach (var song in res.CastItems<Song>())
            {
                UpdateItems(song, song.Title.Name, add_items, update_items);
            }
            return true;
        }

        /// <summary>
        /// Same as UpdateSongs, but for links and the links query.
        /// </summary>
        private bool UpdateLinks(int station_id, string xml_time_before_request, List<MediaItemInfo> add_items, List<MediaItemInfo> update_items)
        {
            var response = _gsService.GetModifiedStationLinks(station_id, xml_time_before_request);
            GSelector res;
            if (!TryConvertResponse(response, "GetModifiedStationLinks", out res))
            {
                return false;
            }

            foreach (var link in res.CastItems<Link>())
            {
                UpdateItems(link, link.Title.Name, add_items, update_items);
            }
            return true;
        }

        /// <summary>
        /// Queues one new service item per added local item and sends them in a single import pass.
        /// Items whose local partition has no external partition in the sync settings are skipped,
        /// as are external partitions other than 0 and 1.
        /// </summary>
        private void AddGSItems(int station_id, IntegrationHelpers helpers, List<MediaItemInfo> add_items)
        {
            var gs_item_creator = new ModifyGsItems();
            foreach (var item in add_items)
            {
                int external_partition;
                // item.PartitionType is the local partition, and the sync settings map it to the
                // external partition.
                if (!helpers.TryGetExternalPartition(item.PartitionType, out external_partition))
                {
                    continue;
                }

                // Passing the external partition picks a song or link with internal id 0.
                var gs_item = gs_item_creator.AddGSItem(external_partition);
                if (gs_item == null)
                {
                    continue;
                }
                SetValues(item, gs_item, helpers);
            }
            ImportGsItems(station_id, gs_item_creator);
        }

        /// <summary>
        /// Queues field updates for existing service items, rebuilding each one from the prefix and
        /// number in its UID. UIDs without a separator are skipped.
        /// </summary>
        private void UpdateGSItems(int station_id, IntegrationHelpers helpers, List<MediaItemInfo> update_items)
        {
            var gs_item_creator = new ModifyGsItems();
            foreach (var item in update_items)
            {
                // The UID comes from an earlier read and has the form "prefix|number".
                var int_ext_id = item.UID.Split(SEPARATOR);
                if (int_ext_id.Length < 2)
                {
                    continue;
                }

                var prefix = int_ext_id[0];
                // Unlike ProcessSids, this uses int.Parse, so a non-numeric number part throws
                // instead of being skipped.
                var id = int.Parse(int_ext_id[1]);

                // The nonzero internal id tells SetValues to keep the item's existing category.
                var gs_item = gs_item_creator.AddGSItem(prefix, id);
                if (gs_item == null)
                {
                    continue;
                }
                // только поля. Категория обновляется в функции
                SetValues(item, gs_item, helpers);
            }
            ImportGsItems(station_id, gs_item_creator);
        }

        /// <summary>
        /// Sends the queued songs and then the queued links, each as its own import request.
        /// </summary>
        private void ImportGsItems(int station_id, ModifyGsItems gs_items)
        {
            // Nothing queued means no service call at all.
            if (!gs_items.IsValid)
            {
                return;
            }

            var songs = gs_items.ImportSongs();
            if (!String.IsNullOrEmpty(songs))
            {
                var response = _gsService.ImportStationSongs(songs, station_id);

                // When the song import fails, links are not sent either.
                if (!ProcessResult("ImportStationSongs", response, station_id))
                {
                    return;
                }
            }

            var links = gs_items.ImportLinks();
            if (!String.IsNullOrEmpty(links))
            {
                var response = _gsService.ImportStationLinks(links, station_id);
                // The result is logged by ProcessResult but not returned. A failed link import
                // leaves the caller with no failure signal.
                ProcessResult("ImportStationLinks", response, station_id);
            }
        }

        /// <summary>
        /// Converts a number of seconds from the service into a MediaTime, at the default audio
        /// format's sampling period.
        /// </summary>
        private MediaTime Parse(string string_sec)
        {
            if (String.IsNullOrEmpty(string_sec))
            {
                // An empty mark string is read as zero seconds. Values use the invariant culture,
                // so "1.5" means one and a half seconds.
                return MediaTime.CreateFromSeconds(0, _mediaSystem.DefaultAudioFormat.SamplingPeriod);
            }

            // A value that is not a number makes float.Parse throw FormatException.
            var time_sec = float.Parse(string_sec, System.Globalization.CultureInfo.InvariantCulture);
            return MediaTime.CreateFromSeconds(time_sec, _mediaSystem.DefaultAudioFormat.SamplingPeriod);
        }

        /// <summary>
        /// Copies local values onto a queued service item. Only mappings marked SyncToExternal and
        /// present in the service layout are used, except marks. A failed set is logged as a
        /// warning and the loop continues. Marks are written last, from the item's media marks.
        /// </summary>
        private void SetValues(MediaItemInfo media_item_info, IGSItem gs_item, IntegrationHelpers helpers)
        {
            // CreatePropertyLayout over the local item supplies the values that GetPropertyValue
            // reads for each mapping.
            var mdb_layout = CreatePropertyLayout(media_item_info);
            var gs_layout = _layoutHelper.TryBuildPropertyLayout(gs_item);
            // A nonzero internal id means an existing item. Its category is left alone, and the
            // partition default category is applied only to new items that got no category through
            // the mappings.
            var category_changed = (gs_item.InternalID != 0);
            foreach (var field_mapping in helpers.FieldMappings)
            {
                if (!field_mapping.SyncToExternal || IsMarks(field_mapping))
                {
                    continue;
                }

                if (!gs_layout.PropertyValueContainsProperty(field_mapping.ExternalFieldId))
                {
                    continue;
                }

                // GetPropertyValue also receives the import categories. A null result means there
                // is nothing to send, and the service field is left unchanged.
                var value = GetPropertyValue(field_mapping, mdb_layout, media_item_info, helpers.ImportCategories);
                if (value == null) continue;

                string error_text;
                // Setting through the layout updates gs_item, so the queued item carries the
                // values when it is serialized.
                if (!gs_layout.SetPropertyValue(field_mapping.ExternalFieldId, value, out error_text))
                {
                    UserLog.Write(LogLevelEnum.Warning, error_text, "SetValues");
                }
                // The flag is set for a Category or CategoryGroup mapping even when the set above
                // failed, and the partition default is then not applied.
                if (field_mapping.ExternalFieldId == "Category" || field_mapping.ExternalFieldId == "CategoryGroup")
                {
                    category_changed = true;
                }
            }
            // Reached only for a new item that got no category mapping. It then takes the default
            // category from the sync settings, if there is one.
            if (!category_changed)
            {
                string category;
                if (helpers.TryGetExternalCategory(media_item_info.PartitionType, out category))
                {
                    gs_item.Category = category;
                }
            }
            // Marks go last, taken from the local item's media marks and layout.
            SetMarksToEdb(helpers.FieldMappings, media_item_info.DataBaseItem.MediaItem.Marks, mdb_layout, gs_layout);
        }

        /// <summary>
        /// Copies one mark from the service layout into the local layout. When the local property
        /// is a MediaTime, the service text is parsed as seconds. Otherwise the raw value is set. A
        /// failed set is logged as a warning.
        /// </summary>
        private void SetMarkToMdb(IFieldMapping field_mapp, IPropertyLayout db, IPropertyLayout gs) 
        {
            var value = gs.GetPropertyValue(field_mapp.ExternalFieldId);
            // The property type decides the conversion, so the same external mark can feed a time
            // field or a plain field.
            if (db.GetPropertyType(field_mapp.SolrovanFieldId) == typeof(MediaTime))
            {
                value = Parse(value.ToString());
            }

            string error_text;
            if (!db.SetPropertyValue(field_mapp.SolrovanFieldId, value, out error_text))
            {
                DebugLog.Write(LogLevelEnum.Warning, error_text, "SetMarkToMdb");
            }
        }

        /// <summary>
        /// Writes the service marks into a local item. Only mappings marked SyncToMdb whose
        /// external id contains "M_MARKS" are considered. They are applied in the order TotalTime,
        /// TrimStart, TrimEnd, Intro1, Intro2, Intro3, HookStart, HookEnd, using the first mapping
        /// for each id. Other M_MARKS ids, such as Runtime, are not written here.
        /// </summary>
        private void SetMarksToMdb(IFieldMapping[] field_maping, IMediaMarks marks, IPropertyLayout db, IPropertyLayout gs)
        {
            // marks_mappings is a deferred LINQ query, so each FirstOrDefault below re-scans the
            // mapping array.
            var marks_mappings = field_maping.Where(mapping => mapping.SyncToMdb && mapping.ExternalFieldId.Contains("M_MARKS"));
            if (!marks_mappings.Any())
            {
                return;
            }

            // TotalTime is handled first. TrimEnd below is computed from marks.Duration, so its
            // result depends on the duration held when it runs.
            var found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:TotalTime");
            if (found != null)
            {
                SetMarkToMdb(found, db, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:TrimStart");
            if (found != null)
            {
                SetMarkToMdb(found, db, gs);
            }
            
            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:TrimEnd");
            if (found != null)
            {
                var value = gs.GetPropertyValue(found.ExternalFieldId);
                if (db.GetPropertyType(found.SolrovanFieldId) == typeof(MediaTime))
                {
                    // The service's TrimEnd is taken as the distance from the end. Example: a 200
                    // s duration with a TrimEnd of 5 gives a local mark at 195 s.
                    value = marks.Duration - Parse(value.ToString());
                }

                string error_text;
                if (!db.SetPropertyValue(found.SolrovanFieldId, value, out error_text))
                {
                    DebugLog.Write(LogLevelEnum.Warning, error_text, "SetMarksToMdb");

                }
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:Intro1");
            if (found != null)
            {
                SetMarkToMdb(found, db, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:Intro2");
            if (found != null)
            {
                SetMarkToMdb(found, db, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:Intro3");
            if (found != null)
            {
                SetMarkToMdb(found, db, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:HookStart");
            if (found != null)
            {
                SetMarkToMdb(found, db, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:HookEnd");
            if (found != null)
            {
                SetMarkToMdb(found, db, gs);
            }
        }

        private void SetMarkToEdb(object value, IFieldMapping mark_field, IPropertyLayout gs)
        {
            // The value must be a MediaTime; any other mapped type throws here.
            var mt = (MediaTime)value;
            var str_sec = mt.Seconds.ToString(System.Globalization.CultureInfo.InvariantCulture);

            string error_text;
            if (!gs.SetPropertyValue(mark_field.ExternalFieldId, str_sec, out error_text))
            {
                DebugLog.Write(LogLevelEnum.Warning, error_text, "SetMarkToEdb");
            }
        }

        /// <summary>
        /// Writes local marks to a service item as seconds. Only mappings marked SyncToExternal
        /// whose external id contains "M_MARKS" are used, in the order TotalTime, Runtime, Intro1,
        /// Intro2, Intro3, TrimStart, TrimEnd, HookStart, HookEnd. Intro2, Intro3 and TrimEnd
        /// switch to sums over marks when they are mapped to the local Intro2, Intro3 or RollOut
        /// field. Otherwise the local property value is sent.
        /// </summary>
        private void SetMarksToEdb(IFieldMapping[] mappings, IMediaMarks marks, IPropertyLayout db, IPropertyLayout gs)
        {
            // Every value sent through these mappings reaches SetMarkToEdb, which casts it to
            // MediaTime.
            var marks_mappings = mappings.Where(mapping => mapping.SyncToExternal && mapping.ExternalFieldId.Contains("M_MARKS"));
            if (!marks_mappings.Any())
            {
                return;
            }

            // Only the first mapping per external id is used, so a second mapping to the same mark
            // is ignored.
            var found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:TotalTime");
            if (found != null)
            {
                // Because TotalTime is hidden field.
                // Runtime is changed after "Import File of Marks"button
                var value = db.GetPropertyValue(found.SolrovanFieldId);
                SetMarkToEdb(value, found, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:Runtime");
            if (found != null)
            {
                var value = db.GetPropertyValue(found.SolrovanFieldId);
                SetMarkToEdb(value, found, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:Intro1");
            if (found != null)
            {
                var value = db.GetPropertyValue(found.SolrovanFieldId);
                SetMarkToEdb(value, found, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:Intro2");
            if (found != null)
            {
                object value;
                if (found.SolrovanFieldId == "Intro2")
                {
                    // Intro2 is sent as a cumulative time from the start, so the local Intro
                    // offset is added. Example: Intro 8 s and Intro2 4 s are sent as 12.
                    value = marks.Intro + marks.Intro2;
                }
                else
                {
                    value = db.GetPropertyValue(found.SolrovanFieldId);    
                }
                
                /*
                   Custom mapping for Intro2
                */
                SetMarkToEdb(value, found, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:Intro3");
            if (found != null)
            {
                object value;
                if (found.SolrovanFieldId == "Intro3")
                {
                    // Intro3 is sent as Intro plus Intro2 plus Intro3, built the same way as the
                    // Intro2 value above.
                    value = marks.Intro + marks.Intro2 + marks.Intro3;
                }
                else
                {
                    value = db.GetPropertyValue(found.SolrovanFieldId);
                }

                /*
                   Custom mapping for Intro3
                */
                SetMarkToEdb(value, found, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:TrimStart");
            if (found != null)
            {
                var value = db.GetPropertyValue(found.SolrovanFieldId);    
                SetMarkToEdb(value, found, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:TrimEnd");
            if (found != null)
            {
                object value;
                // Example: a Duration of 180 s and a RollOut of 2 s are sent as "182".
                if (found.SolrovanFieldId == "RollOut")
                {
                    // TrimEnd mapped to RollOut is sent as Duration plus RollOut.
                    value = marks.Duration + marks.RollOut;
                }
                else
                {
                    value = db.GetPropertyValue(found.SolrovanFieldId);
                }

                SetMarkToEdb(value, found, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:HookStart");
            if (found != null)
            {
                var value = db.GetPropertyValue(found.SolrovanFieldId);
                SetMarkToEdb(value, found, gs);
            }

            found = marks_mappings.FirstOrDefault(mapping => mapping.ExternalFieldId == "M_MARKS:HookEnd");
            if (found != null)
            {
                var value = db.GetPropertyValue(found.SolrovanFieldId);
                SetMarkToEdb(value, found, gs);
            }
        }

        /// <summary>
        /// Matches "#" followed by a run of non-whitespace characters. Group 1 is the name, so
        /// "News #morning extra" gives "morning".
        /// </summary>
        private static readonly Regex _templateRegex = new Regex("#(\\S+)");

        /// <summary>
        /// Returns the first "#name" token found in a title. A null title, or a title without "#",
        /// gives an empty string.
        /// </summary>
        private static string GetTemplateNameFromString(string source)
        {
            if (source == null)
            {
                return string.Empty;   
            }

            var match = _templateRegex.Match(source);
            if (!match.Success)
            {
                return string.Empty;
            }
            return match.Groups[1].Value;
        }

        /// <summary>
        /// Finds the title that decides the block template. For a SpotBlockStart it is the block
        /// title. For a program element it is the song or link title name, or the break title.
        /// Anything else gives null, and the caller then skips the event.
        /// </summary>
        private static string GetItemTitle(GSScheduleDayEvent day_event)
        {
            var block = day_event.Item as SpotBlockStart;
            if (block != null)
            {
                return block.Title;
            }

            var event_element = day_event.Item as GSScheduleDayEventProgramElement;
            if (event_element != null)
            {
                if (event_element.Item != null)
                {
                    if (event_element.Item is Song)
                    {
                        return ((Song)event_element.Item).Title.Name;
                    }
                    if (event_element.Item is Link)
                    {
                        return ((Link)event_element.Item).Title.Name;
                    }
                    if (event_element.Item is Break)
                    {
                        return ((Break)event_element.Item).Title;
                    }
                    return null;
                }
                return null;
            }

            return null;
        }

        /// <summary>
        /// здесь TimeMarker не попадает
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static bool IsBlockEntryType(GSScheduleDayEventEntryType type)
        {
            // Break, Spotset and SpotBlockStart are the only entry types that open a block.
            // SpotBlockEnd and content entries do not.
            switch (type)
            {
                case GSScheduleDayEventEntryType.Break:
                case GSScheduleDayEventEntryType.Spotset:
                case GSScheduleDayEventEntryType.SpotBlockStart:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the block template for an event title. It uses the "#name" token if there is one,
        /// and otherwise the whole title. Example: "Top #ads" looks up "ads", while "ads" looks up
        /// "ads". A missing template is logged as a warning.
        /// </summary>
        private bool TryFindBlockTemplate(string item_name, out string template_name)
        {
            template_name = String.Empty;
            if (string.IsNullOrEmpty(item_name))
            {
                return false;
            }

            // An empty token falls back to the full title, so titles without "#" are looked up as
            // they are.
            var tpl_name = GetTemplateNameFromString(item_name);
            if (String.IsNullOrEmpty(tpl_name))
            {
                tpl_name = item_name;
            }

            template_name = tpl_name;
            // template_name is assigned before this check, so it holds the looked-up name whether
            // or not the template exists.
            if (_blockTemplates.IsBlockTemplateExists(template_name))
            {
                return true;
            }

            UserLog.LogWarning("Schedule import", "Template not found: {0}", template_name);
            return false;
        }

        /// <summary>
        /// Schedule item and block 1-1.
        /// Not all scheduel items included to blocks
        /// </summary>
        /// <param name="sch_request"></param>
        /// <param name="postfix">must be added to idnumbers of created content</param>
        /// <returns></returns>
        private List<IMediaBlock> GSMediaBlocks(ScheduleRequest sch_request, string postfix)
        {
            // Each schedule day is walked on its own. An hour header resets the start time and
            // closes the current block. A time marker or a block entry opens a template block, and
            // other events become schedule items added to the current block. Blocks from all days
            // go into one ordered list, and each new block can shorten the previous one.
            var part_ids = GetStationPartitions(sch_request.StationId.ToString());
            // Each created item's ID number gets the postfix appended in CreateScheduleItem.
            var create_info = new ItemCreateInfo { Postfix = postfix};
            // Partitions the station does not map keep the Recordings and Links defaults.
            PartitionEnum part;
            if (part_ids.TryGetValue(SONG_PARTITION_ID, out part))
            {
                create_info.SongPart = part;
            }
            if (part_ids.TryGetValue(LINKS_PARTITION_ID, out part))
            {
                create_info.LinkPart = part;
            }
            
            var result = new List<IMediaBlock>();
            foreach (var sch_day in sch_request.Schedule.ScheduleDays)
            {
                IMediaBlock current_block = null;
                // start_time stays at DateTime.MinValue until the day's first hour header, so
                // events before any header are timed from it.
                var start_time = DateTime.MinValue;

                // True from each hour header until the first event after it has been handled. It
                // chooses between the "start-hour" and "inside-hour" templates below.
                var no_block = true;
                // I do not use it by foreach to have access to next item from block
                for (var i = 0; i < sch_day.Items.Length; i++)
                {
                    var day_event = sch_day.Items[i];
                    if (day_event is GSScheduleDayHour)
                    {
                        // Only the time of day of ScheduledTime is used. For example, a header at
                        // 10:00 gives 10:00 on the day's ScheduledDate.
                        start_time = sch_day.ScheduledDate.Date + (day_event as GSScheduleDayHour).ScheduledTime.TimeOfDay;
                        current_block = null;
                        no_block = true;
                        continue;
                    }
                    
                    // nothing to do with DayBlockStart
                    var cast_event = day_event as GSScheduleDayEvent;

                    // Entries that are neither hour headers nor events are skipped without
                    // affecting the current block.
                    if (cast_event == null)
                    {
                        continue;
                    }

                    var item_type = cast_event.EntryType;
                    string template_name = String.Empty;

                    DateTime? block_start_time = null;
                    TimeSpan? block_duration = null;

                    // A marker uses the next entry's title and type. Markers and block entries
                    // both reset current_block, so the next content opens a new block.
                    if (item_type == GSScheduleDayEventEntryType.ExactTimeMarker)
                    {
                        // A TimeMarker carries no content of its own; it only supplies the start
                        // offset for the event that follows it, so it is skipped when nothing
                        // follows or the next entry is not an event.
                        var next_item_container = i + 1 < sch_day.Items.Length ? sch_day.Items[i + 1] as GSScheduleDayEvent : null;
                        if (next_item_container == null)
                        {
                            continue;
                        }

                        var next_title = GetItemTitle(next_item_container);
                        // Titles starting with "$" never open a block; the event then falls
                        // through to the enclosing hour block or the previous block.
                        if (String.IsNullOrEmpty(next_title) || next_title.StartsWith("$"))
                        {
                            continue;
                        }
                        
                        // Example: an hour header at 10:00 and a marker RunTime of 00:15 give a
                        // block start of 10:15 on the scheduled date.
                        block_start_time = start_time + cast_event.RunTime;

                        // when block starts
                        if (IsBlockEntryType(next_item_container.EntryType))
                        {
                            block_duration = next_item_container.RunTime;
                            // The block entry is consumed here and gives its runtime to the block
                            // duration. The loop then moves past it, so the entry does not open a
                            // second block. The marker itself reaches the switch below, which
                            // ignores it.
                            i++;
                        }
                        // A failed template lookup leaves template_name set to the looked-up name,
                        // not empty, so CreateBlockByTemplate is still called with that name.
                        TryFindBlockTemplate(next_title, out template_name);
                        // Clearing current_block makes sure the template found here produces a new
                        // block.
                        current_block = null;
                    }
                    else if (IsBlockEntryType(item_type))
                    {
                        var item_title = GetItemTitle(cast_event);
                        if (String.IsNullOrEmpty(item_title) || item_title.StartsWith("$"))
                        {
                            continue;
                        }

                        TryFindBlockTemplate(item_title, out template_name);
                        // A block entry without a preceding TimeMarker has no start of its own; it
                        // starts where the last block ends.
                        block_start_time = null;

                        // assigned to current_block => only to block which created by this schedule
                        current_block = null;
                        // A block entry sets the block size from its runtime, while its start
                        // comes from the previous block.
                        block_duration = cast_event.RunTime;
                    }

                    // without blocks, time created by hour
                    if (current_block == null && String.IsNullOrEmpty(template_name))
                    {
                        // For content without a template: the first event after an hour header
                        // opens "start-hour", one hour long from the header. Content after a
                        // SpotBlockEnd opens "inside-hour", placed at the previous block's end and
                        // kept at the template's own size.
                        template_name = no_block ? "start-hour" : "inside-hour";
                        if (no_block)
                        {
                            block_start_time = start_time;
                            block_duration = TimeSpan.FromHours(1);
                        }
                    }

                    if (!String.IsNullOrEmpty(template_name))
                    {
                        if (!block_start_time.HasValue)
                        {
                            // If no block exists yet, the hour start is used instead of a previous
                            // block's end.
                            if (!result.Any())
                            {
                                UserLog.WriteWarning("No blocks - can not calculate time by previous block", "Ait time:{0}", cast_event.CumulativeAirTime);
                                block_start_time = start_time;
                            }
                            else
                            {
                                block_start_time = result.Last().GetEndTime();
                            }
                        }

                        // CreateBlockByTemplate receives the name even when TryFindBlockTemplate
                        // reported it missing.
                        var new_block = CreateBlockByTemplate(template_name);
                        new_block.StartTime = block_start_time.Value;
                        // A zero or missing duration keeps the template's own size.
                        if (block_duration.HasValue && block_duration.Value > TimeSpan.Zero)
                        {
                            // The size is only set for a positive duration, so a zero runtime
                            // keeps the template's size.
                            new_block.Size = block_duration.Value;
                        }

                        // коррекция длинны блока, гарантируя, что время старта не меньше предыдущего
                        // time not less then previous block, may be it's wrong but at least it worked
                        if (result.Any())
                        {
                            var last = result.Last();
                            // Example: a previous block starting at 10:00 and one hour long,
                            // followed by a new block at 10:15, shrinks the previous block to 15
                            // minutes. If the previous block ends before the new start and has a
                            // nonzero size, it is left as it is and the gap remains.
                            if (last.GetEndTime() > new_block.StartTime || last.Size == TimeSpan.Zero)
                            {
                                last.Size = new_block.StartTime - last.StartTime;
                            }
                        }

                        // The new block becomes the target for the content events that follow,
                        // until the next header, marker, block entry or SpotBlockEnd.
                        current_block = new_block;
                        result.Add(current_block);
                    }

                    // From here on, content in this hour no longer counts as being before the
                    // first block.
                    no_block = false;
                    // Markers add nothing, and SpotBlockEnd only closes the block. Every other
                    // type goes through CreateScheduleItem. There, Break and Spotset return null,
                    // and SpotBlockStart reaches that method's default branch and also returns
                    // null, so block entries add no item.
                    switch (cast_event.EntryType)
                    {
                        case GSScheduleDayEventEntryType.ExactTimeMarker:
                            break;
                        // Closing the block makes any later content in the hour open an
                        // "inside-hour" block.
                        case GSScheduleDayEventEntryType.SpotBlockEnd:
                            /*
                                Do not know. Do not present in Without border sample
                                End block
                             */
                            current_block = null;
                            break;

                        // Control, voice track, spot, song and link events become items placed in
                        // the block created last.
                        default:
                            // current_block is non-null here only if a block was created for this
                            // or an earlier event after the last hour header or SpotBlockEnd;
                            // content after a SpotBlockEnd with no new block reaches this line
                            // with current_block null.
                            var schedule_item = CreateScheduleItem(create_info, cast_event);
                            if (schedule_item != null)
                            {
                                current_block.AddAndAssignInBlockId(schedule_item);
                            }
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the database search key for a placeholder item from its partition and ID number.
        /// It returns null when the ID number is empty, or when the item has no database item or
        /// its partition is undefined. Such items keep their placeholder.
        /// </summary>
        private static DbItemSearch CreateSearchInfo(IScheduleItem sch_item)
        {
            var id_number = sch_item.MediaItem.MediaInfo.ID_Number;
            if (string.IsNullOrEmpty(id_number))
            {
                return null;
            }

            // An undefined partition cannot be searched, because SearchInMdb filters rows by
            // partition.
            if (sch_item.DataBaseItem == null || sch_item.DataBaseItem.Partition == PartitionEnum.MT_UNDEFINED)
            {
                Debug.Fail("Can not determine schedule item type");
                return null;
            }

            var search = DbItemSearch.CreateWithPart(sch_item.DataBaseItem.Partition, id_number);
            return search;
        }

        /// <summary>
        /// Swaps placeholder schedule items for real items from the local database, matched by
        /// partition and ID number. An empty block list returns true without opening the database.
        /// </summary>
        private bool PlaceRealItemsInBlocks(List<IMediaBlock> blocks)
        {
            if (blocks.Count == 0)
            {
                return true;
            }

            // All items of all blocks are collected first so that the database is queried once per
            // partition rather than once per item.
            var to_search = CreateSearchInfo(blocks);
            if (!SearchInMdb(to_search))
            {
                return false;
            }

            // The placeholders are replaced in place, so each block keeps its item count and
            // order.
            foreach (var block in blocks)
            {
                for (var i = 0; i < block.ScheduleItems.Count; i++)
                {
                    var sch_item = block.ScheduleItems[i];
                    var search = CreateSearchInfo(sch_item);
                    if (search == null)
                    {
                        continue;
                    }

                    // Every non-null search built here was added to to_search by the overload that
                    // takes the block list, so this indexer lookup finds it.
                    var found = to_search[search];
                    // SchItem stays null when no database row matched. The placeholder then stays,
                    // carrying the warning as its comment.
                    if (found.SchItem == null)
                    {
                        var message = string.Format("There is no item with {0}", search.ToString());
                        UserLog.LogWarning("No item", message);
                        sch_item.MediaItem.Description.Comment = message;
                    }
                    else
                    {
                        // The found item is shared by every schedule position with the same ID
                        // number, so each position gets its own clone, which then takes over the
                        // position id and in-block id of the placeholder it replaces.
                        block.ScheduleItems[i] = (IScheduleItem)((ICloneable)found.SchItem).Clone();
                        // The SchedulePositionId is copied across because later schedule edits are
                        // addressed by that position.
                        block.ScheduleItems[i].SetStringByXpath("ScheduleOnly/Integration/SchedulePositionId",
                            sch_item.GetStringByXpath("ScheduleOnly/Integration/SchedulePositionId"));
                        block.ScheduleItems[i].InBlockId = sch_item.InBlockId;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Fills each search entry with a schedule item built from a matching database row. It
        /// makes one query per partition inside a single database context, and it returns true.
        /// </summary>
        private bool SearchInMdb(Dictionary<DbItemSearch, DbItemSearch> to_search)
        {
            // The context is disposed when the block ends, after every row has been converted, so
            // the conversion must happen inside it.
            using (var context = (DBEntities)MDBApi.Context)
            {
                var converter = new DbConverterPh(SchTypeFactory);
                // Keys are grouped by partition because the same ID number can exist in several
                // partitions.
                foreach (var one_part in to_search.GroupBy(x => x.Key.Part))
                {
                    // One Contains filter per partition holds every ID number for that partition.
                    var id_numbers = one_part.Select(x => x.Key.IdNumber).ToList();
                    var ph_items = DBHelpers.GetAvailablePhItems(context,
                        ph => id_numbers.Contains(ph.ID_Number) && ph.Type == (int)one_part.Key);

                    foreach (var ph in ph_items)
                    {
                        var search = DbItemSearch.CreateWithPart((PartitionEnum)ph.Type, ph.ID_Number);
                        DbItemSearch found;
                        // Each row is turned into a key from its type and ID number and looked up.
                        // A row that does not map back to a search entry is logged.
                        to_search.TryGetValue(search, out found);
                        if (found == null)
                        {
                            UserLog.LogWarning("Identity not found", string.Format("Can`t find identity {0} in search dictionary", search.ToString()));
                        }
                        else if (found.SchItem != null)
                        {
                            // When two rows share an ID number, the first converted row is kept
                            // and this warning is written into its comment.
                            var message = string.Format("More than one item found with ID_Number:{0}. Id:{1}", ph.ID_Number, ph.id);
                            UserLog.LogWarning("ID_Number duplication", message);
                            found.SchItem.MediaItem.Description.Comment = message;
                        }
                        else
                        {
                            // Only the first row for each key is converted, and the factory builds
                            // the schedule item from it.
                            var db_item = converter.CreateDataBaseItem(ph, context);
                            found.SchItem = SchTypeFactory.CreateScheduleItemFromDataBase(db_item);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Collects the unique search keys from every block's items, each key mapped to itself.
        /// SearchInMdb fills the keys, and PlaceRealItemsInBlocks then reads them by lookup.
        /// </summary>
        private static Dictionary<DbItemSearch, DbItemSearch> CreateSearchInfo(List<IMediaBlock> blocks)
        {
            var result = new Dictionary<DbItemSearch, DbItemSearch>();
            foreach (var block in blocks)
            {
                foreach (var sch_item in block.ScheduleItems)
                {
                    var search = CreateSearchInfo(sch_item);
                    // Duplicate ID numbers are searched only once; the runtime stored is that of
                    // the first occurrence.
                    if (search != null && !result.ContainsKey(search))
                    {
                        // PlanRuntime is recorded from the first placeholder with each key.
                        search.Runtime = sch_item.MediaItem.MediaInfo.PlanRuntime;
                        result.Add(search, search);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the station schedule for a time range as media blocks. It fetches the schedule,
        /// builds blocks from every returned day, drops blocks outside [from, to], and swaps in
        /// real database items. A failed fetch throws from the private GetSchedule.
        /// </summary>
        public override IMediaScheduleIntervalInfo GetSchedule(string station_id, DateTime from, DateTime to, string postfix)
        {
            // This constructor keeps from and to, which GetSchedule sends as hour-truncated times.
            var schedule_request = new ScheduleRequest(station_id, from, to, this);
            GetSchedule(schedule_request);

            var blocks = GSMediaBlocks(schedule_request, postfix);
            // extra days at end and start of perion
            blocks.RemoveAll(block => !block.IsIntersect(from, to));

            // The result of the matching is ignored; unmatched items keep their placeholder with a
            // warning comment.
            PlaceRealItemsInBlocks(blocks);

            // The interval reports the requested range, not the times of the blocks it holds.
            return schedule_request.ConvertTo(blocks);
        }

        /// <summary>
        /// external_time - не start_time, а время запуска элемента заданного external_id.
        /// </summary>
        /// <param name="station_id"></param>
        /// <param name="schedule_pos"></param>
        /// <param name="air_time"></param>
        /// <param name="air_runtime"></param>
        public override void ReconcileItem(string station_id, string schedule_pos, DateTime air_time, TimeSpan air_runtime)
        {
            // schedule_pos has the form "datetime|guid". The date picks the day and the guid picks
            // the event. An event guid that is not found throws, and nothing is sent.
            var schedule_request = new ScheduleRequest(station_id, schedule_pos, this);
            var schedule_day = RequestDay(schedule_request);

            var event_to_change = schedule_day.Items.OfType<GSScheduleDayEvent>().FirstOrDefault(day_event => day_event.Guid == schedule_request.Guid);
            if (event_to_change == null)
            {
                throw new Exception("Can not reconcile item in schedule");
            }

            // The air date, time and duration overwrite the matching event by guid, and the whole
            // day is sent back for reconciliation.
            event_to_change.AirDate = XmlConvert.ToString(air_time.Date, "yyyy-MM-dd");
            // Times are written in fixed XML formats: the date as yyyy-MM-dd and the time as
            // HH:mm:ss.
            event_to_change.AirTime = XmlConvert.ToString(air_time, "HH:mm:ss");
            // The duration is written as total seconds, so 90.5 seconds becomes "90.5".
            event_to_change.Duration = XmlConvert.ToString(air_runtime.TotalSeconds);

            ImportSchedule(schedule_request);
        }

        private int GetGSelectoPartitionByMdb(string station_id, PartitionEnum mdb_part)
        {
            var partitions = GetStationPartitions(station_id);
            // Single throws unless exactly one external partition maps to this local partition.
            var foundPair = partitions.Single(x => x.Value == mdb_part);
            // The key is the external partition id, 0 or 1, that FindByMediaId switches on.
            return foundPair.Key;
        }

        /// <summary>
        /// История не изменяется.
        /// Если работать будем с историей, то здесь есть над чем еще подумать. Например идолжны быть
        /// неодкльнированные. интересны только последние, то вставляя вещь здесь у нас может быть после вставки расхождения
        /// 
        /// проблема с момнтом времени (не со временем). До того как в сборку, после. Плохо проверять отдельно эти параметры
        /// History Id не меняем. Проблемы с тем, что его недавно добавили и он не перерассчитывается в реальном времени. А не будет перерассчитан, не будет известно, кого добавили и можно создать блок в неопределенном состоянии.
        /// Неопределенность к тому моменту потеряна.
        /// </summary>
        /// <param name="station_id"></param>
        /// <param name="schedule_pos"></param>
        /// <param name="before_or_after"></param>
        /// <param name="id_number"></param>
        /// <param name="partition"></param>
        /// <returns>history_id созданного элемента</returns>
        public override string AddScheduleItem(string station_id, string schedule_pos, bool before_or_after, string id_number, PartitionEnum partition)
        {
            // Finds the reference event by guid, looks up the item in the service by media id, and
            // wraps it in a new event that takes its entry id and type from the item. The event is
            // inserted before or after the reference and the whole day is sent back. The day is
            // then re-read to find the new event's history id. Missing events or items throw
            // before anything is sent.
            var schedule_request = new ScheduleRequest(station_id, schedule_pos, this);
            var schedule_day = RequestDay(schedule_request);
            var pos = Array.FindIndex(schedule_day.Items, o =>
                {
                    var day_event = o as GSScheduleDayEvent;
                    if (day_event == null)
                    {
                        return false;
                    }
                    if (day_event.Guid != schedule_request.Guid)
                    {
                        return false;
                    }
                    return true;
                });
            if (pos == -1)
            {
                throw new Exception("Can not find item in schedule");
            }

            var item = FindByMediaId(station_id, id_number, partition);
            if (item == null)
            {
                throw new Exception("Can not find item by media id");
            }

            // The new event has no guid or history id of its own. CreateNewHistoryId reads them
            // back by position after the import.
            var pe = new GSScheduleDayEventProgramElement { Item = item };
            var new_element = new GSScheduleDayEvent { EntryID = item.InternalID.ToString(), Item = pe, EntryType = item.EntryType };
            var schedule_items = schedule_day.Items.ToList();
            if (before_or_after)
            {
                // Inserting at pos puts the element before the reference event; pos + 1 puts it
                // after.
                schedule_items.Insert(pos, new_element);
            }
            else
            {
                schedule_items.Insert(pos + 1, new_element);
            }

            // The new array replaces the day's items inside schedule_request.Schedule, which
            // ImportSchedule serializes.
            schedule_day.Items = schedule_items.ToArray();

            ImportSchedule(schedule_request);
            // This needs a second fetch, because the history id exists only after the service has
            // accepted the changed schedule.
            return CreateNewHistoryId(schedule_request, before_or_after);
        }

        /// <summary>
        /// Невозможно заменить вещь в блоке. Заменить ее можно только в расписании
        /// </summary>
        /// <param name="station_id"></param>
        /// <param name="schedule_pos"></param>
        /// <param name="id_number"></param>
        /// <param name="partition"></param>
        public override void ChangeScheduleItem(string station_id, string schedule_pos, string id_number, PartitionEnum partition)
        {
            // Replaces the item of the event with the given guid, keeping its position in the day.
            // Only program element events can be changed. Other kinds throw NotSupportedException,
            // and nothing is sent to the service.
            var schedule_request = new ScheduleRequest(station_id, schedule_pos, this);
            var schedule_day = RequestDay(schedule_request);
            var event_to_change =
                schedule_day.Items.OfType<GSScheduleDayEvent>().FirstOrDefault(d_event => d_event.Guid == schedule_request.Guid);
            if (event_to_change == null)
            {
                throw new Exception("Can not find item in schedule");
            }

            var pe = event_to_change.Item as GSScheduleDayEventProgramElement;
            if (pe == null)
            {
                // О том что получилось продумать можно в момент создания блока.
                throw new NotSupportedException(event_to_change.Item.ToString());
            }

            var item = FindByMediaId(station_id, id_number, partition);
            if (item == null)
            {
                throw new Exception("Can not find item by media id");
            }

            // Entry id and item are changed together, so the event points at the new item's
            // internal id.
            event_to_change.EntryID = item.InternalID.ToString();
            pe.Item = item;

            ImportSchedule(schedule_request);
        }

        /// <summary>
        /// Removes the event with the given guid and sends the day back. When nothing matches, the
        /// unchanged day is still imported.
        /// </summary>
        public override void DeleteScheduleItem(string station_id, string schedule_pos)
        {
            var schedule_request = new ScheduleRequest(station_id, schedule_pos, this);
            var schedule_day = RequestDay(schedule_request);
            // The list copy is needed because the day's items are an array, which cannot shrink.
            var schedule_items = schedule_day.Items.ToList();
            // Every event with the guid is removed, and the rest of the day is sent back
            // unchanged.
            schedule_items.RemoveAll(o =>
                {
                    var d_event = o as GSScheduleDayEvent;
                    if (d_event == null)
                    {
                        return false;
                    }
                    if (d_event.Guid != schedule_request.Guid)
                    {
                        return false;
                    }
                    return true;
                });
            schedule_day.Items = schedule_items.ToArray();
            ImportSchedule(schedule_request);
        }

        /// <summary>
        /// Provides selectable values only for CategoryGroup. Song and link categories are gathered
        /// into one list, with true passed to both fill methods. Other fields return null. A
        /// failure in either request returns an empty list.
        /// </summary>
        public override IEnumerable<object> GetAvailableValues(string station_id, FieldDescription field)
        {
            if (field.UID == "CategoryGroup")
            {
                var id = Int32.Parse(station_id);
                var response = _gsService.GetSpecificPolicy(id, 7);
                GSelector res;
                if (!TryConvertResponse(response, "GetSpecificPolicy", out res))
                {
                    return new List<FieldValueWithTitle>(0);
                }


                var list = new List<FieldValueWithTitle>();
                res.SongCategories(list, true);


                // The second policy response overwrites res, and its categories are appended after
                // the songs.
                response = _gsService.GetSpecificPolicy(id, 12);
                if (!TryConvertResponse(response, "GetSpecificPolicy", out res))
                {
                    return new List<FieldValueWithTitle>(0);
                }
                res.LinkCategories(list, true);

                return list;
            }

            // null, not an empty list, signals a field that has no value list.
            return null;
        }
        /// <summary>
        /// Asks the service for candidate items in a category group, described by the first
        /// CategoryGroup filter value in the form "entrytype|uid". It returns null when there is no
        /// such filter, when the value spans both songs and links, or when the response cannot be
        /// used. Results carry only the external ids.
        /// </summary>
        public override IEnumerable<MediaItemInfo> GetVariants(string station_id, string schedule_pos, DateTime datetime, int max_count, List<FieldOperation> filter, string postfix)
        {
            ScheduleRequest sch_request;
            int test_engine;
            int consider;

            // entry_type_id is set through FindItemType's out parameter whenever that method is
            // reached, so the initial 1 is used only for the null return.
            var field_value = FindCategoryGroup(filter);
            string category;
            int entry_type_id = 1;
            if (field_value == null || !FindItemType(field_value, out category, out entry_type_id))
            {
                return null;
            }

            // Without a schedule position, the given datetime is used and the request has no date
            // of its own.
            if (string.IsNullOrEmpty(schedule_pos))
            {
                sch_request = new ScheduleRequest(station_id, this);
                test_engine = 1;
                consider = 0;
            }
            else
            {
                sch_request = new ScheduleRequest(station_id, schedule_pos, this);
                // With a schedule position, the search time comes from the position's date part,
                // not from the passed datetime.
                datetime = sch_request.From;
                test_engine = 2;
                // Entry type 1 widens the consideration count to 10; other types take 1. Without a
                // position the test engine mode is 1 and consider is 0.
                consider = entry_type_id == 1 ? 10 : 1;
            }
            // BuildXMLRequest truncates to the hour, so 10:47:30 is sent as 10:00:00.
            var date_time_request = ScheduleRequest.BuildXMLRequest(datetime);

            // The literal 1 and the consider, max_count, test engine and entry type values are
            // passed through unchanged.
            var response = _gsService.GetConsiderationElements(sch_request.StationId,
                1, category,
                date_time_request, consider, max_count, test_engine, entry_type_id);
            GSTestResults test_results;

            if (!TryGetGSTestEngineResult(response, "GetConsiderationElements", out test_results))
            {
                return null;
            }

            // A valid result with no TestResult array returns null. An array without items returns
            // an empty list.
            if (test_results.TestResult == null)
            {
                return null;
            }

            // Entries whose Item does not implement IGSItem are skipped.
            var result = new List<MediaItemInfo>();
            foreach (var test_result in test_results.TestResult)
            {
                var element = test_result.Item as IGSItem;
                if (element != null)
                {
                    result.Add(new MediaItemInfo(element.ExternaID));
                }
            }

            return result;
        }

        /// <summary>
        /// Same pattern as TryConvertResponse, for schedule documents. An error status is logged
        /// with only its ToString, without the method name or the response.
        /// </summary>
        private bool TryGetGSSchedule(string response, string method, out GSSchedule gs)
        {
            var res = response;

            if (res.TryDeserialize(out gs))
            {
                if (gs.IsValid)
                {
                    return true;
                }
                gs = null;
                return false;
            }

            OperationStatus op_status;
            if (!res.TryDeserialize(out op_status))
            {
                // Protocol break
                throw new ProtocolNotFoundException(method, res);
            }

            UserLog.Write(LogLevelEnum.Error, op_status.ToString(), "TryGetGSSchedule");
            return false;
        }

        /// <summary>
        /// Same pattern again, for test engine results, which GetVariants reads.
        /// </summary>
        private bool TryGetGSTestEngineResult(string response, string method, out GSTestResults gs)
        {
            var res = response;

            if (res.TryDeserialize(out gs))
            {
                if (gs.IsValid)
                {
                    return true;
                }
                gs = null;
                return false;
            }

            OperationStatus op_status;
            if (!res.TryDeserialize(out op_status))
            {
                // Protocol break
                throw new ProtocolNotFoundException(method, res);
            }

            UserLog.Write(LogLevelEnum.Error, op_status.ToString(), "TryGetGSTestEngineResult");
            return false;
        }

        /// <summary>
        /// Holds one schedule request: the station id as a string, a time range or a single date
        /// with an event guid, the schedule fetched for it, and the station's breaks loaded on
        /// demand. With a position, From and the end are the same moment.
        /// </summary>
        private class ScheduleRequest
        {
            private GSelectorAdapter _adapter;
            private readonly string _stationID;
            private readonly DateTime _to;
            /// <summary>
            /// Filled on the first StationBreaks access. Before that it is null.
            /// </summary>
            private Dictionary<string, Break> _stationBreaks;

            public DateTime From { get; private set; }
            public GSSchedule Schedule { get; set; }

            /// <summary>
            /// The string is parsed on every access. A non-numeric id throws here instead of in the
            /// constructor.
            /// </summary>
            public int StationId
            {
                get { return Int32.Parse(_stationID); }
            }

            public string DateTimeFrom
            {
                get { return BuildXMLRequest(From); }
            }

            public string DateTimeTo
            {
                get { return BuildXMLRequest(_to); }
            }

            public Dictionary<string, Break> StationBreaks
            {
                get
                {
                    // Breaks are fetched on first use and cached for the life of this request.
                    if (_stationBreaks == null)
                    {
                        _stationBreaks = _adapter.GetStationBreaks(_stationID);
                    }
                    return _stationBreaks;
                }
            }

            /// <summary>
            /// Returns null for an unknown break id instead of throwing.
            /// </summary>
            public Break GetStationBreak(string internal_id)
            {
                Break result;
                if (!StationBreaks.TryGetValue(internal_id, out result))
                {
                    return null;
                }

                return result;
            }

            // for reconcile
            public string Guid { get; private set; }

            /// <summary>
            /// From, the end and Guid keep their defaults here. GetVariants uses this form without
            /// a position and passes its own datetime.
            /// </summary>
            public ScheduleRequest(string station_id, GSelectorAdapter adapter)
            {
                _adapter = adapter;
                _stationID = station_id;
            }

            public ScheduleRequest(string station_id, DateTime start, DateTime end, GSelectorAdapter adapter)
                : this(station_id, adapter)
            {
                From = start;
                _to = end;
            }

            public ScheduleRequest(string station_id, string schedule_pos, GSelectorAdapter adapter)
                : this(station_id, adapter)
            {
                // schedule_pos has the form "datetime|guid"; a value without the separator makes
                // parts[1] throw.
                var parts = schedule_pos.Split(SEPARATOR);
                // DateTime.Parse uses the current culture, so the date text must match the culture
                // it was written in.
                From = DateTime.Parse(parts[0]);
                _to = From;
                Guid = parts[1];
            }

            /// <summary>
            /// Wraps the blocks in an interval with the station id as schedule id and the request
            /// range as its dates. Id is left empty.
            /// </summary>
            public IMediaScheduleIntervalInfo ConvertTo(IEnumerable<IMediaBlock> blocks)
            {
                var result = new MediaScheduleIntervalInfoImpl
                {
                    Id = String.Empty,
                    BeginDate = From,
                    EndDate = _to,
                    ScheduleId = _stationID,
                    Blocks = blocks
                };
                return result;
            }

            /// <summary>
            /// Returns null before a schedule has been fetched. It also returns null when no
            /// fetched day has From's date, and RequestDay turns that into an exception.
            /// </summary>
            public GSScheduleDay ScheduleDay
            {
                get
                {
                    if (Schedule == null)
                    {
                        return null;
                    }

                    // A request covers one day; the first schedule day matching From's date is
                    // used.
                    var day = Schedule.Items.OfType<GSScheduleDay>().FirstOrDefault(schedule_day => schedule_day.ScheduledDate.Date == From.Date);
                    return day;
                }
            }

            public static string BuildXMLRequest(DateTime time_request)
            {
                // Minutes and seconds are dropped, since the service is queried by hour. Example:
                // 10:47:30 becomes 10:00:00 of the same day.
                time_request = time_request.Date.AddHours(time_request.Hour);
                // Unspecified mode writes the time without a time zone suffix.
                var step = XmlConvert.ToString(time_request, XmlDateTimeSerializationMode.Unspecified);
                return step;
            }
        }

        /// <summary>
        /// Passed from GSMediaBlocks to CreateScheduleItem. Postfix is appended to created ID
        /// numbers, and the partitions default to the ones used when the station maps none.
        /// </summary>
        private class ItemCreateInfo
        {
            public string Postfix;
            public PartitionEnum SongPart = PartitionEnum.MT_MUSIC;
            public PartitionEnum LinkPart = PartitionEnum.MT_JINGLES;
        }

        /// <summary>
        /// Builds one schedule item from a day event, according to its entry type, and sets the
        /// item's local partition for links, songs and spots. Control and voice track items keep
        /// the partition they were created with. When a known type fails, an info placeholder
        /// carrying the error text takes its place. Unknown types return null.
        /// </summary>
        private IScheduleItem CreateScheduleItem(ItemCreateInfo create_info, GSScheduleDayEvent day_event)
        {
            IScheduleItem result;
            string error_text = null;
            switch (day_event.EntryType)
            {
                // SpecificLink below uses the same partition, so both link kinds land in the
                // station's link partition.
                case GSScheduleDayEventEntryType.Link:
                    result = CreateFromGsItem<Link>(day_event, out error_text);
                    if (result != null)
                    {
                        result.DataBaseItem.PartitionType = (int) create_info.LinkPart;
                    }
                    break;
                case GSScheduleDayEventEntryType.Song:
                    result = CreateFromGsItem<Song>(day_event, out error_text);
                    if (result != null)
                    {
                        result.DataBaseItem.PartitionType = (int) create_info.SongPart; // RECORDINGS;
                    }
                    break;
                case GSScheduleDayEventEntryType.Spot:
                    result = CreateFromSpot(day_event);
                    if (result != null)
                    {
                        // Spots are stored in the commercials partition whatever the station
                        // partitions are.
                        result.DataBaseItem.PartitionType = (int) PartitionEnum.MT_COMMERCIALS; 
                    }
                    break;
                case GSScheduleDayEventEntryType.SpecificLink:
                    result = CreateFromSpecificLink(day_event, out error_text);
                    if (result != null)
                    {
                        result.DataBaseItem.PartitionType = (int) create_info.LinkPart;
                    }
                    break;

                case GSScheduleDayEventEntryType.Break:
                case GSScheduleDayEventEntryType.Spotset:
                    // Break and Spotset entries open blocks in the block builder and add no item
                    // of their own.
                    return null;

                // Controls and voice tracks become info items with their titles and no ID number.
                case GSScheduleDayEventEntryType.Control:
                    result = CreateFromControl(day_event);
                    break;

                case GSScheduleDayEventEntryType.VoiceTrack:
                    result = CreateFromVoiceTrack(day_event);
                    break;

                default:
                    DebugLog.Write(LogLevelEnum.Warning, "Unknown item type:" + day_event.EntryType, "CreateScheduleItem");
                    return null;
            }

            // A placeholder from the else branch below gets no postfix, because this branch is the
            // one that appends it.
            if (result != null)
            {
                if (!String.IsNullOrEmpty(create_info.Postfix))
                {
                    // The postfix is appended to the ID number of every created item. Placeholders
                    // built after a failure below are not touched.
                    result.MediaItem.MediaInfo.ID_Number += create_info.Postfix;
                }

                // The log records the entry type, the position id, the final ID number including
                // the postfix, and the title.
                DebugLog.WriteInfo("Item created", "Schedule item created by {0}, HistoryId={1}, Id_Number={2}, Title={3} ",
                    day_event.EntryType.ToString(), result.GetStringByXpath("ScheduleOnly/Integration/SchedulePositionId"), result.MediaItem.MediaInfo.ID_Number,
                    result.MediaItem.Description.Title);
            }
            else
            {
                // Some failures leave error_text null, such as a type mismatch or a missing
                // control. A generic message naming the entry type is used then.
                if (String.IsNullOrEmpty(error_text))
                {
                    error_text = String.Format("Can not create item for type {0}", day_event.EntryType.ToString());
                }
                DebugLog.WriteWarning("Can not create item", "Error: {0}, HistoryId={1}", error_text, day_event.HistoryId);
                
                // An item that cannot be created is replaced by an info placeholder holding the
                // error text, so the position is kept in the block.
                result = CreateScheduleInfo(error_text, String.Empty, day_event.HistoryId);
            }
            return result;
        }

        /// <summary>
        /// Builds an info item from a program element that holds a T. The title name becomes the
        /// title and the media id becomes the ID number. The history id and runtime come from the
        /// event. An unscheduled event without an element gets an error text with its category
        /// group.
        /// </summary>
        private IScheduleItem CreateFromGsItem<T>(GSScheduleDayEvent day_event, out string error_text) where T : IGSItem
        {
            error_text = null;
            var event_element = day_event.Item as GSScheduleDayEventProgramElement;
            if (event_element == null)
            {
                if (day_event.Status == GSScheduleDayEventStatus.Unscheduled)
                {
                    error_text = String.Format("Unscheduled {0}: {1}", day_event.EntryType, day_event.UnscheduledCategoryGroup);
                }
                return null;
            }
            // A program element holding another item type returns null with no error text.
            if (!(event_element.Item is T))
            {
                return null;
            }
            var item = (T)event_element.Item;
            var item_name = item.TitleName;
            // The media id becomes the ID number that PlaceRealItemsInBlocks later searches in the
            // database.
            var result = CreateScheduleInfo(item_name, item.MediaID, day_event.HistoryId, day_event.RunTime);
            if (result == null)
            {
                error_text = String.Format("Can not create {0}: {1}, MediaID: {2}", day_event.EntryType, item_name, item.MediaID);
            }
            return result;
        }

        /// <summary>
        /// A specific link is read exactly like a link. Only the entry type that routes here
        /// differs.
        /// </summary>
        private IScheduleItem CreateFromSpecificLink(GSScheduleDayEvent day_event, out string error_text)
        {
            error_text = null;
            var result = CreateFromGsItem<Link>(day_event, out error_text);
            return result;
        }

        /// <summary>
        /// Only a voice track payload is accepted. Its title becomes the item title, with no ID
        /// number.
        /// </summary>
        private IScheduleItem CreateFromVoiceTrack(GSScheduleDayEvent day_event)
        {
            var voice_track = day_event.Item as GSScheduleDayEventVoiceTrack;
            if (voice_track == null)
            {
                return null;
            }

            var result = CreateScheduleInfo(voice_track.Title, null, day_event.HistoryId, day_event.RunTime);
            return result;
        }

        /// <summary>
        /// Takes the title from a Control payload and gives null for any other payload.
        /// </summary>
        private IScheduleItem CreateFromControl(GSScheduleDayEvent day_event)
        {
            var control = day_event.Item as Control;
            if (control == null) 
                return null;

            var result = CreateScheduleInfo(control.Title, null, day_event.HistoryId, day_event.RunTime);

            return result;
        }

        /// <summary>
        /// Accepts a Break inside a program element and builds an info item titled by the break,
        /// with no ID number.
        /// </summary>
        private IScheduleItem CreateFromBreak(GSScheduleDayEvent day_event)
        {
            // complicated stuff. idnumber must not be null
            var entry_event = day_event.Item as GSScheduleDayEventProgramElement;
            if (entry_event == null)
            {
                return null;
            }

            var break_entry = entry_event.Item as Break;
            if (break_entry == null)
            {
                return null;
            }


            var result = CreateScheduleInfo(break_entry.Title, null, day_event.HistoryId, day_event.RunTime);
            return result;
        }

        /// <summary>
        /// Builds an info item from a spot. The spot's ID becomes the ID number, and the spot data
        /// goes into the comment.
        /// </summary>
        private IScheduleItem CreateFromSpot(GSScheduleDayEvent day_event)
        {
            var spot = day_event.Item as Spot;
            if (spot == null)
            {
                return null;
            }
            // An empty spot ID becomes null, so the item has no ID number and CreateSearchInfo
            // skips it.
            var id = String.IsNullOrEmpty(spot.ID) ? null : spot.ID;
            var item_name = spot.Title;
            var result = CreateScheduleInfo(item_name, id, day_event.HistoryId, day_event.RunTime);
            // This dereferences result without a null check, so it relies on CreateScheduleInfo
            // returning an item for spots.
            result.MediaItem.Description.Comment = "Spot date:\n" + spot.Data;
            return result;
        }

        /// <summary>
        /// Builds an info item titled by entry type and marker type, for example "ExactTimeMarker -
        /// &lt;type&gt;", with no ID number.
        /// </summary>
        private IScheduleItem CreateFromTimeMarker(GSScheduleDayEvent day_event)
        {
            var marker = day_event.Item as GSScheduleDayEventTimeMarker;
            if (marker == null)
            {
                return null;
            }
            // The title is built from the enum's ToString and the marker's Type.
            var item_name = String.Format("{0} - {1}", day_event.EntryType, marker.Type);
            var result = CreateScheduleInfo(item_name, null, day_event.HistoryId, day_event.RunTime);
            return result;
        }

        /// <summary>
        /// Takes the first filter named CategoryGroup and returns the first element of its argument
        /// as an IFieldValue. It returns null when there is no such filter, when the argument is
        /// not an IEnumerable&lt;object&gt;, or when the element is not an IFieldValue.
        /// </summary>
        private static IFieldValue FindCategoryGroup(List<FieldOperation> filter)
        {
            var gr_filter = filter.FirstOrDefault(operation => operation.FieldName == "CategoryGroup");
            if (gr_filter == null)
            {
                return null;
            }

            // The argument is a list of values; only its first element is used.
            var ie = gr_filter.Argument as IEnumerable<object>;
            if (ie == null)
            {
                return null;
            }
            return ie.FirstOrDefault() as IFieldValue;
        }

        /// <summary>
        /// Example: "1|abc" gives entry type 1 and uid "abc", and returns true.
        /// </summary>
        private static bool FindItemType(IFieldValue field_value, out string gr_uid, out int entry_type_id)
        {
            gr_uid = field_value.Value.ToString();
            // The category group value is "entrytype|uid". A non-numeric first part means the
            // value spans both songs and links, and no variants are returned.
            var parts = gr_uid.Split(SEPARATOR);
            if (!int.TryParse(parts[0], out entry_type_id))
            {
                // string contains things for both song and link
                return false;
            }
            // A numeric value with no separator, such as "1", has no second part, and indexing it
            // throws IndexOutOfRangeException.
            gr_uid = parts[1];
            return true;
        }

        /// <summary>
        /// Здесь гарантируется, что герберы существуют. еще не считаны, но существуют
        /// можем гарантированно получить от них данные. 
        /// </summary>
        /// <param name="request"></param>
        /// <param name="before"></param>
        /// <returns></returns>
        private string CreateNewHistoryId(ScheduleRequest request, bool before)
        {
            // Re-reads the day and returns the history id of the event next to the reference
            // event. It looks at the following event for an insert after, and at the preceding
            // one, by walking the events in reverse, for an insert before. Example: with N
            // inserted before R in A, N, R, the reversed order R, N, A gives N.
            var schedule_day = RequestDay(request);
            var temp = schedule_day.Items.OfType<GSScheduleDayEvent>();
            if (before)
            {
                temp = temp.Reverse();
            }

            // if null, it's break, we can not find it in events with guid
            var event_to_change = temp.SkipWhile(gs => gs.Guid != request.Guid).Skip(1).FirstOrDefault();
            // No event after the reference in the chosen direction throws, because the insert
            // could not be confirmed.
            if (event_to_change == null)
            {
                throw new Exception("Can not find item in schedule");
            }
            return event_to_change.HistoryId;
        }

        /// <summary>
        /// Looks up an item in the service by media id, within the external partition mapped to the
        /// given local partition. A partition other than 0 or 1 throws ArgumentException. Unusable
        /// responses return null, and so does an empty result, which is logged as an error.
        /// </summary>
        private IGSItem FindByMediaId(string station, string id_number, PartitionEnum partition)
        {
            var type = GetGSelectoPartitionByMdb(station, partition);
            GSelector gs;

            string res;
            // GetGSelectoPartitionByMdb throws unless exactly one external partition maps to the
            // local one.
            switch (type)
            {
                case SONG_PARTITION_ID:
                    res = _gsService.FindStationSongByMediaID(Int32.Parse(station), id_number);
                    if (!TryConvertResponse(res, "FindStationSongByMediaID", out gs))
                    {
                        return null;
                    }
                    break;
                case LINKS_PARTITION_ID:
                    res = _gsService.FindStationLinkByMediaID(Int32.Parse(station), id_number);
                    if (!TryConvertResponse(res, "FindStationLinkByMediaID", out gs))
                    {
                        return null;
                    }
                    break;
                default:
                    throw new ArgumentException("Wrong partition:" + partition);
            }

            // When several items share the media id, the first one returned is used.
            var item = gs.CastItems<IGSItem>().FirstOrDefault();
            if (item != null)
            {
                return item;
            }

            // The text picks "Song" only for PartitionEnum.MT_UNDEFINED, otherwise "Link".
            var message = String.Format("No {1} item with MediaId={0}", id_number, partition == PartitionEnum.MT_UNDEFINED ? "Song" : "Link");
            UserLog.Write(LogLevelEnum.Error, message, "FindByMediaId");
            Debug.Fail(message);
            return null;
        }

        /// <summary>
        /// Fetches the schedule for the request range and stores it on the request. The boundaries
        /// are sent truncated to the hour. Any unusable response throws, so callers never see a
        /// request without a schedule.
        /// </summary>
        private void GetSchedule(ScheduleRequest schedule_request)
        {
            const int BY_STATION_AND_DATETIME = 1;
            const bool NO_CUSTOM_FIELDS = false;
            const bool NO_GLOBAL_RANDOM_INFO = false;
            // The constant names state what is requested: the schedule by station and datetime,
            // with no custom fields and no global random info.
            var res_schedule = _gsService.GetStationSchedule(schedule_request.StationId, BY_STATION_AND_DATETIME,
                schedule_request.DateTimeFrom, schedule_request.DateTimeTo, NO_CUSTOM_FIELDS, NO_GLOBAL_RANDOM_INFO);
            GSSchedule gs;
            if (!TryGetGSSchedule(res_schedule, "GetStationSchedule", out gs))
            {
                throw new Exception("Can not serialize schedule");
            }

            // The stored schedule is the one later edited in place and serialized by
            // ImportSchedule.
            schedule_request.Schedule = gs;
        }

        private GSScheduleDay RequestDay(ScheduleRequest schedule_request)
        {
            // Each edit re-reads the schedule from the service, so it works on current data. The
            // edited copy is then sent back by ImportSchedule.
            GetSchedule(schedule_request);
            // The day must match From's date. Otherwise the edit throws before anything is sent.
            var schedule_day = schedule_request.ScheduleDay;
            if (schedule_day == null)
            {
                throw new Exception("Can not find day in schedule");
            }
            return schedule_day;
        }

        /// <summary>
        /// Serializes the request's whole fetched schedule, including the edited day, and sends it
        /// for reconciliation. It throws when the response is not a success status or cannot be
        /// read.
        /// </summary>
        private void ImportSchedule(ScheduleRequest schedule_request)
        {
            // The schedule is serialized from the in-memory copy, so edits made to the day's items
            // are included.
            var schedule = schedule_request.Schedule.Serialize();
            const bool NO_CUSTOM_FIELDS = false;
            const bool NO_FIXED_TIMES = false;
            const bool NO_TIME_ANCHORS = false;
            // GS_SCH_ID and the three false flags are sent with every schedule import.
            var import_schedule = _gsService.ImportStationScheduleForReconciliation(schedule_request.StationId, GS_SCH_ID, schedule,
                NO_CUSTOM_FIELDS, NO_FIXED_TIMES, NO_TIME_ANCHORS);
            var result = ProcessResult("ImportStationScheduleForReconciliation", import_schedule, schedule_request.StationId);
            if (!result)
            {
                throw new Exception("Can not import schedule");
            }
        }
    }
}
