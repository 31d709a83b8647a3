/*
 * Sends one datagram through a short-lived UdpClient and reports whether every byte was sent.
 */
using System.Net.Sockets;


namespace UDPHelper
{
    public static class UDPSenderStatic
    {

        public static bool Send(byte[] bytes, string ip, int port)
        {
            using (UdpClient client = new UdpClient())
            {
                int bytesent = client.Send(bytes, bytes.Length, ip, port);
                // A short count returns false; the using block still disposes the client.
                if (bytesent != bytes.Length)
                {
                    return false; //bad
                }
            }
            return true; //ok
        }
    }
}
