/*
 * Encodes PCM audio through an FFmpeg codec, resampling when the input layout differs from what
 * the codec needs. Init accepts only a PCM input stream and an audio output format, records both
 * sides' rates, channel counts and sample formats, then opens the codec and publishes an output
 * stream whose format may carry codec extradata. The two sealed overrides choose the codec sample
 * format, decide whether resampling is needed and fill in the codec context, then read back the
 * codec frame size. ProcessMediaSample pushes each input sample into a FIFO and pulls at most one
 * encoded buffer out per call. After Flush, callers keep passing invalid samples until an invalid
 * result comes back, at which point the encoder clears its state.
 */
using System;
using System.Runtime.ExceptionServices;

namespace TORBEVIA.Media
{
	public partial class EncoderAudioFfmpeg : FfmpegMediaCodecBase, IMediaEncoder, IDisposable
	{
		private string						_StreamId;
		private IAudioFormat				_InFormat;
		private IMediaStream				_InStream;
		private uint						_InpSampleFreq;
		private uint						_InpNumAudChans;
		private unsafe AVSampleFormat		_InpSampleFormat;   //requested audio data format (not the same as provided by encoder)
		private unsafe AVSampleFormat		_SwrSampleFormat;   //format used by resampler (&fifo buffer) to provide sample data to encoder
		private unsafe AVSampleFormat		_CdcSampleFormat;   //audio data format wanted by encoder (!!!! => resample if needed)
		private uint						_CdcFrameSamples;   //the number of samples expected to receive in each call of 'avcodec_encode_audio2'
		/// <summary>
		/// Bytes per sample in the codec sample format, rounded up from its bit count.
		/// </summary>
		private uint						_CdcBytesPerSample;

		private IAudioFormat				_OutFormat;
		private IMediaStream				_OutStream;
		private uint						_OutSampleFreq;
		private uint						_OutNumAudChans;
		private uint						_OutBytesPerSample;

		private bool						_AllowSwr;			//flag: enable / disable resampling
		private bool						_NeedSwr;			//true if resampling actually needed for current input audio format
		private	bool						_VarFramesAllowed;  //some codecs allow processing of variable length audio frames (PCM, MP3, etc.)
		private bool						_OutstreamIsPcm;
		/// <summary>
		/// Holds PCM in _SwrSampleFormat between input writes and encoder reads, so input chunks
		/// need not match codec frames.
		/// </summary>
		private unsafe FfmpegFifoBufferPcm*	_FifoBuf;
		private unsafe AVFrame*				_AVFrame;
		private unsafe SwrContext*			_SwrContext;
		private Int64						_InSamplePos;
		/// <summary>
		/// Output position in samples of the output sampling period; it supplies each output
		/// sample's timestamp.
		/// </summary>
		private Int64						_OutSamplePos;

		private bool						_ComeAgain;
		private bool						_FlushMode;
		
