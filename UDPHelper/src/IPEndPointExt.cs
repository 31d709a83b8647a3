/*
 * Builds IPv4 or IPv6 endpoints from address text and a port, returning null instead of throwing
 * when the text is empty or does not parse, and holds shared None and Any endpoints with port 0.
 */
using System.Net;

namespace UDPHelper
{
    public static class IPEndPointExt
    {
        #region Creation
        public static IPEndPoint Create(string ip_string, int port)
        {
            if (string.IsNullOrEmpty(ip_string))
            {
                return null;
            }
            IPAddress ip_address;
            if (!IPAddress.TryParse(ip_string, out ip_address))
            {
                return null;
            }
            return new IPEndPoint(ip_address, port);
        }
        #endregion

        public static readonly IPEndPoint None = new IPEndPoint(IPAddress.None, 0);
        public static readonly IPEndPoint Any = new IPEndPoint(IPAddress.Any, 0);
    }
}
