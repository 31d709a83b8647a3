/*
 * Decodes PCM or compressed audio with the FFMPEG codec state held in FfmpegMediaCodecBase, and
 * produces a PCM output stream. Init checks the input and target formats, records the requested
 * rate and channel count, maps the input format to a codec ID with SetFormat, and then opens the
 * codec. One sealed override fills the codec context from the input format. The other compares the
 * codec context's sample format, rate and channels with the request, and then either builds a
 * SwrContext resampler or replaces the output format with what the codec produces. Reset reopens
 * the codec with the formats stored by Init, and Flush only records a flag.
 */
using System;
using System.Runtime.ExceptionServices;
using NetHelpers;
using TORBEVIA;

#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 649
namespace TORBEVIA.Media
{
    /// <summary>
    /// DecoderAudioFfmpeg class could be used for decoding of PCM and compressed audio. 
    /// </summary>
    public partial class DecoderAudioFfmpeg : FfmpegMediaCodecBase, IMediaDecoder
    {
        /// <summary>
        /// Copied from the input stream in Init and set back to null by
        /// implCleanupStreamsAndFormats.
        /// </summary>
        private String _StreamId = null;

        // decoding input stream and format:
        private IAudioFormat _InFormat = null;
        private IMediaStream _InStream = null;
        /// <summary>
        /// Input and output sample counters; Init sets both back to zero.
        /// </summary>
        private Int64 _InSamplePos = 0;

        // output format, info and target sample info:
        private Int64 _OutSamplePos = 0;
        private IAudioFormat _OutFormat = null;
        private IMediaStream _OutStream = null;

        // If we need resampling/mixing after the first step decoding... 
        private unsafe SwrContext* _SwrContext = null;
        /// <summary>
        /// Rate the codec really decodes at. Init first sets it to the requested rate, and
        /// implCheckAndUpdateOpenedCodec then reads it from the codec context.
        /// </summary>
        private UInt32 _InSampleFreq;
        /// <summary>
        /// Requested output rate and channel count, taken from the target format in Init and used
        /// as the resampler's destination.
        /// </summary>
        private UInt32 _ReqSampleFreq;
        private UInt32 _ReqNumAudChans;
        /// <summary>
        /// Fixed in the constructor. When it is false, a format mismatch replaces _OutFormat with
        /// the codec's own format instead of creating _SwrContext.
        /// </summary>
        private Boolean _AllowSwr;

        // Is it coming or flush mode after Flush() method is called...
        private Boolean _ComeAgain;
        /// <summary>
        /// Set by Flush and cleared by Init; the constructor and Init both set _ComeAgain to true.
        /// </summary>
        private Boolean _FlushMode;


        /// <summary>
        /// The base is built with the encoder flag false, and allow_resampler is stored in
        /// _AllowSwr. mediaSys must not be null, because the base constructor creates a buffer
        /// cache from it.
        /// </summary>
        public unsafe DecoderAudioFfmpeg(TORBEVIA.Core.IDebugLog dbgLog, IMediaSystem mediaSys, Boolean allow_resampler)
            : base(false, dbgLog, mediaSys)
        {
            _StreamId = null;

            _InFormat = null;
            _InStream = null;
            _InSamplePos = 0;

            _OutSamplePos = 0;
            _OutFormat = null;
            _OutStream = null;

            _SwrContext = null;
            _InSampleFreq = 0;

            _ReqSampleFreq = 0;
            _ReqNumAudChans = 0;


            _AllowSwr = allow_resampler;

            _ComeAgain = true;
            _FlushMode = false;
        }


        #region Disposing methods

        // Private methods for disposing:
        private void implDispose() {
            implCleanupStateData();
            implCleanupStreamsAndFormats();
        }

        private void implFinalize() {
            implCleanupStateData();
            implCleanupStreamsAndFormats();
        }

        /// <summary>
        /// The attribute lets corrupted-state exceptions from native code, such as access
        /// violations, reach this method on .NET Framework. The finally blocks make the base
        /// Dispose run even when the decoder's own cleanup throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(Boolean disposing)
        {
            // Because of optimizations it it must to call this method in the case of exception!

            if (disposing) {
                try { implDispose(); } finally {
                    base.Dispose(true);
                }
            } else {
                try { implFinalize(); } finally {
                    base.Dispose(false);
                }
            }
        }

        #endregion


        // IMediaDecoder interface implementation methods:
        public virtual IMediaFormat TargetFormat { get { return _OutFormat; } }

