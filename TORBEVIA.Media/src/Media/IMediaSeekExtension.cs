namespace TORBEVIA.Media
{
	public static class IMediaSeekExtension
	{
		/// <summary>
		/// Set media position by position in seconds
		/// </summary>
		public static void SetPositionSec(this IMediaSeek seek, double position)
		{
			// Uses the duration's sampling period so the position shares the media's time base
			// before the seconds are set.
			var pos = new MediaTime(0, seek.Duration.SamplingPeriod);
			pos.Seconds = position;
			seek.Position = pos;
		}

	}
}
