/*
 * Builds a time-windowed view of the player's schedule: one signalogram model per scheduled media
 * item, title marks above it, block marks below it, plus a play cursor and zone markers. Player
 * events, the scale commands and changes to WaveWidth all feed into ChangeContent and
 * ChangePosition. Both run under the shared sync lock and read and write the window (BeginTime,
 * WindowTimeWidth) and the play-time memory. ChangeContent rebuilds the item collections. Each
 * item's waveform is requested through UpdateModel from a signalogram source kept in a
 * CacheManager keyed by media file path. ChangePosition moves the window to follow playback and
 * schedules a rebuild after each move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;

using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;

using Controls.Signalogram.Models;
using Controls.Cache;

using Infrastructure.Plugin;

using Microsoft.Practices.Prism.Commands;

using D3Services.Base.Interfaces;

namespace SignalogramOutput.ViewModels
{
	/// <summary>
	/// With CreationPolicy.NonShared, MEF creates a separate instance for every import. Each
	/// instance subscribes to the player events and owns its own source cache until Dispose.
	/// </summary>
	[Export]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[PluginExport(SignalogramOutputViewModel.ContractName)]
	public class SignalogramOutputViewModel : PluginBase, IDisposable
	{
		public const string ContractName = "SignalogramOutput";

		private readonly IMediaSystem MediaSystem;
		private readonly IPlayer PlayerService;
		private readonly IScheduleTypesFactory ScheduleTypesFactory;

		private SettingsManager _settingsManager;

		/// <summary>
		/// Width of the visible time window. The setter raises a notification only for
		/// WindowTimeWidthInMinutes, so views should bind to the minutes value.
		/// </summary>
		private TimeSpan _WindowTimeWidth;
		public TimeSpan WindowTimeWidth
		{
			get
			{
				return _WindowTimeWidth;
			}
			private set
			{
				if (_WindowTimeWidth == value)
					return;
				_WindowTimeWidth = value;
				RaisePropertyChanged("WindowTimeWidthInMinutes");
			}
		}

		/// <summary>
		/// Truncates to whole minutes, for example 150 seconds gives 2. ScaleList holds whole
		/// minutes only.
		/// </summary>
		public uint WindowTimeWidthInMinutes
		{
			get
			{
				return (uint)(_WindowTimeWidth.TotalMinutes);
			}
		}

		/// <summary>
		/// Idle timeout handed to the CacheManager for the signalogram sources it holds.
		/// </summary>
		private TimeSpan CacheRemoveTimeout = TimeSpan.FromMinutes(10);
		/// <summary>
		/// Absolute left edge of the window. T0 and Tk turn it into offsets from today's midnight,
		/// which is the time base that schedule estimates are converted to. An edge on a previous
		/// day gives a negative offset.
		/// </summary>
		private DateTime BeginTime;

		private TimeSpan T0
		{
			get
			{
				return BeginTime - DateTime.Today;
			}
		}

		private TimeSpan Tk
		{
			get
			{
				return BeginTime - DateTime.Today + WindowTimeWidth;
			}
		}

		/// <summary>
		/// Window widths in minutes, picked by ScaleIndex. The initial index 2 selects 3 minutes.
		/// </summary>
		private double[] ScaleList = new double[] {1, 2, 3, 4, 5, 6, 7, 8, 9, 10};
		private int ScaleIndex = 2;

		/// <summary>
		/// Serialises window changes, content rebuilds and cursor updates. These arrive from
		/// commands, player events and thread-pool tasks. Nested locking from ChangeWindowTimeWidth
		/// into ChangeContent works because Monitor locks are reentrant.
		/// </summary>
		private object sync = new object();

		/// <summary>
		/// Last cursor time shown, used to stop the cursor stepping back. MinValue means nothing
		/// has been remembered yet. The default lastPlayDay never equals today, so the first
		/// ChangePosition call always resets both values.
		/// </summary>
		private TimeSpan lastPlayTime = TimeSpan.MinValue;
		private DateTime lastPlayDay;

		private CacheManager<string, ISignalogramSource> Cache;

		#region Constructor
		[ImportingConstructor]
		public SignalogramOutputViewModel(
			IMediaSystem _MediaSystem,
			IPlayerClient playerClient,
			IScheduleTypesFactory scheduleTypesFactory,
			SettingsManager settingsManager
			)
			: base(SignalogramOutputViewModel.ContractName)
		{
			if (_MediaSystem == null || playerClient == null || scheduleTypesFactory == null)
				throw new ArgumentNullException();
			
			MediaSystem = _MediaSystem;
			PlayerService = playerClient;
			ScheduleTypesFactory = scheduleTypesFactory;
			_settingsManager = settingsManager;
			Cache = new CacheManager<string, ISignalogramSource>(CacheRemoveTimeout, OnCreateSignalogramSource, OnRemoveSignalogramSource);

			WindowTimeWidth = TimeSpan.FromMinutes(ScaleList[ScaleIndex]);
			// With the initial 3-minute window, the window starts 90 seconds before now, so the
			// current moment sits in its middle.
			BeginTime = DateTime.Now - TimeSpan.FromSeconds((int)(WindowTimeWidth.TotalSeconds / 2));
			UpdateTimeWidth();

			// Only player clients that are also service clients expose connection state. The same
			// cast in GetAllPlayerItems uses it to skip queries while the client is disconnected.
			var client = playerClient as IServiceClient;
			if (client != null)
				client.Connected += OnClientConnected;

			PlayerService.ScheduleIntervalChangedEvent += OnScheduleIntervalChangedEvent;
			PlayerService.CalculatableItemsChangedEvent += OnCalculatableItemsChangedEvent;

			_PlusScaleCommand = new DelegateCommand(OnPlusScaleCommand);
			_MinusScaleCommand = new DelegateCommand(OnMinusScaleCommand);
		}

		/// <summary>
		/// Moves to a larger index, so the window widens by one minute, up to the 10-minute
		/// maximum. The left edge stays put and the content is rebuilt for the new span.
		/// </summary>
		void OnMinusScaleCommand()
		{
			ScaleIndex++;
			if (ScaleIndex >= ScaleList.Length)
				ScaleIndex = ScaleList.Length - 1;
			ChangeWindowTimeWidth();
		}

		/// <summary>
		/// Moves to a smaller index, narrowing the window, down to the 1-minute minimum.
		/// </summary>
		void OnPlusScaleCommand()
		{
			ScaleIndex--;
			if (ScaleIndex < 0)
				ScaleIndex = 0;
			ChangeWindowTimeWidth();
		}

		private void ChangeWindowTimeWidth()
		{
			lock (sync)
			{
				WindowTimeWidth = TimeSpan.FromMinutes(ScaleList[ScaleIndex]);
				UpdateTimeWidth();
				ChangeContent();
			}
		}

		private DelegateCommand _PlusScaleCommand;
		public ICommand PlusScaleCommand { get { return _PlusScaleCommand; } }

		private DelegateCommand _MinusScaleCommand;
		public ICommand MinusScaleCommand { get { return _MinusScaleCommand; } }

		#endregion

		#region Cache's methods

		/// <summary>
		/// Called by the cache on a miss for a file path. It opens a signalogram source using the
		/// configured root, audio rate and channel count.
		/// </summary>
		private ISignalogramSource OnCreateSignalogramSource(string url)
		{
			return MediaSystem.CreateSignalogram(url, _settingsManager.HardcodedSettingsInstance.D3Root, _settingsManager.D2SettingsInstance.AudioRate, _settingsManager.HardcodedSettingsInstance.AudioChannels, null);
		}

		/// <summary>
		/// Eviction callback. The cache owns each source, so the source is disposed here when it
		/// leaves the cache.
		/// </summary>
		private void OnRemoveSignalogramSource(string url, ISignalogramSource source)
		{
			if (source != null)
				source.Dispose();
		}

		#endregion

		#region SignalogramInfoList

		public ObservableCollection<ISignalogramItemModel> Items
		{
			get;
			protected set;
		}

		public ObservableCollection<IBaseItemModel> TopItems
		{
			get;
			protected set;
		}

		public ObservableCollection<IBaseItemModel> BottomItems
		{
			get;
			protected set;
		}

		#endregion

		#region PlayerService callbacks

		/// <summary>
		/// Publishes the current window as midnight-based offsets in SignalogramTimeWidth, which
		/// UpdateModel uses to convert seconds to pixels. It must run after every change to
		/// BeginTime or WindowTimeWidth.
		/// </summary>
		private void UpdateTimeWidth()
		{
			var T = BeginTime - DateTime.Today;
			SignalogramTimeWidth = new TimeWidth() { T0 = T, Tk = T + WindowTimeWidth };
		}

		/// <summary>
		/// The schedule items are fetched on the thread pool and only the position update takes the
		/// lock. Passing true treats this as new content: the remembered play time is reset and the
		/// collections are rebuilt afterwards.
		/// </summary>
		private async void OnScheduleIntervalChangedEvent(object sender, ScheduleChangedEventArgs e)
		{
			var items = await this.GetAllPlayerItemsAsync();
			if (items != null)
				lock (sync)
					ChangePosition(true, items);
		}

		/// <summary>
		/// Recalculated items only update the cursor and zones from that item's own player items. A
		/// rebuild happens only if the window has to move.
		/// </summary>
		private void OnCalculatableItemsChangedEvent(object sender, RuntimeCalculatable e)
		{
			if (e == null)
				return;
			var calculatable = e.CalculatableItem;
			if (calculatable == null)
				return;
			lock (sync)
				ChangePosition(false, calculatable.PlayerInfo.PlayerItems);
		}

		private void OnClientConnected(object sender, EventArgs e)
		{
		}

		#endregion

		#region Position

		private bool IsChangedContent(IEnumerable<IPlayerItemInfo> items)
		{
			foreach (var item in items) 
			{
				if (item.ItemStatus != EPlayerItemStatus.Playing)
					return true;
			}
			return false;
		}

		private Task ChangeContentAsync()
		{
			return Task.Run(() =>
			{
				ChangeContent();
			});
		}

		/// <summary>
		/// Full rebuild: fetch the interval's items, build the models for the current window, wait
		/// for their signalograms, swap the collections, then place the cursor. A null item list,
		/// when disconnected or no interval is available, leaves everything unchanged.
		/// </summary>
		private void ChangeContent()
		{
			lock (sync)
			{
				var items = GetAllPlayerItems();
				if (items == null)
					return;

				ObservableCollection<ISignalogramItemModel> siglist;
				ObservableCollection<IBaseItemModel> topModels;
				ObservableCollection<IBaseItemModel> bottomModels;
				GetSignalogrammInfoList(items, out siglist, out topModels, out bottomModels);

				ChangeItems(siglist, topModels, bottomModels);
				ChangePosition(false, items);
			}
		}

		private Task<IEnumerable<IPlayerItemInfo>> GetActivePlayerItemsAsync()
		{
			return Task.Run(() =>
			{
				return GetActivePlayerItems();
			});
		}

		private Task<IEnumerable<IPlayerItemInfo>> GetAllPlayerItemsAsync()
		{
			return Task.Run(() =>
			{
				return GetAllPlayerItems();
			});
		}

		private IEnumerable<IPlayerItemInfo> GetActivePlayerItems()
		{
			var client = PlayerService as IServiceClient;
			if (client != null && !client.IsConnected)
				return null;

			var schedule = PlayerService.GetSchedule();
			if (schedule == null)
				return null;

			var items = schedule.GetActivePlayerInfoItems();
			return items;
		}

		/// <summary>
		/// Returns null rather than throwing when the client is disconnected or has no schedule
		/// interval. Every caller checks for null before using the result.
		/// </summary>
		private IEnumerable<IPlayerItemInfo> GetAllPlayerItems()
		{
			var client = PlayerService as IServiceClient;
			if (client != null && !client.IsConnected)
				return null;

			var schedule = PlayerService.GetScheduleInterval();
			if (schedule == null)
				return null;

			var items = schedule.GetPlayerItems();
			return items;
		}

		/// <summary>
		/// Computes the cursor and zone markers, all as offsets from today's midnight, and moves
		/// the window when playback leaves it. An empty item list changes nothing.
		/// TimeSpan.MaxValue and MinValue act as "not found yet" markers until the clamping step
		/// further down.
		/// </summary>
		private void ChangePosition(bool isChangeContent, IEnumerable<IPlayerItemInfo> items)
		{
			if (!items.Any())
				return;

			var scheduleMediaInfo = PlayerService.GetScheduleInterval();

			var playerTime = TimeSpan.MaxValue;
			var startZone = TimeSpan.MaxValue;
			var endZone = TimeSpan.MinValue;

			var estEndTime  = TimeSpan.Zero;
			var estEndTime2 = TimeSpan.Zero;

			var now = DateTime.Now - DateTime.Today;
			// список воспроизводимых
			var playlist = items.Where(i => i.ItemStatus == EPlayerItemStatus.Playing).ToArray();
			// список не воспроизводимых
			var notplaylist = items.Where(i => i.ItemStatus == EPlayerItemStatus.Ready).ToArray();
			
			// New schedule content or a new day (the times count from today) drops the last play time.
			if (isChangeContent || lastPlayDay != DateTime.Today)
			{
				lastPlayTime = TimeSpan.MinValue;
				lastPlayDay = DateTime.Today;
			}

			if (playlist.Any())
			{
				// The zone runs from the earliest estimated start to the latest estimated end of
				// the playing items. The cursor starts at the first playing item's start plus its
				// playback position, and can be raised by later items that report a defined,
				// non-zero position.
				foreach (var playerItem in playlist)
				{
					var airTime = playerItem.GetAirTime(scheduleMediaInfo);
					if (airTime == null)
						continue;
					var scheduleItem = playerItem.GetScheduleItem(scheduleMediaInfo);
					if (scheduleItem == null)
						continue;
					var estStartTime = scheduleItem.EstimateStartTime - DateTime.Today;
					var estEndTime_ = estStartTime + TimeSpan.FromSeconds(airTime.Duration.Seconds);
					if (playerTime == TimeSpan.MaxValue)
						playerTime = estStartTime + TimeSpan.FromSeconds(playerItem.PlaybackPos.Seconds);
					if (startZone == TimeSpan.MaxValue || startZone > estStartTime)
						startZone = estStartTime;
					if (endZone < estEndTime_)
						endZone = estEndTime_;
					if (playerItem.PlaybackPos.IsDefined)
					{
						if (!playerItem.PlaybackPos.IsZero)
						{
							var estEndTime_2 = estStartTime + TimeSpan.FromSeconds(playerItem.PlaybackPos.Seconds);
							if (estEndTime_2 > playerTime)
								playerTime = estEndTime_2;
						}
					}
				}
				// The cursor never moves backwards between updates of the same content on the same
				// day. A smaller computed play time is replaced by the last one shown, so small
				// estimate jitter does not make it step back.
				if (playerTime < lastPlayTime)
					playerTime = lastPlayTime;
				lastPlayTime = playerTime;
			}
			// Only the first Ready item counts. Its estimated start and end are pushed to no
			// earlier than the end of the playing zone. Without playing items, its start also
			// becomes the cursor and the zone end.
			if (notplaylist.Any())
			{
				var playerItem = notplaylist.First();
				var airTime = playerItem.GetAirTime(scheduleMediaInfo);
				var scheduleItem = playerItem.GetScheduleItem(scheduleMediaInfo);
				if (airTime != null && scheduleItem != null)
				{
					estEndTime = scheduleItem.EstimateStartTime - DateTime.Today;
					estEndTime2 = estEndTime + TimeSpan.FromSeconds(airTime.Duration.Seconds);
				}
				if (playerTime == TimeSpan.MaxValue)
					playerTime = estEndTime;
				if (endZone == TimeSpan.MinValue)
					endZone = estEndTime;
				if (estEndTime < endZone)
					estEndTime = endZone;
				if (estEndTime2 < endZone)
					estEndTime2 = endZone;
			}

			// Worked example with a 3-minute window: offset1 is 18 s and offset2 is 36 s. When the
			// cursor is left of the window, or within the last 36 s of it, the window is
			// re-anchored to start 18 s before the cursor.
			var delta = WindowTimeWidth;
			var offset1 = TimeSpan.FromSeconds((int)(delta.TotalSeconds / 10));
			var offset2 = TimeSpan.FromSeconds((int)(delta.TotalSeconds / 5));
			var now2 = DateTime.Now;

			// Если играет, то присрощенное окно вправо.
			if (playlist.Any())
			{
				if ((playerTime < T0) || (playerTime > (Tk.Subtract(offset2))))
				{
					var t = playerTime.Subtract(offset1);

					// Negative offsets become midnight. So do offsets for which DateTime.Today
					// plus t would pass DateTime.MaxValue, which keeps the addition below from
					// throwing.
					if (t.Ticks < 0)
						t = TimeSpan.Zero;
					else if (t.Ticks > DateTime.MaxValue.Ticks)
						t = TimeSpan.Zero;
					else if ((DateTime.MaxValue - new DateTime(t.Ticks)).Ticks < DateTime.Today.Ticks)
						t = TimeSpan.Zero;

					BeginTime = DateTime.Today + t;
					UpdateTimeWidth();
					isChangeContent = true;
				}
			}
			// Если не играет, но будет играть, то присрощенное окно влево.
			else if (notplaylist.Any())
			{
				// With nothing playing, the next Ready item's start is kept in view by the same
				// 10% and 20% margins. Only negative offsets are clamped here.
				if ((estEndTime < T0) || (estEndTime > (Tk.Subtract(offset2))))
				{
					var t = estEndTime.Subtract(offset1);

					if (t.Ticks < 0)
						t = TimeSpan.Zero;

					BeginTime = DateTime.Today + t;
					UpdateTimeWidth();
					isChangeContent = true;
				}
			} 

			// Keeps the zone start from passing its end, for example when nothing is playing and
			// the end was taken from the Ready item.
			if (startZone > endZone)
				startZone = endZone;

			// Clamping happens after any window move, so each marker is checked against the new T0
			// and Tk.
			playerTime = CorrectTime(playerTime);
			startZone = CorrectTime(startZone);
			endZone = CorrectTime(endZone);
			estEndTime2 = CorrectTime(estEndTime2);

			if (endZone < playerTime)
				endZone = playerTime;

			if (estEndTime2 < endZone)
				estEndTime2 = endZone;

			// New arrays are built on every call. The setters compare element by element, so
			// identical values raise no notification.
			CursorPos = new TimeSpan[] { playerTime, endZone };

			ZonePos = new TimeSpan[] { startZone, endZone, estEndTime2 };

			// A moved window needs new signalograms. The rebuild runs on the thread pool, and its
			// own ChangePosition call then sees the new window.
			if (isChangeContent)
				ChangeContentAsync();
		}

		/// <summary>
		/// Sentinel values that were never replaced fall back to the window start. For example,
		/// when no playing item had an air time, the cursor ends up at T0.
		/// </summary>
		private TimeSpan CorrectTime(TimeSpan t)
		{
			if (t == TimeSpan.MaxValue || t == TimeSpan.MinValue)
				t = T0;
			if (t < T0)
				t = T0;
			if (t > Tk)
				t = Tk;
			return t;
		}

		/// <summary>
		/// Two references to the same list, or two nulls, count as equal. One null counts as
		/// unequal. Otherwise the lists must have the same count and each element at the same index
		/// must be Equals-equal.
		/// </summary>
		private bool IsEqualLists<T>(IList<T> x, IList<T> y)
		{
			if (x == y)
				return true;
			if (x == null || y == null)
				return false;

			var count = y.Count;
			if (x.Count != count)
				return false;

			for (int i = 0; i < count; i++)
			{
				if (!x[i].Equals(y[i]))
					return false;
			}

			return true;
		}

		private IList<TimeSpan> _TimePos;
		public IList<TimeSpan> TimePos
		{
			get
			{
				return _TimePos;
			}
			set
			{
				if(IsEqualLists(_TimePos, value))
					return;
				_TimePos = value;
				RaisePropertyChanged("TimePos");
			}
		}

		private IList<TimeSpan> _CursorPos;
		public IList<TimeSpan> CursorPos
		{
			get
			{
				return _CursorPos;
			}
			set
			{
				if(IsEqualLists(_CursorPos, value))
					return;
				_CursorPos = value;
				RaisePropertyChanged("CursorPos");
			}
		}

		private IList<TimeSpan> _ZonePos;
		public IList<TimeSpan> ZonePos
		{
			get
			{
				return _ZonePos;
			}
			set
			{
				if(IsEqualLists(_ZonePos, value))
					return;
				_ZonePos = value;
				RaisePropertyChanged("ZonePos");
			}
		}

		#endregion

		#region Create SignalogramInfoList

		/// <summary>
		/// Blocks until every model's signalogram request has finished. The collections are then
		/// replaced as whole new instances rather than edited in place, with one notification per
		/// property.
		/// </summary>
		private void ChangeItems(ObservableCollection<ISignalogramItemModel> models, ObservableCollection<IBaseItemModel> topModels, ObservableCollection<IBaseItemModel> bottomModels)
		{
			var tasks = new List<Task>();

			foreach (PlayerSignalogramItemModel model in models)
			{
				tasks.Add(GetSignalogramm(model));
			}
			Task.WaitAll(tasks.ToArray());

			Items = models;
			RaisePropertyChanged("Items");

			TopItems = topModels;
			RaisePropertyChanged("TopItems");

			BottomItems = bottomModels;
			RaisePropertyChanged("BottomItems");
		}

		/// <summary>
		/// Returns false with empty collections while WaveWidth is 0, because pixel positions
		/// cannot be computed before the view reports its width.
		/// </summary>
		private bool GetSignalogrammInfoList(IEnumerable<IPlayerItemInfo> playerItems, out ObservableCollection<ISignalogramItemModel> models, out ObservableCollection<IBaseItemModel> topModels, out ObservableCollection<IBaseItemModel> bottomModels)
		{
			models = new ObservableCollection<ISignalogramItemModel>();
			topModels = new ObservableCollection<IBaseItemModel>();
			bottomModels = new ObservableCollection<IBaseItemModel>();

			if (WaveWidth == 0)
				return false;

			var scheduleMediaInfo = PlayerService.GetScheduleInterval();

			var t0 = BeginTime;
			var tk = t0 + WindowTimeWidth;

			// Выбор элементов для запроса прорисовки
			var playerItems_ = new List<IPlayerItemInfo>();
			// The first pass drops items with no schedule entry, no estimated start, an undefined
			// duration or no file path. It reaches each kept item's source in the cache, which
			// creates any that are missing.
			foreach (var item in playerItems)
			{
				var scheduleItem = item.GetScheduleItem(scheduleMediaInfo);
				if (scheduleItem == null)
					continue;
				var airTime = scheduleItem.GetAirTimeInfo();
				var estimateStartTime = scheduleItem.EstimateStartTime;
				if (estimateStartTime == DateTime.MinValue)
					continue;
				if (!airTime.Duration.IsDefined)
					continue;
				if (string.IsNullOrEmpty(scheduleItem.MediaItem.File.File))
					continue;
				var endTime = estimateStartTime.Add(TimeSpan.FromSeconds(airTime.Duration.Seconds));
				// Items already finished before the window start are skipped. Items other than
				// Ready that start beyond one extra window width are skipped too.
				if (BeginTime >= endTime)
					continue;
				if (item.ItemStatus != EPlayerItemStatus.Ready && estimateStartTime >= tk + WindowTimeWidth)
					continue;
				// обращение к кэшу, чтобы резервный источник структур был создан до вывода самих данных
				Cache.Get(scheduleItem.MediaItem.File.File);
				playerItems_.Add(item);
			}

			foreach (var item in playerItems_)
			{
				var scheduleItem = item.GetScheduleItem(scheduleMediaInfo);
				var airTime = scheduleItem.GetAirTimeInfo();

				// Only items starting no later than the window end get models. Items beyond it
				// were only used to warm the cache.
				if (scheduleItem.EstimateStartTime > tk)
					continue;

				var T0 = scheduleItem.EstimateStartTime - DateTime.Today;
				var Tk = T0 + TimeSpan.FromSeconds(airTime.Duration.Seconds);

				// Two channels is a placeholder. UpdateModel replaces it with the source's channel
				// count before any data arrives.
				var signalogramInfo = new SignalogramInfo() { Channels = 2 };
				var url = scheduleItem.MediaItem.File.File;
				var model = new PlayerSignalogramItemModel() { T0 = T0, Tk = Tk, player_item_info = item, SignalogramInfo = signalogramInfo, Url = url };
				models.Add(model);

				var topModel = new MarkItemModel() { T0 = T0, Tk = Tk, Text = scheduleItem.MediaItem.Description.Title };
				topModels.Add(topModel);

				// A bottom block label is added only at the first item of each block, so
				// consecutive items of one block share one label.
				bool isFirstInBlock = scheduleItem.IsFirstInBlock();
				if (isFirstInBlock)
				{
					var bottomModel = new BlockItemModel() { T0 = T0, Text = scheduleItem.Block.Title, Type = scheduleItem.Block.Type };
					bottomModels.Add(bottomModel);
				}
			}
			
			return true;
		}

		private async Task GetSignalogramm(PlayerSignalogramItemModel model)
		{
			// It returns without touching data when the item is outside the window, the request is
			// unchanged or the item is no longer in the interval. In the first two cases UpdateModel
			// has already updated the info itself.
			if(!UpdateModel(model))
				return;

			// ConfigureAwait(false) lets the continuation run on a pool thread. Without it, the
			// continuation would need the thread that ChangeItems is blocking in Task.WaitAll.
			await model.Task.ConfigureAwait(false);

			model.SignalogramInfo.Data = model.SignalogramData.Data;
			model.SignalogramInfo.Pixels = model.SignalogramData.FilledPixels; 
		}

		/// <summary>
		/// Returns true only when a new calculation was started and model.Task must be awaited. All
		/// sizes are in pixels, measured against the whole item, which is All pixels long.
		/// </summary>
		private bool UpdateModel(PlayerSignalogramItemModel model)
		{
			var scheduleMediaInfo = PlayerService.GetScheduleInterval();

			// dt is pixels per second. Example: 900 px over a 180 s window gives dt = 5. A 60 s
			// item starting 30 s before the window then has All = 300, an offset of 150 and a
			// visible width of 150, drawn at OffsetX 0.
			var dt = WaveWidth / (SignalogramTimeWidth.Tk - SignalogramTimeWidth.T0).TotalSeconds;

			var T0 = model.T0;
			var Tk = model.Tk;
			//  во всех расчетах длины здесь SampleCountTotal == Wmax

			var All = (int)((Tk - T0).TotalSeconds * dt); // (SampleCountTotal)

			// если не попадает в интервал . . . (TimeWidth)
			if ((T0 > SignalogramTimeWidth.Tk) || (Tk < SignalogramTimeWidth.T0))
			{
				ChangeSignalogramInfo(model.SignalogramInfo, null);
				return false;
			}

			// если попадает частично
			if (T0 < SignalogramTimeWidth.T0)
				T0 = SignalogramTimeWidth.T0;
			if (Tk > SignalogramTimeWidth.Tk)
				Tk = SignalogramTimeWidth.Tk; 

			var WaveOffsetInMediaScale = (int)((T0 - model.T0).TotalSeconds * dt);
			var WaveWidth_ = (int)((Tk - T0).TotalSeconds * dt);

			var wmax = WaveOffsetInMediaScale + WaveWidth_;

			// Truncation of the separate products can make the offset plus the width exceed All.
			// The width is trimmed so the request stays inside the item.
			if (wmax > All)
				WaveWidth_ = All - WaveOffsetInMediaScale;

			// если длина меньше минимальной . . . 
			if (WaveWidth_ <= 0)
			{
				ChangeSignalogramInfo(model.SignalogramInfo, null);
				return false;
			}

			// Расчет полной длины запрашиваемого сигналограмма в пикселах с учетом веса (для интерполяции)
			var t = (int)((T0 - SignalogramTimeWidth.T0).TotalSeconds * dt);
			var changeOffsetInfo = model.SignalogramInfo.OffsetX != t;
			model.SignalogramInfo.OffsetX = t; // длина сигнала и сигналограммы уменьшается

			var request = new SignalogramRequest(All, WaveOffsetInMediaScale, WaveWidth_);

			var scheduleItem = model.player_item_info.GetScheduleItem(scheduleMediaInfo);
			if (scheduleItem == null)
				return false;
			var airTimeInfo = scheduleItem.GetAirTimeInfo();

			request.Marks = scheduleItem.MediaItem.Marks;

			// Copy marks but Marks2 count for Fadeout extentions
			if (airTimeInfo.Duration.IsDefined)
			{
				// Marks2 carries the difference between the media's full duration and its
				// scheduled air duration as RollOut, along with the scheduled fade-out.
				var marks2 = ScheduleTypesFactory.CreateMediaMarks(null);
				marks2.RollOut = scheduleItem.MediaItem.Marks.Duration - airTimeInfo.Duration;
				marks2.FadeOut = airTimeInfo.FadeOut;
				request.Marks2 = marks2;
			}

			// An equal request means the pixels are unchanged. Only a shifted OffsetX is
			// announced, and no new data is computed.
			if (model.Request != null && model.Request.Equals(request))
			{
				if (changeOffsetInfo)
					model.SignalogramInfo.RaiseOffsetXChanged();
				return false;
			}

			model.Request = request;
			var source = this.Cache.Get(model.Url);
			var data = source.GetSignalogram(request, this.MediaSystem);

			var channels = (int)source.Channels;
			model.SignalogramInfo.Channels = channels;

			// The previous calculation for this model is cancelled before it is replaced, so at
			// most one calculation per model stays active.
			if (model.SignalogramData != null)
				model.SignalogramData.Cancel();
			model.SignalogramData = data;
			model.Task = data.Calc();
			return true;
		}

		/// <summary>
		/// Null data clears the drawing for items that fall outside the window or are narrower than
		/// one pixel.
		/// </summary>
		private void ChangeSignalogramInfo(SignalogramInfo info, float[] data)
		{
			info.Data = data;
			info.RaiseDataChanged();
		}

		/// <summary>
		/// The setter always raises the change notification, even when the same window is set
		/// again.
		/// </summary>
		private TimeWidth _SignalogramTimeWidth;
		public TimeWidth SignalogramTimeWidth
		{
			get
			{
				return _SignalogramTimeWidth;
			}
			set
			{
				_SignalogramTimeWidth = value;
				RaisePropertyChanged("SignalogramTimeWidth");
			}
		}

		/// <summary>
		/// Set from the view with the drawing width in pixels. Any change triggers a full
		/// synchronous rebuild, because every pixel position depends on this value.
		/// </summary>
		private double _WaveWidth;
		public double WaveWidth
		{
			get
			{
				return _WaveWidth;
			}
			set
			{
				if (_WaveWidth == value)
					return;
				_WaveWidth = value;
				ChangeContent();
			}
		}

		#endregion

		#region IDisposable implementation

		public void Dispose()
		{
			// The player event handlers are detached first, so the player client, which lives on,
			// neither keeps this instance nor rebuilds it; clearing the cache then releases every
			// cached source.
			var client = PlayerService as IServiceClient;
			if (client != null)
				client.Connected -= OnClientConnected;
			PlayerService.ScheduleIntervalChangedEvent -= OnScheduleIntervalChangedEvent;
			PlayerService.CalculatableItemsChangedEvent -= OnCalculatableItemsChangedEvent;
			Cache.Clear();
		}

		#endregion
	}
}
