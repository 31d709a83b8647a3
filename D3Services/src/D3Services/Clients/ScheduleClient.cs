/*
 * Connects local code to a duplex schedule service in both directions. Each request method wraps a
 * service call in a lambda and passes it to the base class. Do is used where the Result is cast to
 * the expected type and returned. DoAsync is used where the caller gets nothing back. Callback
 * methods invoked by the service are re-raised as events, with the schedule interval id as the
 * sender argument. The constructor passes this instance to Init as the callback target.
 */
using System;
using System.Collections.Generic;
using D3Services.Base;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.Core;
using TORBEVIA.ScheduleManager.Editor;

namespace D3Services.Clients
{
	public class ScheduleClient : ServiceClient<IWcfScheduleBrowser, IWcfScheduleCallback>, IWcfScheduleCallback, IWcfScheduleClient
	{
		#region Events
		public event EventHandler<ScheduleChangedEventArgs> ScheduleBlockChanged;
		public event EventHandler<MediaScheduleAirTimeDif> ScheduleAirTimeChanged;
		public event EventHandler<RuntimeCalculatable> ScheduleRuntimeCalculatableChanged;
		public event EventHandler<RuntimeCalculatable> CalculatableItemsChanged;
		public event OperationState CheckOperationState;
		public event EventHandler<MediaScheduleState> CheckScheduleState;
		public event SchedulesListChanged ScheduleListChanged;
		#endregion

		public ScheduleClient(IDebugLog dbgLog, SettingsManager settingsManager)
			: base(dbgLog)
		{
			// A null settings manager throws here, before the URL lookup below would dereference
			// it.
			if (settingsManager == null)
				throw new ArgumentNullException();
			string url;
			// Without a ScheduleServiceUrl entry, Init is skipped. Otherwise this instance, the
			// address and the two listed types are handed to Init.
			if (settingsManager.Services.Urls.TryGetValue("ScheduleServiceUrl", out url))
				Init(this, url, new List<Type> {typeof (MediaScheduleDif), typeof(EditOperationBase) });
		}
		#region Callback interface implementation
		public void SendScheduleIntervalChanged(string scheduleIntervalId, IMediaScheduleDif dif)
		{
			// With no subscribers the callback is dropped. The interval id, not this client,
			// becomes the event sender.
			if (ScheduleBlockChanged != null)
				ScheduleBlockChanged(scheduleIntervalId, new ScheduleChangedEventArgs(dif));
		}

		public void SendScheduleIntervalState(string scheduleIntervalId, MediaScheduleState state)
		{
			if (CheckScheduleState != null)
				CheckScheduleState(scheduleIntervalId, state);
		}

		public void SendScheduleAirTimeChanged(string scheduleIntervalId, MediaScheduleAirTimeDif dif)
		{
			if (ScheduleAirTimeChanged != null)
				ScheduleAirTimeChanged(scheduleIntervalId, dif);
		}

		public void SendScheduleRuntimeCalculatableChanged(string scheduleIntervalId, RuntimeCalculatable dif)
		{
			if (ScheduleRuntimeCalculatableChanged != null)
				ScheduleRuntimeCalculatableChanged(scheduleIntervalId, dif);
		}

		public void SendCalculatedItems(string scheduleIntervalId, RuntimeCalculatable dif)
		{
			if (CalculatableItemsChanged != null)
				CalculatableItemsChanged(scheduleIntervalId, dif);
		}
		public void SendScheduleListChanged()
		{
			if (ScheduleListChanged != null)
				ScheduleListChanged();
		}
		#endregion
		#region IScheduleClient impl
		public IEnumerable<MediaScheduleInfo> GetSchedulesInfo()
		{
			// The as cast turns a Result of any other type, or null, into a null return rather
			// than an exception.
			return Do(service => service.GetSchedulesInfo()).Result as IEnumerable<MediaScheduleInfo>;
		}

		public MediaScheduleIntervalInfo OpenScheduleInterval(string scheduleId, DateTime from, DateTime to)
		{
			return Do(service => service.OpenScheduleInterval(scheduleId, from, to)).Result as MediaScheduleIntervalInfo;
		}

		public MediaBlock GetMediaBlock(string intervalId, MediaBlockInfo info)
		{
			return Do(service => service.GetMediaBlock(intervalId, info)).Result as MediaBlock;
		}

		public MediaScheduleIntervalInfo ChangeInterval(string intervalId, DateTime from, DateTime to)
		{
			return Do(service => service.ChangeInterval(intervalId, from, to)).Result as MediaScheduleIntervalInfo;
		}

		public void CloseScheduleInterval(string scheduleIntervalId)
		{
			// Whatever DoAsync returns is discarded, so the caller gets no result from closing the
			// interval.
			DoAsync(service => service.CloseScheduleInterval(scheduleIntervalId));
		}

		public bool CheckInterval(string intervalId)
		{
			// Unlike the as casts above, this unboxing throws if Result is null or not a bool.
			return (bool) Do(service => service.CheckInterval(intervalId)).Result;
		}

		public void SetMediaScheduleItemAirTime(string scheduleId, MediaScheduleItemAirTime airTimeItem)
		{
			DoAsync(service => service.SetMediaScheduleItemAirTime(scheduleId, airTimeItem));
		}
		public void CommitOperation(string intervalId, IEditOperationWcf operation)
		{
			DoAsync(service => service.CommitOperation(intervalId, operation));
		}
		/// <summary>
		/// Raises CheckOperationState with the state alone, with no interval id as in the other
		/// callbacks.
		/// </summary>
		public void SendEditOperationState(EditOperationState state)
		{
			if (CheckOperationState != null)
				CheckOperationState(state);
		}

		#endregion

	}
}
