/*
 * Client side of the device driver service. It opens a duplex net.tcp channel to IDeviceDriver,
 * subscribes for callbacks, and raises OnDeviceDriverCallBackEvent on a task for each Receive.
 * Open must be called first: it builds the channel factory, tries Connect once, and starts a
 * background thread that periodically sends CheckState and reconnects a faulted or missing
 * channel. isOpen is set by a successful Connect and cleared by a fault, a failed Connect or
 * Close. The DeviceDriver property hands out the channel wrapped so that calls from several
 * threads go one at a time, and returns null while the proxy is not open.
 */
#region Usings
using System;
using System.Threading;
using Solrovan.Actions;
using Solrovan.Sys;
using Solrovan.Plugins;

#region WCF includes
using System.ServiceModel;
using System.ServiceModel.Channels;
#endregion

using System.Threading.Tasks;
#endregion

namespace Solrovan.ManCamSystem.Objects.Driver
{
    public class DeviceDriverProxy : IDeviceDriverCallback, IDisposable
    {
        #region Variables
        bool isOpen = false;

        /// <summary>
        /// Polled by the check thread. Close clears it, and the thread ends after its current
        /// one-second sleep.
        /// </summary>
        bool checkConnectionThreadRunning = false;
        Thread checkConnectionThread = null;

        private IDeviceDriver deviceDriver;
        private DuplexChannelFactory<IDeviceDriver> channelFactory;
        private EndpointAddress endpointAddress;
        #endregion

        #region Events
        public event DeviceDriverCallBackEvent OnDeviceDriverCallBackEvent;
        public event DeviceDriverConnected OnDeviceDriverConnected;
        #endregion

        #region Constructor
        /// <summary>
        /// The URI is used as given, so it must name the service endpoint itself.
        /// </summary>
        public DeviceDriverProxy(string uriAddress)
        {
            this.endpointAddress = new EndpointAddress(uriAddress);
        }

        public DeviceDriverProxy(string address, int servicePort)
        {
            var uri = new Uri(string.Format("net.tcp://{0}:{1}/DeviceDriverService", address, servicePort));
            this.endpointAddress = new EndpointAddress(uri);
        }
        #endregion

        #region Open and Close DeviceDriverProxy
        /// <summary>
        /// InstanceContext(this) makes this object the target of the service's Receive callbacks.
        /// The binding has security off and caps messages and buffers at 262144 bytes; larger
        /// replies are rejected.
        /// </summary>
        public void Open()
        {
            var context = new InstanceContext(this);

            var binding = new NetTcpBinding(SecurityMode.None)
            {
                MaxReceivedMessageSize = 1024 * 256, //256KB
                MaxBufferSize = 1024 * 256, //256KB
                MaxBufferPoolSize = 1024 * 256 //256KB
            };

            this.channelFactory = new DuplexChannelFactory<IDeviceDriver>(context, binding);

            
            // A failed first connect does not throw; it only logs and leaves isOpen false, and the
            // check thread retries.
            Connect();

            //서버 장애시, 서버와 lost된 세션을 새로 만들기 위해.
            checkConnectionThreadRunning = true;
            checkConnectionThread = new Thread(OnCheckConnectionThread);
            checkConnectionThread.Name = "DeviceDriverProxy_CheckConnectionThread";
            checkConnectionThread.Start();
        }

        public bool IsOpen
        {
            get { return isOpen; }
        }

        /// <summary>
        /// The order is create, hook Faulted, open, mark open, subscribe, notify. isOpen is set
        /// before CallbackSubscribe, so if subscribing or the Connected handler throws, the catch
        /// clears it again. If CreateChannel throws, deviceDriver keeps its earlier value, which is
        /// null on the first attempt; the check thread treats null as needing a reconnect.
        /// </summary>
        private void Connect()
        {
            try
            {
                this.deviceDriver = this.channelFactory.CreateChannel(endpointAddress);

                ICommunicationObject ico = this.deviceDriver as ICommunicationObject;
                // Hooked before Open, so a fault during opening also clears isOpen.
                ico.Faulted += new EventHandler(OnCommunicationFaulted);
                // Opened before the first call, so that callers on other threads do not race the
                // implicit open (under Mono a one-way call returns while the channel still opens).
                ico.Open();

                isOpen = true;
                
              

                // Each reconnect makes a new channel and so a new service session, which must
                // register its callback again.
                this.deviceDriver.CallbackSubscribe();

                // Raised on the connecting thread. After Open, that is the check thread, so a slow
                // handler delays health checks.
                if (OnDeviceDriverConnected != null)
                    OnDeviceDriverConnected();


            }
            catch (Exception ex)
            {
                isOpen = false;
                DebugLog.DoDbgLog("DeviceDriverProxy", "Connect", ex.Message, EVT_LOG_TYPE.DL_WARN);
            }
        }

