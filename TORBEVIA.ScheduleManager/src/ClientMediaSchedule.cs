/*
 * Client-side copy of one schedule that opens time windows through the server client, fetches
 * their blocks into one ClientBlockStore shared by all of them, and routes server notifications to
 * the matching open window. Notifications cover block changes, calculated items, air times,
 * edit-operation results and schedule state. Open windows live in scheduleIntervals: they are
 * added on open and removed when the window disposes itself. On removal the store range is cleared
 * and the server window is closed, unless the schedule is marked deleted. Changes raised by the
 * store are split per window by block start time. A closed state for this schedule sets
 * scheduleMarkToDelete, after which opening or changing windows returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TORBEVIA.Core;
using D3API.Common.Generic;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;
using PlayerContract;

namespace TORBEVIA.ScheduleManager
{
	public class ClientMediaSchedule : IMediaSchedule, IMediaScheduleRuntimeInfo, IClientMediaScheduleChange
	{
		#region fields

		IWcfScheduleClient scheduleClient;
		string id = string.Empty;
		string name = string.Empty;
		/// <summary>
		/// Open windows, searched by window Id in every Set* method; a notification for an Id not
		/// in this list is dropped.
		/// </summary>
		ThreadSafeList<IMediaScheduleInterval> scheduleIntervals = new ThreadSafeList<IMediaScheduleInterval>();
		/// <summary>
		/// One store shared by all windows of this schedule; its OnBlockChanged event is fanned out
		/// to the windows in OnBlockChanged.
		/// </summary>
		ClientBlockStore mediaBlockStore;
		MediaScheduleRuntimeInfo scheduleRuntimeInfo = new MediaScheduleRuntimeInfo();
		/// <summary>
		/// Cancelled by Dispose and checked before each block fetch in the background task started
		/// by SetChanges.
		/// </summary>
		public System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
		/// <summary>
		/// Set only in SetScheduleStateChanged and never reset here.
		/// </summary>
		bool scheduleMarkToDelete;
		#endregion



		/// <summary>
		/// Subscribes to the store here, so the store's change events reach the windows from
		/// construction until Dispose.
		/// </summary>
		public ClientMediaSchedule(IMediaScheduleInfo scheduleInfo, IWcfScheduleClient scheduleClient)
		{
			this.id = scheduleInfo.Id;
			this.name = scheduleInfo.Name;
			this.scheduleClient = scheduleClient;

			mediaBlockStore = new ClientBlockStore(scheduleClient, MediaScheduleClientManager.DebugStream);
			mediaBlockStore.OnBlockChanged += OnBlockChanged;
			MediaScheduleClientManager.DebugStream.Write(LogLevelEnum.Debug, scheduleInfo.ToString(), "Create ClientMediaSchedule");
		}

		#region IMediaScheduleInfo properties
		/// <summary>
		/// Свойство Id сетки
		/// </summary>
		public string Id { get { return this.id; } }
		/// <summary>
		/// Свойство имя сетки
		/// </summary>
		public string Name { get { return this.name; } } 
		#endregion

		#region IMediaSchedule properties
		public IRuntimeCalculatable CalculatableItems { get { return scheduleRuntimeInfo.CalculatableItems; } }
		#endregion

		/// <summary>
		/// Returns null and caches nothing if the schedule is marked deleted or the server refuses
		/// the window; otherwise the fetched blocks enter the store under from..to before the
		/// window object exists, so the window sees them at once.
		/// </summary>
		public IMediaScheduleInterval OpenScheduleInterval(DateTime from, DateTime to)
		{
			if (this.scheduleMarkToDelete)
			{
				MediaScheduleClientManager.DebugStream.Write(LogLevelEnum.Error,
					string.Format("Client. Try to open interval in schedule {0} from {1} to {2} when schedule mark to deleted",
					this.id, from.ToString(), to.ToString()), "OpenScheduleInterval");
				return null;
			}
			var intervalInfo = scheduleClient.OpenScheduleInterval(id, from, to);
			if (intervalInfo == null)
				return null;

			var blocks = GetBlocksByInterval(intervalInfo);
			this.mediaBlockStore.AddBlocks(from, to, blocks);

			var scheduleInterval = new MediaScheduleInterval((IMediaSchedule)this, intervalInfo.Id, from, to, mediaBlockStore);
			scheduleInterval.OnScheduleIntervalDispose += this.OnScheduleIntervalDispose;
			this.scheduleIntervals.Add(scheduleInterval);
			MediaScheduleClientManager.DebugStream.Write(LogLevelEnum.Debug,
				string.Format("Client. {0}. Opened intervals count:{1}", scheduleInterval.ToString(), scheduleIntervals.Count), "OpenScheduleInterval");
			return scheduleInterval;
		}

		/// <summary>
		/// Blocks the server returns as null are skipped, so the result can be shorter than
		/// intervalInfo.BlockInfo.
		/// </summary>
		private List<IMediaBlock> GetBlocksByInterval(MediaScheduleIntervalInfo intervalInfo)
		{
			var list = new List<IMediaBlock>();
			foreach (var blockInfo in intervalInfo.BlockInfo)
			{
				var block = scheduleClient.GetMediaBlock(intervalInfo.Id, blockInfo);
				if (block != null)
					list.Add(block);
			}
			return list;
		}

		/// <summary>
		/// Does not create a new window: blocks for the new range are added, the old range is
		/// cleared, and the same object is shifted with SetInterval and returned. The cast needs
		/// the passed window to be a MediaScheduleInterval.
		/// </summary>
		public IMediaScheduleInterval ChangeInterval(IMediaScheduleInterval interval, DateTime from, DateTime to)
        {
			if (this.scheduleMarkToDelete)
			{
				MediaScheduleClientManager.DebugStream.Write(LogLevelEnum.Error,
					string.Format("Client. Try to change interval {0} in schedule {1} when schedule mark to deleted",
					interval.ToString(), this.id), "ChangeInterval");
				return null;
			}
		
        	var intervalInfo = scheduleClient.ChangeInterval(interval.Id, from, to);
        	if (intervalInfo == null)
        		return null;

			var blocks = GetBlocksByInterval(intervalInfo);
			this.mediaBlockStore.AddBlocks(from, to, blocks);
			this.mediaBlockStore.Clear(interval.BeginDate, interval.EndDate); // Непонятно почему, но нужно
			var check = ((MediaScheduleInterval) interval);
            check.SetInterval(from, to);

			MediaScheduleClientManager.DebugStream.Write(LogLevelEnum.Debug, string.Format("Client. {0}", interval.ToString()), "ChangeInterval");
			return interval;
        }

		/// <summary>
		/// Windows of other types are ignored. Unsubscribing keeps a second Dispose of the same
		/// window from clearing the store and closing it on the server again.
		/// </summary>
		private void OnScheduleIntervalDispose(IMediaScheduleInterval interval)
		{
			var scheduleInterval = interval as MediaScheduleInterval;
			if (scheduleInterval == null)
				return;
			this.mediaBlockStore.Clear(scheduleInterval.BeginDate, scheduleInterval.EndDate);
			
			if (!this.scheduleMarkToDelete)
				scheduleClient.CloseScheduleInterval(scheduleInterval.Id);
			scheduleInterval.OnScheduleIntervalDispose -= this.OnScheduleIntervalDispose;
			this.scheduleIntervals.Remove(scheduleInterval);
			MediaScheduleClientManager.DebugStream.Write(LogLevelEnum.Debug,
				string.Format("Client. Dispose interval {0}. Opened intervals count:{1}", interval.ToString(),
				scheduleIntervals.Count), "OnScheduleIntervalDispose");
		}

		public void SetMediaScheduleItemAirTime(MediaScheduleItemAirTime airTimeItem)
		{
			scheduleClient.SetMediaScheduleItemAirTime(this.id, airTimeItem);
		}

		public void SetCalculatedItems(RuntimeCalculatable runtimeCalculatable)
		{
			this.scheduleRuntimeInfo.UpdateRuntimeCalculatable(runtimeCalculatable);
		}

		/// <summary>
		/// Returns at once; the work runs on the thread pool. ApplyDifs runs only if the loop
		/// finishes, so after cancellation or window disposal none of the difs is applied, not even
		/// those already built.
		/// </summary>
		public void SetChanges(string scheduleIntervalId, ScheduleChangedEventArgs e)
		{
			var scheduleInterval = scheduleIntervals.FirstOrDefault(x => x.Id == scheduleIntervalId);
			if (scheduleInterval == null)
				return;
			Task.Run(() =>
				{
					// мы в локальном клиенте. Все блоки у нас уже есть. Но нужно обновить их данные (событие при выходе в эфир можно обработать
					// только когда в локальном клиенте будет обновлен блок, из которого мы вышли в эфир);
					var difs = new List<IMediaBlockDif>();
					foreach (var dif in e.Dif.ChangedBlocks)
					{
						if (cts.IsCancellationRequested || scheduleInterval.IsDisposed)
							return;
						// The new block is fetched again from the server by its info, while the
						// old one is taken as the local block instance.
						var newItem = dif.NewItem != null ? scheduleClient.GetMediaBlock(scheduleInterval.Id, dif.NewItem as MediaBlockInfo) : null;
						var oldItem = dif.OldItem as IMediaBlock;
						difs.Add(new MediaBlockDifImpl(newItem, oldItem, dif.EditOperationInfo));
					}
				this.mediaBlockStore.ApplyDifs(difs);
			});
		}

		/// <summary>
		/// The schedule-wide copy is updated first, so CalculatableItems changes even when the
		/// window Id is unknown.
		/// </summary>
		public void SetCalculatedItems(string scheduleIntervalId, RuntimeCalculatable eventArgs)
		{
			SetCalculatedItems(eventArgs);
			var scheduleInterval = scheduleIntervals.FirstOrDefault(x => x.Id == scheduleIntervalId);
			if (scheduleInterval == null)
				return;
			var eventHandler = scheduleInterval as IMediaScheduleIntervalChange;
			if (eventHandler == null)
				return;
			eventHandler.SendCalculatedItems(eventArgs);
		}

		/// <summary>
		/// Air times are written into the local store before the event is forwarded. Entries whose
		/// block or item is not in this window, or whose AirTime is null, are skipped.
		/// </summary>
		public void SetMediaScheduleItemAirTime(string scheduleIntervalId, MediaScheduleAirTimeDif  eventArgs)
		{
			var scheduleInterval = scheduleIntervals.FirstOrDefault(x => x.Id == scheduleIntervalId);
			if (scheduleInterval == null)
				return;

			if (eventArgs == null)
				return;
			//  до синхронизации ClientMediaScheduleManager с реальным источником сначала вычтем элементы, которые могли выйти в эфир локально
			var blocks = scheduleInterval.Blocks;
			foreach (var airTimeInfoDif in eventArgs.AirTimeInfoDifs)
			{
				
				var mediaBlock = blocks.FirstOrDefault(x => x.Id == airTimeInfoDif.MediaBlockId);
				if (mediaBlock != null)
				{
					var scheduleItem = mediaBlock.ScheduleItems.FirstOrDefault(x => x.InBlockId == airTimeInfoDif.ScheduleItemInBlockId);
					if (scheduleItem != null && airTimeInfoDif.AirTime != null)
					{
						this.mediaBlockStore.SetMediaScheduleItemAirTime(new MediaScheduleItemAirTime(
							scheduleItem.Block.Id,
							scheduleItem.Block.ShortId,
							scheduleItem.InBlockId,
							scheduleItem.PlanStartTime,
							airTimeInfoDif.AirTime.AirTime));
					}
				}
			}

			var eventHandler = scheduleInterval as IMediaScheduleIntervalChange;
			if (eventHandler == null)
				return;
			eventHandler.SendAirTimeChangedEvent(eventArgs);
			
		}

		/// <summary>
		/// Every open window is searched, and the operation is disposed right after its result is
		/// sent.
		/// </summary>
		public void SetOperationState(EditOperationState operationSate)
		{
			foreach (var scheduleInterval in this.scheduleIntervals)
			{
				var scheduleEditor = scheduleInterval as IMediaScheduleIntervalEditor;
				var operation = scheduleEditor.Find(operationSate.OperationId);
				if (operation != null)
				{
					var operationResult = operation as IEditCommitOperationResult;
					operationResult.SendCommitOperationResult(operationSate);
					((IDisposable)operation).Dispose();
				}
			}
			
		}
		/// <summary>
		/// The deletion mark is set before routing, whatever the window Id. An empty or null Id
		/// sends the state to every open window instead of one.
		/// </summary>
		public void SetScheduleStateChanged(string scheduleIntervalId, MediaScheduleState state)
		{
			#region обработка СтатусСетки

			if (state.ScheduleId == this.Id && state.ScheduleState == CheckState.ScheduleClosed)
			{
				// если в сетке выполнена операция установки статуса сетки в состояние Deleted,
				// то при следущем вызове метода OpenScheduleInterval будет возвращен null т.к. выполняются проверки по статусу сетки
				// в методе OpenScheduleInterval
				this.scheduleMarkToDelete = true;
			}

			#endregion

			if (!string.IsNullOrEmpty(scheduleIntervalId))
			{
				var scheduleInterval = this.scheduleIntervals.FirstOrDefault(x => x.Id == scheduleIntervalId);
				if (scheduleInterval == null)
					return;
				var scheduleEventHandler = scheduleInterval as IMediaScheduleIntervalStateChange;
				if (scheduleEventHandler == null)
					return;
				scheduleEventHandler.SendScheduleStateChangeEvent(state);
				return;
			}

			foreach (var scheduleInterval in this.scheduleIntervals)
			{
				var scheduleEventHandler = scheduleInterval as IMediaScheduleIntervalStateChange;
				if (scheduleEventHandler != null)
					scheduleEventHandler.SendScheduleStateChangeEvent(state);

			}
		}

		/// <summary>
		/// Windows are collected first and disposed afterwards, because each Dispose removes the
		/// window from scheduleIntervals through OnScheduleIntervalDispose, which would change the
		/// list while it is being enumerated.
		/// </summary>
		public void CheckIntervalsIsAvailable()
		{
			var unavailableIntervals = new List<IMediaScheduleInterval>();
			foreach (var scheduleInterval in this.scheduleIntervals)
			{
				if (scheduleClient.CheckInterval(scheduleInterval.Id) == false)
					unavailableIntervals.Add(scheduleInterval);
			}

			foreach (var scheduleInterval in unavailableIntervals)
			{
				scheduleInterval.Dispose();
			}
			
		}


		/// <summary>
		/// Each window gets its own MediaScheduleDif holding only its matching items; a window with
		/// no match gets no event.
		/// </summary>
		void OnBlockChanged(object sender, IMediaScheduleDif diff)
		{
			foreach (var interval in scheduleIntervals)
			{
				var eventHandler = interval as IMediaScheduleIntervalChange;
				if (eventHandler != null)
				{
					var itemsForTrigger = diff.ChangedBlocks.ToList().FindAll(item =>
					{
						var mediaBlockNew = item.NewItem as IMediaBlock;
						var mediaBlockOld = item.OldItem as IMediaBlock;
						// An added block is matched by its new start time; a changed or removed
						// block by its old and new start times, so a block moved between windows
						// reaches both of them.
						if (mediaBlockNew != null && mediaBlockOld == null)
							return interval.Intersect(mediaBlockNew.StartTime);
						if (mediaBlockOld != null)
							return interval.Intersect(mediaBlockOld.StartTime) || (mediaBlockNew != null && interval.Intersect(mediaBlockNew.StartTime));
						return false;
					});
					if (itemsForTrigger.Count != 0)
					{
						var diffResult = new MediaScheduleDif();
						diffResult.AddDiffItems(itemsForTrigger);
						eventHandler.SendBlockChangedEvent(new ScheduleChangedEventArgs(diffResult));
					}
				}
			}
		}

		/// <summary>
		/// Cancel comes first so a pending SetChanges task stops before its next fetch. The windows
		/// themselves are not disposed here, only forgotten.
		/// </summary>
		public void Dispose()
		{
			this.cts.Cancel();
			mediaBlockStore.OnBlockChanged -= OnBlockChanged;
			mediaBlockStore.Dispose();
			this.scheduleIntervals.Clear();
		}

	}
}
