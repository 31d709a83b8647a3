using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using D3Services;
using Xunit;

namespace Player.Tests
{
    /// <summary>
    /// 113's player service with its Axia GPIO input on: the address is the service's setting (AxiaSettings), here a
    /// GPIO device of the test on this machine that reports its GPO port's pins as Axia's LWRP does.
    /// </summary>
    [Collection("PlayerProgram")]
    public class AxiaListenerTests
    {
        private readonly PlayerProgram _program;

        public AxiaListenerTests(PlayerProgram program)
        {
            _program = program;
        }

        [Fact]
        public void PlayerService_StopsThePlayer_WhenTheListenedGpoPinFallsLow()
        {
            var device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            var port = ((IPEndPoint)device.LocalEndpoint).Port;
            var axia = _program.Settings.GetContainer("AxiaSettings", "Axia settings");
            axia.SetValue(AxiaListenerSettings.SettingsProp,
                new AxiaListenerSettings { Enabled = true, Host = "127.0.0.1", Port = port, ListenGPO = 10, ListenPin = 5 });
            var statusChanges = 0;
            EventHandler onStatus = (s, e) => Interlocked.Increment(ref statusChanges);
            _program.Player.StatusChanged += onStatus;
            var service = new PlayerService(_program.Player, _program.DebugLog, _program.Settings);
            try
            {
                using (var connection = device.AcceptTcpClient())
                {
                    var stream = connection.GetStream();
                    var reader = new StreamReader(stream, Encoding.UTF8);
                    Assert.Equal("LOGIN", reader.ReadLine());
                    Assert.Equal("ADD GPO", reader.ReadLine());
                    Action<string> send = line => { var bytes = Encoding.UTF8.GetBytes(line + "\r\n"); stream.Write(bytes, 0, bytes.Length); };

                    // The first report only sets the pin's state; a pin that did not change (lower case) is no command.
                    send("GPO 10 hhhhh");
                    Thread.Sleep(300);
                    send("GPO 10 Lhhhh");
                    Thread.Sleep(300);
                    Assert.Equal(0, statusChanges);

                    send("GPO 10 hhhhL");
                    var deadline = DateTime.Now.AddSeconds(10);
                    while (statusChanges == 0 && DateTime.Now < deadline)
                        Thread.Sleep(20);
                    Assert.Equal(1, statusChanges);
                    Assert.False(service.GetStatus().Playing);
                }
            }
            finally
            {
                service.Dispose();
                _program.Player.StatusChanged -= onStatus;
                axia.SetValue(AxiaListenerSettings.SettingsProp, AxiaListenerSettings.DefaultSettings);
                device.Stop();
            }
        }
    }
}