        /// <summary>
        /// Only clears the flag; the check thread replaces the faulted channel once 5 s have passed
        /// since its last attempt.
        /// </summary>
        void OnCommunicationFaulted(object sender, EventArgs e)
        {
            isOpen = false;
        }

        /// <summary>
        /// The check thread is stopped first so it cannot reconnect during teardown. The service
        /// callback is unregistered while the channel is still open, and only then are the channel
        /// and the factory closed.
        /// </summary>
        public void Close()
        {
            isOpen = false;

            checkConnectionThreadRunning = false;

            // Waits at most one second; the thread sleeps one second per loop, so it normally ends
            // within that time.
            if (checkConnectionThread != null)
                checkConnectionThread.Join(1000);

            ICommunicationObject ico = this.deviceDriver as ICommunicationObject;

            if (this.deviceDriver != null && ico.State == CommunicationState.Opened)
            {
                this.deviceDriver.CallbackUnsubscribe();
            }

            if (ico != null && ico.State == CommunicationState.Opened)
            {

                try
                {
                    // TimeSpan(0,0,0,5) is 5 seconds. On timeout or a communication error the
                    // channel is aborted instead.
                    ico.Close(new TimeSpan(0, 0, 0, 5));
                }
                catch (TimeoutException)
                {
                    ico.Abort();
                }
                catch (CommunicationException)
                {
                    ico.Abort();
                }

            }

            // A faulted channel cannot be closed normally, so it is aborted.
            if (ico != null && ico.State == CommunicationState.Faulted)
            {
                ico.Abort();
            }


            if (this.channelFactory != null)
            {

                try
                {
                    this.channelFactory.Close(new TimeSpan(0, 0, 0, 5));
                }
                catch (TimeoutException)
                {
                    this.channelFactory.Abort();
                }
                catch (CommunicationException)
                {
                    this.channelFactory.Abort();
                }

            }


            ico = null;
            // With the factory gone, Connect cannot run again until Open builds a new one.
            this.channelFactory = null;

        }

        /// <summary>
        /// Null while disconnected, so callers must check for null before use. Calls through it go
        /// one at a time (see OneAtATime).
        /// </summary>
        public IDeviceDriver DeviceDriver
        {
            get
            {
                if (!IsOpen)
                    return null;

                IDeviceDriver channel = this.deviceDriver;
                // The wrapper is rebuilt only when the underlying channel differs from the one
                // last wrapped, for example after a reconnect. Every wrapper shares callGate, so
                // calls made through an old wrapper and a new one still go one at a time.
                lock (gatedLock)
                {
                    if (gatedChannel == null || gatedFor != channel)
                    {
                        gatedChannel = (IDeviceDriver)new OneAtATime(channel, callGate).GetTransparentProxy();
                        gatedFor = channel;
                    }
                    return gatedChannel;
                }
            }
        }

        /// <summary>
        /// A single lock for this proxy, shared by every OneAtATime wrapper it creates.
        /// </summary>
        private readonly object callGate = new object();
        private readonly object gatedLock = new object();
        private IDeviceDriver gatedChannel;
        /// <summary>
        /// The channel that gatedChannel currently wraps, used to detect a reconnect.
        /// </summary>
        private IDeviceDriver gatedFor;

        /// <summary>
        /// Passes the calls of several threads to the channel one at a time. The service handles
        /// one call at a time anyway (InstanceContextMode.Single); Mono's duplex channel mixes up
        /// the replies of request-reply calls made side by side.
        /// </summary>
        private sealed class OneAtATime : System.Runtime.Remoting.Proxies.RealProxy
        {
            private readonly IDeviceDriver channel;
            private readonly object gate;

