/*
 * Holds at most one open window of a schedule for a player, re-raising its block and air-time
 * changes as its own events. ApplyContentDifs opens the window on the first dif and later moves it
 * with ChangeInterval, adding removed and added blocks to that dif. A closed schedule state
 * unsubscribes and drops the window, so scheduleInterval can be null until the next dif reopens
 * one.
 */
using System;
using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;
using PlayerContract;

namespace TORBEVIA.ScheduleManager
{
	public class PlayerClientMediaScheduleIntervalWrap : IDisposable
	{
		IMediaScheduleManager scheduleManager;
		IMediaScheduleInterval scheduleInterval;
		private IDebugLogStream debugLogStream;
		
		/// <summary>
		/// Raised with this wrapper as sender, not the window.
		/// </summary>
		public event EventHandler<ScheduleChangedEventArgs> ScheduleChanged;

		public event EventHandler<MediaScheduleAirTimeDif> AirTimeChanged;


		public PlayerClientMediaScheduleIntervalWrap(IMediaScheduleManager manager, IDebugLogStream logStream)
		{
			this.scheduleManager = manager;
			this.debugLogStream = logStream;
		}

		public IMediaScheduleInterval ScheduleInterval
		{
			get { return scheduleInterval; }
		}

		/// <summary>
		/// Replaces the current reference without unsubscribing or disposing any window opened
		/// before.
		/// </summary>
		public void OpenInterval(IMediaSchedule schedule, DateTime begin, DateTime end)
		{
			// A null result, for example when the schedule is marked deleted, leaves no window open.
			scheduleInterval = schedule.OpenScheduleInterval(begin, end);
			if (scheduleInterval == null)
				return;
			scheduleInterval.ScheduleBlockChanged += OnScheduleChanged;
			scheduleInterval.CalculatedItemsChanged += OnScheduleCalculatableChanged;
			scheduleInterval.ScheduleAirTimeChanged += this.OnScheduleAirTimeChanged ;
			scheduleInterval.ScheduleStateChanged += OnScheduleStateChanged;
		}

		private void OnScheduleChanged(object sender, ScheduleChangedEventArgs e)
		{
			if (this.ScheduleChanged != null)
				this.ScheduleChanged(this, e);
		}

		private void OnScheduleCalculatableChanged(object sender, RuntimeCalculatable e)
		{
		}

		private void OnScheduleAirTimeChanged(object sender, MediaScheduleAirTimeDif e)
		{
			if (this.AirTimeChanged != null)
				this.AirTimeChanged(this, e);
		}

