/*
 * Wraps a TCP client socket that connects with a one-second timeout per attempt, sends byte
 * buffers asynchronously and hands every received chunk to subscribers. Connect first treats Host
 * as a literal IP address and, if that fails, resolves it through DNS and tries each returned
 * address in turn. Once connected, a receive loop re-arms itself after each chunk until the peer
 * closes or a receive fails. Failures in connecting, sending and receiving are reported as text
 * through OnErrorMessage rather than thrown, and receive and send-completion handlers run on
 * socket callback threads.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ReceiveData = Solrovan.ManCamSystem.Driver.Objects.ReceiveData;

namespace Solrovan.ManCamSystem.Driver.Objects
{
    public class SocketClient
    {
        private string Host;
        private int Port;
        private Socket ConnSocket = null;
        private ErrorMessage mErrorMessage;
        private ReceiveData mOnReceiveData;

        /// <summary>
        /// Explicit add and remove over private delegate fields let the class null-check and invoke
        /// the handlers itself.
        /// </summary>
        public event ErrorMessage OnErrorMessage
        {
            add { mErrorMessage += value; }
            remove { mErrorMessage -= value; }
        }
        public event ReceiveData OnReceiveData
        {
            add { mOnReceiveData += value; }
            remove { mOnReceiveData -= value; }
        }

        public SocketClient(string host, int port)
        {
            this.Host = host;
            this.Port = port;
        }

        /// <summary>
        /// Returns false at once when no socket could be opened. If starting the first receive
        /// fails, that is only reported, and the result still reflects the socket's connected
        /// state.
        /// </summary>
        public bool Connect()
        {
            ConnSocket = ConnectSocket();
            if (ConnSocket == null)
            {
                return false;
            }

            if (IsConnected)
            {
                try
                {
                    StateObject state = new StateObject();
                    state.WorkSocket = ConnSocket;
                    ConnSocket.BeginReceive(state.Buffer, 0, 1024, SocketFlags.None,
                        new AsyncCallback(ReceiveAsyncCallback), state);
                }
                catch (Exception e)
                {
                    if (mErrorMessage != null)
                    {
                        mErrorMessage(string.Format("BeginReceive Exception. {0}", e.Message));
                    }
                }
            }

            return IsConnected;
        }

        /// <summary>
        /// Mirrors Socket.Connected, which reflects the state as of the last send or receive, so it
        /// can stay true after the peer drops until an operation notices.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (ConnSocket != null && ConnSocket.Connected)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Shutdown can throw ObjectDisposedException when the receive loop has already closed the
        /// socket; that case is ignored so Close still runs and the field is cleared. A second call
        /// does nothing.
        /// </summary>
        public void Disconnect()
        {
            if (ConnSocket != null)
            {
                try
                {
                    ConnSocket.Shutdown(SocketShutdown.Both);
                }
                catch (ObjectDisposedException)
                { }
                ConnSocket.Close();
                ConnSocket = null;
            }
        }

        /// <summary>
        /// The wait returns false when the attempt has not finished within the timeout; then, or
        /// when the socket is not connected, the socket is closed and false returned. Only a
        /// completed, connected attempt gets EndConnect.
        /// </summary>
        public bool Connect(Socket socket, EndPoint endpoint, TimeSpan timeout)
        {
            var result = socket.BeginConnect(endpoint, null, null);
            bool success = result.AsyncWaitHandle.WaitOne(timeout, true);
            if (success && socket.Connected)
            {
                socket.EndConnect(result);
                return true;
            }
            else
            {
                socket.Close();
                return false;
            }
        }

        private Socket ConnectSocket()
        {
            Socket ClientSocket = null;
            string message = string.Empty;

            try
            {
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(Host), Port);
                var socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                if (Connect(socket, endPoint, TimeSpan.FromMilliseconds(1000)))
                {
                    ClientSocket = socket;
                }
            }
            catch (Exception e)
            {
                message += string.Format("ConnectSocket Exception. {0}\n", e.Message);
            }

            if (!string.IsNullOrEmpty(message) && mErrorMessage != null)
            {
                mErrorMessage(message);
            }

            if (ClientSocket != null)
            {
                return ClientSocket;
            }

            IPHostEntry host = null;
            try
            {
                host = Dns.GetHostEntry(Host);
            }
            catch
            { }

            if (host == null)
            {
                if (mErrorMessage != null)
                {
                    mErrorMessage("Can`t resolve a host name or IP address to IPHostEntry instance");
                }
                return null;
            }

            message = string.Empty;
            // Each address gets its own socket and 1000 ms, so three unreachable addresses can
            // take about 3 s. Exception texts pile up in message, a successful address clears
            // them, and only a total failure reports them, all in one call.
            foreach (IPAddress address in host.AddressList)
            {
                IPEndPoint endpoint = new IPEndPoint(address, Port);
                Socket socket = new Socket(endpoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    Connect(socket, endpoint, TimeSpan.FromMilliseconds(1000));
                }
                catch (Exception e)
                {
                    message += string.Format("ConnectSocket Exception. {0}\n", e.Message);
                }

                if (socket.Connected)
                {
                    ClientSocket = socket;
                    message = string.Empty;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(message) && mErrorMessage != null)
            {
                mErrorMessage(message);
            }

            return ClientSocket;
        }

        /// <summary>
        /// Throws on a null buffer, since Length is read before the connection check.
        /// </summary>
        public bool SendData(byte[] buffer)
        {
            return SendData(buffer, buffer.Length);
        }

        /// <summary>
        /// True only means the asynchronous send started without an immediate socket error; the
        /// byte count is checked later in EndSendAsyncCallback, whose failures reach OnErrorMessage
        /// only.
        /// </summary>
        public bool SendData(byte[] buffer, int length)
        {
            if (!IsConnected)
            {
                return false;
            }

            SocketError ret;
            try
            {
                ConnSocket.BeginSend(
                                        buffer, 0, length, SocketFlags.None, out ret,
                                        new AsyncCallback(EndSendAsyncCallback), ConnSocket
                                    );
            }
            catch (Exception e)
            {
                if (mErrorMessage != null)
                {
                    mErrorMessage(string.Format("BeginSend Exception. {0}", e.Message));
                }
                return false;
            }


            return ret == SocketError.Success;
        }

        private void EndSendAsyncCallback(IAsyncResult ar)
        {
            var client = (Socket)ar.AsyncState;
            if (client == null)
            {
                return;
            }

            try
            {
                int bytesSent = client.EndSend(ar);
                if (bytesSent <= 0 && mErrorMessage != null)
                {
                    mErrorMessage(string.Format("The size of the message sent was {0} bytes", bytesSent));
                }
            }
            catch (Exception ex)
            {
                if (mErrorMessage != null)
                {
                    mErrorMessage(string.Format("EndSend Exception. {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Serializes the read-and-deliver step of the receive callback.
        /// </summary>
        private object SocketSyncObject = new object();
        /// <summary>
        /// After a failed EndReceive, read stays 0 and is handled like a graceful close: the socket
        /// is closed and the loop ends without re-arming. A read of 300 bytes delivers a new
        /// 300-byte array copied from the start of the buffer; the buffer is then zeroed and
        /// reused, so subscribers keep their own copy.
        /// </summary>
        private void ReceiveAsyncCallback(IAsyncResult ar)
        {
            var state = (StateObject)ar.AsyncState;
            var client = state.WorkSocket;
            if (client == null)
            {
                return;
            }

            lock (SocketSyncObject)
            {
                int read = 0;

                try
                {
                    read = client.EndReceive(ar);
                }
                catch (Exception e)
                {
                    if (mErrorMessage != null)
                    {
                        mErrorMessage(string.Format("EndReceive Exception. {0}", e.Message));
                    }
                }

                if (read <= 0)
                {
                    client.Close();
                    return;
                }

                if (mOnReceiveData != null)
                {
                    mOnReceiveData(state.Buffer.Take(read).ToArray());
                }
                Array.Clear(state.Buffer, 0, state.Buffer.Length);
            }

            // Re-arming happens outside the lock, so the next chunk can only re-enter this
            // callback after this point.
            try
            {
                client.BeginReceive(state.Buffer, 0, 1024, SocketFlags.None,
                    new AsyncCallback(ReceiveAsyncCallback), state);
            }
            catch (Exception ex)
            {
                if (mErrorMessage != null)
                {
                    mErrorMessage(string.Format("BeginReceive Exception. {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// BufferSize matches the literal 1024 passed to every BeginReceive.
        /// </summary>
        private class StateObject
        {
            public Socket WorkSocket = null;
            public const int BufferSize = 1024;
            public byte[] Buffer = new byte[BufferSize];
        }
    }
}
