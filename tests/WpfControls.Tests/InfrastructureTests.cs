using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Contracts;
using Contracts.Editors;
using Infrastructure.Editors;
using Infrastructure.Events;
using Infrastructure.MEF;
using Infrastructure.Plugin;
using Infrastructure.Prism;
using Infrastructure.Test;
using Microsoft.Practices.Prism.Events;
using TORBEVIA.Core;
using Xunit;

namespace WpfControls.Tests
{
    public class Tape
    {
        public string Title { get; set; }
        public int Length { get; set; }
    }

    public class Jingle : Tape
    {
    }

    [EditorFactory(Type = typeof(Tape))]
    public class TapeEditorFactory : IEditorFactory
    {
        public IEditorTypeViewModel CreateViewModel() => new BaseEditorTypeViewModel<Tape>();
    }

    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class Counter
    {
    }

    /// <summary> The container as the shell composes it: the program's debug log and settings, Infrastructure's editor resolver and an editor factory. </summary>
    public sealed class EditorContainer : IDisposable
    {
        public readonly DebugLog Log = new DebugLog();
        public readonly CompositionContainer Container;

        public EditorContainer()
        {
            var catalog = new AggregateCatalog(
                new AssemblyCatalog(typeof(EditorFactoryAttribute).Assembly),
                new TypeCatalog(typeof(SettingsManager), typeof(TapeEditorFactory), typeof(Counter)));
            Container = new CompositionContainer(catalog);
            Container.ComposeExportedValue<IDebugLog>(Log);
        }

        public IEditorResolver Resolver => Container.GetExportedValue<IEditorResolver>();

        public void Dispose()
        {
            Container.Dispose();
            Log.Dispose();
        }
    }

    [CollectionDefinition("EditorContainer", DisableParallelization = true)]
    public class EditorContainerCollection : ICollectionFixture<EditorContainer>
    {
    }

    public class Strings
    {
        public static string ScheduleTitle => "Schedule editor";
    }

    [PluginExport("schedule", ResourceType = typeof(Strings), TitleKey = "ScheduleTitle")]
    public class SchedulePlugin : PluginBase
    {
        public SchedulePlugin() : base("schedule") { }

        private int _volume;
        public int Volume
        {
            get { return _volume; }
            set { SetProperty(ref _volume, value); }
        }
    }

    [Collection("EditorContainer")]
    public class InfrastructureTests
    {
        private readonly EditorContainer _mef;

        public InfrastructureTests(EditorContainer mef)
        {
            _mef = mef;
        }

        [Fact]
        public void EditorResolver_FindsTheFactoryForTheExactType_OnlyThat()
        {
            var resolver = _mef.Resolver;

            var first = resolver.GetViewModel(typeof(Tape));
            var second = resolver.GetViewModel(typeof(Tape));
            Assert.IsType<BaseEditorTypeViewModel<Tape>>(first);
            Assert.NotSame(first, second);
            Assert.Null(resolver.GetViewModel(typeof(Jingle)));
            Assert.Null(resolver.GetViewModel(typeof(string)));
        }

        [Fact]
        public void EditorViewModel_ForwardsMembersToTheSource_AndNotifiesRealChanges()
        {
            var source = new Tape { Title = "News", Length = 30 };
            dynamic vm = new BaseEditorTypeViewModel<Tape>();
            Assert.False(vm.SetSource("not a tape"));
            Assert.True(vm.SetSource(source));
            var changed = new List<string>();
            ((INotifyPropertyChanged)vm).PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            vm.Length = 45;
            vm.Length = 45;
            vm.Title = "Weather";

            Assert.Equal(45, source.Length);
            Assert.Equal("Weather", (string)vm.Title);
            Assert.Equal(new[] { "Length", "Title" }, changed);
            Assert.ThrowsAny<Exception>(() => vm.Missing);
        }

        [Fact]
        public void PluginExport_TakesTitleFromTheResourceType_AndMetadataReachesTheHost()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(SchedulePlugin)));
            var export = Assert.Single(container.GetExports<IPlugin, IDictionary<string, object>>());

            Assert.Equal("schedule", export.Metadata["Name"]);
            Assert.Equal("Schedule editor", export.Metadata["Title"]);
            Assert.Null(export.Metadata["Description"]);
            var plugin = export.Value;
            Assert.Equal("schedule", plugin.Title);
            Assert.StartsWith("schedule.", plugin.PluginID);
            Assert.NotEqual(plugin.PluginID, new SchedulePlugin().PluginID);

            Assert.Equal("plain", new PluginExportAttribute("plain").Title);
            Assert.Throws<InvalidOperationException>(() => new PluginExportAttribute("x") { ResourceType = typeof(Strings), TitleKey = "Nope" }.Title);
        }

        [Fact]
        public void SetProperty_RaisesUnderTheCallersName_OnlyOnChange()
        {
            var plugin = new SchedulePlugin();
            var changed = new List<string>();
            plugin.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            plugin.Volume = 3;
            plugin.Volume = 3;

            Assert.Equal(new[] { "Volume" }, changed);
        }

        [Fact]
        public void BusyIndicatorEvent_ReachesSubscribers_ThroughTheAggregator_AndNotAFilteredOutOne()
        {
            var aggregator = new EventAggregator();
            var shown = new List<bool>();
            var onlyShown = new List<bool>();
            aggregator.GetEvent<BusyIndicatorEvent>().Subscribe(shown.Add, ThreadOption.PublisherThread, true);
            aggregator.GetEvent<BusyIndicatorEvent>().Subscribe(onlyShown.Add, ThreadOption.PublisherThread, true, busy => busy);

            aggregator.GetEvent<BusyIndicatorEvent>().Publish(true);
            aggregator.GetEvent<BusyIndicatorEvent>().Publish(false);

            Assert.Equal(new[] { true, false }, shown);
            Assert.Equal(new[] { true }, onlyShown);
        }

        [Fact]
        public void ExportFactory_FromContainer_CreatesANewPartEachTime()
        {
            var factory = _mef.Container.GetExportFactory<Counter>();

            using (var a = factory.CreateExport())
            using (var b = factory.CreateExport())
            {
                Assert.NotNull(a.Value);
                Assert.NotSame(a.Value, b.Value);
            }
        }

        [Fact]
        public void NotifyWaiter_ReturnsOnTheChange_AndFailsOnAnotherValueOrTimeout()
        {
            var plugin = new SchedulePlugin();
            using (plugin.Wait(() => plugin.Volume, 7))
            {
                plugin.Volume = 7;
            }

            var wrong = plugin.Wait(() => plugin.Volume, 9);
            plugin.Volume = 8;
            Assert.Throws<Exception>(() => wrong.Wait());

            var never = NotifyWaiter.Wait(plugin, "Volume", TimeSpan.FromMilliseconds(50), false, null);
            Assert.Throws<Exception>(() => never.Wait());
        }
    }
}
