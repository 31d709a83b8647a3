/*
 * Plays audio pulled from an IMediaSource through an NAudio WaveOutEvent device, and is itself the
 * IWaveProvider that the device reads from. SetMediaSource takes the first audio stream and builds
 * a WaveFormat for float or 16-bit fixed little-endian PCM. Start then initialises the device with
 * this object, and the device's playback thread calls Read, which fetches media samples from the
 * source and copies their bytes out, carrying a partly used sample over to the next call. The
 * transport methods, Read, PlaybackPosition and Dispose share the current sample, the transport
 * state and the byte position under one lock. SetMediaSource must come before Start and is refused
 * while playing or paused.
 */
using System;
using System.Linq;
using System.Threading;
using TORBEVIA.Core;
using TORBEVIA.Helpers;

namespace TORBEVIA.Media.NAudioImpl
{
    /// <summary>
    /// MediaRender class. Works through NAudio library
    /// </summary>
    public class NAudioMediaRender : IMediaRender, NAudio.Wave.IWaveProvider
    {
        /// <summary>
        /// Wave out device
        /// </summary>
        private NAudio.Wave.WaveOutEvent waveOutDevice = new NAudio.Wave.WaveOutEvent();

        /// <summary>
        /// Managed instance count estemeator
        /// </summary>
        private static TORBEVIA.Helpers.InstanceCounter _InstanceCounter;

        /// <summary>
        /// Represents Render debugLog stream instance
        /// </summary>
        private TORBEVIA.Core.IDebugLogStream _debugLogStream;
        /// <summary>
        /// Bytes of the current mediaSample already copied out by Read; reset to 0 whenever a new
        /// sample is fetched.
        /// </summary>
        private int mediaSampleDone;
        /// <summary>
        /// The sample being drained, or InvalidValue when none is held; it is disposed once fully
        /// copied, and on Stop or Dispose.
        /// </summary>
        private MediaSample mediaSample = MediaSample.InvalidValue;
        /// <summary>
        /// Reused for every GetMediaSample call; Read sets AudioSampleDuration to the number of
        /// frames it still needs.
        /// </summary>
        private MediaSampleContext Context = new MediaSampleContext();
        /// <summary>
        /// Set only by SetMediaSource and null until then; Read and PlaybackPosition depend on it.
        /// </summary>
        private NAudio.Wave.WaveFormat waveFormat;
        /// <summary>
        /// Syncronization object
        /// </summary>
        private object _sync = new object();
        /// <summary>
        /// Media provider, source instance
        /// </summary>
        private IMediaSource source;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="debugLog"> Debug log</param>
        /// <param name="prms">Audio out parameters</param>
        public NAudioMediaRender(IMediaRenderInfo mediaInfo, TORBEVIA.Core.IDebugLog debugLog, ICreatingParams prms = null)
        {
            // On a null log the finalizer is suppressed before throwing, because otherwise it
            // would run with _debugLogStream still null.
            if (debugLog == null)
            {
                GC.SuppressFinalize(this);
                throw new ArgumentNullException();
            }
            // Name comes from prms.RuntimeId or is empty; it feeds the log stream name and
            // ToString.
            Name = prms != null ? prms.RuntimeId : string.Empty;
            _debugLogStream = debugLog.GetStream(string.Format("{0}.{1}", Id, Name));
            // WaveOutEvent spreads the desired latency over its buffers, so each of the 4 buffers
            // holds about 50 ms of audio.
            waveOutDevice.DesiredLatency = 200;
            waveOutDevice.NumberOfBuffers = 4;
            // Only an NAudioMediaRenderInfo carries a device number; any other info, or null,
            // leaves the device's default.
            NAudioMediaRenderInfo wInfo = mediaInfo as NAudioMediaRenderInfo;
            if (wInfo != null)
            {
                waveOutDevice.DeviceNumber = wInfo.DeviceNumber;
            }
            // The counter is static and shared by all instances; the first instance creates it
            // with its own log parent.
            if (_InstanceCounter == null)
            {
                _InstanceCounter = new InstanceCounter(_debugLogStream.Parent, GetType().Name, 5);
            }
            // Paired with OnDispose in Dispose.
            _InstanceCounter.OnCreate();
        }

