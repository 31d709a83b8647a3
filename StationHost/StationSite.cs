using Solrovan;
using Solrovan.Plugins;

namespace StationHost
{
    /// <summary>
    /// The site of a plug-in that the station configuration names: its id keys the plug-in's
    /// settings, and it hands out the station's services by name ("IApplicationLifetimeEvents").
    /// </summary>
    public class StationSite : IPluginSite, IPluginSitePersist
    {
        readonly Station _station;
        readonly PluginEntry _entry;

        /// <summary>The site of a plug-in; entry: the configuration's entry that names it, if any.</summary>
        public StationSite(string unique_id, Station station, PluginEntry entry = null)
        {
            UniqueId = unique_id;
            _station = station;
            _entry = entry;
        }

        public string UniqueId { get; private set; }

        public object this[string index]
        {
            get { return index == "IApplicationLifetimeEvents" ? _station : null; }
            set { throw new FentetorException("Attempt to set unknown property:" + index); }
        }

        /// <summary>
        /// The plug-in manager calls this after SetSite and before ConfigFinished: a plug-in of the
        /// configuration gets its config lines here, also when it is created after the start.
        /// </summary>
        public void OnCreatePlugin(IBasePlugin created_plugin)
        {
            if (_entry != null)
                _station.Configure(_entry, created_plugin);
        }

        public void OnShutdownPlugin() { }

        public IValueContainer GetSettingsNode(SettingsScope scope)
        {
            return SiteHelper.GetSettingsNode(UniqueId, scope);
        }

        public object Do(string method, params object[] args)
        {
            return null;
        }
    }
}
