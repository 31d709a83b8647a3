/*
 * Builds list-view column descriptions and keeps a GridViewColumnCollection in step with them. The
 * static part reflects over a type's properties marked with NodeColumnAttribute, recursing into
 * properties marked for extraction, and produces column models. It merges saved width and
 * visibility into those models and stores them through an ISettingsContainer under a key. The
 * instance part takes a model list in SetColumnsSource, creates one view column per visible model,
 * and then follows model adds, removes, resets and IsVisible changes. When a header is dragged in
 * the view, it moves the matching model in ModelList. A view position always equals the count of
 * visible models before that model, and Clear releases the subscriptions and both collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Controls;
using System.Collections;
using System.IO;
using System.Windows;
using System.Xaml;
using System.Windows.Markup;
using System.Windows.Baml2006;
using System.ComponentModel.Composition;
using System.Windows.Markup.Localizer;
using Contracts.NodeListView.Attributes;
using CommonAttributes.PropertyEditor;
using NetHelpers;
using CommonAttributes;
using System.Reflection;
using TORBEVIA.Core;
using Controls.ViewModels;

namespace Controls.Helpers
{
    public class ListViewColumnModelHelper
    {
        #region Fields

        /// <summary>
        /// This is a counter that is held while the helper itself changes ModelList or Columns.
        /// Model_CollectionChanged ignores notifications while it is Locked, so a reorder made here
        /// is not handled as a model Remove followed by an Add.
        /// </summary>
        private LockData _lockData = LockData.CreateLock();
        private static readonly NetHelpers.MetadataCache MetaCache = new NetHelpers.MetadataCache();
        #endregion

        /// <summary>
        /// Returns null when sc is null, and also when GetValue throws for any reason, because the
        /// exception is swallowed.
        /// </summary>
        public static IEnumerable<IListViewColumnModel> GetUserColumnsInfo(
            ISettingsContainer sc,
            string key )
        {
            try
            {
                if (sc != null)
                {
                    return sc.GetValue<List<ListViewColumnModel>>(key);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }


        public static void SaveUserColumnsInfo(
            ISettingsContainer sc,
            IEnumerable<IListViewColumnModel> columns,
            string key)
        {
            if (sc != null)
            {
                // Every element of columns must be a ListViewColumnModel, or the Cast fails while
                // the list is built; columns must not be null here.
                sc.SetValue(key, new List<ListViewColumnModel>(columns.Cast<ListViewColumnModel>()));
            }
        }

        /// <summary>
        /// Saved columns that are still available come first, in saved order, followed by the other
        /// available columns. Saved Width and IsVisible are copied onto the available model objects
        /// themselves. Example: all {A,B,C} and saved {C(w=50, hidden), X} gives C width 50 and
        /// hidden, drops X as unavailable, and returns [C, A, B].
        /// </summary>
        public static IEnumerable<IListViewColumnModel> ConstructColumns(
            IEnumerable<IListViewColumnModel> columnsAll,
            IEnumerable<IListViewColumnModel> columnsSaved)
        {

            var result = new List<IListViewColumnModel>();

            var addedColumns = new HashSet<string>();

            //Добавить разрешенные колонки
            var _allColumns = new Dictionary<string, IListViewColumnModel>();
            if (columnsAll != null)
            {
                foreach (var col in columnsAll)
                {
                    // If two available columns share a Name, the later one replaces the earlier
                    // one.
                    _allColumns[col.Name] = col;
                }
            }

            result.Clear();

            if (columnsSaved != null)
                foreach (var col in columnsSaved)
                {
                    IListViewColumnModel model = null;
                    if (_allColumns.TryGetValue(col.Name, out model))
                    {
                        model.Width = col.Width;
                        model.IsVisible = col.IsVisible;

                        if (_allColumns.ContainsKey(model.Name))
                        {
                            result.Add(model);
                            addedColumns.Add(model.Name);
                        }

                    }
                }

            // Appends the available columns that have no saved entry, in the dictionary's
            // enumeration order.
            result.AddRange(_allColumns.Values.Where(col => !addedColumns.Contains(col.Name)));
            return result;
        }


        /// <summary>
        /// Получить колонки модели
        /// </summary>
        public static IEnumerable<IListViewColumnModel> TryGetColumns( object obj )
        {
            if (obj == null) return null;
            return TryGetColumns(obj.GetType());
        }

        /// <summary>
        /// Returns null for a null type. Otherwise it collects directly marked properties first,
        /// then columns gathered recursively from extracted property types. Names are de-duplicated
        /// and the first occurrence wins, so a nested column named like a direct one is dropped.
        /// </summary>
        public static IEnumerable<IListViewColumnModel> TryGetColumns( Type tMain )
        {
            if (tMain == null)
                return null;

            List<IListViewColumnModel> result = new List<IListViewColumnModel>();
            HashSet<string> columnsName = new HashSet<string>();

            var qwe = new Stopwatch();
            qwe.Start();

            var props = tMain.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty);

            // Pairs each public instance property with its NodeColumnAttribute; properties without
            // one are skipped.
            var directList = from c in props
                             where MetaCache.GetAttributeIncludeInterfaces<NodeColumnAttribute>(c) != null
                             select new
                             {
                                 pInfo = c,
                                 attr = MetaCache.GetAttributeIncludeInterfaces<NodeColumnAttribute >(c),
                             };

            foreach (var d in directList)
            {
                // ColumnName falls back to the property name when the attribute leaves it null.
                string columnName = d.attr.ColumnName ?? d.pInfo.Name;
                var col = new ListViewColumnModel(columnName)
                {
                     DataType = d.attr.DataType,
                     DisplayName = ((DisplayNameAttribute)d.attr).DisplayName,
                     IsVisible = d.attr.IsVisibleDefault
                };
                if (!columnsName.Contains(columnName))
                {
                    result.Add(col);
                    columnsName.Add(columnName);
                }
            }

            // Selects the properties whose ExtractPropertiesAttribute includes ColumnListView and
            // recurses into each property's type. The query is lazy and runs in the foreach below.
            var extractList = from c in props
                              let extractAttr = MetaCache.GetAttributeIncludeInterfaces<ExtractPropertiesAttribute>(c)
                              where (extractAttr != null) &&
                                    extractAttr.UsageContext.HasFlag(UsageContextEnum.ColumnListView)
                              select TryGetColumns(c.PropertyType);

            foreach (var n in extractList)
            {
                if (n != null)
                {
                    foreach (var m in n)
                    {
                        if (!columnsName.Contains(m.Name))
                        {
                            result.Add(m);
                            columnsName.Add(m.Name);
                        }
                    }
                }
            }
            qwe.Stop();
            return result;
        }

        /// <summary>
        /// Колекция GridViewColumn
        /// Создается вызовом метода SetSource
        /// Не потокобезопасно!!!
        /// </summary>
        public GridViewColumnCollection Columns { get; protected set; }

        /// <summary>
        /// Создать колекцию GridViewColumn.
        /// </summary>
        /// <param name="source">Модель с описанием колонок</param>
        public void SetColumnsSource(IList<IListViewColumnModel> source)
        {
            // Any previous ModelList and Columns subscriptions are released only by Clear, not
            // here.
            Columns = new GridViewColumnCollection();

            ModelList = source;

            WeakEventManagerHelper.SubscribeCollection(ModelList, Model_CollectionChanged);
            WeakEventManagerHelper.SubscribeCollection(Columns, Columns_CollectionChanged);

            AddColumns(ModelList);
        }

        /// <summary>
        /// Очиcтить колекцию GridViewColumn. 
        /// </summary>
        public void Clear()
        {
            // Unsubscribing and RemoveAllColumns run before ModelList is nulled, because
            // RemoveAllColumns walks ModelList to detach each model's property handler.
            if (ModelList != null)
            {
                WeakEventManagerHelper.UnsubscribeCollection(ModelList, Model_CollectionChanged);
            }
            WeakEventManagerHelper.UnsubscribeCollection(Columns, Columns_CollectionChanged);

            RemoveAllColumns();

            // null assignning
            ModelList = null;
            Columns = null;
        }

        #region private
        /// <summary>
        /// Описание колонок
        /// </summary>
        private IList<IListViewColumnModel> ModelList;

        /// <summary>
        /// A header drag raises Move with view indices. These are mapped to model indices, and the
        /// model is moved in ModelList to match. Example: models [A, B(hidden), C] give view [A,
        /// C]. A move from 1 to 0 maps old to model 2 (C) and new to model 0 (A). Removing C and
        /// inserting it at 0 gives [C, A, B], which matches the view [C, A].
        /// </summary>
        void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ModelList != null && e.Action == NotifyCollectionChangedAction.Move)
            {
                using (_lockData.GetLock())
                {
                    var oldIndex = GetModelIndex(e.OldStartingIndex);
                    var newIndex = GetModelIndex(e.NewStartingIndex);
                    // Either view index may have no visible model; in that case an exception is
                    // thrown before ModelList is touched.
                    if (oldIndex == -1 || newIndex == -1)
                    {
                        // Откат невозможен
                        throw new ArgumentNullException();
                    }
                    var model = ModelList[oldIndex];
                    ModelList.Remove(model);
                    ModelList.Insert(newIndex, model);
                }
            }
        }

        /// <summary>
        /// Добавить пришедшие колонки
        /// </summary>
        /// <param name="list">Колонки</param>
        private void AddColumns( IEnumerable list )
        {
            if (list == null) return;

            foreach (var item in list)
            {
                // Every item is subscribed, hidden ones included, so a later IsVisible change can
                // insert its column.
                WeakEventManagerHelper.SubscribeProperty(item, Model_PropertyChanged);
            }

            if (Columns != null)
            {
                using (_lockData.GetLock())
                {
                    foreach (IListViewColumnModel m in list)
                    {
                        if (m.IsVisible)
                        {
                            GridViewColumn col = CreateGridViewColumn(m);
                            if (col != null)
                            {
                                // New items are already in ModelList, so each insert lands after
                                // the visible models before it. Example: ModelList [A, N1, N2]
                                // with view [A] inserts N1 at 1 and then N2 at 2.
                                Columns.Insert(GetDisplayIndex(ModelList.IndexOf(m)), col);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The header is the model itself, and the column width is bound two-way to the model's
        /// Width. Returns null for a hidden model.
        /// </summary>
        private GridViewColumn CreateGridViewColumn(IListViewColumnModel m)
        {
            if (!m.IsVisible)
            {
                return null;
            }

            GridViewColumn col = new GridViewColumn();
            col.Header = m;
            col.Width = m.Width;     // Задаем ширину
            Binding b = new Binding();
            b.Source = m;
            b.Path = new PropertyPath("Width");
            b.Mode = BindingMode.TwoWay;
            BindingOperations.SetBinding(col, GridViewColumn.WidthProperty, b); // binding in order to save new width

            FrameworkElementFactory content = new FrameworkElementFactory(typeof(ContentPresenter));
            b = new Binding();
            // This binding has no Source, so it resolves m.Name against each cell's row item; a
            // column name must therefore be a valid property path on the row data.
            b.Path = new PropertyPath(m.Name);
            b.Mode = BindingMode.TwoWay;
            content.SetBinding(ContentPresenter.ContentProperty, b);

            DataTemplate dt = new DataTemplate();
            dt.VisualTree = content;
            col.CellTemplate = dt;
            return col;
        }

        /// <summary>
        /// Удалить колонки
        /// </summary>
        /// <param name="list"></param>
        private void RemoveColumns( IEnumerable list, int index )
        {
            // index is the OldStartingIndex of the removal notification, and a negative index
            // removes no view columns.
            if (list == null) return;

            foreach (var item in list)
            {
                WeakEventManagerHelper.UnsubscribeProperty(item, Model_PropertyChanged);
            }

            if (Columns != null)
            {
                using (_lockData.GetLock())
                {
                    // Removed models are already gone from ModelList; the view position is the
                    // count of visible models before index.
                    int j = 0;
                    for (int k = 0; k < index && k < ModelList.Count; k++)
                    {
                        if (ModelList[k].IsVisible)
                        {
                            j++;
                        }
                    }
                    foreach (IListViewColumnModel m in list)
                    {
                        // Removes at the same view position once per visible removed item.
                        if (index >= 0 && m.IsVisible)
                        {
                            // Example: ModelList after removal is [A, B(hidden), C] and visible D
                            // was removed from index 2. j counts the visible models in the first 2
                            // entries, which is 1, and RemoveAt(1) turns view [A, D, C] into [A,
                            // C].
                            Columns.RemoveAt(j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Удалить все колонки
        /// </summary>
        private void RemoveAllColumns()
        {
            // Detaches the handlers of the models currently in ModelList, then empties Columns
            // under the lock.
            if (ModelList != null)
            {
                foreach (IListViewColumnModel m in ModelList)
                {
                    WeakEventManagerHelper.UnsubscribeProperty(m, Model_PropertyChanged);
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
            var m = sender as IListViewColumnModel;
            if (m == null)
            {
                return;
            }

            // Only IsVisible needs handling here; Width changes already reach the column through
            // its binding.
            switch (e.PropertyName)
            {
                case "IsVisible":
                    Model_VisibleChanged(m);
                    break;
            }
        }

        private void Model_VisibleChanged(IListViewColumnModel col)
        {
            if (Columns == null)
            {
                return;
            }
            var i = ModelList.IndexOf(col);
            if (i == -1)
            {
                return;
            }
            // The count excludes col itself, so j is the slot col occupies or should take.
            // Example: [A, B(hidden), C] with B turning visible inserts at 1.
            var j = GetDisplayIndex(i);
            if (col.IsVisible)
            {
                var view = CreateGridViewColumn(col);
                Columns.Insert(j, view);
            }
            else
            {
                Columns.RemoveAt(j);
            }
        }

        private void Model_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Replace and Move actions on ModelList are not handled here.
            if (_lockData.Locked) return;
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
        /// Returns the model index of the ColumnIndex-th visible model, or -1 past the last one.
        /// Example: [A, B(hidden), C] with ColumnIndex 1 returns 2.
        /// </summary>
        private int GetModelIndex(int ColumnIndex)
        {
            int r = 0;
            for (int i = 0; i < ModelList.Count; i++)
            {
                if (ModelList[i].IsVisible)
                {
                    if (r == ColumnIndex)
                    {
                        return i;
                    }
                    r++;
                }
            }
            return -1;
        }

        /// <summary>
        /// Counts the visible models before ModelIndex. A ModelIndex equal to or beyond Count gives
        /// -1.
        /// </summary>
        private int GetDisplayIndex(int ModelIndex)
        {
            if (ModelIndex >= ModelList.Count)
            {
                return -1;
            }
            int displayIndex = 0;
            for (int i = 0; i < ModelIndex; i++)
            {
                if (ModelList[i].IsVisible)
                {
                    displayIndex++;
                }
            }
            return displayIndex;
        }
        #endregion
    }
}
