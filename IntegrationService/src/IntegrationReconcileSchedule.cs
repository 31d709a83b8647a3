/*
 * Reports aired play history to an integration adapter for one station and schedule.
 * ReconcileSchedule first reads the PH_PLAY_HISTORY rows for the schedule, starting from the
 * stored last operation id. It then opens a schedule interval that spans the block times of those
 * rows. Each row is matched to a block and a schedule item, and the item's integration position id
 * is passed to the adapter with the play time and size. When the item is the first in its block,
 * the block is reconciled too. Progress, success, error and interruption go to a user log stream
 * and to a stored log state, and Interupt sets a flag and then waits on an event that
 * ReconcileSchedule sets after its try block.
 */
using System;
using System.Data;
using System.Linq;
using System.ServiceModel;
using Configurator;
using DBApi;
using TORBEVIA.Core;
using TORBEVIA.ScheduleManager.Extensions;
using TORBEVIA.Schedule.Types;
using D3Services;
using D3Services.Base;
using IntegrationAdapter;
using Contracts;

namespace IntegrationService
{
	public class IntegrationReconcileSchedule
	{
		/// <summary>
		/// Checked only at the start of ReconcileSchedule. Once Interupt sets it, it stays set, so
		/// any later call returns at once.
		/// </summary>
		private bool										_isInterrupted;
		private readonly IIntegrationAdapter				_adapter;
		/// <summary>
		/// The stored reconcile record. UpdateReconcile replaces it with the instance tracked by
		/// the run's context, and UpdateLogState updates its LogId.
		/// </summary>
		private intgr_ReconcileSchedules                    _reconcile;
		private readonly IMediaScheduleManager				_scheduleManager;
		private readonly IDBApi								_mdbApi;
		private readonly IDebugLogStream					_debugLogStream;
		private readonly IDebugLogStream					_debugLogStreamUser;
		/// <summary>
		/// Bounds of the schedule interval that Interval opens. They are set from the history rows
		/// before Interval is read.
		/// </summary>
		private DateTime									_startTime;
		private DateTime									_endTime;
	    /// <summary>
	    /// Station UID and schedule name, loaded by InitValues. _sched is the name passed to
	    /// FindScheduleById.
	    /// </summary>
	    private string                                      _stationUid;
	    private string                                      _sched; 
        /// <summary>
        /// Starts unsignaled. ReconcileSchedule resets it at the start of a run and sets it after
        /// its try block, and Interupt waits on it.
        /// </summary>
        private readonly System.Threading.AutoResetEvent    _finished = new System.Threading.AutoResetEvent(false);

		public IntegrationReconcileSchedule(IIntegrationAdapter adapter, 
			IMdbProvider mdb_provider, IDebugLog debug_log, 
			intgr_ReconcileSchedules reconcile, IMediaScheduleManager schedule_manager)
		{
			_mdbApi						= mdb_provider.GetDbService<IDBApi>();
			_adapter					= adapter;
			_reconcile					= reconcile;
			_scheduleManager			= schedule_manager;
			_debugLogStream				= debug_log.GetStream("IntergationService");
			_debugLogStreamUser			= debug_log.GetStream("IntergationServiceUserLog");

		    // Runs here so that the log messages written later can name the station and the
		    // schedule.
		    InitValues();
		}

