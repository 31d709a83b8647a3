/*
 * Wraps a single TCP socket to a configured host and port with connect, send, receive and
 * disconnect steps that log failures instead of throwing. Connect builds the socket through
 * ConnectSocket, which first treats Host as a literal IP address. If that fails, it resolves Host
 * through DNS and tries each resolved address in turn. The socket lives in ConnSocket between
 * Connect and Disconnect, and SendData and ReceiveData check IsConnected before touching it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Solrovan.Sys;

namespace Solrovan
{
    public class ProStreamClient : DataStream
    {
        private string Host;
        private int Port;
        /// <summary>
        /// Null until Connect succeeds, and null again after Disconnect; IsConnected reads its
        /// state.
        /// </summary>
        private Socket ConnSocket;

        public ProStreamClient(string host, int port)
        {
            Host = host;
            Port = port;
        }

        /// <summary>
        /// Establishes a connection to a remote host that is specified by Host and Port
        /// </summary>
        /// <returns>true - OK</returns>
        public bool Connect()
        {
            // An existing connected socket is reused, so calling Connect twice opens only one
            // connection.
            if (IsConnected)
            {
                return true;
            }

            ConnSocket = ConnectSocket();
            return IsConnected;
        }

        /// <summary>
        /// Gets a value indicating the connection with the remote host.
        /// </summary>
        public bool IsConnected
        {
            // Socket.Connected reports the state as of the last socket operation, so this can stay
            // true until a send or receive notices that the peer has gone.
            get { return ConnSocket != null ? ConnSocket.Connected : false; }
        }

        /// <summary>
        /// Close Socket connection
        /// </summary>
        public void Disconnect()
        {
            if (ConnSocket != null)
            {
                ConnSocket.Shutdown(SocketShutdown.Both);
                ConnSocket.Close();
                // Clearing the field makes IsConnected false and lets the next Connect create a
                // fresh socket.
                ConnSocket = null;
            }
        }

        /// <summary>
        /// Connection helpers
        /// </summary>
        /// <returns>If connection successful then return socket connection otherwise null</returns>
        private Socket ConnectSocket()
        {
            Socket tempSocket = null;
            string errorStr = string.Empty;

            // For a host name rather than an address, IPAddress.Parse throws a FormatException,
            // which is logged below before the code falls through to DNS resolution.
            try
            {
                // Пытаемся создать подключение по IP
                IPEndPoint endPoint = new IPEndPoint(IPAddress.Parse(Host), Port);
                
                Socket sock = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                sock.Connect(endPoint);
                if (sock.Connected)
                    tempSocket = sock;
            }
            catch (Exception ex)
            {
                errorStr += string.Format("ConnectSocket Exception. {0}\n", ex.Message);
            }

            // This entry is written even when the DNS path below later connects.
            if (!string.IsNullOrEmpty(errorStr))
            {
                DebugLog.DoDbgLog("ProStreamPlugin", "Connect", errorStr, EVT_LOG_TYPE.DL_ERROR);
            }

            if (tempSocket != null)
            {
                return tempSocket;
            }

            // Пробуем разрешить имя хоста в IP 
            IPHostEntry iphostentry = null;
            try
            {
                // Resolution failures are swallowed here and reported through the null check
                // below.
                iphostentry = Dns.GetHostEntry(Host);
            }
            catch { }

            if (iphostentry == null)
            {
                DebugLog.DoDbgLog("ProStreamPlugin", "Connect", "Can`t resolve a host name or IP address to IPHostEntry instance", EVT_LOG_TYPE.DL_ERROR);
                return null;
            }

            errorStr = string.Empty;
            // Addresses are tried in the order DNS returned them; the first that connects wins,
            // and the errors from earlier attempts are discarded.
            foreach (IPAddress ipaddress in iphostentry.AddressList)
            {
                IPEndPoint endPoint = new IPEndPoint(ipaddress, Port);
                Socket tempSock = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    tempSock.Connect(endPoint);
                }
                catch (Exception ex)
                {
                    errorStr += string.Format("ConnectSocket Exception. {0}\n", ex.Message);
                }

                if (tempSock.Connected)
                {
                    tempSocket = tempSock;
                    errorStr = string.Empty;
                    break;
                }
            }

            if (!string.IsNullOrEmpty(errorStr))
            {
                DebugLog.DoDbgLog("ProStreamPlugin", "Connect", errorStr, EVT_LOG_TYPE.DL_ERROR);
            }

            return tempSocket;
        }

        /// <summary>
        /// Sends data to the ProStream server
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns>True - Successful</returns>
        public bool SendData(byte[] buffer)
        {
            // Without a live socket nothing is sent and the caller gets false.
            if (!IsConnected)
            {
                return false;
            }

            try
            {
                ConnSocket.Send(buffer);
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("ProStreamPlugin", "SendData", ex.Message, EVT_LOG_TYPE.DL_ERROR);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads data from the ProStream server
        /// </summary>
        /// <returns>Byte array contains the data read from the socket.If not successful, return empty 1024 array</returns>
        public byte[] ReceiveData()
        {
            // Every path returns this 1024-byte buffer. It is all zeros when there is no
            // connection or when Receive throws; otherwise it is filled from the start with what
            // one Receive call read, and the remaining bytes stay zero.
            byte[] empty_1024 = new byte[1024];
            if (!IsConnected)
            {
                return empty_1024;
            }

            try
            {
                ConnSocket.Receive(empty_1024);
            }
            catch (Exception ex)
            {
                DebugLog.DoDbgLog("ProStreamPlugin", "ReceiveData", ex.Message, EVT_LOG_TYPE.DL_ERROR);
            }

            return empty_1024;
        }
    }
}
