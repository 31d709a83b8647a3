using System;
using System.Runtime.InteropServices;

// The native names of FFmpeg that 159's files use, as its C++/CLI glue had them, on FFmpeg 5.1 as Debian 12 serves it
// (libavformat59, libavcodec59, libavutil57, libswresample4). The structs declare only the fields that the code
// touches, at their FFmpeg 5.1 offsets, taken from the headers with offsetof() on arm64; x86-64 and arm64 are both
// LP64, so the offsets are the same on both. The old channel fields (channels, channel_layout) are deprecated in 5.1
// and still there: avcodec_open2 turns them into the new channel layout.

#pragma warning disable 649
public enum AVMediaType { AVMEDIA_TYPE_UNKNOWN = -1, AVMEDIA_TYPE_VIDEO = 0, AVMEDIA_TYPE_AUDIO = 1 }

public enum AVSampleFormat
{
    AV_SAMPLE_FMT_NONE = -1, AV_SAMPLE_FMT_U8, AV_SAMPLE_FMT_S16, AV_SAMPLE_FMT_S32, AV_SAMPLE_FMT_FLT, AV_SAMPLE_FMT_DBL,
    AV_SAMPLE_FMT_U8P, AV_SAMPLE_FMT_S16P, AV_SAMPLE_FMT_S32P, AV_SAMPLE_FMT_FLTP, AV_SAMPLE_FMT_DBLP,
}

public enum AVCodecID
{
    AV_CODEC_ID_NONE = 0,
    AV_CODEC_ID_PCM_S16LE = 0x10000, AV_CODEC_ID_PCM_S16BE = 0x10001, AV_CODEC_ID_PCM_S8 = 0x10004, AV_CODEC_ID_PCM_U8 = 0x10005,
    AV_CODEC_ID_PCM_S32LE = 0x10008, AV_CODEC_ID_PCM_S32BE = 0x10009, AV_CODEC_ID_PCM_S24LE = 0x1000c, AV_CODEC_ID_PCM_S24BE = 0x1000d,
    AV_CODEC_ID_PCM_F32BE = 0x10014, AV_CODEC_ID_PCM_F32LE = 0x10015, AV_CODEC_ID_PCM_F64BE = 0x10016, AV_CODEC_ID_PCM_F64LE = 0x10017,
    AV_CODEC_ID_MP2 = 0x15000, AV_CODEC_ID_MP3 = 0x15001, AV_CODEC_ID_AAC = 0x15002, AV_CODEC_ID_AC3 = 0x15003,
    AV_CODEC_ID_DTS = 0x15004, AV_CODEC_ID_VORBIS = 0x15005, AV_CODEC_ID_FLAC = 0x1500c, AV_CODEC_ID_COOK = 0x15014,
    AV_CODEC_ID_EAC3 = 0x15028, AV_CODEC_ID_MP1 = 0x1502a,
}

public enum AVPacketSideDataType { AV_PKT_DATA_NEW_EXTRADATA = 1 }

public struct AVRational { public int num; public int den; }

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AVCodecContext
{
    [FieldOffset(12)] public AVMediaType codec_type;
    [FieldOffset(24)] public AVCodecID codec_id;
    [FieldOffset(56)] public long bit_rate;
    [FieldOffset(64)] public int bit_rate_tolerance;
    [FieldOffset(76)] public int flags;
    [FieldOffset(88)] public byte* extradata;
    [FieldOffset(96)] public int extradata_size;
    [FieldOffset(100)] public AVRational time_base;
    [FieldOffset(108)] public int ticks_per_frame;
    [FieldOffset(352)] public int sample_rate;
    [FieldOffset(356)] public int channels;
    [FieldOffset(360)] public AVSampleFormat sample_fmt;
    [FieldOffset(364)] public int frame_size;
    [FieldOffset(376)] public int cutoff;
    [FieldOffset(384)] public ulong channel_layout;
    [FieldOffset(392)] public ulong request_channel_layout;
    [FieldOffset(400)] public int audio_service_type;
    [FieldOffset(404)] public AVSampleFormat request_sample_fmt;
    [FieldOffset(624)] public int bits_per_coded_sample;
    [FieldOffset(628)] public int bits_per_raw_sample;
    [FieldOffset(676)] public int profile;
}

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AVCodecParameters
{
    [FieldOffset(0)] public AVMediaType codec_type;
    [FieldOffset(4)] public AVCodecID codec_id;
    [FieldOffset(16)] public byte* extradata;
    [FieldOffset(24)] public int extradata_size;
    [FieldOffset(28)] public int format;
    [FieldOffset(32)] public long bit_rate;
    [FieldOffset(40)] public int bits_per_coded_sample;
    [FieldOffset(104)] public ulong channel_layout;
    [FieldOffset(112)] public int channels;
    [FieldOffset(116)] public int sample_rate;
    [FieldOffset(120)] public int block_align;
    [FieldOffset(124)] public int frame_size;
}

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AVStream
{
    [FieldOffset(0)] public int index;
    [FieldOffset(16)] public AVRational time_base;
    [FieldOffset(24)] public long start_time;
    [FieldOffset(32)] public long duration;
    [FieldOffset(208)] public AVCodecParameters* codecpar;
}

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AVFormatContext
{
    [FieldOffset(8)] public AVInputFormat* iformat;
    [FieldOffset(16)] public AVOutputFormat* oformat;
    [FieldOffset(32)] public AVIOContext* pb;
    [FieldOffset(44)] public uint nb_streams;
    [FieldOffset(48)] public AVStream** streams;
    [FieldOffset(72)] public long duration;
    [FieldOffset(96)] public int flags;
}

