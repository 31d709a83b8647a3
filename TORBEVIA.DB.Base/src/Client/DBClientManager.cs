/*
 * Owns one lazily created DBClient for the service URL read from settings and hands it out through
 * GetDBClient. The client is created once under a lock with a second null test inside. GetDBClient
 * can refuse to return a client that is not connected. Dispose releases the client only on its
 * first call.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using TORBEVIA.Core;
using TORBEVIA.DB.Base.Interfaces;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.DB.Base.Client
{
    /// <summary>
    /// The Shared policy makes the MEF container give every importer the same manager, and
    /// therefore the same DBClient.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(DBClientManager))]
    public class DBClientManager : IDisposable
    {
        private readonly IDebugLogStream _debugStream;
        private DBClient _dbClient;
        private readonly string _serviceUrl;
        private bool _isDisposed;
        private readonly object _mutex = new object();

        [ImportingConstructor]
        public DBClientManager(IDebugLog debug_log
            , SettingsManager manager)
        {
            _debugStream = debug_log.GetStream(GetType().Name);
            // An empty URL is only logged; construction still succeeds and that URL is later
            // passed to Init.
            _serviceUrl = manager.Services.GetDefaultServiceUrl("DBServiceHostControl");
            if (string.IsNullOrEmpty(_serviceUrl))
            {
                _debugStream.Write(LogLevelEnum.Error, "DB Service url is empty!");
            }
        }

        public IDBWebApiClient GetDBClient(bool with_wait = true)
        {
            if (_dbClient == null)
            {
                using (new DbgLock(_mutex, null, 0L))
                {
                    // Checked again inside the lock so two threads that both passed the outer test
                    // create only one client.
                    if (_dbClient == null)
                    {
                        // Создаём клиент сервиса
                        var db_client = new DBClient(_debugStream.Parent);
                        db_client.Init(db_client, _serviceUrl, null);
                        // Assigned only after Init, so the unlocked fast path never hands out a
                        // client that has not been through Init.
                        _dbClient = db_client;
                    }
                }
            }

            
            // When with_wait is false, the client is returned even if IsConnectedLock is false.
            if (with_wait && !_dbClient.IsConnectedLock)
            {
                throw new ServiceActivationException();
            }

            return _dbClient;
        }

        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;

            if (_dbClient != null)
            {
                _dbClient.Dispose();
            }
        }
    }
}
