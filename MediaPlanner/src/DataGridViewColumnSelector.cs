using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace MediaPlanner
{
    /// <summary>
    /// Context menu for selecting the visible columns of a data grid view
    /// </summary>
    internal class DataGridViewColumnSelector : ContextMenuStrip
    {
        /// <summary>
        /// Colors used for the context menu
        /// </summary>
        private class ColorTable : ProfessionalColorTable
        {
            public override Color CheckBackground { get { return SystemColors.Info; } }
            public override Color CheckSelectedBackground { get { return SystemColors.ControlLight; } }
        }

        /// <summary>
        /// Construct the column selector context menu
        /// </summary>
        public DataGridViewColumnSelector()
        {
            // The custom color table gives checked items a tooltip-style background.
            Renderer = new ToolStripProfessionalRenderer(new ColorTable());
        }

        /// <summary>
        /// The context menu is opening, so refresh the menu items
        /// </summary>
        /// <param name="e">Cancel event arguments</param>
        protected override void OnOpening(CancelEventArgs e)
        {
            // A column's header starting with '~' hides it from this menu, and empty headers are
            // skipped too.
            DataGridView dataGrid = SourceControl as DataGridView;

            // Only use the context menu if it is on a data grid view
            if (dataGrid == null)
            {
                e.Cancel = true;
                return;
            }

            // Add an entry to the context menu for each column that has a valid header
            List<DataGridViewColumn> columns = new List<DataGridViewColumn>(dataGrid.Columns.Count);
            foreach (DataGridViewColumn column in dataGrid.Columns)
            {
                columns.Add(column);
            }

            // Display the context menu items in the displayed display index order
            columns.Sort(delegate(DataGridViewColumn a, DataGridViewColumn b)
            {
                return a.DisplayIndex.CompareTo(b.DisplayIndex);
            });

            Items.Clear();
            foreach (DataGridViewColumn column in columns)
            {
                string displayTitle = column.HeaderText.Trim();
                if ((displayTitle != "") && (displayTitle[0] != '~'))
                {
                    ToolStripMenuItem columnItem = new ToolStripMenuItem(
                        displayTitle, null,
                        delegate(object sender, System.EventArgs args) {
                            ((DataGridViewColumn)((ToolStripMenuItem)sender).Tag).Visible = ((ToolStripMenuItem)sender).Checked;
                        }
                    );

                    columnItem.Checked = column.Visible;
                    columnItem.CheckOnClick = true;
                    columnItem.Tag = column;

                    Items.Add(columnItem);
                }
            }

            // Only open the menu if there is at least one column to show
            e.Cancel = (Items.Count == 0);
            // The menu is cancelled when no column qualifies, so an empty menu never appears.
            base.OnOpening(e);
        }
    }
}
