/*
 * Mutable, checkable copy of an event name for the filter UI. IsChecked is tri-state, with null
 * used for a partly ticked parent, and Children hold the sub-events.
 */
using System;
using System.Collections.Generic;

namespace TORBEVIA.LogView.Models
{
    public class EventRecordCheckable
    {
        public string Name;
        public int Index;
        public bool? IsChecked;
        public List<EventRecordCheckable> Children;

        public EventRecordCheckable(string name, int index, int childCount, bool isChecked = false)
        {
            this.Name = name;
            this.Index = index;
            this.IsChecked = isChecked;
            Children = new List<EventRecordCheckable>(childCount);
        }

        public static int CompareEventRecordCheckable(EventRecordCheckable x, EventRecordCheckable y)
        {
            // Null records and empty names sort first, and two of them compare as equal.
            if (x == null || string.IsNullOrEmpty(x.Name))
            {
                if (y == null || string.IsNullOrEmpty(y.Name))
                    return 0;
                else
                    return -1;
            }
            else
            {
                if (y == null || string.IsNullOrEmpty(y.Name))
                    return 1;
                else
                {
                    // string.CompareTo uses the current culture's comparison, so the order of
                    // names can differ between cultures.
                    int rv = x.Name.CompareTo(y.Name);
                    return rv;
                }
            }
        }
    }
}
