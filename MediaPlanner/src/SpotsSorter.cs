/*
 * Orders a schedule's phonogram references in place, keyed by the per-schedule attribute stored
 * under schedule.Id. SortSpots is the entry point and picks one of three strategies. With no
 * explicit in-block placement it uses a plain SortPosition sort. With explicit placements and some
 * reference whose Id is zero or below it uses SortChanged. Otherwise it uses the full
 * SortStaticCompare ordering.
 */
using System;
using MediaPlanner.ObjectModel;
using Solrovan.Sys;

namespace MediaPlanner
{
    public class SpotsSorter
    {
        /// <summary>
        /// The private constructor stops instances from being created; every member is static.
        /// </summary>
        private SpotsSorter() { }

        /// <summary>
        /// Maps a placement to a rank where smaller sorts earlier. First, second and third in block
        /// give 0 to 2, last in block gives 4, and any other value falls to 3, so those spots sit
        /// between the fixed slots and the block end.
        /// </summary>
        private static int GetPlacementPosition(TrailerPlacementMethod placement)
        {
            switch (placement)
            {
                case TrailerPlacementMethod.FirstInBlock:
                    return 0;
                case TrailerPlacementMethod.SecondInBlock:
                    return 1;
                case TrailerPlacementMethod.ThirdInBlock:
                    return 2;
                case TrailerPlacementMethod.LastInBlock:
                    return 4;
                default:
                     return 3;
            }
        }

        /// <summary>
        /// Returns 0 when the schedule is null or either reference lacks an attribute for it.
        /// Otherwise it compares rank, then SortPosition, then Number ascending, then Id
        /// descending. For example, two spots with equal rank, SortPosition and Number 5, with Ids
        /// 7 and 9, return 1, so Id 9 comes first.
        /// </summary>
        public static int SortStaticCompare(Schedule schedule, ReferenceSet<Phonogram>.ReferenceItem itemLeft, ReferenceSet<Phonogram>.ReferenceItem itemRight)
        {
            if (schedule == null)
                return 0;

            if (!itemLeft.ContainsParam(schedule.Id) || 
                !itemRight.ContainsParam(schedule.Id))
                return 0;

            var attrLeft = itemLeft[schedule.Id];
            var attrRight = itemRight[schedule.Id];

            // A null attribute is ranked as LastPosition would be, so it still takes part in the
            // rank comparison.
            var leftPos = GetPlacementPosition(attrLeft != null ? attrLeft.Placement : TrailerPlacementMethod.LastPosition);
            var rightPos = GetPlacementPosition(attrRight != null ? attrRight.Placement : TrailerPlacementMethod.LastPosition);
            
            if (leftPos < rightPos)
                return -1;
            if (leftPos > rightPos)
                return 1;
            
            // Equal ranks: SortPosition is compared only when both attributes are present.
            var sortPos = (attrLeft != null && attrRight != null) ? attrLeft.SortPosition.CompareTo(attrRight.SortPosition) : 0;
            if (sortPos != 0)
                return sortPos;

            if (itemLeft.Number < itemRight.Number)
                return -1;
            if (itemLeft.Number > itemRight.Number)
                return 1;
            if (itemLeft.Id < itemRight.Id)
                return 1;
            if (itemLeft.Id > itemRight.Id)
                return -1;

            return 0;
        }

        /// <summary>
        /// Does a full re-sort with SortStaticCompare. SortSpots reaches it only when explicit
        /// placements exist and every reference carrying this schedule has a positive Id.
        /// </summary>
        private static void SortStatic(Schedule schedule, ReferenceSet<Phonogram> phonograms)
        {
            phonograms.Sort((itemLeft, itemRight) => 
            {
                return SortStaticCompare(schedule, itemLeft, itemRight);
            });
        }

