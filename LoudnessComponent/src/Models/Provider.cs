/*
 * Reads and writes loudness streams, schedules, play history and loudness journal entries through
 * an Entity Framework object context. Each data method gets a fresh Entities context from the
 * Context property and disposes it in a using block, so no tracked entity state is kept between
 * calls. Journal entries move through ControlResult codes. AddNotExisingJournalRecords inserts
 * them at 0, GetNotProcessedItem claims one by setting -1, and UpdateJournal writes the outcome
 * only while the entry is still -1. CheckRecordsInProcess returns stale -1 entries to 0, and
 * ResetLoudnessValue returns finished entries to 0. CheckTablesByVersion tests the connection and
 * the schema version before use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.EntityClient;
using System.Data.Objects;
using Solrovan;
using Solrovan.Sys;
using LoudnessComponent.TaskScheduler;
using LoudnessComponent.Properties;

namespace LoudnessComponent.Models
{
    public class Provider
    {
        /// <summary>
        /// Prefix for every error message built by CheckTablesByVersion, giving text of the form
        /// "Provider:\t&lt;resource text&gt;".
        /// </summary>
        private const string PROVIDER_PROP = "Provider";
        /// <summary>
        /// Lowest component version accepted by CheckTablesByVersion; the check fails when the
        /// highest veri of the LoudnessJournal component row is lower than this.
        /// </summary>
        private const int VERSION = 4;
        /// <summary>
        /// Used as the log category for messages written by CheckTablesByVersion.
        /// </summary>
        private const string CHECK_TABLES_BY_VERSION_PROP = "CheckTablesByVersion";

        /// <summary>
        /// Chooses which of the two connection fields the constructor sets; the other one stays
        /// null for the lifetime of the object.
        /// </summary>
        private readonly bool _multiThreading;

        /// <summary>
        /// In single-threaded mode, every context created by Context is built on this one shared
        /// connection object.
        /// </summary>
        private readonly EntityConnection _entityConnection;
        /// <summary>
        /// In multithreaded mode, each context builds its own connection from this string, so
        /// contexts used on different threads share no connection object.
        /// </summary>
        private readonly string _entityConnectionString;

        /// <summary>
        /// Returns a new Entities instance on every get, so each caller owns and must dispose it.
        /// Each instance gets a 120 second command timeout. It throws when the field needed by the
        /// current mode is null.
        /// </summary>
        private Entities Context
        {
            get
            {
                if (_multiThreading)
                {
                    if (_entityConnectionString == null)
                    {
                        throw new ArgumentNullException("Enity connection can not be a null");
                    }
                    return new Entities(_entityConnectionString) { CommandTimeout = 120 };
                }
                else
                {
                    if (_entityConnection == null)
                    {
                        throw new ArgumentNullException("Enity connection can not be a null");
                    }
                    return new Entities(_entityConnection) { CommandTimeout = 120 };
                }
            }
        }

        /// <summary>
        /// Delegates with multi_threading false, so a shared EntityConnection is created at once.
        /// </summary>
        public Provider(string connection_string)
            : this(connection_string, false)
        { }

        /// <summary>
        /// Sets exactly one of the two connection fields, depending on multi_threading; the Context
        /// property reads the same flag to pick which field to use.
        /// </summary>
        public Provider(string connection_string, bool multi_threading)
        {
            _multiThreading = multi_threading;
            if (_multiThreading)
            {
                _entityConnectionString = connection_string;
            }
            else
            {
                _entityConnection = new EntityConnection(connection_string);
            }
        }

        /// <summary>
        /// Opens and closes the context's connection to test reachability. Any exception is logged
        /// and reported as false instead of being thrown to the caller.
        /// </summary>
        private bool TestConnectionEF(Entities context)
        {
            try
            {
                context.Connection.Open();

                if (context.Connection.State == ConnectionState.Open)
                {
                    context.Connection.Close();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                FentetorException.AssertAndLog("Connection failed", e);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the connection field for the current mode is set, the connection
        /// opens, a components row named LoudnessJournal exists, and its highest veri is not below
        /// VERSION. Otherwise it sets err_msg, logs it and returns false.
        /// </summary>
        public bool CheckTablesByVersion(out string err_msg)
        {
            err_msg = null;

            // Tested before touching Context, which would throw in this case, so the caller gets a
            // message instead of an exception.
            if ((!_multiThreading && _entityConnection == null) ||
                 (_multiThreading && _entityConnectionString == null))
            {
                err_msg = string.Format("{0}:\t{1}", PROVIDER_PROP, Resources.ConnectionNotSet);
                DebugLog.DoDbgLog("LoudnessComponents", CHECK_TABLES_BY_VERSION_PROP, err_msg, EVT_LOG_TYPE.DL_ERROR);
                return false;
            }

            using (var context = Context)
            {
                if (!TestConnectionEF(context))
                {
                    err_msg = string.Format("{0}:\t{1}", PROVIDER_PROP, Resources.ConnectionFailed);
                    DebugLog.DoDbgLog("LoudnessComponents", CHECK_TABLES_BY_VERSION_PROP, err_msg, EVT_LOG_TYPE.DL_ERROR);
                    return false;
                }

                var components = context.components.Where(o => o.name == "LoudnessJournal");
                if (!components.Any())
                {
                    err_msg = string.Format("{0}:\t{1}", PROVIDER_PROP, Resources.TableNotExists);
                    DebugLog.DoDbgLog("LoudnessComponents", CHECK_TABLES_BY_VERSION_PROP, err_msg, EVT_LOG_TYPE.DL_ERROR);
                    return false;
                }

                // veri is nullable, so Max is null when every matching row has a null veri.
                // Example: max 3 fails with NeedUpdates formatted with 4; max 4 or 5 passes; an
                // all-null max also passes.
                var max_version = components.Max(component => component.veri);
                if (max_version < VERSION && max_version.HasValue)
                {
                    var str_error = string.Format(Resources.NeedUpdates, VERSION);
                    err_msg = string.Format("{0}:\t{1}", PROVIDER_PROP, str_error);
                    DebugLog.DoDbgLog("LoudnessComponents", CHECK_TABLES_BY_VERSION_PROP, err_msg, EVT_LOG_TYPE.DL_ERROR);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the blocks in available whose BlockId has no journal entry yet. For each such
        /// block it adds one journal entry per control-enabled stream of the block's schedule, and
        /// saves them all together.
        /// </summary>
        public IEnumerable<AirBlock> AddNotExisingJournalRecords(IEnumerable<AirBlock> available)
        {
            using (var context = Context)
            {
                // available is filtered in memory, and the Contains on the journal query is
                // executed against the database once for each block.
                var blockIds = (from block in available where !(from j in context.logger_LoudnessJournal select j.BlockId).Contains(block.BlockId) select block).ToArray();
                if (!blockIds.Any())
                {
                    return Enumerable.Empty<AirBlock>();
                }

                var selectedBlocks = new List<AirBlock>();

                var addedCount = 0;
                // Grouping by ScheduleDbId lets the enabled stream ids be read once per schedule
                // instead of once per block.
                foreach (var one_sch_blocks in blockIds.GroupBy(x => x.ScheduleDbId))
                {
                    // Only streams with ControlEnable 1 in this schedule count. A schedule with no
                    // enabled stream still returns its blocks but adds no entries. Example: 2
                    // blocks and 3 enabled streams give 6 entries, and addedCount reaches 6.
                    var streams_ids = (from streams in context.logger_Streams
                                        where streams.ControlEnable == 1 && streams.SchId == one_sch_blocks.Key
                                        select streams.Id).ToArray();

                    foreach (var block in one_sch_blocks)
                    {
                        selectedBlocks.Add(block);

                        foreach (var streams_id in streams_ids)
                        {
                            // New entries start with ControlResult 0, the value
                            // GetNotProcessedItem looks for, with IsManualTime 0 and ModifyTime
                            // set to the local time now.
                            var journal = context.logger_LoudnessJournal.CreateObject();
                            journal.SchStreamId = streams_id;
                            journal.BlockBegin = block.PlaybackStartTime;
                            journal.BlockEnd = block.PlaybackEndTime;
                            journal.BlockId = block.BlockId;

                            journal.BlockPlanTime = block.PlanStartTime;
                            journal.IsManualTime = 0;
                            journal.ControlResult = 0;
                            journal.ModifyTime = DateTime.Now;

                            context.logger_LoudnessJournal.AddObject(journal);
                            ++addedCount;
                        }
                    }
                }

                // All new entries are saved in one SaveChanges call. addedCount counts the added objects,
                // so the check compares the number of inserts against the affected rows.
                var result = context.SaveChanges();
                // A mismatch is only logged; selectedBlocks is still returned to the caller.
                if (result != addedCount)
                {
                    FentetorException.AssertAndLog("Failed to add records");
                }

                return selectedBlocks;
            }
        }

        /// <summary>
        /// ToArray runs the query before the context is disposed, so the returned entities are
        /// already loaded.
        /// </summary>
        public SCHEDULES[] GetScheduless()
        {
            using (var context = Context)
            {
                return context.SCHEDULES.ToArray();
            }
        }

        public logger_Streams[] GetLoudnessStreams()
        {
            using (var context = Context)
            {
                return context.logger_Streams.ToArray();
            }
        }

        /// <summary>
        /// Only streams whose ControlEnable is 1 are returned; a null ControlEnable counts as
        /// disabled.
        /// </summary>
        public logger_Streams[] GetLoudnessEnableStreams()
        {
            using (var context = Context)
            {
                return context.logger_Streams.Where(logger_streams => logger_streams.ControlEnable.HasValue && logger_streams.ControlEnable.Value == 1).ToArray();
            }
        }

        /// <summary>
        /// Wraps each stream with its schedule name and id. A stream without a schedule gets a null
        /// Schedule and SchId -1.
        /// </summary>
        public List<LogerStream> GetLogerStreams()
        {
            using (var context = Context)
            {
                var loggerStreams = from logger_streams in context.logger_Streams select new LogerStream
                {
                    LoggerStreams = logger_streams,
                    Schedule = logger_streams.SCHEDULES == null ? null : logger_streams.SCHEDULES.name,
                    SchId = logger_streams.SCHEDULES == null ? -1 : logger_streams.SCHEDULES.id,
                };

                return loggerStreams.ToList();
            }
        }

        /// <summary>
        /// Filters journal entries by result code, date range, stream and schedule, ordered by
        /// BlockBegin. A null ControlResult never matches. If checked_items contains 3, every code
        /// above 3 also matches. Example: {1,3} matches 1, 3, 4 and 5, but not 0, 2 or -1.
        /// </summary>
        public Journal[] GetLoudnessJournals(int sch_id, int stream_id, IEnumerable<int> checked_items, DateTime from_date, DateTime to_date)
        {
            using (var context = Context)
            {
                var selected_journals = context.logger_LoudnessJournal.
                    Where(journal => (journal.ControlResult != null && ((checked_items.Contains(journal.ControlResult.Value)) || (checked_items.Contains(3) && journal.ControlResult.Value > 3))) &&
                                     ((journal.BlockBegin >= from_date && journal.BlockBegin <= to_date) || (journal.BlockEnd >= from_date && journal.BlockEnd <= to_date)));

                // A stream_id of -1 means no stream filter.
                if (stream_id != -1)
                {
                    selected_journals = selected_journals.Where(journal => journal.SchStreamId == stream_id);
                }

                // A sch_id of -2 selects entries whose stream has no schedule. A positive sch_id
                // selects that schedule. Any other value, such as -1, applies no schedule filter.
                if (sch_id == -2)
                {
                    selected_journals = selected_journals.Where(journal => journal.logger_Streams.SchId == null);
                }
                else if (sch_id > 0)
                {
                    selected_journals = selected_journals.Where(journal => journal.logger_Streams.SchId != null && journal.logger_Streams.SCHEDULES.id == sch_id);
                }

                selected_journals = selected_journals.OrderBy(journal => journal.BlockBegin);

                // The stream's SchId is null for streams without a schedule; the projection maps
                // it to ScheduleId -1.
                var loudnessJournals = from journal in selected_journals
                                       select new Journal
                                       {
                                           LoudnessJournal = journal,
                                           Schedule = journal.logger_Streams.SCHEDULES == null ? null : journal.logger_Streams.SCHEDULES.name,
                                           Streams = journal.logger_Streams,
                                           ScheduleId = journal.logger_Streams.SchId ?? -1,
                                       };

                return loudnessJournals.ToArray();
            }
        }

        /// <summary>
        /// Applies only the date filter, with no status, stream or schedule filter and no ordering.
        /// The BlockBegin test starts at midnight of from_date, but the BlockEnd test starts at
        /// from_date itself. Example: with from_date 14:30, a BlockBegin from 00:00 matches, but a
        /// BlockEnd only from 14:30.
        /// </summary>
        public Journal[] GetLoudnessJournals(DateTime from_date, DateTime to_date)
        {
            using (var context = Context)
            {
                var selected_journals = context.logger_LoudnessJournal.
                    Where(journal => (journal.BlockBegin >= from_date.Date && journal.BlockBegin <= to_date) || (journal.BlockEnd >= from_date && journal.BlockEnd <= to_date));

                var loudnessJournals = from journal in selected_journals
                                       select new Journal
                                       {
                                           LoudnessJournal = journal,
                                           Streams = journal.logger_Streams,
                                           Schedule = journal.logger_Streams.SCHEDULES == null ? null : journal.logger_Streams.SCHEDULES.name,
                                           ScheduleId = journal.logger_Streams.SchId ?? -1
                                       };

                return loudnessJournals.ToArray();
            }
        }

        /// <summary>
        /// Sets ControlEnable for one stream. An unknown stream_id does nothing, and a save that
        /// changes other than one row is only logged.
        /// </summary>
        public void SetStreamControlState(int stream_id, int control)
        {
            using (var context = Context)
            {
                var stream = context.logger_Streams.FirstOrDefault(streams => streams.Id == stream_id);
                if (stream == null)
                {
                    return;
                }

                stream.ControlEnable = control;
                var res = context.SaveChanges();

                if (res != 1)
                {
                    FentetorException.AssertAndLog("Failed to update records");
                }
            }
        }

        /// <summary>
        /// Copies the editable fields from stream onto the stored row. It then writes the stored
        /// schedule's name and id back into the passed object. ControlEnable comes from
        /// stream.LoggerStreams, while the other fields come from the LogerStream's own properties.
        /// </summary>
        public void UpdateStream(LogerStream stream)
        {
            using (var context = Context)
            {
                var old_stream = context.logger_Streams.FirstOrDefault(streams => streams.Id == stream.Id);
                if (old_stream == null)
                {
                    return;
                }

                old_stream.Name = stream.Name;
                old_stream.LevelCorrection = stream.LevelCorrection;
                old_stream.SignalDelay = stream.SignalDelay;
                old_stream.SchId = stream.SchId;
                old_stream.LogPath = stream.PathToLog;
                old_stream.ControlEnable = stream.LoggerStreams.ControlEnable;

                var res = context.SaveChanges();

                if (res != 1)
                {
                    FentetorException.AssertAndLog("Failed to update records");
                }

                // Read after SaveChanges, so it uses the SchId just stored. If no schedule
                // matches, the method returns and the passed object keeps its previous Schedule
                // text.
                var sch = context.SCHEDULES.FirstOrDefault(sch1 => sch1.id == old_stream.SchId);
                if (sch == null)
                {
                    return;
                }

                stream.Schedule = sch.name;
                stream.SchId = sch.id;
            }
        }

        /// <summary>
        /// Deletes the stream's journal entries and then the stream in one SaveChanges. A missing
        /// stream counts as success, and false is returned only when no row was affected.
        /// </summary>
        public bool DeleteStream(int stream_id)
        {
            using (var context = Context)
            {
                var stream = context.logger_Streams.FirstOrDefault(streams => streams.Id == stream_id);
                if (stream == null)
                {
                    return true;
                }

                // The related collection is copied first, because deleting an entry also removes
                // it from this navigation collection while the loop would be iterating it.
                var journals = stream.logger_LoudnessJournal.ToArray();

                foreach (var journal in journals)
                {
                    context.logger_LoudnessJournal.DeleteObject(journal);
                }

                context.logger_Streams.DeleteObject(stream);

                var res = context.SaveChanges();
                if (res == 0)
                {
                    FentetorException.AssertAndLog("Failed to delete records");
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Inserts logger and returns it wrapped with its schedule name and id. The same logger
        /// object is placed in the result, so the caller sees the values stored by SaveChanges on
        /// it.
        /// </summary>
        public LogerStream CreateStream(logger_Streams logger)
        {
            using (var context = Context)
            {
                context.logger_Streams.AddObject(logger);

                var res = context.SaveChanges();
                if (res != 1)
                {
                    FentetorException.AssertAndLog("Failed to add stream records");
                }

                // If SchId matches no schedule, the stream is returned without a schedule.
                var sch = context.SCHEDULES.FirstOrDefault(sch1 => sch1.id == logger.SchId);

                var loudnessStream = new LogerStream
                {
                    LoggerStreams = logger,
                    Schedule = sch == null ? null : sch.name,
                    SchId = sch == null ? -1 : sch.id,
                };

                return loudnessStream;
            }
        }

        /// <summary>
        /// Claims the newest journal entry with ControlResult 0 and Id below last_id by setting it
        /// to -1 (in progress). It returns the entry with its stream and schedule, or null when no
        /// candidate remains. Several workers may call this concurrently; a claim another worker
        /// won raises OptimisticConcurrencyException and the scan moves on. Example: with last_id
        /// 100 and page 99..90, if 99 is taken the next try is 98.
        /// </summary>
        public Journal GetNotProcessedItem(int last_id)
        {
            const int IN_PROGRESS = -1;
            const int NOT_PROCESSED = 0;

            using (var context = Context)
            {
                logger_LoudnessJournal journal_loudness = null;
                // Scans in pages of 10, ordered by Id descending. Entries with a null
                // ControlResult are matched by the query but never claimed by the loop. When no
                // entry on a page is claimed, last_id moves past that page.
                do
                {
                    // Id < last_id makes each pass start below the entries already looked at.
                    var journals = context.logger_LoudnessJournal.Where(
                        journal => journal.Id < last_id &&
                                   (journal.ControlResult == null || journal.ControlResult == NOT_PROCESSED)).
                        OrderByDescending(journal => journal.Id).Take(10).ToArray();

                    if (journals.Length == 0)
                    {
                        return null;
                    }

                    journal_loudness = null;
                    foreach (var journal in journals)
                    {
                        // A null ControlResult compares unequal to 0 here, which is why such
                        // entries are skipped.
                        if (journal.ControlResult == NOT_PROCESSED)
                        {
                            try
                            {
                                //set IN_PROGRESS
                                journal.ControlResult = IN_PROGRESS;
                                journal.ModifyTime = DateTime.Now;
                                // This saves only the claim of this one entry, so a successful
                                // save means this worker owns it.
                                var result = context.SaveChanges();

                                if (result == 0)
                                {
                                    FentetorException.AssertAndLog("Failed to update records");
                                    continue;
                                }

                                journal_loudness = journal;
                                break;
                            }
                            catch (OptimisticConcurrencyException optimisticConcurrencyException)
                            {
                                last_id = journal.Id;
                                // StoreWins overwrites the page's entries with stored values. This
                                // discards the failed claim so the next SaveChanges does not send
                                // it again, and it shows entries other workers have claimed as -1,
                                // so they are skipped.
                                context.Refresh(RefreshMode.StoreWins, journals);

                                DebugLog.DoDbgLog("LoudnessComponents", "GetNotProcessedItem concurrency error",
                                                  String.Format("The record is already taken. Find next record\n{0}",
                                                                optimisticConcurrencyException.Message),
                                                  EVT_LOG_TYPE.DL_TEXT);
                            }
                        }
                    }

                    if (journal_loudness == null)
                    {
                        last_id = journals[journals.Length - 1].Id;
                    }

                } while (journal_loudness == null);

                // The related stream and its schedule are read while the context is still open.
                // A stream without a schedule gives a null Schedule and ScheduleId -1.
                var journal_stream = journal_loudness.logger_Streams;
                var loudnessJournal = new Journal
                                    {
                                        LoudnessJournal = journal_loudness,
                                        Streams = journal_stream,
                                        Schedule = journal_stream.SCHEDULES == null ? null : journal_stream.SCHEDULES.name,
                                        ScheduleId = journal_stream.SCHEDULES == null ? -1 : journal_stream.SCHEDULES.id
                                    };

                return loudnessJournal;
            }
        }

        /// <summary>
        /// Writes the analysis outcome for an entry. It acts only if the stored entry still has
        /// ControlResult -1, so an entry released by CheckRecordsInProcess or reset meanwhile is
        /// left alone. Lufs values fill only stored fields that are still null. ErrorText is copied
        /// only for result 3 with non-empty text. A concurrency conflict is logged, not thrown.
        /// </summary>
        public void UpdateJournal(logger_LoudnessJournal journal_loudness)
        {
            const int LOW_LEVEL = 3;
            const int IN_PROGRESS = -1;

            using (var context = Context)
            {
                var journal = context.logger_LoudnessJournal.FirstOrDefault(
                    journal1 => journal1.Id == journal_loudness.Id && journal1.ControlResult == IN_PROGRESS);

                if (journal == null)
                {
                    return;
                }

                if (journal_loudness.LufsBefore != null && journal.LufsBefore == null)
                {
                    journal.LufsBefore = journal_loudness.LufsBefore;
                }

                if (journal_loudness.LufsBlock != null && journal.LufsBlock == null)
                {
                    journal.LufsBlock = journal_loudness.LufsBlock;
                }

                if (journal_loudness.LufsAfter != null && journal.LufsAfter == null)
                {
                    journal.LufsAfter = journal_loudness.LufsAfter;
                }

                // Copied unconditionally, so a null ControlResult from the caller is stored as
                // null.
                journal.ControlResult = journal_loudness.ControlResult;

                if (journal_loudness.ControlResult != null && journal_loudness.ControlResult.Value == LOW_LEVEL && !string.IsNullOrEmpty(journal_loudness.ErrorText))
                {
                    journal.ErrorText = journal_loudness.ErrorText;
                };

                try
                {
                    var result = context.SaveChanges();
                    if (result != 1)
                    {
                        FentetorException.AssertAndLog("Failed to update records");
                    }
                }
                catch (OptimisticConcurrencyException)
                {
                    DebugLog.DoDbgLog("LoudnessComponents", "CheckRecordsInProcess concurrency error", "Failed to update record.", EVT_LOG_TYPE.DL_TEXT);
                }
            }
        }

        /// <summary>
        /// Returns to NOT_PROCESSED any IN_PROGRESS entry whose ModifyTime plus
        /// threshold_in_progress is not later than date_time_now. For example, ModifyTime 10:00
        /// with a 30 minute threshold is released from 10:30 on. ModifyTime is set on claim, so
        /// the age is counted from the time the entry was claimed.
        /// </summary>
        public void CheckRecordsInProcess(DateTime date_time_now, TimeSpan threshold_in_progress)
        {
            const int IN_PROGRESS = -1;
            const int NOT_PROCESSED = 0;

            using (var context = Context)
            {
                var journals = context.logger_LoudnessJournal.Where(journal => journal.ControlResult == IN_PROGRESS).ToArray();

                foreach (var journal in journals)
                {
                    try
                    {
                        // A null ModifyTime becomes DateTime.MinValue, so such an entry is
                        // released on the first check.
                        var add_time = journal.ModifyTime.GetValueOrDefault().Add(threshold_in_progress);
                        if (add_time > date_time_now)
                        {
                            continue;
                        }

                        journal.ControlResult = NOT_PROCESSED;
                        // Each released entry is saved with its own SaveChanges call, so entries
                        // are written one at a time.
                        var result = context.SaveChanges();
                        if (result != 1)
                        {
                            FentetorException.AssertAndLog("Failed to update records");
                        }
                    }
                    catch (OptimisticConcurrencyException optimisticConcurrencyException)
                    {
                        DebugLog.DoDbgLog("LoudnessComponents", "CheckRecordsInProcess concurrency error",
                                          String.Format("The record is already unblocked.\n{0}",
                                                        optimisticConcurrencyException.Message),
                                          EVT_LOG_TYPE.DL_TEXT);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the loudness values of the listed entries and sets ControlResult back to 0, so
        /// GetNotProcessedItem will pick them up again. ErrorText is set to "Manual reset". Entries
        /// at -1 or 0 are not touched.
        /// </summary>
        public void ResetLoudnessValue(List<int> ids)
        {
            const int IN_PROGRESS = -1;
            const int NOT_PROCESSED = 0;

            using (var context = Context)
            {
                var journals = context.logger_LoudnessJournal.Where(
                    journal => ids.Contains(journal.Id) && journal.ControlResult != IN_PROGRESS && journal.ControlResult != NOT_PROCESSED).ToArray();

                foreach (var journal in journals)
                {
                    journal.LufsBefore = null;
                    journal.LufsBlock = null;
                    journal.LufsAfter = null;
                    journal.ControlResult = NOT_PROCESSED;
                    journal.ErrorText = "Manual reset";
                }

                try
                {
                    // All resets are saved in one call. An empty ids list, or no finished entry
                    // among them, gives 0 here and is logged.
                    var result = context.SaveChanges();
                    if (result == 0)
                    {
                        FentetorException.AssertAndLog("Failed to update records");
                    }
                }
                catch (OptimisticConcurrencyException optimisticConcurrencyException)
                {
                    DebugLog.DoDbgLog("LoudnessComponents", "ResetLoudnessValue concurrency error", 
                        String.Format("Parallel execution {0}\r\nStop calculation task before this operation", optimisticConcurrencyException.Message), EVT_LOG_TYPE.DL_TEXT);
                }
            }
        }

        /// <summary>
        /// Returns play history rows of schedule sch_id with block_time from date_from inclusive to
        /// date_to exclusive. Rows must have non-null sch_id, PlaySize, block_time and
        /// ElemInBlockId, and a non-empty BlockId.
        /// </summary>
        public PH_PLAY_HISTORY[] PlayHistory(int sch_id, DateTime date_from, DateTime date_to)
        {
            using (var context = Context)
            {
                var historyRecords = context.PH_PLAY_HISTORY.Where(history => history.sch_id != null && history.PlaySize != null && history.block_time != null &&
                                                                              !string.IsNullOrEmpty(history.BlockId) && history.ElemInBlockId != null &&
                                                                              history.sch_id == sch_id && history.block_time >= date_from && history.block_time < date_to);
                return historyRecords.ToArray();
            }
        }

    }
}
