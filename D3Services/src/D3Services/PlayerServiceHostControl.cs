/*
 * Hosts a player over WCF: the abstract base wraps the subclass's IPlayer in a PlayerService and
 * exposes it on a NetTcp endpoint. Assigning a non-null Settings calls the subclass's Run. Run
 * builds the concrete player and then calls RunPlayerService. One subclass builds a PlayerImpl
 * from imported media, schedule and meter services. The other builds an XIPlayer, fills its
 * imports from the application container and starts it with an event address and a schedule id.
 * Dispose releases the player and the settings object when either implements IDisposable.
 */
using System;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.ServiceModel.Description;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

using Configurator;
using TORBEVIA.Core;
using D3Services.Base;
using TORBEVIA.Schedule.Types;
using PlayerContract;
using TORBEVIA.Media;
using D3Services.Services;
using D2XPlayer;

namespace D3Services
{
	public abstract class BasePlayerServiceHostControl : ServiceHostControlBase, IRootLevelService
	{
		private SettingsManager _SettingsManager;
		protected ICreatureSettings _Settings;
		
		protected abstract IPlayer Player { get; }
		
		public BasePlayerServiceHostControl(IDebugLog debugLog, SettingsManager manager):base(debugLog)
		{
			_SettingsManager = manager;
		}
		
		protected void RunPlayerService(ServiceConnectionsSettings settings)
		{
			// Stop runs before a new Host is assigned, so a repeated Run never builds the new host
			// while the previous one is running.
			Stop();
			IPlayer player = Player;
			
			Host = new PlayerServiceHost(
			new PlayerService(player, _debugLogStream.Parent, _SettingsManager),
			new Uri(settings.UriString)
			);
				
			// The binding has no transport or message security, and reliable sessions are off.
			NetTcpBinding binding = new NetTcpBinding(SecurityMode.None, false);
			// new TimeSpan(1, 0, 0) is one hour of allowed idle time on a connection.
			binding.ReceiveTimeout = new TimeSpan(1, 0, 0);
			binding.MaxReceivedMessageSize = 2000000000;
			binding.MaxBufferSize = 2000000000;
			// The chained assignment gives all five reader quotas the same limit of 2000000000.
			binding.ReaderQuotas.MaxArrayLength =
			binding.ReaderQuotas.MaxDepth =
			binding.ReaderQuotas.MaxNameTableCharCount =
			binding.ReaderQuotas.MaxBytesPerRead =
			binding.ReaderQuotas.MaxStringContentLength = 2000000000;
			binding.MaxBufferPoolSize = 2000000000;
			
			// settings.Subname is the endpoint address relative to the base URI, for example
			// "PlayerService" when Run filled in the default.
			var serviceEndPoint = Host.AddServiceEndpoint(typeof(IPlayerService), binding,
			                                              settings.Subname);
			          
			            
			foreach (OperationDescription op in serviceEndPoint.Contract.Operations)
			{
				// Clearing first leaves every operation with exactly these three known types.
				op.KnownTypes.Clear();
				op.KnownTypes.Add(typeof(PlayerContentIntervalDifImpl));
				op.KnownTypes.Add(typeof(MediaScheduleInfo));
				op.KnownTypes.Add(typeof(TORBEVIA.ScheduleManager.Editor.EditOperationBase));
			}
			Start();
		}
		
		public override void Dispose()
		{
			if (_isDisposed)
				return;
			
			// The as cast yields null for a player without IDisposable, and that player is then
			// skipped.
			IDisposable disp = Player as IDisposable;
			
			if (disp != null)
				disp.Dispose();
			disp = _Settings as IDisposable;
			
			if (disp != null)
				disp.Dispose();
			
			_Settings = null;
			base.Dispose();
		}
		
		#region ICreature
		
		public ICreatureSettings Settings
		{
			set
			{
				_Settings = value;
				// Assigning null only clears the stored settings and does not call Run.
				if (_Settings != null)
					Run();
			}
			get
			{
				return _Settings;
			}
		}
		
