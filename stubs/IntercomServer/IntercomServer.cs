// Stand-in for the intercom server (not in the tree) that the intercom panels and 086's client emulator talk to over
// 107's control protocol: it takes the panels' handshakes, initializes each panel with an address of its own, shows
// each key a panel sends on the panel's list/menu screen, and loops each panel's audio back to it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using Intercom.Common;
using Intercom.ControlProtocol;
using TORBEVIA.Core;
using UDPHelper;

namespace IntercomServer
{
    public class IntercomServer : IDisposable
    {
        private const int SCREEN_WIDTH = 128;
        private const int SCREEN_HEIGHT = 64;

        private readonly IDebugLog _debugLog;
        private readonly string _ip;
        private readonly int _msgTimeout;
        private readonly int _msgRetries;
        private readonly UdpBroadcastReceiver _handshakes;
        private readonly Dictionary<string, Panel> _panels = new Dictionary<string, Panel>();
        private int _nextPort;
        private int _ssid;

        /// <summary> A line for each handshake, key, GPI, statistics and error. </summary>
        public event Action<string> Log;

        public IntercomServer(IDebugLog debug_log, string ip, int handshake_port, int first_port, int msg_timeout, int msg_retries)
        {
            _debugLog = debug_log;
            _ip = ip;
            _nextPort = first_port;
            _msgTimeout = msg_timeout;
            _msgRetries = msg_retries;
            // Broadcasts reach only a socket bound to every address.
            _handshakes = new UdpBroadcastReceiver(debug_log, new IPEndPoint(IPAddress.Any, handshake_port));
            _handshakes.DataReceived += OnHandshake;
        }

        public void Start()
        {
            _handshakes.Start();
        }

        private void OnHandshake(UdpBroadcastReceiver receiver, IPEndPoint sender, byte[] data, int data_length)
        {
            MsgHandshake handshake;
            try
            {
                handshake = Msg.Deserialize(data, data_length) as MsgHandshake;
            }
            catch (Exception e)
            {
                Write("Not a message from {0}: {1}", sender, e.Message);
                return;
            }
            if (handshake == null)
                return;

            lock (_panels)
            {
                // A panel that has its init already repeats its handshake only when the init did not reach it.
                if (_panels.TryGetValue(handshake.UnitId, out var known))
                {
                    _panels.Remove(handshake.UnitId);
                    known.Dispose();
                }
                var panel = new Panel(this, handshake, sender.Address, _nextPort);
                _nextPort += 4;
                _panels[handshake.UnitId] = panel;
                Write("Handshake of {0} {1} (workspace {2}) from {3}, data port {4}: its port is {5}", handshake.UnitType,
                    handshake.UnitId, handshake.WorkspaceId, sender.Address, handshake.Port, panel.Port);
                panel.Init(_ssid++);
            }
        }

        private void Drop(Panel panel, Exception e)
        {
            lock (_panels)
            {
                if (_panels.TryGetValue(panel.UnitId, out var known) && known == panel)
                    _panels.Remove(panel.UnitId);
            }
            Write("Panel {0} lost: {1}", panel.UnitId, e.Message);
            panel.Dispose();
        }

        private void Write(string format, params object[] args)
        {
            Log?.Invoke(string.Format(format, args));
        }

        public void Dispose()
        {
            _handshakes.DataReceived -= OnHandshake;
            _handshakes.Stop();
            lock (_panels)
            {
                foreach (var panel in _panels.Values)
                    panel.Dispose();
                _panels.Clear();
            }
        }

        /// <summary>
        /// One panel: the control connection to it (acknowledged messages both ways) and the audio port that returns
        /// its audio to its data port.
        /// </summary>
        private class Panel : IDisposable
        {
            private readonly IntercomServer _owner;
            private readonly MsgHandshake _handshake;
            private readonly IPEndPoint _audioTarget;
            private readonly Server _control;
            private readonly UdpReceiver _audio;

            public readonly int Port;

            public string UnitId => _handshake.UnitId;

            public Panel(IntercomServer owner, MsgHandshake handshake, IPAddress address, int port)
            {
                _owner = owner;
                _handshake = handshake;
                Port = port;
                _audioTarget = new IPEndPoint(address, handshake.Port);

                // The panel listens for control messages on its data port + 2, and sends them to the port of its
                // init + 2.
                _control = new Server(owner._debugLog, handshake.UnitId);
                _control.InitSender(new IPEndPoint(address, handshake.Port + 2), IPEndPointExt.Any);
                _control.InitTransport(owner._msgTimeout, owner._msgRetries);
                _control.OnMsgReceived += OnMsgReceived;
                _control.OnError += (s, e) => owner.Drop(this, e);
                _control.StartReceiver(IPEndPointExt.Create(owner._ip, port + 2));

                _audio = new UdpReceiver(owner._debugLog);
                _audio.OnPacketReceived += (s, packet) => _audio.SendTo(packet.Packet, packet.PacketLength, _audioTarget);
                _audio.Start(IPEndPointExt.Create(owner._ip, port));
            }

            public void Init(int ssid)
            {
                _control.Send(new MsgInit(ssid, string.Format("{0}:{1}", _owner._ip, Port), _owner._msgTimeout,
                    _owner._msgRetries, 6, 50, _handshake.UnitId));
            }

            private void OnMsgReceived(object sender, Msg msg)
            {
                switch (msg)
                {
                    case MsgBtn btn:
                        _owner.Write("{0}: {1} {2}", UnitId, btn.BtnId, btn.Action);
                        _control.Send(DrawText(string.Format("{0} {1}", btn.BtnId, btn.Action)));
                        break;
                    case MsgGpi gpi:
                        _owner.Write("{0}: GPI {1}", UnitId, gpi.Gpi);
                        break;
                    case MsgStat stat:
                        _owner.Write("{0}: statistics of {1} bytes", UnitId, stat.AttachmentSize);
                        break;
                    default:
                        _owner.Write("{0}: {1}", UnitId, msg);
                        break;
                }
            }

            /// <summary> The list/menu screen, which every panel type has, with the text in its middle. </summary>
            private static MsgScreen DrawText(string text)
            {
                using (var screen = new Screen(SCREEN_WIDTH, SCREEN_HEIGHT))
                {
                    screen.WriteTextCentered(text, new Rectangle(0, 0, SCREEN_WIDTH, SCREEN_HEIGHT));
                    var data = screen.ReadTR812(new Rectangle(0, 0, SCREEN_WIDTH, SCREEN_HEIGHT));
                    return new MsgScreen(MsgScreen.ScrListMenu, 0, 0, SCREEN_WIDTH, SCREEN_HEIGHT, data);
                }
            }

            public void Dispose()
            {
                _control.OnMsgReceived -= OnMsgReceived;
                _control.Dispose();
                _audio.Dispose();
            }
        }
    }
}
