/*
 * Wraps a local meter node as a registry provider with its own id, name and description, and
 * forwards the node's meter values to subscribers with this provider as the sender.
 */
using System;
using System.Runtime.Serialization;
using TORBEVIA.Core;
using TORBEVIA.Media;

namespace TORBEVIA.AudioMeterManager
{
    [DataContract(Namespace = "http://contracts.example")]
    internal class LocalMeterProvider : BaseInfo, IAudioMeterProvider
    {
        public LocalMeterProvider(IAudioMeterNode node, string id, string name, string description) : base(id, name, description)
        {
            if ((_node = node) == null)
                throw new ArgumentNullException();
        }

        private IAudioMeterNode _node;

        #region Event

        /// <summary>
        /// The provider listens to the node only while it has subscribers. The first add attaches
        /// NodeHandler and the last remove detaches it, so an idle provider receives no node
        /// events.
        /// </summary>
        public event EventHandler<AudioMeterEventArgs> MeterValueEvent
        {
            add
            {
                if (_subscribers == null)
                    _node.MeterValueEvent += NodeHandler;
                _subscribers += value;
            }
            remove
            {
                _subscribers -= value;
                if (_subscribers == null)
                    _node.MeterValueEvent -= NodeHandler;
            }
        }

        private event EventHandler<AudioMeterEventArgs> _subscribers;

        #endregion

        public IAudioIndicatorSettings IndicatorDefaultSettings
        {
            get; private set;
        }

        #region Handlers

        private void NodeHandler(object sender, AudioMeterEventArgs ea)
        {
            EventHandler<AudioMeterEventArgs> stub = _subscribers;
            if (stub != null)
                stub(this, ea);
        }

        #endregion
    }
}
