using System;

namespace WpfHost.Interfaces
{
    /// <summary>
    /// The object that a plug-in or service process hosts. The loader creates it with the IWpfHost (the one class
    /// of the program that implements this interface and takes an IWpfHost), asks it through GetService for what
    /// it can do (IPlugin...) and disposes it when the process ends.
    /// </summary>
    public interface IPCServiceBase : IServiceProvider, IDisposable
    {
    }
}
