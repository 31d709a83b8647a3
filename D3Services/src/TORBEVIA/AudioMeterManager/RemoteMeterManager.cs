/*
 * Mirrors the meters of one remote audio meter service as local providers. RemoteMeterManager is a
 * service client that connects when it is constructed and loads the remote meter list once
 * connected. It then applies add and remove notifications from the service and routes incoming
 * meter values by lowercased id to the matching RemoteMeterProvider. A provider asks the service
 * to start sending values for its meter when it gains its first subscriber, and to stop when it
 * loses its last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core;
using TORBEVIA.Media;
using D3Services.Base;
using D3Services.Base.Interfaces;
using TORBEVIA.Schedule.Types;
using System.Runtime.Serialization;

namespace TORBEVIA.AudioMeterManager
{
    [DataContract(Namespace = "http://contracts.example")]
    internal class RemoteMeterProvider : BaseInfo, IAudioMeterProvider
    {
        /// <summary>
        /// Copies the id, name, description and default indicator settings from the remote info. A
        /// null manager throws ArgumentNullException.
        /// </summary>
        public RemoteMeterProvider(IAudioMeterInfo remInfo, RemoteMeterManager remManager) : base(remInfo.Id, remInfo.Name, remInfo.Description)
        {
            if ((_remManager = remManager) == null)
                throw new ArgumentNullException();

            IndicatorDefaultSettings = remInfo.IndicatorDefaultSettings;
        }

        private RemoteMeterManager _remManager;

        #region Event

        /// <summary>
        /// Adding the first handler asks the service, asynchronously, to start sending this meter's
        /// values, and removing the last handler asks it to stop.
        /// </summary>
        public event EventHandler<AudioMeterEventArgs> MeterValueEvent
        {
            add
            {
                if (_subscribers == null)
                    _remManager.DoAsync(o => o.SubscribeMeter(Id));
                _subscribers += value;
            }
            remove
            {
                _subscribers -= value;
                if (_subscribers == null)
                    _remManager.DoAsync(o => o.UnsubscribeMeter(Id));
            }
        }

        private event EventHandler<AudioMeterEventArgs> _subscribers;

        #endregion

        public IAudioIndicatorSettings IndicatorDefaultSettings { get; private set; }

        /// <summary>
        /// Called from RemoteMeterManager.MeterValue; it wraps the value in AudioMeterEventArgs,
        /// with this provider as the sender.
        /// </summary>
        public void RaiseMeterValueEvent(IAudioMeterValue value)
        {
            var stub = _subscribers;
            if (stub != null)
                stub(this, new AudioMeterEventArgs(value));
        }
    }

    internal class RemoteMeterManager : ServiceClient<IAudioMeterService, IAudioMeterCallback>, IAudioMeterClient
    {
        private const string _addRemoteMeterProp = "AddRemoteMeter";

        /// <summary>
        /// Providers are keyed by lowercased meter id, so lookups from service callbacks ignore
        /// letter case.
        /// </summary>
        private Dictionary<string, RemoteMeterProvider> _remoteDictionary = new Dictionary<string, RemoteMeterProvider>();

        public RemoteMeterManager(string endpoint, IDebugLog dbgLog) : base(dbgLog)
        {
            // The endpoint is stored before the check. The connected handler is attached before
            // Init starts connecting, so the first connection loads the meter list.
            if (string.IsNullOrEmpty(Endpoint = endpoint))
                throw new ArgumentNullException();

            // Attach observers
            Connected += ConnectedHandler;

            // Run connection now
            Init(this, endpoint);
        }

        #region Public properties

        public string Endpoint { get; private set; }

        /// <summary>
        /// Returns an array copy, so callers such as Dispose can remove entries while iterating.
        /// </summary>
        public IEnumerable<IAudioMeterProvider> RemoteProvider { get { return _remoteDictionary.Values.ToArray(); } }

        #endregion

        #region IAudioMeterClient imlementation

        public void ListChanged(IAudioMeterInfo Info, bool removed)
        {
            if (Info == null)
            {
                DebugLogStream.Write(LogLevelEnum.Warning, "Argument Info can not be a null", "ListChanged");
                return;
            }

            // In this service notification, removed is true for a deleted meter and false for a
            // new one.
            if (removed)
                RemoveRemoteMeter(Info);
            else
                AddRemoteMeter(Info);
        }

        public void MeterValue(string meter_id, IAudioMeterValue value)
        {
            if (string.IsNullOrEmpty(meter_id))
            {
                DebugLogStream.Write(LogLevelEnum.Warning, "Argument meter_id can not be a null or empty", "MeterValue");
                return;
            }

            string lowID = meter_id.ToLower();

            RemoteMeterProvider provider;
            bool found;

            using (new DbgLock(_remoteDictionary))
                found = _remoteDictionary.TryGetValue(lowID, out provider);

            // Values for ids not in the dictionary are dropped. The event is raised after the lock
            // is released.
            if (!found)
                return;

            provider.RaiseMeterValueEvent(value);
        }

        #endregion

        #region Channel connection info

        /// <summary>
        /// Blocks on the result of the GetMeters call and adds each returned meter. Ids already
        /// present only log a warning.
        /// </summary>
        private void ConnectedHandler(object sender, EventArgs ea)
        {
            // After service is ready, there is a list of meters
            IEnumerable<IAudioMeterInfo> meters = (IEnumerable<IAudioMeterInfo>)Do(o => o.GetMeters()).Result;

            // Add service remote meters
            foreach (IAudioMeterInfo meter in meters)
                AddRemoteMeter(meter);
        }

        #endregion

        #region Dictionary managment

        public void AddRemoteMeter(IAudioMeterInfo info)
        {
            if (info == null || string.IsNullOrEmpty(info.Id))
                return;

            string lowID = info.Id.ToLower();

            bool dictionaryContainsKey;

            using (new DbgLock(_remoteDictionary))
                dictionaryContainsKey = _remoteDictionary.ContainsKey(lowID);

            // A duplicate id logs a warning and keeps the existing provider.
            if (dictionaryContainsKey)
            {
                DebugLogStream.Write(LogLevelEnum.Warning, string.Format("IAudioMeterInfo : {0} already exist in RemoteMeterProvider Dictionary", info.Id), _addRemoteMeterProp);
                return;
            }

            RemoteMeterProvider provider = new RemoteMeterProvider(info, this);

            using (new DbgLock(_remoteDictionary))
                _remoteDictionary.Add(lowID, provider);
        }

        public void RemoveRemoteMeter(IAudioMeterInfo info)
        {
            if (info == null || string.IsNullOrEmpty(info.Id))
                return;

            string lowID = info.Id.ToLower();

            // Only a meter that was in the dictionary triggers an asynchronous unsubscribe request
            // to the service, sent with the lowercased id.
            using (new DbgLock(_remoteDictionary))
                if (!_remoteDictionary.Remove(lowID))
                    return;

            DoAsync(o => { o.UnsubscribeMeter(lowID); });
        }

        #endregion

        #region Overhead
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Each provider is removed, sending an unsubscribe request for it, before the base
                // client is disposed. The loop can remove entries because RemoteProvider iterates
                // a copy.
                foreach(IAudioMeterInfo info in RemoteProvider)
                    RemoveRemoteMeter(info);
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
