namespace Solrovan.Plugins
{
    /// <summary>
    /// Kernel plug-in of the managed plug-in support. Components that name it in [DependsFrom] are
    /// enabled only together with it.
    /// </summary>
    [Extender("KernelPlugins")]
    public class ExternalPlugin : IBasePlugin
    {
        public void SetSite(IPluginSite environment)
        {
        }

        public void Shutdown()
        {
        }
    }
}
