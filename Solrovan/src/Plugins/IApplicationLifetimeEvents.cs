using System;

namespace Solrovan.Plugins
{
    /// <summary>
    /// Plugin can expose this interface via <see cref="IPluginSite"/>
    /// <code>
    /// IApplicationLifetimeEvents ale = site["IApplicationLifetimeEvents"] as IApplicationLifetimeEvents;
    /// </code>
    /// 
    /// Events doesn't support event handler detaching (remove_XXX methods), you need wishes. Used <see cref="System.WeakReference"/> implementation of delegate job.
    /// Noyte, that event arguments continue to be alive as strong references after delegates are called, but you could check for a null state for dead reference.
    /// </summary>
    public interface IApplicationLifetimeEvents
    {
        /// <summary>
        /// Handlers are held weakly, as the summary says, so the subscriber has to stay referenced
        /// elsewhere or it stops receiving events.
        /// </summary>
        event Action ConfigFinished;
        event Action ApplicationShutdownBegins;
        event Action ApplicationShutdown;
    }
}