        /// <summary>
        /// Sets media provider
        /// </summary>
        /// <param name="source">Source class instance</param>
        public void SetMediaSource(IMediaSource _source)
        {
            // The source may only change while stopped or at end of stream.
            if (State == MediaTransportState.Playing || State == MediaTransportState.Paused)
            {
                throw new InvalidOperationException("Couldn't change source when already playing");
            }
            // The field is assigned before the checks, so a null argument, a source without audio,
            // or an unsupported encoding still leaves this value stored when the method throws.
            source = _source;
            if (source == null)
            {
                throw new ArgumentNullException("Source can not be a null");
            }
            // First throws if no stream has an audio format; when several do, only the first is
            // used.
            IAudioFormat format = source.Streams.First(stream => stream.Format is IAudioFormat).Format as IAudioFormat;
            if (format == null)
            {
                throw new NotSupportedException("Accepted format of stream is audio. Please set only audio media stream");
            }
            // The sampling period's denominator is taken as the sample rate, e.g. a period of
            // 1/48000 gives 48000 Hz.
            if (format.Encoding == "pcm.float.le")
            {
                waveFormat = NAudio.Wave.WaveFormat.CreateIeeeFloatWaveFormat((int)format.SamplingPeriod.Den, (int)format.Channels);
            }
            else if (format.Encoding == "pcm.fixed.le")
            {
                // Fixed PCM is played as 16-bit, 2 bytes per channel; stereo at 44100 Hz gives
                // blockAlign 4 and avgBytesPerSec 176400.
                int blockAlign = (int)format.Channels * 2;
                int avgBytesPerSec = (int)(format.SamplingPeriod.Den * blockAlign);
                waveFormat = NAudio.Wave.WaveFormat.CreateCustomFormat(NAudio.Wave.WaveFormatEncoding.Pcm, (int)format.SamplingPeriod.Den, (int)format.Channels, avgBytesPerSec, blockAlign, 16); 
            }
            else
            {
                // On this path waveFormat keeps whatever value it had before.
                throw new NotSupportedException("Media Source must be Fixed Le or Float LE");
            }
        }

        /// <summary>
        /// Gets Media source
        /// </summary>
        /// <returns></returns>
        public IMediaSource GetMediaSource()
        {
            return source;
        }

        /// <summary>
        /// Resets playback position
        /// </summary>
        public void Reset()
        {
            // Reset always throws.
            throw new NotSupportedException("Reset is not supported");
        }

        /// <summary>
        /// Starts Render to play
        /// </summary>
        /// <returns>Returns is success</returns>
        public bool Start()
        {
            // Checked before taking the lock.
            if (source == null)
            {
                throw new System.NullReferenceException("Couldn't start. Source isn't set");
            }
            using (DbgLock lck = new DbgLock(_sync))
            {
                // A second Start while playing leaves the device untouched.
                if (State == MediaTransportState.Playing)
                {
                    return true;
                }
                switch (waveOutDevice.PlaybackState)
                {
                    // From a stopped device the position counter is cleared and the device is
                    // initialised with this provider, which makes it read WaveFormat and start
                    // calling Read. If the device still reports Playing (for example after Read
                    // set EndOfStream), neither case matches and only State changes.
                    case NAudio.Wave.PlaybackState.Stopped:
                        BytePlayPos = 0;
                        waveOutDevice.Init(this);
                        waveOutDevice.Play();
                        break;
                    case NAudio.Wave.PlaybackState.Paused:
                        waveOutDevice.Play();
                        break;
                }
                // The setter raises StateChanged here while _sync is still held.
                State = MediaTransportState.Playing;
            }
            return true;
        }

