// Stand-in for the station's event server: the separate server (not in the tree) that the
// D3EventManager of EventSystem connects to. It speaks the frames of 139's TcpPackager and
// routes events between the connected clients by address, subscription and reply.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BELTEZO;
using EventSystem;
using NetHelpers;
using Solrovan.Events;
using TORBEVIA.Core;
using Debug = TORBEVIA.Diagnostics.Debug;

namespace EventServer
{
    /// <summary>
    /// Each client gets the HOST handshake first and is known by the host name it answers with.
    /// SUBSCRIBE and UnSubscribe (to SYS_THR) keep per-endpoint filters on type, receiver and
    /// sender. An event goes to each subscribed endpoint, readdressed to it, and to its receiver on
    /// every client of the receiver's host (the client hands it to the endpoint of that name). An
    /// ASK is delivered the same way and answered with REP: by the receiver's first event back to
    /// the asker, or, once every client it went to has answered a HOST sent after it (so their
    /// endpoints have handled it), with an empty REP; ERR when nobody can take it. The first client
    /// of a host and the last one gone are told to HOST_CONNECTED / HOST_DISCONNECTED subscribers.
    /// </summary>
    public class EventServer : IDisposable
    {
        private const string SysThr = "SYS_THR";
        private static readonly uint Btra = FCCHelper.ToFourCC("BTRA");
        private static readonly uint Etra = FCCHelper.ToFourCC("etra");

        private readonly TcpListener _listener;
        private readonly TcpPackager _packager = new TcpPackager();
        private readonly object _sync = new object();
        private readonly List<Connection> _connections = new List<Connection>();
        private readonly List<Ask> _asks = new List<Ask>();
        private Thread _acceptThread;

        public string HostName { get; private set; }

        public EventServer(string host_name, IPAddress ip, int port)
        {
            HostName = host_name;
            _listener = new TcpListener(ip, port);
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
        }

        public void Start()
        {
            _listener.Start();
            _acceptThread = new Thread(AcceptProc) { IsBackground = true, Name = "EventServer.Accept" };
            _acceptThread.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
            Connection[] connections;
            lock (_sync)
                connections = _connections.ToArray();
            foreach (var c in connections)
                c.Tcp.Close();
        }

        private void AcceptProc()
        {
            while (true)
            {
                TcpClient tcp;
                try { tcp = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }

                tcp.NoDelay = true;
                var c = new Connection(tcp);
                lock (_sync)
                {
                    _connections.Add(c);
                    c.Send(Frame(new Dictionary<string, object> { { "Type", "HOST" }, { "HOST", HostName } }, null));
                }
                new Thread(() => ReadProc(c)) { IsBackground = true, Name = "EventServer.Read" }.Start();
            }
        }

