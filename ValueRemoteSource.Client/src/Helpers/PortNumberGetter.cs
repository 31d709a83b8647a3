/*
 * Resolves the TCP port for remote value access, stored as Port under a ValueRemoteSource node of
 * a settings container, with 20945 as the default. The client method only reads: when the node or
 * its Port value is missing, it logs and uses the default. The service method creates the node and
 * Port when they are absent. It then skips upward past ports already held by active TCP listeners
 * and stores the result, so the client later reads the port the service actually picked.
 */
using D3API.Common.ValueContainer;
using Solrovan;
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace ValueRemoteSource.Client.Helpers
{
    /// <summary>
    /// Получение порта удаленного доступа к профилю управления.
    /// </summary>
    public class PortNumberGetter
    {
        private const string _portProperty = "Port";
        private const string _valueRemoteSourceProperty = "ValueRemoteSource";
        private const long _defaultPort = 20945;

        internal static long GetPortNumberClient(IValueContainer publicSettingNode)
        {
            if (publicSettingNode == null)
            {
                throw new ArgumentNullException("ValueRemoteSource: publicSettingNode can not be a null");
            }

            var port = _defaultPort;

            var valueRemoteSource = publicSettingNode.FindNode(_valueRemoteSourceProperty);
            
            // Если не существует узла, добавленного сервисом -> используем порт по умолчанию
            if (valueRemoteSource == null)
            {
                FentetorException.AssertAndLog("ValueRemoteSource.Client: Service is not created node with port configuration. Used default port number");
                // Returns at once; the client side never creates the node.
                return _defaultPort;
            }

            if (!valueRemoteSource.TryGetValue(ref port, _portProperty))
            {
                FentetorException.AssertAndLog("ValueRemoteSource.Client: Service is not defined port number. Used default port number");
            }

            return port;
        }

        public static long GetPortNumberForService(IValueContainer publicSettingNode)
        {
            if (publicSettingNode == null)
            {
                throw new ArgumentNullException("ValueRemoteSource: publicSettingNode can not be a null");
            }

            // Check value remote source
            var valueRemoteSource = publicSettingNode.FindNode(_valueRemoteSourceProperty);
            if (valueRemoteSource == null)
            {
                valueRemoteSource = publicSettingNode.CreateNode(_valueRemoteSourceProperty, String.Empty);
            }

            // Check port
            var port = _defaultPort;
            // Writes the default back when Port is missing, so the node carries a value before the
            // free-port search starts.
            if(valueRemoteSource.TryGetValue(ref port, _portProperty) == false)
            {
                valueRemoteSource.SetValue(_portProperty, port);
            }

            // Get free port TCP port by users port
            var portInt = (int)port;
            // Listener ports are sorted ascending, so one pass suffices. For example, starting at
            // 20945 with listeners 20945, 20946 and 20950, it steps to 20946, then to 20947, and
            // stops at 20950, giving 20947. A port listed twice is harmless because the second
            // copy is already below the current candidate.
            foreach (var userPort in IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(o => o.Port).OrderBy(o => o).ToArray())
            {
                if (portInt == userPort)
                {
                    portInt++;
                }
                else if (portInt < userPort)
                {
                    break;
                }
            }

            // Saves only when the port was shifted, and the same assignment also updates the
            // returned value.
            if (portInt != port)
            {
                valueRemoteSource.SetValue(_portProperty, port = portInt);
            }

            return port;
        }
    }
}