		public void ReconcileSchedule()
		{
			try
			{
				if (_isInterrupted) 
					return;

				// Cleared before any work so that Interupt waits for this run and not an earlier
				// one.
				_finished.Reset();

                // The state is set to InProgress before the checks. A failed check below then
                // replaces it with Error through the outer catch.
                WriteInProgress();

				if (!_mdbApi.IsConnected)
					throw new FaultException<ConnectionException>(new ConnectionException());

				// Both components must be at or above the given versions, or the run ends with the
				// Error state.
				if (!_mdbApi.CheckComponent("IntegrationService", 16))
					throw new VersionNotFoundException(string.Format("Component version is less than {0}. It is necessary to execute the update script {1}",
						16,
						"mdb_service_integration_update.sql"));
                if (!_mdbApi.CheckComponent("PH_PLAY_HISTORY", 2))
                    throw new VersionNotFoundException(string.Format("Component version is less than {0}. It is necessary to execute the update script {1}",
                        2,
                        "mdb_update.sql"));

			    int last_id;
			    // A missing or non-numeric stored id starts from 0, which takes every qualifying
			    // row.
			    if ( !Int32.TryParse(_reconcile.LastOperationId, out last_id) )
			        last_id = 0;

                using (DBEntities context = (DBEntities)_mdbApi.Context)
                {
                    // Takes only complete rows for this schedule whose id is at or above last_id.
                    // The comparison is inclusive, so the row whose id was stored last is read
                    // again. Rows are processed in play-time order.
                    var history_list = context.PH_PLAY_HISTORY.Where(history =>
                           history.ph_id != null
                           && history.sch_id != null
                           && history.PlaySize != null
                           && history.block_time != null
                           && !string.IsNullOrEmpty(history.BlockId)
                           && history.ElemInBlockId != null
                           && history.sch_id.Value == _reconcile.ScheduleId
                           && history.id >= last_id
                        ).OrderBy(history => history.PlayTime)
                        .Select(history => new
                        {
                            id = history.id,
                            BlockId = history.BlockId,
                            BlockTime = history.block_time.Value,
                            ElemInBlockId = history.ElemInBlockId,
                            PlaySize = history.PlaySize.Value,
                            PlayTime = history.PlayTime,
                            ph_id = history.ph_id,
                            PhName = history.PH.Name,
                            PhIdNumber = history.PH.ID_Number
                        })
                        .ToArray();

                    if (history_list.Length == 0)
                    {
                        WriteSuccess(string.Format("Nothing to update for station {0} of schedule {1}", _stationUid, _sched));
                        return;
                    }

                    _startTime = history_list.Min(history
                        => history.BlockTime);
                    // The end is padded by one hour past the latest block time. For example, block
                    // times 10:00 and 12:30 give an interval from 10:00 to 13:30.
                    _endTime = history_list.Max(history
                        => history.BlockTime).AddHours(1);

                    IMediaBlock[] block_list;
                    // The interval is disposed once its blocks are copied to an array, so the loop
                    // works on that copy.
                    using (var interval = Interval)
                        block_list = interval.Blocks.ToArray();

                    if (block_list.Length == 0)
                    {
                        WriteSuccess(string.Format("Nothing to update for station {0} of schedule {1}", _stationUid, _sched));
                        return;
                    }
                    // Holds the id of the last row visited in play-time order, even when that row
                    // was skipped. This id is saved as the next starting point.
                    int last_operation_id = last_id;
                    int added_to_reconcile = 0;
                    foreach (var ph_play_history in history_list)
                    {
                        try
                        {
                            last_operation_id = ph_play_history.id;
                            // Rows are matched to blocks by block id. A row whose block is not in
                            // the interval is skipped.
                            var block_found = Array.Find(block_list, block => block.Id == ph_play_history.BlockId);
                            if (block_found == null)
                                continue;
                            // The item must be a stored database item with a song ID number, sit
                            // at the row's position in the block, and have an air time set.
                            var sch_item = block_found.ScheduleItems.Find(item
                                => (item.DataBaseItem != null)
                                    && (item.DataBaseItem.Identity > 0)
                                    && !String.IsNullOrEmpty(item.MediaItem.MediaInfo.ID_Number)
                                    && (item.InBlockId == ph_play_history.ElemInBlockId)
                                    && (item.GetAirTime() != DateTime.MinValue));
                            if (sch_item == null)
                                continue;

                            // The adapter needs the position id stored in the item's integration
                            // properties, so items without one are skipped.
                            var airedItemId = sch_item.GetValueByXpath<string>("ScheduleOnly/Integration/SchedulePositionId");
                            if (string.IsNullOrEmpty(airedItemId))
                                continue;

                            // PlaySize is read as milliseconds. For example, 215000 becomes
                            // 00:03:35.
                            TimeSpan ts = TimeSpan.FromMilliseconds(ph_play_history.PlaySize);
                            _adapter.ReconcileItem(_stationUid, airedItemId, ph_play_history.PlayTime,
                                            ts);
                            _debugLogStreamUser.Write(LogLevelEnum.Info,
                                string.Format(
                                    "Reconciled phonogram: Title:{1};ID:{0};Song ID:{2};historyId='{3}';PlayTime:{4};PlaySize:{5}",
                                    ph_play_history.ph_id, ph_play_history.PhName, ph_play_history.PhIdNumber,
                                    airedItemId,
                                    ph_play_history.PlayTime, ts));
                            // Counts one for each reconciled item and one more when its block is
                            // also reconciled, so such a row adds 2.
                            added_to_reconcile++;

                            if (TryUpdateBlockTime(block_found, sch_item, ph_play_history.PlayTime))
                            {
                                added_to_reconcile++;
                                _debugLogStreamUser.Write(LogLevelEnum.Info,
                                    string.Format(
                                        "The block type:{0} time:{1} reconciled by the phonogram: Title:{2};ID:{3};Song ID:{4};historyId='{5}';PlayTime:{6};PlaySize:{7}",
                                        block_found.Type,
                                        block_found.StartTime, ph_play_history.PhName, ph_play_history.ph_id,
                                        ph_play_history.PhIdNumber,
                                        airedItemId,
                                        ph_play_history.PlayTime, ts));
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one row is logged and sets the Error state, and the
                            // loop then moves on to the next row.
                            WriteException(ex,
                                string.Format(
                                    "Could not to verify the element Title:{1};ID:{0};Song ID:{2};PlayTime:{3};",
                                    ph_play_history.ph_id,
                                    ph_play_history.PhName, ph_play_history.PhIdNumber,
                                    ph_play_history.PlayTime), true);
                        }
                    }
                    // The new starting id is saved by the same SaveChanges call. The success count
                    // is reported only when that call reports changes.
                    UpdateReconcile(last_operation_id.ToString(), context);
                    int result = context.SaveChanges();
                    if (added_to_reconcile > 0 && result > 0)
                        WriteSuccess(string.Format("Reconciled on {0} {1} items.", added_to_reconcile, _stationUid));
                }

                WriteSuccess(string.Format("Reconciliation finished for station:{0}", _stationUid));
			    
			}
			catch (Exception ex)
			{
			    // Failures outside the loop are logged, and the stored log state is set to
			    // Error.
			    WriteException(ex, string.Empty, true);
			}
			_finished.Set();
		}

		/// <summary>
		/// Reconciles a block only when the given item is the block's first schedule item and the
		/// block has its own integration position id. The adapter gets the item's play time with
		/// the block's Size as the duration. Returns whether the adapter was called.
		/// </summary>
		private bool TryUpdateBlockTime(IMediaBlock block_found, IScheduleItem sch_item, DateTime play_time)
		{
			if (block_found.ScheduleItems.FirstOrDefault() != sch_item)
				return false;

			var value = String.Empty;
			block_found.PropertyStorage.GetValueByXpath("ScheduleOnly/Integration/SchedulePositionId", ref value);
			if (string.IsNullOrEmpty(value))
				return false;

			_adapter.ReconcileItem(_stationUid, value, play_time, block_found.Size);

			_debugLogStreamUser.Write(LogLevelEnum.Info,
				string.Format("Time reconciled for block type:{0} time:{1}", 
				block_found.Type, block_found.StartTime));
			return true;
		}

		/// <summary>
		/// Sets the flag, then waits up to 5 seconds for a running reconcile to signal the event.
		/// On timeout it logs a warning but still records the Interrupted state, and a second call
		/// returns at once.
		/// </summary>
		public void Interupt()
		{
			if (_isInterrupted)
				return;

			_isInterrupted = true;
			if (!_finished.WaitOne(5000))
			    _debugLogStream.Write(LogLevelEnum.Warning,
			        string.Format("Reconciliation operation is not interrupted for timeout"));

		    WriteInterrupted();
		}

	    /// <summary>
	    /// Fills the station UID and schedule name only when they are empty, using the ids on the
	    /// reconcile record.
	    /// </summary>
	    private void InitValues()
	    {
            using (DBEntities context = (DBEntities)_mdbApi.Context)
            {
                if (string.IsNullOrEmpty(_stationUid))
                    _stationUid = context.intgr_Stations.Find(_reconcile.StationId).UID;
                if (String.IsNullOrEmpty(_sched))
                    _sched = context.SCHEDULES.Find(_reconcile.ScheduleId).name;
            }
	    }

        /// <summary>
        /// Each read opens a new interval from _startTime to _endTime, which the caller must
        /// dispose. When no schedule has the stored name, it logs an error and returns null.
        /// </summary>
        private IMediaScheduleInterval Interval
        {
            get
            {
                var sched = _scheduleManager.FindScheduleById(_sched);
                if (sched == null)
                {
                    _debugLogStreamUser.Write(LogLevelEnum.Error, string.Format("Couldn't find schedule with name {0}", _sched));
                    return null;
                }

                var interval = sched.OpenScheduleInterval(_startTime, _endTime);

                return interval;
            }
        }

        /// <summary>
        /// Writes the state with the current LogId. If a log record comes back, its id is stored on
        /// the reconcile record and only the LogId column is marked modified. Errors here go to the
        /// debug stream and are not rethrown.
        /// </summary>
        private void UpdateLogState(IntegrationStates state, string result)
        {
            try
            {
                using (DBEntities context = (DBEntities)_mdbApi.Context)
                {
                    var log = context.UpdateLogState((int)state, result, _reconcile.LogId);
                    if (log != null)
                    {
                        _reconcile.LogId = log.Id;

                        context.intgr_ReconcileSchedules
                            .Attach(_reconcile);
                        context.Entry(_reconcile).Property(e => e.LogId).IsModified = true;
                    }
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                _debugLogStream.WriteException(ex);
            }
        }

        private void UpdateReconcile(string operation_id, DBEntities db_context)
        {
            // Replaces the field with the entity tracked by the caller's context, so
            // LastOperationId is saved by that context's SaveChanges.
            _reconcile = db_context.intgr_ReconcileSchedules.Find(_reconcile.id);
            _reconcile.LastOperationId = operation_id;
        }

        /// <summary>
        /// In the user log, the given text comes before the exception message, while the full
        /// exception goes to the debug stream.
        /// </summary>
        private void WriteException(Exception ex, string format, bool update_log_state = true)
        {
            _debugLogStreamUser.Write(LogLevelEnum.Error, string.Format("{0}\r\nError:{1}", format,
                ex.Message));
            _debugLogStream.WriteException(ex);
            if (update_log_state)
                UpdateLogState(IntegrationStates.Error, ex.Message);
        }

        private void WriteInterrupted()
        {
            _debugLogStreamUser.Write(LogLevelEnum.Warning,
                string.Format("Reconciliation of station:{0} interrupted for schedule:{1}.", _stationUid, _sched));

            UpdateLogState(IntegrationStates.Interrupted, "Operation interrupted");
        }

        /// <summary>
        /// Every success message also sets the stored state to Success with a fixed text.
        /// </summary>
        private void WriteSuccess(string format)
        {
            _debugLogStreamUser.Write(LogLevelEnum.Info, format);

            UpdateLogState(IntegrationStates.Success, "Operation success");
        }

        private void WriteInProgress()
        {
            _debugLogStreamUser.Write(LogLevelEnum.Info,
              string.Format("Reconciliation of station:{0} started for schedule:{1}.", _stationUid, _sched));
            UpdateLogState(IntegrationStates.InProgress, "Operation in progress");
        }
	}
}
