/*
 * Sends datagrams over an IPv4 UDP socket connected to one remote endpoint, so Send needs no
 * address. Start binds and connects the socket, Stop closes it, and IsStarted reports whether a
 * socket exists; Send, Start, Stop and Dispose all run under one lock. An optional Corruptor can
 * drop, duplicate or delay each outgoing packet, and delayed copies wait on a stack until a packet
 * judged Off flushes them. After Dispose, Send does nothing.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using TORBEVIA.Core;

namespace UDPHelper
{
    public class UdpSender : IDisposable
    {
        /// <summary>
        /// A delayed packet: a private copy of the data and the number of bytes to send from its
        /// start.
        /// </summary>
        private struct PacketToSend
        {
            public byte[] Data;
            public int Bytes;
            public int Priority;

            public PacketToSend(byte[] data, int bytes, int priority)
            {
                Data = data;
                Bytes = bytes;
                Priority = priority;
            }
        }

        private bool _isDisposed;
        private readonly IDebugLogStream _dbgLogStream;
        private readonly DebugLogOption _udpEventsDbgOption;
        private IPEndPoint _endPointUdpSender;
        private Socket _client;

        public event EventHandler<Exception> OnError;

        /// <summary>
        /// Reads the socket directly, so it is usable only between Start and Stop.
        /// </summary>
        public EndPoint LocalEndPoint => _client.LocalEndPoint;

        public IUdpCorruptor Corruptor { get; set; }

        public IPEndPoint SenderIPEndPoint
        {
            get
            {
                if (_client == null)
                {
                    return new IPEndPoint(IPAddress.None, 0);
                }
                return _endPointUdpSender ?? new IPEndPoint(IPAddress.None, 0);
            }
        }

        private readonly object _locker = new object();
        private readonly Stack<PacketToSend> _delayedPackets = new Stack<PacketToSend>();

        public UdpSender(IDebugLog dbg_log)
        {
            _dbgLogStream = dbg_log.GetStream(GetType().Name);
            _udpEventsDbgOption = dbg_log.GetOption("IntercomUdpEvents");
        }

        public UdpSender(IDebugLogStream dbg_log_stream)
        {
            _dbgLogStream = dbg_log_stream;
            _udpEventsDbgOption = dbg_log_stream.Parent.GetOption("IntercomUdpEvents");
        }

        public void Start(IPEndPoint send_end_point, IPEndPoint send_local_end_point)
        {
            if (send_local_end_point == null)
            {
                send_local_end_point = IPEndPointExt.Any;
            }

            using (new DbgLock(_locker))
            {
                if (IsStarted())
                {
                    throw new ArgumentException("Already started");
                }
                _endPointUdpSender = send_end_point;

                _client = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                try
                {
                    _client.Bind(send_local_end_point);
                    // Connect on a datagram socket sends nothing; it fixes the destination for
                    // Send and makes the socket accept datagrams only from that peer.
                    _client.Connect(_endPointUdpSender);
                }
                catch
                {
                    // A failed bind or connect leaves no socket, so IsStarted stays false and
                    // Start can be retried; the exception is rethrown.
                    _client.Close();
                    _client = null;
                    throw;
                }
                {
                    if (_udpEventsDbgOption.IsActive)
                    {
                        UdpLogger.TraceUdpSenderEvent(_dbgLogStream,
                            $"Udp sender is opened on {_endPointUdpSender.Address}:{_endPointUdpSender.Port} bind={_client.LocalEndPoint} buffers: rcv={_client.ReceiveBufferSize} snd={_client.SendBufferSize}");
                    }
                }
            }
        }

        public void Stop()
        {
            using (new DbgLock(_locker))
            {
                if (_client != null)
                {
                    try
                    {
                        try
                        {
                            // Shutdown can throw on a datagram socket; it is ignored so Close
                            // still runs.
                            _client.Shutdown(SocketShutdown.Both);
                        }
                        catch
                        {

                        }
                        _client.Close();
                        {
                            if (_udpEventsDbgOption.IsActive)
                            {
                                UdpLogger.TraceUdpSenderEvent(_dbgLogStream,
                                    $"Udp sender is closed on {_endPointUdpSender.Address}:{_endPointUdpSender.Port}");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        _dbgLogStream.Write(LogLevelEnum.Error,
                            $"UdpClient.Close() failed. Exception='{_dbgLogStream.ExpandException(e)}'");
                    }
                }
                // Cleared even when Close failed, so the sender counts as stopped afterwards.
                _client = null;
            }
        }

        public bool IsStarted()
        {
            bool started;
            using (new DbgLock(_locker))
            {
                started = _client != null;
            }
            return started;
        }

        /// <summary>
        /// Sends the first bytes of packet; returns silently when disposed or not started, while
        /// socket errors from the send itself propagate to the caller.
        /// </summary>
        public void Send(byte[] packet, int bytes)
        {
            using (new DbgLock(_locker))
            {
                if (_isDisposed)
                {
                    return;
                }
                if (_client == null)
                {
                    return;
                }

                // Read once, so the decision and its handling use the same corruptor even if the
                // property is reassigned meanwhile.
                var corruptor = Corruptor;
                if (corruptor != null)
                {
                    // Asked once per call that reaches here, so a counting corruptor advances once
                    // per packet.
                    var corruptionRecipe = corruptor.CanSend(packet);
                    switch (corruptionRecipe)
                    {
                        case CorruptionType.Drop:
                            return; 
                        // Sends an extra copy now, then falls through to the normal send below,
                        // putting two identical datagrams on the wire.
                        case CorruptionType.Duplicate:
                            _client.Send(packet, 0, bytes, SocketFlags.None);
                            break;
                        case CorruptionType.Delay:
                            // Copied because the caller may reuse its array after Send returns;
                            // the packet is held, not sent.
                            _delayedPackets.Push(new PacketToSend((byte[])packet.Clone(), bytes, 0));
                            return;
                        // Delayed packets are flushed before the current one, newest first: delay
                        // A, delay B, then an Off packet C puts B, A, C on the wire. A result not
                        // listed here skips the flush and goes straight to the normal send, and
                        // with no corruptor set the stack is not flushed at all.
                        case CorruptionType.Off:
                            // send delayed packets
                            while (_delayedPackets.Count != 0)
                            {
                                PacketToSend packetToSend = _delayedPackets.Pop();
                                int sentBytes1 = _client.Send(packetToSend.Data, 0, packetToSend.Bytes, SocketFlags.None);
                                if (sentBytes1 != packetToSend.Bytes)
                                {
                                    _dbgLogStream.WriteToConsole(LogLevelEnum.Error,
                                        $"Amount of sent bytes to reserve server is {sentBytes1}");
                                }
                            }
                            break;
                    }
                }

                int sentBytes = _client.Send(packet, 0, bytes, SocketFlags.None);
                // A short send is only logged; the packet is not retried.
                if (sentBytes != bytes)
                {
                    _dbgLogStream.WriteToConsole(LogLevelEnum.Error, 
                        $"Amount of sent bytes to reserve server is {sentBytes}");
                }
            }
        }

        /// <summary>
        /// The first call marks the object disposed before stopping, so any later Send returns at
        /// once; repeated Dispose calls do nothing.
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
