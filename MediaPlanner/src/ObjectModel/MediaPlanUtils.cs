using System;
using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    public static class MediaPlanUtils
    {
        /// <summary>
        /// Gets media plan block base cost.
        /// </summary>
        /// <param name="block">Media plan block.</param>
        /// <param name="baseCosts">Base cost entities.</param>
        /// <returns>Media plam block cost.</returns>
        private static decimal GetMediaPlanBlockBaseCost(MediaPlanBlock block, IEnumerable<BaseCost> baseCosts)
        {
            // Sums one base cost per phonogram in the block; a phonogram with no matching cost
            // adds 0.
            var result = 0m;
            foreach (var phonogram in block.Phonograms.Items)
            {
                BaseCost base_cost = null;
                foreach (var bc in baseCosts)
                {
                    // A cost matches on show type, the block's grid hour and the day rule for the
                    // block date; the first match wins.
                    if (bc.ShowType != phonogram.Type || bc.Hour != block.GridBlock.Hour || !bc.Day.IsThatDate(block.Date)) continue;
                    base_cost = bc;
                    break;
                }
                if (base_cost != null)
                    result += base_cost.Cost;
            }
            return result;
        }

        /// <summary>
        /// Gets phonogram from the media plan by plan number.
        /// </summary>
        /// <param name="mediaPlan">Media plan.</param>
        /// <param name="number">Phonogram number.</param>
        /// <returns>Phonogram or null if not found.</returns>
        public static Phonogram GetPhonogram(IMediaPlan mediaPlan, int number)
        {
            foreach (var phonogram in mediaPlan.Phonograms)
            {
                if (phonogram.PlanNumber == number)
                    return phonogram;
            }
            return null;
        }

        /// <summary>
        /// A plan counts as closed for date when it is ToAir and was last modified on or before
        /// that day; times of day are ignored.
        /// </summary>
        public static bool IsClosed(MediaPlan mediaPlan, DateTime date)
        {
            return mediaPlan.Status == MediaPlanStatus.ToAir && mediaPlan.ModifyDate.Date <= date.Date;
        }
        public static int GetStaticBlockValue(int networkId, List<StaticBlock> blocks)
        {
            // The first block for the network is used; a network with no block gives 0.
            StaticBlock resultStaticBlock = blocks.Find(block => (block.NetworkId == networkId));
            if (resultStaticBlock == null)
            {
                return 0;
            }
            // Example: 30 seconds stored gives 30000.
            return resultStaticBlock.StaticOffsetValue * 1000; /* In the DB the value of static block is in seconds,
                                                                  but media plan checks use it in miliseconds
                                                               */
        }
    }
}
