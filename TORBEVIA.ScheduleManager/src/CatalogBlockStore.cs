/*
 * Keeps an in-memory cache of schedule blocks, loaded day by day from a catalog of block files and
 * air-time files, and applies edits to both the files and the cache. The constructor wires a
 * day-reference tracker, a block manager, a day manager and the nested MediaBlockEditor,
 * subscribes to file-change and state events, and loads today and tomorrow. Load reads each
 * uncached day and arms hold tasks for today and tomorrow; a day is dropped from both managers
 * only in OnHoldDayRemoveEvent, once no reference to it is left. Edits arrive as commit operations
 * (EndCommitOperation) or as file changes (OnBlockFileChanges), and both go through the editor and
 * raise OnBlockChanged with a merged diff. Blocks this store edits itself are recorded in
 * editedBlockChecker, so that the next file change for the same block is applied to the cache but
 * left out of the raised diff.
 */
using PlayerContract;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BELTEZO;
using TORBEVIA.Schedule;
using TypesFactory = TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.CatalogManager;
using TORBEVIA.ScheduleManager.Editor;
using TORBEVIA.Core;


namespace TORBEVIA.ScheduleManager
{
    ///<summary>
    /// MediaSchedule catalog block store manager. 
    ///</summary>
    public class CatalogBlockStore : IMediaBlockStore, IDisposable, IMediaSchedulePath, IMediaBlockStoreEditor
    {
        /// <summary>
        /// Two task-id slots: index 0 holds the hold-removal task armed for today, index 1 the one
        /// for tomorrow. CheckHoldSchedules moves slot 1 into slot 0 once today's task no longer
        /// exists.
        /// </summary>
        private string[] holdScheduleTaskId = new string[2] ;

        /// <summary>
        /// Day reference tracker. Load adds a reference for each day it touches, Clear asks it to
        /// check days, and its OnDayFree event starts the delayed removal of a day.
        /// </summary>
        private DayRefs dayRefs;
        /// <summary>
        /// Cache of blocks per day. The same instance is handed to MediaBlockEditor, so edits made
        /// there are what Get returns.
        /// </summary>
        private IMediaBlockManager blockManager;
        /// <summary>
        /// File side of the catalog. It hands out block and air-time files and raises the
        /// file-change and schedule-state events this store forwards.
        /// </summary>
        private CatalogManager.IMediaDayManager dayManager;
        /// <summary>
        /// Single entry point for applying changes. Both commit commands and file-change
        /// notifications call into it.
        /// </summary>
        private IMediaBlockEditor mediaBlockEditor;
        /// <summary>
        /// Block ids this store changed itself, stored with the command's revision, or 0 for
        /// air-time writes. An id is removed when the matching file change is seen.
        /// </summary>
        private InternalEditedBlockChecker editedBlockChecker;
        private IScheduleTypesFactory schTypeFactory;
        /// <summary>
        /// Runs the HoldDayRemoveTaskItem tasks and is also asked whether a stored task id still
        /// exists.
        /// </summary>
        private TaskScheduler taskManager;
        /// <summary>
        /// BeginCommitOperation only enqueues operations here.
        /// </summary>
        private EditOperationQueueManager operationQueueManager;

        /// <summary>
        /// Event on block in schedule changed.
        /// </summary>
        public event EventHandler<IMediaScheduleDif> OnBlockChanged;

        /// <summary>
        /// Event on schedule state changed.
        /// </summary>
        public event EventHandler<MediaScheduleState> OnScheduleStateChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="taskScheduler"> Task scheduler.</param>
        /// <param name="editManager">Edit operation queue manager.</param>
        /// <param name="path"></param> location of catalog
        public CatalogBlockStore( TaskScheduler taskScheduler, EditOperationQueueManager editManager, string path, IScheduleTypesFactory schTypeFact )
        {
            // Logs the catalog path before any component is built, so a failure while constructing
            // still shows which catalog was used.
            MediaScheduleServerManager.DebugStream.Write( LogLevelEnum.Debug, string.Format( "Create CatalogBlockStore. Catalog path:{0}", path), "CatalogBlockStore" );
            taskManager = taskScheduler;
            operationQueueManager = editManager;

            // Must exist before Load runs at the end of the constructor, because Load adds a
            // reference for each loaded day.
            dayRefs = new DayRefs( MediaScheduleServerManager.DebugStream );
            dayRefs.OnDayFree += OnDayFree;
            blockManager = new MediaBlockManager();
            dayManager = new MediaDayManager( taskScheduler, path );
            schTypeFactory = schTypeFact;
            // The editor gets the same block and day managers as the store, so cache and files
            // stay paired for each edit.
            mediaBlockEditor = new MediaBlockEditor( blockManager, dayManager, schTypeFact);
            // Both subscriptions are made before the initial Load, so file changes raised while
            // today and tomorrow are read are not missed by this store.
            dayManager.OnBlockFileChanges += OnBlockFileChanges;
            dayManager.OnScheduleStateChanges += OnScheduleStateChanges;
            
            editedBlockChecker = new InternalEditedBlockChecker();
            // The current date is read once here. Loading today and tomorrow also arms the two
            // hold tasks through CheckHoldSchedules.
            DateTime today = DateTime.Now.Date;
            DateTime tommorow = today.AddDays( 1 );
            Load( today, tommorow );
        }

        #region IMediaBlockStore interface

        /// <summary>
        /// Schedule location path.
        /// </summary>
        public string Path 
        {
            get 
            {
                // Without a catalog directory the path is the empty string rather than null.
                if ( dayManager.DirectoryInfo == null ) return "";
                return SafeFileAccess.FullName( dayManager.DirectoryInfo );
            }
        }

        /// <summary>
        /// Get item from store.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <returns>Items from store.</returns>
        public IEnumerable<IMediaBlock> Get( DateTime from, DateTime to )
        {
            // Reads only the cache. Days that were never loaded are not read from disk here, so
            // callers need Load first.
            return blockManager[ from, to ];
        }

