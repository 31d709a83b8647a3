using System;
using System.Runtime.InteropServices;
using TORBEVIA.Core;
using static FfmpegNative;

namespace TORBEVIA.Media
{
	public partial class EncoderAudioFfmpeg
	{
		private unsafe AVPacket*	_Packet;
		private bool				_FifoReady;
		private long				_FramePos;		// pts of the next frame sent, in samples of the output rate

		public unsafe EncoderAudioFfmpeg(IDebugLog dbgLog, IMediaSystem mediaSystem, bool allowResampler) : base(true, dbgLog, mediaSystem)
		{
			_AllowSwr		= allowResampler;
			_FifoBuf		= FfmpegFifoBufferPcm.Create();
			_AVFrame		= null;
			_SwrContext		= null;
			_Packet			= null;
			implCleanupStreamsAndFormats();
			_ComeAgain		= true;
			_FlushMode		= false;
		}

		/// <summary>
		/// Puts the input samples into the FIFO in the codec's sample format, rate and channels, through the
		/// resampler where the input differs.
		/// </summary>
		private unsafe void implResampleAndPutToFifo(IMediaBuffer srcBuf, UInt32 duration)
		{
			if (!_FifoReady)
			{
				if (!_FifoBuf->Setup(_CdcSampleFormat, (int)_OutNumAudChans))
					throw new Exception("FFMPEG audio encoder: FIFO buffer allocation failure");
				_FifoReady = true;
			}
			int count = srcBuf.DataSize / (int)AudioFormatHelper.BlockAlign(_InFormat);
			byte* src = (byte*)srcBuf.Data;
			_InSamplePos += count;
			if (_InpSampleFormat == _CdcSampleFormat && _InpSampleFreq == _OutSampleFreq && _InpNumAudChans == _OutNumAudChans)
			{
				if (!_FifoBuf->Write(&src, count))
					throw new Exception("FFMPEG audio encoder: FIFO buffer write failure");
				return;
			}
			if (_SwrContext == null)
			{
				_SwrContext = swr_alloc_set_opts(null, (long)DefaultChannelLayout(_OutNumAudChans), _CdcSampleFormat, (int)_OutSampleFreq,
											(long)DefaultChannelLayout(_InpNumAudChans), _InpSampleFormat, (int)_InpSampleFreq, 0, null);
				if (_SwrContext == null || swr_init(_SwrContext) != 0)
					throw new Exception("FFMPEG audio encoder: resampler creation failure");
			}
			implConvertToFifo(src == null ? null : &src, count);
		}

		/// <summary> Converts input samples through the resampler into the FIFO; no input drains the resampler. </summary>
		private unsafe void implConvertToFifo(byte** src, int count)
		{
			int outMax = swr_get_out_samples(_SwrContext, count);
			if (outMax <= 0)
				return;
			var frame = implFrame(outMax);
			int n = swr_convert(_SwrContext, frame->extended_data, outMax, src, count);
			if (n > 0 && !_FifoBuf->Write(frame->extended_data, n))
				throw new Exception("FFMPEG audio encoder: FIFO buffer write failure");
			av_frame_unref(frame);
		}

		/// <summary> The work frame with room for the given samples in the codec's format. </summary>
		private unsafe AVFrame* implFrame(int samples)
		{
			if (_AVFrame == null)
				_AVFrame = av_frame_alloc();
			var frame = _AVFrame;
			frame->nb_samples		= samples;
			frame->format			= (int)_CdcSampleFormat;
			frame->channels			= (int)_OutNumAudChans;
			frame->channel_layout	= DefaultChannelLayout(_OutNumAudChans);
			frame->sample_rate		= (int)_OutSampleFreq;
			if (av_frame_get_buffer(frame, 0) < 0)
				throw new Exception("FFMPEG audio encoder: frame allocation failure");
			return frame;
		}

		/// <summary>
		/// Gives the next encoded packet as a buffer, feeding the codec frames from the FIFO while it wants them;
		/// null when there is not enough input yet, or, in flush mode, when the codec is drained. Advances the output
		/// position by the samples the packet holds.
		/// </summary>
		private unsafe IMediaBuffer implInvokeAudioEncoder()
		{
			if (_Packet == null)
				_Packet = av_packet_alloc();
			while (true)
			{
				int ret = avcodec_receive_packet(_CodecContext, _Packet);
				if (ret >= 0)
				{
					var buf = _mediaBufferCache.ObtainMediaBuffer(_Packet->size);
					buf.CopyFrom((IntPtr)_Packet->data, _Packet->size);
					buf.DataSize = _Packet->size;
					_OutSamplePos += _Packet->duration > 0 ? _Packet->duration : Math.Max(1, _CdcFrameSamples);
					av_packet_unref(_Packet);
					return buf;
				}
				if (ret != AVERROR_EAGAIN || !_ComeAgain)
					return null;

				if (_FlushMode && _SwrContext != null)
					implConvertToFifo(null, 0);
				int available = _FifoBuf->Size;
				int frameSamples = _VarFramesAllowed ? available : (int)_CdcFrameSamples;
				if (available > 0 && (available >= frameSamples || _FlushMode))
				{
					// The last frame may be short: FFmpeg pads it where the codec needs whole frames.
					var frame = implFrame(Math.Min(available, frameSamples));
					frame->nb_samples = _FifoBuf->Read(frame->extended_data, frame->nb_samples);
					frame->pts = _FramePos;
					_FramePos += frame->nb_samples;
					ret = avcodec_send_frame(_CodecContext, frame);
					av_frame_unref(frame);
					if (ret < 0)
						return null;
				}
				else if (_FlushMode)
				{
					// No frame puts the codec into draining, once; its packets follow until the end.
					avcodec_send_frame(_CodecContext, null);
					_ComeAgain = false;
				}
				else
					return null;
			}
		}

		/// <summary> Keeps the codec's extra data as it stands at the end of the stream with the output format's codec data. </summary>
		private unsafe void implKeepFinalExtraData()
		{
			var xtra = _OutStream.Format.CodecSpecificData as FfmpegMediaCodecSpecificData;
			if (xtra == null || _CodecContext->extradata == null)
				return;
			xtra.final_extradata = new byte[_CodecContext->extradata_size];
			Marshal.Copy((IntPtr)_CodecContext->extradata, xtra.final_extradata, 0, xtra.final_extradata.Length);
		}

		/// <summary>
		/// Releases the codec, the resampler, the frame and the packet, empties the FIFO, and clears the positions
		/// and the flush state.
		/// </summary>
		private unsafe void implCleanupStateData()
		{
			doCleanupFfmpegMediaDecoderBase();
			if (_SwrContext != null)
			{
				var swr = _SwrContext;
				swr_free(&swr);
				_SwrContext = null;
			}
			if (_AVFrame != null)
			{
				var frame = _AVFrame;
				av_frame_free(&frame);
				_AVFrame = null;
			}
			if (_Packet != null)
			{
				var pkt = _Packet;
				av_packet_free(&pkt);
				_Packet = null;
			}
			if (_FifoBuf != null)
				_FifoBuf->Clear();
			_FifoReady		= false;
			_InSamplePos	= 0;
			_OutSamplePos	= 0;
			_FramePos		= 0;
			_FlushMode		= false;
			_ComeAgain		= true;
		}
	}
}