public unsafe struct AVInputFormat { public sbyte* name; }

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AVOutputFormat { [FieldOffset(0)] public sbyte* name; [FieldOffset(44)] public int flags; }

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AVCodec { [FieldOffset(24)] public int capabilities; [FieldOffset(56)] public AVSampleFormat* sample_fmts; }

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AVFrame
{
    [FieldOffset(0)] public byte* data0;
    [FieldOffset(96)] public byte** extended_data;
    [FieldOffset(112)] public int nb_samples;
    [FieldOffset(116)] public int format;
    [FieldOffset(136)] public long pts;
    [FieldOffset(208)] public int sample_rate;
    [FieldOffset(216)] public ulong channel_layout;
    [FieldOffset(380)] public int channels;
}

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AVPacket
{
    [FieldOffset(8)] public long pts;
    [FieldOffset(16)] public long dts;
    [FieldOffset(24)] public byte* data;
    [FieldOffset(32)] public int size;
    [FieldOffset(36)] public int stream_index;
    [FieldOffset(64)] public long duration;
}

[StructLayout(LayoutKind.Explicit)]
public unsafe struct AVIOContext { [FieldOffset(8)] public byte* buffer; }

public struct AVDictionary { }
public struct SwrContext { }
public struct AVAudioFifo { }

/// <summary> The global entries of the C++/CLI glue: the library's use count, the channel layout and sample format of
/// a PCM format, and the FFmpeg functions themselves. </summary>
public static unsafe class FfmpegNative
{
    internal const string AvFormat = "libavformat.so.59", AvCodec = "libavcodec.so.59", AvUtil = "libavutil.so.57", Swr = "libswresample.so.4";
    public const long AV_NOPTS_VALUE = long.MinValue;
    public const int AVERROR_EOF = -541478725, AVERROR_EAGAIN = -11, AVSEEK_SIZE = 0x10000, AVSEEK_FORCE = 0x20000;
    public const int AVFMT_FLAG_CUSTOM_IO = 0x80, AVFMT_GLOBALHEADER = 0x40, AV_CODEC_FLAG_GLOBAL_HEADER = 0x400000;
    public const int AV_CODEC_CAP_VARIABLE_FRAME_SIZE = 0x10000, AV_INPUT_BUFFER_PADDING_SIZE = 64, AV_LOG_ERROR = 16;

    private static int _users;

    /// <summary> Start of use (the factories' constructors): on the first, FFmpeg logs errors only. </summary>
    public static void BeginUse()
    {
        if (System.Threading.Interlocked.Increment(ref _users) == 1)
            av_log_set_level(AV_LOG_ERROR);
    }

    /// <summary> End of use (the factories' Dispose). </summary>
    public static void EndUse()
    {
        System.Threading.Interlocked.Decrement(ref _users);
    }

    /// <summary> The default channel layout of a channel count. </summary>
    public static ulong DefaultChannelLayout(uint channels) { return (ulong)av_get_default_channel_layout((int)channels); }

