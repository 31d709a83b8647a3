/*
 * Converts 16-bit fixed-point PCM samples back to 32-bit floats, using FloatToInt16Encoder's
 * output and input formats as its own input and output.
 */
using TORBEVIA.Core;
using TORBEVIA.Media.Encoders;

namespace TORBEVIA.Media.Decoders
{
    class PcmDecoder : MediaEncoderBase, IMediaDecoder
    {
        /// <summary>
        /// The scale is 1/32767, so 32767 maps to exactly 1.0 and -32768 to slightly below -1.0.
        /// </summary>
        private const float COEFF = 1 / (float)0x7fff;
        
        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="meSys"></param>
        /// <param name="debugLog"></param>
        public PcmDecoder(IMediaSystem meSys, IDebugLog debugLog)
            : base(meSys, debugLog, FloatToInt16Encoder.OutputFormat, FloatToInt16Encoder.InputFormat)
        {
            
        }

        /// <summary> 16-bit samples to 32-bit float ones. </summary>
        protected override unsafe void ProcessMediaSample(MediaSample srcSample, ref MediaSample dstSample)
        {
            var src = (short*)srcSample.Buffer.Data;
            var dst = (float*)dstSample.Buffer.Data;
            // Integer division drops any odd trailing byte; 6 source bytes give 3 samples.
            int count = srcSample.Buffer.DataSize / sizeof(short);
            for (int i = 0; i < count; i++)
                dst[i] = src[i] * COEFF;
            // The output size is twice the number of source bytes used, so 3 samples become 12
            // bytes.
            dstSample.Buffer.DataSize = count * sizeof(float);
        }
    }
}