        /// <summary>
        /// Load some items to store.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public void Load( DateTime from, DateTime to )
        {
            // Each day in the range is handled on its own, so a range that is partly cached only
            // reads the missing days.
            foreach ( DateTime curDay in DateEnumerator.EachDay( from.Date, to.Date ) )
            {
                // A reference is added even for days already cached. This keeps them from being
                // removed by a pending hold-removal task.
                dayRefs.AddDayRef( curDay );
                // Has an effect only when curDay is today or tomorrow. Other days are left to the
                // reference counting alone.
                CheckHoldSchedules( curDay );
                // A day already in the cache is not reread, so repeated Load calls do not replace
                // blocks edited in memory.
                if ( ! blockManager.DayExists( curDay ) )
                {
                    IEnumerable<FileInfo> fileInfoItems = dayManager.GetBlockFiles( curDay );
                    // When no file list comes back, nothing is added for the day. DayExists stays
                    // false, and a later Load tries the day again.
                    if ( fileInfoItems != null )
                    {
                        // Blocks are read from a copied list of the files and sorted right after
                        // being added. Later lookups and air-time application work on the sorted
                        // day.
                        List< IMediaBlock > mediaItems = BlockReaderHepler.ReadMediaBlockFromFiles( curDay, new List<FileInfo>( fileInfoItems ), schTypeFactory );
                        blockManager.AddDay( curDay, mediaItems );
                        blockManager.Sort(curDay);
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, string.Format("Load blocks for day: {0}", curDay), "Load");
                        // Air times are applied only after the day's blocks are in the cache,
                        // because ApplyAirTimeItems matches them against cached blocks. A day
                        // without an air-time file just keeps its blocks.
                        FileInfo fiAirTimeFile = dayManager.GetAirTimeFile( curDay );
                        if ( fiAirTimeFile != null )
                        {
                            List<MediaScheduleItemAirTime> airTimeItems = ScheduleItemAirTimeHelper.ReadScheduleItemAirTimeFromFile( dayManager.GetAirTimeFile( curDay ) );
                            blockManager.ApplyAirTimeItems( curDay, airTimeItems );
                            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, string.Format("Load AirTimeItems for day: {0}. ItemsCount:{1}", curDay, airTimeItems.Count), "Load");
                        }
                    }
                }
            }
            // Logs the number of cached days after the whole range, as a way to watch how the
            // cache grows.
            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, string.Format("Days Instance count: {0}", blockManager.DaysCount), "Load" );
        }

        /// <summary>
        /// Arms a task that fires at the end of checkDay: at midnight tonight for today, and at
        /// midnight after tomorrow for tomorrow. When it fires, OnHoldDayRemoveEvent drops the day
        /// unless it is still referenced. Only one task per slot is kept alive at a time.
        /// </summary>
        private void CheckHoldSchedules( DateTime checkDay )
        {
            DateTime today = DateTime.Now.Date;
            DateTime tommorow = today.AddDays( 1 );
            // Days other than today and tomorrow never get a hold task.
            if ( today != checkDay && tommorow != checkDay ) return;

            // If today's slot holds an id, nothing new is armed for today. A live task means
            // nothing to do. A finished task means the date has rolled over, so tomorrow's id is
            // shifted into today's slot and tomorrow's slot is cleared.
            if ( today == checkDay && holdScheduleTaskId[0] != null )
            {
                if ( taskManager.Exists( holdScheduleTaskId[0] ) ) return;
                holdScheduleTaskId[0] = holdScheduleTaskId[1];
                holdScheduleTaskId[1] = null;
                return;
            }

            // A live task already covers tomorrow. If its task is gone or the slot is empty, a new
            // one is armed below.
            if ( tommorow == checkDay && holdScheduleTaskId[1] != null ) 
                if ( taskManager.Exists( holdScheduleTaskId[1] ) ) return;
 
            int seconds = 86400; // seconds in one day
            // Seconds left until midnight. Example at 18:00: elapsed is 64800, so deltaTime =
            // 86400 - 64800 = 21600.
            int deltaTime = seconds - (int) ( DateTime.Now - today ).TotalSeconds;
            if ( today == checkDay )
            {
                // Continuing the 18:00 example, today's task gets 21600 s (6 h), which lands on
                // midnight.
                seconds = deltaTime;
            }
            else
            {
                // For tomorrow the full day is added: 86400 + 21600 = 108000 s (30 h), which is
                // the end of tomorrow.
                seconds += deltaTime;
            }
            // The event is subscribed before the task is queued, so the handler is attached even
            // if the task fires right away.
            var task = new HoldDayRemoveTaskItem( checkDay, seconds );
            task.OnHoldDayRemoveEvent += OnHoldDayRemoveEvent;
            taskManager.AddTask( task );

            // The id is kept so the next call can ask taskManager whether the task is still
            // pending.
            if ( today == checkDay )
            {
                holdScheduleTaskId[0] = task.TaskId;
            }
            else
            {
                holdScheduleTaskId[1] = task.TaskId;
            }
        }

        /// <summary>
        /// Find item existing in store.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <returns>Items existing in store.</returns>
        public bool Exists( DateTime from, DateTime to )
        {
            // Returns true as soon as one day in the range is cached, so a partly loaded range
            // counts as existing. It returns false only when none of the days is cached.
            foreach ( DateTime curDay in DateEnumerator.EachDay( from.Date, to.Date ) )
            {
                if ( blockManager.DayExists( curDay ) ) return true;
            }
            return false;
        }

        /// <summary>
        /// Clear store from old items.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public void Clear( DateTime from, DateTime to )
        {
            // Logs the cache size before any reference is checked.
            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, string.Format("Do server schedule date garbage collector. Lock days count: {0}", blockManager.DaysCount), "Clear" );
            foreach ( DateTime curDay in DateEnumerator.EachDay( from.Date, to.Date ) )
            {
                // Nothing is removed directly here. Blocks leave the cache only in
                // OnHoldDayRemoveEvent, which is reached through dayRefs' OnDayFree or a hold
                // task.
                dayRefs.CheckDayRef( curDay );
            }
        }
        #endregion IMediaBlockStore interface

        #region IMediaBlockStoreEditor interface
        /// <summary>
        /// Applies one air-time confirmation to the cache, announces it, and then persists it in
        /// the background.
        /// </summary>
        public void SetMediaScheduleItemAirTime(MediaScheduleItemAirTime airTimeItem)
        {
            // A null item or one without an air time is logged and ignored. No event is raised and
            // nothing is written.
            if (airTimeItem == null)
            {
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Info, "airTimeItem is null", "SetMediaScheduleItemAirTime");
                return;
            }
            if (!airTimeItem.AirTime.HasValue)
            {
                MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Info, "airTimeItem.AirTime is null", "SetMediaScheduleItemAirTime");
                return;
            }
            MediaScheduleDif scheduleDif = new MediaScheduleDif();
            // The cache is changed first, and its diff is merged into a fresh diff that is sent to
            // subscribers.
            MediaScheduleDif localDif = (MediaScheduleDif)mediaBlockEditor.ApplyAirTimeItem(airTimeItem);
            scheduleDif.ApplyScheduleDif(localDif);
            // The event is raised before the file write starts, so subscribers see the change even
            // when the write later fails.
            if (OnBlockChanged != null) OnBlockChanged(this, scheduleDif);

            // Revision 0 marks an air-time record. When a later TimeFixFileInfoChange brings
            // air-time entries for this block, OnBlockFileChanges drops them from its diff and
            // clears this record.
            editedBlockChecker.Add(airTimeItem.BlockId, 0);
            // The air-time file is chosen by the date of the air time, not by the block's start
            // date.
            FileInfo airTime = dayManager.GetAirTimeFile(airTimeItem.AirTime.Value.Date);
            // The write runs on the thread pool and this method returns before it finishes. Two
            // quick calls can reach the file in either order, and write errors are only logged.
            Task.Run(() =>
                {
                    try
                    {
                        ScheduleItemAirTimeHelper.WriteScheduleItemAirTimeToFile(airTime, airTimeItem);
                    }
                    catch (Exception e)
                    {
                        MediaScheduleServerManager.DebugStream.WriteException(e, null, "SetMediaScheduleItemAirTime");
                    }
                }
            );
        }

        /// <summary>
        /// Apply changes.
        /// </summary>
        /// <param name="changes">Changes.</param>
        private void OnBlockFileChanges(IFileInfoChanges changes)
        {
            // build info about changes
            MediaScheduleDif dif = new MediaScheduleDif();
            // Changes that do not implement IApplyEditChange are skipped without any effect.
            foreach (IFileInfoChange fileInfoChange in changes.Items)
            {
                IApplyEditChange editChange = fileInfoChange as IApplyEditChange;
                if (editChange != null)
                {
                    // The cache is updated for each applicable change, including those whose diff
                    // is held back below.
                    MediaScheduleDif localDif = (MediaScheduleDif)editChange.ApplyChange(mediaBlockEditor);
                    IFreshBlockId freshBlockArg = fileInfoChange as IFreshBlockId;
                    // A change for a block recorded in editedBlockChecker uses up that record, and
                    // its diff is not merged into the event. One record therefore suppresses
                    // exactly one such change.
                    if (freshBlockArg != null && editedBlockChecker.Exists(freshBlockArg.BlockId))
                    {
                        editedBlockChecker.Remove(freshBlockArg.BlockId);
                    }
                    else
                    {
                        // For air-time file changes, only entries for recorded blocks are removed
                        // from the diff. Entries for other blocks are still reported.
                        TimeFixFileInfoChange tffic = fileInfoChange as TimeFixFileInfoChange;
                        if ( ( tffic != null ) && localDif.AirTimeInfoDifs.Any() )
                        {
                            // Collects the air-time entries whose block ids were recorded, so they
                            // can be dropped from localDif and their records cleared.
                            var editPart = localDif.AirTimeInfoDifs.Where( x => editedBlockChecker.Exists( x.MediaBlockId ) ).ToList();
                            if (editPart.Any() )
                            {
                                foreach ( var item in editPart )
                                {
                                    editedBlockChecker.Remove( item.MediaBlockId );
                                    localDif.RemoveRuntimeDiffItems( editPart );
                                }
                            }
                        }
                        // Diffs of all remaining changes are merged, so subscribers get one event
                        // per batch of file changes.
                        dif.ApplyScheduleDif(localDif);
                    }
                }
            }
            // Unlike EndCommitOperation, the event is raised only when a block or an air-time
            // entry actually changed.
            if (OnBlockChanged != null)
            {
                if (dif.ChangedBlocks.Any() || dif.AirTimeInfoDifs.Any() )
                {
                    OnBlockChanged(this, dif);
                }
            }
        }

        /// <summary>
        /// Forwards the day manager's state change to this store's subscribers, with the store as
        /// sender.
        /// </summary>
        private void OnScheduleStateChanges( MediaScheduleState scheduleState )
        {
            if ( OnScheduleStateChanged != null )
            {
                OnScheduleStateChanged( this, scheduleState );
            }
        }

        /// <summary>
        /// Event on day is free.
        /// </summary>
        /// <param name="day">Day.</param>
        private void OnDayFree(DateTime day)
        {
            // Removal is delayed rather than done at once. The task is given 60 as its delay
            // argument, the same parameter CheckHoldSchedules fills with seconds, and the handler
            // checks references again when the task fires.
            HoldDayRemoveTaskItem task = new HoldDayRemoveTaskItem( day, 60 );
            task.OnHoldDayRemoveEvent += OnHoldDayRemoveEvent;
            taskManager.AddTask( task );
        }

        /// <summary>
        /// Shared target of the OnDayFree tasks and the midnight hold tasks. A day that was
        /// referenced again in the meantime is kept.
        /// </summary>
        private void OnHoldDayRemoveEvent( DateTime day )
        {
            if ( dayRefs.ContainsDayRef( day ) )
            {
                return;
            }
            MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, string.Format("Remove day {0} from list", day), "OnDayFree");
            // Removal from the cache and from the day manager are tried independently. A failure
            // in either is only logged and does not stop the other.
            if ( !blockManager.RemoveDay( day ) ) { MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, string.Format("Can`t remove day {0} from block manager", day), "OnDayFree"); }
            if ( !dayManager.RemoveDay( day ) )   { MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, string.Format("Can`t remove day {0} from day manager", day), "OnDayFree");   }
        }

        /// <summary>
        /// BeginCommitOperation.
        /// </summary>
        /// <param name="editOperation">Edit operation.</param>
        public void BeginCommitOperation(IEditOperation editOperation)
        {
            // Only queues the operation. Its commands are applied when EndCommitOperation is
            // called with it.
            operationQueueManager.AddOperation(editOperation);
        }

        /// <summary>
        /// EndCommitOperation.
        /// </summary>
        /// <param name="editOperation">Edit operation.</param>
        public void EndCommitOperation(IEditOperation editOperation)
        {
            // An operation without a command list is ignored. No event is raised and no result is
            // sent back.
            IEditOperationItems editOperationItems = editOperation as IEditOperationItems;
            if (editOperationItems == null) return;

            // Собираем команды по блокам
            SortedDictionary<string, List<IEditCommand>> dictCommandsPerBlock = new SortedDictionary<string, List<IEditCommand>>();
            // Commands are grouped by block id. Blocks are then processed in the dictionary's key
            // order, and each block's commands keep their original order.
            foreach (IEditCommand cmd in editOperationItems.EditCommands)
            {
                if (!dictCommandsPerBlock.ContainsKey(cmd.MediaBlockId)) dictCommandsPerBlock.Add(cmd.MediaBlockId, new List<IEditCommand>());
                dictCommandsPerBlock[cmd.MediaBlockId].Add(cmd);
            }

            // Применяем команды и собираем информацию об этих командах
            MediaScheduleDif scheduleDif = new MediaScheduleDif();
            // Collects one state per applied command, and is sent back to the caller at the end.
            EditOperationState editOperationState = new EditOperationState(editOperation.Id);
            foreach (KeyValuePair<string, List<IEditCommand>> kvp in dictCommandsPerBlock)
            {
                // Обработка удаления блока
                IEditCommand removeCmd = kvp.Value.Find(x => x.CommandType == EditCommandType.RemoveBlockCmd);
                // If a block has a remove command, only that command is applied. The block's other
                // commands are skipped and get no state entry.
                if (removeCmd != null)
                {
                    // A remove command that does not implement IApplyEditChange produces no state
                    // entry.
                    IApplyEditChange removeApply = removeCmd as IApplyEditChange;
                    if (removeApply != null)
                    {
                        EditOperationInfo editOperationInfo = null;
                        IMediaScheduleDif localDif = removeApply.ApplyChange(mediaBlockEditor);
                        // Success means the diff lists at least one changed block and none in
                        // state Removed. Example: a diff with one block in another state is a
                        // Success, while an empty diff is an Error.
                        MediaBlockDifImpl changedItem = localDif.ChangedBlocks.FirstOrDefault(x => x.State == DifState.Removed);
                        bool fOk = (localDif.ChangedBlocks.Count() > 0) && (changedItem == null);
                        if (fOk)
                        {
                            // Recording the block with the command's revision keeps the file
                            // change caused by this edit out of a later OnBlockFileChanges event.
                            editedBlockChecker.Add(removeCmd.MediaBlockId, removeCmd.MediaBlockRevision);
                            scheduleDif.ApplyScheduleDif(localDif);

                            MediaBlockDifImpl lastItem = localDif.ChangedBlocks.LastOrDefault();
                            // On success, the command's info comes from the last changed block in
                            // its diff.
                            if (lastItem != null) editOperationInfo = lastItem.EditOperationInfo;
                        }
                        // When a Removed entry is present, its info is reported instead, together
                        // with the Error state.
                        if (changedItem != null) editOperationInfo = changedItem.EditOperationInfo;
                        editOperationState.AddCommandState(new EditCommandState(removeCmd.Id, fOk ? EditCommandStateType.Success : EditCommandStateType.Error, editOperationInfo));
                    }
                }
                else
                {
                    // Обработка команд не на удаления блока
                    foreach (IEditCommand cmd in kvp.Value)
                    {
                        // Each command is applied and judged on its own, so one failing command
                        // does not stop the later ones for the same block.
                        IApplyEditChange applyCmd = cmd as IApplyEditChange;
                        if (applyCmd != null)
                        {
                            EditOperationInfo editOperationInfo = null;
                            IMediaScheduleDif localDif = applyCmd.ApplyChange(mediaBlockEditor);
                            MediaBlockDifImpl changedItem = localDif.ChangedBlocks.FirstOrDefault(x => x.State == DifState.Removed);
                            bool fOk = (localDif.ChangedBlocks.Count() > 0) && (changedItem == null);
                            if (fOk)
                            {
                                editedBlockChecker.Add(cmd.MediaBlockId, cmd.MediaBlockRevision);
                                // A move also touches the target block, so that block is recorded
                                // too with its revision. This way both resulting file changes are
                                // held back.
                                if (applyCmd is MoveScheduleItemCmd)
                                {
                                    MoveScheduleItemCmd moveCmd = (MoveScheduleItemCmd)applyCmd;
                                    editedBlockChecker.Add(moveCmd.MediaBlockToMoveId, moveCmd.MediaBlockToMoveRevision);
                                }
                                
                                // Only successful diffs are merged, so failed commands add nothing
                                // to the event.
                                scheduleDif.ApplyScheduleDif(localDif);

                                MediaBlockDifImpl lastItem = localDif.ChangedBlocks.LastOrDefault();
                                if (lastItem != null) editOperationInfo = lastItem.EditOperationInfo;
                            }
                            if (changedItem != null) editOperationInfo = changedItem.EditOperationInfo;
                            editOperationState.AddCommandState(new EditCommandState(cmd.Id, fOk ? EditCommandStateType.Success : EditCommandStateType.Error, editOperationInfo));
                        }
                    }
                }
            }

            // Raised even when no command succeeded, in which case the diff is empty.
            if (OnBlockChanged != null)
            {
                OnBlockChanged(this, scheduleDif);
            }

            // The per-command result goes back only to operations that accept it, and only after
            // subscribers have seen the diff.
            IEditCommitOperationResult commitResult = editOperation as IEditCommitOperationResult;
            if (commitResult != null)
            {
                commitResult.SendCommitOperationResult(editOperationState);
            }

        }

        #endregion IMediaBlockStoreEditor interface

        #region IDisposable interface
        /// <summary>
        /// Dispose.
        /// </summary>
        public void Dispose()
        {
            // Handlers are detached before each component is disposed, so a late event cannot
            // reach a half-disposed store.
            dayRefs.OnDayFree -= OnDayFree;
            dayRefs.Dispose();
            dayManager.OnBlockFileChanges -= OnBlockFileChanges;
            dayManager.Dispose();
            ((IDisposable)blockManager).Dispose();
        }
        #endregion IDisposable interface

        /// <summary>
        /// Класс для внесения изменений в схему эфира
        /// </summary>
        protected class MediaBlockEditor : IMediaBlockEditor
        {
            /// <summary>
            /// Same manager instances as the enclosing store, so file writes and cache updates here
            /// are seen by its Get.
            /// </summary>
            private IMediaBlockManager blockManager;
            private CatalogManager.IMediaDayManager dayManager;
            private IScheduleTypesFactory schTypeFactory;

            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="mediaBlockManager">Менеджер блоков</param>
            /// <param name="mediaDayManager">Менеджер дней</param>
            public MediaBlockEditor(IMediaBlockManager mediaBlockManager, CatalogManager.IMediaDayManager mediaDayManager, IScheduleTypesFactory schTypeFact)
            {
                // Stores the shared managers and type factory. Nothing is loaded or opened until a
                // command is applied.
                blockManager = mediaBlockManager;
                dayManager = mediaDayManager;
                schTypeFactory = schTypeFact;
            }

            #region IMediaBlockEditor interface
            /// <summary>
            /// Добавить блок.
            /// </summary>
            /// <param name="cmd">Команда для блока.</param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public IMediaBlockDif AddBlock(IEditCommand cmd)
            {
                // Renumbers broken item ids before the file is written, so the saved block and the
                // cached block carry the same ids.
                IMediaBlock newBlock = cmd.MediaBlock;
                CheckDuplicatedInBlockId( newBlock );
                // The day manager allots a new file for the block. If none can be allotted,
                // nothing is written or cached and null is returned.
                FileInfo newBlockFile = dayManager.AddBlockFile( newBlock );
                if ( newBlockFile == null ) return null;

                // Обновляем Идентификатор блока
                newBlock.Id = BlockReaderHepler.BlockIdFromFilePath( newBlockFile.FullName );
                // Обновляем Краткий Идентификатор блока
                newBlock.ShortId = System.IO.Path.GetFileNameWithoutExtension(newBlockFile.Name).ToUpper();

                // Creating the file with OpenModes.CreateNew comes before any in-memory change. If
                // the write fails, blockManager is left untouched and null is returned.
                if ( ! BlockReaderHepler.WriteMediaBlockToFile( newBlock, newBlockFile, schTypeFactory, OpenModes.CreateNew) ) return null;

                // The block enters the cache only after its file was written, and the day is
                // resorted by start time.
                blockManager.AddBlock( newBlock );
                blockManager.Sort( newBlock.StartTime.Date );
                // cmd.MediaBlock is the same object as newBlock, so the diff already carries the
                // Id and ShortId taken from the file name.
                return new MediaBlockDifImpl( cmd.MediaBlock, null, cmd.OperationInfo );
            }

            /// <summary>
            /// Checks the block's item ids and renumbers all items when an id is 0, two ids are
            /// equal, or the highest id is not below CurId. Example: ids [3,1,3] with CurId 4 sort
            /// to [1,3,3], a duplicate is found, and the items become 4,5,6 with CurId ending at 7.
            /// </summary>
            private void CheckDuplicatedInBlockId( IMediaBlock mediaBlock )
            {
                var items = new List<IScheduleItem>( mediaBlock.ScheduleItems );
                // Sorting a copy leaves the block's own item order untouched, while equal ids end
                // up next to each other for the neighbour check.
                items.Sort( (item1, item2) => item1.InBlockId.CompareTo( item2.InBlockId ) );

                bool bFix = false; uint ibMaxId = 0;
                int count = items.Count;
                for ( int i = 0; i < count; i++ )
                {
                    ibMaxId = Math.Max( ibMaxId, items[i].InBlockId );
                    // Zero is treated as an invalid id, and the scan stops at the first problem
                    // found.
                    if ( items[ i ].InBlockId == 0 )
                    {
                        bFix = true;
                        MediaScheduleServerManager.DebugStream.Write( LogLevelEnum.Trace, string.Format( "Schedule item InBlockId can`t be 0. BlockId: {0}", mediaBlock.Id ), "CheckDuplicatedInBlockId" );
                        break;
                    }

                    if ( i < count - 1 )
                    {
                        // A neighbour comparison is enough to find duplicates because the copy is
                        // sorted.
                        if ( items[ i ].InBlockId == items[ i + 1 ].InBlockId )
                        {
                            bFix = true;
                            MediaScheduleServerManager.DebugStream.Write( LogLevelEnum.Trace, string.Format( "Schedule item InBlockId duplicate. BlockId: {0}", mediaBlock.Id ), "CheckDuplicatedInBlockId" );
                            break;
                        }
                    }
                }
                // CurId must stay above every id in use, so new items can take CurId without a
                // clash. Example: ids [1,2] with CurId 2 trigger renumbering to 2,3, and CurId
                // becomes 4.
                if ( ibMaxId >= mediaBlock.CurId )
                {
                    bFix = true;
                    MediaScheduleServerManager.DebugStream.Write( LogLevelEnum.Trace, string.Format( "IMediaBlock {0} with bad CurId", mediaBlock.Id ), "CheckDuplicatedInBlockId" );
                }
                if ( bFix )
                {
                    // Renumbering follows the block's own item order and moves CurId past the last
                    // id given. An empty block is left unchanged.
                    for ( int i = 0; i < mediaBlock.ScheduleItems.Count; i++ )
                    {
                        IScheduleItem scheduleItem = mediaBlock.ScheduleItems[ i ];
                        scheduleItem.InBlockId = mediaBlock.CurId++;
                    }
                }
            }

            /// <summary>
            /// Обновить блок
            /// </summary>
            /// <param name="cmd">Команда для блока</param>
            /// <returns>Преобразования эфира для этого блока</returns>
            public IMediaBlockDif UpdateBlock(IEditCommand cmd)
            {
                // The old block is looked up under the new block's start date. A block whose date
                // changed is not found there, and null is returned.
                DateTime day = cmd.MediaBlock.StartTime.Date;
                IMediaBlock oldBlock = blockManager.FindBlock( day, cmd.MediaBlockId ); 
                if ( oldBlock == null ) return null;

                long oldRevision = oldBlock.Revision;

                // The file is resolved from the block in the command. A block without a file gives
                // null before anything is written.
                FileInfo blockFile = dayManager.GetBlockFile( cmd.MediaBlock );
                if ( blockFile == null ) return null;

                IMediaBlock newBlock = cmd.MediaBlock;
                CheckDuplicatedInBlockId( newBlock );
                // The existing file is overwritten. If the write fails, the cache still holds the
                // old block.
                if ( ! BlockReaderHepler.WriteMediaBlockToFile( cmd.MediaBlock, blockFile, schTypeFactory, OpenModes.OpenOrCreate) ) return null;

                // The cache is replaced only after the file write succeeded, then the day is
                // resorted.
                blockManager.UpdateBlock( newBlock, oldBlock );
                blockManager.Sort( day );
                return new MediaBlockDifImpl( newBlock, oldBlock, cmd.OperationInfo );
            }

            /// <summary>
            /// Удалить блок.
            /// </summary>
            /// <param name="cmd">Команда для блока.</param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public IMediaBlockDif RemoveBlock(IEditCommand cmd)
            {
                // A failed removal returns null, so the command shows no changed block.
                if ( !RemoveMediaBlock(cmd.MediaBlock) ) return null;
                return new MediaBlockDifImpl( null, cmd.MediaBlock, cmd.OperationInfo);
            }

            /// <summary>
            /// Удалить блок по переданному файлу (внутр. фу-я не связанная с интерфейсом)
            /// </summary>
            /// <param name="mediaBlock"></param>
            /// <returns></returns>
            private bool RemoveMediaBlock(IMediaBlock mediaBlock)
            {
                // The file is deleted first. Only when that succeeds are the day manager's record
                // and the cache updated, so a failed delete leaves the block in place.
                if (mediaBlock == null) return false;
                FileInfo blockFile = dayManager.GetBlockFile(mediaBlock);
                if (blockFile == null) return false;

                if (!BlockReaderHepler.RemoveMediaBlockFile(blockFile)) return false;

                dayManager.RemoveBlockFile(mediaBlock);
                blockManager.RemoveBlock(mediaBlock);
                return true;
            }

            /// <summary>
            /// Разделить блок
            /// </summary>
            /// <param name="cmd">Команда для блока</param>
            /// <returns>Преобразования эфира для этого блока</returns>
            public List<IMediaBlockDif> SplitBlock(IEditCommand cmd)
            {
                // Cuts the command's block at the item with SplitElemId: that item and the ones
                // after it move to a new block starting at BlockPlanTime. The new block is written
                // through AddBlock and the shortened source through UpdateBlock.
                List<IMediaBlockDif> editOperationDif = new List<IMediaBlockDif>();

                var splitCmd = ( SplitBlockCmd ) cmd;
                IMediaBlock srcBlock = cmd.MediaBlock;
                // The new block starts as a full clone with zero size. It keeps that size when the
                // plan time lies outside the source.
                IMediaBlock dstBlock =  ( IMediaBlock )( ( ICloneable ) srcBlock ).Clone();
                dstBlock.StartTime = splitCmd.BlockPlanTime;
                dstBlock.Size = new TimeSpan( 0 );
                int ibSplitScheduleItemIndex = srcBlock.ScheduleItems.FindIndex( x => x.InBlockId == splitCmd.SplitElemId );
                // If the split item is missing, an empty list is returned and neither block is
                // changed.
                if ( ibSplitScheduleItemIndex < 0 ) 
                {
                    MediaScheduleServerManager.DebugStream.Write( LogLevelEnum.Trace, string.Format( "Can`t find schedule item with InBlockId: {0}", splitCmd.SplitElemId ), "SplitBlock" );
                    return editOperationDif;
                }

                DateTime ourPlanTime = srcBlock.StartTime.Add( srcBlock.Size );
                if ( splitCmd.BlockPlanTime >= srcBlock.StartTime && splitCmd.BlockPlanTime < ourPlanTime )
                {
                    // When the plan time falls inside the source, the part from it to the source's
                    // end is cut away. Example: a block starting at 10:00 with a size of 60 min, split
                    // at 10:20, gives the new block 40 min and leaves 20 min on the source.
                    dstBlock.Size = ourPlanTime - splitCmd.BlockPlanTime;
                    srcBlock.Size -= dstBlock.Size;
                }

                // Example with 5 items split at index 2: the clone drops its first 2 items and
                // keeps 3, and the source keeps its first 2.
                int srcItemsDelCount = srcBlock.ScheduleItems.Count - ibSplitScheduleItemIndex;
                dstBlock.ScheduleItems.RemoveRange( 0, ibSplitScheduleItemIndex );
                srcBlock.ScheduleItems.RemoveRange( ibSplitScheduleItemIndex, srcItemsDelCount );
                // The new block's CurId is one above its highest remaining id, or 1 when it has no
                // items. This satisfies the check in CheckDuplicatedInBlockId.
                dstBlock.CurId = (( dstBlock.ScheduleItems.Count > 0 ) ? dstBlock.ScheduleItems.Max( x => x.InBlockId ) : 0) + 1;

                // The new block is added first. If that fails, the list stays empty and the source
                // is not written, although cmd.MediaBlock has already been cut in memory.
                var editCmd = new AddBlockCmd( ( TypesFactory.MediaBlock )dstBlock, cmd.OperationInfo );
                var addDif = AddBlock(editCmd);
                if (addDif == null) return editOperationDif;
                editOperationDif.Add(addDif);

                // UpdateBlock runs with the same command, whose block now holds only the items
                // before the split. If it fails, the list holds just the add diff.
                var updateDif = UpdateBlock(cmd);
                if (updateDif == null) return editOperationDif;
                editOperationDif.Add(updateDif);

                return editOperationDif;
            }

            /// <summary>
            /// Добавить блок.
            /// </summary>
            /// <param name="fileInfoChange"></param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public IMediaBlockDif AddBlock(IFileInfoChange fileInfoChange)
            {
                // Reacts to a block file that appeared on disk. The block is read from that file
                // into the cache, and no file is written here.
                IMediaBlock newBlock = BlockReaderHepler.ReadMediaBlockFromFile( fileInfoChange.ScheduleDate, fileInfoChange.NewItem, schTypeFactory );
                if ( newBlock == null ) return null;
                blockManager.AddBlock( newBlock );
                blockManager.Sort( newBlock.StartTime.Date );
                return new MediaBlockDifImpl( newBlock, null, fileInfoChange.OperationInfo );
            }

            /// <summary>
            /// Обновить блок
            /// </summary>
            /// <param name="fileInfoChange"></param>
            /// <returns>Преобразования эфира для этого блока</returns>
            public IMediaBlockDif UpdateBlock(IFileInfoChange fileInfoChange)
            {
                // The replacement is read from the changed file and matched by NewItemId. A block
                // not in the cache gives null.
                IMediaBlock newBlock = BlockReaderHepler.ReadMediaBlockFromFile( fileInfoChange.ScheduleDate, fileInfoChange.NewItem, schTypeFactory );
                IMediaBlock oldBlock = blockManager.FindBlock( fileInfoChange.ScheduleDate, fileInfoChange.NewItemId );  
                if ( oldBlock == null ) return null;
                blockManager.UpdateBlock( newBlock, oldBlock );
                blockManager.Sort( fileInfoChange.ScheduleDate );
                return new MediaBlockDifImpl( newBlock, oldBlock, fileInfoChange.OperationInfo );
            }

            /// <summary>
            /// Удалить блок.
            /// </summary>
            /// <param name="fileInfoChange"></param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public IMediaBlockDif RemoveBlock(IFileInfoChange fileInfoChange)
            {
                // Touches only the cache. No file is deleted here, unlike RemoveMediaBlock.
                IMediaBlock oldBlock = blockManager.FindBlock( fileInfoChange.ScheduleDate, fileInfoChange.OldItemId );  
                if ( oldBlock == null ) return null;
                blockManager.RemoveBlock( oldBlock );
                return new MediaBlockDifImpl( null, oldBlock, fileInfoChange.OperationInfo );
            }

            /// <summary>
            /// Применить подтверждения запуска в эфир программ для всего дня.
            /// </summary>
            /// <param name="fileInfoChange"></param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public IMediaScheduleDif ApplyAirTimeItems( IFileInfoChange fileInfoChange )
            {
                // Reads air-time items for the whole day from the new file, passing the length of
                // the old file along with it.
                MediaScheduleDif localDif = new MediaScheduleDif();
                List<MediaScheduleItemAirTime> airTimeItems = ScheduleItemAirTimeHelper.ReadScheduleItemAirTimeFromFile( fileInfoChange.NewItem, fileInfoChange.OldItem.Length );
                
                // A day that is not cached gets an empty diff, and the items are not applied.
                if ( blockManager.DayExists( fileInfoChange.ScheduleDate ) )
                {
                    var removedItems = blockManager[ fileInfoChange.ScheduleDate ].Where( x => airTimeItems.Exists( y => y.BlockId == x.Id ) );

                    blockManager.ApplyAirTimeItems( fileInfoChange.ScheduleDate, airTimeItems );

                    // Blocks are taken after applying, so the diff holds their updated air-time
                    // info.
                    var scheduleChangedItems = blockManager[ fileInfoChange.ScheduleDate ].Where( x => airTimeItems.Exists( y => y.BlockId == x.Id ) );
                    foreach ( var scheduleChanged in scheduleChangedItems )
                    {
                        foreach ( var scheduleElem in scheduleChanged.ScheduleItems )
                        {
                            // An element qualifies when any read item has its InBlockId as ElemId,
                            // without checking that item's BlockId.
                            if ( !airTimeItems.Exists( x => x.ElemId == scheduleElem.InBlockId ) ) continue;
                            AirTimeInfoDif diffItem = new AirTimeInfoDif
                            {
                                MediaBlockId = scheduleChanged.Id,
                                ScheduleItemInBlockId = scheduleElem.InBlockId,
                                AirTime = scheduleElem.GetAirTimeInfo()
                            };
                            localDif.AddRuntimeDiffItem( diffItem );
                        }
                    }
                }
                return localDif;
            }

            /// <summary>
            /// Вставить элемент в блок.
            /// </summary>
            /// <param name="cmd">Команда для блока.</param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public IMediaBlockDif InsertScheduleItem(InsertScheduleItemCmd cmd)
            {
                // Inserts an item through an editing session: the edit is made on NewBlock,
                // committed, and only then placed in the cache. Each failure returns a diff with
                // no blocks that carries the reason.
                BlockEditingSession blockSessionEdit = null;
                
                try
                {
                    blockSessionEdit = new BlockEditingSession(blockManager, dayManager, schTypeFactory, OpenModes.OpenOrCreate);
                    if (!blockSessionEdit.OpenSession(cmd.MediaBlockId))
                    {
                        var editOperationInfo = new EditOperationInfo("Insert Schedule Item Fault", string.Format("Can`t open block editing session for MediaBlockId:{0}", cmd.MediaBlockId), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "InsertScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }

                    var srcBlock = blockSessionEdit.OldBlock;
                    var desBlock = blockSessionEdit.NewBlock;
                    var insItem = cmd.ScheduleItem;
                    // The inserted item is bound to the new block and takes its next id. Example:
                    // with CurId 7 the item gets 7, and CurId becomes 8.
                    insItem.Block = desBlock;
                    insItem.InBlockId = desBlock.CurId++;

                    // Position is relative to cmd.InBlockId. A missing reference item fails the
                    // insert before anything is committed.
                    if (!InsertItem(desBlock, insItem, cmd.InBlockId, cmd.InsertAfter))
                    {
                        var editOperationInfo = new EditOperationInfo("Insert Schedule Item Fault", string.Format("Can`t find schedule item with IbBlockId = {0}, MediaBlockId = {1}", cmd.InBlockId.Value, desBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "InsertScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }

                    if (!blockSessionEdit.CommitChanges())
                    {
                        var editOperationInfo = new EditOperationInfo("Insert Schedule Item Fault", string.Format("Can`t commit block session editing item with BlockId = {0}", desBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "InsertScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }
                    // The cache is updated only after the session committed, replacing the old
                    // block with the edited copy.
                    blockManager.UpdateBlock(desBlock, srcBlock);
                    // The extended info tells the caller the block id and the id given to the new
                    // item.
                    var editOperationInfoExt = new EditOperationInfoExt(cmd.OperationInfo);
                    editOperationInfoExt.BlockId = desBlock.Id;
                    editOperationInfoExt.ScheduleItemInBlockId = insItem.InBlockId;
                    return new MediaBlockDifImpl(desBlock, srcBlock, editOperationInfoExt);
                }
                finally
                {
                    // The session is closed on each return path and on exceptions, once it was
                    // created.
                    if (blockSessionEdit != null) blockSessionEdit.CloseSession();
                }
            }

            /// <summary>
            /// Вставка элемента в блок.
            /// </summary>
            /// <param name="newBlock">Блок</param>
            /// <param name="insItem">Вставляемы объект</param>
            /// <param name="inBlockId">Идентификатор элемента, за которым надо вставить объект</param>
            /// <param name="insertAfter">После, или до элемента с идентификатором inBlockId</param>
            private bool InsertItem(IMediaBlock newBlock, IScheduleItem insItem, uint? inBlockId, bool insertAfter)
            {
                // A null or zero reference id means one end of the list: append when inserting
                // after, front when inserting before. Example: ids [4,7,9] with reference 7 and
                // insertAfter give index 1+1=2, so the list becomes [4,7,new,9].
                List<IScheduleItem> scheduleItems = newBlock.ScheduleItems;
                if ( inBlockId == null || inBlockId.Value == 0 )
                {
                    if ( insertAfter == true )
                    {
                        scheduleItems.Add( insItem );
                    }
                    else
                    {
                        scheduleItems.Insert( 0, insItem );
                    }
                }
                else
                {
                    int ii = scheduleItems.FindIndex( o => o.InBlockId == inBlockId.Value );
                    // An unknown reference id returns false and leaves the list unchanged.
                    if ( ii == -1 ) return false;
                    if ( insertAfter == true ) ii += 1;
                    scheduleItems.Insert( ii, insItem );
                }
                return true;
            }

            /// <summary>
            /// Обновить элемент в блоке.
            /// </summary>
            /// <param name="cmd">Команда для блока.</param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public IMediaBlockDif UpdateScheduleItem(UpdateScheduleItemCmd cmd)
            {
                // Replaces one item in place through an editing session. The item keeps its
                // position and its InBlockId.
                BlockEditingSession blockSessionEdit = null;
                try
                {
                    blockSessionEdit = new BlockEditingSession(blockManager, dayManager, schTypeFactory, OpenModes.OpenOrCreate);
                    if (!blockSessionEdit.OpenSession(cmd.MediaBlockId))
                    {
                        var editOperationInfo = new EditOperationInfo("Update Schedule Item Fault", string.Format("Can`t open block editing session for MediaBlockId:{0}", cmd.MediaBlockId), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "UpdateScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }
                    var oldBlock = blockSessionEdit.OldBlock;
                    var newBlock = blockSessionEdit.NewBlock;

                    var scheduleItems = newBlock.ScheduleItems;
                    var oldItem = scheduleItems.FirstOrDefault( o => o.InBlockId == cmd.ScheduleItem.InBlockId );
                    if (oldItem == null)
                    {
                        var editOperationInfo = new EditOperationInfo("Update Schedule Item Fault", string.Format("Can`t find ScheduleItem by ScheduleItem.InBlockId {0} in BlockId = {1}", cmd.ScheduleItem.InBlockId, newBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "UpdateScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }

                    // The replacement takes over the Block reference of the item it replaces.
                    cmd.ScheduleItem.Block = oldItem.Block;
                    int iin = scheduleItems.IndexOf( oldItem );
                    scheduleItems[ iin ] = cmd.ScheduleItem;

                    if (!blockSessionEdit.CommitChanges())
                    {
                        var editOperationInfo = new EditOperationInfo("Update Schedule Item Fault", string.Format("Can`t commit block session editing item with BlockId = {0}", newBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "UpdateScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }
                    blockManager.UpdateBlock(newBlock, oldBlock);
                    var editOperationInfoExt = new EditOperationInfoExt(cmd.OperationInfo);
                    editOperationInfoExt.BlockId = newBlock.Id;
                    // The diff info names the id of the replaced item, which is also the id of the
                    // new one.
                    editOperationInfoExt.ScheduleItemInBlockId = oldItem.InBlockId;
                    return new MediaBlockDifImpl(newBlock, oldBlock, editOperationInfoExt);
                }
                finally
                {
                    if (blockSessionEdit != null) blockSessionEdit.CloseSession();
                }
            }

            /// <summary>
            /// Удалить элемент из блока.
            /// </summary>
            /// <param name="cmd">Команда для блока.</param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public IMediaBlockDif RemoveScheduleItem(RemoveScheduleItemCmd cmd)
            {
                // Removes one item through an editing session. The cache is updated only after a
                // successful commit.
                BlockEditingSession blockSessionEdit = null;
                try
                {
                    blockSessionEdit = new BlockEditingSession(blockManager, dayManager, schTypeFactory, OpenModes.OpenOrCreate);
                    if (!blockSessionEdit.OpenSession(cmd.MediaBlockId))
                    {
                        var editOperationInfo = new EditOperationInfo("Remove Schedule Item Fault", string.Format("Can`t open block editing session for MediaBlockId:{0}", cmd.MediaBlockId), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "RemoveScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }
                    var oldBlock = blockSessionEdit.OldBlock;
                    var newBlock = blockSessionEdit.NewBlock;

                    var scheduleItems = newBlock.ScheduleItems;
                    var oldItem = scheduleItems.FirstOrDefault( o => o.InBlockId == cmd.ScheduleItem.InBlockId );
                    if (oldItem == null)
                    {
                        var editOperationInfo = new EditOperationInfo("Remove Schedule Item Fault", string.Format("Can`t find ScheduleItem by ScheduleItem.InBlockId {0} in BlockId = {1}", cmd.ScheduleItem.InBlockId, newBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "RemoveScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }
                    // The item is removed from the session's new block. The old block stays
                    // untouched for the diff.
                    newBlock.ScheduleItems.Remove(oldItem);
                    if (!blockSessionEdit.CommitChanges())
                    {
                        var editOperationInfo = new EditOperationInfo("Remove Schedule Item Fault", string.Format("Can`t commit block session editing item with BlockId = {0}", newBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "RemoveScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }
                    blockManager.UpdateBlock(newBlock, oldBlock);
                    var editOperationInfoExt = new EditOperationInfoExt(cmd.OperationInfo);
                    editOperationInfoExt.BlockId = newBlock.Id;
                    editOperationInfoExt.ScheduleItemInBlockId = oldItem.InBlockId;
                    return new MediaBlockDifImpl(newBlock, oldBlock, editOperationInfoExt);
                }
                finally
                {
                    if (blockSessionEdit != null) blockSessionEdit.CloseSession();
                }
            }
            /// <summary>
            /// Переместить элемент в блоке.
            /// </summary>
            /// <param name="cmd">Команда для блока.</param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public IMediaBlockDif MoveScheduleItemInsideBlock(MoveScheduleItemCmd cmd)
            {
                // Moves an item within one block: it is taken out, given a new id, and reinserted
                // next to cmd.InBlockId.
                BlockEditingSession blockSessionEdit = null;
                try
                {
                    blockSessionEdit = new BlockEditingSession(blockManager, dayManager, schTypeFactory, OpenModes.OpenOrCreate);
                    if (!blockSessionEdit.OpenSession(cmd.MediaBlockId))
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item Fault", string.Format("Can`t open block editing session for MediaBlockId:{0}", cmd.MediaBlockId), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }
                    var oldBlock = blockSessionEdit.OldBlock;
                    var newBlock = blockSessionEdit.NewBlock;

                    var scheduleItems = newBlock.ScheduleItems;
                    var moveItem = scheduleItems.FirstOrDefault( o => o.InBlockId == cmd.ScheduleItem.InBlockId );
                    if (moveItem == null)
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item Fault", string.Format("Can`t find ScheduleItem by ScheduleItem.InBlockId {0} in BlockId = {1}", cmd.ScheduleItem.InBlockId, newBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }

                    // The item is removed before the target is looked up. Naming the moved item
                    // itself as reference therefore fails with the not-found error.
                    if (!newBlock.ScheduleItems.Remove(moveItem))
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item Fault", string.Format("Can`t remove schedule item from block"), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }

                    moveItem.Block = newBlock;
                    // The moved item gets a fresh id from CurId, so its old id is gone after the
                    // move.
                    moveItem.InBlockId = newBlock.CurId++;

                    if (!InsertItem(newBlock, moveItem, cmd.InBlockId, cmd.InsertAfter))
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item Fault", string.Format("Can`t find schedule item with IbBlockId = {0}, MediaBlockId = {1}", cmd.InBlockId.Value, newBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }

                    if (!blockSessionEdit.CommitChanges())
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item Fault", string.Format("Can`t commit block session editing item with BlockId = {0}", newBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItem");
                        return new MediaBlockDifImpl(null, null, editOperationInfo);
                    }
                    blockManager.UpdateBlock(newBlock, oldBlock);
                    var editOperationInfoExt = new EditOperationInfoExt(cmd.OperationInfo);
                    editOperationInfoExt.BlockId = newBlock.Id;
                    // The reported id is the new one given to the moved item.
                    editOperationInfoExt.ScheduleItemInBlockId = moveItem.InBlockId;
                    return new MediaBlockDifImpl(newBlock, oldBlock, editOperationInfoExt);
                }
                finally
                {
                    if (blockSessionEdit != null) blockSessionEdit.CloseSession();
                }
            }

            /// <summary>
            /// Переместить элемент в блоке.
            /// </summary>
            /// <param name="cmd">Команда для блока.</param>
            /// <returns>Преобразования эфира для этого блока.</returns>
            public List<IMediaBlockDif> MoveScheduleItemFromBlockToBlock(MoveScheduleItemCmd cmd)
            {
                // Moves an item from cmd.MediaBlockId into cmd.MediaBlockToMoveId, using one
                // editing session per block.
                var editOperationDif = new List<IMediaBlockDif>();

                BlockEditingSession srcBlockSession = null, desBlockSession = null;
                try
                {
                    // If either block is not cached, null is returned instead of a list.
                    IMediaBlock tmpSrc = blockManager.FindBlock( cmd.MediaBlockId );
                    if ( tmpSrc == null ) return null;
                    IMediaBlock tmpDes = blockManager.FindBlock( cmd.MediaBlockToMoveId );
                    if ( tmpDes == null ) return null;
                    srcBlockSession = new BlockEditingSession( blockManager, dayManager, schTypeFactory, OpenModes.OpenOrCreate );
                    desBlockSession = new BlockEditingSession( blockManager, dayManager, schTypeFactory, OpenModes.OpenOrCreate );

                    // Sessions are opened in an order fixed by CompareMediaBlock, not by move
                    // direction. Two opposite moves between the same pair of blocks therefore open
                    // them in the same order.
                    int bDesBlock = tmpSrc.CompareMediaBlock( tmpDes );

                    if ( bDesBlock > 0 ) 
                    {
                        desBlockSession.OpenSession(cmd.MediaBlockToMoveId);
                        srcBlockSession.OpenSession(cmd.MediaBlockId);
                    }
                    else
                    {
                        srcBlockSession.OpenSession(cmd.MediaBlockId);
                        desBlockSession.OpenSession(cmd.MediaBlockToMoveId);
                    }

                    var srcNewBlock = srcBlockSession.NewBlock;

                    var desNewBlock = desBlockSession.NewBlock;

                    // The item is looked up in the source session's copy, so a failure leaves the
                    // cached source unchanged.
                    var scheduleItems = srcNewBlock.ScheduleItems;
                    var moveItem = scheduleItems.FirstOrDefault( o => o.InBlockId == cmd.ScheduleItem.InBlockId );
                    if (moveItem == null)
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item From Block To Block Fault", string.Format("Can`t find ScheduleItem by ScheduleItem.InBlockId {0} in BlockId = {1}", cmd.ScheduleItem.InBlockId, srcNewBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItemFromBlockToBlock");
                        editOperationDif.Add(new MediaBlockDifImpl(null, null, editOperationInfo));
                        return editOperationDif;
                    }

                    if (!srcNewBlock.ScheduleItems.Remove(moveItem))
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item From Block To Block Fault", string.Format("Can`t remove schedule item from block"), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItemFromBlockToBlock");
                        editOperationDif.Add(new MediaBlockDifImpl(null, null, editOperationInfo));
                        return editOperationDif;
                    }

                    // The item is rebound to the destination and given the destination's next id.
                    moveItem.Block = desNewBlock;
                    moveItem.InBlockId = desNewBlock.CurId++;

                    if (!InsertItem(desNewBlock, moveItem, cmd.InBlockId, cmd.InsertAfter))
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item From Block To Block Fault", string.Format("Can`t find schedule item with IbBlockId = {0}, MediaBlockId = {1}", cmd.InBlockId.Value, desNewBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItemFromBlockToBlock");
                        editOperationDif.Add(new MediaBlockDifImpl(null, null, editOperationInfo));
                        return editOperationDif;
                    }

                    // The source is committed before the destination. If the destination commit
                    // fails, the source commit has already happened, and neither block is updated
                    // in the cache.
                    if (!srcBlockSession.CommitChanges())
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item From Block To Block Fault", string.Format("Can`t commit block session editing item with BlockId = {0}", srcNewBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItemFromBlockToBlock");
                        editOperationDif.Add(new MediaBlockDifImpl(null, null, editOperationInfo));
                        return editOperationDif;
                    }
                    if (!desBlockSession.CommitChanges())
                    {
                        var editOperationInfo = new EditOperationInfo("Move Schedule Item From Block To Block Fault", string.Format("Can`t commit block session editing item with BlockId = {0}", desNewBlock.Id), "", "FentetorUserName");
                        MediaScheduleServerManager.DebugStream.Write(LogLevelEnum.Debug, editOperationInfo.Reason, "MoveScheduleItemFromBlockToBlock");
                        editOperationDif.Add(new MediaBlockDifImpl(null, null, editOperationInfo));
                        return editOperationDif;
                    }

                    // The cache is updated for both blocks only after both commits succeeded.
                    blockManager.UpdateBlock(srcBlockSession.NewBlock, srcBlockSession.OldBlock);
                    blockManager.UpdateBlock(desBlockSession.NewBlock, desBlockSession.OldBlock);

                    var srcEditOperationInfoExt = new EditOperationInfoExt(cmd.OperationInfo);
                    srcEditOperationInfoExt.BlockId = srcBlockSession.NewBlock.Id;
                    // The source diff names the item's old id, and the destination diff names the
                    // id it received there.
                    srcEditOperationInfoExt.ScheduleItemInBlockId = cmd.ScheduleItem.InBlockId;

                    var desEditOperationInfoExt = new EditOperationInfoExt(cmd.OperationInfo);
                    desEditOperationInfoExt.BlockId = desBlockSession.NewBlock.Id;
                    desEditOperationInfoExt.ScheduleItemInBlockId = moveItem.InBlockId;

                    editOperationDif.Add(new MediaBlockDifImpl(srcBlockSession.NewBlock, srcBlockSession.OldBlock, srcEditOperationInfoExt));
                    editOperationDif.Add(new MediaBlockDifImpl(desBlockSession.NewBlock, desBlockSession.OldBlock, desEditOperationInfoExt));
                    return editOperationDif;
                }
                finally
                {
                    if (srcBlockSession != null) srcBlockSession.CloseSession();
                    if (desBlockSession != null) desBlockSession.CloseSession();
                }
            }
            
            /// <summary>
            /// Applies a single air-time item to the block found by id on any cached day. An
            /// unknown block gives an empty diff.
            /// </summary>
            public IMediaScheduleDif ApplyAirTimeItem(MediaScheduleItemAirTime airTimeItem)
            {
                MediaScheduleDif localDif = new MediaScheduleDif();
                IMediaBlock mediaBlock = blockManager.FindBlock( airTimeItem.BlockId );
                if ( mediaBlock == null )
                {
                    MediaScheduleServerManager.DebugStream.Write( LogLevelEnum.Debug, string.Format( "Can`t find IMediaBlock by id: {0}", airTimeItem.BlockId ), "ApplyAirTimeItem" );
                    return localDif;
                }

                List<MediaScheduleItemAirTime> airTimeItems = new List<MediaScheduleItemAirTime>();
                airTimeItems.Add(airTimeItem);
                // Applied to the block's own day as a one-item list, so the same day-level routine
                // as in Load is used.
                blockManager.ApplyAirTimeItems( mediaBlock.StartTime.Date, airTimeItems );
                foreach ( IScheduleItem scheduleItem in mediaBlock.ScheduleItems )
                {
                    // Only the element whose InBlockId matches the item's ElemId gets a diff
                    // entry.
                    if ( airTimeItem.ElemId != scheduleItem.InBlockId ) continue;
                    AirTimeInfoDif diffItem = new AirTimeInfoDif
                    {
                        MediaBlockId = mediaBlock.Id,
                        ScheduleItemInBlockId = scheduleItem.InBlockId,
                        AirTime = scheduleItem.GetAirTimeInfo()
                    };
                    localDif.AddRuntimeDiffItem(diffItem);
                }
                return localDif;
            }
            #endregion IMediaBlockEditor interface
        }
    }
}
