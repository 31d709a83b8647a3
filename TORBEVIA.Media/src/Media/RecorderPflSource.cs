/*
 * Stores pairs of recorded and playback samples while started and hands them out mixed by the
 * current mix type. ProcessMediaSample, called on each recording pull, queues clones of both
 * samples and returns a clone of the recorded one. The parameterless GetMediaSample dequeues one
 * pair, builds a new sample from a cached buffer and mixes in the input, the output, both or
 * neither. Stop clears the queue and resets the mix type, and the queue object itself serves as
 * the lock.
 */
using System;
using System.Collections.Generic;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    public class RecorderPflSource : RecorderIOMixSource
    {
        private bool _isStarted;
        /// <summary>
        /// Pairs of recorded and playback clones, owned by this class until dequeued or cleared.
        /// </summary>
        private readonly Queue<Tuple<MediaSample, MediaSample>> _sampleToMix = new Queue<Tuple<MediaSample, MediaSample>>();

        private MixType _mixType;

        public RecorderPflSource(
            IDebugLog debug_log, 
            IMediaSystem media_system, 
            IMediaSink echo_sink, 
            IAudioPackNode pack_node, 
            IMediaInOutMixer in_out_mixer
            ) : 
            base(debug_log, media_system, echo_sink, pack_node, in_out_mixer)
        { }

        public void Start()
        {
            _isStarted = true;
        }

        public void SwitchSilent(MixType mix_type)
        {
            _mixType = mix_type;
        }

        public MediaSample GetMediaSample()
        {
            // _isStarted is checked before, inside and after the lock, so a Stop that lands
            // between the steps ends the call early.
            if (!_isStarted)
                return MediaSample.InvalidValue;

            MediaSample smpl_in;
            MediaSample smpl_out;

            using (new DbgLock(_sampleToMix))
            {
                if (!_isStarted)
                    return MediaSample.InvalidValue;

                // An empty queue means the consumer has caught up with the recording pulls; it is
                // logged and yields an invalid sample.
                if (_sampleToMix.Count == 0)
                {
                    _debugStream.WriteToConsole(LogLevelEnum.Error, "Samples to mix is ended. Count == 0");
                    return MediaSample.InvalidValue;
                }

                var samples = _sampleToMix.Dequeue();
                smpl_in = samples.Item1;
                smpl_out = samples.Item2;
            }

            if (!_isStarted)
                return MediaSample.InvalidValue;

            // The output gets a fresh buffer sized from the recorded sample, with its timestamp
            // and duration, so the queued pair can be disposed afterwards.
            var to_release = new MediaSample(
                smpl_in.Stream,
                _mediaBufferCache.ObtainMediaBuffer(smpl_in.Buffer.DataSize),
                smpl_in.TimeStamp,
                smpl_in.Duration);

            // None mixes nothing into the new buffer; In adds the recorded sample, Out the
            // playback sample, and Full both.
            switch (_mixType)
            {
                case MixType.None:
                    break;
                case MixType.In:
                    to_release.MixAudioSamples(smpl_in);
                    break;
                case MixType.Out:
                    to_release.MixAudioSamples(smpl_out);
                    break;
                case MixType.Full:
                    to_release.MixAudioSamples(smpl_in);
                    to_release.MixAudioSamples(smpl_out);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            smpl_in.Dispose();
            smpl_out.Dispose();

            return to_release;
        }

        public void Stop()
        {
            _isStarted = false;
            // The mix type returns to None, so after the next Start nothing is mixed until
            // SwitchSilent is called.
            _mixType = MixType.None;
            using (new DbgLock(_sampleToMix))
            {
                // Queued clones are disposed before clearing, since the queue owns them.
                foreach (var v in _sampleToMix)
                {
                    v.Item1.Dispose();
                    v.Item2.Dispose();
                }
                 _sampleToMix.Clear();
            }
        }

        protected override MediaSample ProcessMediaSample(MediaSample rec_smpl, MediaSample pl_smpl)
        {
            if (!rec_smpl.IsValid() || !pl_smpl.IsValid())
            {
                return rec_smpl;
            }

            if (!_isStarted)
            {
                return (MediaSample) rec_smpl.Clone();
            }

            // Clones go to the queue and a separate clone is returned, because the caller disposes
            // rec_smpl after this returns.
            var rec_clone = (MediaSample) rec_smpl.Clone();
            var pl_clone = (MediaSample) pl_smpl.Clone();

            var to_enqueue = new Tuple<MediaSample, MediaSample>(rec_clone, pl_clone);

            using (new DbgLock(_sampleToMix))
            {
                // Rechecked under the lock so nothing is queued after Stop has cleared the queue.
                if (_isStarted)
                {
                    _sampleToMix.Enqueue(to_enqueue);
                }
            }

            return (MediaSample) rec_smpl.Clone();
        }

        public override void Dispose()
        {
            // Stop runs first so queued clones are disposed before the base releases the buffer
            // cache.
            Stop();
            base.Dispose();
        }
    }
}
