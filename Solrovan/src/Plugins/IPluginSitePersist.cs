namespace Solrovan.Plugins
{
    /// <summary>
    /// Interface for access to personal and general settings for plugins
    /// </summary>
    public interface IPluginSitePersist
    {
        /// <summary>
        /// Get container that related to the plugin
        /// </summary>
        IValueContainer GetSettingsNode(SettingsScope scope);
    }
}
