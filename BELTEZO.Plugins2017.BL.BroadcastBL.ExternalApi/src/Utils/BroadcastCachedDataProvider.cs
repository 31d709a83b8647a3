/*
 * Keeps an in-memory map of non-deleted broadcasts keyed by id and refreshes it on a background
 * task by polling the table's highest stamp value. Lookups read only the map, and they start a
 * check at most once per 15 seconds after a successful refresh. Only one refresh task runs at a
 * time, guarded by _taskLock. The first refresh loads every row with deleted = 0, and later ones
 * load only rows whose stamp exceeds the last seen value, including soft-deleted rows, which are
 * removed from the map. DataChanged fires after each merge that applied at least one row.
 */
namespace BELTEZO.Plugins2017.BL.BroadcastBL.ExternalApi.Utils
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using BELTEZO.Plugins2017.BL.BroadcastBL.Model;
	using BELTEZO.Plugins2017.BL.BroadcastBL.Model.Models;
	using D23API.Broadcasts.Models;


	public class BroadcastCachedDataProvider
	{
		public event EventHandler DataChanged;

		private const int DB_ACCESS_TIMEOUT_SEC = 15;


		private readonly ConcurrentDictionary<int, IBroadcast> _broadcasts =
			new ConcurrentDictionary<int, IBroadcast>();

		private readonly object _taskLock = new object();


		/// <summary>
		/// Set only after a successful refresh, so after a failure every lookup tries again.
		/// </summary>
		private DateTime _lastDbAccessTime = DateTime.MinValue;
		/// <summary>
		/// Zero means nothing has been loaded yet, so the next refresh does a full load instead of
		/// an incremental one.
		/// </summary>
		private ulong _lastMaxTimestamp = 0;
		private readonly BroadcastDbAccessor _dataAccessor;
		private Task _task;


		public BroadcastCachedDataProvider(string connection_string)
		{
			_dataAccessor = new BroadcastDbAccessor(connection_string);
		}

		public IBroadcast GetBroadcastCached(int broadcast_id)
		{
			// Returns null for an id that is not in the map, including before the first load
			// finishes; the refresh it triggers does not change this call's result.
			_broadcasts.TryGetValue(broadcast_id, out IBroadcast result);

			ScheduleCheckChanges();

			return result;
		}

		public void ScheduleCheckChanges(bool force_timeout = false)
		{
			// _lastDbAccessTime starts at MinValue, so the first call always runs. E.g. after a
			// success at time t, a call at t+10s is skipped and one at t+16s starts a refresh.
			bool is_too_often_call = DateTime.Now < new DateTime(_lastDbAccessTime.Ticks) + TimeSpan.FromSeconds(DB_ACCESS_TIMEOUT_SEC);

			if (!force_timeout && is_too_often_call)
				return;

			RunUpdateTask();
		}

		private Task RunUpdateTask()
		{
			lock (_taskLock)
			{
				// A refresh that is already running is returned instead of starting a second one;
				// UpdateData clears _task under the same lock when it finishes.
				if (_task != null)
					return _task;

				_task = Task.Run(UpdateData);

				return _task;
			}
		}

		public void RefreshBroadcastCacheSync()
		{
			Task task = RunUpdateTask();
			// May join a refresh that started earlier; errors inside UpdateData are logged, not
			// rethrown, so Wait also returns after a failed refresh.
			task.Wait();
		}

		private void UpdateData()
		{
			AppModel.DebugLog?.Log("BroadcastDataProvider", "BroadcastDataProvider.UpdateData() task started");

			try
			{
				if (Update())
				{
					_lastDbAccessTime = DateTime.Now;
				}
				else
				{
					AppModel.DebugLog?.Warning("BroadcastDataProvider.UpdateData() failed", "returned false");
				}
			}
			catch (Exception ex)
			{
				AppModel.DebugLog?.Warning("BroadcastDataProvider.UpdateData() failed", CommonUtils.Log.Helpers.ExceptionExpander.Expand(ex));
			}

			// Cleared after the try/catch, so a failed or throwing refresh still lets the next
			// call start a new task.
			lock (_taskLock)
			{
				_task = null;
			}

			bool Update()
			{
				// The max stamp is read before the rows, so a row written in between has a stamp
				// above the saved value and is read again on the next poll rather than missed.
				if (!TryGetDbTableMaxTimestamp(out ulong new_time_stamp))
					return false;

				// first time we load all broadcasts
				if (_lastMaxTimestamp == 0)
				{
					if (!TryReadDbAllActiveBroadcasts(out ICollection<Broadcast> active_broadcasts))
						return false;

					// save new value
					_lastMaxTimestamp = new_time_stamp;

					// find all changes and reload cache
					if (active_broadcasts.Count == 0)
						return true;

					MergeChanges(active_broadcasts);

					// Handlers run on the thread-pool thread of the refresh task.
					DataChanged?.Invoke(this, EventArgs.Empty);
				}
				else
				{
					if (_lastMaxTimestamp == new_time_stamp)
						return true;

					// load all broadcasts not sync with current state
					if (!TryReadDbAllChangedBroadcasts(_lastMaxTimestamp, out ICollection<Broadcast> broadcasts_changed))
						return false;

					// A larger stamp means at least one row is newer, so an empty read here is a failed connection.
					if (broadcasts_changed.Count == 0 && new_time_stamp > _lastMaxTimestamp)
						return false;

					// save new value
					_lastMaxTimestamp = new_time_stamp;

					// merge found changes with current broadcast state
					if (broadcasts_changed.Count == 0)
						return true;

					MergeChanges(broadcasts_changed);

					DataChanged?.Invoke(this, EventArgs.Empty);
				}

				return true;
			}
		}

		private void MergeChanges(IEnumerable<Broadcast> changed_broadcasts)
		{
			foreach (var broadcast in changed_broadcasts)
			{
				// Soft-deleted rows only arrive through incremental reads, since the first load
				// filters on deleted = 0.
				if (broadcast.Deleted > 0)
				{
					_broadcasts.TryRemove(broadcast.Id, out IBroadcast _);
					continue;
				}

				// The new object replaces any cached one; readers may see a batch partly applied.
				_broadcasts.AddOrUpdate(broadcast.Id, broadcast, (i, b) => broadcast);
			}
		}

		private bool TryGetDbTableMaxTimestamp(out ulong timestamp)
		{
			byte[] timestamp_bytes = _dataAccessor.GetMaxTimestamp();

			// The bytes are reversed before BitConverter so the first stored byte becomes the most
			// significant on a little-endian machine, e.g. 00 00 00 00 00 00 07 D1 gives 2001; at
			// least eight bytes are needed.
			timestamp = timestamp_bytes == null ? 0 : BitConverter.ToUInt64(Enumerable.Reverse(timestamp_bytes).ToArray(), 0);

			return timestamp_bytes != null;
		}

		private bool TryReadDbAllActiveBroadcasts(out ICollection<Broadcast> broadcasts)
		{
			// The accessor returns an empty list rather than null when the connection fails, so
			// that error looks like "no rows"; a failing query throws instead.
			broadcasts = _dataAccessor.Read("deleted = 0");
			return broadcasts != null;
		}

		private bool TryReadDbAllChangedBroadcasts(ulong timestamp, out ICollection<Broadcast> broadcasts)
		{
			// The stamp goes into the filter as a decimal number, e.g. "stamp > 2001".
			broadcasts = _dataAccessor.Read($"stamp > {timestamp}");
			return broadcasts != null;
		}
	}
}
