/*
 * Extends ObservableCollection with a bulk add that, for large batches, replaces one notification
 * per item with a single reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Controls.Collections
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Batches of this many items or more take the single-reset path; smaller batches are added
        /// one by one.
        /// </summary>
        private const int _minRangeCount = 256;

        private const string _countProp = "Count";
        private const string _itemProp = "Item[]";

       public ObservableRangeCollection() : base() 
        { 
        } 
        
        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) 
        { 
        } 
        
        public ObservableRangeCollection(List<T> collection) : base(collection) 
        { 
        } 

        public void AddRange(IList<T> collection)
        {
            if (collection == null) { throw new ArgumentNullException();}
            if (collection.Count == 0) { throw new ArgumentOutOfRangeException();}
            // Below 256 items, each base.Add raises its own Add notification, so adding 10 items
            // gives 10 CollectionChanged events.
            if (collection.Count < _minRangeCount)
            {
                foreach (var item in collection)
                {
                    base.Add(item);
                }
                return;
            }
            using (BlockReentrancy())
            {
                foreach (var item in collection)
                {
                    // Appending straight to Items fires no per-item events; listeners learn of
                    // these items only through the notifications that follow.
                    Items.Add(item);
                }
            }

            // Count, the indexer and the whole list are announced once, so 300 added items produce
            // one Reset instead of 300 Add events.
            OnPropertyChanged(new PropertyChangedEventArgs(_countProp));
            OnPropertyChanged(new PropertyChangedEventArgs(_itemProp));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
