using System;

namespace TORBEVIA.Media
{
    /// <summary> Mixing of 32-bit float audio samples. </summary>
    public static class MediaSampleMixing
    {
        /// <summary> Adds the audio of source, scaled by gain (in dB, as the mixer's connects give it: 0 is unity),
        /// into target, frame by frame from the start of both, as far as the shorter one goes. </summary>
        public static void MixAudioSamples(this MediaSample target, MediaSample source, float gain = 0.0f)
        {
            if (!target.IsValid() || !source.IsValid())
                return;
            var count = Math.Min(target.Buffer.DataSize, source.Buffer.DataSize) / sizeof(float);
            Mix(target.Buffer.Data, source.Buffer.Data, count, (float)Math.Pow(10, gain / 20));
        }

        internal static unsafe void Mix(IntPtr target, IntPtr source, int count, float gain)
        {
            var dst = (float*)target;
            var src = (float*)source;
            for (int i = 0; i < count; i++)
                dst[i] += src[i] * gain;
        }
    }
}
