using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using D3Services.Base;

[assembly: Xunit.TestFramework("Integration.Tests.FreePortSettings", "Services.Tests")]

namespace Services.Tests
{
    /// <summary> Addresses on this machine, from the tests' settings (App.config). </summary>
    public static class TestAddress
    {
        public static string Host
        {
            get { return ConfigurationManager.AppSettings["ServiceHost"]; }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Parse(Host), 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string Url(int port, string name)
        {
            return string.Format("net.tcp://{0}:{1}/{2}", Host, port, name);
        }

        /// <summary> A service host as the services open theirs: the suite's default net.tcp binding. </summary>
        public static ServiceHost Open<TContract>(object service, int port, string name)
        {
            return ChannelsFactoryHelper.CreateHost(service, typeof(TContract), new Uri(Url(port, "")), name, TransferMode.Buffered);
        }
    }
}
