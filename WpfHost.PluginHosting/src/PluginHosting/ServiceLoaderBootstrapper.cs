using System;
using System.Reflection;
using System.Threading;

namespace WpfHost.PluginHosting
{
    /// <summary>
    /// Runs a service process: its hosted object is created with the startup parameters, creates the services
    /// (its CreateInfo) and keeps them until the process is stopped (Ctrl+C); then it is disposed.
    /// </summary>
    public class ServiceLoaderBootstrapper
    {
        public void Run(string parameters)
        {
            using (var service = LoaderBootstrapper.CreateHostedObject(parameters))
            {
                var createInfo = service.GetType().GetMethod("CreateInfo", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
                if (createInfo == null)
                    throw new InvalidOperationException(service.GetType() + " has no CreateInfo()");
                LoaderBootstrapper.Invoke(() => createInfo.Invoke(service, null));

                using (var stop = new ManualResetEvent(false))
                {
                    ConsoleCancelEventHandler on_cancel = (sender, e) =>
                    {
                        e.Cancel = true;
                        stop.Set();
                    };
                    Console.CancelKeyPress += on_cancel;
                    try
                    {
                        stop.WaitOne();
                    }
                    finally
                    {
                        Console.CancelKeyPress -= on_cancel;
                    }
                }
            }
        }
    }
}
