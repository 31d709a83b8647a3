/*
 * Extension helpers for beat info that replace a zero beats-per-bar or measure with 4 and build
 * bit masks marking crossing beats within a bar.
 */
using TORBEVIA.Media;

namespace TORBEVIA.Schedule.Types
{
	public static class BeatInfoHelper
	{
        public static void InitializeDefaultValues(this IBeatInfo info)
        {
            if (info.BeatPerBar == 0) info.BeatPerBar = 4;
            if (info.Measure == 0) info.Measure = 4;
        }

        public static void SetBeatMasks(this IBeatInfo info, uint cross)
        {
            info.CrossBeatsMask = info.CrossHalfBeatsMask = 0;
            // A zero cross leaves both masks cleared, which also keeps the division below from
            // dividing by zero.
            if (cross == 0) return;
            // With 8 beats per bar and cross 2, step is 4, so bits 0 and 4 are set; a cross above
            // the beat count gives step 0 and marks every beat in both masks.
            var step = info.BeatPerBar / cross;
            // Make display masks
            for (int i = 0; i < info.BeatPerBar; i++)
            {
                if (step == 0)
                {
                    info.CrossBeatsMask |= (uint)1 << i;
                    info.CrossHalfBeatsMask |= (uint)1 << i;
                }
                else if (i % step == 0)
                {
                    info.CrossBeatsMask |= (uint)1 << i;
                }
            }
        }
    }
}
