using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using D3API.Common.ValueContainer;
using Solrovan.Events;
using Xunit;

namespace EventSystem.Tests
{
    /// <summary>
    /// An endpoint that keeps what reaches it and may answer it.
    /// </summary>
    internal class TestEndPoint : IEventEndPoint
    {
        public readonly BlockingCollection<IEvent> Received = new BlockingCollection<IEvent>();
        public Action<IEvent> Answer;

        public TestEndPoint(string name)
        {
            EventEndPointName = name;
        }

        public string EventEndPointName { get; private set; }

        public bool OnAcceptEvent(IEvent evt)
        {
            return true;
        }

        public IEvent OnEvent(IEvent incoming)
        {
            Answer?.Invoke(incoming);
            Received.Add(incoming);
            return null;
        }

        public IEvent Next()
        {
            IEvent evt;
            Assert.True(Received.TryTake(out evt, 15000), EventEndPointName + " got no event");
            return evt;
        }
    }

    /// <summary>
    /// The manager of the fixture, holding the subscription to one type until the test lets it go.
    /// </summary>
    internal class HoldingManager : IEventManager
    {
        private readonly IEventManager _manager;
        private readonly string _held;
        public readonly ManualResetEvent Holding = new ManualResetEvent(false), Go = new ManualResetEvent(false);

        public HoldingManager(IEventManager manager, string held)
        {
            _manager = manager;
            _held = held;
        }

        public string HostName { get { return _manager.HostName; } }
        public IEvent CreateFentetorEvent() { return _manager.CreateFentetorEvent(); }
        public IEvent SendEvent(IEvent evt) { return _manager.SendEvent(evt); }
        public IEventServerConnection Connect(IEventEndPoint target, string thread_name) { return _manager.Connect(target, thread_name); }
        public void DisableLog(string evt_type, string sender, string receiver) { }

        public bool FireEvent(IEvent evt)
        {
            if (_held.Equals(evt.GetValue("Cmd")) && !Holding.WaitOne(0))
            {
                Holding.Set();
                Go.WaitOne(15000);
            }
            return _manager.FireEvent(evt);
        }
    }

    /// <summary>
    /// The event server stand-in and one D3EventManager, both set from SYSTEM/event_srv.xml where
    /// D3EventManager reads it: the sample setting, with a free port.
    /// </summary>
    public class EventBusFixture : IDisposable
    {
        public readonly D3EventManager Manager;
        public readonly int Port = FreePort();
        private EventServer.EventServer _server;

        public EventBusFixture()
        {
            WriteSettings("CLIENT", Port);
            StartServer();
            Manager = new D3EventManager();
            EventManager.Implementation = Manager;
        }

