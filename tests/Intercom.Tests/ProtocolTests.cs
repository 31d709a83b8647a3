using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Intercom.Common;
using Intercom.ControlProtocol;
using UDPHelper;
using Xunit;

namespace Intercom.Tests
{
    /// <summary> The rules of 107's control protocol between a server and a panel, and the panel screen's encoding. </summary>
    [Collection("Intercom")]
    public class ProtocolTests
    {
        private readonly IntercomProgram _program;

        public ProtocolTests(IntercomProgram program)
        {
            _program = program;
        }

        /// <summary> Two ends that send to each other's receiver, as a server and an initialized panel do. </summary>
        private (Server, Server) Pair(int port)
        {
            var a = new Server(_program.DebugLog, "a");
            var b = new Server(_program.DebugLog, "b");
            a.InitSender(IPEndPointExt.Create(IntercomProgram.Ip, port + 1), IPEndPointExt.Any);
            b.InitSender(IPEndPointExt.Create(IntercomProgram.Ip, port), IPEndPointExt.Any);
            a.StartReceiver(IPEndPointExt.Create(IntercomProgram.Ip, port));
            b.StartReceiver(IPEndPointExt.Create(IntercomProgram.Ip, port + 1));
            return (a, b);
        }

        [Fact]
        public void ScreenLargerThanASegment_GoesInSegments_AndArrivesWhole_AsThePanelDrawsIt()
        {
            var (server, panel) = Pair(17500);
            using (server)
            using (panel)
            {
                server.InitTransport(new InitConnectionParams { MsgSegmentSize = 100 });
                var received = new BlockingCollection<Msg>();
                var delivered = new BlockingCollection<Msg>();
                panel.OnMsgReceived += (s, m) => received.Add(m);
                server.OnMsgDelivered += (s, m) => delivered.Add(m);

                byte[] data;
                using (var screen = new Screen(128, 64))
                {
                    screen.WriteTextCentered("Studio 1", new Rectangle(0, 0, 128, 64), AlphabetType.Big);
                    data = screen.ReadTR812(new Rectangle(0, 0, 128, 64));
                    server.Send(new MsgScreen("scr_1", 0, 0, 128, 64, data));

                    Assert.True(received.TryTake(out var msg, 5000));
                    var got = Assert.IsType<MsgScreen>(msg);
                    Assert.Equal(data, got.Attachment);
                    Assert.True(delivered.TryTake(out _, 2000));
                    // 1024 bytes in segments of 100: the leading message and 11 attachments, each acknowledged.
                    Assert.Equal(12, server.Statistic.MsgSent);

                    // The panel decodes the packed bits back into the picture the server drew.
                    using (var shown = new Screen(128, 64))
                    {
                        shown.WriteTR812(new Rectangle(0, 0, 128, 64), got.Attachment);
                        var pixels = shown.ReadMonochrome(new Rectangle(0, 0, 128, 64));
                        Assert.Equal(screen.ReadMonochrome(new Rectangle(0, 0, 128, 64)), pixels);
                        Assert.Contains(pixels, p => p != 0);
                    }
                }
            }
        }

