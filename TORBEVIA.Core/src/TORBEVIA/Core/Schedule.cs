/*
 * Builds the application's settings object from a hierarchical settings container. It gathers a
 * connection string, named schedule folders, an integration category name, an audio rate, storage
 * directories and database storages. The constructor is private, and CreateD2Settings is the one
 * caller in this code; it reads each part into the new object in a fixed order. Schedule paths
 * have a leading root placeholder replaced by the application root and always end in a backslash.
 * GetStorage picks a database storage by archive code, partition and category, and falls back to
 * the directory marked active.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using D23API;
using CommonAttributes.PropertyEditor;
using System.Runtime.Serialization;
using System.Collections.Generic;
using TORBEVIA.Core.EmailSender;
using System.Linq;

namespace TORBEVIA.Core
{

    /// <summary>
    /// The Tab and GroupForTab attributes define one tab and one group, and each PropertyItem below
    /// joins that group through GroupForItem.
    /// </summary>
    [Tab("AllProp", typeof(TORBEVIA.Core.Properties.Resources))]
    [GroupForTab("GroupProp", typeof(TORBEVIA.Core.Properties.Resources), "AllProp")]
    [System.Runtime.Serialization.DataContractAttribute]
    public class D2Settings
    {
        public const string D2_DEFUALT_SCHEDULE_KEY = "Default";

        public const string LocalizedName = "Общие настройки D2";

        /// <summary>
        /// Folder under the application root that is always added as a storage directory.
        /// </summary>
        const string DefaultFolder = @"SND";

        public const string D2Setting = @"D2Settings";

        const string DefaultPlaylist = @"PLAYLIST";

        public const string ShParBranchConnStr = "CON_STR";

        /// <summary>
        /// Each XPath format takes the settings root name D2Setting, for example
        /// "D2Settings/MDB/CONNECT_STR".
        /// </summary>
        public const string XPathConnStrFormat = "{0}/MDB/CONNECT_STR";

        const string XPathSchArrFormat = "{0}/BASE_SETTINGS/SCHEDULES/sch_arr";

        public const string XPathForamtFormat = "{0}/FORMAT";

        public const string XPathLORVIROIntegrationCategoryFormat = "{0}/INTEGRATION/LORVIRO/DefaultCategory";

        const string AudioRateValueFormat = "DefFormat nSamplesPerSec";

        /// <summary>
        /// Prefix for the schedule child containers: sch0, sch1 and so on up to total minus one.
        /// </summary>
        const string Sch = "sch";

        /// <summary>
        /// Placeholder that NormalizePath replaces with the application root when a path starts
        /// with it.
        /// </summary>
        const string Root = @"{ROOT}";

        /// <summary>
        /// Registers a mail parameter reader built on this instance with the default email sender.
        /// This global registration happens before any setting has been read.
        /// </summary>
        D2Settings(ISettingsContainer root_settings_container)
        {
            D3Schedules = new ConcurrentDictionary<string, string>();
            D2GlobalSettings = root_settings_container;
            TORBEVIA.Core.EmailSender.DefaultEmailSender.SetEmailSenderParamReader(new MailSenderParamReader(this));
        }

        #region Public Properties
        [PropertyItem("ConnectionString", typeof(TORBEVIA.Core.Properties.Resources))]
        [GroupForItem("GroupProp")]
        public string ConnectionString { get; set; }

        [PropertyItem("D3Schedules", typeof(TORBEVIA.Core.Properties.Resources))]
        [GroupForItem("GroupProp")]
        public ConcurrentDictionary<string, string> D3Schedules { get; private set; }
        [PropertyItem("D2MediaStorage", typeof(TORBEVIA.Core.Properties.Resources))]
        [GroupForItem("GroupProp")]
        public TORBEVIA.Core.MediaStorages D2MediaStorage { get; private set; }

        [PropertyItem("AudioRate", typeof(TORBEVIA.Core.Properties.Resources))]
        [GroupForItem("GroupProp")]
        public uint AudioRate { get; set; }


        [PropertyItem("LorviroCategoryName", typeof(TORBEVIA.Core.Properties.Resources))]
        [GroupForItem("GroupProp")]
        public string LorviroCategoryName { get; set; }

        [GroupForItem("GroupProp")]
        [PropertyItem("DefaultRmtList", typeof(TORBEVIA.Core.Properties.Resources))]
        public ISettingsContainer DefaultRmtList { get; private set; }
        #endregion

        #region StoragesGetter
        /// <summary>
        /// Maps the flag to the integer archive code: true to 1, false to 0.
        /// </summary>
        public string GetStorage(bool archive, int partition, int? cat_id = null)
        {
            int archive_type = archive ? 1 : 0;
            return GetStorage(archive_type, partition, cat_id);
        }

        /// <summary>
        /// Gets the storage path.
        /// </summary>
        /// <param name="archive">
        /// Archive - 1, Not Archive - 0; Another versions of archive mark: Partition = 2
        /// </param>
        /// <param name="partition">
        ///  Partition root
        /// </param>
        /// <param name="cat_id">
        /// Id of LORVIRO category
        /// </param>
        /// <returns>
        /// StorageFolder
        /// </returns>
        public string GetStorage(int archive, int partition, int? cat_id = null)
        {
            // Если список пуст, скорее всего из-за отсутсвия БД. Следует использовать папку по умолчанию.
            if (D2MediaStorage.D2DbStoragesIsEmpty)
                return D2MediaStorage.ActiveStorageInfo;

            // The first pass needs an exact category match. A null cat_id matches only storages
            // whose CatId is also null, because lifted equality treats two nulls as equal.
            var result = D2MediaStorage.D2DbStorages.FirstOrDefault(
                storage =>
                storage.Archive == archive &&
                storage.Partition == partition &&
                storage.CatId == cat_id);

            if (result != null)
                return result.Path;

            // The second pass ignores the category. With archive 0, partition 1 and category 7,
            // and no storage for category 7, it returns the first storage with archive 0 and
            // partition 1 whatever its CatId. The bag's enumeration order decides which one comes
            // first.
            result = D2MediaStorage.D2DbStorages.FirstOrDefault(
                storage =>
                storage.Archive == archive &&
                storage.Partition == partition);

            if (result != null)
                return result.Path;

            // When storages exist but none matches, the active directory is returned, just as when
            // the list is empty.
            return D2MediaStorage.ActiveStorageInfo;
        }

        /// <summary>
        /// LORVIRO storage is always looked up as non-archive in partition 1.
        /// </summary>
        public string GetStorageForLorviro(int cat_id)
        {
            return GetStorage(false, 1, cat_id);
        }
        #endregion

        /// <summary>
        /// Все настройки
        /// </summary>
        [PropertyItem("D2GlobalSettings", typeof(TORBEVIA.Core.Properties.Resources))]
        [GroupForItem("GroupProp")]
        public ISettingsContainer D2GlobalSettings { get; private set; }

        /// <summary>
        /// Steps run in a fixed order. The connection string and schedules are read first, then the
        /// LORVIRO category and audio rate. The storage directories are built next, and the database
        /// storages are added afterwards. LoadStorages needs the MediaStorages object that
        /// ReadMediaStorages creates.
        /// </summary>
        public static D2Settings CreateD2Settings(string d2_root, ISettingsContainer root_node, IDebugLogStream debug_log_stream)
        {
            var ret = new D2Settings(root_node);
            ReadConnStr(ret, debug_log_stream);

            ReadSchedules(d2_root, ret, debug_log_stream);
            // A missing value gives an empty category name rather than null.
            var raw_category_name = ret.D2GlobalSettings.GetValueByXPath(string.Format(XPathLORVIROIntegrationCategoryFormat, D2Setting));
            ret.LorviroCategoryName = raw_category_name != null ? raw_category_name.ToString() : string.Empty;

            // GetOrAdd creates the FORMAT container when it is absent, so base_node is not null.
            var base_node = ret.D2GlobalSettings.GetOrAddContainerByXPath(string.Format(XPathForamtFormat, D2Setting));
            ret.AudioRate = base_node.GetValue<uint>(AudioRateValueFormat);

            ReadMediaStorages(d2_root, ret);

            LoadStorages(root_node, ret, debug_log_stream);


            ret.DefaultRmtList = (ISettingsContainer)ret.D2GlobalSettings.GetOrAddContainerByXPath("RMT_LIST_DEFUALT");
            return ret;
        }

        static void ReadConnStr(D2Settings settings_instance, IDebugLogStream debug_log_stream)
        {
            // The log records only whether the string is empty or set, never its content.
            var connStr = GetConnectionString(settings_instance.D2GlobalSettings);

            debug_log_stream.Write(
                LogLevelEnum.Debug,
                string.Format("{0} is {1}", ShParBranchConnStr, string.IsNullOrEmpty(connStr) ? "empty" : "set"),
                "ReadConnStr");

            settings_instance.ConnectionString = connStr;
        }

        /// <summary>
        /// Can be called without creating D2Settings. GetOrAdd inserts the
        /// D2Settings/MDB/CONNECT_STR container when it is missing.
        /// </summary>
        public static string GetConnectionString(ISettingsContainer root_node)
        {
            var conn_node = root_node.GetOrAddContainerByXPath(string.Format(XPathConnStrFormat, D2Setting));
            var connStr = conn_node.GetValue<string>(ShParBranchConnStr);
            return connStr;
        }

        static void LoadStorages(ISettingsContainer root_node, D2Settings settings_instance, IDebugLogStream debug_log_stream)
        {
            // Read from the same root container that was given to the constructor as
            // D2GlobalSettings.
            var d2DbStorages = root_node.GetValue("D2DbStorages");

            var storages = d2DbStorages as IEnumerable<DbStorage>;

            // A missing value, or anything that is not a sequence of DbStorage, leaves the list
            // empty, and GetStorage then falls back to the active directory.
            if (storages == null)
                return;

            foreach (var storage in storages)
            {
                debug_log_stream.Write(LogLevelEnum.Debug,
                    string.Format("Add DbStorage {0}", storage.Path), "LoadStorages");

                settings_instance.D2MediaStorage.D2DbStorages.Add(storage);
            }
        }

        static void ReadMediaStorages(string d2_root, D2Settings settings_instance)
        {
            settings_instance.D2MediaStorage = new TORBEVIA.Core.MediaStorages();

            // The value is cast to a map from directory path to an integer marker that is stored
            // as Active. The cast throws for any other type, and null means no configured
            // directories.
            var archiveInfoValue = (Dictionary<string, int>)settings_instance.D2GlobalSettings.GetValue("ShPar00000003");
            int defaultPathMarker = 1;

            if (archiveInfoValue != null)
            {
                foreach (var info in archiveInfoValue)
                {
                    var type = info.Value;

                    // The default folder is active only when no configured entry has marker 1.
                    // With entries {A: 0, B: 1}, B is active and the default folder gets 0.
                    if (type == 1)
                        defaultPathMarker = 0;

                    var storagePoint = new StorageDirectoryInfo(info.Key, type);
                    settings_instance.D2MediaStorage.D2StorageDirectories.Add(storagePoint);
                }
            }

            // The default folder under the root is added after the configured directories,
            // whatever the configuration says.
            var fullDefaultPath = Path.Combine(d2_root, DefaultFolder);
            {
                var defaultPoint = new StorageDirectoryInfo(fullDefaultPath, defaultPathMarker);
                settings_instance.D2MediaStorage.D2StorageDirectories.Add(defaultPoint);
            }
        }

        static void ReadSchedules(string d2_root, D2Settings settings_instance, IDebugLogStream debug_log_stream)
        {
            var schedule_node = settings_instance.D2GlobalSettings.GetOrAddContainerByXPath(string.Format(XPathSchArrFormat, D2Setting));

            // When total is zero, a single Default schedule pointing at the PLAYLIST folder under
            // the root is registered instead of reading children.
            var total = schedule_node.GetValue<long>("total");

            if (total == 0)
            {
                // With root C:\D2, "{ROOT}\PLAYLIST" becomes "C:\D2\PLAYLIST\".
                var defaultPath = NormalizePath(string.Format(@"{0}\{1}", Root, DefaultPlaylist), d2_root);
                // A missing folder is only logged; the path is registered anyway.
                if (!Directory.Exists(defaultPath))
                {
                    debug_log_stream.Write(
                        LogLevelEnum.Warning,
                        string.Format("Default path to {0} is not exists", DefaultPlaylist),
                        "ReadSchedules");
                }
                settings_instance.D3Schedules.TryAdd(D2_DEFUALT_SCHEDULE_KEY, defaultPath);
            }
            else
            {
                for (var i = 0; i < total; i++)
                {
                    // Children are read as sch0 up to sch(total-1).
                    var item = schedule_node.GetContainer(Sch + i);
                    var name = item.GetValue<string>("Name");
                    var path = NormalizePath(item.GetValue<string>("Path"), d2_root);
                    // TryAdd keeps the first path for a repeated name; a later duplicate is
                    // dropped with no log entry.
                    var isAdded = settings_instance.D3Schedules.TryAdd(
                        name,
                        path);

                    if (isAdded)
                    {
                        debug_log_stream.Write(
                            LogLevelEnum.Debug,
                            string.Format("Add to {0} Name:{1} with path:{2}", "D3Schedules", name, path),
                            "ReadSchedules");
                    }
                }
            }
        }

        static string NormalizePath(string path, string d2_root)
        {
            // Replacement is triggered only when the placeholder starts the path, checked without
            // regard to case. Replace then substitutes each occurrence.
            if (path.IndexOf(Root, StringComparison.OrdinalIgnoreCase) == 0)
            {
                path = path.Replace(Root, d2_root);
            }

            // Every returned path ends in exactly the backslash added here when it was missing, so
            // "C:\D2\PLAYLIST" becomes "C:\D2\PLAYLIST\".
            if (!path.EndsWith(@"\"))
            {
                path += @"\";
            }
            return path;
        }
    }

    /// <summary>
    /// Some Storage option with ID based on database
    /// </summary>
    public class DbStorage
    {
        public int Id { get; set; }

        public int Partition { get; set; }

        /// <summary>
        /// Compared with GetStorage's archive argument, which the bool overload sets to 0 or 1.
        /// </summary>
        public int Archive { get; set; }

        /// <summary>
        /// Null means no category; GetStorage's exact pass matches it only when cat_id is also
        /// null.
        /// </summary>
        public int? CatId { get; set; }

        public string Name { get; set; }

        public string Path { get; set; }
    }

    /// <summary>
    /// Holds both storage collections in ConcurrentBags, which have no defined order, so every
    /// lookup that takes the first match depends on enumeration order.
    /// </summary>
    public class MediaStorages
    {
        [PropertyItem("D2MediaStorages", typeof(TORBEVIA.Core.Properties.Resources))]
        [GroupForItem("GroupProp")]
        public ConcurrentBag<DbStorage> D2DbStorages
        {
            get; private set;
        }

        [PropertyItem("D2StorageDirectories", typeof(TORBEVIA.Core.Properties.Resources))]
        [GroupForItem("GroupProp")]
        public ConcurrentBag<StorageDirectoryInfo> D2StorageDirectories { get; private set; }

        public string ActiveStorageInfo
        {
            get
            {
                // After ReadMediaStorages at least one directory has Active 1, either a configured
                // one or the default folder, so First finds a match. When several match, the bag's
                // enumeration order picks one. An instance never filled that way throws
                // InvalidOperationException here.
                var item = D2StorageDirectories.First(info => info.Active == 1);
                return item.Directory;
            }
        }

        public MediaStorages()
        {
            D2StorageDirectories = new ConcurrentBag<StorageDirectoryInfo>();
            D2DbStorages = new ConcurrentBag<DbStorage>();
        }

        public bool D2DbStoragesIsEmpty
        {
            get { return this.D2DbStorages.Count == 0; }
        }
    }

    public class StorageDirectoryInfo
    {
        public string Directory { get; set; }

        /// <summary>
        /// Holds the marker from configuration; 1 marks a directory that ActiveStorageInfo may
        /// return.
        /// </summary>
        public int Active { get; set; }

        public StorageDirectoryInfo(string directory, int active)
        {
            this.Directory = directory;
            this.Active = active;
        }
    }
}
