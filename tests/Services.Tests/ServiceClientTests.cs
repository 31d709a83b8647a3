using System;
using System.Collections.Concurrent;
using System.ServiceModel;
using System.Threading;
using TORBEVIA.Core;
using TORBEVIA.Licence.Base.Client;
using TORBEVIA.Licence.Base.Interfaces;
using Xunit;

namespace Services.Tests
{
    [Licence("Services.Test.Licensed")]
    public class LicensedObject
    {
    }

    /// <summary> A licence service that refuses every licence and records the tokens it was asked for. </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class RefusingLicenceService : ILicenceService
    {
        public readonly ConcurrentQueue<string> Calls = new ConcurrentQueue<string>();

        public void Subscribe() { Calls.Enqueue("Subscribe"); }
        public void Unsubscribe() { }
        public void Ping() { Calls.Enqueue("Ping"); }

        public LicenceInfo GetLicenceInfo(string licence_token)
        {
            Calls.Enqueue("GetLicenceInfo " + licence_token);
            return new LicenceInfo(LicenceType.Deny, 0, 0);
        }

        public bool Increment(string licence_token)
        {
            Calls.Enqueue("Increment " + licence_token);
            return false;
        }

        public bool Decrement(string licence_token)
        {
            Calls.Enqueue("Decrement " + licence_token);
            return false;
        }
    }

    public class ServiceClientTests
    {
        [Fact]
        public void ServiceClient_ConnectsWhenTheHostComesUp_AndCallsPing()
        {
            var port = TestAddress.FreePort();
            var service = new RefusingLicenceService();
            using (var log = new DebugLog())
            using (var client = new LicenceClient(log))
            {
                var connected = new ManualResetEventSlim();
                client.Connected += (s, e) => connected.Set();
                client.Init(client, TestAddress.Url(port, "LicenceService"));
                Thread.Sleep(1500);
                Assert.False(client.IsConnected);

                var host = TestAddress.Open<ILicenceService>(service, port, "LicenceService");
                try
                {
                    Assert.True(connected.Wait(TimeSpan.FromSeconds(20)));
                    var result = client.Do(s => { s.Ping(); return null; });
                    Assert.True(result.IsSuccess, result.ErrorText);
                    Assert.Contains("Subscribe", service.Calls);
                    Assert.Contains("Ping", service.Calls);
                }
                finally
                {
                    host.Abort();
                }
            }
        }
    }
}
