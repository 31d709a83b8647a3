using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Contracts.Settings;
using Controls.Services;
using Controls.ViewModels;
using D3Services.Clients;
using Microsoft.Practices.Prism.Events;
using Player.ViewModels;
using PlayerContract;
using PlayerUI.NodeView.ViewModels;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.Schedule.Types;
using Xunit;

namespace ShellModules.Tests
{
    /// <summary>
    /// The player views: 129's "PlayerTest" view model over 113's player client, and 131's playlist rows
    /// (its view model stands on 121's NodeCollectionView, which needs WPF's generic weak event manager: not under
    /// Mono), over blocks and items that 145's factory makes.
    /// </summary>
    [Collection("ScheduleViews")]
    public class PlayerViewsTests
    {
        private readonly ScheduleProgram _program;

        public PlayerViewsTests(ScheduleProgram program)
        {
            _program = program;
        }

        private MediaBlock Block(string id, string title, params string[] items)
        {
            var block = (MediaBlock)_program.Factory.CreateMediaBlock();
            block.Id = id;
            block.Title = title;
            block.StartTime = DateTime.Today.AddHours(10);
            uint inBlockId = 0;
            foreach (var name in items)
            {
                var item = _program.Factory.CreateScheduleItem();
                item.MediaItem.Description.Title = name;
                item.InBlockId = ++inBlockId;
                item.Block = block;
                block.ScheduleItems.Add(item);
            }
            return block;
        }

        private sealed class NoWindows : IWindowService
        {
            public bool ShowDialog<T>(T viewModel) where T : Controls.DialogsNs.Common.IDialogViewModel { return false; }
            public Controls.DialogsNs.Common.DialogButton ShowDialogRes<T>(T viewModel) where T : Controls.DialogsNs.Common.IDialogViewModel { return default(Controls.DialogsNs.Common.DialogButton); }
            public void ShowError(string error) { }
        }

        /// <summary> The player service's end of the client: it writes down the commands that reach it. </summary>
        private sealed class PlayerCalls : IPlayerClient
        {
            public readonly List<string> Calls = new List<string>();
            public PlayerStatus GetStatus() { return null; }
            public IMediaScheduleInfo GetSchedule() { return null; }
            public IMediaScheduleIntervalInfo GetScheduleInterval() { return null; }
            public void Play() { Calls.Add("Play"); }
            public void PlayItem(string id) { Calls.Add("PlayItem " + id); }
            public void SetNext(string id) { Calls.Add("SetNext " + id); }
            public void Stop() { Calls.Add("Stop"); }
            public void Pause() { Calls.Add("Pause"); }
            public void SetMode(PlayerMode mode) { Calls.Add("SetMode " + mode); }
            public void SetAutoTime(bool on) { Calls.Add("SetAutoTime " + on); }
            public void SetAutoNext(bool on) { Calls.Add("SetAutoNext " + on); }
            public void SetAutoLoad(bool on) { Calls.Add("SetAutoLoad " + on); }
            public void SetLockRemote(bool on) { Calls.Add("SetLockRemote " + on); }
            public void SetCommNonstop(bool on) { Calls.Add("SetCommNonstop " + on); }
            public void SetStopAfter(string id, bool value) { Calls.Add("SetStopAfter " + id); }
            public event EventHandler StatusChanged { add { } remove { } }
            public event EventHandler<ScheduleChangedEventArgs> ScheduleIntervalChangedEvent { add { } remove { } }
            public event EventHandler<RuntimeCalculatable> CalculatableItemsChangedEvent { add { } remove { } }
            public event EventHandler<MediaScheduleState> MediaScheduleStateEvent { add { } remove { } }
            public void PlayerStatusChanged(PlayerStatus status) { }
            public void SendScheduleIntervalChanged(string scheduleIntervalId, IMediaScheduleDif dif) { }
            public void SendScheduleAirTimeChanged(string scheduleIntervalId, MediaScheduleAirTimeDif dif) { }
            public void SendScheduleRuntimeCalculatableChanged(string scheduleIntervalId, RuntimeCalculatable dif) { }
            public void SendCalculatedItems(string scheduleIntervalId, RuntimeCalculatable dif) { }
            public void SendEditOperationState(EditOperationState state) { }
            public void SendScheduleIntervalState(string scheduleIntervalId, MediaScheduleState state) { }
            public void SendScheduleListChanged() { }
        }

        private PlayerViewModel PlayerView(IPlayerClient client)
        {
            var shell = _program.Shell;
            return new PlayerViewModel(new EventAggregator(), client, new NoWindows(), _program.Factory,
                shell.Get<IPropertyLayoutHelper>(), shell.Get<IPropertyEditorWpfHelper>(), shell.Get<IDebugLog>());
        }

