/*
 * Sends handshakes by UDP broadcast: each MsgHandshake is serialized and passed to a
 * UdpBroadcastSender built from the receive address and port 15000.
 */
using CommonAttributes.PropertyEditor;
using TORBEVIA.Core;
using Intercom.Common.Properties;
using UDPHelper;

namespace Intercom.ControlProtocol
{
  public class Client : Connection
  {
    private readonly UdpBroadcastSender _udpBroadcast;

    public Client(IDebugLog dbg_log, string receive_ip, string uid_client)
      : base(dbg_log, uid_client, null)
    {
      _udpBroadcast = new UdpBroadcastSender(dbg_log, receive_ip, 15000);
    }

    public void SendHandshake(MsgHandshake msg)
    {
      _udpBroadcast.Send(msg.Serialize());
    }
  }
}
