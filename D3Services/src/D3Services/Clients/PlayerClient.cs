/*
 * Client side of the player service, created fresh for each import. Every connection resets the
 * cached status and rebuilds the schedule client, the media schedule manager and the interval wrap
 * with their event wiring. It then announces the connection, an interval change and the current
 * status. Interval diffs handed to SendScheduleIntervalChanged are queued and applied to the wrap
 * on a background thread, under the lock shared with reconnection. Player commands go out through
 * DoAsync, and Dispose stops the worker thread before releasing its synchronization objects.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections.Concurrent;

using TORBEVIA.Helpers;
using TORBEVIA.Schedule.Types;

using TORBEVIA.Core;

using TORBEVIA.Media;

using TORBEVIA.ScheduleManager;

namespace D3Services.Clients {
	using D3Services.Base;
	using PlayerContract;
	using System.ComponentModel.Composition;

	[Export(typeof (IPlayerClient))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class PlayerClient: ServiceClient<IPlayerService, IPlayerCallback>, IPlayerClient
	{

		#region Data

		private const string _playerServiceHostAddressProp = "PlayerServiceHostAddress";

		private readonly IDebugLog debugLog;
		/// <summary>
		/// Cached player status; null means the next GetStatus fetches it from the service. It is
		/// cleared on each connection and replaced by PlayerStatusChanged.
		/// </summary>
		private PlayerStatus status;
		/// <summary>
		/// Rebuilt on every connection; it stays null until the first connection, and the Send
		/// methods and GetScheduleInterval then do nothing or return null.
		/// </summary>
		private PlayerClientMediaScheduleIntervalWrap scheduleIntervalWrap;

		private SettingsManager _settingsManager;

		private MediaScheduleClientManager scheduleManager = null;
		private ScheduleClient _scheduleClient = null;
		/// <summary>
		/// Held while the wrap is disposed on reconnection and while the worker applies a diff, so
		/// a diff is not applied to a wrap that is being disposed.
		/// </summary>
		private readonly object _wrapLock = new object();

		#endregion

		#region Events

		public event EventHandler<ConnectedEventArgs> ConnectedEvent;
		public event EventHandler StatusChanged;
		public event EventHandler<ScheduleChangedEventArgs> ScheduleIntervalChangedEvent;

		public event EventHandler<RuntimeCalculatable> CalculatableItemsChangedEvent;
		public event EventHandler<MediaScheduleState> MediaScheduleStateEvent;

		protected virtual void OnConnected(ConnectedEventArgs e)
		{
			if (ConnectedEvent != null) { ConnectedEvent(this, e); }
		}

		#endregion

		#region Construction

		[ImportingConstructor]
		public PlayerClient(
			IDebugLog dbgLog,
			SettingsManager settingManager,
			IScheduleTypesFactory scheduleTypesFactory) : base(dbgLog)
		{
			// Stores the argument and checks it in one step; a null settings manager fails before
			// any thread or subscription is created.
			if ((_settingsManager = settingManager) == null)
			{
				throw new ArgumentNullException();
			}
			debugLog = dbgLog;

			var d3RootNode = settingManager.D3RootNode;

			schIntervalCts = new CancellationTokenSource();
			schIntervalResetEvent = new AutoResetEvent(false);

			// The thread is a background thread, so it does not keep the process alive; it is
			// started only at the end of the constructor.
			schIntervalThread = new Thread(SchIntervalChangedThreadHandler)
			{
				Name = "ScheduleIntervalChanged",
				Priority = ThreadPriority.Normal,
				IsBackground = true
			};

			Connected += OnConnected;
			Disconnected += OnDisconnected;

			List<Type> extTypes = new List<Type>();

			extTypes.Add(typeof(PlayerContentIntervalDifImpl));
			extTypes.Add(typeof(MediaScheduleInfo));
			extTypes.Add(typeof(TORBEVIA.ScheduleManager.Editor.EditOperationBase));

			string uri;
			// Without a "PlayerServiceUrl" entry Init is not called, but the worker thread still
			// starts and simply waits.
			if (settingManager.Services.Urls.TryGetValue("PlayerServiceUrl", out uri))
			{
				Init(this, uri, extTypes);
			}

			schIntervalThread.Start();
		}
		#endregion

		#region IPlayerStatus Members

		/// <summary>
		/// Fetches the status synchronously through Do only when nothing is cached, so repeated
		/// calls between connections cost no round trip.
		/// </summary>
		public PlayerStatus GetStatus()
		{
			if (status == null)
			{
				var result = Do(s => s.GetStatus());
				status = (PlayerStatus) result.Result;
			}

			return status;
		}
		#endregion

		#region Handlers
		/// <summary>
		/// The order matters: status is cleared before GetStatus so a fresh value is fetched. The
		/// old manager and schedule client are unsubscribed before disposal so their late events do
		/// not reach this client's subscribers.
		/// </summary>
		private void OnConnected(object sender, EventArgs args)
		{
			status = null;

			lock (_wrapLock)
			{
				if (scheduleIntervalWrap != null)
				{
					scheduleIntervalWrap.Dispose();
					scheduleIntervalWrap = null;
				}
			}

			GetStatus();

			if (scheduleManager != null)
			{
				scheduleManager.OnInit -= OnScheduleManagerInit;
				scheduleManager.OnMediaScheduleState -= OnMediaScheduleState;
				scheduleManager.Dispose();
			}
			if (_scheduleClient != null)
			{
				((IScheduleEvent) _scheduleClient).CalculatableItemsChanged -= OnCalculatableItemsChangedEvent;
				_scheduleClient.Dispose();
			}

			// The new client is kept in _scheduleClient so the next reconnection or Dispose can
			// unsubscribe and dispose it.
			var scheduleClient = new ScheduleClient(debugLog, _settingsManager);
			_scheduleClient = scheduleClient;
			scheduleManager = new MediaScheduleClientManager(scheduleClient, debugLog);
			scheduleManager.OnInit += OnScheduleManagerInit;
			scheduleManager.OnMediaScheduleState += OnMediaScheduleState;
			((IScheduleEvent) scheduleClient).CalculatableItemsChanged += OnCalculatableItemsChangedEvent;

			// The wrap is built over the new manager; OnScheduleManagerInit later opens its
			// interval.
			scheduleIntervalWrap = new PlayerClientMediaScheduleIntervalWrap(scheduleManager, DebugLogStream);
			scheduleIntervalWrap.ScheduleChanged += OnScheduleChanged;
			scheduleIntervalWrap.AirTimeChanged += OnAirTimeChanged;

			// Overload resolution picks the protected OnConnected(ConnectedEventArgs), which
			// raises ConnectedEvent, not this handler again.
			OnConnected(new ConnectedEventArgs(true));
			OnScheduleIntervalChanged(new ScheduleChangedEventArgs(null));
			OnStatusChanged(new StatusChangedEventArgs(status));
		}

		private void OnDisconnected(object sender, EventArgs args)
		{
			// Only reports the loss of connection; the manager, schedule client and wrap stay in
			// place until the next connection replaces them.
			OnConnected(new ConnectedEventArgs(false));
		}

		private void OnScheduleManagerInit(object sender, EventArgs e)
		{
			var schedule = (IMediaSchedule) GetSchedule();

			var dt = DateTime.Now;
			// Opens a three-hour window starting one hour before the current hour: at 14:25 it
			// runs from 13:00 to 16:00. At 00:10, Hour-1 is -1, so the window starts at 23:00 of
			// the previous day.
			var dt_from = dt.Date.AddHours(dt.Hour-1);
			var dt_to = dt_from.AddHours(3);

			scheduleIntervalWrap.OpenInterval(schedule, dt_from, dt_to);

			if (ScheduleIntervalChangedEvent != null)
			{
				ScheduleIntervalChangedEvent(this, new ScheduleChangedEventArgs(null));
			}
		}

		private void OnMediaScheduleState(object sender, MediaScheduleState e)
		{
			if (MediaScheduleStateEvent != null)
			{
				MediaScheduleStateEvent(this, e);
			}
		}

		private void OnScheduleChanged(object sender, ScheduleChangedEventArgs e)
		{
			if (ScheduleIntervalChangedEvent != null)
			{
				ScheduleIntervalChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Turns an air-time diff into a PlayerInfo with one item per AirTimeInfoDif, wraps it as a
		/// RuntimeCalculatable and raises CalculatableItemsChangedEvent with the wrap as sender; a
		/// null diff is ignored.
		/// </summary>
		private void OnAirTimeChanged(object sender, MediaScheduleAirTimeDif e)
		{
			if (e == null)
			{
				return;
			}

			var pi = new PlayerInfo();
			foreach (var itm in e.AirTimeInfoDifs)
			{
				var pii = new PlayerItemInfo();

				pii.BlockId = itm.MediaBlockId;
				pii.ScheduleItemId = itm.ScheduleItemInBlockId;
				pii.ItemStatus = IAirTimeItemExtension.GetAirTimeStatus(itm.AirTime);

				pi.AddItem(pii);
			}

			var args = new RuntimeCalculatable();
			args.CalculatableItem = new Calculatable(pi);

			if (CalculatableItemsChangedEvent != null)
			{
				CalculatableItemsChangedEvent(sender, args);
			}
		}

		private void OnCalculatableItemsChangedEvent(object sender, RuntimeCalculatable e)
		{
			if (CalculatableItemsChangedEvent != null)
			{
				CalculatableItemsChangedEvent(sender, e);
			}
		}

		public void PlayerStatusChanged(PlayerStatus paramStatus)
		{
			// This compares references, so a new status object is always accepted even if its
			// contents are equal, while the cached instance itself is ignored.
			if (status == paramStatus)
			{
				return;
			}
			status = paramStatus;
			DebugLogStream.Write(LogLevelEnum.Info,
				string.Format("IPlayerStatus = {0}", paramStatus),
				"StatusChanged");
			OnStatusChanged(new StatusChangedEventArgs(status));
		}

		#endregion

		#region SchedultIntervalChangedThreadHandler
		/// <summary>
		/// Pairs a diff with its interval id for the queue; the worker reads only ContentDiff.
		/// </summary>
		class SchIntContainer
		{
			public string ScheduleIntervalId;
			public IMediaScheduleDif ContentDiff;

			public SchIntContainer(string scheduleIntervalId, IMediaScheduleDif content_dif)
			{
				ContentDiff = content_dif;
				ScheduleIntervalId = scheduleIntervalId;
			}
		}

		private readonly ConcurrentQueue<SchIntContainer> _schIntervalQueue = new ConcurrentQueue<SchIntContainer>();

		/// <summary>
		/// Waits for a signal, then drains the whole queue. Several Set calls before the wake-up
		/// collapse into one AutoResetEvent signal, and the inner loop still handles every queued
		/// item. While the wrap is null, items stay queued until a later signal. Dispose cancels
		/// and then sets the event so the wait returns and the loop exits.
		/// </summary>
		private void SchIntervalChangedThreadHandler()
		{
			var ct = schIntervalCts.Token;

			while (!ct.IsCancellationRequested)
			{
				schIntervalResetEvent.WaitOne();
				if (scheduleIntervalWrap == null)
				{
					continue;
				}

				SchIntContainer schInt;
				while (_schIntervalQueue.TryDequeue(out schInt))
				{
					var content_dif = schInt.ContentDiff;

					lock (_wrapLock)
					{
						if (scheduleIntervalWrap != null)
						{
							// The wrap is checked again inside the lock because a reconnection may
							// have disposed and cleared it after the outer check.
							scheduleIntervalWrap.ApplyContentDifs(content_dif);
						}
					}

					DebugLogStream.Write(LogLevelEnum.Info,
						string.Format("IPlayerContentDif = {0}", content_dif),
						"SchIntervalChangedThreadHandler");

					OnScheduleIntervalChanged(new ScheduleChangedEventArgs(content_dif));
				}

			}
		}

		/// <summary>
		/// Returns at once; the diff is applied and ScheduleIntervalChangedEvent is raised later on
		/// the worker thread, in arrival order.
		/// </summary>
		public void SendScheduleIntervalChanged(string scheduleIntervalId, IMediaScheduleDif content_dif)
		{
			var schInt = new SchIntContainer(scheduleIntervalId, content_dif);
			_schIntervalQueue.Enqueue(schInt);
			schIntervalResetEvent.Set();
		}

		public void SendEditOperationState(EditOperationState state)
		{
			if (scheduleIntervalWrap == null)
			{
				return;
			}
			scheduleIntervalWrap.SetOperationState(state);
		}

		public void SendScheduleIntervalState(string scheduleIntervalId, MediaScheduleState state)
		{
			if (scheduleIntervalWrap == null)
			{
				return;
			}
			scheduleIntervalWrap.SetScheduleStateChanged(scheduleIntervalId, state);
		}

		public void SendScheduleAirTimeChanged(string scheduleIntervalId, MediaScheduleAirTimeDif dif)
		{
		}

		public void SendScheduleRuntimeCalculatableChanged(string scheduleIntervalId, RuntimeCalculatable dif)
		{
		}

		public void SendCalculatedItems(string scheduleIntervalId, RuntimeCalculatable dif)
		{
		}

		public void SendScheduleListChanged()
		{
		}
		#endregion

		#region By Player
		protected virtual void OnStatusChanged(StatusChangedEventArgs e)
		{
			if (StatusChanged != null) { StatusChanged(this, e); }
		}
		protected virtual void OnScheduleIntervalChanged(ScheduleChangedEventArgs e)
		{
			if (ScheduleIntervalChangedEvent != null) { ScheduleIntervalChangedEvent(this, e); }
		}
		#endregion

		#region IPlayerCmd
		public void Play()
		{
			DoAsync(delegate(IPlayerService o) { o.Play(); });
		}

		public void PlayItem(string id)
		{
			// A null or empty id is rejected before anything is sent to the service; SetNext and
			// SetStopAfter check the same way.
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentNullException();
			}
			DoAsync(delegate(IPlayerService o) { o.PlayItem(id); });
		}

		public void SetNext(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentNullException();
			}
			DoAsync(delegate(IPlayerService o) { o.SetNext(id); });
		}

		public void Stop()
		{
			DoAsync(delegate(IPlayerService o) { o.Stop(); });
		}

		public void Pause()
		{
			DoAsync(delegate(IPlayerService o) { o.Pause(); });
		}

		public void SetMode(PlayerMode mode)
		{
			DoAsync(delegate(IPlayerService o) { o.SetMode(mode); });
		}

		public void SetAutoTime(bool on)
		{
			DoAsync(delegate(IPlayerService o) { o.SetAutoTime(on); });
		}

		public void SetAutoNext(bool on)
		{
			DoAsync(delegate(IPlayerService o) { o.SetAutoNext(on); });
		}

		public void SetAutoLoad(bool on)
		{
			DoAsync(delegate(IPlayerService o) { o.SetAutoLoad(on); });
		}

		public void SetLockRemote(bool on)
		{
			DoAsync(delegate(IPlayerService o) { o.SetLockRemote(on); });
		}

		public void SetCommNonstop(bool on)
		{
			DoAsync(delegate(IPlayerService o) { o.SetCommNonstop(on); });
		}

		public void SetStopAfter(string id, bool value)
		{
			if (string.IsNullOrEmpty(id))
			{
				throw new ArgumentNullException();
			}
			DoAsync(delegate(IPlayerService o) { o.SetStopAfter(id, value); });
		}
		#endregion

		public IMediaScheduleIntervalInfo GetScheduleInterval()
		{
			if (scheduleIntervalWrap == null)
			{
				return null;
			}
			return scheduleIntervalWrap.ScheduleInterval;
		}

		/// <summary>
		/// Asks the service for its current schedule, then returns the local manager's instance
		/// with the same Id. It returns null if the service result is not an IMediaScheduleInfo.
		/// The non-null path uses scheduleManager, which exists only after a connection.
		/// </summary>
		public IMediaScheduleInfo GetSchedule()
		{
			var result = Do(s => s.GetSchedule());
			var schedule = result.Result as IMediaScheduleInfo;
			if (schedule == null)
			{
				return null;
			}
			return scheduleManager.FindScheduleById(schedule.Id);
		}


		#region Dispose

		private CancellationTokenSource schIntervalCts;
		private AutoResetEvent schIntervalResetEvent;
		private Thread schIntervalThread;

		protected override void Dispose(bool disposing)
		{
			if (scheduleManager != null) scheduleManager.Dispose();
			if (_scheduleClient != null) _scheduleClient.Dispose();

			// Cancel, then Set wakes the worker so it sees the cancellation; Join waits for it to
			// exit before the event and token source are disposed, so the thread never touches
			// them after disposal.
			schIntervalCts.Cancel();
			schIntervalResetEvent.Set();
			try { schIntervalThread.Join(); }
			catch (ThreadInterruptedException ex) { DebugLogStream.WriteException(ex, theme:"Dispose"); }
			schIntervalCts.Dispose();
			schIntervalResetEvent.Dispose();

			base.Dispose(disposing);
		}
		#endregion
	}
}
