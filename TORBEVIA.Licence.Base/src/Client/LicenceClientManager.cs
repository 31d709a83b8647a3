/*
 * Keeps one shared, lazily created LicenceClient for the MEF container and hands it out to
 * callers. The constructor reads the service URL once and only logs a warning if it is empty. The
 * first GetLicenceClient call builds the client and initialises it with that URL. Dispose releases
 * the client once and ignores repeat calls.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using TORBEVIA.Core;
using TORBEVIA.Licence.Base.Interfaces;

namespace TORBEVIA.Licence.Base.Client
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(LicenceClientManager))]
    public class LicenceClientManager : IDisposable
    {
        private readonly IDebugLogStream _debugStream;
        private readonly object _mutex = new object();
        private LicenceClient _licenceClient;
        private readonly string _serviceUrl;
        private bool _isDisposed;

        [ImportingConstructor]
        public LicenceClientManager(IDebugLog debug_log, SettingsManager manager)
        {
            _debugStream = debug_log.GetStream(GetType().Name);
            _serviceUrl = manager.Services.GetDefaultServiceUrl("LicenceServiceHostControl");
            if (string.IsNullOrEmpty(_serviceUrl))
            {
                _debugStream.Write(LogLevelEnum.Warning, "Licence Service url is empty!");
            }
        }

        public ILicenceClient GetLicenceClient(bool with_wait = true)
        {
            if (_licenceClient == null)
            {
                using (new DbgLock(_mutex))
                {
                    // Rechecked inside the lock so that threads racing past the outer check create
                    // only one client.
                    if (_licenceClient == null)
                    {
                        _licenceClient = new LicenceClient(_debugStream.Parent);
                        _licenceClient.Init(_licenceClient, _serviceUrl);
                    }
                }
            }
            // The client stays cached even when this throws, so a later call can succeed once it
            // connects.
            if (with_wait && !_licenceClient.IsConnectedLock)
            {
                throw new ServiceActivationException();
            }            
            return _licenceClient;
        }


        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;

            if (_licenceClient != null)
            {
                _licenceClient.Dispose();
            }
        }
    }
}
