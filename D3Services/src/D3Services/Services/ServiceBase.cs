using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using TORBEVIA.Core;

namespace D3Services.Services
{ 
    /// <summary>
    /// Base class for WCF services.
    /// 
    /// Uses <see cref="ServiceChannelManager{TCallback}"/>
    /// Manages subscription for service and removes
    /// disconnected clients.
    /// </summary>
    public abstract class ServiceBase<TCallback> : D3Services.Base.Interfaces.IServiceBase
    {
        #region Fields

        /// <summary>
        /// Null when the parameterless constructor is used. Subscribe, Unsubscribe, disconnect
        /// handling and Dispose all need it set.
        /// </summary>
        protected ServiceChannelManager<TCallback> _channelManager;
        protected bool _isDisposed;

        #endregion

        #region Construct and destroy

        protected ServiceBase(IDebugLog debugLog)
        {
            if (debugLog == null)
                throw new ArgumentNullException();

            _channelManager = new ServiceChannelManager<TCallback>(debugLog);
        }
        protected ServiceBase()
        {
            // Nothing here
        }
        #endregion

        #region IServiceBase methods

        public void Subscribe()
        {
            // Wraps the current call's OperationContext, so Subscribe must run inside a service
            // operation.
            ServiceChannel<TCallback> newChannel = new ServiceChannel<TCallback>(OperationContext.Current);
            // The disconnect handler is attached before the channel is registered, so a drop right
            // after registration still removes it.
            newChannel.OnChannelDisconnected += OnChannelDisconnected;
            // Overrides see the channel before the channel manager holds it.
            OnSubscribe(newChannel);
            _channelManager.AddChannel(newChannel);
        }

        protected virtual void OnSubscribe(ServiceChannel<TCallback> channel)
        {
            // Some additional functionality
            // before client is added to channel manager
        }

        public void Unsubscribe()
        {
            _channelManager.RemoveChannel(OperationContext.Current.Channel);
        }

        public void Ping()
        {
            // Doing nothing, just return
        }

        protected virtual void OnChannelDisconnected(ServiceChannel<TCallback> channel)
        {
            // Try close subscription
            _channelManager.RemoveChannel(channel);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Called on service shuts down, disposes all
        /// connected clients, cleanups resources
        /// </summary>
        public virtual void Dispose()
        {
            // Only the first call cleans up; later calls return at once.
            if (_isDisposed)
                return;

            _isDisposed = true;

            // Cleanup resources for all connected clients
            foreach (var channel in _channelManager.Channels)
                _channelManager.RemoveChannel(channel);
        }

        #endregion
    }
}
