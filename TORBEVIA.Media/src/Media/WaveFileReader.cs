using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary>
    /// The media system's own reader of RIFF/WAVE files with PCM (pcm.fixed.le) or IEEE float (pcm.float.le)
    /// data; it is its own only stream and gives the data as it is in the file, a tenth of a second a sample.
    /// </summary>
    internal class WaveFileReader : IMediaReader, IMediaStream
    {
        private const ushort WAVE_FORMAT_PCM = 1;
        private const ushort WAVE_FORMAT_IEEE_FLOAT = 3;
        private const ushort WAVE_FORMAT_EXTENSIBLE = 0xFFFE;

        private readonly IDebugLogStream _debugLogStream;
        private IMediaBufferCache _mediaBufferCache;
        private BinaryReader _reader;
        private long _dataStart;
        private long _frames;
        private long _position;
        private uint _blockAlign;
        private AudioFormat _format;
        private readonly IMediaStream[] _streams;

        public WaveFileReader(IMediaSystem media_system, IDebugLog debug_log, ICreatingParams prms = null)
        {
            if (media_system == null || debug_log == null)
                throw new ArgumentNullException();
            _mediaBufferCache = media_system.CreateMediaBufferCache(GetType().Name);
            Name = prms != null ? prms.RuntimeId : string.Empty;
            StreamId = string.Format("{0}.{1}", GetType().Name, Name);
            _debugLogStream = debug_log.GetStream(StreamId);
            _streams = new IMediaStream[] { this };
        }

        public string Url { get; private set; }
        public string Name { get; private set; }
        public string StreamId { get; private set; }
        public IMediaFormat Format { get { return _format; } }
        public IEnumerable<IMediaStream> Streams { get { return _streams; } }

        /// <summary> Opens the file; out_stream_format is not used, the data keeps the file's format. </summary>
        public bool Open(string url, IAudioFormat out_stream_format = null)
        {
            Url = url;
            try
            {
                _reader = new BinaryReader(File.OpenRead(url));
                if (ReadId() != "RIFF")
                    return Fail();
                _reader.ReadUInt32();
                if (ReadId() != "WAVE")
                    return Fail();
                ushort tag = 0, channels = 0, bits = 0;
                uint rate = 0;
                while (_reader.BaseStream.Position + 8 <= _reader.BaseStream.Length)
                {
                    var id = ReadId();
                    var size = _reader.ReadUInt32();
                    var next = _reader.BaseStream.Position + size + (size & 1);
                    if (id == "fmt ")
                    {
                        tag = _reader.ReadUInt16();
                        channels = _reader.ReadUInt16();
                        rate = _reader.ReadUInt32();
                        _reader.ReadUInt32();
                        _blockAlign = _reader.ReadUInt16();
                        bits = _reader.ReadUInt16();
                        if (tag == WAVE_FORMAT_EXTENSIBLE && size >= 26)
                        {
                            // cbSize, valid bits and channel mask come before the sub format, whose first two
                            // bytes are the format tag.
                            _reader.ReadBytes(8);
                            tag = _reader.ReadUInt16();
                        }
                    }
                    else if (id == "data")
                    {
                        _dataStart = _reader.BaseStream.Position;
                        var available = _reader.BaseStream.Length - _dataStart;
                        if (_blockAlign == 0 || channels == 0 || rate == 0)
                            return Fail();
                        _frames = Math.Min(size, available) / _blockAlign;
                        break;
                    }
                    _reader.BaseStream.Position = next;
                }
                string encoding;
                if (tag == WAVE_FORMAT_PCM)
                    encoding = "pcm.fixed.le";
                else if (tag == WAVE_FORMAT_IEEE_FLOAT)
                    encoding = "pcm.float.le";
                else
                    return Fail();
                if (_dataStart == 0)
                    return Fail();
                _format = new AudioFormat(rate, channels, encoding, bits);
                _position = 0;
                _reader.BaseStream.Position = _dataStart;
                return true;
            }
            catch (Exception e)
            {
                _debugLogStream.WriteException(e, url, "Open");
                return Fail();
            }
        }

        private bool Fail()
        {
            if (_reader != null)
                _reader.Dispose();
            _reader = null;
            return false;
        }

        private string ReadId()
        {
            return Encoding.ASCII.GetString(_reader.ReadBytes(4));
        }

        public MediaSample GetMediaSample(IMediaSampleContext context = null)
        {
            if (_reader == null || _position >= _frames)
                return MediaSample.InvalidValue;
            var frames = Math.Min(_frames - _position, Math.Max(_format.SampleFrequency() / 10, 1));
            var bytes = _reader.ReadBytes((int)(frames * _blockAlign));
            frames = bytes.Length / _blockAlign;
            if (frames == 0)
                return MediaSample.InvalidValue;
            var sample = new MediaSample(this, _mediaBufferCache.ObtainMediaBuffer((int)(frames * _blockAlign)),
                new MediaTime(_position, _format.SamplingPeriod), new MediaTime(frames, _format.SamplingPeriod));
            sample.Buffer.SetData(bytes, (int)(frames * _blockAlign));
            _position += frames;
            return sample;
        }

        public IMediaSeek GetSeeker()
        {
            return this;
        }

        public MediaTime Position
        {
            get { return new MediaTime(_position, _format.SamplingPeriod); }
            set
            {
                var position = value;
                position.ChangeSampleDuration(_format.SamplingPeriod);
                _position = Math.Max(0, Math.Min(position.SamplePosition, _frames));
                _reader.BaseStream.Position = _dataStart + _position * _blockAlign;
            }
        }

        public MediaTime Duration
        {
            get { return new MediaTime(_frames, _format.SamplingPeriod); }
        }

        public bool Equals(IMediaStream other)
        {
            return MediaStream.InternalEquals(this, other);
        }

        public void Dispose()
        {
            Fail();
            if (_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }
        }
    }
}
