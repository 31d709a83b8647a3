using System.Net;

namespace UDPHelper
{
    public static class UdpParser
    {
        public static bool TryParseHostString(string host_string, out string host_name, out int port)
        {
            host_name = string.Empty;
            port = -1;

            if (!TryParseHostString(host_string, out IPEndPoint end_point))
            {
                return false;
            }

            host_name = end_point.Address.ToString();
            port = end_point.Port;
            return true;
        }

        public static bool TryParseHostString(string host_string, out IPEndPoint end_point)
        {
            end_point = new IPEndPoint(IPAddress.None, 0);

            if (string.IsNullOrEmpty(host_string))
            {
                return false;
            }

            if (!host_string.Contains(":"))
            {
                return false;
            }
            // Exactly one colon is required, so IPv6 text such as "::1:80" splits into more parts
            // and fails.
            string[] split = host_string.Split(new[] { ':' });
            if (split.Length != 2)
            {
                return false;
            }
            // Any int passes here; a port above 65535 or below zero makes the IPEndPoint
            // constructor throw ArgumentOutOfRangeException instead of returning false.
            if (!int.TryParse(split[1], out int port))
            {
                return false;
            }

            // Null when the address part does not parse, so on that failure the out value is null
            // rather than the None endpoint set above.
            end_point = IPEndPointExt.Create(split[0], port);
            if (end_point == null)
            {
                return false;
            }

            return true;
        }
    }
}
