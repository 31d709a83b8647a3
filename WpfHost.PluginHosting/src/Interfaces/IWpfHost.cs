using System;

namespace WpfHost.Interfaces
{
    /// <summary>
    /// The host of a plug-in or service process as its hosted object sees it: GetService hands out what the
    /// host offers, such as the HostStartupInfo of the process.
    /// </summary>
    public interface IWpfHost : IServiceProvider
    {
    }
}
