namespace Solrovan.Plugins
{
    /// <summary>
    /// Marker interface
    /// </summary>
    public interface IBasePlugin
    {
        /// <summary>
        /// Called by <see cref="IPluginManager"/> after plugin creation
        /// </summary>
        void SetSite(IPluginSite environment);

        /// <summary>
        /// Called by <see cref="IPluginManager"/> when it will shutdown and destroy itself 
        /// </summary>
        void Shutdown();
    }
}
