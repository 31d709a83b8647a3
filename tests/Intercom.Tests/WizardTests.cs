using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Windows.Threading;
using Intercom.ClientEmulator.Model;
using Intercom.Common;
using Intercom.Common.Data;
using Intercom.ControlProtocol;
using Intercom.TestWizard.Model;
using IntercomeClientEmulatorLogic;
using TORBEVIA.Media;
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
                    Assert.True(found.TryTake(out var device, 30000));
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

        [Fact]
        public void AudioLoop_SendsWhatThePanelSays_BackToThePanel()
        {
            int loopPort = IntercomProgram.FreePorts(), panelPort = IntercomProgram.FreePorts();
            using (var talking = new AudioConnect(_program.MediaSystem, _program.DebugLog, false))
            using (var listening = new AudioConnect(_program.MediaSystem, _program.DebugLog, false))
            {
                var chain = new AudioChain(_program.DebugLog, _program.MediaSystem, Dispatcher.CurrentDispatcher);
                var tones = new IMediaSource[0];
                try
                {
                    var heard = listening.CreateDownloadingSource("panel", IntercomProgram.Ip, panelPort);
                    listening.StartClient();
                    // As the wizard's devices list starts the chain for a panel, and its audio step loops the panel's
                    // microphone (the emulator's test tone, amplitude 0.5) back to it.
                    chain.Restart(IntercomProgram.Ip, loopPort, null, IntercomProgram.Ip, panelPort);
                    // The chain reports its capture's stop through a Dispatcher call that Mono's WindowsBase lacks (README).
                    chain.UdpCapture.StateChanged -= (EventHandler<MediaTransportState>)Delegate.CreateDelegate(
                        typeof(EventHandler<MediaTransportState>), chain, "UdpCaptureOnStateChanged");
                    tones = new[] { chain.SinkSinus, chain.SinkSilence }.Select(s => ((IMediaSink)s.GetMediaSource()).GetMediaSource()).ToArray();
                    chain.Multimixer.SetConnects(new[] { new MediaMixerConnect(chain.SinkFromUdpCapture, chain.MixerOut, 0.0f) });
                    talking.StartUploadingStream(new IntercomDeviceInfo(0), new CommonInfo(null, "Sinus", ""),
                        new IntercomClientData { ClientId = "panel", MixerAddress = IntercomProgram.Ip, MixerPort = loopPort });

                    double peak = 0;
                    Assert.True(IntercomProgram.WaitFor(() =>
                    {
                        using (var sample = heard.GetMediaSample())
                            peak = Math.Max(peak, EmulatorTests.Peak(sample));
                        return peak > 0.4;
                    }, 5000), "peak " + peak);
                }
                finally
                {
                    chain.Dispose();
                    // The mixer's sinks leave the chain's tones undisposed; an undisposed node keeps Mono's process from ending.
                    foreach (var tone in tones)
                        tone.Dispose();
                }
            }
        }
    }
}