		#region IDisposable
		/// <summary>
		/// Both branches end in base.Dispose from a finally block, so the base class is disposed
		/// even if this class's cleanup throws.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					doDestroy();
				} 
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				try
				{
					doCleanup();
				} 
				finally
				{
					base.Dispose(disposing);
				}
			}
		}
		#endregion


		#region IMediaEncoder
		public virtual IMediaStream Init(IMediaStream in_stream, IMediaFormat out_stream_format)
		{
			unsafe
			{
				// A non-audio output format throws before any existing state is touched.
				var audFmt = out_stream_format as IAudioFormat;
				if (audFmt == null)
				{
					throw new Exception( "FFMPEG audio encoder: Invalid audio format for output stream");
				}

				IAudioFormat inpAudFmt = null;
				if (in_stream != null && in_stream.Format != null)
				{
					inpAudFmt = in_stream.Format as IAudioFormat;
				}

				// A null stream, a missing format or non-PCM input all skip this block and reach
				// the throw at the end.
				if (inpAudFmt != null && AudioFormatHelper.IsPcmFormat(inpAudFmt))
				{
					// Clears any previous session so Init can be called again on the same
					// instance.
					implCleanupStateData();
					implCleanupStreamsAndFormats();

					if ( !SetFormat( audFmt))
					{
						implCleanupStateData();
						implCleanupStreamsAndFormats();
						return null;
					}

					_InFormat = inpAudFmt;
					_InStream = in_stream;
					_StreamId = in_stream.StreamId;
					_InpSampleFreq = AudioFormatHelper.SampleFrequency( inpAudFmt);
					_InpNumAudChans = inpAudFmt.Channels;
					_InpSampleFormat = FfmpegAvUtilExt.av_pcm_format( _InFormat.BitsPerSample, AudioFormatHelper.IsPcmFloatFormat( _InFormat));
					// Setting these to NONE makes implSetupCodecOptionsAndContext pick the codec
					// sample format again for this session.
					_SwrSampleFormat = AVSampleFormat.AV_SAMPLE_FMT_NONE;
					_CdcSampleFormat = AVSampleFormat.AV_SAMPLE_FMT_NONE;

					_OutFormat = audFmt;
					_OutstreamIsPcm = AudioFormatHelper.IsPcmFormat(audFmt);
					_OutSampleFreq = AudioFormatHelper.SampleFrequency(_OutFormat);
					_OutNumAudChans = _OutFormat.Channels;
					// Bytes per sample is tracked only for PCM output; it stays zero for
					// compressed encodings.
					_OutBytesPerSample = _OutstreamIsPcm ? AudioFormatHelper.BytesPerSample(_OutFormat) : 0;
					if (OpenCodec())
					{
						// The output format is cloned from _OutFormat after opening, because
						// opening can replace _OutFormat with one matching the input.
						var mfmt = (AudioFormat) _OutFormat.Clone();

						var ctx = _CodecContext;
						// Extradata is attached only when the codec produced some; the pointer
						// refers to the codec context's memory and is not duplicated.
						if (ctx->extradata != null && ctx->extradata_size != 0)
						{
							var cdcSpecData = new FfmpegMediaCodecSpecificData();
							cdcSpecData.extradata		=  _CodecContext->extradata;
							cdcSpecData.extradata_size	= (UInt32) _CodecContext->extradata_size;
							mfmt.CodecSpecificData = cdcSpecData;
						}

						_OutStream = new MediaStream( in_stream.StreamId, mfmt);
					}
					else
					{
						// A failed open clears _OutStream too, so null is returned.
						implCleanupStateData();
						implCleanupStreamsAndFormats();
					}

					return _OutStream;
				}

				throw new Exception("FFMPEG audio encoder: Must specify valid PCM audio format for input stream");
			}// unsafe
		}

		/// <summary>
		/// Clears per-session state but keeps streams and formats, so the codec is reopened with
		/// the same configuration.
		/// </summary>
		public virtual void Reset()
		{
			implCleanupStateData();
			if (!OpenCodec())
				throw new Exception("Error re-opening encoder");
		}

		public virtual MediaSample ProcessMediaSample(MediaSample sample)
		{
			unsafe
			{
				// These are set only by a successful Init and cleared again when a flush
				// completes.
				if (_OutStream != null && _InStream != null &&
					_OutFormat != null && _InFormat != null && _CodecContext != null)
				{
					if (_FlushMode && sample.IsValid())
						throw new Exception("FFMPEG audio encoder: input samples not allowed in 'flush' state");

					// WRITE INPUT DATA TO FIFO
					//
					if (sample.IsValid())
					{
						var stream = sample.Stream;
						if (stream == null || stream.StreamId == null || sample.Stream.StreamId != _StreamId)
							throw new Exception("FFMPEG audio encoder: Input sample stream mismatch");

						// Duration is taken in samples and truncated to 32 bits.
						var duration	=	(UInt32) sample.Duration.SamplePosition;
						var srcBuf		=	sample.Buffer;
						if (srcBuf == null)
							throw new Exception("FFMPEG audio decoder: Input sample does not contain audio buffer");

						implResampleAndPutToFifo( srcBuf, duration);

						// The input sample is disposed here, so the caller must not use it after
						// this call.
						var disp = sample as IDisposable;
						if (disp != null)
							disp.Dispose();
					}

					// PROCESS sample retrieved from FIFO
					//
					var outSample		=	MediaSample.InvalidValue;
					// The output duration is how far the encoder call advanced _OutSamplePos; if
					// it moves from 0 to 1024, the sample gets timestamp 0 and duration 1024.
					var smpPos			=	_OutSamplePos;

					var buf = implInvokeAudioEncoder();
					if (buf != null)
					{
						outSample			=	new MediaSample( _OutStream, buf);
						outSample.Duration	=	new MediaTime( _OutSamplePos - smpPos, _OutFormat.SamplingPeriod);
						outSample.TimeStamp =	new MediaTime( smpPos, _OutFormat.SamplingPeriod);
					}

					// In flush mode, an empty result means the encoder is drained; extradata is
					// kept and all state is cleared, so later calls throw.
					if ( _FlushMode && !outSample.IsValid())
					{
						implKeepFinalExtraData();
						implCleanupStateData();
						implCleanupStreamsAndFormats();
					}

					return outSample;
				}

				throw new Exception("FFMPEG audio encoder: Init() must be called and context initialized before calling this method");
			} // unsafe
		}

		public virtual void Flush()
		{
			// Only sets the flag; draining happens in the ProcessMediaSample calls that follow.
			_FlushMode = true;
		}

		public virtual MediaTime Delay
		{
			get
			{
				if (_OutFormat != null)
                {
                    return new MediaTime(0, _InFormat.SamplingPeriod);
                }
                else
                {
                    return new MediaTime(0, 1, _OutSampleFreq);
                }
			}
		}

		public virtual MediaTime GetDuration(MediaTime in_duration)
		{
			return in_duration;
		}


		public virtual IMediaFormat TargetFormat
		{
			get
			{
				// returns the generated output stream format
				return _OutFormat;
			}
		}
		#endregion


		#region abstract method necessary for use as part of  FfmpegMediaDecoderBase
		/// <summary>
		/// Runs on each codec open; the sample format decision is made only while _CdcSampleFormat
		/// is still NONE, and the context fields are written every time.
		/// </summary>
		protected sealed override bool implSetupCodecOptionsAndContext()
		{
			unsafe
			{
				var cdc	= _Codec;
				var ctx = _CodecContext;

				if (cdc != null && ctx != null && _OutFormat != null && _InFormat != null)
				{
					// setup intermediate sample format
					if (_CdcSampleFormat == AVSampleFormat.AV_SAMPLE_FMT_NONE)
					{
						// Picks the codec sample format closest to the input format; if there is
						// none, the open fails.
						var intmSmpFmt		= FfmpegAvUtilExt.find_mux_or_frame_sample_format( cdc, _InpSampleFormat);
						_CdcSampleFormat	= intmSmpFmt;
						if (intmSmpFmt == AVSampleFormat.AV_SAMPLE_FMT_NONE)
						{
							return false;
						}

						// Float and double, packed or planar, all count as float, so the resampler
						// output keeps the codec's bit depth and float-or-integer kind.
						var fltFmt			=	intmSmpFmt == AVSampleFormat.AV_SAMPLE_FMT_FLT || intmSmpFmt == AVSampleFormat.AV_SAMPLE_FMT_FLTP ||
												intmSmpFmt == AVSampleFormat.AV_SAMPLE_FMT_DBL || intmSmpFmt == AVSampleFormat.AV_SAMPLE_FMT_DBLP;
						var bitsPerSmpl		=	intmSmpFmt.bits_per_sample();
						_SwrSampleFormat	=	FfmpegAvUtilExt.av_pcm_format(bitsPerSmpl,fltFmt);
						// Rounds up to whole bytes, for example 24 bits gives (24 + 7) >> 3 = 3.
						_CdcBytesPerSample	=	(bitsPerSmpl + 7) >> 3;   // bits to bytes

						Int32 isNeedSwrInt;
						// Any difference in channels, rate or sample format needs resampling, for
						// example 44100 Hz input with 48000 Hz output.
						if (_OutNumAudChans != _InpNumAudChans || _OutSampleFreq != _InpSampleFreq || _SwrSampleFormat != _InpSampleFormat)
							isNeedSwrInt = 1;
						else
							isNeedSwrInt = 0;
						_NeedSwr	= (0 != isNeedSwrInt);

						// if requested sound format doesn't match - create required one based on the actual input
						if (_NeedSwr && !_AllowSwr)
						{
							var outAudFmt	=	new AudioFormat( new Fractional(1, _InpSampleFreq), _InpNumAudChans, _OutFormat.Encoding, _OutFormat.BitsPerSample, _OutFormat.BitRate);
							_OutFormat		=	outAudFmt;
							_OutNumAudChans	=	_InpNumAudChans;
							_OutSampleFreq	=	_InpSampleFreq;
							_OutBytesPerSample = _OutstreamIsPcm ? AudioFormatHelper.BytesPerSample(outAudFmt) : 0;
						}
					}

					ctx->bit_rate				= (Int64) _OutFormat.BitRate;
					// The time base is one output sample, for example 1/48000 at 48000 Hz.
					ctx->time_base.num			= 1;
					ctx->time_base.den			= (Int32) _OutSampleFreq;
					ctx->ticks_per_frame		= 1;
					ctx->sample_fmt				= _CdcSampleFormat;
					ctx->sample_rate			= (Int32) _OutSampleFreq;
					ctx->channels				= (Int32) _OutNumAudChans;
					// The channel layout is the default one for the channel count.
					ctx->channel_layout			= (UInt64) FfmpegUtils.av_get_default_channel_layout(_OutNumAudChans);
					ctx->audio_service_type		= 0;
					ctx->bits_per_raw_sample	= (Int32)	_CdcSampleFormat.bits_per_sample();
					ctx->cutoff					= 0;

					// Sets a codec-specific profile; for AAC the global header flag is what makes
					// extradata appear on the context, which Init then copies into the output
					// format.
					switch (ctx->codec_id)
					{
						case AVCodecID.AV_CODEC_ID_AAC:
							ctx->profile = 0;	/*FF_PROFILE_AAC_MAIN*/
							ctx->flags |= 0x00400000;	/*CODEC_FLAG_GLOBAL_HEADER*/
							break;

						case AVCodecID.AV_CODEC_ID_AC3:
							break;

						case AVCodecID.AV_CODEC_ID_DTS:
							ctx->profile = 20;	/*FF_PROFILE_DTS*/
							break;

						default:
							ctx->profile = -99;	/*FF_PROFILE_UNKNOWN*/
							break;
					}

					return true;
				}
				else
				{
					return false;
				}
			}// unsafe
		}

		protected sealed override bool implCheckAndUpdateOpenedCodec()
		{
			unsafe
			{
				// The frame size is read only once per session; a zero frame size means the codec
				// accepts frames of any length.
				if (_CdcFrameSamples == 0)
				{
					_CdcFrameSamples = (UInt32) _CodecContext->frame_size;
					_VarFramesAllowed = (_CdcFrameSamples == 0);
				}

				return true;
			}
		}
		#endregion


		#region private methods
		private void doDestroy()
		{
			doCleanup();
		}

		/// <summary>
		/// Does nothing unless the FIFO was allocated; otherwise it clears all state and deletes
		/// the FIFO.
		/// </summary>
		private unsafe void doCleanup()
		{
			if (_FifoBuf != null)
			{
				implCleanupStateData();
				implCleanupStreamsAndFormats();

				var fifoBuf = _FifoBuf;
				if (fifoBuf != null)
				{
					FfmpegFifoBufferPcm.Delete(fifoBuf);
				}
				_FifoBuf = null;
			}
		}

		private void implCleanup()
		{
			implCleanupStateData();
			implCleanupStreamsAndFormats();
		}
		/// <summary>
		/// Returns every format and stream field to its initial value; the zeroed frame size and
		/// NONE formats make the next open recompute them.
		/// </summary>
		private void implCleanupStreamsAndFormats()
		{
			unsafe
			{
				_StreamId			= null;
				_InFormat			= null;
				_InStream			= null;
				_OutFormat			= null;
				_OutStream			= null;
				_OutSampleFreq		= 0;
				_InpSampleFreq		= 0;
				_OutNumAudChans		= 0;
				_InpNumAudChans		= 0;
				_OutBytesPerSample	= 0;
				_SwrSampleFormat	= AVSampleFormat.AV_SAMPLE_FMT_NONE;
				_CdcSampleFormat	= AVSampleFormat.AV_SAMPLE_FMT_NONE;
				_InpSampleFormat	= AVSampleFormat.AV_SAMPLE_FMT_NONE;
				_NeedSwr			= false;
				_VarFramesAllowed	= false;
				_OutstreamIsPcm		= false;
				_CdcFrameSamples	= 0;
				_CdcBytesPerSample	= 0;
			}
		}
		#endregion
	}
}
