using System.Collections.Concurrent;
using System.Drawing;
using Intercom.ClientEmulator.Model;
using Intercom.Common;
using Intercom.Common.Data;
using Intercom.ControlProtocol;
using IntercomeClientEmulatorLogic;
using Xunit;

namespace Intercom.Tests
{
    /// <summary> The client emulator's panels against the intercom server of this machine. </summary>
    public class EmulatorTests : IClassFixture<IntercomProgram>
    {
        private readonly IntercomProgram _program;

        public EmulatorTests(IntercomProgram program)
        {
            _program = program;
        }

        /// <summary> A device of the emulator as its settings make it: the first one takes the first port. </summary>
        private static IntercomDeviceInfo NewDevice(int first_port)
        {
            CommonAppSettings.Instance.Port = first_port;
            return new IntercomDeviceInfo(0);
        }

        [Fact]
        public void Panel_HandshakesAndIsInitialized_ThenItsKeyComesBackOnItsScreen()
        {
            var info = NewDevice(17300);
            var messages = new BlockingCollection<Msg>();
            using (var panel = new ClientEmulatorLogic(_program.DebugLog, info, _program.MediaSystem, null))
            {
                panel.ServerMessage += (s, msg) => messages.Add(msg);

                Assert.True(IntercomProgram.WaitFor(() => panel.ConnectionState == ClientConnectionState.Connected));
                Assert.True(messages.TryTake(out var init, 2000));
                Assert.Equal(info.DeviceId, ((MsgInit)init).UnitId);

                panel.ButtonPress("btn_1_l", ButtonAction.press);

                Assert.True(messages.TryTake(out var answer, 3000));
                var screen = Assert.IsType<MsgScreen>(answer);
                Assert.Equal(MsgScreen.ScrListMenu, screen.ScreenId);
                using (var expected = new Screen(128, 64))
                {
                    expected.WriteTextCentered("btn_1_l press", new Rectangle(0, 0, 128, 64));
                    Assert.Equal(expected.ReadTR812(new Rectangle(0, 0, 128, 64)), screen.Attachment);
                }
            }
        }
    }
}