        [Fact]
        public void MessageWithoutAcknowledgement_IsRepeated_ThenTheConnectionReportsItLost()
        {
            // The panel's port takes the datagrams and never answers.
            using (var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 17510)))
            using (var server = new Server(_program.DebugLog, "alone"))
            {
                server.InitSender(IPEndPointExt.Create(IntercomProgram.Ip, 17510), IPEndPointExt.Any);
                server.InitTransport(50, 3);
                var errors = new BlockingCollection<Exception>();
                server.OnError += (s, e) => errors.Add(e);

                server.Send(new MsgLed(MsgLed.Led1, MsgLed.LedColors.Green));

                Assert.True(errors.TryTake(out var error, 3000));
                Assert.IsType<DisconnectedException>(error);
                Assert.Equal(2, server.Statistic.RepeatMsgSent);
                Assert.Equal(0, server.Statistic.MsgSent);
            }
        }

        [Fact]
        public void RepeatedMessage_IsAcknowledgedAgain_ButHandedOnOnce()
        {
            using (var sender = new UdpClient(new IPEndPoint(IPAddress.Loopback, 17520)))
            using (var panel = new Server(_program.DebugLog, "panel"))
            {
                panel.InitSender(IPEndPointExt.Create(IntercomProgram.Ip, 17520), IPEndPointExt.Any);
                panel.StartReceiver(IPEndPointExt.Create(IntercomProgram.Ip, 17521));
                var received = new BlockingCollection<Msg>();
                panel.OnMsgReceived += (s, m) => received.Add(m);
                sender.Client.ReceiveTimeout = 2000;

                // The same datagram twice, as when the first acknowledgement was lost.
                var press = new MsgBtn("btn_3_u", MsgBtn.ActionPress);
                var bytes = press.Serialize();
                var acks = new List<MsgAck>();
                for (var i = 0; i < 2; i++)
                {
                    sender.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Loopback, 17521));
                    IPEndPoint from = null;
                    var answer = sender.Receive(ref from);
                    acks.Add(Assert.IsType<MsgAck>(Msg.Deserialize(answer, answer.Length)));
                }

                Assert.All(acks, a => Assert.Equal(press.MsgId, a.AckMsgId));
                Assert.True(received.TryTake(out var msg, 2000));
                Assert.Equal("btn_3_u", ((MsgBtn)msg).BtnId);
                Assert.False(received.TryTake(out _, 300));
                Assert.Equal(1, panel.Statistic.DupMsgReceived);
            }
        }

        [Fact]
        public void OrdinaryMessage_ArrivingWhileASegmentedOneIsIncomplete_IsHandedOn()
        {
            var port = IntercomProgram.FreePorts();
            using (var sender = new UdpClient(new IPEndPoint(IPAddress.Loopback, port)))
            using (var panel = new Server(_program.DebugLog, "panel"))
            {
                panel.InitSender(IPEndPointExt.Create(IntercomProgram.Ip, port), IPEndPointExt.Any);
                panel.StartReceiver(IPEndPointExt.Create(IntercomProgram.Ip, port + 2));
                var received = new BlockingCollection<Msg>();
                panel.OnMsgReceived += (s, m) => received.Add(m);
                sender.Client.ReceiveTimeout = 2000;

                // A screen's leading message announces its attachment, whose segments never come; then a press.
                var leader = new MsgScreen("scr_1", 0, 0, 8, 8, new byte[8]) { AttachmentSize = 8, Attachment = null };
                var press = new MsgBtn("btn_1_u", MsgBtn.ActionPress);
                foreach (var msg in new Msg[] { leader, press })
                {
                    var bytes = msg.Serialize();
                    sender.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Loopback, port + 2));
                    IPEndPoint from = null;
                    var answer = sender.Receive(ref from);
                    Assert.Equal(msg.MsgId, Assert.IsType<MsgAck>(Msg.Deserialize(answer, answer.Length)).AckMsgId);
                }

                Assert.True(received.TryTake(out var got, 2000));
                Assert.Equal("btn_1_u", Assert.IsType<MsgBtn>(got).BtnId);
            }
        }

        [Fact]
        public void MessageTypes_AreKnownByTheirNames_OrByTheCallersVocabulary()
        {
            var led = Msg.Deserialize(new MsgLed(MsgLed.Led2, MsgLed.LedColors.Red).Serialize(), 200);
            Assert.Equal(MsgLed.LedColors.Red, Assert.IsType<MsgLed>(led).Color);

            var custom = System.Text.Encoding.UTF8.GetBytes("{\"msg\":\"custom\",\"msg_id\":7,\"att\":0}");
            Assert.Throws<ArgumentException>(() => Msg.Deserialize(custom, custom.Length));
            var vocabulary = new Dictionary<string, Type> { { "custom", typeof(MsgGetStat) } };
            Assert.Equal(7, Msg.Deserialize(custom, custom.Length, vocabulary).MsgId);
        }

        [Fact]
        public void ButtonIds_AreTheirJoystickAndDirection()
        {
            Assert.True(new MsgBtn("btn_12_d", MsgBtn.ActionClick).TryParseMsgBtn(out var number, out var direction));
            Assert.Equal("12", number);
            Assert.Equal("d", direction);
            Assert.False(new MsgBtn("btn_list", MsgBtn.ActionClick).TryParseMsgBtn(out _, out _));
        }
    }
}
