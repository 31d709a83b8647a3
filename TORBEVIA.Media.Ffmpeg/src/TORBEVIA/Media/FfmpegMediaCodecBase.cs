/*
 * Common base for the FFMPEG decoders. It owns the native codec, codec context and options
 * pointers, the codec ID picked from an input format, codec-specific extra data, and a media
 * buffer cache made from the media system. Derived classes call SetFormat to choose the codec and
 * override the two virtual hooks for context setup and post-open checks, which return true by
 * default. Dispose releases the buffer cache and the native decoder state, then drops the log and
 * extra-data references.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.ExceptionServices;
using NetHelpers;
using TORBEVIA;


#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 649
namespace TORBEVIA.Media {
    public partial class FfmpegMediaCodecBase : IDisposable
    {
        protected TORBEVIA.Core.IDebugLog _DebugLog = null;
        protected IMediaSystem _MediaSys = null;
        protected IMediaBufferCache _mediaBufferCache = null;

        protected unsafe AVCodec* _Codec = null;
        protected unsafe AVCodecContext* _CodecContext = null;
        protected unsafe AVDictionary* _CodecOptions = null;

        /// <summary>
        /// Stays AV_CODEC_ID_NONE until SetFormat finds a codec for the format.
        /// </summary>
        protected AVCodecID _CodecId = AVCodecID.AV_CODEC_ID_NONE;
        protected Boolean _Encoder = false;

        protected Object _CodecXtra = null;

        protected unsafe FfmpegMediaCodecBase(Boolean encoder_flag, TORBEVIA.Core.IDebugLog dbgLog, IMediaSystem mediaSys)
        {
            _DebugLog = dbgLog;
            _MediaSys = mediaSys;

            _Codec = null;
            _CodecContext = null;
            _CodecOptions = null;

            _CodecId = AVCodecID.AV_CODEC_ID_NONE;
            _Encoder = encoder_flag;

            _CodecXtra = null;

            // mediaSys is dereferenced here, so a null media system throws before the object is
            // usable.
            _mediaBufferCache = _MediaSys.CreateMediaBufferCache("FfmpegMediaCodecBase");
        }


        private void implDispose() {
            implCleanup();
        }


        private void implCleanup() {
            // releasing of resources with some helper cache pools (if they exist actually):
            if (_mediaBufferCache != null) {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }

            doCleanupFfmpegMediaDecoderBase();

            _DebugLog = null;

            _CodecXtra = null;
        }


        /// <summary>
        /// Stores the format's CodecSpecificData even when no codec ID matches. A false result only
        /// means the ID is still NONE.
        /// </summary>
        protected Boolean SetFormat(IMediaFormat in_format) {
            _CodecId = coderTools.ava_Get_AV_CODEC_ID_from_MediaFormat(in_format);

            _CodecXtra = in_format.CodecSpecificData;

            return (_CodecId != AVCodecID.AV_CODEC_ID_NONE);
        }

        private unsafe void implSetupExtraToContext() {
            AVCodecContext* cc = _CodecContext;  if (cc == null) return;

            Object obj = _CodecXtra;  if (obj == null) return;

            // Extra data is copied into the context only when it is an
            // FfmpegMediaCodecSpecificData; other objects are ignored.
            FfmpegMediaCodecSpecificData data = obj as FfmpegMediaCodecSpecificData;
            if (data != null)
                data.CopyExtraDataToCodecContext(cc);
        }


        protected virtual unsafe Boolean implSetupCodecOptionsAndContext() {
            return true;
        }

        protected virtual unsafe Boolean implCheckAndUpdateOpenedCodec() {
            return true;
        }


        /// <summary>
        /// Both branches end in implCleanup, since implDispose only forwards to it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(Boolean disposing)
        {
            // Because of optimizations it it must to call this method in the case of exception!

            if (disposing)  implDispose();
            else
                implCleanup();
        }


        public void Dispose() {
             Dispose(true);
             GC.SuppressFinalize(this);
        }
    }
}

#pragma warning restore 169
#pragma warning restore 414
#pragma warning restore 649
