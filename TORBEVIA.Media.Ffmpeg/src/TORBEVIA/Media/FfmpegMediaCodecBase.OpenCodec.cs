using System;
using static FfmpegNative;

namespace TORBEVIA.Media {
    public partial class FfmpegMediaCodecSpecificData
    {
        /// <summary>
        /// The encoder's extra data as it stood at the end of its stream (FLAC's STREAMINFO then holds the length and MD5),
        /// kept here because extradata goes with the encoder's context; null until then.
        /// </summary>
        public byte[] final_extradata;

        /// <summary>
        /// Copies the extra data into the context as FFmpeg wants it: its own memory, zero-padded.
        /// </summary>
        public unsafe void CopyExtraDataToCodecContext(AVCodecContext* cc) {
            av_freep(&cc->extradata);
            cc->extradata_size = 0;
            if (extradata == null || extradata_size == 0) return;

            cc->extradata = (byte*)av_mallocz(extradata_size + AV_INPUT_BUFFER_PADDING_SIZE);
            if (cc->extradata == null) return;
            Buffer.MemoryCopy(extradata, cc->extradata, extradata_size, extradata_size);
            cc->extradata_size = (Int32)extradata_size;
        }
    }

    public partial class FfmpegMediaCodecBase
    {
        /// <summary>
        /// Opens the codec of the format set by SetFormat (decoder or encoder) on a new context, through the derived
        /// codec's setup and check. Any context opened before is released first; on failure none is left.
        /// </summary>
        protected unsafe Boolean OpenCodec() {
            doCleanupFfmpegMediaDecoderBase();
            if (_CodecId == AVCodecID.AV_CODEC_ID_NONE) return false;

            _Codec = _Encoder ? avcodec_find_encoder(_CodecId) : avcodec_find_decoder(_CodecId);
            if (_Codec == null) return false;

            _CodecContext = avcodec_alloc_context3(_Codec);
            if (_CodecContext == null) return false;

            implSetupExtraToContext();

            Boolean opened = implSetupCodecOptionsAndContext();
            if (opened) {
                AVDictionary* opts = _CodecOptions;
                opened = avcodec_open2(_CodecContext, _Codec, &opts) >= 0;
                _CodecOptions = opts;
            }
            // The check may itself have released the context (a failed resampler).
            opened = opened && implCheckAndUpdateOpenedCodec() && _CodecContext != null;

            if (!opened) doCleanupFfmpegMediaDecoderBase();
            return opened;
        }

        /// <summary>
        /// Releases the codec context and its options; each is nulled, so a second call does nothing.
        /// </summary>
        protected unsafe void doCleanupFfmpegMediaDecoderBase() {
            if (_CodecContext != null) {
                AVCodecContext* cc = _CodecContext;
                avcodec_free_context(&cc);
                _CodecContext = null;
            }
            if (_CodecOptions != null) {
                AVDictionary* opts = _CodecOptions;
                av_dict_free(&opts);
                _CodecOptions = null;
            }
            _Codec = null;
        }
    }
}
