using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EventSystem
{
    /// <summary>
    /// The SERVER side of the event link: listens on an address and port and wraps each accepted
    /// connection in a ReconnectableTcpClient2, which is then the sender of that connection's data
    /// and status changes. Send goes to every connection.
    /// </summary>
    public class EventDrivenTcpListener : IEventDrivenTcp
    {
        private readonly TcpListener _listener;
        private readonly List<ReconnectableTcpClient2> _clients = new List<ReconnectableTcpClient2>();
        private Thread _acceptThread;

        public EventDrivenTcpListener(IPAddress ip, int port)
        {
            _listener = new TcpListener(ip, port);
            SyncLock = new object();
        }

        public object SyncLock { get; private set; }

        /// <summary>
        /// A listener has no single client.
        /// </summary>
        public TcpClient Client { get { return null; } }

        public event ConnectionStatusChanged ConnectionStatusChanged;
        public event DataReceived DataReceived;
        public event ClientDispose ClientDisposed;

        public void Connect()
        {
            lock (SyncLock)
            {
                if (_acceptThread != null)
                    return;

                _listener.Start();
                _acceptThread = new Thread(AcceptProc) { IsBackground = true };
                _acceptThread.Start();
            }
        }

        private void AcceptProc()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // The listener was stopped.
                    return;
                }

                tcp.NoDelay = true;
                var client = new ReconnectableTcpClient2(tcp);
                client.DataReceived += (sender, data, count) => DataReceived?.Invoke(sender, data, count);
                client.ConnectionStatusChanged += Client_ConnectionStatusChanged;
                lock (SyncLock)
                    _clients.Add(client);
                client.Connect();
            }
        }

        private void Client_ConnectionStatusChanged(IEventDrivenTcp sender, ConnectionStatus status)
        {
            ConnectionStatusChanged?.Invoke(sender, status);

            if (status != ConnectionStatus.DisconnectedByHost)
                return;

            // An accepted connection is not dialled again: it is dropped, and disposed off its own
            // worker thread, which Dispose joins.
            var client = (ReconnectableTcpClient2)sender;
            client.Disconnect();
            lock (SyncLock)
                _clients.Remove(client);
            ThreadPool.QueueUserWorkItem(_ => client.Dispose());
            ClientDisposed?.Invoke(client);
        }

        public void Send(byte[] prepare_event_to_post)
        {
            lock (SyncLock)
                foreach (var client in _clients)
                    client.Send(prepare_event_to_post);
        }

        public void Disconnect()
        {
            ReconnectableTcpClient2[] clients;
            lock (SyncLock)
            {
                if (_acceptThread == null)
                    return;

                _listener.Stop();
                _acceptThread = null;
                clients = _clients.ToArray();
                _clients.Clear();
            }

            foreach (var client in clients)
            {
                client.Dispose();
                ClientDisposed?.Invoke(client);
            }

            ConnectionStatusChanged?.Invoke(this, ConnectionStatus.DisconnectedByUser);
        }

        public void ConnectServer()
        {
            bool any;
            lock (SyncLock)
                any = _clients.Count > 0;
            ConnectionStatusChanged?.Invoke(this, any ? ConnectionStatus.Connected : ConnectionStatus.Error);
        }

        public void Dispose()
        {
            Disconnect();
        }
    }
}
