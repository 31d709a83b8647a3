using System;

namespace TORBEVIA.Media
{
    public partial class SinusMediaSource
    {
        /// <summary> The index-th buffer of the tone: _samplesPerMillisecond frames with the same value on every
        /// channel, continuing the phase of the buffer before it. </summary>
        private unsafe IMediaBuffer GetNextSinusBuffer(int index)
        {
            var buffer = _mediaBufferCache.ObtainMediaBuffer(_buffSize);
            var channels = (int)_format.Channels;
            lock (_sync)
            {
                var p = (float*)buffer.Data;
                long first = (long)index * _samplesPerMillisecond;
                for (int i = 0; i < _samplesPerMillisecond; i++)
                {
                    var v = (float)(_sinusAmplitude * Math.Sin(_sinusTheta * (first + i)));
                    for (int c = 0; c < channels; c++)
                        *p++ = v;
                }
            }
            return buffer;
        }
    }
}