        [Fact]
        public void The_player_view_shows_the_status_that_the_player_service_sends_to_its_client()
        {
            var shell = _program.Shell;
            // No player service here: without its address the client stays unconnected and takes the service's callbacks.
            string url;
            shell.Get<SettingsManager>().Services.Urls.TryRemove("PlayerServiceUrl", out url);
            using (var client = new PlayerClient(shell.Get<IDebugLog>(), shell.Get<SettingsManager>(), _program.Factory))
            {
                var view = PlayerView(client);

                client.PlayerStatusChanged(new PlayerStatus { Mode = PlayerMode.Auto, Playing = true });

                Assert.Contains("Auto", view.StatusText);
                Assert.Contains("<Playing>true</Playing>", view.StatusText);
            }
        }

        [Fact]
        public void The_player_view_sends_play_stop_and_the_selected_items_id_to_the_player()
        {
            var player = new PlayerCalls();
            var view = PlayerView(player);
            view.PlayCommand.Execute();
            view.StopCommand.Execute();
            // Nothing selected: no item to play or to set next.
            view.SelectedIndex = -1;
            Assert.False(view.PlayItemCommand.CanExecute());

            var block = Block("B7", "Morning", "News", "Jingle");
            foreach (var item in block.ScheduleItems)
                view.PlayerItemsObservable.Add(new PlayerViewModel.ScheduleListItem(item, null));
            view.SelectedIndex = 1;
            view.PlayItemCommand.Execute();
            view.SetNextCommand.Execute();
            // A selection left past the end of a shorter list selects nothing.
            view.SelectedIndex = 5;
            Assert.False(view.SetNextCommand.CanExecute());

            Assert.Equal(new[] { "Play", "Stop", "PlayItem B7_2", "SetNext B7_2" }, player.Calls);
            // The block's time shows on its first row only; an item never aired is ready.
            Assert.Equal("10:00:00", view.PlayerItemsObservable[0].BlockTime);
            Assert.Equal(string.Empty, view.PlayerItemsObservable[1].BlockTime);
            Assert.Equal("Ready", view.PlayerItemsObservable[1].Status);
        }

        [Fact]
        public void Selecting_a_row_in_the_player_view_shows_its_item_in_item_properties()
        {
            var events = new EventAggregator();
            var shell = _program.Shell;
            var properties = new ItemProperties.ViewModel.ItemPropertiesViewModel(events, shell.Get<IPropertyLayoutHelper>(), shell.Get<IPropertyEditorWpfHelper>());
            var view = new PlayerViewModel(events, new PlayerCalls(), new NoWindows(), _program.Factory,
                shell.Get<IPropertyLayoutHelper>(), shell.Get<IPropertyEditorWpfHelper>(), shell.Get<IDebugLog>());
            var block = Block("B7", "Morning", "News", "Jingle");
            foreach (var item in block.ScheduleItems)
                view.PlayerItemsObservable.Add(new PlayerViewModel.ScheduleListItem(item, null));

            view.SelectedIndex = 1;
            view.SelectedPlayerItems = new List<object> { view.PlayerItemsObservable[1] };

            // The editor takes the controller on the "UI thread": here the test's synchronization context.
            var deadline = DateTime.Now.AddSeconds(10);
            while (properties.EditableObject == null && DateTime.Now < deadline)
                System.Threading.Thread.Sleep(20);
            Assert.Same(view, properties.swController);
            Assert.Same(block.ScheduleItems[1], properties.EditableObject);
            Assert.True(view.CanEdit);
            properties.Dispose();
        }

        private static PlayerItemInfo Playing(IScheduleItem item, double seconds)
        {
            return new PlayerItemInfo { BlockId = item.Block.Id, ScheduleItemId = item.InBlockId, ItemStatus = EPlayerItemStatus.Playing,
                Playing = true, PlaybackPos = MediaTime.CreateFromSecondsInTicks(seconds) };
        }

