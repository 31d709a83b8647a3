/*
 * Extension helpers for the planner component and for schedule lists, which pick default spot
 * durations and prepare the list for multilocal plans.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace MediaPlanner.ObjectModel
{
	using System.Data.Common;
	using D23API;
	using D23API.Broadcasts.Models;
	using DevAge.Drawing;
	using DevAge.Drawing.VisualElements;
	using SourceGrid;
	using SourceGrid.Cells.Views;
	using Utils;

	public static class MediaPlannerControlHelper
	{
        /// <summary>
        /// Direct-inclusion and sponsoring spots use their own settings; every other spot type uses
        /// DefaultPhonogramDuration.
        /// </summary>
        public static int GetDefaultSpotDuration(this IMediaPlannerComponent control, SpotType spot_type)
        {
            switch (spot_type)
            {
                case SpotType.DirectInclusionSpot:
                    return control.Settings.DefaultDirectInclusionDuration;
                case SpotType.SponsoringSpot:
                    return control.Settings.DefaultInnerPhonogramDuration;
                default:
                    return control.Settings.DefaultPhonogramDuration;
            }
        }

		/// <summary>
		/// Inserts the given schedule at the front only when the list holds no federal schedule;
		/// otherwise the list is left unchanged.
		/// </summary>
		public static void PrepareRootScheduleForMultilocal(this List<Schedule> schedules, Schedule schedule)
		{
			if (schedules.Any(x => x.IsFederalSchedule))
			{
				return;
			}

			schedules.Insert(0, schedule);
		}
	}
}
