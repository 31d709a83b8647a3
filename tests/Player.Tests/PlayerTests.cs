using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using D3Services;
using PlayerContract;
using TORBEVIA.AudioMeterManager;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager;
using Xunit;

namespace Player.Tests
{
    /// <summary>
    /// 150's player as 113's PlayerServiceHostControl makes it (the media system, the schedule manager, the debug log,
    /// the meter manager and the settings of the service process), behind 113's PlayerService.
    /// </summary>
    [Collection("PlayerProgram")]
    public class PlayerTests
    {
        private readonly PlayerProgram _program;

        public PlayerTests(PlayerProgram program)
        {
            _program = program;
        }

        /// <summary> A schedule manager whose list of schedules the test changes. </summary>
        private sealed class ScheduleList : IMediaScheduleManager
        {
            public List<IMediaSchedule> Schedules = new List<IMediaSchedule>();
            public event SchedulesListChanged OnSchedulesListChanged;
            public List<IMediaSchedule> GetSchedules() { return new List<IMediaSchedule>(Schedules); }
            public IMediaSchedule FindScheduleById(string scheduleId) { return Schedules.Find(s => s.Id == scheduleId); }
            public void Change(params IMediaSchedule[] schedules) { Schedules = schedules.ToList(); OnSchedulesListChanged(); }
            public void Dispose() { }
        }

        /// <summary>
        /// A "Default" schedule whose intervals are intervals of the program's "Default" schedule, and which keeps the
        /// player's air times and reports to itself. Closed, it tells its intervals that it is not available and opens no
        /// more, as the schedules of the schedule manager do; one that does not close tells them nothing.
        /// </summary>
        private sealed class DefaultSchedule : IMediaSchedule
        {
            private readonly IMediaSchedule _schedule;
            private readonly bool _closes;
            private bool _closed;
            public readonly List<IMediaScheduleInterval> Opened = new List<IMediaScheduleInterval>();
            public int Opens;

            public DefaultSchedule(IMediaSchedule schedule, bool closes) { _schedule = schedule; _closes = closes; }
            public string Id { get { return "Default"; } }
            public string Name { get { return "Default"; } }

            public IMediaScheduleInterval OpenScheduleInterval(DateTime from, DateTime to)
            {
                lock (Opened)
                {
                    Opens++;
                    if (_closed)
                        return null;
                    var interval = _schedule.OpenScheduleInterval(from, to);
                    Opened.Add(interval);
                    return interval;
                }
            }

            public IMediaScheduleInterval ChangeInterval(IMediaScheduleInterval interval, DateTime from, DateTime to) { return _schedule.ChangeInterval(interval, from, to); }
            public void SetMediaScheduleItemAirTime(MediaScheduleItemAirTime airTimeItem) { }
            public void SetCalculatedItems(RuntimeCalculatable runtimeCalculatable) { }

            public void Dispose()
            {
                if (!_closes)
                    return;
                IMediaScheduleInterval[] opened;
                lock (Opened)
                {
                    _closed = true;
                    opened = Opened.ToArray();
                }
                foreach (IMediaScheduleIntervalStateChange interval in opened)
                    interval.SendScheduleStateChangeEvent(new MediaScheduleState { ScheduleState = CheckState.NotAvailable });
            }
        }

        private PlayerImpl NewPlayer(ScheduleList schedules)
        {
            return new PlayerImpl(_program.MediaSystem, schedules, _program.DebugLog, new AudioMeterManager(_program.DebugLog), _program.Settings);
        }

        [Fact]
        public void Player_TakesTheDefaultSchedulesItemsNearNow_AndReportsTheItemSetNextToTheSchedule()
        {
            var start = DateTime.Now.AddMinutes(30);
            var first = _program.WriteSineWav("first.wav", 1, 0.5);
            var second = _program.WriteSineWav("second.wav", 1, 0.5);
            _program.AddBlock(start, "Music", first, second);

            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            var reports = new List<PlayerInfo>();
            using (var watch = schedule.OpenScheduleInterval(start.AddHours(-1), start.AddHours(1)))
            {
                var player = _program.Player;
                watch.CalculatedItemsChanged += (s, e) => { lock (reports) reports.Add(((Calculatable)e.CalculatableItem).PlayerInfo); };
                var service = new PlayerService(player, _program.DebugLog, _program.Settings);

                Assert.Equal("Default", service.GetSchedule().Id);
                var block = service.GetScheduleInterval().Blocks.Single(b => b.Title == "Music");
                Assert.Equal(new[] { first, second }, block.ScheduleItems.Select(i => i.MediaItem.File.File));
                var status = service.GetStatus();
                Assert.Equal(PlayerMode.Manual, status.Mode);
                Assert.False(status.Playing);

                var secondItem = block.ScheduleItems[1];
                service.SetNext(secondItem.GetInScheduleId());

                PlayerItemInfo next = null;
                var deadline = DateTime.Now.AddSeconds(10);
                while (next == null && DateTime.Now < deadline)
                {
                    lock (reports)
                        next = reports.SelectMany(r => r.PlayerItems).LastOrDefault(i => i.ItemStatus == EPlayerItemStatus.Next);
                    Thread.Sleep(20);
                }
                Assert.NotNull(next);
                Assert.Equal(secondItem.InBlockId, next.ScheduleItemId);
                Assert.False(next.Playing);
                // The player's output level goes to the meter manager under the player's name.
                Assert.Contains(_program.MeterManager.Meters, m => m.Id == "PlayerImpl");
                service.Dispose();
            }
        }