        public static string SettingsPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "event_srv.xml"); }
        }

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public static void WriteSettings(string type, int port)
        {
            var doc = XDocument.Load(SettingsPath);
            var tcp = doc.Root.Element("TCP");
            tcp.SetAttributeValue("TYPE", type);
            tcp.SetAttributeValue("PORT", port);
            doc.Save(SettingsPath);
        }

        internal static Config ReadSettings(out string host_name)
        {
            return XMLReader.ReadXml(SettingsPath, out host_name).First();
        }

        private void StartServer()
        {
            string host_name;
            var config = ReadSettings(out host_name);
            _server = new EventServer.EventServer(host_name, IPAddress.Parse(config.IP), Port);
            _server.Start();
        }

        public void RestartServer()
        {
            _server.Dispose();
            StartServer();
        }

        public void Dispose()
        {
            _server.Dispose();
            Manager.Dispose();
        }
    }

    public class D3EventManagerTests : IClassFixture<EventBusFixture>
    {
        private static int _seq;
        private readonly EventBusFixture _bus;

        public D3EventManagerTests(EventBusFixture bus)
        {
            _bus = bus;
        }

        private static string Unique(string name)
        {
            return name + Interlocked.Increment(ref _seq);
        }

        /// <summary>
        /// Connects the endpoint with one subscription and waits until it has gone out over a live link.
        /// </summary>
        private IEventServerConnection Join(TestEndPoint end_point, string type, string thread_name = "test")
        {
            var connection = _bus.Manager.Connect(end_point, thread_name);
            connection.Subscribe(type, null, null);
            var deadline = DateTime.Now.AddSeconds(15);
            while (!connection.Connected && DateTime.Now < deadline)
                Thread.Sleep(20);
            Assert.True(connection.Connected, end_point.EventEndPointName + " not connected");
            return connection;
        }

        private IEvent Create(string type, string sender, string receiver)
        {
            var evt = _bus.Manager.CreateFentetorEvent();
            evt.Type = type;
            evt.Sender = sender;
            evt.Receiver = receiver;
            return evt;
        }

        [Fact]
        public void SendEvent_ReturnsTheAnswerOfTheReceiver()
        {
            var asker = new TestEndPoint(Unique("Asker"));
            var clock = new TestEndPoint(Unique("Clock"));
            clock.Answer = ask =>
            {
                var answer = Create("TIME", clock.EventEndPointName, ask.Sender);
                answer.SetValue("HOUR", 12);
                EventManager.FireEvent(answer);
            };
            Join(asker, "TIME_CHANGED");
            Join(clock, "GET_TIME");

            var reply = _bus.Manager.SendEvent(Create("GET_TIME", asker.EventEndPointName, clock.EventEndPointName));

            Assert.Equal("GET_TIME", clock.Next().Type);
            Assert.Equal("TIME", reply.Type);
            Assert.Equal(12, reply.Load("HOUR", 0));
            Assert.Empty(asker.Received);
        }

        [Fact]
        public void MainThreadEndpoint_HandlesItsEventsOnTheThreadThatConnected()
        {
            var studio = new TestEndPoint(Unique("Studio"));
            Thread handled_on = null;
            studio.Answer = e => handled_on = Thread.CurrentThread;
            var connected = new ManualResetEvent(false);
            // A UI thread as the station's: the WinForms context, then the message loop.
            var ui = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                Join(studio, Unique("NEWS"), "MAIN_THREAD");
                connected.Set();
                Application.Run();
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(connected.WaitOne(20000), "the UI thread did not connect");

            // The ASK is answered once the endpoint has handled the event.
            Assert.NotNull(_bus.Manager.SendEvent(Create("CUE", "Desk", studio.EventEndPointName)));
            Assert.Same(ui, handled_on);
        }

        [Fact]
        public void SendEvent_ToAnUnknownHost_GivesNoReply()
        {
            var asker = new TestEndPoint(Unique("Asker"));
            Join(asker, "TIME_CHANGED");

            Assert.Null(_bus.Manager.SendEvent(Create(Unique("GET_TIME"), asker.EventEndPointName, "/NoSuchHost.Clock")));
        }

        [Fact]
        public void FireEvent_ReachesTheSubscribedEndpointOnly()
        {
            var reader = new TestEndPoint(Unique("Reader"));
            var quitter = new TestEndPoint(Unique("Quitter"));
            var news = Unique("NEWS");
            Join(reader, news);
            Join(quitter, news).UnSubscribe();

            Assert.True(_bus.Manager.FireEvent(Create(news, "Desk", null)));

            var got = reader.Next();
            Assert.Equal(news, got.Type);
            Assert.Equal(reader.EventEndPointName, got.Receiver);
            // An event addressed to the quitter, sent after: once it is in, the news would be too.
            _bus.Manager.FireEvent(Create("BYE", "Desk", quitter.EventEndPointName));
            Assert.Equal("BYE", quitter.Next().Type);
            Assert.Empty(quitter.Received);
        }

        [Fact]
        public void Subscription_MadeWhileTheConnectionSendsTheFirst_GoesOutToo()
        {
            Join(new TestEndPoint(Unique("Waiter")), Unique("NONE"));
            var reader = new TestEndPoint(Unique("Reader"));
            string first = Unique("NEWS"), second = Unique("WEATHER");
            var holding = new HoldingManager(_bus.Manager, first);
            EventManager.Implementation = holding;
            try
            {
                // Over a live link the connection sends its first subscription as soon as it is made.
                var connection = _bus.Manager.Connect(reader, "test");
                connection.Subscribe(first, null, null);
                Assert.True(holding.Holding.WaitOne(15000), "the first subscription was not sent");
                var made = Task.Run(() => connection.Subscribe(second, null, null));
                made.Wait(500);
                holding.Go.Set();
                Assert.True(made.Wait(15000), "the second subscription was not made");
            }
            finally
            {
                EventManager.Implementation = _bus.Manager;
            }

            _bus.Manager.FireEvent(Create(second, "Desk", null));
            Assert.Equal(second, reader.Next().Type);
        }

        [Fact]
        public void Client_ReconnectsAndSubscribesAgain_AfterTheServerRestarts()
        {
            var listener = new TestEndPoint(Unique("Listener"));
            var alarm = Unique("ALARM");
            Join(listener, alarm);

            var down = new ManualResetEvent(false);
            D3EventManager.OnSetConnected state_changed = state => { if (!state) down.Set(); };
            _bus.Manager.OnConnected += state_changed;
            _bus.RestartServer();

            // The client sees the closed link by itself, without sending.
            Assert.True(down.WaitOne(15000), "the closed link was not seen");
            _bus.Manager.OnConnected -= state_changed;
            // Only a subscription sent to the new server brings the event to the listener.
            IEvent got = null;
            var deadline = DateTime.Now.AddSeconds(30);
            while (got == null && DateTime.Now < deadline)
            {
                _bus.Manager.FireEvent(Create(alarm, "Sensor", null));
                listener.Received.TryTake(out got, 300);
            }
            Assert.NotNull(got);
            Assert.Equal(alarm, got.Type);
        }

        [Fact]
        public void ServerMode_TakesTheConnectionOfTheEventServer()
        {
            var port = EventBusFixture.FreePort();
            EventBusFixture.WriteSettings("SERVER", port);
            string host_name;
            var config = EventBusFixture.ReadSettings(out host_name);
            var manager = new D3EventManager();
            EventBusFixture.WriteSettings("CLIENT", _bus.Port);
            var studio = new TestEndPoint(Unique("Studio"));
            manager.Connect(studio, "test");

            using (var engine = new TcpClient())
            {
                engine.Connect(IPAddress.Parse(config.IP), port);
                var stream = engine.GetStream();
                var packager = new TcpPackager();
                var hello = new TORBEVIA.Core.ValueContainer("root");
                hello.SetValue("Type", "HOST");
                hello.SetValue("HOST", "Engine");
                var frame = packager.PrepareEventToPost(hello);
                stream.Write(frame, 0, frame.Length);

                // The manager answers the handshake with its own host name.
                IEvent answer = null;
                var buffer = new byte[4096];
                while (answer == null)
                {
                    Assert.True(engine.Client.Poll(15000000, SelectMode.SelectRead), "no answer to the handshake");
                    var count = stream.Read(buffer, 0, buffer.Length);
                    Assert.True(count > 0, "the manager closed the connection");
                    packager.AddData(buffer, count);
                    answer = packager.EventFromByteArray();
                }
                Assert.Equal("HOST", answer.GetValue("Type"));
                Assert.Equal(host_name, answer.GetValue("HOST"));

                var cue = new TORBEVIA.Core.ValueContainer("root");
                cue.AddContainer(new TORBEVIA.Core.ValueContainer("ARGS"));
                cue.SetValue("Type", "EVT");
                cue.SetValue("Dst", studio.EventEndPointName);
                cue.SetValue("Cmd", "CUE");
                frame = packager.PrepareEventToPost(cue);
                stream.Write(frame, 0, frame.Length);
                Assert.Equal("CUE", studio.Next().Type);
            }
            manager.Dispose();
        }

        /// <summary>An event as an engine sends it: a HOST handshake names the sender, other types carry a Cmd.</summary>
        static byte[] Frame(string type, string value, string destination)
        {
            var vc = new TORBEVIA.Core.ValueContainer("root");
            vc.AddContainer(new TORBEVIA.Core.ValueContainer("ARGS"));
            vc.SetValue("Type", type);
            vc.SetValue(type == "HOST" ? "HOST" : "Cmd", value);
            vc.SetValue("Dst", destination);
            return new TcpPackager().PrepareEventToPost(vc);
        }

        [Fact]
        public void ServerMode_DispatchesEveryEventThatArrivesInOneRead()
        {
            var port = EventBusFixture.FreePort();
            EventBusFixture.WriteSettings("SERVER", port);
            string host_name;
            var config = EventBusFixture.ReadSettings(out host_name);
            var manager = new D3EventManager();
            EventBusFixture.WriteSettings("CLIENT", _bus.Port);
            var studio = new TestEndPoint(Unique("Studio"));
            manager.Connect(studio, "test");

            using (var engine = new TcpClient())
            {
                engine.Connect(IPAddress.Parse(config.IP), port);
                var data = Frame("HOST", "Engine", studio.EventEndPointName).Concat(Frame("EVT", "CUE", studio.EventEndPointName)).Concat(Frame("EVT", "PLAY", studio.EventEndPointName)).ToArray();
                engine.GetStream().Write(data, 0, data.Length);
                Assert.Equal("CUE", studio.Next().Type);
                Assert.Equal("PLAY", studio.Next().Type);
            }
            manager.Dispose();
        }

        [Fact]
        public void Client_GoesOnDispatching_WhenTheServerComesBackUnderAnotherName()
        {
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            EventBusFixture.WriteSettings("CLIENT", ((IPEndPoint)server.LocalEndpoint).Port);
            var manager = new D3EventManager();
            EventBusFixture.WriteSettings("CLIENT", _bus.Port);
            var studio = new TestEndPoint(Unique("Studio"));
            manager.Connect(studio, "test");
            try
            {
                foreach (var name in new[] { "Engine", "Backup" })
                {
                    Assert.True(server.Server.Poll(15000000, SelectMode.SelectRead), "the manager did not connect");
                    using (var link = server.AcceptTcpClient())
                    {
                        var data = Frame("HOST", name, studio.EventEndPointName).Concat(Frame("EVT", "CUE_" + name, studio.EventEndPointName)).ToArray();
                        link.GetStream().Write(data, 0, data.Length);
                        Assert.Equal("CUE_" + name, studio.Next().Type);
                    }
                }
            }
            finally
            {
                manager.Dispose();
                server.Stop();
            }
        }

        [Fact]
        public void TcpClient_ReportsTheHostClosingTheConnection()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var states = new BlockingCollection<ConnectionStatus>();
            var client = new ReconnectableTcpClient(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port, autoreconnect: false);
            client.ConnectionStatusChanged += (sender, state) => states.Add(state);
            try
            {
                client.Connect();
                using (var peer = listener.AcceptTcpClient())
                {
                    ConnectionStatus state;
                    Assert.True(states.TryTake(out state, 15000) && state == ConnectionStatus.Connected, "not connected");
                    peer.Close();
                }
                var closed = false;
                var deadline = DateTime.Now.AddSeconds(15);
                ConnectionStatus next;
                while (!closed && states.TryTake(out next, Math.Max(0, (int)(deadline - DateTime.Now).TotalMilliseconds)))
                    closed = next == ConnectionStatus.DisconnectedByHost;
                Assert.True(closed, "the closed connection was not seen");
            }
            finally
            {
                client.Dispose();
                listener.Stop();
            }
        }

        [Fact]
        public void TcpClient2_WithoutAutoReconnect_StopsAfterAFailedConnect()
        {
            var states = new BlockingCollection<ConnectionStatus>();
            var client = new ReconnectableTcpClient2(IPAddress.Loopback, EventBusFixture.FreePort(), autoreconnect: false);
            client.ConnectionStatusChanged += (sender, state) => states.Add(state);
            try
            {
                client.Connect();
                ConnectionStatus state;
                Assert.True(states.TryTake(out state, 15000) && state == ConnectionStatus.Connecting, "not connecting");
                Assert.True(states.TryTake(out state, 15000) && state == ConnectionStatus.Error, "no error");
                // Another attempt would begin about a second after the error.
                Assert.False(states.TryTake(out state, 3000), "went on to " + state);
            }
            finally
            {
                client.Dispose();
            }
        }

        [Fact]
        public void TcpPackager_CutsEventsOutOfTheStream()
        {
            var evt = Create("SET_VALUE:PLAYER1", "Player", "ValueServer");
            evt.SetValue("TITLE", "Morning news");
            var root = new TORBEVIA.Core.ValueContainer("root");
            root.AddContainer((TORBEVIA.Core.IValueContainer)evt);
            root.SetValue("Type", "EVT");
            root.SetValue("Src", evt.Sender);
            root.SetValue("Dst", evt.Receiver);
            root.SetValue("Cmd", evt.Type);
            var frame = new TcpPackager().PrepareEventToPost(root);

            var packager = new TcpPackager();
            // The first piece ends inside the closing tag of the first frame.
            packager.AddData(frame, frame.Length - 2);
            Assert.Null(packager.EventFromByteArray());
            var rest = frame.Skip(frame.Length - 2).Concat(frame).ToArray();
            packager.AddData(rest, rest.Length);

            foreach (var got in new[] { packager.EventFromByteArray(), packager.EventFromByteArray() })
            {
                Assert.Equal("SET_VALUE:PLAYER1", got.Type);
                Assert.Equal("Player", got.Sender);
                Assert.Equal("ValueServer", got.Receiver);
                Assert.Equal("Morning news", got.GetValue("TITLE"));
            }
            Assert.Null(packager.EventFromByteArray());
        }
    }
}
