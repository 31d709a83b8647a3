/*
 * A BindingList that can sort itself by a key. Sort copies the items, sorts the copy, refills the
 * list with change events switched off, then restores the event flag and raises a single reset
 * notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace D3API.Common
{
    public class SortBindingList<T> : BindingList<T> 
    {
        public void Sort(Func<T, IComparable> keySelector)
        {
            List<T> items = new List<T>();
            items.AddRange(this);
            items.Sort(new Comparison<T>(new Comper(keySelector).Compare));
            // Stops one notification per removed or added item. The finally block restores the
            // previous flag and resets bindings even if refilling throws.
            bool raiseEvent = RaiseListChangedEvents;
            RaiseListChangedEvents = false;
            try
            {
                ClearItems();
                items.ForEach(item => Add(item));
            }
            finally
            {
                RaiseListChangedEvents = raiseEvent;
                ResetBindings();
            }
        }

        private class Comper  
        {
            public Func<T, IComparable> Comp;
            public Comper(Func<T, IComparable> x)
            {
                Comp = x;
            }
            public int Compare(T a, T b)
            {
                // The key of the first item must not be null, because CompareTo is called on it.
                // List.Sort is not stable, so items with equal keys may change order.
                return Comp(a).CompareTo(Comp(b));
            }
        }
    }
}
