using System.Net;
using System.Net.NetworkInformation;

namespace NetHelpers
{
    /// <summary>
    /// Detect if the given tcp-port /port-number is free and can be used to 
    /// create socket server connections on. 
    /// </summary>
    public class TcpPortChecker
    {
        /// <summary>
        /// Check if the given tcp-port /port-number is free and can be used to 
        /// create socket server connections on.
        /// Prevent to have "... is already in use by another process" error.
        /// </summary>
        /// <param name="portNumber">The port number to check.</param>
        /// <returns></returns>
        public static bool TryCheckTcpPort(int portNumber)
        {
            // Compares portNumber against the local ports of the machine's active TCP connections
            // and listeners, as reported by the OS.
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] connections = properties.GetActiveTcpConnections();

            foreach (TcpConnectionInformation c in connections)
            {
                if (c.LocalEndPoint.Port == portNumber)
                    return false;
            }
            foreach (IPEndPoint l in properties.GetActiveTcpListeners())
            {
                if (l.Port == portNumber)
                    return false;
            }
            return true;
        }
    }
}
