/*
 * Sortable binding list that keeps a ReferenceSet in step with its own items: each inserted item
 * is wrapped in a ReferenceItem at the same index, and its reference is dropped when the item is
 * removed.
 */
using System;
using System.Collections.Generic;

namespace MediaPlanner
{
    internal class BindingSet<T> : D3API.SortableBindingList<T> where T : class
    {
        private ObjectModel.ReferenceSet<T> referenceSet;

        /// <summary>
        /// Add goes through the InsertItem override, so every item from the collection also gets a
        /// reference in the new set.
        /// </summary>
        public BindingSet(IEnumerable<T> collection)
        {
            referenceSet = new ObjectModel.ReferenceSet<T>();
            foreach (T item in collection)
                Add(item);
        }

        /// <summary>
        /// Wraps an existing set instead of filling a new one. Items go straight to base.InsertItem
        /// so the override does not add a second reference for them, and AllowNew is switched off.
        /// </summary>
        public BindingSet(ObjectModel.ReferenceSet<T> referenceSet)
        {
            this.referenceSet = referenceSet;
            AllowNew = false;
            foreach (T item in referenceSet.Items)                
                base.InsertItem(Count, item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);            
            ObjectModel.ReferenceSet<T>.ReferenceItem referenceItem = new ObjectModel.ReferenceSet<T>.ReferenceItem(item, null, null, referenceSet.GetNewNumber());
            referenceSet.Insert(index, referenceItem);
        }

        protected override void RemoveItem(int index)
        {
            // The reference is looked up by value equality with this[index] before base.RemoveItem
            // runs, because afterwards that index holds a different item or none.
            ObjectModel.ReferenceSet<T>.ReferenceItem referenceItem = referenceSet.FindReference(delegate(ObjectModel.ReferenceSet<T>.ReferenceItem item) { return object.Equals(item.Value, this[index]); });
            referenceSet.Remove(referenceItem);
            base.RemoveItem(index);
        }

        public ObjectModel.ReferenceSet<T> ReferenceSet
        {
            get { return referenceSet; }
        }
    }
}
