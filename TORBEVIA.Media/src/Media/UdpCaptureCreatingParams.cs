/*
 * Extends the creation parameters with an IP address string and a port, both stored as given
 * without checks.
 */
namespace TORBEVIA.Media
{
    public class UdpCaptureCreatingParams : CreatingParams
    {
        public string IpAddr { get; private set; }

        public int Port { get; private set; }

        public UdpCaptureCreatingParams(string runtimeId, string ip, int port)
            : base(runtimeId)
        {
            IpAddr = ip;
            Port = port;
        }
    }
}
