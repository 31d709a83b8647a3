/*
 * Receives UDP datagrams on a local IPv4 endpoint using a dedicated thread. Start binds a socket
 * and starts the thread, which polls with Select, reads each datagram into one 64 KiB buffer and
 * raises OnPacketReceived, or OnError for a failed read, on that thread. One lock guards the
 * socket, the started flag and the last sender; the thread holds it only around Select and
 * ReceiveFrom and releases it before raising events. Stop clears the flag, waits for the thread
 * and closes the socket, after which Start may bind again.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TORBEVIA.Core;

namespace UDPHelper
{
    /// <summary>
    /// Packet is the receiver's whole buffer; only the first PacketLength bytes belong to this
    /// datagram.
    /// </summary>
    public struct UdpPacket
    {
        public byte[] Packet;
        public int PacketLength;

        public UdpPacket(byte[] packet, int packet_length)
        {
            Packet = packet;
            PacketLength = packet_length;
        }
    }

    public class UdpReceiver : IDisposable
    {
        private bool _isDisposed;
        private readonly IDebugLogStream _dbgLogStream;
        private readonly DebugLogOption _udpEventsDbgOption;
        private IPEndPoint _endPoint;    // the remote endpoint we received from
        private IPEndPoint _endPointUdpReceiver; // our local endpoint we bind on to listen

        public event EventHandler<Exception> OnError;

        public event EventHandler<UdpPacket> OnPacketReceived;

        public IPEndPoint ReceiverIPEndPoint
        {
            get
            {
                // The unlocked check lets reads before Start skip the lock; the locked read
                // returns the endpoint given to Start, or None with port 0.
                if (_endPointUdpReceiver == null)
                {
                    return new IPEndPoint(IPAddress.None, 0);
                }
                using (new DbgLock(_locker))
                {
                    return _endPointUdpReceiver ?? new IPEndPoint(IPAddress.None, 0);
                }
            }
        }

        public IPEndPoint SenderIPEndPoint
        {
            get
            {
                // Stays None:0 until the first non-empty datagram arrives, then holds the sender
                // of the latest one.
                if (_endPoint == null)
                {
                    return new IPEndPoint(IPAddress.None, 0);
                }
                using (new DbgLock(_locker))
                {
                    return _endPoint ?? new IPEndPoint(IPAddress.None, 0);
                }
            }
        }
        private static readonly IPEndPoint _any = new IPEndPoint(IPAddress.Any, 0);

        private bool _isStarted;
        private Socket _client;
        private Thread _receiveThread;

        private readonly object _locker = new object();
        /// <summary>
        /// 65536 bytes exceeds the largest UDP payload, so no datagram is truncated.
        /// </summary>
        private readonly byte[] _mBuffer = new byte[65536];

        public UdpReceiver(IDebugLog dbg_log)
        {
            _dbgLogStream = dbg_log.GetStream(this.GetType().Name);
            _udpEventsDbgOption = dbg_log.GetOption("IntercomUdpEvents");
        }

        private void CreateSocket()
        {
            if (_client != null)
            {
                _dbgLogStream.Write(LogLevelEnum.Error, "Client isnt null");
            }

            if (_client != null && _client.Connected)
            {
                throw new ArgumentException(string.Format("Socket with address {0} already started", _client.RemoteEndPoint));
            }
            _client = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        }

        public void Start(IPEndPoint receive_end_point)
        {
            using (new DbgLock(_locker))
            {
                if (_isStarted)
                {
                    throw new ArgumentException("Already started");
                }
                _endPointUdpReceiver = receive_end_point;

                CreateSocket();
                // If Bind throws, the flag stays false and no thread exists, so Start may be tried
                // again.
                _client.Bind(_endPointUdpReceiver);
                {
                    if (_udpEventsDbgOption.IsActive)
                    {
                        UdpLogger.TraceUdpReceiverEvent(_dbgLogStream,
                            $"Udp receiver is opened on {_endPointUdpReceiver.Address}:{_endPointUdpReceiver.Port} buffers: rcv={_client.ReceiveBufferSize} snd={_client.SendBufferSize}");
                    }
                }

                _receiveThread = new Thread(ReceiveThread);
                // Set before the thread starts, or its while test could see false and return at
                // once.
                _isStarted = true;
                _receiveThread.Start();
            }
        }

        public void Stop()
        {
            using (DbgLock dlock = new DbgLock(_locker))
            {
                if (!_isStarted)
                {
                    _dbgLogStream.Write(LogLevelEnum.Warning, "Client not started, it cant be stopped");
                    if (_client != null)
                    {
                        _dbgLogStream.Write(LogLevelEnum.Warning, string.Format("Client not started and have socket {0}", _client.RemoteEndPoint));
                    }
                    return;
                }
                _isStarted = false;
            }
            // Waits outside the lock so the thread can take it, finish its Select of at most 1 ms
            // and see the cleared flag; the 1000 ms bound limits how long Stop waits for a thread
            // busy in an event handler.
            _receiveThread.Join(1000);
            using (DbgLock dlock = new DbgLock(_locker))
            {
                try
                {
                    try
                    {
                        _client.Shutdown(SocketShutdown.Both);
                    }
                    catch
                    {
                        // ignored
                    }
                    _client.Close();
                    {
                        if (_udpEventsDbgOption.IsActive)
                        {
                            UdpLogger.TraceUdpReceiverEvent(_dbgLogStream,
                                $"Udp receiver is closed on {_endPointUdpReceiver.Address}:{_endPointUdpReceiver.Port}");
                        }
                    }
                }
                catch (Exception e)
                {
                    _dbgLogStream.Write(LogLevelEnum.Error,
                        $"UdpClient.Close() failed. Exception='{_dbgLogStream.ExpandException(e)}'");
                }
                // A null socket lets a later Start create and bind a new one.
                _client = null;
            }
        }

        private void ReceiveThread()
        {
            ArrayList sockets = new ArrayList();
            while (_isStarted)
            {
                int receive = 0;
                // Select removes sockets that are not readable, so the list is rebuilt on each
                // pass.
                sockets.Clear();
                sockets.Add(_client);
                Exception exc = null;
                using (DbgLock dlock = new DbgLock(_locker))
                {
                    try
                    {
                        // Checked again under the lock, since Stop may have cleared the flag after
                        // the while test.
                        if (!_isStarted)
                        {
                            return;
                        }
                        // The timeout is in microseconds: 1000 means 1 ms, so the lock is released
                        // often for Stop and the endpoint properties.
                        Socket.Select(sockets, null, null, 1000);
                        if (sockets.Count == 0)
                        {
                            continue;
                        }
                        if (!_isStarted)
                        {
                            return;
                        }
                        EndPoint end_point = _any;
                        receive = _client.ReceiveFrom(_mBuffer, ref end_point);
                        // An empty datagram is skipped without an event and without updating the
                        // sender.
                        if (receive == 0)
                        {
                            continue;
                        }
                        // Recorded under the lock before the event, so a handler reading
                        // SenderIPEndPoint on this thread sees this packet's sender.
                        _endPoint = (IPEndPoint)end_point;
                    }
                    catch (Exception e)
                    {
                        exc = e;
                    }
                }
                // Once Stop has begun, a read result or error is dropped without notifying anyone.
                if (!_isStarted)
                {
                    return;
                }
                if (exc != null)
                {
                    try
                    {
                        OnError?.Invoke(this, exc);
                    }
                    catch (Exception e)
                    {
                        _dbgLogStream.Write(LogLevelEnum.Error, $"UdpReceiver error notification failed. Exception='{_dbgLogStream.ExpandException(e)}'");
                    }
                }
                else
                {
                    try
                    {
                        // Handlers share the single buffer, which the next ReceiveFrom overwrites,
                        // so a handler that keeps the data must copy it before returning; handler
                        // exceptions are logged so the thread keeps running.
                        var p = new UdpPacket(_mBuffer, receive);
                        OnPacketReceived?.Invoke(this, p);
                    }
                    catch (Exception e)
                    {
                        _dbgLogStream.Write(LogLevelEnum.Error, $"UdpReceiver send notification failed. Exception='{_dbgLogStream.ExpandException(e)}'");
                    }
                }
            }
        }

        /// <summary>
        /// Replies through the bound receiving socket, so the datagram's source port is the
        /// listening port; does nothing before Start, after Stop or after Dispose, and takes no
        /// lock.
        /// </summary>
        public void SendTo(byte[] data, int data_length, IPEndPoint end_point)
        {
            if (_client == null || _isDisposed)
            {
                return;
            }
            _client.SendTo(data, data_length, SocketFlags.None, end_point);
        }

        /// <summary>
        /// Later calls return at once; the first marks the object disposed and stops it, which only
        /// logs a warning if it was never started.
        /// </summary>
        public void Dispose()
        {
            using (new DbgLock(_locker))
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                Stop();
            }
        }
    }
}
