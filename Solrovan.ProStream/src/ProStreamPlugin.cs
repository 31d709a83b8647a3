/*
 * Plugin entry point that the host drives in order. SetSite stores the environment, and
 * ProcessConfig is called once per configuration line to fill ProStreamParams. ConfigFinished
 * builds and activates the manager using the site's UniqueId, and Shutdown deactivates it.
 */
namespace Solrovan
{
    [NetHelpers.Localized.LocalizedDisplayName("ComponentNameStr", typeof(Properties.Resource))]
    [Helpers.LocalizedDescription("DescriptionStr", typeof(Properties.Resource))]
    [Helpers.LocalizedHelpURI("HelpStr", typeof(Properties.Resource))]
    public class ProStreamPlugin : Plugins.IBasePlugin, Plugins.IConfigMember, Plugins.IConfigPart
    {
        private Plugins.IPluginSite PluginSite;
        private ProStreamPluginManager PluginManager;
        private ProStreamParams ProStreamParam = new ProStreamParams();

        #region IBasePlugin

        public void SetSite(Plugins.IPluginSite environment)
        {
            PluginSite = environment;
        }

        public void Shutdown()
        {
            // Relies on ConfigFinished having run, since PluginManager is only created there.
            PluginManager.Deactivate();

            PluginSite = null;
        }

        #endregion

        #region IConfigMember

        public bool ProcessConfig(string[] strings)
        {
            ProStreamParam.LoadParams(strings);

            return true;
        }

        public void ConfigFinished()
        {
            PluginManager = new ProStreamPluginManager(PluginSite.UniqueId, ProStreamParam);
            PluginManager.Activate();
        }

        #endregion
    }
}
