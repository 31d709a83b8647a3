/*
 * Declares the receive callback signature and a per-packet hook choosing to pass, drop, duplicate
 * or delay packets.
 */
using System.Net;
using System.Net.Sockets;


namespace UDPHelper
{
    public delegate void DelDataReceived(UdpBroadcastReceiver receiver,IPEndPoint sender,byte[] data,int data_length);

    public interface IUdpCorruptor
    {
        CorruptionType CanSend(byte[] packet);
    }
    public enum CorruptionType{Off,Drop,Duplicate,Delay}

}