    /// <summary> The packed sample format of PCM of the given bits, fixed or float. </summary>
    public static AVSampleFormat PcmSampleFormat(uint bits, bool is_float) { return FfmpegAvUtilExt.av_pcm_format(bits, is_float); }

    [DllImport(AvUtil)] public static extern void av_log_set_level(int level);
    [DllImport(AvUtil)] public static extern long av_get_default_channel_layout(int nb_channels);
    [DllImport(AvUtil)] public static extern void* av_malloc(ulong size);
    [DllImport(AvUtil)] public static extern void* av_mallocz(ulong size);
    [DllImport(AvUtil)] public static extern void av_free(void* ptr);
    [DllImport(AvUtil)] public static extern void av_freep(void* ptr);
    [DllImport(AvUtil)] public static extern long av_rescale(long a, long b, long c);
    [DllImport(AvUtil)] public static extern int av_get_bytes_per_sample(AVSampleFormat fmt);
    [DllImport(AvUtil)] public static extern AVSampleFormat av_get_packed_sample_fmt(AVSampleFormat fmt);
    [DllImport(AvUtil)] public static extern int av_sample_fmt_is_planar(AVSampleFormat fmt);
    [DllImport(AvUtil)] public static extern void av_dict_free(AVDictionary** m);
    [DllImport(AvUtil)] public static extern AVFrame* av_frame_alloc();
    [DllImport(AvUtil)] public static extern void av_frame_free(AVFrame** frame);
    [DllImport(AvUtil)] public static extern void av_frame_unref(AVFrame* frame);
    [DllImport(AvUtil)] public static extern int av_frame_get_buffer(AVFrame* frame, int align);
    [DllImport(AvUtil)] public static extern AVAudioFifo* av_audio_fifo_alloc(AVSampleFormat fmt, int channels, int nb_samples);
    [DllImport(AvUtil)] public static extern void av_audio_fifo_free(AVAudioFifo* af);
    [DllImport(AvUtil)] public static extern int av_audio_fifo_write(AVAudioFifo* af, void** data, int nb_samples);
    [DllImport(AvUtil)] public static extern int av_audio_fifo_read(AVAudioFifo* af, void** data, int nb_samples);
    [DllImport(AvUtil)] public static extern int av_audio_fifo_size(AVAudioFifo* af);
    [DllImport(AvUtil)] public static extern void av_audio_fifo_reset(AVAudioFifo* af);

    [DllImport(AvCodec)] public static extern AVCodec* avcodec_find_decoder(AVCodecID id);
    [DllImport(AvCodec)] public static extern AVCodec* avcodec_find_encoder(AVCodecID id);
    [DllImport(AvCodec)] public static extern AVCodecContext* avcodec_alloc_context3(AVCodec* codec);
    [DllImport(AvCodec)] public static extern int avcodec_open2(AVCodecContext* avctx, AVCodec* codec, AVDictionary** options);
    [DllImport(AvCodec)] public static extern void avcodec_free_context(AVCodecContext** avctx);
    [DllImport(AvCodec)] public static extern int avcodec_send_packet(AVCodecContext* avctx, AVPacket* avpkt);
    [DllImport(AvCodec)] public static extern int avcodec_receive_frame(AVCodecContext* avctx, AVFrame* frame);
    [DllImport(AvCodec)] public static extern int avcodec_send_frame(AVCodecContext* avctx, AVFrame* frame);
    [DllImport(AvCodec)] public static extern int avcodec_receive_packet(AVCodecContext* avctx, AVPacket* avpkt);
    [DllImport(AvCodec)] public static extern AVPacket* av_packet_alloc();
    [DllImport(AvCodec)] public static extern void av_packet_free(AVPacket** pkt);
    [DllImport(AvCodec)] public static extern void av_packet_unref(AVPacket* pkt);
    [DllImport(AvCodec)] public static extern int av_new_packet(AVPacket* pkt, int size);
    [DllImport(AvCodec)] public static extern byte* av_packet_new_side_data(AVPacket* pkt, AVPacketSideDataType type, ulong size);

