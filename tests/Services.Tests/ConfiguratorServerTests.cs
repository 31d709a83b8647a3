using System;
using System.ComponentModel.Composition;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using Configurator;
using Xunit;

namespace Services.Tests
{
    public class ConfiguratorServerTests
    {
        private class Callback : IComponentConfiguratorCallback
        {
            public void Instancecreated(string farm_instance, CreatureInstanceInfo instance)
            {
            }
        }

        /// <summary>
        /// The configurator server answers through the configurator proxy. (The channel is made here, as ConfigClient's
        /// second step does: under Mono, closing ConfigClient's first query channel waits out the one-minute close
        /// timeout, so ConfigClient.Connect answers false there.)
        /// </summary>
        [Fact]
        public void ConfiguratorServer_ListsTheTypesOfItsContainer_AndIsRefusedALicensedOne()
        {
            var port = TestAddress.FreePort();
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var container = new MefContainer<IRootLevelService>("ApplicationRoot");
                AttributedModelServices.SatisfyImportsOnce(composer.Composer.Container, container);
                using (var server = new ConfiguratorServer(TestAddress.Host, port, "configurator", container))
                {
                    server.Open();
                    var address = new ServiceConnectionsSettings { Host = TestAddress.Host, Port = port, Name = "configurator" };
                    var factory = new DuplexChannelFactory<IComponentConfiguratorService>(new Callback(), new NetTcpBinding(), new EndpointAddress(address.UriString));
                    var proxy = new ComponentConfiguratorProxy { ComponentConfiguratorService = factory.CreateChannel() };
                    try
                    {
                        Assert.Contains(proxy.GetAvailableTypes(null), t => t.UID == "LicensedTestService");
                        Assert.Null(proxy.Create(null, "LicensedTestService", "licensed", null));
                        Assert.Empty(proxy.GetExistingObjects(null));
                        Assert.Empty(proxy.GetAvailableTypes("no such farm"));
                    }
                    finally
                    {
                        factory.Abort();
                    }
                }
            }
        }

        [Fact]
        public void ConfiguratorServer_ReportsAnOpenThatFails_OnAPortInUse()
        {
            var port = TestAddress.FreePort();
            var busy = new TcpListener(IPAddress.Parse(TestAddress.Host), port);
            busy.Start();
            try
            {
                using (var composer = ServiceProcess.NewComposer())
                {
                    composer.Run();
                    var container = new MefContainer<IRootLevelService>("ApplicationRoot");
                    AttributedModelServices.SatisfyImportsOnce(composer.Composer.Container, container);
                    using (var server = new ConfiguratorServer(TestAddress.Host, port, "configurator", container))
                    {
                        Assert.ThrowsAny<Exception>(() => server.Open());
                    }
                }
            }
            finally
            {
                busy.Stop();
            }
        }
    }
}
