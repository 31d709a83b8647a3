/*
 * Builds and refreshes the two SourceGrid views of the advertising schedule and handles the form's
 * buttons around them. The horizontal grid has fixed header rows and columns, then one row per
 * block row holding the start time, type, remaining duration and broadcast name, followed by one
 * cell per block taken from advertisingGridView. The vertical grid takes the block column of the
 * current date and shows, for each row, that block's phonograms followed by a free-time cell and
 * an occupied-time cell. Selection changes in the media plan grid, the horizontal grid and the
 * vertical grid trigger redraws and cross-selection between them. Edits to the per-plan spot sets
 * in MediaplanSpots are only marked as changes until SaveChanges writes them through the data
 * accessor, and opening a plan releases its editor lock for the dialog and takes it back
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Reports;
using MediaPlanner.Utilities;

using SourceGrid.Cells.Views;
using SourceGrid.Cells.Controllers;

using SourceGrid.Selection;
using SourceGrid;
using Position = SourceGrid.Position;
using SourceGrid.Cells;
using Cell = SourceGrid.Cells.Cell;
using storm.controls.planningGrid;
using System.Runtime.InteropServices;
using Solrovan.Sys;
using ExternalStatusFilter = storm.controls.ExternalStatusFilter;

namespace MediaPlanner.Forms
{
    public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
    {
        #region
        /// <summary>
        /// Fills every data row of the horizontal grid and the matching row of the vertical grid
        /// for one date. horizColumnsCount sets how many block cells follow the fixed columns, and
        /// vertColumnsCount sets how many phonogram slots the vertical row gets.
        /// </summary>
        private void LoadGrid(DateTime currentDate, int horizColumnsCount, int vertColumnsCount)
        {
            // The block column whose phonograms go into the vertical grid is chosen by the given
            // date, so the vertical grid always reflects a single day.
            int BlocIndex = GetGridBlockIndexByDate(currentDate);
            // The static-spot value is taken once and subtracted from every block's duration
            // below.
            int DurationStatic = MediaPlanUtils.GetStaticBlockValue(AdvertisingNetwork.Id,
                                       new List<StaticBlock>(CurrentComponent.Settings.StaticSpotsInBlock.ToArray()));

            // The broadcast list is fetched once, before the loop, and looked up per row by id
            // instead of being queried for each row.
            var broadcasts = BroadcastUtils.GetBroadcasts();

            for (int i = 0; i < advertisingGridView.RowsCount; i++)
            {
                MediaPlanRow rowDefinition = advertisingGridView.Rows[i];
                // Grid rows are offset by the fixed header rows, so data row i sits at grid row
                // StaticHorizGridRows + i.
                int absoluteRowIndex = StaticHorizGridRows + i;

                // Rows flagged FailCell get the Assigned style on their start-time header, which
                // marks them apart from normal rows.
                HorizontalGrid[absoluteRowIndex, 0] =
                    CreateColumnHeader(String.Format("{0}", rowDefinition.From),
                                          rowDefinition.FailCell ? ColumnType.Assigned : ColumnType.Normal);

                HorizontalGrid[absoluteRowIndex, 1] =
                    CreateColumnHeader(rowDefinition.Type, ColumnType.Normal);
                // The default duration is the row's To minus From. TimeSpan.ToString gives
                // "hh:mm:ss", and Substring(3) drops the hours, so 90 seconds ("00:01:30") is
                // shown as "01:30".
                string Duration = (rowDefinition.To - rowDefinition.From).ToString().Substring(3);

                GridBlock gb = advertisingGridView.GetBlock(0, i);
                if (gb != null)
                {
                    // When the static-spots check is on, the block's RunTime is also taken off.
                    // The values are divided by 1000 and passed as seconds, so they are treated as
                    // milliseconds. For example, a Duration of 180000 with a RunTime of 60000 and
                    // a static value of 30000 leaves 90000, which becomes 90 s and is shown as
                    // "01:30".
                    int blockDuration = CurrentComponent.Settings.UseStaticSpotsInBlockCheck ?
                        gb.Duration - gb.RunTime : gb.Duration;
                    blockDuration -= DurationStatic;
                    TimeSpan timeSpan = new TimeSpan(0, 0, blockDuration / 1000);
                    Duration = timeSpan.ToString().Substring(3);
                }

                HorizontalGrid[absoluteRowIndex, 2] =
                    CreateColumnHeader(Duration, ColumnType.Normal);

                // Rows without a block in column 0 get an empty broadcast name instead of a
                // lookup.
                var broadcast = gb != null ? broadcasts.FirstOrDefault(x => x.Id == gb.BroadcastId) : null;

                HorizontalGrid[absoluteRowIndex, 3] =
                    CreateColumnHeader(broadcast != null ? broadcast.Name : "", ColumnType.Normal, true);

                for (int j = 0; j < horizColumnsCount; j++)
                {
                    int columnIndex = j;
                    // This is the same value as i, so block (j, i) fills grid cell
                    // (absoluteRowIndex, StaticHorizGridCols + j).
                    int rowIndex = absoluteRowIndex - StaticHorizGridRows;

                    Cell cell = CreateCell(advertisingGridView.GetBlock(columnIndex, rowIndex));
                    HorizontalGrid[absoluteRowIndex, j + StaticHorizGridCols] = cell;

                    HorizontalGrid.InvalidateCell(
                        new SourceGrid.Position(absoluteRowIndex, j + StaticHorizGridCols));
                }
                // The vertical row is built without invalidation (last argument false). Repainting
                // is left to UpdateCellHeight after all rows are filled.
                LoadVerticalGridRows(BlocIndex, absoluteRowIndex, 0, vertColumnsCount, false);
            }
            // Рассчитываем высоту ячеек в грдиде для фиксированного количества строк 
            UpdateCellHeight();
        }
        /// <summary>
        /// Обновляет сетку проигрывания на фиксированный интервал врменеи в зависимости от указанной даты
        /// </summary>
        /// <param name="date"></param>
        private void UpdateVerticalGridRow(DateTime date)
        {
            int BlocIndex = GetGridBlockIndexByDate(date);
            // The widest phonogram list among the day's blocks decides how many phonogram columns
            // the vertical grid needs, and RemidVerticalGrid resizes the grid to that count before
            // the rows are rebuilt.
            int MaxSpotsCountInColumn = advertisingGridView.GetMaxSpotsCountInColumn(BlocIndex);
            // Изменяем количество колонок в вертикальном грид
            RemidVerticalGrid(MaxSpotsCountInColumn);
            for (int i = 0; i < advertisingGridView.RowsCount; i++)
            {
                // Получаем индекс координаты вертикальной сетки
                int absoluteRowIndex = StaticVerticalGridRows + i;
                // Отображаем все записи выбранного дня в вертикальной таблице
                LoadVerticalGridRows(BlocIndex, absoluteRowIndex, 0, MaxSpotsCountInColumn, true);
            }
            // Перерисовываем сетку
            UpdateCellHeight();
        }
        /// <summary>
        /// Отображаем все записи выбранного дня в вертикальной таблице
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="beginColumn"></param>
        /// <param name="vertColumnsCount"></param>
        /// <param name="invalidate"></param>
        private void LoadVerticalGridRows(int columnIndex, int rowIndex,  int beginColumn, int vertColumnsCount, bool invalidate)
        {
            // Maps the grid row back to a block row by removing the fixed header rows, and reads
            // the block in the given block column. The block may be null, and the code below
            // handles that.
            GridBlock block = advertisingGridView.GetBlock(columnIndex, rowIndex - StaticVerticalGridRows);
            // Получаем информацию о занятости и свободном времени в блоке
            BlockDuration blockDuration = advertisingGridView.GetPhonogramsDuration(block);
            // Свободное врем
            int free = blockDuration.free;
            // Проверяем если свободное время отрицательное
            bool negativeDiff = free < 0;
            // Если свободное время отрицательное 
            if (negativeDiff)
            {
                // то ищем модуль
                free *= -1;
            }
            // Формируем врем
            string Header = String.Format("{0}", TimeSpan.FromSeconds(free).ToString().Substring(3));
            // Если свободное время в блоке было отрицательным
            if (negativeDiff)
            {
                // то формируем наше значение свободного времени со знаком минус
                Header = String.Format("-{0}", Header);
            }
            // Формируем занятоть времени в блоке
            string Footer = String.Format("{0}", TimeSpan.FromSeconds(blockDuration.occupation).ToString().Substring(3));

            // The columns run up to vertColumnsCount plus the extra columns. The last column holds
            // the occupied time, the one before it holds the free time, and all earlier columns
            // are phonogram slots.
            int endColumn = vertColumnsCount + StaticVerticalGridAdditionCols;
            for (int i = beginColumn; i < endColumn; i++)
            {
                // Если индекс не предпоследний и не последний. 
                if (i < endColumn - 2)
                {
                    // получаем кол-во фонограмм, привязанных к блоку
                    int phonogramsCount = block != null ? block.Phonograms.Count : 0;
                    // проверяем, если индекс колонки вертикальной таблицы меньше или равен кол-ву фонограмм,
                    // привязанных к блоку, то вставляем ячейку фонограммы в вертикальную таблицу
                    if (i <= phonogramsCount)
                    {
                        // выполняем проверку, если фонограммы не существует,
                        // то устанавливает значение null
                        var phonogram = phonogramsCount > i ? block.Phonograms[i] : null;
                        // Если фонограмма не относится к выбраннному статусу медиаплана, болкируем ее 
                        if ((phonogram != null) && (!advertisingGridView.ContainsStatusFilter(phonogram.Value.MediaPlan.Status)))
                            phonogram = null;
                        // В исходную вертикальную таблицу мы устанавливаем ячейки из измененной вертикальной таблицы
                        VerticalGrid[rowIndex, i] = CreateCell(phonogram, rowIndex, i);
                        // Every phonogram slot column gets the configured width, so the width
                        // setting is applied again on each rebuild.
                        VerticalGrid[rowIndex, i].Column.Width = CurrentComponent.Settings.AdvertisingVerticalGridCellWidth;
                    }
                    else
                    {
                        VerticalGrid[rowIndex, i] = CreateDisabledCell();
                        VerticalGrid[rowIndex, i].Column.Width = CurrentComponent.Settings.AdvertisingVerticalGridCellWidth;
                    }
                }
                else if (i < endColumn - 1)
                {
                    // Both time cells use the Assigned style when the block is over its free time,
                    // so an overfilled block is marked on both of them.
                    VerticalGrid[rowIndex, i] =
                        CreateColumnHeader(Header, negativeDiff ? ColumnType.Assigned : ColumnType.Normal);
                }
                else
                {
                    VerticalGrid[rowIndex, i] =
                        CreateColumnHeader(Footer, negativeDiff ? ColumnType.Assigned : ColumnType.Normal);
                }
                // Invalidation is per cell and only on request. Callers that redraw many rows pass
                // true, and the initial load passes false.
                if (invalidate)
                    VerticalGrid.InvalidateCell(new SourceGrid.Position(rowIndex, i));
            }
        }

        /// <summary>
        /// Перемещаем вертикальный скроллбар в ту позицию, в которой доступны размещенные, 
        /// фонограммы. Также устанавливается фокус на вертикальный скроллбар.
        /// </summary>
        private void SetGridSelection()
        {
            // скроллбар по первой размещенной фонограмме.
            VerticalGrid.VScrollBar.Update();
            // Перебираем индексы строк вертикального грида
            for (int i = 0; i < VerticalGrid.RowsCount; i++)
            {
                // Перебираем индексы колонок вертикального грида
                for (int j = 0; j < VerticalGrid.ColumnsCount - 1; j++)
                {
                    // Получаем ячейку с текущими индексами строк и колонок
                    string spotNumberText = (string)VerticalGrid[i, j].Value;
                    // Если номер размещенной фонограммы существует
                    if (!String.IsNullOrEmpty(spotNumberText))
                    {
                        // тогда устанавливаем фокус на вертикальный скроллбар позиции размещенной фонограммы
                        if (i >= VerticalGrid.VScrollBar.Minimum && i <= VerticalGrid.VScrollBar.Maximum)
                            VerticalGrid.VScrollBar.Value = i;
                        // The scan stops at the first non-empty cell even when its row is outside
                        // the scrollbar range; in that case the scrollbar stays where it was. The
                        // last column is never checked.
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Reacts to a change of the selected media plan by reloading its spots when needed and
        /// then redrawing both grids.
        /// </summary>
        private void OnMediaplanGridSelectionChanged(object sender, EventArgs e)
        {
            // While the form is being rebuilt, selection events are ignored.
            if (RebuildProcessData)
                return;
            // Spots are reloaded only when the "only selected plan" filter is on, or when nothing
            // has been bound yet. Otherwise the existing spot list is kept.
            if (OnlySelectedMediaplanSpots || SpotsGridBindingSource.DataSource == null)
            {
                // The schedule extraction button is enabled only for a selected plan of type
                // MultiLocal.
                var muln = GetSelectedMediaPlan();
                LoadMediaplanSpots(muln, OnlySelectedMediaplanSpots);
                // Вспомогательная кнопка использования расписания
                mediaPlanExtractScheduleBtn.Enabled = ((muln != null) && (muln.PlanType == MediaPlanType.MultiLocal));
            }

            // Both grids are redrawn fully because cell appearance depends on the selected plan,
            // and the visibility filters are then applied again on the new cells.
            RedrawAllHorizontalCells();
            RedrawVerticalGridRows();

            VisibleCellsByFilters();
        }

        /// <summary>
        /// Cross-selects the vertical cells of the clicked block first, and then shows conflict
        /// details for the active horizontal cell.
        /// </summary>
        private void OnHorizontalGridSelectionChanged(object sender, RangeRegionChangedEventArgs e)
        {
            UpdateWhenHorizontalGridCellClick();
            ICell currentCell = HorizontalGrid[HorizontalGrid.Selection.ActivePosition];
        
            if (currentCell == null) return;

            ShowConflictsInformation(currentCell); // SB-112
        }
        

        private void OnVerticalGridSelectionChanged(object sender, RangeRegionChangedEventArgs e)
        {
            // Any exception in this handler is caught and dropped, so a failure leaves the
            // selection as it is, with no message.
            try
            {
                ICell currentCell = VerticalGrid[VerticalGrid.Selection.ActivePosition];
                if (currentCell == null) return;

                // The active position is recorded in the multi-selection tracker before the other
                // steps, on each selection change that has a cell.
                verticalGridMultiSelection.TryAddSelectedPosition(VerticalGrid.Selection.ActivePosition);

                ShowConflictsInformation(currentCell);

                // Only phonogram cells carry a ReferenceSet<Phonogram>.ReferenceItem tag, and
                // cascading selection of the plan and the spot runs only for those cells and only
                // when the CascadeMediaplanSelection setting is on.
                if (currentCell.Tag is ReferenceSet<Phonogram>.ReferenceItem)
                {
                    var phReferenceItem = (ReferenceSet<Phonogram>.ReferenceItem)currentCell.Tag;
                    if (CurrentComponent.Settings.CascadeMediaplanSelection == true)
                    {
                        // выполняем проверку, если включен фильтр спотов выбранного медиаплана
                        // или медиаплана не существует, то выбираем по активному споту
                        if ((OnlySelectedMediaplanSpots && phReferenceItem != null) || GetSelectedMediaPlan() == null)
                            SelectMediaplanByActiveSpot();
                        // Выделяем выбранный спот
                        {
                            if (phReferenceItem != null)
                                SelectSpot(phReferenceItem);
                        }
                    }
                }
                // The menu state depends on the cell's tag and on whether the day of the selected
                // block is closed.
                var gridBlock = GetGridBlock(GetSelectedGridBlock(VerticalGrid));
                UpdateMenuItemsState(currentCell.Tag, this.advertisingGridView.IsDayClosed(gridBlock));
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Выбирает медиаплан в гриде по блоку и выбранной спот-сетке
        /// </summary>
        private void UpdateWhenHorizontalGridCellClick()
        {
            // Any exception, including a failed cast of the cell or its tag, ends the method
            // silently.
            try
            {
                // Получаем ячейку по заголовку и конкретизируем ее
                Cell currentCell = (Cell)HorizontalGrid[HorizontalGrid.Selection.ActivePosition];
                //проверяем ячейку
                if (currentCell == null)
                    return;
                // Получаем блок из свойства Tag выбранной ячейки
                GridBlock block = (GridBlock)currentCell.Tag;
                // Проверка свойства Tag на null для исключения системных ошибок
                if (block == null)
                    return;
                // Получаем выбранный медиаплан
                MediaPlan MediaPlanInRow = GetSelectedMediaPlan();
                // Проверка выбранного медиаплана на null
                if (MediaPlanInRow == null)
                    return;
                // Сбрасываем выделение в вертикальной таблице
                VerticalGrid.Selection.ResetSelection(true);
                // Продолжаем, только если дата выбранного блока равна текущей дате
                if (block.Date != CurrentDate.Date)
                    return;

                // currentCol counts every phonogram of the block, not just the matching ones. This
                // keeps the index equal to the phonogram's position, which is the column
                // LoadVerticalGridRows places it in.
                int currentCol = 0;
                foreach (Phonogram phonogram in block.Phonograms.Items)
                {
                    // The horizontal active row is used directly as the vertical grid row, and a
                    // phonogram is selected only while currentCol is below the horizontal column
                    // count minus one.
                    if (phonogram.MediaPlan.Id == MediaPlanInRow.Id)
                        if (HorizontalGrid.Columns.Count - 1 > currentCol)
                            VerticalGrid.Selection.SelectCell(new SourceGrid.Position(HorizontalGrid.Selection.ActivePosition.Row, currentCol), true);
                    currentCol++;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Rebuilds every vertical row for CurrentDate after resizing the grid to the day's widest
        /// block, then repaints the whole grid. updateColorComboBoxConflicts is passed on to
        /// UpdateCellHeight.
        /// </summary>
        private void RedrawVerticalGridRows(bool updateColorComboBoxConflicts = true)
        {
            int BlocIndex = GetGridBlockIndexByDate(CurrentDate);
            int MaxSpotsCountInColumn = advertisingGridView.GetMaxSpotsCountInColumn(BlocIndex);

            RemidVerticalGrid(MaxSpotsCountInColumn);

            for (int i = 0; i < advertisingGridView.RowsCount; i++)
            {
                int absoluteRowIndex = StaticVerticalGridRows + i;

                LoadVerticalGridRows(BlocIndex, absoluteRowIndex, 0, MaxSpotsCountInColumn, true);
            }
            // Рассчитываем высоту ячеек в грдиде для фиксированного количества строк 
            UpdateCellHeight(updateColorComboBoxConflicts);
            VerticalGrid.Invalidate();
        }

        /// <summary>
        /// Partial redraw after edits to the given rows. Each index is used as an absolute row in
        /// both the horizontal grid and the vertical grid.
        /// </summary>
        private void RedrawVerticalGridRows(List<int> rowsIndexList)
        {
            // The CurrentDate column of the horizontal grid is refreshed for the same rows. This
            // also resets the horizontal selection.
            RedrawHorizontalCells(GetHorizontalGridColumnIndexByDate(CurrentDate), rowsIndexList);

            int BlocIndex = GetGridBlockIndexByDate(CurrentDate);
            int MaxSpotsCountInColumn = advertisingGridView.GetMaxSpotsCountInColumn(BlocIndex);
            int vertColumnsCount = VerticalGrid.ColumnsCount - StaticVerticalGridAdditionCols;
            // The grid is resized only when the widest block changed. In that case, each row
            // rebuilds only its columns from MaxSpotsCountInColumn onward, which include the
            // free-time and occupied-time cells at the new end.
            if (MaxSpotsCountInColumn != vertColumnsCount)
            {
                RemidVerticalGrid(MaxSpotsCountInColumn);
                for (int i = 0; i < advertisingGridView.RowsCount; i++)
                {
                    int absoluteRowIndex = StaticVerticalGridRows + i;

                    LoadVerticalGridRows(BlocIndex, absoluteRowIndex, MaxSpotsCountInColumn, MaxSpotsCountInColumn, true);
                }
            }
            // The edited rows are then rebuilt across all columns.
            foreach (int index in rowsIndexList)
                LoadVerticalGridRows(BlocIndex, index, 0, MaxSpotsCountInColumn, true);
            // Рассчитываем высоту ячеек в грдиде для фиксированного количества строк 
            UpdateCellHeight();
        }
        private void RedrawHorizontalCells(int columnIndex, List<int> rowsIndexList)
        {
            foreach (int index in rowsIndexList)
                RedrawHorizontalCell(columnIndex, index);
            // The selection is reset after the redraw because the old cells behind it were
            // replaced.
            HorizontalGrid.Selection.ResetSelection(true);
        }
        private void RedrawHorizontalColumn(int columnIndex)
        {
            // The range skips the fixed header rows at the top and the BottomEmptyRow rows at the
            // bottom, so only block rows are rebuilt.
            for (int i = StaticHorizGridRows; i < HorizontalGrid.RowsCount - BottomEmptyRow; i++)
            {
                int rowIndex = i;
                RedrawHorizontalCell(columnIndex, rowIndex);
            }
                
        }
        /// <summary>
        /// Rebuilds every block cell of the horizontal grid from the current model, and then
        /// repaints the whole grid once.
        /// </summary>
        private void RedrawAllHorizontalCells()
        {
            for (int i = StaticHorizGridRows; i < HorizontalGrid.RowsCount - BottomEmptyRow; i++)
                for (int j = StaticHorizGridCols; j < HorizontalGrid.ColumnsCount; j++)
                {
                    int rowIndex = i;
                    int columnIndex = j;
                    RedrawHorizontalCell(columnIndex, rowIndex);
                }
            HorizontalGrid.Invalidate();
        }
        private void RedrawHorizontalCell(int columnIndex, int rowIndex)
        {
            // Converts grid coordinates to model coordinates. The cell at (StaticHorizGridRows +
            // 2, StaticHorizGridCols + 5) reads GetBlock(5, 2).
            int BlocIndex = columnIndex - StaticHorizGridCols;
            int DayIndex = rowIndex - StaticHorizGridRows;

            HorizontalGrid[rowIndex, columnIndex] =
                CreateCell(advertisingGridView.GetBlock(BlocIndex, DayIndex));

            HorizontalGrid.InvalidateCell(
                        new SourceGrid.Position(rowIndex, columnIndex));
        }

        #endregion
        /// <summary>
        /// Opens the plan's editor dialog and restores the vertical grid's selection and scroll
        /// position afterwards. The editor lock keyed by name and id is released only for the time
        /// the dialog is open.
        /// </summary>
        private void OpenMediaplan(MediaPlan mp)
        {
            // The selection and scroll position are saved before anything else, because the redraw
            // after the dialog replaces the cells.
            RangeRegion savedRegion = VerticalGrid.Selection.GetSelectionRegion();
            int oldVScrollBarValue = VerticalGrid.VScrollBar.Value;
            bool isUnlockOpr = false;
            string uId = string.Format("{0}_{1}", mp.Name, mp.Id);
            try
            {
                using (HourGlassCursor Cursor = new HourGlassCursor())
                {
                    MediaPlan selectedMp = GetSelectedMediaPlan();
                    // The plan is selected in the grid first, so what is shown matches the plan
                    // being edited.
                    if (selectedMp == null || selectedMp != mp)
                        SelectMediaplan(mp);
                    mp.ReloadPhonograms();
                    // If the lock cannot be released, an error is shown and the method returns.
                    // Because isUnlockOpr is still false, the finally block does not take the lock
                    // back, and the restoring steps after the try are skipped.
                    isUnlockOpr = MultiLockEditorObject.Unlock(uId);
                    if (!isUnlockOpr)
                    {
                        MessageBox.Show(Resources.Str_AdvertisingMpUnlockErr, Resources.Str_Error,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    MediaPlanForm form = new MediaPlanForm(CurrentComponent, mp, false);
                    form.ShowDialog();
                    // The dialog's edits are merged into the form's data after it closes, while
                    // the hourglass cursor is still on.
                    MergeChanges(mp);
                }
            }
            finally
            {
                // The lock is taken back whenever it was released, even if the dialog or the merge
                // throws.
                if (isUnlockOpr)
                    MultiLockEditorObject.AddToLock(uId);
            }
            SetVisibleStateForAllCells(true);
            if (savedRegion.Any())
            {
                var region = savedRegion.First().Start;
                // A saved selection that starts at row 0 and column 0 is not restored.
                if (region.Row != 0 || region.Column != 0)
                    VerticalGrid.Selection.MoveActiveCell(region.Row, savedRegion.First().Start.Column);
            }
            VisibleCellsByFilters();
            // The scroll value is set last, after the filters have changed the visible cells.
            VerticalGrid.VScrollBar.Value = oldVScrollBarValue;
        }


        /// <summary>
        /// Изменяем медиаплан
        /// </summary>
        private void changeMediaplanToolStripButton_Click(object sender, EventArgs e)
        {
            // Получаем выбранный медиаплан
            MediaPlan mp = GetSelectedMediaPlan();
            // Without a selected plan the button does nothing.
            if (mp == null)
                return;

            OpenMediaplan(mp);

        }

        private void OnMediaplanGridDoubleClick(object sender, EventArgs e)
        {
            // Получаем выбранный медиаплан
            MediaPlan mp = GetSelectedMediaPlan();
            if (mp == null)
                return;

            OpenMediaplan(mp);
        }
        /// <summary>
        /// Отчет по медиаплану
        /// </summary>
        private void mediaPlanReportToolStripBtn_Click(object sender, EventArgs e)
        {
            // Builds the report parameters from the selected plan and opens the report view with
            // an empty report name.
            MediaPlan selectedMediaPlan = GetSelectedMediaPlan();
            if (selectedMediaPlan == null)
                return;

            MediaPlanReportForm mediaPlanParams = new MediaPlanReportForm(CurrentComponent, selectedMediaPlan, ReportTypes.MediaPlan);
            ReportSettings settings = new ReportSettings
            {
                Component = CurrentComponent,
                ReportType = ReportTypes.MediaPlan,
                ReportParams = mediaPlanParams,
                ReportName = String.Empty,
                ShowReportView = true
            };

            ReportHelper.GenerateReport(settings);
        }

        private void mediaPlanAirCertificateReportBtn_Click(object sender, EventArgs e)
        {
            MediaPlan selectedMediaPlan = GetSelectedMediaPlan();
            if (selectedMediaPlan == null)
                return;

            MediaPlanReportForm mediaPlanParams = new MediaPlanReportForm(CurrentComponent, selectedMediaPlan, ReportTypes.AirCertificate);
            // The air certificate report also sets version 1 on its parameter form before it is
            // generated.
            mediaPlanParams.SetVersion(1); //SB-182

            ReportSettings settings = new ReportSettings
            {
                Component = CurrentComponent,
                ReportType = ReportTypes.AirCertificate,
                ReportParams = mediaPlanParams,
                ReportName = String.Empty,
                ShowReportView = true
            };

            ReportHelper.GenerateReport(settings);
        }
        /// <summary>
        /// Вызываем форму редактирования схемы и дня трансляции расписания рекламы
        /// </summary>
        private void ChangeScheduleBtn_Click(object sender, EventArgs e)
        {
            AdvertisingScheduleChangeForm changeForm =
                   new AdvertisingScheduleChangeForm(CurrentComponent, AdvertisingNetwork, AdvertisingSchedule, CurrentDate);

            // Pending changes are saved only after the user confirms the dialog. If the save
            // fails, the new selection is dropped.
            if (DialogResult.OK != changeForm.ShowDialog())
                return;

            if (!DoSaveChanges(CommitedOperations.FourthOperation))
                return;

            // When the network, schedule and date are all unchanged, the method returns after
            // saving and skips the rebuild.
            if ((changeForm.Network == AdvertisingNetwork) &&
                (changeForm.Schedule == AdvertisingSchedule) &&
                (changeForm.DateTime == CurrentDate))
                return; // No realy changes

            AdvertisingNetwork = changeForm.Network;
            AdvertisingSchedule = changeForm.Schedule;
            // Begin and end date collapse to the chosen day, which is assigned to the currentDate
            // field rather than through the CurrentDate property. The rebuild is then called
            // explicitly.
            currentDate = AdvertisingDateBegin = AdvertisingDateEnd = changeForm.DateTime;

            SetVisibleStateForAllCells(true);

            RebuildFormAndUpdateData(currentDate);

            // Listeners are told about the new date only after the form has been rebuilt.
            if (DateTimeChanged != null)
                DateTimeChanged(currentDate);
        }

        private void prevDateBtn_Click(object sender, EventArgs e)
        {
            // Only the CurrentDate property is changed here; this handler makes no redraw call of
            // its own.
            CurrentDate -= TimeSpan.FromDays(1);
        }

        private void nextDateBtn_Click(object sender, EventArgs e)
        {
            CurrentDate += TimeSpan.FromDays(1);
        }

        private void ApplyBtn_Click(object sender, EventArgs e)
        {

            // Saves without closing the form. The result is not checked here.
            DoSaveChanges(CommitedOperations.SecondOperation);
        }

        private void SaveAndExitBtn_Click(object sender, EventArgs e)
        {
            SaveChanges();
            // A failed save leaves the change indicator on, and the form open with the changes.
            if (!ContainsChanges)
                DialogResult = DialogResult.OK;
        }

        private void CloseDayBtn_Click(object sender, EventArgs e)
        {
            // The closed-day list is reloaded after the dialog closes whatever its result, then
            // the horizontal cells are redrawn so closed days show, and the button title is
            // refreshed.
            CloseDayForm form = new CloseDayForm(CurrentComponent, CurrentDate);
            form.ShowDialog();

            advertisingGridView.ClosedDays = CurrentComponent.DataAccessor.GetClosedDays(AdvertisingNetwork.Id);
            RedrawAllHorizontalCells();
            UpdateClosedDayButtonTitle();
        }


        private void SettingsButton_Click(object sender, EventArgs e)
        {
            // The menu opens at the button's top-right corner, converted from form coordinates to
            // screen coordinates.
            var location = new Point(SettingsButton.Right, SettingsButton.Top);
            MainFormMenu.Show(this.PointToScreen(location));
        }

        /// <summary>
        /// Writes every plan's spot changes and the grid model, then logs the save. The change
        /// indicator is cleared only when all of this succeeds.
        /// </summary>
        private void SaveChanges()
        {
            try
            {
                foreach (var item in MediaplanSpots)
                {
                    // Removed phonograms are deleted and then taken out of version 1, before the
                    // remaining items are updated.
                    foreach (Phonogram phonogram in item.Value.ReferenceSet.RemovedValues)
                    {
                        CurrentComponent.DataAccessor.DeletePhonogram(phonogram);
                        CurrentComponent.DataAccessor.RemoveAllSpotFromVersion(phonogram, 1);
                    }
                    foreach (Phonogram phonogram in item.Value.ReferenceSet.Items)
                    {
                        // The plan number is kept across UpdatePhonogram, so whatever the update
                        // does to it, the in-memory value stays the same.
                        short planNumber = phonogram.PlanNumber;
                        CurrentComponent.DataAccessor.UpdatePhonogram(phonogram);
                        phonogram.PlanNumber = planNumber;
                        phonogram.MediaPlan.ReloadPhonograms();
                    }
                    // Removed items are cleared per plan right after they are written, so after a
                    // failure the plans already processed will not be deleted again.
                    item.Value.ReferenceSet.ClearRemovedItems();
                }
                advertisingGridView.SaveChanges();
                StringBuilder logBuilder = new StringBuilder();
                logBuilder.Append("@ Save advertising schedule ");
                logBuilder.AppendFormat("@ Network={0}({1}), ", AdvertisingNetwork.Id, AdvertisingNetwork.Name);
                logBuilder.AppendFormat("Schedule={0}({1}), ", AdvertisingSchedule.Id, AdvertisingSchedule.Name);
                logBuilder.AppendFormat("Date={0}", currentDate.ToShortDateString());
                CurrentComponent.WriteLog(logBuilder.ToString(), Actions.SaveAdvertising);
            }
            catch (Exception Ex)
            {
                // On failure, the error is sent with the error log level and the method returns
                // before IndicateChanges(false), which leaves the form marked as changed.
                CurrentComponent.SendMessage((int)EVT_LOG_TYPE.DL_ERROR, Ex.Message);
                return;
            }
            IndicateChanges(false);
        }

        /// <summary>
        /// Discards unsaved spot edits by dropping the whole MediaplanSpots entry of each plan that
        /// has a new phonogram (Id 0) or removed items. Plans without such edits are kept.
        /// </summary>
        private void ResetChanges()
        {
            List<int> removeKeys = new List<int>();
            foreach (var item in MediaplanSpots)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    Phonogram ph = item.Value[i];
                    // A plan with several new phonograms adds its key once for each of them.
                    if (ph != null && ph.Id == 0)
                        removeKeys.Add(item.Key);
                }
                if (item.Value.ReferenceSet.RemovedItemsCount > 0) 
                    if(!removeKeys.Contains(item.Key))
                        removeKeys.Add(item.Key);
            }
            // Keys are removed after the loop because the collection cannot be changed while it is
            // being enumerated.
            foreach (int key in removeKeys)
            {
                MediaplanSpots.Remove(key);
            }

            IndicateChanges(false);
        }

        /// <summary>
        /// Keeps the media plan grid's filter and the schedule view's status filter in step for one
        /// status.
        /// </summary>
        private void UpdateMediaPlansGridFilter(MediaPlanStatus status, bool enable)
        {
            if (enable)
                MediaplanGridFilter.AddExternalFilter("statusId", (int)status);
            else
                MediaplanGridFilter.RemoveExternalFilter("statusId", (int)status);
            if (advertisingGridView!= null)
               advertisingGridView.UpdateStatusFilter(status, enable);
        }

        private void OnMediaplansFilterChanged(object sender, EventArgs e)
        {
            UpdateMediaPlansGridFilter(MediaPlanStatus.Reserved, armourMpBtnFilter.Checked);
            UpdateMediaPlansGridFilter(MediaPlanStatus.Approved, approveMpBtnFilter.Checked);
            UpdateMediaPlansGridFilter(MediaPlanStatus.ToAir, airMpBtnFilter.Checked);
            UpdateMediaPlansGridFilter(MediaPlanStatus.Blocked, blockedMpBtnFilter.Checked);

            bool anyfilters = armourMpBtnFilter.Checked || approveMpBtnFilter.Checked ||
                airMpBtnFilter.Checked || blockedMpBtnFilter.Checked;

            // The None status is shown only when no status button is checked. With all four
            // buttons unchecked, only None is added, and checking any button removes it.
            UpdateMediaPlansGridFilter(MediaPlanStatus.None, !anyfilters);

            // The combined filter is pushed to the grid under the "ext_filter" key after all five
            // statuses have been updated.
            AdvertisingMediaplansGrid.UpdateExternalFilters("ext_filter", MediaplanGridFilter);
        }

        private void OnHorizonlaGridFilterChanged(object sender, EventArgs e)
        {
        }


        private void OnEmptyBlockViewChanged(object sender, EventArgs e)
        {
        }

        private void OnShowConflictsChanged(object sender, EventArgs e)
        {
        }

        private void clearFiltersBtn_Click(object sender, EventArgs e)
        {
            // Clears the column filter of each name in MediaplanColumns. Each such column is cast
            // to DataGridViewTextBoxColumnEx.
            foreach (string gField in MediaplanColumns)
            {
                var RepertoireItemsColumn = (storm.controls.DataGridViewTextBoxColumnEx)AdvertisingMediaplansGrid.Columns[gField];
                RepertoireItemsColumn.ClearFilter();
            }
        }

        private void AddPhonogram(int mpId, Phonogram phonogram)
        {
            // The plan's entry is indexed directly, so callers must make sure it exists.
            // AddTrailer checks this with ContainsKey before adding.
            MediaplanSpots[mpId].Add(phonogram);
            IndicateChanges(true);
        }
        /// <summary>
        /// Заставка
        /// </summary>
        private void AddTrailer(SpotShowType type)
        {
            // maxNumber stays 0, so the first new plan number is never below 1.
            Int16 maxNumber = 0;
            Int16 currentMaxRowNumber = 0;
            MediaPlan mediaPlan = GetSelectedMediaPlan();

            if (mediaPlan == null)
                return;

            if (!MediaplanSpots.ContainsKey(mediaPlan.Id))
            {
                MessageBox.Show(Resources.Str_SpotAdditionError, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            mediaPlan.ReloadPhonograms();
            // The next plan number is one above the highest among the plan's current spots. With
            // existing numbers 3 and 7, new spots start at 8; with no spots they start at 1.
            foreach (Phonogram phon in MediaplanSpots[mediaPlan.Id])
                if (phon.PlanNumber > currentMaxRowNumber)
                    currentMaxRowNumber = phon.PlanNumber;

            Int16 rowNumber = (Int16)(Math.Max(maxNumber, currentMaxRowNumber) + 1);


            // A template of 0 adds one phonogram for each external phonogram returned by the data
            // accessor. Any other template builds a single phonogram from the template and show
            // type.
            if (type.Template == 0)
            {
                List<ExternalPhonogram> list = CurrentComponent.DataAccessor.GetExternalPhonograms(this);
                foreach (IPhonogramItem item in list)
                {
                    // Each external item is wrapped as the only inner item of a new phonogram, and
                    // the new phonograms take consecutive numbers 8, 9 and so on.
                    Phonogram iPhonogram = new Phonogram(CurrentComponent);
                    var referenceItem = new ReferenceSet <IPhonogramItem>.ReferenceItem(item,
                        null, null, iPhonogram.InnerPhonograms.GetNewNumber());
                    iPhonogram.InnerPhonograms.Add(referenceItem);
                    iPhonogram.PlanNumber = rowNumber++;
                    iPhonogram.MediaPlan = mediaPlan;
                    iPhonogram.CovenanteeID = mediaPlan.Covenantee.Id;
                    iPhonogram.Type = type;
                    // Attributes are written through the data accessor at once, while adding the
                    // spot to the plan only marks the form as changed.
                    CurrentComponent.DataAccessor.UpdatePhonogramAtrributes(iPhonogram);
                    AddPhonogram(mediaPlan.Id, iPhonogram);
                }
            }
            else
            {
                // Добавляем заставку в список отмеченных спотов медиаплана
                Phonogram phonogram = PhonogramInput.Get(CurrentComponent, type.Template, type.ShowType);
                // A null result means nothing is added and the change indicator stays as it was.
                if (phonogram != null)
                {
                    phonogram.MediaPlan = mediaPlan;
                    phonogram.CovenanteeID = mediaPlan.Covenantee.Id;
                    phonogram.PlanNumber = rowNumber;
                    CurrentComponent.DataAccessor.UpdatePhonogramAtrributes(phonogram);
                    AddPhonogram(mediaPlan.Id, phonogram);
                }
            }
        }
    }
}
