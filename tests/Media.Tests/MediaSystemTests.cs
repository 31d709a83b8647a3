using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TORBEVIA.Core;
using TORBEVIA.Media;
using TORBEVIA.Media.Contracts;
using Xunit;

namespace Media.Tests
{
    [CollectionDefinition("MediaProgram")]
    public class MediaProgramCollection : ICollectionFixture<MediaProgram>
    {
    }

    [Collection("MediaProgram")]
    public class MediaSystemTests
    {
        private readonly MediaProgram _program;

        public MediaSystemTests(MediaProgram program)
        {
            _program = program;
        }

        [Fact]
        public void Playback_TakesAWavFileThroughTheMeterIntoTheStandInOutput_AtTheClocksPace()
        {
            var ms = _program.MediaSystem;
            var path = _program.WriteSineWav("play.wav", 16000, 1, 0.5, 0.5, 1000);
            Assert.Equal(new[] { "ClockRender" }, ms.GetItemsInfo<IMediaRenderInfo>().Select(i => i.Id));

            var reader = ms.CreateMediaReader(path, MediaReaderType.FileReader);
            Assert.Equal(8000, reader.Duration.SamplePosition);
            var meter = ms.CreateAudioMeterNode();
            meter.Divider = new MediaTime(1, new Fractional(1, 10));
            meter.SetMediaSource(reader);
            var values = new List<IAudioMeterValue>();
            meter.MeterValueEvent += (s, e) => values.Add(e.MeterValue);
            var render = ms.CreateMediaRender();
            render.SetMediaSource(meter);
            using (var completed = new ManualResetEventSlim())
            {
                render.StateChanged += (s, state) => { if (state == MediaTransportState.Completed) completed.Set(); };
                var clock = Stopwatch.StartNew();
                Assert.True(render.Start());
                Assert.True(completed.Wait(5000));
                Assert.True(clock.ElapsedMilliseconds >= 400, clock.ElapsedMilliseconds + " ms");
            }

            Assert.Equal(new long[] { 0, 1600, 3200, 4800, 6400 }, values.Select(v => v.Position.SamplePosition));
            Assert.All(values, v => Assert.Equal(1600, v.Duration.SamplePosition));
            Assert.All(values, v => Assert.Equal(0.5, v.Channels.Single(), 2));
            Assert.Equal(0.5, render.PlaybackPosition.Seconds, 2);
            render.Dispose();
        }

        [Fact]
        public void Meter_GivesThePeakOfEachChannelOfASine_AndThePeakmeterShowsIt()
        {
            var ms = _program.MediaSystem;
            var meter = ms.CreateAudioMeterNode();
            meter.Divider = new MediaTime(1, new Fractional(1, 25));
            meter.SetMediaSource(new SinusMediaSource(_program.DebugLog, 16000, 2, 0.5f, 1000));
            var values = new List<IAudioMeterValue>();
            meter.MeterValueEvent += (s, e) => values.Add(e.MeterValue);
            for (int i = 0; i < 10; i++)
                meter.GetMediaSample().Dispose();
            meter.Dispose();

            // Ten samples of 320 frames give five values of 640 frames (1/25 s at 16 kHz).
            Assert.Equal(5, values.Count);
            Assert.All(values, v => Assert.Equal(new[] { 0.5f, 0.5f }, v.Channels));

            var bars = new Peakmeter.Model.MeterDataContainer();
            var position = MediaTime.CreateFromSecondsInTicks(1);
            bars.SetValue(new TORBEVIA.Schedule.Types.AudioMeterValue { Position = position, Channels = values[0].Channels });
            Assert.Equal(2, bars.Items.Length);
            Assert.All(bars.Items, c => Assert.Equal(20 * Math.Log10(0.5), c.BardBfs, 1));
            // A quieter value 0.1 s later: the bar falls at its rate, the peak holds.
            bars.SetValue(new TORBEVIA.Schedule.Types.AudioMeterValue { Position = position + TimeSpan.FromSeconds(0.1), Channels = new[] { 0.1f, 0.1f } });
            Assert.Equal(20 * Math.Log10(0.5) - 2.5, bars.Items[0].BardBfs, 1);
            Assert.Equal(20 * Math.Log10(0.5), bars.Items[0].PeakdBfs, 1);
            // Past the 1.7 s hold the peak falls 12 dB a second, however often readings come.
            bars.SetValue(new TORBEVIA.Schedule.Types.AudioMeterValue { Position = position + TimeSpan.FromSeconds(1.5), Channels = new[] { 0.1f, 0.1f } });
            bars.SetValue(new TORBEVIA.Schedule.Types.AudioMeterValue { Position = position + TimeSpan.FromSeconds(2), Channels = new[] { 0.1f, 0.1f } });
            bars.SetValue(new TORBEVIA.Schedule.Types.AudioMeterValue { Position = position + TimeSpan.FromSeconds(2.5), Channels = new[] { 0.1f, 0.1f } });
            Assert.Equal(20 * Math.Log10(0.5) - 12 * 0.8, bars.Items[0].PeakdBfs, 1);
        }

