/*
 * Builds a context menu for a DataGridView's column headers. The menu lists each column with a
 * check mark showing whether it is visible, and clicking an item shows or hides that column. The
 * menu is rebuilt every time it opens, after an optional callback that can add its own items
 * first. Columns present at construction, and any added later, get this menu and have sorting
 * turned off.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Solrovan.ServicePlugins.NotifyMonitor.Controls
{
    class ColumnsAddRemMenu
    {
        public ContextMenuStrip MenuColumnHeader;
        private DataGridView MainGrid;

        /// <summary>
        /// Runs at each opening after the items are cleared and before the column items are added,
        /// so anything it adds sits above the column list.
        /// </summary>
        private Action OpenAction;

        public ColumnsAddRemMenu(DataGridView maingrid)
        {
            Initialise(maingrid);
        }

        public ColumnsAddRemMenu(DataGridView maingrid, Action openAction)
        {
            Initialise(maingrid);
            OpenAction = openAction;
        }

        private void Initialise(DataGridView maingrid)
        {
            MainGrid = maingrid;
            MainGrid.ColumnAdded += ColumnAdded;
            MenuColumnHeader = new ContextMenuStrip();
            MenuColumnHeader.Opening += MenuOpening;
            MenuColumnHeader.ItemClicked += MenuItemClicked;
            for (int i = 0; i < MainGrid.Columns.Count; i++)
            {
                MainGrid.Columns[i].HeaderCell.ContextMenuStrip = MenuColumnHeader;
                MainGrid.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }

        private string GetColumnText(DataGridViewColumn column)
        {
            // A button column with a blank header is listed by its button text instead.
            if (column.HeaderText == "" && column is DataGridViewButtonColumn)
            {
                return ((DataGridViewButtonColumn)column).Text;
            }
            return column.HeaderText;
        }

        private void MenuOpening(object sender, CancelEventArgs e)
        {
            e.Cancel = false;
            MenuColumnHeader.Items.Clear();
            
            if (OpenAction != null)
            {
                OpenAction();
            }

            foreach (DataGridViewColumn column in MainGrid.Columns)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(GetColumnText(column))
                {
                    Checked = column.Visible
                };
                // Columns whose text resolves to empty, such as a text column with a blank header,
                // stay in the item list but hidden.
                menuItem.Visible = menuItem.Text != "";
                menuItem.Tag = column;
                MenuColumnHeader.Items.Add(menuItem);
            }
        }

        private void MenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripMenuItem menuItem = e.ClickedItem as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }
            // Items without a column Tag, such as those added by OpenAction, are ignored. Showing
            // a column is always allowed, but hiding one needs more than one visible column. With
            // two visible, hiding one passes (2 > 1); with one left, the click does nothing, so at
            // least one column always stays visible.
            if (menuItem.Tag != null && ((!menuItem.Checked)
                || (MainGrid.Columns.GetColumnCount(DataGridViewElementStates.Visible) > 1)))
            {
                var column = (DataGridViewColumn)menuItem.Tag;
                column.Visible = !menuItem.Checked;
                menuItem.Checked = column.Visible;
            }
        }

        private void ColumnAdded(object sender, DataGridViewColumnEventArgs e)
        {
            e.Column.HeaderCell.ContextMenuStrip = MenuColumnHeader;
            e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

    }
}
