/*
 * A Connection created from an id alone, from a send address built from an IP and port, or from a
 * ready UdpSender.
 */
using System;
using System.Net;
using TORBEVIA.Core;
using UDPHelper;

namespace Intercom.ControlProtocol
{
  public class Server : Connection
  {
    public Server(IDebugLog dbg_log, string uid_client)
      : base(dbg_log, uid_client, null){}


    public Server(IDebugLog dbg_log, string send_ip, int send_port, IPEndPoint send_local_end_point)
      : base(dbg_log, string.Empty, null){
        var ep = IPEndPointExt.Create(send_ip, send_port);

        if (ep == null)
        {
          // The base constructor has already run, so the object is disposed before the exception
          // leaves the constructor.
          Dispose();
          throw new InvalidCastException();
        }

        InitSender(ep, send_local_end_point);
    }

    public Server(IDebugLog dbg_log, UdpSender udp_sender)
      : base(dbg_log, string.Empty, null)
    {
      InitSender(udp_sender);
    }
  }
}
