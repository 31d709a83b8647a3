using System;
using System.IO;
using System.Linq;
using Configurator;
using Contracts.Settings;
using Controls.Services;
using ItemProperties.ViewModel;
using Microsoft.Practices.Prism.Events;
using ScheduleServiceTest.ViewModel;
using TORBEVIA.Core;
using TORBEVIA.Schedule.TypesFactory;
using TORBEVIA.Schedule.Types;
using Xunit;

namespace ShellModules.Tests
{
    /// <summary>
    /// The shell's services (ShellContainer), and a program folder with the media engine and 145's types factory,
    /// composed by AppComposer as 158 composes its folder (the sound card stand-in that App.config's LeftOutParts
    /// chooses), for the schedule views' blocks and items.
    /// </summary>
    public sealed class ScheduleProgram : IDisposable
    {
        public readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScheduleProgram");

        public readonly AppComposer Composer;

        public readonly ShellContainer Shell = new ShellContainer();

        public ScheduleProgram()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Directory.CreateDirectory(Path.Combine(Root, "Modules"));
            foreach (var name in new[] { "NetHelpers", "TORBEVIA.Core", "CommonAttributes", "UDPHelper", "TORBEVIA.Media", "TORBEVIA.Schedule",
                         "TORBEVIA.Media.NAudioImpl", "NAudio", "SoundCard" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll"), Path.Combine(Root, name + ".dll"));
            Composer = new AppComposer(Root);
        }

        public IScheduleTypesFactory Factory
        {
            get { return Composer.Container.GetExportedValue<IScheduleTypesFactory>(); }
        }

        public void Dispose()
        {
            Composer.Dispose();
            Shell.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    [CollectionDefinition("ScheduleViews", DisableParallelization = true)]
    public class ScheduleViewsCollection : ICollectionFixture<ScheduleProgram>
    {
    }

    /// <summary>The schedule views: 111's view of the schedule service and 091's item properties, over a block that 145's factory makes.
    /// (084's schedule tree stands on 121's NodeCollectionView, which needs WPF's generic weak event manager: not under Mono.)</summary>
    [Collection("ScheduleViews")]
    public class ScheduleViewsTests
    {
        private readonly ScheduleProgram _program;

        public ScheduleViewsTests(ScheduleProgram program)
        {
            _program = program;
        }

        private MediaBlock BlockOfTwoItems()
        {
            var factory = _program.Factory;
            var block = (MediaBlock)factory.CreateMediaBlock();
            foreach (var title in new[] { "News", "Jingle" })
            {
                var item = factory.CreateScheduleItem();
                item.MediaItem.Description.Title = title;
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

        [Fact]
        public void Selecting_an_item_in_the_schedule_view_shows_it_in_item_properties_which_edits_a_copy_and_cancels_back_to_the_item()
        {
            var events = new EventAggregator();
            var shell = _program.Shell;
            // No schedule service here (113's ScheduleService is not built): without its address the view's schedule client
            // stays unconnected, as its code says. (Under Mono its channel factory cannot be made: Mono's WCF adds the
            // serializer behaviour of the schedule contract's operations twice.)
            string url;
            shell.Get<SettingsManager>().Services.Urls.TryRemove("ScheduleServiceUrl", out url);
            var properties = new ItemPropertiesViewModel(events, shell.Get<IPropertyLayoutHelper>(), shell.Get<IPropertyEditorWpfHelper>());
            using (var schedules = new ScheduleServiceViewModel(new NoWindows(), shell.Get<IDebugLog>(), events, _program.Factory, shell.Get<SettingsManager>()))
            {
                var block = BlockOfTwoItems();
                schedules.SelectedBlock = block;
                Assert.Equal(new[] { "News", "Jingle" }, schedules.MediaItems.Select(m => m.Description.Title));

                schedules.SelectedMediaItem = schedules.MediaItems[1];

                var jingle = block.ScheduleItems[1];
                // The editor takes the controller on the "UI thread": here the test's synchronization context.
                var deadline = DateTime.Now.AddSeconds(10);
                while (properties.EditableObject == null && DateTime.Now < deadline)
                    System.Threading.Thread.Sleep(20);
                Assert.Same(schedules, properties.swController);
                Assert.Same(jingle, properties.EditableObject);
                Assert.True(properties.EditCommand.CanExecute());
                properties.EditCommand.Execute();
                Assert.Equal(EditorState.Edit, properties.State);
                var copy = (IScheduleItem)properties.EditableObject;
                Assert.NotSame(jingle, copy);
                copy.MediaItem.Description.Title = "Jingle 2";
                // While an item is edited, another selection does not replace it.
                schedules.SelectedMediaItem = schedules.MediaItems[0];
                Assert.Same(copy, properties.EditableObject);

                properties.CancelCommand.Execute();

                Assert.Equal(EditorState.View, properties.State);
                Assert.Equal("Jingle", ((IScheduleItem)properties.EditableObject).MediaItem.Description.Title);
                properties.Dispose();
            }
        }

        [Fact]
        public void Item_properties_keeps_its_controller_while_editing_and_cancels_the_edit_when_closed()
        {
            var shell = _program.Shell;
            var properties = new ItemPropertiesViewModel(new EventAggregator(), shell.Get<IPropertyLayoutHelper>(), shell.Get<IPropertyEditorWpfHelper>());
            var viewer = new TORBEVIA.Helpers.Settings.SwitchableController(false);
            Assert.True(properties.SetController(viewer));
            properties.SetObject(_program.Factory.CreateScheduleItem());
            // A controller that cannot edit offers no edit.
            Assert.False(properties.EditCommand.CanExecute());
            var editor = new TORBEVIA.Helpers.Settings.SwitchableController(true);
            Assert.True(properties.SetController(editor));
            Assert.Empty(viewer.Editors);
            properties.EditCommand.Execute();

            Assert.False(properties.SetController(viewer));
            Assert.Same(editor, properties.swController);

            properties.Dispose();
            // The open edit was cancelled, so the controller lets the editor go.
            editor.ReleaseEditor(properties);
            Assert.Empty(editor.Editors);
        }
    }
}
