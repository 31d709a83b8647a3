using System;
using System.Runtime.CompilerServices;

using TORBEVIA.Core;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Sink node that carries a Divider time and an event for reporting audio levels from its
    /// source.
    /// </summary>
    class AudioMeterNode : MediaSinkBase, IAudioMeterNode
    {
        MediaTime _divider;
        float[] _channelMax;

        public AudioMeterNode(IDebugLog dbgLog, ICreatingParams prms)
            : base(dbgLog, prms)
        { }


        public MediaTime Divider
        {
            get { return _divider; }
            set
            {
                using (DbgLock dbg = new DbgLock(_syncObject))
                {
                    if (_divider != value) _divider = value;
                }
            }
        }

        public override void SetMediaSource(IMediaSource source)
        {
            if (_mediaSource != null) throw new ArgumentException("Media Source is already installed");
            if ((_mediaSource = source) == null) throw new ArgumentNullException("Source can not be a null");
        }

        #region Events

        public event EventHandler<AudioMeterEventArgs> MeterValueEvent;

        private void RaiseMeterValueEvent(IAudioMeterValue meterValue)
        {
            if (MeterValueEvent != null)
            {
                MeterValueEvent(this, new AudioMeterEventArgs(meterValue));
            }
        }

        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the event drops subscriber references so they are not kept alive
                // through this node.
                MeterValueEvent = null;
            }
            base.Dispose(disposing);
        }

    }
}
