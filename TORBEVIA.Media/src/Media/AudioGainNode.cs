/*
 * Multiplies audio pulled from an upstream source by a gain, with optional ramps between gain
 * levels, for samples whose format encoding is "pcm.float.le". SetGain only records a pending
 * TransformData that runs from the current Gain to a clamped target, timed relative to the next
 * sample. GetMediaSample pins that ramp onto the first sample it sees, applies it slice by slice
 * across later samples, and moves Gain forward to the level reached. Outside a ramp each sample
 * gets the constant current Gain, and a Gain of 0 leaves the data untouched. A seek drops any
 * unfinished ramp, and the ramp state is shared under _syncObject.
 */
using System;
using System.Text;
using System.Collections.Concurrent;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    /// <summary>
    /// Holds the default floor for MinGain; each read of MIN_GAIN returns -120.0.
    /// </summary>
    public static class AudioGainNodeValue
    {
        public static double MIN_GAIN
        {
            get
            {
                return -120.0;
            }
        }
    }
    
    internal class AudioGainNode : MediaSinkBase, IAudioGainNode
    {
        /// <summary>
        /// Starting value of Gain. While Gain is 0 the constant-gain passes in GetMediaSample skip
        /// ApplyGain, so a new node passes samples through unchanged until a ramp moves it.
        /// </summary>
        private const double _defaultGain = 0.0;
        private double _gain = _defaultGain;
        private double _minGain = AudioGainNodeValue.MIN_GAIN;
        /// <summary>
        /// Set by SetGain to mark that _transformData still holds times relative to the next sample
        /// (delay, and delay plus duration). The next GetMediaSample converts them to the sample's
        /// rate, shifts them onto the stream timeline and clears the flag, so each ramp is shifted
        /// only once.
        /// </summary>
        private bool _isNeedTransformOffset = false;
        /// <summary>
        /// The pending or running gain ramp, or null when there is none. GetMediaSample nulls it
        /// once its end matches a sample's end, and a seek discards it.
        /// </summary>
        private TransformData _transformData = null;

        public AudioGainNode(IDebugLog dbgLog, ICreatingParams prms)
            : base(dbgLog, prms)
        {
        }

        #region IAudioGainNode members

        /// <summary>
        /// The gain level reached so far in the stream. The setter is private, so only
        /// GetMediaSample and a seek move it. SetGain's target shows up here only as samples are
        /// processed.
        /// </summary>
        public double Gain
        {
            get
            {
                return _gain;
            }
            private set
            {
                if (_gain != value)
                {
                    _gain = value;
                }
            }
        }

        /// <summary>
        /// Floor that SetGain applies at call time. Changing it later does not touch a ramp already
        /// recorded, and nothing keeps it below the current Gain.
        /// </summary>
        public double MinGain
        {
            get
            {
                return _minGain;
            }
            set
            {
                _minGain = value;
            }
        }

        /// <summary>
        /// Builds a ramp from the current Gain to the clamped target over the window [delay, delay
        /// + duration], still relative to the next sample. For example, delay 1 s and duration 2 s
        /// give From 1 s and To 3 s. With an undefined delay, From stays undefined and To is just
        /// the duration. A later call replaces the pending ramp and starts from whatever Gain has
        /// reached, not from the earlier target.
        /// </summary>
        public void SetGain(double gain, MediaTime delay, MediaTime duration)
        {
            using (DbgLock dbgLock = new DbgLock(_syncObject))
            {
                double newGain = gain;
                // Targets below MinGain are raised to MinGain and logged as a warning rather than
                // rejected.
                if (newGain < _minGain)
                {
                    newGain = _minGain;
                    _debugLogStream.Write(LogLevelEnum.Warning, "Gain must be greater than MinGain", "SetGain");
                }
                _isNeedTransformOffset = true;

                MediaTime trDuration = duration;
                if (delay.IsDefined)
                {
                    trDuration += delay;
                }

                this._transformData = new TransformData(this.Gain, delay, newGain, trDuration);
            }
        }
        #endregion

        #region IMediaSource members

        /// <summary>
        /// Returns the upstream sample with gain written into it. The source is checked once
        /// without the lock as a quick exit, then again under it, because Reset clears _mediaSource
        /// under the same lock.
        /// </summary>
        public MediaSample GetMediaSample(IMediaSampleContext context)
        {
            if(_mediaSource == null)
            {
                return MediaSample.InvalidValue;
            }

            MediaSample sample;
            using (DbgLock dbgLock = new DbgLock(_syncObject))
            {
                if (_mediaSource == null)
                {
                    return MediaSample.InvalidValue;
                }

                sample = _mediaSource.GetMediaSample(context);
                if (sample.IsValid() == false)
                {
                    return sample;
                }
            }

            // Samples without an audio format are passed on untouched. Audio in any encoding other
            // than "pcm.float.le" throws NotSupportedException.
            IAudioFormat audioFormat = sample.Stream.Format as IAudioFormat;
            if (audioFormat == null)
            {
                return sample;
            }
            if (audioFormat.Encoding != "pcm.float.le")
            {
                throw new System.NotSupportedException();
            }
            
            // Gain is written into the sample returned by EditMediaSample, and that is the sample
            // handed back to the caller.
            sample = sample.EditMediaSample();

            using (DbgLock dbgLock = new DbgLock(_syncObject))
            {
                IntPtr sampleBufferPtr = sample.Buffer.Data;
                Fractional tcScale = sample.Duration.SamplingPeriod;

                // This sample's span at the current constant Gain. The pending ramp is measured
                // and clipped against it, and whatever the ramp leaves of it gets the flat gain.
                TransformData trData = new TransformData(
                    this.Gain, sample.TimeStamp,
                    this.Gain, sample.TimeStamp + sample.Duration);

                if (_transformData != null)
                {
                    // On the first sample after SetGain, the ramp is converted to this sample's
                    // sampling period. From is moved onto the sample's start (or set to it when no
                    // delay was given), and this sample's end is added to To. Example: a sample at
                    // 10 s lasting 0.5 s, with delay 1 s and duration 2 s, gives From 11 s and To
                    // 3 s + 10.5 s = 13.5 s.
                    if (_isNeedTransformOffset)
                    {
                        _transformData.ChangeRate(tcScale);
                        if (_transformData.From.IsDefined) 
                        {
                            _transformData.From = _transformData.From + trData.From;
                        }
                        else
                        {
                            _transformData.From = trData.From;
                        }
                        _transformData.To = _transformData.To + trData.To;
                        _isNeedTransformOffset = false;
                    }
                    
                    // The ramp is applied only when CompareTo against this sample's span returns
                    // 0; otherwise the whole sample gets the flat Gain below.
                    if (_transformData.CompareTo(trData) == 0)
                    {
                        // trTrData is the ramp cut to this sample. zeroSamplesCount is how many
                        // samples at the buffer start come before the ramp begins; a ramp From at
                        // position 1100 and a sample start of 1000 give 100.
                        TransformData trTrData = _transformData.GetTrimmedSet(trData.From, trData.To);
                        long zeroSamplesCount = (trTrData.From.SamplePosition - trData.From.SamplePosition);
                        // With a nonzero Gain, those leading samples first get the flat current
                        // Gain and the count drops to 0, so the ramp continues from the pointer
                        // ApplyGain returned. With Gain 0 they are left as they are, and the count
                        // is passed to the ramp's ApplyGain instead.
                        if (zeroSamplesCount > 0 && this.Gain != 0)
                        {
                            zeroSamplesCount = 0;

                            TransformData zeroTrData = new TransformData(
                                this.Gain, trData.From,
                                this.Gain, trTrData.From);

                            sampleBufferPtr = zeroTrData.ApplyGain(audioFormat, sampleBufferPtr, 0);
                        }
                        sampleBufferPtr = trTrData.ApplyGain(audioFormat, sampleBufferPtr, zeroSamplesCount);

                        // After the ramp, the rest of the sample runs from the ramp slice's end at
                        // the ramp's gain there. Gain is moved to that level so the next sample
                        // continues from it.
                        trData.From = trTrData.To;
                        trData.FromGain = trData.ToGain = trTrData.ToGain;

                        this.Gain = trData.ToGain;

                        // The ramp ends inside this sample, so it is dropped. If it runs on, it is
                        // kept for the next sample with From and To already on the stream
                        // timeline.
                        if (_transformData.To == trData.To)
                        {
                            _transformData = null;
                        }

                        // The ramp slice reached the sample's end, so no flat-gain part is left.
                        if (trData.From == trData.To)
                        {
                            return sample;
                        }
                    }
                }
                // Flat gain for the whole sample, or for its tail after a ramp; skipped when Gain
                // is 0.
                if (this.Gain != 0)
                {
                    sampleBufferPtr = trData.ApplyGain(audioFormat, sampleBufferPtr, 0);
                }                
            }
            return sample;
        }
        #endregion

        #region IMediaSeek members
        /// <summary>
        /// A seek is passed to the upstream source, and does nothing when the source does not
        /// implement IMediaSeek. The target is converted to the source's sampling period, and a
        /// seek to the current position returns without touching the ramp.
        /// </summary>
        public override MediaTime Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                IMediaSeek mediaSeek = _mediaSource as IMediaSeek;
                if (mediaSeek == null)
                {
                    return;
                }

                Fractional tcScale = mediaSeek.Duration.SamplingPeriod;
                MediaTime pos = value;
                if (pos.SamplingPeriod != tcScale)
                {
                    pos.ChangeSampleDuration(tcScale);
                }
                using (DbgLock dbgLock = new DbgLock(_syncObject))
                {
                    if (mediaSeek.Position == pos)
                    {
                        return;
                    }

                    // An unfinished ramp is dropped on seek. If it ended before the target, Gain
                    // jumps to its end level; if it starts after the target, Gain returns to its
                    // start level; if the target falls inside it, Gain keeps the level reached so
                    // far.
                    if (_transformData != null)
                    {
                        if (_transformData.To.IsDefined && _transformData.To < pos)
                        {
                            this.Gain = _transformData.ToGain;
                        }
                        if (_transformData.From.IsDefined && _transformData.From > pos)
                        {
                            this.Gain = _transformData.FromGain;
                        }
                        _transformData = null;
                    }

                    mediaSeek.Position = pos;
                }              
            }
        }
        #endregion

        #region IMediaPlayerSink members
        /// <summary>
        /// Only detaches the source, under the lock. Gain, MinGain and any pending ramp stay as
        /// they are, and GetMediaSample returns an invalid sample until a source is set again.
        /// </summary>
        public override void Reset()
        {
            using (DbgLock dbgLock = new DbgLock(_syncObject))
            {
                _mediaSource = null;
            }
        }
        #endregion

    }
}