    [DllImport(AvFormat)] public static extern AVFormatContext* avformat_alloc_context();
    [DllImport(AvFormat)] public static extern void avformat_free_context(AVFormatContext* s);
    [DllImport(AvFormat)] public static extern int avformat_open_input(AVFormatContext** ps, [MarshalAs(UnmanagedType.LPStr)] string url, void* fmt, AVDictionary** options);
    [DllImport(AvFormat)] public static extern int avformat_find_stream_info(AVFormatContext* ic, AVDictionary** options);
    [DllImport(AvFormat)] public static extern void avformat_close_input(AVFormatContext** s);
    [DllImport(AvFormat)] public static extern int av_find_best_stream(AVFormatContext* ic, AVMediaType type, int wanted, int related, void** decoder, int flags);
    [DllImport(AvFormat)] public static extern int av_read_frame(AVFormatContext* s, AVPacket* pkt);
    [DllImport(AvFormat)] public static extern int avformat_seek_file(AVFormatContext* s, int stream_index, long min_ts, long ts, long max_ts, int flags);
    [DllImport(AvFormat)] public static extern int av_seek_frame(AVFormatContext* s, int stream_index, long timestamp, int flags);
    [DllImport(AvFormat)] public static extern AVOutputFormat* av_guess_format([MarshalAs(UnmanagedType.LPStr)] string short_name, [MarshalAs(UnmanagedType.LPStr)] string filename, [MarshalAs(UnmanagedType.LPStr)] string mime_type);
    [DllImport(AvFormat)] public static extern AVStream* avformat_new_stream(AVFormatContext* s, AVCodec* c);
    [DllImport(AvFormat)] public static extern int avformat_write_header(AVFormatContext* s, AVDictionary** options);
    [DllImport(AvFormat)] public static extern int av_interleaved_write_frame(AVFormatContext* s, AVPacket* pkt);
    [DllImport(AvFormat)] public static extern int av_write_trailer(AVFormatContext* s);
    [DllImport(AvFormat)] public static extern AVIOContext* avio_alloc_context(byte* buffer, int buffer_size, int write_flag, void* opaque, IntPtr read_packet, IntPtr write_packet, IntPtr seek);
    [DllImport(AvFormat)] public static extern void avio_context_free(AVIOContext** s);
    [DllImport(AvFormat)] public static extern void avio_flush(AVIOContext* s);
    [DllImport(AvFormat)] public static extern long avio_seek(AVIOContext* s, long offset, int whence);
    [DllImport(AvFormat)] public static extern long avio_skip(AVIOContext* s, long offset);
    [DllImport(AvFormat)] public static extern long avio_size(AVIOContext* s);
    [DllImport(AvFormat)] public static extern int avio_read(AVIOContext* s, byte* buf, int size);
    [DllImport(AvFormat)] public static extern uint avio_rl24(AVIOContext* s);
    [DllImport(AvFormat)] public static extern uint avio_rl32(AVIOContext* s);
    [DllImport(AvFormat)] public static extern uint avio_rb32(AVIOContext* s);

    [DllImport(Swr)] public static extern SwrContext* swr_alloc_set_opts(SwrContext* s, long out_ch_layout, AVSampleFormat out_sample_fmt, int out_sample_rate, long in_ch_layout, AVSampleFormat in_sample_fmt, int in_sample_rate, int log_offset, void* log_ctx);
    [DllImport(Swr)] public static extern int swr_init(SwrContext* s);
    [DllImport(Swr)] public static extern int swr_is_initialized(SwrContext* s);
    [DllImport(Swr)] public static extern void swr_free(SwrContext** s);
    [DllImport(Swr)] public static extern int swr_convert(SwrContext* s, byte** @out, int out_count, byte** @in, int in_count);
    [DllImport(Swr)] public static extern long swr_get_delay(SwrContext* s, long @base);
    [DllImport(Swr)] public static extern int swr_get_out_samples(SwrContext* s, int in_samples);

    /// <summary> A count of time_base units as a count of samples at the given rate. </summary>
    public static long ToSamples(long value, AVRational time_base, uint rate)
    {
        return av_rescale(value * time_base.num, rate, time_base.den);
    }

    /// <summary> A count of samples at the given rate as a count of time_base units. </summary>
    public static long FromSamples(long samples, uint rate, AVRational time_base)
    {
        return av_rescale(samples, time_base.den, (long)rate * time_base.num);
    }
}

