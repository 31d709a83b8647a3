using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Solrovan;
using Solrovan.Plugins;
using StationHost;

namespace Station.Tests
{
    /// <summary>
    /// Plug-ins and extenders as the plug-in manager creates them once the licence check has passed.
    /// The engine stand-in refuses every licence, so the station's start creates none of them; the
    /// tests of their jobs begin here, behind the check.
    /// </summary>
    static class BehindTheCheck
    {
        static readonly Dictionary<string, ExtensionPointInstance> Sets = new Dictionary<string, ExtensionPointInstance>();

        /// <summary>Runs on the station's UI thread, where the station creates its plug-ins.</summary>
        static T OnStationThread<T>(Func<T> create)
        {
            T result = default(T);
            TestStation.Started.MainThreadContext.Send(_ => result = create(), null);
            return result;
        }

        /// <summary>An extender in the given set of its point (one per type), with the site the plug-in manager gives it.</summary>
        public static T Extender<T>(ExtensionPointInstance set) where T : IBasePlugin
        {
            lock (Sets)
            {
                T found = set.Cast<object>().OfType<T>().FirstOrDefault();
                if (found != null) return found;
                return OnStationThread(() => (T)PluginManager.CreateLicensedPluginObject(typeof(T), new SiteForMultipluginSite(set, typeof(T).FullName.Replace("+", "."))));
            }
        }

        /// <summary>An extender of a point that a plug-in defines, in the set of that point named as the plug-in names it.</summary>
        public static T Extender<T>(string point, string set_name) where T : IBasePlugin
        {
            ExtensionPointInstance set;
            lock (Sets)
                if (!Sets.TryGetValue(point + "." + set_name, out set))
                    Sets.Add(point + "." + set_name, set = new ExtensionPointInstance(new ExtensionPoint(point), set_name));
            return Extender<T>(set);
        }

        /// <summary>A kernel plug-in in the station's kernel set.</summary>
        public static T Kernel<T>() where T : IBasePlugin
        {
            return Extender<T>(TestStation.Started.KernelPlugins);
        }

        /// <summary>A menu extender in the station's main menu set.</summary>
        public static T MainMenu<T>() where T : IBasePlugin
        {
            return Extender<T>(TestStation.Started.MainMenu);
        }

        /// <summary>A plug-in of the sample configuration (SYSTEM/station.cfg) in the started station, created once.</summary>
        public static IBasePlugin Configured(string id)
        {
            lock (Sets)
            {
                StationHost.Station station = TestStation.Started;
                PluginWithSite created = station.Plugins.FirstOrDefault(p => p.PluginSite.UniqueId == id);
                if (created != null) return created.CreatedPlugin;
                PluginEntry entry = StationConfig.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "station.cfg")).Plugins.Single(p => p.Id == id);
                return OnStationThread(() => Plugin(station, entry));
            }
        }

        /// <summary>A plug-in of the configuration, in its station site, handed its config lines by the station before its ConfigFinished.</summary>
        public static IBasePlugin Plugin(StationHost.Station station, PluginEntry entry)
        {
            var site = new StationSite(entry.Id, station, entry);
            Type type = Assembly.Load(entry.Assembly).GetType(entry.Class, true);
            IBasePlugin plugin = PluginManager.CreateLicensedPluginObject(type, site);
            station.AddPlugin(entry, plugin, site);
            return plugin;
        }
    }
}

namespace Station.Tests
{
    /// <summary>
    /// The station's plug-in manager as the plug-ins of the tests reach it (SolrovanEnvironment.PluginManagerImpl):
    /// the station's own, except that the points a plug-in defines create their extenders, and CreatePlugin its
    /// plug-in, as the plug-in manager does once the licence check has passed. A point keeps the extenders found
    /// for it when it is defined again.
    /// </summary>
    class BehindTheCheckManager : IPluginManager
    {
        readonly StationHost.Station _station;
        readonly Dictionary<string, PointBehindTheCheck> _points = new Dictionary<string, PointBehindTheCheck>();

        public BehindTheCheckManager(StationHost.Station station) { _station = station; }

        public IExtensionPoint DefineExtensionPoint(string name, Type required_type)
        {
            lock (_points)
            {
                PointBehindTheCheck point;
                if (!_points.TryGetValue(name, out point))
                    _points.Add(name, point = new PointBehindTheCheck((ExtensionPoint)_station.DefineExtensionPoint(name, required_type)));
                return point;
            }
        }

        public IBasePlugin CreatePlugin(Type plugin_type, IPluginSite site) { return PluginManager.CreateLicensedPluginObject(plugin_type, site); }
        public IBasePlugin ImportOne(Type type) { return _station.ImportOne(type); }
        public void Export(Type type, IBasePlugin what) { _station.Export(type, what); }
        public System.Threading.SynchronizationContext MainThreadContext { get { return _station.MainThreadContext; } }
        public void ToggleFullScreen(IntPtr plugin) { _station.ToggleFullScreen(plugin); }
        public int GetMainStationStatus() { return _station.GetMainStationStatus(); }
        public void SetMainStationStatus(int state) { _station.SetMainStationStatus(state); }
        public IServiceProvider ServiceProviderInstance { get { return _station.ServiceProviderInstance; } }
        public void AddServiceFactory(D23API.IServiceFactory factory) { _station.AddServiceFactory(factory); }
        public void RemoveServiceFactory(D23API.IServiceFactory factory) { _station.RemoveServiceFactory(factory); }
        public object CompositeImport(Type type) { return _station.CompositeImport(type); }

        class PointBehindTheCheck : IExtensionPoint
        {
            readonly ExtensionPoint _point;

            public PointBehindTheCheck(ExtensionPoint point) { _point = point; }

            public string PointName { get { return _point.PointName; } }
            public Type ExtenderInterface { get { return _point.ExtenderInterface; } }
            public void Shutdown() { _point.Shutdown(); }

            /// <summary>As PluginManager.CreateExtensionPointInstance, each extender created behind the check.</summary>
            public IExtenderSet CreateExtenders(string instance_id)
            {
                var set = new ExtensionPointInstance(_point, instance_id);
                foreach (ExtenderInfo info in _point.ExtendersInfo)
                    PluginManager.CreateLicensedPluginObject(info.ExtenderType, new SiteForMultipluginSite(set, info.ExtenderType.FullName.Replace("+", ".")));
                return set;
            }
        }
    }
}
