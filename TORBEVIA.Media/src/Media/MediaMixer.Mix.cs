using System;

namespace TORBEVIA.Media
{
    public partial class MediaMixer
    {
        /// <summary> Adds duration of the source sample, from src_start on, into the mixer's sample at dst_start
        /// (times from the start of each sample). </summary>
        private void MixAudio(MediaSample dst, MediaTime dst_start, MediaSample src, MediaTime src_start, MediaTime duration)
        {
            var format = (IAudioFormat)dst.Stream.Format;
            var blockAlign = (int)AudioFormatHelper.BlockAlign(format);
            var rate = format.SamplingPeriod;
            dst_start.ChangeSampleDuration(rate);
            src_start.ChangeSampleDuration(rate);
            duration.ChangeSampleDuration(rate);

            var dstOffset = (int)dst_start.SamplePosition * blockAlign;
            var srcOffset = (int)src_start.SamplePosition * blockAlign;
            var bytes = (int)duration.SamplePosition * blockAlign;
            bytes = Math.Min(bytes, Math.Min(dst.Buffer.DataSize - dstOffset, src.Buffer.DataSize - srcOffset));
            if (bytes <= 0)
                return;
            MediaSampleMixing.Mix(IntPtr.Add(dst.Buffer.Data, dstOffset), IntPtr.Add(src.Buffer.Data, srcOffset), bytes / sizeof(float), 1.0f);
        }
    }
}
