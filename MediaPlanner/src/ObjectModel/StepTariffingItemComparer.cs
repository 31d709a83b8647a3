using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    /// <summary>Orders the steps of a step tariff scale by their minimal or maximal duration.</summary>
    public class StepTariffingItemComparer : IComparer<StepTariffingItem>
    {
        public enum SortType
        {
            byMinDuration,
            byMaxDuration
        }

        private readonly SortType sortType;

        public StepTariffingItemComparer(SortType sortType)
        {
            this.sortType = sortType;
        }

        public int Compare(StepTariffingItem x, StepTariffingItem y)
        {
            return sortType == SortType.byMinDuration
                ? x.MinDuration.CompareTo(y.MinDuration)
                : x.MaxDuration.CompareTo(y.MaxDuration);
        }
    }
}
