/*
 * Code-behind for the main history list. It sends double-click and Enter to the view model's
 * detail command and copies selected rows to the clipboard. It also opens TextBlock context menus
 * on left click and turns column header clicks into sort settings on the view model. The view
 * model is looked up through DialogViewHelper each time, and handlers return quietly when it is
 * missing. _lastHeaderClicked and _lastDirection persist between clicks so that a repeated click
 * on one header toggles the direction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Solrovan.Practices.Prism.Extender.View;
using Solrovan.Practices.Prism.Extender.ViewModel;
using MdbHistoryBrowser.Models;
using MdbHistoryBrowser.Properties;
using WrapperCollection;

namespace MdbHistoryBrowser.Views
{
    public partial class MainWindow : Window, IDialogWindow
    {
        /// <summary>
        /// The header clicked last. Its arrow template is removed on the next header click.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked;
        private ListSortDirection _lastDirection;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Create a as modal dialog visible window
        /// </summary>
        /// <param name="owner">the owner</param>
        public void ShowDialog(object owner)
        {
            DialogWindowHelper.ShowDialog(this, owner);
        }

        /// <summary>
        /// Handler the click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            OpenDetailWindow(sender);
        }

        /// <summary>
        /// Shared by double-click and Enter, with a ListView as sender. The command gets the
        /// wrapped PH_HISTORY_GROUP, not the wrapper, and nothing happens when the selection is not
        /// such a wrapper.
        /// </summary>
        private void OpenDetailWindow(object sender)
        {
            var vm = DialogViewHelper.GetViewModel<ViewModels.MainWindowViewModel>(this);
            if (vm == null) return;

            var data = (((ListView)sender).SelectedItem as DataWrapper<int, PH_HISTORY_GROUP>);
            if (data == null) return;
            if (vm.OpenDetailWindowCommand.CanExecute(data.Data))
                vm.OpenDetailWindowCommand.Execute(data.Data);
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var txtBlock = (TextBlock)sender;
            // A menu that is already open or has no items is left alone. Handled stops the click
            // from routing further.
            if (txtBlock.ContextMenu.IsOpen || txtBlock.ContextMenu.HasItems == false) return;
            txtBlock.ContextMenu.IsOpen = true;
            e.Handled = true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            var vm = DialogViewHelper.GetViewModel<ViewModels.MainWindowViewModel>(this);
            if (vm == null) return;
            vm.CloseWindow(false);
        }

        /// <summary>
        /// Reused across copies and cleared after each one.
        /// </summary>
        private StringBuilder _sb = new StringBuilder(); 
        private void CopySelectedItem()
        {
            IList list = lstView_PHItems.SelectedItems;
            if (list == null || list.Count == 0) return;

            // Each selected row's ToString goes on its own line. Rows whose Data is null are
            // skipped.
            foreach (DataWrapper<int, PH_HISTORY_GROUP> data in list)
            {
                var value = data.Data;
                if (value == null) continue;
                string row = value.ToString();
                _sb.AppendLine(row);
            }

            Clipboard.SetText(_sb.ToString());
            // Clearing SelectedItems deselects the rows after copying, so a second Ctrl+C copies
            // nothing until rows are selected again.
            list.Clear();
            _sb.Clear();
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            CopySelectedItem();
        }

        private void lstView_PHItems_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    OpenDetailWindow(sender);
                    break;
                case Key.C:
                    {
                        // An equality test, so only Ctrl alone counts. Ctrl+Shift+C does nothing.
                        if (Keyboard.Modifiers == ModifierKeys.Control)
                        {
                            CopySelectedItem();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void btnClearExecute_Click(object sender, RoutedEventArgs e)
        {
            lstView_PHItems.SelectedItem = null;
            // The copy menu stays hidden until SelectionChanged sees a non-null selection.
            copyMenu.Visibility = Visibility.Hidden;
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            var vm = DialogViewHelper.GetViewModel<ViewModels.MainWindowViewModel>(this);
            if (vm == null) return;
            vm.CloseWindow(false);
        }

        private void lstView_PHItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This handler only shows the copy menu and never hides it.
            if (lstView_PHItems.SelectedItem == null) return;
            copyMenu.Visibility = Visibility.Visible;
        }

        private void GridViewColumnHeaderClickedHandler(object sender,
                                                        RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;

            if (headerClicked == null) return;
            // The padding header, the empty area past the last column, is ignored.
            if (headerClicked.Role == GridViewColumnHeaderRole.Padding) return;
            
            ListSortDirection direction;
            // A new header always starts Ascending. Clicking the same header again flips it, so
            // three clicks give Ascending, Descending, Ascending.
            if (headerClicked != _lastHeaderClicked)
            {
                direction = ListSortDirection.Ascending;
            }
            else
            {
                if (_lastDirection == ListSortDirection.Ascending)
                {
                    direction = ListSortDirection.Descending;
                }
                else
                {
                    direction = ListSortDirection.Ascending;
                }
            }

            if (_lastHeaderClicked != null)
            {
                // Clears the previous arrow before a new one may be set.
                _lastHeaderClicked.Column.HeaderTemplate = null;
            }

            var vm = DialogViewHelper.GetViewModel<ViewModels.MainWindowViewModel>(this);
            // Without a view model the method returns after the arrow is cleared but before the
            // click state is stored.
            if (vm == null) return;

            var columnHeader = headerClicked.Column.Header as string;
            // Localized header texts map to sort field names. Name, Type and unknown headers get
            // an empty sort column.
            if (columnHeader == Properties.Resources.PH_ID) vm.SortColumn = "PH_ID";
            else if (columnHeader == Properties.Resources.ModifyDate) vm.SortColumn = "ModifyDate";
            else if (columnHeader == Properties.Resources.HostName) vm.SortColumn = "HostName";
            else if (columnHeader == Properties.Resources.UserName) vm.SortColumn = "UserName";
            else if (columnHeader == Properties.Resources.Name || columnHeader == Properties.Resources.Type) vm.SortColumn = string.Empty;
            else vm.SortColumn = string.Empty;

            vm.SortDirection = direction;

            // State is stored before the empty-column return, so clicks on unsortable headers
            // still toggle the direction.
            _lastHeaderClicked = headerClicked;
            _lastDirection = direction;

            // An empty sort column shows no arrow and does not re-apply the expression, though
            // SortColumn and SortDirection are already set.
            if (string.IsNullOrEmpty(vm.SortColumn)) return;

            if (direction == ListSortDirection.Ascending)
            {
                headerClicked.Column.HeaderTemplate =
                    this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
            }
            else
            {
                headerClicked.Column.HeaderTemplate =
                    this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
            }

            // Rebuilds the filter expression from the root tree node and applies it after the sort
            // fields have been set.
            var exp = vm.RootTreeNode.GetExpression();
            vm.ApplyItemExpression(exp);
        }
    }
}