		protected abstract void Run();
		
		#endregion
	}
		
	
	[Export(typeof(IRootLevelService))]
	[CreatureExportMetadata(typeof(PlayerServiceHostControl), typeof(PlayerServiceSettings), "Y-Player")]
	[Licence("Services.D3.Player")]
	public class PlayerServiceHostControl : BasePlayerServiceHostControl
	{
		public const string SERVICE = "PlayerService";
		public const string Key = "PlayerServiceHostControl";
		private PlayerImpl _Player;
		private SettingsManager settingsManager;
		private IDebugLog _DebugLog;
		
		
		[Import]
		private IMediaSystem _MediaSystem;
		
		[Import]
		private IAudioMeterManager _AudioMeterManager;
		
		[Import]
		private IMediaScheduleManager _ScheduleManager;
		
		protected override IPlayer Player
		{
			get
			{
				return _Player;
			}
		}
		
		[ImportingConstructor]
		public PlayerServiceHostControl(IDebugLog debugLog, SettingsManager setManager)
			:base(debugLog, setManager)
		{
			settingsManager = setManager;
			_DebugLog = debugLog;
		}
		
		protected override void Run()
		{
			// A settings object of any other type makes this cast throw InvalidCastException.
			PlayerServiceSettings settings = (PlayerServiceSettings)_Settings;
			// An empty or null Subname is replaced with SERVICE, and the change is written into
			// the settings object.
			if (String.IsNullOrEmpty(settings.ServiceSettings.Subname))
				settings.ServiceSettings.Subname = SERVICE;
			// Reads the [Import] fields, which MEF sets after the importing constructor returns.
			_Player = new PlayerContract.PlayerImpl(_MediaSystem, _ScheduleManager, _DebugLog, _AudioMeterManager, settingsManager);
			RunPlayerService(settings.ServiceSettings);
		}
	}
	
	#region XPlayer
	[DataContract(Name="XPlayerServiceSettings", Namespace = "http://broadcast.example")]
	public class XPlayerServiceSettings : ICreatureSettings
	{
		[DataMember]
		public ServiceConnectionsSettings ServiceSettings { get; set; }
		
		[DataMember]
		public string PlayerName { get; set; }
		
		/// <summary>
		/// A public field rather than a property, but DataMember still includes it in
		/// serialization.
		/// </summary>
		[DataMember]
		public string ScheduleId;
		
		[DataMember]
		public string XPlayerEvtAddress;
    }
	
	[Licence("Services.D2.XPlayer")]
	[Export(typeof(IRootLevelService))]
	[CreatureExportMetadata(typeof(XPlayerServiceHostControl), typeof(XPlayerServiceSettings), "XPlayer proxy")]
	public class XPlayerServiceHostControl : BasePlayerServiceHostControl
	{
		[Import]
		private CompositionContainer AppContainer;
		
		private XIPlayer _Player;
		
		private SettingsManager settingsManager;
		
		private IDebugLog _DebugLog;
		
		protected override IPlayer Player
		{
			get
			{
				return _Player;
			}
		}

		[ImportingConstructor]
		public XPlayerServiceHostControl(IDebugLog debugLog, SettingsManager setManager)
			:base(debugLog, setManager)
		{
			settingsManager = setManager;
			_DebugLog = debugLog;
		}
		
		protected override void Run()
		{
			XPlayerServiceSettings settings = (XPlayerServiceSettings)_Settings;
			if (String.IsNullOrEmpty(settings.ServiceSettings.Subname))
				settings.ServiceSettings.Subname = "PlayerService";
			_Player = new XIPlayer();
			// Fills the new XIPlayer's imports from the application container before its Run uses
			// them.
			AttributedModelServices.SatisfyImportsOnce(AppContainer, _Player);
			// The player is started before its service is hosted.
			_Player.Run(settings.XPlayerEvtAddress,settings.ScheduleId);
			RunPlayerService(settings.ServiceSettings);
		}
	}
	#endregion
}
