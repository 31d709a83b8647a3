/*
 * Handles the user actions on the advertising schedule grids: context-menu and keyboard shortcuts,
 * mouse clicks and double-clicks, copy and paste of spots, occupation-mode toggles and formatting
 * of the media plan list. Most handlers follow the same path: read the active cell of VerticalGrid
 * or HorizontalGrid, take the spot reference from its Tag, resolve the grid block through
 * GetSelectedGridBlock and GetGridBlock, then ask advertisingGridView to change it. Changes are
 * refused early for locked media plans, closed days, failed blocks and multi-local plans. After a
 * successful change the affected VerticalGrid row and HorizontalGrid cell are redrawn, using the
 * same index pair that located the block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using SourceGrid;
using Position = SourceGrid.Position;
using MediaPlanner.Utilities;
using MediaPlanner.ObjectModel;
using MediaPlanner.ObjectModel.GridCells;
using SourceGrid.Cells;
using storm.controls.planningGrid;
using SourceGrid.Cells.Controllers;
using Wintellect.PowerCollections;
using Solrovan.Sys;

namespace MediaPlanner.Forms
{
    public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
    {
        #region New patch
        /// <summary>
        /// Single dispatcher for spot shortcuts on VerticalGrid; the sender is either a menu item
        /// whose Tag holds the MpShortcut or the MpShortcut itself when invoked from code.
        /// </summary>
        private void VerticalGridCallEvent(object sender, EventArgs e)
        {
            MpShortcut shortchut = null;
            if (sender is ToolStripMenuItem) // вызов из пункта
            {
                ToolStripMenuItem ss = (ToolStripMenuItem)sender;
                shortchut = (MpShortcut)ss.Tag;
            }
            else if (sender is MpShortcut) // вызов программный
            {
                shortchut = sender as MpShortcut;
            }
            if (shortchut == null)
                return;
            // Shortcuts registered for a different object id are ignored, so only those bound to
            // this form act here.
            if (shortchut.ShortCutObjectId != ShortcutId)
            {
                return;
            }

            if (VerticalGrid.Selection.ActivePosition == Position.Empty)
                return;

            // Adding a spot is handled before the cell checks because the target cell may be
            // empty; all other actions need an existing spot in the active cell.
            if (shortchut.ShortCutType == ShortCutType.AddSpot)
            {
                if (!CanSpotAddToVerticalGrid())
                {
                    return;
                }

                AddSpot(VerticalGrid);
                return;
            }

            Cell cell = (Cell)VerticalGrid[VerticalGrid.Selection.ActivePosition];
            if (cell == null)
                return;

            if (cell.Tag == null)
                return;

            if (!(cell.Tag is ReferenceSet<Phonogram>.ReferenceItem))
                return;

            ReferenceSet<Phonogram>.ReferenceItem PhReItem = (ReferenceSet<Phonogram>.ReferenceItem)cell.Tag;

            // Nothing is changed for a spot whose media plan is locked; IsObjectLocked decides
            // this.
            if (IsObjectLocked(PhReItem.Value.MediaPlan.Id))
                return;

            // Row не включает строки с закрытыми днями: в индексах
            Wintellect.PowerCollections.Pair<int, int> link = GetSelectedGridBlock(VerticalGrid);
            GridBlock block = GetGridBlock(link);
            if (block == null)
                return;

            switch (shortchut.ShortCutType)
            {
                case ShortCutType.OpenMediaplan:
                    // Opening a media plan changes no data, so it returns without the redraw
                    // below.
                    OpenMediaplan(PhReItem.Value.MediaPlan);
                    return;
                case ShortCutType.RemoveSpot: // удалить
                    // A failed removal returns early and leaves the grid as it was drawn.
                    if (!advertisingGridView.RemoveSpot(block, PhReItem))
                        return;
                    break;
                case ShortCutType.SetPhonogramReleased:
                    advertisingGridView.SetPhonogramReleased(block, PhReItem, true); // разнесен
                    break;
                case ShortCutType.SetPhonogramUnReleased:
                    advertisingGridView.SetPhonogramReleased(block, PhReItem, false); // не разнесен
                    break;
                case ShortCutType.SetPhonogramReleaseUndefinded:
                    advertisingGridView.SetPhonogramReleased(block, PhReItem, null);
                    break;
                case ShortCutType.SetSpotIsBonus:
                    advertisingGridView.SetSpotBonusState(block, PhReItem, true);
                    break;
                case ShortCutType.SetSpotIsNotBonus:
                    advertisingGridView.SetSpotBonusState(block, PhReItem, false);
                    break;
                case ShortCutType.ClockBoundToSpot:
                    advertisingGridView.SetSpotPlacement(block, PhReItem, TrailerPlacementMethod.ClockBound);
                    break;
                case ShortCutType.UnboundToSpot:
                    advertisingGridView.SetSpotPlacement(block, PhReItem, TrailerPlacementMethod.Unbound);
                    break;
                case ShortCutType.FirstInBlock:
                    advertisingGridView.SetSpotPlacement(block, PhReItem, TrailerPlacementMethod.FirstInBlock);
                    break;
                case ShortCutType.SecondInBlock:
                    advertisingGridView.SetSpotPlacement(block, PhReItem, TrailerPlacementMethod.SecondInBlock);
                    break;
                case ShortCutType.ThirdInBlock:
                    advertisingGridView.SetSpotPlacement(block, PhReItem, TrailerPlacementMethod.ThirdInBlock);
                    break;
                case ShortCutType.LastInBlock:
                    advertisingGridView.SetSpotPlacement(block, PhReItem, TrailerPlacementMethod.LastInBlock);
                    break;
                // Unknown shortcut types do nothing and skip the redraw.
                default:
                    return;

            }
            // Only the one affected row and cell are redrawn, then the toolbar buttons are
            // refreshed so their enabled state matches the new spot state.
            RedrawVerticalGridRows(new List<int>(new int[] { link.Second })); // по VerticalGrid
            RedrawHorizontalCell(link.First, link.Second); // по HorizontalGrid
            UpdateVerticalGridToolStripButtons();
        }

        #endregion

        #region Context menu execute
        /// <summary>
        /// Pastes the copied spots over the block contents (Rewrite mode); the Append handler below
        /// adds them instead.
        /// </summary>
        private void PasteWithRewrite_Click(object sender, EventArgs e)
        {
            SpotsPaste(GridBlocksXmlFormat.AppendType.Rewrite);
        }

        private void PasteWithAppend_Click(object sender, EventArgs e)
        {
            SpotsPaste(GridBlocksXmlFormat.AppendType.Append);
        }

        /// <summary>
        /// Copies the selected spots for later use by the two paste handlers above.
        /// </summary>
        private void CopySpots_Click(object sender, EventArgs e)
        {
            SpotsCopy();
        }

        /// <summary> Пункт "копировать ролик" VerticalGrid </summary>
        private void CopyVGSpots_Click(object sender, EventArgs e)
        {
            // Clearing first means a failed or rejected copy leaves nothing to paste.
            tmpSpotRef = null;

            Cell cell = (Cell)VerticalGrid[VerticalGrid.Selection.ActivePosition];
            if (cell == null)
                return;

            if (cell.Tag == null)
                return;

            if (!(cell.Tag is ReferenceSet<Phonogram>.ReferenceItem))
                return;

            tmpSpotRef = (ReferenceSet<Phonogram>.ReferenceItem)cell.Tag;

            // Spots of multi-local plans are not kept for pasting, so PasteVGSpots does nothing
            // after copying one.
            if (tmpSpotRef.Value.MediaPlan.PlanType == MediaPlanType.MultiLocal)
                tmpSpotRef = null;
        }

        /// <summary> Пункт "вставить ролик" VerticalGrid </summary>
        private void PasteVGSpots_Click(object sender, EventArgs e)
        {
            // check
            if (tmpSpotRef == null)
                return;

            Cell cell = (Cell)VerticalGrid[VerticalGrid.Selection.ActivePosition];
            if (cell == null)
                return;

            if (cell.Tag == null)
                return;

            // A cell tagged as CellState.Selected is not a paste target.
            if (cell.Tag is CellState && ((CellState)cell.Tag) == CellState.Selected)
                return;

            // Row не включает строки с закрытыми днями: в индексах
            Wintellect.PowerCollections.Pair<int, int> link = GetSelectedGridBlock(VerticalGrid);

            GridBlock block = GetGridBlock(link);

            if (block == null)
                return;

            // Unlike the shortcut dispatcher, pasting checks for a closed day itself before asking
            // advertisingGridView to add the reference.
            if (advertisingGridView.IsDayClosed(block))
                return;

            if (IsObjectLocked(tmpSpotRef.Value.MediaPlan.Id))
                return;

            // add
            if (!advertisingGridView.AddSpotRef(block, tmpSpotRef))
                return;

            // refresh
            RedrawVerticalGridRows(new List<int>(new int[] { link.Second }));
            // After a successful add the same row and cell are redrawn as in the shortcut
            // dispatcher.
            RedrawHorizontalCell(link.First, link.Second);
        }

        private void SpotProperty_Click(object sender, EventArgs e)
        {
            OpenActiveSpotProperty();
        }

        /// <summary>
        /// Opens the property editor for the spot in the active VerticalGrid cell, using its
        /// available local spot when one exists.
        /// </summary>
        private void OpenActiveSpotProperty()
        {
            ReferenceSet<Phonogram>.ReferenceItem spr = GetActiveCellSpot();
            if (spr == null)
                return;

            // A spot with an AvailableLocalSpot is edited through that local spot; otherwise the
            // spot itself is edited.
            Phonogram spot = spr.Value.AvailableLocalSpot == null ? spr.Value : spr.Value.AvailableLocalSpot;

            SpotPropertyChange(spot);
        }

        /// <summary>
        /// Shows the spot editor and, when it reports a change, applies it and refreshes the whole
        /// view.
        /// </summary>
        private void SpotPropertyChange(Phonogram spot)
        {
            if (spot == null)
            {
                // A null spot is only logged as a warning; no editor is shown.
                CurrentComponent.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_WARN, Properties.Resources.Str_MultilocalSpotDoesNotExist);
                return;
            }

            // Edit returns true only when the spot was changed, which is the only case that needs
            // the refresh.
            bool res = PhonogramInput.Edit(CurrentComponent, spot, this);
            if (res)
            {
                // Changes to spot properties can affect any block, so all horizontal cells and
                // vertical rows are redrawn, filters reapplied and both checkers restarted.
                ChangeSpotProps(spot);

                RedrawAllHorizontalCells();
                RedrawVerticalGridRows(true);

                VisibleCellsByFilters();

                StartVerticalGridChecker();
                StartDayChecker();
            }
        }

        /// <summary>
        /// Opens the media plan of the spot in the active VerticalGrid cell; empty or state cells
        /// do nothing.
        /// </summary>
        private void OpenMediaplanItem_Click(object sender, EventArgs e)
        {
            ReferenceSet<Phonogram>.ReferenceItem spr = GetActiveCellSpot();
            if (spr == null)
                return;

            OpenMediaplan(spr.Value.MediaPlan);
        }

        private void SelectMediaplan_Click(object sender, EventArgs e)
        {
            SelectMediaplanByActiveSpot();
        }

        /// <summary>
        /// Selects in the media plan list the plan that owns the spot in the active VerticalGrid
        /// cell.
        /// </summary>
        private void SelectMediaplanByActiveSpot()
        {
            Cell cell = (Cell)VerticalGrid[VerticalGrid.Selection.ActivePosition];
            if (cell == null)
                return;

            if (cell.Tag == null)
                return;

            if (!(cell.Tag is ReferenceSet<Phonogram>.ReferenceItem))
                return;

            ReferenceSet<Phonogram>.ReferenceItem r = (ReferenceSet<Phonogram>.ReferenceItem)cell.Tag;
            SelectMediaplan(r.Value.MediaPlan);
        }

        /// <summary>
        /// Finds the media plan list row whose id column equals the plan id and selects the first
        /// match; if no row matches, the selection is left unchanged.
        /// </summary>
        private void SelectMediaplan(MediaPlan mediaPlan)
        {
            for (int i = 0; i < AdvertisingMediaplansGrid.Rows.Count; ++i)
            {
                DataGridViewCell cell = AdvertisingMediaplansGrid.Rows[i].Cells[mediaPlanIdColumn.Name];
                // The cell value is cast straight to int, so the id column must hold int values.
                if (cell != null && (int)cell.Value == mediaPlan.Id)
                {
                    AdvertisingMediaplansGrid.SelectRow(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Selects the first row of SpotsGrid whose bound spot has the same media plan object and
        /// plan identifier as the reference.
        /// </summary>
        private void SelectSpot(ReferenceSet<Phonogram>.ReferenceItem spotRef)
        {
            for (int i = 0; i < SpotsGrid.Rows.Count; ++i)
            {
                DataGridViewRow row = SpotsGrid.Rows[i];
                if (row != null)
                {
                    Phonogram spot = (Phonogram)row.DataBoundItem;
                    if (spot != null && spotRef != null && spotRef.Value.MediaPlan == spot.MediaPlan && spotRef.Value.PlanIdentifier == spot.PlanIdentifier)
                    {
                        SpotsGrid.SelectRow(i);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the spot reference in the active VerticalGrid cell, or null when the cell is
        /// missing, empty or holds a CellState marker instead of a spot.
        /// </summary>
        private ReferenceSet<Phonogram>.ReferenceItem GetActiveCellSpot()
        {
            Cell cell = (Cell) VerticalGrid[VerticalGrid.Selection.ActivePosition];
            if (cell == null)
                return null;

            if (cell.Tag == null)
                return null;

            if (cell.Tag is CellState)
                return null;

            return (ReferenceSet<Phonogram>.ReferenceItem)cell.Tag;
        }

        /// <summary>
        /// Makes the three occupation buttons act as a radio group in which exactly one stays
        /// checked.
        /// </summary>
        private void OnOccupationChecked(object sender, EventArgs e)
        {
            // Changing Checked on the other buttons below can re-enter this handler if it is
            // attached to their check events; the flag makes such nested calls return at once.
            if (justChecking)
                return;

            try
            {
                justChecking = true;

                List<ToolStripButton> OccupationButtons = new List<ToolStripButton> {BlockOccupationBtn, BlockFreeSecondsOccupationBtn, BlockFillSecondsOccupationBtn };
                ToolStripButton senderBtn = (ToolStripButton) sender;
                // Example: checking BlockOccupationBtn while BlockFreeSecondsOccupationBtn is on
                // unchecks the latter and switches the grid to the Trailers mode.
                if (senderBtn.Checked)
                {
                    OccupationButtons.ForEach(testBtn => { if (testBtn != senderBtn) testBtn.Checked = false; });

                    ChangeGridOccupation();
                }
                else
                {
                    // Unchecking the only checked button is undone by checking it again, so the
                    // mode can never be left unset.
                    bool hasChecked = OccupationButtons.Exists(testBtn => { return testBtn != senderBtn && testBtn.Checked; });
                    if (!hasChecked)
                        senderBtn.Checked = true;
                }
            }
            finally
            {
                // Reset in finally so an exception while changing the mode does not block later
                // clicks.
                justChecking = false;
            }
        }

        /// <summary> изменить режим заполнения эфирной сетки (занять по секундам - упаковать - занять полностью) </summary>
        private void ChangeGridOccupation()
        {
            // The mode must be passed to the grid view before redrawing, since the cells are drawn
            // from it.
            SetCurrentOccupationStateToGridView();           // Установить нужный режим

            RedrawAllHorizontalCells();
            VisibleCellsByFilters();
        }
        #endregion

        /// <summary>
        /// Maps the checked occupation button to the grid view mode; the first checked button in
        /// this order wins, and with none checked the mode stays as it was.
        /// </summary>
        private void SetCurrentOccupationStateToGridView()
        {
            if (BlockOccupationBtn.Checked)
            {
                this.advertisingGridView.BlockOccupationType = BlockOccupationType.Trailers;
                return;
            }

            if (BlockFreeSecondsOccupationBtn.Checked)
            {
                this.advertisingGridView.BlockOccupationType = BlockOccupationType.FreeSeconds;
                return;
            }

            if (BlockFillSecondsOccupationBtn.Checked)
            {
                this.advertisingGridView.BlockOccupationType = BlockOccupationType.OccupiedSeconds;
                return;
            }
        }

        /// <summary>
        /// Returns the first payment type whose Id equals the given id.
        /// </summary>
        private PaymentType GetPaymentTypeById(short id)
        {
            return PaymentTypes.Find(currentItem => currentItem.Id == id);
        }

        /// <summary>
        /// Styles a media plan list row by its status, then overrides the font and background when
        /// the row has an editor.
        /// </summary>
        private void MediaPlanGridCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            System.Windows.Forms.DataGridViewCell statusCell = AdvertisingMediaplansGrid.Rows[e.RowIndex].Cells["mediaplanStatusId"];

            if (statusCell != null)
            {
                MediaPlanStatus status = (MediaPlanStatus)statusCell.Value;
                // The on-air style is applied only when the current font is not already bold.
                if (status == MediaPlanStatus.ToAir && !e.CellStyle.Font.Bold)
                {
                    e.CellStyle.Font = CurrentComponent.Settings.OnAirMpStyle.GetRealFont();
                    e.CellStyle.ForeColor = CurrentComponent.Settings.OnAirMpStyle.Color;
                }
                // Statuses are exclusive, so at most one of these style blocks applies to a row.
                if (status == MediaPlanStatus.Approved)
                {
                    e.CellStyle.Font = CurrentComponent.Settings.ApprovedMpStyle.GetRealFont();
                    e.CellStyle.ForeColor = CurrentComponent.Settings.ApprovedMpStyle.Color;
                }
                if (status == MediaPlanStatus.Reserved)
                {
                    e.CellStyle.Font = CurrentComponent.Settings.ReservedMpStyle.GetRealFont();
                    e.CellStyle.ForeColor = CurrentComponent.Settings.ReservedMpStyle.Color;
                }
                if (status == MediaPlanStatus.Blocked)
                {
                    e.CellStyle.Font = CurrentComponent.Settings.BlockedMpStyle.GetRealFont();
                    e.CellStyle.ForeColor = CurrentComponent.Settings.BlockedMpStyle.Color;
                }
            }

            System.Windows.Forms.DataGridViewCell editorCell = AdvertisingMediaplansGrid.Rows[e.RowIndex].Cells["Editor"];

            // A non-empty Editor value marks the plan as read-only; its font replaces any status
            // font set above, while the status fore color is kept.
            if (editorCell != null && editorCell.Value != null && !string.IsNullOrEmpty(editorCell.Value.ToString()))
            {
                e.CellStyle.Font = CurrentComponent.Settings.MpReadOnlyStyle.GetRealFont();
                e.CellStyle.BackColor = CurrentComponent.Settings.MpReadOnlyStyle.Color;
            }

        }

        /// <summary>
        /// Copies the placement method picked in the row's SpotLinkType combo box into the bound
        /// spot.
        /// </summary>
        private void OnSpotGridValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Negative indexes come from header cells and are skipped.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            DataGridViewRow row = SpotsGrid.Rows[e.RowIndex];
            if (row == null)
                return;

            DataGridViewComboBoxCell combo = (DataGridViewComboBoxCell)row.Cells["SpotLinkType"];
            if (combo == null)
                return;

            Phonogram spot = (Phonogram)row.DataBoundItem;
            spot.PlacementMethod = (TrailerPlacementMethod)combo.Value;
        }

        #region Grid Events

        /// <summary>
        /// Handles clicks on both grids: a right click picks the cell under the pointer and shows
        /// the matching context menu, and every click then shows conflict information for the
        /// active cell.
        /// </summary>
        private void OnGridMouseClick(object sender, MouseEventArgs e)
        {
            Grid grid = (Grid)sender;

            if (grid == null)
                return;

            if (e.Button == MouseButtons.Right)
            {
                // Определить ячейку
                // Если правая кнопка, то показать меню
                Point point = new Point(e.X, e.Y);
                Position position = grid.PositionAtPoint(point);

                if (position == Position.Empty)
                    return;

                Cell cell = (Cell)grid[position];
                if (cell == null)
                    return;

                if (cell.Tag == null)
                    return;

                if (cell.Tag is CellState && ((CellState)cell.Tag) == CellState.Selected)
                    return;

                // Focus moves to the clicked cell first because GetSelectedGridBlock reads the
                // current selection, not the mouse position.
                grid.Selection.Focus(position, true);

                var indexPair = GetSelectedGridBlock(grid);
                var block = GetGridBlock(indexPair);
                bool isDayClosed = advertisingGridView.IsDayClosed(block);

                // Menu items are enabled or disabled from the cell Tag and the closed-day state
                // before the menu is shown.
                UpdateMenuItemsState(cell.Tag, isDayClosed);

                if (grid == this.HorizontalGrid)
                {
                    // On HorizontalGrid no menu is shown for a closed day, while VerticalGrid
                    // shows its menu in either case.
                    if (isDayClosed)
                        return;

                    // The point is kept so that CheckItem can later show its small menu at the
                    // same spot.
                    ContextMenuPosition = point;
                    HorizontalGridContextMenu.Show(grid, point);
                }
                else if (grid == this.VerticalGrid)
                {
                    VerticalGridContextMenu.Show(grid, point);
                }
            }

            // Runs after any click, including a right click that returned early above when the
            // cell was empty or selected.
            ICell activeCell = grid[grid.Selection.ActivePosition];

            if (activeCell == null)
                return;

            ShowConflictsInformation(activeCell);
        }

        /// <summary>
        /// Runs the double-click action chosen in the settings; a double-click whose mouse cell is
        /// not the active cell is ignored.
        /// </summary>
        private void OnGridMouseDoubleClick(object sender, MouseEventArgs e)
        {
            Grid grid = (Grid)sender;

            if (grid == null)
                return;

            if (grid == this.HorizontalGrid && grid.MouseCellPosition != HorizontalGrid.Selection.ActivePosition)
                return;

            if (grid == this.VerticalGrid && grid.MouseCellPosition != VerticalGrid.Selection.ActivePosition)
                return;

            // On VerticalGrid an empty cell or a cell tagged CellState.Selected is not acted on.
            if (grid == this.VerticalGrid)
            {
                Cell clickedCell = (Cell)grid[grid.Selection.ActivePosition];

                if (clickedCell == null)
                    return;

                if (clickedCell.Tag == null)
                    return;

                if (clickedCell.Tag is CellState && ((CellState)clickedCell.Tag) == CellState.Selected)
                    return;
            }

            if (e.Button == MouseButtons.Left)
            {
                // May be null; the spot-based actions below then do nothing.
                ReferenceSet<Phonogram>.ReferenceItem activeSpot = GetActiveCellSpot();
                DoubleClickActions action = CurrentComponent.Settings.GetActiveDoubleClickAction();

                switch (action)
                {
                    case DoubleClickActions.SpotPlayAction:
                        if (activeSpot != null)
                            PlayPhonogram(activeSpot.Value);
                        break;
                    case DoubleClickActions.SpotPropertyAction:
                        if (activeSpot != null)
                        {
                            Phonogram phonogram = activeSpot.Value.AvailableLocalSpot == null ? activeSpot.Value : activeSpot.Value.AvailableLocalSpot;
                            SpotPropertyChange(phonogram);
                        }
                        break;
                    case DoubleClickActions.OpenMediaplanAction:
                        if (activeSpot != null)
                            OpenMediaplan(activeSpot.Value.MediaPlan);
                        break;
                    // Adding on double-click uses the spot selected in SpotsGrid and is allowed
                    // only when the selected media plan is Local.
                    case DoubleClickActions.AddSpotAction:
                        MediaPlan mp = GetSelectedMediaPlan();
                        if(mp == null)
                            break;

                        if(mp.PlanType != MediaPlanType.Local)
                            break;

                        // VerticalGrid needs CanSpotAddToVerticalGrid to pass; HorizontalGrid adds
                        // without that check.
                        if (grid == VerticalGrid && CanSpotAddToVerticalGrid())
                        {
                            AddSpot(grid);
                        }
                        else if (grid == HorizontalGrid)
                        {
                            AddSpot(grid);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds the first selected spot of SpotsGrid to the selected block of the given grid; with
        /// no selection nothing happens.
        /// </summary>
        private void AddSpot(Grid grid)
        {
            if (SpotsGrid.SelectedRows.Count == 0)
                return;

            Phonogram spot = (Phonogram)SpotsGrid.SelectedRows[0].DataBoundItem;

            if (spot == null)
            {
                CurrentComponent.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_WARN, Properties.Resources.Str_SpotDoesNotExist);
                return;
            }

            AddSpot(grid, spot);
        }

        /// <summary>
        /// Adds a spot to the block selected in the grid after a series of checks, each of which
        /// stops the add.
        /// </summary>
        private void AddSpot(Grid grid, Phonogram spot)
        {
            // Spots of multi-local plans are skipped without a message, unlike the failed-block
            // and closed-day cases below.
            if (spot.MediaPlan.PlanType == MediaPlanType.MultiLocal)
                return;

            Pair<int, int> link = GetSelectedGridBlock(grid);
            GridBlock block = GetGridBlock(link);

            if (block == null)
                return;

            if (advertisingGridView.IsBlockFail(block))
            {
                MessageBox.Show(Properties.Resources.Str_BlockNotFound, Properties.Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (advertisingGridView.IsDayClosed(block))
            {
                MessageBox.Show(Properties.Resources.Str_CanNotAddSpotToClosedDay, Properties.Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (IsObjectLocked(spot.MediaPlan.Id))
                return;

            // On success the row and cell are redrawn and the filters reapplied so the new spot
            // obeys the current filter.
            if (advertisingGridView.AddSpot(block, spot, null))
            {
                RedrawVerticalGridRows(new List<int>(new int[] { link.Second }));
                RedrawHorizontalCell(link.First, link.Second);
                VisibleCellsByFilters();
            }
        }

        /// <summary>
        /// Removes from the selected block every spot of the media plan selected in the list.
        /// </summary>
        private void RemoveSpots(Grid grid)
        {
            Pair<int, int> link = GetSelectedGridBlock(grid);
            GridBlock block = GetGridBlock(link);

            if (block == null)
                return;

            if (advertisingGridView.IsDayClosed(block))
            {
                MessageBox.Show(Properties.Resources.Str_CanNotRemoveSpotFromClosedDay, Properties.Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            MediaPlan selectedMediaPlan = GetSelectedMediaPlan();
            if (selectedMediaPlan == null)
                return;
            // Multi-local plans are not removed from here, matching the add path.
            if (selectedMediaPlan.PlanType == MediaPlanType.MultiLocal)
                return;
            if (RemoveSpots(selectedMediaPlan, block))
            {
                RedrawVerticalGridRows(new List<int>(new int[] { link.Second }));
                RedrawHorizontalCell(link.First, link.Second);
            }
        }

        /// <summary>
        /// Removes each spot of the media plan from the block one at a time and returns false as
        /// soon as a removal fails or the plan is locked.
        /// </summary>
        private bool RemoveSpots(MediaPlan mediaPlan, GridBlock block)
        {
            if (IsObjectLocked(mediaPlan.Id))
                return false;

            // The block's spot collection changes with each removal, so after one removal the
            // search starts over in a new call instead of continuing this enumeration; with no
            // matching spot left it returns true.
            foreach (var spotRef in block.Phonograms)
            {
                if (spotRef.Value.MediaPlan == mediaPlan)
                {
                    if (!advertisingGridView.RemoveSpot(block, spotRef))
                        return false;

                    return RemoveSpots(mediaPlan, block); // удаляем рекурсивно
                }
            }
            return true;
        }

        #endregion

        private void ChangeAtSelection()
        {
        }

        /// <summary>
        /// Applies a shortcut type to a spot of the selected media plan in the selected
        /// HorizontalGrid block, asking the user which spot when there is more than one.
        /// </summary>
        private void CheckItem(ShortCutType type)
        {
            MediaPlan mediaplan = GetSelectedMediaPlan();
            if (mediaplan == null)
                return;

            // Handlers are detached from the old items before the list is cleared, so items from
            // earlier menus no longer run SpotItem_Click.
            foreach (ToolStripMenuItem item in HorizontalGridSmallContextMenu.Items)
            {
                item.Click -= SpotItem_Click;
            }

            HorizontalGridSmallContextMenu.Items.Clear();


            Pair<int, int> link = GetSelectedGridBlock(HorizontalGrid);

            GridBlock block = GetGridBlock(link);
            if (block == null)
                return;

            List<ReferenceSet<Phonogram>.ReferenceItem> mediaplanSpots = new List<ReferenceSet<Phonogram>.ReferenceItem>();
            foreach (ReferenceSet<Phonogram>.ReferenceItem spot in block.Phonograms)
            {
                if (spot.Value.MediaPlan == mediaplan)
                    mediaplanSpots.Add(spot);
            }

            // With exactly one matching spot the action runs at once, through the same click
            // handler the menu would use, with no menu shown.
            if (mediaplanSpots.Count == 1)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(mediaplanSpots[0].Value.PlanIdentifier);
                item.Tag = new Pair<ShortCutType, ReferenceSet<Phonogram>.ReferenceItem>(type, mediaplanSpots[0]);
                SpotItem_Click(item, EventArgs.Empty);
                return;
            }

            // Each menu item carries the shortcut type and its spot in the Tag, which
            // SpotItem_Click reads.
            foreach (ReferenceSet<Phonogram>.ReferenceItem spot in mediaplanSpots)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(spot.Value.PlanIdentifier);
                item.Tag = new Pair<ShortCutType, ReferenceSet<Phonogram>.ReferenceItem>(type, spot);
                item.Click += SpotItem_Click;
                HorizontalGridSmallContextMenu.Items.Add(item);
            }

            // The menu opens where the last right-click on HorizontalGrid happened, as stored in
            // OnGridMouseClick.
            HorizontalGridSmallContextMenu.Show(HorizontalGrid, ContextMenuPosition);
        }
    }
}
