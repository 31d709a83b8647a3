using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Linq;
using Intercom.ClientEmulator.Model;
using Intercom.Common;
using Intercom.Common.Data;
using Intercom.ControlProtocol;
using IntercomeClientEmulatorLogic;
using Xunit;

namespace Intercom.Tests
{
    [CollectionDefinition("Intercom")]
    public class IntercomCollection : ICollectionFixture<IntercomProgram>
    {
    }

    /// <summary> The client emulator's panels against the intercom server of this machine. </summary>
    [Collection("Intercom")]
    public class EmulatorTests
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
            var info = NewDevice(IntercomProgram.FreePorts());
            var messages = new BlockingCollection<Msg>();
            using (var panel = new ClientEmulatorLogic(_program.DebugLog, info, _program.MediaSystem, null))
            {
                panel.ServerMessage += (s, msg) => messages.Add(msg);

                Assert.True(IntercomProgram.WaitFor(() => panel.ConnectionState == ClientConnectionState.Connected, 30000));
                Assert.True(messages.TryTake(out var init, 2000));
                Assert.Equal(info.DeviceId, ((MsgInit)init).UnitId);

                panel.ButtonPress("btn_1_l", ButtonAction.press);

                // The panel repeats its handshake until it is initialized, so a second init may come first.
                Msg answer;
                do Assert.True(messages.TryTake(out answer, 3000));
                while (answer is MsgInit);
                var screen = Assert.IsType<MsgScreen>(answer);
                Assert.Equal(MsgScreen.ScrListMenu, screen.ScreenId);
                using (var expected = new Screen(128, 64))
                {
                    expected.WriteTextCentered("btn_1_l press", new Rectangle(0, 0, 128, 64));
                    Assert.Equal(expected.ReadTR812(new Rectangle(0, 0, 128, 64)), screen.Attachment);
                }
            }
        }
    
        [Fact]
        public void PanelsMicrophone_GoesOverRtpThroughTheMediaSystem_IntoTheDownloadOfTheOtherEnd()
        {
            var port = IntercomProgram.FreePorts();
            using (var sending = new AudioConnect(_program.MediaSystem, _program.DebugLog, false))
            using (var receiving = new AudioConnect(_program.MediaSystem, _program.DebugLog, false))
            {
                var source = receiving.CreateDownloadingSource("listener", IntercomProgram.Ip, port);
                receiving.StartClient();
                // The panel's microphone is the test tone (amplitude 0.5).
                sending.StartUploadingStream(NewDevice(IntercomProgram.FreePorts()), new CommonInfo(null, "Sinus", ""),
                    new IntercomClientData { ClientId = "talker", MixerAddress = IntercomProgram.Ip, MixerPort = port });

                double peak = 0;
                Assert.True(IntercomProgram.WaitFor(() =>
                {
                    using (var sample = source.GetMediaSample())
                        peak = Math.Max(peak, Peak(sample));
                    return peak > 0.4;
                }, 3000), "peak " + peak);
                Assert.InRange(peak, 0.4, 0.6);
            }
        }

        [Fact]
        public void AutomaticDevices_TakeTheirPortsOneAfterTheOther_AndAManualOneKeepsItsOwn()
        {
            var first = NewDevice(17340);
            CommonAppSettings.Instance.ClientsStore.Clear();
            CommonAppSettings.Instance.ClientsStore.Add(first);
            var second = new IntercomDeviceInfo(1);

            Assert.Equal(17340, first.PortData);
            Assert.Equal(17342, first.PortControl);
            Assert.Equal(17344, second.PortData);
            Assert.Equal(17346, second.PortControl);
            Assert.EndsWith("_02_TR812", second.DeviceId);

            // A device in manual mode keeps what it was given, and the next automatic one counts from the one before it.
            first.AutoMode = false;
            first.PortData = 17400;
            CommonAppSettings.Instance.ClientsStore.Add(second);
            var third = new IntercomDeviceInfo(2);
            Assert.Equal(17400, first.PortData);
            Assert.Equal(17348, third.PortData);
            CommonAppSettings.Instance.ClientsStore.Clear();
        }

        /// <summary> The largest magnitude of a media sample in the chain's inner format (32-bit floats). </summary>
        internal static double Peak(TORBEVIA.Media.MediaSample sample)
        {
            if (!sample.IsValid() || sample.Buffer == null || sample.Buffer.DataSize == 0
                || ((TORBEVIA.Media.IAudioFormat)sample.Stream.Format).Encoding != "pcm.float.le")
                return 0;
            var floats = new float[sample.Buffer.DataSize / 4];
            System.Runtime.InteropServices.Marshal.Copy(sample.Buffer.Data, floats, 0, floats.Length);
            return floats.Max(f => Math.Abs(f));
        }
    }
}
