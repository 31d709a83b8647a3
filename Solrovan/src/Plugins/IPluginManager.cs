using System;
using System.Threading;
using D23API;

namespace Solrovan.Plugins
{
    /// <summary>
    /// Plugin interface for accessing plugin-manager
    /// </summary>
    public interface IPluginManager
    {
        /// <summary>
        /// tells manager to create extensions point
        /// </summary>
        /// <param name="name">unique name of extension point</param>
        /// <param name="required_type">type that all extenders in point must implement</param>
        /// <returns>wrapper that allows access to existing extenders</returns>
        IExtensionPoint DefineExtensionPoint(String name, Type required_type);

        /// <summary>
        /// creates plugin of defined type
        /// </summary>
        /// <param name="plugin_type">type of plugin to create instance of</param>
        /// <param name="site">site call-back</param>
        /// <returns>created object</returns>
        IBasePlugin CreatePlugin(Type plugin_type, IPluginSite site);

        #region Device Plugins Common Methods
        /// <summary>
        /// Export registers an object under a type; ImportOne returns an object registered under
        /// that type.
        /// </summary>
        IBasePlugin ImportOne(Type type);
        void Export(Type type, IBasePlugin what);
        #endregion

        /// <summary>
        /// get synchronization context for main GUI thread
        /// </summary>
        SynchronizationContext MainThreadContext { get; }

        /// <summary>
        /// The argument is a window handle.
        /// </summary>
        void ToggleFullScreen(IntPtr plugin);

        /// <summary>
        /// The status is a raw int, also passed through SetMainStationStatus.
        /// </summary>
        int GetMainStationStatus();
        void SetMainStationStatus(int state);

        /// <summary>
        /// Service factories registered here add to what ServiceProviderInstance can resolve.
        /// </summary>
        IServiceProvider ServiceProviderInstance { get; }
        void AddServiceFactory(IServiceFactory factory);
        void RemoveServiceFactory(IServiceFactory factory);

        /// <summary>
        /// Type-based import with an untyped result.
        /// </summary>
        object CompositeImport(Type type);
    }
}
