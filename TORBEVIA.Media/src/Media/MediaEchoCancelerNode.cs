/*
 * Wraps a MediaInOutMixer as an echo-canceller node. The four sink/source endpoints, NodeId and
 * the queue calls all forward to that mixer. The node itself only holds the current AEC
 * configuration and pushes changes to it into the mixer's record source when that source is a
 * RecorderEchoSource.
 */
using System;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    public class MediaEchoCancelerNode : IMediaEchoCancelerNode
    {
        readonly MediaInOutMixer _mixer;
        bool _isDisposed;

        readonly object _sync = new object();

        public IMediaSink PlaySink { get { return _mixer.PlaySink; } }
        public IMediaSource PlaySource { get { return _mixer.PlaySource; } }
        public IMediaSink RecSink { get { return _mixer.RecSink; } }
        public IMediaSource RecSource { get { return _mixer.RecSource; } }
        public ConfigAEC AECConfig { get; private set; }

        public MediaEchoCancelerNode(IDebugLog debug_log, IMediaSystem media_system, ICreatingParams parms)
        {
            AECConfig = new ConfigAEC(true);
            _mixer = new MediaInOutMixer(debug_log, media_system, true, parms);
        }

        public string NodeId { get { return _mixer.NodeId; } }

        public void SetEchocancellerParams(ConfigAEC config_aec)
        {
            lock (_sync)
            {
                // A config equal to the current one is ignored, so the echo processor is rebuilt
                // only when the value changes.
                if (AECConfig.Equals(config_aec))
                    return;

                AECConfig = config_aec;
                // The new config is stored even when RecSource is another type, and then nothing
                // reaches the audio path.
                var rec_src = RecSource as RecorderEchoSource;
                if (rec_src != null)
                {
                    rec_src.ResetEchoProcessor(config_aec);
                }
            }
        }

        public MediaSample Dequeue(out bool isReset)
        {
            return _mixer.Dequeue(out isReset);
        }

        public void Enqueue(MediaSample smpl)
        {
            _mixer.Enqueue(smpl);
        }

        public void Clear()
        {
            _mixer.Clear();
        }

        public void Dispose()
        {
            if (_isDisposed) return;
            _isDisposed = true;

            // The flag makes repeated Dispose calls do nothing; the empty using block only
            // disposes the mixer.
            using (_mixer) { }
        }
    }
}
