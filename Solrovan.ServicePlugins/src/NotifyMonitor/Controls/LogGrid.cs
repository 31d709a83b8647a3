/*
 * Shows a log in a virtual-mode grid that pulls each cell value from BL.MainTable on demand, tints
 * cells containing chosen texts, and keeps extra columns in step with BL.ValueColumns. OpenMenu
 * adds "Add parameter" and "Remove parameter" items to the header menu, using the last cell the
 * mouse entered. Adding a column goes through NewColumnForm; adding and removing both refresh BL
 * and raise ColumnsChanged. A scroll bar listener records in LogAutoScroll whether the view sits
 * at the bottom. SetBL must be called before Clear, SetColumns, column edits or cell value
 * requests, since they all use BL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Solrovan.ServicePlugins.NotifyMonitor.Controls
{
    partial class LogGrid : UserControl
    {
        private ColumnsAddRemMenu ColumnsMenu;
        private BindingSource BSource = new BindingSource();

        /// <summary>
        /// Starts true and is reset by LogDgv_Scroll after each finished vertical scroll.
        /// </summary>
        public bool LogAutoScroll = true;

        public DataGridView MainGrid
        {
            get { return LogDgv; }
            set { LogDgv = value; }
        }

        private NotifyMonitorBl BL;

        public event EventHandler ColumnsChanged;

        /// <summary>
        /// While true, LogDgv_CellValueNeeded returns without a value. It is set by BeginEdit and
        /// also for the span of each value lookup, so nested requests raised during that lookup are
        /// skipped.
        /// </summary>
        private bool IsEdit = false;

        /// <summary>
        /// Null until the mouse enters a cell; OpenMenu reads its column index as the column the
        /// menu was opened on.
        /// </summary>
        private DataGridViewCellEventArgs MouseLocation;

        /// <summary>
        /// An empty text turns that color off. A cell matching more than one text takes red first,
        /// then green, then blue.
        /// </summary>
        private string RedText = "";
        private string BlueText = "";
        private string GreenText = "";

        private readonly Color RedColor = Color.FromArgb(255, 192, 192);
        private readonly Color GreenColor = Color.FromArgb(192, 255, 192);
        private readonly Color BlueColor = Color.FromArgb(192, 192, 255);

        /// <summary>
        /// Set to -1 when the menu opens with no cell column under the mouse; RemColumn uses it to
        /// index Columns.
        /// </summary>
        private int SelectedColumnIndex = -1;

        public LogGrid()
        {
            InitializeComponent();
            LogDgv.AutoGenerateColumns = false;
            MouseLocation = null;
            ColumnsMenu = new ColumnsAddRemMenu(LogDgv, OpenMenu);
            AddScrollListener(LogDgv);
        }

        public void SetBL(NotifyMonitorBl bl)
        {
            BL = bl;
        }

        /// <summary>
        /// The grid's own Scroll event passes the grid as sender, which LogDgv_Scroll cannot cast
        /// to VScrollBar. So this uses reflection to reach the inner bar through a non-public
        /// VerticalScrollBar property and subscribes the same handler there. If the property or bar
        /// is not found, no listener is added.
        /// </summary>
        private void AddScrollListener(DataGridView dgv)
        {
            Type dgvType = dgv.GetType();
            PropertyInfo pi = dgvType.GetProperty("VerticalScrollBar",
                                                  BindingFlags.Instance | BindingFlags.NonPublic);
            ScrollBar sb = null;
            if (pi != null)
            {
                sb = pi.GetValue(dgv, null) as ScrollBar;
            }
            if (sb != null)
            {
                sb.Scroll += LogDgv_Scroll;
            }
        }

        public void Clear()
        {
            if (LogDgv.Rows.Count > 0)
            {
                LogDgv.BeginEdit(false);
                BL.Clear();
                LogDgv.EndEdit();
            }
            else
            {
                BL.Clear();
            }
        }

        private void OpenMenu()
        {
            SelectedColumnIndex = -1;
            // If no cell has been entered yet, or the last one was in the row header area (column
            // index -1), no parameter items are added.
            if (MouseLocation == null || MouseLocation.ColumnIndex < 0)
            {
                return;
            }

            if (ColumnsMenu.MenuColumnHeader.Items.ContainsKey("Id"))
            {
                ColumnsMenu.MenuColumnHeader.Items.RemoveByKey("Id");
            }

            SelectedColumnIndex = MouseLocation.ColumnIndex;
            ToolStripItem item = new ToolStripMenuItem("Add parameter") { Visible = true };
            item.Click += AddColumnClick;
            ColumnsMenu.MenuColumnHeader.Items.Add(item);
            item = new ToolStripMenuItem("Remove parameter") { Visible = true };
            item.Click += RemColumnClick;
            // Remove is disabled when the column's header text is a default column. SetColumns and
            // RemColumn test the column Name instead.
            if (NotifyMonitorBl.DefaultColumns().Contains(LogDgv.Columns[SelectedColumnIndex].HeaderText))
            {
                item.Enabled = false;
            }
            ColumnsMenu.MenuColumnHeader.Items.Add(item);
        }

        public void SetDgvColors(string redText, string greenText, string blueText)
        {
            RedText = redText;
            GreenText = greenText;
            BlueText = blueText;
            // Only rows on screen are recolored. The loop starts at the first displayed row,
            // clamped to 0 when the grid reports -1, and stops at the first row not displayed.
            // Other rows are colored when their values are requested.
            int loadStop = LogDgv.FirstDisplayedScrollingRowIndex;
            if (loadStop < 0)
            {
                loadStop = 0;
            }

            for (int i = loadStop; i < LogDgv.Rows.Count; i++)
            {
                if (!LogDgv.Rows[i].Displayed)
                {
                    break;
                }
                for (int j = 0; j < LogDgv.Columns.Count; j++)
                {
                    SetCellColor(LogDgv.Rows[i].Cells[j]);
                    LogDgv.InvalidateCell(j, i);
                }
            }
            LogDgv.Invalidate();
        }

        private void SetCellColor(DataGridViewCell cell)
        {
            // Returns early when the cell already has the plain window color and no search text is
            // set, since the else branch would only set the same color again.
            if (cell.Style.BackColor == SystemColors.Window && string.IsNullOrEmpty(RedText) && string.IsNullOrEmpty(BlueText) && string.IsNullOrEmpty(GreenText))
            {
                return;
            }

            var stringValue = cell.Value != null ? cell.Value.ToString() : "";

            if (!string.IsNullOrEmpty(RedText) && stringValue.Contains(RedText))
            {
                LogDgv.Rows[cell.RowIndex].Cells[cell.ColumnIndex].Style.BackColor = RedColor;

            }
            else if (!string.IsNullOrEmpty(GreenText) && stringValue.Contains(GreenText))
            {
                cell.Style.BackColor = GreenColor;
            }
            else if (!string.IsNullOrEmpty(BlueText) && stringValue.Contains(BlueText))
            {
                cell.Style.BackColor = BlueColor;
            }
            else
            {
                cell.Style.BackColor = SystemColors.Window;
            }
        }

        /// <summary>
        /// Follows the same rules as the cell overload, but reads the text from BL.MainTable at the
        /// grid's row and column index, so it relies on the table's column order matching the
        /// grid's column indexes.
        /// </summary>
        private void SetCellColor(int rowIndex, int columnIndex)
        {
            var cell = MainGrid.Rows[rowIndex].Cells[columnIndex];

            if (cell.Style.BackColor == SystemColors.Window && string.IsNullOrEmpty(RedText) && string.IsNullOrEmpty(BlueText) && string.IsNullOrEmpty(GreenText))
            {
                return;
            }

            var stringValue = BL.MainTable.Rows[rowIndex][columnIndex].ToString();

            if (!string.IsNullOrEmpty(RedText) && stringValue.Contains(RedText))
            {
                LogDgv.Rows[cell.RowIndex].Cells[cell.ColumnIndex].Style.BackColor = RedColor;

            }
            else if (!string.IsNullOrEmpty(GreenText) && stringValue.Contains(GreenText))
            {
                cell.Style.BackColor = GreenColor;
            }
            else if (!string.IsNullOrEmpty(BlueText) && stringValue.Contains(BlueText))
            {
                cell.Style.BackColor = BlueColor;
            }
            else
            {
                cell.Style.BackColor = SystemColors.Window;
            }
        }

        public void SelectLastRow()
        {
            if (LogDgv.Rows.Count > 0)
            {
                LogDgv.FirstDisplayedScrollingRowIndex = LogDgv.Rows.Count - 1;
            }
        }

        public void BeginEdit()
        {
            IsEdit = true;
        }

        public void EndEdit()
        {
            IsEdit = false;
        }

        public void SetColumns()
        {
            var colsToRem = new List<string>();
            foreach (DataGridViewColumn col in LogDgv.Columns)
            {
                // A column survives only if its Name is in BL.ValueColumns or among the defaults.
                // Names are collected first and removed after the loop, so the collection being
                // enumerated is not changed during the foreach.
                if (!BL.ValueColumns.Exists(x => x.Name == col.Name) && !NotifyMonitorBl.DefaultColumns().Contains(col.Name))
                {
                    colsToRem.Add(col.Name);
                }
            }

            colsToRem.ForEach(x => LogDgv.Columns.Remove(x));

            BL.ValueColumns.FindAll(x => !LogDgv.Columns.Contains(x.Name)).ForEach(x => LogDgv.Columns.Add(x.Name, x.Name));
            
            if (ColumnsChanged != null)
            {
                ColumnsChanged(this, null);
            }
        }

        private void AddColumn()
        {
            // The dialog opens only when no grid column is named "NewColumn". On OK, the grid
            // column is added first, then its settings go into BL.ValueColumns, and BL refreshes.
            if (!LogDgv.Columns.Contains("NewColumn"))
            {
                var nc = new NewColumnForm(BL.ValueColumns);
                if (nc.ShowDialog() == DialogResult.OK)
                {
                    LogDgv.Columns.Add(nc.RetName, nc.RetName);
                    BL.ValueColumns.Add(new ValueColumnSettings() { Name = nc.RetName, ValuePath = nc.RetValuePath });
                    BL.RefreshValueColumns();
                    if (ColumnsChanged != null)
                    {
                        ColumnsChanged(this, null);
                    }
                }
            }
        }

        private void RemColumn()
        {
            var columnName = LogDgv.Columns[SelectedColumnIndex].Name;
            // Default columns are never removed. Otherwise, both the grid column and its
            // ValueColumns entry are removed before BL refreshes.
            if (!NotifyMonitorBl.DefaultColumns().Contains(columnName))
            {
                LogDgv.Columns.Remove(LogDgv.Columns[SelectedColumnIndex]);
                BL.ValueColumns.Remove(BL.ValueColumns.Find(x => x.Name == columnName));
                BL.RefreshValueColumns();
                if (ColumnsChanged != null)
                {
                    ColumnsChanged(this, null);
                }
            }
        }

        private void LogDgv_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            SetCellColor(e.RowIndex, e.ColumnIndex);
        }

        private void AddColumnClick(object sender, EventArgs e)
        {
            AddColumn();
        }

        private void RemColumnClick(object sender, EventArgs e)
        {
            RemColumn();
        }

        private void LogDgv_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            MouseLocation = e;
        }

        private void LogDgv_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (IsEdit)
            {
                return;
            }
            // Setting the flag first makes any CellValueNeeded raised during the lookup return at
            // once. Exceptions are logged instead of propagating, so the flag is always cleared
            // afterwards.
            IsEdit = true;
            try
            {
                e.Value = BL.MainTable.Rows[e.RowIndex][e.ColumnIndex];
                SetCellColor(e.RowIndex, e.ColumnIndex);
            }
            catch (Exception exc)
            {
                MonitorCommon.Error("NotifyMonitor", exc);
            }
            IsEdit = false;
        }

        private void LogDgv_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                if (e.Type == ScrollEventType.EndScroll)
                {
                    var sb = sender as VScrollBar;
                    if (sb != null)
                    {
                        // Example with Maximum 100 and LargeChange 20: Value 76 gives 101 > 100,
                        // so auto-scroll stays on; Value 75 gives 100, which is not greater, so it
                        // turns off.
                        LogAutoScroll = ((sb.Value + sb.LargeChange + 5) > sb.Maximum) && sb.Visible;
                    }
                }
            }
        }
    }
}
