using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using Configurator;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;
using TORBEVIA.ScheduleManager.Editor;
using Xunit;

namespace Player.Tests
{
    [CollectionDefinition("PlayerProgram")]
    public class PlayerProgramCollection : ICollectionFixture<PlayerProgram>
    {
    }

    /// <summary>
    /// The service process's program folder (157's output with its Modules: the media engine, the sound card
    /// stand-in, 145's types factory, 149's schedule manager, 113's services and audio meter manager), composed and
    /// run by its RootLevelServiceComposer; the event server stand-in on a free port where SYSTEM/event_srv.xml
    /// points the program's event manager; the default audio format in the D2 settings, and the "Default" schedule
    /// in a folder of its own, where the D2 settings name the schedules.
    /// </summary>
    public sealed class PlayerProgram : IDisposable
    {
        /// <summary> The rate of the default audio format in the program's ShPar.ini. </summary>
        public const uint Rate = 44100;

        public readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlayerProgram");

        public readonly RootLevelServiceComposer Process;

        public readonly EventServer.EventServer EventServer;

        public PlayerProgram()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            var bin = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var program = Path.GetFullPath(Path.Combine(bin.FullName, "..", "..", "..", "..", "..",
                "ServicesModelProcess", "bin", bin.Parent.Name, bin.Name));
            Directory.CreateDirectory(Path.Combine(Root, "Modules"));
            foreach (var file in Directory.GetFiles(program))
                File.Copy(file, Path.Combine(Root, Path.GetFileName(file)));
            foreach (var file in Directory.GetFiles(Path.Combine(program, "Modules")))
                File.Copy(file, Path.Combine(Root, "Modules", Path.GetFileName(file)));
            Directory.CreateDirectory(Path.Combine(Root, "D2"));
            foreach (var file in Directory.GetFiles(Path.Combine(program, "D2")))
                File.Copy(file, Path.Combine(Root, "D2", Path.GetFileName(file)));
            Directory.CreateDirectory(ScheduleFolder);

            // The program's settings start empty for each run; SYSTEM/event_srv.xml stays.
            foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM"), "*.xml"))
                if (Path.GetFileName(file) != "event_srv.xml")
                    File.Delete(file);
            // The program's settings file as the build ships it, its D2 root (the program's shared parameters, the default
            // audio format FORMAT among them) this copy's D2/.
            var shipped = XDocument.Load(Path.Combine(program, "SYSTEM", "ServicesModelProcess.xml"));
            shipped.Descendants().Single(e => e.Name.LocalName == "D2Root").Value = Path.Combine(Root, "D2");
            shipped.Save(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", NetHelpers.Unix.WindowChecker.GetProcessInternalName() + ".xml"));
            var settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SYSTEM", "event_srv.xml");
            var doc = XDocument.Load(settings);
            var tcp = doc.Root.Element("TCP");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            tcp.SetAttributeValue("PORT", port);
            doc.Save(settings);
            EventServer = new EventServer.EventServer(doc.Root.Attribute("NAME").Value, IPAddress.Parse(tcp.Attribute("IP").Value), port);
            EventServer.Start();

            Process = new RootLevelServiceComposer(Root);
            Process.Run();

            Settings.D2SettingsInstance.D3Schedules["Default"] = ScheduleFolder + Path.DirectorySeparatorChar;
        }

        private PlayerContract.PlayerImpl _player;

        /// <summary>
        /// 150's player as 113's PlayerServiceHostControl makes it. It lives as long as the program: disposing it
        /// disposes the schedule manager that it was handed.
        /// </summary>
        public PlayerContract.PlayerImpl Player
        {
            get
            {
                return _player ?? (_player = new PlayerContract.PlayerImpl(MediaSystem, ScheduleManager, DebugLog, MeterManager, Settings));
            }
        }

        public CompositionContainer Container
        {
            get { return Process.Composer.Container; }
        }

        public string ScheduleFolder
        {
            get { return Path.Combine(Root, "PLAYLIST"); }
        }

        public SettingsManager Settings
        {
            get { return Container.GetExportedValue<SettingsManager>(); }
        }

        public IDebugLog DebugLog
        {
            get { return Container.GetExportedValue<IDebugLog>(); }
        }

        public IMediaSystem MediaSystem
        {
            get { return Container.GetExportedValue<IMediaSystem>(); }
        }

        public IScheduleTypesFactory TypesFactory
        {
            get { return Container.GetExportedValue<IScheduleTypesFactory>(); }
        }

        public IMediaScheduleManager ScheduleManager
        {
            get { return Container.GetExportedValue<IMediaScheduleManager>(); }
        }

        public IAudioMeterManager MeterManager
        {
            get { return Container.GetExportedValue<IAudioMeterManager>(); }
        }

        /// <summary> A 16-bit PCM stereo WAV file of a sine at the program's rate. </summary>
        public string WriteSineWav(string name, double seconds, double amplitude)
        {
            var folder = Path.Combine(Root, "Files");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            int frames = (int)(Rate * seconds);
            using (var w = new BinaryWriter(File.Create(path)))
            {
                int data = frames * 4;
                w.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
                w.Write(36 + data);
                w.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E', (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
                w.Write(16);
                w.Write((short)1);
                w.Write((short)2);
                w.Write((int)Rate);
                w.Write((int)Rate * 4);
                w.Write((short)4);
                w.Write((short)16);
                w.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
                w.Write(data);
                for (int i = 0; i < frames; i++)
                {
                    var v = (short)Math.Round(amplitude * short.MaxValue * Math.Sin(2 * Math.PI * 1000 * i / Rate));
                    w.Write(v);
                    w.Write(v);
                }
            }
            return path;
        }

        /// <summary> Adds a block of the given files at the given time to the "Default" schedule, through an edit of its interval. </summary>
        public IMediaBlock AddBlock(DateTime start, string title, params string[] files)
        {
            var schedule = ScheduleManager.FindScheduleById("Default");
            var interval = schedule.OpenScheduleInterval(start.AddHours(-1), start.AddHours(1));
            var block = TypesFactory.CreateMediaBlock();
            block.StartTime = start;
            block.Title = title;
            foreach (var file in files)
            {
                var item = TypesFactory.CreateScheduleItemFromFile(file);
                item.Block = block;
                block.ScheduleItems.Add(item);
            }
            Edit(interval, "Add block", operation => operation.AddBlock(block));
            interval.Dispose();
            return block;
        }

        /// <summary> Runs one edit of the interval and waits until it is executed. </summary>
        public static void Edit(IMediaScheduleIntervalInfo interval, string name, Action<IEditOperation> change)
        {
            var editor = (IMediaScheduleIntervalEditor)interval;
            var operation = editor.BeginEdit(new EditOperationInfo(name, "Test"));
            change(operation);
            using (var done = new ManualResetEventSlim())
            {
                EditOperationState state = null;
                operation.OnCheckOperationState += s => { state = s; done.Set(); };
                editor.EndEdit(operation);
                Assert.True(done.Wait(10000), "the edit was not executed");
                Assert.Equal(EditOperationStateType.Executed, state.State);
            }
        }

        public void Dispose()
        {
            if (_player != null)
                _player.Dispose();
            Process.Dispose();
            EventServer.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
