using System.Collections.Concurrent;
using System.Net;
using Intercom.ClientEmulator.Model;
using Intercom.Common.Data;
using Intercom.ControlProtocol;
using Intercom.TestWizard.Model;
using IntercomeClientEmulatorLogic;
using UDPHelper;
using Xunit;

namespace Intercom.Tests
{
    /// <summary> The panel test wizard finding the client emulator's panel by its handshake. </summary>
    [Collection("Intercom")]
    public class WizardTests
    {
        private readonly IntercomProgram _program;

        public WizardTests(IntercomProgram program)
        {
            _program = program;
        }

        [Fact]
        public void Wizard_KnowsAPanelByItsHandshake_ItsTypeAndPorts()
        {
            CommonAppSettings.Instance.Port = IntercomProgram.FreePorts();
            var info = new IntercomDeviceInfo(0) { DeviceType = IntercomDeviceType.TR808 };
            var found = new BlockingCollection<IntercomDevice>();
            // As the wizard's device list listens: every address, the handshake port.
            var catcher = new UdpBroadcastReceiver(_program.DebugLog, new IPEndPoint(IPAddress.Any, IntercomProgram.HandshakePort));
            catcher.DataReceived += (r, sender, data, length) =>
            {
                if (Msg.Deserialize(data, length) is MsgHandshake handshake && handshake.UnitId == info.DeviceId)
                    found.Add(new IntercomDevice(_program.DebugLog, handshake, sender));
            };
            catcher.Start();
            try
            {
                using (new ClientEmulatorLogic(_program.DebugLog, info, _program.MediaSystem, null))
                {
                    Assert.True(found.TryTake(out var device, 5000));
                    Assert.Equal(IntercomDeviceType.TR808, device.DeviceType);
                    Assert.Equal(info.PortData, device.PortData);
                    Assert.Equal(info.PortControl, device.PortControl);
                    Assert.Equal(IntercomProgram.Ip, device.IpAddr);
                }
            }
            finally
            {
                catcher.Stop();
            }
        }
    }
}