/// <summary> The coders' helpers: the codec of a media format, the sample formats, the resampler. </summary>
public static unsafe class coderTools
{
    /// <summary> The FFmpeg codec of an audio format's encoding (PCM by its bits and byte order), else NONE. </summary>
    public static AVCodecID ava_Get_AV_CODEC_ID_from_MediaFormat(TORBEVIA.Media.IMediaFormat format)
    {
        var afmt = format as TORBEVIA.Media.IAudioFormat;
        if (afmt == null) return AVCodecID.AV_CODEC_ID_NONE;
        switch (afmt.Encoding)
        {
            case "pcm.fixed.le":
                switch (afmt.BitsPerSample) { case 8: return AVCodecID.AV_CODEC_ID_PCM_U8; case 16: return AVCodecID.AV_CODEC_ID_PCM_S16LE; case 24: return AVCodecID.AV_CODEC_ID_PCM_S24LE; case 32: return AVCodecID.AV_CODEC_ID_PCM_S32LE; }
                break;
            case "pcm.fixed.be":
                switch (afmt.BitsPerSample) { case 8: return AVCodecID.AV_CODEC_ID_PCM_S8; case 16: return AVCodecID.AV_CODEC_ID_PCM_S16BE; case 24: return AVCodecID.AV_CODEC_ID_PCM_S24BE; case 32: return AVCodecID.AV_CODEC_ID_PCM_S32BE; }
                break;
            case "pcm.float.le":
                switch (afmt.BitsPerSample) { case 32: return AVCodecID.AV_CODEC_ID_PCM_F32LE; case 64: return AVCodecID.AV_CODEC_ID_PCM_F64LE; }
                break;
            case "pcm.float.be":
                switch (afmt.BitsPerSample) { case 32: return AVCodecID.AV_CODEC_ID_PCM_F32BE; case 64: return AVCodecID.AV_CODEC_ID_PCM_F64BE; }
                break;
            default:
                foreach (var entry in Compressed)
                    if (entry.Value == afmt.Encoding) return entry.Key;
                break;
        }
        return AVCodecID.AV_CODEC_ID_NONE;
    }

    /// <summary> The engine's encoding of a compressed codec. </summary>
    public static readonly System.Collections.Generic.Dictionary<AVCodecID, string> Compressed = new System.Collections.Generic.Dictionary<AVCodecID, string>
    {
        { AVCodecID.AV_CODEC_ID_MP1, "mp1" }, { AVCodecID.AV_CODEC_ID_MP2, "mp2" }, { AVCodecID.AV_CODEC_ID_MP3, "mp3" },
        { AVCodecID.AV_CODEC_ID_AC3, "ac3" }, { AVCodecID.AV_CODEC_ID_EAC3, "eac3" }, { AVCodecID.AV_CODEC_ID_DTS, "dts" },
        { AVCodecID.AV_CODEC_ID_AAC, "aac" }, { AVCodecID.AV_CODEC_ID_VORBIS, "vorbis" }, { AVCodecID.AV_CODEC_ID_FLAC, "flac" },
        { AVCodecID.AV_CODEC_ID_COOK, "cook" },
    };

    public static long av_get_default_channel_layout(uint channels) { return FfmpegNative.av_get_default_channel_layout((int)channels); }
    public static AVSampleFormat ffmpegAvSampleFormat_from_AudioSampleFormat(uint bits, bool is_float) { return FfmpegAvUtilExt.av_pcm_format(bits, is_float); }
    public static int av_get_bytes_per_sample(AVSampleFormat fmt) { return FfmpegNative.av_get_bytes_per_sample(fmt); }
    public static AVSampleFormat av_get_packed_sample_fmt(AVSampleFormat fmt) { return FfmpegNative.av_get_packed_sample_fmt(fmt); }
    public static bool ffmpeg_av_sample_fmt_is_intTypeAudioSample(AVSampleFormat fmt)
    {
        var packed = FfmpegNative.av_get_packed_sample_fmt(fmt);
        return packed == AVSampleFormat.AV_SAMPLE_FMT_U8 || packed == AVSampleFormat.AV_SAMPLE_FMT_S16 || packed == AVSampleFormat.AV_SAMPLE_FMT_S32;
    }
    public static SwrContext* swr_alloc_set_opts(SwrContext* s, long out_ch_layout, AVSampleFormat out_fmt, int out_rate, long in_ch_layout, AVSampleFormat in_fmt, int in_rate, int log_offset, void* log_ctx)
    {
        return FfmpegNative.swr_alloc_set_opts(s, out_ch_layout, out_fmt, out_rate, in_ch_layout, in_fmt, in_rate, log_offset, log_ctx);
    }
    public static int swr_init(SwrContext* s) { return FfmpegNative.swr_init(s); }
    public static int swr_is_initialized(SwrContext* s) { return FfmpegNative.swr_is_initialized(s); }
}

