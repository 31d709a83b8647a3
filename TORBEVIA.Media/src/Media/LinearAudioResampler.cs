using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary>
    /// The media system's own audio resampler: changes the sample rate of 32-bit float audio by linear
    /// interpolation between neighbouring frames.
    /// </summary>
    [Export(typeof(IAudioResamplerFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class LinearAudioResamplerFactory : IAudioResamplerFactory
    {
        private readonly IAudioResamplerInfo[] _resamplers = { new AudioResamplerInfo("AudioResamplerLinear", "Linear audio resampler", "Resamples float audio by linear interpolation") };
        private IMediaSystem _mediaSystem;

        public void SetMediaSystem(IMediaSystem media_system)
        {
            _mediaSystem = media_system;
        }

        public IEnumerable<IAudioResamplerInfo> GetItemsInfo()
        {
            return _resamplers;
        }

        IEnumerable IFactoryBase.GetItemsInfo()
        {
            return GetItemsInfo();
        }

        public IAudioResampler CreateItem(IAudioResamplerInfo info, ICreatingParams prms)
        {
            return new LinearAudioResampler(_mediaSystem);
        }

        private class AudioResamplerInfo : BaseInfo, IAudioResamplerInfo
        {
            public AudioResamplerInfo(string id, string name, string description) : base(id, name, description) { }
        }
    }

    internal class LinearAudioResampler : IAudioResampler
    {
        private readonly IMediaBufferCache _mediaBufferCache;
        private IMediaStream _inStream;
        private IMediaStream _outStream;
        private int _channels;
        private uint _inRate;
        private float[] _last;      // the last input frame, which the next frames are interpolated from
        private double _phase;      // where the next output frame lies, in input frames after _last
        private long _outPosition;

        public LinearAudioResampler(IMediaSystem media_system)
        {
            _mediaBufferCache = media_system.CreateMediaBufferCache(GetType().Name);
        }

        /// <summary> The output rate; 0 keeps the input rate. </summary>
        public int SampleRate { get; set; }

        public IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format)
        {
            var inFormat = in_stream == null ? null : in_stream.Format as IAudioFormat;
            if (inFormat == null || !inFormat.IsPcmFloatFormat() || inFormat.BitsPerSample != 32)
                return null;
            var outFormat = out_stream_format as IAudioFormat;
            if (SampleRate == 0)
                SampleRate = (int)(outFormat != null ? outFormat.SampleFrequency() : inFormat.SampleFrequency());
            _inStream = in_stream;
            _channels = (int)inFormat.Channels;
            _inRate = inFormat.SampleFrequency();
            _outStream = new MediaStream(string.Format("{0}.{1}", in_stream.StreamId, GetType().Name),
                new AudioFormat((uint)SampleRate, inFormat.Channels, "pcm.float.le", 32));
            Reset();
            return _outStream;
        }

        public void Reset()
        {
            _last = null;
            _phase = 0;
            _outPosition = 0;
        }

        public MediaSample ProcessMediaSample(MediaSample sample)
        {
            if (!sample.IsValid() || !Equals(sample.Stream, _inStream))
                return sample.IsValid() ? sample : MediaSample.InvalidValue;
            var input = new float[sample.Buffer.DataSize / sizeof(float)];
            System.Runtime.InteropServices.Marshal.Copy(sample.Buffer.Data, input, 0, input.Length);
            sample.Dispose();
            int frames = input.Length / _channels;
            if (frames == 0)
                return MediaSample.InvalidValue;

            var step = (double)_inRate / SampleRate;
            var output = new List<float>((int)(frames / step) + _channels);
            // Frame -1 is the last frame of the previous sample (or the first one, at the start).
            Func<int, int, float> at = (f, c) => f < 0 ? (_last != null ? _last[c] : input[c]) : input[f * _channels + c];
            var position = _last == null ? 0.0 : _phase - 1;
            while (position <= frames - 1)
            {
                var f = (int)Math.Floor(position);
                var k = (float)(position - f);
                for (int c = 0; c < _channels; c++)
                    output.Add(f + 1 > frames - 1 ? at(f, c) : at(f, c) + (at(f + 1, c) - at(f, c)) * k);
                position += step;
            }
            _phase = position - (frames - 1);
            _last = new float[_channels];
            Array.Copy(input, (frames - 1) * _channels, _last, 0, _channels);

            var count = output.Count / _channels;
            if (count == 0)
                return MediaSample.InvalidValue;
            var period = ((IAudioFormat)_outStream.Format).SamplingPeriod;
            var result = new MediaSample(_outStream, _mediaBufferCache.ObtainMediaBuffer(output.Count * sizeof(float)),
                new MediaTime(_outPosition, period), new MediaTime(count, period));
            System.Runtime.InteropServices.Marshal.Copy(output.ToArray(), 0, result.Buffer.Data, output.Count);
            _outPosition += count;
            return result;
        }

        public void Flush()
        {
        }

        public MediaTime Delay
        {
            get { return new MediaTime(0, _outStream != null ? _outStream.Format.SamplingPeriod : Fractional.One100nsUnitDur); }
        }

        public MediaTime GetDuration(MediaTime in_duration)
        {
            var duration = new MediaTime(0, new Fractional(1, (uint)SampleRate));
            duration.SetNearest(in_duration);
            return duration;
        }

        public void Dispose()
        {
            _mediaBufferCache.Dispose();
        }
    }
}
