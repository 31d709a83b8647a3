using System;
using static FfmpegNative;

namespace TORBEVIA.Media
{
    public partial class DecoderAudioFfmpeg
    {
        private unsafe AVFrame* _Frame = null;
        private unsafe AVPacket* _Packet = null;
        private byte[] _Interleaved = new byte[0];

        /// <summary>
        /// Sends a valid sample (a packet of the input stream) to the decoder and gives the next decoded frame in the
        /// output format, or the invalid sample while the decoder wants more input. The input sample is disposed. In
        /// flush mode an invalid sample drains the decoder and the resampler, then the invalid sample ends the stream.
        /// </summary>
        public virtual unsafe MediaSample ProcessMediaSample(MediaSample sample)
        {
            if (_CodecContext == null || _OutStream == null)
                throw new Exception("FFMPEG audio decoder: Init() must be called before calling this method");
            if (_Frame == null) _Frame = av_frame_alloc();
            if (_Packet == null) _Packet = av_packet_alloc();

            if (sample.IsValid()) {
                if (sample.Stream == null || sample.Stream.StreamId != _StreamId)
                    throw new Exception("FFMPEG audio decoder: Input sample stream mismatch");
                int size = sample.Buffer.DataSize;
                if (av_new_packet(_Packet, size) < 0)
                    throw new Exception("FFMPEG audio decoder: Out of memory");
                Buffer.MemoryCopy((void*)sample.Buffer.Data, _Packet->data, size, size);
                _InSamplePos += sample.Duration.SamplePosition;
                sample.Dispose();

                // The frames of the packet before are taken before this one is sent, so the decoder does not refuse it.
                MediaSample pending = MediaSample.InvalidValue;
                int ret = avcodec_send_packet(_CodecContext, _Packet);
                if (ret == AVERROR_EAGAIN) {
                    pending = implReceiveFrame();
                    ret = avcodec_send_packet(_CodecContext, _Packet);
                }
                av_packet_unref(_Packet);
                if (pending.IsValid()) return pending;
            } else if (_FlushMode && _ComeAgain) {
                // The empty packet puts the decoder into draining; once.
                avcodec_send_packet(_CodecContext, null);
                _ComeAgain = false;
            }

            var outSample = implReceiveFrame();
            if (!outSample.IsValid() && _FlushMode && !_ComeAgain && _SwrContext != null)
                outSample = implConvert(null, 0);
            return outSample;
        }

        /// <summary>
        /// Takes a decoded frame from the decoder as an output sample, or the invalid sample if none is ready.
        /// </summary>
        private unsafe MediaSample implReceiveFrame()
        {
            while (avcodec_receive_frame(_CodecContext, _Frame) >= 0) {
                int count = _Frame->nb_samples;
                var fmt = (AVSampleFormat)_Frame->format;
                int channels = _Frame->channels;
                int bps = av_get_bytes_per_sample(fmt);
                byte* data = _Frame->extended_data[0];
                if (fmt.isPlanar() && channels > 1) {
                    // The engine's samples and the resampler's input are interleaved.
                    int bytes = count * channels * bps;
                    if (_Interleaved.Length < bytes) _Interleaved = new byte[bytes];
                    fixed (byte* dst = _Interleaved) {
                        for (int ch = 0; ch < channels; ch++) {
                            byte* src = _Frame->extended_data[ch];
                            for (int i = 0; i < count; i++)
                                Buffer.MemoryCopy(src + i * bps, dst + (i * channels + ch) * bps, bps, bps);
                        }
                        var res = implConvert(dst, count);
                        av_frame_unref(_Frame);
                        if (res.IsValid()) return res;
                    }
                    continue;
                }
                var outSample = implConvert(data, count);
                av_frame_unref(_Frame);
                if (outSample.IsValid()) return outSample;
            }
            return MediaSample.InvalidValue;
        }

        /// <summary>
        /// Interleaved decoded samples as an output sample: through the resampler if there is one (null input drains
        /// it), else copied as they are.
        /// </summary>
        private unsafe MediaSample implConvert(byte* data, int count)
        {
            var outFormat = (IAudioFormat)_OutFormat;
            int outBlock = (int)AudioFormatHelper.BlockAlign(outFormat);
            int outMax = _SwrContext != null ? swr_get_out_samples(_SwrContext, count) : count;
            if (outMax <= 0) return MediaSample.InvalidValue;

            var outSample = new MediaSample(_OutStream, (uint)(outMax * outBlock), _DebugLog, _mediaBufferCache);
            byte* outData = (byte*)outSample.Buffer.Data;
            int outCount = outMax;
            if (_SwrContext != null)
                outCount = swr_convert(_SwrContext, &outData, outMax, data == null ? null : &data, count);
            else
                Buffer.MemoryCopy(data, outData, outMax * outBlock, outMax * outBlock);
            if (outCount <= 0) {
                outSample.Dispose();
                return MediaSample.InvalidValue;
            }
            outSample.Buffer.DataSize = outCount * outBlock;
            outSample.TimeStamp = new MediaTime(_OutSamplePos, outFormat.SamplingPeriod);
            outSample.Duration = new MediaTime(outCount, outFormat.SamplingPeriod);
            _OutSamplePos += outCount;
            return outSample;
        }

        /// <summary>
        /// Releases the codec, the resampler, the frame and packet, and clears the positions and the flush state.
        /// </summary>
        private unsafe void implCleanupStateData()
        {
            doCleanupFfmpegMediaDecoderBase();
            if (_SwrContext != null) {
                SwrContext* swr = _SwrContext;
                swr_free(&swr);
                _SwrContext = null;
            }
            if (_Frame != null) {
                AVFrame* frame = _Frame;
                av_frame_free(&frame);
                _Frame = null;
            }
            if (_Packet != null) {
                AVPacket* pkt = _Packet;
                av_packet_free(&pkt);
                _Packet = null;
            }
            _InSamplePos = 0;
            _OutSamplePos = 0;
            _FlushMode = false;
            _ComeAgain = true;
        }
    }
}
