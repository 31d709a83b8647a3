/*
 * Builds and holds a signalogram cache, a downsampled float copy of an audio source kept in
 * unmanaged blocks. SetMediaSource checks that the source is pcm.float.le audio, sizes the cache
 * and starts a background task. That task reads the cache from a storage file, or builds it from
 * the source and writes it out. Progress is published through SampleReaded and SampleReadedCount,
 * which the AudioSigCacheMediaSource instances made by CreateSource wait on. Dispose waits for the
 * task before it frees the sources and containers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary>
    /// One unmanaged block of 4-byte values: LowerBound is the index of its first value within the
    /// whole cache, and Fullness is how many of its values are valid, so readers use the range from
    /// LowerBound up to LowerBound + Fullness.
    /// </summary>
    public class CacheContainer : IDisposable
    {
        public const int defSizeProp = 8192;

        public long LowerBound;
        public int Fullness;
        public int Size;
        public IntPtr Data;

        public CacheContainer() : this(defSizeProp)
        {
        }

        /// <summary>
        /// Size counts values, not bytes; the buffer is Size × 4 bytes and zero-filled, and a
        /// non-positive size throws.
        /// </summary>
        public CacheContainer(int sizeInSmpl)
        {
            if ((Size = sizeInSmpl) <= 0)
            {
                throw new ArgumentException();
            }
            var sizeInByte = sizeInSmpl*4;
            Data = Marshal.AllocHGlobal(sizeInByte);
            IntPtrExtension.MemSet(Data, 0, sizeInByte);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _isDisposed;
        private void Dispose(bool disposing)
        {
            if(_isDisposed){return;}
            _isDisposed = true;
            if (Data != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(Data);
                Data = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Reaching the finalizer means Dispose was skipped: the memory is still freed, and a debug
        /// assertion reports the type name.
        /// </summary>
        ~CacheContainer()
        {
            Dispose(false);
            Diagnostics.Debug.Assert(false, string.Format("{0} was not disposed!", GetType().Name));
        }

        #endregion
    }

    public partial class AudioSigCacheNode : MediaSinkBase, IAudioSigCacheNode
    {
        private const string _pathProp = "Path";
        internal const string FormatProp = "Format";
        internal const string SampleProp = "Samples";
        private const string _dataLoadException = "Cache Data is not loaded. Please call GetMediaSample or LoadData";
        private const string _samplePartProp = "SamplesPart";
        internal const string ChannelsCountProp = "Channels";
        /// <summary>
        /// One cache value per channel stands for 32 source samples; the sources scale the time
        /// rate by the same 32.
        /// </summary>
        internal const int Denominator = 32;
        private IMediaSystem _mediaSystem;
        private string _storagePath;
        private MediaTime _duration;
        private IMediaSeek _seekSource;
        private List<IMediaSource> _sources = new List<IMediaSource>();
        private Task _loadedTask;
        private uint _channelsCount = 0;
        /// <summary>
        /// Shared with the sources and the loader; code that adds or scans containers locks on this
        /// list.
        /// </summary>
        public readonly List<CacheContainer> CacheList = new List<CacheContainer>();

        public AudioSigCacheNode(IMediaSystem meSys, IDebugLog dbgLog, string storagePath, ICreatingParams prms = null)
            : base(dbgLog, prms)
        {
            if (string.IsNullOrEmpty(_storagePath = storagePath))
            {
                throw new ArgumentNullException();
            }

            if (meSys == null)
            {
                throw new ArgumentNullException();
            }
            _mediaSystem = meSys;
        }
        
        /// <summary>
        /// Each source is registered so that Dispose can release it, and it unregisters itself
        /// through RemoveSource when disposed.
        /// </summary>
        public IMediaSource CreateSource()
        {
            var source = new AudioSigCacheMediaSource(this, _debugLogStream.Parent,_mediaSystem,null);
            using (new DbgLock(_sources))
            {
                _sources.Add(source);
            }

            return source;
        }

        public void RemoveSource(AudioSigCacheMediaSource source)
        {
            using (new DbgLock(_sources))
            {
                _sources.Remove(source);
            }
        }

        /// <summary>
        /// Returns a snapshot array, so callers can enumerate it while sources are added or
        /// removed.
        /// </summary>
        public IEnumerable<IMediaSource> Sources
        {
            get
            {
                IMediaSource[] sources;
                using (new DbgLock(_sources))
                {
                    sources = _sources.ToArray();
                }
                return sources;
            }
        }

        public override MediaTime Position
        {
            get
            {
                throw new NotSupportedException();
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        public override MediaTime Duration
        {
            get { return _duration; }
        }

        /// <summary>
        /// Only one source can be set, and a second call throws. A null source, a source without a
        /// seeker, or a first stream that is not pcm.float.le audio also throws.
        /// </summary>
        public override void SetMediaSource(IMediaSource source)
        {
            if (_mediaSource != null)
            {
                throw new ArgumentException("Media Source is allready installed");
            }

            if ((_mediaSource = source) == null)
            {
                throw new ArgumentNullException("Source can not be a null");
            }

            if ((_seekSource = _mediaSource.GetSeeker()) == null)
            {
                throw new NotSupportedException();
            }

            _duration = _seekSource.Duration;

            var first = _mediaSource.Streams.First();
            var fmt = first.Format as IAudioFormat;
            var fmtAudio = fmt;
            if (fmt == null || fmtAudio.Encoding != "pcm.float.le")
            {
                throw new NotSupportedException();
            }
            _channelsCount = fmtAudio.Channels;

            //Make align like in oscill.cpp.
            long len = _duration.SamplePosition;
            // MaxLength counts cache values: source frames times channels over 32, rounded down;
            // for example, 48001 frames in stereo give 96002 / 32 = 3000.
            MaxLength = len*_channelsCount/Denominator;
            // For capacity the frame count is rounded up to a multiple of 32 instead: 48001
            // becomes 48032, giving 1501 per channel and 3002 values, and with 8192 values per
            // container that is (3002 + 8191) / 8192 = 1 container.
            len = (len + Denominator - 1) & ~(Denominator - 1);
            len /= Denominator;
            len *= _channelsCount;

            // Please review CacheContainer.defSizeProp
            long containerNumRaw = len + CacheContainer.defSizeProp - 1;
            const int containerSize = CacheContainer.defSizeProp;
            long containerNum = containerNumRaw / containerSize;
            // Only presizes the list; the loader adds the containers later.
            CacheList.Capacity = (int) containerNum;

            //Try read from file.
            _loadedTask = Task.Run(() =>
                {
                    // A stored cache is used when one can be read; otherwise the cache is built
                    // from the source and then saved as float data.
                    if (ReadSignCacheFromFile()) return;
                    CreateSignCacheFromMediaSource();
                    WriteSignCacheToFile(SignalogramCacheFormat.Float);
                });
        }

        /// <summary>
        /// Only sources that expose a URL can have a stored cache. When the stored containers stop
        /// short of MaxLength, a zero-filled container covering the gap is appended and marked
        /// full. The full count is then announced and CacheFilled is set.
        /// </summary>
        private bool ReadSignCacheFromFile()
        {
            var mr = _mediaSource as IMediaReader;
            if (mr == null) return false;
            var url = mr.Url;
            var rd = new AudioSigCacheStorage(url, _debugLogStream.Parent, _storagePath);
            IValueContainer param;
            if (!rd.ReadSignalogram(CacheList, out param)) return false;
            var last = CacheList.Last();
            var until = last.LowerBound + last.Fullness;
            if (until < MaxLength)
            {
                int length = (int) (MaxLength - until);
                var cont = new CacheContainer(length)
                {Fullness = length, LowerBound = until};
                using (new DbgLock(CacheList))
                {
                    CacheList.Add(cont);
                }
                until = MaxLength;
            } 
            OnSampleReaded(until);
            CacheFilled = true;

            return true;
        }

        /// <summary>
        /// Writes the containers to the same URL- and path-based storage that ReadSignCacheFromFile
        /// reads; sources without a URL are skipped.
        /// </summary>
        private void WriteSignCacheToFile(SignalogramCacheFormat cacheType)
        {
            var mr = _mediaSource as IMediaReader;
            if (mr == null) return;
            var url = mr.Url;
            var wr = new AudioSigCacheStorage(url, _debugLogStream.Parent, _storagePath);
            var param = new ValueContainer("CacheParam");
            wr.WriteSignalogram(param, CacheList);
        }

        public uint ChannelCount
        {
            get { return _channelsCount; }
        }

        public event Action<long> SampleReaded;
        /// <summary>
        /// Stores the new count for SampleReadedCount, then passes it to the subscribed sources;
        /// the count is a value index, in the same units as LowerBound and Fullness.
        /// </summary>
        public void OnSampleReaded(long number)
        {
            _sampleReadedCount = number;
            if (SampleReaded != null)
            {
                SampleReaded(number);
            }
        }

        private long _sampleReadedCount;
        public long SampleReadedCount
        {
            get { return _sampleReadedCount; }
        }

        public long MaxLength { get; private set; }

        public bool CacheFilled { get; private set; }

        #region Disposing

        /// <summary>
        /// The loading task is waited on first, so containers are not freed while it is still
        /// filling them; its exceptions are only logged.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposed) { return; }
            if (_loadedTask != null)
            {
                try
                {
                    _loadedTask.Wait();
                }
                catch (AggregateException e)
                {
                    _debugLogStream.WriteException(e);
                }
                _loadedTask.Dispose();
            }
            
            if (disposing)
            {
                int i;
                int count;
                using (new DbgLock(_sources))
                {
                    count = _sources.Count;
                    // Iterates backwards because each source's Dispose calls RemoveSource, which
                    // takes that source out of this list.
                    for (i = (count - 1); 0 <= i; i--)
                    {
                        _sources[i].Dispose();
                    }
                    _sources.Clear();
                }
                // Sources still registered at this point were not disposed by their owners, and
                // this is logged as an error.
                if (count > 0)
                {
                    _debugLogStream.Write(LogLevelEnum.Error,
                        "AudioSigCacheMediaSource instance was not removed from list", "Dispose");
                }
                using (new DbgLock(CacheList))
                {
                    foreach (var cacheContainer in CacheList)
                    {
                        cacheContainer.Dispose();
                    }
                    CacheList.Clear();
                }
                // Clearing the handlers stops later notifications from reaching the disposed
                // sources.
                SampleReaded = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
