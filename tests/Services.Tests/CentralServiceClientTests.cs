using System;
using System.ServiceModel;
using System.Threading;
using Solrovan;
using TORBEVIA.Core;
using TORBEVIA.Licence.Base.Client;
using TORBEVIA.Licence.Base.Interfaces;
using TORBEVIA.Settings.Base.Client;
using TORBEVIA.Settings.Base.Interfaces;
using Xunit;

namespace Services.Tests
{
    /// <summary> A settings service that sends its settings to each subscriber, as 063's does. </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SettingsTestService : ISettingsService
    {
        public readonly SettingsContainer Settings = new SettingsContainer("D2Settings", "D2");

        public void Subscribe()
        {
            var callback = OperationContext.Current.GetCallbackChannel<ISettingsCallback>();
            callback.SetSettings(SerializerHelper.ObjectToString<ISettingsContainer>(Settings, null));
        }

        public void Unsubscribe() { }
        public void Ping() { }
    }

    /// <summary> The clients of the central services, as the program composes them, with the service addresses in its settings. </summary>
    public class CentralServiceClientTests
    {
        [Fact]
        public void SettingsClient_ReceivesTheSettingsTheServiceSends()
        {
            var port = TestAddress.FreePort();
            var service = new SettingsTestService();
            service.Settings.AddValue("D2Root", "/d2root");
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var settings = composer.Composer.Container.GetExportedValue<SettingsManager>();
                settings.Services.Urls[ServicesSettings.SETTINGS_SERVICE_KEY] = TestAddress.Url(port, "D3Services/SettingsService");
                var host = TestAddress.Open<ISettingsService>(service, port, "D3Services/SettingsService");
                try
                {
                    using (var manager = new SettingsClientManager(composer.Composer.Container.GetExportedValue<IDebugLog>(), settings))
                    {
                        SettingsContainer received = null;
                        var updated = new ManualResetEventSlim();
                        var client = manager.GetSettingsClient(false);
                        client.SettingsUpdate += (s, e) => { received = e.Container; updated.Set(); };

                        Assert.True(updated.Wait(TimeSpan.FromSeconds(20)));
                        Assert.True(client.IsConnected);
                        Assert.Equal("/d2root", received.GetValue<string>("D2Root"));
                        Assert.Same(client, manager.GetSettingsClient());
                    }
                }
                finally
                {
                    host.Abort();
                }
            }
        }

        [Fact]
        public void LicenceClient_ReportsTheRefusalOfTheLicenceService()
        {
            var port = TestAddress.FreePort();
            var service = new RefusingLicenceService();
            using (var composer = ServiceProcess.NewComposer())
            {
                composer.Run();
                var settings = composer.Composer.Container.GetExportedValue<SettingsManager>();
                settings.Services.Urls[ServicesSettings.LICENCE_SERVICE_KEY] = TestAddress.Url(port, "D3Services/LicenceService");
                var host = TestAddress.Open<ILicenceService>(service, port, "D3Services/LicenceService");
                try
                {
                    using (var manager = new LicenceClientManager(composer.Composer.Container.GetExportedValue<IDebugLog>(), settings))
                    {
                        var client = manager.GetLicenceClient();

                        Assert.False(client.Increment(new LicensedObject()));
                        Assert.Equal(LicenceType.Deny, client.GetLicenceInfo(typeof(LicensedObject)).Licence);
                        Assert.False(client.Decrement(new object()));
                        Assert.Contains("Increment Services.Test.Licensed", service.Calls);
                        Assert.Contains("GetLicenceInfo Services.Test.Licensed", service.Calls);
                        Assert.Contains("Decrement ", service.Calls);
                    }
                }
                finally
                {
                    host.Abort();
                }
            }
        }
    }
}
