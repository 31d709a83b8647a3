/*
 * Keeps a client-side cache of media blocks grouped by day in a MediaBlockManager. AddBlocks fills
 * the cache, and ApplyDifs applies incoming add, change and remove records and reports the ones it
 * actually applied through OnBlockChanged. Each day that AddBlocks touches is also registered in
 * DayRefs. Clear only asks DayRefs to check each day, and a day's blocks are dropped only when
 * DayRefs raises OnDayFree. BeginCommitOperation forwards an edit to the IWcfSchedule client and
 * does not change the local cache itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Core;
using TORBEVIA.ScheduleManager;

namespace TORBEVIA.ScheduleManager
{
    /// <summary>
    /// Клиентское хранилище блоков
    /// </summary>
    public class ClientBlockStore : IMediaBlockStore, IDisposable, IMediaBlockStoreEditor
    {
        /// <summary>
        /// Builds a store without a schedule client, so scheduleClient stays null and
        /// BeginCommitOperation has no client to forward edits to.
        /// </summary>
        public ClientBlockStore(IDebugLogStream logStream)
        {
            debugLogStream = logStream;
            dayRefs = new DayRefs(logStream);
            // Subscribing here ties day removal in blockManager to DayRefs; Dispose removes this
            // same handler.
            dayRefs.OnDayFree += OnDayFree;

            WriteDebugStream("ClientBlockStore", "Create ClientBlockStore");
        }

        /// <summary>
        /// Use this constructor when edits must be committed, since BeginCommitOperation calls
        /// scheduleClient.
        /// </summary>
        public ClientBlockStore(IWcfSchedule schedClient, IDebugLogStream logStream)
        {
			scheduleClient = schedClient;

			debugLogStream = logStream;
			dayRefs = new DayRefs(logStream);
			dayRefs.OnDayFree += OnDayFree;

			WriteDebugStream("ClientBlockStore", "Create ClientBlockStore with ScheduleClient");
		}

        #region Block manager
        /// <summary>
        /// Блок менеджер
        /// </summary>
        CatalogManager.MediaBlockManager blockManager = new CatalogManager.MediaBlockManager();
        #endregion

        public event EventHandler<IMediaScheduleDif> OnBlockChanged;

        public event EventHandler<MediaScheduleState> OnScheduleStateChanged;

        private IDebugLogStream debugLogStream;

        private IWcfSchedule scheduleClient;

        private DayRefs dayRefs;

        void WriteDebugStream(string theme, string body)
        {
            if (debugLogStream == null) return;
            debugLogStream.Write(TORBEVIA.Core.LogLevelEnum.Trace, body, theme);
        }

        #region IMediaBlockStore Members
        public IEnumerable<IMediaBlock> Get(DateTime from, DateTime to)
        {
            // Вернет мутабельный список
            return blockManager[from, to];
        }

        /// <summary>
        /// Загружает блоки в хранилище.
        /// </summary>
        public void Load(DateTime from, DateTime to)
        {
			throw new Exception("Not impl");
		}

        /// <summary>
        /// Registers a reference in DayRefs for every calendar day from from.Date to to.Date, so
        /// those days are counted as in use before blocks are stored in them.
        /// </summary>
        void LockDays(DateTime from, DateTime to)
        {
            foreach (var day in DateEnumerator.EachDay(from.Date, to.Date))
                LockDay(day);
        }

        /// <summary>
        /// Creates a day container in blockManager for each day of the range. A false result from
        /// AddDay is only logged, so an existing day does not stop the loop.
        /// </summary>
        void AddDays(DateTime from, DateTime to)
        {
            foreach (var day in DateEnumerator.EachDay(from.Date, to.Date))
            {
                var result = blockManager.AddDay(day);
                WriteDebugStream("AddBlocks", result ? String.Format("Client add day: {0}", day) : String.Format("Client can`t add day: {0}", day));
            }
        }

        void LockDay( DateTime day )
        {
			dayRefs.AddDayRef( day );
        }

        void ClearDay( DateTime day )
        {
        	dayRefs.CheckDayRef( day );
        }

        /// <summary>
        /// Добавляет блоки в хранилище
        /// </summary>
        public void AddBlocks(DateTime from, DateTime to, IEnumerable<IMediaBlock> blocks)
        {
            // Locking comes before adding, so every day that gets a container also has a reference
            // that Clear can later release.
            LockDays(from, to);
            AddDays(from, to);

            DateTime curBlockDate;
            bool result;
            foreach (IMediaBlock block in blocks)
            {
                // A block is filed under the date it starts on. A block starting at 23:50 belongs
                // to that day even if it runs past midnight.
                curBlockDate = block.StartTime.Date;

                // A block may start on a day outside from..to, so its own day is created here.
                // That extra day gets no DayRefs reference from LockDays.
                if (!blockManager.DayExists(curBlockDate))
                {
                    result = blockManager.AddDay(curBlockDate);
                    WriteDebugStream("AddBlocks", result ? String.Format("Client add day: {0}", curBlockDate) : String.Format("Client can`t add day: {0}", curBlockDate));
                }

                // Duplicates are skipped, so calling AddBlocks again with overlapping data does
                // not store the same block twice.
                if (!blockManager.BlockExists(curBlockDate, block))
                {
                    blockManager.AddBlock(block);
                }
            }

            // Сортирую блоки все отсортированы по времени начала всегда!!!
            blockManager.SortEachDay();
            WriteDebugStream("AddBlocks", String.Format("Client days instance count: {0}", blockManager.DaysCount));
        }

        /// <summary>
        /// Сообщает, существует ли указанный день в базе блоков.
        /// </summary>
        public bool Exists(DateTime day)
        {
            return blockManager.DayExists(day);
        }

        /// <summary>
        /// Сообщает, существует ли хоть один день из указанного отрезка в базе блоков.
        /// </summary>
        public bool Exists(DateTime from, DateTime to)
        {
            // Stops at the first day present in blockManager, so a hit on the first day checks
            // nothing further.
            foreach (var day in DateEnumerator.EachDay(from.Date, to.Date))
            {
                if (Exists(day))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Очищает заданный промежуток данных.
        /// </summary>
        public void Clear(DateTime from, DateTime to)
        {
            // The count is logged before any day is released, so it shows the number of days held
            // when Clear starts.
            WriteDebugStream("Clear", String.Format("Do client schedule date garbage collector. Lock days count: {0}", blockManager.DaysCount));

            foreach (var day in DateEnumerator.EachDay(from.Date, to.Date))
            {
                // ClearDay only calls CheckDayRef. Whether the day is actually removed depends on
                // DayRefs raising OnDayFree.
                ClearDay(day);
            }
        }

        /// <summary>
        /// Устанавливает режим AirTime для элемента расписания
        /// </summary>
        public void SetMediaScheduleItemAirTime(MediaScheduleItemAirTime airTimeItem)
        {
            // Looks the block up by id alone, without a date, and logs and returns when no block
            // has that id.
            IMediaBlock block = blockManager.FindBlock(airTimeItem.BlockId);
            if (block == null)
            {
                WriteDebugStream("SetMediaScheduleItemAirTime", String.Format("Can`t find IMediaBlock by id: {0}", airTimeItem.BlockId));
                return;
            }

            List<MediaScheduleItemAirTime> airTimeItems = new List<MediaScheduleItemAirTime>();
            airTimeItems.Add(airTimeItem);

            // ApplyAirTimeItems takes a list and a date, so the single item is wrapped in a
            // one-element list and applied to the day the block starts on.
            blockManager.ApplyAirTimeItems(block.StartTime.Date, airTimeItems);
        }

        public void BeginCommitOperation(IEditOperation editOperation)
        {
            // The operation is sent under its schedule interval id and wrapped in a new
            // Editor.EditOperationBase built from it.
            scheduleClient.CommitOperation(editOperation.ScheduleInterval.Id, new Editor.EditOperationBase(editOperation));
        }

        public void EndCommitOperation(IEditOperation operationBase)
        {
            throw new Exception("Unsгpported for client store");
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs when DayRefs raises OnDayFree; this is the only place in this class that removes a
        /// whole day from blockManager.
        /// </summary>
        void OnDayFree(DateTime day)
        {
            blockManager.RemoveDay(day);
        }

        public void ApplyDifs(List<IMediaBlockDif> blockDifs)
        {
            // Collects only the records that were actually applied, so listeners never receive
            // skipped ones.
            MediaScheduleDif differences = new MediaScheduleDif();
            
            foreach (IMediaBlockDif blockDif in blockDifs)
            {
                switch (blockDif.State)
                {
                    case DifState.Added:
                        {
                            IMediaBlock eventBlock = blockDif.NewItem as IMediaBlock;
                            // An Added record for a block already stored is ignored and is not
                            // reported.
                            if (blockManager.BlockExists(eventBlock.StartTime.Date, eventBlock))
                                break;

                            // The reported record has no old item, because nothing was replaced.
                            IMediaBlockDif eventBlockDif = new PlayerContract.MediaBlockDifImpl(eventBlock, null, blockDif.EditOperationInfo);
                            differences.AddDiffItem(eventBlockDif);

                            blockManager.AddBlock(eventBlock);
                            // Only the day of the added block is re-sorted, which keeps that day
                            // ordered by start time after an append.
                            blockManager.Sort(eventBlock.StartTime.Date);
                            break;
                        }
                    case DifState.Changed:
                        {
                            IMediaBlock eventBlock = blockDif.NewItem as IMediaBlock;
                            IMediaBlock eventOldBlock = blockDif.OldItem as IMediaBlock;

                            DateTime eventOldBlockDate = eventOldBlock.StartTime.Date;
                            // The stored block is found by the old item's start date and id. If it
                            // is not cached, the record is ignored.
                            IMediaBlock blockForUpdate = blockManager.FindBlock(eventOldBlockDate, eventOldBlock.Id);

                            if (blockForUpdate == null)
                                break;

                            // The report pairs the new block with the stored instance, not with
                            // the old item from the incoming record.
                            IMediaBlockDif eventBlockDif = new PlayerContract.MediaBlockDifImpl(eventBlock, blockForUpdate, blockDif.EditOperationInfo);
                            differences.AddDiffItem(eventBlockDif);

                            blockManager.UpdateBlock(eventBlock, blockForUpdate);
                            // The day that is re-sorted is the old block's start date.
                            blockManager.Sort(eventOldBlockDate);
                            break;
                        }
                    case DifState.Removed:
                        {
                            IMediaBlock eventOldBlock = blockDif.OldItem as IMediaBlock;
                            // Removal also looks the block up by the old start date and id, and
                            // records that are not found are skipped.
                            IMediaBlock blockForRemove = blockManager.FindBlock(eventOldBlock.StartTime.Date, eventOldBlock.Id);

                            if (blockForRemove == null)
                                break;

                            // A null new item marks the reported record as a removal.
                            IMediaBlockDif eventBlockDif = new PlayerContract.MediaBlockDifImpl(null, blockForRemove, blockDif.EditOperationInfo);
                            differences.AddDiffItem(eventBlockDif);

                            // No sort follows, since removing a block leaves the remaining order
                            // unchanged.
                            blockManager.RemoveBlock(blockForRemove);
                            break;
                        }
                }
            }

            // The event is raised once per call after all records are processed, even when no
            // record was applied.
            if (OnBlockChanged != null)
                OnBlockChanged(this, differences);
        }
        #endregion

        public void Dispose()
        {
            // The handler is unhooked before DayRefs is disposed, so no OnDayFree reaches
            // blockManager during teardown.
            dayRefs.OnDayFree -= OnDayFree;
			dayRefs.Dispose();

			blockManager.Dispose();
        }
    }
}
