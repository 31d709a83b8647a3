using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using WpfHost.Interfaces;

namespace WpfHost.PluginHosting
{
    /// <summary>
    /// What both loaders share: the host of this process and the creation of its hosted object.
    /// </summary>
    internal static class LoaderBootstrapper
    {
        /// <summary>
        /// Creates the program's hosted object: the one class of the entry assembly that implements IPCServiceBase
        /// and has a constructor taking an IWpfHost. Its host answers the given parameters as HostStartupInfo.
        /// </summary>
        public static IPCServiceBase CreateHostedObject(string parameters)
        {
            var host = new ProcessHost(new HostStartupInfo { Parameters = parameters });
            var program = Assembly.GetEntryAssembly();
            var constructor = program == null ? null : program.GetTypes()
                .Where(t => typeof(IPCServiceBase).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IWpfHost) }, null))
                .FirstOrDefault(c => c != null);
            if (constructor == null)
                throw new InvalidOperationException("The program has no IPCServiceBase class with an IWpfHost constructor");
            return (IPCServiceBase)Invoke(() => constructor.Invoke(new object[] { host }));
        }

        /// <summary>
        /// Runs a reflected call and throws what the called code threw, not the reflection wrapper.
        /// </summary>
        public static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// The host as the hosted object sees it in its own process.
        /// </summary>
        private sealed class ProcessHost : IWpfHost
        {
            private readonly HostStartupInfo _startupInfo;

            public ProcessHost(HostStartupInfo startup_info)
            {
                _startupInfo = startup_info;
            }

            public object GetService(Type service_type)
            {
                if (service_type.IsInstanceOfType(_startupInfo))
                    return _startupInfo;
                return service_type.IsInstanceOfType(this) ? this : null;
            }
        }
    }
}
