/*
 * Scans the advertising grid on a lowest-priority worker thread for spots whose audio files are
 * missing. StartCheck stops any running scan and starts a new one. The scan clears the shared
 * conflict set, walks every row's first-column block, and records the DDB_ID of each spot in the
 * current schedule that fails the file check. It then raises OnCheckConflictDone. Callers query
 * results through ConflictExists and clear them through ResetConflicts, from any thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using NetHelpers;
using D3API.Common.Generic;

using MediaPlanner.Forms;
namespace MediaPlanner.ObjectModel.GridCells
{
    // AdvertisingPointEditor / ScheduleEditor
    public class AdvertisingGridContentChecker : IDisposable
    {
        /// <summary>
        /// Raised on the worker thread, and only when a scan finishes without an exception.
        /// </summary>
        public event CheckConflictDone OnCheckConflictDone;

        public AdvertisingGridContentChecker(IAdvertisingScheduleEditor editor)
        {
            scheduleEditor = editor;
        }

        // Запускаем поток проверки грида
        private void CreateThread(ThreadStart thread)
        {
            checkThread = new Thread(thread);
            checkThread.Priority = ThreadPriority.Lowest;
            checkThread.Name = "AdvertisingGridContentCheckerThread";
            checkThread.Start();
        }

        // Стартанули
        public void StartCheck()
        {
            // Stopping the previous scan first keeps two threads from filling the same set.
            Abort();
            CreateThread(CheckGrid);
        }

        // Есть ли конфликты для данного элемента
        public bool ConflictExists(int? ddbId)
        {
            // A spot without an id never counts as a conflict.
            if (!ddbId.HasValue)
                return false;

            return conflictSpots.Contains(ddbId.Value);
        }

        // Сбросить конфликты
        public void ResetConflicts()
        {
            conflictSpots.Clear();
        }

        #region Проверка грида

        private bool ContainsSpotError(Phonogram phonogram)
        {
            double defaultFrequency = scheduleEditor.GetMediaPlannerControl().CallbackTable.GetDefaultFrequency();
            foreach (IPhonogramItem item in phonogram.InnerPhonograms.Items)
            {
                // Only external phonograms are checked; other item kinds are skipped.
                if (!(item is ExternalPhonogram))
                    continue;
                ExternalPhonogram externalPhonogram = (ExternalPhonogram)item;

                // Items that carry text, or are text phonograms, have no file to check.
                if (externalPhonogram == null || !String.IsNullOrEmpty(externalPhonogram.Text) || externalPhonogram is TextPhonogram)
                    continue;

                // A null file name becomes an empty string, which File.Exists reports as missing,
                // so it counts as an error.
                string file = externalPhonogram.FileName != null ? externalPhonogram.FileName.Trim() : String.Empty;

                if (!System.IO.File.Exists(file))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Проверян грид и заколлбечиваем о найденых несоответствиях
        /// </summary>
        private void CheckGrid()
        {
            try
            {               
                var mainGrid = scheduleEditor.GetAdvertisingGridView();
                // Cleared at the start, so ConflictExists sees partial results while a scan runs.
                conflictSpots.Clear();
                for (int i = 0; i < mainGrid.RowsCount; i++)
                {
                    // Only column 0 of each row is examined.
                    GridBlock block = mainGrid.GetBlock(0, i);
                    if (block == null)
                        continue;

                    foreach (var refItem in block.Phonograms)
                    {
                        if (refItem == null || refItem.Value == null)
                            continue;
                        
                        Schedule sch = scheduleEditor.GetCurrentSchedule();
                        var phonogramSchedules = refItem.Value.CurrentSchedule;
                        
                        // Example: a spot whose CurrentSchedule is another schedule is still
                        // checked when its Parameters contain the current schedule's Id.
                        if (phonogramSchedules != sch)
                        {
                            var paramsSchedules = new List<int>(refItem.Parameters);
                            if (!paramsSchedules.Contains(sch.Id)) // Игнорируем спотов которых нет в текущем расписании
                                continue;
                        }

                        // The Contains check keeps each DDB_ID in the set only once.
                        if (ContainsSpotError(refItem.Value) && !conflictSpots.Contains(refItem.Value.DDB_ID))
                        {
                            conflictSpots.Add(refItem.Value.DDB_ID);
                        }
                    }

                }

                if (OnCheckConflictDone != null)
                {
                    OnCheckConflictDone();
                }

            }
            catch (Exception ex)
            {
                // Any exception ends the scan quietly; the set keeps what was found so far and the
                // event is not raised.
                Debug.WriteLine(ex.Message);
            }
        }
        #endregion

        // Остановить поток проверки
        private void Abort()
        {
            // Only a thread in exactly the Running state is aborted.
            if (checkThread != null && checkThread.ThreadState == System.Threading.ThreadState.Running)
                checkThread.Abort();
        }

        public void Dispose()
        {
            Abort();
        }

        private Thread checkThread;
        private IAdvertisingScheduleEditor scheduleEditor;
        /// <summary>
        /// Shared between the worker thread and callers on other threads, hence the thread-safe
        /// list.
        /// </summary>
        ThreadSafeList<int?> conflictSpots = new ThreadSafeList<int?>();
    }
}
