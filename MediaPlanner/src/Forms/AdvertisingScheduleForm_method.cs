/*
 * Carries out user commands on the advertising schedule grids: context-menu actions on a single
 * spot, copying and pasting spots between blocks, keyboard shortcuts, tooltips and conflict lists
 * for the cell under the cursor, toolbar button states, settings dialogs and filter visibility.
 * Most commands resolve a (column, row) pair with GetSelectedGridBlock, turn it into a GridBlock
 * with GetGridBlock, and pass the change to advertisingGridView. They then redraw the
 * vertical-grid row and the horizontal cell at that same position. The vertical grid reuses the
 * horizontal row index, taking only the column from CurrentDate. Conflict details go into
 * ConflictsList, either as per-conflict items or as one summary item tagged "CmnConflicts".
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.ObjectModel.GridCells;
using MediaPlanner.Properties;
using MediaPlanner.Utilities;
using SourceGrid;
using Position = SourceGrid.Position;
using SourceGrid.Cells;
using Wintellect.PowerCollections;
using CellLocation = storm.controls.planningGrid.CellLocation;

namespace MediaPlanner.Forms
{
    public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
    {
        /// <summary>
        /// Runs one spot command from a context-menu item on the block under the horizontal grid's
        /// active cell. After any case that does not return early, the block's vertical-grid row
        /// and horizontal cell are redrawn, even after plain playback.
        /// </summary>
        private void SpotItem_Click(object sender, EventArgs e)
        {
            // With no active cell both indices are -1, so GetGridBlock is expected to yield null
            // and the handler stops before touching the menu item.
            var blockPos = GetSelectedGridBlock(HorizontalGrid);
            GridBlock block = GetGridBlock(blockPos);
            if (block == null)
            {
                return;
            }

            var ctxMenuItem = (ToolStripMenuItem)sender;
            if (ctxMenuItem == null)
                return;

            // The menu item's Tag must hold this pair: First selects the command below and Second
            // is the spot reference the command acts on.
            var spotInfo = (Pair<ShortCutType, ReferenceSet<Phonogram>.ReferenceItem>)ctxMenuItem.Tag;
            switch (spotInfo.First)
            {
                case ShortCutType.AdvertisingPlayFromMenuTrailers:
                    PlayPhonogram(spotInfo.Second.Value);
                    break;

                case ShortCutType.AdvertisingRemoveFromMenu:
                    // Removal is refused for a spot whose media plan is locked, and the return
                    // also skips the redraw at the end.
                    if (IsObjectLocked(spotInfo.Second.Value.MediaPlan.Id))
                        return;
                    advertisingGridView.RemoveSpot(block, spotInfo.Second);
                    break;

                // The released flag has three states: true and false set it, and null in the case
                // below clears it.
                case ShortCutType.AdvertisingSetReleasedFromMenu:
                    advertisingGridView.SetPhonogramReleased(block, spotInfo.Second, true);
                    break;

                case ShortCutType.AdvertisingSetNotReleasedFromMenu:
                    advertisingGridView.SetPhonogramReleased(block, spotInfo.Second, false);
                    break;

                case ShortCutType.AdvertisingClearReleasedFlagFromMenu:
                    advertisingGridView.SetPhonogramReleased(block, spotInfo.Second, null);
                    break;

                // True marks the spot as bonus, and the next case passes false to return it to a
                // default spot.
                case ShortCutType.AdvertisingSetAsBonus:
                    advertisingGridView.SetSpotBonusState(block, spotInfo.Second, true);
                    break;

                case ShortCutType.AdvertisingSetAsDefault:
                    advertisingGridView.SetSpotBonusState(block, spotInfo.Second, false);
                    break;

                // The six placement cases differ only in the TrailerPlacementMethod value handed
                // to SetSpotPlacement.
                case ShortCutType.AdvertisingSetTrailerPlacementClockBound:
                    advertisingGridView.SetSpotPlacement(block, spotInfo.Second, TrailerPlacementMethod.ClockBound);
                    break;

                case ShortCutType.AdvertisingSetTrailerPlacementUnbound:
                    advertisingGridView.SetSpotPlacement(block, spotInfo.Second, TrailerPlacementMethod.Unbound);
                    break;

                case ShortCutType.AdvertisingSetTrailerPlacementFirst:
                    advertisingGridView.SetSpotPlacement(block, spotInfo.Second, TrailerPlacementMethod.FirstInBlock);
                    break;

                case ShortCutType.AdvertisingSetTrailerPlacementSecond:
                    advertisingGridView.SetSpotPlacement(block, spotInfo.Second, TrailerPlacementMethod.SecondInBlock);
                    break;

                case ShortCutType.AdvertisingSetTrailerPlacementThird:
                    advertisingGridView.SetSpotPlacement(block, spotInfo.Second, TrailerPlacementMethod.ThirdInBlock);
                    break;

                case ShortCutType.AdvertisingSetTrailerPlacementLast:
                    advertisingGridView.SetSpotPlacement(block, spotInfo.Second, TrailerPlacementMethod.LastInBlock);
                    break;
            }

            // blockPos.Second is the row shared by both grids and blockPos.First is the horizontal
            // column, so these two calls repaint exactly the block that changed.
            RedrawVerticalGridRows(new List<int> { blockPos.Second });
            RedrawHorizontalCell(blockPos.First, blockPos.Second);
        }

        /// <summary>
        /// Возвращает выбранный блок для указанной таблицы
        /// </summary>
        /// <remarks>
        /// Если таблица не реагирует на команды оператора возвращает значения -1,-1
        /// </remarks>
        /// <param name="grid"></param>
        /// <returns>Индекс выбранного столбца и индекс выбранной строки</returns>
        private Pair<int, int> GetSelectedGridBlock(Grid grid)
        {
            // -1/-1 is returned when the grid passed in is neither grid or has no active cell.
            int selectedGridColumnIndex = -1;
            int selectedGridRowIndex = -1;
            if (HorizontalGrid == grid &&
                HorizontalGrid.Selection.ActivePosition != Position.Empty)
            {
                selectedGridColumnIndex = HorizontalGrid.Selection.ActivePosition.Column;
                selectedGridRowIndex = HorizontalGrid.Selection.ActivePosition.Row;
            }

            // A vertical-grid column is not a day column, so the horizontal column is looked up
            // from CurrentDate, while the row index is taken as is.
            if (VerticalGrid == grid &&
                VerticalGrid.Selection.ActivePosition != Position.Empty)
            {
                selectedGridColumnIndex = GetHorizontalGridColumnIndexByDate(CurrentDate);
                selectedGridRowIndex = VerticalGrid.Selection.ActivePosition.Row;
            }

            return new Pair<int, int>(selectedGridColumnIndex, selectedGridRowIndex);
        }

        /// <summary>
        /// Copies the selected horizontal-grid cells into GridBlocksBuffer, tied to the active
        /// block and the selected media plan. It does nothing without an active cell, a selected
        /// plan or a resolvable block.
        /// </summary>
        private void SpotsCopy()
        {
            if (HorizontalGrid.Selection.ActivePosition == Position.Empty)
            {
                return;
            }

            // Если показываем мультилокальный медиаплан - запретить бездумно перезаписывать план другими данными
            MediaPlan mediaPlan = GetSelectedMediaPlan();
            if (mediaPlan == null)
            {
                return;
            }

            var blockPos = GetSelectedGridBlock(HorizontalGrid);
            GridBlock block = GetGridBlock(blockPos);
            if (block == null)
            {
                return;
            }

            // Multi-local plans are never copied from, matching the guard in SpotsPaste.
            if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
            {
                return;
            }

            // The selection may span many cells, while block, taken from the active cell, is
            // passed alongside them as the reference block.
            RangeRegion selectedCells = HorizontalGrid.Selection.GetSelectionRegion();

            // получаем выделенные ячейки: положение в таблице без учета статических строк и колонок
            PositionCollection sourceCells = selectedCells.GetCellsPositions();
            List<CellLocationTwice> selectedCellsList = new List<CellLocationTwice>();
            foreach (var position in sourceCells)
            {
                // Static header rows and columns are subtracted so locations are data-relative.
                // For example, with one static row and one static column, grid cell (row 3, column
                // 5) becomes (2, 4).
                var cell = new CellLocation(position.Row - StaticHorizGridRows, position.Column - StaticHorizGridCols);
                selectedCellsList.Add(new CellLocationTwice(cell, cell));
            }
            // Sorts column by column and, inside a column, by row, so (r2,c0), (r0,c1), (r1,c1)
            // stay in that order and (r1,c1) never comes before (r0,c1).
            selectedCellsList.Sort(delegate(CellLocationTwice cell1, CellLocationTwice cell2)
            {
                if (cell1.mappingLocation.Column != cell2.mappingLocation.Column)
                {
                    return cell1.mappingLocation.Column.CompareTo(cell2.mappingLocation.Column);
                }
                else
                    return cell1.mappingLocation.Row.CompareTo(cell2.mappingLocation.Row);
            }
            );

            GridBlocksBuffer.CopyCells(block, mediaPlan, selectedCellsList, 1);
        }

        /// <summary>
        /// Pastes the buffer into the active horizontal block. The guards run in order: active
        /// cell, selected plan, not multi-local, plan not locked, block found, day not closed. Each
        /// failed guard returns with nothing pasted.
        /// </summary>
        private void SpotsPaste(GridBlocksXmlFormat.AppendType appendType)
        {
            if (HorizontalGrid.Selection.ActivePosition == Position.Empty)
            {
                return;
            }

            // Если показываем мультилокальный медиаплан - запретить бездумно перезаписывать план другими данными
            MediaPlan mediaPlan = GetSelectedMediaPlan();
            if (mediaPlan == null)
            {
                return;
            }

            if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
            {
                return;
            }

            // A locked plan is skipped silently, while the two block checks below explain
            // themselves in a message box.
            if (IsObjectLocked(mediaPlan.Id))
                return;

            var blockPos = GetSelectedGridBlock(HorizontalGrid);
            GridBlock block = GetGridBlock(blockPos);
            // Unlike SpotsCopy, the block is not null-checked here; IsBlockFail decides whether
            // the target block can be used.
            if (advertisingGridView.IsBlockFail(block))
            {
                MessageBox.Show(Resources.Str_BlockNotFound, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (advertisingGridView.IsDayClosed(block))
            {
                MessageBox.Show(Resources.Str_CanNotAddSpotToClosedDay, Resources.Str_Warning, 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The target CellLocation is built row first, as in SpotsCopy, so Second (row) and
            // First (column) swap places here. The plan's full spot list is passed so pasted spots
            // can be matched against it.
            GridBlocksBuffer.PasteCells(advertisingGridView, mediaPlan, MediaplanSpots[mediaPlan.Id].ToList(),
                new CellLocation(blockPos.Second - StaticHorizGridRows, blockPos.First - StaticHorizGridCols),
                appendType);

            RedrawVerticalGridRows(new List<int> { blockPos.Second });
            RedrawHorizontalCell(blockPos.First, blockPos.Second);
        }

        /// <summary>
        /// Reloads the form from the database while keeping unsaved work on one media plan. It
        /// restores the selected plan row, re-adds spots that were never stored, and merges the
        /// modified blocks back into the grid view.
        /// </summary>
        private void MergeChanges(MediaPlan mediaPlan)
        {
            int indexOfRowForReselect = -1;
            if (AdvertisingMediaplansGrid.SelectedRows.Count > 0)
            {
                indexOfRowForReselect = AdvertisingMediaplansGrid.SelectedRows[0].Index;
            }

            // The snapshot must be taken before the cache entry is removed and the form is
            // rebuilt; after that these spots are no longer reachable from MediaplanSpots.
            List<Phonogram> mediaPlanSpots = MediaplanSpots[mediaPlan.Id].ToList(); // запоминаем спотовки до сброса
            // Id 0 marks a spot that has not been stored yet; such spots are missing from the
            // reloaded data and are added back below.
            List<Phonogram> newSpots = mediaPlanSpots.FindAll(delegate(Phonogram spot) { return spot.Id == 0; });

            // Modified blocks are captured before the reload so MergeChangedBlocks can reapply
            // them to the fresh data.
            Set<GridBlock> modifiedBlocks = advertisingGridView.GetModifiedBlocks();
            // сбрасываем данные для медиаплана
            MediaplanSpots.Remove(mediaPlan.Id);

            // загружаем свежие данные из БД
            RebuildFormAndUpdateData(currentDate);
            // The row index is reselected by position, so it relies on the rebuilt grid listing
            // plans in the same order.
            if (indexOfRowForReselect != -1)
            {
                AdvertisingMediaplansGrid.SelectRow(indexOfRowForReselect);
            }

            // добавляем сделанную работу в форму          
            short spotNumber = MediaplanSpots.ContainsKey(mediaPlan.Id) ? (short)MediaplanSpots[mediaPlan.Id].Count : (short)0;
            // Numbering continues after the reloaded spots. For example, 5 reloaded spots and 2
            // new ones give PlanNumber 6 and 7; a plan missing from the reload starts at 1.
            foreach (Phonogram newSpot in newSpots)
            {
                newSpot.PlanNumber = ++spotNumber;
                AddPhonogram(mediaPlan.Id, newSpot);
            }

            // The list now holds the reloaded spots plus the re-added new ones, or is empty when
            // the plan has no entry.
            List<Phonogram> spots = MediaplanSpots.ContainsKey(mediaPlan.Id) ? MediaplanSpots[mediaPlan.Id].ToList() : new List<Phonogram>();
            advertisingGridView.MergeChangedBlocks(mediaPlan, spots, modifiedBlocks);
            RedrawAllHorizontalCells();
            RedrawVerticalGridRows(true);
        }

        /// <summary>
        /// Stops the auto-hide timer, restores its 5000 ms interval, and clears the tag so the next
        /// ShowTooltipInformation call treats any spot as new before hiding the tooltip.
        /// </summary>
        private void ResetTooltipTimer()
        {
            TooltipTimer.Stop();
            TooltipTimer.Interval = 5000;
            VerticalGrid.ToolTip.Tag = null;
            VerticalGrid.ToolTip.Hide(VerticalGrid);
        }

        /// <summary>
        /// Shows spot details for a cell whose Tag is a spot reference; any other cell resets and
        /// hides the tooltip.
        /// </summary>
        private void ShowTooltipInformation(ICell cellUnderCursor, Point location)
        {
            // Выводим тултип с информацией о спотовке
            Cell cell = (Cell)cellUnderCursor;
            if (cell == null)
            {
                ResetTooltipTimer();
                return;
            }

            if (cell.Tag == null)
            {
                ResetTooltipTimer();
                return;
            }

            if (!(cell.Tag is ReferenceSet<Phonogram>.ReferenceItem))
            {
                ResetTooltipTimer();
                return;
            }

            ReferenceSet<Phonogram>.ReferenceItem spotProps = (ReferenceSet<Phonogram>.ReferenceItem)cell.Tag;
            // The manager name falls back to "<unknown>" when the spot, the responsible manager or
            // the manager's full name is missing.
            var managerName = "<unknown>";
            if (spotProps.Value != null && spotProps.Value.MediaPlan.Covenantee.ResponsibleManager != null &&
                !string.IsNullOrEmpty(spotProps.Value.MediaPlan.Covenantee.ResponsibleManager.FullName))
            {
                managerName = spotProps.Value.MediaPlan.Covenantee.ResponsibleManager.FullName;
            }
            // Eleven arguments fill five "label: value" lines; {3}{4} puts the seconds identifier
            // right after the duration, which is 0 when the spot value is null.
            string msgToolTip = string.Format("{0}: {1}\n{2}: {3}{4}\n{5}: {6}\n{7}: {8}\n{9}: {10}",
                Resources.Str_Name, spotProps.Value == null || string.IsNullOrEmpty(spotProps.Value.Text) ? "<unknown>" : spotProps.Value.Text,
                Resources.Str_Duration, spotProps.Value != null ? spotProps.Value.Duration : 0,
                Resources.Str_SecondsIdentifier,
                Resources.Str_MediaPlan, spotProps.Value != null ? spotProps.Value.MediaPlan.Name : "<unknown>",
                Resources.Str_Contractor, spotProps.Value != null ? spotProps.Value.MediaPlan.Covenantee.Name : "<unknown>",
                Resources.Str_Manager, managerName
                );

            // The tooltip is rebuilt only for a different spot or after the timer stopped, so
            // mouse moves inside the same cell do not restart it; the timer tick later hides it
            // through ResetTooltipTimer.
            if (VerticalGrid.ToolTip.Tag != spotProps || !TooltipTimer.Enabled)
            {
                ResetTooltipTimer();
                TooltipTimer.Start();
                VerticalGrid.ToolTip.Tag = spotProps;
                // The tooltip is offset 20 pixels right and down from the cursor location.
                VerticalGrid.ToolTip.Show(msgToolTip, VerticalGrid, location.X + 20, location.Y + 20, 1500);
            }
        }

        private void OnTooltipTimerTick(object sender, EventArgs e)
        {
            ResetTooltipTimer();
        }

        /// <summary>
        /// Fills ConflictsList for the hovered cell. A vertical cell holding a spot shows that
        /// spot's conflicts plus the block's common ones. A horizontal cell with conflicts shows
        /// its conflicts without duplicates. Anything else shows a single summary count for the
        /// day.
        /// </summary>
        private void ShowConflictsInformation(ICell cellUnderCursor)
        {
            if (cellUnderCursor != null && cellUnderCursor is VerticalGridCell)
            {
                GridBlockConflicts conflicts = ((VerticalGridCell)cellUnderCursor).GetGridBlockConflicts();
                if (conflicts != null && cellUnderCursor.Tag != null && cellUnderCursor.Tag is ReferenceSet<Phonogram>.ReferenceItem)
                {
                    ReferenceSet<Phonogram>.ReferenceItem spotProps = (ReferenceSet<Phonogram>.ReferenceItem)cellUnderCursor.Tag;
                    // Spot conflicts are keyed by the phonogram's hash code, so this lookup must
                    // use the same GetHashCode value the conflicts were stored under.
                    List<ConflictBlock> conflictsList = conflicts.GetConflictsListByKey(spotProps.Value.GetHashCode());
                    conflictsList.AddRange(conflicts.GetCommonConflictsList());
                    UpdateConflictList(conflictsList, false);
                    return;
                }
            }
            else if (cellUnderCursor != null && cellUnderCursor is HorizontalGridCell)
            {
                // A horizontal cell with zero conflicts falls through to the day summary, as does
                // a vertical cell without conflicts or spot.
                GridBlockConflicts conflicts = ((HorizontalGridCell)cellUnderCursor).GetGridBlockConflicts();
                if (conflicts != null && conflicts.GetConflictsCount() > 0)
                {
                    UpdateConflictList(conflicts, true);
                    return;
                }
            }

            // The summary item is tagged so repeated hovers over cells without conflicts skip
            // clearing the list and recounting all rows.
            const string allConflictTag = "CmnConflicts";
            if (ConflictsList.Items.Count == 1 && allConflictTag == (string)ConflictsList.Items[0].Tag)
                return;
            ConflictsList.Items.Clear();
            var item = new ListViewItem(string.Format(Resources.Str_CommonConflictsCount, GetAllConflictsInCurrentDay()));
            item.Tag = allConflictTag;
            ConflictsList.Items.Add(item);
        }

        private void UpdateConflictList(GridBlockConflicts conflicts, bool onlyUniqConflict)
        {
            UpdateConflictList(conflicts.GetConflictsList(), onlyUniqConflict);
        }

        /// <summary>
        /// Adds up the conflict counts of the horizontal cell of each row; rows without a
        /// HorizontalGridCell or without conflicts add nothing.
        /// </summary>
        private int GetAllConflictsInCurrentDay()
        {
            int counter = 0;

            for (int rowNum = 0; rowNum < HorizontalGrid.RowsCount; rowNum++)
            {
                ICell cellToCount = GetHorizontalCell(rowNum);
                if (cellToCount == null || !(cellToCount is HorizontalGridCell))
                {
                    continue;
                }

                GridBlockConflicts conlicts = ((HorizontalGridCell)cellToCount).GetGridBlockConflicts();
                if (conlicts == null)
                {
                    continue;
                }

                counter += conlicts.GetConflictsCount();
            }

            return counter;
        }

        /// <summary>
        /// Builds the icon list for ConflictsList, with one 13x13 image for each visible conflict
        /// type that has an icon; magenta pixels are drawn transparent.
        /// </summary>
        private void SetImageCollectionForListView()
        {
            // Заполняем коллекцию иконок для того чтобы отобразить типы конфликтов
            var ImageCollection = new ImageList();
            ImageCollection.ImageSize = new Size(13, 13);
            ImageCollection.TransparentColor = Color.Magenta;

            foreach (ConflictValue conflict in CurrentComponent.Settings.VisibleConflicts)
            {
                var conflictIcon = GridBlockConflictIcon.GetIcon(conflict.Conflict);
                if (conflictIcon != null)
                {
                    // The image key is the conflict enum name, the same string UpdateConflictList
                    // passes as imageKey, which is how each list item finds its icon.
                    ImageCollection.Images.Add(conflict.Conflict.ToString(), conflictIcon);
                }
            }
            ConflictsList.SmallImageList = ImageCollection;
        }

        /// <summary>
        /// Compares against the text of each list item one by one, so deduplicating n conflicts
        /// costs on the order of n² comparisons.
        /// </summary>
        private bool ConflictContains(string key)
        {
            foreach (ListViewItem item in ConflictsList.Items)
            {
                if (item.Text == key)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the list first, so a null conflict list leaves ConflictsList empty. With
        /// onlyUniqConflict, a conflict whose description already appears is skipped.
        /// </summary>
        private void UpdateConflictList(List<ConflictBlock> conflicts, bool onlyUniqConflict)
        {
            ConflictsList.Items.Clear();
            if (conflicts == null)
                return;

            foreach (ConflictBlock conflict in conflicts)
            {
                if (onlyUniqConflict && ConflictContains(conflict.FullDescription))
                    continue;

                ConflictsList.Items.Add(new ListViewItem(conflict.FullDescription, conflict.ConflictType.ToString()));
            }
        }

        /// <summary>
        /// KeyData includes modifiers, so only the exact combinations match. Ctrl+Insert and Ctrl+C
        /// copy, Shift+Insert and Ctrl+V paste in Rewrite mode, and Ctrl+Shift+C falls to the
        /// default branch.
        /// </summary>
        private void OnHorizontalGridPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Control | Keys.Insert:
                case Keys.Control | Keys.C:
                    SpotsCopy();
                    break;

                case Keys.Shift | Keys.Insert:
                case Keys.Control | Keys.V:
                    SpotsPaste(GridBlocksXmlFormat.AppendType.Rewrite);
                    break;

                // Unhandled keys go to the component's shortcut handler with this form's
                // ShortcutId and the key data as an integer.
                default:
                    CurrentComponent.CallShortcutEvent(ShortcutId, (int)e.KeyData);
                    break;
            }
        }

        private void OnVerticalGridPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Запускаем команды с привязкой по клавишам
            switch (e.KeyData)
            {
                // The vertical grid uses its own copy and paste handlers rather than SpotsCopy and
                // SpotsPaste.
                case Keys.Control | Keys.Insert:
                case Keys.Control | Keys.C:
                    CopyVGSpots_Click(sender, EventArgs.Empty);
                    break;

                case Keys.Control | Keys.V:
                case Keys.Shift | Keys.Insert:
                    PasteVGSpots_Click(sender, EventArgs.Empty);
                    break;

                // Ctrl+Shift+P, O and S open the spot properties, open the media plan and select
                // the media plan respectively.
                case Keys.Shift | Keys.Control | Keys.P:
                    OpenActiveSpotProperty();
                    break;
                case Keys.Shift | Keys.Control | Keys.O:
                    OpenMediaplanItem_Click(sender, EventArgs.Empty);
                    break;
                case Keys.Shift | Keys.Control | Keys.S:
                    SelectMediaplan_Click(sender, EventArgs.Empty);
                    break;


                default:
                    // Other keys are looked up among configured shortcuts; an unmapped key does
                    // nothing.
                    MpShortcut currentAction = CurrentComponent.GetShortcutByKeyCode(ShortcutId, (int)e.KeyData);
                    if (currentAction == null)
                        break;

                    switch (currentAction.ShortCutType)
                    {
                        // The two toggle shortcuts flip their toolbar button and reapply the
                        // filters; every other configured action goes to VerticalGridCallEvent.
                        case ShortCutType.ToggleVGShowOnlyRowWithOutSpots:
                            onlyFilledRowsBtn.Checked = !onlyFilledRowsBtn.Checked;
                            VisibleCellsByFilters();
                            break;

                        case ShortCutType.ToggleVGShowConflicts:
                            showConflictButton.Checked = !showConflictButton.Checked;
                            VisibleCellsByFilters();
                            break;

                        default:
                            VerticalGridCallEvent(currentAction, EventArgs.Empty);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// A spot can be added to the active vertical cell unless there is no cell, the cell is
        /// marked inactive, or it already holds a spot; any other Tag, null included, allows it.
        /// </summary>
        private bool CanSpotAddToVerticalGrid()
        {
            ICell cell = VerticalGrid[VerticalGrid.Selection.ActivePosition];
            if (cell == null)
                return false;

            if (cell.Tag is CellState && (CellState)cell.Tag == CellState.Inactive)
                return false;

            if (cell.Tag is ReferenceSet<Phonogram>.ReferenceItem)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// The chained assignment gives all five buttons the same enabled state.
        /// </summary>
        private void EnableVerticalGridToolStripButtons(bool enable)
        {
            addSpotToVerticalGrid.Enabled =
                removeSpotFromVerticalGrid.Enabled =
                playSpotInVerticalGrid.Enabled =
                openSpotPropertiesOnVerticalGrid.Enabled =
                openMediaplanForSpotOnVerticalGrid.Enabled =
                   enable;
        }

        /// <summary>
        /// Starts with every button disabled, then enables them by the active cell's Tag. Null or
        /// Inactive keeps all disabled, Empty enables only adding, and any other tag enables all,
        /// with adding turned off again for a cell holding a spot.
        /// </summary>
        private void UpdateVerticalGridToolStripButtons()
        {
            EnableVerticalGridToolStripButtons(false);
            ICell cell = VerticalGrid[VerticalGrid.Selection.ActivePosition];
            if (cell == null)
                return;

            if (cell.Tag == null)
                return;

            if (cell.Tag is CellState && (CellState)cell.Tag == CellState.Inactive)
                return;

            if (cell.Tag is CellState && (CellState)cell.Tag == CellState.Empty)
            {
                addSpotToVerticalGrid.Enabled = true;
                return;
            }

            EnableVerticalGridToolStripButtons(true);

            if (cell.Tag is ReferenceSet<Phonogram>.ReferenceItem)
            {
                addSpotToVerticalGrid.Enabled = false;
            }
        }

        private void addSpotToVerticalGrid_Click(object sender, EventArgs e)
        {
            if (!CanSpotAddToVerticalGrid())
                return;

            AddSpot(VerticalGrid);
        }

        /// <summary>
        /// Removes the spot in the active vertical cell unless its plan is locked; redrawing and
        /// refreshing the buttons happen only when RemoveSpot reports success.
        /// </summary>
        private void removeSpotFromVerticalGrid_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotProps = GetActiveCellSpot();
            if (spotProps == null)
                return;

            if (IsObjectLocked(spotProps.Value.MediaPlan.Id))
                return;

            var blockPos = GetSelectedGridBlock(VerticalGrid);
            GridBlock block = GetGridBlock(blockPos);
            if (block == null)
                return;

            // The toolbar is refreshed because the cell may now be empty, which enables adding and
            // disables the spot actions.
            if (advertisingGridView.RemoveSpot(block, spotProps))
            {
                RedrawVerticalGridRows(new List<int> { blockPos.Second });
                RedrawHorizontalCell(blockPos.First, blockPos.Second);
                UpdateVerticalGridToolStripButtons();
            }
        }

        private void playSpotInVerticalGrid_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotProps = GetActiveCellSpot();
            if (spotProps == null)
                return;

            PlayPhonogram(spotProps.Value);
        }

        private void openSpotPropertiesOnVerticalGrid_Click(object sender, EventArgs e)
        {
            OpenActiveSpotProperty();
        }

        /// <summary>
        /// Opens the media plan that owns the spot in the active vertical cell.
        /// </summary>
        private void openMediaplanForSpotOnVerticalGrid_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spotProps = GetActiveCellSpot();
            if (spotProps == null)
                return;

            OpenMediaplan(spotProps.Value.MediaPlan);
        }

        /// <summary>
        /// After the settings dialog returns OK, pending changes are saved only if the user
        /// confirms; the rebuild runs whichever answer is given.
        /// </summary>
        private void SettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MediaplanSettings settingsForm = new MediaplanSettings(CurrentComponent);
            if (DialogResult.OK != settingsForm.ShowDialog())
            {
                return;
            }

            if (ContainsChanges)
            {
                DialogResult dialogResult = MessageBox.Show(Resources.Str_UpdateHorizontalGridQuestion, Resources.Str_SaveChangesTitle,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.OK)
                {
                    SaveChanges();
                }
            }

            // The visible period is reset to the default from the new settings before the rebuild
            // uses it.
            DaysCount = CurrentComponent.Settings.MediaPlanDefaultPeriodView;
            RebuildFormAndUpdateData(CurrentDate);
        }

        /// <summary>
        /// After the visible-conflicts dialog returns OK, the checker is restarted so conflicts are
        /// evaluated again, then both grids are redrawn and the filters reapplied.
        /// </summary>
        private void ConflictsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            VisibleConflicts conflictsForm = new VisibleConflicts(CurrentComponent);
            if (DialogResult.OK != conflictsForm.ShowDialog())
            {
                return;
            }

            StartVerticalGridChecker();
            RedrawAllHorizontalCells();
            RedrawVerticalGridRows(true);
            VisibleCellsByFilters();
        }

        /// <summary>
        /// Same action as the close-day button.
        /// </summary>
        private void CloseDayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseDayBtn_Click(sender, e);
        }

        /// <summary>
        /// One flag shows or hides all four status filter buttons together.
        /// </summary>
        private void ShowStatusFilters(bool show)
        {
            armourMpBtnFilter.Visible = approveMpBtnFilter.Visible = airMpBtnFilter.Visible = blockedMpBtnFilter.Visible = show;
        }

        private void ShowBlockFilters(bool show)
        {
            advertisingBlocksBtn.Visible = newsBlocksBtn.Visible = showBlocksBtn.Visible = musicBlocksBtn.Visible = untypedBlocksBtn.Visible = show;
        }

        /// <summary>
        /// The menu item's check state is toggled first and then drives the filter buttons'
        /// visibility, so the two always match.
        /// </summary>
        private void StatusFiltersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StatusFiltersToolStripMenuItem.Checked = !StatusFiltersToolStripMenuItem.Checked;
            ShowStatusFilters(StatusFiltersToolStripMenuItem.Checked);
        }

        private void BlockFiltersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BlockFiltersToolStripMenuItem.Checked = !BlockFiltersToolStripMenuItem.Checked;
            ShowBlockFilters(BlockFiltersToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Only queues an UpdateConflicts event; the cells are refreshed when the queued event is
        /// handled, not inside this callback.
        /// </summary>
        private void OnCheckSpotsConflictDone()
        {
            uiEvents.PushEvent(UiEvents.UpdateConflicts);
        }

        // Метод обновления ячеек в тот момент когда все блоки проверены на конфликты
        private void UpdateCellsForConflicts(UiEventMeta evtMeta)
        {
            // Any exception is only written to debug output, so cells after the failing one are
            // not refreshed and the grid is not invalidated.
            try
            {
                // Visits every cell of the vertical grid; only VerticalGridCell instances update
                // their view.
                for (int Row = 0; Row < VerticalGrid.RowsCount; Row++)
                {
                    for (int Column = 0; Column < VerticalGrid.ColumnsCount; Column++)
                    {
                        ICell cell = VerticalGrid[Row, Column];
                        if (cell != null && cell is VerticalGridCell)
                        {
                            VerticalGridCell spotCell = (VerticalGridCell)cell;
                            if (spotCell != null)
                                spotCell.UpdateCellView();
                        }
                    }
                }
                // One Invalidate after the loops repaints the grid once instead of once per cell.
                VerticalGrid.Invalidate();
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Replaces the federal spot bound to the first selected row of SpotsGrid through the
        /// ReplaceSpot dialog; nothing changes unless the dialog returns OK.
        /// </summary>
        private void changeFederalSpot_Click(object sender, EventArgs e)
        {
            if (SpotsGrid.SelectedRows.Count == 0)
            {
                return;
            }

            DataGridViewRow row = SpotsGrid.SelectedRows[0];

            // The row's bound item is the Phonogram itself, so the dialog edits that same object.
            Phonogram spot = (Phonogram)row.DataBoundItem;

            ReplaceSpot replaceSpotForm = new ReplaceSpot(CurrentComponent, spot, AdvertisingSchedule);
            if (DialogResult.OK != replaceSpotForm.ShowDialog())
            {
                return;
            }
            // ResetBindings(false) refreshes values only, since the list layout is unchanged; the
            // form is then marked changed and the grid view and both grids are updated for the
            // edited spot.
            SpotsGridBindingSource.ResetBindings(false);
            IndicateChanges(true);
            advertisingGridView.UpdateFedaralSpot(spot);
            RedrawAllHorizontalCells();
            RedrawVerticalGridRows(true);
        }

        /// <summary>
        /// Closing with Cancel first goes through DoSaveChanges; a false result keeps the form
        /// open.
        /// </summary>
        private void CancelBtn_Click(object sender, EventArgs e)
        {
            if (!DoSaveChanges(CommitedOperations.FirstOperation))
            {
                return;
            }
            // Setting DialogResult on a modally shown form closes it with that result.
            DialogResult = DialogResult.Cancel;
        }
    }
}
