/*
 * Runs a background thread that accepts TCP connections from remote hosts, trades a HOST package
 * with each and stores the result in Host.Connections under the remote host's name. Start creates
 * the shutdown event and the thread, and the thread opens the listener and puts keep-alive
 * settings on the listening socket and on each accepted socket. Stop signals the event and stops
 * the listener, which ends the blocking Accept. XmlRemotingTCPConnection objects made here get the
 * accepted socket and any leftover read bytes, with no address of their own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using System.Linq;


namespace GalroTor.XMLRemoting
{
    /// <summary>
    /// TCP-сервер для работы с удаленными POI-хостами
    /// </summary>
    internal class XmlRemotingTCPServer
    {
        /// <summary>
        /// Used by SetKeepAlive to write each keep-alive value as 4 bytes, low byte first.
        /// </summary>
        private const int bytesperlong = 4;
        private const int bitsperbyte = 8;

        /// <summary>
        /// Ссылка на лбъект WCFРемотинг
        /// </summary>
        private XmlRemotingHost Host;
        /// <summary>
        /// Локальный IP-адрес сервера
        /// </summary>
        private string serverHost;
        /// <summary>
        /// Сетевой порт сервера
        /// </summary>
        private int serverPort;
        /// <summary>
        /// Признак запущенного состояния сервера
        /// </summary>
        private bool isStarted;
        /// <summary>
        /// Поток обработки данных
        /// </summary>
        private Thread threadDataExchange;
        /// <summary>
        /// Сигнал завершения потока обработки данных-сервера
        /// </summary>
        private ManualResetEvent shutdownDataExchangeEvent;
        /// <summary>
        /// Слушатель входящих подключений
        /// </summary>
        private TcpListener tcpListener;

        /// <summary>
        /// Инициализация TCP-сервера
        /// </summary>
        /// <param name="host">Ссылка на объект WCFРемотинг</param>
        /// <param name="server_host">Локальный IP-адрес сервера</param>
        /// <param name="server_port">Порт сервера</param>
        public XmlRemotingTCPServer(XmlRemotingHost host, string server_host, int server_port)
        {
            Host = host;
            // Start reads Host.HostName and Host.Connections, so a null host is refused here.
            if (host == null) throw new Exception("In constructor XmlRemotingTCPServer the 'host' parameter set is null");
            serverHost = server_host;
            serverPort = server_port;
        }

        /// <summary>
        /// Three 32-bit fields in the order IOControlCode.KeepAliveValues reads them: on/off flag,
        /// time before the first probe, interval between probes.
        /// </summary>
        private struct tcp_keepalive
        {
            public uint onoff;
            public uint keepalivetime;
            public uint keepaliveinterval;
        };

        /// <summary>
        /// Включение возможности keepalive для проверки соединений с хостами
        /// </summary>
        /// <param name="sock">Сокет</param>
        /// <param name="time">Время timeout</param>
        /// <param name="interval">Время интервала между timeout</param>
        private bool SetKeepAlive(System.Net.Sockets.Socket sock, ulong time, ulong interval)
        {
            try
            {
                // Three values of 4 bytes each, 12 bytes in all.
                byte[] inArray = new byte[bytesperlong * 3];
                ulong[] keepAliveValues = new ulong[3];

                // A zero time or interval writes flag 0 (keep-alive off), but both values are
                // still written after it.
                if (time == 0 || interval == 0)
                    keepAliveValues[0] = 0;
                else
                    keepAliveValues[0] = 1;

                keepAliveValues[1] = time;
                keepAliveValues[2] = interval;

                // Each ulong keeps only its low 32 bits, little-endian; e.g. time 5000 (0x1388)
                // gives bytes 4..7 = 0x88, 0x13, 0x00, 0x00.
                for (int i = 0; i < keepAliveValues.Length; i++)
                {
                    inArray[i * bytesperlong + 3] = (byte)(keepAliveValues[i] >> ((bytesperlong - 1) * bitsperbyte) & 0xff);
                    inArray[i * bytesperlong + 2] = (byte)(keepAliveValues[i] >> ((bytesperlong - 2) * bitsperbyte) & 0xff);
                    inArray[i * bytesperlong + 1] = (byte)(keepAliveValues[i] >> ((bytesperlong - 3) * bitsperbyte) & 0xff);
                    inArray[i * bytesperlong + 0] = (byte)(keepAliveValues[i] & 0xff);
                }

                // 4-byte output buffer that IOControl writes into.
                byte[] result = System.BitConverter.GetBytes((int)0);

                sock.IOControl(IOControlCode.KeepAliveValues, inArray, result);
            }
            catch(Exception)
            {
                // Any exception from building or applying the values yields false instead of
                // propagating.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Запуск сервера
        /// </summary>
        internal void Start()
        {
            // Made before the thread starts so that Stop always finds an event to set.
            shutdownDataExchangeEvent = new ManualResetEvent(false);
            threadDataExchange = new Thread(delegate()
            {

                Socket s = null;

                // With no address or port the thread ends here, though isStarted below is still
                // set to true.
                if (serverHost == null || serverPort == 0) return;

                IPAddress address = IPAddress.Any;
                // An empty or unparsable address falls back to listening on all interfaces.
                if (!String.IsNullOrEmpty(serverHost))
                {
                    try
                    {
                        address = IPAddress.Parse(serverHost);
                    }
                    catch
                    {
                        address = IPAddress.Any;
                    }
                }

                try
                {
                TcpListener listener = new TcpListener(address, serverPort);
                // Kept in a field so Stop can stop the listener from another thread.
                tcpListener = listener;
                listener.Start();

                s = listener.Server;

                // These values go to the listening socket, and the same inValue bytes are reused
                // for every accepted socket.
                tcp_keepalive keepalive = new tcp_keepalive();
                keepalive.keepaliveinterval = 10;
                keepalive.keepalivetime = 1;
                keepalive.onoff = 1;

                // Create an int to store our input size
                int size = Marshal.SizeOf(keepalive);
                byte[] inValue = new byte[size];
                // Alloc memory the size of the input
                IntPtr inputPtr = Marshal.AllocHGlobal(size);
                // Copy the structure into the unmanaged memory
                Marshal.StructureToPtr(keepalive, inputPtr, true);
                // Copy the unmanaged memory to our managed byte array
                Marshal.Copy(inputPtr, inValue, 0, size);
                // Free the memory
                Marshal.FreeHGlobal(inputPtr);

                // 4-byte output buffer for the IOControl calls on the listener and on each
                // accepted socket.
                byte[] outValue = BitConverter.GetBytes((int)0);

                s.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.KeepAlive, true);
                s.IOControl(System.Net.Sockets.IOControlCode.KeepAliveValues, inValue, outValue);
                
                // The event is checked only between accepts; while Accept blocks, only
                // listener.Stop ends the loop, by making Accept throw into the empty catch, which
                // ends the thread.
                while(!shutdownDataExchangeEvent.WaitOne(0, true))
                {
                    Socket new_client = s.Accept();

                    // DontLinger makes Close return at once instead of waiting for unsent data.
                    new_client.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.DontLinger, true);
                    new_client.SetSocketOption(System.Net.Sockets.SocketOptionLevel.Socket, System.Net.Sockets.SocketOptionName.KeepAlive, true);
                    new_client.IOControl(System.Net.Sockets.IOControlCode.KeepAliveValues, inValue, outValue);


                    // Passed by ref so bytes read past the HOST package are kept and handed to the
                    // connection's Buffer.
                    byte[] buffer = null;

                    // The Poll result is ignored; ReadPackage returning null is what rejects a
                    // silent client.
                    new_client.Poll(5000000, SelectMode.SelectRead); // the client's HOST, awaited up to 5 s
                    XElement package = XmlRemotingHost.ReadPackage(new_client, ref buffer);
                    if (package == null)
                    {
                        new_client.Close();
                        continue;
                    }

                    XElement typePackagesDOC = package.Elements("Type").FirstOrDefault();
                    if (typePackagesDOC == null)
                    {
                        new_client.Close();
                        continue;
                    }

                    // Only a HOST package leads to a reply and a registered connection.
                    if (typePackagesDOC.Value == "HOST")
                    {
                        XElement HOSTPackage = package.Elements("HOST").FirstOrDefault();
                        if (HOSTPackage == null)
                        {
                            new_client.Close();
                            continue;
                        }

                        byte[] ValuesHOST = XmlRemotingHost.GetHOSTPackage(Host.HostName);
                        // The reply is sent only if the socket becomes writable within 5 ms and
                        // Send moves at least one byte.
                        if (!new_client.Poll(5000, SelectMode.SelectWrite) || new_client.Send(ValuesHOST) == 0)
                        {
                            new_client.Close();
                            continue;
                        }

                        // Null address and port 0 make this connection's Connected() return false,
                        // so it never redials and relies on the accepted socket.
                        XmlRemotingTCPConnection connection = new XmlRemotingTCPConnection(Host, HOSTPackage.Value, null, 0);
                        connection.Buffer = buffer;
                        connection.Client = new_client;

                        // Connections is locked while the name is checked and the entry replaced,
                        // so the check and the replacement happen as one step.
                        lock (Host.Connections)
                        {
                            if (Host.Connections.ContainsKey(HOSTPackage.Value))
                            {
                                // A peer still connected under this name keeps its connection; the newcomer is closed.
                                if (Host.Connections[HOSTPackage.Value].IsConnected)
                                {
                                    new_client.Close();
                                    continue;
                                }
                                // An entry whose socket is no longer connected is closed and
                                // replaced by the new connection.
                                Host.Connections[HOSTPackage.Value].Disconnect();
                                Host.Connections.Remove(HOSTPackage.Value);
                            }
                            Host.Connections.Add(HOSTPackage.Value, connection);
                        }
                    }
                }
                }
                catch (Exception)
                {
                }
            });
            threadDataExchange.IsBackground = true;
            threadDataExchange.Start();
            isStarted = true;
        }

        /// <summary>
        /// Останов сервера
        /// </summary>
        internal void Stop()
        {
            // Cleared first, so IsStarted reads false as soon as shutdown begins.
            isStarted = false;
            if (shutdownDataExchangeEvent != null) shutdownDataExchangeEvent.Set();
            // A local copy, so the null check and Stop act on the same listener.
            TcpListener listener = tcpListener;
            if (listener != null) listener.Stop();
        }

        /// <summary>
        /// Признак запущенного состояния сервера
        /// </summary>
        public bool IsStarted
        {
            get
            {
                return isStarted;
            }
        }
    }
}
