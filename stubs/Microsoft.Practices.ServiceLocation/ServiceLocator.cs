// Stand-in for Microsoft.Practices.ServiceLocation (Common Service Locator 1.x, not served): the
// locator interface that Controls' WindowService imports, and the static ambient locator.
using System;

namespace Microsoft.Practices.ServiceLocation
{
    /// <summary>Resolves services by type (and optional key) from whatever container backs it.</summary>
    public interface IServiceLocator : IServiceProvider
    {
        object GetInstance(Type serviceType);
        object GetInstance(Type serviceType, string key);
        TService GetInstance<TService>();
    }

    public delegate IServiceLocator ServiceLocatorProvider();

    /// <summary>The application's ambient locator, set once by the bootstrapper.</summary>
    public static class ServiceLocator
    {
        private static ServiceLocatorProvider _provider;

        public static IServiceLocator Current
        {
            get
            {
                if (_provider == null)
                    throw new InvalidOperationException("ServiceLocator.SetLocatorProvider has not been called.");
                return _provider();
            }
        }

        public static bool IsLocationProviderSet => _provider != null;

        public static void SetLocatorProvider(ServiceLocatorProvider newProvider)
        {
            _provider = newProvider;
        }
    }

    /// <summary>Thrown when a locator cannot resolve the requested service.</summary>
    [Serializable]
    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message) { }
        public ActivationException(string message, Exception innerException) : base(message, innerException) { }
    }
}
