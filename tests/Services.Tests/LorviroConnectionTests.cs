using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml.Linq;
using LORVIRO;
using Moq;
using TORBEVIA.Core;
using TORBEVIA.LORVIRO.Base;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// 154's connection of a schedule's LORVIRO account (ObbeVexProxy over 147's client SDK) to the LORVIRO server stand-in
    /// at the address of the tests' setting LORVIRO.ObbeVex; an agency on the other side, through the same SDK.
    /// </summary>
    public class LorviroConnectionTests
    {
        private static readonly string Url = ConfigurationManager.AppSettings["LORVIRO.ObbeVex"];
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        private static SecureString Secure(string text)
        {
            var secure = new SecureString();
            foreach (var c in text)
                secure.AppendChar(c);
            return secure;
        }

        private static LORVIROServer.LORVIROServer StartServer()
        {
            var server = new LORVIROServer.LORVIROServer(Url, new Dictionary<string, string> { { "station", "s-pw" }, { "agency", "a-pw" } }, TimeSpan.FromMinutes(5));
            server.Start();
            return server;
        }

        private static ObbeVexProxy Station(string password)
        {
            return new ObbeVexProxy(new LORVIROSettingItem { Login = "station", Password = password, ScheduleKey = "FM1" }, new Mock<IDebugLogStream>().Object);
        }

        [Fact]
        public void StationAccount_ReceivesABooking_ConfirmsIt_AndSendsItsBroadcastingProtocol()
        {
            using (StartServer())
            using (var station = Station("s-pw"))
            {
                var bookings = new BlockingCollection<BookingReceivedEventArgs>();
                station.ObbeVex.BookingReceived += (s, e) => bookings.Add(e);
                station.ObbeVex.Login(station.SettingItem.Login, Secure(station.SettingItem.Password));
                station.SetIsLogin(true);
                station.SetState(ObbeVexState.OK, null);

                var agency = ObbeVex.GetInterface(Url, LORVIROInstantiationMode.Multi);
                var confirmations = new BlockingCollection<MessageConfirmedEventArgs>();
                var protocols = new BlockingCollection<BroadcastingProtocolReceivedEventArgs>();
                agency.MessageConfirmed += (s, e) => confirmations.Add(e);
                agency.BroadcastingProtocolReceived += (s, e) => protocols.Add(e);
                agency.Login("agency", Secure("a-pw"));
                // Each account of a schedule has a connection of its own.
                using (var other = Station("s-pw"))
                    Assert.NotSame(other.ObbeVex, station.ObbeVex);

                var booking = new Booking("B-17", "O-3", DateTime.Today, 8, 1, 2, BookingPositionType.Numeric, OrderType.Unspecified,
                    "30s", "spot", 30, 1, 1);
                var sent = agency.SendBooking("station", booking);

                BookingReceivedEventArgs received;
                Assert.True(bookings.TryTake(out received, Wait));
                Assert.Equal("B-17", received.Booking.PublicId);
                Assert.Equal("agency", received.Sender);
                station.ObbeVex.ConfirmEvent(received.EventId);
                MessageConfirmedEventArgs confirmed;
                Assert.True(confirmations.TryTake(out confirmed, Wait));
                Assert.Equal(sent, confirmed.MessageId);

                var protocol = new BroadcastingProtocol("P-1");
                protocol.AddBooking(received.Booking);
                station.ObbeVex.SendBroadcastingProtocol("agency", protocol, "");
                BroadcastingProtocolReceivedEventArgs aired;
                Assert.True(protocols.TryTake(out aired, Wait));
                Assert.Equal("station", aired.Sender);

                var data = station.GetData();
                Assert.True(data.State.IsLogin);
                Assert.Equal(ObbeVexState.OK, data.State.State);
                Assert.Equal("FM1", data.Setting.ScheduleKey);
                agency.Logout();
            }
        }

        [Fact]
        public void StationAccount_WithAWrongPassword_KeepsTheErrorInItsState_UntilCleared()
        {
            using (StartServer())
            using (var station = Station("wrong"))
            {
                var error = Assert.ThrowsAny<Exception>(() => station.ObbeVex.Login(station.SettingItem.Login, Secure(station.SettingItem.Password)));
                station.SetState(ObbeVexState.Error, error);

                var state = station.GetData().State;
                Assert.Equal(ObbeVexState.Error, state.State);
                Assert.Equal(error.Message, state.ErrorText);
                Assert.NotEqual(default(DateTime), state.ErrorTime);
                station.ClearError();
                Assert.Equal(ObbeVexState.Unknown, station.GetData().State.State);
                // The copy handed out is not the proxy's own state.
                Assert.Equal(ObbeVexState.Error, state.State);
            }
        }

        [Fact]
        public void MediaSentByTheAgency_IsDownloadedByTheStation()
        {
            var path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 2, 3, 4, 5 });
            using (StartServer())
            using (var station = Station("s-pw"))
            {
                var available = new BlockingCollection<MediaAvailableEventArgs>();
                station.ObbeVex.MediaAvailable += (s, e) => available.Add(e);
                station.ObbeVex.Login("station", Secure("s-pw"));
                var agency = ObbeVex.GetInterface(Url, LORVIROInstantiationMode.Multi);
                agency.Login("agency", Secure("a-pw"));

                agency.SendMedia("station", path, new MediaInfo("M-1", "spot.mp3", null, 5));

                MediaAvailableEventArgs media;
                Assert.True(available.TryTake(out media, Wait));
                Assert.NotNull(media.Info.GUId);
                using (var stream = station.ObbeVex.DownloadMedia(media.Info))
                    Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, ((MemoryStream)stream).ToArray());
                agency.Logout();
            }
            File.Delete(path);
        }

        /// <summary> Writes the object as the serializer sends it, leaves out its Bookings member and reads it back. </summary>
        private static T WithoutBookings<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            var xml = new MemoryStream();
            serializer.WriteObject(xml, value);
            xml.Position = 0;
            var document = XDocument.Load(xml);
            document.Root.Elements().Where(e => e.Name.LocalName == "Bookings").Remove();
            return (T)serializer.ReadObject(document.CreateReader());
        }

        [Fact]
        public void AnOrderOrProtocol_ReceivedWithoutBookings_HasNoBookings()
        {
            var order = WithoutBookings(new Order("O-3", "agency", OrderType.Unspecified, 2026, DateTime.Today, "30s", null, 1));
            Assert.Equal("O-3", order.PublicId);
            Assert.Empty(order.Bookings);
            Assert.Empty(WithoutBookings(new BroadcastingProtocol("P-1")).Bookings);
        }

        [Fact]
        public void MediaTheServerDoesNotHave_DownloadedToAFile_FailsAndWritesNoFile()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".mp3");
            using (StartServer())
            using (var station = Station("s-pw"))
            {
                station.ObbeVex.Login("station", Secure("s-pw"));
                var info = new MediaInfo("M-2", Guid.NewGuid(), "spot", ".mp3", null, 5, null, null);
                Assert.Throws<LORVIROTransportException>(() => station.ObbeVex.DownloadMedia(info, path));
                Assert.False(File.Exists(path));
            }
        }
    }
}
