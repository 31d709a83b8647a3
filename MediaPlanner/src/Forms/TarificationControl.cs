/*
 * Edits an hourly base-cost tariff for one spot show type as a grid of 24 hour rows by one column
 * per day. The data lives in a BaseCostsTable, and a virtual-mode DataGridView reads and writes it
 * through the CellValueNeeded and CellValuePushed handlers. The grid stays in step with the table
 * through the table's ColumnAdded and ColumnRemoved events. Per-second costs are multiplied by the
 * spot duration on load so the grid shows a cost per spot, and Update and Save divide them back
 * before writing through the data accessor. Saved entries that are cleared are queued and only
 * deleted when Update runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using D23API.Broadcasts.Models;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using System.Drawing;
using D23API.Base;
using System.Linq;

namespace MediaPlanner.Forms
{
    using Day = MediaPlanner.ObjectModel.Day;

    public partial class TarificationControl : UserControl, ITariffication
    {
        /// <summary>
        /// Order matters here: the 24 table rows must exist before loaded costs are indexed by
        /// hour, and FillControls must run after the loop because it reads tariffScaleType and
        /// spotBroadcast as the loop left them.
        /// </summary>
        public TarificationControl(MediaPlannerControl component, ITariffScale tariffScale, SpotShowType spotType, List<BaseCost> baseCosts)
        {
            InitializeComponent();

            mediaPlannerControl = component;
            tariffScaleIntreface = tariffScale;
            spotShowType = spotType;

            InitBaseCostsTable();

            // The helper's value is divided by 1000 before use. It only survives as the text-box
            // value when no per-second cost matches below.
            int defaultDurationSeconds = MediaPlannerControlHelper.GetDefaultSpotDuration(mediaPlannerControl, spotShowType.Template) / 1000;

            foreach (BaseCost baseCost in baseCosts)
            {
                // Costs for other show types are skipped entirely and are not added to _baseCosts,
                // so Remove never deletes them.
                if (baseCost.ShowType != spotShowType)
                    continue;
                // Stored per-second costs are turned into a cost per spot for display, rounded to
                // two places. For example, 2.5 per second with a SpotDuration of 20 shows as
                // 50.00. With a SpotDuration of 0, 30 seconds is used instead, giving 75.00.
                if (baseCost.TariffType == TariffScaleType.PerSecond)
                {
                    if (baseCost.SpotDuration == 0)
                    {
                        defaultDurationSeconds = 30;
                        baseCost.Cost = Math.Round(baseCost.Cost * defaultDurationSeconds, 2);
                    }
                    else
                    {
                        baseCost.Cost = Math.Round(baseCost.Cost * baseCost.SpotDuration, 2);
                        defaultDurationSeconds = baseCost.SpotDuration;
                    }
                }
                // Every matching cost overwrites these, so the tariff type, broadcast and
                // displayed duration come from the last matching cost in the list.
                tariffScaleType = baseCost.TariffType;
                spotBroadcast = baseCost.Broadcast;
                baseCostsTable.AddColumn(baseCost.Day);
                baseCostsTable[baseCost.Hour, baseCost.Day] = baseCost;
                _baseCosts.Add(baseCost);
            }
            // With no matching cost the field is still null here, and FillControls would need its
            // Value, so per-second becomes the default.
            if (tariffScaleType == null) tariffScaleType = TariffScaleType.PerSecond;

            // Writes the duration into defaultSpotDurationEdit, which Update and Save later read
            // back as the per-second divisor.
            UserDefinedSpotDuration = defaultDurationSeconds;

            FillControls();
            baseCostsGrid.Refresh();
        }

        #region System vars

        /// <summary>
        /// Records whether the shared day popup was opened to add or to remove a column.
        /// PerformDayAction reads it when a menu item is clicked.
        /// </summary>
        private enum DayAction
        {
            Add,
            Remove
        }

        #endregion

        #region Private vars

        private MediaPlannerControl mediaPlannerControl;
        private SpotShowType spotShowType;
        private TariffScaleType tariffScaleType;
        /// <summary>
        /// The broadcast given to every cost written from the grid. It changes when the broadcast
        /// list selection changes.
        /// </summary>
        private IBroadcast spotBroadcast;

        /// <summary>
        /// Built once in FillControls, with one item per predefined day and a trailing item for a
        /// specific date. ShowPopup reconfigures it for each use.
        /// </summary>
        private ContextMenuStrip daySelectionContextMenuStrip;
        private Day selectedDay;
        private DayAction currentAction;
        private ITariffScale tariffScaleIntreface;

        /// <summary>
        /// Keyed by hour row and by Day column. It raises the events that add and remove grid
        /// columns.
        /// </summary>
        private BaseCostsTable baseCostsTable = new BaseCostsTable();

        /// <summary>
        /// Non-numeric or empty text falls back to the template's default duration in seconds
        /// instead of throwing. A typed zero falls back to the same default, so Update and Save
        /// never divide a cost by zero.
        /// </summary>
        private int UserDefinedSpotDuration
        {
            get
            {
                try
                {
                    int duration = Convert.ToInt32(defaultSpotDurationEdit.Text.Trim());
                    return duration != 0 ? duration : MediaPlannerControlHelper.GetDefaultSpotDuration(mediaPlannerControl, spotShowType.Template) / 1000;

                }
                catch
                {
                    return MediaPlannerControlHelper.GetDefaultSpotDuration(mediaPlannerControl, spotShowType.Template) / 1000;
                }

            }
            set
            {
                defaultSpotDurationEdit.Text = value.ToString();
            }
        }
        /// <summary>
        /// Holds the steps from the last OK in the step dialog. It is only used once
        /// stepTariffingEdited is true.
        /// </summary>
        List<StepTariffingItem> StepTariffingList = new List<StepTariffingItem>();
        private bool stepTariffingEdited;
        /// <summary>
        /// Only the costs loaded by the constructor, which are what Remove deletes.
        /// </summary>
        private readonly List<BaseCost> _baseCosts = new List<BaseCost>();
        /// <summary>
        /// Saved costs dropped from the table, waiting for Update to delete them.
        /// </summary>
        private readonly List<BaseCost> deletedBaseCosts = new List<BaseCost>();

        #endregion

        #region Private methods

        private void InitBaseCostsTable()
        {
            // Row index doubles as the hour, 0 to 23, which Update and Save cast to the Hour
            // field.
            for (int row = 0; row < 24; row++)
            {
                baseCostsTable.AddRow(row);
            }
            baseCostsGrid.RowCount = 24;
        }

        private void FillControls()
        {
            TariffTypesList.Items.Clear();
            TariffTypesList.Items.Add(Resources.Str_TafirrTypeBySeconds);
            TariffTypesList.Items.Add(Resources.Str_TafirrTypeBySpot);
            TariffTypesList.Items.Add(Resources.Str_TafirrTypeBySteps);
            // The list index is the tariff type value, so the three items must stay in this order
            // to match TariffScaleType.FromValue. Setting the index raises
            // OnTariffTypeIndexChanged, which shows or hides the duration panel and the step
            // button.
            TariffTypesList.SelectedIndex = tariffScaleIntreface.TariffScale.IsNew() ? 0 : tariffScaleType.Value;
            TariffTypesList.Enabled = true;


            BroadcastList.Items.Clear();
            BroadcastList.DisplayMember = "Name";
            BroadcastList.ValueMember = "Id";
            var bcs = BroadcastUtils.GetBroadcasts();
            BroadcastList.DataSource = bcs;
            // The selection is matched by Id against the freshly fetched list, since the loaded
            // broadcast object is not itself an item of the data source.
            if (spotBroadcast != null)
                BroadcastList.SelectedItem = bcs.FirstOrDefault(x => x.Id == spotBroadcast.Id);
            else
                BroadcastList.SelectedItem = null;
            // Subscribed only after the data source and selection are set, so the initial binding
            // cannot overwrite spotBroadcast.
            BroadcastList.SelectedIndexChanged += OnBroadcastChanged;

            daySelectionContextMenuStrip = new ContextMenuStrip();

            foreach (Day day in Day.PredefinedDays)
            {
                ToolStripItem item = new ToolStripMenuItem(day.ToString());
                item.Tag = day;
                // Copied into a per-iteration local so each item's handler selects its own day.
                Day catchDayToClosure = day;
                item.Click += delegate
                                  {
                                      selectedDay = catchDayToClosure;
                                      PerformDayAction();
                                  };
                daySelectionContextMenuStrip.Items.Add(item);
            }

            // This item gets no text or click handler here. ShowPopup fills them in when the
            // tagged day's Value equals Day.SpecificDayValue.
            ToolStripItem SpecificDateMenuItem = new ToolStripMenuItem();
            SpecificDateMenuItem.Tag = Day.FromDate(DateTime.MinValue);
            daySelectionContextMenuStrip.Items.Add(SpecificDateMenuItem);


            SetCurrentShowType();
        }

        private void SetCurrentShowType()
        {
            // The event subscriptions inside BuildBaseCostsGrid must exist before AddDay runs, or
            // the fallback column would be added to the table without a matching grid column.
            BuildBaseCostsGrid(baseCostsTable);
            if (baseCostsTable.ColumnCount == 0)
            {
                AddDay(Day.AnyDay);
            }
        }

        private void BuildBaseCostsGrid(BaseCostsTable table)
        {
            // Columns added by the constructor came before any subscription, so they are mirrored
            // here directly.
            foreach (Day day in table.Columns)
            {
                AddBaseCostColumn(day);
            }

            table.ColumnAdded += currentTable_ColumnAdded;
            table.ColumnRemoved += currentTable_ColumnRemoved;
            table.ValueRemoved += currentTable_ValueRemoved;
        }

        private void currentTable_ColumnAdded(object sender, Collections.ItemEventArgs<Day> e)
        {
            AddBaseCostColumn(e.Item);
        }

        private void currentTable_ColumnRemoved(object sender, Collections.ItemEventArgs<Day> e)
        {
            RemoveBaseCostColumn(e.Item);
        }

        private void currentTable_ValueRemoved(object sender, Collections.ItemEventArgs<BaseCost> e)
        {
            if (e.Item == null) return;
            BaseCost baseCost = e.Item;
            // Entries never stored need no delete call, so only saved ones are queued.
            if (!baseCost.IsNew())
            {
                deletedBaseCosts.Add(baseCost);
            }
        }

        private void AddBaseCostColumn(Day day)
        {
            DataGridViewCell cell = new DataGridViewTextBoxCell();
            // A decimal value type lets the grid parse typed text into a decimal before
            // CellValuePushed. The "0.##" format shows 12.5 as 12.5 and 12 as 12.
            cell.ValueType = typeof(decimal);
            DataGridViewColumn column = new DataGridViewColumn(cell);
            column.Name = day.Value.ToString();
            column.HeaderText = day.ToString();
            // The Tag is how every handler maps a grid column back to its table column.
            column.Tag = day;
            column.DefaultCellStyle.Format = "0.##";
            baseCostsGrid.Columns.Add(column);
        }

        private void RemoveBaseCostColumn(Day day)
        {
            DataGridViewColumn toRemove = null;
            foreach (DataGridViewColumn column in baseCostsGrid.Columns)
            {
                // Tag is typed as object, so this compares references. The Day passed in must be
                // the same instance that was given to AddBaseCostColumn.
                if (column.Tag == day)
                {
                    toRemove = column;
                    break;
                }
            }
            if (toRemove != null)
            {
                baseCostsGrid.Columns.Remove(toRemove);
            }
        }

        private void PerformDayAction()
        {
            // currentAction was set by ShowPopup before the menu was shown, so the same menu item
            // adds or removes depending on which button opened it.
            switch (currentAction)
            {
                case DayAction.Add:
                    AddDay(selectedDay);
                    break;
                case DayAction.Remove:
                    RemoveDay(selectedDay);
                    break;
                default:
                    return;
            }
        }

        private void AddDay(Day day)
        {
            if (day == null) return;
            baseCostsTable.AddColumn(day);
        }

        private void RemoveDay(Day day)
        {
            if (day == null) return;
            baseCostsTable.RemoveColumn(day);
        }

        private void ClearMenuItems()
        {
            // Every item in this menu is a ToolStripMenuItem, so the cast holds. Removing the
            // handler and submenu stops repeated popups from stacking click handlers or duplicate
            // submenu entries.
            foreach (ToolStripMenuItem dayMenuItem in daySelectionContextMenuStrip.Items)
            {
                Day day = (Day)dayMenuItem.Tag;
                if (day.Value == Day.SpecificDayValue)
                {
                    dayMenuItem.Click -= selectDayMenuItem_Click;
                    dayMenuItem.DropDownItems.Clear();
                }
            }
        }

        private void ShowPopup(Control control, DayAction context)
        {
            ClearMenuItems();
            // True for Remove. Days already in the table are shown only for Remove, and days not
            // in the table only for Add. For example, with just AnyDay present, Add hides AnyDay
            // and lists the other predefined days.
            bool visible = context != DayAction.Add;
            foreach (ToolStripMenuItem dayMenuItem in daySelectionContextMenuStrip.Items)
            {
                Day day = (Day)dayMenuItem.Tag;

                if (!baseCostsTable.ContainsColumn(day))
                {
                    if (day.Value == Day.SpecificDayValue)
                    {
                        // For Add, the specific-date item opens a date dialog. For Remove, it
                        // becomes a submenu listing each specific-date column and stays hidden if
                        // there are none.
                        switch (context)
                        {
                            case DayAction.Add:
                                dayMenuItem.Click += selectDayMenuItem_Click;
                                dayMenuItem.Text = Resources.Str_TariffScaleForm_SelectOtherDayMenuItem;
                                dayMenuItem.Visible = true;
                                break;
                            case DayAction.Remove:
                                dayMenuItem.Text = Resources.Str_TariffScaleForm_RemoveOtherDayMenuItem;
                                bool hasSpecificDays = false;
                                foreach (Day specificDay in baseCostsTable.Columns)
                                {
                                    if (specificDay.Value == Day.SpecificDayValue)
                                    {
                                        hasSpecificDays = true;
                                        ToolStripMenuItem specificDayMenuItem = new ToolStripMenuItem();
                                        specificDayMenuItem.Text = specificDay.ToString();
                                        Day catchDayToClosure = specificDay;
                                        specificDayMenuItem.Click += delegate
                                        {
                                            RemoveDay(catchDayToClosure);
                                        };
                                        dayMenuItem.DropDownItems.Add(specificDayMenuItem);
                                    }
                                }
                                dayMenuItem.Visible = hasSpecificDays;
                                break;
                        }
                    }
                    else
                    {
                        dayMenuItem.Visible = !visible;
                    }
                }
                else
                {
                    dayMenuItem.Visible = visible;
                }
            }

            // Set before the menu opens, because item clicks read it through PerformDayAction.
            currentAction = context;

            // Right and Top are in this control's coordinates, so the point is converted through
            // this control to reach screen space.
            Point pointToShow = new Point(control.Right, control.Top);
            daySelectionContextMenuStrip.Show(this.PointToScreen(pointToShow));
        }

        /// <summary>
        /// Runs only on OK, giving every selected cell the same value. Missing entries are created,
        /// and each cell is invalidated so the virtual grid asks CellValueNeeded again.
        /// </summary>
        private void EnterValueToCells(IEnumerable cells)
        {
            using (BaseCostEnterForm form = new BaseCostEnterForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    foreach (DataGridViewCell cell in cells)
                    {
                        decimal baseCostValue = form.Value;
                        DataGridViewColumn column = baseCostsGrid.Columns[cell.ColumnIndex];
                        Day day = (Day)column.Tag;
                        int row = cell.RowIndex;
                        if (baseCostsTable[row, day] == null)
                        {
                            baseCostsTable[row, day] = new BaseCost();
                        }
                        baseCostsTable[row, day].Cost = baseCostValue;
                        baseCostsTable[row, day].ShowType = spotShowType;
                        baseCostsTable[row, day].Broadcast = spotBroadcast;
                        baseCostsGrid.InvalidateCell(cell);
                    }
                }
            }
        }

        /// <summary>
        /// Cells with no entry are only repainted. Saved entries are queued for deletion and new
        /// ones are simply dropped.
        /// </summary>
        private void ClearCells(IEnumerable cells)
        {
            foreach (DataGridViewCell cell in cells)
            {
                DataGridViewColumn column = baseCostsGrid.Columns[cell.ColumnIndex];
                Day day = (Day)column.Tag;
                int row = cell.RowIndex;
                if (baseCostsTable[row, day] != null)
                {
                    BaseCost baseCost = baseCostsTable[row, day];
                    if (!baseCost.IsNew())
                    {
                        deletedBaseCosts.Add(baseCost);
                    }
                    baseCostsTable[row, day] = null;
                }
                baseCostsGrid.InvalidateCell(cell);
            }
        }

        #endregion

        #region Events handlers


        private void selectDayMenuItem_Click(object sender, EventArgs e)
        {
            using (DaySelectForm form = new DaySelectForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // The chosen date becomes a specific-date Day, and currentAction decides
                    // whether it is added or removed.
                    selectedDay = Day.FromDate(form.Day);
                    PerformDayAction();
                }
            }
        }

        private void addDayButton_Click(object sender, EventArgs e)
        {
            ShowPopup(addDayButton, DayAction.Add);
        }

        private void removeDayButton_Click(object sender, EventArgs e)
        {
            ShowPopup(removeDayButton, DayAction.Remove);
        }

        private void baseCostsGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 marks a header, which has no row error to clear.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
                return;
            DataGridViewRow row = baseCostsGrid.Rows[e.RowIndex];
            // Clears the message set by baseCostsGrid_DataError once the cell takes a new value.
            if (row.ErrorText != string.Empty)
            {
                row.ErrorText = string.Empty;
            }
        }

        private void baseCostsGrid_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            DataGridViewCell cell = null;
            // The indexer throws for header positions, where the index is -1, and no menu is
            // offered there.
            try
            {
                cell = baseCostsGrid[e.ColumnIndex, e.RowIndex];
            }
            catch
            {
                return;
            }

            // The bulk menu appears only for a multi-cell selection that includes the clicked
            // cell. It is withheld if any selected cell is in the hour column.
            if (!baseCostsGrid.ReadOnly && baseCostsGrid.SelectedCells.Count > 1 && baseCostsGrid.SelectedCells.Contains(cell))
            {
                foreach (DataGridViewCell selectedCell in baseCostsGrid.SelectedCells)
                {
                    if (selectedCell.ColumnIndex == baseCostTimeColumn.Index)
                        return;
                }
                // Rebuilt on every request, and the handlers read SelectedCells when clicked
                // rather than when built.
                gridSelectionMenuStrip.Items.Clear();
                ToolStripMenuItem enterValueMenuItem = new ToolStripMenuItem();
                enterValueMenuItem.Text = Resources.Str_EnterValue;
                enterValueMenuItem.Click += (o, args) => EnterValueToCells(baseCostsGrid.SelectedCells);
                ToolStripMenuItem clearMenuItem = new ToolStripMenuItem();
                clearMenuItem.Text = Resources.Str_Clear;
                clearMenuItem.Click += (o, args) => ClearCells(baseCostsGrid.SelectedCells);

                gridSelectionMenuStrip.Items.Add(enterValueMenuItem);
                gridSelectionMenuStrip.Items.Add(clearMenuItem);
                e.ContextMenuStrip = gridSelectionMenuStrip;
            }
        }

        private void baseCostsGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Cancels the edit and suppresses the exception, showing the problem as the row's
            // error text instead.
            e.Cancel = true;
            e.ThrowException = false;
            // An existing message is kept when the error carries no exception.
            if (baseCostsGrid.Rows[e.RowIndex].ErrorText != string.Empty && e.Exception == null)
                return;
            baseCostsGrid.Rows[e.RowIndex].ErrorText = Resources.Str_InvalidInputValue;
        }

        private void baseCostsGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            DataGridViewColumn column = baseCostsGrid.Columns[e.ColumnIndex];
            // The hour column shows the row index, 0 to 23.
            if (column.Name == baseCostTimeColumn.Name)
            {
                e.Value = e.RowIndex;
                return;
            }

            Day day = (Day)column.Tag;
            int row = e.RowIndex;
            // Empty slots display 0 without an entry being created.
            e.Value = baseCostsTable[row, day] != null ? baseCostsTable[row, day].Cost : 0;
        }

        private void baseCostsGrid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            DataGridViewColumn column = baseCostsGrid.Columns[e.ColumnIndex];
            decimal cost = 0;
            try
            {
                // A value that is not a boxed decimal falls back to 0.
                cost = (decimal)e.Value;
            }
            catch
            {
                //do nothing
            }

            Day day = (Day)column.Tag;
            int row = e.RowIndex;
            // Any pushed value creates an entry, even 0, so the slot stops being empty.
            if (baseCostsTable[row, day] == null)
            {
                baseCostsTable[row, day] = new BaseCost();
            }
            baseCostsTable[row, day].Cost = cost;
            baseCostsTable[row, day].ShowType = spotShowType;
            baseCostsTable[row, day].Broadcast = spotBroadcast;

        }

        private void baseCostsGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
                return;
            DataGridViewCell cell = baseCostsGrid[e.ColumnIndex, e.RowIndex];
            if (cell.OwningColumn.Name != baseCostTimeColumn.Name)
            {
                // Cost cells accept only text that parses as a decimal. A failure keeps the user
                // in the cell and puts an error icon on the whole grid, and the icon is cleared on
                // success.
                string valueString = e.FormattedValue as string;
                decimal value;
                e.Cancel = !decimal.TryParse(valueString, out value);
                eP.SetError(baseCostsGrid, e.Cancel ? Resources.Str_InvalidInputValue : "");

            }
        }

        #endregion

        private TariffScaleType GetSelectedTariffScaleType()
        {
            // With no selection, per-second is used, the same default as the constructor.
            if (TariffTypesList.SelectedIndex == -1)
                return TariffScaleType.PerSecond;

            return TariffScaleType.FromValue(TariffTypesList.SelectedIndex);
        }
        private void OnTariffTypeIndexChanged(object sender, EventArgs e)
        {
            // This local shadows the field, so changing the selection does not alter the field.
            // Update and Save read the list again instead.
            var tariffScaleType = GetSelectedTariffScaleType();
            setTariffPropertyButton.Enabled = tariffScaleType == TariffScaleType.ForStepping;
            tarifPerSecondsPanel.Visible = tariffScaleType == TariffScaleType.PerSecond;

        }

        /// <summary>
        /// Deletes queued entries first, then writes one entry for every hour of every day column.
        /// Empty slots become new entries, so all 24 rows of each day get stored. IsNew decides
        /// between add and update.
        /// </summary>
        public void Update(TariffScale tariffScale)
        {
            foreach (BaseCost baseCost in deletedBaseCosts)
            {
                tariffScaleIntreface.Component.DataAccessor.DeleteBaseCost(baseCost);
            }
            int secondsDuration = UserDefinedSpotDuration;
            foreach (Day day in baseCostsTable.Columns)
            {
                foreach (int row in baseCostsTable.Rows)
                {
                    var baseCast = baseCostsTable[row, day];
                    if (baseCast == null)
                    {
                        baseCast = new BaseCost(-1) { ShowType = spotShowType };
                    }

                    baseCast.Day = day;
                    baseCast.Hour = (short)row;
                    baseCast.TariffScale = tariffScale;
                    baseCast.TariffType = GetSelectedTariffScaleType();
                    baseCast.Broadcast = spotBroadcast;
                    // This reverses the constructor's conversion on the cached object itself. For
                    // example, 50 per spot over 20 seconds is stored as 2.5 per second.
                    if (baseCast.TariffType == TariffScaleType.PerSecond)
                    {
                        baseCast.SpotDuration = secondsDuration;
                        baseCast.Cost = baseCast.Cost / secondsDuration;

                    }
                    if (baseCast.IsNew())
                    {
                        tariffScaleIntreface.Component.DataAccessor.AddBaseCost(baseCast);
                    }
                    else
                    {
                        tariffScaleIntreface.Component.DataAccessor.UpdateBaseCost(baseCast);
                    }
                }
            }

            UpdateStepTariffingItems(tariffScale.Id, false);
        }

        /// <summary>
        /// Writes the whole grid the same way as Update, but adds every entry and does not process
        /// deletedBaseCosts. Step items are added without clearing any stored ones first.
        /// </summary>
        public void Save(TariffScale tariffScale)
        {
            int secondsDuration = UserDefinedSpotDuration;
            foreach (Day day in baseCostsTable.Columns)
            {
                foreach (int row in baseCostsTable.Rows)
                {
                    var baseCast = baseCostsTable[row, day];
                    if (baseCast == null)
                    {
                        // Unlike Update, every entry is added as new.
                        baseCast = new BaseCost(-1) { ShowType = spotShowType };
                    }
                    baseCast.Day = day;
                    baseCast.Broadcast = spotBroadcast;
                    baseCast.Hour = (short)row;
                    baseCast.TariffScale = tariffScale;
                    baseCast.TariffType = GetSelectedTariffScaleType();
                    if (baseCast.TariffType == TariffScaleType.PerSecond)
                    {
                        baseCast.SpotDuration = secondsDuration;
                        baseCast.Cost = baseCast.Cost / secondsDuration;

                    }
                    tariffScaleIntreface.Component.DataAccessor.AddBaseCost(baseCast);
                }
            }

            UpdateStepTariffingItems(tariffScale.Id, true);
        }

        /// <summary>
        /// Deletes only the costs loaded by the constructor. Entries created while editing are not
        /// included.
        /// </summary>
        public void Remove()
        {
            foreach (BaseCost baseCost in _baseCosts)
            {
                tariffScaleIntreface.Component.DataAccessor.DeleteBaseCost(baseCost);
            }
        }

        private void setTariffPropertyButton_Click(object sender, EventArgs e)
        {
            // Until the steps have been edited, the stored steps are loaded. Once the dialog has
            // been saved, its list is used even when it is empty.
            var stepTariffingItems = !stepTariffingEdited? tariffScaleIntreface.Component.DataAccessor.GetStepTariffingList(tariffScaleIntreface.TariffScale.Id) : StepTariffingList;
            StepTariffScaleForm frmDetails = new StepTariffScaleForm(tariffScaleIntreface.TariffScale.Id, stepTariffingItems);
            // Cancel leaves the previous list and the edited flag as they were.
            if (DialogResult.OK != frmDetails.ShowDialog()) return;
            StepTariffingList = frmDetails.GetStepTariffingItems();
            stepTariffingEdited = true;
        }
        /// <summary>
        /// For an existing scale, the stored steps are deleted and all current items are added
        /// back, so the list replaces them.
        /// </summary>
        private void UpdateStepTariffingItems(int tariffScaleId, bool isNewScale)
        {
            // The list is read before the delete below. Reading it afterwards would return nothing
            // for an existing scale whose steps were never edited.
            var stepTariffingItems = !stepTariffingEdited ? tariffScaleIntreface.Component.DataAccessor.GetStepTariffingList(tariffScaleId) : StepTariffingList;
            if(!isNewScale)
                tariffScaleIntreface.Component.DataAccessor.DeleteStepTariffingScale(tariffScaleId);
            foreach (var stepTariffingItem in stepTariffingItems)
            {
                // Each item is re-pointed to the given scale before being added.
                stepTariffingItem.TariffScaleId = tariffScaleId;
                tariffScaleIntreface.Component.DataAccessor.AddStepTariffingScale(stepTariffingItem);
            }
        }
        private void OnBroadcastChanged(object sender, EventArgs e)
        {
            // Only later writes use this value. Existing cells keep their broadcast until Update
            // or Save overwrite it on every entry.
            spotBroadcast = ((IBroadcast)BroadcastList.SelectedItem);
        }

        private void OnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            // Column 0 is the designer's hour column, and -1 is the row-header column. Only the
            // day columns added afterwards have a Day tag.
            if (e.ColumnIndex <= 0)
                return;

            var day = (Day)baseCostsGrid.Columns[e.ColumnIndex].Tag;
            // Both items carry the clicked day, and the check marks reflect its IsHoliday flag.
            WeekDayMenuItem.Tag = day;
            WeekDayMenuItem.Checked = !day.IsHoliday;
            HolidayMenuItem.Tag = day;
            HolidayMenuItem.Checked = day.IsHoliday;
            Cursor = new Cursor(Cursor.Current.Handle);
            int x = Cursor.Position.X;
            int y = Cursor.Position.Y;
            // The menu is placed relative to the grid, so the cursor's screen position is
            // converted to grid coordinates.
            var locationOnForm = baseCostsGrid.PointToClient(new Point(x, y));

            dayPropertiesMenuStrip.Show(baseCostsGrid, locationOnForm);
        }

        private void OnDayPropertiesMenuOpening(object sender, CancelEventArgs e)
        {

        }

        private void WeekDayMenuItem_Click(object sender, EventArgs e)
        {
            // Changes the Day instance itself. It is the same object used as the table column key
            // and assigned to each cost's Day in Update and Save.
            var day = (Day)(WeekDayMenuItem.Tag);
            day.IsHoliday = false;
        }
        private void HolidayMenuItem_Click(object sender, EventArgs e)
        {
            var day = (Day)(HolidayMenuItem.Tag);
            day.IsHoliday = true;
        }
    }
}
