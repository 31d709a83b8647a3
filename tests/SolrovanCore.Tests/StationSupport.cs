using System;
using System.Threading;
using Solrovan;
using Solrovan.Plugins;
using Solrovan.Sys;
using SolrovanEngine;

namespace SolrovanCore.Tests
{
    /// <summary>
    /// The host side of SolrovanEnvironment for the tests: the station program (the native engine,
    /// not in the tree) hands these in before Init, which runs once per process.
    /// </summary>
    static class Station
    {
        public static readonly TestPluginManager PluginManager = new TestPluginManager();
        public static readonly RecordingLog Log = new RecordingLog();

        static Station()
        {
            D23Environment.DebugLogImpl = Log;
            SolrovanEnvironment.ConfigurationImpl = new EngineConfiguration();
            SolrovanEnvironment.PluginManagerImpl = PluginManager;
            SolrovanEnvironment.Init();
        }

        public static void EnsureInit() { }
    }

    /// <summary>
    /// The station's plug-in manager is the station itself (StationHost.Station, in Station.Tests),
    /// whose main thread context is that of its started UI thread. Here the plain context runs the
    /// sent callbacks at once, on the caller's thread.
    /// </summary>
    class TestPluginManager : IPluginManager
    {
        readonly SynchronizationContext _context = new SynchronizationContext();

        public SynchronizationContext MainThreadContext { get { return _context; } }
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

    /// <summary>Resources of the tests (TestResources.resx), for the Localized* attributes.</summary>
    class TestResources
    {
    }
}
