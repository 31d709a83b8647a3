using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PlayerContract;
using SignalogramOutput.ViewModels;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using Xunit;

namespace Player.Tests
{
    /// <summary>
    /// The signalogram view's cursor over the "Default" schedule of the player program, with a player client that
    /// hands out an interval of it and raises the player's events.
    /// </summary>
    [Collection("PlayerProgram")]
    public class SignalogramOutputViewModelTests
    {
        private readonly PlayerProgram _program;

        public SignalogramOutputViewModelTests(PlayerProgram program)
        {
            _program = program;
        }

        private sealed class PlayerEvents : IPlayerClient
        {
            public IMediaScheduleIntervalInfo Interval;
            /// <summary> Intervals that the following calls hand out in turn, as the player's interval changes between them. </summary>
            public readonly Queue<IMediaScheduleIntervalInfo> Later = new Queue<IMediaScheduleIntervalInfo>();
            public PlayerStatus GetStatus() { return null; }
            public IMediaScheduleInfo GetSchedule() { return null; }
            public IMediaScheduleIntervalInfo GetScheduleInterval() { var interval = Interval; if (Later.Count > 0) Interval = Later.Dequeue(); return interval; }
            public void Play() { }
            public void PlayItem(string id) { }
            public void SetNext(string id) { }
            public void Stop() { }
            public void Pause() { }
            public void SetMode(PlayerMode mode) { }
            public void SetAutoTime(bool on) { }
            public void SetAutoNext(bool on) { }
            public void SetAutoLoad(bool on) { }
            public void SetLockRemote(bool on) { }
            public void SetCommNonstop(bool on) { }
            public void SetStopAfter(string id, bool value) { }
            public event EventHandler StatusChanged { add { } remove { } }
            public event EventHandler<ScheduleChangedEventArgs> ScheduleIntervalChangedEvent;
            public event EventHandler<RuntimeCalculatable> CalculatableItemsChangedEvent;
            public event EventHandler<MediaScheduleState> MediaScheduleStateEvent { add { } remove { } }
            public void PlayerStatusChanged(PlayerStatus status) { }
            public void SendScheduleIntervalChanged(string scheduleIntervalId, IMediaScheduleDif dif) { }
            public void SendScheduleAirTimeChanged(string scheduleIntervalId, MediaScheduleAirTimeDif dif) { }
            public void SendScheduleRuntimeCalculatableChanged(string scheduleIntervalId, RuntimeCalculatable dif) { }
            public void SendCalculatedItems(string scheduleIntervalId, RuntimeCalculatable dif) { }
            public void SendEditOperationState(EditOperationState state) { }
            public void SendScheduleIntervalState(string scheduleIntervalId, MediaScheduleState state) { }
            public void SendScheduleListChanged() { }

            public void ScheduleChanged() { ScheduleIntervalChangedEvent(this, new ScheduleChangedEventArgs(null)); }

            public void Playing(IScheduleItem item, double seconds)
            {
                var info = new PlayerInfo();
                info.AddItem(new PlayerItemInfo { BlockId = item.Block.Id, ScheduleItemId = item.InBlockId, ItemStatus = EPlayerItemStatus.Playing,
                    Playing = true, PlaybackPos = MediaTime.CreateFromSecondsInTicks(seconds) });
                CalculatableItemsChangedEvent(this, new RuntimeCalculatable { CalculatableItem = new Calculatable(info) });
            }
        }

