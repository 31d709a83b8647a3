// Stand-in for NAudio.Lame's LameMP3FileWriter (the LAME MP3 encoder, native, which no registry serves):
// only the members that 009's archive calls. No MP3 encoder is at hand, so the samples written go
// unencoded into a WAV file of the given name through NAudio's WaveFileWriter; the bit rate is kept.
using System.IO;
using NAudio.Wave;

namespace NAudio.Lame
{
    /// <summary>The ID3 tag of the file (none is written).</summary>
    public class ID3TagData
    {
    }

    public class LameMP3FileWriter : Stream
    {
        readonly WaveFileWriter _writer;

        public LameMP3FileWriter(string outFileName, WaveFormat format, int bitRate, ID3TagData id3 = null)
        {
            BitRate = bitRate;
            _writer = new WaveFileWriter(outFileName, format);
        }

        public int BitRate { get; private set; }

        public override void Write(byte[] buffer, int offset, int count) { _writer.Write(buffer, offset, count); }
        public override void Flush() { _writer.Flush(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _writer.Dispose();
            base.Dispose(disposing);
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { return _writer.Length; } }
        public override long Position { get { return _writer.Position; } set { throw new System.NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new System.NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
        public override void SetLength(long value) { throw new System.NotSupportedException(); }
    }
}