        [Fact]
        public void Signalogram_OfARawPcmStream_GivesThePeakOfEachPixel()
        {
            var ms = _program.MediaSystem;
            // One second of stereo float: 0.25 in the first half, 0.75 in the second.
            var stream = new MemoryStream();
            using (var w = new BinaryWriter(stream, System.Text.Encoding.ASCII, true))
                for (int i = 0; i < 16000; i++)
                {
                    var v = (i < 8000 ? 0.25f : 0.75f) * (i % 2 == 0 ? 1 : -1);
                    w.Write(v);
                    w.Write(v);
                }
            stream.Position = 0;

            using (var source = ms.CreateSignalogram(stream, new MediaTime(16000, new Fractional(1, 16000)), _program.Root, 16000, 2))
            {
                Assert.Equal(2u, source.Channels);
                var data = source.GetSignalogram(new SignalogramRequest(100), ms);
                Assert.True(data.Calc().Wait(5000));
                Assert.Equal(100, data.FilledPixels);
                Assert.All(data.Data.Take(98), v => Assert.Equal(0.25f, v));
                Assert.All(data.Data.Skip(102), v => Assert.Equal(0.75f, v));
            }
        }

        [Fact]
        public void PreviewPlayer_ComposesWithTheMediaSystemAndTheStandInOutput()
        {
            var player = _program.Composer.Container.GetExportedValue<IPreviewPlayer>();
            Assert.False(player.MultiChannelMode);
            player.CloseAllChannels();
        }

        [Fact]
        public void GainNode_SetGainNow_ScalesTheSamples_AndTheNextSamplesKeepTheGain()
        {
            var ms = _program.MediaSystem;
            var gain = ms.CreateAudioGainNode();
            gain.SetMediaSource(ms.CreateMediaReader(_program.WriteSineWav("gain.wav", 16000, 1, 1.0, 0.5, 1000), MediaReaderType.FileReader));
            gain.SetGainNow(-20);
            // The change ramps over the first sample, the later ones keep -20 dB (a tenth).
            gain.GetMediaSample().Dispose();
            using (var sample = gain.GetMediaSample())
                Assert.Equal(0.05, MediaProgram.Floats(sample).Max(), 3);
            Assert.Equal(-20, gain.Gain, 3);
            gain.Dispose();
        }

        [Fact]
        public void NAudioReader_OfACutWav_EndsWithItsLastFrames()
        {
            var ms = _program.MediaSystem;
            // The header tells of one second; the file holds half of it.
            var path = _program.WriteSineWav("cut.wav", 16000, 1, 1.0, 0.5, 1000);
            using (var file = File.Open(path, FileMode.Open))
                file.SetLength(44 + 8000 * 2);
            var reader = ms.CreateMediaReader(path, MediaReaderType.NAudio);
            long frames = 0;
            for (var sample = reader.GetMediaSample(); sample.IsValid(); sample = reader.GetMediaSample())
                using (sample)
                    frames += sample.Duration.SamplePosition;
            Assert.Equal(8000, frames);
            reader.Dispose();
        }

        [Fact]
        public void Mixer_AddsTheSamplesOfItsSinks()
        {
            var ms = _program.MediaSystem;
            var mixer = ms.CreateMixer();
            mixer.AddSink(ms.CreateMediaReader(_program.WriteSineWav("mix1.wav", MediaProgram.Rate, 2, 0.2, 0.25, 1000), MediaReaderType.FileReader));
            mixer.AddSink(ms.CreateMediaReader(_program.WriteSineWav("mix2.wav", MediaProgram.Rate, 2, 0.2, 0.5, 1000), MediaReaderType.FileReader));
            using (var sample = mixer.GetMediaSample())
            {
                // A block of 50 ms.
                Assert.Equal(MediaProgram.Rate / 20L, sample.Duration.SamplePosition);
                Assert.Equal(0.75, MediaProgram.Floats(sample).Max(), 3);
            }
            Assert.Equal(MediaProgram.Rate / 20L, mixer.TimelinePos.SamplePosition);
            mixer.Dispose();
        }

        /// <summary> A buffer whose memory can't be let go. </summary>
        private class StuckBuffer : IMediaBuffer
        {
            public readonly ManualResetEventSlim Released = new ManualResetEventSlim();
            public IntPtr Data { get { return IntPtr.Zero; } }
            public int DataSize { get; set; }
            public int BufferSize { get; set; }
            public IMediaBuffer SmartClone() { return this; }
            public void ClearMemory() { }
            public void CachedBufferRelease() { Released.Set(); throw new InvalidOperationException("still in use"); }
            public void AddRef() { }
            public bool Release() { return false; }
            public void Dispose() { }
        }

        [Fact]
        public void BufferCaches_AfterTheirCleanupFailed_TakeANewCacheAgain()
        {
            // A collection of its own, as the program's other caches share the static one.
            var type = typeof(MediaBufferCache).Assembly.GetType("TORBEVIA.Media.MediaBufferCacheCollection");
            var shared = typeof(MediaBufferCache).GetField("_cacheCollection", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var caches = Activator.CreateInstance(type);
            Action<object, string, MediaBufferCache> call = (target, name, c) => type.GetMethod(name).Invoke(target, new object[] { c });
            var cache = new MediaBufferCache(_program.DebugLog, "stuck");
            call(shared, "RemoveCache", cache);
            var buffer = new StuckBuffer { BufferSize = 64 };
            cache.InitMediaBufferCache(0);
            cache.PutMediaBufferToCache(buffer);

            call(caches, "AddCache", cache);
            Assert.True(buffer.Released.Wait(5000), "the expired buffer was not released");
            call(caches, "RemoveCache", cache);
            call(caches, "AddCache", cache);
            call(caches, "RemoveCache", cache);
            cache.Dispose();
        }
    }
}
