using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace D3API
{
    /// <summary>
    /// A SortBindingList that a bound grid sorts by a column: ascending or descending by the
    /// values of one property.
    /// </summary>
    public class SortableBindingList<T> : Common.SortBindingList<T>
    {
        private bool sorted;
        private ListSortDirection direction;
        private PropertyDescriptor property;

        public SortableBindingList()
        {
        }

        public SortableBindingList(IEnumerable<T> items)
        {
            foreach (T item in items)
                Add(item);
        }

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return sorted; } }
        protected override ListSortDirection SortDirectionCore { get { return direction; } }
        protected override PropertyDescriptor SortPropertyCore { get { return property; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection dir)
        {
            property = prop;
            direction = dir;
            List<T> items = dir == ListSortDirection.Ascending
                ? this.OrderBy(item => prop.GetValue(item), Comparer<object>.Default).ToList()
                : this.OrderByDescending(item => prop.GetValue(item), Comparer<object>.Default).ToList();
            // The items are reordered in the underlying list, so a derived list's insert and
            // remove overrides do not see the sort.
            for (int i = 0; i < items.Count; i++)
                Items[i] = items[i];
            ResetBindings();
            sorted = true;
        }

        protected override void RemoveSortCore()
        {
            sorted = false;
            property = null;
        }
    }
}
