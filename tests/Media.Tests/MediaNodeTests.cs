using System;
using System.IO;
using System.Linq;
using System.Threading;
using TORBEVIA.Media;
using Xunit;

namespace Media.Tests
{
    /// <summary> The nodes of the media engine at the end of their source, and the fake render's events. </summary>
    [Collection("MediaProgram")]
    public class MediaNodeTests
    {
        private readonly MediaProgram _program;

        public MediaNodeTests(MediaProgram program)
        {
            _program = program;
        }

        [Fact]
        public void FakeRender_StoppedAfterItCompleted_SendsStopped()
        {
            var ms = _program.MediaSystem;
            var render = ms.CreateFakeRender(true);
            render.SetMediaSource(ms.CreateMediaReader(_program.WriteSineWav("fake.wav", 16000, 1, 0.2, 0.5, 1000), MediaReaderType.FileReader));
            using (var completed = new ManualResetEventSlim())
            using (var stopped = new ManualResetEventSlim())
            {
                render.StateChanged += (s, state) =>
                {
                    if (state == MediaTransportState.Completed) completed.Set();
                    if (state == MediaTransportState.Stopped) stopped.Set();
                };
                Assert.True(render.Start());
                Assert.True(completed.Wait(5000));
                Assert.True(render.Stop());
                Assert.True(stopped.Wait(5000));
            }
            render.Dispose();
        }

        [Fact]
        public void BufferNode_ReadToTheEndAndSetBack_GivesTheSamplesAgain()
        {
            var ms = _program.MediaSystem;
            var reader = ms.CreateMediaReader(_program.WriteSineWav("buffer.wav", 16000, 1, 0.5, 0.5, 1000), MediaReaderType.FileReader);
            var buffer = ms.CreateMediaBufferNode();
            buffer.SetMediaSource(reader);
            long frames = 0;
            for (var sample = buffer.GetMediaSample(); sample.IsValid(); sample = buffer.GetMediaSample())
                using (sample)
                    frames += sample.Duration.SamplePosition;
            Assert.Equal(8000, frames);

            buffer.Position = new MediaTime(0, reader.Duration.SamplingPeriod);
            using (var sample = buffer.GetMediaSample())
            {
                Assert.True(sample.IsValid());
                Assert.Equal(0, sample.TimeStamp.SamplePosition);
            }
            buffer.Dispose();
        }

        [Fact]
        public void PackNode_AtTheEndOfItsSource_GivesTheShortLastBlock()
        {
            var ms = _program.MediaSystem;
            var reader = ms.CreateMediaReader(_program.WriteSineWav("pack.wav", 16000, 1, 0.5, 0.5, 1000), MediaReaderType.FileReader);
            var pack = ms.CreateAudioPackNode();
            pack.SetMediaSource(reader);
            pack.BufferSize = 3000 * (int)((IAudioFormat)reader.Streams.First().Format).BlockAlign();
            var blocks = new System.Collections.Generic.List<long>();
            for (var sample = pack.GetMediaSample(); sample.IsValid(); sample = pack.GetMediaSample())
                using (sample)
                    blocks.Add(sample.Duration.SamplePosition);
            // 8000 frames: two full blocks and the 2000 left.
            Assert.Equal(new long[] { 3000, 3000, 2000 }, blocks);
            pack.Dispose();
        }

        [Fact]
        public void CaptureStream_EndingInsideAChunk_GivesAShortLastSample()
        {
            // 16-bit mono: a chunk of 1152 frames, then 500 frames.
            var stream = new MemoryStream(new byte[(1152 + 500) * 2]);
            var format = new AudioFormat(16000, 1, "pcm.fixed.le", 16);
            var capture = ((MediaSystemBase)_program.MediaSystem).CreateMediaCapture(stream, format, new MediaTime(1652, format.SamplingPeriod));
            using (var sample = capture.GetMediaSample())
                Assert.Equal(1152, sample.Duration.SamplePosition);
            using (var sample = capture.GetMediaSample())
            {
                Assert.Equal(500, sample.Duration.SamplePosition);
                Assert.Equal(1000, sample.Buffer.DataSize);
            }
            Assert.False(capture.GetMediaSample().IsValid());
            capture.Dispose();
        }

        [Fact]
        public void PflNode_SwitchedToInOrOut_GivesTheRecordedOrThePlayedSample()
        {
            var ms = _program.MediaSystem;
            var pfl = new MediaInOutMixerPfl(_program.DebugLog, ms, new CreatingParams("pfl"));
            pfl.PlaySink.SetMediaSource(ms.CreateMediaReader(_program.WriteSineWav("pfl-play.wav", 16000, 1, 0.5, 0.5, 1000), MediaReaderType.FileReader));
            pfl.RecSink.SetMediaSource(ms.CreateMediaReader(_program.WriteSineWav("pfl-rec.wav", 16000, 1, 0.5, 0.25, 1000), MediaReaderType.FileReader));
            pfl.Start();
            foreach (var mix in new[] { MixType.In, MixType.Out })
            {
                pfl.SwitchSilent(mix);
                pfl.PlaySource.GetMediaSample().Dispose();
                pfl.RecSource.GetMediaSample().Dispose();
                using (var heard = pfl.GetMediaSample(null))
                    Assert.Equal(mix == MixType.In ? 0.25 : 0.5, MediaProgram.Floats(heard).Max(), 2);
            }
            pfl.Stop();
            pfl.Dispose();
        }
    }
}