        /// <summary>
        /// The cursor does not step back on an update of the same content, but once the schedule changed, an earlier item
        /// that then plays takes the cursor back to it.
        /// </summary>
        [Fact]
        public void Cursor_AfterTheScheduleChanged_GoesBackToAnEarlierItemThatPlays()
        {
            var now = DateTime.Now;
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
            var early = _program.AddBlock(now.AddSeconds(-60), "Early", _program.WriteSineWav("early.wav", 1, 0.5)).ScheduleItems.Single();
            var late = _program.AddBlock(now.AddSeconds(30), "Late", _program.WriteSineWav("late.wav", 1, 0.5)).ScheduleItems.Single();
            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            using (var interval = schedule.OpenScheduleInterval(now.AddSeconds(-70), now.AddSeconds(40)))
            {
                var player = new PlayerEvents { Interval = interval };
                var view = new SignalogramOutputViewModel(_program.MediaSystem, player, _program.TypesFactory, _program.Settings);
                var cursors = new List<TimeSpan>();
                view.PropertyChanged += (s, e) => { if (e.PropertyName == "CursorPos") lock (cursors) cursors.Add(view.CursorPos[0]); };
                Func<TimeSpan, bool> shown = t =>
                {
                    var deadline = DateTime.Now.AddSeconds(10);
                    while (DateTime.Now < deadline)
                    {
                        lock (cursors)
                            if (cursors.Contains(t))
                                return true;
                        Thread.Sleep(20);
                    }
                    return false;
                };

                player.Playing(late, 5);
                Assert.True(shown(now.AddSeconds(35) - DateTime.Today));
                // Nothing plays in the changed schedule: the cursor stands at the next item, the early one.
                player.ScheduleChanged();
                Assert.True(shown(now.AddSeconds(-60) - DateTime.Today));
                player.Playing(early, 5);
                Assert.True(shown(now.AddSeconds(-55) - DateTime.Today));
                view.Dispose();
            }
        }

        /// <summary>
        /// An item whose block left the player's interval while the view was being rebuilt is left out of the waveforms,
        /// whether it left before the waveforms were chosen or before they were asked for.
        /// </summary>
        [Fact]
        public void Content_AnItemWhoseBlockLeftTheInterval_IsLeftOutOfTheWaveforms()
        {
            // The waveform caches go below the D3 root, which the program's settings leave empty.
            _program.Settings.HardcodedSettingsInstance.D3Root = _program.Root;
            var now = DateTime.Now;
            _program.AddBlock(now.AddSeconds(-50), "Gone", _program.WriteSineWav("gone.wav", 1, 0.5));
            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            using (var before = schedule.OpenScheduleInterval(now.AddSeconds(-52), now.AddSeconds(-48)))
            using (var after = schedule.OpenScheduleInterval(now.AddSeconds(-47), now.AddSeconds(-46)))
            {
                foreach (var later in new[] { new[] { after }, new[] { before, after } })
                {
                    var player = new PlayerEvents { Interval = before };
                    foreach (var interval in later)
                        player.Later.Enqueue(interval);
                    var view = new SignalogramOutputViewModel(_program.MediaSystem, player, _program.TypesFactory, _program.Settings);

                    view.WaveWidth = 600;

                    Assert.NotNull(view.Items);
                    Assert.DoesNotContain(view.Items, i => i.SignalogramInfo.Data != null);
                    view.Dispose();
                }
            }
        }

        /// <summary>
        /// A view that is disposed no longer follows the player, while another view on the same player still does.
        /// </summary>
        [Fact]
        public void Dispose_TheDisposedViewNoLongerFollowsThePlayer_AndAnotherViewOnItStillDoes()
        {
            var now = DateTime.Now;
            var item = _program.AddBlock(now.AddSeconds(-40), "Followed", _program.WriteSineWav("followed.wav", 1, 0.5)).ScheduleItems.Single();
            var schedule = _program.ScheduleManager.FindScheduleById("Default");
            using (var interval = schedule.OpenScheduleInterval(now.AddSeconds(-42), now.AddSeconds(-38)))
            {
                var player = new PlayerEvents { Interval = interval };
                var moved = new List<string>();
                var disposed = new SignalogramOutputViewModel(_program.MediaSystem, player, _program.TypesFactory, _program.Settings);
                disposed.PropertyChanged += (s, e) => { if (e.PropertyName == "CursorPos") lock (moved) moved.Add("disposed"); };
                var open = new SignalogramOutputViewModel(_program.MediaSystem, player, _program.TypesFactory, _program.Settings);
                open.PropertyChanged += (s, e) => { if (e.PropertyName == "CursorPos") lock (moved) moved.Add("open"); };

                disposed.Dispose();
                player.Playing(item, 0.5);

                lock (moved)
                    Assert.Equal(new[] { "open" }, moved);
                open.Dispose();
            }
        }
    }
}