		/// <summary>
		/// Only the closed state acts; other states are ignored. After this, ApplyContentDifs opens
		/// a fresh window on the next dif.
		/// </summary>
		private void OnScheduleStateChanged(object sender, MediaScheduleState e)
		{
			if (e.ScheduleState == CheckState.ScheduleClosed)
			{
				this.scheduleInterval.ScheduleBlockChanged -= OnScheduleChanged;
				this.scheduleInterval.CalculatedItemsChanged -= OnScheduleCalculatableChanged;
				this.scheduleInterval.ScheduleAirTimeChanged -= OnScheduleAirTimeChanged;
				this.scheduleInterval.ScheduleStateChanged -= OnScheduleStateChanged;
				scheduleInterval.Dispose();
				scheduleInterval = null;
			}
		}
		/// <summary>
		/// Difs that are not IMediaScheduleIntervalDif, or whose schedule is not found, are
		/// ignored.
		/// </summary>
		public void ApplyContentDifs(IMediaScheduleDif dif)
		{
			if (dif is IMediaScheduleIntervalDif)
			{
				var scheduleIntervalDif = dif as IMediaScheduleIntervalDif;
				var schedule = scheduleManager.FindScheduleById(scheduleIntervalDif.ScheduleId);
				if (schedule == null)
					return;
				if (this.scheduleInterval == null)
				{
					// When no window is open, a dif only opens one for its range and subscribes to
					// its events; the dif itself is not processed.
					scheduleInterval = schedule.OpenScheduleInterval(scheduleIntervalDif.BeginDate, scheduleIntervalDif.EndDate);
					if (scheduleInterval != null)
					{
						scheduleInterval.ScheduleBlockChanged += OnScheduleChanged;
						scheduleInterval.CalculatedItemsChanged += OnScheduleCalculatableChanged;
						scheduleInterval.ScheduleAirTimeChanged += OnScheduleAirTimeChanged;
						scheduleInterval.ScheduleStateChanged += OnScheduleStateChanged;
					}
					return;
				}

				// The cast yields the same object as dif, so the items added below extend the
				// caller's dif.
				var difResult = ( MediaScheduleDif) dif;

				foreach (var mediaBlock in scheduleInterval.Blocks)
				{
					var begin = mediaBlock.StartTime;
					var end = mediaBlock.GetEndTime();
					if (begin < scheduleIntervalDif.BeginDate && scheduleIntervalDif.BeginDate > end)
						difResult.AddDiffItem(new MediaBlockDifImpl(null,mediaBlock, null));
				}

				// если интервал поменял свои границы, то запрос на изменение интервала обрабатывается отдельно.
				// Это происходит, когда интервал перемещается по расписанию
				var oldEnd = scheduleInterval.EndDate;
				// oldEnd is captured first because the returned window already has the new bounds.
				// A null result also leaves scheduleInterval null, so the next dif opens a new
				// window.
				scheduleInterval = schedule.ChangeInterval(scheduleInterval, scheduleIntervalDif.BeginDate, scheduleIntervalDif.EndDate);
				if (scheduleInterval == null)
				{
					debugLogStream.Write(LogLevelEnum.Debug, "scheduleInterval == null return", "ApplyContentDifs");
					return;
				}

				// интервал (List<block>) поменял свои границы, кого то удалил и добавил новых.....(

				foreach (var mediaBlock in scheduleInterval.Blocks)
				{
					// Only blocks beyond the old end count as added: with old end 12:00 and new
					// range 10:00 to 14:00, a block starting at 12:30 is reported, one starting at
					// 11:00 is not.
					if (mediaBlock.StartTime >= oldEnd)
						difResult.AddDiffItem(new MediaBlockDifImpl(mediaBlock, null, null));
				}
			}
		}

		

        /// <summary>
        /// Sends the result only to this wrapper's window and disposes the operation afterwards.
        /// </summary>
        public void SetOperationState(EditOperationState operationSate)
        {
            var scheduleEditor = this.scheduleInterval as IMediaScheduleIntervalEditor;
            var operation = scheduleEditor.Find(operationSate.OperationId);
            if (operation != null)
            {
                var operationResult = operation as IEditCommitOperationResult;
                operationResult.SendCommitOperationResult(operationSate);
                ( (IDisposable) operation).Dispose();
            }
        }

        /// <summary>
        /// States for any other window Id are ignored.
        /// </summary>
        public void SetScheduleStateChanged(string scheduleIntervalId, MediaScheduleState state)
		{
			if (this.scheduleInterval.Id != scheduleIntervalId)
				return;
			var scheduleEventHandler = scheduleInterval as IMediaScheduleIntervalStateChange;
			if (scheduleEventHandler == null)
				return;
			scheduleEventHandler.SendScheduleStateChangeEvent(state);

		}


		private void OnBlockChanged(object sender, IMediaScheduleDif diff)
		{
			if (this.scheduleInterval == null)
				return;
			var eventHandler = scheduleInterval as IMediaScheduleIntervalChange;
			if (eventHandler == null)
				return;
			eventHandler.SendBlockChangedEvent(new ScheduleChangedEventArgs(diff));

		}


		/// <summary>
		/// Calling it again does nothing, since the reference is cleared.
		/// </summary>
		public void Dispose()
		{
			if (this.scheduleInterval != null)
			{
				this.scheduleInterval.ScheduleBlockChanged -= OnScheduleChanged;
				this.scheduleInterval.CalculatedItemsChanged -= OnScheduleCalculatableChanged;
				this.scheduleInterval.ScheduleAirTimeChanged -= OnScheduleAirTimeChanged;
				this.scheduleInterval.Dispose();
				this.scheduleInterval = null;
			}
		}
	}
}
