using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using TORBEVIA.Media;
using Xunit;

namespace MediaStream.Tests
{
    /// <summary> 159's FFmpeg reader, decoder, encoder and writer in the service process's media system, as the jobs ask for them. </summary>
    [Collection("StreamService")]
    public class FfmpegReaderTests
    {
        private readonly StreamServiceProcess _process;

        public FfmpegReaderTests(StreamServiceProcess process)
        {
            _process = process;
        }

        private IAudioFormat Float
        {
            get { return new AudioFormat(StreamServiceProcess.Rate, 2, "pcm.float.le", 32); }
        }

        [Fact]
        public void Reader_GivesTheFilesLength_AndASeekStartsAtTheSampleAskedFor()
        {
            var path = _process.WriteWav("seek.wav", 1, 0.25, 0.75);
            using (var reader = _process.MediaSystem.CreateMediaReaderWithDecoder(path, MediaReaderType.FFMpeg, Float))
            {
                Assert.Equal(1.0, reader.Duration.Seconds, 6);
                reader.Position = new MediaTime(StreamServiceProcess.Rate / 2, 1, StreamServiceProcess.Rate);
                var sample = reader.GetMediaSample();
                var first = new float[2];
                Marshal.Copy(sample.Buffer.Data, first, 0, 2);
                var start = sample.TimeStamp;
                sample.Dispose();
                Assert.Equal(0.5, start.Seconds, 6);
                Assert.Equal(new[] { 0.75, 0.75 }, new[] { Math.Round(Math.Abs(first[0]), 3), Math.Round(Math.Abs(first[1]), 3) });
            }
        }

        [Fact]
        public void Reader_RefusesAFileThatHoldsNoAudio()
        {
            var path = Path.Combine(_process.Files, "notes.mp3");
            File.WriteAllText(path, "not a sound");
            Assert.Null(_process.MediaSystem.CreateMediaReader(path, MediaReaderType.FFMpeg));
            Assert.Null(_process.MediaSystem.CreateMediaReaderWithDecoder(path, MediaReaderType.FFMpeg, Float));
        }

        [Fact]
        public void EncodeToFormat_WritesAnMp3_AndFromItAWavOfTheSameLength()
        {
            var ms = _process.MediaSystem;
            var mp3 = Path.Combine(_process.Files, "encoded.mp3");
            var wav = Path.Combine(_process.Files, "decoded.wav");
            ms.EncodeToFormat(_process.WriteWav("source.wav", 1, 0.5, 0.5), mp3, new AudioFormat(StreamServiceProcess.Rate, 2, "mp3", 16, 64000), CancellationToken.None);
            ms.EncodeToFormat(mp3, wav, new AudioFormat(StreamServiceProcess.Rate, 2, "pcm.fixed.le", 16), CancellationToken.None);

            MediaTime mp3Length, wavLength;
            using (var reader = ms.CreateMediaReader(mp3, MediaReaderType.FFMpeg))
                mp3Length = reader.Duration;
            using (var reader = ms.CreateMediaReader(wav, MediaReaderType.FFMpeg))
                wavLength = reader.Duration;
            // The MP3 holds the coder's delay and its last frame's padding too.
            Assert.InRange(mp3Length.Seconds, 1.0, 1.1);
            Assert.Equal(mp3Length.Seconds, wavLength.Seconds, 3);
        }

        /// <summary> FFmpeg's FLAC encoder knows the length (and MD5) of its STREAMINFO header only at the end of the stream. </summary>
        [Fact]
        public void EncodeToFormat_WritesAFlacThatReadsBackWithItsLength()
        {
            var ms = _process.MediaSystem;
            var flac = Path.Combine(_process.Files, "encoded.flac");
            ms.EncodeToFormat(_process.WriteWav("flac-source.wav", 0.5, 0.5, 0.5), flac, new AudioFormat(StreamServiceProcess.Rate, 2, "flac", 16), CancellationToken.None);

            using (var reader = ms.CreateMediaReader(flac, MediaReaderType.FFMpeg))
                Assert.Equal(0.5, reader.Duration.Seconds, 3);
        }

        /// <summary>
        /// The cache of a file's signalogram (as 102's view asks for one): a source of it that starts while it loads reads
        /// it to the end however the loading's end falls, so the signalogram's calculation ends every time.
        /// </summary>
        [Fact]
        public void SignalogramCache_ASourceStartedWhileItLoads_ReadsItToTheEnd()
        {
            var ms = _process.MediaSystem;
            var path = _process.WriteWav("signalogram.wav", 0.05, 0.25, 0.75);
            for (int i = 0; i < 50; i++)
                using (var node = new AudioSigCacheNode(ms, _process.DebugLog, _process.Files))
                {
                    node.SetMediaSource(ms.CreateMediaReaderWithDecoder(path, MediaReaderType.FFMpeg, Float));
                    var sources = new List<IMediaSource>();
                    do
                        sources.Add(node.CreateSource());
                    while (!node.CacheFilled);
                    foreach (var source in sources)
                    {
                        var read = Task.Run(() =>
                        {
                            MediaSample sample;
                            while ((sample = source.GetMediaSample(null)).IsValid())
                                sample.Dispose();
                        });
                        Assert.True(read.Wait(5000), "a source of try " + i + " waits for ever");
                    }
                }
        }
    }
}