        /// <summary>
        /// Returns the PCM output stream, or null when no codec ID matches or the codec fails to
        /// open. It throws when the input is not audio or the target is not PCM.
        /// </summary>
        public virtual IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format)
        {
            IAudioFormat in_format = null;

            // A null stream, a stream with no format, or a non-audio format all reach the
            // exception below.
            if (in_stream != null && in_stream.Format != null)
                in_format = in_stream.Format as IAudioFormat;
            if (in_format == null)
                throw new Exception("FFMPEG audio decoder: You must specify valid audio format for input stream");

            IAudioFormat out_format = null;

            if (out_stream_format != null) {
                out_format = out_stream_format as IAudioFormat;
                if (out_format == null)
                    throw new Exception("FFMPEG audio decoder: Invalid target format for decoder");
                // Compressed target encodings are rejected, because this decoder only emits PCM.
                if (AudioFormatHelper.IsPcmFormat(out_format) == false)
                   throw new Exception("FFMPEG audio decoder: Output format must have PCM encoding");
            } else {
                // With no target, output keeps the input rate and channels as 32-bit little-endian
                // float. For example, 48 kHz stereo AAC gives 48000 Hz, 2 channels,
                // "pcm.float.le", 32 bits.
                if (out_format == null)
                    out_format = new AudioFormat(AudioFormatHelper.SampleFrequency(in_format), in_format.Channels, "pcm.float.le", 32, (UInt64)0);
            }


            // Cleanup of all state data, streams and formats...
            this.implCleanupStateData();
            // Clearing first means a failed re-Init leaves no formats or stream from an earlier
            // call.
            this.implCleanupStreamsAndFormats();

            // Apply input format setup to the codec ID ...
            if (SetFormat(in_format) == false) {
                this.implCleanupStateData();
                this.implCleanupStreamsAndFormats();
                // The input format maps to no codec ID, so the decoder is left empty and the
                // caller gets null.
                return null;
            }

            _ReqSampleFreq = AudioFormatHelper.SampleFrequency(out_format);
            _ReqNumAudChans = out_format.Channels;

            // Temporary value, replaced by the codec's real rate in implCheckAndUpdateOpenedCodec.
            _InSampleFreq = _ReqSampleFreq;

            _InFormat = in_format;
            _InStream = in_stream;
            _StreamId = in_stream.StreamId;
            _InSamplePos = 0;

            _OutSamplePos = 0;

            _FlushMode = false;
            _ComeAgain = true;


            _OutFormat = out_format;

            Boolean opened = this.OpenCodec();

            // On failure the cleanup sets _OutStream to null, so null is returned. On success the
            // output stream keeps the input StreamId and the possibly updated _OutFormat.
            if (opened == true)
                _OutStream = new MediaStream(in_stream.StreamId, _OutFormat);
            else {
                this.implCleanupStateData();
                this.implCleanupStreamsAndFormats();
            }

            return _OutStream;
        }

        /// <summary>
        /// Clears the state data but keeps the codec ID and formats from Init, then reopens the
        /// codec. A failed reopen throws instead of returning false.
        /// </summary>
        public virtual void Reset() {
            this.implCleanupStateData();

            if (OpenCodec() == false)
                throw new Exception("Error with secondary codec opening");
        }

        public virtual void Flush() {
            // Only records the mode; nothing is drained here.
            _FlushMode = true;
        }

        /// <summary>
        /// Reports zero delay. The unit is the input format's sampling period, or 1/_ReqSampleFreq
        /// when no input format is set.
        /// </summary>
        public virtual MediaTime Delay {
            get {
                if (_InFormat != null)
                    return new MediaTime((Int64)0, ((IMediaFormat)_InFormat).SamplingPeriod);
                else
                    return new MediaTime((Int64)0, (UInt32)1, _ReqSampleFreq);
            }
        }

        public virtual MediaTime GetDuration(MediaTime in_duration)
        {
            // Decoding leaves the duration unchanged.
            return in_duration;
        }


        // FfmpegMediaCodecBase overriden methods
        protected sealed override unsafe Boolean implSetupCodecOptionsAndContext() {
            AVCodecContext* cc = _CodecContext;

            // Needs a context and both formats, which Init sets before OpenCodec. Without them the
            // method returns false.
            if (cc != null && _OutFormat != null && _InFormat != null) {
                cc->codec_type = AVMediaType.AVMEDIA_TYPE_AUDIO;

                // Specify audio parameters:
                _CodecContext->channels = (Int32)_InFormat.Channels;
                // Uses the default layout for the input channel count.
                _CodecContext->channel_layout = (UInt64)coderTools.av_get_default_channel_layout((UInt32)_CodecContext->channels);
                _CodecContext->request_channel_layout = (Int64)0;

                _CodecContext->sample_rate = (Int32)AudioFormatHelper.SampleFrequency(_InFormat);
                // A time base of 1/sample_rate makes one tick equal one sample, for example
                // 1/48000 at 48 kHz.
                _CodecContext->time_base.num = 1;
                cc->time_base.den = cc->sample_rate;

                _CodecContext->bits_per_coded_sample = (Int32)_OutFormat.BitsPerSample;
                // Requests the sample format that matches the target bit size and float flag.
                // Setting sample_fmt to NONE leaves the actual choice to the codec, which is
                // checked afterwards.
                _CodecContext->request_sample_fmt = coderTools.ffmpegAvSampleFormat_from_AudioSampleFormat(_OutFormat.BitsPerSample,
                                                                        AudioFormatHelper.IsPcmFloatFormat(_OutFormat));
                _CodecContext->sample_fmt = AVSampleFormat.AV_SAMPLE_FMT_NONE;
                _CodecContext->bit_rate = 0;
                _CodecContext->bit_rate_tolerance = 0;

                return true;
            } else
                return false;
        }

