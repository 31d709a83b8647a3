/*
 * Observable collection that skips inserting items already present and clears by removing items
 * one at a time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MdbHistoryBrowser.Models
{
#pragma warning disable 1591 // Xml comments
    [Serializable]
    public class FixupCollection<T> : ObservableCollection<T>
    {
        protected override void ClearItems()
        {
            // Iterates a copy, since each Remove changes this collection.
            new List<T>(this).ForEach(t => base.Remove(t));
        }

        protected override void InsertItem(int index, T item)
        {
            if (!this.Contains(item))
                base.InsertItem(index, item);
        }
    }
#pragma warning restore 1591
}
