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
