using System;
using System.IO;
using Configurator;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Schedule.Types;

namespace Njm.Tests
{
    /// <summary>
    /// A program folder with the media engine (TORBEVIA.Media with 082's MediaSystem, 101's NAudio reader, the sound card stand-in that
    /// App.config's LeftOutParts chooses as the programs here do) and 145's types factory, composed by
    /// AppComposer as 158 composes its folder, with the D2 settings' default audio format (FORMAT) of the programs' ShPar.ini; the NJM classes
    /// reach the factory through AppComposer.Current.
    /// </summary>
    public sealed class NjmProgram : IDisposable
    {
        public readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NjmProgram");

        public readonly AppComposer Composer;

        public NjmProgram()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Directory.CreateDirectory(Path.Combine(Root, "Modules"));
            foreach (var name in new[] { "NetHelpers", "TORBEVIA.Core", "CommonAttributes", "UDPHelper", "TORBEVIA.Media", "TORBEVIA.Schedule",
                         "TORBEVIA.Media.NAudioImpl", "NAudio", "SoundCard", "SettingsProvider" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll"), Path.Combine(Root, name + ".dll"));
            Composer = new AppComposer(Root);
            // As the composer's Run starts it: the XML settings provider reads the program's settings, and the D2 root
            // (where the media storages are) is a folder of the test.
            Settings.Run();
            Settings.HardcodedSettingsInstance.D2Root = Path.Combine(Root, "D2");
            // The programs' shared parameters in that root (their ShPar.ini holds the default audio format, FORMAT), read by
            // 155's provider as at the programs' start.
            Directory.CreateDirectory(Settings.HardcodedSettingsInstance.D2Root);
            foreach (var file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "D2")))
                File.Copy(file, Path.Combine(Settings.HardcodedSettingsInstance.D2Root, Path.GetFileName(file)));
            using (var shPar = new SettingsProvider.ShParSettingsProvider(Composer.Container.GetExportedValue<IDebugLog>()))
                shPar.Run(Settings);
        }

        public SettingsManager Settings
        {
            get { return Composer.Container.GetExportedValue<SettingsManager>(); }
        }

        public IMediaSystem MediaSystem
        {
            get { return Composer.Container.GetExportedValue<IMediaSystem>(); }
        }

        public IScheduleTypesFactory Factory
        {
            get { return Composer.Container.GetExportedValue<IScheduleTypesFactory>(); }
        }

        /// <summary> A second of 16-bit PCM stereo silence at 44.1 kHz. </summary>
        public string WriteWav(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            const int frames = 44100, channels = 2, rate = 44100;
            using (var w = new BinaryWriter(File.Create(path)))
            {
                int data = frames * channels * 2;
                w.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
                w.Write(36 + data);
                w.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E', (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
                w.Write(16);
                w.Write((short)1);
                w.Write((short)channels);
                w.Write(rate);
                w.Write(rate * channels * 2);
                w.Write((short)(channels * 2));
                w.Write((short)16);
                w.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
                w.Write(data);
                w.Write(new byte[data]);
            }
            return path;
        }

        public void Dispose()
        {
            Composer.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
