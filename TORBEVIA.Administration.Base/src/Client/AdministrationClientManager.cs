/*
 * Lazily creates one shared D3AdministrationClient for the default administration service URL and
 * hands it out as IAdministration. The constructor reads the URL once from settings. If the URL is
 * empty it logs a fatal entry but still finishes constructing. GetAdministrationClient builds the
 * client under _mutex with a double null check, so concurrent first callers end up with a single
 * instance. Dispose only sets a flag.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;

using NetHelpers;
using TORBEVIA.Core;

namespace TORBEVIA.Administration.Base.Client
	{
	[Export(typeof(AdministrationClientManager))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class AdministrationClientManager : IDisposable
		{
		readonly IDebugLogStream _debugStream;
		readonly string _serviceUrl;

		/// <summary>
		/// Volatile so that the unlocked null check in GetAdministrationClient sees the reference
		/// published under the lock.
		/// </summary>
		volatile D3AdministrationClient _administrationClient;
		bool _isDisposed;
		readonly object _mutex = new object();

		[ImportingConstructor]
		public AdministrationClientManager(IDebugLog debug_log, SettingsManager manager)
			{
            _debugStream = debug_log.GetStream(GetType().Name);
			_serviceUrl = manager.Services.GetDefaultServiceUrl("AdministrationServiceHostControl");
            if (string.IsNullOrEmpty(_serviceUrl))
                _debugStream.Write(LogLevelEnum.Fatal, "Administration Service url is empty!");
			}

		public TORBEVIA.Administration.Base.Interfaces.IAdministration GetAdministrationClient(bool with_wait = true)
			{
			if (_administrationClient == null)
				{
				using (DbgLock l = new DbgLock(_mutex))
					{
					// Checked again inside the lock because another thread may have created the
					// client while this one was waiting.
					if (_administrationClient == null)
						{
						D3AdministrationClient client = new D3AdministrationClient(_debugStream.Parent);
						client.Init(client, _serviceUrl);
						// Published only after Init, so other threads never receive an
						// uninitialised client.
						_administrationClient = client;
						}
					}
				}

			// When with_wait is false, the client is returned even if IsConnectedLock is false.
			if (with_wait && !_administrationClient.IsConnectedLock)
				throw new ServiceActivationException();

			return _administrationClient;
			}

		public void Dispose()
			{
			if (_isDisposed)
				{
				return;
				}

			_isDisposed = true;
			}
		}
	}
