/*
 * Extension methods over IMediaBlock: sums of schedule item marks, the end time from start plus
 * size, overlap with a time interval, checking and assigning InBlockId values, and a text dump.
 * None of them keeps state of its own. AddAndAssignInBlockId draws ids from the block's CurId
 * counter, and InBlockIdsAreValid checks the item list for duplicates.
 */
namespace TORBEVIA.Schedule.Types
{   
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using TORBEVIA.Diagnostics;
    using TORBEVIA.Media;

    public static class IMediaBlockExtension
    {
        public static MediaTime GetRealDuration(this IMediaBlock this_block)
        {
            MediaTime ten_ms = MediaTime.CreateFromSecondsInTicks(0);
            MediaTime runtime = MediaTime.CreateFromSecondsInTicks(0);

            bool is_first = true;

            foreach (var si in this_block.ScheduleItems)
            {                         
                // For each item, the Sub and Add calls take off the previous item's StartNext
                // (zero on the first), take off StartThis on every item but the first, and then
                // add Duration. For durations 10 and 8, a first StartNext of 9 and a second
                // StartThis of 1, the total is 10, then 10 - 9 - 1 + 8 = 8.
                ten_ms.Sub(runtime);

                if (is_first)
                    is_first = false;
                else
                    ten_ms.Sub(si.MediaItem.Marks.StartThis);

                ten_ms.Add(si.MediaItem.Marks.Duration);
                       
                runtime = si.MediaItem.Marks.StartNext;
            }

            return ten_ms;
        }

        public static MediaTime GetRealRuntime(this IMediaBlock this_block)
        {
            MediaTime ten_ms = MediaTime.CreateFromSecondsInTicks(0);

            // An empty item list gives zero.
            foreach (var si in this_block.ScheduleItems)            
                ten_ms.Add(si.MediaItem.Marks.Runtime);
            
            return ten_ms;
        }

        public static DateTime GetEndTime(this IMediaBlock this_block)
        {
            return this_block.StartTime.Add(this_block.Size);
        }

        public static bool IsIntersect(this IMediaBlock mediaBlock, DateTime from, DateTime to)
        {
            if (from >= to)
                throw new ArgumentException("Time interval shpould not be empty");

            DateTime this_from = mediaBlock.StartTime;
            DateTime this_to = IMediaBlockExtension.GetEndTime(mediaBlock);
            
            // Overlap is half-open, so a block spanning minutes 0 to 30 does not meet a query from
            // 30 to 60. A zero-length block counts only when it starts exactly at from.
            return (this_from < to && this_to > from ) || ( this_from == this_to  && (this_from == from));
        }

        public static bool InBlockIdsAreValid(this IMediaBlock blk)
        {
            if (blk.ScheduleItems == null) return true;
            HashSet<UInt32> hsh = new HashSet<uint>();
            foreach (var si in blk.ScheduleItems)
            {
                if (hsh.Contains(si.InBlockId))
                {
                    if (UnitTestDetector.IsInUnitTest)
                        throw new Exception("In InBlockIds are duplicated");
                    return false;
                }
                hsh.Add(si.InBlockId);    
            }
            
            return true;
        }

        public static void AddAndAssignInBlockId(this IMediaBlock blk, IScheduleItem to_insert)
        {
            // Post-increment: with CurId at 5 the item gets 5 and CurId becomes 6. Ids already in
            // the list are not consulted.
            to_insert.InBlockId = blk.CurId++;
            blk.ScheduleItems.Add(to_insert);
        }

        public static String Trace(this IMediaBlock block, StringBuilder builder = null) 
        {
            bool isRootTrace = (builder == null);
            if (builder == null) builder = new StringBuilder();
            builder.Append(String.Format("{0:HH:mm:ss.f} ({1} {2})\n", block.StartTime, block.Size, block.UID));
            int i = 0;
            foreach (var si in block.ScheduleItems)
            {
                builder.Append(String.Format("    {0:D2}) {1:HH:mm:ss.f} {2}, InBlockId:{3}, Identity:{4})\n", i++, si.EstimateStartTime, si.MediaItem.Description.Title,
                    si.InBlockId, si.DataBaseItem== null ? 0 : si.DataBaseItem.Identity));
            }

            // A call that is given a builder only appends and returns null, which lets interval
            // tracing share one builder.
            if (isRootTrace) return builder.ToString();
                        
            return null;
        }        
    }
}
