using System;
using TORBEVIA.Core;

namespace TORBEVIA.Media
{
    public partial class AudioSigCacheNode
    {
        /// <summary>
        /// Reads the whole source and keeps, for every Denominator (32) frames, the peak of each channel, in
        /// containers of CacheContainer.defSizeProp values; readers are told of each part as it is filled.
        /// </summary>
        private void CreateSignCacheFromMediaSource()
        {
            int channels = (int)_channelsCount;
            var peaks = new float[channels];
            int framesInGroup = 0;
            long written = 0;
            CacheContainer container = null;
            MediaSample sample;
            while ((sample = _mediaSource.GetMediaSample(null)).IsValid())
            {
                using (sample)
                {
                    var values = new float[sample.Buffer.DataSize / sizeof(float)];
                    System.Runtime.InteropServices.Marshal.Copy(sample.Buffer.Data, values, 0, values.Length);
                    for (int i = 0; i + channels <= values.Length; i += channels)
                    {
                        for (int c = 0; c < channels; c++)
                            peaks[c] = Math.Max(peaks[c], Math.Abs(values[i + c]));
                        if (++framesInGroup < Denominator)
                            continue;
                        Append(peaks, ref container, ref written);
                        framesInGroup = 0;
                    }
                }
                OnSampleReaded(written);
            }
            if (framesInGroup > 0)
                Append(peaks, ref container, ref written);
            // A source that gave less than its duration is filled up with silence to MaxLength.
            while (written < MaxLength)
                Append(new float[channels], ref container, ref written);
            CacheFilled = true;
            OnSampleReaded(written);
        }

        private void Append(float[] peaks, ref CacheContainer container, ref long written)
        {
            foreach (var peak in peaks)
            {
                if (container == null || container.Fullness == container.Size)
                {
                    container = new CacheContainer { LowerBound = written };
                    using (new DbgLock(CacheList))
                        CacheList.Add(container);
                }
                unsafe
                {
                    ((float*)container.Data)[container.Fullness] = peak;
                }
                container.Fullness++;
                written++;
            }
            Array.Clear(peaks, 0, peaks.Length);
        }
    }
}
