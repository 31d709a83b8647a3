/*
 * Records the play and record paths to WAV files. Two pass-through sources wrap the play and
 * record sinks, and every pull hands the sample to ProcessMediaSample. That method keeps a copy of
 * the latest recorded sample and, on the next play sample, optionally mixes the play sample into
 * it and writes it. SetParams creates the WavFileWriter once streams exist, then stops and
 * restarts writing as the settings ask; Reset and Dispose stop it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TORBEVIA.Media
{
    class MediaInOutRecorderNode : IMediaInOutRecorderNode
    {
        /// <summary>
        /// Created on the first SetParams call that finds record streams; stays null until then,
        /// and every write path checks for that.
        /// </summary>
        private WavFileWriter _wavWriter;

        private readonly IMediaBufferCache _mediaBufferCache;

        private readonly IMediaSystem _mediaSystem;
        private readonly string _nodeName;

        private ConfigIORecorder _paramsRecorder;
        private bool _isDisposed;
        
        #region Implementation of IMediaInOutRecorderNode

        public IMediaSource PlaySource { get; private set; }
        public IMediaSink PlaySink { get; private set; }

        public IMediaSource RecSource { get; private set; }
        public IMediaSink RecSink { get; private set; }
        /// <summary>
        /// Set by Start and cleared by Stop; decides whether play samples are mixed into the
        /// recorded copy.
        /// </summary>
        protected internal bool MixRec;

        /// <summary>
        /// Copy of the last recorded sample, waiting for the next play sample; owned by this node.
        /// </summary>
        private MediaSample _smplToMix = MediaSample.InvalidValue;

        public MediaInOutRecorderNode(
            IMediaSystem media_system, 
            ICreatingParams create_params)
        {
            _mediaSystem = media_system;

            _nodeName = create_params.RuntimeId;

            PlaySink = new MediaSinkReference(_nodeName + "_PlaySink");
            RecSink = new MediaSinkReference(_nodeName + "_RecSink");
            PlaySource = new PlayerIOSource(this, PlaySink);
            RecSource = new PlayerIOSource(this, RecSink);
            _mediaBufferCache = media_system.CreateMediaBufferCache(GetType().Name);
        }

        public void Reset()
        {
            Stop();
        }

        public void SetParams(ConfigIORecorder params_recorder)
        {
            // Identical settings are ignored, so repeated calls with the same values do not stop
            // and restart writing.
            if (params_recorder.Equals(_paramsRecorder))
                return;

            if (RecSource.Streams == null)
            {//Если у нас нет потоков, то у нас еще нет инита ... обновляем настройки позже
                // Settings are not stored on this path, so the same values are applied on a later
                // call once the record sink has a source.
                return;
            }

            _paramsRecorder = params_recorder;

            //Если раньше не было рекордера, т.к. , то создаем его
            if (_wavWriter == null)
            {
                // Only the first applied settings choose RootPath and MaxFileSize, because the
                // writer is kept for later calls; MaxFileSize becomes the writer's max_min, a
                // count of minutes used for file boundaries.
                _wavWriter = new WavFileWriter(
                    _mediaSystem,
                    params_recorder.RootPath,
                    max_min: params_recorder.MaxFileSize,
                    min_min: 1.0
                    );

                _wavWriter.Init(RecSource.Streams, new CreatingParams(_nodeName));
            }

            //Для устранения проблемы
            //Write WAV commands sometimes too long
            if (_wavWriter.TransportState == MediaTransportState.Started)
            {//Останавливаем запись!
                // Stop only schedules the writer's stop one min_min later, and a following Start
                // cancels it, so writing continues without a gap when StartWrite stays true.
                Stop();
            }

            if (params_recorder.StartWrite)
            {//Стартуем!
                Start(params_recorder.MixRec);
            }
        }

        public void ProcessMediaSample(MediaSample sample, PlayerIOSource source)
        {
            if (_wavWriter == null)
                return;

            if (_wavWriter.TransportState != MediaTransportState.Started)
                return;

            // The two wrapped sources are told apart by reference.
            var is_rec = ReferenceEquals(RecSource, source);
            if (is_rec)
            {
                // A newer recorded sample replaces one never paired with a play sample; for
                // example, record, record, play writes only the second recorded sample.
                if (_smplToMix.IsValid())
                {
                    _smplToMix.Dispose();
                    _smplToMix = MediaSample.InvalidValue;
                }

                // The clone always copies the record data; playback is mixed in only when MixRec
                // is true.
                _smplToMix = Clone(sample, true);
                return;
            }

            //если запись уже началась и есть что микшировать, микшируем
            if (_smplToMix.IsValid())
            {
                // Mixing happens in place on the copy, so the recorded sample passed downstream is
                // not changed.
                if (MixRec)
                {
                    _smplToMix.MixAudioSamples(sample);
                }
                // The field is cleared before writing so each copy is written at most once and not
                // disposed here later.
                var smpl_to_mix = _smplToMix;
                _smplToMix = MediaSample.InvalidValue;
                _wavWriter.WriteSample(smpl_to_mix);
            }
        }

        private void Start(bool mix_rec)
        {
            MixRec = mix_rec;

            if (_wavWriter != null)
            {
                _wavWriter.Start();
            }
        }

        private void Stop()
        {
            MixRec = false;

            if (_wavWriter != null)
            {
                _wavWriter.Stop();
            }
        }

        /// <summary>
        /// Takes a buffer of the sample's data size from the cache; stream, timestamp and duration
        /// are always copied, the data only when copy_data is true.
        /// </summary>
        private MediaSample Clone(MediaSample smpl, bool copy_data)
        {
            var stb = _mediaBufferCache.ObtainMediaBuffer(smpl.Buffer.DataSize);

            if (copy_data)
            {
                stb.CopyFrom(smpl.Buffer.Data, stb.DataSize);
            }

            var nsmpl = new MediaSample(smpl.Stream, stb)
            {
                TimeStamp = smpl.TimeStamp,
                Duration = smpl.Duration,
            };

            return nsmpl;
        }

        #endregion

        #region Disposable
        public void Dispose()
        {
            if(_isDisposed)
                return;

            _isDisposed = true;

            // Stop runs while every member is still alive; the using chain then disposes RecSink
            // first and the buffer cache last.
            using (_mediaBufferCache)
            using (_wavWriter)
            using (PlaySource)
            using (RecSource)
            using (PlaySink)
            using (RecSink)
            {
                Stop();
            }

            if (_smplToMix.IsValid())
            {
                _smplToMix.Dispose();
            }
        }
        #endregion
    }

    class PlayerIOSource : IMediaSource
    {
        private readonly MediaInOutRecorderNode _recorderNode;
        private readonly IMediaSink _ioSink;
        private bool _isDisposed;

        #region Implementation of IMediaSource

        public string Name
        {
            get { return string.Format("{0}-{1}", _ioSink.Name, GetType().Name); }
        }

        /// <summary>
        /// Null while the sink has no source; SetParams uses that as its not-ready signal.
        /// </summary>
        public IEnumerable<IMediaStream> Streams
        {
            get
            {
                var ms_src = _ioSink.GetMediaSource();
                if (ms_src == null)
                {
                    return null;
                }

                return ms_src.Streams;
            }
        }

        public PlayerIOSource(MediaInOutRecorderNode recorder_node, IMediaSink io_sink)
        {
            _recorderNode = recorder_node;
            _ioSink = io_sink;
        }

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            var src = _ioSink.GetMediaSource();
            if (src == null)
            {
                return MediaSample.InvalidValue;
            }

            var new_sample = src.GetMediaSample(context);

            // Every pulled sample, valid or not, is shown to the recorder node before being
            // returned unchanged to the caller.
            _recorderNode.ProcessMediaSample(new_sample, this);

            return new_sample;
        }

        public IMediaSeek GetSeeker()
        {
            return null;
        }

        #endregion
        #region Disposable
        public void Dispose()
        {
            if (_isDisposed)
                return;
            
            _isDisposed = true;
        }
        #endregion
    }
}
