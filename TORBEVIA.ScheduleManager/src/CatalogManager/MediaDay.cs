/*
 * MediaDay tracks one schedule day: a folder named from the date under a root directory, the list
 * of .blk files in it and the start_time.fix file, and reports outside changes to them through
 * OnMediaDayChanges. Changes come in two ways, both driven by CheckChanges: the FileWatcher's
 * delayed events, handled in OnFileChanged, and a full folder rescan in CheckFiles. Both ways use
 * AddFile, ChangeBlkFile, RemoveFile and ChangeFixFile under checkLocker. These compare against
 * mediaBlockFiles and startTimeFix as the last known state and update it. ReadBlocks fills that
 * list; without it, the first rescan reports every .blk file as added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TORBEVIA.Core;
using D3API.Common.Generic;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
    public class MediaDay: IMediaDay
    {
        DateTime mediaDate;
        DirectoryInfo dayDirectory;
        /// <summary>
        /// Last known state of the fix file, used to detect changes. It is null when the folder or
        /// file could not be read, and ChangeFixFile replaces it whenever a change is reported.
        /// </summary>
        FileInfo startTimeFix;
        /// <summary>
        /// Known .blk files, matched to disk by case-insensitive name. The live list is exposed
        /// through MediaBlockFiles, so outside edits change what later counts as added or removed.
        /// </summary>
        ThreadSafeList<FileInfo> mediaBlockFiles = new ThreadSafeList<FileInfo>();

        public event MediaDayChanges OnMediaDayChanges;
        private FileWatcher fileWatcher;

        FileErrorChecker fileErrorChecker;
        /// <summary>
        /// Makes the lookup-and-update steps of the rescan and of watcher events run one at a time,
        /// so a file is not added or removed twice.
        /// </summary>
        object checkLocker = new object();

        int checkPeriod = 10; // seconds

        /// <summary>
        /// Starts at construction time, so the first full rescan happens no sooner than checkPeriod
        /// seconds later.
        /// </summary>
        DateTime lastCheckDate = DateTime.Now;

        // create foldert by format yyyy-mm-dd
        public MediaDay(DateTime date, DirectoryInfo dir)
        {
            mediaDate = date;
            // Directory.CreateDirectory makes the day folder when it can. If that fails, a
            // DirectoryInfo is still returned, so later checks decide whether the folder is
            // usable.
            dayDirectory = GetDayDir(dir);

            // dayDirectory must already be set, because the checker reads CurrentDirectory from
            // this object.
            fileErrorChecker = new FileErrorChecker(this);
            if (!fileErrorChecker.CheckDirectory())
            {
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Error, dayDirectory.FullName, "MediaDay");
            }

            // Reading this before the watcher starts gives ChangeFixFile a baseline to compare
            // against.
            startTimeFix = GetTimeFixFileInfo();
            // The watcher reads the day folder through the checker. If the folder is missing, the
            // watcher starts disabled and retries on each CheckEvents.
            fileWatcher = new FileWatcher(fileErrorChecker);
            fileWatcher.OnFileChanged += OnFileChanged;
            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Info, string.Format("Catalog path:{0}", dayDirectory.FullName), "Create MediaDay");
        }

        public DateTime Date
        {
            get { return mediaDate; }
        }

        public DirectoryInfo CurrentDirectory
        {
            get { return dayDirectory; }
        }

        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public IList<FileInfo> MediaBlockFiles
        {
            get { return mediaBlockFiles; }
        }

        /// <summary>
        /// Can be null when the folder was not readable or the fix file could not be created.
        /// </summary>
        public FileInfo AirTimeFile
        {
            get { return startTimeFix; }
        }

        public FileInfo FindByName(string fileName)
        {
            // This is a case-insensitive exact name match, so a name that only contains another
            // block's name does not find that block.
            FileInfo fi = MediaBlockFiles.FirstOrDefault(x => string.Equals(x.Name, fileName, StringComparison.CurrentCultureIgnoreCase));
            if (fi == null)
            {
                return null;
            }
            return fi;
        }

        /// <summary>
        /// No lock is taken here. If the folder check fails, the list is left empty.
        /// </summary>
        public void ReadBlocks()
        {
            mediaBlockFiles.Clear();

            IEnumerable<FileInfo> files = GetFiles();
            if (files == null)
            {
                return;
            }

            foreach (var file in files)
            {
                mediaBlockFiles.Add(file);
            }
        }

        /// <summary>
        /// List removal uses FileInfo's reference equality, so pass an instance taken from
        /// MediaBlockFiles or FindByName.
        /// </summary>
        public bool RemoveBlock(FileInfo fileInfo)
        {
            return mediaBlockFiles.Remove(fileInfo);
        }

        DirectoryInfo GetDayDir(DirectoryInfo rootDir)
        {
            // Only the date part is formatted, as a four-digit year, two-digit month and two-digit
            // day joined by hyphens, so the time of day never changes the folder name.
            string dayDir = Path.Combine(rootDir.FullName, Date.ToString("yyyy-MM-dd"));
            DirectoryInfo di;
            try
            {
                di = Directory.CreateDirectory(dayDir);
            }
            catch (Exception)
            {
                // The fallback does not touch the disk, so a missing folder shows up later as
                // Exists false.
                di = new DirectoryInfo(dayDir);
            }

            return di;
        }

        FileInfo GetTimeFixFileInfo()
        {
            if (!fileErrorChecker.CheckDirectory())
            {
                return null;
            }

            string fileName = "start_time.fix";

            // A null result means the directory could not be read. An empty array means the fix
            // file is missing, so an empty one is created.
            FileInfo[] fi = SafeFileAccess.GetFiles(CurrentDirectory, fileName);
            if (fi == null)
            {
                return null;
            }

            if (fi.Length == 0)
            {
                string fullname = SafeFileAccess.FullName(CurrentDirectory);
                if (string.IsNullOrEmpty(fullname))
                {
                    return null;
                }

                // if fix file not exist - create it
                FileStream fs = SafeFileAccess.OpenFile(
                    Path.Combine(fullname, fileName),
                    FileMode.OpenOrCreate,
                    FileAccess.ReadWrite,
                    FileShare.ReadWrite);

                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }

                // Reads again after the create attempt; if that attempt failed, the result is
                // still empty and null is returned.
                fi = SafeFileAccess.GetFiles(CurrentDirectory, fileName);
                if (fi == null || fi.Length == 0)
                {
                    return null;
                }
            }
            return fi[0];
        }

        IEnumerable<FileInfo> GetFiles()
        {
            if (!fileErrorChecker.CheckDirectory())
            {
                return null;
            }

            return SafeFileAccess.EnumerateFiles(CurrentDirectory, "*.blk");
        }

        public void CheckChanges(List<IMediaScheduleDayState> dayStates)
        {
            // Watcher events are processed on every call, but the full folder rescan runs only
            // when 10 seconds have passed since the last one.
            fileWatcher.CheckEvents();

            if ((DateTime.Now - lastCheckDate).TotalSeconds < checkPeriod)
                return;

            // Errors gathered by watcher callbacks are handed over before the availability check
            // adds its own state for this pass.
            fileErrorChecker.ReadAccumErrors(dayStates);
            fileErrorChecker.CheckDirectoryAvailable(dayStates);
            CheckFiles();

            lastCheckDate = DateTime.Now;
        }

        IFileInfoChange AddFile(FileInfo fileInfo)
        {
            // Returns null if the name is already listed, which lets CheckFiles try it as a change
            // instead.
            FileInfo oldFileInfo = FindByName(fileInfo.Name);
            if (oldFileInfo != null)
            {
                return null;
            }
            // Every change is tagged with the same fixed user name and marked as made by an
            // outside application.
            EditOperationInfo operationInfo = new EditOperationInfo("Block added","Block was added by an external application","","FentetorUserName");
            mediaBlockFiles.Add(fileInfo);

            return new BlkFileInfoAdd(fileInfo, Date, operationInfo);
        }

        IFileInfoChange ChangeBlkFile(FileInfo fileInfo)
        {
            FileInfo oldFileInfo = FindByName(fileInfo.Name);
            if (oldFileInfo == null)
            {
                //not possible, unless processed Added
                return AddFile(fileInfo);
            }

            // A file that no longer exists is not reported as changed; RemoveFile deals with it.
            if (!fileInfo.Exists)
            {
                return null;
            }

            // A file counts as changed only when its last-write time or length differs; rewriting
            // it with the same size and timestamp is not reported.
            if (oldFileInfo.LastWriteTime == fileInfo.LastWriteTime && 
                oldFileInfo.Length == fileInfo.Length)
            {
                return null;
            }

            // oldFileInfo came from the list itself, so this finds it unless the list changed
            // since FindByName.
            int index = mediaBlockFiles.IndexOf(oldFileInfo);
            if (index == -1)
            {
                return null;
            }
            EditOperationInfo operationInfo = new EditOperationInfo("Block changed", "Block was changed by an external application", "", "FentetorUserName");
            // Replacing the entry makes the new timestamp and length the baseline for the next
            // comparison.
            mediaBlockFiles[index] = fileInfo;
            return new BlkFileInfoChange(fileInfo, oldFileInfo, Date, operationInfo);
        }

        /// <summary>
        /// With no baseline, the first non-null input becomes the baseline and is then compared
        /// with itself, so it is stored but not reported. A null input returns null and leaves the
        /// baseline unchanged.
        /// </summary>
        IFileInfoChange ChangeFixFile(FileInfo fileInfo)
        {
            IFileInfoChange change = null;

            if (startTimeFix == null)
            {
                startTimeFix = fileInfo;
            }

            if (startTimeFix != null && fileInfo != null)
            {
                EditOperationInfo operationInfo = new EditOperationInfo("start_time.fix file changed", "start_time.fix file was changed by an external application", "", "FentetorUserName");
                if (startTimeFix.LastWriteTime != fileInfo.LastWriteTime ||
                    startTimeFix.Length != fileInfo.Length)
                {
                    change = new TimeFixFileInfoChange(fileInfo, startTimeFix, Date, operationInfo);
                    startTimeFix = fileInfo;
                }
            }
            return change;
        }

        /// <summary>
        /// The change carries the listed entry rather than the argument, so it describes the last
        /// known state of the file.
        /// </summary>
        IFileInfoChange RemoveFile(FileInfo fileInfo)
        {
            FileInfo oldFileInfo = FindByName(fileInfo.Name);
            if (oldFileInfo == null)
            {
                return null;
            }

            EditOperationInfo operationInfo = new EditOperationInfo("Block removed", "Block was removed by an external application", "", "FentetorUserName");
            mediaBlockFiles.Remove(oldFileInfo);
            // The removal is reported only when the name was listed, so a second delete event for
            // the same file yields nothing.
            return new BlkFileInfoRemove(oldFileInfo, Date, operationInfo);
        }

        void CheckFiles()
        {
            FileInfoChanges fileInfoChanges = new FileInfoChanges();

            var files = GetFiles();
            if (files == null)
            {
                return;
            }

            List<FileInfo> newFiles = new List<FileInfo>(files);

            IFileInfoChange fc;
            //check whethe new files were added and changed - changed only for blk files, checks timestamp and file length
            using (var dbglock = new DbgLock(checkLocker))
            {
                // For example, a name not yet listed gives an add, and a listed name whose length
                // changed gives a change. A listed name with the same timestamp and length gives
                // neither.
                foreach (var fileInfo in newFiles)
                {
                    fc = AddFile(fileInfo);
                    if (fc != null)
                    {
                        fileInfoChanges.Add(fc);
                    }
                    else
                    {
                        fc = ChangeBlkFile(fileInfo);
                        if (fc != null)
                        {
                            fileInfoChanges.Add(fc);
                        }
                    }
                }

                // сheck whether oldFiles were removed
                List<FileInfo> items = new List<FileInfo>();
                // Removals are collected first and applied afterwards, because RemoveFile changes
                // mediaBlockFiles while it is being enumerated.
                foreach (var oldFile in mediaBlockFiles)
                {
                    // Uses the same case-insensitive comparison as FindByName, so a file renamed
                    // only by case is not treated as removed.
                    if (!newFiles.Exists(x => string.Equals(x.Name, oldFile.Name, StringComparison.CurrentCultureIgnoreCase)))
                    {
                        items.Add(oldFile);
                    }
                }
                foreach (var oldFile in items)
                {
                    fc = RemoveFile(oldFile);
                    if (fc != null)
                    {
                        fileInfoChanges.Add(fc);
                    }
                }

                //check whethe airfix was changed
                FileInfo fi = GetTimeFixFileInfo();
                // GetTimeFixFileInfo may create an empty fix file first. A null result does not
                // change the baseline.
                IFileInfoChange ifc = ChangeFixFile(fi);
                if (ifc != null)
                {
                    fileInfoChanges.Add(ifc);
                }
            }

            // Subscribers are told only when at least one change was found. The event is raised
            // after the lock is released.
            if (fileInfoChanges.ChangesCount == 0)
            {
                return;
            }

            if (OnMediaDayChanges != null)
            {
                OnMediaDayChanges(fileInfoChanges);
            }
        }

        FileTypeChange GetFileTypeChanged(string ext)
        {
            // Expects an upper-cased extension; the caller upper-cases it.
            if (ext == ".BLK") return FileTypeChange.BLK;
            // Any file with a .fix extension maps to FIX, not only start_time.fix, and is compared
            // against the start_time.fix baseline.
            if (ext == ".FIX") return FileTypeChange.FIX;
            else return FileTypeChange.Undefined;
        }

        void OnFileChanged(List<IFileChange> fileChanges)
        {
            FileInfoChanges fileInfoChanges = new FileInfoChanges();

            foreach (var fileChage in fileChanges)
            {
                // Entries with no FileInfo are skipped. Deleted events can still work when a
                // FileInfo is created, because RemoveFile matches by name only.
                var fileInfo = SafeFileAccess.CreateFileInfo(fileChage.FileName);
                if (fileInfo == null)
                {
                    continue;
                }

                // Only .BLK and .FIX are handled. A fix-file Created or Deleted event is ignored,
                // and the periodic rescan picks it up.
                FileTypeChange changeType = GetFileTypeChanged(fileInfo.Extension.ToUpper());

                if (changeType == FileTypeChange.Undefined)
                {
                    continue;
                }

                IFileInfoChange fileInfoChange = null;
                // The lock is held for each change separately, so a concurrent rescan can run
                // between two entries of one batch.
                using (var dbglock = new DbgLock(checkLocker))
                {
                    switch (fileChage.ChangeType)
                    {
                        case WatcherChangeTypes.Created:
                            if (changeType == FileTypeChange.BLK)
                                fileInfoChange = AddFile(fileInfo);
                            break;

                        case WatcherChangeTypes.Changed:
                            // A Changed event for a name not yet listed is added, because
                            // ChangeBlkFile falls back to AddFile.
                            if (changeType == FileTypeChange.BLK)
                                fileInfoChange = ChangeBlkFile(fileInfo);
                            if (changeType == FileTypeChange.FIX)
                                fileInfoChange = ChangeFixFile(fileInfo);
                            break;

                        case WatcherChangeTypes.Deleted:
                            if (changeType == FileTypeChange.BLK)
                                fileInfoChange = RemoveFile(fileInfo);
                            break;
                    }
                }

                if (fileInfoChange != null)
                {
                    fileInfoChanges.Add(fileInfoChange);
                }
            }

            if (fileInfoChanges.ChangesCount == 0)
            {
                return;
            }

            if (OnMediaDayChanges != null)
            {
                OnMediaDayChanges(fileInfoChanges);
            }
        }

        #region IRelease
        public void Dispose()
        {
            // Unsubscribing first means no event still queued in the watcher reaches this object
            // while the watcher is being disposed.
            fileWatcher.OnFileChanged -= OnFileChanged;
            fileWatcher.Dispose();
        }
        #endregion
    }
}
