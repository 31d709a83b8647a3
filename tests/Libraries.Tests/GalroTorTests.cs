using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using GalroTor;
using GalroTor.XMLRemoting;
using Xunit;

namespace Libraries.Tests
{
    public class GalroTorTests
    {
        private const string Loopback = "127.0.0.1";

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Parse(Loopback), 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WaitForListener(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient(Loopback, port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(50);
                }
            }
        }

        private static XElement Evt(string cmd, string src)
        {
            return new XElement("root", new XElement("Type", "EVT"), new XElement("Cmd", cmd),
                new XElement("Dst", "STATION"), new XElement("Src", src));
        }

        private static XmlRemotingHost StationTakingCommands(int port, System.Collections.Concurrent.BlockingCollection<string> commands)
        {
            var server = new XmlRemotingHost("STATION");
            server.EventReceived += (XElement package, out bool remove) =>
            {
                remove = true;
                commands.Add((string)package.Element("Cmd"));
            };
            server.Start(Loopback, port, false);
            WaitForListener(port);
            return server;
        }

        private static TcpClient RawPeer(int port, string name)
        {
            var peer = new TcpClient(Loopback, port);
            peer.Client.Send(XmlRemotingHost.GetHOSTPackage(name));
            byte[] buffer = null;
            peer.Client.Poll(5000000, SelectMode.SelectRead);
            Assert.NotNull(XmlRemotingHost.ReadPackage(peer.Client, ref buffer));
            return peer;
        }

        [Fact]
        public void Func_SavesThroughTheStationHostAndPassesItsAnswersToTheCallback()
        {
            int port = FreePort();
            var server = new XmlRemotingHost("STATION");
            XElement saved = null;
            var savedEvent = new ManualResetEventSlim();
            server.EventReceived += (XElement package, out bool remove) =>
            {
                remove = true;
                if ((string)package.Element("Cmd") != "SAVE") return;
                saved = package;
                savedEvent.Set();
                // The station answers an ASK with a REP of the same id.
                string src = (string)package.Element("Src");
                XElement ignored;
                server.SendEventToHost(src, server.GetREP((int)package.Element("Id"), src), out ignored);
            };
            server.Start(Loopback, port, false);
            WaitForListener(port);

            string received = null;
            var callbackEvent = new ManualResetEventSlim();
            Func.Initialize("STATION", "EDITOR", Loopback, port, result => { received = result; callbackEvent.Set(); });
            try
            {
                Assert.True(Func.SaveInSolrovan("<ELEMENTS><ITEM id=\"5\"/></ELEMENTS>"));
                Assert.True(savedEvent.Wait(5000));
                Assert.Equal("LinkServerPlug-Plugin", (string)saved.Element("Dst"));
                Assert.Equal("&lt;ITEM id=&quote;5&quote;/&gt;", saved.Element("ARGS").Element("ELEMENTS").Value);

                XElement ignored;
                server.SendEventToHost("EDITOR", new XElement("root",
                    new XElement("Type", "EVT"), new XElement("Cmd", "OPEN"),
                    new XElement("Dst", "EDITOR"), new XElement("Src", "STATION"),
                    new XElement("ARGS", new XElement("ELEMENTS", "<ITEM id=\"7\"/>"))), out ignored);

                Assert.True(callbackEvent.Wait(5000));
                Assert.Equal("<ELEMENTS><ITEM id=\"7\"/></ELEMENTS>", received);
            }
            finally
            {
                Func.Deinitialize();
                server.Stop();
            }
        }

        [Fact]
        public void XmlRemotingHost_KeepsTheConnectedPeerWhenASecondConnectsUnderItsName()
        {
            int port = FreePort();
            var server = new XmlRemotingHost("STATION");
            var viewerSeen = new ManualResetEventSlim();
            server.EventReceived += (XElement package, out bool remove) =>
            {
                remove = true;
                if ((string)package.Element("Src") == "VIEWER") viewerSeen.Set();
            };
            server.Start(Loopback, port, false);
            WaitForListener(port);

            var first = new XmlRemotingHost("EDITOR");
            var second = new XmlRemotingHost("EDITOR");
            var viewer = new XmlRemotingHost("VIEWER");
            var firstGot = new ManualResetEventSlim();
            first.EventReceived += (XElement package, out bool remove) =>
            {
                remove = true;
                if ((string)package.Element("Cmd") == "OPEN") firstGot.Set();
            };
            XElement ignored;
            try
            {
                foreach (var peer in new[] { first, second, viewer })
                {
                    peer.Start(false);
                    peer.AppendConnectionToHost("STATION", Loopback, port);
                    // The server takes connections one at a time, so the viewer's event comes after the second's HOST.
                    Assert.True(peer.SendEventToHost("STATION", Evt("HELLO", peer.HostName), out ignored));
                }
                Assert.True(viewerSeen.Wait(5000));

                Assert.True(server.SendEventToHost("EDITOR", new XElement("root",
                    new XElement("Type", "EVT"), new XElement("Cmd", "OPEN"),
                    new XElement("Dst", "EDITOR"), new XElement("Src", "STATION")), out ignored));
                Assert.True(firstGot.Wait(5000));
            }
            finally
            {
                viewer.Stop();
                second.Stop();
                first.Stop();
                server.Stop();
            }
        }