        /// <summary>
        /// Stops Render
        /// </summary>
        /// <returns>Returns is success</returns>
        public bool Stop()
        {
            using (DbgLock lck = new DbgLock(_sync))
            {
                // The device is only stopped when the render is not already Stopped.
                if (State != MediaTransportState.Stopped)
                {
                    waveOutDevice.Stop();
                }
                State = MediaTransportState.Stopped;
                // A partly copied sample is dropped so the next Start begins with a fresh sample
                // from the source.
                if (mediaSample.IsValid())
                {
                    mediaSample.Dispose();
                    mediaSample = MediaSample.InvalidValue;
                }
            }
            return true;
        }

        /// <summary>
        /// Pauses play
        /// </summary>
        /// <returns>Returns is success</returns>
        public bool Pause()
        {
            using (DbgLock lck = new DbgLock(_sync))
            {
                if (State == MediaTransportState.Paused)
                {
                    return true;
                }
                // Applies from any state except Paused, Stopped included.
                waveOutDevice.Pause();
                State = MediaTransportState.Paused;
            }
            return true;
        }

        /// <summary>
        /// Read during playback
        /// </summary>
        /// <param name="buffer">Target buffer(storage)</param>
        /// <param name="offset">Offset where storage data begin</param>
        /// <param name="count">The maximum number of bytes to be read from the current source</param>
        /// <returns>Returns realread bytes count</returns>
        public int Read(byte[] buffer, int offset, int count)
        {
            // Same lock as the transport methods, so Stop cannot dispose the sample in the middle
            // of a copy.
            using (DbgLock lck = new DbgLock(_sync))
            {
                int totalBytesCount = 0;

                // When not playing nothing is copied and 0 is returned.
                if (State != MediaTransportState.Playing)
                {
                    return totalBytesCount;
                }

                // The loop runs until offset reaches count, treating count - offset as the room
                // left; with offset 0 and count 8820 it tries to fill 8820 bytes.
                while (offset < count)
                {
                    if (!mediaSample.IsValid())
                    {
                        // Asks for as many frames as fit in the room left; 8820 bytes at
                        // blockAlign 4 and 44100 Hz is 2205 frames over 1/44100, i.e. 50 ms.
                        Context.AudioSampleDuration = new MediaTime((count - offset) / WaveFormat.BlockAlign, new Fractional(1, (uint)WaveFormat.SampleRate));
                        while (!mediaSample.IsValid())
                        {
                            // If the state leaves Playing while waiting, SetInvalid keeps the
                            // sample invalid and the bytes copied so far are returned.
                            if (State != MediaTransportState.Playing)
                            {
                                SetInvalid();
                                return totalBytesCount;
                            }
                            else
                            {
                                mediaSample = source.GetMediaSample(Context);
                            }

                            if (!mediaSample.IsValid())
                            {
                                // An invalid sample from the source means end of stream: State
                                // becomes EndOfStream, raising StateChanged on the reading thread,
                                // and the bytes already copied are returned; later calls return 0
                                // since the state is no longer Playing.
                                State = MediaTransportState.EndOfStream;
                                return totalBytesCount;
                            }
                            // Samples of a non-audio stream are discarded and another is fetched.
                            if (mediaSample.Stream.Format.FormatType != EMediaFormatType.Audio)
                            {
                                SetInvalid();
                                continue;
                            }
                        }
                        // A fresh sample is copied from its first byte.
                        mediaSampleDone = 0;
                    }

                    // Copies the smaller of what is left in the sample and the room left in the
                    // buffer; a 3000-byte sample with 1000 done and 8820 bytes of room gives 2000.
                    int nextBytesCount = Math.Min(mediaSample.Buffer.DataSize - mediaSampleDone, count - offset);
                    mediaSample.Buffer.Copy(mediaSampleDone, buffer, offset, nextBytesCount);
                    offset += nextBytesCount;
                    mediaSampleDone += nextBytesCount;
                    totalBytesCount += nextBytesCount;

                    // A fully copied sample is released so the next pass fetches another; a partly
                    // copied one stays for the next Read call.
                    if (mediaSampleDone == mediaSample.Buffer.DataSize)
                    {
                        SetInvalid();
                    }
                }
                return totalBytesCount;
            }
        }

