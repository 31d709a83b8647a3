using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Threading;
using CommonHandlers.EmailSender;
using System.Runtime.Serialization;
using D23API.Fields;
using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Events;
using Solrovan.Plugins;
using Solrovan.Plugins.EmailSender;
using Solrovan.Serialization;
using Xunit;

namespace SolrovanCore.Tests
{
    public enum Mode { First, Second }

    public class VCLoaderTests
    {
        [Fact]
        public void Load_ReadsTypedValuesFromXmlConfigTree()
        {
            var config = new VCToXmlSerializer("Plugin");
            config.SetValue("Net/Port", 8080);
            config.SetValue("Net/Enabled", true);
            config.SetValue("Title", "Studio A");
            config.SetValue("Start", "2024-03-08T10:30:00");
            config.SetValue("Mode", "second");

            Assert.Equal(8080, VCLoader.Load(config, "Net/Port", 0));
            Assert.Equal(8080u, VCLoader.Load(config, "Net/Port", 0u));
            Assert.True(VCLoader.Load(config, "Net/Enabled", false));
            Assert.Equal("Studio A", VCLoader.Load(config, "Title", ""));
            Assert.Equal(new DateTime(2024, 3, 8, 10, 30, 0), VCLoader.Load(config, "Start", DateTime.MinValue));
            Assert.Equal(Mode.Second, VCLoader.LoadEnum(config, "Mode", Mode.First));
            Assert.Equal(8080, VCLoader.LoadTyped(typeof(int), config, "Net/Port", 0));
        }

        [Fact]
        public void Load_KeepsDefaultsForMissingOrUnreadableValues()
        {
            var config = new SolrovanEngine.ParamTree("Plugin");
            config.SetValue("Mode", "third");

            Assert.Equal(5, VCLoader.Load(config, "Missing", 5));
            Assert.Equal("def", VCLoader.Load(null, "Title", "def"));
            Assert.Equal(Mode.First, VCLoader.LoadEnum(config, "Mode", Mode.First));
            Assert.Equal(7, VCLoader.LoadTyped(typeof(int), config, "Missing", 7));
            Assert.Throws<ArgumentException>(() => { int i = 0; VCLoader.LoadEnum(config, "Mode", ref i); });
        }

        [Fact]
        public void Load_ReadsInt64AsTicksAndNarrowsIntegers()
        {
            var config = new SolrovanEngine.ParamTree("Plugin");
            config.SetValue("Delay", TimeSpan.FromSeconds(3).Ticks);
            config.SetValue("When", new DateTime(2024, 1, 2).Ticks);
            config.SetValue("Offset", -5L);
            config.SetValue("Mask", -1);

            Assert.Equal(TimeSpan.FromSeconds(3), VCLoader.Load(config, "Delay", TimeSpan.Zero));
            Assert.Equal(new DateTime(2024, 1, 2), VCLoader.Load(config, "When", DateTime.MinValue));
            Assert.Equal(-5, VCLoader.Load(config, "Offset", 0));
            Assert.Equal(uint.MaxValue, VCLoader.Load(config, "Mask", 0u));
        }
    }

