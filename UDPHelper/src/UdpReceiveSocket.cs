/*
 * Opens an IPv4 UDP socket bound to one local endpoint in its constructor and exposes the raw
 * socket through Client for other code to read from. Close clears the volatile field before
 * closing the socket, so from then on IsClosed is true and Client returns null on every thread.
 * Opening, closing and a failed open are traced only while the IntercomUdpEvents debug option is
 * active.
 */
using System;
using System.Net;
using System.Net.Sockets;
using TORBEVIA.Core;

namespace UDPHelper
{
    public class UdpReceiveSocket
    {
        private IPEndPoint _ipEndpoint;
        private volatile Socket _socket;
        private readonly IDebugLogStream _debugLogStream;
        private DebugLogOption _debugLogUdpEventsOption;

        public UdpReceiveSocket(IPEndPoint end_point, IDebugLogStream debugLogStream)
        {
            try
            {
                _ipEndpoint = end_point;
                _debugLogStream = debugLogStream;
                _debugLogUdpEventsOption = debugLogStream.Parent.GetOption("IntercomUdpEvents");
                _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Set before Bind so several sockets can share the same address and port.
                _socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                _socket.Bind(_ipEndpoint);
                {
                    if (_debugLogUdpEventsOption.IsActive)
                    {
                        UdpLogger.TraceUdpReceiverEvent(_debugLogStream,
                            $"Udp receiver is opened on {_ipEndpoint.Address}:{_ipEndpoint.Port}");
                    }
                }
            }
            catch
            {
                if (_debugLogUdpEventsOption.IsActive)
                {
                    UdpLogger.TraceUdpReceiverEvent(_debugLogStream, $"Udp receiver opening failed on {_ipEndpoint.Address}:{_ipEndpoint.Port}");
                }
                // The original exception propagates after tracing, so a failed bind yields no
                // object.
                throw;
            }
        }

        public IPEndPoint ReceiverIPEndPoint => _ipEndpoint;
        public bool IsClosed => _socket == null;
        public Socket Client => _socket;
        public void Close()
        {
            // A repeated Close, or one after another thread already closed it, returns here.
            if (IsClosed)
            {
                return;
            }
            try
            {
                var socketToClose = _socket;
                _socket = null;
                try
                {
                    // Shutdown on an unconnected datagram socket can throw; it is ignored so Close
                    // still releases the socket.
                    socketToClose.Shutdown(SocketShutdown.Both);
                }
                catch
                {
                    // ignored
                }
                socketToClose.Close();
                if (_debugLogUdpEventsOption.IsActive)
                {
                    UdpLogger.TraceUdpReceiverEvent(_debugLogStream, $"UdpReceiveSocket is closed on {_ipEndpoint.Address}:{_ipEndpoint.Port}");
                }
            }
            catch (Exception e)
            {
                // Errors are logged, not thrown, so callers of Close need no handler.
                _debugLogStream.Write(LogLevelEnum.Error,
                    $"UdpReceiveSocket.Close() failed. Exception='{_debugLogStream.ExpandException(e)}'");
            }
        }
    }
}
