/*
 * Serves a cached signalogram from its parent node as a stream of interleaved 32-bit float
 * samples. The constructor derives a rate 32 times coarser than the node's source, subscribes to
 * the node's SampleReaded event and records how far the cache is filled. GetMediaSample hands out
 * blocks of up to 1152 frames from the node's CacheList. Before it copies a block, it blocks on a
 * manual-reset event until the node's loading has passed that block's end, and SampleReadedHandler
 * opens the event. Position moves the read index, and Dispose detaches the source from the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TORBEVIA.Core;
using TORBEVIA.Diagnostics;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Represent pcm.float.le float - you can set float value from -1 to 1 and get from -1 to 1 too.
    /// </summary>
    public class AudioSigCacheMediaSource : IMediaSource, IMediaSeek
    {
        /// <summary>
        /// Frames per block; each block holds this many values for each channel, so two channels
        /// give 2304 floats, or 9216 bytes.
        /// </summary>
        private const int _blockSize = 1152;

        private object _syncObject = new object();
        private ManualResetEventSlim _waitHandleEvent;

        AudioSigCacheNode _parentNode;
        private IMediaStream _currentStream;
        private IDebugLogStream _debugLogStream;
        private IMediaSystem _mediaSystem;
        private IMediaBufferCache _mediaBufferCache;
        /// <summary>
        /// _index, _maxIndex and _loadedIndex count interleaved float values, not frames: _maxIndex
        /// is the end of the block being read and _loadedIndex how far the node has filled the
        /// cache.
        /// </summary>
        long _index;
        long _maxIndex;
        long _loadedIndex;
        Fractional _rate;
        MediaTime _duration;

        public AudioSigCacheMediaSource(AudioSigCacheNode Node, IDebugLog debugLog, IMediaSystem meSys, ICreatingParams prms)
        {


            if ((_parentNode = Node) == null)
            {
                throw new ArgumentNullException();
            }

            if (null == debugLog)
            {
                throw new ArgumentNullException();
            }

            if (meSys == null)
            {
                throw new ArgumentNullException();
            }

            Name = (null == prms) ? string.Empty : prms.RuntimeId;
            _debugLogStream = debugLog.GetStream(string.Format("{0}.{1}", GetType().Name, Name));
            _mediaSystem = meSys;
            _mediaBufferCache = _mediaSystem.CreateMediaBufferCache(GetType().Name);
            // One output frame spans 32 source periods: a 1/48000 period becomes 32/48000, reduced
            // to 1/1500, and the duration is re-expressed in that period with nearest rounding.
            _rate = Node.Duration.SamplingPeriod;
            _rate.ScaleNumerator(32);
            _rate.Reduce();
            _duration = Node.Duration;
            _duration.ChangeSampleDuration(_rate, Fractional.RoundType.Nearest);

            //Создаем свой MS родной и свое описание родного формата, в котором звук уже будет в не сжатом формате.
            var v = Node.Streams.First(o => o.Format.FormatType==EMediaFormatType.Audio);
            // The cache stream copies encoding, bit depth and bit rate from the node's first audio
            // stream but uses the coarser rate and the node's channel count.
            var a = (IAudioFormat)v.Format;
            var form = new AudioFormat(_rate,_parentNode.ChannelCount, a.Encoding,a.BitsPerSample,a.BitRate);
            _currentStream = new MediaStream("AudioSigCacheMediaSourceID", form);
            // The handler is hooked before the node's counts are read, and they are read under its
            // lock, so a cache that fills in between still sets the event. The event starts set
            // once anything is loaded; otherwise reads wait for loaded counts from SampleReaded.
            _waitHandleEvent = new ManualResetEventSlim(false);
            _parentNode.SampleReaded += SampleReadedHandler;
            using (new DbgLock(_syncObject))
            {
                _loadedIndex = Node.SampleReadedCount;
                if (Node.CacheFilled || _loadedIndex > 0)
                {
                    _waitHandleEvent.Set();
                }
            }
        }

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            // While nothing is cached, the call blocks until the loader signals; an event that is
            // already set while the list is empty is logged as an error before waiting.
            if (this._parentNode.CacheList.Count == 0)
            {
                if (this._waitHandleEvent.IsSet)
                {
                    this._debugLogStream.Write(LogLevelEnum.Error, string.Empty, "GetMediaSample");
                }
                this._waitHandleEvent.Wait();
            }

            // Вычисляем количество считываемых семплов и нужную позицию
            uint channels =this._parentNode.ChannelCount;
            List<CacheContainer> cacheList;
            long maxSize;
            long length;
            using (var lock1 = new DbgLock(_syncObject))
            {
                cacheList = this._parentNode.CacheList;
                maxSize = this._parentNode.MaxLength;
                // Once the index reaches the node's MaxLength, the stream ends with an invalid
                // sample.
                if (_index >= maxSize)
                {
                    return MediaSample.InvalidValue;
                }

                // Example: at index 0 with two channels the block end is 2304, clipped to
                // MaxLength; if that end lies beyond what is loaded, the event is reset so the
                // Wait below blocks until SampleReadedHandler reports enough values.
                _maxIndex = _index + channels * _blockSize;
                if (_maxIndex > maxSize)
                {
                    _maxIndex = maxSize;
                }

                length = _maxIndex - _index;
                if (_maxIndex > _loadedIndex)
                {
                    _waitHandleEvent.Reset();
                }
            }
            _waitHandleEvent.Wait();

            // Each value takes 4 bytes; timestamp and duration divide the value counts by the
            // channel count to get frames at the coarse rate.
            var mediaSample = new MediaSample(_currentStream,
                (uint) (length * 4), _debugLogStream.Parent, _mediaBufferCache);
            mediaSample.TimeStamp = new MediaTime(_index / channels, _rate);
            mediaSample.Duration = new MediaTime(length / channels, _rate);
            var dst = mediaSample.Buffer.Data;
            // The copy runs under the same lock as the Position setter, so _index cannot be moved
            // in the middle of a block.
            var locksync2 = new DbgLock(_syncObject);
            try
            {
                while (length > 0)
                {
                    CacheContainer result;
                    using (new DbgLock(cacheList))
                    {
                        // The container holding _index is looked up under the list's own lock,
                        // since the loader adds containers to it; a block may span several
                        // containers, and each pass copies what one of them holds.
                        result = cacheList.Find(o => o.LowerBound <= _index && _index < o.LowerBound + o.Fullness);
                    }
                    if (result == null)
                    {
                        // Этот container был пустой, или мы обработали все кэши но маллоченный blockSize не занят
                        _debugLogStream.Write(LogLevelEnum.Error, "CacheContainer can not found", "GetMediaSample");
                        break;
                    }
                    // start is the offset inside the container, and count is what it holds from
                    // there, clipped to what the block still needs; offsets are scaled by 4 bytes
                    // per value.
                    int start = (int)(_index - result.LowerBound);
                    int count = result.Fullness - start;
                    if (count == 0)
                    {
                        break;
                    }
                    if (count > length)
                    {
                        count = (int)length;
                    }
                    IntPtr dt = IntPtr.Add(result.Data, start * 4);
                    IntPtrExtension.MemCpy(dst, dt, new UIntPtr((uint) (count*4)));
                    length -= count;
                    dst = IntPtr.Add(dst, count * 4);
                    _index += count;
                }
            }
            finally
            {
                locksync2.Dispose();
            }
            return mediaSample;
        }

        /// <summary>
        /// Runs when the node reports a new loaded count. The count is always stored, but the event
        /// is opened only when it is closed and the count has reached the current block end.
        /// </summary>
        private void SampleReadedHandler(long loadedIndex)
        {
            using (new DbgLock(_syncObject))
            {
                _loadedIndex = loadedIndex;
                if (_waitHandleEvent.IsSet)
                {
                    return;
                }
                if (_maxIndex > _loadedIndex)
                {
                    return;
                }
                _waitHandleEvent.Set();
            }
        }
        #region IMediaSource Members

        public IEnumerable<IMediaStream> Streams
        {
            get
            {
                return new[] { _currentStream };
            }
        }

        public IMediaSeek GetSeeker()
        {
            return this;
        }

        #endregion

        #region IMediaSeek interface implementation

        /// <summary>
        /// The getter turns the value index back into frames at the coarse rate; the setter first
        /// converts any incoming time to that rate and then stores frames times channels.
        /// </summary>
        public MediaTime Position
        {
            get
            {
                long pos = _index / _parentNode.ChannelCount;
                var mt = new MediaTime(pos, _rate);
                return mt;
            }
            set
            {
                var mt = value;
                if (_rate != mt.SamplingPeriod)
                {
                    mt.ChangeSampleDuration(_rate, Fractional.RoundType.Nearest);
                }
                using (new DbgLock(_syncObject))
                {
                    _index = mt.SamplePosition * _parentNode.ChannelCount;
                }
            }
        }

        public MediaTime Duration
        {
            get { return _duration; }
        }

        #endregion
        public string Name { get; private set; }

        private string _toStringVal;
        public override string ToString()
        {
            if (String.IsNullOrEmpty(_toStringVal))
            {
                // With an empty Name the trailing dot is trimmed, leaving just the type name; the
                // text is built once and reused.
                var r = String.Format("{0}.{1}", GetType().Name, Name).TrimEnd(new[] { '.' });
                return (_toStringVal = r);
            }
            return _toStringVal;
        }

        #region IDisposable Members

        private bool _isDisposed = false;
        public void Dispose()
        {
            // Repeated calls do nothing; the handler is detached and the source unregistered from
            // the node before the event it sets is disposed.
            if(_isDisposed){return;}
            _isDisposed = true;
            _parentNode.SampleReaded -= SampleReadedHandler;
            _parentNode.RemoveSource(this);
            _waitHandleEvent.Dispose();
            if (_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }
        }

        #endregion
    }
}
