using System;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// The custom I/O of the reader and the writer: FFmpeg's read, write and seek callbacks (for avio_alloc_context) on a
/// managed stream. Native memory, so that its pointer is the callbacks' opaque value; it holds the stream through a
/// GCHandle. The callbacks are static delegates, alive as long as the program.
/// </summary>
public unsafe struct FfmpegIOStubs
{
    public IntPtr read_packet;
    public IntPtr write_packet;
    public IntPtr seek;
    private IntPtr _holder;

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate int PacketFn(IntPtr opaque, byte* buf, int buf_size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    private delegate long SeekFn(IntPtr opaque, long offset, int whence);

    private static readonly PacketFn _Read = ReadPacket, _Write = WritePacket;
    private static readonly SeekFn _Seek = Seek;

    private sealed class Holder
    {
        public Stream Stream;
        public bool OwnsStream;
        public byte[] Scratch = new byte[0];
    }

    /// <summary> Stubs on the stream; with owns_stream, Delete closes it. </summary>
    public static FfmpegIOStubs* Create(Stream stream, bool owns_stream)
    {
        var stubs = (FfmpegIOStubs*)Marshal.AllocHGlobal(sizeof(FfmpegIOStubs));
        stubs->read_packet = stream.CanRead ? Marshal.GetFunctionPointerForDelegate(_Read) : IntPtr.Zero;
        stubs->write_packet = stream.CanWrite ? Marshal.GetFunctionPointerForDelegate(_Write) : IntPtr.Zero;
        stubs->seek = stream.CanSeek ? Marshal.GetFunctionPointerForDelegate(_Seek) : IntPtr.Zero;
        stubs->_holder = GCHandle.ToIntPtr(GCHandle.Alloc(new Holder { Stream = stream, OwnsStream = owns_stream }));
        return stubs;
    }

    public static void Delete(FfmpegIOStubs* stubs)
    {
        if (stubs == null) return;
        var handle = GCHandle.FromIntPtr(stubs->_holder);
        var holder = (Holder)handle.Target;
        if (holder.OwnsStream)
            holder.Stream.Dispose();
        else
            holder.Stream.Flush();
        handle.Free();
        Marshal.FreeHGlobal((IntPtr)stubs);
    }

    private static Holder Of(IntPtr opaque)
    {
        return (Holder)GCHandle.FromIntPtr(((FfmpegIOStubs*)opaque)->_holder).Target;
    }

    private static byte[] ScratchOf(Holder holder, int size)
    {
        if (holder.Scratch.Length < size) holder.Scratch = new byte[size];
        return holder.Scratch;
    }

    // No exception may leave a callback into native code: a failure is FFmpeg's error code.
    private static int ReadPacket(IntPtr opaque, byte* buf, int buf_size)
    {
        try
        {
            var holder = Of(opaque);
            var scratch = ScratchOf(holder, buf_size);
            int n = holder.Stream.Read(scratch, 0, buf_size);
            if (n <= 0) return FfmpegNative.AVERROR_EOF;
            Marshal.Copy(scratch, 0, (IntPtr)buf, n);
            return n;
        }
        catch (Exception) { return -5; /* AVERROR(EIO) */ }
    }

    private static int WritePacket(IntPtr opaque, byte* buf, int buf_size)
    {
        try
        {
            var holder = Of(opaque);
            var scratch = ScratchOf(holder, buf_size);
            Marshal.Copy((IntPtr)buf, scratch, 0, buf_size);
            holder.Stream.Write(scratch, 0, buf_size);
            return buf_size;
        }
        catch (Exception) { return -5; }
    }

    private static long Seek(IntPtr opaque, long offset, int whence)
    {
        try
        {
            var stream = Of(opaque).Stream;
            if ((whence & FfmpegNative.AVSEEK_SIZE) != 0) return stream.Length;
            switch (whence & ~FfmpegNative.AVSEEK_FORCE)
            {
                case 0: return stream.Seek(offset, SeekOrigin.Begin);
                case 1: return stream.Seek(offset, SeekOrigin.Current);
                case 2: return stream.Seek(offset, SeekOrigin.End);
            }
            return -22; // AVERROR(EINVAL)
        }
        catch (Exception) { return -5; }
    }
}

/// <summary>
/// The encoder's FIFO of PCM samples: FFmpeg's audio FIFO in the codec's sample format, so that the encoder takes its
/// frames of frame_size samples from it.
/// </summary>
public unsafe struct FfmpegFifoBufferPcm
{
    private AVAudioFifo* _fifo;
    private AVSampleFormat _format;
    private int _channels;

    public static FfmpegFifoBufferPcm* Create()
    {
        var fifo = (FfmpegFifoBufferPcm*)Marshal.AllocHGlobal(sizeof(FfmpegFifoBufferPcm));
        fifo->_fifo = null;
        fifo->_format = AVSampleFormat.AV_SAMPLE_FMT_NONE;
        fifo->_channels = 0;
        return fifo;
    }

    public static void Delete(FfmpegFifoBufferPcm* fifo)
    {
        if (fifo == null) return;
        fifo->Clear();
        Marshal.FreeHGlobal((IntPtr)fifo);
    }

    /// <summary> Empties the FIFO and makes it hold samples of the given format and channels. </summary>
    public bool Setup(AVSampleFormat format, int channels)
    {
        Clear();
        _fifo = FfmpegNative.av_audio_fifo_alloc(format, channels, 4096);
        _format = format;
        _channels = channels;
        return _fifo != null;
    }

    public void Clear()
    {
        if (_fifo != null) FfmpegNative.av_audio_fifo_free(_fifo);
        _fifo = null;
    }

    public int Size { get { return _fifo == null ? 0 : FfmpegNative.av_audio_fifo_size(_fifo); } }

    /// <summary> Writes samples given as one pointer per plane (one for packed formats). </summary>
    public bool Write(byte** planes, int samples)
    {
        return _fifo != null && FfmpegNative.av_audio_fifo_write(_fifo, (void**)planes, samples) == samples;
    }

    /// <summary> Reads up to the given number of samples into the planes; gives how many it read. </summary>
    public int Read(byte** planes, int samples)
    {
        return _fifo == null ? 0 : FfmpegNative.av_audio_fifo_read(_fifo, (void**)planes, samples);
    }
}
