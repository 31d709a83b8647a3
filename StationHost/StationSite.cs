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

        public StationSite(string unique_id, Station station)
        {
            UniqueId = unique_id;
            _station = station;
        }

        public string UniqueId { get; private set; }

        public object this[string index]
        {
            get { return index == "IApplicationLifetimeEvents" ? _station : null; }
            set { throw new FentetorException("Attempt to set unknown property:" + index); }
        }

        public void OnCreatePlugin(IBasePlugin created_plugin) { }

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
