/*
 * Hosts a single LORVIROService instance over WCF net.tcp and rebuilds the host whenever new
 * settings are assigned. Setting Settings to a new non-null object calls Run, which stops the
 * current host and creates a service from the database API, the settings' Items and the injected
 * managers. That service is exposed at the settings' URI and then started. The control is exported
 * through MEF as a root-level service.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using Configurator;
using Contracts;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.LORVIRO.Base;
using TORBEVIA.LORVIRO.Base.Interfaces;
using TORBEVIA.Schedule.Types;
using D3Services.Services;

namespace D3Services.Services
{
	internal class LORVIROServiceHost : ServiceHost
	{
		public LORVIROServiceHost(Type type, params Uri[] baseAddresses) : base(type, baseAddresses)
		{ }

		/// <summary>
		/// Hosts the given object itself instead of letting WCF construct the service type.
		/// </summary>
		public LORVIROServiceHost(IRASService sigletonInstance, params Uri[] baseAddresses) : base(sigletonInstance, baseAddresses)
		{ }
	}
	
	[Export(typeof(IRootLevelService))]
	[CreatureExportMetadata(typeof(LORVIROServiceHostControl), typeof(LORVIROServiceSettings), "LORVIROService")]
	
	[LicenceAttribute("Services.LORVIROService")]
	public class LORVIROServiceHostControl : ServiceHostControlBase, IRootLevelService, ICreature
	{
		public const string Key = "LORVIROServiceHostControl";
		IMdbProvider MdbProvider;
		SettingsManager _SettingsManager;
		IMediaScheduleManager _ScheduleManager;
		IScheduleTypesFactory _ScheduleTypesFactory;
		IMediaSystem _MediaSystem;
		LORVIROServiceSettings settings;

		[ImportingConstructor]
		public LORVIROServiceHostControl(IDebugLog debugLog, IMdbProvider mdbProvider, SettingsManager settings_manager,
			IMediaScheduleManager scheduleManager, IScheduleTypesFactory scheduleTypesFactory,
			IMediaSystem mediaSystem)
			: base(debugLog)
		{
			// Each field is assigned and then tested in order, so a null argument leaves every
			// later field unassigned before the throw.
			if( (MdbProvider = mdbProvider) == null || 
				(_SettingsManager = settings_manager) == null ||
				(_MediaSystem = mediaSystem) == null ||
				(_ScheduleManager = scheduleManager) == null ||
				(_ScheduleTypesFactory = scheduleTypesFactory) == null ) {
				throw new ArgumentNullException();
			}
		}

		public ICreatureSettings Settings
		{
			get
			{
				return settings;
			}
			set
			{
				// Reassigning the same object does not restart the host, and assigning null keeps
				// any running host.
				if (settings == value)
					return;
				// Throws InvalidCastException for any other ICreatureSettings type.
				settings = (LORVIROServiceSettings)value;
				if (settings == null)
					return;
				Run();
			}
		}

		void Run()
		{
			// The existing Host is stopped before Host is replaced, so the old listener is not
			// left running.
			Stop();
			var channels = MdbProvider.GetDbService<IDBApi>();
			Host = new LORVIROServiceHost(
				new LORVIROService(_debugLogStream.Parent, channels, settings.Items, _SettingsManager,
					_ScheduleManager, _ScheduleTypesFactory, _MediaSystem),
				new Uri(settings.ServiceSettings.UriString));

			// Unsecured, with no reliable session; a channel idle for one hour is closed.
			var tcpBinding = new NetTcpBinding(SecurityMode.None, false)
			                 {
				                 ReceiveTimeout = new TimeSpan(1, 0, 0)
			                 };
			// The address is relative to the settings' URI, which is the host's base address.
			Host.AddServiceEndpoint(typeof (IRASService), tcpBinding, "LORVIROService");
			Start();
		}
	}

	[DataContract(Namespace="http://broadcast.example")]
	public class LORVIROServiceSettings : CreatureSettingsBase
	{
		[DataMember]
		public ConcurrentDictionary<string, LORVIROSettingItem> Items = new ConcurrentDictionary<string, LORVIROSettingItem>();

		public LORVIROServiceSettings(int port, string host) : base(port, host)
		{

		}
	}
}