        [Fact]
        public void Player_PlaysAnItemThroughTheFfmpegReader_AndItsMeterShowsTheFilesLevel()
        {
            var file = _program.WriteSineWav("played.wav", 1, 0.5);
            var item = _program.AddBlock(DateTime.Now.AddMinutes(40), "Played", file).ScheduleItems.Single();
            var player = _program.Player;
            var levels = new List<float>();
            EventHandler<AudioMeterEventArgs> onLevel = (s, e) => { lock (levels) levels.Add(e.MeterValue.Channels.Max()); };
            var meter = _program.MeterManager.GetMeter("PlayerImpl");
            meter.MeterValueEvent += onLevel;
            try
            {
                player.PlayItem(item.GetInScheduleId());
                Assert.True(player.GetStatus().Playing);
                float level = 0;
                var deadline = DateTime.Now.AddSeconds(10);
                while (level < 0.45f && DateTime.Now < deadline)
                {
                    lock (levels)
                        level = levels.DefaultIfEmpty(0).Max();
                    Thread.Sleep(20);
                }
                Assert.Equal(0.5, level, 2);
            }
            finally
            {
                meter.MeterValueEvent -= onLevel;
                player.Stop();
            }
        }

        [Fact]
        public void Player_ScheduleNotAvailableWhileAnItemPlays_TakesTheItemOffTheMixer()
        {
            var lost = _program.AddBlock(DateTime.Now.AddMinutes(50), "Lost", _program.WriteSineWav("lost.wav", 5, 0.5)).ScheduleItems.Single();
            var after = _program.AddBlock(DateTime.Now.AddMinutes(55), "After", _program.WriteSineWav("after.wav", 5, 0.1)).ScheduleItems.Single();
            var player = _program.Player;
            Func<Func<bool>, bool> waitFor = condition =>
            {
                var deadline = DateTime.Now.AddSeconds(10);
                while (!condition() && DateTime.Now < deadline)
                    Thread.Sleep(20);
                return condition();
            };
            player.PlayItem(lost.GetInScheduleId());
            ((IMediaScheduleIntervalStateChange)player.GetScheduleInterval()).SendScheduleStateChangeEvent(new MediaScheduleState { ScheduleState = CheckState.NotAvailable });
            Assert.True(waitFor(() => !player.GetStatus().Playing && player.GetScheduleInterval() != null));

            var levels = new List<float>();
            EventHandler<AudioMeterEventArgs> onLevel = (s, e) => { lock (levels) levels.Add(e.MeterValue.Channels.Max()); };
            var meter = _program.MeterManager.GetMeter("PlayerImpl");
            meter.MeterValueEvent += onLevel;
            try
            {
                player.PlayItem(after.GetInScheduleId());
                Assert.True(waitFor(() => { lock (levels) return levels.Count(l => l > 0.05f) >= 10; }));
                // Only the item started now sounds: the one that played when the schedule went away is not mixed in.
                lock (levels)
                    Assert.Equal(0.1, levels.Last(), 1);
            }
            finally
            {
                meter.MeterValueEvent -= onLevel;
                player.Stop();
            }
        }

        [Fact]
        public void PlayerContent_WriteThatFails_LeavesTheContentFreeToLock()
        {
            var content = new PlayerContent { ScheduleInterval = new MediaScheduleIntervalInfoImpl() };

            Assert.Throws<SerializationException>(() => new DataContractSerializer(typeof(PlayerContent)).WriteObject(Stream.Null, content));
            Assert.True(Task.Run(() => { lock (content) { } }).Wait(5000));
        }

        /// <summary>
        /// A "Default" schedule that leaves the list and comes back, or that another replaces, no longer holds the player:
        /// the player takes up an interval of the new one.
        /// </summary>
        [Fact]
        public void Player_DefaultScheduleRemovedAndAddedAgainOrReplaced_TakesUpAnIntervalOfTheNewOne()
        {
            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            var first = new DefaultSchedule(schedule, false);
            var second = new DefaultSchedule(schedule, false);
            var third = new DefaultSchedule(schedule, false);
            var schedules = new ScheduleList();
            schedules.Schedules.Add(first);
            var player = NewPlayer(schedules);
            try
            {
                Assert.Contains((IMediaScheduleInterval)player.GetScheduleInterval(), first.Opened);
                schedules.Change();
                schedules.Change(second);
                Assert.Contains((IMediaScheduleInterval)player.GetScheduleInterval(), second.Opened);
                schedules.Change(third);
                Assert.Contains((IMediaScheduleInterval)player.GetScheduleInterval(), third.Opened);
            }
            finally
            {
                player.Dispose();
                foreach (var interval in first.Opened.Concat(second.Opened).Concat(third.Opened))
                    interval.Dispose();
            }
        }

        /// <summary>
        /// The schedule manager closes a "Default" schedule that it drops before it tells that its list changed; the player's
        /// playback loop, which finds no interval to open meanwhile, goes on, and the player then takes up the new schedule.
        /// </summary>
        [Fact]
        public void Player_DefaultScheduleClosedBeforeTheListChanges_KeepsItsPlaybackLoopGoing()
        {
            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            var closed = new DefaultSchedule(schedule, true);
            var next = new DefaultSchedule(schedule, true);
            var schedules = new ScheduleList();
            schedules.Schedules.Add(closed);
            var player = NewPlayer(schedules);
            try
            {
                var opens = closed.Opens;
                closed.Dispose();
                var deadline = DateTime.Now.AddSeconds(10);
                while (closed.Opens < opens + 2 && DateTime.Now < deadline)
                    Thread.Sleep(20);
                Assert.True(closed.Opens >= opens + 2);
                schedules.Change(next);
                Assert.Contains((IMediaScheduleInterval)player.GetScheduleInterval(), next.Opened);
            }
            finally
            {
                player.Dispose();
                foreach (var interval in closed.Opened.Concat(next.Opened))
                    interval.Dispose();
            }
        }
    }
}
