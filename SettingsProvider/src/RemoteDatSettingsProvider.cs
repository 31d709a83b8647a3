/*
 * Loads remote.dat from the D2 root directory into a "RMT_LIST_DEFUALT" container of the root
 * settings node, writes that container back on SaveSetting, and reloads it when the file changes
 * on disk. Run resolves the path, reads the file once, records its last write time, and then
 * starts a FileSystemWatcher on the directory. The change handler compares the file's write time
 * with _lastDate, so it skips events for content that is already loaded, including the provider's
 * own saves. After a successful reload it removes "D2Settings" and arms a one-shot timer, so
 * SettingsUpdate fires 3 seconds after the last reload in a burst. Dispose stops the timer and the
 * watcher.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BELTEZO;
using TORBEVIA.Core;
using TORBEVIA.Core.Helpers;

namespace SettingsProvider
{
    [Export(typeof(ISettingsProvider))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class RemoteDatSettingsProvider : ISettingsProvider
    {
        private const string REMOTE_DAT = "remote.dat";
        /// <summary>
        /// Only the Changed event is subscribed, and the LastWrite flag in this mask is what raises
        /// it when the file is edited.
        /// </summary>
        private const NotifyFilters FILTER = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.CreationTime;

        private string _d2Root;
        private readonly IDebugLogStream _debugLogStream;
        private ISettingsContainer _rootNode;
        private SettingsManager _settingsManager;
        private readonly FileSystemWatcher _fileSystemWatcherRemote;
        private readonly Timer _delayNotifyTimer;
        /// <summary>
        /// Holds the write time as of the last successful read or save; when the handler sees an
        /// equal timestamp, there is nothing new to load.
        /// </summary>
        private DateTime _lastDate;
        private string _remoteDatFile;

        public event EventHandler SettingsUpdate;

        [ImportingConstructor]
        public RemoteDatSettingsProvider(IDebugLog debug_log)
        {
            if (debug_log == null)
                throw new ArgumentNullException();
            _debugLogStream = debug_log.GetStream(GetType().Name);
            _fileSystemWatcherRemote = new FileSystemWatcher();
            // A timer built with only a callback has no due time, so it stays idle until
            // DelayNotify arms it.
            _delayNotifyTimer = new Timer(TimerCallback);
        }

        #region Implementation of ISettings

        public string Name => "RemoteDatSettings";

        public void Run(SettingsManagerBase settings_manager)
        {
            // The cast throws InvalidCastException for any manager that is not a SettingsManager.
            _settingsManager = (SettingsManager)settings_manager;
            _d2Root = _settingsManager.HardcodedSettingsInstance.D2Root;
            // The path is built before the root is validated, so a null root gives just
            // "remote.dat". On the early returns below, _rootNode stays null and no watcher
            // starts, which makes SaveSetting a no-op.
            _remoteDatFile = Path.Combine(_d2Root ?? string.Empty, REMOTE_DAT);
           
            if(string.IsNullOrEmpty(_d2Root))
            {
                _debugLogStream.Write(LogLevelEnum.Warning,"The path to the root of D2 not specified");
                return;
            }
           
            if (!Directory.Exists(_d2Root))
            {
                _debugLogStream.Write(LogLevelEnum.Warning,$"The path to the root of D2 {_d2Root} is specified, but does not exist");
                return;
            }

            _rootNode = settings_manager.D2RootNode;

            try
            {

                _debugLogStream.Write(LogLevelEnum.Info, $"Read {REMOTE_DAT} from file {_remoteDatFile}.");
                // A failed read is only logged, and the watcher still starts, so a later valid
                // write is picked up. An exception instead returns before InitFileWatcher, which
                // leaves the file unwatched.
                if (ReadRemote())
                    _lastDate = File.GetLastWriteTime(_remoteDatFile);
                else
                    _debugLogStream.Write(LogLevelEnum.Error, $"Couldn't read {REMOTE_DAT}");

            }
            catch (Exception ex)
            {
                _debugLogStream.WriteException(ex);
                return ;
            }

            InitFileWatcher();
        }
        #endregion

        public void SaveSetting()
        {
            if (_rootNode == null)
                return;
            // Locking the root node serializes the save with LoadRmtDefault, which takes the same
            // lock. Events are switched off during the write, and _lastDate is updated afterwards,
            // so a change event that still arrives for this write finds an equal timestamp and is
            // skipped.
            using (var lockH = new DbgLock(_rootNode))
            {
                _fileSystemWatcherRemote.EnableRaisingEvents = false;
                _debugLogStream.Write(LogLevelEnum.Info, $"Saving settings {"RMT_LIST_DEFUALT"} started  to file {_remoteDatFile}");
                var defaultValues = _rootNode.GetContainer("RMT_LIST_DEFUALT");
                if (SaveRmtDefault(_remoteDatFile, defaultValues))
                {
                    _debugLogStream.Write(LogLevelEnum.Info, $"Saving settings {"RMT_LIST_DEFUALT"} to file {_remoteDatFile} finished successfull");
                    _lastDate = File.GetLastWriteTime(_remoteDatFile);
                }
                else
                    _debugLogStream.Write(LogLevelEnum.Warning, $"Saving settings {"RMT_LIST_DEFUALT"} to file {_remoteDatFile} failed");
                _fileSystemWatcherRemote.EnableRaisingEvents = true;
            }
        }

        private void TimerCallback(object state)
        {
            SettingsUpdate?.Invoke(this, EventArgs.Empty);
        }

        private void FileChangedHandler(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType != WatcherChangeTypes.Changed)
                return;
            bool retVal;
            DateTime dateTime;
            switch (e.Name)
            {
                case REMOTE_DAT:
                    // For example, if a save recorded 10:00:05 and the watcher then reports a
                    // change with the same write time, the handler returns without rereading.
                    dateTime = File.GetLastWriteTime(_remoteDatFile);
                    if (_lastDate == dateTime)
                        return;
                    // A file still held or half written by its writer fails here and is read
                    // again at its next change.
                    try
                    {
                        retVal = ReadRemote();
                    }
                    catch (Exception ex)
                    {
                        _debugLogStream.WriteException(ex);
                        retVal = false;
                    }
                    break;
                default:
                    return;
            }

            // On failure _lastDate is left unchanged, so the next change event with a newer
            // timestamp retries the read.
            if (retVal)
            {
                _debugLogStream.Write(LogLevelEnum.Info, $"Read {REMOTE_DAT} from file {_remoteDatFile}. LastWriteTime changed from {_lastDate} to {dateTime}");
                _lastDate = dateTime;
                _rootNode.DeleteValue("D2Settings");
                DelayNotify();
            }
            else
            {
                _debugLogStream.Write(LogLevelEnum.Warning, $"Couldn't read {e.Name}");
            }
        }

        private void InitFileWatcher()
        {
            // The watcher is only set up after Run has confirmed that _d2Root exists, because
            // enabling a watcher on a missing directory throws.
            _fileSystemWatcherRemote.Path = _d2Root;
            _fileSystemWatcherRemote.NotifyFilter = FILTER;
            _fileSystemWatcherRemote.EnableRaisingEvents = true;
            _fileSystemWatcherRemote.Filter = REMOTE_DAT;
            _fileSystemWatcherRemote.Changed += FileChangedHandler;
        }

        private void DelayNotify()
        {
            // Once disposed, the timer would throw on Change, so notifications stop here.
            if (_isDisposed)
                return;

            try
            {
                // A due time of 3000 ms with a period of -1 fires once. Each call resets the due
                // time, so three reloads 1 s apart give a single notification, 3 s after the
                // third.
                _delayNotifyTimer.Change(3000, -1);
            }
            catch (Exception e)
            {
                _debugLogStream.WriteException(e);
            }
        }

        bool SaveRmtDefault(string remote_dat_file, IValueContainer container)
        {
            Byte[] byte_array;
            int cb_written;
            // Serialize
            using (var ms_file = new MemoryStream())
            {
                ChunkStorage.SaveFb(container, ms_file);
                // GetBuffer returns the stream's internal array, which can be longer than the
                // data, so only the first cb_written bytes are saved.
                byte_array = ms_file.GetBuffer();
                cb_written = (int)ms_file.Length;
            }
            // Open file and save buffer
            using (var pf_remote_dat = new ProtectedFile(remote_dat_file))
            using (var ps_file = pf_remote_dat.BeginEdit(0, OpenModes.OpenOrCreate))
            {
                // Only the write itself is caught here; exceptions from opening the file or from
                // BeginEdit pass to SaveSetting's caller. The finally clears "D2Settings" whether
                // or not the write succeeded.
                try
                {
                    ps_file.Save(byte_array, 0, cb_written);
                    return true;
                }
                catch (Exception e)
                {
                    _debugLogStream.WriteException(e);
                    return false;
                }
                finally
                {
                    _rootNode.DeleteValue("D2Settings");
                }
            }
        }

        bool LoadRmtDefault(string remote_dat_file)
        {
            using (var l = new DbgLock(_rootNode))
            {
                // The old container is removed and a new one is attached before loading, so if
                // FbLoad fails, the previous contents are already gone.
                _rootNode.DeleteContainer("RMT_LIST_DEFUALT");

                // Create virtual node
                var vnDefaults = _rootNode.CreateContainer("RMT_LIST_DEFUALT");
                _rootNode.AddContainer(vnDefaults);

                // Load file
                using (var storage = ChunkStorage.LoadChunkStorage(remote_dat_file))
                {
                    if (!storage.FbLoad(vnDefaults))
                        return false;
                }
            }

            return true;
        }

        private bool ReadRemote()
        {
            if (!LoadRmtDefault(_remoteDatFile))
                return false;
            var values = _rootNode.GetContainer("RMT_LIST_DEFUALT");
            if (values == null)
                return false;

            // Save the loaded data to log
            var sb = StringBuilderCache.Acquire();
            sb.AppendLine();
            // Each child container is logged as one line of its five fields. A missing field makes
            // ToString or the int cast throw, and that exception reaches Run or the change
            // handler.
            foreach (var buffer in values.Containers)
            {
                var shName = buffer.GetValue("ShName").ToString();
                sb.AppendFormat("{0}: {1}; ", "ShName", shName);

                var name = buffer.GetValue("Name").ToString();
                sb.AppendFormat("{0}: {1}; ", "Name", name);

                // The cast unboxes the stored value, so it throws unless the value is a
                // boxed int.
                var atStart = (int)buffer.GetValue("AtStart");
                sb.AppendFormat("{0}: {1}; ", "AtStart", atStart);

                var prerollType = (int)buffer.GetValue("Preroll");
                sb.AppendFormat("{0}: {1}; ", "Preroll", prerollType);

                var extStr = buffer.GetValue("ExtStr").ToString();
                sb.AppendFormat("{0}: {1}; ", "ExtStr", extStr);

                sb.AppendLine();
            }
            _debugLogStream.Write(LogLevelEnum.Info, $"Read from {REMOTE_DAT}: {StringBuilderCache.GetStringAndRelease(sb)}");
            return true;
        }

        private bool _isDisposed;
        /// <summary>
        /// The flag makes repeated calls no-ops and stops DelayNotify from touching the disposed
        /// timer.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            _delayNotifyTimer.Dispose();
            _fileSystemWatcherRemote.EnableRaisingEvents = false;
            _fileSystemWatcherRemote.Changed -= FileChangedHandler;
            _fileSystemWatcherRemote.Dispose();
        }
    }
}
