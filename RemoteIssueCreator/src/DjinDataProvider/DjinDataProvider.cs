using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using RemoteIssueCreator.ObjectModel;
using RemoteIssueCreator.PelrodexDataProvider;
using Solrovan;
using Solrovan.AirSchedule;

namespace RemoteIssueCreator.DjinDataProvider
{
    /// <summary>The files of the station that can go with an issue, and what it tells of itself.</summary>
    public interface IDjinDataProvider
    {
        bool CanGetDebugLogs { get; }
        bool CanGetDumps { get; }
        Dictionary<string, string> GetSettings();
        Dictionary<string, string> GetDebugLogs(DateTime date);
        Dictionary<string, string> GetDumps(DateTime date);
        IEnumerable<ScheduleInfo> GetSchedules();
        IEnumerable<Tuple<string, Dictionary<string, string>>> GetSchedules(DateTime date, List<ScheduleInfo> schedules);
        AppInfo GetAppInfo();
    }

    /// <summary>Where the station keeps its settings, debug logs and crash dumps, and the node of the issue reporter's own settings.</summary>
    public class DjinDataProviderSettings
    {
        public Func<IValueContainerEditable> SettingsNodeProvider;
        public string RootPath;
        public string SettingsPath;
        public string DebugLogsPath;
        public string DumpsPath;
    }

    public static class DjinDataProviderSettingsFactory
    {
        /// <summary>The folders of the station program: SYSTEM, DBG_LOG and DUMPS beside it.</summary>
        public static DjinDataProviderSettings BuildStandardSettings(Func<IValueContainerEditable> settings_node_provider)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            return new DjinDataProviderSettings
            {
                SettingsNodeProvider = settings_node_provider,
                RootPath = root,
                SettingsPath = Path.Combine(root, "SYSTEM"),
                DebugLogsPath = Path.Combine(root, "DBG_LOG"),
                DumpsPath = Path.Combine(root, "DUMPS"),
            };
        }
    }

    /// <summary>
    /// The files of the station for an issue (each as a map of the name in the archive to the file),
    /// and the user's saved sign-in, kept in the issue reporter's settings node (the password
    /// encrypted for the user of this machine).
    /// </summary>
    public class DjinDataProvider : IPelrodexDataProvider
    {
        readonly DjinDataProviderSettings _settings;

        public DjinDataProvider(DjinDataProviderSettings settings)
        {
            _settings = settings;
        }

        public bool CanGetDebugLogs { get { return Directory.Exists(_settings.DebugLogsPath); } }

        public bool CanGetDumps { get { return Directory.Exists(_settings.DumpsPath); } }

        public Dictionary<string, string> GetSettings()
        {
            return FilesOf(_settings.SettingsPath, f => true);
        }

        public Dictionary<string, string> GetDebugLogs(DateTime date)
        {
            return FilesOf(_settings.DebugLogsPath, f => File.GetLastWriteTime(f).Date == date.Date);
        }

        public Dictionary<string, string> GetDumps(DateTime date)
        {
            return FilesOf(_settings.DumpsPath, f => File.GetLastWriteTime(f).Date == date.Date);
        }

        public IEnumerable<ScheduleInfo> GetSchedules()
        {
            return ScheduleManager.GetScheduleFolders(true).Select(f => new ScheduleInfo { Name = f.Name, Path = f.Path });
        }

        /// <summary>The day of each chosen schedule, written as the engine gives it (XML) to a file of the temporary folder.</summary>
        public IEnumerable<Tuple<string, Dictionary<string, string>>> GetSchedules(DateTime date, List<ScheduleInfo> schedules)
        {
            foreach (ScheduleInfo info in schedules)
            {
                IScheduleFolder folder = ScheduleManager.GetScheduleFolders(true).FirstOrDefault(f => f.Name == info.Name);
                if (folder == null)
                    continue;
                string file = Path.Combine(Path.GetTempPath(), info.Name + "_" + date.ToString("yyyyMMdd") + ".xml");
                using (ISchedule schedule = folder.OpenSchedule(date))
                    File.WriteAllText(file, schedule.GetAsXML());
                yield return Tuple.Create(info.Name, new Dictionary<string, string> { { Path.GetFileName(file), file } });
            }
        }

        public AppInfo GetAppInfo()
        {
            var entry = System.Reflection.Assembly.GetEntryAssembly()?.GetName();
            return new AppInfo
            {
                AppName = entry?.Name,
                AppVersion = entry?.Version.ToString(),
                LicenceInfo = Environment.UserDomainName,
                RootPath = _settings.RootPath,
                WorkStation = Environment.MachineName,
            };
        }

        public Tuple<string, string> GetUserInfo()
        {
            IValueContainerEditable node = _settings.SettingsNodeProvider();
            string login = node.GetValue("Login") as string;
            string password = node.GetValue("Password") as string;
            if (!string.IsNullOrEmpty(password))
                password = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(password), null, DataProtectionScope.CurrentUser));
            return Tuple.Create(login, password);
        }

        public void SaveUserInfo(string login, string password)
        {
            IValueContainerEditable node = _settings.SettingsNodeProvider();
            node.SetValue("Login", login ?? "");
            node.SetValue("Password", string.IsNullOrEmpty(password) ? "" : Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser)));
        }

        static Dictionary<string, string> FilesOf(string folder, Func<string, bool> take)
        {
            var map = new Dictionary<string, string>();
            if (Directory.Exists(folder))
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Where(take))
                    map[file.Substring(folder.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)] = file;
            return map;
        }

        /// <summary>
        /// A zip archive of the files of the map in the temporary folder, named file_name (an earlier
        /// archive of that name is replaced); null when
        /// the map is empty. With the speed limit the files are read in pieces with pauses, so the
        /// disks of a station on air are not held up.
        /// </summary>
        public static string CreateArchiveFromMap(string file_name, Dictionary<string, string> map, bool speed_limit_mode)
        {
            if (map == null || map.Count == 0)
                return null;
            string path = Path.Combine(Path.GetTempPath(), file_name);
            File.Delete(path);
            using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
                foreach (KeyValuePair<string, string> entry in map)
                    using (Stream source = new FileStream(entry.Value, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (Stream target = zip.CreateEntry(entry.Key).Open())
                    {
                        var buffer = new byte[64 * 1024];
                        int read;
                        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            target.Write(buffer, 0, read);
                            if (speed_limit_mode)
                                Thread.Sleep(10);
                        }
                    }
            return path;
        }
    }
}

namespace RemoteIssueCreator.PelrodexDataProvider
{
    /// <summary>The files of the station and the user's saved sign-in (login and password).</summary>
    public interface IPelrodexDataProvider : DjinDataProvider.IDjinDataProvider
    {
        Tuple<string, string> GetUserInfo();
        void SaveUserInfo(string login, string password);
    }
}