            /// <summary>
            /// Passing typeof(IDeviceDriver) to the base lets GetTransparentProxy return an object
            /// that can be cast to IDeviceDriver.
            /// </summary>
            public OneAtATime(IDeviceDriver channel, object gate) : base(typeof(IDeviceDriver))
            {
                this.channel = channel;
                this.gate = gate;
            }

            /// <summary>
            /// Every interface call arrives here as a message and is invoked on the real channel by
            /// reflection while holding the gate. A TargetInvocationException is unwrapped, so the
            /// caller sees the channel's own exception, such as a CommunicationException, rather
            /// than the reflection wrapper. No out arguments are returned.
            /// </summary>
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
            {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                try
                {
                    object result;
                    lock (gate)
                        result = call.MethodBase.Invoke(channel, call.InArgs);
                    return new System.Runtime.Remoting.Messaging.ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    return new System.Runtime.Remoting.Messaging.ReturnMessage(ex.InnerException, call);
                }
            }
        }
        #endregion

        #region Implementation of ICallbackReceived
        /// <summary>
        /// Callbacks are dropped when nothing is subscribed to the event or the proxy is not open.
        /// The handler runs on a task, so the WCF callback thread returns without waiting for it.
        /// </summary>
        public void Receive(DeviceCommand devCmd, DeviceCommandResult cmdResult)
        {
            if (OnDeviceDriverCallBackEvent == null)
                return;

            if (!isOpen)
                return;

            Task.Factory.StartNew(() =>
                {
                    OnDeviceDriverCallBackEvent(devCmd, cmdResult);
                }
            );
        }
        #endregion

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Polls once a second: every 120 s it sends CheckState over a healthy channel, and at
        /// least 5 s after the last reconnect attempt it reconnects a faulted (or missing) channel.
        /// </summary>
        void OnCheckConnectionThread()
        {
            // Both timestamps start at the thread's start, so the first CheckState goes out about
            // 120 s after Open and the first reconnect attempt comes at least 5 s after it.
            int CHECK_CONNECTION_SEC = 120; //120 seconds
            int CONNECT_INTV_SEC = 5;       //5 seconds.

            DateTime prevCheckState = DateTime.Now;
            DateTime prevConnStateCheck = DateTime.Now;

            while (checkConnectionThreadRunning)
            {
                TimeSpan ts = DateTime.Now - prevCheckState;
                TimeSpan ts2 = DateTime.Now - prevConnStateCheck;

                // Read fresh on each pass, so a channel replaced by Connect is picked up on the
                // next loop.
                ICommunicationObject ico = this.deviceDriver as ICommunicationObject;

                if (this.deviceDriver != null && ico != null &&
                    ico.State != CommunicationState.Faulted &&
                    ts.TotalSeconds >= CHECK_CONNECTION_SEC)
                {
                    // Only communication and timeout errors are caught here. The timestamp is
                    // updated even after a failure, so the next probe comes 120 s later.
                    try
                    {
                        this.deviceDriver.CheckState();
                    }
                    catch (CommunicationException ex)
                    {
                        DebugLog.DoDbgLog("DeviceDriverProxy", "OnCheckConnectionThread", ex.Message, EVT_LOG_TYPE.DL_ERROR);
                    }
                    catch (TimeoutException ex)
                    {
                        DebugLog.DoDbgLog("DeviceDriverProxy", "OnCheckConnectionThread", ex.Message, EVT_LOG_TYPE.DL_ERROR);
                    }
                    prevCheckState = DateTime.Now;
                }

                // A channel that could not be made at all is made again too: Mono's duplex channel
                // connects as it is created, so a service not up yet leaves no channel.
                if ((ico == null || ico.State == CommunicationState.Faulted) &&
                    ts2.TotalSeconds >= CONNECT_INTV_SEC)
                {
                    // Attempts are spaced at least 5 s apart, checked on one-second ticks.
                    // Example: a service that stays down is retried about every 5 to 6 s.
                    Connect();
                    prevConnStateCheck = DateTime.Now;
                }

                // Sets the polling granularity and bounds how long Close waits in Join.
                Thread.Sleep(1000);
            }
        }
    }
}
