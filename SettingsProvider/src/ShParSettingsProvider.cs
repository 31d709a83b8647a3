/*
 * Reads two files from the D2 root into the root settings node: ShPar.ini, which IniParser parses,
 * and ShPar00000003.par, whose paths load into a Dictionary<string, int> value named
 * "ShPar00000003". Run reads both files, records each one's last write time, and then watches the
 * directory for files named ShPar*. A change to either file rereads both when either write time
 * differs from its recorded one. After a successful reread it removes "D2Settings" and arms a
 * 3-second one-shot timer that raises SettingsUpdate. SaveSetting is empty, so this provider never
 * writes.
 */
using System;
using System.Collections.Generic;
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
    public class ShParSettingsProvider : ISettingsProvider
    {
        private const string SH_PAR = "ShPar.ini";
        private const string SH_PAR00000003 = "ShPar00000003.par";
        private const NotifyFilters FILTER = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.CreationTime;

        private string _d2Root;
        private string _shpar003File;
        /// <summary>
        /// Write times recorded after successful reads; the handler compares both of them and only
        /// updates them together.
        /// </summary>
        private DateTime _lastDate003;
        private string _shparFile;
        private DateTime _lastDate;
        private readonly IDebugLogStream _debugLogStream;
        private ISettingsContainer _rootNode;
        private SettingsManager _settingsManager;
        private readonly FileSystemWatcher _fileSystemWatcherShPars;
        private readonly Timer _delayNotifyTimer;

        public event EventHandler SettingsUpdate;

        [ImportingConstructor]
		public ShParSettingsProvider(IDebugLog debug_log)
        {
            if (debug_log == null)
                throw new ArgumentNullException();
            _debugLogStream = debug_log.GetStream(GetType().Name);
            _fileSystemWatcherShPars = new FileSystemWatcher();
            _delayNotifyTimer = new Timer(TimerCallback);
        }

        #region Implementation of ISettings

        public string Name => "ShParSettings";

        public void Run(SettingsManagerBase settings_manager)
        {
            _settingsManager = (SettingsManager)settings_manager;
            _d2Root = _settingsManager.HardcodedSettingsInstance.D2Root;
            // The paths are built before the root is validated; if Run returns early, no watcher
            // starts and _rootNode stays null.
            _shpar003File = Path.Combine(_d2Root ?? string.Empty, SH_PAR00000003);
            _shparFile = Path.Combine(_d2Root ?? string.Empty, SH_PAR);

            if (string.IsNullOrEmpty(_d2Root))
            {
                _debugLogStream.Write(LogLevelEnum.Error, "The path to the root of D2 not specified");
                return;
            }

            if (!Directory.Exists(_d2Root))
            {
                _debugLogStream.Write(LogLevelEnum.Warning, $"The path to the root of D2 {_d2Root} is specified, but does not exist");
                return;
            }

            _settingsManager = (SettingsManager)settings_manager;
            _rootNode = settings_manager.D2RootNode;
            try
            {
                _debugLogStream.Write(LogLevelEnum.Info, $"Read {SH_PAR} from file {_shparFile}.");
                // The two reads are independent, so a failure of one still attempts the other. Any
                // exception is logged and rethrown, so Run's caller sees it and no watcher starts.
                if (ReadShParIni())
                    _lastDate = File.GetLastWriteTime(_shparFile);
                else
                {
                    _debugLogStream.Write(LogLevelEnum.Error, $"Couldn't read {SH_PAR}");
                }


                _debugLogStream.Write(LogLevelEnum.Info, $"Read {SH_PAR00000003} from file {_shpar003File}.");
                if (ReadShPar00000003Par())
                    _lastDate003 = File.GetLastWriteTime(_shpar003File);
                else
                {
                    _debugLogStream.Write(LogLevelEnum.Error, $"Couldn't read {SH_PAR00000003}");
                }
            }
            catch (Exception e)
            {
                _debugLogStream.WriteException(e);
                throw;
            }

            InitFileWatcher();
        }
        #endregion

        public void SaveSetting()
        {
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
            DateTime dateTime003;
            switch (e.Name)
            {
                case SH_PAR:
                case SH_PAR00000003:
                    try
                    {
                        // Both timestamps are checked whichever file raised the event; for
                        // example, a rewrite of ShPar.ini changes dateTime, so both files are
                        // reread.
                        dateTime = File.GetLastWriteTime(_shparFile);
                        dateTime003 = File.GetLastWriteTime(_shpar003File);
                        if (_lastDate == dateTime && _lastDate003 == dateTime003)
                            return;
                        // The && short-circuits, so a failed ini read skips the .par read. On an
                        // exception the recorded times stay unchanged, and the next event retries.
                        retVal = (ReadShParIni() && ReadShPar00000003Par());
                    }
                    catch (Exception ex)
                    {
                        _debugLogStream.WriteException(ex);
                        return;
                    }
                    break;
                default:
                    return;
            }

            if (retVal)
            {
                _debugLogStream.Write(LogLevelEnum.Info, $"Read {SH_PAR} from file {_shparFile}. LastWriteTime changed from {_lastDate} to {dateTime}");
                _lastDate = dateTime;

                _debugLogStream.Write(LogLevelEnum.Info, $"Read {SH_PAR00000003} from file {_shpar003File}. LastWriteTime changed from {_lastDate003} to {dateTime003}");
                _lastDate003 = dateTime003;

                _rootNode.DeleteValue("D2Settings");
                DelayNotify();
            }
            else
            {
                _debugLogStream.Write(LogLevelEnum.Warning, $"Could not read {e.Name}");
            }
        }

        private void InitFileWatcher()
        {
            _fileSystemWatcherShPars.Path = _d2Root;
            _fileSystemWatcherShPars.NotifyFilter = FILTER;
            _fileSystemWatcherShPars.EnableRaisingEvents = true;
            // Both ShPar.ini and ShPar00000003.par raise events; other names are ignored by the
            // handler.
            _fileSystemWatcherShPars.Filter = "ShPar*";
            _fileSystemWatcherShPars.Changed += FileChangedHandler;
        }

        private void DelayNotify()
        {
            if (_isDisposed)
                return;

            try
            {
                _delayNotifyTimer.Change(3000, -1);
            }
            catch (Exception e)
            {
                _debugLogStream.WriteException(e);
            }
        }

        private bool ReadShParIni()
        {
            using (var l = new DbgLock(_rootNode))
            {
                // The .par file, not the ini, is opened and locked shared, and the stream stays
                // open through the ini parse below. If the .par file is missing, File.Open throws,
                // so the ini is not read either.
                using (var fs = File.Open(_shpar003File, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    try
                    {
                        _debugLogStream.Write(LogLevelEnum.Info, $"Try lock file {_shpar003File}");
                        SimpleProtectedFile.LockFileStreamShared(fs);//lock
                    }
                    catch (Exception e)
                    {
                        _debugLogStream.WriteException(e);
                        // If the lock cannot be taken, the method returns false without parsing
                        // the ini.
                        return false;
                    }


                    var fileTime = File.GetLastWriteTime(_shparFile);
                    // The "%K" format gives only the time zone part of the time, and for the local
                    // times from GetLastWriteTime that is the local offset, such as "+03:00".
                    var strTime = fileTime.ToString("%K"); ;
                    _debugLogStream.Write(LogLevelEnum.Info, $"File is successfully locked; go to read settings from {_shparFile}, LastWriteTime {fileTime} {strTime}");
                    IniParser.ReadIni(_shparFile, _rootNode, "D2Settings");//read shPar.ini
                }
            }

            return true;
        }

        private bool ReadShPar00000003Par()
        {
            if (!LoadPaths(_shpar003File))
                return false;

            // Copying data from ShPar...par
            var values = (Dictionary<string, int>) _rootNode.GetValue("ShPar00000003");
            if (values == null)
                return false;

            // Save the loaded data to log
            var sb = StringBuilderCache.Acquire();
            sb.AppendLine();
            foreach (var keyValue in values)
            {
                sb.AppendFormat("{0}: {1}; ", "Path", keyValue.Key);
                sb.AppendFormat("{0}: {1}; ", "Active", keyValue.Value);
                sb.AppendLine();
            }
            _debugLogStream.Write(LogLevelEnum.Info, $"Read from {SH_PAR00000003}: {StringBuilderCache.GetStringAndRelease(sb)}");
            return true;
        }

        private bool LoadPaths(string file_path)
        {
            using (var l = new DbgLock(_rootNode))
            {
                // The new value is added only after LoadPaths succeeds, so on a failure no
                // "ShPar00000003" value remains and the caller returns false.
                _rootNode.DeleteValue("ShPar00000003");

                // Create a virtual value
                var value = new ValueBase("ShPar00000003");

                // Open file and load paths
                using (var storage = ChunkStorage.LoadChunkStorage(file_path))
                {
                    if (!storage.LoadPaths(value))
                        return false;
                }

                // Add a value
                _rootNode.AddValue(value);
            }

            return true;
        }

        private bool _isDisposed;
        /// <summary>
        /// The flag makes repeated calls no-ops and stops DelayNotify from using the disposed
        /// timer.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            _delayNotifyTimer.Dispose();
            _fileSystemWatcherShPars.EnableRaisingEvents = false;
            _fileSystemWatcherShPars.Changed -= FileChangedHandler;
            _fileSystemWatcherShPars.Dispose();
        }
    }
}
