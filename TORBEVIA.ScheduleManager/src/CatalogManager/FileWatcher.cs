/*
 * Watches a media day's folder for files being created, changed or deleted, and queues each event
 * as a pending record. A record is released only once it is at least one second old. A caller
 * polls CheckEvents, which raises OnFileChanged with the released records, drops them, and
 * restarts the watcher if an error turned it off. Watcher errors become day states in the
 * FileErrorChecker shared with the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using TORBEVIA.Core;
using D3API.Common.Generic;
using TORBEVIA.Schedule.Types;


namespace TORBEVIA.ScheduleManager.CatalogManager
{
    public class FileWatcher: IDisposable
    {
        /// <summary>
        /// FileSift does not override Equals, so CheckEvents removes these records by reference.
        /// </summary>
        class FileSift: IFileChange
        {
            public string fileName;
            public WatcherChangeTypes changeType;
            private DateTime startTimeSift;
            /// <summary>
            /// The wait time is in seconds.
            /// </summary>
            private double waitTimeSift = 1.0;

            public FileSift(string path, WatcherChangeTypes type)
            {
                fileName = path;
                changeType = type;
                startTimeSift = DateTime.Now;
            }

            /// <summary>
            /// Example: a record queued at 10:00:00.4 and checked at 10:00:01.2 is 0.8 s old and is
            /// held; checked at 10:00:01.5 it is 1.1 s old and is released.
            /// </summary>
            public bool IsTimeSiftOver()
            {
                TimeSpan span = DateTime.Now - startTimeSift;
                return span.TotalSeconds >= waitTimeSift;
            }

            #region IUpdateRecord
            public string FileName => fileName;
            public WatcherChangeTypes ChangeType => changeType;
            #endregion
        }

        public event FileChanged OnFileChanged;

        private ThreadSafeList<FileSift> fileSiftList = new ThreadSafeList<FileSift>();
        private FileSystemWatcher fileSystemWatcher = new FileSystemWatcher();
        /// <summary>
        /// Set true by Rerfesh only when the folder exists, and set false by the error handler.
        /// While it is false, each CheckEvents call retries Rerfesh.
        /// </summary>
        private bool fileWatcherEnabled;

        private FileErrorChecker fileErrorChecker;

        public FileWatcher(FileErrorChecker errorChecker)
        {
            fileErrorChecker = errorChecker;            
            // If the folder is missing at this point, no events arrive until a later CheckEvents
            // call retries and finds it.
            Rerfesh();
        }

        public bool WatcherEnabled { get { return fileWatcherEnabled; } }

        /// <summary>
        /// Returns early, leaving the watcher off, when the folder does not exist.
        /// </summary>
        void Rerfesh()
        {
            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Warning, string.Format("FileWatcher refresh"), "MediaDay");

            DirectoryInfo di = fileErrorChecker.MediaDay.CurrentDirectory;

            SafeFileAccess.Refresh(di);

            if (!di.Exists) return;

            fileWatcherEnabled = true;

            fileSystemWatcher.Path = di.FullName;
            fileSystemWatcher.NotifyFilter = NotifyFilters.FileName |
                                            NotifyFilters.DirectoryName |
                                            NotifyFilters.LastWrite |
                                            NotifyFilters.CreationTime;
            fileSystemWatcher.Filter = "*.*";
            fileSystemWatcher.EnableRaisingEvents = false;

            // Detaching first keeps each handler attached only once across repeated refreshes.
            // Removing a handler that is not attached does nothing.
            fileSystemWatcher.Created -= OnFileSystemChanged;
            fileSystemWatcher.Changed -= OnFileSystemChanged;
            fileSystemWatcher.Deleted -= OnFileSystemChanged;
            fileSystemWatcher.Error -= OnFileSystemError;

            fileSystemWatcher.EnableRaisingEvents = true;

            fileSystemWatcher.Created += OnFileSystemChanged;
            fileSystemWatcher.Changed += OnFileSystemChanged;
            fileSystemWatcher.Deleted += OnFileSystemChanged;
            fileSystemWatcher.Error += OnFileSystemError;
        }

        void OnFileSystemChanged(object sender, FileSystemEventArgs e)
        {
            // The path as the OS reports it: upper-cased, it names no file where names are case-sensitive.
            string fileName = e.FullPath;

            FileSift fileSift = new FileSift(fileName, e.ChangeType);

            //if file exists - do not add it to list
            var existSift = fileSiftList.FirstOrDefault(x => (x.fileName == fileSift.fileName) &&
                                                             (x.changeType == fileSift.changeType));
            // The existing record is kept and the new one is dropped, so a burst of identical
            // events is merged and the one-second wait counts from the first event.
            if (existSift != null)
                return;

            //if file was created then if watcher finds it as changed 
            //this event should be ignored because we will work with 'created' change event
            if ((e.ChangeType == WatcherChangeTypes.Changed) &&
                (fileSiftList.Exists(x => (x.fileName == fileSift.fileName) &&
                                          (x.changeType == WatcherChangeTypes.Created))))
                return;

            // A Created record followed by a Deleted one for the same file are kept as separate
            // records and are delivered together.
            fileSiftList.Add(fileSift);
        }

        /// <summary>
        /// Turns a watcher error into a day state for the caller. Only native codes 0x5 and 0x40
        /// set NotAvailable; other codes leave DayState at its default.
        /// </summary>
        void OnFileSystemError(object sender, ErrorEventArgs e)
        {
            MediaDayState state = new MediaDayState();
            state.ScheduleDate = fileErrorChecker.MediaDay.Date;

            Exception ex = e.GetException();
            Type errorType = ex.GetType();

            // This is an exact type match, so subclasses of Win32Exception take the general
            // branch.
            if (errorType == typeof(Win32Exception))
            {
                Win32Exception w32ex = ex as Win32Exception;

                switch (w32ex.NativeErrorCode)
                {
                    case 0x5:  // Access denied
                        state.DayState = CheckState.NotAvailable;
                        break;

                    case 0x40:  // The specified network name is no longer available
                        state.DayState = CheckState.NotAvailable;
                        break;
                }

                state.MessageText = w32ex.Message;

                if (w32ex.NativeErrorCode == 1450)
                    MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Error, string.Format("(Check solrovan wiki 'error 1450') Win32Exception with code {0}", w32ex.NativeErrorCode), "MediaDay");
                else
                    MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Error, string.Format("Win32Exception with code {0}", w32ex.NativeErrorCode), "MediaDay");
            }
            else
            {
                state.MessageText = ex.Message;
                MediaScheduleServerManager.DebugStream.WriteException(ex);
            }

            // The caller receives this state through FileErrorChecker.ReadAccumErrors.
            fileErrorChecker.AddErrorState(state);

            // Turning the flag off makes the next CheckEvents call rebuild the watcher.
            fileWatcherEnabled = false;
        }

        /// <summary>
        /// Takes a snapshot of the aged records and raises the event with them, then removes
        /// exactly those instances, so records added while the handler runs stay for the next poll.
        /// Aged records are removed even when no handler is subscribed.
        /// </summary>
        public void CheckEvents()
        {
            List<IFileChange> siftOver = new List<IFileChange>(fileSiftList.FindAll(x => x.IsTimeSiftOver()));

            if (OnFileChanged != null && siftOver.Count > 0)
                OnFileChanged(siftOver);

            fileSiftList.RemoveAll(item => siftOver.Contains(item));

            if (!fileWatcherEnabled)
                Rerfesh();
        }
        #region IRelease
        /// <summary>
        /// Stops events and detaches the handlers before disposing the watcher.
        /// </summary>
        public void Dispose()
        {
            fileSystemWatcher.EnableRaisingEvents = false;

            fileSystemWatcher.Created -= OnFileSystemChanged;
            fileSystemWatcher.Changed -= OnFileSystemChanged;
            fileSystemWatcher.Deleted -= OnFileSystemChanged;
            fileSystemWatcher.Error -= OnFileSystemError;

            fileSystemWatcher.Dispose();
        }
        #endregion
    }
}
