using System;

namespace WpfHost.Interfaces
{
    public static class ServiceProviderUtil
    {
        /// <summary>
        /// The provider's service of type T, or null when the provider is null or has none.
        /// </summary>
        public static T GetService<T>(this IServiceProvider provider) where T : class
        {
            return provider == null ? null : provider.GetService(typeof(T)) as T;
        }
    }
}
