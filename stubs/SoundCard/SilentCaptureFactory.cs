// Stand-in for the sound card input (101's NAudioMediaCaptureFactory, WaveInEvent): one input that gives silence
// at the pace of the clock, in the format it is initialised with.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading;
using TORBEVIA.Core;
using TORBEVIA.Media;

namespace SoundCard
{
    [Export(typeof(IMediaCaptureFactory))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SilentCaptureFactory : IMediaCaptureFactory
    {
        private readonly IMediaCaptureInfo[] _captures = { new CaptureInfo("SilentCapture", "Silent input (no sound card)") };
        private readonly IDebugLog _debugLog;
        private IMediaSystem _mediaSystem;

        [ImportingConstructor]
        public SilentCaptureFactory(IDebugLog debugLog)
        {
            _debugLog = debugLog;
        }

        public void SetMediaSystem(IMediaSystem media_system)
        {
            _mediaSystem = media_system;
        }

        public IEnumerable<IMediaCaptureInfo> GetItemsInfo()
        {
            return _captures;
        }

        IEnumerable IFactoryBase.GetItemsInfo()
        {
            return GetItemsInfo();
        }

        public IMediaCapture CreateItem(IMediaCaptureInfo info, ICreatingParams prms)
        {
            return new SilentCapture(_mediaSystem, _debugLog, prms);
        }
    }

    internal class SilentCapture : IMediaCapture
    {
        private readonly object _sync = new object();
        private readonly IDebugLogStream _debugLogStream;
        private readonly List<IMediaSyncTarget> _syncTargets = new List<IMediaSyncTarget>();
        private IMediaBufferCache _mediaBufferCache;
        private IMediaStream[] _streams;
        private IAudioFormat _format;
        private long _sampleFrames;
        private MediaTime _position;
        private readonly Stopwatch _clock = new Stopwatch();
        private long _clockStartFrames;
        private MediaTransportState _state = MediaTransportState.Stopped;

        public SilentCapture(IMediaSystem media_system, IDebugLog debug_log, ICreatingParams prms)
        {
            Name = prms != null ? prms.RuntimeId : string.Empty;
            _debugLogStream = debug_log.GetStream(string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.'));
            _mediaBufferCache = media_system.CreateMediaBufferCache(GetType().Name);
            SetFormat(new AudioFormat(44100, 2, "pcm.float.le", 32), 0);
        }

        public string Name { get; private set; }

        private void SetFormat(IAudioFormat format, long sample_frames)
        {
            _format = format;
            // A fiftieth of a second a sample unless the caller asks for another size.
            _sampleFrames = sample_frames > 0 ? sample_frames : Math.Max(format.SampleFrequency() / 50, 1);
            _streams = new IMediaStream[] { new MediaStream(string.Format("{0}.{1}", GetType().Name, Name), format) };
            _position = new MediaTime(0, format.SamplingPeriod);
        }

        public bool InitAudio(AudioCaps audio_caps)
        {
            var format = audio_caps.RequiredAudioFormat;
            if (format == null || !format.IsPcmFormat())
                return false;
            lock (_sync)
            {
                if (_state == MediaTransportState.Started || _state == MediaTransportState.Paused)
                    return false;
                var bits = format.IsPcmFloatFormat() ? 32u : 16u;
                SetFormat(new AudioFormat(format.SamplingPeriod, format.Channels, format.Encoding, bits), audio_caps.MediaSampleSize);
            }
            return true;
        }

        public AudioCapabilities GetAudioCapabilities()
        {
            var ranges = new Dictionary<Fractional, RangeMediaSample>();
            foreach (var rate in new uint[] { 8000, 11025, 16000, 22050, 32000, 44100, 48000 })
                ranges[new Fractional(1, rate)] = RangeMediaSample.CreateFromSeconds(new Fractional(1, rate), 0.01f, 1.0f);
            return new AudioCapabilities
            {
                Channels = new List<uint> { 1, 2 },
                AudioEncodings = new List<string> { "pcm.fixed.le", "pcm.float.le" },
                RangeMediaSamples = ranges
            };
        }

        public MediaTime CapturePosition
        {
            get { lock (_sync) return _position; }
        }

        /// <summary> The next silent sample, once the clock has reached its time; invalid when not started. </summary>
        public MediaSample GetMediaSample(IMediaSampleContext context = null)
        {
            MediaSample sample;
            MediaTime end;
            lock (_sync)
            {
                if (_state != MediaTransportState.Started)
                    return MediaSample.InvalidValue;
                var due = TimeSpan.FromSeconds((_position.SamplePosition - _clockStartFrames) * _format.SamplingPeriod.Value);
                var wait = due - _clock.Elapsed;
                if (wait > TimeSpan.Zero)
                    Monitor.Wait(_sync, wait);
                if (_state != MediaTransportState.Started)
                    return MediaSample.InvalidValue;
                var size = (int)(_sampleFrames * _format.BlockAlign());
                sample = new MediaSample(_streams[0], _mediaBufferCache.ObtainMediaBuffer(size), _position, new MediaTime(_sampleFrames, _format.SamplingPeriod));
                _position += _sampleFrames;
                end = _position;
            }
            foreach (var target in SyncTargets)
                target.OnSync(this, end);
            return sample;
        }

        public IEnumerable<IMediaStream> Streams
        {
            get { return _streams; }
        }

        public IMediaSeek GetSeeker()
        {
            return null;
        }

        public MediaTransportState State
        {
            get { return _state; }
        }

        public event EventHandler<MediaTransportState> StateChanged;

        public bool Start()
        {
            lock (_sync)
            {
                if (_state == MediaTransportState.Started)
                    return false;
                _clockStartFrames = _position.SamplePosition;
                _clock.Restart();
                _state = MediaTransportState.Started;
            }
            RaiseStateChanged(MediaTransportState.Started);
            return true;
        }

        public bool Stop()
        {
            return SetState(MediaTransportState.Stopped);
        }

        public bool Pause()
        {
            return SetState(MediaTransportState.Paused);
        }

        private bool SetState(MediaTransportState state)
        {
            lock (_sync)
            {
                if (_state != MediaTransportState.Started && !(state == MediaTransportState.Stopped && _state == MediaTransportState.Paused))
                    return false;
                _state = state;
                if (state == MediaTransportState.Stopped)
                    _position = new MediaTime(0, _format.SamplingPeriod);
                Monitor.PulseAll(_sync);
            }
            RaiseStateChanged(state);
            return true;
        }

        private void RaiseStateChanged(MediaTransportState state)
        {
            var handler = StateChanged;
            if (handler != null)
                handler(this, state);
        }

        public IEnumerable<IMediaSyncTarget> SyncTargets
        {
            get { lock (_syncTargets) return _syncTargets.ToArray(); }
        }

        public void AddSyncTarget(IMediaSyncTarget target)
        {
            lock (_syncTargets)
                _syncTargets.Add(target);
        }

        public void DelSyncTarget(IMediaSyncTarget target)
        {
            lock (_syncTargets)
                _syncTargets.Remove(target);
        }

        public override string ToString()
        {
            return string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.');
        }

        public void Dispose()
        {
            Stop();
            lock (_syncTargets)
                _syncTargets.Clear();
            if (_mediaBufferCache != null)
                _mediaBufferCache.Dispose();
            _mediaBufferCache = null;
        }
    }
}
