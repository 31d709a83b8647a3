/*
 * Holds a minimum and a maximum media sample size, counted in samples.
 */
namespace TORBEVIA.Media
{
    public struct RangeMediaSample
    {
        public long MinMediaSampleSize;
        public long MaxMediaSampleSize;

        /// <summary>
        /// Converts each bound from seconds to a MediaTime on the fraq time base and keeps only its
        /// SamplePosition, so sizes given in seconds become sample counts.
        /// </summary>
        public static RangeMediaSample CreateFromSeconds(Fractional fraq, float min_sec_media_sample_size, float max_sec_media_sample_size)
        {
            var minMediaSampleSize = MediaTime.CreateFromSeconds(min_sec_media_sample_size, fraq);
            var maxMediaSampleSize = MediaTime.CreateFromSeconds(max_sec_media_sample_size, fraq);

            return new RangeMediaSample()
                {
                    MinMediaSampleSize = minMediaSampleSize.SamplePosition,
                    MaxMediaSampleSize = maxMediaSampleSize.SamplePosition
                };
        }
    }
}
