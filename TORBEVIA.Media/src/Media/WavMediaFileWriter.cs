using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary>
    /// The media system's own WAV writer, "TORBEVIA.wav": the writer that the file writer nodes take when none is
    /// named. It writes the first audio stream it is given, in the stream's PCM format, as a RIFF/WAVE file.
    /// </summary>
    [Export(typeof(IMediaFileWriterFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class WavMediaFileWriterFactory : IMediaFileWriterFactory
    {
        public const string WriterId = "TORBEVIA.wav";

        private readonly IDebugLog _debugLog;
        private readonly IMediaFileWriterInfo[] _writers =
        {
            new MediaFileWriterInfo(WriterId, "WAV file writer", "Microsoft RIFF/WAVE media container", new MediaFileInfo(".wav", true),
                new IMediaFormatInfo[]
                {
                    new MediaFormatInfo(EMediaFormatType.Audio, "pcm.fixed.le"),
                    new MediaFormatInfo(EMediaFormatType.Audio, "pcm.float.le")
                })
        };

        [ImportingConstructor]
        public WavMediaFileWriterFactory(IDebugLog debugLog)
        {
            if ((_debugLog = debugLog) == null)
                throw new ArgumentNullException();
        }

        public void SetMediaSystem(IMediaSystem media_system)
        {
        }

        public IEnumerable<IMediaFileWriterInfo> GetItemsInfo()
        {
            return _writers;
        }

        IEnumerable IFactoryBase.GetItemsInfo()
        {
            return GetItemsInfo();
        }

        public IMediaFileWriter CreateItem(IMediaFileWriterInfo info, ICreatingParams prms)
        {
            return new WavMediaFileWriter(_debugLog, prms);
        }
    }

    internal class WavMediaFileWriter : IMediaFileWriter
    {
        private const int HeaderDataSizeOffset = 4;

        private readonly IDebugLogStream _debugLogStream;
        private Stream _stream;
        private bool _ownsStream;
        private BinaryWriter _writer;
        private IMediaStream _mediaStream;
        private IAudioFormat _format;
        private long _riffSizePosition;
        private long _dataSizePosition;
        private long _dataBytes;
        private bool _started;

        public WavMediaFileWriter(IDebugLog debugLog, ICreatingParams prms)
        {
            _debugLogStream = debugLog.GetStream(string.Format("{0}.{1}", GetType().Name, prms != null ? prms.RuntimeId : string.Empty).TrimEnd('.'));
        }

        public bool Init(string url, IEnumerable<IMediaStream> streams)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(url));
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            return Init(File.Create(url), streams, true);
        }

        public bool Init(Stream out_stream, IEnumerable<IMediaStream> streams)
        {
            return Init(out_stream, streams, false);
        }

        private bool Init(Stream out_stream, IEnumerable<IMediaStream> streams, bool owns_stream)
        {
            Close();
            _stream = out_stream;
            _ownsStream = owns_stream;
            _mediaStream = streams == null ? null : streams.FirstOrDefault(s => s.Format is IAudioFormat && ((IAudioFormat)s.Format).IsPcmFormat());
            if (_mediaStream == null)
            {
                _debugLogStream.Write(LogLevelEnum.Error, "No PCM audio stream to write", "Init");
                Close();
                return false;
            }
            _format = (IAudioFormat)_mediaStream.Format;
            return true;
        }

        public bool Start()
        {
            if (_stream == null || _started)
                return false;
            _writer = new BinaryWriter(_stream);
            _writer.Write(new[] { (byte)'R', (byte)'I', (byte)'F', (byte)'F' });
            _riffSizePosition = _stream.Position;
            _writer.Write(0u);
            _writer.Write(new[] { (byte)'W', (byte)'A', (byte)'V', (byte)'E' });
            _format.CreateWaveAudioFmtChunkFormatter().WriteChunk(_writer);
            _writer.Write(new[] { (byte)'d', (byte)'a', (byte)'t', (byte)'a' });
            _dataSizePosition = _stream.Position;
            _writer.Write(0u);
            _dataBytes = 0;
            _started = true;
            return true;
        }

        public bool SetMediaSample(MediaSample sample, IMediaSampleContext context = null)
        {
            if (!_started)
                return false;
            if (!sample.IsValid() || !Equals(sample.Stream, _mediaStream))
                return true;
            var bytes = new byte[sample.Buffer.DataSize];
            System.Runtime.InteropServices.Marshal.Copy(sample.Buffer.Data, bytes, 0, bytes.Length);
            _writer.Write(bytes);
            _dataBytes += bytes.Length;
            return true;
        }

        /// <summary> Writes the sizes into the header and closes the file. </summary>
        public void Stop()
        {
            if (_started)
            {
                _started = false;
                if ((_dataBytes & 1) != 0)
                    _writer.Write((byte)0);
                var end = _stream.Position;
                _stream.Position = _dataSizePosition;
                _writer.Write((uint)_dataBytes);
                _stream.Position = _riffSizePosition;
                _writer.Write((uint)(end - _riffSizePosition - HeaderDataSizeOffset));
                _stream.Position = end;
                _writer.Flush();
            }
            Close();
        }

        private void Close()
        {
            if (_stream != null && _ownsStream)
                _stream.Dispose();
            _stream = null;
            _writer = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
