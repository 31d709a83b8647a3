/*
 * Root container for node items, held in an observable collection that supports range updates,
 * which also passes selection changes on to listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Controls.Collections;

namespace Controls.ViewModels {

    /// <summary>
    /// Коллекция узлов
    /// </summary>
    public class NodeList : INodeCollectionInfo, IBaseNodeItem {

        /// <summary>
        /// Коллекция узлов
        /// </summary>
        public NodeList() {
            Items = new ObservableRangeCollection<INodeItem>();
        }

        /// <summary>
        /// Коллекция узлов
        /// </summary>
        public NodeList(List<INodeItem> list) {
            // A null list is rejected rather than treated as empty.
            if (list == null) { throw new ArgumentNullException(); }
            Items = new ObservableRangeCollection<INodeItem>(list);
        }

        public ObservableRangeCollection<INodeItem> Items { get; protected set; }

        public event EventHandler<SelectedItemsEventArgs> SelectedItemsChanged;

        /// <summary>
        /// Reachable only through the interface; wraps the items in SelectedItemsEventArgs and does
        /// nothing when no handler is attached.
        /// </summary>
        void INodeCollectionInfo.RaiseSelectedItems(IList items) {
            if (SelectedItemsChanged != null) {
                SelectedItemsChanged(this, new SelectedItemsEventArgs(items));
            }
        }
    }
}
