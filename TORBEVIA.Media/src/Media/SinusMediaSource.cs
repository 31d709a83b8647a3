/*
 * Supplies audio as 32-bit little-endian float PCM samples on one stream. The constructor builds
 * the format and derives the frames per buffer and the buffer's byte size. SetSinusParams turns
 * the tone frequency into a phase step per frame under _sync, and GetMediaSample wraps each
 * generated buffer in a sample.
 */
namespace TORBEVIA.Media
{
    using TORBEVIA.Core;
    using System.Collections.Generic;

    public partial class SinusMediaSource : IMediaSource
    {
        private const double TAU = 6.2831853071795862;
        private readonly AudioFormat _format;
        private readonly IMediaStream _stream;
        private readonly IMediaBufferCache _mediaBufferCache;
        private readonly IDebugLog _dbgLog;

        private int currentSampleIndex;
        private readonly int _samplesPerMillisecond;
        private int _buffSize;
        private double _sinusAmplitude;
        private double _sinusFrequency;
        private double _sinusTheta;

        public string Name { get; private set; }

        public IEnumerable<IMediaStream> Streams { get; private set; }

        private readonly object _sync = new object();

        public SinusMediaSource(IDebugLog log, uint freq, uint channels, float sinus_ampl, uint sinus_freq, ICreatingParams prms = null)
        {
            _format = new AudioFormat(freq, channels, "pcm.float.le", 32, 0UL);
            _stream = new MediaStream("1", _format);
            Streams = new IMediaStream[] { _stream };
            _mediaBufferCache = new MediaBufferCache(log, GetType().Name);
            _dbgLog = log;

            // Den / 50 frames; for example, a Den of 48000 gives 960.
            _samplesPerMillisecond = (int)_format.SamplingPeriod.Den / 50;
            // Byte size of one such run: BlockAlign times the frame count.
            _buffSize = (int)AudioFormatHelper.BlockAlign(_format) * _samplesPerMillisecond;

            SetSinusParams(sinus_ampl, sinus_freq);
        }

        public void SetSinusParams(float sinus_ampl, uint sinus_freq)
        {
            lock (_sync)
            {
                _sinusFrequency = sinus_freq;
                _sinusAmplitude = sinus_ampl;
                // Phase step per frame is frequency × 2π / Den; for example, a frequency of 1000
                // with a Den of 48000 gives about 0.131 radians.
                _sinusTheta = (_sinusFrequency * TAU) / _format.SamplingPeriod.Den;
            }
        }

        #region Implementation of IMediaSource

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            // The index runs from 0 up to _samplesPerMillisecond - 1 and then wraps back to 0.
            if (currentSampleIndex == _samplesPerMillisecond)
                currentSampleIndex = 0;

            var b = GetNextSinusBuffer(currentSampleIndex++);
            var mediaSample = new MediaSample(_stream, b);
            return mediaSample;
        }

        public IMediaSeek GetSeeker()
        {
            // No seeking is offered, so callers get null.
            return null;
        }

        #endregion

        public void Dispose()
        {
            // Only the buffer cache is released.
            if (_mediaBufferCache != null)
                _mediaBufferCache.Dispose();
        }
    }

}
