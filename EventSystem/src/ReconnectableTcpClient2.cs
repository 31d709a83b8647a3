/*
 * Keeps one TCP connection to a fixed address and port on a background thread, driven by a small
 * state machine. Callers only set a desired state (Connect, Disconnect) or enqueue buffers (Send),
 * and SocketProc applies them. Each pass runs UpdateStateMachine under SyncLock, idles up to a
 * second while not Connected, and otherwise polls the socket with Socket.Select to read into a
 * shared buffer and write queued data. Transitions on the thread go through SetInternalState,
 * which raises ConnectionStatusChanged. CloseClient raises ClientDisposed, closes the socket and
 * nulls Client, so ConnectInternal builds a new TcpClient on the next attempt.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using D23API.driver;
using TORBEVIA.Diagnostics;
using NetHelpers;
using CommonUtils.Log.Helpers;

namespace EventSystem
{
    public class ReconnectableTcpClient2 : IEventDrivenTcp, IDisposable
    {
        /// <summary>
        /// Created in Initialize. SocketProc holds it around the state machine and each socket
        /// pass. Client is null whenever no connection object exists, such as after CloseClient or
        /// before the first attempt from the address-and-port constructor.
        /// </summary>
        public object SyncLock { get; private set; }
        public TcpClient Client { get; private set; }

        #region Disposition
        private bool _isDisposed;

        /// <summary>
        /// The thread is cancelled and joined first, so no state-machine or socket pass is still
        /// running when the event and socket are released. CloseClient raises ClientDisposed, but
        /// no status event is raised here.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            _cancellationTokenSource.Cancel();
            _threadConsumer.Join();

            _autoResetEvent.Dispose();

            CloseClient();
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Events
        /// <summary>
        /// Empty delegates let every raise skip null checks; each raise is still wrapped in
        /// try/catch and logged.
        /// </summary>
        public event ConnectionStatusChanged ConnectionStatusChanged = delegate { };
        public event DataReceived DataReceived = delegate { };
        public event ClientDispose ClientDisposed = delegate { };
        #endregion


        #region Membres
        /// <summary>
        /// What callers have asked for, kept apart from _internalState, which is the state the
        /// thread has actually reached.
        /// </summary>
        private enum TcpClientDesiredState
        {
            Connected = 2,
            Disconnected = 3,
        }

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly IPAddress _ip;
        private readonly int _port;
        private readonly bool _autoreconnect;
        private readonly byte[] _dataBuffer = new byte[16 * 1024];
        private readonly AutoResetEvent _autoResetEvent = new AutoResetEvent(false);
        private readonly List<Socket> _receiveSockets = new List<Socket>();
        private readonly List<Socket> _writeSockets = new List<Socket>();
        private Thread _threadConsumer;
        /// <summary>
        /// Replaced by DisconnectInternal so nothing queued for an old connection goes out on a new
        /// one. _pendingSend holds the unsent tail of a partly sent buffer and is cleared by
        /// CloseClient.
        /// </summary>
        private ConcurrentQueue<byte[]> _sendQueue = new ConcurrentQueue<byte[]>();
        private byte[] _pendingSend;
        private ConnectionStatus _internalState = ConnectionStatus.Disconnected;
        private TcpClientDesiredState _desiredState = TcpClientDesiredState.Disconnected;
        #endregion

        public ReconnectableTcpClient2(IPAddress ip, int port, bool autoreconnect = true)
        {
            _ip = ip;
            _port = port;
            _autoreconnect = autoreconnect;
            Initialize();
        }

        /// <summary>
        /// Connect on this instance finds Client already connected, so ConnectInternal returns true
        /// without dialling. If making the socket non-blocking throws, Client is dropped and
        /// Connect later dials the endpoint's address and port afresh.
        /// </summary>
        public ReconnectableTcpClient2(TcpClient client, bool autoreconnect = false)
        {
            if (client.Client.RemoteEndPoint is IPEndPoint ipEndPoint)
            {
                _ip = ipEndPoint.Address;
                _port = ipEndPoint.Port;
            }
            else
            {
                throw new ArgumentNullException();
            }

            _autoreconnect = autoreconnect;
            Client = client;

            try
            {
                Client.Client.Blocking = false;
                // Idle until Connect, so that its owner has attached its handlers before the first read.
                _internalState = ConnectionStatus.Disconnected;
                _desiredState = TcpClientDesiredState.Disconnected;
            }
            catch (Exception e)
            {
                Client = null;
                _internalState = ConnectionStatus.Disconnected;
                _desiredState = TcpClientDesiredState.Disconnected;

                LogException(e);
            }

            Initialize();            
        }

        /// <summary>
        /// The lock exists before the thread starts because SocketProc locks on it at once.
        /// </summary>
        private void Initialize()
        {
            SyncLock = new object();

            _threadConsumer = new Thread(SocketProc)
            {
                IsBackground = true
            };

            _threadConsumer.Start();
        }

        #region Threaded socket

        /// <summary>
        /// While not Connected, each pass waits up to 1000 ms for cancellation or for Connect's
        /// signal. With auto-reconnect a failed attempt therefore repeats about every 1.1 s (100 ms
        /// pause plus the wait). Disconnect gives no signal, so while idle it is seen when the
        /// current wait ends.
        /// </summary>
        private void SocketProc()
        {
            while (!_cancellationTokenSource.IsCancellationRequested)
            {

                lock (SyncLock)
                    UpdateStateMachine();

                if (_internalState != ConnectionStatus.Connected)
                {
                    WaitHandle.WaitAny(new WaitHandle[] { _cancellationTokenSource.Token.WaitHandle, _autoResetEvent }, 1000);
                    continue;
                }

                _receiveSockets.Clear();
                _writeSockets.Clear();

                lock (SyncLock)
                {
                    try
                    {
                        _receiveSockets.Add(Client.Client);
                        _writeSockets.Add(Client.Client);

                        // The timeout is in microseconds, so 1000 waits at most 1 ms.
                        Socket.Select(_receiveSockets, _writeSockets, null, 1000);

                        if (_receiveSockets.Count > 0)
                            ReadMessage();

                        if (_writeSockets.Count > 0)
                            WriteMessage();
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }

                // A connected socket is nearly always writable, so this sleep keeps an idle
                // connection from spinning the thread.
                Thread.Sleep(1);
            }
        }

        #endregion

        #region State machine

        /// <summary>
        /// Raises the event on every call, even for an unchanged state. Handlers run on the socket
        /// thread while SyncLock is held.
        /// </summary>
        private void SetInternalState(ConnectionStatus state)
        {
            _internalState = state;

            try { ConnectionStatusChanged(this, state); } catch (Exception e) { LogException(e); }
        }

        /// <summary>
        /// Connected, on a disconnect request, closes the socket, drops the queue and reports
        /// DisconnectedByUser. If the socket is gone or the check throws, it reports
        /// DisconnectedByHost. The default case covers Disconnected, DisconnectedByUser,
        /// DisconnectedByHost and Error. After a host drop the desired state is still Connected, so
        /// the next pass enters Connecting and redials whatever _autoreconnect is; that flag only
        /// decides what a failed attempt does.
        /// </summary>
        private void UpdateStateMachine()
        {
            switch (_internalState)
            {
                case ConnectionStatus.Connecting:

                    // User asked to diconnect while trying to connect
                    if (_desiredState == TcpClientDesiredState.Disconnected)
                    {
                        SetInternalState(ConnectionStatus.DisconnectedByUser);
                        break;
                    }

                    if (ConnectInternal())
                    {
                        SetInternalState(ConnectionStatus.Connected);
                        break;
                    }

                    // Not connected, retry or set error state?
                    if (_autoreconnect)
                    {
                        Thread.Sleep(100);
                        break;
                    }

                    // Without auto-reconnect the wish to connect is dropped, so Error stays until a
                    // later Connect restarts connecting through the default case.
                    _desiredState = TcpClientDesiredState.Disconnected;
                    SetInternalState(ConnectionStatus.Error);                    
                    break;

                case ConnectionStatus.Connected:
                    // Asked to diconnect
                    if (_desiredState == TcpClientDesiredState.Disconnected)
                    {
                        DisconnectInternal();
                        SetInternalState(ConnectionStatus.DisconnectedByUser);
                        break;
                    }

                    // Check host connection
                    try
                    {
                        if (Client.Connected)
                            break;
                    }
                    catch (Exception)
                    {
                        // None other actions...
                    }

                    DisconnectedByHost();
                    break;

                default:
                    if (_desiredState == TcpClientDesiredState.Connected) 
                        SetInternalState(ConnectionStatus.Connecting);
                    break;
                
            }
        }

        #endregion

        #region Active connection methods

        /// <summary>
        /// A new client is made non-blocking. A client that is already connected, such as a wrapped
        /// one, is accepted as is. Otherwise it connects in blocking mode so Connect waits for the
        /// result, holding the lock meanwhile, then switches back for the Receive/Send loops. A
        /// SocketException such as a refused connection keeps the client object for the next
        /// attempt; other failures close it.
        /// </summary>
        private bool ConnectInternal()
        {
            if (Client == null)
            {
                try
                {
                    Client = new TcpClient(AddressFamily.InterNetwork)
                    {
                        NoDelay = true,
                        ReceiveTimeout = 2000,
                        Client = { Blocking = false }
                    };
                }
                catch (Exception e)
                {
                    LogException(e);
                    return false;
                }
            }

            try
            {
                // Already blocking connected
                if (Client.Connected) 
                    return true;

                // Connect blocking mode
                Client.Client.Blocking = true;
                Client.Connect(_ip, _port);
                Client.Client.Blocking = false;

                // Connected async mode
                if (Client.Connected) 
                    return true;

                // Not connected
                CloseClient();
                return false;
            }
            catch (SocketException)
            {
                // Restoring back to none blocking mode
                try
                {
                    if (Client != null)
                        Client.Client.Blocking = false;
                }
                catch (Exception e)
                {
                    LogException(e, "ConnectInternal->Blocking");
                    CloseClient();
                }
            }
            catch (Exception e)
            {
                LogException(e, "ConnectInternal->Connect");
                CloseClient();
            }

            return false;
        }

        /// <summary>
        /// Besides closing, drops queued buffers so none reach a later connection.
        /// </summary>
        private void DisconnectInternal()
        {
            CloseClient();
            
            if (_sendQueue.Any())
                _sendQueue = new ConcurrentQueue<byte[]>();
        }

        /// <summary>
        /// The status is raised before closing, so handlers still find Client set.
        /// </summary>
        private void DisconnectedByHost()
        {
            SetInternalState(ConnectionStatus.DisconnectedByHost);
            CloseClient();
        }

        /// <summary>
        /// The null check makes repeat calls harmless: ClientDisposed is raised once per client
        /// object, before Close, while the socket can still be reached.
        /// </summary>
        private void CloseClient()
        {
            if (Client == null)
                return;

            try { ClientDisposed(this); } catch (Exception e) { LogException(e, "CloseClient->ClientDisposed"); }

            try { Client.Close(); } catch (Exception e) { LogException(e); }

            Client = null;            
            // The rest of a partly sent buffer belongs to the closed connection.
            _pendingSend = null;
        }

        #endregion

        #region Operations

        /// <summary>
        /// The socket is non-blocking, so the loop drains all waiting data; when none is left
        /// Receive throws a SocketException, which is ignored and ends the pass with the connection
        /// kept. Handlers get the shared 16 KiB buffer, overwritten by the next Receive. Any other
        /// exception counts as a host drop.
        /// </summary>
        private void ReadMessage()
        {
            try
            {
                int length;
                while ((length = Client.Client.Receive(_dataBuffer)) != 0)
                {
                    if (length == 0)
                        return;

                    try { DataReceived(this, _dataBuffer, length); } catch (Exception e) { LogException(e, "ReadMessage->DataReceived"); }
                }

                // Receive gives 0 once the host has closed the connection.
                DisconnectedByHost();
            }
            catch (SocketException)
            {
            }
            catch (Exception e)
            {
                LogException(e);
                DisconnectedByHost();
            }
        }

        /// <summary>
        /// Sends at most one buffer per pass, the leftover tail first. Example: a 10000-byte buffer
        /// of which 6000 bytes are accepted leaves a 4000-byte tail. An error other than Success or
        /// WouldBlock is thrown, logged and handled as a host drop, which also discards the tail.
        /// </summary>
        private void WriteMessage()
        {
            var data = _pendingSend;
            _pendingSend = null;
            if (data == null && !_sendQueue.TryDequeue(out data)) return;

            try
            {
                int sent = Client.Client.Send(data, 0, data.Length, SocketFlags.None, out var error);
                if (error != SocketError.Success && error != SocketError.WouldBlock)
                    throw new SocketException((int)error);
                // The non-blocking socket may take only part of the buffer; the rest goes first on
                // the next pass.
                if (sent < data.Length)
                    _pendingSend = data.Skip(sent).ToArray();
            }
            catch (Exception e)
            {
                LogException(e);
                DisconnectedByHost();
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Buffers are queued only while Connected and are otherwise ignored. The array is kept by
        /// reference, so the caller must not change it afterwards.
        /// </summary>
        public void Send(byte[] prepare_event_to_post)
        {
            if (_internalState == ConnectionStatus.Connected)
            {
                _sendQueue.Enqueue(prepare_event_to_post);
            }          
        }

        /// <summary>
        /// The signal wakes the thread from its wait of up to 1000 ms so the attempt starts at
        /// once.
        /// </summary>
        public void Connect()
        {
            _desiredState = TcpClientDesiredState.Connected;
            _autoResetEvent.Set();
        }

        /// <summary>
        /// Only the desired state changes; the next pass of the state machine closes the socket.
        /// </summary>
        public void Disconnect()
        {
            _desiredState = TcpClientDesiredState.Disconnected;
        }
        #endregion

        /// <summary>
        /// Raises Connected on the caller's thread only when the socket reports connected and the
        /// state machine agrees. Otherwise it raises Error, including when Client is null and the
        /// check throws.
        /// </summary>
        public void ConnectServer()
        {
            var st = ConnectionStatus.Error;
            try
            {
                if (Client.Connected)
                {
                    if (_internalState == ConnectionStatus.Connected)
                    {
                        st = ConnectionStatus.Connected;
                    }
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
           
            try { ConnectionStatusChanged(this, st); } catch (Exception e) { LogException(e, "ConnectServer->ConnectionStatusChanged"); }
            
        }

        /// <summary>
        /// Labels the message with the calling method's name, filled in by CallerMemberName unless
        /// a label is passed, and the expanded exception.
        /// </summary>
        private void LogException(Exception e, [CallerMemberName] string method = null)
        {
            Debug.WriteLine(
                "ReconnectableTcpClient - {0} - catched exception: {1}",
                method ?? "unknown",
                ExceptionExpander.Expand(e));
        }
    }
}