        /// <summary>
        /// Represents playback position of audio data (BytesPlayed)
        /// </summary>
        private long BytePlayPos;

        /// <summary>
        /// Gets wave format of played data
        /// </summary>
        public NAudio.Wave.WaveFormat WaveFormat
        {
            // Null until SetMediaSource has succeeded for a supported encoding.
            get { return waveFormat; }
        }

        /// <summary>
        /// Releases the current sample; only called from Read with _sync held.
        /// </summary>
        private void SetInvalid()
        {
            mediaSample.Dispose();
            mediaSample = MediaSample.InvalidValue;
        }

        #region IMediaRender implementation

        /// <summary>
        /// Gets wave provider identifier
        /// </summary>
        public string Id
        {
            get
            {
                // The same for every instance; Name tells instances apart.
                return this.GetType().Name;
            }
        }

        /// <summary>
        /// Gets playback position
        /// </summary>
        public MediaTime PlaybackPosition
        {
            get
            {
                using (DbgLock lck = new DbgLock(_sync))
                {
                    // A stopped device reports position 0; this still reads waveFormat for the
                    // time base.
                    if (waveOutDevice.PlaybackState == NAudio.Wave.PlaybackState.Stopped)
                    {
                        return new MediaTime(0, new Fractional(1, (uint)waveFormat.SampleRate));
                    }

                    // BytePlayPos is a 64-bit byte count whose low 31 bits track the device
                    // position and whose upper bits count wraps of that position.
                    var BytesPlayed = BytePlayPos;
                    const long longMask = 2147483647L;

                    // Despite its name this is the low 31 bits of the last stored position.
                    var lastOutputHiPart = BytesPlayed & longMask;
                    // The device position is cut to 31 bits too, so both sides compare in the same
                    // range.
                    var output = waveOutDevice.GetPosition() & longMask;

                    // adjustment for the 32-bit boundary
                    if (output < lastOutputHiPart)
                    {
                        // if output is behind more than 1sec to the past, probably hi and lo ints just got swapped... do the swap, thus just some mSec appear gone, of 1mio... or we get a 49,5215833days shorter result...
                        if (output + waveFormat.SampleRate * waveFormat.BlockAlign <= lastOutputHiPart)
                        {   // we are in trouble by not seeing loop increased by 1 prior, as the reverse-wraparound corrected this error by not seeing hi was bigger than lo
                            // When the device's low part is at least one second of bytes behind
                            // the stored low part it is taken as a wrap: the low bits are cleared,
                            // 2^31 is added, and the new low part is put in. With stored low
                            // 2147480000, output 500 and 176400 bytes per second, 500 + 176400 is
                            // below the stored value, so the count moves to the next wrap plus
                            // 500. A smaller backward step leaves BytePlayPos unchanged.
                            BytesPlayed &= ~longMask;
                            BytesPlayed += longMask + 1;
                            BytesPlayed |= output;
                            BytePlayPos = BytesPlayed;
                        }
                    }
                    else
                    {
                        // perfect progress as expected
                        BytePlayPos = BytesPlayed += (output - lastOutputHiPart);
                    }
                    // Bytes become frames at 1/SampleRate; 1764000 bytes at blockAlign 4 and 44100
                    // Hz give 441000 frames, i.e. 10 s.
                    return new MediaTime(BytePlayPos / waveFormat.BlockAlign, new Fractional(1, (uint)waveFormat.SampleRate));
                }
            }
        }

