/*
 * Code-behind for a tab with two DataGrids, a filtered view and its source, that are kept in step.
 * While the tab is loaded, a selection change scrolls the TabItemViewModel's selected item into
 * view and focuses its row. A column Width change copies that column's actual width to the column
 * at the same index in the other grid. A context-menu handler puts the selected rows' text on the
 * clipboard through a shared StringBuilder.
 */
using System;
using System.Text;
using TORBEVIA.LogView.Models;
using System.Windows.Controls;
using TORBEVIA.LogView.ViewModels;
using System.Windows;
using System.ComponentModel;
using System.Collections;

namespace TORBEVIA.LogView.Views
{
    /// <summary>
    /// The view of tab that provide custom events filtering 
    /// </summary>
    public partial class TabItemView : UserControl
    {
        /// <summary>
        /// Reused buffer for clipboard text; MenuItem_Click empties it after each copy so no rows
        /// carry over between copies.
        /// </summary>
        private StringBuilder _sb;

        public TabItemView()
        {
            _sb = new StringBuilder();
            // Handlers are attached on Loaded because the grid columns must exist before width
            // listeners can be registered; Loaded can fire more than once, so Unloaded removes the
            // handlers again.
            this.Loaded += (s, ea) =>
            {
                // When the view has finished loading ...
                FilteredDataGrid.SelectionChanged += FilteredDataGridSelectionChanged;
                SourceDataGrid.SelectionChanged += SourceDataGridSelectionChanged;

                // column.ActualWidth --> column.Width
                DependencyPropertyDescriptor dpd =
                    DependencyPropertyDescriptor.FromProperty(
                                                    DataGridColumn.WidthProperty,
                                                    DataGridColumn.WidthProperty.OwnerType);

                // A width change on a filtered column calls SyncViewToSource and a change on a
                // source column calls SyncSourceToView. Setting the other grid's column fires its
                // listener back, but SyncColumnHandler skips the write once both widths already
                // match, so the echo stops.
                foreach (DataGridColumn column in FilteredDataGrid.Columns)
                    dpd.AddValueChanged(column, SyncViewToSource);
               
                foreach (DataGridColumn column in SourceDataGrid.Columns)
                    dpd.AddValueChanged(column, SyncSourceToView);
            };

            this.Unloaded += (s, ea) =>
            {
                FilteredDataGrid.SelectionChanged -= FilteredDataGridSelectionChanged;
                SourceDataGrid.SelectionChanged -= SourceDataGridSelectionChanged;

                DependencyPropertyDescriptor dpd =
                    DependencyPropertyDescriptor.FromProperty(
                                                    DataGridColumn.WidthProperty,
                                                    DataGridColumn.WidthProperty.OwnerType);

                foreach (DataGridColumn column in FilteredDataGrid.Columns)
                    dpd.RemoveValueChanged(column, SyncViewToSource);

                foreach (DataGridColumn column in SourceDataGrid.Columns)
                    dpd.RemoveValueChanged(column, SyncSourceToView);
            };

            // The Loaded and Unloaded lambdas only read the grid fields when they run, so
            // attaching them before InitializeComponent creates those fields works.
            InitializeComponent();
        }

        private void FilteredDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // sender is FilteredDataGrid
            var logView = (TabItemViewModel)DataContext;
            // The cast throws if DataContext is some other type; with no context or no selected
            // item there is nothing to scroll to.
            if (logView == null || logView.ViewSelectedItem == null)
            {
                return;
            }


            if (!logView.IsAutoScroll())
            {
                // Scroll to the selection only when auto scroll is enabled.
                return;
            }

            ScrollToItem(logView.ViewSelectedItem, FilteredDataGrid);
        }

        private void SourceDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // sender is SourceDataGrid
            var logView = (TabItemViewModel)DataContext;
            // Unlike the filtered grid, the source grid scrolls to its selection whatever the
            // auto-scroll setting is.
            if (logView == null || logView.SourceSelectedItem == null)
            {
                return;
            }

            ScrollToItem(logView.SourceSelectedItem, SourceDataGrid);
        }

        private void ScrollToItem(LogItem item, DataGrid dataGrid)
        {
            // Scrolling comes first because a row that is off-screen may have no container yet, so
            // ContainerFromItem can return null until it is realized.
            dataGrid.ScrollIntoView(item);

            // Focus the row
            DataGridRow row = (DataGridRow) dataGrid.ItemContainerGenerator.ContainerFromItem(item);
            if (row != null)
            {
                row.Focus();
            }
        }

        #region Datagrids Columns Sync

        private void SyncViewToSource(object sender, EventArgs e)
        {
            SyncColumnHandler(sender as DataGridColumn, FilteredDataGrid, SourceDataGrid);
        }

        private void SyncSourceToView(object sender, EventArgs e)
        {
            SyncColumnHandler(sender as DataGridColumn, SourceDataGrid, FilteredDataGrid);
        }

        private void SyncColumnHandler(DataGridColumn sender, DataGrid source, DataGrid target)
        {
            /* Пропускаем star */
            if (sender.Width.IsStar)
                return;

            /* ищем index */
            int index = source.Columns.IndexOf(sender);
            // A column not found in the source grid gives -1 and is ignored; otherwise the same
            // index is used in the target, so columns correspond by position.
            if (index == -1)
                return;

            /* и копируем width */
            if (target.Columns[index].Width != (DataGridLength)sender.ActualWidth)
                target.Columns[index].Width = (DataGridLength)sender.ActualWidth;
        }

        #endregion

        /// <summary>
        /// Follows MenuItem to ContextMenu to PlacementTarget to find the grid the menu was opened
        /// on, returning quietly if any link is missing or nothing is selected.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            if (menuItem == null)
                return;

            var menu = menuItem.Parent as ContextMenu;
            if (menu == null)
                return;

            var grid = menu.PlacementTarget as DataGrid;
            if (grid == null)
                return;

            var items = grid.SelectedItems;

            if (items.Count == 0)
                return;

            // Each selected LogItem becomes one line from its ToString, in SelectedItems order;
            // two selected rows give two lines, each ending in a newline.
            foreach (LogItem item in items)
            {
                var line = item.ToString();
                _sb.AppendLine(line);
            }

            var resultString = _sb.ToString();
            // The buffer is emptied before SetText, so it is empty for the next copy even if the
            // clipboard call fails.
            _sb.Clear();
            Clipboard.SetText(resultString);

            // The copied rows are deselected once their text is on the clipboard.
            grid.SelectedItems.Clear(); 
        }
    }
}
