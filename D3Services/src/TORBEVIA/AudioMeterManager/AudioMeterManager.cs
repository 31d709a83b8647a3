/*
 * Keeps one registry of audio meter providers and reports each addition or removal through
 * ListChanged. Local providers are registered directly; others are mirrored from remote meter
 * services. Each remote endpoint gets a RemoteMeterManager stored under its lowercased address.
 * When that manager connects, its providers are registered here, and when it disconnects or is
 * removed, they are removed again. Both collections are guarded by DbgLock on the collection
 * itself, and events and logging run after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.AudioMeterManager
{
    /// <summary>
    /// Shared creation means the composition container hands every importer the same registry
    /// instance.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IAudioMeterManager))]
    public class AudioMeterManager : IAudioMeterManager
    {
        [ImportingConstructor]
        public AudioMeterManager(IDebugLog dbgLog)
        {
            if (dbgLog == null)
                throw new ArgumentNullException();

            _debugLogStream = dbgLog.GetStream(GetType().Name);
            _debugLogStream.Write(LogLevelEnum.Info, string.Empty, "Created");
        }

        #region IAudioMeterManager members

        private const string _registerMeterProp = "RegisterMeter";
        private const string _removeMeterProp = "RemoveMeter";

        // Debug stream
        private IDebugLogStream _debugLogStream;

        // Local meters list
        private List<IAudioMeterProvider> _metersList = new List<IAudioMeterProvider>();

        // Remote managers
        private Dictionary<string, RemoteMeterManager> _remoteDict = new Dictionary<string, RemoteMeterManager>();

        public IAudioMeterProvider CreateProvider(IAudioMeterNode node, string id, string name)
        {
            return new LocalMeterProvider(node, id, name, string.Empty);
        }

        public void RegisterMeter(IAudioMeterProvider provider)
        {
            if (provider == null)
                throw new ArgumentNullException();

            _debugLogStream.Write(LogLevelEnum.Info, string.Format("IAudioMeterProvider: {0}", provider), _registerMeterProp);

            bool exist;

            using (new DbgLock(_metersList))
            {
                // Ids are compared ignoring case under the current culture, so "Mic1" and "MIC1"
                // count as the same meter. The second one is rejected with an error log and no
                // event.
                exist = _metersList.Any(o => string.Equals(o.Id, provider.Id, StringComparison.CurrentCultureIgnoreCase));
                if (!exist)
                    _metersList.Add(provider);
            }

            // The event is raised after the lock is released, so handlers never run while the list
            // is locked. False in MeterListDif marks an addition.
            if (exist)
                _debugLogStream.Write(LogLevelEnum.Error, "IAudioMeterProvider with same ID already exists", _registerMeterProp);
            else
                OnListChanged(new MeterListDif(provider, false));
        }

        public void RemoveMeter(string ID)
        {
            if (string.IsNullOrEmpty(ID))
                throw new ArgumentNullException();

            _debugLogStream.Write(LogLevelEnum.Info, string.Format("ID = {0}", ID), _removeMeterProp);

            IAudioMeterProvider remProvider;

            using (new DbgLock(_metersList))
            {
                remProvider = _metersList.FirstOrDefault(o => string.Equals(ID, o.Id, StringComparison.CurrentCultureIgnoreCase));
                if (remProvider != null)
                    _metersList.Remove(remProvider);
            }

            if (remProvider == null)
                _debugLogStream.Write(LogLevelEnum.Error, string.Format("IAudioMeterProvider can not find by ID = {0}", ID), _removeMeterProp);
            else
                OnListChanged(new MeterListDif(remProvider, true));
        }

        public IAudioMeterProvider GetMeter(string ID)
        {
            if (string.IsNullOrEmpty(ID))
                throw new ArgumentNullException();

            IAudioMeterProvider provider;

            using (new DbgLock(_metersList))
                provider = _metersList.FirstOrDefault(o => string.Equals(ID, o.Id, StringComparison.CurrentCultureIgnoreCase));

            // Returns null when no provider has this id.
            return provider;
        }

        public void DelRemote(string endPoint)
        {
            if (string.IsNullOrEmpty(endPoint))
                throw new ArgumentNullException();

            string lowEndpoint = endPoint.ToLower();
            RemoteMeterManager manager;

            using (new DbgLock(_remoteDict))
            {
                // An unknown endpoint is ignored. The lookup uses the lowercased address, so a
                // difference in letter case still finds the entry.
                if (!_remoteDict.TryGetValue(lowEndpoint, out manager))
                    return;

                _remoteDict.Remove(lowEndpoint);
            }

            // The manager's providers are removed from the registry before it is disposed, and
            // each removal raises ListChanged.
            foreach (IAudioMeterProvider provider in manager.RemoteProvider)
                RemoveMeter(provider.Id);

            manager.Dispose();
        }

        public void AddRemote(string endPoint)
        {
            if (string.IsNullOrEmpty(endPoint))
                throw new ArgumentNullException();

            string lowEndpoint = endPoint.ToLower();
            bool add;

            using (new DbgLock(_remoteDict))
                add = _remoteDict.ContainsKey(lowEndpoint);

            // An endpoint already registered, in any letter case, only logs a warning.
            if (add)
            {
                _debugLogStream.Write(LogLevelEnum.Warning, string.Format("endPoint {0} already registered", endPoint), "AddRemote");
                return;
            }

            // Create manager for remote host, it runs connection process
            RemoteMeterManager manager = new RemoteMeterManager(lowEndpoint, _debugLogStream.Parent);
            using (new DbgLock(_remoteDict))
                _remoteDict.Add(lowEndpoint, manager);

            // Attach connection handlers
            manager.Connected += AddRemoteConnectedHandler;
            manager.Disconnected += AddRemoteDisconnectedHandler;
        }

        /// <summary>
        /// The handler detaches itself before registering, so a repeated Connected event registers
        /// nothing until a disconnect re-attaches it. Duplicate ids would only log errors anyway.
        /// </summary>
        private void AddRemoteConnectedHandler(object sender, EventArgs e)
        {
            RemoteMeterManager manager = sender as RemoteMeterManager;
            if (manager == null)
                return;

            manager.Connected -= AddRemoteConnectedHandler;

            foreach (IAudioMeterProvider provider in manager.RemoteProvider)
                RegisterMeter(provider);
        }

        /// <summary>
        /// On a disconnect, removes the remote providers from the registry and re-attaches the
        /// connected handler, so the next connection registers them again.
        /// </summary>
        private void AddRemoteDisconnectedHandler(object sender, EventArgs e)
        {
            RemoteMeterManager manager = sender as RemoteMeterManager;
            if (manager == null)
                return;

            manager.Connected += AddRemoteConnectedHandler;

            foreach (IAudioMeterProvider provider in manager.RemoteProvider)
                RemoveMeter(provider.Id);
        }

        #region Public poperties

        public IEnumerable<IAudioMeterInfo> Meters
        {
            get
            {
                IEnumerable<IAudioMeterInfo> readOnlyCollection;

                // Returns an array copy taken under the lock, so callers can enumerate it while
                // providers are added or removed.
                using (new DbgLock(_metersList))
                    readOnlyCollection = _metersList.Cast<IAudioMeterInfo>().ToArray();

                return readOnlyCollection;
            }
        }

        #endregion

        #endregion

        public IAudioIndicatorProvider CreateIndicator(string id, IAudioIndicatorSettings settings)
        {
            throw new NotSupportedException();
        }

        #region Event

        public event EventHandler<MeterListDif> ListChanged;

        private void OnListChanged(MeterListDif ea)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null reference.
            EventHandler<MeterListDif> changed = ListChanged;
            if (changed != null)
                changed(this, ea);
        }

        #endregion
    }

    /// <summary>
    /// Pairs a meter id, stored lowercased, with a meter value. Both are required, or the
    /// constructor throws ArgumentNullException.
    /// </summary>
    public class AudioMeterMessage
    {
        #region Members

        public readonly string MetterID;
        public readonly IAudioMeterValue AudioMeterValue;

        #endregion

        #region Construct & Destroy

        public AudioMeterMessage(string metterID, IAudioMeterValue meterValue)
        {
            if (string.IsNullOrEmpty(metterID))
                throw new ArgumentNullException();

            MetterID = metterID.ToLower();

            if ((AudioMeterValue = meterValue) == null)
                throw new ArgumentNullException();
        }
        #endregion
    }
}
