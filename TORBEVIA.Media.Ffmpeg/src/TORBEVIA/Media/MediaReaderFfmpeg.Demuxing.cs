using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Runtime.InteropServices;
using static FfmpegNative;

namespace TORBEVIA.Media
{
//=====————————————————————————————————————————————————————————————————————————
public unsafe partial class AudioResamplerFFMPEG
{
///<summary>Resample a media sample; an invalid sample after Flush() drains the resampler</summary>
	public virtual MediaSample ProcessMediaSample(MediaSample sample)
	{
		if (_OutStream == null)
			throw new Exception("FFMPEG audio resampler: Init() must be called before calling this method");
		if (_Bypass)
			return sample.IsValid() ? new MediaSample(_OutStream, sample.Buffer, sample.TimeStamp, sample.Duration) : sample;
		int inCount = 0;
		byte* inData = null;
		if (sample.IsValid())
		{
			inCount = sample.Buffer.DataSize / (int)AudioFormatHelper.BlockAlign(_InFormat);
			inData = (byte*)sample.Buffer.Data;
		}
		else if (!_Flush)
			return MediaSample.InvalidValue;
		int outMax = swr_get_out_samples(_FfmpegResamplerContext, inCount);
		int outBlock = (int)AudioFormatHelper.BlockAlign(_OutFormat);
		var outSample = MediaSample.InvalidValue;
		int outCount = 0;
		if (outMax > 0)
		{
			outSample = new MediaSample(_OutStream, (uint)(outMax * outBlock), _DebugLog, _mediaBufferCache);
			byte* outData = (byte*)outSample.Buffer.Data;
			outCount = swr_convert(_FfmpegResamplerContext, &outData, outMax, inData == null ? null : &inData, inCount);
		}
		if (sample.IsValid())
			sample.Dispose();
		_InSamplePos += inCount;
		if (outCount <= 0)
		{
			outSample.Dispose();
			return MediaSample.InvalidValue;
		}
		outSample.Buffer.DataSize = outCount * outBlock;
		outSample.TimeStamp = new MediaTime(_OutSamplePos, _OutFormat.SamplingPeriod);
		outSample.Duration = new MediaTime(outCount, _OutFormat.SamplingPeriod);
		_OutSamplePos += outCount;
		return outSample;
	}

///<summary>Free the FFMPEG resampler context</summary>
	private void doCloseFfmpegResamplerContext()
	{
		if (_FfmpegResamplerContext != null)
		{
			var ctx = _FfmpegResamplerContext;
			swr_free(&ctx);
			_FfmpegResamplerContext = null;
		}
	}
}
//=====————————————————————————————————————————————————————————————————————————
public unsafe partial class MediaReaderFfmpeg
{
///<summary>Open the resource url: the file through custom I/O, its best audio stream as the one output stream</summary>
	private bool doOpenFfmpeg()
	{
		Stream file;
		try
		{
			file = new FileStream(_ResourceUrl, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
		}
		catch (Exception)
		{
			return false;
		}
		_MyFileReader = FfmpegIOStubs.Create(file, true);
		const int ioBufSize = 64 * 1024;
		var ioBuffer = (byte*)av_malloc(ioBufSize);
		_MyAvioContext = ioBuffer == null ? null
			: avio_alloc_context(ioBuffer, ioBufSize, 0, _MyFileReader, _MyFileReader->read_packet, IntPtr.Zero, _MyFileReader->seek);
		if (_MyAvioContext == null)
		{
			av_free(ioBuffer);
			doCloseFfmpeg();
			return false;
		}
		var ctx = avformat_alloc_context();
		ctx->pb = _MyAvioContext;
		ctx->flags |= AVFMT_FLAG_CUSTOM_IO;
		// On failure avformat_open_input frees the context itself.
		if (avformat_open_input(&ctx, _ResourceUrl, null, null) < 0)
		{
			doCloseFfmpeg();
			return false;
		}
		_AvFormatContext = ctx;
		if (avformat_find_stream_info(ctx, null) < 0)
		{
			doCloseFfmpeg();
			return false;
		}
		_BestAudioIndex = av_find_best_stream(ctx, AVMediaType.AVMEDIA_TYPE_AUDIO, -1, -1, null, 0);
		_BestVideoIndex = av_find_best_stream(ctx, AVMediaType.AVMEDIA_TYPE_VIDEO, -1, -1, null, 0);
		var format = _BestAudioIndex < 0 ? null : doMakeAudioFormat(ctx->streams[_BestAudioIndex]);
		if (format == null)
		{
			doCloseFfmpeg();
			return false;
		}
		var info = new RdrStreamInfo();
		info.AvStream = ctx->streams[_BestAudioIndex];
		info.Format = format;
		info.StreamId = string.Format("{0}.audio.{1}", nameof(MediaReaderFfmpeg), _BestAudioIndex);
		info.Stream = new MediaStream(info.StreamId, format);
		info.Position = new MediaTime(0, format.SamplingPeriod);
		info.LastActPos = info.Position;
		info.StreamEndPos = info.Position;
		info.UseFirstDts = info.AvStream->start_time != AV_NOPTS_VALUE;
		info.VarBitRate = AudioFormatHelper.IsPcmFormat(format) == false;
		_Streams = new[] { info };
		_EndOfStream = false;
		doSetMediaDuration();
		// With no duration of its own, the stream ends where the container does.
		if (info.StreamEndPos.IsZero && _MaxTotalDuration.IsDefined)
			info.StreamEndPos.SetGE(_MaxTotalDuration);
		return true;
	}

///<summary>The engine's format of an audio stream: PCM by its bits and byte order, else the codec's encoding; null if the engine has none</summary>
	private static IAudioFormat doMakeAudioFormat(AVStream* st)
	{
		var par = st->codecpar;
		if (par->sample_rate <= 0 || par->channels <= 0)
			return null;
		string encoding;
		uint bits = 16;
		switch (par->codec_id)
		{
			case AVCodecID.AV_CODEC_ID_PCM_U8: encoding = "pcm.fixed.le"; bits = 8; break;
			case AVCodecID.AV_CODEC_ID_PCM_S8: encoding = "pcm.fixed.be"; bits = 8; break;
			case AVCodecID.AV_CODEC_ID_PCM_S16LE: encoding = "pcm.fixed.le"; break;
			case AVCodecID.AV_CODEC_ID_PCM_S16BE: encoding = "pcm.fixed.be"; break;
			case AVCodecID.AV_CODEC_ID_PCM_S24LE: encoding = "pcm.fixed.le"; bits = 24; break;
			case AVCodecID.AV_CODEC_ID_PCM_S24BE: encoding = "pcm.fixed.be"; bits = 24; break;
			case AVCodecID.AV_CODEC_ID_PCM_S32LE: encoding = "pcm.fixed.le"; bits = 32; break;
			case AVCodecID.AV_CODEC_ID_PCM_S32BE: encoding = "pcm.fixed.be"; bits = 32; break;
			case AVCodecID.AV_CODEC_ID_PCM_F32LE: encoding = "pcm.float.le"; bits = 32; break;
			case AVCodecID.AV_CODEC_ID_PCM_F32BE: encoding = "pcm.float.be"; bits = 32; break;
			case AVCodecID.AV_CODEC_ID_PCM_F64LE: encoding = "pcm.float.le"; bits = 64; break;
			case AVCodecID.AV_CODEC_ID_PCM_F64BE: encoding = "pcm.float.be"; bits = 64; break;
			default:
				if (!coderTools.Compressed.TryGetValue(par->codec_id, out encoding))
					return null;
				break;
		}
		var format = new AudioFormat(new Fractional(1u, (uint)par->sample_rate), (uint)par->channels, encoding, bits, (ulong)Math.Max(0L, par->bit_rate));
		if (par->extradata != null && par->extradata_size > 0)
			format.CodecSpecificData = new FfmpegMediaCodecSpecificData { extradata = par->extradata, extradata_size = (uint)par->extradata_size };
		return format;
	}

///<summary>Close the resource and free all FFMPEG resources</summary>
	private void doCloseFfmpeg()
	{
		if (_AvFormatContext != null)
		{
			var ctx = _AvFormatContext;
			avformat_close_input(&ctx);
			_AvFormatContext = null;
		}
		if (_MyAvioContext != null)
		{
			var avio = _MyAvioContext;
			av_freep(&avio->buffer);
			avio_context_free(&avio);
			_MyAvioContext = null;
		}
		FfmpegIOStubs.Delete(_MyFileReader);
		_MyFileReader = null;
		_Streams = null;
		_EndOfStream = false;
		_MaxTotalDuration.SetInvalid();
		_BestAudioIndex = -1;
		_BestVideoIndex = -1;
	}

///<summary>Read the next packet of the output stream</summary>
///<returns>the packet as a media sample of the stream's (coded) format, or an invalid sample at the end</returns>
	public virtual MediaSample GetMediaSample(IMediaSampleContext context)
	{
		if (!IsOpened() || _EndOfStream)
			return MediaSample.InvalidValue;
		var info = _Streams[0];
		var st = info.AvStream;
		var format = (IAudioFormat)info.Format;
		uint rate = AudioFormatHelper.SampleFrequency(format);
		long start = info.UseFirstDts ? st->start_time : 0;
		var pkt = av_packet_alloc();
		try
		{
			while (true)
			{
				if (av_read_frame(_AvFormatContext, pkt) < 0)
				{
					_EndOfStream = true;
					return MediaSample.InvalidValue;
				}
				if (pkt->stream_index != st->index || pkt->size <= 0)
				{
					av_packet_unref(pkt);
					continue;
				}
				var sample = new MediaSample(info.Stream, (uint)pkt->size, _DebugLog, _mediaBufferCache);
				sample.Buffer.CopyFrom((IntPtr)pkt->data, pkt->size);
				sample.Buffer.DataSize = pkt->size;
				long pos = pkt->pts != AV_NOPTS_VALUE ? ToSamples(pkt->pts - start, st->time_base, rate) : info.Position.SamplePosition;
				long dur = pkt->duration > 0 ? ToSamples(pkt->duration, st->time_base, rate)
					: AudioFormatHelper.IsPcmFormat(format) ? pkt->size / AudioFormatHelper.BlockAlign(format)
					: AudioFormatHelper.FormatBlockingSize(format);
				av_packet_unref(pkt);
				sample.TimeStamp = new MediaTime(pos, format.SamplingPeriod);
				sample.Duration = new MediaTime(dur, format.SamplingPeriod);
				info.LastActPos = sample.TimeStamp;
				info.Position = new MediaTime(pos + dur, format.SamplingPeriod);
				return sample;
			}
		}
		finally
		{
			av_packet_free(&pkt);
		}
	}

///<summary>Seek the output stream to the given time: the next packet starts at or before it</summary>
	private void doSeek(MediaTime value)
	{
		if (!IsOpened() || !value.IsDefined)
			return;
		var info = _Streams[0];
		var st = info.AvStream;
		var pos = new MediaTime(0, info.Format.SamplingPeriod);
		pos.SetLE(value);
		if (pos.SamplePosition < 0)
			pos.SamplePosition = 0;
		long ts = FromSamples(pos.SamplePosition, AudioFormatHelper.SampleFrequency((IAudioFormat)info.Format), st->time_base)
			+ (info.UseFirstDts ? st->start_time : 0);
		if (avformat_seek_file(_AvFormatContext, st->index, long.MinValue, ts, ts, 0) < 0
				&& av_seek_frame(_AvFormatContext, st->index, ts, 1 /*AVSEEK_FLAG_BACKWARD*/) < 0)
			return;
		info.Position = pos;
		info.LastActPos = pos;
		_EndOfStream = false;
	}

///<summary>The duration of a stream: its own, else for MPEG audio the estimate from its frames, for WAV from its data chunk</summary>
	private MediaTime doGetStreamDuration(uint ix)
	{
		var info = _Streams[ix];
		var st = info.AvStream;
		var format = (IAudioFormat)info.Format;
		if (st->duration != AV_NOPTS_VALUE && st->duration > 0)
			return new MediaTime(ToSamples(st->duration, st->time_base, AudioFormatHelper.SampleFrequency(format)), format.SamplingPeriod);
		var mpg = new ParseAudioMpegStreamInfo();
		if (format.Encoding == "mp1" || format.Encoding == "mp2" || format.Encoding == "mp3")
			return doEstimateMp3Duration(format, &mpg);
		if (AudioFormatHelper.IsPcmFormat(format) && doEstimateWavMpegStreamSize(&mpg))
			return new MediaTime(mpg.Size / AudioFormatHelper.BlockAlign(format), format.SamplingPeriod);
		return MediaTime.InvalidValue;
	}

	private static readonly int[,] MpegBitrates =
	{	// kbit/s by index: MPEG-1 layers I, II, III; MPEG-2/2.5 layer I, layers II and III
		{ 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448 },
		{ 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384 },
		{ 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },
		{ 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256 },
		{ 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 },
	};

///<summary>Find the MPEG audio frames of the file: where they lie, the first frame's bit and sample rates, the smallest and largest frame</summary>
///<returns>true if a frame was found at the start of the audio data</returns>
	private bool doMpegStreamAnalysis(ParseAudioMpegStreamInfo* info)
	{
		if (!doEstimateMp3MpegStreamSize(info))
			return false;
		long pos = avio_seek(_MyAvioContext, 0, SEEK_CUR);
		long at = info->Start, end = info->Start + info->Size;
		int frames = 0;
		info->MinFrameBitrate = int.MaxValue;
		info->MaxFrameBitrate = 0;
		// The first frames tell the rates and the spread of the frame lengths.
		while (frames < 256 && at + 4 <= end && avio_seek(_MyAvioContext, at, SEEK_SET) == at)
		{
			uint h = avio_rb32(_MyAvioContext);
			int version = (int)(h >> 19) & 3, layer = 4 - (int)((h >> 17) & 3), brIx = (int)(h >> 12) & 15, srIx = (int)(h >> 10) & 3;
			if ((h & 0xFFE00000u) != 0xFFE00000u || version == 1 || layer == 4 || brIx == 0 || brIx == 15 || srIx == 3)
				break;
			int rate = new[] { 44100, 48000, 32000 }[srIx] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
			int kbps = MpegBitrates[version == 3 ? layer - 1 : layer == 1 ? 3 : 4, brIx];
			int padding = (int)(h >> 9) & 1;
			int length = layer == 1 ? (12000 * kbps / rate + padding) * 4
				: (layer == 3 && version != 3 ? 72000 : 144000) * kbps / rate + padding;
			if (frames++ == 0)
			{
				info->Bitrate = kbps;
				info->MinSampleRate = rate;
			}
			info->MinFrameBitrate = Math.Min(info->MinFrameBitrate, length);
			info->MaxFrameBitrate = Math.Max(info->MaxFrameBitrate, length);
			at += length;
		}
		avio_seek(_MyAvioContext, pos, SEEK_SET);
		return frames > 0;
	}

///<summary>Get the size of an ID3v2 tag at the start of the file</summary>
	private uint doGetMpegFileID3V2Size()
	{
		if (avio_seek(_MyAvioContext, 0, SEEK_SET) != 0)
			return 0;
		byte* h = stackalloc byte[10];
		if (avio_read(_MyAvioContext, h, 10) != 10 || h[0] != 'I' || h[1] != 'D' || h[2] != '3')
			return 0;
		// The size is four 7-bit bytes; a footer adds ten more bytes.
		uint size = (uint)(h[6] & 0x7F) << 21 | (uint)(h[7] & 0x7F) << 14 | (uint)(h[8] & 0x7F) << 7 | (uint)(h[9] & 0x7F);
		return 10 + size + ((h[5] & 0x10) != 0 ? 10u : 0u);
	}

///<summary>Get the size of a Lyrics3 v2.00 tag that ends at the given offset</summary>
	private uint doGetLyrics200Size(long end)
	{
		if (end < 15 || avio_seek(_MyAvioContext, end - 15, SEEK_SET) != end - 15)
			return 0;
		byte* t = stackalloc byte[15];
		if (avio_read(_MyAvioContext, t, 15) != 15)
			return 0;
		// Six decimal digits of the size of the tag before them, then "LYRICS200".
		var tail = new string((sbyte*)t, 0, 15);
		uint size;
		if (!tail.EndsWith("LYRICS200", StringComparison.Ordinal) || !uint.TryParse(tail.Substring(0, 6), out size))
			return 0;
		return size + 15;
	}

///<summary>Get the size of an APEv2 tag that ends at the given offset</summary>
	private uint doGetApeV2Size(long end)
	{
		if (end < 32 || avio_seek(_MyAvioContext, end - 32, SEEK_SET) != end - 32)
			return 0;
		byte* f = stackalloc byte[32];
		if (avio_read(_MyAvioContext, f, 32) != 32 || new string((sbyte*)f, 0, 8) != "APETAGEX")
			return 0;
		// The footer's size counts the items and the footer; a header of 32 bytes may come first.
		uint size = *(uint*)(f + 12);
		uint flags = *(uint*)(f + 20);
		return size + ((flags & 0x80000000u) != 0 ? 32u : 0u);
	}
}
//=====————————————————————————————————————————————————————————————————————————
public unsafe partial class MediaReaderFfmpegFactory
{
	///<summary>CTOR - the one FFMPEG reader and the file types it reads</summary>
	[ImportingConstructor]
	public MediaReaderFfmpegFactory(TORBEVIA.Core.IDebugLog dbgLog)
	{
		_DebugLog = dbgLog;
		global::FfmpegNative.BeginUse();
		var info = new MediaFileReaderInfoFfmpeg("MediaReaderFfmpeg", "FFMPEG media file reader", "Media file reader (demuxer) based on FFMPEG open software library");
		foreach (var ext in new[] { ".wav", ".w64", ".mp3", ".mp2", ".mp1", ".flac", ".ogg", ".oga", ".mka", ".aac", ".ac3", ".eac3", ".dts" })
			fixed (char* p = ext)
				info.AddFileType(p);
		_filereaders = new List<IMediaFileReaderInfo> { info };
	}
}
}
