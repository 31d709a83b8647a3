/*
 * Sends datagrams to the directed broadcast address of the subnet that a given local IPv4 address
 * belongs to. The constructor looks up that address's mask on the machine's interfaces and derives
 * the broadcast address once; each Send then opens a socket bound to the local address, broadcasts
 * and closes it.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using TORBEVIA.Core;

namespace UDPHelper
{
    public class UdpBroadcastSender
    {
        private readonly IPEndPoint _bindEndPoint;
        private readonly IPEndPoint _broadcastSendAddress;
        private readonly IDebugLogStream _debugLogStream;

        public UdpBroadcastSender(IDebugLog dbg_log, string ip_config, int port)
        {
            _debugLogStream = dbg_log.GetStream(GetType().Name);

            // Throws FormatException for unparsable text; the next call throws ArgumentException
            // when no local interface holds this IPv4 address.
            IPAddress local_ip_address = IPAddress.Parse(ip_config);
            IPAddress local_ip_address_subnet_mask = IPAddressExt.GetSubnetMask(local_ip_address);
            IPAddress local_ip_address_broadcast_address = IPAddressExt.GetBroadcastAddress(local_ip_address, local_ip_address_subnet_mask);

            _broadcastSendAddress = new IPEndPoint(local_ip_address_broadcast_address, port);
            // Port 0 lets the system pick the source port, while the address fixes the source
            // address of every broadcast.
            _bindEndPoint = new IPEndPoint(local_ip_address, 0);

            _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("IPv4 Address: {0}\r\nSubnet Mask: {1}\r\nBroadcastAddress:{2}\r\nPort: {3}",
                local_ip_address, local_ip_address_subnet_mask, local_ip_address_broadcast_address, port));
        }

        public void Send(string message)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(message);
            Send(bytes);
        }

        public void Send(byte[] bytes)
        {
            // A fresh socket per call; nothing is kept open between sends.
            // A datagram to a broadcast address is refused unless the socket allows broadcasts.
            UdpClient client = new UdpClient { EnableBroadcast = true };
            client.Client.Bind(_bindEndPoint);
            client.Send(bytes, bytes.Length, _broadcastSendAddress);
            client.Close();
        }
    }
}
