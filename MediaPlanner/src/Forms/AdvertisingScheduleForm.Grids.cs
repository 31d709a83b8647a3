/*
 * Builds and links two SourceGrid grids that sit side by side and share row indices. The
 * horizontal grid has three header rows and fixed info columns, then one column per day with
 * month, day-number and weekday headers. The vertical grid has spot columns plus remain and busy
 * columns. Both grids get header rows plus advertisingGridView.RowsCount body rows plus one footer
 * row. A vertical scroll in either grid is copied to the other, and UpdateCellHeight gives every
 * body row the same height. Handlers are detached before a grid is rebuilt and attached again
 * afterwards. Dragging in the vertical grid carries the multi-selected spots as DragDropData:
 * DragOver decides whether the hovered cell accepts them, and DragDrop moves them between blocks
 * through advertisingGridView.MoveSpot or adds a single Phonogram.
 */
namespace MediaPlanner.Forms
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using SourceGrid;
    using Position = SourceGrid.Position;
    using SourceGrid.Cells;
    using SourceGrid.Cells.Editors;
    using SourceGrid.Cells.Models;
    using SourceGrid.Cells.Controllers;

    using MediaPlanner.ObjectModel;
    using MediaPlanner.ObjectModel.GridCells;

    using Wintellect.PowerCollections;
    using Color = System.Drawing.Color;

    using D3API;
    using DragDropData = MediaPlanner.Forms.VerticalViewGrid.DragDropData;

    #endregion

    public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
    {
        #region Constants

        /// <summary>
        /// Header rows of the horizontal grid: row 0 holds the block title and month names, row 1
        /// the info titles and day numbers, and row 2 the weekday names.
        /// </summary>
        private readonly int StaticHorizGridRows = 3;
        /// <summary>
        /// Fixed columns before the first day column, so day i sits at column StaticHorizGridCols +
        /// i. The block title in row 0 spans all of them.
        /// </summary>
        private readonly int StaticHorizGridCols = 5;

        /// <summary>
        /// Header rows of the vertical grid. Every header cell there uses this value as its
        /// RowSpan.
        /// </summary>
        private readonly int StaticVerticalGridRows = 1;
        /// <summary>
        /// Columns added to spotsCount: with spotsCount = 4 the grid has 7 columns, where the title
        /// spans columns 0–4, remain is column 5 and busy is column 6.
        /// </summary>
        private readonly int StaticVerticalGridAdditionCols = 3;

        /// <summary>
        /// Footer row appended to both grids. Each grid fills it with one cell spanning all of its
        /// columns.
        /// </summary>
        private readonly int BottomEmptyRow = 1;

        #endregion

        #region Public Properties

        private SourceGrid.Grid HorizontalGrid;
        private SourceGrid.Grid VerticalGrid;

        #endregion

        #region Private Properties


        #endregion

        #region Horizontal Grid

        #region Creation

        /// <summary>
        /// Rebuilds the whole horizontal grid for daysCount days starting at startDate. Handlers
        /// are detached for the rebuild so that clearing and resetting selection or cells does not
        /// run selection or scroll logic, and they are attached again at the end.
        /// </summary>
        private void CreateHorizontalGrid(DateTime startDate, int daysCount)
        {
            UnRegisterHorizontalGridEvents();

            // Both scrollbars are hidden; the vertical position is still kept in step with
            // VerticalGrid through the VScrollPositionChanged handlers.
            HorizontalGrid.HScrollBar.Hide();
            HorizontalGrid.VScrollBar.Hide();

            HorizontalGrid.Selection.EnableMultiSelection = false;
            HorizontalGrid.Selection.ResetSelection(false);

            HorizontalGrid.Columns.Clear();
            // Example: with 10 schedule rows and 7 days this gives 3 + 10 + 1 = 14 rows and 5 + 7
            // = 12 columns. The row count matches RemidVerticalGrid so rows line up across the two
            // grids.
            HorizontalGrid.Redim(StaticHorizGridRows + advertisingGridView.RowsCount + BottomEmptyRow, StaticHorizGridCols + daysCount);

            HorizontalGrid.FixedColumns = StaticHorizGridCols;
            HorizontalGrid.FixedRows = StaticHorizGridRows;

            HorizontalGrid[0, 0] = CreateColumnHeader(MediaPlanner.Properties.Resources.Str_AdversitimentBlockColumnTitle, ColumnType.Normal, false);
            HorizontalGrid[0, 0].ColumnSpan = StaticHorizGridCols;

            HorizontalGrid[1, 0] = CreateColumnHeader(MediaPlanner.Properties.Resources.Str_AdversitimentTimeColumnTitle, ColumnType.Normal, false);
            HorizontalGrid[1, 0].RowSpan = 2;
            HorizontalGrid[1, 0].Column.Width = 55;
            // Each info column keeps its cell but is hidden or shown according to the saved
            // settings. Hidden columns are left out of the width sum below.
            HorizontalGrid[1, 0].Column.Visible = CurrentComponent.Settings.GetHorizontalGridColumnByType(HorizontalGridColumn.TimeColumn).Visible;

            HorizontalGrid[1, 1] = CreateColumnHeader(MediaPlanner.Properties.Resources.Str_AdversitimentTypeColumnTitle, ColumnType.Normal, false);
            HorizontalGrid[1, 1].RowSpan = 2;
            HorizontalGrid[1, 1].Column.Width = 30;
            HorizontalGrid[1, 1].Column.Visible = CurrentComponent.Settings.GetHorizontalGridColumnByType(HorizontalGridColumn.TypeColumn).Visible;

            HorizontalGrid[1, 2] = CreateColumnHeader(MediaPlanner.Properties.Resources.Str_AdversitimentDurationColumnTitle, ColumnType.Normal, false);
            HorizontalGrid[1, 2].RowSpan = 2;
            HorizontalGrid[1, 2].Column.Width = 40;
            HorizontalGrid[1, 2].Column.Visible = CurrentComponent.Settings.GetHorizontalGridColumnByType(HorizontalGridColumn.DurationColumn).Visible;
            
            HorizontalGrid[1, 3] = CreateColumnHeader(MediaPlanner.Properties.Resources.Str_Broadcast, ColumnType.Normal, true);
            HorizontalGrid[1, 3].RowSpan = 2;
            HorizontalGrid[1, 3].Column.MinimalWidth = 20;
            HorizontalGrid[1, 3].Column.Width = 70;
            HorizontalGrid[1, 3].Column.Visible = CurrentComponent.Settings.GetHorizontalGridColumnByType(HorizontalGridColumn.BroadcastColumn).Visible;

            // This counts the days left in the month after startDate, not including startDate
            // itself. For example, Jan 30 gives 31 − 30 = 1, so the start month holds daysInMonth
            // + 1 of the shown days.
            int daysInMonth = DateTime.DaysInMonth(startDate.Year, startDate.Month) - startDate.Day;

            if (daysInMonth >= daysCount)
            {
                // All shown days fall in one month, so a single month header spans every day
                // column.
                HorizontalGrid[0, StaticHorizGridCols] = CreateColumnHeader(GetMonthName(startDate.Month), ColumnType.Normal, false);
                HorizontalGrid[0, StaticHorizGridCols].ColumnSpan = daysCount;
                HorizontalGrid.InvalidateCell(new Position(0, StaticHorizGridCols));
            }
            else if (daysInMonth < daysCount)
            {
                // Spans are laid out month by month. Trace for Jan 30 with 7 days: spans = 2
                // covers Jan 30–31 and count becomes 2. span moves to Feb 1, where dmi = 28 and
                // dif = 5, so spans = 5, which covers columns 7–11 and ends the loop.
                int count = 0;
                int spans = daysInMonth + 1;
                DateTime span = startDate;

                while (count < daysCount)
                {
                    HorizontalGrid[0, StaticHorizGridCols + count] = CreateColumnHeader(GetMonthName(span.Month), ColumnType.Normal, false);
                    HorizontalGrid[0, StaticHorizGridCols + count].ColumnSpan = spans;
                    HorizontalGrid.InvalidateCell(new Position(0, StaticHorizGridCols + count));
                    count += spans;
                    span += TimeSpan.FromDays(spans);
                    int dmi = DateTime.DaysInMonth(span.Year, span.Month);
                    int dif = daysCount - count;
                    // Each later month span is the whole month or the remaining day count,
                    // whichever is smaller, so the last header never runs past the final day
                    // column.
                    spans = dmi >= dif ? dif : dmi;
                }
            }


            // For each day, row 1 shows the day number and row 2 shows the weekday name. Both rows
            // set the column width to 34.
            for (int i = 0; i < daysCount; i++)
            {
                DateTime date = startDate + TimeSpan.FromDays(i);
                HorizontalGrid[1, StaticHorizGridCols + i] = CreateColumnHeader(date.Day.ToString(), ColumnType.Normal, false);
                HorizontalGrid[1, StaticHorizGridCols + i].Column.Width = 34;
                HorizontalGrid.InvalidateCell(new Position(1, StaticHorizGridCols + i));

                HorizontalGrid[2, StaticHorizGridCols + i] = CreateColumnHeader(GetDayOfWeek(date.DayOfWeek), ColumnType.Normal, false);
                HorizontalGrid[2, StaticHorizGridCols + i].Column.Width = 34;
                HorizontalGrid.InvalidateCell(new Position(2, StaticHorizGridCols + i));
            }


            // The footer cell spans every column, including the day columns.
            HorizontalGrid[HorizontalGrid.RowsCount - 1, 0] = CreateColumnFooter();
            HorizontalGrid[HorizontalGrid.RowsCount - 1, 0].ColumnSpan = HorizontalGrid.ColumnsCount;

            // Only visible columns add to the width, so hidden info columns do not leave a gap.
            int gridWidth = 0;
            for (int i = 0; i < StaticHorizGridCols + daysCount; i++)
            {
                if (HorizontalGrid.Columns[i].Visible)
                    gridWidth += HorizontalGrid.Columns[i].Width;
            }


            // The vertical grid is placed directly after the horizontal grid and takes the rest of
            // the parent's width. This needs VerticalGrid.Parent to be set before this runs.
            HorizontalGrid.Width = gridWidth + 4;
            VerticalGrid.Location = new Point(HorizontalGrid.Width, VerticalGrid.Location.Y);
            VerticalGrid.Width = VerticalGrid.Parent.Width - HorizontalGrid.Width;

            RegisterHorizontalGridEvents();
        }

        #endregion

        #region Register Events

        /// <summary>
        /// The handlers are detached first, so calling this more than once never attaches a handler
        /// twice. Removing a handler that was not attached has no effect.
        /// </summary>
        private void RegisterHorizontalGridEvents()
        {
            UnRegisterHorizontalGridEvents();

            HorizontalGrid.VScrollPositionChanged += HorizontalGrid_VScrollPositionChanged;
            HorizontalGrid.Selection.SelectionChanged += OnHorizontalGridSelectionChanged;
            HorizontalGrid.MouseMove += OnHorizontalGridMouseMove;
            HorizontalGrid.DragOver += OnHorizontalGridDragOver;
            HorizontalGrid.DragDrop += OnHorizontalGridDragDrop;
        }

        private void UnRegisterHorizontalGridEvents()
        {
            HorizontalGrid.VScrollPositionChanged -= HorizontalGrid_VScrollPositionChanged;
            HorizontalGrid.Selection.SelectionChanged -= OnHorizontalGridSelectionChanged;
            HorizontalGrid.MouseMove -= OnHorizontalGridMouseMove;
            HorizontalGrid.DragOver -= OnHorizontalGridDragOver;
            HorizontalGrid.DragDrop -= OnHorizontalGridDragDrop;
        }

        #endregion

        #endregion

        #region Vertical Grid

        #region Creation

        /// <summary>
        /// Drops the old columns and lays the grid out again for spotsCount spot columns, with
        /// handlers detached during the change.
        /// </summary>
        private void CreateVerticalGrid(int spotsCount)
        {
            UnRegisterVerticalGridEvents();
            VerticalGrid.Columns.Clear();
            RemidVerticalGrid(spotsCount);
            RegisterVerticalGridEvents();
        }

        #endregion

        #region Register Events

        /// <summary>
        /// This follows the same detach-then-attach pattern as the horizontal grid, so repeated
        /// calls stay single-subscribed.
        /// </summary>
        private void RegisterVerticalGridEvents()
        {
            UnRegisterVerticalGridEvents();

            VerticalGrid.VScrollPositionChanged += VerticalGrid_VScrollPositionChanged;
            VerticalGrid.Selection.SelectionChanged += OnVerticalGridSelectionChanged;
            VerticalGrid.MouseMove += OnVerticalGridMouseMove;
            VerticalGrid.DragEnter += OnVerticalGridDragEnter;
            VerticalGrid.DragDrop += OnVerticalGridDragDrop;
            VerticalGrid.DragOver += OnVerticalGridDragOver;
            VerticalGrid.DragLeave += OnVerticalGridDragLeave;
        }

        private void UnRegisterVerticalGridEvents()
        {
            VerticalGrid.VScrollPositionChanged -= VerticalGrid_VScrollPositionChanged;
            VerticalGrid.Selection.SelectionChanged -= OnVerticalGridSelectionChanged;
            VerticalGrid.MouseMove -= OnVerticalGridMouseMove;
            VerticalGrid.DragEnter -= OnVerticalGridDragEnter;
            VerticalGrid.DragDrop -= OnVerticalGridDragDrop;
            VerticalGrid.DragOver -= OnVerticalGridDragOver;
            VerticalGrid.DragLeave -= OnVerticalGridDragLeave;
        }


        #endregion

        #region Remid Vertical Grid

        /// <summary>
        /// Sizes and fills the header and footer of the vertical grid. The row count uses the same
        /// formula as the horizontal grid, so body row r means the same schedule row in both grids.
        /// </summary>
        private void RemidVerticalGrid(int spotsCount)
        {
            VerticalGrid.Redim(StaticVerticalGridRows + advertisingGridView.RowsCount + BottomEmptyRow, StaticVerticalGridAdditionCols + spotsCount);

            // Every header cell in row 0 is cleared before new headers are assigned. Any cell or
            // span left from an earlier, wider layout is removed this way.
            for (int i = 0; i < spotsCount + StaticVerticalGridAdditionCols; i++)
            {
                VerticalGrid[0, i] = null;
            }

            VerticalGrid.FixedRows = StaticVerticalGridRows;
            VerticalGrid.Selection.EnableMultiSelection = false;

            VerticalGrid[0, 0] = CreateColumnHeader(MediaPlanner.Properties.Resources.Str_AdversitimentSpotsColumnTitle, ColumnType.Normal, false);
            // The title spans spotsCount + 1 columns, columns 0 through spotsCount, so the spot
            // area has one more column than spotsCount.
            VerticalGrid[0, 0].ColumnSpan = spotsCount + 1;
            VerticalGrid[0, 0].RowSpan = StaticVerticalGridRows;

            VerticalGrid[0, spotsCount + 1] = CreateColumnHeader(MediaPlanner.Properties.Resources.Str_AdversitimentRemainColumnTitle, ColumnType.Normal, false);
            VerticalGrid[0, spotsCount + 1].Column.Width = 60;
            VerticalGrid[0, spotsCount + 1].Column.AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSizeView;
            VerticalGrid[0, spotsCount + 1].RowSpan = StaticVerticalGridRows;
            // The remain and busy columns follow the saved settings for visibility. With
            // EnableAutoSizeView they may resize starting from their width of 60.
            VerticalGrid[0, spotsCount + 1].Column.Visible = CurrentComponent.Settings.GetVerticalGridColumnByType(VerticalGridColumn.FreeTimeColumn).Visible;

            VerticalGrid[0, spotsCount + 2] = CreateColumnHeader(MediaPlanner.Properties.Resources.Str_AdversitimentBusyColumnTitle, ColumnType.Normal, false);
            VerticalGrid[0, spotsCount + 2].Column.Width = 60;
            VerticalGrid[0, spotsCount + 2].Column.AutoSizeMode = SourceGrid.AutoSizeMode.EnableAutoSizeView;
            VerticalGrid[0, spotsCount + 2].RowSpan = StaticVerticalGridRows;
            VerticalGrid[0, spotsCount + 2].Column.Visible = CurrentComponent.Settings.GetVerticalGridColumnByType(VerticalGridColumn.OccupationTimeColumn).Visible;

            VerticalGrid[VerticalGrid.RowsCount - 1, 0] = CreateColumnFooter();
            VerticalGrid[VerticalGrid.RowsCount - 1, 0].ColumnSpan = VerticalGrid.ColumnsCount;
        }

        /// <summary>
        /// First is treated as a column and Second as a row, and the horizontal grid's fixed counts
        /// are subtracted from each. GetBlock receives the day index first and the row index
        /// second.
        /// </summary>
        private GridBlock GetGridBlock(Pair<int, int> blockPosition)
        {
            return advertisingGridView.GetBlock(blockPosition.First - StaticHorizGridCols, blockPosition.Second - StaticHorizGridRows);
        }

        #endregion

        #region Mouse Events

        /// <summary>
        /// Shows conflict details for whatever cell lies under the pointer in the horizontal grid.
        /// </summary>
        private void OnHorizontalGridMouseMove(object sender, MouseEventArgs e)
        {
            var position = HorizontalGrid.PositionAtPoint(e.Location);
            ShowConflictsInformation(HorizontalGrid[position]);
        }

        /// <summary>
        /// Starts or stops auto-scrolling through the grid's MouseSelection controller. It does
        /// nothing if the grid, its controller or that controller is missing.
        /// </summary>
        private void AutoScrollEnable(Grid grid, bool enable)
        {
            if (grid == null)
                return;

            if (grid.Controller == null)
                return;

            var mouseSelction = (MouseSelection)grid.Controller.FindController(typeof (MouseSelection));

            if (mouseSelction == null)
                return;

            if (enable)
                mouseSelction.StartAutoScroll(grid);
            else
                mouseSelction.StopAutoScroll();
        }

        /// <summary>
        /// A spot can be dragged only when its placement in this schedule ranks below
        /// ClockBound in the enum order.
        /// </summary>
        private bool CanSpotDragDrop(ReferenceSet<Phonogram>.ReferenceItem spotRef)
        {
            // Placement is read from the attribute stored on the reference under this schedule's
            // Id.
            PositionAttribute attr = spotRef[AdvertisingSchedule.Id];

            return attr.Placement < TrailerPlacementMethod.ClockBound;
        }

        /// <summary>
        /// Holding the left button starts a drag of the multi-selected spots from the active cell.
        /// Otherwise the handler shows the tooltip and conflicts for the hovered cell.
        /// </summary>
        private void OnVerticalGridMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Debug.WriteLine("MouseButtons.Left");

                var cell = VerticalGrid[VerticalGrid.Selection.ActivePosition] as Cell;

                if (cell == null)
                    return;

                if (cell.Tag == null)
                    return;

                // Cells whose Tag is a CellState cannot start a drag; only cells tagged with some
                // other object can.
                if ((cell.Tag is CellState)) 
                    return;

                Pair<int, int> blockPosition = GetSelectedGridBlock(VerticalGrid);
                var block = GetGridBlock(blockPosition);

                if (block == null)
                    return;

                // A closed day, or an empty multi-selection, stops the drag before it begins.
                if (advertisingGridView.IsDayClosed(block))
                    return;

                if (verticalGridMultiSelection.Spots.Count == 0)
                    return;

                // The tooltip is switched off for the drag. OnVerticalGridDragLeave switches it
                // back on, and the drop handler calls that in its finally block.
                VerticalGrid.ToolTip.Active = false;

                // AllowDrop is set before DoDragDrop so that the grid can take a drop of its own
                // data. The payload also carries the source position, which the drag handlers
                // compare against.
                VerticalGrid.AllowDrop = true;

                VerticalGrid.DoDragDrop(new DragDropData(verticalGridMultiSelection.Spots, VerticalGrid.Selection.ActivePosition),
                                        DragDropEffects.Move);

                return;
            }

            // Auto-scroll is stopped whenever the pointer moves without the left button held.
            AutoScrollEnable(VerticalGrid, false);

            var position = VerticalGrid.PositionAtPoint(e.Location);
            
            ShowTooltipInformation(VerticalGrid[position], e.Location);
            ShowConflictsInformation(VerticalGrid[position]);
        }

        void OnVerticalGridDragLeave(object sender, EventArgs e)
        {
            VerticalGrid.ToolTip.Active = true;
        }

        /// <summary>
        /// Decides, on each move, whether the hovered cell accepts the dragged data. Every failed
        /// check sets the effect to None and returns. Any exception ends the handler with no
        /// further change.
        /// </summary>
        private void OnVerticalGridDragOver(object sender, DragEventArgs e)
        {
            try
            {
                var position = VerticalGrid.PositionAtPoint(VerticalGrid.PointToClient(new Point(e.X, e.Y)));

                if (position == Position.Empty)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                var dragCell = VerticalGrid[position] as Cell;

                if (dragCell == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // Of the CellState values, only Disabled refuses a drop. Any other state, or
                // another kind of Tag, is allowed.
                if ((dragCell.Tag is CellState) && ((CellState)dragCell.Tag == CellState.Disabled))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
                
                var obj = (DragDropData)e.Data.GetData(typeof(DragDropData));

                if (obj == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                // Dropping back on the source cell is refused. A payload with an empty source
                // position skips this check.
                if ((obj.Position != Position.Empty) && (obj.Position == position))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                if (obj.Data == null)
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }

                if (obj.Data is List<ReferenceSet<Phonogram>.ReferenceItem>)
                {
                    var l = (List<ReferenceSet<Phonogram>.ReferenceItem>)obj.Data;

                    if (l == null)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    // A spot list may move within its own row even when it includes MultiLocal
                    // plans. Moving it to another row is refused if any spot's plan is MultiLocal.
                    if (position.Row != obj.Position.Row)
                    {
                        if (l.Exists(x => x.Value.MediaPlan.PlanType == MediaPlanType.MultiLocal))
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }
                    }

                    // The list is refused if even one spot belongs to a locked media plan.
                    if (l.Exists(x => IsObjectLocked(x.Value.MediaPlan.Id)))
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                }
                else if (obj.Data is Phonogram)
                {
                    var spot = obj.Data as Phonogram;
                    
                    if (spot == null)
                        return;

                    // A single Phonogram is refused for a MultiLocal or locked plan, whichever row
                    // it targets.
                    if (spot.MediaPlan.PlanType == MediaPlanType.MultiLocal)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    if (IsObjectLocked(spot.MediaPlan.Id))
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }
                }

                // When the drop is accepted, selection moves to the hovered cell so it is shown as
                // the drop target.
                HorizontalGrid.Selection.ResetSelection(false);
                VerticalGrid.Selection.ResetSelection(false);
                VerticalGrid.Selection.SelectCell(position, true);

                e.Effect = DragDropEffects.Move;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Performs the drop. It moves a spot list between rows of the current day, or adds a
        /// single Phonogram at the target cell. The finally block always resets the effect, tooltip
        /// and auto-scroll, even after an exception.
        /// </summary>
        private void OnVerticalGridDragDrop(object sender, DragEventArgs e)
        {
            try
            {
                var targetPos = VerticalGrid.PositionAtPoint(VerticalGrid.PointToClient(new Point(e.X, e.Y)));

                if (targetPos == Position.Empty)
                    return;

                var targetCell = VerticalGrid[targetPos] as Cell;

                if (targetCell == null)
                    return;

                var obj = (DragDropData)e.Data.GetData(typeof(DragDropData));

                if (obj == null)
                    return;

                if (obj.Data == null)
                    return;

                if (obj.Data is List<ReferenceSet<Phonogram>.ReferenceItem>)
                {
                    // A spot list needs a known source cell that differs from the target.
                    // Otherwise the drop is ignored.
                    if (obj.Position == Position.Empty)
                        return;

                    if ((obj.Position != Position.Empty) && (obj.Position == targetPos))
                        return;

                    var spotsList = (List<ReferenceSet<Phonogram>.ReferenceItem>)obj.Data;

                    // Source and target blocks come from the same day column, the one for
                    // CurrentDate. Only their rows differ, each converted by subtracting the
                    // vertical header rows.
                    var dayIndex = GetGridBlockIndexByDate(CurrentDate);

                    var sourceBlock = advertisingGridView.GetBlock(dayIndex, obj.Position.Row - StaticVerticalGridRows);
                    var targetBlock = advertisingGridView.GetBlock(dayIndex, targetPos.Row - StaticVerticalGridRows);

                    int column = targetPos.Column;

                    // The column advances only when MoveSpot succeeds, so moved spots fill
                    // consecutive columns from the target. For example, with target column 2 and
                    // three spots where the second fails, the first lands in column 2 and the
                    // third in column 3.
                    foreach (ReferenceSet<Phonogram>.ReferenceItem spot in spotsList)
                    {
                        if (advertisingGridView.MoveSpot(sourceBlock, targetBlock, column, spot))
                        {
                            column++;
                        }
                    }
                    // Both the source row and the target row are redrawn, then the selection is
                    // cleared and the filters are applied again.
                    RedrawVerticalGridRows(new List<int> { obj.Position.Row, targetPos.Row });
                    VerticalGrid.Selection.Focus(targetPos, true);

                    verticalGridMultiSelection.Reset();

                    VisibleCellsByFilters();
                }
                else if (obj.Data is Phonogram)
                {
                    var spot = (Phonogram)obj.Data;
                    // The target is focused before AddSpot, which is given the grid to add the
                    // spot to.
                    VerticalGrid.Selection.Focus(targetPos, true);
                    AddSpot(VerticalGrid, spot);
                }

                // After a handled drop the payload is replaced with an empty one, so the same data
                // does not reach a later GetData.
                e.Data.SetData(new DragDropData(null, Position.Empty));
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
            finally
            {
                e.Effect = DragDropEffects.None;
                OnVerticalGridDragLeave(sender, e);
                AutoScrollEnable(VerticalGrid, false);
            }
        }

        /// <summary>
        /// The drop first accepts every effect the source allows; DragOver then narrows it cell by
        /// cell.
        /// </summary>
        private void OnVerticalGridDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        #endregion

        #endregion

        #region Event Handlers

        #region Scroll Event Handlers

        /// <summary>
        /// Scrolling either grid vertically sets the same position on the other, so their rows stay
        /// aligned.
        /// </summary>
        private void VerticalGrid_VScrollPositionChanged(object sender, ScrollPositionChangedEventArgs e)
        {
            UpdateScrollPosition(HorizontalGrid, e);
        }

        private void HorizontalGrid_VScrollPositionChanged(object sender, ScrollPositionChangedEventArgs e)
        {
            UpdateScrollPosition(VerticalGrid, e);
        }

        /// <summary>
        /// NewValue is negated to get the scrollbar value; for example, −40 becomes 40. Values
        /// outside the scrollbar's Minimum–Maximum range are ignored rather than clamped, and
        /// failures are reported through CurrentComponent.SendMessage.
        /// </summary>
        private void UpdateScrollPosition(Grid grid, ScrollPositionChangedEventArgs e)
        {
            try
            {
                int value = e.NewValue * -1;

                if (value < grid.VScrollBar.Minimum)
                    return;

                if (value > grid.VScrollBar.Maximum)
                    return;

                grid.VScrollBar.Value = value;
            }
            catch (Exception ex)
            {
                CurrentComponent.SendMessage(2, string.Format("Grid:{0}, exception:{1}", grid.ToString(), ex.Message));
            }
        }

        /// <summary>
        /// Gives every body row in both grids one shared height. The base is the font height plus 3
        /// pixels above and below, or 1 when there is no font, raised to the largest non-zero
        /// CalculatedHeight of any VerticalGridCell. For example, a font height of 13 gives 19, and
        /// a cell reporting 40 raises that to 40.
        /// </summary>
        private void UpdateCellHeight(bool updateColorComboBoxConflicts = true)
        {
            int height = 1;

            if (VerticalGrid.Font != null)
            {
                height = 3 + VerticalGrid.Font.Height + 3;
            }

            for (int r = 0; r < VerticalGrid.Rows.Count; r++)
            {
                for (int c = 0; c < VerticalGrid.Columns.Count; c++)
                {
                    var verticalGridCell = VerticalGrid[r, c] as VerticalGridCell;

                    if (verticalGridCell != null && verticalGridCell.CalculatedHeight != 0)
                    {
                        height = Math.Max(height, verticalGridCell.CalculatedHeight);
                    }
                }
            }

            // Header rows keep their own heights. Rows with height 0 are skipped, so hidden rows
            // stay hidden.
            foreach (RowInfo info in HorizontalGrid.Rows.Where(x => (x.Height != 0) && (x.Index >= StaticHorizGridRows)))
            {
                info.Height = height;
            }

            foreach (RowInfo info in VerticalGrid.Rows.Where(x => (x.Height != 0) && (x.Index >= StaticVerticalGridRows)))
            {
                info.Height = height;
            }

            // UpdateColorComboBoxConflicts runs last by default; callers can pass false to skip
            // it.
            if (updateColorComboBoxConflicts)
            {
                UpdateColorComboBoxConflicts();
            }
        }
        #endregion
        #endregion
    }
}
