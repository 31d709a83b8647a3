/*
 * Listens for datagrams on one fixed endpoint by owning a UdpReceiver, and re-raises each packet
 * through DataReceived together with the sender's endpoint. Start creates and binds a fresh
 * UdpReceiver, and Stop unhooks, stops and disposes it, both under one lock, so the pair may be
 * repeated.
 */
using System.Net;
using TORBEVIA.Core;

namespace UDPHelper
{
    public class UdpBroadcastReceiver
    {
        public const int HANDSHAKE_PORT_NUMBER = 15000;
        private readonly IPEndPoint _broadcastReceiveAddress;

        private UdpReceiver _broadcastUdpManager;
        private readonly object _lock = new object();
        private readonly IDebugLogStream _debugLogStream;

        public event DelDataReceived DataReceived;

        public IPEndPoint BroadcastReceiveAddress => _broadcastReceiveAddress;

        public UdpBroadcastReceiver(IDebugLog dbg_log, IPEndPoint end_point)
        {
            _debugLogStream = dbg_log.GetStream(this.GetType().Name);
            _broadcastReceiveAddress = end_point;
            _debugLogStream.WriteToConsole(LogLevelEnum.Info, string.Format("Listening broadcast request on IP: {0} ", _broadcastReceiveAddress));
        }

        public void Start()
        {
            using (new DbgLock(_lock))
            {
                _broadcastUdpManager = new UdpReceiver(_debugLogStream.Parent);
                _broadcastUdpManager.Start(_broadcastReceiveAddress);
                _broadcastUdpManager.OnPacketReceived += OnPacketReceived;
            }
        }

        public void Stop()
        {
            using (new DbgLock(_lock))
            {
                // Unhooked first, then stopped, disposed and cleared; this relies on a preceding
                // Start having created the manager.
                _broadcastUdpManager.OnPacketReceived -= OnPacketReceived;
                _broadcastUdpManager.Stop();
                _broadcastUdpManager.Dispose();
                _broadcastUdpManager = null;
            }
        }

        private void OnPacketReceived(object sender, UdpPacket udp_packet)
        {
            // Runs on the UdpReceiver's thread right after the packet was read, so
            // SenderIPEndPoint still names this packet's sender; the array is that receiver's
            // shared buffer, valid only during the call.
            DataReceived?.Invoke(this, _broadcastUdpManager.SenderIPEndPoint, udp_packet.Packet, udp_packet.PacketLength);
        }
    }
}