        /// <summary>
        /// Gathers the spots whose placement lies strictly between LastPosition and LastInBlock in
        /// the enum's numeric order, and orders them by rank, then SortPosition. It collects the
        /// LastInBlock spots separately, passes both lists to ManualSort, and then calls
        /// UpdateSortPositions for this schedule.
        /// </summary>
        private static void SortChanged(Schedule schedule, ReferenceSet<Phonogram> phonograms)
        {
            if (schedule == null)
                return;

            var refChanged = phonograms.FindAll(phCmprRef => 
            {
                if (!phCmprRef.ContainsParam(schedule.Id))
                    return false;

                var posAttr = phCmprRef[schedule.Id];

                // A reference with a null attribute is logged and left out; the LastInBlock filter
                // below does the same.
                if (posAttr == null) 
                {
                    DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", string.Format("PositionAttribute is null for schedule:{0} and position:{1}", phCmprRef.Value.CurrentSchedule.Id, phCmprRef.Id), EVT_LOG_TYPE.DL_ERROR);
                    return false;
                }

                return (int)posAttr.Placement > (int)TrailerPlacementMethod.LastPosition &&
                       (int)posAttr.Placement < (int)TrailerPlacementMethod.LastInBlock;
            });

            refChanged.Sort((itemLeft, itemRight) => 
            {
                if (!itemLeft.ContainsParam(schedule.Id) || !itemRight.ContainsParam(schedule.Id))
                    return 0;
                
               var attrLeft = itemLeft[schedule.Id];
               var attrRight = itemRight[schedule.Id];
               
                var leftPos = GetPlacementPosition(attrLeft != null ? attrLeft.Placement : TrailerPlacementMethod.LastPosition);
                var rightPos = GetPlacementPosition(attrRight != null ? attrRight.Placement : TrailerPlacementMethod.LastPosition);

                if (leftPos < rightPos)
                    return -1;
                if (leftPos > rightPos)
                    return 1;

                // The filter above admitted only references with a non-null attribute, so both
                // SortPosition reads here go through real objects.
                return attrLeft.SortPosition.CompareTo(attrRight.SortPosition);
            });

            var refLast = phonograms.FindAll((phCmprRef) => 
            {
                if (!phCmprRef.ContainsParam(schedule.Id))
                    return false;

                var attr = phCmprRef[schedule.Id];
                if (attr == null)
                {
                    DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", string.Format("PositionAttribute is null for schedule:{0} and position:{1}", phCmprRef.Value.CurrentSchedule.Id, phCmprRef.Id), EVT_LOG_TYPE.DL_ERROR);
                    return false;
                }

                return attr.Placement == TrailerPlacementMethod.LastInBlock;
            });

            phonograms.ManualSort(refChanged, refLast);
            phonograms.UpdateSortPositions(schedule.Id);
        }


        /// <summary>
        /// Sorts by stored SortPosition alone, and only when at least one reference has
        /// SortPosition above zero; otherwise the set keeps its current order.
        /// </summary>
        public static void SortSpotsAcrossSchedule(Schedule schedule, ReferenceSet<Phonogram> phonograms) 
        {
            if (schedule == null)
                return;

            if (!phonograms.Exists(x => x.ContainsParam(schedule.Id) && x[schedule.Id] != null && x[schedule.Id].SortPosition > 0))
                return;

            phonograms.Sort((itemLeft, itemRight) =>
            {
                // Any exception in a comparison, such as a null attribute, is logged and the pair
                // is treated as equal, so the whole Sort is not aborted.
                try
                {
                    if (!itemLeft.ContainsParam(schedule.Id) ||
                        !itemRight.ContainsParam(schedule.Id))

                        return 0;

                    return itemLeft[schedule.Id].SortPosition.CompareTo(itemRight[schedule.Id].SortPosition);
                }
                catch(Exception)
                {
                    DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", string.Format("SortSpots. PositionAttribute is null for schedule:{0} and position:{1} || position:{2}", schedule.Id, itemLeft.Id, itemRight.Id), EVT_LOG_TYPE.DL_ERROR);
                    return 0;
                }
            });
        }

        public static void SortSpots(Schedule schedule, ReferenceSet<Phonogram> phonograms)
        { 
            if (schedule == null)
                return;

            if (phonograms.Count == 0)
                return;

            // Searches for any reference whose placement is numerically above LastPosition, which
            // the code treats as an explicit placement.
            var phFirstCmprRef = phonograms.FindReference(phCmprRef => 
            {
                if (!phCmprRef.ContainsParam(schedule.Id))
                    return false;

                var attr = phCmprRef[schedule.Id];

                if (attr == null)
                {
                    DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", string.Format("PositionAttribute is null for schedule:{0} and position:{1}", phCmprRef.Value.CurrentSchedule.Id, phCmprRef.Id), EVT_LOG_TYPE.DL_ERROR);
                    return false;
                }

                return (int)attr.Placement > (int)TrailerPlacementMethod.LastPosition;
            });


            if (phFirstCmprRef == null)
            {
                SortSpotsAcrossSchedule(schedule, phonograms);
                return;
            }


            // Only references carrying this schedule's attribute are considered; one with Id zero
            // or below routes the set to SortChanged.
            var phNewCmprRef = phonograms.FindReference(phCmprRef => phCmprRef.ContainsParam(schedule.Id) ? phCmprRef.Id <= 0 : false);

            if(phNewCmprRef != null)
            {
                SortChanged(schedule, phonograms);
                return;
            }

            SortStatic(schedule, phonograms);
        }
    }
}
