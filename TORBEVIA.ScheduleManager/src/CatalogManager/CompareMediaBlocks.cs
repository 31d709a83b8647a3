/*
 * Orders media blocks by start time, then by Behaviour with the larger value first, then by the
 * D2Type of the concrete MediaBlock, and finally by ShortId ignoring case. The extension method
 * builds a new comparer for each one-off comparison.
 */
using System.Collections.Generic;
using TORBEVIA.Schedule.Types;
using System;
using TORBEVIA.Schedule.TypesFactory;

namespace TORBEVIA.ScheduleManager.CatalogManager
{
    public static class CompareMediaBlockExtender
    {
        public static int CompareMediaBlock(this IMediaBlock srcBlock, IMediaBlock block)
        {
            CompareMediaBlocks compareMediaBlocks = new CompareMediaBlocks();
            return compareMediaBlocks.Compare(srcBlock, block);
        }
    }

    public class CompareMediaBlocks : IComparer<IMediaBlock>
    {
        public int Compare(IMediaBlock item1, IMediaBlock item2)
        {
            // When either side is null the result is 0, so a null counts as equal to anything.
            if(item1 == null || item2 == null) return 0;

            var timeCompare = item1.StartTime.CompareTo(item2.StartTime);
            if (timeCompare != 0) return timeCompare;

            if (item1.Behaviour != item2.Behaviour)
                return item1.Behaviour < item2.Behaviour ? 1 : -1;

            // Both arguments must be MediaBlock instances here, or the cast throws
            // InvalidCastException.
            var mItem1 = (MediaBlock) item1;
            var mItem2 = (MediaBlock) item2;

            var d2type1 = mItem1.D2Type << 1;
            var d2type2 = mItem2.D2Type << 1;
            if (d2type1 != d2type2)
                return d2type1 >= d2type2 ? 1 : -1;

            return item1.ShortId.ToUpper().CompareTo(item2.ShortId.ToUpper());
        }
    }
}
