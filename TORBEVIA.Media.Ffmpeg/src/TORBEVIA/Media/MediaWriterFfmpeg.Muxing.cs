using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using static FfmpegNative;

namespace TORBEVIA.Media
{
	public partial class MediaWriterFfmpeg
	{
		/// <summary> Creates the file and writes the container's header for the streams. </summary>
		public virtual bool Init(string url, IEnumerable<IMediaStream> streams)
		{
			doCloseFfmpeg();
			Stream file;
			try
			{
				file = new FileStream(url, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
			}
			catch (Exception)
			{
				return false;
			}
			_ResourceUrl = url;
			unsafe { _MyFileWriter = FfmpegIOStubs.Create(file, true); }
			return doInitFfmpeg(streams);
		}

		/// <summary> Writes the container's header for the streams into the stream, which stays open after Stop. </summary>
		public virtual bool Init(Stream out_stream, IEnumerable<IMediaStream> streams)
		{
			doCloseFfmpeg();
			if (out_stream == null)
				return false;
			_ResourceUrl = null;
			unsafe { _MyFileWriter = FfmpegIOStubs.Create(out_stream, false); }
			return doInitFfmpeg(streams);
		}

		unsafe private bool doInitFfmpeg(IEnumerable<IMediaStream> streams)
		{
			if (_ContainerMuxer == null || streams == null || !doAllocCustomIoContext())
			{
				doCloseFfmpeg();
				return false;
			}
			_AvFormatContext = avformat_alloc_context();
			_AvFormatContext->oformat = _ContainerMuxer;
			_AvFormatContext->pb = _MyAvioContext;
			_AvFormatContext->flags |= AVFMT_FLAG_CUSTOM_IO;
			_Streams = new List<WrtStreamInfo>();
			foreach (var str in streams)
			{
				var afmt = str.Format as IAudioFormat;
				var vfmt = str.Format as IVideoFormat;
				bool ok = afmt != null ? doInsertAudioStream(str, afmt) : vfmt != null && doInsertVideoStream(str, vfmt);
				if (!ok)
				{
					doCloseFfmpeg();
					return false;
				}
			}
			_IsHeaderWritten = _Streams.Count > 0 && avformat_write_header(_AvFormatContext, null) >= 0;
			if (!_IsHeaderWritten)
				doCloseFfmpeg();
			return _IsHeaderWritten;
		}

		/// <summary> Adds an audio stream of the format to the container, if its muxer takes the format's codec. </summary>
		unsafe private bool doInsertAudioStream(IMediaStream str, IAudioFormat afmt)
		{
			var codecId = coderTools.ava_Get_AV_CODEC_ID_from_MediaFormat(afmt);
			if (codecId == AVCodecID.AV_CODEC_ID_NONE)
				return false;
			var st = avformat_new_stream(_AvFormatContext, null);
			if (st == null)
				return false;
			uint rate = AudioFormatHelper.SampleFrequency(afmt);
			var par = st->codecpar;
			par->codec_type = AVMediaType.AVMEDIA_TYPE_AUDIO;
			par->codec_id = codecId;
			par->sample_rate = (int)rate;
			par->channels = (int)afmt.Channels;
			par->channel_layout = DefaultChannelLayout(afmt.Channels);
			par->bit_rate = (long)afmt.BitRate;
			par->frame_size = (int)AudioFormatHelper.FormatBlockingSize(afmt);
			if (AudioFormatHelper.IsPcmFormat(afmt))
			{
				par->bits_per_coded_sample = (int)afmt.BitsPerSample;
				par->block_align = (int)AudioFormatHelper.BlockAlign(afmt);
				par->bit_rate = (long)AudioFormatHelper.AverageBytesPerSecond(afmt) * 8;
				par->frame_size = 0;
			}
			var xtra = afmt.CodecSpecificData as FfmpegMediaCodecSpecificData;
			if (xtra != null && xtra.extradata != null && xtra.extradata_size != 0)
			{
				par->extradata = (byte*)av_mallocz(xtra.extradata_size + AV_INPUT_BUFFER_PADDING_SIZE);
				Buffer.MemoryCopy(xtra.extradata, par->extradata, xtra.extradata_size, xtra.extradata_size);
				par->extradata_size = (int)xtra.extradata_size;
			}
			st->time_base = new AVRational { num = 1, den = (int)rate };
			_Streams.Add(new WrtStreamInfo
			{
				AvStream = st,
				Format = afmt,
				StreamId = str.StreamId,
				Stream = str,
				Position = new MediaTime(0, afmt.SamplingPeriod),
				StreamIndex = (UInt32)st->index,
				IsPlanar = false,	// the engine's PCM and coded samples are interleaved
			});
			return true;
		}

		/// <summary> The muxer of the container that the creation info names (its Id is FFmpeg's short name). </summary>
		unsafe private void doLookupFfmpegMuxer()
		{
			_ContainerMuxer = _CreationInfo == null ? null : av_guess_format(_CreationInfo.Id, null, null);
		}

		/// <summary>
		/// Writes the trailer if the header was written, and frees the container, the I/O and the buffer. An encoder's
		/// final extra data goes to the muxer first, as FFmpeg's encoders hand it on: as side data of an empty packet
		/// (FLAC's muxer rewrites its STREAMINFO header from it).
		/// </summary>
		unsafe private void doCloseFfmpeg()
		{
			if (_AvFormatContext != null)
			{
				if (_IsHeaderWritten)
				{
					foreach (var trg in _Streams)
					{
						var xtra = trg.Format.CodecSpecificData as FfmpegMediaCodecSpecificData;
						if (xtra != null && xtra.final_extradata != null)
							doWriteRegularPacket(trg, null, 0, 0, xtra.final_extradata);
					}
					av_write_trailer(_AvFormatContext);
				}
				avformat_free_context(_AvFormatContext);
				_AvFormatContext = null;
			}
			if (_MyAvioContext != null)
			{
				var avio = _MyAvioContext;
				avio_flush(avio);
				av_freep(&avio->buffer);
				avio_context_free(&avio);
				_MyAvioContext = null;
			}
			FfmpegIOStubs.Delete(_MyFileWriter);
			_MyFileWriter = null;
			_Streams = null;
			_IsHeaderWritten = false;
			doReallocBuffer(0);
		}

		/// <summary> Writes one packet of the stream at its position; its duration in samples; new extra data as its side data. </summary>
		unsafe private bool doWriteRegularPacket(WrtStreamInfo trg, byte* data, UInt32 size, UInt32 duration, byte[] newExtraData = null)
		{
			var pkt = av_packet_alloc();
			if (pkt == null || av_new_packet(pkt, (int)size) < 0)
			{
				av_packet_free(&pkt);
				return false;
			}
			Buffer.MemoryCopy(data, pkt->data, size, size);
			if (newExtraData != null)
			{
				var side = av_packet_new_side_data(pkt, AVPacketSideDataType.AV_PKT_DATA_NEW_EXTRADATA, (ulong)newExtraData.Length);
				if (side != null)
					Marshal.Copy(newExtraData, 0, (IntPtr)side, newExtraData.Length);
			}
			var st = trg.AvStream;
			uint rate = trg.Format.SamplingPeriod.Den;
			pkt->stream_index = (int)trg.StreamIndex;
			pkt->pts = pkt->dts = FromSamples(trg.Position.SamplePosition, rate, st->time_base);
			pkt->duration = FromSamples(duration, rate, st->time_base);
			int ret = av_interleaved_write_frame(_AvFormatContext, pkt);
			av_packet_free(&pkt);
			return ret >= 0;
		}

		/// <summary> Writes a packet whose channels come one after another: interleaved first, in the work buffer. </summary>
		unsafe private bool doWritePlanarPacket(WrtStreamInfo trg, byte* data, UInt32 size, UInt32 duration)
		{
			var afmt = trg.Format as IAudioFormat;
			uint channels = afmt == null ? 1 : afmt.Channels;
			uint bps = afmt == null ? 1 : AudioFormatHelper.BytesPerSample(afmt);
			uint plane = size / channels;
			doReallocBuffer(size);
			if (_Buffer == null)
				return false;
			for (uint ch = 0; ch < channels; ch++)
				for (uint i = 0; i < plane / bps; i++)
					Buffer.MemoryCopy(data + ch * plane + i * bps, _Buffer + (i * channels + ch) * bps, bps, bps);
			return doWriteRegularPacket(trg, _Buffer, plane * channels, duration);
		}
	}
}
