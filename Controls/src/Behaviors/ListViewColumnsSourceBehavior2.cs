/*
 * Builds and maintains the GridView columns of the associated ListView from the
 * IListViewColumnModel list in the behavior's own ColumnsSource property. SetColumnsSource clears
 * any earlier list and makes sure a GridView exists. It then subscribes to the model list and the
 * column collection through WeakEventManagerHelper, and adds one column per visible model, running
 * each insertion on the application dispatcher. Model additions, removals and resets, and
 * IsVisible, DisplayName and Width changes, are copied into the columns, while a header drag is
 * copied back as a move in the model list. Positions are converted between the two collections by
 * counting visible models, and _lockData marks the behavior's own list edits so that
 * Model_CollectionChanged skips them.
 */
using Controls.Helpers;
using Controls.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace Controls.Behaviors
{
    /// <summary>
    /// Columns + Data context (ModelList)
    /// OnDemand column generation, based on modelList
    /// 
    /// bind to - Header (displayname)
    /// bind - Width (both way)
    /// 
    /// Flow: PlaylistView.Columns = new ColumnCollection(PlaylistColumnViewModels) { DataTemplate{DataPath}};
    ///       PlaylistViewHeader.DataContext = Columns[index];
    ///       PlaylistViewCell.DataContext = ((NewItemBindingExpression)((TextBlock)contentPresenter.Content).DataContext).maybe item of displaycollection PlaylistItemViewModels
    ///       PlaylistItemView.DataContext = new PropertyPath("[" + index + "]");
    /// </summary>
    public class ListViewColumnsSourceBehavior2 : Behavior<ListView>
    {
        public bool HasAssociatedObject => AssociatedObject != null;

        /// <summary>
        /// Setting a list while the behavior is attached rebuilds the columns, and setting null
        /// removes them. A value set before the behavior is attached is applied in OnAttached.
        /// </summary>
        public IList<IListViewColumnModel> ColumnsSource
        {
            get { return (IList<IListViewColumnModel>)GetValue(ColumnsSourceProperty); }
            set { SetValue(ColumnsSourceProperty, value); }
        }

        private IList<IListViewColumnModel> ModelList; // Data context
        private GridViewColumnCollection Columns;
        /// <summary>
        /// Held around the bulk column changes and the model move. Model_CollectionChanged ignores
        /// model events while Locked is set.
        /// </summary>
        private LockData _lockData = LockData.CreateLock();

        protected override void OnAttached()
        {
            base.OnAttached();

            var ctrl = AssociatedObject;

            if (ctrl == null)
                return;
            
            // Picks up a ColumnsSource set before the behavior had a ListView, because
            // OnColumnsSourceChanged did no work then.
            var source = ColumnsSource;

            if (source != null)
                SetColumnsSource(ctrl, source);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        #region ColumnsSource

        public static readonly DependencyProperty ColumnsSourceProperty =
           DependencyProperty.Register(nameof(ColumnsSource),
           typeof(IList<IListViewColumnModel>),
           typeof(ListViewColumnsSourceBehavior2),
           new FrameworkPropertyMetadata(null, OnColumnsSourceChanged));

        private static void OnColumnsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = d as ListViewColumnsSourceBehavior2;
            // The property is registered on this behavior, so d is the behavior. Until
            // AssociatedObject is set, the callback returns without doing any work.
            var ctrl = behavior.AssociatedObject;

            if (ctrl == null)
                return;

            var newSource = e.NewValue as IList<IListViewColumnModel>;

            // A null value detaches from the old list and removes its columns rather than building
            // new ones.
            if (newSource != null)
                behavior.SetColumnsSource(ctrl, newSource);
            else
                behavior.Clear();
        }

        private void SetColumnsSource(ListView ctrl, IList<IListViewColumnModel> source)
        {
            if (ctrl == null || source == null)
                throw new ArgumentNullException();

            // Detaches from the previous list and removes its columns first, so a second call does
            // not double the handlers or the columns.
            Clear();

            var gridView = ctrl.View as GridView;
            if (gridView == null)
            {
                // Instantiate automatically
                ctrl.View = new GridView();
                gridView = ctrl.View as GridView;
            }

            this.Columns = gridView.Columns;
            this.ModelList = source;

            // SUBSCRIPTIONS

            WeakEventManagerHelper.SubscribeCollection(ModelList, Model_CollectionChanged);
            // Column events let a header drag be copied into the model order, and
            // Model_CollectionChanged follows changes to the list.
            WeakEventManagerHelper.SubscribeCollection(Columns, Columns_CollectionChanged);

            this.AddColumns(this.ModelList);
        }

        private void Clear()
        {
            if (ModelList != null)
                WeakEventManagerHelper.UnsubscribeCollection(ModelList, Model_CollectionChanged);

            WeakEventManagerHelper.UnsubscribeCollection(Columns, Columns_CollectionChanged);

            // Runs before the fields are set to null, because it reads both of them.
            RemoveAllColumns();

            ModelList = null;
            Columns = null;
        }

        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Special case, header move, move ModelList not Columns
            if (ModelList != null && e.Action == NotifyCollectionChangedAction.Move)
            {
                // The Remove and Insert below raise CollectionChanged on the list.
                // Model_CollectionChanged skips while the lock is held, so the column the drag has
                // already moved is not rebuilt.
                using (_lockData.GetLock())
                {
                    // With visibility [true, false, true], a drag from column 1 to column 0 maps
                    // to model 2 and model 0, so the list becomes [m2, m0, m1].
                    var oldIndex = GetModelIndex(e.OldStartingIndex);
                    var newIndex = GetModelIndex(e.NewStartingIndex);
                    if (oldIndex == -1 || newIndex == -1)
                        throw new ArgumentNullException();

                    var m = ModelList[oldIndex];
                    ModelList.Remove(m);
                    ModelList.Insert(newIndex, m);
                }
            }
        }

        /// <summary>
        /// Every item is subscribed for property changes, hidden ones too, so later IsVisible,
        /// DisplayName or Width changes reach Model_PropertyChanged; only visible items get
        /// columns.
        /// </summary>
        private void AddColumns(IEnumerable list)
        {
            if (list == null) return;

            foreach (var m in list)
            {
                WeakEventManagerHelper.SubscribeProperty(m, Model_PropertyChanged);
            }

            if (Columns != null)
            {
                using (_lockData.GetLock())
                {
                    // Ui thread
                    foreach (IListViewColumnModel m in list)
                    {
                        Action fac = null;
                        if (m.IsVisible)
                        {
                            if (fac == null)
                            {
                                // The closure captures this iteration's model. DoSync runs it on
                                // the dispatcher and waits, so columns are inserted in list order
                                // before the loop moves on.
                                fac = () =>
                                {
                                    var column = CreateGridViewColumn(m);

                                    if (column != null)
                                        Columns.Insert(GetDisplayIndex(ModelList.IndexOf(m)), column);
                                };
                            }

                            DoSync(fac);
                        }
                    }
                }
            }
        }

        private void DoSync(Action op)
        {
            // Dispatcher.Invoke runs op synchronously on the application dispatcher's thread, or
            // directly when called from that thread, and rethrows any exception from op to the
            // caller.
            var d = Application.Current.Dispatcher;
            d.Invoke(op);
        }

        private GridViewColumn CreateGridViewColumn(IListViewColumnModel m)
        {
            if (!m.IsVisible)
                return null;

            var col = new GridViewColumn();
            // Set here and kept current by Model_DisplayNameChanged.
            col.Header = m.DisplayName;

            #region Width
            // Width is not copied up front; the TwoWay binding takes it from the model and writes
            // column resizes back.
            Binding widthBinding = new Binding();
            widthBinding.Source = m;
            widthBinding.Path = new PropertyPath(nameof(m.Width));
            widthBinding.Mode = BindingMode.TwoWay;

            // Bind width both ways View <-> ViewModel
            BindingOperations.SetBinding(col, GridViewColumn.WidthProperty, widthBinding);
            #endregion
            
            #region GridCell

            // Each cell is a ContentPresenter whose Content binds to the property named by m.Name
            // on the row item, which is the cell's DataContext; a model named Title shows each
            // row's Title.
            var cellContent = new FrameworkElementFactory(typeof(ContentPresenter));

            Binding contentBinding = new Binding();
            contentBinding.Path = new PropertyPath(m.Name);
            contentBinding.Mode = BindingMode.TwoWay;

            cellContent.SetBinding(ContentPresenter.ContentProperty, contentBinding);

            // Each cellTemplate will have a DataContext binded to the ItemSource
            var contentPresenter = new DataTemplate();
            contentPresenter.VisualTree = cellContent;
            
            col.CellTemplate = contentPresenter;
            #endregion

            return col;
        }

        private void RemoveColumns(IEnumerable list, int index)
        {
            if (list == null) return;

            foreach (var m in list)
            {
                WeakEventManagerHelper.UnsubscribeProperty(m, Model_PropertyChanged);
            }

            if (Columns != null)
            {
                using (_lockData.GetLock())
                {
                    // index is the model index of the first removed item. Counting the visible
                    // models before it in the already shortened list gives the column position of
                    // the first removed item. Each visible removed item then removes one column
                    // there, and the later columns shift down into that spot.
                    var columnIndex = GetDisplayIndex(index);
                    foreach (IListViewColumnModel m in list)
                    {
                        // An index of -1, which a Remove event carries when no position was given,
                        // removes no column.
                        if (index >= 0 && columnIndex >= 0 && m.IsVisible)
                        {
                            Columns.RemoveAt(columnIndex);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes every model currently in the list, then empties the column collection; the
        /// list itself is left as it is.
        /// </summary>
        private void RemoveAllColumns()
        {
            if (ModelList != null)
            {
                foreach (var m in ModelList)
                {
                    WeakEventManagerHelper.UnsubscribeProperty(m, Model_PropertyChanged);
                }
            }

            using (_lockData.GetLock())
            {
                if (Columns != null)
                    Columns.Clear();
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Width changes in model -> changes in modelcol 

            var col = sender as IListViewColumnModel;
            if (col == null) return;

            // Column and collection changes are made on the application dispatcher, so property
            // changes raised on another thread are marshalled there before any column is touched.
            DoSync(() =>
            {
                switch (e.PropertyName)
                {
                    case nameof(col.IsVisible): Model_VisibleChanged(col); break;
                    case nameof(col.DisplayName): Model_DisplayNameChanged(col); break;
                    case nameof(col.Width): Model_WidthChanged(col); break;
                }
            });
        }

        /// <summary>
        /// Maps the model index to the grid position, skipping hidden models.
        /// </summary>
        private void Model_WidthChanged(IListViewColumnModel col)
        {
            if (col == null)
                throw new ArgumentNullException();

            if (Columns == null)
                return;

            var modelIndex = ModelList.IndexOf(col);

            // Hidden models have no column, so nothing is updated for them.
            if (modelIndex == -1 || !col.IsVisible) return;

            Columns[GetDisplayIndex(modelIndex)].Width = col.Width;
        }

        /// <summary>
        /// Same indexing as Model_WidthChanged: the model index is mapped to the column
        /// position.
        /// </summary>
        private void Model_DisplayNameChanged(IListViewColumnModel col)
        {
            if (col == null)
                throw new ArgumentNullException();

            if (Columns == null)
                return;

            var modelIndex = ModelList.IndexOf(col);

            // Hidden models have no column, so their headers are not touched.
            if (modelIndex == -1 || !col.IsVisible) return;

            Columns[GetDisplayIndex(modelIndex)].Header = col.DisplayName;
        }

        private void Model_VisibleChanged(IListViewColumnModel col)
        {
            if (Columns == null)
                return;

            // Models that are no longer in the current list are ignored.
            var modelIndex = ModelList.IndexOf(col);

            if (modelIndex == -1) return;

            // The model's own flag is not counted, so the position is the same before and after
            // the change; for [true, X, true] it is 1. A visible model gets a column inserted
            // there, and a hidden one has the column there removed.
            var columnIndex = GetDisplayIndex(modelIndex);

            if (col.IsVisible)
            {
                var gridCol = CreateGridViewColumn(col);
                Columns.Insert(columnIndex, gridCol);
            }
            else
            {
                Columns.RemoveAt(columnIndex);
            }
        }

        private void Model_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_lockData.Locked)
                return;

            // Only Add, Remove and Reset change the columns; Move and Replace have no effect.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddColumns(e.NewItems);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    RemoveColumns(e.OldItems, e.OldStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    RemoveAllColumns();
                    break;
            }
        }

        /// <summary>
        /// Returns the model index of the ColumnIndex-th visible model. With [true, false, true,
        /// true], column 2 gives model 3; an index that is out of range gives -1.
        /// </summary>
        private int GetModelIndex(int ColumnIndex)
        {
            var j = 0;
            for (var i = 0; i < ModelList.Count; i++)
            {
                if (ModelList[i].IsVisible)
                {
                    if (j == ColumnIndex)
                        return i;

                    j++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Counts the visible models before ModelIndex. A ModelIndex equal to Count gives the
        /// number of visible models, which is the position after the last column; only an index
        /// past Count gives -1.
        /// </summary>
        private int GetDisplayIndex(int ModelIndex)
        {
            if (ModelIndex > ModelList.Count)
                return -1;

            var columnIndex = 0;
            for (var i = 0; i < ModelIndex; i++)
            {
                if (ModelList[i].IsVisible)
                    columnIndex++;
            }

            return columnIndex;
        }

        #endregion
    }
}
