/*
 * Presents a media reader whose audio output is already decoded. Open creates a reader and a
 * matching decoder and wraps the decoder in a StreamProcessorNode fed by the reader's first audio
 * stream; later calls pull samples through that node. If the decoder runs dry before the reported
 * Duration, GetMediaSample generates further samples up to Duration, tracked by
 * _internalPosForTailTrailing and _zeroSamplesToGen. Position and Duration go through the node's
 * seeker. Streams, GetMediaSample, Position and Duration throw until Open succeeds.
 */
using TORBEVIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TORBEVIA.Media
{
    class MediaReaderWithDecoder : IMediaReader
    {
        #region Constants
        private const string OPEN_ERROR = "IMediaReader not opened";
        #endregion

        #region Fields

        private readonly IMediaSystem _mediaSystem;

        /// <summary>
        /// Buffer cache that generated tail samples are allocated from; it is disposed with the
        /// reader.
        /// </summary>
        private IMediaBufferCache _mediaBufferCache;

        private readonly IMediaFormat _format;
        private readonly MediaReaderType _mrt;

        private IMediaReader _reader;
        private IStreamProcessorNode _decoderNode;

        private readonly IDebugLogStream _debugStream;
        /// <summary>
        /// Timestamp of the next generated tail sample; it stays invalid while samples still come
        /// from the decoder.
        /// </summary>
        private MediaTime _internalPosForTailTrailing;
        /// <summary>
        /// Samples still to generate before the tail reaches Duration.
        /// </summary>
        private long _zeroSamplesToGen = 0;

        #endregion

        #region IMediaReader impllemntation

        public string Url
        {
            get { return _reader.Url; }
        }

        public MediaReaderWithDecoder(IMediaSystem media_system, IDebugLog debug_log
            , IMediaFormat format, MediaReaderType mrt = MediaReaderType.Auto
            , ICreatingParams prms = null)
        {
            if ((_mediaSystem = media_system) == null || debug_log == null)
                throw new ArgumentNullException();

            _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(GetType().Name);

            _format = format;
            _mrt = mrt;

            Name = prms != null ? prms.RuntimeId : string.Empty;
            _debugStream = debug_log.GetStream(string.Format("{0}.{1}", GetType().Name, Name));
        }

        public bool Open(string url, IAudioFormat out_steam_format = null)
        {
            // Open can be repeated: the previous node and reader are disposed first, node before
            // reader.
            if (_decoderNode != null)
            {
                _decoderNode.Dispose();
                _decoderNode = null;
            }
            if (_reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }
            _reader = _mediaSystem.CreateMediaReader(url, _mrt, out_steam_format);
            // A null reader means the url could not be opened; false is returned and nothing is
            // kept.
            if (_reader == null)
                return false;

            var mdt = MediaDecoderType.Auto;
            // An FFMpeg reader gets an FFMpeg decoder; other reader types let the system choose.
            if (_mrt == MediaReaderType.FFMpeg)
                mdt = MediaDecoderType.FFMpeg;

            var dec = _mediaSystem.CreateDecoder(mdt);
            if (dec == null)
            {
                // On decoder failure the new reader is released, so a failed Open leaves no reader
                // behind.
                _reader.Dispose();
                _reader = null;
                return false;
            }

            _decoderNode = new StreamProcessorNode(dec, _debugStream.Parent, _format
                , null);

            _decoderNode.SetMediaSource(_reader);

            // First throws InvalidOperationException when the reader has no audio stream.
            _decoderNode.InStream = _reader.Streams
                .First(o => o.Format.FormatType == EMediaFormatType.Audio);

            // A fresh open starts with no tail in progress.
            _internalPosForTailTrailing.SetInvalid();
            _zeroSamplesToGen = 0;

            return true;
        }

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if (_decoderNode == null)
                throw new Exception(OPEN_ERROR);

            var result = MediaSample.InvalidValue;
            // Once the tail has started, the decoder is not asked again until Open or a Position
            // set resets the tail.
            if (!_internalPosForTailTrailing.IsDefined)
            {
                result = _decoderNode.GetMediaSample(context);
                if (!result.IsValid())
                {
                    var pos = this.Position;
                    var dur = this.Duration;
                    // Example: if the decoder stops at sample 47000 of a 48000-sample Duration,
                    // 1000 tail samples are scheduled starting at 47000.
                    if (pos < dur)
                    {
                        _internalPosForTailTrailing = pos;
                        _zeroSamplesToGen = dur.SamplePosition - pos.SamplePosition;
                    }
                }
            }

            if (!result.IsValid() && _zeroSamplesToGen > 0)
            {
                var audioFormat = _decoderNode.OutStream.Format as IAudioFormat;
                // Without an audio output format nothing is generated and the count is left
                // unchanged, so an invalid sample is returned.
                if (audioFormat != null)
                {
                    uint sampleCount = AudioFormatHelper.FormatBlockingSize(audioFormat);
                    // A blocking size under 100 is replaced by chunks of 1024 samples.
                    if (sampleCount < 100) // Заглушка
                        sampleCount = 1024;

                    // The chunk is capped by what remains. With 1000 left and a chunk of 1024, one
                    // chunk of 1000 is made; the count then reaches zero and later calls return
                    // invalid samples.
                    if (sampleCount > _zeroSamplesToGen)
                        sampleCount = (uint)_zeroSamplesToGen;
                    if (sampleCount > 0)
                    {
                        // Byte size is sample count times BlockAlign, so 1000 samples with a
                        // 4-byte block take 4000 bytes. The duration uses the tail position's
                        // sampling period.
                        result = new MediaSample(_decoderNode.OutStream
                                              , sampleCount * AudioFormatHelper.BlockAlign(audioFormat) // Только для линейных форматов
                                              , _debugStream.Parent, _mediaBufferCache)
                        {
                            TimeStamp = _internalPosForTailTrailing,
                            Duration = new MediaTime(sampleCount, _internalPosForTailTrailing.SamplingPeriod)
                        };
                        // Advances by the sample count so the next chunk's timestamp follows this
                        // one.
                        _internalPosForTailTrailing += sampleCount;
                    }

                    _zeroSamplesToGen -= sampleCount;
                }
            }

            return result;
        }

        public IEnumerable<IMediaStream> Streams
        {
            get { 
                if (_decoderNode == null)
                    throw new Exception(OPEN_ERROR);
                return _decoderNode.Streams; 
            }
        }

        #endregion

        #region IMediaSeekSourse

        public IMediaSeek GetSeeker()
        {
            return this;
        }

        #endregion

        #region IMediaSeek

        public MediaTime Position
        {
            get
            {
                if (_decoderNode == null)
                    throw new Exception(OPEN_ERROR);

                var seeker = _decoderNode.GetSeeker();
                if (seeker == null)
                    return MediaTime.InvalidValue;

                // During the tail the generated position is reported instead of the seeker's, so
                // callers see it advance toward Duration.
                if (_internalPosForTailTrailing.IsDefined)
                    return _internalPosForTailTrailing;

                return seeker.Position;
            }

            set
            {
                if (_decoderNode == null)
                    throw new Exception(OPEN_ERROR);

                var seeker = _decoderNode.GetSeeker();
                if (seeker == null)
                    throw new NotSupportedException();

                seeker.Position = value;

                // Seeking clears the tail, so samples come from the decoder again at the new
                // position.
                _internalPosForTailTrailing.SetInvalid();
                _zeroSamplesToGen = 0;
            }
        }

        public MediaTime Duration
        {
            get
            {
                if (_decoderNode == null)
                    throw new Exception(OPEN_ERROR);

                var seeker = _decoderNode.GetSeeker();
                if (seeker == null)
                    return MediaTime.InvalidValue;

                return seeker.Duration;
            }
        }
        #endregion

        #region IName impllemntation
        public string Name { get; private set; }
        #endregion

        #region Overrides of ToStringBase

        private volatile string _toStringVal;
        public override string ToString()
        {
            return string.IsNullOrEmpty(_toStringVal)
                ? (_toStringVal = string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.'))
                : _toStringVal;
        }
        #endregion

        #region IDisposable impplementation
        private bool _isDisposed = false;
        public void Dispose()
        {
            if (_isDisposed)
                return;
            _isDisposed = true;

            if (_decoderNode != null)
                _decoderNode.Dispose();
            if (_reader != null)
                _reader.Dispose();
            if (_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }
        }
        #endregion
    }
}
