/*
 * Cleans one flat debug log folder on a background task, first by age and then by total size.
 * CheckAndEraseObsoleteLogs raises a request flag and starts a worker task only when none is
 * registered. The worker keeps making passes while the flag is raised, so a request during a pass
 * produces one more pass instead of a second task. Each pass lists dated log files newest first,
 * deletes those older than DaysThreshold, zips the oldest uncompressed files until the recorded
 * total fits SizeThreshold, then deletes the oldest files until it fits. Dispose clears the
 * folder, which ends the loop and turns later calls into no-ops, then waits for the worker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Threading.Tasks;

namespace TORBEVIA.Core
{
    public class DebugLogCleaner : IDisposable
    {
        /// <summary>
        /// A null path makes the cleaner inert: both requests and Dispose return at once.
        /// </summary>
        public DebugLogCleaner(
                  IDebugLogStream dbgls
                , string          path
                ) {
            _debugLogStream             = dbgls;
            _theFolder                  = path   ;
            _theTask                    = null   ;
            _reqFlag                    = false  ;
            _daysThreshold              = 30     ;
            // 1073741824 bytes is 1024^3, which is one GiB.
            _sizeThreshold              = 1073741824;

            _debugLogStream.WriteInfo("DebugLogCleaner", "Cleaner created for folder \"{0}\"", _theFolder);
            _debugLogStream.WriteInfo("DebugLogCleaner", "File is obsolete after {0} days; total size threshold is {1} bytes", _daysThreshold, _sizeThreshold);
        }

        /// <summary>
        /// Thresholds are read at the start of each pass without locking, so a change takes effect
        /// from the next pass.
        /// </summary>
        public int DaysThreshold {
            get { return _daysThreshold; }
            set { _daysThreshold = value; }
        }

        public long SizeThreshold {
            get { return _sizeThreshold; }
            set { _sizeThreshold = value; }
        }

        // Will run the task if it's was not started yet.
        // If another task is already executing will set the flag to indicate
        // that something was changed and requested.
        public void CheckAndEraseObsoleteLogs() {
            if (_theFolder == null) {
                return;
            }
            _debugLogStream.WriteInfo("DebugLogCleaner", "Request to run cleaner");
            // The flag is raised before the task is created, so a worker that is already looping
            // sees it and runs another pass.
            _reqFlag    = true;
            var newTask = new Task(_LogFolderObsoleteCleaningTask);
            // CompareExchange installs the new task only into an empty slot; if a worker is
            // already registered, the new task is dropped without being started.
            if (Interlocked.CompareExchange(ref _theTask, newTask, null) == null) {
                newTask.Start();
            }
        }

        /// <summary>
        /// Clearing _theFolder stops the worker loop after its current pass and turns later
        /// requests into no-ops; the wait then blocks until the worker finishes. A second call
        /// returns immediately.
        /// </summary>
        public void Dispose() {
            if (_theFolder == null) {
                return;
            }
            _debugLogStream.WriteInfo("DebugLogCleaner", "Cleaner disposed");
            _theFolder  = null;
            var t       = _theTask;
            if (t != null) {
                t.Wait();
            }
        }

        /// <summary>
        /// True from the moment a task is registered until the worker clears _theTask at the end of
        /// its loop.
        /// </summary>
        public bool CleanerTaskActive() {
            return _theTask != null;
        }

        // Worker task body.
        // While one or more requests are declared will walk and cleanup logfolder
        // getting the values of needed parameters before every pass on the fly.
        private void _LogFolderObsoleteCleaningTask() {
            _debugLogStream.WriteInfo("DebugLogCleaner", "Task started");
            while (_reqFlag && _theFolder != null) {
                // The flag is cleared before the pass, so a request that arrives during the pass
                // triggers one more iteration.
                _reqFlag = false;
                _debugLogStream.WriteInfo(
                          "DebugLogCleaner"
                        , "Begin pass with tresholds: obsolete = {0} days; total size = {1} bytes"
                        , _daysThreshold
                        , _sizeThreshold
                        );
                // An exception is logged and the loop continues, so one failed pass does not end
                // the worker.
                try {
                    _DoOneObsoleteCleanupPass();
                }
                catch (Exception e) {
                    _debugLogStream.WriteException(e, null, "_LogFolderObsoleteCleaningTask");
                }
            }
            // Releasing the slot lets the next request start a fresh task.
            _theTask = null;
            _debugLogStream.WriteInfo("DebugLogCleaner", "Task ended");
        }

        /// <summary>
        /// Will erase only oldest log file given day limit if any
        /// After that take (optionaly) zip oldest files given 
        /// total size threshold of in comressed plus uncompressed
        /// files state.
        /// </summary>
        private void _DoOneObsoleteCleanupPass() {
            // The list is kept newest first, and each step trims or updates it in place, so the
            // next step sees only surviving files with their current sizes. Because age deletion
            // runs first, files past the day limit are deleted rather than compressed.
            var finfos = new List<LogFileInfo>();
            _BuildLogFileList(ref finfos);
            if (finfos.Count > 0) {
                _DeleteObsoleteFiles(ref finfos);
                _CompressAdultFiles (ref finfos);
                _DeleteFilesBySize( ref finfos);
            }
            finfos = null;
        }

        /// <summary>
        /// One log file entry. _stamp comes from the file name, not from file system times, and
        /// _fsize is replaced by the archive size once the file is zipped.
        /// </summary>
        private class LogFileInfo {
            public string   _fpath;
            public string   _fname;
            public long     _fsize;
            public DateTime _stamp;
            public bool     _zipped;
        }

        /// <summary>
        /// Lists top-level files whose names carry a date, skipping any stamped today, into a list
        /// sorted by stamp with the newest first.
        /// </summary>
        private void _BuildLogFileList(ref List<LogFileInfo> files) {
            var folder = _theFolder;
            if (folder == null) {
                return;
            }
            var dinfo  = new DirectoryInfo(folder);
            if (!dinfo.Exists) {
                return;
            }
            var fenum = default(IEnumerable<FileInfo>);
            try {
                fenum = dinfo.EnumerateFiles("*.*", SearchOption.TopDirectoryOnly);
            }
            catch (Exception e) {
                _debugLogStream.WriteException(e, null, "_BuildLogFileList");
                return;
            }
            if (fenum == null) {
                return;
            }
            // Only the date part is compared, so every file stamped on the current day is left
            // alone.
            var dtnow   = DateTime.Now.Date;
            foreach (var fileinfo in fenum) {
                // A file can vanish during enumeration, for example a .zip that the sibling check
                // below deleted a few iterations earlier.
                if (!File.Exists(fileinfo.FullName)) {
                    continue;
                }
                var fstamp = DebugLogFileName.ExtractDateTimeFromFileName(fileinfo.Name);
                // MinValue means the name matches neither known log name layout.
                if (fstamp == DateTime.MinValue || fstamp.Date == dtnow) {
                    continue;
                }
                var zipped = fileinfo.Extension == ".zip";
                if (!zipped) {
                    // If an uncompressed file still has a sibling 'name.zip', that archive is
                    // deleted and the original is left out of this pass; the original is listed
                    // again, uncompressed, on the next pass.
                    var zipfpath = fileinfo.FullName + ".zip";
                    if (File.Exists(zipfpath)) {
                        try {
                            File.Delete(zipfpath);
                        }
                        catch {
                        }
                        continue;
                    }
                }
                var finfo       = new LogFileInfo();
                finfo._fpath    = fileinfo.FullName;
                finfo._fname    = fileinfo.Name;
                finfo._fsize    = fileinfo.Length;
                finfo._stamp    = fstamp;
                finfo._zipped   = zipped;

                var fcount = files.Count;
                if (fcount <= 0) {
                    files.Add(finfo);
                    continue;
                }

                // Insertion keeps descending order: the index advances past every newer entry.
                // Example: stamps [t5, t2] and a new t3 give index 1 and the list [t5, t3, t2]; an
                // equal stamp is inserted before the existing one.
                var index = 0;
                while (index < fcount && files[index]._stamp > finfo._stamp) {
                    ++index;
                }
                if (index >= fcount) {
                    files.Add(finfo);
                    continue;
                }
                files.Insert(index, finfo);
            }
        } 

        /// <summary>
        /// The cutoff is today's midnight minus DaysThreshold. Because the list runs newest first,
        /// every entry from the first one at or before the cutoff to the end is obsolete. With 30
        /// days, a file stamped exactly at the cutoff is deleted and one a millisecond later is
        /// kept. Entries leave the list even when their File.Delete failed.
        /// </summary>
        private void _DeleteObsoleteFiles(ref List<LogFileInfo> files) {
            var fcnt = files.Count;
            if (fcnt == 0) {
                return;
            }
            var dtnow   = DateTime.Now;
            var dt1     = dtnow.Date.AddDays(-_daysThreshold);
            int ndx1    = 0;
            while (ndx1 < fcnt && files[ndx1]._stamp > dt1) {
                ++ndx1;
            }
            if (ndx1 >= fcnt) {
                return;
            }
            var ndxO    = ndx1;
            while (ndx1 < fcnt) {
                var fpath   = files[ndx1]._fpath;
                _debugLogStream.WriteInfo("DebugLogCleaner", "Delete obsolete log file \"{0}\" {1} bytes", fpath, files[ndx1]._fsize);
                try {
                    File.Delete(fpath);
                }
                catch {
                }
                ++ndx1;
            }
            files.RemoveRange(ndxO, fcnt - ndxO);
        }

        /// <summary>
        /// Walks from the oldest entry toward the newest while the recorded total exceeds
        /// SizeThreshold. Each uncompressed file is replaced by 'path.zip', which holds one entry
        /// under the original name. Example: total 1536 MB, threshold 1024 MB, and the oldest 400
        /// MB file zips to 40 MB; the total becomes 1176 MB, which is still above the threshold, so
        /// the next entry is processed.
        /// </summary>
        private void _CompressAdultFiles(ref List<LogFileInfo> files) {
            var totsz   = _CalculateLogArchiveSize(ref files); 
            var ndx     = files.Count - 1;
            while (ndx >= 0) {
                if (totsz <= _sizeThreshold) {
                    break;
                }
                var finfo = files[ndx];
                if (!finfo._zipped) {
                    var zipfpath = finfo._fpath + ".zip";
                    try {
                        try {
                            // Any leftover archive is removed first, because ZipFile.Open in
                            // Create mode fails when the file already exists.
                            File.Delete(zipfpath);
                        }
                        catch {
                        }
                        using (var fs = ZipFile.Open(zipfpath, ZipArchiveMode.Create)) {
                            fs.CreateEntryFromFile(finfo._fpath, finfo._fname);
                            
                        }
                        // The original is deleted and the entry switched to the archive only once
                        // the archive exists. If deleting the original throws, the handler removes
                        // the archive and the entry stays as it was.
                        if (File.Exists(zipfpath)) {
                            var fi2     = new FileInfo(zipfpath);
                            File.Delete(finfo._fpath);
                            _debugLogStream.WriteInfo("DebugLogCleaner", "Compress log file \"{0}\" size {1} ==> {2} bytes", finfo._fpath, finfo._fsize, fi2.Length);
                            finfo._fpath    = zipfpath;
                            totsz          -= finfo._fsize;
                            finfo._fsize    = fi2.Length;
                            totsz          += finfo._fsize;
                            finfo._zipped   = true;
                        }
                    } catch (Exception e) {
                        _debugLogStream.WriteException(e, null, "_CompressAdultFiles");
                        try {
                            File.Delete(zipfpath);
                        }
                        catch {
                        }
                    }
                }
                --ndx;
            }
        }

        /// <summary>
        /// Deletes files from the oldest end until the recorded total fits, then drops those
        /// entries from the list. Each size is subtracted even when File.Delete failed. Example:
        /// sizes 600, 500 and 400 MB (oldest last) with a 1024 MB threshold: 1500 drops to 1100
        /// after the 400 MB file and to 600 after the 500 MB file, so only the newest file remains.
        /// </summary>
        private void _DeleteFilesBySize(ref List<LogFileInfo> files) {
            var totsz   = _CalculateLogArchiveSize(ref files);
            var fcnt    = files.Count;
            var ndx     = fcnt;
            while (ndx > 0) {
                if (totsz <= _sizeThreshold) {
                    break;
                }
                --ndx;
                var finfo = files[ndx];
                try {
                    File.Delete(finfo._fpath);
                }
                catch {
                }
                _debugLogStream.WriteInfo("DebugLogCleaner", "Delete oldest log file \"{0}\" {1} bytes", finfo._fpath, finfo._fsize);
                totsz      -= finfo._fsize;
            }
            // An ndx of 0 means every entry was deleted.
            if (ndx <= 0) {
                files.Clear();
                return;
            }
            if (ndx < fcnt) {
                files.RemoveRange(ndx, fcnt - ndx);
            }
        }

        /// <summary>
        /// Sums the recorded sizes, which for zipped entries are the archive sizes.
        /// </summary>
        private long _CalculateLogArchiveSize(ref List<LogFileInfo> files) {
            var totsz = 0L;
            for (var i=0; i<files.Count; ++i) {
                totsz += files[i]._fsize;
            }
            return totsz;
        }

        private IDebugLogStream _debugLogStream;
        /// <summary>
        /// Null after Dispose; both the worker and new requests check it to stop.
        /// </summary>
        private string          _theFolder;
        /// <summary>
        /// Slot for the single worker task. CompareExchange sets it and the worker clears it, and
        /// it is volatile so readers on other threads see the latest value.
        /// </summary>
        private volatile Task   _theTask;
        /// <summary>
        /// Pending-request flag, raised by CheckAndEraseObsoleteLogs and cleared by the worker
        /// before each pass.
        /// </summary>
        private volatile bool   _reqFlag;
        private int             _daysThreshold;
        private long            _sizeThreshold;
    }
}
