/*
 * Handles the spots list of the advertising schedule form: playing a spot's audio, editing its
 * properties, deleting it, copying it, and switching toolbar buttons on or off as the selection
 * changes. The stored per-plan lists in MediaplanSpots and the blocks of advertisingGridView hold
 * references to the same spots, so each edit updates both, then redraws and marks the form
 * changed. Block-type filter buttons and shortcut commands both end in VisibleCellsByFilters or
 * CheckItem. RegisterShortcutEvents and UnRegisterShortcutEvents use the same ShortcutId and
 * CallEvent handler, so removal matches what registration added. CallEvent dispatches a shortcut
 * only when its object id equals this form's ShortcutId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using MediaPlanner.ObjectModel;
using MediaPlanner.Utilities;

using Solrovan.Sys;

using SourceGrid;
using SourceGrid.Cells;
using SourceGrid.Cells.Controllers;
using SourceGrid.Cells.Views;
using SourceGrid.Cells.Editors;
using storm.controls;

using MediaPlanner.Properties;
using System.Security.Cryptography;
namespace MediaPlanner.Forms
{
    public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
    {
        /// <summary>
        /// Chooses what to play: a federal spot as is, otherwise its AvailableLocalSpot, falling
        /// back to the spot itself. It then makes two passes over the inner items: the first checks
        /// every external item for RemovedFlag, the second checks each file on disk and asks the
        /// callback table to play it. If a file is missing partway through, the earlier items have
        /// already been sent for playback.
        /// </summary>
        private void PlayPhonogram(Phonogram ph)
        {
            if (ph == null)
            {
                CurrentComponent.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Resources.Str_SpotDoesNotExist);
                return;
            }

            Phonogram phonogram = ph.IsFederalSpot ? ph : ph.AvailableLocalSpot ?? ph;
            if (phonogram == null)
            {
                CurrentComponent.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Resources.Str_MultilocalSpotDoesNotExist);
                return;
            }

            // This pass finishes before any playback request, so one removed item anywhere blocks
            // the whole spot.
            foreach (var phonogramItem in phonogram.InnerPhonograms.Items)
                if (phonogramItem is ExternalPhonogram)
                {
                    var deletedPhonogram = (ExternalPhonogram) phonogramItem;
                    if (deletedPhonogram.RemovedFlag)
                    {
                        MessageBox.Show(Resources.Str_PhonogramDeleted, Resources.Str_Warning);
                        return;
                    }
                }
            foreach (var phonogramItem in phonogram.InnerPhonograms.Items)
            {
                if (phonogramItem is ExternalPhonogram)
                {
                    var audioSpot = (ExternalPhonogram)phonogramItem;
                    if (audioSpot == null)
                        continue;

                    // A null file name becomes an empty string, which File.Exists reports as
                    // false, so it gets the missing-file warning.
                    var path = (audioSpot.FileName ?? string.Empty).Trim();
                    if (!File.Exists(path))
                    {
                        MessageBox.Show(
                            Resources.Str_SpotNotExist, Resources.Str_Warning, MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        return;
                    }

                    // The form's window handle is passed as an int, together with the id of the
                    // external item.
                    CurrentComponent.CallbackTable.PlayTrailer(Handle.ToInt32(), audioSpot.Id);
                }
            }
        }

        /// <summary>
        /// Walks every plan's stored list and replaces the first entry whose hash code equals ph's,
        /// either a direct order in the list or the Spot of one of its substitution entries.
        /// Matching uses Phonogram.GetHashCode, not reference identity. The method returns at the
        /// first match, so at most one occurrence is replaced.
        /// </summary>
        private void UpdateMediaplanSpot(Phonogram ph)
        {
            foreach (var spot in MediaplanSpots)
            {
                for (int i = 0; i < spot.Value.Count; ++i)
                {
                    // прямой заказ
                    var mediaplanSpot = spot.Value[i];
                    if (mediaplanSpot.GetHashCode() == ph.GetHashCode())
                    {
                        spot.Value[i] = ph;
                        return;
                    }
                    // заказ замены или мультиполосного ролика
                    foreach (var r in mediaplanSpot.SubstSpots)
                    {
                        if (r.Spot.GetHashCode() == ph.GetHashCode())
                        {
                            r.Spot = ph;
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only the column for CurrentDate is touched. Unlike UpdateMediaplanSpot it does not stop
        /// at a match: it replaces every matching reference and substitution in every row of that
        /// column.
        /// </summary>
        private void UpdateVerticalGridSpots(Phonogram ph)
        {
            var columnIndex = GetGridBlockIndexByDate(CurrentDate);
            for (var i = 0; i < advertisingGridView.RowsCount; ++i)
            {
                var block = advertisingGridView.GetBlock(columnIndex, i);
                if (block == null)
                    continue;

                foreach (var reference in block.Phonograms)
                {
                    var blockSpot = reference.Value;
                    // blockSpot still holds the old value, so the substitution list scanned below
                    // is the one on the replaced object.
                    if (blockSpot.GetHashCode() == ph.GetHashCode())
                            reference.Value = ph;

                    foreach (var r in blockSpot.SubstSpots)
                            if (r.Spot.GetHashCode() == ph.GetHashCode())
                                r.Spot = ph;
                }
            }
        }
        /// <summary>
        /// The order matters: attributes are saved and durations recomputed through the data
        /// accessor first. The new object is then swapped into the stored lists and into the
        /// current-date grid column. After that the plan reloads its phonograms, and
        /// ResetBindings(false) refreshes the spots grid values without rebuilding its columns.
        /// </summary>
        private void ChangeSpotProps(Phonogram ph)
        {
            CurrentComponent.DataAccessor.UpdatePhonogramAtrributes(ph);
            CurrentComponent.DataAccessor.UpdatePhonogramsDuration();

            // обновить хранимый
            UpdateMediaplanSpot(ph);
            // обновить на гридах
            UpdateVerticalGridSpots(ph);
            ph.MediaPlan.ReloadPhonograms(); // требуется для обновления заказов на не выбраном медиаплане
            SpotsGridBindingSource.ResetBindings(false);
        }

        // ------------- WORK WITH SPOTS -------------
        private void playTrailerToolStripButton_Click(object sender, EventArgs e)
        {
            // Returns quietly with no selection. The bound item is cast to Phonogram before the
            // null check.
            if (SpotsGrid.SelectedRows.Count == 0) return; 
            Phonogram ph = (Phonogram)SpotsGrid.SelectedRows[0].DataBoundItem;
		    if (ph == null)
            {
                CurrentComponent.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Resources.Str_SpotDoesNotExist);
                return;
            }
            PlayPhonogram(ph);
        }

        private void removeTrailerToolStripButton_Click(object sender, EventArgs e)
        {
            // The checks run in this order: null item, locked plan, presence in the
            // BusinessProcess version, a selected plan, and confirmation if the spot is in the
            // grid. Only after all of them does anything change.
            Phonogram ph = (Phonogram)SpotsGrid.SelectedRows[0].DataBoundItem;
            if (ph == null)
            {
                CurrentComponent.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Resources.Str_SpotDoesNotExist);
                return;
            }

            // если медиаплан на прием, то удалить заказ нельзя
            if (IsObjectLocked(ph.MediaPlan.Id))
            {
                MessageBox.Show(Resources.Str_SpotDoesNotRemoveBecauseLocked, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // если заказ есть в версиях, то его нельзя удалить
            if (CurrentComponent.DataAccessor.SpotExistsInVersion(ph, (int)MediaPlanVersion.BusinessProcess))
            {
                MessageBox.Show(Resources.Str_SpotDoesNotRemove, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var mediaPlan = GetSelectedMediaPlan();
            if (mediaPlan == null)
            {
                MessageBox.Show(Resources.Str_MediaplanIsNotSelected, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // если заказ находится в сетке, запросить подтверждение удаления
            if (advertisingGridView.CheckInUse(ph))
                if (DialogResult.Cancel == MessageBox.Show(Resources.Str_ConfirmToDeleteSpot_Text, 
                    Resources.Str_ConfirmToDeleteSpot_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                    return;

            // Scans every cell of the grid. FindReference is given a predicate that matches by
            // PlanNumber and MediaPlan rather than by hash code, either on the order itself or on
            // one of its substitutions. For each block, only the one reference that FindReference
            // returns is passed to RemoveSpot.
            for (var r = 0; r != advertisingGridView.Rows.Count; ++r)
                for (var c = 0; c != advertisingGridView.ColumnsCount; ++c)
                {
                    var block = advertisingGridView.GetBlock(c, r);
                    if (block == null)
                        continue;
                    
                    ReferenceSet<Phonogram>.ReferenceItem orders;
                    var phonograms = block.Phonograms;

                    orders = phonograms.FindReference((phRef) => {
                        if (phRef.Value.PlanNumber == ph.PlanNumber && phRef.Value.MediaPlan == ph.MediaPlan)
                            return true;
                        foreach(var item in phRef.Value.SubstSpots)
                        {
                            if (item.Spot.PlanNumber == ph.PlanNumber && item.Spot.MediaPlan == ph.MediaPlan)
                                return true;
                        }
                        return false;
                    });
                    if (orders != null)
                    {
                        advertisingGridView.RemoveSpot(block, orders);
                    }
                }


            // найти в хранимых спотах
            MediaplanSpots[mediaPlan.Id].Remove(ph);
            
            // Renumbers the remaining spots so their numbers stay contiguous. Example: with
            // numbers 1,2,3,4, removing 2 turns 3 into 2 and 4 into 3, giving 1,2,3. The copy
            // command numbers new spots as the maximum plus one.
            short removingPhonogramId = ph.PlanNumber;
            // изменить айдишники, большие чем у спота
            foreach (var item in MediaplanSpots[mediaPlan.Id])
                if (item.PlanNumber > removingPhonogramId)
                    item.PlanNumber -= 1;

            // Recomputes the button states for whatever row is selected after the removal.
            OnSpotGridSelectionChanged(this, EventArgs.Empty);
            SpotsGrid.Invalidate();

            // Both grids are redrawn, the vertical grid's selection is cleared, and the form is
            // marked as changed.
            RedrawAllHorizontalCells();
            

            RedrawVerticalGridRows(true);
            VerticalGrid.Selection.ResetSelection(true);

            IndicateChanges(true);}



        /// <summary>
        /// Opens the property editor on the selected spot's AvailableLocalSpot, or on the spot
        /// itself when there is none. Unlike PlayPhonogram, there is no federal-spot branch here.
        /// </summary>
        private void ShowSpotProps()
        {
            Phonogram ph = (Phonogram)SpotsGrid.SelectedRows[0].DataBoundItem;
            if (ph == null)
            {
                CurrentComponent.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Resources.Str_SpotDoesNotExist);
                return;
            }

            Phonogram parentSpot = ph;
            Phonogram currentPhonogram = parentSpot.AvailableLocalSpot ?? parentSpot;
            SpotPropertyChange(currentPhonogram);
        }

        private void changeTrailerToolStripButton_Click(object sender, EventArgs e)
        {
            ShowSpotProps();
        }

        private void createSpotCopyToolStripButton_Click(object sender, EventArgs e)
        {
            // The copy gets the next free plan number in the selected plan's stored list.
            Phonogram ph = (Phonogram)SpotsGrid.SelectedRows[0].DataBoundItem; 
            if (ph == null)
            {
                CurrentComponent.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, Resources.Str_SpotDoesNotExist);
                return;
            }
            short maxl = 0;
            short maxi = 0;
            var mediaPlan = GetSelectedMediaPlan();
            if (mediaPlan == null)
                return;

            // Stops with an error when the plan has no stored list, because the numbering below
            // reads that list.
            if (!MediaplanSpots.ContainsKey(mediaPlan.Id))
            {
                MessageBox.Show(Resources.Str_SpotAdditionError, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

              // найти порядковый номер
            mediaPlan.ReloadPhonograms();     
            // maxi becomes the largest stored PlanNumber, or 0 for an empty list.
            foreach (var phonogram in MediaplanSpots[mediaPlan.Id])
            {
                if (phonogram.PlanNumber > maxi)
                    maxi = phonogram.PlanNumber;
            }
            // maxl stays 0, so the result is maxi + 1. Example: numbers 1,2,5 give 6, and an empty
            // list gives 1.
            short planNumber = (short) (Math.Max(maxl, maxi) + 1);

            // Apart from Id, which is set to 0, and the new plan number, every field comes from
            // DeepClone. The copy is then added to the selected plan.
            var copy = ph.DeepClone();
            copy.Id = 0;
            copy.PlanNumber = planNumber;
            AddPhonogram(mediaPlan.Id, copy);
        }



        // ------------- ONLY SPOTS GRID ROUTINES -------------
        private void OnSpotGridSelectionChanged(object sender, EventArgs e)
        {
            // Does nothing while RebuildProcessData is set.
            if (RebuildProcessData)
                return;
            
            // Base rules: add needs only-selected-plan mode and a selected local plan. Remove and
            // copy need a selection and that mode. Change and play need a selection.
            // Change-federal starts off.
            bool selected = SpotsGrid.SelectedRows.Count > 0;

            var mediaPlan = GetSelectedMediaPlan();
            addTrailerBtn.Enabled = OnlySelectedMediaplanSpots && mediaPlan != null && mediaPlan.PlanType == MediaPlanType.Local;
            changeTrailerToolStripButton.Enabled = selected;
            removeTrailerToolStripButton.Enabled = selected && OnlySelectedMediaplanSpots;
            playTrailerToolStripButton.Enabled = selected;
            createSpotCopyToolStripButton.Enabled = selected && OnlySelectedMediaplanSpots;                     
            changeFederalSpot.Enabled = false;

            // This may turn play off again for sponsoring spots, so it must run after play is
            // enabled above.
            UpdatePlayBtnState();

            // в режиме отображения всех заказов, выбрать в списке медиапланов строку,
            // которая соответствует выбраному заказу
            Phonogram phonogram = null;
            if (selected)
            {
                DataGridViewRow selectedPhonogramRow = SpotsGrid.SelectedRows[0];
                phonogram = (Phonogram)selectedPhonogramRow.DataBoundItem;
            }

            // In all-plans mode, selecting a spot moves the plan list's selection to that spot's
            // plan.
            if (!OnlySelectedMediaplanSpots && phonogram != null)
                SelectMediaplan(phonogram.MediaPlan);

            // When a spot is selected, add, remove and copy stay enabled only if its plan is local.
            // Changing the federal spot is offered only for multi-local plans.
            if (phonogram != null)
            {
                // Each button is only ever turned off here, never on, so the base rules above
                // still apply.
                addTrailerBtn.Enabled = phonogram.MediaPlan.PlanType == MediaPlanType.Local ? addTrailerBtn.Enabled : false;
                removeTrailerToolStripButton.Enabled = phonogram.MediaPlan.PlanType == MediaPlanType.Local ? removeTrailerToolStripButton.Enabled : false;
                createSpotCopyToolStripButton.Enabled = phonogram.MediaPlan.PlanType == MediaPlanType.Local ? createSpotCopyToolStripButton.Enabled : false;
                changeFederalSpot.Enabled = phonogram.MediaPlan.PlanType == MediaPlanType.MultiLocal;
            }
        }

        private void UpdatePlayBtnState()
        {
            // Leaves the play button unchanged when there is no selection or no bound item.
            if (SpotsGrid.SelectedRows.Count <= 0)
                return;
            var ph = (Phonogram) SpotsGrid.SelectedRows[0].DataBoundItem;
            if (ph == null)
                return;
            // Sponsoring spots cannot be played; every other template keeps play enabled.
            playTrailerToolStripButton.Enabled = ph.Type.Template != SpotType.SponsoringSpot;
        }

        /// <summary>
        /// Обработка событий кликов на кнопках-фильтрах
        /// </summary>
        private void onlyFilledRowsBtn_Click(object sender, EventArgs e)
        {
            // Each filter button only triggers VisibleCellsByFilters, which reads the current
            // Checked states of the buttons.
            VisibleCellsByFilters();
        }

        private void advertisingBlocksBtn_Click(object sender, EventArgs e)
        {
            VisibleCellsByFilters();
        }

        private List<GridBlockType> GetVisibleBlockTypes()
        {
            // Adds one block type for each checked filter button. The list is empty when none is
            // checked.
            List<GridBlockType> result = new List<GridBlockType>();
            if (advertisingBlocksBtn.Checked)
                result.Add(GridBlockType.Advertisement);
            if (newsBlocksBtn.Checked)
                result.Add(GridBlockType.News);
            if (showBlocksBtn.Checked)
                result.Add(GridBlockType.Show);
            if (musicBlocksBtn.Checked)
                result.Add(GridBlockType.Music);
            if (untypedBlocksBtn.Checked)
                result.Add(GridBlockType.Undefined);
            
            return result;
        }
        private bool IsBlockByTypeVisible(GridBlock block)
        {
            // The list is rebuilt on every call. The result is false for a null block or for a
            // type that is not in it.
            var currentVisibleBlockTypes = GetVisibleBlockTypes();
            return currentVisibleBlockTypes.Exists(
                (blockType) => (block != null && block.Type == blockType));
        }
        private void showConflictButton_Click(object sender, EventArgs e)
        {
            VisibleCellsByFilters();
        }

        private void OnGridViewBlockChanged(GridBlock block)
        {
            // Any block change marks the form as changed and refreshes the close-day button title.
            IndicateChanges(true);
            UpdateClosedDayButtonTitle();
        }


        #region - Shortcuts -
        public void RegisterShortcutEvents(MediaPlannerControl mpComponent)
        {
            // A null component is ignored. Every shortcut is registered under the same ShortcutId
            // with CallEvent as its handler.
            if (mpComponent == null)
                return;

            var id = ShortcutId;

            // добавить 
            mpComponent.CreateShortcutEvent(id, ShortCutType.ToolsAddNewOrderMenu, CallEvent);
            
            // удалить 
            mpComponent.CreateShortcutEvent(id, ShortCutType.ToolsDeleteOrderMenu, CallEvent);

            // выбор режима работы
            mpComponent.CreateShortcutEvent(id, ShortCutType.ModeList, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.ModeOrdersData, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.ModeTelecastAndVersion, CallEvent);

            // выбор глубины отображения
            mpComponent.CreateShortcutEvent(id, ShortCutType.DepthCurWeek, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.DepthTwoWeeks, CallEvent);
            // The mediaplan-period and campaign-period depth shortcuts are registered only when
            // the ACC_MP_GRID_MODE permission check passes.
            if (mpComponent.CheckPermission(RIGHTS.ACC_MP_GRID_MODE, true))
            {
                mpComponent.CreateShortcutEvent(id, ShortCutType.DepthMediaplanPeriod, CallEvent);
                mpComponent.CreateShortcutEvent(id, ShortCutType.DepthCampaignPeriod, CallEvent);
            }
            mpComponent.CreateShortcutEvent(id, ShortCutType.DepthMonth, CallEvent);

            // фильтр по типу блока
            mpComponent.CreateShortcutEvent(id, ShortCutType.FilterOperativeBlock, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.FilterNewsBlock, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.FilterShowBlock, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.FilterMusicBlock, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.FilterUntypedBlock, CallEvent);

            // сменить на выделенных рядах
            mpComponent.CreateShortcutEvent(id, ShortCutType.HighLightedRowsEdit, CallEvent);

            // переносить
            mpComponent.CreateShortcutEvent(id, ShortCutType.ToolsShiftOrderMenu, CallEvent);

            // закрыть день
            mpComponent.CreateShortcutEvent(id, ShortCutType.ToolsCloseDayMenu, CallEvent);

            mpComponent.CreateShortcutEvent(id, ShortCutType.ToolsChangeHighlightedRows, CallEvent);

            // фильтры
            mpComponent.CreateShortcutEvent(id, ShortCutType.ToggleViewToolbar, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.ToggleViewFilters, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.ToggleViewOnlyExisting, CallEvent);
            mpComponent.CreateShortcutEvent(id, ShortCutType.ToggleViewOnlyConflicted, CallEvent);
        }

        public void UnRegisterShortcutEvents(MediaPlannerControl mpComponent)
        {
            // Mirrors RegisterShortcutEvents with the same id and handler.
            if (mpComponent == null)
                return;

            var id = ShortcutId;

            // добавить спот
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ToolsAddNewOrderMenu, CallEvent);

            // удалить спот
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ToolsDeleteOrderMenu, CallEvent);

            // выбор режима работы
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ModeList, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ModeOrdersData, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ModeTelecastAndVersion, CallEvent);

            // выбор глубины отображения
            mpComponent.RemoveShortcutEvent(id, ShortCutType.DepthCurWeek, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.DepthTwoWeeks, CallEvent);
            // Removes both period depth shortcuts whatever the permission, including when they
            // were never registered.
            mpComponent.RemoveShortcutEvent(id, ShortCutType.DepthMediaplanPeriod, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.DepthCampaignPeriod, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.DepthMonth, CallEvent);

            // фильтр по типу блока
            mpComponent.RemoveShortcutEvent(id, ShortCutType.FilterOperativeBlock, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.FilterNewsBlock, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.FilterShowBlock, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.FilterMusicBlock, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.FilterUntypedBlock, CallEvent);

            // сменить на выделенных рядах
            mpComponent.RemoveShortcutEvent(id, ShortCutType.HighLightedRowsEdit, CallEvent);

            // переносить
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ToolsShiftOrderMenu, CallEvent);

            // закрыть день
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ToolsCloseDayMenu, CallEvent);

            mpComponent.RemoveShortcutEvent(id, ShortCutType.ToolsChangeHighlightedRows, CallEvent);

            // фильтры
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ToggleViewToolbar, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ToggleViewFilters, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ToggleViewOnlyExisting, CallEvent);
            mpComponent.RemoveShortcutEvent(id, ShortCutType.ToggleViewOnlyConflicted, CallEvent);
        }

        private void CallEvent(object sender, EventArgs e)
        {
            MpShortcut shortCut = null;
            // Accepts either a menu item whose Tag holds the MpShortcut, or the MpShortcut itself.
            // Any other sender leaves shortCut null and is ignored.
            if (sender is ToolStripMenuItem)
            {
                var item = (ToolStripMenuItem)sender;
                // A null Tag leaves shortCut null. A Tag of any other type makes this cast throw
                // InvalidCastException.
                shortCut = (MpShortcut)item.Tag;
            }
            else if (sender is MpShortcut)
                shortCut = (MpShortcut)sender;
            
            if (shortCut == null)
                return;
            // Shortcuts that carry a different object id are skipped, so only commands meant for
            // this form act here.
            if (shortCut.ShortCutObjectId != ShortcutId)
                return;

            switch (shortCut.ShortCutType)
            {
                // создать спот
                case ShortCutType.ToolsAddNewOrderMenu:
                    // Add and delete act on HorizontalGrid.
                    AddSpot(this.HorizontalGrid);
                    break;

                // удалить спот            
                case ShortCutType.ToolsDeleteOrderMenu:
                    RemoveSpots(this.HorizontalGrid);
                    break;

                // выбор режима работы
                case ShortCutType.ModeList:
                case ShortCutType.ModeOrdersData:
                case ShortCutType.ModeTelecastAndVersion:

                // выбор глубины отображения
                case ShortCutType.DepthCurWeek:
                case ShortCutType.DepthTwoWeeks:
                case ShortCutType.DepthMonth:
                case ShortCutType.DepthMediaplanPeriod:
                case ShortCutType.DepthCampaignPeriod:

                // фильтр по типу блока
                case ShortCutType.FilterOperativeBlock:
                case ShortCutType.FilterNewsBlock:
                case ShortCutType.FilterShowBlock:
                case ShortCutType.FilterMusicBlock:
                case ShortCutType.FilterUntypedBlock:
                    CheckItem(shortCut.ShortCutType);
                    break;

                // сменить на выделенных рядах
                case ShortCutType.HighLightedRowsEdit:
                    ChangeAtSelection();
                    break;

                // фильтры
                case ShortCutType.ToggleViewOnlyExisting:
                    // Flips the button state first, then reapplies the filters so the grid follows
                    // the new state.
                    onlyFilledRowsBtn.Checked = !onlyFilledRowsBtn.Checked;
                    VisibleCellsByFilters();
                    break;
                    
                case ShortCutType.ToggleViewOnlyConflicted:
                    showConflictButton.Checked = !showConflictButton.Checked;
                    VisibleCellsByFilters();
                    break;
                    
                // Registered types with no case above, such as shift, close day, change
                // highlighted rows and the toolbar and filter-panel toggles, do nothing in this
                // method.
                default:
                    break;
            }
        }

        #endregion

    }
}
