/*
 * Mixes audio from any number of timeline sinks into one 32-bit float PCM stream, whose rate and
 * channel count are fixed at construction. Each GetMediaSample call builds one block starting at
 * timelinePos, lasting the context's audio duration or 50 ms. It fills the block by pulling and
 * queueing samples from every sink and passing their overlapping parts to MixAudio, then advances
 * timelinePos to the block end. AddSink places a source on the mixer timeline, and DelSink and
 * Dispose remove and release sinks. The sink list and timeline changes are guarded by locking
 * _Sinks, and enumeration and mixing work on array snapshots of it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core;


namespace TORBEVIA.Media
{
    using MediaTimelineSinkList = List<MediaTimelineSink>;

    public partial class MediaMixer : IMediaMixer
    {
        /// <summary>
        /// Start of the next output block on the mixer timeline, in the output stream's sampling
        /// period; GetMediaSample advances it and ResetTimelinePos rewinds it.
        /// </summary>
        private MediaTime timelinePos;

        private IMediaSystem _mediaSystem;
        private IMediaBufferCache _mediaBufferCache;
        private IDebugLogStream _debugLogStream;

        private List<MediaStream> _streams;
        /// <summary>
        /// Sinks in the order they were added, which is also the order they are mixed in; the list
        /// also serves as the lock object.
        /// </summary>
        private MediaTimelineSinkList _Sinks = new MediaTimelineSinkList();
        
        private string _toStringVal;
        private bool _isDisposed;

        // constructor
        public MediaMixer(IMediaSystem meSys,
                        IDebugLog dbgLog, uint freq, uint channels, 
                        ICreatingParams prms)
        {
            // Only the debug log and media system are required; prms may be null, which leaves
            // Name empty.
            if(dbgLog == null || meSys == null)
                throw new ArgumentNullException();

            _mediaSystem        = meSys;
            _mediaBufferCache   = _mediaSystem.CreateMediaBufferCache(GetType().Name);
            
            Name = prms != null ? prms.RuntimeId : string.Empty;
            _debugLogStream = dbgLog.GetStream(string.Format("{0}.{1}", GetType().Name, Name));

            // mixer method can mix only one-format samples (audio,video) in only one freq and only one channels 
            var _audioFormat = new AudioFormat(freq, channels, "pcm.float.le", sizeof(float) * 8, 0);

            // The mixer exposes exactly one stream, and GetMediaSample builds every output block
            // on it.
            _streams = new List<MediaStream>
            {
                new MediaStream("1", _audioFormat)
            };

            timelinePos = new MediaTime(0, _audioFormat.SamplingPeriod);
        }

        public MediaTime TimelinePos
        {
            get { return timelinePos; }
        }

        /// <summary>
        /// Rewinds the timeline to zero only while no sinks are attached and reports whether it
        /// did, so attached sinks never have their timeline shifted under them.
        /// </summary>
        public bool ResetTimelinePos()
        {
            var ret = false;
            using (DbgLock lkStep = new DbgLock(_Sinks))
            {
                ret = _Sinks.Count == 0;
                if(ret)
                    timelinePos.SamplePosition = 0 ;
            }
            return ret;
        }

        /// <summary>
        /// The sink starts at timeline_pos minus the source's current seek position: a source
        /// already seeked to 3 s and placed at timeline 10 s gives 7 s. A source without a seeker
        /// uses timeline_pos unchanged.
        /// </summary>
        public IMediaTimelineSink AddSink(IMediaSource source, MediaTime timeline_pos)
        {
            MediaTime _sourceInitPos = timeline_pos;

            var _mediaSeeker = source.GetSeeker();
            if(_mediaSeeker != null)
                _sourceInitPos -= _mediaSeeker.Position;

            var _sink = new MediaTimelineSink(string.Empty, _sourceInitPos);
            _sink.SetMediaSource(source);
            using (DbgLock lkStep = new DbgLock(_Sinks))
            {
                _Sinks.Add(_sink);
            }
            return _sink;
        }

        /// <summary>
        /// Places the source at the start of the next block to be mixed.
        /// </summary>
        public IMediaTimelineSink AddSink(IMediaSource source)
        {
            return AddSink(source, timelinePos);
        }

        /// <summary>
        /// A sink that is not a MediaTimelineSink is never in the list but is still disposed; null
        /// is ignored.
        /// </summary>
        public void DelSink(IMediaSink sink)
        {
            if (sink == null)
                return;
            var _tleSink = sink as MediaTimelineSink;
            if(_tleSink != null)
            {
                using(DbgLock lkStep = new DbgLock(_Sinks))
                    _Sinks.Remove(_tleSink);
            }
            sink.Dispose();
        }


        /// <summary>
        /// The whole mixing pass, including the timeline advance, runs under the _Sinks lock, so
        /// sinks cannot be added or removed while a block is being built.
        /// </summary>
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            var _stream = _streams[0];
            var _streamFormat = (AudioFormat)_stream.Format;

            MediaTime _audioDuratin;
            // A context duration is re-expressed in the stream period; otherwise Den/20 samples
            // are used, e.g. 2400 samples for a 1/48000 period, which is 50 ms.
            if (context != null && context.AudioSampleDuration.IsDefined)       // duration from the context
            {
                _audioDuratin = context.AudioSampleDuration;
                _audioDuratin.ReplaceSampleDuration(_streamFormat.SamplingPeriod);
            }
            else
                _audioDuratin = new MediaTime(_streamFormat.SamplingPeriod.Den / 20, _streamFormat.SamplingPeriod);    // 50 milliseconds as default

            var _audioStartTime = timelinePos;
            // Buffer size is the frame count times BlockAlign, and the block is stamped at the
            // current timeline position.
            var _sample =
                new MediaSample(_stream, (uint)_audioDuratin.SamplePosition * AudioFormatHelper.BlockAlign(_streamFormat), _debugLogStream.Parent, _mediaBufferCache)
                {
                    TimeStamp = _audioStartTime,
                    Duration = _audioDuratin
                };

            var _audioEndTime = _audioStartTime + _audioDuratin;

            using (DbgLock lkStep = new DbgLock(_Sinks))
            {
                // For each sink, the loop below walks its queue in time order until the sink runs
                // dry, the next sample starts after the block, or a sample reaches past the block
                // end.
                MediaTimelineSink[] sinksArray = _Sinks.ToArray();
                foreach (MediaTimelineSink _sink in sinksArray)
                {
                    if (_stream.TimelinePos > _audioEndTime)
                        break;
                    while (true)
                    {
                        // Refill step: when the queue is empty one sample is pulled from the sink.
                        // An invalid one ends that sink's input for this block, FormatsSize
                        // results of seeks are dropped, and any other sample is shifted by
                        // PosOnTimeline into mixer time, queued and peeked again.
                        var _first = MediaSample.InvalidValue;
                        do
                        {
                            if (!_sink.SamplesQueue.TryPeek(out _first))
                            {
                                var _dequeSample = _sink.GetMediaSample();
                                if (!_dequeSample.IsValid())
                                    break;

                                // skip seek result with format size
                                var _dequeSampleformat = _dequeSample.Stream.Format;
                                if((int)_dequeSampleformat.FormatType == (int)EMediaFormatType.FormatsSize)
                                {
                                    _dequeSample.Dispose();
                                    continue;
                                }
                                _dequeSample.TimeStamp += _sink.PosOnTimeline;

                                _sink.SamplesQueue.Enqueue(_dequeSample);
                            }
                        } while (!_first.IsValid());

                        // _first == MediaSample.InvalidValue (closed source)
                        if (!_first.IsValid())  
                            break;

                        // source sample after buffer sample
                        if (_first.TimeStamp >= _audioEndTime)
                            break;

                        // Each queued sample must have the output's format type; a mismatch aborts
                        // the mix with InvalidOperationException.
                        if(((IMediaFormatInfo)_stream.Format).FormatType != ((IMediaFormatInfo)_first.Stream.Format).FormatType)
                            throw new InvalidOperationException("Mixer don`t works with Format of stream");
                        
                        if (((IMediaFormatInfo)_stream.Format).FormatType == EMediaFormatType.Audio)
                        {
                            // Offsets into the output block (dst) and the queued sample (src),
                            // plus the copy length, all in the block's sampling period.
                            var _srcStart = new MediaTime(0, _audioStartTime.SamplingPeriod);
                            var _dstStart = new MediaTime(0, _audioStartTime.SamplingPeriod);
                            var _dataDuration = _first.Duration;

                            // Sample starting inside the block: the output offset is its start
                            // minus the block start, and the length is capped at what remains of
                            // the block, e.g. block 1000–1050 ms with a 50 ms sample at 1040 ms
                            // gives dst 40 ms and length 10 ms.
                            if (_first.TimeStamp > _audioStartTime)
                            {
                                _dstStart = _first.TimeStamp - _audioStartTime;
                                if (_dataDuration > _audioEndTime - _first.TimeStamp)
                                    _dataDuration = _audioEndTime - _first.TimeStamp;
                            }
                            else
                            {
                                // A sample ending at or before the block start can no longer
                                // contribute, so it is dropped and the next queued one examined.
                                if (_first.TimeStamp + _first.Duration <= _audioStartTime)
                                {
                                    MediaSample _staleSample;
                                    _sink.SamplesQueue.TryDequeue(out _staleSample);
                                    _first.Dispose();
                                    continue;
                                }
                                // Sample starting before the block: copying begins inside it, e.g.
                                // block 1000–1050 ms with a 50 ms sample at 980 ms gives src 20
                                // ms, dst 0 and length 30 ms.
                                _srcStart = _audioStartTime - _first.TimeStamp;
                                _dataDuration = _first.TimeStamp + _first.Duration - _audioStartTime;
                                if (_dataDuration > _audioDuratin)
                                    _dataDuration = _audioDuratin;
                            }

                            // convert the source to the output sample
                            MixAudio(_sample, _dstStart, _first, _srcStart, _dataDuration);

                            // delete first if it`s use
                            if (_first.TimeStamp + _first.Duration <= _audioEndTime)
                            {
                                // A sample used up within this block leaves the queue; one
                                // reaching past the block end stays queued for the next call, and
                                // mixing moves on to the next sink.
                                MediaSample _usedSample;
                                _sink.SamplesQueue.TryDequeue(out _usedSample);
                                _first.Dispose();
                            }
                            else
                                break;
                        }
                    }
                }
                // The timeline advances by one block on every call, even with no sinks attached or
                // no data mixed.
                timelinePos = _audioEndTime;
            }
            return _sample;
        }

        /// <summary>
        /// The mixer is not seekable, so when it is added as another mixer's source, AddSink
        /// applies no seek correction.
        /// </summary>
        public IMediaSeek GetSeeker() 
        {
            return null;
        }



        // Source
        public IEnumerable<IMediaStream> Streams
        {
            get { return _streams; }
        }



        /// <summary>
        /// Returns an array copy, so callers can enumerate while sinks are added or removed.
        /// </summary>
        IEnumerable<IMediaTimelineSink> IMediaSinks<IMediaTimelineSink>.Sinks
        {
            get
            {
                IMediaTimelineSink[] retArr;
                using (DbgLock lkStep = new DbgLock(_Sinks))
                    retArr = _Sinks.ToArray();
                return retArr;
            }
        }

        // IName
        public string Name { get; private set; }

        /// <summary>
        /// Computed once and cached; the trailing dot is trimmed so an empty Name gives e.g.
        /// "MediaMixer" instead of "MediaMixer.".
        /// </summary>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(_toStringVal))
                return _toStringVal =
                       string.Format("{0}.{1}", GetType().Name, Name).TrimEnd('.');
            return _toStringVal;
        }

        // IDisposable
        public void Dispose()
        {
            if (_isDisposed)  // Если Dispose уже был вызван, выходим
                return;  // Отметить объект как утилизированный, т.е. второй раз этот код выполняться не будет
            // Sinks are detached under the lock but disposed outside it, newest first; the buffer
            // cache is released after them.
            _isDisposed = true;

            MediaTimelineSink[] _sinksArray;
            using (DbgLock lkStep = new DbgLock(_Sinks))
            {
                _sinksArray = _Sinks.ToArray();
                _Sinks.Clear();
            }
            for (int i = _sinksArray.Length - 1; i >= 0; i--)        // remove all sinks first
                _sinksArray[i].Dispose();
            if (_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }
        }
    }
}
