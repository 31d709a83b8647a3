using System;

namespace Solrovan.Plugins
{
    /// <summary>
    /// The host side of one plugin. The indexer exposes named host services, for example
    /// "IApplicationLifetimeEvents".
    /// </summary>
    public interface IPluginSite
    {
        object this[String index] { get; set; }

        /// <summary>
        /// Identifies this plugin instance.
        /// </summary>
        string UniqueId { get; }

        /// <summary>
        /// Called when the plugin is created and when it shuts down.
        /// </summary>
        void OnCreatePlugin(IBasePlugin created_plugin);
        void OnShutdownPlugin();

        /// <summary>
        /// this method is called by D3 from plugin.
        /// Depending on <see cref="method"> an other methods can be invoked.
        /// </summary>
        /// <param name="method">command name like "key_down", "key_up"</param>
        /// <param name="args">command parameters</param>
        /// <returns>command result, may be null</returns>
        Object Do(String method, params Object[] args);
    }
}
