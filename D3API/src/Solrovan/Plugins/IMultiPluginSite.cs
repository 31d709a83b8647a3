/*
 * Extends a plugin site with a notification that a plugin has shut down.
 */
namespace Solrovan.Plugins
{
    public interface IMultiPluginSite : IPluginSite
    {
        void OnShutdownPlugin(IBasePlugin shuted_down);
    }
}
