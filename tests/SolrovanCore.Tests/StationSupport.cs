using System;
using System.Collections;
using System.Threading;
using Solrovan;
using Solrovan.AirSchedule;
using Solrovan.Plugins;
using Solrovan.Sys;

namespace SolrovanCore.Tests
{
    /// <summary>
    /// The host side of SolrovanEnvironment for the tests: the station program (the native engine,
    /// not in the tree) hands these in before Init, which runs once per process.
    /// </summary>
    static class Station
    {
        public static readonly TestConfiguration Configuration = new TestConfiguration();
        public static readonly TestPluginManager PluginManager = new TestPluginManager();
        public static readonly RecordingLog Log = new RecordingLog();

        static Station()
        {
            D23Environment.DebugLogImpl = Log;
            SolrovanEnvironment.ConfigurationImpl = Configuration;
            SolrovanEnvironment.PluginManagerImpl = PluginManager;
            SolrovanEnvironment.Init();
        }

        public static void EnsureInit() { }
    }

    class TestConfiguration : IConfiguration
    {
        public int Culture = 0x409;
        public int GetCurrentCulture() { return Culture; }
        public int CheckLicense(string license) { return 0; }
        public string GetCurrentRootPath() { throw new NotSupportedException(); }
        public string GetExeName() { throw new NotSupportedException(); }
        public string GetDumpsPath() { throw new NotSupportedException(); }
        public string GetLogsPath() { throw new NotSupportedException(); }
        public string GetSystemPath() { throw new NotSupportedException(); }
        public string GetAppInfo() { throw new NotSupportedException(); }
        public void SavePrivateParameters() { }
        public IValueContainer GetSettingsNode(Type type, string instance_id) { throw new NotSupportedException(); }
        public ISpfConfiguration GetSharedSettings() { throw new NotSupportedException(); }
        public IValueContainerXmlSerialize CreateValueContainer(string root_name) { throw new NotSupportedException(); }
    }

    /// <summary>Its main thread context runs the sent callbacks at once, on the caller's thread.</summary>
    class TestPluginManager : IPluginManager
    {
        public int MainThreadCalls;

        class CountingContext : SynchronizationContext
        {
            readonly TestPluginManager _owner;
            public CountingContext(TestPluginManager owner) { _owner = owner; }
            public override void Send(SendOrPostCallback d, object state) { Interlocked.Increment(ref _owner.MainThreadCalls); d(state); }
        }

        public TestPluginManager() { MainThreadContext = new CountingContext(this); }

        public SynchronizationContext MainThreadContext { get; private set; }
        public IExtensionPoint DefineExtensionPoint(string name, Type required_type) { throw new NotSupportedException(); }
        public IBasePlugin CreatePlugin(Type plugin_type, IPluginSite site) { throw new NotSupportedException(); }
        public IBasePlugin ImportOne(Type type) { throw new NotSupportedException(); }
        public void Export(Type type, IBasePlugin what) { throw new NotSupportedException(); }
        public void ToggleFullScreen(IntPtr plugin) { }
        public int GetMainStationStatus() { return 0; }
        public void SetMainStationStatus(int state) { }
        public IServiceProvider ServiceProviderInstance { get { return null; } }
        public void AddServiceFactory(D23API.IServiceFactory factory) { }
        public void RemoveServiceFactory(D23API.IServiceFactory factory) { }
        public object CompositeImport(Type type) { throw new NotSupportedException(); }
    }

    /// <summary>A schedule block of the engine, as far as ScheduleBlockHelper reads it.</summary>
    class TestBlock : MemoryTree, IScheduleBlock
    {
        public TestBlock() : base("BLOCK") { }
        public EBlockBehaviour BlockBehaviour { get; set; }
        public new int Type { get; set; }
        public uint Flags { get; set; }
        public uint RetrFlags { get; set; }
        public int ContentVersion { get { return 0; } }
        public int Time { get; set; }
        public int DeltaTimeMin { get; set; }
        public int DeltaTimeMax { get; set; }
        public int Size { get; set; }
        public int RealSize { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public string Description { get; set; }
        public string FileName { get { return "BLOCK"; } }
        public uint GlobalId { get; set; }
        public IEnumerable Elements { get { return new object[0]; } }
        public IBlockCloneInfo CloneInfo { get; set; }
        public void SaveTo(IValueContainer dst, ISerializeOptions options) { }
    }

    /// <summary>Resources of the tests (TestResources.resx), for the Localized* attributes.</summary>
    class TestResources
    {
    }
}
