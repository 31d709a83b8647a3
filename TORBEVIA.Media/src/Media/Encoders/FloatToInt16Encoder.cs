/*
 * Converts 32-bit little-endian float audio samples to 16-bit little-endian fixed-point ones. The
 * base class checks the stream formats and obtains an output buffer half the input size, and this
 * class only fills it.
 */
using TORBEVIA.Core;

namespace TORBEVIA.Media.Encoders
{
    class FloatToInt16Encoder : MediaEncoderBase, IMediaEncoder
    {

        public static readonly ShortFormat InputFormat = new ShortFormat("pcm.float.le", 32);
        public static readonly ShortFormat OutputFormat = new ShortFormat("pcm.fixed.le", 16);

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="meSys"></param>
        /// <param name="debugLog"></param>
        public FloatToInt16Encoder(IMediaSystem meSys, IDebugLog debugLog)
            : base(meSys, debugLog, InputFormat, OutputFormat)
        {
            
        }

        /// <summary> 32-bit float samples to 16-bit ones, clipped to full scale. </summary>
        protected override unsafe void ProcessMediaSample(MediaSample srcSample, ref MediaSample dstSample)
        {
            var src = (float*)srcSample.Buffer.Data;
            var dst = (short*)dstSample.Buffer.Data;
            int count = srcSample.Buffer.DataSize / sizeof(float);
            for (int i = 0; i < count; i++)
            {
                var v = src[i];
                // Values at or beyond ±1.0 clip to ±32767, so -32768 is never produced. Inside
                // that range the product truncates toward zero, e.g. 0.5 gives 16383.5 and becomes
                // 16383.
                dst[i] = v >= 1.0f ? short.MaxValue : v <= -1.0f ? (short)-short.MaxValue : (short)(v * 0x7fff);
            }
            // The output length comes from the sample count, e.g. 1024 floats give 2048 bytes.
            dstSample.Buffer.DataSize = count * sizeof(short);
        }
    }
   
}
