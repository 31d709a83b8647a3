/*
 * Keeps one TCP connection to a fixed address and port alive on a background thread, which reads
 * incoming bytes into a shared buffer, drains a queue of outgoing buffers and raises status
 * events. Connect, Disconnect and Send only set flags, enqueue or close under _syncRoot, and wake
 * the thread through _autoResetEvent. Each pass of the thread runs ChangeState to bring the
 * observed state (_currentState) in line with the wanted one (_expectedState), then polls the
 * socket with Socket.Select. DisconnectInternal is where the socket gets closed and pending output
 * is dropped; with auto-reconnect it sets the wanted state back to Connected so the loop retries.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EventSystem
{
    [Obsolete]
    public class ReconnectableTcpClient : IEventDrivenTcp, IDisposable
    {
        /// <summary>
        /// The same lock the socket thread holds while it changes state and during each select,
        /// read and write pass, so outside code that takes it keeps that pass from running.
        /// </summary>
        public object SyncLock => _syncRoot;

        #region Disposition
        private bool _isDisposed;

        /// <summary>
        /// Cancelling first makes SocketProc leave its loop, because WaitAny returns at once on the
        /// token's handle. Join then waits for it, so the socket is closed with DisconnectedByUser
        /// and the event is disposed only once no pass is running. The using block disposes the
        /// token source last.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            using (_cancellationTokenSource)
            {
                _cancellationTokenSource.Cancel();
                _threadConsumer.Join();
                DisconnectInternal(false, ConnectionStatus.DisconnectedByUser);

                _autoResetEvent.Dispose();
            }

            GC.SuppressFinalize(this);
        }
        #endregion

        #region Events
        public event ConnectionStatusChanged ConnectionStatusChanged;
        public event DataReceived DataReceived;
        public event ClientDispose ClientDisposed;
        #endregion
        public TcpClient Client => _tcpClient;

        #region Membres

        /// <summary>
        /// The wanted state (only Connected or Disconnected is assigned) and the observed state.
        /// They are volatile because Send reads both from caller threads without taking the lock.
        /// </summary>
        private volatile ConnectionStatus _expectedState;
        private volatile ConnectionStatus _currentState;
        /// <summary>
        /// Set by Connect and cleared by ConnectInternal, so ChangeState makes the first attempt
        /// after a Connect exactly once; later retries come through the Connecting state.
        /// </summary>
        private volatile bool _needConnect;

        private readonly int _port;
        private readonly IPAddress _ip;
        private readonly bool _autoreconnect;

        private readonly Thread _threadConsumer;
        private TcpClient _tcpClient;
        /// <summary>
        /// Replaced rather than cleared in DisconnectInternal. _pendingSend holds the unsent tail
        /// of a partly sent buffer, which goes out before anything new is dequeued.
        /// </summary>
        private ConcurrentQueue<byte[]> _sendQueue = new ConcurrentQueue<byte[]>();
        private byte[] _pendingSend;
        #endregion

        /// <summary>
        /// Starts Disconnected with an unconnected IPv4 socket and a 2000 ms receive timeout. The
        /// thread runs at once but idles in its wait until Connect.
        /// </summary>
        public ReconnectableTcpClient(IPAddress ip, int port, bool autoreconnect = true)
        {
            _ip = ip;
            _port = port;
            _autoreconnect = autoreconnect;

            _expectedState = ConnectionStatus.Disconnected;
            _currentState = ConnectionStatus.Disconnected;

            _tcpClient = new TcpClient(AddressFamily.InterNetwork)
            {
                NoDelay = true,
                ReceiveTimeout = 2000
            };

            _threadConsumer = new Thread(SocketProc)
            {
                IsBackground = true
            };

            _threadConsumer.Start();
        }

        /// <summary>
        /// Wraps an existing TcpClient, taking the address and port from its remote endpoint so any
        /// reconnect dials the same peer. It throws when there is no IPEndPoint. A socket that is
        /// already connected is made non-blocking and adopted as Connected, so the thread serves it
        /// straight away. Any error here leaves it Disconnected.
        /// </summary>
        public ReconnectableTcpClient(TcpClient client, bool autoreconnect = false)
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
            _tcpClient = client;

            try
            {
                _tcpClient.Client.Blocking = false;
                if (_tcpClient.Client.Connected)
                {
                    _expectedState = ConnectionStatus.Connected;
                    _currentState = ConnectionStatus.Connected;
                }
                else
                {
                    _currentState = ConnectionStatus.Disconnected;
                    _expectedState = ConnectionStatus.Disconnected;
                }
            }
            catch (Exception)
            {
                _currentState = ConnectionStatus.Disconnected;
                _expectedState = ConnectionStatus.Disconnected;

            }

            _threadConsumer = new Thread(SocketProc)
            {
                IsBackground = true
            };

            _threadConsumer.Start();
        }

        /// <summary>
        /// Raises ConnectionStatusChanged on the caller's thread without the lock: Connected only
        /// when the socket reports connected and the state machine agrees, otherwise Error,
        /// including when the check throws.
        /// </summary>
        public void ConnectServer()
        {
            var st = ConnectionStatus.Error;
            try
            {
                if (_tcpClient.Connected)
                {
                    if (_currentState == ConnectionStatus.Connected)
                    {
                        st = ConnectionStatus.Connected;
                    }
                }
            }
            catch (Exception)
            {
               
            }
            ConnectionStatusChanged?.Invoke(this, st);
        }

        #region Thread socket
        /// <summary>
        /// Each pass reconciles state under the lock. While Disconnected or Connecting it waits up
        /// to 1000 ms for cancellation or for Connect/Disconnect's signal. Cancellation and timeout
        /// go back to the loop head, which checks the token and runs ChangeState again. Only the
        /// event signal falls through to a select in the same pass, and there any exception from an
        /// unconnected socket ends in the catch.
        /// </summary>
        private void SocketProc()
        {
            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                bool need_waiting;

                lock (_syncRoot)
                {
                    ChangeState();
                    need_waiting = (_currentState == ConnectionStatus.Disconnected)
                                   || (_currentState == ConnectionStatus.Connecting);
                }

                if (need_waiting)
                {
                    switch (WaitHandle.WaitAny(new WaitHandle[] { _cancellationTokenSource.Token.WaitHandle, _autoResetEvent }, 1000))
                    {
                        case 0: 
                            continue;
                        case 1: 
                            break;
                        case WaitHandle.WaitTimeout: 
                            continue;
                    }
                }

                // Select removes sockets that are not ready from these lists, so they are refilled
                // on every pass.
                _receiveSockets.Clear();
                _writeSockets.Clear();

                lock (_syncRoot)
                {
                    try
                    {
                        _receiveSockets.Add(_tcpClient.Client);
                        _writeSockets.Add(_tcpClient.Client);

                        // The timeout is in microseconds, so 1000 waits at most 1 ms.
                        Socket.Select(_receiveSockets, _writeSockets, null, 1000);

                        if (_receiveSockets.Count > 0)
                            ReadMessage();

                        if (_writeSockets.Count > 0)
                            WriteMessage();
                    }
                    catch (Exception)
                    {
                    }                 
                }

                // A connected socket is nearly always writable, so Select returns at once. This
                // sleep keeps an idle connection from spinning the thread at full speed.
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// The socket is non-blocking, so the loop drains all waiting data; when none is left
        /// Receive throws, and the outer catch ends the pass. Each chunk of up to 16 KiB is handed
        /// over in the same _dataBuffer, which the next Receive overwrites, so handlers must copy
        /// what they keep. A throwing handler does not stop the loop.
        /// </summary>
        private void ReadMessage()
        {
            try
            {
                int length;
                while ((length = _tcpClient.Client.Receive(_dataBuffer)) != 0)
                {
                    try
                    {
                        if (length == 0 || DataReceived == null) return;
                        DataReceived(this, _dataBuffer, length);
                    }
                    catch (Exception)
                    {
                    }                    
                }

                // Receive returned 0: the peer closed the connection.
                DisconnectInternal(_autoreconnect && _expectedState == ConnectionStatus.Connected, ConnectionStatus.DisconnectedByHost);
            }
            catch (Exception)
            {
            }            
        }

        /// <summary>
        /// Sends at most one buffer per pass, the leftover tail first. Example: a 10000-byte buffer
        /// of which Send accepts 6000 with Success or WouldBlock leaves a 4000-byte _pendingSend
        /// for the next writable pass, keeping byte order ahead of queued buffers.
        /// </summary>
        private void WriteMessage()
        {
            byte[] data = _pendingSend;
            _pendingSend = null;
            if (data == null && !_sendQueue.TryDequeue(out data)) return;

            try
            {
                SocketError error;
                int sent = _tcpClient.Client.Send(data, 0, data.Length, SocketFlags.None, out error);
                if (sent < data.Length && (error == SocketError.Success || error == SocketError.WouldBlock))
                    _pendingSend = data.Skip(sent).ToArray();
            }
            catch
            {
            }
        }

        #endregion

        #region State machine
        
        /// <summary>
        /// Runs only from SocketProc under _syncRoot. First, a pending Connect is attempted; on
        /// failure listeners are told even though the state is Connecting. Next, the socket is
        /// polled: connected gives Connected, anything else goes through DisconnectInternal with
        /// DisconnectedByHost if a connection was wanted, else Error. Last, the wanted state is
        /// applied. Example: with auto-reconnect, a dropped link leaves Connected/Connecting after
        /// the poll, so the Connecting case below dials again in the same pass.
        /// </summary>
        private void ChangeState()
        {
            // try to connect
            if (_needConnect)
            {
                if (!ConnectInternal())
                {
                    // force_notification is needed because DisconnectInternal stays silent while
                    // the state is Connecting, which Connect has just set.
                    DisconnectInternal(_autoreconnect && _expectedState == ConnectionStatus.Connected, ConnectionStatus.DisconnectedByHost, true);
                }
            }

            try
            {
                // if connection is ok
                if (_tcpClient.Connected)
                    ChangeSatus(ConnectionStatus.Connected);
                else
                // if connection was lost
                    DisconnectInternal(_autoreconnect && _expectedState == ConnectionStatus.Connected, _expectedState == ConnectionStatus.Connected ? ConnectionStatus.DisconnectedByHost : ConnectionStatus.Error, false);
            }
            catch (Exception)
            {
                DisconnectInternal(_autoreconnect && _expectedState == ConnectionStatus.Connected, _expectedState == ConnectionStatus.Connected ? ConnectionStatus.DisconnectedByHost : ConnectionStatus.Error, false);                                
            }
            // STATE transition

            switch (_expectedState)
            {
                case ConnectionStatus.Connected:
                    switch (_currentState)
                    {
                        case ConnectionStatus.Disconnected:
                        case ConnectionStatus.Connected:
                        case ConnectionStatus.AutoReconnecting:
                            break;
                        case ConnectionStatus.Connecting:
                            {
                                // A failed attempt leaves the state Connecting, so the next pass
                                // retries about once a second, after the wait in SocketProc.
                                if (ConnectInternal())
                                {
                                    ChangeSatus(ConnectionStatus.Connected);
                                }
                            }
                            break;
                    }
                    break;
                case ConnectionStatus.Disconnected:
                    {
                        switch (_currentState)
                        {
                            case ConnectionStatus.Connecting:
                            // we need to go to disconnect       
                            case ConnectionStatus.Connected:
                                // we need to go to disconnect
                                DisconnectInternal(_autoreconnect && _expectedState == ConnectionStatus.Connected, ConnectionStatus.DisconnectedByUser, false);
                                // Set explicitly because the DisconnectInternal call above already
                                // resolves to Disconnected only when _expectedState is
                                // Disconnected.
                                _currentState = ConnectionStatus.Disconnected;
                                break;
                            case ConnectionStatus.AutoReconnecting:
                                // we need wait
                                break;
                            case ConnectionStatus.Disconnected:
                                break;
                        }
                    }
                    break;
                case ConnectionStatus.AutoReconnecting:
                    break;
            }
        }

        /// <summary>
        /// Raises the event only on a real change, so the Connected poll on every pass does not
        /// repeat it.
        /// </summary>
        private void ChangeSatus(ConnectionStatus new_state)
        {
            if (_currentState != new_state)
            {
                _currentState = new_state;
                ConnectionStatusChanged?.Invoke(this, _currentState);
            }
        }
        #endregion

        #region Active connection methods

        /// <summary>
        /// Connects in blocking mode so that Connect waits for the result (stalling the socket
        /// thread while it holds the lock), then turns blocking off for the Receive/Send loops. If
        /// the first attempt fails or throws, for example on a client that DisconnectInternal has
        /// closed, a fresh TcpClient is built and dialled once more. Any exception from that gives
        /// false.
        /// </summary>
        private bool ConnectInternal()
        {
            _needConnect = false;

            try
            {
                try
                {
                    if (_tcpClient.Connected)
                        return _tcpClient.Connected;

                    //trying to connect 
                    _tcpClient.Client.Blocking = true;
                    _tcpClient.Connect(_ip, _port);
                    _tcpClient.Client.Blocking = false;

                    if (_tcpClient.Connected)
                        return true;
                }
                catch (Exception)
                {
                    // none other actions...
                }

                _tcpClient = new TcpClient(AddressFamily.InterNetwork)
                {
                    NoDelay = true,
                    ReceiveTimeout = 2000
                };


                _tcpClient.Connect(_ip, _port);
                _tcpClient.Client.Blocking = false;
                return _tcpClient.Connected;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Notifies only when leaving Connected or another active state, so the idle polls in
        /// ChangeState stay silent. With force_notification on an active state the event is raised
        /// twice. With try_connecting the states become Connected/Connecting so the next pass dials
        /// again. Dropping the queue and the pending tail keeps old data off a new connection.
        /// </summary>
        private void DisconnectInternal(bool try_connecting, ConnectionStatus connection_status, bool force_notification = false)
        {
            if (_currentState != ConnectionStatus.Disconnected && _currentState != ConnectionStatus.Connecting)
                ConnectionStatusChanged?.Invoke(this, connection_status);
            if (force_notification && ConnectionStatusChanged != null)
                ConnectionStatusChanged(this, connection_status);                

            _expectedState = try_connecting ? ConnectionStatus.Connected : ConnectionStatus.Disconnected;
            _currentState = try_connecting ? ConnectionStatus.Connecting : ConnectionStatus.Disconnected;

            if (_tcpClient != null)
            {
                try
                {
                    _tcpClient.Close();
                }
                catch (Exception)
                {
                }

                // Raised whenever a client object exists, even if Close threw.
                ClientDisposed?.Invoke(this);
            }

            if (_sendQueue.Any())
                _sendQueue = new ConcurrentQueue<byte[]>();
            _pendingSend = null;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Buffers are queued only while both states are Connected, and are otherwise ignored. The
        /// array is queued by reference, so the caller must not change it afterwards.
        /// </summary>
        public void Send(byte[] prepare_event_to_post)
        {
            if (_currentState == ConnectionStatus.Connected && _expectedState == ConnectionStatus.Connected)
            {
                _sendQueue.Enqueue(prepare_event_to_post);
            }          
        }

        /// <summary>
        /// Moving Disconnected to Connecting takes SocketProc out of its idle case. Set wakes the
        /// thread from its wait of up to 1000 ms so the attempt starts at once.
        /// </summary>
        public void Connect()
        {
            lock (_syncRoot)
            {
                _expectedState = ConnectionStatus.Connected;
                _needConnect = true;

                if (_currentState == ConnectionStatus.Disconnected)
                    _currentState = ConnectionStatus.Connecting;
            }

            _autoResetEvent.Set();
        }

        /// <summary>
        /// Closes at once on the caller's thread, raising DisconnectedByUser if a connection was
        /// active. The signal lets the loop see the new state without waiting out its timeout.
        /// </summary>
        public void Disconnect()
        {
            lock (_syncRoot)
            {
                _needConnect = false;
                DisconnectInternal(false, ConnectionStatus.DisconnectedByUser);
            }
            _autoResetEvent.Set();
        }

        #endregion

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly ArrayList _receiveSockets = new ArrayList();
        private readonly ArrayList _writeSockets = new ArrayList();

        /// <summary>
        /// One 16 KiB receive buffer, reused by every Receive and passed as-is to DataReceived.
        /// </summary>
        private readonly byte[] _dataBuffer = new byte[16 * 1024];
        private readonly AutoResetEvent _autoResetEvent = new AutoResetEvent(false);
        private readonly object _syncRoot = new object();
    }
}
