/*
 * Coordinates a set of settings providers. The constructor keeps only providers whose names appear
 * in a fixed order list, picked by whether the process looks like a web worker, and sorts them
 * into that order. Run, Save and Dispose then walk the providers in that order under DbgLock on
 * the list. SaveLazy delays and merges saves through a one-shot timer, and GetOrCreateValue adds a
 * missing value to D3RootNode and saves at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TORBEVIA.Diagnostics;


namespace TORBEVIA.Core
{
	public class SettingsManagerBase : IDisposable
	{
		/// <summary>
		/// Priority order for ordinary processes; for web workers the list below replaces it,
		/// except inside unit tests.
		/// </summary>
		private static readonly string[] SettingsProvidersOrder = { "XMLSettings", "ShParSettings", "RemoteDatSettings", "DbSettings" };
		private static readonly string[] SettingsProvidersWebOrder = { "XMLSettings", "ServiceSettings" };
		private bool _isRunning;
		protected readonly IDebugLogStream DebugLogStream;
		private readonly List<ISettingsProvider> _settingsProviders;
		private readonly Timer _saveLazyTimer;
		private bool _isDisposed;

		public SettingsManagerBase(IDebugLog debug_log, IEnumerable<ISettingsProvider> providers_set)
		{
			if (debug_log == null) throw new ArgumentNullException();
			DebugLogStream = debug_log.GetStream(GetType().Name);
			var module_file_name = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
			var uriBuilder = new UriBuilder(module_file_name);
			var module_path = Uri.UnescapeDataString(uriBuilder.Path);
			DebugLogStream.Write(LogLevelEnum.Debug, module_path);
			// A module file name starting with "w3" marks the process as a web worker.
			var is_web = System.IO.Path.GetFileName(module_path).StartsWith("w3");
			DebugLogStream.Write(LogLevelEnum.Debug, "is web " + is_web);
			string[] settings_providers_order;
			if (!UnitTestDetector.IsInUnitTest)
				settings_providers_order = is_web ? SettingsProvidersWebOrder : SettingsProvidersOrder;
			else
				settings_providers_order = SettingsProvidersOrder;
			// Drops providers whose Name is not in the chosen list; the filter runs when the list
			// below is built from it.
			providers_set = providers_set.Where(x => settings_providers_order.Any(y => y.Equals(x.Name)));
			D2RootNode = new SettingsContainer("D2Settings", "Общие настройки D2", SettingsContainerOptions.Create);
			_settingsProviders = new List<ISettingsProvider>(providers_set);


			// Walking the order backwards and moving each found provider to the front leaves the
			// list in the order-array sequence. Example: providers [Db, XML]. Db is already first
			// (idx 0) and is skipped, RemoteDat and ShPar are missing (-1), and XML at idx 1 moves
			// to the front, giving [XML, Db].
			for (var i = settings_providers_order.Length - 1; i >= 0; i--)
			{
				var srv_name = settings_providers_order[i];
				var idx = _settingsProviders.FindIndex(o => o.Name == srv_name);
				if (idx <= 0)
					continue;
				var srv = _settingsProviders[idx];
				_settingsProviders.RemoveAt(idx);
				_settingsProviders.Insert(0, srv);
			}

			// Created without a due time, so it fires only after SaveLazy calls Change.
			_saveLazyTimer = new Timer(SaveLazyTimerCallBack);
		}

		public void Run()
		{
			// Providers are started at most once per instance.
			if (_isRunning)
				return;
			_isRunning = true;
			using (var lck = new DbgLock(_settingsProviders))
				_settingsProviders.ForEach(RunProvider);
		}

		private void RunProvider(ISettingsProvider p)
		{
			p.Run(this);
		}

		public void Save()
		{
			using (var lck = new DbgLock(_settingsProviders))
				_settingsProviders.ForEach(SaveProvider);
		}

		private void SaveProvider(ISettingsProvider p)
		{
			p.SaveSetting();
		}

		public void SaveLazy()
		{
			// Each call restarts one 3-second countdown with no repeat, so a burst of calls ends
			// in a single Save about 3 s after the last call.
			_saveLazyTimer.Change(3*1000, Timeout.Infinite);
		}

		private void SaveLazyTimerCallBack(object state)
		{
			Save();
		}

		/// <summary>
		/// The handler is attached to each provider separately, so an update from any one provider
		/// invokes it.
		/// </summary>
		public event EventHandler SettingsUpdate
		{
			add
			{
				foreach (var provider in _settingsProviders)
				{
					provider.SettingsUpdate += value;
				}
			}
			remove
			{
				foreach (var provider in _settingsProviders)
				{
					provider.SettingsUpdate -= value;
				}
			}
		}

		public ISettingsContainer GetContainer(string xpath, string localized_name = null)
		{
			return (ISettingsContainer)D3RootNode.GetOrAddContainerByXPath(xpath);
		}

		public ISettingsContainer D3RootNode { get; set; }

		public ISettingsContainer D2RootNode { get; private set; }

		protected T GetOrCreateValue<T>(string name, string localized_name, Func<T> create_method) where T : class
		{
			var v = D3RootNode.GetValue<T>(name);
			if (v != null) return v;
			// The unlocked read serves the usual case; the second read under the lock stops two
			// threads from both creating and adding the same value.
			lock (D3RootNode)
			{
				v = D3RootNode.GetValue<T>(name);
				if (v != null) return v;
				v = create_method();
				DebugLogStream.Write(LogLevelEnum.Debug, String.Format("Create {0} {1}", name, localized_name));
				D3RootNode.AddSettingsValue(name, localized_name, v, SettingsScopes.Global);
				// Saves at once rather than through SaveLazy.
				Save();
			}
			return v;
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void DisposeProvider(ISettingsProvider p)
		{
			p.Dispose();
		}

		private void Dispose(bool disposing)
		{
			if (_isDisposed)
				return;
			_isDisposed = true;
			if (disposing)
			{
				// The timer is disposed first to cancel a pending lazy save; the providers are
				// then saved and disposed directly.
				_saveLazyTimer.Dispose();
				using (var lck = new DbgLock(_settingsProviders))
				{
					_settingsProviders.ForEach(SaveProvider);
					_settingsProviders.ForEach(DisposeProvider);
				}
			}
		}

		~SettingsManagerBase()
		{
			// The finalizer path leaves the timer and providers alone and only marks the instance
			// disposed.
			Dispose(false);
		}
	}
}
