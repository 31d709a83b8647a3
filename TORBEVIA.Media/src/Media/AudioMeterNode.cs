/*
 * Passes each sample from the source on unchanged and, for little-endian float PCM, records the
 * absolute peak of every channel over spans of frames, reporting each finished span through
 * MeterValueEvent. The peaks, the frame count and the span start are kept between GetMediaSample
 * calls under _syncObject, so one span can cover the end of one sample and the start of the next.
 * Events are raised only after the lock is released.
 */
using System;
using System.Collections.Generic;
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
        /// <summary>
        /// Length of audio covered by one meter value; when undefined or zero, each incoming
        /// sample's frame count is used instead.
        /// </summary>
        MediaTime _divider;
        /// <summary>
        /// Peaks of the span in progress, one entry per channel.
        /// </summary>
        float[] _channelMax;
        MediaTime _measureStart;
        long _measuredFrames;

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

        #region IMediaSource

        /// <summary> Passes the samples of its source on and measures the peak of each channel over each Divider
        /// of audio (over each sample when no Divider is set), raising MeterValueEvent with it. </summary>
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if (_mediaSource == null)
                return MediaSample.InvalidValue;
            var sample = _mediaSource.GetMediaSample(context);
            if (!sample.IsValid())
                return sample;
            var format = sample.Stream.Format as IAudioFormat;
            if (format == null || format.Encoding != "pcm.float.le")
                return sample;

            List<IAudioMeterValue> values = null;
            using (DbgLock dbg = new DbgLock(_syncObject))
            {
                int channels = (int)format.Channels;
                // Block align is the bytes in one frame across all channels, so two channels of
                // 4-byte floats give 8, and 4096 bytes hold 512 frames.
                long frames = sample.Buffer.DataSize / (int)AudioFormatHelper.BlockAlign(format);
                MediaTime divider = _divider;
                long framesPerValue = frames;
                if (divider.IsDefined && !divider.IsZero)
                {
                    // Converts the divider to frames of this format; 10 ms at 48 kHz gives 480.
                    // The span is at least one frame.
                    divider.ChangeSampleDuration(format.SamplingPeriod, Fractional.RoundType.Nearest);
                    framesPerValue = Math.Max(divider.SamplePosition, 1);
                }
                // A change in channel count drops the partial span and starts counting again.
                if (_channelMax == null || _channelMax.Length != channels)
                {
                    _channelMax = new float[channels];
                    _measuredFrames = 0;
                }
                if (_measuredFrames == 0)
                    _measureStart = sample.TimeStamp;
                for (long i = 0; i < frames; i++)
                {
                    for (int c = 0; c < channels; c++)
                    {
                        // Samples are interleaved, so channel c of frame i sits at float index i *
                        // channels + c.
                        var v = Math.Abs(ReadFloat(sample.Buffer.Data, i * channels + c));
                        if (v > _channelMax[c])
                            _channelMax[c] = v;
                    }
                    // With 480 frames per value, a 1024-frame sample finishes spans after frames
                    // 480 and 960 and carries 64 frames into the next call.
                    if (++_measuredFrames < framesPerValue)
                        continue;
                    (values = values ?? new List<IAudioMeterValue>()).Add(new AudioMeterValue
                    {
                        Position = _measureStart,
                        Duration = new MediaTime(_measuredFrames, format.SamplingPeriod),
                        Channels = _channelMax
                    });
                    // A new array is needed because the emitted value keeps a reference to the old
                    // one.
                    _channelMax = new float[channels];
                    _measuredFrames = 0;
                    // The next span starts at the frame after the one that completed this span.
                    if (_measureStart.IsDefined)
                        _measureStart = sample.TimeStamp + new MediaTime(i + 1, format.SamplingPeriod);
                }
            }
            // Events are raised outside the lock, so handlers do not run while _syncObject is
            // held.
            if (values != null)
                foreach (var value in values)
                    RaiseMeterValueEvent(value);
            return sample;
        }

        private static unsafe float ReadFloat(IntPtr data, long index)
        {
            // The index counts floats, not bytes.
            return ((float*)data)[index];
        }

        #endregion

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
