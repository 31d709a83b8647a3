using System.Windows.Forms;

namespace RouterManualControl
{
    /// <summary>
    /// Selection, scrolling and column layout of the panels' grids.
    /// </summary>
    public static class DataGridViewHelper
    {
        /// <summary>
        /// Index of the first selected row; -1 when none is selected.
        /// </summary>
        public static int GetFirstSelectedItem(DataGridView grid)
        {
            return grid.SelectedRows.Count > 0 ? grid.SelectedRows[0].Index : -1;
        }

        /// <summary>
        /// Selects only the row of the index and makes it current; an index out of the rows is
        /// passed over.
        /// </summary>
        public static void SelectRow(DataGridView grid, int index)
        {
            if (index < 0 || index >= grid.Rows.Count)
                return;

            grid.ClearSelection();
            DataGridViewRow row = grid.Rows[index];
            row.Selected = true;
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cell.Visible)
                {
                    grid.CurrentCell = cell;
                    break;
                }
            }
        }

        /// <summary>
        /// The first row shown at the top of the grid; -1 when the grid shows none.
        /// </summary>
        public static int GetFirstVisibleGridRow(DataGridView grid)
        {
            return grid.FirstDisplayedScrollingRowIndex;
        }

        public static void SetStartVisibleGridRow(DataGridView grid, int index)
        {
            if (index < 0 || index >= grid.Rows.Count)
                return;

            grid.FirstDisplayedScrollingRowIndex = index;
        }

        /// <summary>
        /// Gives the columns the width, order and visibility stored under the grid's name.
        /// </summary>
        public static void LoadSettings(LayoutSettingsManager layout, DataGridView grid)
        {
            foreach (DataGridViewColumn column in grid.Columns)
            {
                TableColumnSettings settings = layout.GetSettings(grid.Name, column.Name) as TableColumnSettings;
                if (settings == null)
                    continue;

                if (settings.Width > 0)
                    column.Width = settings.Width;
                if (settings.Index >= 0 && settings.Index < grid.Columns.Count)
                    column.DisplayIndex = settings.Index;
                column.Visible = settings.Visible;
            }
        }

        /// <summary>
        /// Stores each column's width, order and visibility under the grid's name.
        /// </summary>
        public static void SaveSettings(LayoutSettingsManager layout, DataGridView grid)
        {
            foreach (DataGridViewColumn column in grid.Columns)
            {
                layout.AddSettings(grid.Name, new TableColumnSettings(column.Name, column.Width, column.DisplayIndex, column.Visible));
            }
        }
    }
}
