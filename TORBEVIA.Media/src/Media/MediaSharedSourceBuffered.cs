/*
 * Loads a whole media source into memory once and lets many readers play it back independently.
 * MediaSharedSourceBuffered reads the given source to its end into a time-keyed dictionary of
 * samples. AddSource then creates BufferedSource readers that share that one dictionary, each with
 * its own position, and each hands out clones of the stored samples. The shared source owns the
 * cached samples and every registered reader, and disposes them together. MediaSingleMixer is a
 * separate adapter: it exposes an IMediaMultiMixer through one source named "SingleMixer", maps
 * sink connections onto that source and reports the read time to the mixer before each read.
 */
using TORBEVIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORBEVIA.Media
{
    internal class MediaSharedSourceBuffered : IMediaSharedSource
    {
        private readonly IDebugLogStream _debugLogStream;
        private readonly IAudioFormat _foramt;
        /// <summary>
        /// Cached samples keyed by their start time. This object owns them, and every
        /// BufferedSource shares the dictionary by reference.
        /// </summary>
        private readonly Dictionary<MediaTime, MediaSample> _samples = new Dictionary<MediaTime, MediaSample>();
        private readonly object _sync = new object();
        /// <summary>
        /// Readers handed out by AddSource; they are disposed together with this object.
        /// </summary>
        private readonly HashSet<IMediaSource> _hsSources = new HashSet<IMediaSource>();

        private readonly MediaTime _totalDuration;
        private bool _isDisposed;

        public MediaSharedSourceBuffered(IDebugLog debug_log, IMediaSource media_source, ICreatingParams prms)
        {
            Name = (prms != null) ? prms.RuntimeId : string.Empty;
            _debugLogStream = debug_log.GetStream(GetType().Name);

            // The format comes from the first stream and is read before the source is drained.
            _foramt = (IAudioFormat)media_source.Streams.First().Format;

            MediaSample previous = MediaSample.InvalidValue;
            // The using block disposes media_source once all samples are read, so the caller must
            // not use it afterwards.
            using (IMediaSource source = media_source)
            {
                var time = new MediaTime(0, _foramt.SamplingPeriod);
                MediaSample sample;
                // Reads until the source returns an invalid sample. The key time starts at zero
                // and is given each sample's duration through Add.
                while ((sample = source.GetMediaSample(null)).IsValid())
                {
                    // Dictionary.Add throws if the key is already present.
                    _samples.Add(time, sample);
                    previous = sample;
                    time.Add(sample.Duration);
                }
            }

            // A source that yields no sample at all is rejected.
            if (!previous.IsValid())
                throw new System.IO.FileLoadException();

            // The end time comes from the last sample's own timestamp, not from the running key.
            _totalDuration = previous.TimeStamp + previous.Duration;
        }

        public string Name { get; private set; }

        public IEnumerable<IMediaSource> Sources
        {

            get { return _hsSources; }
        }

        public IMediaSource AddSource(string id)
        {
            // The reader receives the dictionary itself, not a copy, along with the total
            // duration. Its Name becomes MediaSharedSourceBuffered_ followed by id.
            var source = new BufferedSource(id, _foramt, _samples, _totalDuration, new CreatingParams(string.Format("MediaSharedSourceBuffered_{0}", id)));
            using (new DbgLock(_sync))
            {
                // If the set already holds an equal source, the new one is logged as an error and
                // disposed, and null is returned.
                if (_hsSources.Add(source))
                {
                    _debugLogStream.Write(LogLevelEnum.Info, string.Format("{0}: added", source), "AddSource");
                    return source;
                }
                else
                {
                    _debugLogStream.Write(LogLevelEnum.Error, string.Format("{0}: could not be added", source), "AddSource");
                    source.Dispose();
                }
            }
            return null;
        }

        public bool RemoveSource(IMediaSource source)
        {
            using (new DbgLock(_sync))
            {
                // Removal does not dispose the source; the caller keeps it.
                return _hsSources.Remove(source);
            }

        }

        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            // Readers are disposed before the samples they read from, under the same lock that
            // guards the reader set.
            using (DbgLock sync = new DbgLock(_sync))
            {
                foreach (var pair in _hsSources)
                    pair.Dispose();

                foreach (var pair in _samples.Values)
                    pair.Dispose();

                _samples.Clear();
            }
        }
    }

    /// <summary>
    /// One independent reader over the shared sample dictionary, acting as its own seeker. It never
    /// changes or disposes the dictionary.
    /// </summary>
    internal class BufferedSource : IMediaSource, IMediaSeek
    {
        private readonly Dictionary<MediaTime, MediaSample> _samples;
        private MediaTime _position;
        private bool _isDisposed;
        /// <summary>
        /// Every reader's stream uses the MultiMixerSource type name as its stream id.
        /// </summary>
        private static string _key = typeof(MultiMixerSource).Name;

        public BufferedSource(string id, IAudioFormat format, Dictionary<MediaTime, MediaSample> samples, MediaTime total_duration, ICreatingParams prms = null)
        {
            Id = id;
            _samples = samples;
            Streams = new IMediaStream[] { new MediaStream(_key, format) };

            // Playback starts at zero seconds in the format's sampling period.
            _position = MediaTime.CreateFromSeconds(0.0, format.SamplingPeriod);
            Duration = total_duration;
            Name = (prms != null) ? prms.RuntimeId : string.Empty;
        }
        public string Id { get; private set; }
        private readonly object _sync = new object();
        public string Name { get; private set; }

        public MediaTime Position
        {
            // The getter reads without taking _sync.
            get { return _position; }
            set
            {
                using (DbgLock sync = new DbgLock(_sync))
                {
                    // Seeking past the end throws. A value exactly equal to Duration passes and
                    // snaps back to the last sample's key.
                    if (value > Duration)
                        throw new NotSupportedException();

                    // A time between keys snaps back to the start of the sample that contains it:
                    // with keys 0, 1152 and 2304, a value of 2000 becomes 1152. Last(predicate)
                    // throws when no key is earlier, for example for a negative value.
                    _position = (!_samples.ContainsKey(value)) ? _samples.Keys.Last(time => time < value) : value;
                }
            }
        }

        public MediaTime Duration { get; private set; }

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            MediaSample currentSample;
            using (DbgLock sync = new DbgLock(_sync))
            {
                // Once the end is passed no sample starts at _position, so the default value that
                // TryGetValue leaves is returned and the position stays where it is.
                if (!_samples.TryGetValue(_position, out currentSample))
                    return currentSample;

                // The next key is this sample's timestamp plus its duration, so stored timestamps
                // must match their keys.
                _position = currentSample.TimeStamp + currentSample.Duration;
            }

            // Each caller gets a clone, so the cached sample stays untouched for other readers.
            return (MediaSample)currentSample.Clone();
        }

        public IEnumerable<IMediaStream> Streams { get; private set; }

        public IMediaSeek GetSeeker()
        {
            return this;
        }

        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            // The empty lock waits for any read or seek in progress to finish; the samples remain
            // owned by the shared source.
            using (DbgLock sync = new DbgLock(_sync))
            {
            }
        }

    }

    /// <summary>
    /// Wraps an IMediaMultiMixer so it acts as a single-source mixer. Init must succeed before
    /// reads, streams, seeking or connections are used.
    /// </summary>
    internal class MediaSingleMixer : IMediaSyncSource, IMediaSingleMixer
    {
        private IDebugLogStream _logStream;
        private readonly object _sync = new object();
        private readonly IMediaMultiMixer _mediaMultiMixer;
        private IMediaSource _singleSource;
        /// <summary>
        /// Running read time reported to the mixer; Init resets it to zero.
        /// </summary>
        private MediaTime _totalReadTime;
        private IAudioFormat _format;
        private MediaTime _sampleDuration;
        private bool _isDisposed;

        public MediaSingleMixer(IDebugLog dbg_log, IMediaMultiMixer media_multi_mixer, ICreatingParams prms)
        {
            _mediaMultiMixer = media_multi_mixer;
            _logStream = dbg_log.GetStream(GetType().Name);
            Name = (prms != null) ? prms.RuntimeId : string.Empty;
        }
        public string Name { get; private set; }

        #region IMediaSink Members

        public IEnumerable<IMediaSink> Sinks
        {
            get { return _mediaMultiMixer.Sinks; }
        }

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            MediaSample sample;
            using (new DbgLock(_sync))
            {
                // The mixer is told the time before this read. The time then advances by the fixed
                // sample duration from Init, whatever the source returns.
                _mediaMultiMixer.OnSync(this, _totalReadTime);
                _totalReadTime.Add(_sampleDuration);
                sample = _singleSource.GetMediaSample(context);
            }
            return sample;
        }

        #endregion

        public IEnumerable<IMediaStream> Streams
        {
            get
            {
                IEnumerable<IMediaStream> stream;
                using (new DbgLock(_sync))
                {
                    // Streams and seeking are unavailable until Init has added the source.
                    if (_singleSource == null)
                        throw new NotSupportedException();

                    stream = _singleSource.Streams;
                }
                return stream;
            }
        }

        public IMediaSeek GetSeeker()
        {
            IMediaSeek mediaSeek;
            using (new DbgLock(_sync))
            {
                if (_singleSource == null)
                    throw new NotSupportedException();

                mediaSeek = _singleSource.GetSeeker();
            }
            return mediaSeek;
        }

        public IEnumerable<IMediaSyncTarget> SyncTargets { get; private set; }

        public void AddSyncTarget(IMediaSyncTarget target)
        {
            throw new NotImplementedException();
        }

        public void DelSyncTarget(IMediaSyncTarget target)
        {
            throw new NotImplementedException();
        }

        #region MediaMixer Members

        public bool IsInitialized { get; private set; }

        public bool Init(IAudioFormat format, MediaTime sampleDuration)
        {
            _format = format;
            _totalReadTime = new MediaTime(0, _format.SamplingPeriod);
            _sampleDuration = sampleDuration;

            // The source is added only when the wrapped mixer's Init succeeds.
            IsInitialized = _mediaMultiMixer.Init(_format, sampleDuration);

            if (IsInitialized)
                _singleSource = _mediaMultiMixer.AddSource("SingleMixer");
            return IsInitialized;
        }

        public IMediaSink AddSink(string id)
        {
            return _mediaMultiMixer.AddSink(id);
        }

        public bool DelSink(IMediaSink sink)
        {
            return _mediaMultiMixer.DelSink(sink);
        }

        public IEnumerable<MediaMixerConnect> GetConnects()
        {
            return _mediaMultiMixer.GetConnects();
        }

        public MediaMixerConnect GetConnect(IMediaSink sink, IMediaSource source)
        {
            return _mediaMultiMixer.GetConnect(sink, source);
        }

        public void SetConnects(IEnumerable<MediaMixerSinkConnect> connects)
        {
            // Each sink connection is tied to the single source with its gain. The mixer call is
            // made after the lock is released.
            var mixerConnectList = new List<MediaMixerConnect>();
            using (new DbgLock(_sync))
            {
                if (_singleSource == null)
                    throw new NotSupportedException();

                foreach (var connect in connects)
                {
                    var newConnect = new MediaMixerConnect(connect.Sink, _singleSource, connect.Gain);
                    mixerConnectList.Add(newConnect);
                }
            }
            _mediaMultiMixer.SetConnects(mixerConnectList);
        }

        public void ChangeConnects(IEnumerable<MediaMixerSinkConnect> to_connect, IEnumerable<MediaMixerSinkConnect> to_disconnect)
        {
            var mixerConnectList = new List<MediaMixerConnect>();
            var mixerDisconnectList = new List<MediaMixerConnect>();

            using (new DbgLock(_sync))
            {
                if (_singleSource == null)
                    throw new NotSupportedException();

                // Entries from to_disconnect collect in mixerConnectList and those from to_connect
                // in mixerDisconnectList. The call passes these lists in crossed order, so
                // to_connect reaches the mixer's first argument and to_disconnect its second.
                foreach (var connect in to_disconnect)
                {
                    MediaMixerConnect mixerConnect = new MediaMixerConnect(connect.Sink, _singleSource, connect.Gain);
                    mixerConnectList.Add(mixerConnect);
                }

                foreach (var disconnect in to_connect)
                {
                    MediaMixerConnect mixerDisconnect = new MediaMixerConnect(disconnect.Sink, _singleSource, disconnect.Gain);
                    mixerDisconnectList.Add(mixerDisconnect);
                }
                _mediaMultiMixer.ChangeConnects(mixerDisconnectList, mixerConnectList);
            }
        }

        #endregion
        public void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            using (new DbgLock(_sync))
            {
                // The wrapped mixer is owned here and disposed here.
                if (_mediaMultiMixer != null)
                    _mediaMultiMixer.Dispose();
            }
        }
    }
}
