using TORBEVIA.Core;

namespace TORBEVIA.Media.Encoders
{
    class FloatToInt16Encoder : MediaEncoderBase, IMediaEncoder
    {

        /// <summary>
        /// These two formats also serve PcmDecoder in reverse order, so changing them changes both
        /// directions.
        /// </summary>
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

       
    }
   
}
