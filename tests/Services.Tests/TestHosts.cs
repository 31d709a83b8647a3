using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml.Linq;
using D3Services.Base;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("Services.Tests.FreePortSettings", "Services.Tests")]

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
            return FreePort(Host);
        }

        public static int FreePort(string host)
        {
            var listener = new TcpListener(IPAddress.Parse(host), 0);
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

    /// <summary>
    /// The tests' framework: before any test, each address setting at port 0 (the servers that the tests start, such as
    /// the LORVIRO server at LORVIRO.ObbeVex, which 147 reads) is pointed at a free port, in the file that the appSettings
    /// of the tests' configuration name. The run has read its configuration before this, and Mono reads none of it again
    /// (its RefreshSection does nothing), but it reads that file with the first setting, which is read here at once,
    /// before another run of this folder may write its own.
    /// </summary>
    public class FreePortSettings : XunitTestFramework
    {
        public FreePortSettings(IMessageSink sink) : base(sink)
        {
            var file = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            var settings = XDocument.Load(file).Root.Element("appSettings");
            var free = new XElement("appSettings");
            foreach (var setting in settings.Elements("add"))
            {
                Uri url;
                // A free port at the address's own host: no setting may be read (ServiceHost) before the file is written.
                if (Uri.TryCreate(setting.Attribute("value").Value, UriKind.Absolute, out url) && url.Port == 0)
                    free.Add(new XElement("add", setting.Attribute("key"),
                        new XAttribute("value", new UriBuilder(url) { Port = TestAddress.FreePort(url.Host) }.Uri.AbsoluteUri)));
            }
            free.Save(Path.Combine(Path.GetDirectoryName(file), settings.Attribute("file").Value));
            ConfigurationManager.RefreshSection("appSettings");
            ConfigurationManager.GetSection("appSettings");
        }
    }
}
