using System;

namespace TORBEVIA.Media
{
    /// <summary>
    /// A gain ramp over a stretch of the time line: FromGain dB at From to ToGain dB at To, in a straight line
    /// in dB. The gain nodes apply it to 32-bit float samples.
    /// </summary>
    public class TransformData : IComparable<TransformData>
    {
        public double FromGain;
        public double ToGain;
        public MediaTime From;
        public MediaTime To;

        public TransformData(double from_gain, MediaTime from, double to_gain, MediaTime to)
        {
            FromGain = from_gain;
            From = from;
            ToGain = to_gain;
            To = to;
        }

        /// <summary> A stretch of time without gain, to compare ramps with. </summary>
        public TransformData(MediaTime from, MediaTime to)
            : this(0.0, from, 0.0, to)
        {
        }

        public MediaTime StartTime
        {
            get { return From; }
        }

        public MediaTime EndTime
        {
            get { return To; }
        }

        /// <summary> Puts both ends into the sampling period rate; an end that is not set stays unset, except
        /// that an unset end becomes zero, the end of a ramp of no length. </summary>
        public void ChangeRate(Fractional rate)
        {
            if (From.IsDefined && From.SamplingPeriod != rate)
                From.ChangeSampleDuration(rate);
            if (!To.IsDefined)
                To = new MediaTime(0, rate);
            else if (To.SamplingPeriod != rate)
                To.ChangeSampleDuration(rate);
        }

        /// <summary> -1 when this stretch ends before other begins, 1 when it begins after other ends, 0 when they overlap. </summary>
        public int CompareTo(TransformData other)
        {
            if (To <= other.From)
                return -1;
            if (From >= other.To)
                return 1;
            return 0;
        }

        /// <summary> The gain at a time of the stretch. </summary>
        public double GainAt(MediaTime time)
        {
            var length = (To - From).SamplePosition;
            if (length <= 0)
                return ToGain;
            var done = (time - From).SamplePosition;
            return FromGain + (ToGain - FromGain) * done / length;
        }

        /// <summary> The part of this ramp between from and to, or null when they do not overlap it. </summary>
        public TransformData GetTrimmedSet(MediaTime from, MediaTime to)
        {
            var start = From > from ? From : from;
            var end = To < to ? To : to;
            if (start >= end)
                return null;
            return new TransformData(GainAt(start), start, GainAt(end), end);
        }

        /// <summary> Applies the ramp to the frames it covers, the first of them at offset frames after data;
        /// returns the address just after them. </summary>
        public IntPtr ApplyGain(IAudioFormat format, IntPtr data, long offset)
        {
            var frames = (To - From).SamplePosition;
            var blockAlign = (int)AudioFormatHelper.BlockAlign(format);
            var start = IntPtr.Add(data, (int)(offset * blockAlign));
            if (frames > 0)
                Apply(format.Channels, start, frames);
            return IntPtr.Add(start, (int)(Math.Max(frames, 0) * blockAlign));
        }

        /// <summary> Applies the ramp to the frames of a sample from sample_start to sample_end that it covers. </summary>
        public void ApplyGain(IAudioFormat format, IntPtr data, MediaTime sample_start, MediaTime sample_end)
        {
            var part = GetTrimmedSet(sample_start, sample_end);
            if (part == null)
                return;
            part.ApplyGain(format, data, (part.From - sample_start).SamplePosition);
        }

        /// <summary> Applies the whole ramp from the first frame of data. </summary>
        public void FullApplyGain(IAudioFormat format, IntPtr data)
        {
            ApplyGain(format, data, 0);
        }

        private unsafe void Apply(uint channels, IntPtr data, long frames)
        {
            var p = (float*)data;
            var step = (ToGain - FromGain) / frames;
            for (long i = 0; i < frames; i++)
            {
                var k = LinearInterpolation.Current.GetY(FromGain + step * i);
                for (uint c = 0; c < channels; c++, p++)
                    *p *= k;
            }
        }
    }
}