/// <summary> FFmpeg's memory and I/O entries as the writer and the encoder factory call them. </summary>
public static unsafe class FfmpegUtils
{
    public static void* av_malloc(int size) { return FfmpegNative.av_malloc((ulong)size); }
    public static void* av_malloc(uint size) { return FfmpegNative.av_malloc(size); }
    public static void av_free(void* ptr) { FfmpegNative.av_free(ptr); }
    public static AVIOContext* avio_alloc_context(byte* buffer, int size, int write_flag, void* opaque, IntPtr read_packet, IntPtr write_packet, IntPtr seek)
    {
        return FfmpegNative.avio_alloc_context(buffer, size, write_flag, opaque, read_packet, write_packet, seek);
    }
    public static long av_get_default_channel_layout(uint channels) { return FfmpegNative.av_get_default_channel_layout((int)channels); }

    /// <summary> Gone since FFmpeg 5.0, where codecs and formats no longer need registering: nothing to do. </summary>
    public static void av_register_all() { }
    public static void av_unregister_all() { }
}

/// <summary> The decoder factory's start and end of use of the library. </summary>
public static class ffmpegCodecs
{
    public static void ffmpeg_InitLibraryAndCodecs() { FfmpegNative.BeginUse(); }
    public static void ffmpeg_ReleaseCodecsAndLibrary() { FfmpegNative.EndUse(); }
}

/// <summary> Sample format helpers of the encoder. </summary>
public static unsafe class FfmpegAvUtilExt
{
    /// <summary> The packed sample format of PCM samples of the given bits, fixed or float; NONE when there is none. </summary>
    public static AVSampleFormat av_pcm_format(uint bits, bool is_float)
    {
        if (is_float)
            return bits == 64 ? AVSampleFormat.AV_SAMPLE_FMT_DBL : bits == 32 ? AVSampleFormat.AV_SAMPLE_FMT_FLT : AVSampleFormat.AV_SAMPLE_FMT_NONE;
        return bits == 8 ? AVSampleFormat.AV_SAMPLE_FMT_U8 : bits == 16 ? AVSampleFormat.AV_SAMPLE_FMT_S16
             : bits == 24 || bits == 32 ? AVSampleFormat.AV_SAMPLE_FMT_S32 : AVSampleFormat.AV_SAMPLE_FMT_NONE;
    }

    /// <summary> The codec's sample format for input of the given format: that one, else its planar or packed twin, else
    /// the codec's first; the format itself when the codec names none. </summary>
    public static AVSampleFormat find_mux_or_frame_sample_format(AVCodec* codec, AVSampleFormat wanted)
    {
        var fmts = codec->sample_fmts;
        if (fmts == null) return wanted;
        var packed = FfmpegNative.av_get_packed_sample_fmt(wanted);
        for (var p = fmts; *p != AVSampleFormat.AV_SAMPLE_FMT_NONE; p++)
            if (*p == wanted) return wanted;
        for (var p = fmts; *p != AVSampleFormat.AV_SAMPLE_FMT_NONE; p++)
            if (FfmpegNative.av_get_packed_sample_fmt(*p) == packed) return *p;
        return *fmts;
    }

    public static bool isPlanar(this AVSampleFormat fmt) { return FfmpegNative.av_sample_fmt_is_planar(fmt) != 0; }

    public static uint bits_per_sample(this AVSampleFormat fmt) { return (uint)FfmpegNative.av_get_bytes_per_sample(fmt) << 3; }
}

/// <summary> What the reader finds out about an MPEG audio stream: where its frames lie in the file (after the tags),
/// the bit rate (kbit/s) and sample rate of its first frame, and the smallest and largest frame length (bytes). </summary>
public struct ParseAudioMpegStreamInfo
{
    public long Start;
    public long Size;
    public int Bitrate;
    public int MinSampleRate;
    public int MinFrameBitrate;
    public int MaxFrameBitrate;
}
#pragma warning restore 649
