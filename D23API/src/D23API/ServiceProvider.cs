/*
 * Lazily creates and caches one service instance per requested Type, with construction delegated
 * to an IServiceFactory. GetService first reads the concurrent dictionary without locking, then
 * takes a lock, checks again and constructs, so concurrent first requests for a type build it
 * once. Dispose marks the provider disposed, then removes each cached instance and disposes those
 * that implement IDisposable.
 */
using Solrovan;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace D23API
{
    public class ServiceProvider : IServiceProvider, IDisposable
    {
        private readonly IServiceFactory _serviceFactory;
        private readonly ConcurrentDictionary<Type, object> _servicesDictionary = new ConcurrentDictionary<Type, object>();

        private readonly object _lock = new object();
        
        private bool _isDisposed;

        public ServiceProvider(IServiceFactory service_factory)
        {
            _serviceFactory = service_factory;
        }

        #region IServiceProvider members

        public object GetService(Type service_type)
        {
            // Once disposed, every call throws rather than building services into a cleared cache.
            if (_isDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            if (service_type == null)
            {
                throw new ArgumentNullException("service_type");
            }

            object service_instance;

            if (_servicesDictionary.TryGetValue(service_type, out service_instance))
            {
                return service_instance;
            }

            // Second check under the lock: a thread that waited here finds the instance the first
            // thread added and returns it instead of constructing another.
            lock (_lock)
            {
                if (_servicesDictionary.TryGetValue(service_type, out service_instance))
                {
                    return service_instance;
                }

                // Without a factory, a type that is not already cached yields null.
                if (_serviceFactory == null)
                {
                    return null;
                }

                service_instance = _serviceFactory.Construct(service_type);

                // A null from the factory is not cached, so the next request for that type asks
                // the factory again; the caller gets null.
                if ((service_instance != null) && _servicesDictionary.TryAdd(service_type, service_instance))
                {
                    return service_instance;
                }
            }

            return null;
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            // Set before the cache is cleared, so that any later GetService call throws.
            _isDisposed = true;

            // A ConcurrentDictionary may be enumerated while entries are removed from it.
            foreach (KeyValuePair<Type, object> item in _servicesDictionary)
            {
                object service;

                // If removal fails, the failure is asserted and logged, and that instance is not
                // disposed here.
                if (_servicesDictionary.TryRemove(item.Key, out service))
                {
                    IDisposable disposable_service = item.Value as IDisposable;

                    if (disposable_service != null)
                    {
                        disposable_service.Dispose();
                    }
                }
                else
                {
                    FentetorException.AssertAndLog(string.Format("Couldn't remove service instance {0}", item.Key.Name));
                }
            }
        }

        #endregion
    }
}
