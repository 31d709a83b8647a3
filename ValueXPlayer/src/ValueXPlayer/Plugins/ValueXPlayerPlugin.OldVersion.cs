using D3API.Common.Plugin;
using Solrovan;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.ComponentModel;
using System.Timers;

using Timer = System.Timers.Timer;

namespace ValueXPlayer.Plugins
{
	[ResourceImageAttribute("iconmonstr_video_play_4_icon_32", typeof(Properties.Resources)),
	Browsable(true),
	LocalizedCategory("txt_Category_Value_Server", typeof(D3API.Common.Properties.Resources)),
	LocalizedHelpURI("HelpUri", typeof(Properties.Resources)),
	LocalizedDescription("Description", typeof(Properties.Resources)),
	DependsFrom(typeof(PlayerInfoSource)),
	NetHelpers.Localized.LocalizedDisplayName("Title", typeof(Properties.Resources)), Extender("FactoryFarm")]
	public partial class ValueXPlayerPlugin : BasePlugin, IManagedFactoryAdv<ValueXPlayerConfiguration, ValueXPlayerState, string, string>
	{
		const string _valueXPlayerNodeName = "ValueXPlayerPluginNode";
        #region Fields
		readonly ValueXPlayerHandler _valueXPlayerHandler = new ValueXPlayerHandler();
		private readonly List<ValueXPlayer> _valueXPlayerList = new List<ValueXPlayer>();
        private VCSerializer _vcSerializer;
        private bool _isSaved;
        /// <summary>
        /// The interval is 90% of the subscription duration so renewal happens before expiry; for
        /// example, 60000 ms gives 54000 ms.
        /// </summary>
        private Timer _renewSubsribeTimer = new Timer(Constants.SubscribeDuration * 0.9);
		private IEnumerable<Type> _knownTypes;
        #endregion
		#region Constructor&Destructor
		public ValueXPlayerPlugin()
		{
		}
		/// <summary>
		/// Saving is registered before loading; without lifetime events, OnShutdown still triggers
		/// the save.
		/// </summary>
		protected override void OnCreate()
		{
			base.OnCreate();
			if (_iappLifeTimeEvents != null)
				_iappLifeTimeEvents.ApplicationShutdownBegins += SaveConfiguration;
			else
				FentetorException.AssertAndLog("SolrovanEnvironment.PluginManagerImpl can not implement interface IApplicationLifetimeEvents");

			LoadConfiguration();
		}
        protected override void OnShutdown()
        {
            // Listeners are cleared before saving so endpoint disposal raises no external events.
            ObjectChanged = null;
            FactoryChanged = null;
            SaveConfiguration();
            base.OnShutdown();
        }
        private IApplicationLifetimeEvents _iappLifeTimeEvents
        {
            get { return SolrovanEnvironment.PluginManagerImpl as IApplicationLifetimeEvents; }
        }
        private VCSerializer vcSerializer
        {
            get
            {
                if (_vcSerializer == null)
                    _vcSerializer = new VCSerializer();
                return _vcSerializer;
            }
        }
        private IValueContainerEditable _configurationContainer
        {
            get { return ((IPluginSitePersist)Site).GetSettingsNode(SettingsScope.Application) as IValueContainerEditable; }
        }
        private void LoadConfiguration()
        {
            ValueXPlayerConfiguration VXP_configuration;
            // Only nodes with the prefix are read, and a null deserialization result is skipped.
            foreach (IValueContainer child in _configurationContainer)
            {
                if (child.ContainerName.StartsWith(_valueXPlayerNodeName))
                {
                    VXP_configuration = vcSerializer.Deserialize<ValueXPlayerConfiguration>(child);
                    if (VXP_configuration != null)
                        CreateObject(VXP_configuration);
                }
            }
        }
		private void SaveConfiguration()
        {
            // Both the ApplicationShutdownBegins handler and OnShutdown call this, so the flag
            // keeps the second call from erasing what the first saved.
            if (_isSaved)
                return;
            _isSaved = true;
           if (_iappLifeTimeEvents!=null)
            _iappLifeTimeEvents.ApplicationShutdownBegins -= SaveConfiguration;

            // Existing nodes are cleared first so endpoints deleted in this session are not
            // restored at the next start.
            _configurationContainer.DeleteAllNodes();
            _configurationContainer.DeleteAllValues();
            ValueXPlayer[] VXPlayers=null;
            lock(_valueXPlayerList)
            {
                // The snapshot is taken and the list cleared under the lock; the remaining work
                // runs outside it on the copy.
                VXPlayers = _valueXPlayerList.ToArray();
                _valueXPlayerList.Clear();
            }
            // The timer is stopped and handlers removed before disconnecting, so no renewal
            // reaches a closed connection.
            _renewSubsribeTimer.Stop();
            foreach (ValueXPlayer VXP in VXPlayers)
            {
                _renewSubsribeTimer.Elapsed -= VXP.RenewSubsribeHadler;
                VXP._eventServerConnection.Disconnect();
            }
                
			for (int i = 0; i < VXPlayers.Length; i++)
			{
				// Names are numbered from zero on each save; loading matches only the prefix, so
				// the suffix carries no identity.
				var child = _configurationContainer.CreateNode(String.Format("{0}_{1}", _valueXPlayerNodeName, i), String.Empty);
                vcSerializer.Serialize(VXPlayers[i]._valueXPlayerConfiguration, child);
			}
			foreach (ValueXPlayer _valueXPlayer in VXPlayers)
            {
                // Disposal is forced synchronous so it finishes before shutdown continues.
                _valueXPlayer.DisposeAsync = false;
				_valueXPlayer.Dispose();
            }
        }
		#endregion
		#region Methods
		/// <summary>
		/// Returns null for null settings or a duplicate UID; otherwise returns the registered UID.
		/// </summary>
		public string CreateObject(ValueXPlayerConfiguration settings)
        {
			string valueXPlayerUID = null;
			if (settings == null)
				return valueXPlayerUID;

			var valueXPlayer = new ValueXPlayer(settings, _valueXPlayerHandler);
			lock (_valueXPlayerList)
			{
				// UIDs must stay unique, because the lookups use SingleOrDefault, which throws on
				// duplicates.
				if (_valueXPlayerList.Any(o => { return o._valueXPlayerConfiguration.UID == settings.UID; }))
                {
                    FentetorException.AssertAndLog("This ValueXPlayerConfiguration is already exist");
					return valueXPlayerUID;
                }
				_valueXPlayerList.Add(valueXPlayer);
			}
			valueXPlayerUID = settings.UID;
			valueXPlayer.XPlayerStateChanged += RaiseObjectChanged;
            _renewSubsribeTimer.Elapsed += valueXPlayer.RenewSubsribeHadler;
            // The first subscription happens immediately rather than at the first timer tick.
            valueXPlayer.RenewSubsribeHadler(this, null);
            if (!_renewSubsribeTimer.Enabled)
               _renewSubsribeTimer.Start();
			return valueXPlayerUID;
        }
		public IEnumerable<string> GetObjectIds()
		{
			lock (_valueXPlayerList)
				return _valueXPlayerList.Select(o => o._valueXPlayerConfiguration.UID).ToArray();
		}
		public ValueXPlayerConfiguration GetSettings(string uid)
		{
			ValueXPlayer valueXPlayer;
			lock (_valueXPlayerList)
				valueXPlayer = _valueXPlayerList.SingleOrDefault(o => { return o._valueXPlayerConfiguration.UID == uid; });
			return valueXPlayer != null ? valueXPlayer._valueXPlayerConfiguration : null;
		}
		public bool DeleteObject(string uid)
		{
			var isDelete = false;
			ValueXPlayer valueXPlayer;
			lock (_valueXPlayerList)
			{
				// An unknown UID is logged and returns false, leaving the timer unchanged.
				if((valueXPlayer = _valueXPlayerList.SingleOrDefault(o => { return o._valueXPlayerConfiguration.UID == uid; }))!=null)
                {
                    isDelete = true;
					_valueXPlayerList.Remove(valueXPlayer);
                }
				else
				{
                    FentetorException.AssertAndLog("Can not find ValueXPlayer Element by uid");
					return isDelete; 
				}

			}

			valueXPlayer.XPlayerStateChanged -= RaiseObjectChanged;
            _renewSubsribeTimer.Elapsed -= valueXPlayer.RenewSubsribeHadler;
            // Stops renewal when no endpoints remain; the next CreateObject restarts it.
            if (!_valueXPlayerList.Any())
                _renewSubsribeTimer.Stop();
			valueXPlayer.Dispose();
			return isDelete;
        }
		#endregion
		#region IManagedFactory
		public string UID { get { return Constants.FactoryUID; } }
		#endregion
		#region IKnownTypeSource
		public IEnumerable<Type> KnownTypes
		{
			get { return _knownTypes ?? (_knownTypes = new Type[] { typeof(ValueXPlayerConfiguration) }); }
		}
		#endregion
		#region IManagedFactoryAdv
		/// <summary>
		/// Returns null if the UID is not found.
		/// </summary>
		public ValueXPlayerState GetObjState(string uid)
		{
            ValueXPlayer valueXPlayer = null;
			lock (_valueXPlayerList)
				valueXPlayer = _valueXPlayerList.SingleOrDefault(o => { return o._valueXPlayerConfiguration.UID == uid; });
			ValueXPlayerState XPlayerState = null;
			if (valueXPlayer != null)
				XPlayerState = valueXPlayer.XPlayerState;
			return XPlayerState;
		}
		public string FactoryState { get { return String.Empty; } }
		public string FactorySettings
		{
			get { return String.Empty; }
			set { }
		}
		#endregion
		#region Invokes&Events
		public event Action<string, ValueXPlayerState> ObjectChanged;
		private void RaiseObjectChanged(string uid, ValueXPlayerState state)
		{
			if (ObjectChanged != null)
				ObjectChanged(uid, state);
		}
		public event Action<string> FactoryChanged;
		#endregion
	}
	public enum XPlayerItemState { Loaded, Playing }
}
