// Stand-in for NAudio.Lame's LameMP3FileWriter (the LAME MP3 encoder for NAudio, which no registry serves):
// only the members that 009's archive calls. It encodes the samples written (16-bit PCM or 32-bit IEEE float, one or
// two channels) into a constant bit rate MP3 file through Debian's LAME library (libmp3lame0), by P/Invoke.
using System;
using System.IO;
using System.Runtime.InteropServices;
using NAudio.Wave;

namespace NAudio.Lame
{
    /// <summary>The ID3 tag of the file (none is written).</summary>
    public class ID3TagData
    {
    }

    public class LameMP3FileWriter : Stream
    {
        const string Lame = "libmp3lame.so.0";
        [DllImport(Lame)] static extern IntPtr lame_init();
        [DllImport(Lame)] static extern int lame_set_in_samplerate(IntPtr gfp, int rate);
        [DllImport(Lame)] static extern int lame_set_num_channels(IntPtr gfp, int channels);
        [DllImport(Lame)] static extern int lame_set_brate(IntPtr gfp, int kbps);
        [DllImport(Lame)] static extern int lame_init_params(IntPtr gfp);
        [DllImport(Lame)] static extern int lame_encode_buffer_ieee_float(IntPtr gfp, float[] left, float[] right, int samples, byte[] mp3, int size);
        [DllImport(Lame)] static extern int lame_encode_flush(IntPtr gfp, byte[] mp3, int size);
        [DllImport(Lame)] static extern int lame_close(IntPtr gfp);

        const int Frames = 4096;
        readonly WaveFormat _format;
        readonly FileStream _file;
        IntPtr _lame;
        // The bytes written and not yet encoded (whole frames are encoded once the block is full).
        readonly byte[] _block;
        int _count;
        readonly float[] _left = new float[Frames], _right = new float[Frames];
        readonly byte[] _mp3 = new byte[Frames * 5 / 4 + 7200];

        public LameMP3FileWriter(string outFileName, WaveFormat format, int bitRate, ID3TagData id3 = null)
        {
            bool pcm = format.Encoding == WaveFormatEncoding.Pcm && format.BitsPerSample == 16;
            if (!pcm && !(format.Encoding == WaveFormatEncoding.IeeeFloat && format.BitsPerSample == 32) || format.Channels > 2)
                throw new ArgumentException("Only 16-bit PCM or 32-bit IEEE float, one or two channels", "format");
            _format = format;
            BitRate = bitRate;
            _block = new byte[Frames * format.BlockAlign];
            _lame = lame_init();
            lame_set_in_samplerate(_lame, format.SampleRate);
            lame_set_num_channels(_lame, format.Channels);
            lame_set_brate(_lame, bitRate);
            if (lame_init_params(_lame) < 0)
            {
                lame_close(_lame);
                throw new ArgumentException("LAME does not take " + format + " at " + bitRate + " kbit/s");
            }
            _file = File.Create(outFileName);
        }

        public int BitRate { get; private set; }

        public override void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = Math.Min(count, _block.Length - _count);
                Buffer.BlockCopy(buffer, offset, _block, _count, n);
                _count += n;
                offset += n;
                count -= n;
                if (_count == _block.Length)
                    Encode();
            }
        }

        /// <summary>Encodes the whole frames of the block, as floats of full scale 1 (16-bit samples over 32768).</summary>
        void Encode()
        {
            int frames = _count / _format.BlockAlign, channels = _format.Channels;
            for (int i = 0; i < frames; i++)
                for (int c = 0; c < channels; c++)
                {
                    int at = i * _format.BlockAlign + c * _format.BitsPerSample / 8;
                    float v = _format.BitsPerSample == 16 ? BitConverter.ToInt16(_block, at) / 32768f : BitConverter.ToSingle(_block, at);
                    if (c == 0) _left[i] = v; else _right[i] = v;
                }
            Output(lame_encode_buffer_ieee_float(_lame, _left, channels == 2 ? _right : _left, frames, _mp3, _mp3.Length));
            _count -= frames * _format.BlockAlign;
            Buffer.BlockCopy(_block, frames * _format.BlockAlign, _block, 0, _count);
        }

        void Output(int size)
        {
            if (size < 0)
                throw new IOException("LAME error " + size);
            _file.Write(_mp3, 0, size);
        }

        public override void Flush() { _file.Flush(); }

        protected override void Dispose(bool disposing)
        {
            if (_lame != IntPtr.Zero)
            {
                try
                {
                    if (disposing)
                    {
                        Encode();
                        Output(lame_encode_flush(_lame, _mp3, _mp3.Length));
                        _file.Dispose();
                    }
                }
                finally
                {
                    lame_close(_lame);
                    _lame = IntPtr.Zero;
                }
            }
            base.Dispose(disposing);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { return _file.Length; } }
        public override long Position { get { return _file.Position; } set { throw new System.NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new System.NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
        public override void SetLength(long value) { throw new System.NotSupportedException(); }
    }
}
