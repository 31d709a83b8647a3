/*
 * Common base for the wizard's view models. It checks the injected log, settings manager and media
 * system, opens a log stream under the contract name and derives the plugin identity from that
 * name.
 */
using System;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Prism;
using Contracts;

namespace Intercom.TestWizard.ViewModels
{
	public class D3ViewModelBase : NotificationObjectEx, IPlugin, IDisposable
	{
		protected readonly IDebugLog DebugLog;
		protected readonly IMediaSystem MediaSystem;
		protected readonly IDebugLogStream LogStream;

		protected D3ViewModelBase(IDebugLog debugLog, SettingsManager settingsManager, IMediaSystem mediaSystem,
			string ContractName)
		{
			if (settingsManager == null)
				throw new NullReferenceException("settingsManager не может быть равным NULL");

			if ((DebugLog = debugLog) == null)
				throw new NullReferenceException("debugLog не может быть равным NULL");

			if ((MediaSystem = mediaSystem) == null)
				throw new NullReferenceException("mediaSystem не может быть равным NULL");

			LogStream = debugLog.GetStream(ContractName);
			Name = ContractName;
			Title = ContractName;
			// A fresh GUID per instance keeps PluginID unique even when view models share a
			// contract name, for example "IntercomTestWizard." followed by the GUID.
			PluginID = string.Format("{0}.{1}", Name, Guid.NewGuid());
		}

		public string Name { get; private set; }
		public string Title { get; private set; }
		public string PluginID { get; set; }

		/// <summary>
		/// ExecuteCommand and Dispose do nothing here, and derived classes override them.
		/// </summary>
		public virtual void ExecuteCommand(string name, object param)
		{
		}

		#region IDisposable Members

		public virtual void Dispose() { }

		#endregion

	}
}