        /// <summary>
        /// Represent last session transport stage
        /// </summary>
        private MediaTransportState _state;
        /// <summary>
        /// Gets or sets transport state
        /// </summary>
        public MediaTransportState State
        {
            get
            {
                return _state;
            }
            set
            {
                // The event fires only on a real change, synchronously on the thread that sets the
                // state.
                if (_state != value)
                {
                    _state = value;
                    RaiseStateChanged(value);
                }
            }
        }

        /// <summary>
        /// Managed state delegate
        /// </summary>
        private EventHandler<MediaTransportState> fStateChanged;

        /// <summary>
        /// Fires after transport state changed on the other thread
        /// </summary>
        public event EventHandler<MediaTransportState> StateChanged
        {
            add
            {
                // Lock-free add: combine a copy of the current list with the handler and swap it
                // in with CompareExchange, retrying if another thread changed the field in
                // between.
                EventHandler<MediaTransportState> expected = fStateChanged;
                EventHandler<MediaTransportState> result;
                do
                {
                    result = expected;
                    EventHandler<MediaTransportState> combine = (EventHandler<MediaTransportState>)Delegate.Combine(result, value);
                    expected = System.Threading.Interlocked.CompareExchange<EventHandler<MediaTransportState>>(ref fStateChanged, combine, result);
                }
                while (expected != result);
            }
            remove
            {
                // Same retry loop as add, removing the handler instead.
                EventHandler<MediaTransportState> expected = fStateChanged;
                EventHandler<MediaTransportState> result;
                do
                {
                    result = expected;
                    EventHandler<MediaTransportState> combine = (EventHandler<MediaTransportState>)Delegate.Remove(result, value);
                    expected = System.Threading.Interlocked.CompareExchange<EventHandler<MediaTransportState>>(ref fStateChanged, combine, result);
                }
                while (expected != result);
            }
        }

        /// <summary>
        /// Raises state changed
        /// </summary>
        /// <param name="m">Changed state</param>
        private void RaiseStateChanged(MediaTransportState m)
        {
            if (fStateChanged != null)
            {
                fStateChanged(this, m);
            }
        }

        #endregion

        #region IName implementation

        /// <summary>
        /// Gets true copy name
        /// </summary>
        public string Name
        {
            get;
            private set;
        }
        private string _toStringVal;
        public override string ToString()
        {
            if (String.IsNullOrEmpty(_toStringVal))
            {
                // Cached on first call; TrimEnd removes the dot when Name is empty, giving just
                // the class name.
                return _toStringVal = String.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.');
            }
            else
            {
                return _toStringVal;
            }
        }

        #endregion

        #region IDisposable implementation

        private bool _isDisposed;
        /// <summary>
        /// Implementation of the IDisposable interface
        /// </summary>
        public void Dispose()
        {
            // A second call returns at once.
            if (_isDisposed)
            { return; }
            _isDisposed = true;

            using (DbgLock lck = new DbgLock(_sync))
            {
                // The using disposes the device after Stop, even if Stop throws.
                using (waveOutDevice)
                {
                    Stop();
                }
                // With the device gone this instance cannot play again.
                waveOutDevice = null;
                if (source != null)
                {
                    // The render owns the source and disposes it with itself.
                    source.Dispose();
                    source = null;
                }
                if (mediaSample.IsValid())
                {
                    mediaSample.Dispose();
                    mediaSample = MediaSample.InvalidValue;
                }
                // Matches the OnCreate from the constructor.
                _InstanceCounter.OnDispose();
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~NAudioMediaRender()
        {
            // Runs on the finalizer thread; an undisposed instance is logged as an error, then
            // disposed.
            if (!_isDisposed)
            {
                _debugLogStream.Write(TORBEVIA.Core.LogLevelEnum.Error, string.Format("{0} was not disposed!", this.Id));
                Dispose();
            }
        }

        #endregion
    }
}