    [DataContract]
    public class StationSettings
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public int Channels { get; set; }
        [DataMember] public object Extra { get; set; }
    }

    public class SelfSaving : IVCSerializable, IVCDeserializable
    {
        public string Text;
        public ISerializeOptions SeenOptions = new ScheduleOptionsStub();
        public void SaveTo(IValueContainer dst, ISerializeOptions options) { SeenOptions = options; dst.SetValue("text", Text); }
        public void LoadFrom(IValueContainer src) { Text = (string)src.GetValue("text"); }
        public class ScheduleOptionsStub : ISerializeOptions { }
    }

    public class SerializationTests
    {
        [Fact]
        public void VCSerializer_RoundTripsObjectThroughConfigTree()
        {
            var serializer = new VCSerializer();
            serializer.AddKnownType(typeof(List<int>));
            var config = new VCToXmlSerializer("Settings");

            serializer.Serialize(new StationSettings { Name = "line1\nline2", Channels = 2, Extra = new List<int> { 4, 5 } }, config);
            var back = serializer.Deserialize<StationSettings>(config);

            Assert.Equal("line1\nline2", back.Name);
            Assert.Equal(2, back.Channels);
            Assert.Equal(new List<int> { 4, 5 }, back.Extra);
        }

        [Fact]
        public void VCSerializer_LetsSelfSavingTypesWriteAndReadThemselves()
        {
            var serializer = new VCSerializer();
            var config = new SolrovanEngine.ParamTree("Settings");
            var obj = new SelfSaving { Text = "hello" };

            serializer.Serialize(obj, config);

            Assert.Null(obj.SeenOptions);
            Assert.Equal(typeof(SelfSaving).FullName, config.GetValue("__type"));
            Assert.Equal("hello", ((SelfSaving)serializer.Deserialize(config, typeof(SelfSaving))).Text);
            Assert.Null(serializer.Deserialize<StationSettings>(config));
        }

        [Fact]
        public void SerializerHelper_RoundTripsFieldFilterWithKnownTypes()
        {
            var filter = new FieldFilter
            {
                Operations = new List<FieldOperation>
                {
                    new FieldOperation { FieldName = "Genre", Operation = FieldOperation.OpIn, Argument = new List<string> { "pop", "rock" } }
                }
            };

            string xml = SerializerHelper.ObjectToString(filter);
            var back = SerializerHelper.ObjectFromString<FieldFilter>(xml, null);

            Assert.Equal("In", back.Operations[0].Operation);
            Assert.Equal(new List<string> { "pop", "rock" }, back.Operations[0].Argument);
            Assert.NotNull(SerializerHelper.ObjectFromString<FieldFilter>("", null));
        }

        [Fact]
        public void FieldOperationDescription_KeepsArgumentTypeAndComparesByUid()
        {
            var description = new FieldOperationDescription { UID = "eq", Title = "Equals", ArgumentType = typeof(int) };

            var back = SerializerHelper.ObjectFromString<FieldOperationDescription>(SerializerHelper.ObjectToString(description), null);

            Assert.Equal(typeof(int), back.ArgumentType);
            Assert.Equal(description, new FieldOperationDescription { UID = "eq", Title = "other" });
            Assert.NotEqual(description, new FieldOperationDescription { UID = "lt" });
            Assert.False(new FieldOperationDescription().IsValid);
        }

        [Serializable]
        public class Playlist
        {
            public List<int> Lengths { get; set; }
            public List<string> Titles { get; set; }
            public List<Playlist> Children { get; set; }
        }

        [Fact]
        public void VCSerializer2_RoundTripsListsOfNumbersStringsAndObjects()
        {
            var serializer = typeof(VCSerializer).Assembly.GetType("Solrovan.Serialization.VCSerializer2");
            var config = new SolrovanEngine.ParamTree("Playlist");
            var saved = new Playlist { Lengths = new List<int> { 30, 45 }, Titles = new List<string> { "news", "jingle" },
                Children = new List<Playlist> { new Playlist { Titles = new List<string> { "weather" } } } };

            serializer.GetMethod("Serialize").Invoke(null, new object[] { saved, config });
            var back = new Playlist();
            serializer.GetMethod("Deserialize").Invoke(null, new object[] { back, config });

            Assert.Equal(new List<int> { 30, 45 }, back.Lengths);
            Assert.Equal(new List<string> { "news", "jingle" }, back.Titles);
            Assert.Equal(new List<string> { "weather" }, back.Children.Single().Titles);
        }
    }

    public class EvtMethodCallerTests
    {
        public class Mixer
        {
            public List<string> Calls = new List<string>();
            public int Gain { get; set; }
            public List<string> Sources { get; set; } = new List<string>();
            public void SetGain(string channel, int gain) { Calls.Add(channel + "=" + gain); }
            public int GetGain(string channel) { return channel.Length * 10; }
        }

        readonly Mixer _mixer = new Mixer();
        object Locate(string id) { return id == "mixer" ? _mixer : null; }

        [Fact]
        public void VoidMethod_FiresCallEventThatDoCallDispatchesToTarget()
        {
            RecordingLog.Install();
            var manager = LoopbackEventManager.Install();

            new EvtMethodCaller().VoidMethod("server", "mixer", "SetGain", "ch1", 5);

            IEvent evt = manager.Fired[0];
            Assert.Equal(EvtMethodCaller.EvtName, evt.Type);
            Assert.Equal("server", evt.Receiver);
            new EvtMethodCaller().DoCall(evt, Locate);
            Assert.Equal(new[] { "ch1=5" }, _mixer.Calls);
        }

        [Fact]
        public void ResultMethod_ReturnsTheReplyBuiltByDoRetCall()
        {
            RecordingLog.Install();
            var manager = LoopbackEventManager.Install();
            var server = new EvtMethodCaller();
            manager.OnSend = evt => server.DoRetCall(evt, Locate);

            object result = new EvtMethodCaller().ResultMethod("server", "mixer", "GetGain", "main");

            Assert.Equal(40, result);
        }

        [Fact]
        public void DoCall_UnknownInstanceOrMethodIsLoggedAndThrown()
        {
            var log = RecordingLog.Install();
            var manager = LoopbackEventManager.Install();
            var client = new EvtMethodCaller();
            client.VoidMethod("server", "nobody", "SetGain");
            client.VoidMethod("server", "mixer", "NoSuchMethod");

            Assert.Throws<FentetorException>(() => new EvtMethodCaller().DoCall(manager.Fired[0], Locate));
            Assert.Throws<FentetorException>(() => new EvtMethodCaller().DoCall(manager.Fired[1], Locate));
            Assert.Equal(2, log.FailedAsserts.Count);
            Assert.Contains(log.Lines, l => l.Contains("Method call failed") && l.Contains("Can't locate instance with name nobody"));
        }

        [Fact]
        public void SetProperty_NotifiesChangeThatProcessEventApplies()
        {
            RecordingLog.Install();
            var manager = LoopbackEventManager.Install();
            var client = new EvtMethodCaller();
            int gain = 0;

            Assert.True(client.SetProperty(ref gain, 7, "mixer", "Gain"));
            Assert.False(client.SetProperty(ref gain, 7, "mixer", "Gain"));

            Assert.Single(manager.Fired);
            Assert.Equal(EvtMethodCaller.NameNotify, manager.Fired[0].Receiver);
            new EvtMethodCaller().ProcessEvent(manager.Fired[0], Locate);
            Assert.Equal(7, _mixer.Gain);
        }

        [Fact]
        public void OnCollectionChanged_AddsNewItemsToTargetCollection()
        {
            RecordingLog.Install();
            var manager = LoopbackEventManager.Install();
            var client = new EvtMethodCaller();
            var added = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new List<string> { "mic", "line" }, 0);

            client.OnCollectionChanged(this, client.TranslateToCollectionChangedExtended(added, "mixer", "Sources"));

            new EvtMethodCaller().ProcessEvent(manager.Fired[0], Locate);
            Assert.Equal(new[] { "mic", "line" }, _mixer.Sources);
        }

        [Fact]
        public void OnCollectionChanged_RemovesOldItemsFromTargetCollection()
        {
            RecordingLog.Install();
            var manager = LoopbackEventManager.Install();
            var client = new EvtMethodCaller();
            _mixer.Sources.AddRange(new[] { "mic", "line" });
            var removed = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, new List<string> { "mic" }, 0);

            client.OnCollectionChanged(this, client.TranslateToCollectionChangedExtended(removed, "mixer", "Sources"));

            new EvtMethodCaller().ProcessEvent(manager.Fired[0], Locate);
            Assert.Equal(new[] { "line" }, _mixer.Sources);
        }
    }

    public class EmailLogTests
    {
        [Fact]
        public void EmailDebugLog_MapsMessageTypesToLogTypes()
        {
            var log = RecordingLog.Install();
            var email_log = new EmailDebugLog();

            email_log.Write(1, "smtp", "sent");
            email_log.Write(2, "smtp", "refused");
            email_log.Write(3, "smtp", "slow");
            email_log.Write(9, "smtp", "other");

            Assert.Equal(new[] { "DL_OK|MAIN|smtp|sent", "DL_ERROR|MAIN|smtp|refused", "DL_WARN|MAIN|smtp|slow", "DL_NONE|MAIN|smtp|other" }, log.Lines);
        }

        class Reader : IMailSenderParamReader
        {
            public SmtpParams Params;
            public SmtpParams Read() { return Params; }
        }

        static int ClosedLocalPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void EmailSender_RereadsSettingsOnSendAndLogsTheOutcome()
        {
            var log = RecordingLog.Install();
            var reader = new Reader { Params = new SmtpParams() };

            var sender = new Solrovan.Plugins.EmailSender.EmailSender(reader);
            sender.SendMail(new MailMessage("station@localhost", "ops@localhost", "Skipped", "x"), SendType.Immediate, CancellationToken.None);

            Assert.False(sender.Enabled);
            Assert.Single(log.Lines);
            Assert.StartsWith("DL_ERROR|MAIN|EmailSender|", log.Lines[0]);

            reader.Params = new SmtpParams { Host = "127.0.0.1", Port = (ushort)ClosedLocalPort(), MailAddressFrom = "station@localhost" };
            sender.SendMail(new MailMessage("station@localhost", "ops@localhost", "Alarm", "down"), SendType.Immediate, CancellationToken.None);

            Assert.True(sender.Enabled);
            Assert.StartsWith("DL_ERROR|MAIN|EmailSender|Mail \"Alarm\" to ops@localhost failed", log.Lines.Last());
        }
    }
}
