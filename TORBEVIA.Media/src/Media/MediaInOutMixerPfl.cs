/*
 * Builds a mixer without echo processing, so its recording source is a RecorderPflSource, and
 * exposes that source's start, stop, mix-type switch and queued output through the PFL node
 * interface, acting itself as the PFL media source.
 */
using System.Collections.Generic;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Mixer без echo подавления
    /// </summary>
    public class MediaInOutMixerPfl: MediaInOutMixer, IMediaPflNode
    {
        private readonly RecorderPflSource _recorderPflSource;

        public string Name
        {
            get { return "PFl source"; }
        }

        public IMediaSource PflSource
        {
            get { return this; }
        }

        public MediaInOutMixerPfl(IDebugLog debug_log, IMediaSystem media_system, ICreatingParams parms) :
            base(debug_log, media_system, false, parms)
        {
            // The base is built with echo false, so RecSource is always a RecorderPflSource here
            // and the cast does not yield null.
            _recorderPflSource = RecSource as RecorderPflSource;
        }


        #region Implementation of IMediaPflNode


        public void Start()
        {
             _recorderPflSource.Start();
        }

        public void SwitchSilent(MixType mix_type)
        {
            _recorderPflSource.SwitchSilent(mix_type);
        }

        public void Stop()
        {
            _recorderPflSource.Stop();
        }

        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            // Context is ignored; each call dequeues one queued pair from the recorder source.
            return _recorderPflSource.GetMediaSample();
        }

        public IEnumerable<IMediaStream> Streams {get { return _recorderPflSource.Streams; }}

        public IMediaSeek GetSeeker()
        {
            return null;
        }
        #endregion
    }
}