        [Fact]
        public void XmlRemotingHost_TakesEachOfTwoPackagesThatArriveTogether()
        {
            int port = FreePort();
            var commands = new System.Collections.Concurrent.BlockingCollection<string>();
            var server = StationTakingCommands(port, commands);

            using (var peer = RawPeer(port, "EDITOR"))
            {
                try
                {
                    peer.Client.Send(System.Text.Encoding.UTF8.GetBytes(Evt("FIRST", "EDITOR") + "\0" + Evt("SECOND", "EDITOR") + "\0"));

                    string cmdReceived;
                    Assert.True(commands.TryTake(out cmdReceived, 5000));
                    Assert.Equal("FIRST", cmdReceived);
                    Assert.True(commands.TryTake(out cmdReceived, 5000));
                    Assert.Equal("SECOND", cmdReceived);
                }
                finally
                {
                    server.Stop();
                }
            }
        }

        [Fact]
        public void XmlRemotingHost_TakesAPackageThatArrivesInTwoParts()
        {
            int port = FreePort();
            var commands = new System.Collections.Concurrent.BlockingCollection<string>();
            var server = StationTakingCommands(port, commands);

            var viewer = new XmlRemotingHost("VIEWER");
            using (var peer = RawPeer(port, "EDITOR"))
            {
                try
                {
                    byte[] package = System.Text.Encoding.UTF8.GetBytes(Evt("SPLIT", "EDITOR") + "\0");
                    peer.Client.Send(package, 0, package.Length / 2, SocketFlags.None);

                    // The server reads its peers in name order, so before the viewer's second event
                    // it has read the editor's first part and waited for more.
                    viewer.Start(false);
                    viewer.AppendConnectionToHost("STATION", Loopback, port);
                    string cmdReceived;
                    XElement ignored;
                    foreach (string cmd in new[] { "ONE", "TWO" })
                    {
                        Assert.True(viewer.SendEventToHost("STATION", Evt(cmd, "VIEWER"), out ignored));
                        Assert.True(commands.TryTake(out cmdReceived, 5000));
                        Assert.Equal(cmd, cmdReceived);
                    }

                    peer.Client.Send(package, package.Length / 2, package.Length - package.Length / 2, SocketFlags.None);
                    Assert.True(commands.TryTake(out cmdReceived, 5000));
                    Assert.Equal("SPLIT", cmdReceived);
                }
                finally
                {
                    viewer.Stop();
                    server.Stop();
                }
            }
        }

        [Fact]
        public void TCPConnectionBytes_DisconnectsWhenThePeerClosesTheConnection()
        {
            var listener = new TcpListener(IPAddress.Parse(Loopback), 0);
            listener.Start();
            var connector = new GalroTor.Connection.AxiaNodeConnector { Host = Loopback, Port = ((IPEndPoint)listener.LocalEndpoint).Port };
            var disconnected = new ManualResetEventSlim();
            connector.Disconnected += () => disconnected.Set();
            try
            {
                Assert.True(connector.Connect());
                listener.AcceptSocket().Close();

                Assert.True(disconnected.Wait(5000));
                Assert.False(connector.IsConnected);
            }
            finally
            {
                connector.Disconnect();
                listener.Stop();
            }
        }

        [Fact]
        public void TCPConnectionBytes_KeepsReadingWhileASendWaitsForThePeer()
        {
            var listener = new TcpListener(IPAddress.Parse(Loopback), 0);
            listener.Start();
            var connector = new GalroTor.Connection.AxiaNodeConnector { Host = Loopback, Port = ((IPEndPoint)listener.LocalEndpoint).Port };
            var lines = new System.Collections.Concurrent.BlockingCollection<string>();
            connector.GetOther += arr => { foreach (string line in arr) lines.Add(line); };
            try
            {
                Assert.True(connector.Connect());
                using (var peer = listener.AcceptSocket())
                {
                    // The peer reads nothing yet, so this send stays in flight longer than 5 seconds.
                    var data = new byte[32 * 1024 * 1024];
                    Assert.True(connector.SendEvent(data));
                    peer.Send(System.Text.Encoding.ASCII.GetBytes("FIRST\r\n"));

                    string lineReceived;
                    Assert.True(lines.TryTake(out lineReceived, 15000));
                    Assert.Equal("FIRST", lineReceived);

                    var chunk = new byte[65536];
                    for (int read = 0; read < data.Length; )
                        read += peer.Receive(chunk);
                    peer.Send(System.Text.Encoding.ASCII.GetBytes("SECOND\r\n"));
                    Assert.True(lines.TryTake(out lineReceived, 5000));
                    Assert.Equal("SECOND", lineReceived);
                }
            }
            finally
            {
                connector.Disconnect();
                listener.Stop();
            }
        }

        [Fact]
        public void TCPConnectionBytes_ConnectOrDisconnectThatGivesUpWaitingLeavesTheLockToItsHolder()
        {
            var listener = new TcpListener(IPAddress.Parse(Loopback), 0);
            listener.Start();
            var connector = new GalroTor.Connection.AxiaNodeConnector { Host = Loopback, Port = ((IPEndPoint)listener.LocalEndpoint).Port };
            // Taken here as a connect or disconnect on another thread holds it.
            var lockConnect = (AutoResetEvent)typeof(GalroTor.Connection.TCPConnectionBytes)
                .GetField("lockConnect", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(connector);
            try
            {
                Assert.True(lockConnect.WaitOne(0));
                Assert.False(connector.Connect());
                Assert.False(lockConnect.WaitOne(0));
                lockConnect.Set();

                Assert.True(connector.Connect());
                Assert.True(lockConnect.WaitOne(0));
                connector.Disconnect();
                Assert.False(lockConnect.WaitOne(0));
                Assert.True(connector.IsConnected);
                lockConnect.Set();
            }
            finally
            {
                connector.Disconnect();
                listener.Stop();
            }
        }
    }
}
