/*
 * Periodically deletes expired .wav recordings below a configured folder and then removes the
 * empty subfolders left behind. Start creates a thread-pool timer that runs a pass at once and
 * then every 300000 ms (five minutes). Each pass dates every file by parsing its parent folder
 * name as a date and its file name as a time. It deletes files at least LogTimeLife old unless
 * another handle holds them, then prunes empty folders below the root. A ManualResetEvent shared
 * by the timer callback and Stop lets Stop wait for a running pass before disposing the timer, and
 * ChangeSettings uses that Stop-then-Start order to swap settings between passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace TORBEVIA.Core
{
    /// <summary>
    /// Holds the folder to scan and the age at which a recording becomes deletable; age is measured
    /// from the date and time encoded in the recording's path, not from file system times.
    /// </summary>
    public class AudioLogSettings
    {
        public AudioLogSettings() { }
        public AudioLogSettings(string path, TimeSpan time_life)
        {
            LogPath = path;
            LogTimeLife = time_life;
        }

        public string LogPath { get; set; }
        public TimeSpan LogTimeLife { get; set; }
    }

    public class AudioLogCleaner : IDisposable
    {
        /// <summary>
        /// Null when the cleaner is built with the debug-log-only constructor; Start then logs an
        /// error and does not run until settings are supplied and Start is called again.
        /// </summary>
        private AudioLogSettings _audioLogSettings;
        private Timer _periodicalTimer;
        private readonly IDebugLogStream _debugLogStream;
        /// <summary>
        /// Start creates this non-signaled. The callback resets it when a pass begins and sets it
        /// when the pass ends, so Stop's wait returns only when no pass is running and at least one
        /// pass has finished.
        /// </summary>
        private ManualResetEvent _waitTimerHandle;
        /// <summary>
        /// Only .wav files are considered, and they are searched recursively through all
        /// subfolders.
        /// </summary>
        private readonly string _filesSearchPattern;
        /// <summary>
        /// The debug stream is named after the runtime type, so a derived class logs under its own
        /// name.
        /// </summary>
        public AudioLogCleaner(IDebugLog debug_log)
        {
            _debugLogStream = debug_log.GetStream(GetType().Name);
            _filesSearchPattern = "*.wav";
        }
        public AudioLogCleaner(AudioLogSettings settings, IDebugLog debug_log):
            this(debug_log)
        {
            _audioLogSettings = settings;
        }

        /// <summary>
        /// When the timer is running, Stop waits for any pass in progress, the settings are
        /// replaced, and Start restarts the timer with them; when stopped, the settings are only
        /// stored. Passing null while running leaves the cleaner stopped, because Start rejects
        /// null settings.
        /// </summary>
        public void ChangeSettings(AudioLogSettings settings)
        {
            bool timer_started = _periodicalTimer != null;
            if(timer_started)
                Stop();
            _audioLogSettings = settings;
            if(timer_started)
                Start();
        }

        public void Start()
        {
            if (_periodicalTimer != null)
                return;
            if (_audioLogSettings == null)
            {
                _debugLogStream.WriteError("Start", "AudioLogSettings can`t be null");
                return;
            }
            _waitTimerHandle = new ManualResetEvent(false);
            // Due time 0 runs the first pass at once on a thread-pool thread, and the 300000 ms
            // period repeats it every five minutes.
            _periodicalTimer = new Timer(TimerCallBack, null, 0,300000);
        }

        public void Stop()
        {
            if (_periodicalTimer == null)
                return;
            // Blocks until the callback has signaled the end of a pass; if no pass has completed
            // yet, this waits for the first one to finish.
            _waitTimerHandle.WaitOne();
            using (var timer_disposed = new ManualResetEvent(false))
            {
                // Dispose(WaitHandle) signals only after queued callbacks have completed, so once
                // the wait returns no callback can still touch the handle that is closed below.
                _periodicalTimer.Dispose(timer_disposed);
                timer_disposed.WaitOne();
            }
            // Clearing the field lets Start create a new timer, and makes a second Stop or Dispose
            // return immediately.
            _periodicalTimer = null;
            _waitTimerHandle.Close();
            _waitTimerHandle = null;
        }

        /// <summary>
        /// Runs on a thread-pool thread; the state argument is unused.
        /// </summary>
        private void TimerCallBack(object state)
        {
            // Reset marks a pass as running; Set at the end lets Stop proceed. A throw inside
            // Clean is logged and Set still runs.
            _waitTimerHandle.Reset();
            try
            {
                _debugLogStream.WriteInfo("AudioLogCleaner", "Started");
                Clean();
                _debugLogStream.WriteInfo("AudioLogCleaner", "Stoped");
            }
            catch (Exception exception)
            {
                _debugLogStream.ExpandException(exception);
            }
            finally
            {
                _waitTimerHandle.Set();
            }
        }

        /// <summary>
        /// Returns the earliest encoded date among recordings still younger than LogTimeLife, or
        /// null when the folder is missing or no file qualifies. Example: with a 7-day life and
        /// files 2, 5 and 9 days old, the 9-day file is skipped and the 5-day file's date is
        /// returned.
        /// </summary>
        private DateTime? GetOldestFileTime()
        {
            if (!Directory.Exists(_audioLogSettings.LogPath))
                return null;

            DateTime? oldest_date = null;
            DateTime now = DateTime.Now;

            var directory_info = new DirectoryInfo(_audioLogSettings.LogPath);
            foreach (var file_info in directory_info.EnumerateFiles(_filesSearchPattern, SearchOption.AllDirectories))
            {
                var file_time = GetFileDate(file_info);
                if (!file_time.HasValue)
                    continue;
                var time_span = now - file_time.Value;
                if (time_span >= _audioLogSettings.LogTimeLife)
                    continue;
                if (oldest_date == null ||
                    file_time.Value < oldest_date.Value)
                    oldest_date = file_time.Value;
            }

            return oldest_date;
        }

        /// <summary>
        /// Joins the parent folder name and the file name without its extension using a space. It
        /// parses the result exactly as DateFormat, a space and TIME_FORMAT in the invariant
        /// culture, so a recording must sit in a yyyy-MM-dd folder and be named HH-mm-ss-fff. A
        /// name that does not parse is logged and yields null, which makes callers skip the file.
        /// Files directly in the root are dated by the root folder's own name.
        /// </summary>
        private DateTime? GetFileDate(FileInfo file_info)
        {
            var s = Path.GetFileNameWithoutExtension(file_info.Name);
            var s2 = string.Format("{0} {1}", file_info.Directory.Name, s);
            try
            {
                return DateTime.ParseExact(s2, Constants.DateFormat + " " + Constants.TIME_FORMAT,
                    System.Globalization.CultureInfo.InvariantCulture);
            }
            catch(FormatException)
            {
                _debugLogStream.WriteError("GetFiles", string.Format("Can`t get DateTime from file name {0}", s2));
                return null;
            }
        }

        /// <summary>
        /// Selects recordings whose age is at least LogTimeLife, measured against one 'now' taken
        /// before the scan; this is the exact complement of the filter in GetOldestFileTime. A
        /// missing folder is logged as a warning and gives an empty list.
        /// </summary>
        private List<FileInfo> GetFilesForCleaning()
        {
            var result = new List<FileInfo>();
            if (!Directory.Exists(_audioLogSettings.LogPath))
            {
                _debugLogStream.WriteWarning("GetFiles", string.Format("Catalog for audio log {0} files not exists", _audioLogSettings.LogPath));
                return result;
            }
            DateTime now = DateTime.Now;

            var directory_info = new DirectoryInfo(_audioLogSettings.LogPath);
            foreach (var file_info in directory_info.EnumerateFiles(_filesSearchPattern, SearchOption.AllDirectories))
            {
                var file_time = GetFileDate(file_info);
                if (!file_time.HasValue)
                    continue;
                var time_span = now - file_time.Value;
                if (time_span < _audioLogSettings.LogTimeLife)
                    continue;
                result.Add(file_info);
            }

            return result;
        }

        /// <summary>
        /// Treats the file as locked when it cannot be opened for reading with no sharing; any
        /// IOException, including one for a file that has vanished, counts as locked. Other
        /// exceptions, such as access denied, propagate out of Clean and end the pass in the
        /// callback's handler.
        /// </summary>
        private bool IsFileLocked(FileInfo file_info)
        {
            FileStream stream = null;

            try
            {
                stream = File.Open(file_info.FullName, FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }

        /// <summary>
        /// Deletes each selected file that is not locked and logs delete failures per file, so one
        /// failure does not stop the rest. When nothing is selected, the method returns before
        /// pruning folders.
        /// </summary>
        private void Clean()
        {
            var files_for_cleaning = GetFilesForCleaning();
            if(files_for_cleaning.Count == 0)
                return;
            foreach (var file_info in files_for_cleaning)
            {
                if (IsFileLocked(file_info))
                {
                    _debugLogStream.WriteWarning("Clean", string.Format("Can`t delete audio file {0} because he is in use", file_info.FullName));
                    continue;
                }
                try
                {
                    file_info.Delete();
                }
                catch (Exception exception)
                {
                    _debugLogStream.ExpandException(exception);
                }
            }
            // Pruning starts at the configured folder, which is never deleted itself.
            var root = new DirectoryInfo(_audioLogSettings.LogPath);
            RecursiveDeleteEmptyDirectories(root);
        }

        /// <summary>
        /// The delete is non-recursive, so it fails on a folder that still holds entries; the
        /// failure is logged and reported as false.
        /// </summary>
        private bool DeleteDirectory(DirectoryInfo directory)
        {
            try
            {
                directory.Delete();
            }
            catch (Exception exception)
            {
                _debugLogStream.ExpandException(exception);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns whether the folder was deleted, or for the root whether every subfolder was. An
        /// empty non-root folder is deleted directly; otherwise its subfolders go first and the
        /// folder is tried only if all of them were deleted. Any file, not only .wav, keeps a
        /// folder. Example: root/A empty and root/B holding x.wav: A is deleted, B reaches the
        /// final DeleteDirectory, which fails, logs and returns false.
        /// </summary>
        private bool RecursiveDeleteEmptyDirectories(DirectoryInfo directory, bool root_dir = true)
        {
            var sub_dirs = new List<DirectoryInfo>(directory.EnumerateDirectories());
            if(sub_dirs.Count == 0 &&
                directory.GetFiles().Length == 0 &&
                !root_dir)
            {
                return DeleteDirectory(directory);
            }
            bool sub_dirs_empty = true;
            foreach (var sub_dir in sub_dirs)
            {
                if(!RecursiveDeleteEmptyDirectories(sub_dir, false))
                    sub_dirs_empty = false;
            }
            if (!sub_dirs_empty)
                return false;
            if (root_dir)
                return true;
            return DeleteDirectory(directory);
        }
        /// <summary>
        /// Disposing waits for a running pass and stops the timer, exactly as Stop does.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }
    }
}