        private void ReadProc(Connection c)
        {
            try
            {
                var reader = new BinaryReader(c.Tcp.GetStream());
                while (true)
                {
                    var vc = ReadFrame(reader);
                    if (vc != null)
                        lock (_sync)
                            Route(c, vc);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("Event client " + c.Host + " gone: " + e.Message);
            }
            finally
            {
                lock (_sync)
                    Drop(c);
            }
        }

        /// <summary>
        /// One frame: head (BTRA, size, mode), frame type and value container, tail (CRC, etra).
        /// A frame with a bad CRC is dropped; a broken frame ends the connection.
        /// </summary>
        private static IValueContainer ReadFrame(BinaryReader reader)
        {
            if (reader.ReadUInt32() != Btra)
                throw new InvalidDataException("No frame start tag");
            var size = reader.ReadInt32();
            reader.ReadByte();
            var data = reader.ReadBytes(size);
            var crc = reader.ReadUInt32();
            if (data.Length != size || reader.ReadUInt32() != Etra)
                throw new InvalidDataException("Broken frame");
            if (crc != CRC.CalcCrc(data, 0xFFFFFFFF))
            {
                Debug.Fail("Event frame with a bad CRC dropped");
                return null;
            }
            var body = new byte[size - 4];
            Buffer.BlockCopy(data, 4, body, 0, body.Length);
            return ChunkStorage.ConvertBinaryToValueContainer(body);
        }

        private void Route(Connection c, IValueContainer vc)
        {
            var type = vc.GetValue("Type") as string;
            if (type == "HOST")
            {
                OnHost(c, vc.GetValue("HOST") as string ?? "");
                return;
            }
            if (c.Host == null || (type != "EVT" && type != "ASK"))
            {
                Debug.Fail("Event frame dropped, type " + type);
                return;
            }

            var cmd = vc.GetValue("Cmd") as string ?? "";
            var src = vc.GetValue("Src") as string;
            var dst = vc.GetValue("Dst") as string ?? SysThr;
            var args = vc.GetContainer("ARGS") ?? new ValueContainer("ARGS");

            if (dst == SysThr && cmd == "SUBSCRIBE" && src != null)
            {
                var s = new Subscription(src, args.GetValue("Cmd") as string, args.GetValue("Dst") as string, args.GetValue("Src") as string);
                if (!c.Subscriptions.Contains(s))
                    c.Subscriptions.Add(s);
                return;
            }
            if (dst == SysThr && cmd == "UnSubscribe")
            {
                c.Subscriptions.RemoveAll(s => s.EndPoint == src);
                return;
            }

            var from = Address.Of(src, c.Host);
            // A bare name that is the name of a connected host (as HOST_CONNECTED tells it) goes to
            // that host, to its endpoint of the same name; any other bare name is a module of the
            // sender's own host.
            var to = _connections.Any(x => x.Host == dst) ? new Address(dst, dst) : Address.Of(dst, c.Host);
            if (type == "ASK")
            {
                OnAsk(c, cmd, src, from, to, vc.GetValue("Id"), args);
                return;
            }

            var ask = _asks.FirstOrDefault(a => a.AskerEndPoint != null && a.Target.Equals(from) && a.From.Equals(to));
            if (ask != null)
            {
                _asks.Remove(ask);
                Reply(ask, "REP", cmd, from, args);
                return;
            }
            Deliver(cmd, from, to, dst != SysThr, args);
        }

        private void OnHost(Connection c, string host)
        {
            if (c.Host == null)
            {
                c.Host = host;
                Debug.WriteLine("Event client connected: " + host);
                if (!_connections.Any(x => x != c && x.Host == host))
                    Announce("HOST_CONNECTED", host);
                return;
            }
            // The answer to a HOST sent after an ASK: this client has handled the ASK.
            if (c.Probes.Count > 0)
                Done(c.Probes.Dequeue());
        }

        private void OnAsk(Connection c, string cmd, string src, Address from, Address to, object id, IValueContainer args)
        {
            var ask = new Ask { Asker = c, Id = id, Cmd = cmd, AskerEndPoint = src, From = from, Target = to };
            var reached = Deliver(cmd, from, to, to.Module != SysThr, args);
            if (reached.Count == 0)
            {
                ask.ErrStr = "No receiver for " + cmd + " to " + to;
                Reply(ask, "ERR", cmd, to, new ValueContainer("ARGS"));
                return;
            }
            _asks.Add(ask);
            foreach (var x in reached)
            {
                x.Probes.Enqueue(ask);
                ask.Outstanding++;
                x.Send(Frame(new Dictionary<string, object> { { "Type", "HOST" }, { "HOST", HostName } }, null));
            }
        }

        private void Done(Ask ask)
        {
            if (--ask.Outstanding == 0 && _asks.Remove(ask))
                Reply(ask, "REP", ask.Cmd, ask.Target, new ValueContainer("ARGS"));
        }

        private void Reply(Ask ask, string type, string cmd, Address from, IValueContainer args)
        {
            var values = new Dictionary<string, object> { { "Type", type }, { "Id", ask.Id }, { "Cmd", cmd }, { "Src", from.For(ask.Asker.Host) } };
            if (ask.AskerEndPoint != null)
                values["Dst"] = ask.AskerEndPoint;
            if (ask.ErrStr != null)
                values["ERR_STR"] = ask.ErrStr;
            ask.Asker.Send(Frame(values, args));
        }

        /// <summary>
        /// Sends the event to every matching subscription and, when it is addressed, to its
        /// receiver on each client of the receiver's host; returns the clients it went to.
        /// </summary>
        private HashSet<Connection> Deliver(string cmd, Address from, Address to, bool addressed, IValueContainer args)
        {
            var targets = new List<KeyValuePair<Connection, string>>();
            foreach (var x in _connections.Where(x => x.Host != null))
            {
                foreach (var s in x.Subscriptions.Where(s => s.Matches(cmd, from, to)))
                    targets.Add(new KeyValuePair<Connection, string>(x, s.EndPoint));
                if (addressed && x.Host == to.Host)
                    targets.Add(new KeyValuePair<Connection, string>(x, to.Module));
            }

            var reached = new HashSet<Connection>();
            foreach (var t in targets.Distinct())
            {
                var values = new Dictionary<string, object> { { "Type", "EVT" }, { "Cmd", cmd }, { "Dst", t.Value } };
                var src = from.For(t.Key.Host);
                if (src != null)
                    values["Src"] = src;
                t.Key.Send(Frame(values, args));
                reached.Add(t.Key);
            }
            return reached;
        }

        private void Announce(string cmd, string host)
        {
            var args = new ValueContainer("ARGS");
            args.SetValue("HOST_NAME", host);
            Deliver(cmd, new Address(HostName, SysThr), new Address(HostName, SysThr), false, args);
        }

        private void Drop(Connection c)
        {
            if (!_connections.Remove(c))
                return;
            c.Tcp.Close();
            _asks.RemoveAll(a => a.Asker == c);
            while (c.Probes.Count > 0)
                Done(c.Probes.Dequeue());
            if (c.Host != null && !_connections.Any(x => x.Host == c.Host))
                Announce("HOST_DISCONNECTED", c.Host);
        }

        private byte[] Frame(Dictionary<string, object> values, IValueContainer args)
        {
            var vc = new ValueContainer("root");
            if (args != null)
                vc.AddContainer(args);
            foreach (var v in values)
                vc.SetValue(v.Key, v.Value);
            return _packager.PrepareEventToPost(vc);
        }

        private class Connection
        {
            public readonly TcpClient Tcp;
            public string Host;
            public readonly List<Subscription> Subscriptions = new List<Subscription>();
            public readonly Queue<Ask> Probes = new Queue<Ask>();

            public Connection(TcpClient tcp)
            {
                Tcp = tcp;
            }

            public void Send(byte[] frame)
            {
                try { Tcp.GetStream().Write(frame, 0, frame.Length); }
                catch (Exception e) { Debug.WriteLine("Send to event client " + Host + " failed: " + e.Message); }
            }
        }

        private class Ask
        {
            public Connection Asker;
            public object Id;
            public string Cmd, AskerEndPoint, ErrStr;
            public Address From, Target;
            public int Outstanding;
        }

        /// <summary>
        /// Host and module of an event address; a local address takes the host of its client.
        /// </summary>
        private struct Address
        {
            public readonly string Host, Module;

            public Address(string host, string module)
            {
                Host = host;
                Module = module;
            }

            public static Address Of(string address, string client_host)
            {
                var a = new EvtAddress(address);
                return new Address(a.IsLocal ? client_host : a.Host, a.Module);
            }

            /// <summary>
            /// As the client on host_of_client writes it: local on the same host, else /host.module.
            /// </summary>
            public string For(string host_of_client)
            {
                if (string.IsNullOrEmpty(Module))
                    return null;
                return Host == host_of_client ? Module : EvtAddress.GetEvtAddress(Host, Module);
            }

            /// <summary>
            /// A subscription filter names an address as module, host.module or /host.module.
            /// </summary>
            public bool Matches(string filter)
            {
                return string.IsNullOrEmpty(filter) || filter == Module || filter == Host + "." + Module
                       || filter == EvtAddress.GetEvtAddress(Host, Module);
            }

            public override string ToString()
            {
                return EvtAddress.GetEvtAddress(Host, Module);
            }
        }

        private class Subscription : IEquatable<Subscription>
        {
            public readonly string EndPoint, Type, Receiver, Sender;

            public Subscription(string end_point, string type, string receiver, string sender)
            {
                EndPoint = end_point;
                Type = type ?? "*";
                Receiver = receiver;
                Sender = sender;
            }

            /// <summary>
            /// A type matches itself, "*", and its own kind before a ':' (SET_VALUE takes SET_VALUE:ID).
            /// </summary>
            public bool Matches(string cmd, Address from, Address to)
            {
                return (Type == "*" || Type == cmd || cmd.StartsWith(Type + ":"))
                       && to.Matches(Receiver) && from.Matches(Sender);
            }

            public bool Equals(Subscription other)
            {
                return other != null && EndPoint == other.EndPoint && Type == other.Type && Receiver == other.Receiver && Sender == other.Sender;
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as Subscription);
            }

            public override int GetHashCode()
            {
                return (EndPoint + "|" + Type).GetHashCode();
            }
        }
    }
}
