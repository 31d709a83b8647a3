/*
 * Connects a playback path and a recording path through a one-sample slot. The playback source
 * pulls from the play sink's source through a packing node, puts a clone of each sample into the
 * mixer slot and returns the sample itself. The recording source pulls through its own packing
 * node, takes the slot's sample and hands both samples to ProcessMediaSample, whose default just
 * clones the recorded sample. The mixer builds both sink and source pairs in its constructor and
 * picks the recording source type from the echo flag; Clear empties the slot and marks it reset so
 * the next empty dequeue is not logged.
 */
using TORBEVIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TORBEVIA.Media
{
    #region Query sources

    public class PlayerIOMixSource : IMediaSource
    {
        /// <summary>
        /// Parameter list used both as the ArgumentNullException parameter name and in its message.
        /// </summary>
        private const string PARAMS = "[IDebugLog]debugLog; [IMediaSink]echoSink; [MediaEchoCancelerNode]echoCancelerNode";

        protected readonly IDebugLogStream _debugStream;
        protected readonly IMediaSink _echoSink;
        protected readonly IMediaInOutMixer _inOutMixer;

        private readonly IAudioPackNode _packNode;

        private static readonly IMediaStream[] EMPTY_STREAMS = new IMediaStream[0];

        private bool _init;
        private bool _isDisposed;

        internal PlayerIOMixSource(
            IDebugLog debug_log,
            IMediaSink echo_sink,
            IAudioPackNode pack_node,
            IMediaInOutMixer in_out_mixer)
        {
            if (debug_log == null || echo_sink == null || in_out_mixer == null)
            {
                throw new ArgumentNullException(PARAMS, string.Format("Parameters: {0}. Can not be a null!", PARAMS));
            }

            // Name is the mixer's node id with ".AEC" appended, and it also names the debug
            // stream.
            Name = in_out_mixer.NodeId + ".AEC";

            _debugStream = debug_log.GetStream(Name);
            _echoSink = echo_sink;
            _inOutMixer = in_out_mixer;
            _packNode = pack_node;
        }

        #region Implementation of IMediaSource

        public virtual MediaSample GetMediaSample(IMediaSampleContext context)
        {
            // Wiring is deferred to the first pull because the sink's source may be set only after
            // construction; while it is missing, each pull logs an error and returns an invalid
            // sample without setting _init.
            if (!_init)
            {//Замыкаем все так, что бы работало без эхо подавления
                var ss = _echoSink.GetMediaSource();

                if (ss == null)
                {
                    _debugStream.Write(LogLevelEnum.Error, "IMediaSource can not be a null. Please set media source", "GetMediaSample");
                    return MediaSample.InvalidValue;
                }

                //Переключаем пакер
                _packNode.SetMediaSource(ss);
                _packNode.BufferSize = 1280; //остальное, и эхо, и без эхо упаковано правильно

                _init = true;
            }

            // The slot gets a clone and the caller gets the original, so each side disposes its
            // own copy.
            var src = _packNode.GetMediaSample(context);
            if (!src.IsValid())
            {
                return MediaSample.InvalidValue;
            }

            var cln = (MediaSample)src.Clone();
            // Enqueue replaces any sample still in the slot, so if playback is pulled twice before
            // the recorder pulls, only the newer sample is mixed.
            _inOutMixer.Enqueue(cln);  //Пихаем в буфер для mixer 

            return src;
        }

        public IEnumerable<IMediaStream> Streams
        {
            get
            {
                // Read on each call rather than cached, so it reflects the sink's current source.
                var ss = _echoSink.GetMediaSource();
                if (ss == null)
                {
                    _debugStream.Write(LogLevelEnum.Error, "IMediaSource can not be a null. Please set media source", "Streams");
                    return EMPTY_STREAMS;
                }

                return ss.Streams;
            }
        }

        public IMediaSeek GetSeeker()
        {
            return null;
        }

        public string Name { get; private set; }

        #endregion

        #region Disposable

        public virtual void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            // Disposes the sink given to the constructor; a second call does nothing.
            _echoSink.Dispose();
        }

        #endregion
    }

    public class RecorderIOMixSource : PlayerIOMixSource
    {
        /// <summary>
        /// Buffer cache named after the runtime type, used by subclasses to build new samples.
        /// </summary>
        protected IMediaBufferCache _mediaBufferCache;
        /// <summary>
        /// The base class keeps its pack node and init flag private, so this class holds its own
        /// copies and repeats the wiring in its override instead of calling the base.
        /// </summary>
        private readonly IAudioPackNode _packNode;

        private bool _init;

        internal RecorderIOMixSource(
            IDebugLog debug_log, 
            IMediaSystem media_system, 
            IMediaSink echo_sink,
            IAudioPackNode pack_node, 
            IMediaInOutMixer in_out_mixer) :
            base(debug_log, echo_sink, pack_node, in_out_mixer)
        {
            _packNode = pack_node;
            _mediaBufferCache = media_system.CreateMediaBufferCache(GetType().Name);
        }

        /// <summary>
        /// One pull takes the next packed recorded sample, then the playback sample left in the
        /// mixer slot, and combines them.
        /// </summary>
        public override MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if (!_init)
            {
                var ss = _echoSink.GetMediaSource();

                if (ss == null)
                {
                    _debugStream.Write(LogLevelEnum.Error, "IMediaSource can not be a null. Please set media source", "GetMediaSample");
                    return MediaSample.InvalidValue;
                }

                //Переключаем пакер
                _packNode.SetMediaSource(ss);
                _packNode.BufferSize = 1280; //остальное, и эхо, и без эхо упаковано правильно

                _init = true;
            }

            var rec_sample = _packNode.GetMediaSample(context);
            if (!rec_sample.IsValid())
            {
                // An invalid recorded sample is returned as is and the slot is left untouched.
                return rec_sample;
            }
           
            bool isReset;
            // Dequeue empties the slot; isReset is true only on the first dequeue after
            // construction or Clear, so an empty slot then is expected and not logged.
            var lastPlSample = _inOutMixer.Dequeue(out isReset);
            if (!lastPlSample.IsValid())
            {
                if (!isReset)
                {
                    _debugStream.Write(LogLevelEnum.Error, "Failed extract samples from player queue!", "GetMediaSample");
                }

                // Without a playback sample the recorded sample is returned unprocessed.
                return rec_sample;
            }

            // The playback sample is disposed when this block ends and the recorded sample right
            // after processing, so ProcessMediaSample must return a sample that shares neither.
            using (lastPlSample)
            {
                var processed = ProcessMediaSample(rec_sample, lastPlSample);
                rec_sample.Dispose();
                return processed;
            }
        }

        /// <summary>
        /// Default ignores the playback sample and returns an independent clone of the recorded
        /// one.
        /// </summary>
        protected virtual MediaSample ProcessMediaSample(MediaSample rec_smpl, MediaSample pl_smpl)
        {
            return (MediaSample) rec_smpl.Clone();
        }

        public override void Dispose()
        {
            if (_mediaBufferCache != null)
            {
                _mediaBufferCache.Dispose();
                _mediaBufferCache = null;
            }
            base.Dispose();
        }
    }
    #endregion

    /// <summary>
    /// Owns both sink and source pairs and the two pack nodes, and holds the single-sample slot
    /// shared by the playback and recording sources.
    /// </summary>
    public class MediaInOutMixer : IMediaInOutMixerNode, IMediaInOutMixer
    {
        private readonly IAudioPackNode _playerEchoPackNode;
        private readonly IAudioPackNode _recorderEchoPackNode;

        private bool _isDisposed;

        public string NodeId { get; private set; }
        public IMediaSink PlaySink { get; private set; }
        public IMediaSource PlaySource { get; private set; }
        public IMediaSink RecSink { get; private set; }
        public IMediaSource RecSource { get; private set; }

        private readonly object _sync = new object();
        /// <summary>
        /// At most one playback sample waits here; _isReset starts true so the first empty Dequeue
        /// is not reported as an error.
        /// </summary>
        private MediaSample _smpl = MediaSample.InvalidValue;
        private bool _isReset = true;

        public MediaInOutMixer(IDebugLog debug_log, IMediaSystem media_system, bool echo, ICreatingParams parms)
        {
            NodeId = parms.RuntimeId;

            PlaySink = new MediaSinkReference("PlaySink");
            _playerEchoPackNode = media_system.CreateAudioPackNode(null);
            PlaySource = new PlayerIOMixSource(debug_log, PlaySink, _playerEchoPackNode, this);

            RecSink = new MediaSinkReference("RecSink");
            _recorderEchoPackNode = media_system.CreateAudioPackNode(null);

            // With echo set, RecorderEchoSource handles recording; otherwise RecorderPflSource,
            // which MediaInOutMixerPfl relies on.
            if (echo)
            {
                RecSource = new RecorderEchoSource(debug_log, media_system, RecSink, _recorderEchoPackNode, this);

            }
            else
            {
                RecSource = new RecorderPflSource(debug_log,media_system, RecSink, _recorderEchoPackNode, this);
            }
        }

        #region Implementation of IMediaInOutMixer

        public MediaSample Dequeue(out bool is_reset)
        {
            MediaSample value;
            using (new DbgLock(_sync))
            {
                // Taking and clearing under one lock hands a sample out at most once, and the
                // caller then owns it.
                value = _smpl;
                _smpl = MediaSample.InvalidValue;
                is_reset = _isReset;
                _isReset = false;
            }

            return value;
        }

        public void Enqueue(MediaSample smpl)
        {
            using (new DbgLock(_sync))
            {
                // An unread sample is disposed when overwritten, since the slot owns it until it
                // is dequeued.
                if (_smpl.IsValid())
                {
                    _smpl.Dispose();
                }
                _smpl = smpl;
            }
        }

        public virtual void Dispose()
        {
            if (_isDisposed)
                return;

            _isDisposed = true;

            if (_smpl.IsValid())
            {
                _smpl.Dispose();
            }

            // The nested using disposes in reverse order: RecSource, RecSink, the recorder pack
            // node, PlaySource, PlaySink, then the player pack node.
            using (_playerEchoPackNode)
            using (PlaySink)
            using (PlaySource)
            using (_recorderEchoPackNode)
            using (RecSink)
            using (RecSource)
            { }
        }

        public void Clear()
        {
            var smpl = MediaSample.InvalidValue;
            // The lock is held across the dequeue and the reset flag so no Enqueue slips between
            // them; the taken sample is disposed only after the lock is released.
            var sync = new DbgLock(_sync);

            try
            {
                bool isReset;
                smpl = Dequeue(out isReset);
                // After Clear, the next Dequeue reports a reset, so RecorderIOMixSource skips its
                // error log once.
                _isReset = true;
            }
            finally
            {
                sync.Dispose();

                if (smpl.IsValid())
                {
                    smpl.Dispose();
                }
            }
        }
        #endregion
    }

}
