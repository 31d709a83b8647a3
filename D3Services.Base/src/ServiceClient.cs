/*
 * Keeps one long-lived duplex connection to a service alive and runs calls on it. After Init, a
 * self-rescheduling ping timer drives the connection. While disconnected, each tick calls Connect,
 * which rebuilds the factory if needed, opens a channel and subscribes. While connected, each tick
 * pings, and any failed ping or call clears the shared client and raises Disconnected, so the next
 * tick reconnects. Calls through Do and pings take the same lock. Dispose tears down the factory,
 * then stops the timer and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Threading;
using System.Threading.Tasks;
using TORBEVIA.Core;
using D3Services.Base.Interfaces;

namespace D3Services.Base
{
    public abstract class ServiceClient<TService, TCallback> : IServiceClient<TService, TCallback>, IServiceClient, IDoService<TService>, IAsyncDoAction<TService>, IDoFunc<TService, object>, IDisposable
      where TService : class, IServiceBase
    {
        private const string NO_CONNECTION_MSG = "No connection";
        /// <summary>
        /// Guards the factory and client fields; Do, pings, factory setup and teardown, and the
        /// client assignment in Connect all take it.
        /// </summary>
        private readonly object _locker = new object();
        /// <summary>
        /// Signaled while connected and reset on disconnect; IsConnectedLock waits on it.
        /// </summary>
        private readonly ManualResetEvent _connectionEvent = new ManualResetEvent(false);
        /// <summary>
        /// Created once per instance and reused for every factory that is rebuilt after a fault. It
        /// has the same limits as ChannelsFactoryHelper's binding but keeps the default transfer
        /// mode.
        /// </summary>
        private readonly NetTcpBinding _binding = new NetTcpBinding(SecurityMode.None, false)
        {
            ReceiveTimeout = new TimeSpan(1, 0, 0),
            MaxReceivedMessageSize = 2000000000L,
            MaxBufferSize = 2000000000,
            MaxBufferPoolSize = 2000000000L,
            ReaderQuotas = {
        MaxArrayLength = 2000000000,
        MaxDepth = 2000000000,
        MaxNameTableCharCount = 2000000000,
        MaxBytesPerRead = 2000000000,
        MaxStringContentLength = 2000000000
      }
        };
        private DuplexChannelFactory<TService> _factory;
        /// <summary>
        /// Null means disconnected; IsConnected reads only this field.
        /// </summary>
        private TService _client;
        /// <summary>
        /// Restarted at the end of each tick, so the next tick is scheduled only after the current
        /// one finishes.
        /// </summary>
        private readonly System.Timers.Timer _pingTimer;
        protected readonly IDebugLogStream DebugLogStream;
        private string _endPoint;
        private TCallback _callback;
        /// <summary>
        /// When set, replaces the known types of every operation on each factory that is built.
        /// </summary>
        private IEnumerable<Type> _knownTypes;
        /// <summary>
        /// Set by Dispose; it stops reconnection, event raising and timer rescheduling.
        /// </summary>
        private bool _isDisposed;

        public event EventHandler Connected;

        public event EventHandler Disconnected;

        /// <summary>
        /// The log stream is named after the concrete subclass. The 1 ms interval makes the first
        /// connection attempt start almost as soon as Init starts the timer.
        /// </summary>
        protected ServiceClient(IDebugLog dbg_log)
        {
            if (dbg_log == null)
                throw new ArgumentNullException();
            DebugLogStream = dbg_log.GetStream(GetType().Name);
            _pingTimer = new System.Timers.Timer() { AutoReset = false, Interval = 1.0 };
            _pingTimer.Elapsed += OnPingTimer;
        }

        /// <summary>
        /// An empty endpoint is only logged: no factory is built and the timer never starts, so the
        /// client stays disconnected for good. Calling Init again while a factory exists throws
        /// from ConstructFactory.
        /// </summary>
        public void Init(
          TCallback callback,
          string endpoint,
          IEnumerable<Type> known_types = null)
        {
            if (string.IsNullOrEmpty(endpoint))
            {
                DebugLogStream.Write(LogLevelEnum.Error, string.Format("Service url is empty! Client is {0}", GetType()), nameof(Init));
            }
            else
            {
                DebugLogStream.Write(LogLevelEnum.Trace, string.Format("Endpoint address: {0}", endpoint), nameof(Init));
                _endPoint = endpoint;
                _callback = callback;
                _knownTypes = known_types;
                ConstructFactory();
                _pingTimer.Start();
            }
        }

        /// <summary>
        /// Requires the endpoint and callback stored by Init and no existing factory. The second
        /// null check under the lock stops a concurrent caller from building a second factory.
        /// </summary>
        private void ConstructFactory()
        {
            if (_endPoint == null || _callback == null)
                throw new ArgumentNullException("_endPoint == null || _callback == null");
            if (_factory != null)
                throw new AggregateException();
            using (new DbgLock(_locker, null, 0L))
            {
                if (_factory != null)
                    return;
                _factory = new DuplexChannelFactory<TService>(_callback, _binding, _endPoint);
                if (_factory == null)
                    throw new Exception("DuplexChannelFactory is not found");
                // A faulted factory is destroyed, and the next Connect builds a new one from the
                // stored endpoint, callback and known types.
                _factory.Faulted += FactoryOnFaulted;
                if (_knownTypes != null)
                {
                    // Known types are set before any channel is created from this factory, and
                    // each operation's existing list is cleared first.
                    foreach (OperationDescription operation in _factory.Endpoint.Contract.Operations)
                    {
                        operation.KnownTypes.Clear();
                        foreach (Type knownType in _knownTypes)
                            operation.KnownTypes.Add(knownType);
                    }
                }
            }
            DebugLogStream.Write(LogLevelEnum.Trace, string.Format("Construct factory Endpoint address: {0}", _endPoint), nameof(ConstructFactory));
        }

        /// <summary>
        /// Detaches the factory under the lock and closes it outside the lock. If Close fails, it
        /// falls back to Abort. Closing a factory also closes the channels it created, so the next
        /// ping on the current client fails and starts a reconnection.
        /// </summary>
        private void DestructFactory()
        {
            if (_factory == null)
                return;
            DuplexChannelFactory<TService> factory;
            using (new DbgLock(_locker, null, 0L))
            {
                if (_factory == null)
                    return;
                factory = _factory;
                _factory = null;
            }
            try
            {
                // Unhooked first so that a fault during teardown does not re-enter this method
                // through FactoryOnFaulted.
                factory.Faulted -= FactoryOnFaulted;
                if (factory.State == CommunicationState.Opened || factory.State == CommunicationState.Opening)
                    factory.Close();
            }
            catch (Exception ex)
            {
                DebugLogStream.WriteException(ex, null, nameof(DestructFactory));
                if (factory != null)
                    factory.Abort();
            }
            DebugLogStream.Write(LogLevelEnum.Trace, string.Format("Destruct factory Endpoint address: {0}", _endPoint), nameof(DestructFactory));
        }

        private void FactoryOnFaulted(object sender, EventArgs event_args)
        {
            using (new DbgLock(_locker, null, 0L))
            {
                DebugLogStream.Write(LogLevelEnum.Error, "Channel faulted", nameof(FactoryOnFaulted));
                DestructFactory();
            }
        }

        /// <summary>
        /// Each tick either pings the live client or tries to connect, then reschedules itself
        /// unless disposed. For example, after a successful Connect the next tick, the first ping,
        /// comes after 10000 ms; a failed attempt is retried after 1000 ms.
        /// </summary>
        private void OnPingTimer(object sender, EventArgs args)
        {
            if (IsConnected)
            {
                try
                {
                    // A ping that throws is treated as a lost connection rather than rethrown,
                    // because the timer thread has no caller to receive it.
                    using (new DbgLock(_locker, null, 0L))
                        _client.Ping();
                }
                catch (Exception ex)
                {
                    string str = DebugLogStream.ExpandException(ex);
                    DebugLogStream.Write(LogLevelEnum.Trace, str, nameof(OnPingTimer));
                    OnClientDisconnected();
                }
            }
            else
                Connect();
            if (_isDisposed)
                return;
            _pingTimer.Interval = IsConnected ? 10000.0 : 1000.0;
            _pingTimer.Start();
        }

        public bool IsConnected => _client != null;

        /// <summary>
        /// Returns at once when connected. Otherwise it blocks for up to 60000 ms until
        /// OnClientConnected signals, then checks the client field once more after a timeout.
        /// </summary>
        public bool IsConnectedLock => IsConnected || _connectionEvent.WaitOne(60000) || IsConnected;

        /// <summary>
        /// Signals the waiters in IsConnectedLock before raising Connected; both steps are skipped
        /// after Dispose.
        /// </summary>
        private void OnClientConnected()
        {
            if (_isDisposed)
                return;
            _connectionEvent.Set();
            EventHandler connected = Connected;
            if (connected == null)
                return;
            connected(this, EventArgs.Empty);
        }

        /// <summary>
        /// The client is cleared even after Dispose, but the event reset and Disconnected are
        /// skipped then.
        /// </summary>
        private void OnClientDisconnected()
        {
            _client = default (TService);
            if (_isDisposed)
                return;
            _connectionEvent.Reset();
            EventHandler disconnected = Disconnected;
            if (disconnected == null)
                return;
            disconnected(this, EventArgs.Empty);
        }

        /// <summary>
        /// Rebuilds the factory if a fault destroyed it, opens a channel and subscribes. A failure
        /// anywhere leaves the client null, so the timer retries after 1000 ms. A channel that is
        /// not an IChannel is dropped without being stored.
        /// </summary>
        private void Connect()
        {
            if (IsConnected || _isDisposed)
                return;
            TService client;
            try
            {
                if (_factory == null)
                    ConstructFactory();
                client = _factory.CreateChannel();
            }
            catch (Exception ex)
            {
                DebugLogStream.WriteException(ex, null, nameof(Connect));
                DestructFactory();
                return;
            }
            if (!(client is IChannel channel))
                return;
            // A faulted channel is aborted here, but the client field is cleared only when the
            // next ping or call on it fails.
            channel.Faulted += channel_Faulted;
            try
            {
                // Subscribe is one-way, so success means the message was sent, not that the
                // service processed it.
                client.Subscribe();
            }
            catch (Exception )
            {
                client = default (TService);
            }
            using (new DbgLock(_locker, null, 0L))
                _client = client;
            if (!IsConnected)
                return;
            OnClientConnected();
        }

        private void channel_Faulted(object sender, EventArgs e)
        {
            if (sender is IChannel channel)
            {
                channel.Abort();
            }
            else
                global::TORBEVIA.Diagnostics.Debug.Assert(false);
        }

        /// <summary>
        /// Unsubscribes and closes the channel. If either step throws, the failure is only logged
        /// and the client stays set.
        /// </summary>
        private void Disconnect()
        {
            if (!IsConnected)
                return;
            try
            {
                _client.Unsubscribe();
                if (_client is IChannel)
                    ((IChannel)_client).Close();
                OnClientDisconnected();
            }
            catch (Exception ex)
            {
                string str = DebugLogStream.ExpandException(ex);
                DebugLogStream.Write(LogLevelEnum.Trace, str, nameof(Disconnect));
            }
        }

        /// <summary>
        /// Runs func on the current client under the lock, so calls and pings do not overlap.
        /// Without a connection it returns IsSuccess false with "No connection" at once, without
        /// waiting. An exception from func is logged under func's method name and returned as
        /// ErrorText.
        /// </summary>
        public IServiceResult Do(Func<TService, object> func)
        {
            using (new DbgLock(_locker, null, 0L))
            {
                ServiceResult serviceResult = new ServiceResult()
                {
                    IsSuccess = true
                };
                if (!IsConnected)
                {
                    DebugLogStream.Write(LogLevelEnum.Trace, NO_CONNECTION_MSG, nameof(Do));
                    serviceResult.IsSuccess = false;
                    serviceResult.ErrorText = NO_CONNECTION_MSG;
                    return serviceResult;
                }
                try
                {
                    using (new DbgLock(_locker, null, 0L))
                        serviceResult.Result = func(_client);
                }
                catch (Exception ex)
                {
                    string name = func.Method.Name;
                    string str = DebugLogStream.ExpandException(ex);
                    DebugLogStream.Write(LogLevelEnum.Error, str, name);
                    serviceResult.IsSuccess = false;
                    serviceResult.ErrorText = str;
                    // Any failure, including one raised by func's own code rather than by the
                    // channel, drops the client and forces a reconnect on the next tick.
                    OnClientDisconnected();
                }
                return serviceResult;
            }
        }

        /// <summary>
        /// Runs Do on a thread-pool thread, with the action wrapped to return null. Errors thrown
        /// by the action come back in the result, not as a faulted task.
        /// </summary>
        public Task<IServiceResult> DoAsync(Action<TService> func)
        {
            return Task.Run(delegate
            {
                Func<TService, object> func1 = o =>
                {
                    func(o);
                    return null;
                };
                return Do(func1);
            });
        }

        /// <summary>
        /// Turns a failed Do into a ServiceActivationException that carries the error text. It also
        /// throws when func returns null, so it suits only calls that return a non-null object.
        /// </summary>
        protected object DoThrow(Func<TService, object> func)
        {
            IServiceResult serviceResult = Do(func);
            if (!serviceResult.IsSuccess)
                throw new ServiceActivationException(string.Format("Service client: {0}, error: {1}", this, serviceResult.ErrorText));
            object result = serviceResult.Result;
            if (result == null)
                throw new NullReferenceException();
            return result;
        }

        /// <summary>
        /// The flag is set first, so a concurrent timer tick stops rescheduling and Connect returns
        /// early. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            DestructFactory();
            _connectionEvent.Dispose();
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When called from the finalizer with disposing false, nothing is released here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            _pingTimer.Stop();
            _pingTimer.Dispose();
            Disconnect();
        }

        /// <summary>
        /// Runs only when Dispose was never called; it records that fact in the log.
        /// </summary>
        ~ServiceClient()
        {
            if (_isDisposed)
                return;
            Dispose(false);
            DebugLogStream.Write(LogLevelEnum.Info, "ServiceClient was not disposed", "Finalize");
        }
    }
}
