using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using GalroTor.Connection;

namespace GalroTor.XMLRemoting
{
    public class XmlRemotingHost
    {
        string hostName;

        internal SortedList<string, XmlRemotingTCPConnection> Connections = new SortedList<string, XmlRemotingTCPConnection>();

        XmlRemotingTCPServer server;

        bool connected;

        Thread threadDataExchange;

        ManualResetEvent shutdownDataExchangeEvent;

        public delegate void RepPackageHandler(ref XElement package);
        public event RepPackageHandler RepPackage;

        public delegate void HostEventHandler(XElement xmlevent, out bool remove);
        public event HostEventHandler EventReceived;

        public Queue<XElement> ReceivedPackagesQueue = new Queue<XElement>();

        void OnEventReceived(XElement receivePackage, XmlRemotingTCPConnection sender, out bool remove)
        {
            remove = false;

            XElement xmlElementType = receivePackage.Element("Type");
            XElement xmlElementSrc = receivePackage.Element("Src");
            if (xmlElementType == null || xmlElementSrc == null)
                return;

            if (xmlElementType.Value == "ASK")
            {
                XElement xmlElementId = receivePackage.Element("Id");
                if (xmlElementId == null)
                    return;

                int id = 0;
                if (!int.TryParse(xmlElementId.Value, out id))
                    return;

                XElement rep = GetREP(id, xmlElementSrc.Value);

                if (RepPackage != null)
                    RepPackage(ref rep);

                XElement result;
                SendEventToHost("LINKSERVER_HOST", rep, out result);
            }
            if (xmlElementType.Value == "REP")
            {
                sender.RepEvent(receivePackage);
            }

            if (EventReceived != null)
                EventReceived(receivePackage, out remove);
        }

        public XmlRemotingHost(string host_name)
        {
            this.HostName = host_name;
        }

        public XElement GetREP(int id, string dst)
        {
            XElement xmlMsg = new XElement("root",
            new XElement("Type", "REP"),
            new XElement("Id", new XAttribute("dt", "i4"), id),
            new XElement("Cmd", "ANSWER"),
            new XElement("Dst", dst),
            new XElement("Src", this.hostName)
                    );
            return xmlMsg;
        }

        public static byte[] GetHOSTPackage(string host_name)
        {
            XElement xmlMsg = new XElement("root",
            new XElement("Type", "HOST"),
            new XElement("HOST", host_name)
            );

            string xml = xmlMsg.ToString();
            xml += "\0";

            return Encoding.UTF8.GetBytes(xml);
        }

        public static bool WritePackage(XElement package, Socket client)
        {
            if (client == null || !client.Connected || !client.Poll(5000, SelectMode.SelectWrite))
                return false;

            var data =
              System.Text.Encoding.UTF8.GetBytes(package.ToString() + "\0");
            
            try
            {
                client.Send(data);
            }
            catch
            {
                return false;
            }
            
            return true;
        }

        internal static XElement ReadPackage(XmlRemotingTCPConnection client)
        {
            if (client == null || !client.IsConnected)
                return null;

           
            return ReadPackage(client.Client, ref client.Buffer);
        }

        private void ConnectCallback(IAsyncResult ar)
        {
            Socket client = (Socket)ar.AsyncState;
        }

        public static XElement ReadPackage(Socket client, ref byte[] buffer)
        {
            if (!client.Connected)
                return null;

            if (buffer == null || buffer.Length == 0)
            {
                if (!client.Poll(5000, SelectMode.SelectRead))
                    return null;
            }

            int offset = 0;
            bool foundZero;

            try
            {
                // A package already whole in the buffer is taken without reading more.
                offset = buffer == null ? 0 : Array.IndexOf(buffer, (byte)0) + 1;
                foundZero = offset > 0;

                while (!foundZero && client.Poll(5000, SelectMode.SelectRead))
                {
                    bool connectionLost = client.Poll(0, SelectMode.SelectError);
                    bool connectionAlive = client.Connected && client.Available != 0;

                    if (connectionAlive == false || connectionLost == true)
                    {
                        client.Close();

                        break;
                    }

                    int length = buffer == null ? 0 : buffer.Length;

                    int available = client.Available;
                    if (available != 0)
                    {
                        if (buffer == null)
                            buffer = new byte[available];
                        else
                            Array.Resize(ref buffer, buffer.Length + available);

                        client.Receive(buffer, length, available, SocketFlags.None);

                        int i;
                        for (i = offset; i < buffer.Length; i++)
                        {
                            byte readByte = buffer[i];

                            if (readByte == 0)
                            {
                                foundZero = true;
                                break;
                            }
                        }

                        // Without a terminator the next part is searched from its first byte.
                        offset = foundZero ? i + 1 : i;

                        if (foundZero)
                            break;
                    }
                }
            }
            catch
            {
                return null;
            }

            // A package not yet whole stays in the buffer for the next read.
            if (!foundZero)
                return null;

            XElement newPackage = null;

            string sPackage = Encoding.UTF8.GetString(buffer, 0, offset - 1);

            try
            {
                try
                {
                    newPackage = XElement.Parse(sPackage);
                }
                catch
                {
                    return null;
                }
            }
            finally
            {
                if (buffer.Length == offset)
                {
                    buffer = new byte[0];
                }
                else
                {
                    int byteLenght  = buffer.Length - offset + 1; 
                    if (buffer.Length - offset < byteLenght)
                        byteLenght = buffer.Length - offset;

                    if (byteLenght > 0)
                    {
                        byte[] tail = new byte[byteLenght];
                        Array.Copy(buffer, offset, tail, 0, byteLenght);

                        buffer = tail;
                    }
                    else
                    {
                        buffer = new byte[0];
                    }
                }
            }

            return newPackage;
        }

