/*
 * Deletes old files from configured folders, can cap the total size of the files that remain, and
 * then removes old empty subfolders, all as one scheduled action. DoCleaner first walks each
 * folder with AddFilesRecursive. Depending on CalcSizeType, it collects matching files into one
 * shared list or into one list per folder, and it also gathers the non-root subfolders it reaches.
 * CleanFiles passes each file to IsDeleteFile, which deletes files older than LimitByDays and
 * queues the rest by creation time. When a size limit is set, CleanFiles then deletes the
 * earliest-created survivors until the remaining total fits. FolderCleanerArgs carries the
 * settings and persists them through a value container, and FolderParams wraps one folder path.
 */
using D3API;
using D3API.Common;
using D3API.Common.Action;
using D3API.Common.Plugin;
using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Actions;
using Solrovan.Helpers;
using Solrovan.Plugins.ScheduledTasks.Properties;
using Solrovan.Sys;
using NetHelpers.Localized;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Solrovan.Plugins.ScheduledTasks
{
    /// <summary>
    /// Plugin class that registers two log event IDs on creation and offers the cleaner action.
    /// Summary messages and failures are logged under LogEventID, while per-file and per-folder
    /// deletion messages go under LogEventID_Detail.
    /// </summary>
    [LocalizedDisplayName("ComponentTitle", typeof(Resources))]
    [LocalizedCategory("txt_Task_automation", typeof(Resources))]
    [LocalizedHelpURI("HelpUri", typeof(Resources))]
    [Extender("ScheduledTasks")]
    [LocalizedDescription("txt_ActionDesctiption", typeof(Resources))]
    [ResourceImage("disk_clean", typeof(Resources))]
    public class FolderCleaner : BasePlugin, IActionExtender
    {
        string LogEventID = "FolderCleaner";
        string LogEventID_Detail = "FolderCleaner.Detail";
        /// <summary>
        /// Every log entry in this class goes through this one instance, and DoCleaner flushes it
        /// when a run ends.
        /// </summary>
        InLog inLog = new InLog(10000);

        protected override void OnCreate()
        {
            base.OnCreate();

            DebugLog.Register(LogEventID, Resources.txt_LogEventName, true);
            DebugLog.Register(LogEventID_Detail, Resources.txt_LogEventNameDetail, true);
        }

        #region IActionExtender Members

        /// <summary>
        /// Offers the same single action whatever object is passed in; CreateArgs supplies default
        /// settings for it and DoCleaner carries it out.
        /// </summary>
        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            return new List<IAction>()
            {
                new DelegateAction( null, DoCleaner, CreateArgs, 
                                    "FolderCleaner.DoCleaner", 
                                    Resources.txt_ActionTitle, 
                                    Resources.txt_ActionDesctiption) 
            };
        }

        private ICloneable CreateArgs(IAction act)
        {
            return new FolderCleanerArgs();
        }

        /// <summary>
        /// Runs three phases that share one progress proxy: scanning, file cleanup and empty-folder
        /// cleanup. param must be a FolderCleanerArgs, otherwise the cast throws. Cancellation is
        /// checked between folders, every 100 files and for each folder in the last phase. An early
        /// return skips the summary messages, but the finally block still flushes the log.
        /// </summary>
        private void DoCleaner(IAction act, object obj, object param, IProgressCallback cb)
        {
            ProgressCallbackProxy progress = new ProgressCallbackProxy(cb);
            progress.Cancellable = new CancellableImpl();

            FolderCleanerArgs args = (FolderCleanerArgs)param;

            // Used only when CalcSizeType is 1, with one file list per configured folder, so the
            // size limit applies to each folder separately. With 0, all files go into
            // filesToDelete and the limit applies to their combined size.
            Dictionary<FolderParams, List<FileInfo>> folder_files_delete = new Dictionary<FolderParams, List<FileInfo>>();

            List<FileInfo> filesToDelete = new List<FileInfo>();
            // Receives the non-root subfolders reached during the scan, children before parents,
            // for the empty-folder phase.
            List<DirectoryInfo> folders = new List<DirectoryInfo>();

            // Scaning folders...............
            progress.From = 0;
            progress.To = args.Folders.Count;

            try
            {
                foreach (FolderParams fld in args.Folders)
                {
                    // A failure for one folder is logged and the scan moves on without advancing
                    // progress. This includes Dictionary.Add throwing when two entries have the
                    // same Path under CalcSizeType 1.
                    try
                    {
                        if (progress.IsCancelled()) return;
                        string path = fld.Path;
                        // Relative paths are resolved against the application base directory, so
                        // "logs" becomes the base directory plus "logs"; GetFullPath then
                        // normalizes segments such as "..".
                        if (!Path.IsPathRooted(path))
                            path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);

                        path = Path.GetFullPath(path);

                        // With CalcSizeType 0 the shared list is passed, so files from all folders
                        // pile up in it. Any other value gets a fresh list, which is kept only
                        // when the value is 1.
                        List<FileInfo> files_ = (args.CalcSizeType == 0) ? filesToDelete : new List<FileInfo>();

                        progress.Title = string.Format( Resources.txt_Scan, path);

                        // A null or empty FilesMask falls back to "*.*".
                        AddFilesRecursive(  true, args.CleanOnlySubfolders,
                                            new DirectoryInfo(path), 
                                            (!string.IsNullOrEmpty(args.FilesMask) ? args.FilesMask: "*.*"), 
                                            ref files_, ref folders, progress);
                        if (args.CalcSizeType == 1)
                            folder_files_delete.Add(fld, files_);

                        ++progress.Position;
                    }
                    catch (Exception ex)
                    {
                        inLog.Append(LogEventID, "DoCleaner", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
                    }
                }

                // Cleaning files.................
                long deletedVolume = 0;
                int deletedCount = 0;

                // Runs across all CleanFiles calls, so the progress position keeps counting from
                // one folder to the next.
                int seq_count = 0;
        
                progress.Title = Resources.txt_Clean_files;
                
                progress.From = progress.Position = 0;
                // Covers both sources, e.g. three folders with 10, 20 and 5 files under
                // CalcSizeType 1 give To = 35.
                progress.To = filesToDelete.Count + folder_files_delete.Sum(x => x.Value.Count);

                // In each mode only one source holds files, so either this loop or the call after
                // it has nothing to do.
                foreach (FolderParams fld in folder_files_delete.Keys)
                {
                    CleanFiles(args, fld, folder_files_delete[fld], ref deletedVolume, ref deletedCount, ref seq_count, progress);
                    if (progress.IsCancelled()) return;
                }

                CleanFiles(args, null, filesToDelete, ref deletedVolume, ref deletedCount, ref seq_count, progress);

                if (deletedCount > 0)
                {
                    // Integer division to kilobytes, e.g. 1,500,000 bytes is logged as 1,464
                    // KBytes.
                    inLog.Append(LogEventID, "DoCleaner", string.Format("Deleted {0} files of {1:N0} KBytes.", deletedCount, deletedVolume / 1024),
                        EVT_LOG_TYPE.DL_TEXT);
                }

                if (!args.DeleteEmptyFolders) return;

                // Cleaning folders...................
                int _deletedFolders = 0;
                // Subfolders were added after their own children, so a child deleted earlier in
                // this loop can leave its parent empty by the time the parent is checked.
                foreach (DirectoryInfo di in folders)
                {
                    if (progress.IsCancelled()) return;

                    // ByDateType 0 uses LastWriteTime, any other value CreationTime. seconds holds
                    // elapsed days, so an empty folder younger than LimitByDays is kept.
                    DateTime cur_dt  = (args.ByDateType == 0) ? di.LastWriteTime : di.CreationTime;

                    double  seconds = (DateTime.Now - cur_dt).TotalDays;
                    if (seconds < Convert.ToDouble(args.LimitByDays)) continue;

                    try
                    {
                        // Emptiness is checked live here, not taken from scan results, so files
                        // left behind by skipped or failed deletions keep their folder in place.
                        if( di.GetDirectories().Count() == 0 && 
                            di.GetFiles().Count() == 0)
                        {
                            try
                            {
                                di.Delete();
                                _deletedFolders++;
                                inLog.Append(LogEventID_Detail, "DoCleaner_Detail", 
                                    string.Format("Empty sub folder {0} deleted.",di.FullName), EVT_LOG_TYPE.DL_TEXT);
                            }
                            catch(Exception ex2)
                            {
                                inLog.Append(LogEventID, "DoCleaner", 
                                   string.Format("Sub folder {0} delete failed.", di.FullName), EVT_LOG_TYPE.DL_TEXT);
                                inLog.Append(LogEventID, "DoCleaner", ex2.ToString(), EVT_LOG_TYPE.DL_TEXT);
                            }
                        }
                    }
                    catch (Exception ex_deleteSub)
                    {
                        // A folder whose contents can't be listed is logged and skipped; the loop
                        // continues with the next one.
                        inLog.Append(LogEventID, "DoCleaner", 
                                   string.Format("Failed to query sub folder {0} contents.", di.FullName), EVT_LOG_TYPE.DL_TEXT);
                        inLog.Append(LogEventID, "DoCleaner", ex_deleteSub.ToString(), EVT_LOG_TYPE.DL_TEXT);
                    }
                }
                if (_deletedFolders > 0)
                {
                    inLog.Append(LogEventID, "DoCleaner", 
                               string.Format("Deleted {0} empty sub folders.", _deletedFolders), 
                                EVT_LOG_TYPE.DL_TEXT);
                }
            }
            finally
            {
                // Placed in finally so the flush runs on every exit, including cancellation and
                // the return when DeleteEmptyFolders is off.
                inLog.Flush();
            }
        }

        /// <summary>
        /// Depth-first: subfolders are walked before the folder's own files, and a folder is
        /// appended to folders only after its whole subtree. Recursive calls always pass false for
        /// isRoot and CleanOnlySubfolders, so skipping files applies only to the top folder. The
        /// top folder itself is never added to folders, so it is never removed as empty.
        /// </summary>
        private void AddFilesRecursive(bool isRoot, bool CleanOnlySubfolders, DirectoryInfo diFolder, 
                                        string filemasks, ref List<FileInfo> files, ref List<DirectoryInfo> folders, ProgressCallbackProxy progress)
        {
            try
            {
                foreach (DirectoryInfo sub in diFolder.GetDirectories())
                    AddFilesRecursive(false,false,sub, filemasks, ref files, ref folders, progress);

                if(isRoot)
                {
                    // Root files are skipped, but the root's subfolders were already scanned
                    // above.
                    if (CleanOnlySubfolders) return;
                }
                // Commas and semicolons both separate masks. For example, "*.log, *.tmp;;*.bak"
                // gives "*.log", " *.tmp" and "*.bak"; empty entries are dropped here, and the
                // Trim below removes the space.
                filemasks = filemasks.Replace(',', ';');
                string[] aFileMasks = filemasks.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                // Compares full paths ignoring case and is rebuilt for each folder.
                HashSet<string> addedInFolder = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string mask in aFileMasks)
                {
                    progress.Text = diFolder.FullName + "  " + mask;
                    // A file that matches more than one mask is added only once.
                    foreach (FileInfo fi in diFolder.GetFiles(mask.Trim()))
                        if (addedInFolder.Add(fi.FullName))
                            files.Add(fi);
                }
                if(!isRoot)
                    folders.Add(diFolder);
            }
            catch (IOException ex)
            {
                // IO errors are logged by message only as text, other exceptions in full as
                // errors. Each recursive call has its own catch, so a failing subfolder loses only
                // its own subtree. If listing this folder's subfolders fails, its files are not
                // collected and the folder is not added to folders.
                inLog.Append(LogEventID, "DoCleaner", ex.Message, EVT_LOG_TYPE.DL_TEXT);
            }
            catch (Exception ex)
            {
                inLog.Append(LogEventID, "DoCleaner", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
        }

        /// <summary>
        /// Checks every file against the age limit through IsDeleteFile, which either deletes the
        /// file or adds it to folder_summ_size and filesBySize. fld is null for the shared list.
        /// </summary>
        private void CleanFiles(FolderCleanerArgs args, FolderParams fld, List<FileInfo> files, ref long deletedVolume, ref int deletedCount, ref int seq_count, ProgressCallbackProxy progress)
        {
            long folder_summ_size = 0;

            // Despite its name this is keyed by creation time. SortedList keeps its keys
            // ascending, so index 0 holds the earliest surviving creation time, and files with the
            // same timestamp share a queue in scan order.
            SortedList<DateTime, Queue<FileInfo>> filesBySize = new SortedList<DateTime, Queue<FileInfo>>(files.Count);

            long folder_deletedVolume = 0;
            int folder_deletedCount = 0;

            foreach (FileInfo file in files)
            {
                DateTime cur_dt = (args.ByDateType == 0) ? file.LastWriteTime : file.CreationTime;
                IsDeleteFile(args, fld, cur_dt, file, ref filesBySize, ref folder_summ_size, ref folder_deletedVolume, ref folder_deletedCount);

                ++seq_count;
                // Fires at overall counts 99, 199, 299 and so on. A cancel here returns before
                // this call's counts reach the totals and before the size pass runs.
                if (seq_count % 100 == 99)
                {
                    if (progress.IsCancelled()) return;

                    progress.Position = seq_count;
                    progress.Text = file.FullName;
                }
            }

            deletedVolume += folder_deletedVolume;
            deletedCount += folder_deletedCount;

            // A LimitByMemory of zero or less turns the size cap off.
            if (args.LimitByMemory <= 0) return;

            // Megabytes to bytes in long arithmetic, e.g. 500 gives 524,288,000.
            long maxFolderSize = args.LimitByMemory * 1024 * 1024; // bytes

            // while current total folder size greater than limitation
            for (int i = 0; (i < filesBySize.Count); ++i)
            {
                // Stops once the total fits. For example, 600 MB of survivors against a 500 MB
                // limit deletes the earliest-created files until 500 MB or less remains.
                if (folder_summ_size <= maxFolderSize) break;

                DateTime curTime = filesBySize.Keys[i];
                Queue<FileInfo> fil = filesBySize[curTime];

                FileInfo fi = fil.Dequeue();
                // When the queue still holds files for this timestamp, --i cancels the loop's ++i,
                // so the same key is visited again. Once the key is removed, the next-newer key
                // moves to this index and becomes the next entry.
                if (fil.Count == 0)
                    filesBySize.Remove(curTime);
                --i;

                try
                {
                    long size = fi.Length;
                    DeleteFile(fi);
                    inLog.Append(LogEventID_Detail, "DoCleaner_Detail",
                        string.Format("File {0} size {1:N0} KBytes is deleted for exceeding the maximum amount of memory {2} > {3}.",
                        fi.FullName, size / 1024, folder_summ_size, maxFolderSize), EVT_LOG_TYPE.DL_TEXT);
                    // The total is reduced only after a successful delete. A file that fails to
                    // delete still counts toward the folder size, and the loop moves on to a
                    // newer timestamp.
                    folder_summ_size -= size;

                    deletedVolume += size;
                    deletedCount += 1;
                }
                catch (Exception ex)
                {
                    inLog.Append(LogEventID, "DoCleaner", string.Format("File {0} delete failed.", fi.FullName), EVT_LOG_TYPE.DL_TEXT);
                    inLog.Append(LogEventID, "DoCleaner", ex.ToString(), EVT_LOG_TYPE.DL_TEXT);
                }
                // Pauses 10 ms after each attempt, so 1,000 deletions add at least 10 seconds.
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Deletes the file once its age in days, measured from dt, reaches LimitByDays. With a
        /// limit of 30, a file 30.0 days old is deleted and one 29.9 days old is kept. A failed
        /// delete is logged, rethrown to the outer catch and logged again as an error. The finally
        /// block then treats the file as a survivor, so it counts toward the size total and the
        /// size pass may try it again.
        /// </summary>
        private bool IsDeleteFile(FolderCleanerArgs args, FolderParams fld, DateTime dt, FileInfo file, 
                                    ref SortedList<DateTime, Queue<FileInfo>> filesBySize, 
                                    ref long summ_folder_size, ref long deletedVolume, ref int deletedCount)
        {
            bool isDelete = false;
            long fsize = 0;
            try
            {
                double  seconds = (DateTime.Now - dt).TotalDays;
                if (seconds >= Convert.ToDouble(args.LimitByDays))
                {
                    try
                    {
                        // The size is read before the delete so it can be added to the totals.
                        fsize = file.Length;
                        DeleteFile(file);
                    }
                    catch (Exception ex_delete)
                    {
                        inLog.Append(LogEventID, "DoCleaner", string.Format("File {0} delete failed.", file.FullName), EVT_LOG_TYPE.DL_TEXT);
                        throw ex_delete;
                    }

                    inLog.Append(LogEventID_Detail, "DoCleaner_Detail", 
                        string.Format("File {0} size {1:N0} KBytes is deleted. Total days {2:N3} >= {3:N3}.",
                        file.FullName, fsize/1024, seconds, Convert.ToDouble(args.LimitByDays)), EVT_LOG_TYPE.DL_TEXT);
                    isDelete = true;
                }
            }
            catch (Exception ex)
            {
                inLog.Append(LogEventID, "DoCleaner", ex.ToString(), EVT_LOG_TYPE.DL_ERROR);
            }
            finally
            {
                if (!isDelete)
                {
                    // Survivors are always queued by CreationTime, whatever ByDateType is, so the
                    // size pass removes the earliest-created files first.
                    summ_folder_size += file.Length;
                    Queue<FileInfo> fl = null;
                    if (filesBySize.ContainsKey(file.CreationTime))
                        fl = filesBySize[file.CreationTime];
                    else
                    {    
                        fl = new Queue<FileInfo>();
                        filesBySize.Add(file.CreationTime,fl);
                    }
                    fl.Enqueue(file);
                }
                else
                {
                    // These counters belong to the caller's folder_deletedVolume and
                    // folder_deletedCount, which CleanFiles adds to the run totals.
                    deletedVolume += fsize;
                    deletedCount += 1;
                }
            }

            // 10 ms for every file checked, so 6,000 files take at least a minute.
            System.Threading.Thread.Sleep(10);

            return isDelete;
        }

        /// <summary>
        /// Clears the read-only flag first, because FileInfo.Delete throws
        /// UnauthorizedAccessException on read-only files.
        /// </summary>
        private void DeleteFile(FileInfo file)
        {
            if (file.IsReadOnly) file.IsReadOnly = false;
            file.Delete();
        }

        #endregion

        #region FolderCleaner types

        [System.ComponentModel.Editor(typeof(FolderCleanerEditor), typeof(System.Windows.Forms.UserControl))]
        public class FolderCleanerArgs : IVCSerializable, IVCDeserializable, ICloneable, IValidable
        {
            /// <summary>
            /// Defaults: all files, 30 days, no size cap, LastWriteTime for age, one shared size
            /// pool across folders, delete empty folders, include root files.
            /// </summary>
            public FolderCleanerArgs()
            {
                Folders = new List<FolderParams>();
                FilesMask = "*.*";
                
                LimitByDays = 30;
                LimitByMemory = 0;
                
                ByDateType = 0;
                CalcSizeType = 0;
                DeleteEmptyFolders = true;
                CleanOnlySubfolders = false;
            }

            /// <summary>
            /// In this file it is only saved, loaded and cloned.
            /// </summary>
            public string FoldersToCleanExtender
            {
                get;
                set;
            }
            
            public List<FolderParams> Folders
            {
                get;
                set;
            }

            public string FilesMask
            {
                get;
                set;
            }

            public int LimitByDays
            {
                get;
                set;
            }

            public long LimitByMemory
            {
                get;
                set;
            }

            public int ByDateType
            {
                get;
                set;
            }

            public int CalcSizeType
            {
                get;
                set;
            }

            public bool DeleteEmptyFolders
            {
                get;
                set;
            }

            public bool CleanOnlySubfolders
            {
                get;
                set;
            }

            #region IVCSerializable Members

            /// <summary>
            /// The folder list is flattened into FoldersCount plus keys Folder0 to FolderN-1, each
            /// holding a path, and LoadFrom reads the same keys. A null FoldersToCleanExtender is
            /// stored as an empty string.
            /// </summary>
            public void SaveTo(IValueContainer dst, ISerializeOptions options)
            {
                dst.SetValue("FoldersToCleanExtender", FoldersToCleanExtender ?? string.Empty);

                dst.SetValue("FoldersCount", Folders.Count);
                for (int i = 0;i < Folders.Count;i++)
                {
                    FolderParams fld = Folders[i];
                    dst.SetValue("Folder" + i, fld.ToString());
                }
                
                dst.SetValue("FilesMask", FilesMask);

                dst.SetValue("LimitByDays", LimitByDays);
                dst.SetValue("LimitByMemory", LimitByMemory);

                dst.SetValue("ByDateType", ByDateType);
                dst.SetValue("CalcSizeType", CalcSizeType);
                dst.SetValue("DeleteEmptyFolders", DeleteEmptyFolders);

                dst.SetValue("CleanOnlySubfolders", CleanOnlySubfolders);
            }

            #endregion

            #region IVCDeserializable Members

            /// <summary>
            /// Missing keys fall back to the constructor defaults. Folders are appended to the list
            /// already present, which the constructor creates empty, and empty entries are skipped.
            /// </summary>
            public void LoadFrom(IValueContainer src)
            {
                FoldersToCleanExtender = VCLoader.Load(src, "FoldersToCleanExtender", string.Empty);
                
                int fld_count = VCLoader.Load(src, "FoldersCount", 0);
                if (Folders == null) Folders = new List<FolderParams>(fld_count);
                
                for (int i = 0; i < fld_count; i++)
                {
                    string fld_s = VCLoader.Load(src, "Folder" + i, (string)null);
                    if (!string.IsNullOrEmpty(fld_s))
                        Folders.Add(FolderParams.Parse(fld_s));
                }

                FilesMask = VCLoader.Load(src, "FilesMask", "*.*");
                LimitByDays = VCLoader.Load(src, "LimitByDays", 30);
                LimitByMemory = VCLoader.Load(src, "LimitByMemory", 0);

                ByDateType = VCLoader.Load(src, "ByDateType", 0);
                CalcSizeType = VCLoader.Load(src, "CalcSizeType", 0);
                DeleteEmptyFolders = VCLoader.Load(src, "DeleteEmptyFolders", true);
                CleanOnlySubfolders = VCLoader.Load(src, "CleanOnlySubfolders", false);
            }

            #endregion

            #region ICloneable Members

            /// <summary>
            /// Copies each FolderParams into the clone's own list, so changing the clone's folders
            /// leaves the original unchanged.
            /// </summary>
            public object Clone()
            {
                FolderCleanerArgs clone = new FolderCleanerArgs();
                clone.FilesMask = FilesMask;
                clone.LimitByDays = this.LimitByDays;
                clone.LimitByMemory = this.LimitByMemory;
                clone.ByDateType = this.ByDateType;
                clone.CalcSizeType = this.CalcSizeType;
                clone.DeleteEmptyFolders = this.DeleteEmptyFolders;
                clone.CleanOnlySubfolders = this.CleanOnlySubfolders;
                clone.FoldersToCleanExtender = this.FoldersToCleanExtender;

                foreach (FolderParams fldpar in Folders)
                    clone.Folders.Add((FolderParams)fldpar.Clone());

                return clone;
            }

            #endregion

            #region IValidable Members

            /// <summary>
            /// Accepts any settings, returning true with a null message.
            /// </summary>
            public bool Validate(out string message)
            {
                message = null;
                return true;
            }

            #endregion
        }

        /// <summary>
        /// Equality compares GetHashCode results, which come from the Path string. Two instances
        /// with the same Path are therefore equal, which is how a repeated folder collides as a
        /// dictionary key in DoCleaner.
        /// </summary>
        public class FolderParams : ICloneable
        {
            public FolderParams()
            {
            }

            public FolderParams(FolderParams folderParams)
            {
                Path = folderParams.Path;
            }

            /// <summary>
            /// The path
            /// </summary>
            public string Path
            {
                get;
                set;
            }

            public override bool Equals(object obj)
            {
                return GetHashCode() == obj.GetHashCode();
            }

            public override int GetHashCode()
            {
                return Path.GetHashCode();
            }

            public override string ToString()
            {
                return Path;
            }

            /// <summary>
            /// Returns null for null or empty input. ToString and Parse form the string round trip
            /// used by SaveTo and LoadFrom.
            /// </summary>
            public static FolderParams Parse(string value)
            {
                if (string.IsNullOrEmpty(value)) return null;

                return new FolderParams() { Path = value };
            }

            public object Clone()
            {
                return new FolderParams(this);
            }
        }


        #endregion
    }
}
