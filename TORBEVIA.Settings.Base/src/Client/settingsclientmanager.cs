/*
 * Owns one lazily created SettingsClient and shares it among importers. The constructor looks up
 * the service URL; GetSettingsClient builds and initializes the client under a lock and can
 * require that it is connected; Dispose releases it.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using TORBEVIA.Core;
using TORBEVIA.Settings.Base.Interfaces;

namespace TORBEVIA.Settings.Base.Client
{
    /// <summary>
    /// With the Shared creation policy the container hands out a single manager, so every importer
    /// gets the same client.
    /// </summary>
    [Export(typeof(SettingsClientManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SettingsClientManager : IDisposable
    {
        readonly object _mutex = new object();
        readonly IDebugLogStream _debugStream;
        SettingsClient _settingsClient;
        readonly string _serviceUrl;
        bool _isDisposed;

        [ImportingConstructor]
        public SettingsClientManager(IDebugLog debug_log, SettingsManager manager)
        {
            _debugStream = debug_log.GetStream(GetType().Name);

            _serviceUrl = manager.Services.GetDefaultServiceUrl("SettingsServiceHostControl");
            // An empty URL is only logged; construction continues and the client is later
            // initialized with that empty value.
            if (string.IsNullOrEmpty(_serviceUrl))
            {
                _debugStream.Write(LogLevelEnum.Error, "Settings Service url is empty!");
            }
        }

        public ISettingsClient GetSettingsClient(bool with_wait = true)
        {
            // Double-checked test: the outer check skips the lock once the client exists, and the
            // inner check stops two threads from both creating one.
            if (_settingsClient == null)
            {
                using (new DbgLock(_mutex))
                {
                    if (_settingsClient == null)
                    {
                        var settings_client = new SettingsClient(_debugStream.Parent);
                        settings_client.Init(settings_client, _serviceUrl);
                        // The field is set only after Init has run, so it never holds a client
                        // that has not been initialized.
                        _settingsClient = settings_client;
                    }
                }
            }

            // With with_wait true, a client whose IsConnectedLock is false causes
            // ServiceActivationException; with false the client is returned whatever its
            // connection state.
            if (with_wait)
            {
                if (!_settingsClient.IsConnectedLock)
                {
                    throw new ServiceActivationException();
                }
            }

            return _settingsClient;
        }

        public void Dispose()
        {
            // The flag turns a second Dispose call into a no-op.
            if (_isDisposed)
                return;

            _isDisposed = true;
            if (_settingsClient != null)
                _settingsClient.Dispose();
        }
    }
}
