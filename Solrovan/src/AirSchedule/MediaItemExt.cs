/*
 * Derives timing facts for media elements and schedule blocks. Duration comes from markup or
 * planned size, and played or skipped state from command flags. The start date-time is adjusted
 * across midnight. Block identifiers are built from the last path segments of the block's file
 * name.
 */
using System;

namespace Solrovan.AirSchedule
{
    public static class MediaItemExt
    {
        public static TimeSpan GetDuration(this IMediaElem element)
        {
            // With no sampling frequency, the planned size is taken as milliseconds. Otherwise
            // Playtime samples are divided by the frequency, e.g. 441000 / 44100 = 10 seconds.
            return element.CurrentMarkup.SamplingFrequency == 0
                ? TimeSpan.FromMilliseconds(element.PlanSize)
                : TimeSpan.FromSeconds((double)element.CurrentMarkup.Playtime/element.CurrentMarkup.SamplingFrequency);
        }

        public static bool IsPlayed(this IMediaElem element)
        {
           // Played means the time was fixed and a non-negative start time was recorded.
           return element.Cmd.HasFlag(TypeCmd.PLCMD_FIX_TIME) && element.StartTime >= 0;
        }

        public static bool IsSkiped(this IMediaElem element)
        {
            return element.Cmd.HasFlag(TypeCmd.PLCMD_SKIP);
        }

        static string BlockId(this IScheduleBlock schedule_block, string first, string second)
        {
            // Changes every separator to first, then walks back three separators. For example,
            // with first a backslash, a\b\c\d.x yields B\C\D.X. With fewer than three separators
            // the original file name comes back unchanged and not upper-cased.
            var temp = schedule_block.FileName.Replace(second, first);
            var i = temp.LastIndexOf(first, StringComparison.Ordinal);
            if (i == -1)
                return schedule_block.FileName;

            i = temp.LastIndexOf(first, i - 1, StringComparison.Ordinal);
            if (i == -1)
                return schedule_block.FileName;

            i = temp.LastIndexOf(first, i - 1, StringComparison.Ordinal);
            if (i == -1)
                return schedule_block.FileName;

            return temp.Substring(i + 1).ToUpper();
        }

        public static string LoudnessBlockId(this IScheduleBlock schedule_block)
        {
            return schedule_block.BlockId("\\", "/");
        }

        public static string PlayHistoryBlockId(this IScheduleBlock schedule_block)
        {
            return schedule_block.BlockId("/", "\\");
        }

        public static DateTime GetFullStartTime(this IMediaElem el, IScheduleBlock blk, DateTime sch_date)
        {
            if(IsPlayed(el) == false)
                return DateTime.MinValue;
            
            // Both the element's StartTime and the block's Time are read as milliseconds added to
            // the schedule date's midnight.
            var psmt = TimeSpan.FromMilliseconds(el.StartTime);
            var smt = TimeSpan.FromMilliseconds(blk.Time);

            // A start in hour 0 against a block in hour 23 belongs to the next day, and hour 23
            // against hour 0 to the previous day. For example, a block at 23:30 and an element at
            // 00:05 give the schedule date plus one day, at 00:05.
            if (psmt.Hours == 0 && smt.Hours == 23)
                return sch_date.Date + psmt + TimeSpan.FromDays(1);

            if (psmt.Hours == 23 && smt.Hours == 0)
                return sch_date.Date + psmt - TimeSpan.FromDays(1);

            return sch_date.Date + psmt;

        }
    }
}
