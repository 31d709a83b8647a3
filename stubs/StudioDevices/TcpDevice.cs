// Part of the studio device stand-ins (see Program.cs): a device that listens on a TCP port of this
// machine and talks to each client that connects, on a thread of its own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StudioDevices
{
    public abstract class TcpDevice : IDisposable
    {
        readonly TcpListener _listener;
        readonly List<TcpClient> _clients = new List<TcpClient>();
        volatile bool _stopped;

        protected TcpDevice(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        /// <summary>The clients connected now.</summary>
        public int Connections
        {
            get { lock (_clients) return _clients.Count; }
        }

        public virtual void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = GetType().Name }.Start();
        }

        void Accept()
        {
            while (!_stopped)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                lock (_clients)
                    _clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true, Name = GetType().Name + " client" }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                using (client)
                    Talk(client.GetStream());
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                lock (_clients)
                    _clients.Remove(client);
            }
        }

        /// <summary>Reads the client's requests and answers them until the client goes away.</summary>
        protected abstract void Talk(NetworkStream stream);

        /// <summary>Sends to every connected client (for devices that report on their own).</summary>
        protected void SendToAll(byte[] data)
        {
            lock (_clients)
                foreach (TcpClient client in _clients)
                {
                    try
                    {
                        client.GetStream().Write(data, 0, data.Length);
                    }
                    catch (IOException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
        }

        public virtual void Dispose()
        {
            _stopped = true;
            _listener.Stop();
            lock (_clients)
                foreach (TcpClient client in _clients)
                    client.Close();
        }
    }
}
