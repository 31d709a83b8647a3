/*
 * Builds this row's own grid columns from the owner's column models, merging a run of adjacent
 * visible columns named in the source's span settings into one wide column. The base constructor
 * assigns Source first, so OnSourceChanged has already stored the span names before this
 * constructor subscribes to the owner's columns and builds the set. Adding, removing or hiding an
 * owner column rebuilds the whole set through PrepareColumns, while width changes are patched in
 * place. The built models go to a ListViewColumnModelHelper, whose GridViewColumnCollection is
 * exposed through Columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

using Controls.Helpers;

namespace Controls.ViewModels {

    /// <summary>
    /// Так получается, что NodeItemView и NodeItemCustomColumnsView, но фактически этот класс имеет свои собственные колонки
    /// </summary>
    public class NodeItemCustomColumnsView : NodeItemView {

        /// <summary>
        /// Replaced by a new helper on every PrepareColumns call.
        /// </summary>
        private ListViewColumnModelHelper _ColumnModelHelper;
        private GridViewColumnCollection _Columns;
        /// <summary>
        /// Columns this row actually shows: the owner's own column objects, plus at most one merged
        /// column created in CreateColumns.
        /// </summary>
        private ObservableCollection<IListViewColumnModel> _ModelColumns;
        /// <summary>
        /// Names of columns that may be merged, read from Source.SpanColumns in OnSourceChanged
        /// together with the name the merged column takes.
        /// </summary>
        private IEnumerable<String> _ColumnSpanNames;
        private String _ColumnSpanName;
        /// <summary>
        /// The last run of adjacent span-named columns seen by CreateColumns; it is kept after
        /// building so width changes on its members can update the merged column.
        /// </summary>
        private ObservableCollection<IListViewColumnModel> _SpanColumns;

        /// <summary>
        /// This collection is replaced, not modified, by PrepareColumns, which then raises
        /// PropertyChanged for Columns.
        /// </summary>
        public override GridViewColumnCollection Columns {
            get { return _Columns; }
        }

        /// <summary>
        /// Так получается, что NodeItemView и NodeItemCustomColumnsView, но фактически этот класс имеет свои собственные колонки
        /// </summary>
        public NodeItemCustomColumnsView(INodeItem source, INodeCollectionView owner) : base(source, owner) {
            // The span names are already set here, because the base constructor's Source
            // assignment ran OnSourceChanged; PrepareColumns depends on them.
            Subscribe(Owner.Columns);
            PrepareColumns();
        }

        /// <summary>
        /// Listens for additions and removals on the owner's column list and for property changes
        /// on each column in it now; columns added later are hooked in AddColumns.
        /// </summary>
        private void Subscribe(IEnumerable<IListViewColumnModel> target) {

            WeakEventManagerHelper.SubscribeCollection(target, ParentColumnsModel_CollectionChanged);
            foreach(var model in target) {
                WeakEventManagerHelper.SubscribeProperty(model, ParentColumnModel_PropertyChanged);
            }
        }

        /// <summary>
        /// Mirror of Subscribe, called from Clear for the columns the owner holds at that time.
        /// </summary>
        private void Unsubscribe(IEnumerable<IListViewColumnModel> target) {
            WeakEventManagerHelper.UnsubscribeCollection(target, ParentColumnsModel_CollectionChanged);
            foreach(var model in target) {
                WeakEventManagerHelper.UnsubscribeProperty(model, ParentColumnModel_PropertyChanged);
            }
        }

        protected override void OnSourceChanged() {
            base.OnSourceChanged();

            // Only stored here; the column set uses the new values at the next PrepareColumns
            // call.
            _ColumnSpanNames = Source.SpanColumns.ColumnNames;
            _ColumnSpanName = Source.SpanColumns.Name;
        }

        /// <summary>
        /// Подготовка колонок
        /// </summary>
        private void PrepareColumns() {
            _ModelColumns = CreateColumns();

            if (_ColumnModelHelper != null) {
                _ColumnModelHelper.Clear();
            }

            // The previous helper is cleared and a new one is built on each rebuild, and raising
            // Columns afterwards lets bindings pick up the new collection.
            _ColumnModelHelper = new ListViewColumnModelHelper();
            _ColumnModelHelper.SetColumnsSource(_ModelColumns);
            _Columns = _ColumnModelHelper.Columns;

            OnPropertyChanged("Columns");
        }

        /// <summary>
        /// Runs after the base has cleared the child rows, detached this row from its owner and
        /// dropped the source subscriptions.
        /// </summary>
        public override void Clear() {
            
            base.Clear();
            Unsubscribe(Owner.Columns);
        }

        /// <summary>
        /// Создание колонок
        /// </summary>        
        private ObservableCollection<IListViewColumnModel> CreateColumns() {

            // Walks the owner's columns in order. Hidden columns are skipped outright, so they
            // neither appear nor break a run. Example: visible A, B(50), C(70), D, with span names
            // B and C and span name B, gives A, B(120), D, where B(120) is a new model with B's
            // DataType.
            var columns = Owner.Columns;
            var list = new ObservableCollection<IListViewColumnModel>();

            _SpanColumns = new ObservableCollection<IListViewColumnModel>();

            // isSpan marks an open run of span-named columns. isRefuse is set after the first
            // merge, so later span-named columns are treated as ordinary ones.
            var isSpan = false;
            var isRefuse = false;

            foreach (var col in columns) {

                if (col.IsVisible) {

                    if (!isRefuse) {
                        if (_ColumnSpanNames.Any(n => n == col.Name)) {

                            if (!isSpan) {
                                isSpan = true;
                                // _SpanColumns is emptied only when a new run starts, so after
                                // building it still holds the last run.
                                _SpanColumns.Clear();
                            }

                            _SpanColumns.Add(col);
                            continue;
                        }
                    }

                    // A non-span column closes the open run, which is emitted before the column
                    // itself.
                    if (isSpan) {
                        isSpan = false;
                        var addBack = true;

                        // A run of one column, or a run with no column named like the span name,
                        // is put back column by column unchanged.
                        if (_SpanColumns.Count > 1) {
                            var width = 0;

                            foreach (var c1 in _SpanColumns) {
                                width += c1.Width;
                            }

                            var modelName = _ColumnSpanName;
                            var modelCol = _SpanColumns.FirstOrDefault(c => c.Name == modelName);
                            if (modelCol != null) {
                                var spanCol = new ListViewColumnModel(modelName) {
                                    Width = width,
                                    DataType = modelCol.DataType
                                };
                                list.Add(spanCol);
                                addBack = false;
                                isRefuse = true;
                            }
                        }

                        if (addBack) {
                            foreach (var c2 in _SpanColumns) {
                                list.Add(c2);
                            }
                        }
                    }

                    list.Add(col);
                }
            }

            // Closes a run that reaches the end of the list the same way as inside the loop.
            if (isSpan) {

                var addBack = true;
                if (_SpanColumns.Count > 1) {
                    var width = 0;
                    foreach (var c in _SpanColumns) {
                        width += c.Width;
                    }

                    var modelName = _ColumnSpanName;
                    var modelCol = _SpanColumns.FirstOrDefault(c => c.Name == modelName);
                    if (modelCol != null) {
                        var spanCol = new ListViewColumnModel(modelName) { Width = width, DataType = modelCol.DataType };
                        list.Add(spanCol);
                        addBack = false;
                    }
                }

                if (addBack) {
                    foreach (var c in _SpanColumns) {
                        list.Add(c);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Событие изменилось свойство параметра колонки видимости или во ширине
        /// </summary>
        private void ParentColumnModel_PropertyChanged(object sender, PropertyChangedEventArgs e) {
        
            // Only column models are expected here; any other sender raises InvalidCastException.
            var col = sender as IListViewColumnModel;
            if(col == null) { throw new InvalidCastException(); }

            switch(e.PropertyName) {

                case "Width"
                  : { 
                      // Unmerged columns in _ModelColumns are the owner's own objects, so the
                      // handler returns without a rebuild.
                      var newCol = _ModelColumns.FirstOrDefault(c => c == col);
                      if (newCol != null) {
                          newCol.Width = col.Width;
                          return;
                      }

                      // A width change on a member of the merged run recomputes the merged width
                      // as the sum of the run. Example: members 40 and 70 give 110, and growing
                      // the first to 50 gives 120.
                      var oldCol = _SpanColumns.FirstOrDefault(c => c == col);
                      if(oldCol != null) {
                          var width = 0;
                          foreach(var item in _SpanColumns) {
                              width += item.Width;
                          }
                          var usedCol = _ModelColumns.FirstOrDefault(c => c.Name == _ColumnSpanName);
                          usedCol.Width = width;
                      }
                      return;
                  }
                // A visibility change falls through to a full rebuild, since it can start, end or
                // split a run; all other properties are ignored.
                case "IsVisible"
                  :break;
                default
                  : return;
            }

            PrepareColumns();
        }

        /// <summary>
        /// New owner columns get a property subscription and the set is rebuilt; the collection
        /// subscription already covers them.
        /// </summary>
        private void AddColumns(IEnumerable list) {
        
            if(list == null) { return; }

            foreach(var obj in list) {
                WeakEventManagerHelper.SubscribeProperty(obj, ParentColumnModel_PropertyChanged);
            }

            PrepareColumns();
        }

        /// <summary>
        /// Removed columns are unhooked before the rebuild, so their later changes no longer reach
        /// this row.
        /// </summary>
        private void RemoveColumns(IEnumerable list, int index) {

            if (list == null) { return; }

            foreach (var obj in list) {
                WeakEventManagerHelper.UnsubscribeProperty(obj, ParentColumnModel_PropertyChanged);
            }

            PrepareColumns();
        }

        /// <summary>
        /// Drops the property subscriptions of the columns the owner holds when the reset is
        /// handled; the set itself is not rebuilt here.
        /// </summary>
        private void RemoveAllColumns() {

            var columns = Owner.Columns;
            if(columns != null) {
                foreach(var col in columns) {
                    WeakEventManagerHelper.UnsubscribeProperty(col, ParentColumnModel_PropertyChanged);
                }
            }            
        }

        /// <summary>
        /// Событие изменилось колонок
        /// </summary>
        private void ParentColumnsModel_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {

            // Move and Replace leave the built set as it is.
            switch(e.Action) {
                case NotifyCollectionChangedAction.Add:
                    AddColumns(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    RemoveColumns(e.OldItems, e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    RemoveAllColumns();
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
            }
        }
    }
}
