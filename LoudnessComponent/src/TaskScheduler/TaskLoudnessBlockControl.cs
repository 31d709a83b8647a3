/*
 * Finds schedule blocks that have finished airing on loudness-enabled streams and adds journal
 * records for them, and also fills text templates from journal entries. GetActionsFor exposes one
 * delegate action. ControlBlockAction checks the table version through a lazily created shared
 * Provider, loads its arguments, fetches schedule folders and calls ControlBlock. ControlBlock
 * keeps only folders linked to loudness streams, and GetAiredBlocksToControl pairs their schedule
 * blocks with play history to get playback start and end times. The resulting blocks go to
 * AddNotExisingJournalRecords. LoudnessFormatsReplacer builds a name-to-value map from one journal
 * entry and substitutes named fields in a template string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using D3API.Common.Helpers;
using D3API.Common.Plugin;
using Solrovan;
using Solrovan.Actions;
using Solrovan.AirSchedule;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Sys;
using LoudnessComponent.Models;
using NetHelpers.Localized;

namespace LoudnessComponent.TaskScheduler
{
    [Extender("ScheduledTasks")]
    [LocalizedCategory("txt_Category_Task_automation", typeof(D3API.Common.Properties.Resources))]
    [LocalizedDescription("BlockControlDescription", typeof(Properties.Resources))]
    [LocalizedDisplayName("BlockControlTitle", typeof(Properties.Resources))]
    [ResourceImage("document", typeof(Properties.Resources))]
    [LocalizedHelpURI("HelpUri", typeof(Properties.Resources))]

    [DependsFrom(typeof(TaskLoudnessCalculation))]
    public class TaskLoudnessBlockControl : BasePlugin, IActionExtender
    {
        /// <summary>
        /// Used as the prefix of the error message logged when the provider cannot be created.
        /// </summary>
        private const string TASK_LOUDNESS_BLOCK_CONTROL_PROP = "TaskLoudnessBlockControl";
        #region Loudness Provider

        /// <summary>
        /// Shared by every instance: _lock guards the one-time creation of _provider below.
        /// </summary>
        private static readonly object _lock = new object();
        private static Provider _provider;
        private static Provider Provider
        {
            get
            {
                // Double-checked locking. The outer check skips the lock once a provider exists,
                // and the inner check stops two threads that waited on the lock from both building
                // one. On an empty connection string null is returned and _provider stays unset,
                // so each later read tries again.
                if (_provider != null) return _provider;
                lock (_lock)
                {
                    if (_provider != null) return _provider;

                    string connection_string = ConnectionString.GetEFConnectionString("Models.Loudness_EF");
                    if (string.IsNullOrEmpty(connection_string))
                    {
                        DebugLog.DoDbgLog("LoudnessComponents", "Create MainWindowViewModel", string.Format(
                            "{0}: Connection string is empty! Can not create database provider", TASK_LOUDNESS_BLOCK_CONTROL_PROP), EVT_LOG_TYPE.DL_ERROR);
                        return null;
                    }

                    _provider = new Provider(connection_string, true);
                }
                return _provider;
            }
        }

        #endregion

        #region Loudness Extender BaseImplementation

        #region Create object

        /// <summary>
        /// Registers the "LoudnessComponents" debug log category that every DoDbgLog call in this
        /// code writes to.
        /// </summary>
        protected override void OnCreate()
        {
            base.OnCreate();

            DebugLog.Register("LoudnessComponents", Properties.Resources.LoundnessComponent, true);
        }

        #endregion

        #endregion

        #region Loudness Extender IActionExtender Implementation

        /// <summary>
        /// any_object is not inspected. The list always holds one delegate action, identified by
        /// the type name plus ".ControlBlockAction", with DoArg supplying its argument object.
        /// </summary>
        public IEnumerable<IAction> GetActionsFor(object any_object)
        {
            var moList = new List<IAction>
            {
                new D3API.Common.Action.DelegateAction(null,ControlBlockAction, DoArg,
                    GetType() + ".ControlBlockAction", Properties.Resources.SchTitle, Properties.Resources.SchDesc)
            };

            return moList;
        }

        #endregion

        /// <summary>
        /// Gives the action framework a fresh default arguments object; ControlBlockAction does not
        /// read its param and loads its own arguments instead.
        /// </summary>
        private ICloneable DoArg(Solrovan.Actions.IAction action)
        {
            return new LoudnessBlockControlArgs();
        }

        [Requirement("Thread", "Main")]
        private void ControlBlockAction(IAction act, object obj, object param, IProgressCallback progress)
        {
            // A fresh cancellable is attached so the IsCancelRequested checks between the steps
            // below read a new flag for this run.
            progress.Cancellable = new CancellableImpl();

            try
            {
                string message;
                // When the version check fails, the run stops without logging, and the returned
                // message is discarded. An exception from the check is logged and also ends the
                // run.
                if (Provider.CheckTablesByVersion(out message) == false) 
                    return;
            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("Failed to check component", ex);
                return;
            }

            if (progress.Cancellable.IsCancelRequested) return;

            try
            {
                // Captured once, this time picks the schedule day and also decides whether an
                // unfinished block has passed its timeout.
                var date = DateTime.Now;

                // Arguments come from LoadParams, not from the param passed to the action.
                var param_args = new LoudnessBlockControlArgs();
                param_args.LoadParams();

                var all_control = ScheduleManager.GetScheduleFolders(true);
                if (all_control.Length == 0)
                {
                    DebugLog.DoDbgLog("LoudnessComponents", "ControlBlockAction stop", "There is no schedule in the system.", EVT_LOG_TYPE.DL_ERROR);
                    return;
                }

                if (progress.Cancellable.IsCancelRequested) return;

                // as_task is false here, so schedules are opened non-exclusively, neighbouring
                // days are opened near midnight, and the timeout rule applies to the last
                // unfinished block.
                ControlBlock(date, param_args, all_control, false, new ProgressCallbackProxy(progress));

            }
            catch (Exception ex)
            {
                FentetorException.AssertAndLog("Failed to control of block", ex);
            }
        }

        /// <summary>
        /// Minutes an unfinished block must stay past its latest element end before it counts as
        /// aired. Read from SyncAfterPlannedTimeMin in the CAT_SYNC node; 15 is used when the node
        /// is missing and is also passed to the loader.
        /// </summary>
        private static int BlockTimeOut
        {
            get
            {
                var shared_configuration = SolrovanEnvironment.ConfigurationImpl.GetSharedSettings();
                var vc_configuration = shared_configuration.GetSharedSettings();
                var ncat = vc_configuration.FindNode("CAT_SYNC");
                var itimeout = 15;
                if (ncat != null)
                {
                    itimeout = D3API.Common.ValueContainer.VCLoader.Load(ncat, "SyncAfterPlannedTimeMin",
                        15 /*SyncAfterPlannedTimeMin*/);
                }
                return itimeout;
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for null arguments and returns early, with a log entry,
        /// when there are no loudness streams or no aired blocks. as_task is passed on as in_past.
        /// </summary>
        public static void ControlBlock(DateTime date, LoudnessBlockControlArgs param_args, IScheduleFolder[] sch_folders, bool as_task, ProgressCallbackProxy progress)
        {
            if (param_args == null)
            {
                throw new ArgumentNullException("LoudnessBlockControlArgs param_args");
            }

            var provider = Provider;
            var loudness_streams = provider.GetLoudnessEnableStreams();
            if (loudness_streams.Length == 0)
            {
                DebugLog.DoDbgLog("LoudnessComponents", "ControlBlockAction stop", "There is no logger streams in the system.", EVT_LOG_TYPE.DL_TEXT);
                return;
            }

            if (progress.IsCancelled()) return;
            // Streams without a SchId are dropped, and ids are compared as ints against folder
            // DbIds. For example, streams with SchId 3 and 7 and folders with DbId 3 and 5 leave
            // only folder 3. The query is lazy and is re-enumerated for each folder tested by
            // FindAll.
            var sch_to_control = loudness_streams
                    .Where(logger_streams => logger_streams.SchId != null)
                    .Select(logger_streams => (int)logger_streams.SchId);

            var to_control = Array.FindAll(sch_folders, folder => sch_to_control.Contains((int) folder.DbId));

            var controlled_list = GetAiredBlocksToControl(provider, to_control, date, param_args, as_task, progress);
            if (controlled_list.Any() == false)
            {
                DebugLog.DoDbgLog("LoudnessComponents", "ControlBlockAction stop", string.Format("There is no aired blocks for {0:yyyy-MM-dd}.", date.Date), EVT_LOG_TYPE.DL_TEXT);
                return;
            }

            if (progress.IsCancelled()) return;

            // Each record the provider reports as newly added gets its own log entry.
            var new_records = provider.AddNotExisingJournalRecords(controlled_list);

            foreach (var new_record in new_records)
            {
                DebugLog.DoDbgLog("LoudnessComponents", "ControlBlockAction new record", string.Format("Block has been added to the LoudnessJournal:\r\nSchedule:{0}; Block id:{1}; Plan start time:{2}", new_record.ScheduleName, new_record.BlockId, new_record.PlanStartTime), EVT_LOG_TYPE.DL_TEXT);
            }
        }

        /// <summary>
        /// An AirBlock that also carries its schedule block and that block's day, so element start
        /// times can be resolved into full dates.
        /// </summary>
        private class SchBlock : AirBlock
        {
            public IScheduleBlock Block;
            public DateTime ScheduleDay;
            /// <summary>
            /// Yields nothing once Block is null, which is the state of every block returned by
            /// GetAiredBlocksToControl.
            /// </summary>
            public IEnumerable<IMediaElem> Items { get { return Block == null ? Enumerable.Empty<IMediaElem>() : Block.Elements.Cast<IMediaElem>(); } }
            /// <summary>
            /// Set in GetAiredBlocksToControl before GetLatestElemEndTime is ever called on the
            /// block, which depends on it.
            /// </summary>
            public IEnumerable<PH_PLAY_HISTORY> BlockHistory;

            public SchBlock(IScheduleBlock blk, DateTime date, IScheduleFolder folder)
            {
                // Dates before 1900 are rejected, as is a null folder or block.
                if (date.Year < 1900) throw new ArgumentException("Date is not valid", "date");
                if (folder == null) throw new ArgumentException("Schedule folder must not be null", "folder");
                if (blk == null) throw new ArgumentException("Block must not be null", "blk");

                Block = blk;
                ScheduleDay = date.Date;

                // Day midnight plus Block.Time in milliseconds; for example, 37,800,000 ms gives
                // 10:30 on that day.
                PlanStartTime = ScheduleDay + TimeSpan.FromMilliseconds(Block.Time);
                ScheduleDbId = (int)folder.DbId;
                ScheduleName = folder.Name;
                // The same key that play history records are matched against in
                // GetAiredBlocksToControl.
                BlockId = Block.PlayHistoryBlockId();
            }

            /// <summary>
            /// For each played element, the planned end is its full start plus its duration. That
            /// value is replaced by the stop time of its history record when one exists, and the
            /// maximum is returned. For example, planned ends of 10:31 and 10:32, with history
            /// showing the second stopped at 10:31:45, give 10:31:45. With no played element, an
            /// assertion is logged and DateTime.MinValue is returned.
            /// </summary>
            public DateTime GetLatestElemEndTime()
            {
                var latest_end_time = DateTime.MinValue;

                foreach (var elem in Items)
                {
                    if (!elem.IsPlayed()) continue;

                    var stop_time = elem.GetFullStartTime(Block, ScheduleDay) + elem.GetDuration();

                    // When an element has several history records, the last one in list order
                    // supplies the stop time.
                    var ph = BlockHistory.LastOrDefault(x => x.ElemInBlockId == elem.IdInScheduleBlock);

                    if (ph != null) stop_time = ph.GetStopTime();

                    if (stop_time > latest_end_time) latest_end_time = stop_time;
                }

                if (latest_end_time == DateTime.MinValue)
                {
                    FentetorException.AssertAndLog("Strange, should not happens");
                    return DateTime.MinValue;
                }

                return latest_end_time;
            }
        }

        /// <summary>
        /// Runs the given action on the first Dispose only; later calls do nothing because the
        /// delegate is cleared.
        /// </summary>
        private class DisposableDelegate : IDisposable
        {
            private Action OnDispose;
            public DisposableDelegate(Action action)
            {
                OnDispose = action;
            }

            public void Dispose()
            {
                if (OnDispose == null) return;
                OnDispose();
                OnDispose = null;
            }
        }
        /// <summary>
        /// For each folder, the day's schedule is opened, exclusively when in_past, plus the
        /// neighbouring day near midnight. Blocks of checked types that have a played element are
        /// collected and then walked in order to derive playback start and end times.
        /// </summary>
        private static IEnumerable<AirBlock> GetAiredBlocksToControl(Provider provider, IScheduleFolder[] all_control, DateTime date, LoudnessBlockControlArgs param, bool in_past, ProgressCallbackProxy progress)
        {
            var block_timeout = TimeSpan.FromMinutes(BlockTimeOut);

            // A proxy with no range yet gets 0 to the folder count. Otherwise progress goes to a
            // new proxy built on null instead of the caller's.
            if (progress.From == 0 && progress.To == 0) progress.To = all_control.Length; else progress = new ProgressCallbackProxy(null);

            var aired_blocks = new List<AirBlock>();

            foreach (var folder in all_control)
            {
                if (progress.IsCancelled()) break;
                // History window runs from one hour before the day starts to one hour after it
                // ends, e.g. day D gives D-1 23:00 to D+1 01:00, so blocks crossing midnight keep
                // their records.
                var control_records = provider.PlayHistory((int)folder.DbId, date.Date.Subtract(new TimeSpan(0, 1, 0, 0)), date.Date.Add(new TimeSpan(1, 1, 0, 0)));

                var schedules = new List<ISchedule>();
                // Every schedule opened for this folder is disposed when the using block exits,
                // including when a cancellation check breaks out of the loop.
                using (var autoclear = new DisposableDelegate(
                    () =>
                    {
                        foreach (var sch in schedules) sch.Dispose();
                    }))
                {
                    progress.Text = "Opening schedule for:" + date.Date;
                    var sch = in_past ? folder.OpenScheduleExclusive(date.Date) : folder.OpenSchedule(date.Date);
                    schedules.Add(sch);

                    if (progress.IsCancelled()) break;
                    ISchedule sch_gap = null;
                    if (in_past == false)
                    {
                        // At hour 23 the next day is appended, and at hour 0 the previous day is
                        // inserted first. This keeps schedules in day order, so the block list
                        // stays chronological across midnight.
                        if (date.Hour == 23 || date.Hour == 0)
                        {
                            DateTime gap_date;
                            if (date.Hour == 23)
                            {
                                gap_date = date.Date.AddDays(1);
                            }
                            else
                            {
                                gap_date = date.Date.Subtract(TimeSpan.FromDays(1));
                            }
                            progress.Text = "Opening gap schedule for:" + gap_date;
                            sch_gap = folder.OpenSchedule(gap_date);
                            if (date.Hour == 23)
                            {
                                schedules.Add(sch_gap);
                            }
                            else
                            {
                                schedules.Insert(0, sch_gap);
                            }

                        }
                    }
                    progress.Text = "Building block list";
                    var blocks = new List<SchBlock>();
                    foreach (var schedule in schedules)
                    {
                        foreach (IScheduleBlock block in schedule.Blocks)
                        {
                            if (progress.IsCancelled()) break;
                            // Only block types selected in the arguments qualify, and only if at
                            // least one element was played.
                            if (param.IsBlockChecked(block.Type))
                            {
                                if (block.Elements.Cast<IMediaElem>().Any(x => x.IsPlayed()))
                                {
                                    // schedule.Date is used so blocks from a neighbouring day get
                                    // that day, not the control date.
                                    var new_air_block = new SchBlock(block, schedule.Date, folder);
                                    blocks.Add(new_air_block);
                                }
                            }
                        }
                    }
                    progress.Text = "Searching for played schedule blocks";

                    //get planned aired blocks
                    SchBlock current_block = null;
                    int progress_num = 0;
                    // Each block adds 1/blocks.Count to the position, so one folder advances it by
                    // up to 1, matching To set to the folder count. With 4 blocks the steps are
                    // 0.25, 0.5, 0.75, 1.
                    var start_pos = progress.Position;

                    foreach (var block in blocks)
                    {
                        ++progress_num;

                        if (progress.IsCancelled()) break;
                        progress.Position = start_pos + (((double)progress_num) / blocks.Count);

                        var played_elems = block.Items.Where(x => x.IsPlayed()).ToList();
                        if (played_elems.Any() == false)
                        {
                            FentetorException.AssertAndLog("Should not be: at least must be played");
                            continue;
                        }
                        // Items not skipped, or played anyway; the block counts as finished only
                        // when history covers all of them.
                        var all_items = block.Items.Where(x => (x.IsSkiped() == false) || x.IsPlayed()).ToList();
                        // Playback start is the earliest full start time among the played
                        // elements.
                        var block_start = played_elems.Min(x => x.GetFullStartTime(block.Block, block.ScheduleDay));
                        if (block_start == DateTime.MinValue)
                        {
                            FentetorException.AssertAndLog("Incorrect start time - should be not zero");
                            continue;
                        }

                        block.PlaybackStartTime = block_start;
                        // A pending unfinished block is closed when the next played block starts.
                        // Its end is its latest element end, capped at this block's start, e.g. a
                        // 10:32 end with the next start at 10:31:50 gives 10:31:50.
                        if (current_block != null)
                        {
                            var end_time = current_block.GetLatestElemEndTime();
                            if (end_time > block_start) end_time = block_start;
                            current_block.PlaybackEndTime = end_time;

                            aired_blocks.Add(current_block);
                            current_block = null;
                        }

                        var block_history = control_records.Where(h => h.BlockId == block.Block.PlayHistoryBlockId()).ToList();
                        block.BlockHistory = block_history;

                        // If every counted item has a history record, the end is the latest
                        // recorded stop time. Otherwise the block becomes the pending one, to be
                        // closed by the next block or after the loop.
                        if (all_items.All(el => block_history.Any(h => h.ElemInBlockId == el.IdInScheduleBlock)))//found all block ele in history record - get plyback stop time
                        {
                            block.PlaybackEndTime = block_history.Max(x => x.GetStopTime());
                            aired_blocks.Add(block);
                        }
                        else//block is not ended yet
                        {
                            current_block = block;
                        }
                    }

                    // The last pending block is kept when in_past is set, or when the current time
                    // is past its end plus the timeout. With a 15-minute timeout and a 10:32 end,
                    // it is left out at 10:40 and kept at 10:48.
                    if (current_block != null)
                    {
                        current_block.PlaybackEndTime = current_block.GetLatestElemEndTime();

                        if (in_past)//if it past, it should end
                        {
                            aired_blocks.Add(current_block);
                        }
                        else if (date > current_block.PlaybackEndTime + block_timeout)
                        {
                            aired_blocks.Add(current_block);
                        }
                        current_block = null;
                    }
                }
            }
            // Every item in the list is a SchBlock. Clearing Block leaves the returned items
            // without references to blocks of the disposed schedules.
            foreach (SchBlock air_block in aired_blocks)
            {
                air_block.Block = null;
            }
            return aired_blocks;
        }

        /// <summary>
        /// Start offset of the first played element, or TimeSpan.MinValue when no element was
        /// played.
        /// </summary>
        private static TimeSpan AirBlockTime(IEnumerable<IMediaElem> elems)
        {
            var elem = elems.FirstOrDefault(el => el.IsPlayed());
            if (elem == null) return TimeSpan.MinValue;

            return TimeSpan.FromMilliseconds(elem.StartTime);
        }
    }

    /// <summary>
    /// The constructor fills the name-to-value map once. Replace hands the template to
    /// StringHelper.Replace, which calls ReplaceParams for each field name.
    /// </summary>
    internal class LoudnessFormatsReplacer
    {
        private const string SCHEDULE_NAME_FORMAT = "SCHEDULE";
        private const string STREAM_NAME_FORMAT = "STREAM";
        private const string SCHEDULE_DATE_FORMAT = "SCHEDULE_DATE";
        private const string BLOCK_TIME_FORMAT = "BLOCK_TIME";
        private const string RESULT_CHECK_FORMAT = "RESULT";
        private const string LOUDNESS_BEFORE_FORMAT = "LOUDNESS_BEFORE";
        private const string LOUDNESS_AFTER_FORMAT = "LOUDNESS_AFTER";
        private const string COMMERCIAL_LOUDNESS_FORMAT = "BLOCK_LOUDNESS";
        private const string DIFF_BETWEEN_BEFORE_FORMAT = "DIFF_BEFORE";
        private const string DIFF_BETWEEN_AFTER_FORMAT = "DIFF_AFTER";

        private readonly Dictionary<string, string> _formats = new Dictionary<string, string>();

        public LoudnessFormatsReplacer(Solrovan.Sys.ISpfConfiguration spf_configuration, Journal journal)
        {
            // The schedule name is looked up by the stream's SchId; "Undefined schedule" is used
            // when there is no id or no match.
            var schId = journal.LoudnessJournal.logger_Streams.SchId;
            var scheduleInfo = schId != null ? spf_configuration.GetScheduleInfoById((uint)schId) : null;
            _formats.Add(SCHEDULE_NAME_FORMAT, scheduleInfo != null ? scheduleInfo.Name : "Undefined schedule");
            _formats.Add(STREAM_NAME_FORMAT, journal.Stream);
            _formats.Add(SCHEDULE_DATE_FORMAT, journal.LoudnessJournal.BlockBegin.ToShortDateString());
            _formats.Add(BLOCK_TIME_FORMAT, journal.BlockBegin);
            _formats.Add(RESULT_CHECK_FORMAT, journal.ControlResult);
            _formats.Add(LOUDNESS_BEFORE_FORMAT, journal.LufsBefore);
            _formats.Add(LOUDNESS_AFTER_FORMAT, journal.LufsAfter);
            _formats.Add(COMMERCIAL_LOUDNESS_FORMAT, journal.LufsElem);

            // Absolute difference to the block loudness, shown with two decimals, e.g. before
            // -23.456 and block -24.0 give "0.54". The value stays "UNDEFINED" when either value
            // is null.
            var diffBefore = "UNDEFINED";
            var diffAfter = "UNDEFINED";
            if (journal.LoudnessJournal.LufsBefore != null && journal.LoudnessJournal.LufsBlock != null)
            {
                diffBefore = string.Format("{0:0.00}", Math.Abs((double)(journal.LoudnessJournal.LufsBefore - journal.LoudnessJournal.LufsBlock)));
            }
            if (journal.LoudnessJournal.LufsAfter != null && journal.LoudnessJournal.LufsBlock != null)
            {
                diffAfter = string.Format("{0:0.00}", Math.Abs((double)(journal.LoudnessJournal.LufsAfter - journal.LoudnessJournal.LufsBlock)));
            }
            _formats.Add(DIFF_BETWEEN_BEFORE_FORMAT, diffBefore);
            _formats.Add(DIFF_BETWEEN_AFTER_FORMAT, diffAfter);
        }

        public string Replace(string source)
        {
            return D3API.Helpers.StringHelper.Replace(source, ReplaceParams);
        }

        /// <summary>
        /// The fmt argument is not used, and unknown field names become an empty string.
        /// </summary>
        private string ReplaceParams(string fld_name, string fmt)
        {
            string value;
            if (!_formats.TryGetValue(fld_name, out value)) return string.Empty;

            return value;
        }
    }
}
