/*
 * Keeps a flat list of row views that mirrors a tree of source nodes, with each expanded node's
 * visible descendants placed right after it in Items. SetSource builds the rows and subscribes to
 * the source collection. Later change events are run on the creating thread and turned into
 * inserts and removals at positions found by FindPosition, while Expand and AddSubItems insert or
 * remove whole visible subtrees. LockUpdate is a counted lock that sets IsLockUpdate and can save
 * the vertical offset; CorrectFirstVisibleItem shifts the saved offset as rows change above it,
 * and the outermost disposal restores it. Entries added to or removed from SelectedItems are
 * pushed to each row's Selected flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;
using Controls.Collections;
using Controls.Helpers;
using Infrastructure.Prism;
using TORBEVIA.Diagnostics;
using System.Windows;
using Application = System.Windows.Application;

namespace Controls.ViewModels
{
    public class NodeCollectionView : NotificationObjectEx, INodeCollectionView
    {
        /// <summary>
        /// Names used in change notifications for the selection properties; SelectedItem passes
        /// OneSelectedItemProp explicitly to SetProperty.
        /// </summary>
        public const string OneSelectedItemProp = "SelectedItem";
        public const string ManySelectedItemsProp = "SelectedItems";
        /// <summary>
        /// Captured in the constructor; DoSyncAction runs work on this dispatcher's thread.
        /// </summary>
        protected Dispatcher Dispatcher;

        public NodeCollectionView(IEnumerable<IListViewColumnModel> columns)
        {
            // The constructor must run on the thread that owns the view, because this captures
            // whichever dispatcher belongs to the calling thread.
            Dispatcher = Dispatcher.CurrentDispatcher;

            // columns must also raise collection change notifications; a plain list or array is
            // rejected with InvalidCastException.
            if (!(columns is INotifyCollectionChanged)) {
                throw new InvalidCastException();
            }

            Columns = columns;

            Items = new ObservableRangeCollection<NodeItemView>();
            SelectedItems = new ObservableCollection<NodeItemView>();

            // Adding or removing entries in SelectedItems updates the Selected flag of the
            // affected rows.
            WeakEventManagerHelper.SubscribeCollection(SelectedItems, OnSelectedItemsCollectionChanged);
        }

        /// <summary>
        /// Runs op synchronously: directly when already on the captured dispatcher's thread,
        /// otherwise through Dispatcher.Invoke, which blocks until op completes.
        /// </summary>
        void DoSyncAction(Action op)
        {
            if (Dispatcher == Dispatcher.CurrentDispatcher)
            {
                op();
            }
            else
            {
                Dispatcher.Invoke(() => { op();});
            }
        }

        private IEnumerable<IListViewColumnModel> _Columns;

        /// <summary>
        /// Only Add and Remove are mapped to row selection; any other action, such as Reset, is
        /// ignored.
        /// </summary>
        private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    SelectItems(e.NewItems, true);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    SelectItems(e.OldItems, false);
                    break;
            }
        }

        /// <summary>
        /// While this lock is held, SelectItem returns without effect, which covers calls that
        /// arrive while SelectItems is writing row flags.
        /// </summary>
        private LockData _lockData = LockData.CreateLock();

        private void SelectItems(IEnumerable items, bool select)
        {
            // The returned object is disposed in finally, so the lock ends even if a row setter
            // throws.
            var disposable = _lockData.GetLock();
            try
            {
                // Entries are cast one by one; an entry that is not a NodeItemView throws
                // InvalidCastException.
                foreach (NodeItemView item in items)
                {
                    item.Selected = @select;
                }
            }
            finally
            {
                if (disposable != null) disposable.Dispose();
            }
        }

        public ObservableRangeCollection<NodeItemView> Items { get; protected set; }

        public IEnumerable<IListViewColumnModel> Columns
        {
            get { return _Columns; }
            protected set
            {
                SetProperty(ref _Columns, value);
            }
        }

        void Clear()
        {
            SelectedItems.Clear();
            Items.Clear();
        }

        public INodeCollectionInfo Source { get; protected set; }

        private bool _IsLockUpdate;

        public bool IsLockUpdate
        {
            get { return _IsLockUpdate; }
            protected set
            {
                SetProperty(ref _IsLockUpdate, value);
            }
        }

        /// <summary>
        /// Nesting depth of LockUpdate calls; IsLockUpdate stays true until it drops back to zero.
        /// </summary>
        private int _LockCount;

        /// <summary>
        /// Returns a disposable that undoes this call, and calls can nest. Only the outermost call
        /// with savePos true records the scroll position. Example: with VerticalOffset 12.7 and 40
        /// rows, _VerticalOffsetPos and _FirstVisibleItemPos become 12. Inserting a row at index 5
        /// raises both to 13, and disposal then sets VerticalOffset to 13.
        /// </summary>
        public IDisposable LockUpdate(bool savePos)
        {
            DoSyncAction(() =>
            {
                // необходимо, так как данный параметр может забить значения в движке при обновлении каждой строки
                IsLockUpdate = true;

                _LockCount++;
                if (_LockCount > 1)
                {
                    if (savePos)
                    {
                        // A nested lock never saves the position; savePos is captured by both
                        // lambdas, so clearing it here also makes the disposer skip the restore
                        // step.
                        savePos = false;
                    }
                }

                if (savePos)
                {
                    _IsCorrectFirstVisibleItemPos = true;
                    // Truncates the fractional offset to a row index, which treats the offset as
                    // counted in rows.
                    var offsetValue = (int)VerticalOffset;
                    _VerticalOffsetPos = offsetValue;

                    if (Items.Count > 0)
                    {
                        // An offset beyond the row count is treated as invalid and the method
                        // stops, leaving _FirstVisibleItemPos unchanged; with no rows it is also
                        // left unchanged.
                        if (offsetValue > Items.Count)
                        {
                            Debug.Assert(false);
                            return;
                        }
                        _FirstVisibleItemPos = offsetValue;
                    }
                }
            });

            return new ActionForDispose(() =>
            {
                DoSyncAction(() =>
                {
                    if (savePos)
                    {
                        _IsCorrectFirstVisibleItemPos = false;
                        // The value goes negative when more rows were deleted at or above the
                        // saved offset than it held (for example offset 0 and row 0 deleted gives
                        // -1); then the offset is not restored.
                        if (_FirstVisibleItemPos >= 0)
                        {
                            VerticalOffset = _FirstVisibleItemPos;
                        }
                        _FirstVisibleItemPos = 0;
                    }

                    // The counter is decremented for nested locks too, and IsLockUpdate is cleared
                    // only by the outermost disposer.
                    _LockCount--;
                    if (_LockCount == 0)
                    {
                        IsLockUpdate = false;
                    }
                });
            });
        }

        enum CorrectFirstVisibleAction
        {
            Delete,
            Add,
        }

        /// <summary>
        /// Only rows at or above _VerticalOffsetPos shift the saved position. Delete moves it up by
        /// one. Add moves both the target and the reference offset down by one, except at offset 0,
        /// where both stay put. The row is located by its current index, so callers invoke this
        /// after inserting and before removing. A row that is not found gives index -1, which also
        /// counts as being above the offset.
        /// </summary>
        private void CorrectFirstVisibleItem(NodeItemView item, CorrectFirstVisibleAction action)
        {
            // корректируем позицию первого вернего элемента в списке (если обновление из-за движка)
            if (_IsCorrectFirstVisibleItemPos)
            {
                var index = Items.IndexOf(item);
                if (index <= _VerticalOffsetPos)
                {
                    switch (action)
                    {
                        case CorrectFirstVisibleAction.Delete:
                            _FirstVisibleItemPos--;
                            break;
                        case CorrectFirstVisibleAction.Add:
                            if (_VerticalOffsetPos > 0)
                            {
                                _FirstVisibleItemPos++;
                                _VerticalOffsetPos++;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Row index to restore when the lock is released; it is adjusted as rows change above it.
        /// </summary>
        private int _FirstVisibleItemPos;

        /// <summary>
        /// True only between a position-saving LockUpdate and its disposal; it turns on
        /// CorrectFirstVisibleItem.
        /// </summary>
        private bool _IsCorrectFirstVisibleItemPos;

        /// <summary>
        /// Reference row index compared against in CorrectFirstVisibleItem; it moves with
        /// _FirstVisibleItemPos on inserts so later comparisons stay aligned.
        /// </summary>
        private int _VerticalOffsetPos;

        private double _VerticalOffset;

        public double VerticalOffset
        {
            get { return _VerticalOffset; }
            set
            {
                SetProperty(ref _VerticalOffset, value);
            }
        }

        /// <summary>
        /// Replaces the source in this order: unsubscribe the old one, clear the rows, optionally
        /// expand every node, subscribe to the new one, then build one top-level row per root.
        /// </summary>
        public void SetSource(INodeCollectionInfo source, bool expandAll)
        {
            if (source == null)
            {
                throw new ArgumentNullException();
            }

            if (Source != null)
            {
                WeakEventManagerHelper.UnsubscribeCollection(Source.Items, OnSourceItemsCollectionChanged);
            }

            Clear();

            // Expansion is applied to the source nodes before any row is built, so the nodes are
            // already expanded when CreateRow and Expand run.
            if (expandAll)
            {
                foreach (var item in source.Items)
                {
                    ExpandRecursive(item);
                }
            }

            Source = source;
            WeakEventManagerHelper.SubscribeCollection(Source.Items, OnSourceItemsCollectionChanged);

            foreach (var item in source.Items)
            {
                var row = CreateRow(item);
                Items.Add(row);
                // Each root row is added, then its visible descendants are inserted right after
                // it, which keeps the flat order as parent followed by children.
                Expand(row, row.IsExpanded);
            }

            RaisePropertyChanged(() => Items);
        }

        /// <summary>
        /// Sets IsExpanded on the node and on all its descendants depth-first; leaf nodes are
        /// marked expanded too.
        /// </summary>
        void ExpandRecursive(INodeItem nodeItem)
        {
            nodeItem.IsExpanded = true;
            if (nodeItem.HasChild == false) return;
            foreach (var item in nodeItem.Items)
            {
                ExpandRecursive(item);
            }
        }

        void OnSourceItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Source events may arrive on another thread, so handling is moved to the dispatcher
            // thread and the caller waits for it to finish.
            DoSyncAction(() =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        AddItems(e.NewItems, e.NewStartingIndex);
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        RemoveItems(e.OldItems);
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        ResetItems();
                        break;
                    // Replace and Move are handled as removal of the old nodes followed by
                    // insertion at NewStartingIndex.
                    case NotifyCollectionChangedAction.Replace:
                    case NotifyCollectionChangedAction.Move:
                        RemoveItems(e.OldItems);
                        AddItems(e.NewItems, e.NewStartingIndex);
                        break;
                }
            });
        }

        /// <summary>
        /// Each new node gets a row, with its subtree, placed by FindPosition. A non-negative index
        /// is advanced after each item, so consecutive nodes land one after another. Example: two
        /// nodes added at index 3 are placed as source indexes 3 and 4.
        /// </summary>
        void AddItems(IList items, int index)
        {
            foreach (INodeItem item in items)
            {
                var row = CreateRow(item);

                var posAdded = FindPosition(item, index >= 0 ? index++ : index);
                // -1 means the preceding node was not found among the rows, and the row is then
                // appended at the end.
                if (posAdded == -1)
                {
                    Items.Add(row);
                    // Called after insertion because CorrectFirstVisibleItem finds the row by its
                    // index in Items.
                    CorrectFirstVisibleItem(row, CorrectFirstVisibleAction.Add);
                }
                else
                {
                    Items.Insert(posAdded, row);
                    CorrectFirstVisibleItem(row, CorrectFirstVisibleAction.Add);
                }
                // The visible descendants of the new row are inserted right after it.
                Expand(row, row.IsExpanded);
            }
        }

        /// <summary>
        /// Matches rows to removed nodes by reference, searching the whole flat list; nodes with no
        /// row are skipped.
        /// </summary>
        void RemoveItems(IList list)
        {
            var deleteItems = new List<NodeItemView>(list.Count);
            foreach (INodeItem item in list)
            {
                var viewItem = Items.FirstOrDefault(o => ReferenceEquals(o.Source, item));
                if (viewItem != null)
                {
                    deleteItems.Add(viewItem);
                }
            }

            // Matches are gathered in a separate list before any row is changed; the saved scroll
            // position is adjusted before Clear is called on each row.
            foreach (var deleteItem in deleteItems)
            {
                CorrectFirstVisibleItem(deleteItem, CorrectFirstVisibleAction.Delete);
                deleteItem.Clear();
            }
        }

        /// <summary>
        /// Rebuilds all rows from Source.Items after a reset. It iterates over a ToArray copy, so
        /// the loop does not enumerate Items directly while Clear runs on its rows.
        /// </summary>
        void ResetItems()
        {
            SelectedItems.Clear();
            foreach (var item in Items.ToArray())
            {
                item.Clear();
            }

            foreach (var node in Source.Items)
            {
                var row = CreateRow(node);
                Items.Add(row);
                Expand(row, row.IsExpanded);
            }
        }

        /// <summary>
        /// Finds the flat index for a node added at a source index. That index is just after its
        /// previous sibling and the sibling's visible descendants, or just after the parent for a
        /// first child. Example: for a child at index 2 whose expanded sibling at index 1 is at row
        /// 7 with 3 visible descendants, the result is 8 + 3 = 11. A first child of a parent at row
        /// 4 gives 5.
        /// </summary>
        int FindPosition(INodeItem addedItem, int index)
        {
            INodeItem ii;
            if (addedItem.Parent != null)
            {
                ii = index > 0 ? addedItem.Parent.Items[index - 1] : addedItem.Parent;
            }
            else
            {
                // A root that is first, or that is added when there are fewer than two roots, goes
                // to position 0.
                if (Source.Items.Count < 2 || index == 0) return 0;
                ii = Source.Items[index - 1]; // root parent
            }

            int posFound = -1;
            for (int i = 0; i < Items.Count; i++)
            {
                var o = Items[i];

                var source = o.Source;
                if (ReferenceEquals(source, ii)) // found
                {
                    posFound = i + 1;
                    // The previous sibling's descendants are skipped only when the sibling is
                    // expanded; when the anchor is the parent itself, the child goes directly
                    // after it.
                    if (source.IsExpanded == false || ReferenceEquals(ii, addedItem.Parent)) break;
                    posFound += GetCountChildItems(o);
                    break;
                }
            }

            if (posFound == -1)
            {
                Debug.Assert(false, "Index not found");
            }

            return posFound;
        }

        /// <summary>
        /// Builds a row and, recursively, rows for all child nodes regardless of expansion. The row
        /// type comes from the first flag that matches, checked in the order
        /// IsNotSelectedEntireRow, IsEntireRow, SpanColumns. The children are kept in row.Items and
        /// enter the flat list only through Expand.
        /// </summary>
        public NodeItemView CreateRow(INodeItem item)
        {
            NodeItemView row;

            if (item.IsNotSelectedEntireRow)
            {
                row = new NodeItemNotSelectedEntireRowView(item, this);
            }
            else
                if (item.IsEntireRow)
                {
                    row = new NodeItemEntireRowView(item, this);
                }
                else
                    if (item.SpanColumns != null)
                    {
                        row = new NodeItemCustomColumnsView(item, this);
                    }
                    else
                    {
                        row = new NodeItemView(item, this);
                    }
             
            if (item.HasChild)
            {
                foreach (var child in item.Items)
                {
                    var childView = CreateRow(child);
                    row.Items.Add(childView);
                }
            }

            return row;
        }

        /// <summary>
        /// Inserts or removes the row's visible descendants right after it, inside a
        /// position-saving LockUpdate. Both branches use GetChildSet, which returns null when the
        /// row's IsExpanded is false, so a collapse only takes effect while the row still reports
        /// itself expanded. The removal also assumes those descendant rows are currently there.
        /// </summary>
        public void Expand(NodeItemView item, bool expanded)
        {
            using (LockUpdate(true))
            {
                // Early returns inside the using block still dispose the lock and restore the
                // scroll position.
                if (item.HasChild == false) return;

                var index = Items.IndexOf(item);
                if (index == -1)
                {
                    Debug.Assert(false);
                    return;
                }
                var list = GetChildSet(item);
                if (list == null) return;
                if (expanded)
                {
                    foreach (var nodeItemView in list)
                    {
                        // Pre-increment places the first descendant directly after the row and
                        // each next one after the previous.
                        Items.Insert(++index, nodeItemView);
                        CorrectFirstVisibleItem(nodeItemView, CorrectFirstVisibleAction.Add);
                    }
                }
                else
                {
                    ++index;
                    for (int i = 0, n = list.Count; i < n; i++)
                    {
                        var el = list[i];
                        CorrectFirstVisibleItem(el, CorrectFirstVisibleAction.Delete);
                        // Removing repeatedly at the same index works because later rows shift up
                        // after each removal.
                        Items.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Flattens the visible subtree depth-first in display order, each child followed by its
        /// own visible descendants; returns null for a collapsed row or one without children.
        /// </summary>
        List<NodeItemView> GetChildSet(NodeItemView itemView)
        {
            List<NodeItemView> list = null;
            if (itemView.HasChild == false || itemView.IsExpanded == false) return list;
            var items = itemView.Items;
            list = new List<NodeItemView>(items.Count);
            foreach (var nodeItemView in items)
            {
                list.Add(nodeItemView);
                var childSet = GetChildSet(nodeItemView);
                if (childSet != null) list.AddRange(childSet);
            }
            return list;
        }

        /// <summary>
        /// Counts the same rows GetChildSet would return, without building the list.
        /// </summary>
        int GetCountChildItems(NodeItemView itemView)
        {
            int count = 0;
            if(itemView.IsExpanded == false || itemView.HasChild == false) return count;
            foreach (var child in itemView.Items)
            {
                count++;
                count += GetCountChildItems(child);
            }
            return count;
        }

        public void RemoveSubItem(NodeItemView item)
        {
            // The position is corrected before removal, while the row's index can still be found.
            CorrectFirstVisibleItem(item, CorrectFirstVisibleAction.Delete);
            Items.Remove(item);
        }

        /// <summary>
        /// Inserts new child rows under a parent only if the parent is in Items and expanded; index
        /// is the flat offset below the parent to start after. Each inserted row's visible
        /// descendants are expanded and skipped over. Example: with the parent at row 4 and index
        /// 0, a first item with 2 visible descendants goes to row 5 and its descendants to 6 and 7,
        /// so the next item goes to 8.
        /// </summary>
        public void AddSubItems(NodeItemView parent, IEnumerable<NodeItemView> items, int index)
        {
            if (items.Any() == false) return;
            int position = Items.IndexOf(parent);
            if ((position >= 0) && parent.IsExpanded)
            {
                var currentPos = index + position;
                foreach (var item in items)
                {
                    Items.Insert(++currentPos, item);
                    CorrectFirstVisibleItem(item, CorrectFirstVisibleAction.Add);

                    Expand(item, item.IsExpanded);
                    currentPos += GetCountChildItems(item);
                }
            }
        }

        private object _SelectedItem;

        public void SelectItem(NodeItemView item)
        {
            // Ignored while SelectItems holds the lock.
            if (_lockData.Locked) return;
            SelectedItem = item;
        }

        public object SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                SetProperty(ref _SelectedItem, value, OneSelectedItemProp);
            }
        }

        private IList _SelectedItems;

        public IList SelectedItems
        {
            get
            {
                return _SelectedItems;
            }
            // Assigning a list forwards it to Source through RaiseSelectedItems when a source is
            // set, then raises the change notification.
            set
            {
                _SelectedItems = value;
                if (Source != null)
                {
                    Source.RaiseSelectedItems(_SelectedItems);
                }
                RaisePropertyChanged(() => SelectedItems);
            }
        }
    }

    /// <summary>
    /// Carries a list of selected items for event handlers.
    /// </summary>
    public class SelectedItemsEventArgs : EventArgs
    {
        public SelectedItemsEventArgs(IList items)
        {
            SelectedItems = items;
        }

        public IList SelectedItems { get; protected set; }
    }
}
