/*
 * Declares two static read-only ClickAction instances, SetReleasedPhonograms and
 * SetNotReleasedPhonograms, each created once.
 */
using storm.controls;
using storm.controls.planningGrid;

namespace MediaPlanner
{
	public static class SpecialClickActions
	{
		public static readonly ClickAction SetReleasedPhonograms = new ClickAction();
		public static readonly ClickAction SetNotReleasedPhonograms = new ClickAction();
	}
}