        public void Start(bool stop_if_not_connected)
        {
            Start(null, 0, stop_if_not_connected);
        }

        public void Start(string server_host, int server_port, bool stop_if_not_connected)
        {
            if (this.hostName == null)
            {
                Stop();
                return;
            }

            if (server_host != null && server_port > 0)
            {
                if (server == null)
                {
                    server = new XmlRemotingTCPServer(this, server_host, server_port);
                }
                server.Start();
            }
            else
            {
                server = null;
            }

            shutdownDataExchangeEvent = new ManualResetEvent(false);
            threadDataExchange = new Thread(
                    () =>
                    {
                        
                        XmlRemotingTCPConnection[] Clients = null;

                        while (!shutdownDataExchangeEvent.WaitOne(0, true))
                        {
                            bool lockTakenClients = false;
                            try
                            {
                                Monitor.Enter(Connections, ref lockTakenClients);
                                
                                if (Clients == null || this.Connections.Count != Clients.Length)
                                Clients = new XmlRemotingTCPConnection[this.Connections.Count];

                                this.Connections.Values.CopyTo(Clients, 0);
                                
                            }
                            finally
                            {
                                if (lockTakenClients) Monitor.Exit(Connections);
                            }
                            foreach (XmlRemotingTCPConnection client in Clients)
                            {
                             
                                System.Threading.Thread.Sleep(5);
                                if ((!client.IsConnected && !client.Connected()) || client.Client == null)
                                {
                                    if (stop_if_not_connected)
                                    {
                                        Stop();

                                        break;
                                    }
                                    continue;
                                }

                                bool isItDisconnected = client.Client.Poll(10000, SelectMode.SelectError);

                                if (isItDisconnected)
                                {
                                    client.Client.Close();
                                    continue;
                                }
                                XElement receivePackage = ReadPackage(client);
                                if (receivePackage != null)
                                {
                                    bool lockTaken = false;
                                    try
                                    {
                                        Monitor.Enter(this.ReceivedPackagesQueue, ref lockTaken);
                                        ReceivedPackagesQueue.Enqueue(receivePackage);

                                        bool remove = false;
                                        OnEventReceived(receivePackage, client, out remove);
                                        
                                        if (remove)
                                            ReceivedPackagesQueue.Dequeue();
                                    }
                                    finally
                                    {
                                        if (lockTaken) Monitor.Exit(this.ReceivedPackagesQueue);
                                    }
                                }

                                XElement sendPackage = client.GetNextPackageToSending();
                                if (sendPackage != null)
                                {
                                    if (!WritePackage(sendPackage, client.Client))
                                    {
                                        if (stop_if_not_connected)
                                            Stop();
                                    }
                                }
                            }
                        }

                        if (server != null)
                            server.Stop();

                        this.server = null;

                        lock (this.Connections)
                        {
                            foreach (XmlRemotingTCPConnection client in this.Connections.Values)
                            {
                                client.Disconnect();
                            }
                        }

                        this.Connections.Clear();
                    });
            threadDataExchange.IsBackground = true;
            threadDataExchange.Start();
        }

        public void Stop()
        {
            shutdownDataExchangeEvent.Set();

            threadDataExchange.Join(10000);
        }

        public void AppendConnectionToHost(string remote_host_name, string host, int port)
        {
            XmlRemotingTCPConnection client = new XmlRemotingTCPConnection(this, remote_host_name, host, port);

            this.AppendConnectionToHost(client);
        }

        internal void AppendConnectionToHost(XmlRemotingTCPConnection client)
        {
            if (client == null)
                return;

            lock (this.Connections)
            {
                if (Connections.ContainsKey(client.HostNameRemote))
                {
                    XmlRemotingTCPConnection oldclient = this.Connections[client.HostNameRemote];
                    if (oldclient.IsConnected)
                    {
                        client.Disconnect();

                        return;
                    }

                    this.Connections.Remove(client.HostNameRemote);
                }

                Connections.Add(client.HostNameRemote, client);
            }
        }

        public bool RemoveConnectionToHost(string host_name)
        {
            lock (this.Connections)
            {
                if (!Connections.ContainsKey(host_name))
                {
                    return false;
                }
                XmlRemotingTCPConnection client = Connections[host_name];
                client.Disconnect();

                return this.Connections.Remove(host_name);
            }
        }

        public void SendBroadcastEvent(XElement package)
        {
            XElement response = null;

            XmlRemotingTCPConnection[] Clients = null;

            lock (this.Connections)
            {
                Clients = new XmlRemotingTCPConnection[this.Connections.Count];
                this.Connections.Values.CopyTo(Clients, 0);
            }

            if (Clients == null)
                return;

            foreach (XmlRemotingTCPConnection client in Clients)
            {
                client.SendEvent(package, out response);
            }
        }

        public bool SendEventToHost(string remote_host_name, XElement package, out XElement result)
        {
            result = null;
            
            XmlRemotingTCPConnection server = null;

            lock (this.Connections)
            {
                if (!Connections.ContainsKey(remote_host_name))
                    return false;

                server = Connections[remote_host_name];
            }

            if (server == null)
                return false;

            return server.SendEvent(package, out result);
        }


        public bool IsServer
        {
            get { return server != null; }
        }

        public bool IsStarted
        {
            get {
                if (server == null)
                    return false;

                return server.IsStarted;
            }
        }

        public bool IsConnected
        {
            get {
                if (shutdownDataExchangeEvent == null)
                    return false;

                return !shutdownDataExchangeEvent.WaitOne(0, true);
            }
        }

        public string HostName
        {
            get { return hostName;  }
            set {
                if (hostName == value)
                    return;

                hostName = value;

                if (this.IsStarted)
                    this.Stop();
            }
        }
    }
}
