/*
 * A per-plugin site that wraps a shared IMultiPluginSite so several plugins can sit under one host
 * site. The indexer, Do, and the create and shutdown notifications are passed to the main site.
 * The created plugin is remembered so it can be handed on at shutdown. UniqueId is the main site's
 * id, a dash, and this site's own id, unless UID has been set, in which case the UID is used as
 * is. Settings for the PluginShared scope come straight from the main site, while other scopes get
 * a child node named by the own id.
 */
using Solrovan;

namespace Solrovan.Plugins
{
    public class SiteForMultipluginSite : IPluginSite, IPluginSitePersist, IUid, IUnique
    {
        IMultiPluginSite MainSite;
        string _UniqueId;
        IBasePlugin CreatedPlugin;
        bool UseUidAsIs;

        public SiteForMultipluginSite(IMultiPluginSite main_site, string plugin_uid)
        {
            MainSite = main_site;
            _UniqueId = plugin_uid;
            UseUidAsIs = false;
        }

        public object this[string index]
        {
            get { return MainSite[index]; }
            // The setter reaches the main site through IPluginSite, while the getter uses MainSite
            // directly.
            set { ((IPluginSite)MainSite)[index] = value; }
        }
 
        public string UniqueId
        {
            get 
            {
                // For example, main id "host1" and own id "eq" give "host1-eq". After UID = "x",
                // the result is "x".
                if (UseUidAsIs)
                    return _UniqueId;
                else
                    return MainSite.UniqueId + "-" + _UniqueId;
            }
        }

        public void OnCreatePlugin(IBasePlugin created_plugin)
        {
            CreatedPlugin = created_plugin;
            MainSite.OnCreatePlugin(created_plugin);
        }

        public void OnShutdownPlugin()
        {
            // Shutdown without an earlier create only logs an assertion. The field is cleared in
            // both cases, so a second shutdown asserts too.
            if (CreatedPlugin == null)
                FentetorException.AssertAndLog("OnShutdown with null plugin", null);
            else
                MainSite.OnShutdownPlugin(CreatedPlugin);

            CreatedPlugin = null;
        }

        public IValueContainer GetSettingsNode(Plugins.SettingsScope scope)
        {
            IPluginSitePersist psp = MainSite as IPluginSitePersist;
            // Returns null when the main site does not persist settings.
            if (psp == null)
                return null;

            IValueContainer ic = psp.GetSettingsNode(scope);
            // PluginShared scope is shared with the main site; other scopes get a child node named by
            // the raw sub id, not the prefixed UniqueId.
            if (scope == SettingsScope.PluginShared)
                return ic;

            // Once UID has been assigned, the child node is named by that UID.
            return ic.CreateNode(_UniqueId, ""); // create name from own id
        }

        public string UID
        {
            get
            {
                // Readable only after a value has been assigned through the setter.
                if (!UseUidAsIs)
                    throw new FentetorException("No UID was set.");
                return _UniqueId;
            }
            set {
                // Replaces the id given to the constructor and switches UniqueId to the unprefixed
                // form.
                _UniqueId = value;
                UseUidAsIs = true;                
            }
        }

        public object Do(string method, params object[] args)
        {
            return MainSite.Do(method, args);
        }
    }
}
