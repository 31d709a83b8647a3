using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Integration.Tests
{
    /// <summary>
    /// The tests' framework (each project that compiles this file names it: Integration.Tests, Integration.GSelector.Tests,
    /// Services.Tests): before any test, each address setting at port 0 (the servers that the tests start: the LORVIRO
    /// server at LORVIRO.ObbeVex, which 147 reads, and the data sources' servers) is pointed at a free port, in the file
    /// that the appSettings of the tests' configuration name. The run has read its
    /// configuration before this, and Mono reads none of it again (its RefreshSection does nothing), but it reads that file
    /// with the first setting, which is read here at once, before another run of this folder may write its own.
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
                if (Uri.TryCreate(setting.Attribute("value").Value, UriKind.Absolute, out url) && url.Port == 0)
                    free.Add(new XElement("add", setting.Attribute("key"),
                        new XAttribute("value", new UriBuilder(url) { Port = FreePort(url.Host) }.Uri.AbsoluteUri)));
            }
            free.Save(Path.Combine(Path.GetDirectoryName(file), settings.Attribute("file").Value));
            ConfigurationManager.RefreshSection("appSettings");
            ConfigurationManager.GetSection("appSettings");
        }

        private static int FreePort(string host)
        {
            var probe = new TcpListener(IPAddress.Parse(host), 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