        [Fact]
        public void The_playlist_shows_the_players_blocks_and_the_state_of_the_playing_item_and_scrolls_to_it()
        {
            var morning = Block("B1", "Morning", "News", "Weather");
            ((Timing)morning.ScheduleItems[0].Timing).AddAirTime(new AirTimeItem { AirTime = DateTime.Today.AddHours(10) });
            var untitled = Block("B2", null, "Song");
            ScrollPosition start;
            var rows = NodeItemProvider.CreateNodeItemsList(new List<IMediaBlock> { morning, untitled }, out start);

            var blocks = rows.Cast<MediaBlockNodeItem>().ToList();
            Assert.Equal(new object[] { "Morning", "########################" }, blocks.Select(b => b[PlayerUI.NodeView.ViewModels.Constants.TitleProp]));
            Assert.Equal(new[] { "News", "Weather" }, blocks[0].Items.Cast<ScheduleNodeItem>().Select(i => i[PlayerUI.NodeView.ViewModels.Constants.TitleProp]));
            // The list starts at the last aired item: the first row of the first block.
            var news = (ScheduleNodeItem)blocks[0].Items[0];
            Assert.Equal(EPlayerItemStatus.Done, news.Status);
            Assert.Equal(0, start.BlockIndex);
            Assert.Equal(0, start.ScheduleItemIndex);
            Assert.Equal(1, start.SumIndex);

            var song = (ScheduleNodeItem)blocks[1].Items[0];
            NodeItemProvider.SetRuntimeDiff(rows, new List<PlayerItemInfo> { Playing(untitled.ScheduleItems[0], 3) });
            Assert.Equal(EPlayerItemStatus.Playing, song.Status);
            Assert.Equal(3.0, song.Progress.Seconds, 3);
            var positions = ScrollViewModelHelper.GetProgressPosition(rows, new List<PlayerItemInfo> { Playing(untitled.ScheduleItems[0], 3) });
            Assert.Equal(1, positions.NextPosition.BlockIndex);
            Assert.Equal(0, positions.NextPosition.ScheduleItemIndex);
            Assert.Equal(4, positions.NextPosition.SumIndex);

            // The player no longer reports it: the playing row goes back to ready.
            NodeItemProvider.SetRuntimeDiff(rows, new List<PlayerItemInfo>());
            Assert.Equal(EPlayerItemStatus.Ready, song.Status);
            Assert.Equal(0.0, song.Progress.Seconds, 3);
            // An aired row that the player does not report keeps its state.
            Assert.Equal(EPlayerItemStatus.Done, news.Status);
        }

        [Fact]
        public void A_schedule_change_adds_removes_and_replaces_blocks_in_place_and_the_playlist_follows_the_schedules_order()
        {
            var morning = Block("B1", "Morning", "News");
            var noon = Block("B2", "Noon", "Song");
            ScrollPosition start;
            var rows = new ObservableCollection<INodeItem>(NodeItemProvider.CreateNodeItemsList(new List<IMediaBlock> { morning, noon }, out start));
            rows[1].IsExpanded = false;

            var evening = Block("B3", "Evening", "Song");
            var noon2 = Block("B2", "Noon", "Song", "Jingle");
            NodeItemProvider.SetBlockDiff(rows, new IMediaBlockDif[]
            {
                new MediaBlockDifImpl(evening, null, null),
                new MediaBlockDifImpl(null, morning, null),
                new MediaBlockDifImpl(noon2, noon, null),
            });
            Assert.Equal(new[] { "B2", "B3" }, rows.Cast<MediaBlockNodeItem>().Select(b => b.MediaBlock.Id));
            var replaced = (MediaBlockNodeItem)rows[0];
            Assert.Same(noon2, replaced.MediaBlock);
            Assert.Equal(2, replaced.Items.Count);
            Assert.False(replaced.IsExpanded);

            NodeItemProvider.SortBlockItem(new List<IMediaBlock> { evening, noon2 }, rows);
            Assert.Equal(new[] { "B3", "B2" }, rows.Cast<MediaBlockNodeItem>().Select(b => b.MediaBlock.Id));
        }

        [Fact]
        public void A_collapsed_playing_block_is_marked_and_scrolled_to_although_no_row_of_it_plays()
        {
            var morning = Block("B1", "Morning", "News", "Weather");
            var noon = Block("B2", "Noon", "Song");
            ScrollPosition start;
            var rows = NodeItemProvider.CreateNodeItemsList(new List<IMediaBlock> { morning, noon }, out start);
            rows[0].IsExpanded = false;
            rows[1].IsExpanded = false;

            // The player plays in the collapsed second block, but none of its rows is in the Playing state yet.
            var positions = new ScrollPositionsContainer { PlayingPosition = new ScrollPosition(1, 0, 1) };
            MediaBlockNodeItem playing = null, next = null;
            NodeItemProvider.SetProgressOnBlock(rows, positions, ref playing, ref next);
            Assert.Same(rows[1], playing);
            Assert.Equal(EPlayerItemStatus.Playing, playing.Status);

            // Stepping up from the collapsed first block ends at the top of the list.
            var top = ScrollViewModelHelper.GetVerticallOffset(rows, new ScrollPosition(0, 0, 0), 2, 10);
            Assert.Equal(0, top.BlockIndex);
            Assert.Equal(0, top.SumIndex);
        }
    }
}
