/*
 * Loads the list of database storages from a settings service into the settings manager's root
 * node as the value "D2DbStorages", and reloads it when the service reports a table change. Run
 * resolves the lazily created provider, loads the list once, and then subscribes to the provider's
 * updates. The DbProvider property fetches the IDBSettings service on first use and keeps the
 * table-change handler attached to whichever service instance it currently holds. On a table
 * change, the "D2DbStorages" and "D2Settings" values are removed, the list is reloaded, and
 * SettingsUpdate is raised.
 */
using System;
using System.ComponentModel.Composition;
using TORBEVIA.Core;
using Contracts;
using TORBEVIA.Schedule.Types;

namespace SettingsProvider
{
	[Export(typeof(ISettingsProvider))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class DbSettingsProvider : ISettingsProvider
	{
		private readonly Lazy<IMdbProvider> _lazyProvider;
		private readonly IDebugLogStream _debugLogStream;
		private Contracts.IMdbProvider _valueProvider;
		private TORBEVIA.Schedule.Types.IDBSettings _dbSettings;
		private SettingsManagerBase _settingsManager;

		[ImportingConstructor]
		public DbSettingsProvider(Lazy<Contracts.IMdbProvider> provider,IDebugLog debug_log)
		{
			_lazyProvider = provider;
			_debugLogStream = debug_log.GetStream(GetType().Name);
		}

		#region Implementation of ISettings
		public string Name => "DbSettings";

        public void Run(SettingsManagerBase settings_manager)
        {
            _debugLogStream.Write(LogLevelEnum.Info, $"{Name} run method Run");
            _settingsManager = settings_manager;
            // Reading the Lazy value creates the provider on the first Run, and it must be set
            // before LoadDbStorages, because DbProvider fetches its service from _valueProvider.
            _valueProvider = _lazyProvider.Value;
            LoadDbStorages();
           if (_valueProvider != null)
            _valueProvider.ProvidersUpdate+=OnProvidersUpdate;
        }

        /// <summary>
        /// The service is fetched again from the current provider here, and the table-change
        /// handler moves to it with the value.
        /// </summary>
        private void OnProvidersUpdate(object sender, EventArgs eventArgs)
        {
           DbProvider = _valueProvider.GetDbService<IDBSettings>();
          _debugLogStream.WriteToConsole(LogLevelEnum.Debug,"Update DbSettingsProvider of OnProvidersUpdate");
        }

		private void LoadDbStorages()
		{
			// Calls made before Run has supplied a manager do nothing.
			if (_settingsManager == null)
				return;
			var storages = DbProvider.LoadStorages();
            _settingsManager.D2RootNode.AddOrUpdate("D2DbStorages", storages);
        }

		private readonly object _lockDbSettings = new object();

        /// <summary>
        /// The getter uses a double-checked lock: the unlocked check is the fast path, and the
        /// repeated check inside the lock stops two threads from each fetching a service and
        /// attaching the handler twice. The setter detaches from the old instance before attaching
        /// to the new one, so a replaced service no longer triggers reloads, and a null value only
        /// detaches.
        /// </summary>
        private IDBSettings DbProvider
        {
            get
            {
                if (_dbSettings != null)
                    return _dbSettings;

                using (var l = new DbgLock(_lockDbSettings))
                {
                    if (_dbSettings != null)
                        return _dbSettings;
                    _dbSettings = _valueProvider.GetDbService<IDBSettings>();
                    _dbSettings.OnTableChanged += DbSettingsOnOnTableChanged;
                    return _dbSettings;
                }
            }

            set
            {
                using (var l = new DbgLock(_lockDbSettings))
                {
                    if (_dbSettings != null)
                    {
                        _dbSettings.OnTableChanged -= DbSettingsOnOnTableChanged;
                    }
                    _dbSettings = value;
                    if (_dbSettings != null)
                    {
                        _dbSettings.OnTableChanged += DbSettingsOnOnTableChanged;
                    }
                }
            }
        }

        private void DbSettingsOnOnTableChanged(object sender, EventArgs eventArgs)
        {
            // The old list is removed before reloading, so if LoadStorages throws, the node no
            // longer holds it.
            _settingsManager.D2RootNode.DeleteValue("D2DbStorages");
            LoadDbStorages();
            _settingsManager.D2RootNode.DeleteValue("D2Settings");
            SettingsUpdate?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SettingsUpdate;

		public void SaveSetting()
		{
		}

		/// <summary>
		/// Only the provider-update subscription is removed here; the table-change handler stays
		/// attached to the current service.
		/// </summary>
		public void Dispose()
		{
			if(_valueProvider!=null)
			_valueProvider.ProvidersUpdate-=OnProvidersUpdate;
		}
		#endregion
	}


}
