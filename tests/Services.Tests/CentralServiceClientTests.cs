using System;
using System.Threading;
using Configurator;
using Licence.Service;
using Settings.Service;
using TORBEVIA.Core;
using TORBEVIA.Licence.Base.Client;
using TORBEVIA.Settings.Base.Client;
using Xunit;

namespace Services.Tests
{
    [Licence("Services.Test.Licensed")]
    public class LicensedObject
    {
    }

    /// <summary>
    /// The central services of the service modules (063, 140), created by the program's container as its licensed
    /// container would if the licence allowed them, and started by their settings; their clients (141, 077) as the
    /// program composes them, with the service addresses in its settings.
    /// </summary>
    public class CentralServiceClientTests
    {
        private static ServiceConnectionsSettings Endpoint(int port)
        {
            return new ServiceConnectionsSettings { Host = TestAddress.Host, Port = port, Name = "D3Services" };
        }

        [Fact]
        public void SettingsService_SendsTheProgramSettingsToTheSettingsClient()
        {
            var port = TestAddress.FreePort();
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var container = composer.Composer.Container;
                var settings = container.GetExportedValue<SettingsManager>();
                settings.Services.Urls[ServicesSettings.SETTINGS_SERVICE_KEY] = TestAddress.Url(port, "D3Services/SettingsService");
                container.GetExportedValue<SettingsServiceHostControl>().Settings = new SettingsSettings { ServiceSettings = Endpoint(port) };

                using (var manager = new SettingsClientManager(container.GetExportedValue<IDebugLog>(), settings))
                {
                    SettingsContainer received = null;
                    var updated = new ManualResetEventSlim();
                    var client = manager.GetSettingsClient(false);
                    client.SettingsUpdate += (s, e) => { received = e.Container; updated.Set(); };

                    Assert.True(updated.Wait(TimeSpan.FromSeconds(20)));
                    Assert.True(client.IsConnected);
                    var d2Root = settings.D2RootNode.GetValue<string>("D2Root");
                    Assert.False(string.IsNullOrEmpty(d2Root));
                    Assert.Equal(d2Root, received.GetValue<string>("D2Root"));
                    Assert.Same(client, manager.GetSettingsClient());
                }
            }
        }

        [Fact]
        public void LicenceService_ReportsTheRefusalOfTheLicenceManager_ToTheLicenceClient()
        {
            var port = TestAddress.FreePort();
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var container = composer.Composer.Container;
                var settings = container.GetExportedValue<SettingsManager>();
                settings.Services.Urls[ServicesSettings.LICENCE_SERVICE_KEY] = TestAddress.Url(port, "D3Services/LicenceService");
                container.GetExportedValue<LicenceServiceHostControl>().Settings = new LicenceSettings { ServiceSettings = Endpoint(port) };

                using (var manager = new LicenceClientManager(container.GetExportedValue<IDebugLog>(), settings))
                {
                    var client = manager.GetLicenceClient();

                    Assert.False(client.Increment(new LicensedObject()));
                    // An object without a licence attribute is allowed, but none was counted to give back.
                    Assert.False(client.Decrement(new object()));
                }
            }
        }
    }
}
