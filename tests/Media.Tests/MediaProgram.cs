using System;
using System.IO;
using System.Runtime.InteropServices;
using Configurator;
using TORBEVIA.Core;
using TORBEVIA.Core.Helpers;
using TORBEVIA.Media;

namespace Media.Tests
{
    /// <summary>
    /// A program folder with the media engine's assemblies (TORBEVIA.Media with 082's MediaSystem, 101's NAudio
    /// reader, the sound card stand-in, the preview player), composed by AppComposer as the programs compose it,
    /// with the default audio format in the D2 settings (FORMAT) of the programs' ShPar.ini, as the D2 settings provider gives it.
    /// </summary>
    public sealed class MediaProgram : IDisposable
    {
        /// <summary> The rate of the default audio format in the programs' ShPar.ini. </summary>
        public const uint Rate = 44100;

        public readonly string Root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MediaProgram");

        public readonly AppComposer Composer;

        public MediaProgram()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Directory.CreateDirectory(Path.Combine(Root, "Modules"));
            foreach (var name in new[] { "NetHelpers", "TORBEVIA.Core", "CommonAttributes", "UDPHelper", "TORBEVIA.Media",
                         "TORBEVIA.Media.NAudioImpl", "NAudio", "SoundCard", "PreviewPlayer" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll"), Path.Combine(Root, name + ".dll"));
            Composer = new AppComposer(Root);

            // The programs' ShPar.ini, parsed into the D2 settings as 155's shared-parameter provider parses it.
            IniParser.ReadIni(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "D2", "ShPar.ini"), Settings.D2RootNode, "D2Settings");
        }

        public SettingsManager Settings
        {
            get { return Composer.Container.GetExportedValue<SettingsManager>(); }
        }

        public IDebugLog DebugLog
        {
            get { return Composer.Container.GetExportedValue<IDebugLog>(); }
        }

        public IMediaSystem MediaSystem
        {
            get { return Composer.Container.GetExportedValue<IMediaSystem>(); }
        }

        public string TempFile(string name)
        {
            var folder = Path.Combine(Root, "Files");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        /// <summary> A 16-bit PCM WAV file of a sine: amplitude and frequency on every channel. </summary>
        public string WriteSineWav(string name, uint rate, int channels, double seconds, double amplitude, double frequency)
        {
            var path = TempFile(name);
            int frames = (int)(rate * seconds);
            using (var w = new BinaryWriter(File.Create(path)))
            {
                int data = frames * channels * 2;
                w.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
                w.Write(36 + data);
                w.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E', (byte)'f', (byte)'m', (byte)'t', (byte)' ' });
                w.Write(16);
                w.Write((short)1);
                w.Write((short)channels);
                w.Write((int)rate);
                w.Write((int)rate * channels * 2);
                w.Write((short)(channels * 2));
                w.Write((short)16);
                w.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
                w.Write(data);
                for (int i = 0; i < frames; i++)
                    for (int c = 0; c < channels; c++)
                        w.Write((short)Math.Round(amplitude * short.MaxValue * Math.Sin(2 * Math.PI * frequency * i / rate)));
            }
            return path;
        }

        public static float[] Floats(MediaSample sample)
        {
            var values = new float[sample.Buffer.DataSize / sizeof(float)];
            Marshal.Copy(sample.Buffer.Data, values, 0, values.Length);
            return values;
        }

        public void Dispose()
        {
            Composer.Dispose();
            // Buffer caches that their owners did not dispose leave the caches' cleaning task when their
            // finalizers run: here, while that task still runs, not at the exit of the test process.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
