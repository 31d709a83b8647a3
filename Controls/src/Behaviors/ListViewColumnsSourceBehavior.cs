/*
 * Builds and maintains the GridView columns of a ListView from the IListViewColumnModel list given
 * in the ColumnsSource attached property. When that property changes on a ListView that carries
 * this behavior, SetColumnsSource lets go of any earlier list and makes sure the ListView has a
 * GridView. It then subscribes to both the model list and the grid's column collection, and
 * creates one column for each visible model. Later additions, removals, resets and IsVisible
 * changes in the models are copied into the columns, and a header drag that moves a column is
 * copied back by moving the model item. Model positions and column positions are converted by
 * counting the visible models ahead of a position, and _lockData keeps the behavior's own model
 * edits from being handled a second time.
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
using System.Linq;

namespace Controls.Behaviors
{
    /// <summary>
    /// Listview
    /// OnDemand column generation, based on modelList
    /// 
    /// bind to col.Header
    /// bind Width property (two way)
    /// 
    /// Flow: PlaylistView.Columns = new ColumnCollection(PlaylistColumnViewModels) { DataTemplate{DataPath}};
    ///       PlaylistViewHeader.DataContext = Columns[index];
    ///       PlaylistViewCell.DataContext = ((NewItemBindingExpression)((TextBlock)contentPresenter.Content).DataContext).maybe item of displaycollection PlaylistItemViewModels
    ///       PlaylistItemView.DataContext = new PropertyPath("[" + index + "]");
    /// </summary>
   
    public class ListViewColumnsSourceBehavior : Behavior<ListView>
    {
        /// <summary>
        /// Setting this on a ListView raises OnColumnsSourceChanged, which rebuilds the columns
        /// when a ListViewColumnsSourceBehavior is already attached to that ListView.
        /// </summary>
        public static void SetColumnsSource(DependencyObject element, IList<IListViewColumnModel> value)
        {
            element.SetValue(ColumnsSourceProperty, value);
        }

        public static IList<IListViewColumnModel> GetColumnsSource(DependencyObject element)
        {
            return element.GetValue(ColumnsSourceProperty) as IList<IListViewColumnModel>;
        }

        /// <summary>
        /// Read by CreateGridViewColumn for every visible column, so it has to be set on the
        /// ListView before any columns are built, or column creation throws.
        /// </summary>
        public static void SetCellTemplateSelector(DependencyObject element, DataTemplateSelector value)
        {
            element.SetValue(CellTemplateSelectorProperty, value);
        }

        public static DataTemplateSelector GetCellTemplateSelector(DependencyObject element)
        {
            return element.GetValue(CellTemplateSelectorProperty) as DataTemplateSelector;
        }

        /// <summary>
        /// The column models being mirrored. It is null before SetColumnsSource and after Clear,
        /// and its order sets the order of the visible columns.
        /// </summary>
        private IList<IListViewColumnModel> ModelList;
        /// <summary>
        /// The GridView's own column collection, kept so that Clear can remove the handler and the
        /// columns.
        /// </summary>
        private GridViewColumnCollection Columns;
        private GridView GridView;
        /// <summary>
        /// Held around the bulk column changes and the model move. Model_CollectionChanged ignores
        /// model events while Locked is set.
        /// </summary>
        private LockData _lockData = LockData.CreateLock();

        protected override void OnAttached()
        {
            base.OnAttached();

            // A ColumnsSource set before the behavior was attached finds no behavior in
            // OnColumnsSourceChanged, so it is applied here. The call below binds to the private
            // instance overload, because ListView is a closer match than DependencyObject.
            var ctrl = AssociatedObject;
            if (ctrl == null)
                return;

            // Listen for Forward binding to collection
            var source = GetColumnsSource(ctrl);

            if (source != null)
                SetColumnsSource(ctrl, source);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        #region ColumnSource

        /// <summary>
        /// A format string for each cell's binding path, where {0} is replaced by the column
        /// model's Name. A DataPath of "[{0}]" with a Name of Title gives the path "[Title]".
        /// string.Format throws if DataPath is still null when a column is created.
        /// </summary>
        public static readonly DependencyProperty DataPathProperty =
          DependencyProperty.Register(nameof(DataPath),
          typeof(string),
          typeof(ListViewColumnsSourceBehavior),
          new PropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Attached to the ListView rather than to the behavior, so the change callback has to find
        /// the behavior among the control's behaviors.
        /// </summary>
        public static readonly DependencyProperty ColumnsSourceProperty =
            DependencyProperty.RegisterAttached("ColumnsSource", typeof(IList<IListViewColumnModel>), typeof(ListViewColumnsSourceBehavior),
                new FrameworkPropertyMetadata(null, OnColumnsSourceChanged));


        public static readonly DependencyProperty CellTemplateSelectorProperty =
            DependencyProperty.RegisterAttached("CellTemplateSelector", typeof(DataTemplateSelector), typeof(ListViewColumnsSourceBehavior),
                new FrameworkPropertyMetadata((PropertyChangedCallback)null));


        public string DataPath
        {
            get { return (string)GetValue(DataPathProperty); }
            set { SetValue(DataPathProperty, value); }
        }
        
        /// <summary>
        /// Without a ListViewColumnsSourceBehavior in the ListView's Interaction behaviors the value
        /// is left for OnAttached to apply. A null new value reaches SetColumnsSource and throws
        /// ArgumentNullException there.
        /// </summary>
        private static void OnColumnsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ListView;
            if (ctrl == null) return;
            
            var newSource = e.NewValue as IList<IListViewColumnModel>;

            var behaviors = Interaction.GetBehaviors(ctrl);

            // Only the exact type matches, so a subclass of this behavior is not found; the first
            // match wins.
            var behavior = behaviors.FirstOrDefault(b => b.GetType() == typeof(ListViewColumnsSourceBehavior)) as ListViewColumnsSourceBehavior;

            if(behavior == null)
                return;

            behavior.SetColumnsSource(ctrl, newSource);
        }

        private void SetColumnsSource(ListView ctrl, IList<IListViewColumnModel> source)
        {
            if (ctrl == null || source == null)
                throw new ArgumentNullException();
            
            // Detaches from the previous list and removes its columns first, so a second call does
            // not double the handlers or the columns.
            Clear();

            var gridView = ctrl.View as GridView;
            // A ListView with no view, or with a view of another kind, gets a new GridView in its
            // place.
            if (gridView == null)
            {
                // Instantiate automatically
                ctrl.View = new GridView();
                gridView = ctrl.View as GridView;
            }
           
            this.GridView = gridView;
            this.Columns = gridView.Columns;
            this.ModelList = source;

            // Only a list that raises CollectionChanged is followed for additions and removals.
            // With a plain list the columns are built once, but IsVisible changes on its items are
            // still tracked through AddColumns.
            var modelNotifier = this.ModelList as INotifyCollectionChanged;
            if (modelNotifier != null)
                modelNotifier.CollectionChanged += Model_CollectionChanged;
            // Watching the column collection lets a header drag, which moves a GridViewColumn, be
            // copied into the model order.
            this.Columns.CollectionChanged += Columns_CollectionChanged;

            // With an empty grid, each visible model is inserted at the count of visible models
            // before it. That count equals the current column count, so the columns are appended
            // in model order.
            this.AddColumns(this.ModelList);
        }

        private void Clear()
        {
            if (ModelList != null)
            {
                var modelNotifier = ModelList as INotifyCollectionChanged;
                if (modelNotifier != null)
                    modelNotifier.CollectionChanged -= Model_CollectionChanged;
            }

            if(Columns != null)
                Columns.CollectionChanged -= Columns_CollectionChanged;

            // Runs before the fields are set to null, because it reads ModelList to unsubscribe
            // the items and Columns to clear them.
            RemoveAllColumns();

            ModelList = null;
            Columns = null;
            GridView = null;
        }

        private void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Special case, header move, move model item
            if (ModelList != null && e.Action == NotifyCollectionChangedAction.Move)
            {
                // The model edits below go through Remove and Insert, which raise
                // CollectionChanged. Model_CollectionChanged skips while the lock is held, so the
                // column the drag has already moved is not removed and added again.
                using (_lockData.GetLock())
                {
                    // Column positions are turned into model positions before the list changes.
                    // With visibility [true, false, true], a drag from column 1 to column 0 maps
                    // to model 2 and model 0, so the list becomes [m2, m0, m1] and its visible
                    // order matches the columns.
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
        /// Every item gets a PropertyChanged handler, hidden ones too, so a later IsVisible change
        /// can insert its column. Only visible items become columns, inserted at their display
        /// position in list order.
        /// </summary>
        private void AddColumns(IEnumerable list)
        {
            if (list == null) return;

            foreach (object item in list)
            {
                var m = item as INotifyPropertyChanged;
                if (m != null)
                    m.PropertyChanged += Model_PropertyChanged;
            }

            if (Columns != null)
            {
                using (_lockData.GetLock())
                {
                    foreach (IListViewColumnModel m in list)
                    {
                        if (m.IsVisible)
                        {
                            var column = CreateGridViewColumn(m);

                            if (column != null)
                                Columns.Insert(GetDisplayIndex(ModelList.IndexOf(m)), column);
                        }
                    }
                }
            }
        }

        private GridViewColumn CreateGridViewColumn(IListViewColumnModel m)
        {
            if (!m.IsVisible)
                return null;

            var col = new GridViewColumn();
            // The header is copied once; later DisplayName changes are not followed.
            col.Header = m.DisplayName;
            col.Width = m.Width;

            // The TwoWay binding keeps the model's Width and the column width in step, so resizing
            // a column by its header writes back into the model.
            Binding widthBinding = new Binding();
            widthBinding.Source = m;
            widthBinding.Path = new PropertyPath(nameof(m.Width));
            widthBinding.Mode = BindingMode.TwoWay;           

            // Bind width both ways View <-> ViewModel
            BindingOperations.SetBinding(col, GridViewColumn.WidthProperty, widthBinding);

            // Each cell is a ContentControl whose Content binding has no Source, so it resolves
            // against the cell's DataContext, which is the row item.
            var content = new FrameworkElementFactory(typeof(ContentControl));

            Binding contentBinding = new Binding();
            contentBinding.Path = new PropertyPath(string.Format(DataPath, m.Name));
            contentBinding.Mode = BindingMode.TwoWay;

            content.SetBinding(ContentControl.ContentProperty, contentBinding);

            DataTemplate cellTemplate = null;

            // Pick correct row template from selector
            var ts = GetCellTemplateSelector(this.AssociatedObject);

            if (ts == null)
                throw new Exception("CellTemplateSelector is null");

            // The template is chosen once per column from its column model, not once per row, and
            // every cell of that column shares it.
            cellTemplate = ts.SelectTemplate(m, this.AssociatedObject);

            if (cellTemplate == null)
                throw new Exception("columnTemplate is null");

            content.SetValue(ContentControl.ContentTemplateProperty, cellTemplate);

            // The ContentControl factory becomes the visual tree of the column's CellTemplate, so
            // a new ContentControl is built for each row.
            var ct = new DataTemplate();
            ct.VisualTree = content;
            col.CellTemplate = ct;

            return col;
        }

        /// <summary>
        /// Removes one grid column at the display position of index for each removed visible item,
        /// so for multi-item removals the following columns shift down into the same position. The
        /// index is the model index from the event.
        /// </summary>
        private void RemoveColumns(IEnumerable list, int index)
        {
            if (list == null) return;

            foreach (object item in list)
            {
                var m = item as INotifyPropertyChanged;
                if (m != null)
                    m.PropertyChanged -= Model_PropertyChanged;
            }

            if (Columns != null)
            {
                using (_lockData.GetLock())
                {
                    // Counts the visible models before index in the list as it stands after the
                    // removal; items ahead of index are untouched. Removing C at index 2 from [A
                    // visible, B hidden, C visible, D visible] leaves [A, B, D], the count is 1,
                    // and 1 is where C's column was.
                    var columnIndex = 0;
                    for (var i = 0; i < index && i < ModelList.Count; i++)
                    {
                        if (ModelList[i].IsVisible)
                            columnIndex++;
                    }

                    foreach (IListViewColumnModel m in list)
                    {
                        // An index of -1, which a Remove event carries when no position was given,
                        // removes no column.
                        if (index >= 0 && m.IsVisible)
                        {
                            Columns.RemoveAt(columnIndex);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Unsubscribes every model currently in the list, then empties the column collection; the
        /// models themselves stay in the list.
        /// </summary>
        private void RemoveAllColumns()
        {
            if (ModelList != null)
            {
                foreach (IListViewColumnModel item in ModelList)
                {
                    var m = item as INotifyPropertyChanged;
                    if (m != null)
                        m.PropertyChanged -= Model_PropertyChanged;
                }
            }

            using (_lockData.GetLock())
            {
                if (Columns != null)
                {
                    Columns.Clear();
                }
            }
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var col = sender as IListViewColumnModel;
            if (col == null) return;
            
            // Only IsVisible is handled here. Width follows through its binding, and other
            // properties are ignored.
            switch(e.PropertyName)
            {
                case nameof(col.IsVisible): Model_VisibleChanged(col); break;
            }
        }

        private void Model_VisibleChanged(IListViewColumnModel col)
        {
            if (Columns == null)
                return;

            // Models that are no longer in the current list are ignored.
            var modelIndex = ModelList.IndexOf(col);

            if (modelIndex == -1) return;

            // The model's own flag is not counted, so the position is the same whether it has just
            // become visible or hidden; for [true, X, true] it is 1 either way. A newly visible
            // model gets a column inserted there, and a newly hidden one has the column there
            // removed.
            var columnIndex = GetDisplayIndex(modelIndex);

            if(col.IsVisible)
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
            // Skips list changes made while the behavior holds the lock, such as the move in
            // Columns_CollectionChanged.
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
                    // Clears every column and unsubscribes the models that are in the list at that
                    // moment.
                    RemoveAllColumns();
                    break;
            }
        }

        /// <summary>
        /// Returns the model index of the ColumnIndex-th visible model. With visibility [true,
        /// false, true, true], column 2 gives model 3. A negative column index, or one at or past
        /// the visible count, gives -1.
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
        /// Counts the visible models before ModelIndex, which is the column position of that model.
        /// With [true, false, true, true], model 3 gives 2. Returns -1 only at or past the end of
        /// the list.
        /// </summary>
        private int GetDisplayIndex(int ModelIndex)
        {
            if (ModelIndex >= ModelList.Count)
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
