/*
 * Reads raw PCM audio from a byte stream and hands it out as timed media samples, acting as its
 * own single media stream and seeker. Open must run first: it stores the format, sets the position
 * to zero and fixes each read at 1152 frames. Each GetMediaSample call reads one block through
 * Read, wraps it in CreateMediaSample and moves _position to the end of that sample. Setting
 * Position records the distance moved in _skipTo, and CreateMediaSample later uses it up by
 * discarding whole samples. All of this shared state is guarded by _sync.
 */
using TORBEVIA.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace TORBEVIA.Media
{
    internal class MediaCaptureStream : IMediaCaptureStream
    {
        private BinaryReader _binaryReader;
        /// <summary>
        /// Stays InvalidValue until Open sets it to zero in the format's sampling period.
        /// </summary>
        private MediaTime _position = MediaTime.InvalidValue;
        /// <summary>
        /// Holds one block of read bytes; Read fills it from index 0 with up to _totalBytesSample
        /// bytes.
        /// </summary>
        private readonly byte[] _buffer = new byte[32768];
        private readonly IDebugLogStream _debugLogStream;
        private readonly IMediaSystem _mediaSystem;
        private readonly IMediaBufferCache _mediaBufferCache;
        private readonly object _sync = new object();

        private MediaTime _zero;
        /// <summary>
        /// Forward distance still to be dropped after a Position change; InvalidValue when nothing
        /// is to be skipped.
        /// </summary>
        private MediaTime _skipTo = MediaTime.InvalidValue;
        private uint _totalBytesSample;
        private IAudioFormat _audioFmt;
        private bool _isDisposed;


        public string Name { get; private set; }

        public IEnumerable<IMediaStream> Streams { get; private set; }

        public MediaTime Position
        {
            get
            {
                MediaTime position;
                using (new DbgLock(_sync))
                {
                    position = _position;
                }

                return position;
            }
            set
            {
                MediaTime gainedValue;
                using (new DbgLock(_sync))
                {
                    // Setting the same position changes nothing, and any pending skip is kept.
                    if (_position == value)
                        return;

                    gainedValue = value;

                    // The value is converted to the stream's own sampling period, rounding to the
                    // nearest unit, so the subtraction below works in one period.
                    if (value.SamplingPeriod != _position.SamplingPeriod)
                    {
                        gainedValue.ChangeSampleDuration(_position.SamplingPeriod, Fractional.RoundType.Nearest);
                    }

                    // Only a positive difference drops data. Moving back gives a skip at or below
                    // zero, which the next sample clears without discarding anything, so the
                    // reader is not rewound and only the reported position changes.
                    _skipTo = gainedValue - _position;
                    _position = gainedValue;
                }
            }
        }

        public MediaTime Duration { get; private set; }

        #region Constructors


        public MediaCaptureStream(IMediaSystem media_system, IDebugLog debug_log, ICreatingParams prms = null)
        {
            // Both dependencies are required; prms may be null, which gives an empty Name.
            if (debug_log == null || media_system == null)
                throw new ArgumentNullException();

            _mediaSystem = media_system;
            _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(GetType().Name);

            Name = (prms != null) ? prms.RuntimeId : string.Empty;
            StreamId = string.Format("{0}.{1}", typeof(MediaCaptureStream).Name, Name);
            _debugLogStream = debug_log.GetStream(StreamId);
            // The capture object is the one and only entry in its own stream list.
            Streams = new List<IMediaStream> { this };
        }

        #endregion

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            using (new DbgLock(_sync))
            {
                MediaSample sample = CreateMediaSample();
                if (!sample.IsValid())
                    return sample;

                // An invalid sample, as at the end of input, leaves the position where it was.
                _position = sample.TimeStamp + sample.Duration;
                return sample;
            }
        }

        private int Read()
        {
            var bytesRead = 0;

            // Each call asks for a full block, which the stream may deliver in several pieces.
            var bytesToRead = (int)_totalBytesSample;

            while (_totalBytesSample > bytesRead)
            {
                int bytes = _binaryReader.Read(_buffer, bytesRead, bytesToRead);

                // At the end of input a partial block is returned as it is, and -1 only when
                // nothing at all was read.
                if (bytes == 0 || bytes == -1)
                    return (bytesRead > 0) ? bytesRead : -1;

                bytesRead += bytes;
                bytesToRead -= bytes;
            }
            return bytesRead;
        }

        private MediaSample CreateMediaSample()
        {
            MediaSample sample = MediaSample.InvalidValue;
            int bytesRead;

            while (true)
            {
                bytesRead = Read();
                if (bytesRead == -1 || bytesRead == 0)
                    return MediaSample.InvalidValue;

                sample = new MediaSample(this, _totalBytesSample, _debugLogStream.Parent, _mediaBufferCache);
                // Frames = bytes / BlockAlign. For example, a 4608-byte read with a BlockAlign of
                // 4 gives 1152 frames, and the duration is that count in the format's sampling
                // period.
                var ul = (uint)bytesRead / AudioFormatHelper.BlockAlign(_audioFmt);
                sample.Duration = new MediaTime(ul, _audioFmt.SamplingPeriod);

                // Uses up a pending skip. Moving 3000 frames ahead with 1152-frame samples drops
                // two samples (3000 to 1848, then to 696) and keeps the third once the rest falls
                // to -456; the kept sample is stamped with the new position.
                if (_skipTo.IsDefined)
                {
                    _skipTo -= sample.Duration;
                    if (_skipTo > _zero)
                    {
                        sample.Dispose();
                        continue;
                    }
                    _skipTo = MediaTime.InvalidValue;
                }
                break;
            }

            sample.TimeStamp = _position;
            // Only the bytes actually read are used, so a short final read yields a shorter sample.
            sample.Buffer.DataSize = bytesRead;
            // Copies the bytes read into the sample's unmanaged buffer.
            System.Runtime.InteropServices.Marshal.Copy(_buffer, 0, sample.Buffer.Data, sample.Buffer.DataSize);

            return sample;
        }

        public bool Open(Stream src_stream, IAudioFormat steam_format, MediaTime duration)
        {
            // Zero channels or zero bits per sample are rejected with an exception rather than a
            // false return, before any state is touched.
            if (steam_format.Channels == default(ulong) || steam_format.BitsPerSample == default(uint))
                throw new ArgumentException("steam_format.BitRate == default(ulong) || steam_format.Channels == default(ulong) || steam_format.BitsPerSample == default(uint)");

            try
            {
                Format = steam_format;
                _audioFmt = steam_format;
                _zero = new MediaTime(0, Format.SamplingPeriod);
                _position = _zero;

                // The reader owns src_stream because leaveOpen is false, so disposing the reader
                // closes it. The ASCII encoding only affects character reads, and this class only
                // reads bytes.
                _binaryReader = new BinaryReader(src_stream, Encoding.ASCII, false);
                // One read block is 1152 frames, so its byte count scales with BlockAlign.
                _totalBytesSample = AudioFormatHelper.BlockAlign(_audioFmt) * 1152;
                Duration = duration;
            }
            catch (Exception e)
            {
                // Any failure during setup is logged and reported as false.
                _debugLogStream.WriteException(e, null, "Open");
                return false;
            }
            return true;
        }

        public IMediaSeek GetSeeker()
        {
            return this;
        }

        public bool Equals(IMediaStream other)
        {
            return MediaStream.InternalEquals(this, other);
        }

        public string StreamId { get; private set; }

        public IMediaFormat Format { get; private set; }

        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            // Disposes the buffer cache once; later calls return early.
            _mediaBufferCache.Dispose();
        }
    }
}
