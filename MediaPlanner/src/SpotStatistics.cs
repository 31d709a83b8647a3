/*
 * Holds a spot count and a day count, both starting at zero.
 */
using MediaPlanner.ObjectModel;

namespace MediaPlanner
{
	public class SpotStatistics
	{
		public SpotStatistics()
		{
			SpotsCount = 0;
			DaysCount = 0;
		}

		public int SpotsCount
		{
			get;
			set;
		}

		public int DaysCount
		{
			get;
			set;
		}
	}
}
