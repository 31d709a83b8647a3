/*
 * Entry point for the services process. It creates and runs the shared root composer, then runs a
 * bootstrapper with the first command-line argument. Any exception, including a missing argument,
 * is reported through Debug.Fail, and the composer is disposed on the way out.
 */
using System;
using Configurator;
using WpfHost.PluginHosting;

namespace ServicesModelProcess
{
    using TORBEVIA.Diagnostics;
    class Program
    {
        [STAThread]
        [LoaderOptimization(LoaderOptimization.MultiDomainHost)]

        static void Main(string[] args)
        {
            try
            {
                PluginAppComposer = new RootLevelServiceComposer(null);
                PluginAppComposer.Run();

                ServiceLoaderBootstrapper Instance = new ServiceLoaderBootstrapper();
                Instance.Run(args[0]);
            }
            catch (Exception ex)
            {
                Debug.Fail(ex, null);
            }
            finally
            {
                PluginAppComposer.Dispose();
            }
        }

        /// <summary>
        /// Static so that StarterService can reach the same composer to run it again and to dispose
        /// it.
        /// </summary>
        public static RootLevelServiceComposer PluginAppComposer;
    }
}
