/*
 * Emulates an intercom device on the control protocol toward a mixer. A one-shot timer repeatedly
 * rebuilds the control client, alternating between the device's two addresses, and sends a
 * handshake until the mixer answers with an init message. That reply sets transport timing, starts
 * the audio streams and marks the state Connected. Errors from the control client or the audio
 * connection tear both down and restart the handshake cycle, while server messages and state
 * changes reach subscribers through a named queue executor.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Timers;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Intercom.Common;
using Intercom.Common.Data;
using Intercom.ControlProtocol;
using NetHelpers.Serialization;
using NetHelpers.Unix;
using UDPHelper;

namespace IntercomeClientEmulatorLogic
{
    /// <summary>
    /// Client Emulator Class
    /// Utilize protocol of GUI to Mixer
    /// </summary>
    public class ClientEmulatorLogic : IDisposable
    {
        /// <summary>
        /// Delay in milliseconds between handshake attempts once the timer has been re-armed by
        /// RestartTimer.
        /// </summary>
        private const int TIMER_INTERVAL = 5000;

        

        public const string EXECUTOR_CLIENT_NAME = "Intercom.Client";

        private const string FIRMWARE_BIN = "firmware.bin";

        /// <summary>
        /// Firmware received in MsgUpdateDevice is written to
        /// SYSTEM/Firmware/&lt;UID&gt;/firmware.bin under the application base directory.
        /// </summary>
        private static readonly string _baseFirmwareDirecory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "Firmware");
        /// <summary>
        /// Static, so every emulator instance sends statistics from this same structure.
        /// </summary>
        private static readonly tr_stat _curreStat = tr_stat.CreateEmulStat();

        private readonly string _unitType; 

        private readonly IDebugLogStream _debugStream;

        private readonly IMediaSystem _mediaSystem;
        /// <summary>
        /// Not readonly, because MsgSetId replaces it with the unit and workspace ids sent by the
        /// server, and later handshakes use the new ids.
        /// </summary>
        private MsgHandshake _msgHandShake;

        /// <summary>
        /// Time controller with callback function
        /// </summary>
        private readonly System.Timers.Timer _handShakeTimer;


        /// <summary>
        /// Control Chanel of Mixer Server
        /// </summary>
        private Client _clientConnection;
  

        /// <summary>
        /// RTP connection for audio stream
        /// </summary>
        private AudioConnect _audioConnection;

         /// <summary>
        /// Init message 
        /// </summary>
        private MsgInit _initSettings;


        /// <summary>
        /// Config Audio Info, what server expected
        /// </summary>
        private readonly IntercomDeviceAudioInfo _audioInfo;

        private readonly IIntercomDeviceInfo _deviceInfo;

        public event EventHandler<Msg> ServerMessage;

        private ClientConnectionState _connState;

        /// <summary>
        /// StateChanged and ServerMessage callbacks are registered on this executor instead of
        /// being invoked directly; Dispose releases it by the same name.
        /// </summary>
        private readonly QueueFunctionExecutor _queueExecutor;
        private readonly bool _disableUdpCapture;

        private bool _isDisposed;

        public ClientConnectionState ConnectionState
        {
            get { return _connState; }
            private set
            {
                // Only a real change raises StateChanged, so repeated assignments of the same
                // state queue nothing.
                if (_connState == value)
                {
                    return;
                }
                _connState = value;
                RaiseStateChanged(value);
            }
        }

        public string UID
        {
            get { return _deviceInfo.DeviceId; }
        }

        public event EventHandler<ClientConnectionState> StateChanged;

        public ClientEmulatorLogic(IDebugLog debug_log, IIntercomDeviceInfo device_info, IMediaSystem media_system,
                                   IntercomDeviceAudioInfo audio_info, bool disableUdpCapture = false)
        {
            // The assignments inside the condition store device_info and media_system while
            // checking them; audio_info may be null, in which case InitHandler starts no audio
            // streams.
            if (debug_log == null || (_deviceInfo = device_info) == null || (_mediaSystem = media_system) == null)
            {
                throw new ArgumentNullException();
            }

            _queueExecutor = QueueFunctionExecutorPool.QueueFunctionExecutor.GetFunctionExecutor(ClientEmulatorLogic.EXECUTOR_CLIENT_NAME);
            _disableUdpCapture = disableUdpCapture;

            _debugStream = debug_log.GetStream(GetType().Name);

            _audioInfo = audio_info;

            // No subscriber can exist yet inside the constructor, so RaiseStateChanged finds no
            // handler and queues nothing.
            ConnectionState = ClientConnectionState.Disconnected;

            _unitType = _deviceInfo.DeviceType.ToString();

            _msgHandShake = new MsgHandshake(_unitType, device_info.DeviceId, device_info.WorkSpace, _deviceInfo.PortData);

            // With no Interval set, System.Timers.Timer uses its 100 ms default, so the first
            // handshake attempt fires about 100 ms after construction; later attempts use
            // TIMER_INTERVAL.
            _handShakeTimer = new System.Timers.Timer();

            // Subscribes the handshake handler and makes the timer one-shot, so each attempt has
            // to re-arm it.
            InitTimer();

            InitClient(_deviceInfo.IpAddr, _deviceInfo.PortControl, device_info.DeviceId);

            InitAudioConnect(debug_log, media_system);

            _handShakeTimer.Start();
        }

        
       

        public void ButtonPress(string btn_id, ButtonAction action)
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                // Button, statistics, GPI and screen requests are dropped without notice unless
                // the handshake has completed.
                if (ConnectionState != ClientConnectionState.Connected)
                {
                    return;
                }
                var btn = new MsgBtn(btn_id, action.ToString());
                _clientConnection.Send(btn);
            }
        }


        public void SendStatistics()
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                if (ConnectionState != ClientConnectionState.Connected)
                {
                    return;
                }
                var stat = new MsgStat();
                // The shared statistics structure is serialized and sent as the message
                // attachment, with its byte count as AttachmentSize.
                var stat_bytes = _curreStat.StructToByte();
                stat.Attachment = stat_bytes;
                stat.AttachmentSize = stat_bytes.Length;
                _clientConnection.Send(stat);
            }
        }


        public void Gpi(int gpi)
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                if (ConnectionState != ClientConnectionState.Connected)
                {
                    return;
                }
                var msg_gpi = new MsgGpi(gpi);
                _clientConnection.Send(msg_gpi);
            }
        }

        public void GetScreen(string screen_id)
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                if (ConnectionState != ClientConnectionState.Connected)
                {
                    return;
                }
                var msg = new MsgGetScreen(screen_id);
                _clientConnection.Send(msg);
            }
        }

        /// <summary>
        /// A control-channel error rebuilds the whole protocol stack before the exception is
        /// logged.
        /// </summary>
        private void Connection_Disconnected(object sender, Exception e)
        {
            ReInitProtocol();
            _debugStream.WriteException(e);
        }

        private void AudioConnection_ConnectionError(object sender, EventArgs e)
        {
            ReInitProtocol();
            _debugStream.Write(LogLevelEnum.Error, "Some problem with AudioConnection");
        }

        private void Connection_MsgReceived(object sender, Msg e)
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return; 
                }
                // Only MsgInit completes the connection; InitHandler runs even when UnitId is
                // empty, but the message is forwarded to subscribers only when UnitId is set.
                if (e is MsgInit)
                {
                    _initSettings = (MsgInit) e;

                    // If the mixer endpoint in the init message cannot be parsed, InitHandler
                    // throws after stopping the timer, and the state does not become Connected.
                    InitHandler(_initSettings.UnitId);
                    if (!string.IsNullOrEmpty(_initSettings.UnitId))
                    {
                        var handler = ServerMessage;
                        if (handler != null)
                            _queueExecutor.RegisterCallBack(new EventHandlerCallBack<Msg>(handler, this, e));
                    }
                }
                else if (e is MsgSetId)
                {
                    // Replacing the handshake does not reconnect; the new ids take effect on the
                    // next handshake attempt.
                    var msg_set_id = (MsgSetId) e;
                    _msgHandShake = new MsgHandshake(_unitType, msg_set_id.UnitId, msg_set_id.WorkspaceId, _deviceInfo.PortData);
                    var handler = ServerMessage;
                    if (handler != null)
                        _queueExecutor.RegisterCallBack(new EventHandlerCallBack<Msg>(handler, this, e));

                }
                else if (e is MsgGetStat)
                {
                    var handler = ServerMessage;
                    if (handler != null)
                        _queueExecutor.RegisterCallBack(new EventHandlerCallBack<Msg>(handler, this, e));
                }
                else if (e is MsgScreen || e is MsgGetGpi || e is MsgSetGpo || e is MsgLed || e is MsgSetProp ||
                         e is MsgRestart)
                {
                    var handler = ServerMessage;
                    if (handler != null)
                        _queueExecutor.RegisterCallBack(new EventHandlerCallBack<Msg>(handler, this, e));
                }
                else if (e is MsgUpdateDevice)
                {
                    try
                    {
                        // File.WriteAllBytes does not create directories, so the per-UID folder
                        // must already exist; any write error is logged and the message is
                        // otherwise ignored.
                        var path = Path.Combine(_baseFirmwareDirecory, UID, FIRMWARE_BIN);
                        File.WriteAllBytes(path, e.Attachment);
                        _debugStream.Write(LogLevelEnum.Error, "Get New Firmware");
                    }
                    catch (Exception exc)
                    {
                        _debugStream.WriteException(exc);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Runs on each timer expiry. While not connected it drops the current control client,
        /// builds a new one on the next address, sends the handshake and re-arms the timer.
        /// </summary>
        private void SendBroadCastHandShake(object sender, ElapsedEventArgs elapsed_event_args)
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                // A completed handshake ends the cycle; RestartTimer also refuses to re-arm while
                // Connected.
                if (ConnectionState == ClientConnectionState.Connected) return;

                // InitClient refuses to replace an existing client, so the old one has to be
                // removed first.
                DeInitClient();

                var ip = GetCurrentClientIp();
                // If GetCurrentClientIp throws here, the timer is not re-armed and no further
                // handshake attempts are scheduled.
                InitClient(ip, _deviceInfo.PortControl, _deviceInfo.DeviceId);
                if (_clientConnection != null)
                {
                    _clientConnection.SendHandshake(_msgHandShake);
                }

                RestartTimer();

                _debugStream.WriteToConsole(LogLevelEnum.Warning, String.Format("Send Broad Cast HandShake on timer En"));
                // The state is set after the timer is re-armed, so an attempt in progress shows as
                // SendingHandShake.
                ConnectionState = ClientConnectionState.SendingHandShake;
            }
        }

        /// <summary>
        /// Public and writable, so a caller can choose the address the next alternation step starts
        /// from.
        /// </summary>
        public string CurrentClientIp;

        private string GetCurrentClientIp()
        {
            // Alternates addresses: with IpAddr "A" and IpAddr2 "B", successive calls return A, B,
            // A, B. With IpAddr2 empty, every call returns A, and a current value that matches
            // neither address falls back to A.
            if (string.IsNullOrEmpty(CurrentClientIp))
            {
                CurrentClientIp = _deviceInfo.IpAddr;
            }
            else if (!string.IsNullOrEmpty(_deviceInfo.IpAddr2) && string.Equals(CurrentClientIp, _deviceInfo.IpAddr))
            {
                CurrentClientIp = _deviceInfo.IpAddr2;
            }
            else
            {
                CurrentClientIp = _deviceInfo.IpAddr;
            }
            // A null result, which only happens when IpAddr is null, is reported as an exception
            // rather than returned.
            if (CurrentClientIp == null)
            {
                throw new NullReferenceException();
            }
            return CurrentClientIp;
        }
        /// <summary>
        /// Init timer with interval @TIMER_INTERVAL
        /// </summary>
        private void InitTimer()
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                if (_handShakeTimer == null) return;
                _handShakeTimer.Elapsed += SendBroadCastHandShake;
                // AutoReset false makes each Elapsed a single shot; the handler re-arms through
                // RestartTimer.
                _handShakeTimer.AutoReset = false;
            }
        }

        /// <summary>
        /// Stop timer
        /// </summary>
        private void StopTimer()
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                if (_handShakeTimer == null) return;
                _handShakeTimer.Stop();
                // Unsubscribing here lets InitTimer subscribe again later without the handler
                // being attached twice.
                _handShakeTimer.Elapsed -= SendBroadCastHandShake;
            }
        }

        /// <summary>
        /// Restart Timer
        /// </summary>
        private void RestartTimer()
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                if (_handShakeTimer == null) return;
                if (ConnectionState == ClientConnectionState.Connected) return;

                // Interval is set on every re-arm, so after the first 100 ms default shot,
                // attempts are 5000 ms apart.
                _handShakeTimer.Interval = TIMER_INTERVAL;
                _handShakeTimer.Start();
            }
        }

        // Reinit on error
        private void ReInitProtocol()
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                // The state is set first, so subscribers see the drop before the parts are
                // rebuilt.
                ConnectionState = ClientConnectionState.SendingHandShake;
                // The timer is stopped and unsubscribed before teardown so that no handshake can
                // run on a half-removed client.
                StopTimer();
                DeInitClient();
                DeInitAudioConnect();

                try
                {
                    var ip = GetCurrentClientIp();
                    InitClient(ip, _deviceInfo.PortControl, _deviceInfo.DeviceId);
                    InitAudioConnect(_debugStream.Parent, _mediaSystem);
                    // InitTimer resubscribes the handler that StopTimer removed, and RestartTimer
                    // arms the next attempt.
                    InitTimer();
                    RestartTimer();
                }
                catch
                {
                    // Only a failure outside InitClient's own handling, such as the null address
                    // from GetCurrentClientIp, ends here; the timer is then left unarmed and the
                    // state reads Disconnected.
                    ConnectionState = ClientConnectionState.Disconnected;
                }
            }
        }

        #region ---- Init / Deinit client elements
        
        /// <summary>
        /// Init control connection protocol, include config for  @receive_ip and @receive_port
        /// </summary>
        /// <param name="receive_ip"></param>
        /// <param name="receive_port"></param>
        /// <param name="uid_client"></param>
        private void InitClient(string receive_ip, int receive_port, string uid_client)
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                _debugStream.WriteToConsole(LogLevelEnum.Warning, string.Format("Create client [{0}:{1}]", receive_ip, receive_port));
                
                
                // Callers must call DeInitClient first; an existing client is kept and the
                // requested address is ignored.
                if (_clientConnection != null)
                {
                    _debugStream.Write(LogLevelEnum.Warning, "Before create new client, delete old one");
                    return;
                }
                try
                {
                    // The field is set before the endpoint is checked, so a failure below leaves a
                    // client with no handlers attached; the next DeInitClient disposes it.
                    _clientConnection = new Client(_debugStream.Parent, receive_ip, uid_client);

                    var ip_end_point = IPEndPointExt.Create(receive_ip, receive_port);
                    if (ip_end_point == null)
                    {
                        throw new ArgumentException();
                    }
                    // Handlers are attached only after the receiver starts, so failures in
                    // StartReceiver leave them detached.
                    _clientConnection.StartReceiver(ip_end_point);

                    _clientConnection.OnMsgReceived += Connection_MsgReceived;
                    _clientConnection.OnError += Connection_Disconnected;
                }
                catch (SocketException e)
                {
                    // Exceptions are logged and not rethrown, so callers go on without knowing
                    // whether a working client exists.
                    _debugStream.Write(LogLevelEnum.Error, String.Format("SOCKET EXCEPTION: {0}", e));
                }
                catch (Exception e)
                {
                    _debugStream.WriteException(e);
                }
            }
        }



        /// <summary>
        /// Deinit control connection
        /// </summary>
        private void DeInitClient()
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                if (_clientConnection == null)
                {
                    _debugStream.Write(LogLevelEnum.Warning, "The client has already been removed");
                    return;
                }
                _debugStream.WriteToConsole(LogLevelEnum.Warning, string.Format("Delete client [{0}]", _clientConnection.ReceiverMain.ReceiverIPEndPoint));
                // Handlers are detached inside the using block and the client is disposed right
                // after, so nothing from it reaches this instance through those handlers anymore.
                using (_clientConnection)
                {
                    _clientConnection.OnMsgReceived -= Connection_MsgReceived;
                    _clientConnection.OnError -= Connection_Disconnected;
                }
                _clientConnection = null;
            }
        }

        /// <summary>
        /// Init RTP connection, which can be configured for audio
        /// </summary>
        /// <param name="debug_log"></param>
        /// <param name="media_system"></param>
        private void InitAudioConnect(IDebugLog debug_log, IMediaSystem media_system)
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                // As with the control client, an existing audio connection is kept, and
                // DeInitAudioConnect has to run first.
                if (_audioConnection != null)
                {
                    _debugStream.Write(LogLevelEnum.Warning, "Before create new audio client, delete old one");
                    return;
                }

                // Connection errors are routed to AudioConnection_ConnectionError, which rebuilds
                // the control and audio parts together.
                _audioConnection = new AudioConnect(media_system, debug_log, _deviceInfo.WriteFiles);
                _audioConnection.ConnectionError += AudioConnection_ConnectionError;
            }
        }



        /// <summary>
        /// Deinit RTP connection
        /// </summary>
        private void DeInitAudioConnect()
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                if (_audioConnection == null)
                {
                    _debugStream.Write(LogLevelEnum.Warning, "The audio client has already been removed");
                    return;
                }
                // The error handler is removed and the connection disposed right after, so a
                // teardown does not trigger another reinitialization through this handler.
                using (_audioConnection)
                {
                    _audioConnection.ConnectionError -= AudioConnection_ConnectionError;
                }
                _audioConnection = null;
            }
        }

        /// <summary>
        /// Initialization of audio server during protocol connection
        /// </summary>
        /// <param name="unit_id"></param>
        private void InitHandler(string unit_id)
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                // Stops the handshake cycle before the connection is configured; if a later step
                // throws, the timer stays stopped.
                StopTimer();
                // Message timeout and retry count come from the server's init message stored just
                // before this call.
                _clientConnection.InitTransport(_initSettings.MsgTimeout, _initSettings.MsgRetry);
                if (_audioInfo != null)
                {
                    // Download is skipped when UDP capture is disabled; upload below still starts.
                    if (!_disableUdpCapture)
                    {
                        // CurrentClientIp is the address used for the handshake that led to this
                        // init message.
                        _audioConnection.StartDownloadingStream(_deviceInfo, _audioInfo.DevRenderInfo, unit_id, CurrentClientIp);
                    }
                    string ip_s1A;
                    int port_s1A;
                    // The primary endpoint is required, and a string that cannot be parsed aborts
                    // the connection with ArgumentException.
                    if (!UdpParser.TryParseHostString(_initSettings.IpS1A, out ip_s1A, out port_s1A))
                    {
                        throw new ArgumentException(string.Format("Couldn't parse {0} to endpoint", _initSettings.IpS1A));
                    }
                    // The reserve endpoint is optional: when IpS2A is empty the reserve address
                    // stays empty and its port stays -1.
                    string ip_s2A = string.Empty;
                    int port_s2A = -1;
                    if ((!string.IsNullOrEmpty(_initSettings.IpS2A)) && (!(UdpParser.TryParseHostString(_initSettings.IpS2A, out ip_s2A, out port_s2A))))
                    {
                        throw new ArgumentException(string.Format("Couldn't parse {0} to endpoint", _initSettings.IpS2A));
                    }

                    var client_data = new IntercomClientData
                        {
                            ClientId = unit_id,
                            MixerAddress = ip_s1A,
                            MixerPort = port_s1A,
                            MixerAddressReserve = ip_s2A,
                            MixerPortReserve = port_s2A

                        };
                    _audioConnection.StartUploadingStream(_deviceInfo, _audioInfo.DevSourceInfo, client_data, _audioInfo.FileToLoop);
                }
                // Reached only after every step above succeeded; with null audio info no streams
                // are started, but the state still becomes Connected.
                ConnectionState = ClientConnectionState.Connected;
            }
        }
        #endregion
        private void RaiseStateChanged(ClientConnectionState state)
        {
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                // The handler is copied to a local first, so a subscriber removed at the same
                // moment does not cause a null invocation.
                var handler = StateChanged;
                if (handler != null)
                    _queueExecutor.RegisterCallBack(new EventHandlerCallBack<ClientConnectionState>(handler, this, state));
            }
        }

        // Dispose control elements, e.g. timer
        public void Dispose()
        {
            // The disposal steps run before _isDisposed is set, because StopTimer and both DeInit
            // methods return early once the flag is true.
            using (new DbgLock(this))
            {
                if (_isDisposed)
                {
                    return;
                }
                QueueFunctionExecutorPool.QueueFunctionExecutor.ReleaseFunctionExecutor(EXECUTOR_CLIENT_NAME);
                // StopTimer runs inside the using, so the handler is detached before the timer is
                // disposed.
                using (_handShakeTimer)
                {
                    StopTimer();
                }
                DeInitAudioConnect();
                DeInitClient();
                // Set last, after teardown; from here on every guarded method returns immediately.
                _isDisposed = true;
            }
        }
    }
}
