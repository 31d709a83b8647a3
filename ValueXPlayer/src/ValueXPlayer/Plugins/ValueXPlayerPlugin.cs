/*
 * Hosts a set of ValueXPlayer objects as a managed factory: each is built from a
 * ValueXPlayerConfiguration, kept in a locked list in which configuration UIDs are unique, and
 * looked up or removed by that UID. OnCreate rebuilds one player from each persisted node in the
 * plugin-shared settings scope. SaveConfiguration runs at most once, on application shutdown or
 * OnShutdown, whichever comes first. It writes the live configurations back as numbered nodes and
 * disposes every player. One shared timer fires every player's subscription renewal, and each
 * player's state change is re-raised through ObjectChanged. TuneObject swaps a player's
 * configuration by deleting it and creating a new one.
 */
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
		/// <summary>
		/// Prefix for saved nodes. Nodes are written as prefix_0, prefix_1, and loading accepts any
		/// child whose name starts with it.
		/// </summary>
		const string _valueXPlayerNodeName = "ValueXPlayerPluginNode";
        #region Fields
		readonly ValueXPlayerHandler _valueXPlayerHandler = new ValueXPlayerHandler();
		/// <summary>
		/// Every access is wrapped in lock on this list, except the emptiness check in
		/// DeleteObject.
		/// </summary>
		private readonly List<ValueXPlayer> _valueXPlayerList = new List<ValueXPlayer>();
        private VCSerializer _vcSerializer;
        /// <summary>
        /// Set on the first SaveConfiguration call, so that later calls return at once.
        /// </summary>
        private bool _isSaved;
        /// <summary>
        /// Ticks at 90% of the subscription duration, so renewals fire before a full duration runs
        /// out. For example, 60000 becomes 54000 ms. Every live player's RenewSubsribeHadler is
        /// attached to Elapsed.
        /// </summary>
        private Timer _renewSubsribeTimer = new Timer(Constants.SubscribeDuration * 0.9);
		private IEnumerable<Type> _knownTypes;
        #endregion
		#region Constructor&Destructor
		public ValueXPlayerPlugin()
		{
		}
		protected override void OnCreate()
		{
			base.OnCreate();
			// The plugin manager may not expose lifetime events. In that case the failure is only
			// logged, and saving relies on OnShutdown alone.
			if (_iappLifeTimeEvents != null)
				_iappLifeTimeEvents.ApplicationShutdownBegins += SaveConfiguration;
			else
				FentetorException.AssertAndLog("SolrovanEnvironment.PluginManagerImpl can not implement interface IApplicationLifetimeEvents");

			LoadConfiguration();
		}
        protected override void OnShutdown()
        {
            // Outside listeners are dropped before the players are torn down, so disposal raises
            // nothing outward.
            ObjectChanged = null;
            FactoryChanged = null;
            SaveConfiguration();
            base.OnShutdown();
        }
        private IApplicationLifetimeEvents _iappLifeTimeEvents
        {
            get { return SolrovanEnvironment.PluginManagerImpl as IApplicationLifetimeEvents; }
        }
        /// <summary>
        /// Created on first use and reused by both load and save.
        /// </summary>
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
            // Settings are read from and written to the PluginShared scope. GetSettingsNode is
            // called again on each access, and the `as` cast yields null if the node is not
            // editable.
            get { return ((IPluginSitePersist)Site).GetSettingsNode(SettingsScope.PluginShared) as IValueContainerEditable; }
        }
        private void LoadConfiguration()
        {
            ValueXPlayerConfiguration VXP_configuration;
            foreach (IValueContainer child in _configurationContainer)
            {
                if (child.ContainerName.StartsWith(_valueXPlayerNodeName))
                {
                    // A node that fails to deserialize to a non-null configuration is skipped.
                    // Duplicate UIDs are rejected later, inside CreateObject.
                    VXP_configuration = vcSerializer.Deserialize<ValueXPlayerConfiguration>(child);
                    if (VXP_configuration != null)
                        CreateObject(VXP_configuration);
                }
            }
        }
		private void SaveConfiguration()
        {
            if (_isSaved)
                return;
            _isSaved = true;
           if (_iappLifeTimeEvents!=null)
            _iappLifeTimeEvents.ApplicationShutdownBegins -= SaveConfiguration;

            // The old nodes and values are wiped first, so each save replaces the stored set
            // completely.
            _configurationContainer.DeleteAllNodes();
            _configurationContainer.DeleteAllValues();
            ValueXPlayer[] VXPlayers=null;
            // The list is copied and emptied under the lock. After this, the factory reports no
            // objects, and the copy is worked on without the lock.
            lock(_valueXPlayerList)
            {
                VXPlayers = _valueXPlayerList.ToArray();
                _valueXPlayerList.Clear();
            }
            // The timer is stopped before the handlers are detached, so no renewal runs during
            // teardown.
            _renewSubsribeTimer.Stop();
            foreach (ValueXPlayer VXP in VXPlayers)
            {
                _renewSubsribeTimer.Elapsed -= VXP.RenewSubsribeHadler;
                VXP._eventServerConnection.Disconnect();
            }
                
			for (int i = 0; i < VXPlayers.Length; i++)
			{
				// The index in the node name comes from the array position. With three players,
				// the nodes are named ValueXPlayerPluginNode_0 to _2.
				var child = _configurationContainer.CreateNode(String.Format("{0}_{1}", _valueXPlayerNodeName, i), String.Empty);
                vcSerializer.Serialize(VXPlayers[i]._valueXPlayerConfiguration, child);
			}
			foreach (ValueXPlayer _valueXPlayer in VXPlayers)
            {
                // Disposal is forced to be synchronous, so it finishes before shutdown continues.
                _valueXPlayer.DisposeAsync = false;
				_valueXPlayer.Dispose();
            }
        }
		#endregion
		#region Methods
		public string CreateObject(ValueXPlayerConfiguration settings)
        {
			string valueXPlayerUID = null;
			if (settings == null)
				return valueXPlayerUID;

			// The player is constructed before the duplicate check. A rejected duplicate leaves
			// this instance unlisted.
			var valueXPlayer = new ValueXPlayer(settings, _valueXPlayerHandler);
			lock (_valueXPlayerList)
			{
				// Keeps UIDs unique, so that the SingleOrDefault lookups elsewhere find at most
				// one match.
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
            // Subscribes once right away rather than waiting up to one timer interval for the
            // first tick.
            valueXPlayer.RenewSubsribeHadler(this, null);
            if (!_renewSubsribeTimer.Enabled)
               _renewSubsribeTimer.Start();
			return valueXPlayerUID;
        }
		public IEnumerable<string> GetObjectIds()
		{
			// A copy is returned, so callers can enumerate it after the lock is released.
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
				// Found players are removed under the lock. An unknown uid logs an assertion and
				// returns false without touching the timer.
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
            // The shared timer is stopped once the last player is gone, and CreateObject restarts
            // it.
            if (!_valueXPlayerList.Any())
                _renewSubsribeTimer.Stop();
			valueXPlayer.Dispose();
			return isDelete;
        }
		/// <summary>
		/// The endpoint is replaced by one of the new settings, as the players window edits one.
		/// </summary>
		public bool TuneObject(string uid, ValueXPlayerConfiguration settings)
		{
			// Short-circuits in order: null settings returns false and deletes nothing. A failed
			// delete skips creation. A create that returns null, for example because its UID is
			// already in use, returns false after the old player is already gone. The new
			// settings' UID need not equal uid.
			return settings != null && DeleteObject(uid) && CreateObject(settings) != null;
		}
		#endregion
		#region IManagedFactory
		public string UID { get { return Constants.FactoryUID; } }
		#endregion
		#region IKnownTypeSource
		public IEnumerable<Type> KnownTypes
		{
			// Built on first access as a one-element array holding only ValueXPlayerConfiguration.
			get { return _knownTypes ?? (_knownTypes = new Type[] { typeof(ValueXPlayerConfiguration) }); }
		}
		#endregion
		#region IManagedFactoryAdv
		public ValueXPlayerState GetObjState(string uid)
		{
            ValueXPlayer valueXPlayer = null;
			lock (_valueXPlayerList)
				valueXPlayer = _valueXPlayerList.SingleOrDefault(o => { return o._valueXPlayerConfiguration.UID == uid; });
			ValueXPlayerState XPlayerState = null;
			// Returns null for an unknown uid.
			if (valueXPlayer != null)
				XPlayerState = valueXPlayer.XPlayerState;
			return XPlayerState;
		}
		public string FactoryState { get { return String.Empty; } }
		/// <summary>
		/// This factory has no settings of its own: the getter returns empty, and assigned values
		/// are discarded.
		/// </summary>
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
			// Forwards a player's state change with its UID, and does nothing when no listener is
			// attached.
			if (ObjectChanged != null)
				ObjectChanged(uid, state);
		}
		public event Action<string> FactoryChanged;
		#endregion
	}
}
