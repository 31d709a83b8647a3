/*
 * Plays audio items from the schedule whose Id is "Default". It keeps that schedule open over a
 * moving three-hour window and mirrors its items as PlayerItems with a status (Ready, Next,
 * Playing, Done). Playing items feed a mixer, whose output runs through an audio meter node into a
 * render. A long-running task calls PlaybackStep about every 50 ms to refresh the window, drop
 * finished or faded items, update positions and start the Next item by the timing rules. Public
 * commands run on caller threads and share the content object, so most work runs inside locks on
 * content taken through the log stream. After each change, estimated air times are recomputed and
 * the Playing and Next items are sent back to the schedule.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;

using TORBEVIA.Core;

using TORBEVIA.Media;

using TORBEVIA.Schedule.Types;

namespace PlayerContract
{
	/// <summary>
	/// The composition container creates a separate instance for each import instead of sharing
	/// one.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class PlayerImpl : IPlayer, IPlayerControl, IPlayerData, IPlayerCmd, IPlayerStatusNotify, IPlayerScheduleChangedNotify, IDisposable
	{

		#region Public methods
		/// <summary>
		/// Builds the media graph mixer → meter → render, opens the first interval and only then
		/// starts the playback task. The task reads the schedule, the interval and the graph, so
		/// all three must exist before it starts.
		/// </summary>
		public PlayerImpl(IMediaSystem media_system, IMediaScheduleManager schedule_manager, IDebugLog debug_log, IAudioMeterManager meterManager, SettingsManager settingsManager)
		{
			mediaSystem = media_system;
			_ScheduleManager = schedule_manager;
			// Only debug_log is checked for null; the other arguments are used directly.
			debugLog = debug_log; if (debugLog == null)  { throw new ArgumentNullException(); }
			_LogStream = debugLog.GetStream("Player");

			var list = _ScheduleManager.GetSchedules();
			_ScheduleManager.OnSchedulesListChanged += new SchedulesListChanged(OnSchedulesListChanged);
			// Find returns null when no schedule has the Id "Default". UpdateInterval then returns
			// false, and the player holds no items until OnSchedulesListChanged supplies one.
			_Schedule = list.Find(x => x.Id == "Default");
			
			mixer = mediaSystem.CreateMixer(null);
			// The meter node takes the mixer as its source and is itself the render's source, so
			// it measures the same mixed signal that is played.
			IAudioMeterNode m = mediaSystem.CreateAudioMeterNode(null);
			m.Divider = new MediaTime(1, new Fractional(1, 25));
			m.SetMediaSource(mixer);
			// The same name string is passed for both identifying arguments of the provider, which
			// is then registered with the meter manager.
			IAudioMeterProvider p = meterManager.CreateProvider(m, _playerImplProp, _playerImplProp);
			meterManager.RegisterMeter(p);
			render = mediaSystem.CreateMediaRender(null);
			render.SetMediaSource(m);
			// The underscore version is used here because it sets the mode without raising
			// StatusChanged.
			_SetMode(PlayerMode.Manual);

			// Opens the first window synchronously so items exist before the first playback step.
			UpdateInterval();
			// LongRunning hints that PlaybackThread should get its own thread, since it loops
			// until Dispose.
			_task = Task.Factory.StartNew(PlaybackThread, TaskCreationOptions.LongRunning);
			_settingsManager = settingsManager;
		}
		
		/// <summary>
		/// Checks the schedule list again after the manager reports a change. Schedules are
		/// compared by reference, so a list that still returns the same object changes nothing. If
		/// "Default" vanished, the old schedule is disposed and _Schedule stays null. If it was
		/// replaced, the new one is adopted and the window is reopened on it.
		/// </summary>
		private void OnSchedulesListChanged()
		{
			var list = _ScheduleManager.GetSchedules();
			var newSchedule = list.Find(x => x.Id == "Default");
			// Reference comparison: only a different object, or a missing one, counts as a change.
			if(newSchedule != _Schedule && _Schedule != null)
			{
				// A schedule that is removed or replaced first loses the player's interval, as when it
				// reports that it is not available; one that already did so has left none.
				if (schedInt != null)
					schedInt_ScheduleStateChanged(schedInt, new MediaScheduleState { ScheduleState = CheckState.NotAvailable });
				_Schedule.Dispose();
				_Schedule = null;
			}
			// Also covers the case where the constructor found no "Default" schedule and one has
			// appeared since.
			if(newSchedule != null && _Schedule == null)
			{
				_Schedule = newSchedule;
				UpdateInterval();
				// Sends the current Playing and Next items to the newly adopted schedule.
				UpdatePlayerInfoInSchedule();
			}
		}

		
		public event EventHandler StatusChanged;
		
		public event EventHandler<ScheduleChangedEventArgs> ScheduleIntervalChangedEvent;
		
		#endregion

		#region Public types
		
		#endregion

		#region Private methods
		// return true if changed
		private bool UpdateInterval()
		{
			// Without a schedule there is nothing to open; PlaybackStep simply calls again on its
			// next step.
			if(_Schedule == null)
				return false;

			DateTime now = DateTime.Now;
			// The window starts at the top of the previous hour and lasts three hours. At 14:37 it
			// is 13:00 to 16:00. At 00:20, AddHours(-1) gives 23:00 of the previous day to 02:00.
			DateTime beginTime = now.Date.AddHours(now.Hour - 1);
			DateTime endTime = beginTime.AddHours(3);

			// Because PlaybackStep calls this every step, the interval only changes when the hour
			// rolls over or after it has been released.
			if(schedInt != null && beginTime == schedInt.BeginDate && endTime == schedInt.EndDate)
				return false;
			
			PlayerContentIntervalDifImpl dif = null;
			if(schedInt != null)
			{
				DateTime? oldBeginTime = schedInt.EndDate;
				// The handlers are detached before ChangeInterval and reattached below, so exactly
				// one subscription exists even if the same interval object is returned.
				schedInt.ScheduleAirTimeChanged -= schedInt_ScheduleAirTimeChanged;
				schedInt.ScheduleBlockChanged -= schedInt_ScheduleBlockChanged;
				schedInt.ScheduleStateChanged -= schedInt_ScheduleStateChanged;
                schedInt = _Schedule.ChangeInterval(schedInt, beginTime, endTime);
			}
			else
			{
				schedInt = _Schedule.OpenScheduleInterval(beginTime, endTime);
			}
			// A schedule that is already closed opens no interval; a later call tries again.
			if (schedInt == null)
				return false;
			schedInt.ScheduleBlockChanged += schedInt_ScheduleBlockChanged;
			schedInt.ScheduleAirTimeChanged += schedInt_ScheduleAirTimeChanged;
			schedInt.ScheduleStateChanged += schedInt_ScheduleStateChanged;
			// The item list is rebuilt from the new interval before listeners hear about it.
			UpdateItems();
			if (dif == null)
			{
				dif = new PlayerContentIntervalDifImpl();
			}
			dif.SetIntervalInfo(schedInt);
			
			
			// Recomputes the estimated air times for the rebuilt list, then announces the new
			// interval to ScheduleIntervalChangedEvent subscribers.
			OnContentChanged(dif);
			if(ScheduleIntervalChangedEvent != null)
				ScheduleIntervalChangedEvent(this, new ScheduleChangedEventArgs(dif));

			return true;
		}

		/// <summary>
		/// Rebuilds the item list in schedule order. An existing PlayerItem is matched by its
		/// in-schedule id, so its status, sink and position survive a refresh. New items start as
		/// Done if the schedule already holds an air time for them, otherwise as Ready. Items whose
		/// id no longer appears drop out of the list.
		/// </summary>
		private void UpdateItems()
		{
			//create PlayerItems and comare with recieved
			using (_LogStream.CreateLock(content, default(TimeSpan), "UpdateItems"))
			{
				content.ScheduleInterval = schedInt;
				
				var newItems = new List<PlayerItem>();
				foreach (IMediaBlock block in content.ScheduleInterval.Blocks)
				{
					foreach (IScheduleItem scheduleItem in block.ScheduleItems)
					{
						String id = scheduleItem.GetInScheduleId();
						PlayerItem item = content.PlayerItems.Find(x => x.GetInScheduleId() == id);

						if (item == null)
						{
							item = new PlayerItem(this);
							item.PlaybackPos = MediaTime.CreateFromSecondsInTicks(0);
							if (scheduleItem.GetAirTime() != DateTime.MinValue)
							{
								item.Status = EPlayerItemStatus.Done;
							}
							else
							{
								item.Status = EPlayerItemStatus.Ready;
							}
						}
						item.ScheduleItem = scheduleItem;
						newItems.Add(item);
					}

				}
				content.PlayerItems = newItems;

				// Next is marked before the air times are estimated, because the estimate is
				// chained forward from the Next item.
				UpdateNextItem();
				UpdateItemsAirTime();
			}

		}

		/// <summary>
		/// Predicts when the Next item will start after the playing one, then scans later items for
		/// the first item of a block planned no later than that moment. If that block has both
		/// NoLate and SplitBlk, Next jumps to it, skipping the items in between. For example,
		/// playing aired at 10:00:00, Duration 180 s, StartNext 5 s, next StartThis 2 s gives
		/// 10:02:53. Returns true only when Next moved.
		/// </summary>
		private bool CheckNextItem()
		{
			int nextIndex = NextItemIndex();
			if (nextIndex < 0) return false;
			PlayerItem nextItem = content.PlayerItems[nextIndex];

			int playingIndex = PlayingItemIndex();
			if (playingIndex < 0) return false;
			PlayerItem playingItem = content.PlayerItems[playingIndex];

			var airTime = playingItem.GetLastAirTime().AddSeconds((playingItem.ScheduleItem.MediaItem.Marks.Duration - playingItem.ScheduleItem.MediaItem.Marks.StartNext - nextItem.ScheduleItem.MediaItem.Marks.StartThis).Seconds);

			for (int i = nextIndex + 1; i < content.PlayerItems.Count; i++)
			{
				var p = content.PlayerItems[i];
				if (p.ScheduleItem.IsFirstInBlock())
				{
					var block = p.ScheduleItem.Block;
					// Blocks are checked in list order, so the first block-opening item planned
					// after the predicted time ends the search.
					if (p.ScheduleItem.PlanStartTime > airTime)
						break;
					if (block.NoLate && block.SplitBlk)
					{
						nextItem = p;
						// SetNext also refreshes air times and schedule info through
						// OnPositionChanged.
						SetNext(p.GetInScheduleId());
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Playing and Done items keep their last recorded air time; every other item is cleared to
		/// MinValue. Then each Ready or Next item from Next onward is chained: its air time is the
		/// previous air time + previous Duration − previous StartNext − its own StartThis. If
		/// nothing plays, Next is anchored at its EstimateStartTime. Example: Next estimated at
		/// 12:00:00, Duration 200 s, StartNext 4 s, following StartThis 1 s gives 12:03:15.
		/// </summary>
		private void UpdateItemsAirTime()
		{
			UpdatePlaybackPos();
			foreach (var i in content.PlayerItems)
			{
				if(i.GetLastAirTime() != DateTime.MinValue)
				{
					if (i.Status == EPlayerItemStatus.Playing || i.Status == EPlayerItemStatus.Done)
					{
						i.AirTime = i.GetLastAirTime();
					}
					else
					{
						i.AirTime = DateTime.MinValue;
					}
				}
				else
				{
					i.AirTime = DateTime.MinValue;
				}
			}

			int ni = NextItemIndex();
			// Without a Next item no estimates are produced, so all non-aired items keep MinValue.
			if (ni < 0)
				return;
			PlayerItem pi = PlayingItem();
			if (pi == null)
			{
				pi = content.PlayerItems[ni];
				pi.AirTime = pi.ScheduleItem.EstimateStartTime;
				pi.AirFadeOut = MediaTime.CreateFromSecondsInTicks(0);
				pi.AirDuration = pi.ScheduleItem.MediaItem.Marks.Duration;
				ni++;
			}

			for (int i = ni; i < content.PlayerItems.Count; i++)
			{
				var p = content.PlayerItems[i];
				// Playing and Done items in between are skipped and do not break the chain.
				if (p.Status == EPlayerItemStatus.Ready || p.Status == EPlayerItemStatus.Next)
				{
					p.AirTime = pi.AirTime.AddSeconds((pi.ScheduleItem.MediaItem.Marks.Duration - pi.ScheduleItem.MediaItem.Marks.StartNext - p.ScheduleItem.MediaItem.Marks.StartThis).Seconds);
					p.AirFadeOut = MediaTime.CreateFromSecondsInTicks(0);
					p.AirDuration = p.ScheduleItem.MediaItem.Marks.Duration;
					pi = p;
				}
			}
		}

		/// <summary>
		/// Events without a dif are ignored; otherwise the item list is rebuilt from the interval.
		/// </summary>
		private void schedInt_ScheduleBlockChanged(object sender, ScheduleChangedEventArgs e)
		{
			IMediaScheduleDif dif = e.Dif;
			if (dif == null) return;

			using (_LogStream.CreateLock(content, default(TimeSpan), "schedInt_ScheduleBlockChanged"))
			{
				UpdateItems();
			}
		}

		void schedInt_ScheduleAirTimeChanged(object sender, MediaScheduleAirTimeDif e)
		{
			using (_LogStream.CreateLock(content, default(TimeSpan), "schedInt_ScheduleAirTimeChanged"))
			{
				UpdateItems();
			}
			// Runs after the lock is released, so schedule info is sent with the rebuilt list.
			UpdatePlayerInfoInSchedule();
		}

		void schedInt_ScheduleStateChanged(object sender, MediaScheduleState e)
		{
			// When the schedule reports the NotAvailable state the interval is released, the items still
			// in the mixer are taken off it and the item list emptied; the next UpdateInterval call reopens it.
			if (e.ScheduleState == CheckState.NotAvailable)
			{
				using (_LogStream.CreateLock(content, default(TimeSpan), "schedInt_ScheduleStateChanged"))
				{
					schedInt.ScheduleAirTimeChanged -= schedInt_ScheduleAirTimeChanged;
					schedInt.ScheduleBlockChanged -= schedInt_ScheduleBlockChanged;
					schedInt.ScheduleStateChanged -= schedInt_ScheduleStateChanged;
					schedInt.Dispose();
					schedInt = null;
					content.ScheduleInterval = null;
					content.PlayerItems.ForEach(x => DelFromChain(x, "On schedule not available"));
					content.PlayerItems.Clear();
				}
			}
			
			// Every state, not only NotAvailable, is passed on to MediaScheduleStateEvent
			// subscribers.
			if (MediaScheduleStateEvent != null)
			{
				MediaScheduleStateEvent(this, e);
			}
			
		}

		/// <summary>
		/// Several items can be Playing at once while earlier ones fade out. This returns the one
		/// with the latest AirTime, or −1 if none plays. Because the scan runs backwards and
		/// replaces on &lt;=, a tie goes to the lower index: items 2 and 5 with equal air times
		/// give 2.
		/// </summary>
		private int PlayingItemIndex()
		{
			int item_num = -1;
			for (int i = content.PlayerItems.Count - 1; i >= 0; i--)
			{
				PlayerItem p = content.PlayerItems[i];
				if (p.Status == EPlayerItemStatus.Playing)
				{
					if ((item_num < 0) || (content.PlayerItems[item_num].AirTime <= p.AirTime))
						item_num = i;
				}
			}
			return item_num;
		}
		
		private PlayerItem PlayingItem()
		{
			int index = PlayingItemIndex();
			if (index < 0) return null;
			return content.PlayerItems[index];
		}

		/// <summary>
		/// Returns the highest index marked Next, or −1 for an empty list or when nothing is
		/// marked.
		/// </summary>
		private int NextItemIndex()
		{
			if (content.PlayerItems.Count == 0)
				return -1;
			for (int i = content.PlayerItems.Count - 1; i >= 0; i--)
			{
				PlayerItem p = content.PlayerItems[i];
				if (p.Status == EPlayerItemStatus.Next)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Leaves an existing Next mark alone and only picks one by time when none is marked.
		/// </summary>
		private void UpdateNextItem()
		{
			using (_LogStream.CreateLock(content, default(TimeSpan), "UpdateNextItem"))
			{
				if (NextItem() != null)
					return;

				int k = FindNextItemIndexByTime();
				if (k >= 0)
					content.PlayerItems[k].Status = EPlayerItemStatus.Next;
			}
		}
		
		/// <summary>
		/// While something plays, picks the first Ready item after the latest playing one and never
		/// wraps back to earlier items; −1 if there is none. With nothing playing, picks the Ready
		/// item whose EstimateStartTime is closest to now, on either side. At 10:00, Ready items at
		/// 9:58 (index 1) and 10:03 (index 4) give index 1. A tie keeps the higher index, since
		/// replacing needs a strictly smaller delta.
		/// </summary>
		private int FindNextItemIndexByTime()
		{
			if (content.PlayerItems.Count == 0) return -1;
			int playending_index = PlayingItemIndex();
			if (playending_index >= 0)
			{
				for (int i = playending_index + 1; i < content.PlayerItems.Count; i++)
				{
					PlayerItem p = content.PlayerItems[i];
					// Only the Ready check matters; the two checks before it can never decide
					// the result on their own.
					if ((p.Status != EPlayerItemStatus.Playing) && (p.Status != EPlayerItemStatus.Done) &&
						(p.Status == EPlayerItemStatus.Ready))
					{
						return i;
					}
				}
				return -1;

			}

			int item_num = -1;
			// Only read after the first match has set it together with item_num.
			DateTime item_pn = new DateTime();

			DateTime now = DateTime.Now;
			for (int i = content.PlayerItems.Count - 1; i >= 0; i--)
			{
				PlayerItem p = content.PlayerItems[i];
				if ((p.Status != EPlayerItemStatus.Playing) && (p.Status != EPlayerItemStatus.Done) &&
					(p.Status == EPlayerItemStatus.Ready))
				{
					DateTime t = p.ScheduleItem.EstimateStartTime;
					if (item_num < 0)
					{
						item_num = i;
						item_pn = t;
					}
					else
					{
						long i1 = Math.Abs(t.Ticks - now.Ticks); //дельта между текущим временем и временем элемента в списке
						long i2 = Math.Abs(item_pn.Ticks - now.Ticks); //дельта между текущим временем и временем найденного трека
						if (i1 < i2)
						{
							item_num = i;
							item_pn = t;
						}
					}
				}
			}

			return item_num;
		}

		private PlayerItem NextItem()
		{
			int index = NextItemIndex();
			if (index < 0) return null;
			return content.PlayerItems[index];
		}

		/// <summary>
		/// Does nothing for items that are not in the mixer. If playback stopped before the seeker
		/// reached the end, AirDuration is cut to the reached position so it shows the length
		/// actually aired. The item then leaves the mixer as Done with its position reset. Because
		/// only Ready items are chosen by time, it is not picked again automatically.
		/// </summary>
		private void DelFromChain(PlayerItem item, string reason)
		{
			if (item.MediaSink == null) return;

			using (DebugLogRecord dbg = _LogStream.CreateInfo("DelFromChain", "DelFromChain"))
			{
				SetDebugInfo(dbg, item);
				dbg.AppendKeyVal("reason", reason);
				
				var gain = ((item.MediaSink.GetMediaSource()) as IAudioGainNode);
				if (gain != null)
				{

					var seeker = gain.GetSeeker();
					if (seeker != null)
					{
						var pos = seeker.Position;
						var d = seeker.Duration;
						if (pos < d)
						{
							item.AirDuration = pos;
						}
					}
				}
				mixer.DelSink(item.MediaSink);
				item.Status = EPlayerItemStatus.Done;
				item.MediaSink = null;
				item.PlaybackPos = MediaTime.CreateFromSecondsInTicks(0);
			}
		}

		/// <summary>
		/// Adds title, id, block start and file name to a log record for item traces.
		/// </summary>
		private void SetDebugInfo(DebugLogRecord dbg, PlayerItem item)
		{
			var mInfo = item.ScheduleItem.MediaItem;
			dbg.AppendKeyVal("Title", mInfo.Description.Title);
			dbg.AppendKeyVal("Id", item.GetInScheduleId());
			dbg.Append("BlkTime", item.ScheduleItem.Block.StartTime, "HH:mm:ss");
			dbg.AppendKeyVal("File", mInfo.File.File);
		}

		/// <summary>
		/// Builds a source from the media item with the audio rate and channel count from settings,
		/// and adds it to the mixer at pos if defined, otherwise at the mixer's own placement.
		/// Records the real start time with the schedule, lets UpdateNextItem choose a successor,
		/// and starts the render if it is stopped. The log record is disposed in finally even when
		/// a call throws. StatusChanged is raised afterwards.
		/// </summary>
		private bool AddToChain(PlayerItem item, MediaTime pos, String reason)
		{
			DebugLogRecord dbg = _LogStream.CreateTimer("AddItemToChain", default(TimeSpan), "AddToChain");
			try
			{
				SetDebugInfo(dbg, item);
				dbg.AppendKeyVal("reason", reason);
				dbg.AppendKeyVal("pos", pos);
				IMediaItem m = item.ScheduleItem.MediaItem;
				IMediaSource s = mediaSystem.CreateCompleteSource(m, _settingsManager.D2SettingsInstance.AudioRate, _settingsManager.HardcodedSettingsInstance.AudioChannels);
				if (pos.IsDefined)
				{
					item.MediaSink = mixer.AddSink(s, pos);
				}
				else
				{
					item.MediaSink = mixer.AddSink(s);
				}
				item.Status = EPlayerItemStatus.Playing;
				// The sink's place on the timeline minus the render position is how far ahead the
				// item will sound. A sink at 125.0 s with the render at 123.5 s starts 1.5 s from
				// now.
				MediaTime currentPosition = (item.MediaSink.PosOnTimeline - render.PlaybackPosition);
				DateTime dtn = DateTime.Now.AddSeconds(currentPosition.Seconds);

				item.SetLastAirTime(_Schedule, dtn);
				dbg.Append("StartTime", dtn, "HH:mm:ss.fff");
				UpdateNextItem();
				if (!status.Playing)
				{
					bool f = this.render.Start();
					// The status flags change only if the render reports a successful start.
					if (f)
					{
						status.Playing = true;
						status.Paused = false;
					}
					_LogStream.WriteInfo("Status", "Status=Play Reason={0};{1}", "AddToChain", reason);
				}
			}
			finally
			{
				if (dbg != null) dbg.Dispose();
			}
			OnStatusChanged();

			return true;
		}
		
		/// <summary>
		/// Removes items whose timeline end (sink start + Duration) has been reached, or whose gain
		/// has dropped to MinGain after a fade. A sink at 100 s with Duration 60 s goes once the
		/// render reaches 160 s. Returns true if anything was removed.
		/// </summary>
		private bool DelFromChainPlayedItems()
		{
			bool f = false;
			using (_LogStream.CreateLock(content, default(TimeSpan), "DelFromChainPlayedItems"))
			{
				MediaTime render_pos = render.PlaybackPosition;

				foreach (var i in content.PlayerItems)
				{
					if (i.MediaSink != null)
					{
						if (i.MediaSink.PosOnTimeline + i.ScheduleItem.MediaItem.Marks.Duration <= render_pos)
						{
							DelFromChain(i, "On playback complete");
							f = true;
						}
						else
						{
							var gain = i.MediaSink.GetMediaSource() as IAudioGainNode;
							if (gain != null)
							{
								if (gain.Gain <= MinGain)
								{
									DelFromChain(i, "On fade out complete");
									f = true;
								}
							}
						}
					}
				}
			}
			return f;
		}

		/// <summary>
		/// Starts a fade to MinGain on every item in the mixer. The fade lasts FadeOutSeconds but
		/// never longer than the remaining media. At position 58.4 of 59.0 s, the fade is 0.6 s and
		/// AirDuration becomes 59.0. Items stay Playing until DelFromChainPlayedItems sees the gain
		/// at MinGain.
		/// </summary>
		private void FadeOutAllPlaingItems()
		{
			using (_LogStream.CreateLock(content, default(TimeSpan), "FadeOutAllPlaingItems"))
			{
				foreach (var i in content.PlayerItems)
				{
					if (i.MediaSink != null)
					{
						var gain = i.MediaSink.GetMediaSource() as IAudioGainNode;
						if (gain != null)
						{

							MediaTime duration = MediaTime.CreateFromSecondsInTicks(FadeOutSeconds);
							var seeker = gain.GetSeeker();
							if (seeker != null)
							{
								var pos = seeker.Position;
								var d = seeker.Duration;
								var delta = d - pos;
								if (duration > delta)
									duration = delta;
								i.AirDuration = pos + duration;
								i.AirFadeOut = duration;
							}
							gain.SetGain(MinGain, new MediaTime(), duration);
						}
					}
				}
			}
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Starts only the item marked Next, and only if it is not already in the mixer; current
		/// items fade out while it starts.
		/// </summary>
		public void Play()
		{
			using (_LogStream.CreateLock(content, default(TimeSpan), "Play"))
			{
				PlayerItem i = NextItem();
				if (i == null)
					return;

				if (i.MediaSink != null)
					return;

				FadeOutAllPlaingItems();
				AddToChain(i, new MediaTime(), "On Play");
			}
		}

		/// <summary>
		/// Does nothing for an unknown id or for an item already in the mixer. The item is marked
		/// Next first, so the old Next goes back to Ready before AddToChain moves the mark on.
		/// </summary>
		public void PlayItem(string id)
		{
			PlayerItem item = null;
			using (_LogStream.CreateLock(content, default(TimeSpan), "PlayItem"))
			{
				item = content.PlayerItems.Find(x => x.GetInScheduleId() == id);
				if (item == null) 
					return;
				if (item.MediaSink != null) 
					return;
				MySetNext(item.GetInScheduleId());
				FadeOutAllPlaingItems();
				AddToChain(item, new MediaTime(), "On PlayItem");

			}
		}

		public void SetNext(string id)
		{
			using(_LogStream.CreateLock(content, default(TimeSpan), "SetNext"))
			{
				MySetNext(id);
			}
			// Raised after the lock is released, so air times and schedule info reflect the new
			// Next.
			OnPositionChanged();
		}
		/// <summary>
		/// Exactly one item stays marked Next: the old mark is reset to Ready. If the id is not
		/// found, the next item is chosen again by time.
		/// </summary>
		public void MySetNext(string id)
		{
			using (_LogStream.CreateLock(content, default(TimeSpan), "MySetNext"))
			{
				bool iFind = false;
				foreach (var i in content.PlayerItems)
				{
					if (i.GetInScheduleId() == id)
					{
						i.Status = EPlayerItemStatus.Next;
						iFind = true;
					}
					else if (i.Status == EPlayerItemStatus.Next)
					{
						i.Status = EPlayerItemStatus.Ready;
					}
				}
				if(!iFind)
				{
					UpdateNextItem();
				}
			}
		}

		public void Stop()
		{
			// Stop, Pause and the Set* switches do nothing in Auto mode, which also disables every
			// option in _SetMode.
			if (status.Mode == PlayerMode.Auto)
				return;

			// Playing items are removed as Done, so they are not picked again. The mixer timeline
			// is reset only after every sink has been removed.
			render.Stop();
			_LogStream.WriteInfo("Status", "Status=Stop Reason=On Stop");
			status.Playing = false;
			status.Paused = false;

			using (_LogStream.CreateLock(content, default(TimeSpan), "Stop"))
			{
				content.PlayerItems.ForEach(x =>
				{
				if (x.Playing()) DelFromChain(x, "On Stop");
				});
				UpdateNextItem();
			}

			mixer.ResetTimelinePos();
			OnStatusChanged();
			OnPositionChanged();
		}

		/// <summary>
		/// Only the Paused flag and the notifications change; the render and mixer are left as they
		/// are.
		/// </summary>
		public void Pause()
		{
			if (status.Mode == PlayerMode.Auto)
				return;

			if (!status.Playing)
				return;
			status.Paused = true;
			OnStatusChanged();
			OnPositionChanged();
		}

		/// <summary>
		/// Public form of _SetMode that also notifies StatusChanged listeners.
		/// </summary>
		public void SetMode(PlayerMode mode)
		{
			_SetMode(mode);
			OnStatusChanged();

		}

		/// <summary>
		/// Auto turns every switch on except LockRemote and makes all of them read-only. Manual
		/// turns all on except CommNonstop and leaves them editable. Any other mode turns AutoTime
		/// and AutoNext off.
		/// </summary>
		public void _SetMode(PlayerMode mode)
		{
			status.Mode = mode;
			switch(mode)
			{
			case PlayerMode.Auto:
				status.AutoTime = true;
				status.IsAutoTimeEnabled = false;
				status.AutoNext = true;
				status.IsAutoNextEnabled = false;
				status.AutoLoad = true;
				status.IsAutoLoadEnabled = false;
				status.LockRemote = false;
				status.IsLockRemoteEnabled = false;
				status.CommNonstop = true;
				status.IsCommNonstopEnabled = false;
				break;
			case PlayerMode.Manual:
				status.AutoTime = true;
				status.IsAutoTimeEnabled = true;
				status.AutoNext = true;
				status.IsAutoNextEnabled = true;
				status.AutoLoad = true;
				status.IsAutoLoadEnabled = true;
				status.LockRemote = true;
				status.IsLockRemoteEnabled = true;
				status.CommNonstop = false;
				status.IsCommNonstopEnabled = true;
				break;
			default:
				status.AutoTime = false;
				status.IsAutoTimeEnabled = false;
				status.AutoNext = false;
				status.IsAutoNextEnabled = true;
				status.AutoLoad = true;
				status.IsAutoLoadEnabled = true;
				status.LockRemote = true;
				status.IsLockRemoteEnabled = true;
				status.CommNonstop = false;
				status.IsCommNonstopEnabled = true;
				break;
			}
		}

		public void SetAutoTime(bool on)
		{
			if (status.Mode == PlayerMode.Auto)
				return;

			status.AutoTime = on;
			OnStatusChanged();
		}

		public void SetAutoNext(bool on)
		{
			if (status.Mode == PlayerMode.Auto)
				return;

			status.AutoNext = on;
			OnStatusChanged();
		}

		public void SetAutoLoad(bool on)
		{
			if (status.Mode == PlayerMode.Auto)
				return;

			status.AutoLoad = on;
			OnStatusChanged();
		}

		public void SetLockRemote(bool on)
		{
			if (status.Mode == PlayerMode.Auto)
				return;

			status.LockRemote = on;
			OnStatusChanged();
		}

		public void SetCommNonstop(bool on)
		{
			if (status.Mode == PlayerMode.Auto)
				return;

			status.CommNonstop = on;
			OnStatusChanged();
		}

		/// <summary>
		/// Sets the flag on the media item itself; an unknown id is ignored.
		/// </summary>
		public void SetStopAfter(string id, bool value)
		{
			PlayerItem pi = content.PlayerItems.FirstOrDefault(i => i.GetInScheduleId() == id);
			if (pi != null)
			{
				pi.ScheduleItem.MediaItem.IsStoppedAfter = value;
			}
		}

		public PlayerStatus GetStatus()
		{
			return status;
		}

		public PlayerItem GetItem(String id)
		{
			return null;
		}

		#endregion

		#region Private events

		private void OnStatusChanged()
		{
			if (this.StatusChanged != null)
				this.StatusChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// Recomputes air times under the content lock; the dif itself is not read.
		/// </summary>
		private void OnContentChanged(IMediaScheduleDif content_dif)
		{
			using (_LogStream.CreateLock(content, default(TimeSpan), "OnContentChanged"))
			{
				UpdateItemsAirTime();
			}
		}

		/// <summary>
		/// Recomputes air times, then sends the updated Playing and Next items to the schedule.
		/// </summary>
		private void OnPositionChanged()
		{
			using (_LogStream.CreateLock(content, default(TimeSpan), "OnPositionChanged"))
			{
				UpdateItemsAirTime();
			}
			UpdatePlayerInfoInSchedule();
		}

		/// <summary>
		/// Packs each Playing or Next item's block id, in-block id, position, status and block
		/// start into a PlayerInfo. The schedule receives it through SetCalculatedItems. Does
		/// nothing while there is no schedule.
		/// </summary>
		private void UpdatePlayerInfoInSchedule()
		{
			if (_Schedule == null)
				return;

			IEnumerable<PlayerItem> objs = content.PlayerItems.Where(x=>x.Status == EPlayerItemStatus.Playing || x.Status == EPlayerItemStatus.Next);
			PlayerInfo inf = new PlayerInfo();
			foreach (PlayerItem i in objs)
			{
				PlayerItemInfo tsi = new PlayerItemInfo();
				tsi.BlockId = i.ScheduleItem.Block.Id;
				tsi.ScheduleItemId = i.ScheduleItem.InBlockId;
				tsi.PlaybackPos = i.PlaybackPos;
				tsi.Playing = i.Playing();
				tsi.ItemStatus = i.Status;
				tsi.BlockStartTime = i.ScheduleItem.Block.StartTime;
				inf.AddItem(tsi);
			}
			

			RuntimeCalculatable runtime = new RuntimeCalculatable();
			runtime.CalculatableItem = new Calculatable(inf);
			_Schedule.SetCalculatedItems(runtime);
		}

		/// <summary>
		/// Checks the disposed flag once per cycle. If PlaybackStep throws, the loop ends and the
		/// exception reaches Dispose through Wait as an AggregateException.
		/// </summary>
		private void PlaybackThread()
		{
			while (!_isDisposed)
			{
				Thread.Sleep(50);
				PlaybackStep();
			}
		}

		/// <summary>
		/// Each playing item's position is the render position minus the sink's timeline start,
		/// clamped at zero. The render position is read at most once, and only if some item plays.
		/// Returns true when a position first moves off zero: a sink at 10 s gives 0 at render 9 s
		/// and 0.5 at 10.5 s, which counts as a change.
		/// </summary>
		private bool UpdatePlaybackPos()
		{
			bool f = false;
			using (_LogStream.CreateLock(content, default(TimeSpan), "UpdatePlaybackPos"))
			{
				MediaTime renderPos = new MediaTime();
				foreach (var i in content.PlayerItems)
				{
					if (i.Playing())
					{
						if (!renderPos.IsDefined)
						{
							renderPos = render.PlaybackPosition;
						}
						MediaTime position = renderPos - i.MediaSink.PosOnTimeline;
						MediaTime old = i.PlaybackPos;
						i.PlaybackPos = MediaTime.CreateFromSecondsInTicks(Math.Max(0, position.Seconds));
						if (i.PlaybackPos.IsDefined)
						{
							if(!i.PlaybackPos.IsZero)
							{
								if (!old.IsDefined || old.IsZero)
								{
									f = true;
								}
							}
						}
					}
				}
			}
			return f;
		}
		#endregion

		#region Private types

		/// <summary>
		/// One playback cycle. The window is refreshed outside the lock. Under it, finished items
		/// are dropped, positions updated and a forced Next jump checked before any start decision.
		/// </summary>
		private void PlaybackStep()
		{
			UpdateInterval();

			bool changed = false;
			using (_LogStream.CreateLock(content, default(TimeSpan), "PlaybackStep"))
			{
				#region Detect some playback statuses

				if (DelFromChainPlayedItems()) changed = true;

				if (UpdatePlaybackPos()) changed = true;

				if (CheckNextItem()) changed = true;
					
				DateTime dtn = DateTime.Now;
				counter++;
				#endregion

				
				#region playback management

				if (status.Playing)
				{
					var playingItem = PlayingItem();
					var nextItem = NextItem();
					if (playingItem != null && nextItem != null) //есть проигрываемый и есть следующий
					{
						if (status.AutoNext)
						{
							bool f = true;
							// For a block-opening Next with AutoTime on, NoEarl holds the switch
							// until the block's start time. SplitPh cuts in once that time has
							// passed: current items fade out and Next starts 0.5 s ahead on the
							// mixer timeline.
							if (status.AutoTime && nextItem.ScheduleItem.IsFirstInBlock()) //есть включена автостарт в синхрониз. и след элемент - первый в блоке
							{
								var block = nextItem.ScheduleItem.Block;
								if (block.NoEarl)
								{
									if (block.StartTime > dtn)
										f = false;
								}
								if (f && block.SplitPh && block.StartTime < dtn)
								{
									FadeOutAllPlaingItems();
									AddToChain(nextItem, this.mixer.TimelinePos + MediaTime.CreateFromSecondsInTicks(0.5), "Start after previous item");
									UpdateNextItem();
									changed = true;
									f = false;
								}
							}
							//переключени не блокирована
							if (f)
							{
								MediaTime posOnTl = playingItem.MediaSink.PosOnTimeline;
								// The queue point is where the Next item's StartThis lines up with
								// the playing item's StartNext. A sink at 300 s with Duration 180,
								// StartNext 5 and next StartThis 1 gives 474 s, so Next is queued
								// once the timeline passes 472 s.
								MediaTime endOnTL = posOnTl +
									playingItem.ScheduleItem.MediaItem.Marks.Duration -
									playingItem.ScheduleItem.MediaItem.Marks.StartNext -
									nextItem.ScheduleItem.MediaItem.Marks.StartThis;
								if (mixer.TimelinePos + MediaTime.CreateFromSecondsInTicks(2) > endOnTL) //поставить след трек с паузы можно за 2 сек
								{
									AddToChain(nextItem, endOnTL, "Start after previous item");
									UpdateNextItem();
									changed = true;
								}
							}
						}
					}

					// Once no item is Playing, the render stops and the timeline is reset, so the
					// next start builds from scratch.
					if (playingItem == null) //не осталось проигрываемых
					{
						render.Stop();
						_LogStream.WriteInfo("Status", "Status=Stop Reason=Playback complete");
						status.Playing = false;
						status.Paused = false;
						mixer.ResetTimelinePos();
						OnStatusChanged();
						changed = true;
					}
				}
				else // не проигрывается
				{
					var i = NextItem(); //есть следующий
					if (i != null)
					{
						bool f = false;
						string reason = "Auto start";
						// When stopped, Auto mode starts Next at once. Otherwise AutoTime starts a
						// block-opening Next when its block time arrives.
						if (status.Mode == PlayerMode.Auto)
						{
							f = true;
							reason = "Start next item in auto mode";
						}
						else if (status.AutoTime && i.ScheduleItem.IsFirstInBlock())     //запуск автомат. следующего по расписанию
						{
							if (i.ScheduleItem.Block.StartTime <= dtn) //пришло его время запуска
							{
								f = true;
								reason = "Start next by time";
							}
						}
						if (f)
						{
							if (AddToChain(i, new MediaTime(), reason))
							{
								UpdateNextItem();
								changed = true;
							}
						}
					}
				}
				if(changed)
				{
					OnPositionChanged();
					counter = 0;
				}
				else
				{
					// Without changes, schedule info is resent after more than 20 steps while
					// playing, or more than 100 otherwise. Each step sleeps 50 ms, so that is at
					// least about 1 s or 5 s apart.
					if ((status.Playing && counter > 20) || counter > 100)
					{
						UpdatePlayerInfoInSchedule();
						counter = 0;
					}
				}
				#endregion
			}
		}

		#endregion

		#region Private Variables

		private const string _playerImplProp = "PlayerImpl";

		PlayerStatus status = new PlayerStatus();

		/// <summary>
		/// Shared by the playback thread and the public commands; the code locks it through the log
		/// stream before touching its items.
		/// </summary>
		PlayerContent content = new PlayerContent();

		/// <summary>
		/// Gain at or below which a fading item counts as silent and is removed from the mixer.
		/// </summary>
		const double MinGain = -40;
		/// <summary>
		/// Longest fade applied by FadeOutAllPlaingItems, in seconds.
		/// </summary>
		const double FadeOutSeconds = 1;

		/// <summary>
		/// Returns null while no interval is open.
		/// </summary>
		public IMediaScheduleIntervalInfo GetScheduleInterval()
		{
			return content.ScheduleInterval;
		}

		/// <summary>
		/// Wraps the current schedule, which is null when no "Default" schedule is held.
		/// </summary>
		public IMediaScheduleInfo GetSchedule()
		{
			return new MediaScheduleInfo(this._Schedule);
		}
		private IMediaScheduleManager _ScheduleManager;
		private IMediaSchedule _Schedule;

		/// <summary>
		/// Currently open window of the schedule. It is null while the schedule is closed or not
		/// available, and its three events are subscribed only while it is held.
		/// </summary>
		IMediaScheduleInterval schedInt;

		private Task _task;

		IMediaSystem mediaSystem;
		IMediaMixer mixer;
		IMediaRender render;

		IDebugLog debugLog;
		private IDebugLogStream _LogStream;
		private SettingsManager _settingsManager;

		#endregion
		#region IPlayer

		public event EventHandler<RuntimeCalculatable> CalculatableItemsChangedEvent;
		/// <summary>
		/// Raised from schedInt_ScheduleStateChanged for every reported state.
		/// </summary>
		public event EventHandler<MediaScheduleState> MediaScheduleStateEvent;

		#endregion

		#region IDisposable
		/// <summary>
		/// Counts playback steps since schedule info was last sent; only PlaybackStep changes it.
		/// </summary>
		int counter = 0;

		private bool _isDisposed = false;

		/// <summary>
		/// Sets the flag first so the playback loop exits, then waits for the task and logs any
		/// error it ended with. The render and the schedule manager are disposed afterwards. A
		/// second call returns at once.
		/// </summary>
		public void Dispose()
		{
			if (_isDisposed) return;

			_isDisposed = true;
			try
			{
				_task.Wait();
			}
			catch (AggregateException a)
			{
				_LogStream.WriteException(a, null, "Dispose");
			}
			_task.Dispose();

			render.Dispose();
			_ScheduleManager.Dispose();

			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// If the player is collected without Dispose, the same shutdown runs here and a warning is
		/// logged after it.
		/// </summary>
		~PlayerImpl()
		{
			if (!_isDisposed)
			{
				Dispose();
				if (_LogStream != null)
				{
					_LogStream.WriteWarning("Finalize", "{0} was not disposed!", GetType().Name);
				}
			}
		}

		#endregion
    }
}
