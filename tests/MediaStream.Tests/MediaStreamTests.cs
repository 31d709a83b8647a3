using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml.Linq;
using Configurator;
using D3Services.Base;
using D3Services.Services;
using MediaStream.Service;
using MediaStreamBase;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MediaStream.Tests
{
    /// <summary>
    /// The service process (157's program folder with its Modules, where 083's service and 115's client sit), composed
    /// as the process composes it. The stream service's licence is refused: the tests start its host control as the
    /// licensed container would, with its settings, on a free port of this machine (the setting ServiceHost).
    /// </summary>
    public sealed class StreamServiceProcess : IDisposable
    {
        /// <summary> The rate of the default audio format in the program's ShPar.ini. </summary>
        public const uint Rate = 44100;

        public readonly RootLevelServiceComposer Composer;
        public readonly string Files;

        public StreamServiceProcess()
        {
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var program = Path.GetFullPath(Path.Combine(bin.FullName, "..", "..", "..", "..", "..",
                "ServicesModelProcess", "bin", bin.Parent.Name, bin.Name));
            var root = Path.Combine(bin.FullName, "ServiceProcess");
            foreach (var folder in new[] { root, Path.Combine(bin.FullName, "SYSTEM") }.Where(Directory.Exists))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(Path.Combine(root, "Modules"));
            foreach (var file in Directory.GetFiles(program))
                File.Copy(file, Path.Combine(root, Path.GetFileName(file)));
            foreach (var file in Directory.GetFiles(Path.Combine(program, "Modules")))
                File.Copy(file, Path.Combine(root, "Modules", Path.GetFileName(file)));
            Directory.CreateDirectory(Path.Combine(root, "D2_ROOT"));
            foreach (var file in Directory.GetFiles(Path.Combine(program, "D2")))
                File.Copy(file, Path.Combine(root, "D2_ROOT", Path.GetFileName(file)));
            Files = Path.Combine(root, "Files");
            Directory.CreateDirectory(Files);
            // The program's settings file as the build ships it, its D2 root (the program's shared parameters, the default
            // format FORMAT among them, which the media system and the D2 settings' audio rate read) this copy's D2_ROOT.
            var shipped = XDocument.Load(Path.Combine(program, "SYSTEM", "ServicesModelProcess.xml"));
            shipped.Descendants().Single(e => e.Name.LocalName == "D2Root").Value = Path.Combine(root, "D2_ROOT");
            Directory.CreateDirectory(Path.Combine(bin.FullName, "SYSTEM"));
            shipped.Save(Path.Combine(bin.FullName, "SYSTEM", NetHelpers.Unix.WindowChecker.GetProcessInternalName() + ".xml"));

            Composer = new RootLevelServiceComposer(root);
            Composer.Run();

            var host = TestHost;
            var port = FreePort(host);
            Settings.Services.Urls["MediaStreamServiceUrl"] = string.Format("net.tcp://{0}:{1}/D3Services/MediaStreamService", host, port);
            Composer.Composer.Container.GetExportedValue<MediaStreamServiceHostControl>().Settings = new CreatureSettingsBase(port, host);
        }

        public static string TestHost
        {
            get { return ConfigurationManager.AppSettings["ServiceHost"]; }
        }

        private static int FreePort(string host)
        {
            var listener = new TcpListener(IPAddress.Parse(host), 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public SettingsManager Settings
        {
            get { return Composer.Composer.Container.GetExportedValue<SettingsManager>(); }
        }

        public IMediaSystem MediaSystem
        {
            get { return Composer.Composer.Container.GetExportedValue<IMediaSystem>(); }
        }

        public IDebugLog DebugLog
        {
            get { return Composer.Composer.Container.GetExportedValue<IDebugLog>(); }
        }

        public IDebugLogStream Log
        {
            get { return DebugLog.GetStream("MediaStream.Tests"); }
        }

        /// <summary> A 16-bit PCM stereo WAV file: the first half of its frames at +-low, the second at +-high. </summary>
        public string WriteWav(string name, double seconds, double low, double high)
        {
            var path = Path.Combine(Files, name);
            int frames = (int)(Rate * seconds);
            using (var w = new BinaryWriter(File.Create(path)))
            {
                int data = frames * 4;
                w.Write("RIFF".ToCharArray());
                w.Write(36 + data);
                w.Write("WAVEfmt ".ToCharArray());
                w.Write(16);
                w.Write((short)1);
                w.Write((short)2);
                w.Write((int)Rate);
                w.Write((int)Rate * 4);
                w.Write((short)4);
                w.Write((short)16);
                w.Write("data".ToCharArray());
                w.Write(data);
                for (int i = 0; i < frames; i++)
                {
                    var v = (short)Math.Round((i < frames / 2 ? low : high) * (i % 2 == 0 ? 1 : -1) * short.MaxValue);
                    w.Write(v);
                    w.Write(v);
                }
            }
            return path;
        }

        public void Dispose()
        {
            Composer.Dispose();
            // The media buffer caches that their owners did not dispose (the streams that WCF sent) leave their
            // cleaning task when their finalizers run: here, not at the exit of the test process.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }

    [CollectionDefinition("StreamService")]
    public class StreamServiceCollection : ICollectionFixture<StreamServiceProcess>
    {
    }

    [Collection("StreamService")]
    public class MediaStreamTests
    {
        private readonly StreamServiceProcess _process;

        public MediaStreamTests(StreamServiceProcess process)
        {
            _process = process;
        }

        [Fact]
        public void StreamService_IsRefusedByTheLicence()
        {
            Assert.Null(_process.Composer.Create("MediaStreamServiceHostControl", "stream", new CreatureSettingsBase(8120, StreamServiceProcess.TestHost)));
        }

        private ChannelFactory<IStreamService> ClientFactory()
        {
            return ChannelsFactoryHelper.CreateFactory<IStreamService>(_process.Settings.Services.GetDefaultServiceUrl<MediaStreamServiceHostControl>(), TransferMode.Streamed);
        }

        /// <summary>
        /// The service as its host creates it, called in the process: Mono's WCF does not close a stream that an operation
        /// returns (.NET's does), and the engine's buffer caches that stay open make Mono's exit wait (see the README).
        /// </summary>
        [Fact]
        public void StreamService_StreamsTheSamplesOfAFile_DecodedToFloatAtTheD2Rate()
        {
            var path = _process.WriteWav("stream.wav", 1, 0.25, 0.75);
            var samples = new MemoryStream();
            var buffer = new byte[4096];
            int read;
            // The render stream ends with -1 and does not say whether it seeks, so Stream.CopyTo does not serve.
            using (var stream = new MediaStreamContract().GetStreamFile(path))
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    samples.Write(buffer, 0, read);

            var values = new float[samples.Length / sizeof(float)];
            Buffer.BlockCopy(samples.ToArray(), 0, values, 0, (int)samples.Length);
            Assert.Equal(StreamServiceProcess.Rate * 2, (uint)values.Length);
            Assert.Equal(new[] { 0.25f, 0.25f, -0.25f, -0.25f }, values.Take(4));
            Assert.Equal(new[] { 0.75f, 0.75f, -0.75f, -0.75f }, values.Skip((int)StreamServiceProcess.Rate).Take(4).Select(v => (float)Math.Round(v, 4)));
        }

        /// <summary> In the process too: Mono's WCF does not serialize the service's item replies (see the README). </summary>
        [Fact]
        public void VoiceTrackUpload_IsStoredAsItIs_InTheDaysFolderOfTheD2Root_AndMadeAnItem()
        {
            var path = _process.WriteWav("voice.wav", 0.25, 0.5, 0.5);

            D3UploadResponse response;
            using (var upload = new D3UploadStream(File.OpenRead(path), "track 1.wav"))
                response = new MediaStreamContract().SendStream(upload);

            var stored = Path.Combine(_process.Settings.HardcodedSettingsInstance.D2Root, "SND_TMP", DateTime.Now.ToString("yyyy-MM-dd"), "track 1.wav");
            Assert.Equal(stored, response.MediaItem.File.File);
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(stored));
            Assert.Equal(0.25, response.MediaItem.Marks.Duration.Seconds, 3);
            Assert.Throws<ArgumentException>(() => new MediaStreamContract().SendStream(new D3UploadStream(new MemoryStream(), "../outside.wav")));
        }

        [Fact]
        public void AFileTheServiceCannotRead_GivesTheClientNoItem_AndNoStream()
        {
            var missing = Path.Combine(_process.Files, "missing.wav");

            using (var client = new MediaStreamClient(_process.DebugLog, _process.Settings, _process.MediaSystem))
                Assert.Null(client.CreateMediaItem(missing));
            Assert.ThrowsAny<CommunicationException>(() => SafeCallerHelper.SafeCallWCFThrow<IStreamService>(_process.Log, ClientFactory(), service => service.GetStreamFile(missing)));
        }

        [Fact]
        public void ClientWaveform_IsRefusedBeforeAnyCall_WhileTheAudioRateIsNotSet()
        {
            var d2 = _process.Settings.D2SettingsInstance;
            d2.AudioRate = 0;
            try
            {
                var client = _process.Composer.Composer.Container.GetExportedValue<MediaStreamClient>();
                Assert.Throws<ArgumentException>(() => client.CreateSignalogram(Path.Combine(_process.Files, "any.wav")));
            }
            finally
            {
                d2.AudioRate = StreamServiceProcess.Rate;
            }
        }
    }
}