        protected sealed override unsafe Boolean implCheckAndUpdateOpenedCodec()
        {
            AVSampleFormat decoded_sample_fmt = (AVSampleFormat)_CodecContext->sample_fmt;

            // Bytes per decoded sample times 8; for example, a 2-byte integer format gives 16.
            UInt32 out_fmt_bits = (UInt32)(coderTools.av_get_bytes_per_sample(decoded_sample_fmt) << 3);

            // The packed form lets a planar decoded format compare equal to the interleaved format
            // that was requested.
            AVSampleFormat in_sample_fmt = coderTools.av_get_packed_sample_fmt(decoded_sample_fmt);
            AVSampleFormat out_sample_fmt = (AVSampleFormat)_CodecContext->request_sample_fmt;

            _InSampleFreq = (UInt32)_CodecContext->sample_rate;

            // Any difference in packed format, bit size, rate or channel count needs conversion.
            // For example, 48 kHz stereo decoded as planar float against a 44100 Hz float 32-bit
            // stereo request differs only in rate, so it takes this branch.
            if (in_sample_fmt != out_sample_fmt || _OutFormat.BitsPerSample != out_fmt_bits
                    || _ReqSampleFreq != _InSampleFreq || _ReqNumAudChans != (UInt32)_CodecContext->channels)
            {
                    // use software resampler for converting decoded src format to dest format 
                if (_AllowSwr == false) {
                     // Use base representation for output audio format...
                    String enc_name;
                    // Fixed or float follows the decoded sample type, while rate, channels and
                    // bits come from the codec, so the caller receives unconverted samples.
                    if (coderTools.ffmpeg_av_sample_fmt_is_intTypeAudioSample(decoded_sample_fmt))
                        enc_name = "pcm.fixed.le";
                    else
                        enc_name = "pcm.float.le";

                    _OutFormat = new AudioFormat(new Fractional(1, _InSampleFreq), (UInt32)_CodecContext->channels, enc_name, out_fmt_bits, (UInt64)0);
                }
                else {
                    // Converts from the codec's layout, packed format and rate to the default
                    // layout for the requested channel count, at the requested format and rate.
                    UInt64 in_chlayout = (UInt64)_CodecContext->channel_layout;
                    UInt64 out_chlayout = (UInt64)coderTools.av_get_default_channel_layout(_ReqNumAudChans);

                    _SwrContext = coderTools.swr_alloc_set_opts(null, (Int64)out_chlayout,
                                                                        out_sample_fmt,
                                                                        (Int32)_ReqSampleFreq,
                                                                        (Int64)in_chlayout,
                                                                        in_sample_fmt,
                                                                        (Int32)_InSampleFreq, 0, null);

                    // If the resampler cannot be allocated or initialised, all formats are cleared
                    // and false is returned.
                    if (_SwrContext == null || (coderTools.swr_init(_SwrContext) != 0) || (coderTools.swr_is_initialized(_SwrContext) == 0)) {
                        implCleanupStateData();
                        implCleanupStreamsAndFormats();
                        return false;
                    }

                     // Use base representation for output audio format...
                    String enc_name;
                    if (coderTools.ffmpeg_av_sample_fmt_is_intTypeAudioSample(out_sample_fmt))
                        enc_name = "pcm.fixed.le";
                    else
                        enc_name = "pcm.float.le";

                    // The output format now describes the resampler's result: the requested rate
                    // and channels, with bits taken from the requested sample format.
                    _OutFormat = new AudioFormat(new Fractional(1, _ReqSampleFreq), _ReqNumAudChans,
                                                                enc_name, (UInt32)(coderTools.av_get_bytes_per_sample(out_sample_fmt) << 3), (UInt64)0);
                }
            }
	
            return true;
        }


        /// <summary>
        /// Private cleanup method...
        /// </summary>
        private void implCleanup() {
            this.implCleanupStateData();
            this.implCleanupStreamsAndFormats();
        }

        /// <summary>
        /// Another private cleanup method...
        /// </summary>
        private void implCleanupStreamsAndFormats() {
            // Only drops the references; the streams and formats are not disposed here.
            _StreamId = null;

            _InFormat = null;
            _InStream = null;

            _OutFormat = null;
            _OutStream = null;
        }
    }
}

#pragma warning restore 169
#pragma warning restore 414
#pragma warning restore 649
