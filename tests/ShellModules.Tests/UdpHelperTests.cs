using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TORBEVIA.Core;
using UDPHelper;
using Xunit;

namespace ShellModules.Tests
{
    /// <summary>
    /// 137's UDP sender and receiver on this machine, the sender's corruptor dropping one packet as the intercom's
    /// fault tests set it.
    /// </summary>
    [Collection("Shell")]
    public class UdpHelperTests
    {
        private readonly ShellContainer _shell;

        public UdpHelperTests(ShellContainer shell)
        {
            _shell = shell;
        }

        [Fact]
        public void UdpSender_SendsPacketsToTheReceiver_ButThoseItsCorruptorDrops()
        {
            var log = _shell.Get<IDebugLog>();
            int port;
            using (var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            var received = new BlockingCollection<string>();

            using (var receiver = new UdpReceiver(log))
            using (var sender = new UdpSender(log))
            {
                receiver.OnPacketReceived += (s, p) => received.Add(Encoding.ASCII.GetString(p.Packet, 0, p.PacketLength));
                receiver.Start(new IPEndPoint(IPAddress.Loopback, port));
                sender.Start(new IPEndPoint(IPAddress.Loopback, port), null);
                sender.Corruptor = new UdpCorruptor { DropMessages = new List<int> { 1 } };

                foreach (var text in new[] { "press 1", "press 2", "press 3" })
                    sender.Send(Encoding.ASCII.GetBytes(text), text.Length);

                var got = new List<string>();
                string packet;
                while (got.Count < 2 && received.TryTake(out packet, 5000))
                    got.Add(packet);
                Assert.Equal(new[] { "press 1", "press 3" }, got);
                Assert.False(received.TryTake(out packet, 500));
                Assert.Equal(port, receiver.ReceiverIPEndPoint.Port);
                Assert.Equal(sender.LocalEndPoint, receiver.SenderIPEndPoint);
            }
        }

        [Fact]
        public void UdpSender_WhoseLocalPortIsTaken_StaysStoppedAndStartsLaterOnAFreePort()
        {
            var log = _shell.Get<IDebugLog>();
            using (var taken = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            using (var sender = new UdpSender(log))
            {
                // Mono shares bound ports by default; this socket keeps its port to itself.
                taken.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                taken.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                var destination = (IPEndPoint)taken.LocalEndPoint;
                Assert.Throws<SocketException>(() => sender.Start(destination, destination));
                Assert.False(sender.IsStarted());

                sender.Start(destination, null);
                Assert.True(sender.IsStarted());
            }
        }
    }
}
