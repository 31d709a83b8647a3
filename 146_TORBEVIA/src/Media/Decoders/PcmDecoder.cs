using TORBEVIA.Core;
using TORBEVIA.Media.Encoders;

namespace TORBEVIA.Media.Decoders
{
    class PcmDecoder : MediaEncoderBase, IMediaDecoder
    {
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
    }
}
