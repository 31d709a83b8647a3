/*
 * Runs the status strip, the conflict and spot-discount panels, grid colours and mouse bindings,
 * block-type filters, row navigation and closing for the media plan editor. statusButtons maps
 * each MediaPlanStatus to a progress button: InitStatuses builds it, SetAllowedStatuses enables
 * the allowed transitions, and statusButton_Click confirms a change, applies it and toggles the
 * buttons. Closing always passes through Close(saveData, call_close). WndProc, the cancel button
 * and FormClosing reach it through CheckChangesWhileClosing or directly. formState is set to
 * Closing before base.Close, so any close request that arrives during that call passes without a
 * second save prompt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Solrovan.Sys;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using storm.controls;
using storm.controls.planningGrid;

namespace MediaPlanner.Forms
{
  
    public partial class MediaPlanForm : Form, IMediaPlanEditor, IEditForm
    {
        
        /// <summary>
        /// Fills the conflicts list for the active cell. The first entry is date, row start time,
        /// and block duration and phonogram count when a block exists; the cell's conflict
        /// descriptions follow. The list stays empty when the active cell is not visible or lies
        /// outside the data.
        /// </summary>
        private void RefreshConflicts()
        {
            if (!planningGrid.IsVisibleExternalLocation(planningGrid.ActiveCell))
            {
                conflicts.Items.Clear();

                return;
            }

            // The rest of the method indexes mediaGridView by this location from GetRealLocation,
            // not by the raw ActiveCell.
            var activeCell = planningGrid.GetRealLocation(planningGrid.ActiveCell);

            // This clear covers the visible-cell path; the early return above does its own clear.
            conflicts.Items.Clear();

            // A negative row or column means no active cell, so the list stays empty.
            if (activeCell.Column >= 0 && activeCell.Row >= 0 && mediaGridView.Rows.Count > 0)
            {
                var date = mediaGridView.GetColumnDate(activeCell.Column);
                var currentRow = mediaGridView.Rows[activeCell.Row];

                var sb = new StringBuilder();

                // Hours and minutes are zero-padded around the culture's time separator; a row
                // starting at 7:05 with ":" as separator shows "07:05" after the short date.
                sb.AppendFormat("{0} {1:D2}{2}{3:D2}", date.ToShortDateString(), currentRow.From.Hours, CultureInfo.CurrentUICulture.DateTimeFormat.TimeSeparator, currentRow.From.Minutes);

                GridBlock block = null;

                // GetBlock is only called after HasBlock confirms a block, so block stays null for
                // empty cells.
                if (mediaGridView.HasBlock(activeCell.Column, activeCell.Row))
                {
                    block = mediaGridView.GetBlock(activeCell.Column, activeCell.Row);
                }

                if (block != null)
                {
                    // Duration is in milliseconds; 95000 ms becomes 1 min 35 s and is shown as
                    // "01:35".
                    var timeSpan = TimeSpan.FromMilliseconds(block.Duration);

                    sb.AppendFormat(
                        ". {0}: {1:D2}{2}{3:D2}. {4}: {5}",
                        Resources.Str_Duration,
                        (int)timeSpan.TotalMinutes,
                        CultureInfo.CurrentUICulture.DateTimeFormat.TimeSeparator,
                        timeSpan.Seconds,
                        Resources.Str_Phonograms,
                        mediaGridView.GetPhonograms(block, true).Count);
                }

                conflicts.Items.Add(sb.ToString());

                foreach (var conflict in mediaGridView.GetConflicts(activeCell.Row, activeCell.Column))
                {
                    conflicts.Items.Add(conflict.FullDescription);
                }
            }
        }

        /// <summary>
        /// Rebuilds the spot discount grid for the block under the active cell: one row per pair of
        /// matching spot and applicable discount. Two spots and three spot discounts give six rows;
        /// no block gives an empty list.
        /// </summary>
        private void RefreshSpotsDiscount()
        {
            var loc = planningGrid.GetRealLocation(planningGrid.ActiveCell);

            // Unlike RefreshConflicts there is no HasBlock check; a null result just leaves
            // viewItems empty.
            var block = mediaGridView.GetBlock(loc.Column, loc.Row);

            var viewItems = new List<SpotDiscountView>();

            if (block != null)
            {
                var schedule = (Schedule)schedulesComboBox.SelectedItem;

                // The selected index of the version combo is compared directly with each
                // phonogram's Version number.
                var version = showVersions.SelectedIndex;

                // Only spots of the selected version that belong to this form's media plan are
                // listed.
                foreach (var spot in block.Phonograms.Where(x => x.Version == version && x.Value.MediaPlan == MediaPlan))
                {
                    // Only tariffication discounts whose base type is SpotDiscount and which are
                    // not special are paired with each spot.
                    viewItems.AddRange(tariffication.Discounts
                        .Where(x => x.Discount.Type.BaseDiscountType == BaseDiscountType.SpotDiscount 
                                    && !x.Discount.Type.IsSpecialDiscount())
                        .Select(x => new SpotDiscountView(schedule, spot, x)));
                }
            }

            // Replacing the binding source's DataSource with a new list, then invalidating, makes
            // the grid show the new rows.
            spotDiscountsSource.DataSource = viewItems;

            spotDiscountsGrid.Invalidate();
        }
        
        /// <summary>
        /// Copies every colour, mouse binding and trailer style from component.Settings onto
        /// planningGrid. It is called again from Settings_Changed, so each setting must be assigned
        /// here to take effect without reopening the form.
        /// </summary>
        private void RefreshGridColors()
        {
            planningGrid.FullCellColor = component.Settings.FullCellColor;
            planningGrid.FullCellOutlineColor = component.Settings.FullCellOutlineColor;
            planningGrid.EmptyCellColor = component.Settings.EmptyCellColor;
            planningGrid.PartialCellColor = component.Settings.PartialCellColor;
            planningGrid.DisabledCellColor = component.Settings.DisabledCellColor;
            planningGrid.ConflictColor = component.Settings.ConflictColor;
            planningGrid.CommaColor = component.Settings.CommaColor;
            planningGrid.WeekendCellColor = component.Settings.WeekendCellColor;
            planningGrid.ClosedDayCellColor = component.Settings.ClosedDayCellColor;

            planningGrid.FirstOccupiedColor = component.Settings.FirstInBlockCellColor;
            planningGrid.SecondOccupiedColor = component.Settings.SecondInBlockCellColor;
            planningGrid.ThirdOccupiedColor = component.Settings.ThirdInBlockkCellColor;
            planningGrid.LastOccupiedColor = component.Settings.LastInBlockCellColor;

            // Version 0 and version 1 are drawn in the manager and traffic-manager colours;
            // ApplyVersion switches between these two versions.
            planningGrid.SetVersionColor(0, component.Settings.ManagerVersionColor);
            planningGrid.SetVersionColor(1, component.Settings.TrafficManagerVersionColor);

            var mouseActions = new List<MouseActionBinding>();

            // Each settings entry becomes one binding, so a setting that lists two button
            // combinations produces two bindings for the same action.
            mouseActions.AddRange(GetBindings(BaseGridMouseActions.NewSelection, component.Settings.NewSelectionButtons));
            mouseActions.AddRange(GetBindings(BaseGridMouseActions.AddSelection, component.Settings.AddSelectionButtons));
            mouseActions.AddRange(GetBindings(BaseGridMouseActions.BeginDragDrop, component.Settings.BeginDragDropButtons));

            // The complete binding array is handed to the grid in one call.
            planningGrid.SetMouseActionBindings(mouseActions.ToArray());

            var clickActions = new List<ClickActionBinding>();

            clickActions.AddRange(GetBindings(BaseGridClickActions.ShowContextMenu, component.Settings.ContextMenuButtons));
            clickActions.AddRange(GetBindings(PlanningGridClickActions.AddTrailer, component.Settings.AddTrailerButtons));
            clickActions.AddRange(GetBindings(SpecialClickActions.SetReleasedPhonograms, component.Settings.SetPhonogramReleasedClick));
            clickActions.AddRange(GetBindings(SpecialClickActions.SetNotReleasedPhonograms, component.Settings.SetPhonogramNotReleasedClick));

            planningGrid.SetClickActionBindings(clickActions.ToArray());

            clickActions = new List<ClickActionBinding>();

            clickActions.AddRange(GetBindings(BaseGridClickActions.ShowContextMenu, component.Settings.ContextMenuButtons));
            clickActions.AddRange(GetBindings(SpecialClickActions.SetReleasedPhonograms, component.Settings.SetPhonogramReleasedClick));
            clickActions.AddRange(GetBindings(SpecialClickActions.SetNotReleasedPhonograms, component.Settings.SetPhonogramNotReleasedClick));

            // Trailer styles are keyed by the PlanningGridStyleSettings constants; each key here
            // gets the style from the matching setting.
            planningGrid.TrailerStyles[PlanningGridStyleSettings.UnknownTrailer] = component.Settings.DefaultTrailerStyle;
            planningGrid.TrailerStyles[PlanningGridStyleSettings.ReleasedTrailer] = component.Settings.ReleasedTrailerStyle;
            planningGrid.TrailerStyles[PlanningGridStyleSettings.NotReleasedTrailer] = component.Settings.NotReleasedTrailerStyle;
            planningGrid.TrailerStyles[PlanningGridStyleSettings.BonusTrailer] = component.Settings.BonusReleaseStyle;
            planningGrid.TrailerStyles[PlanningGridStyleSettings.MediaPlanTrailerInTimeState] = component.Settings.MediaPlanSpotsInTimeStateStyle;
        }

        /// <summary>
        /// The query is lazy: the bindings are made when AddRange enumerates it. Each settings entry
        /// yields one binding.
        /// </summary>
        private IEnumerable<MouseActionBinding> GetBindings(MouseAction action, IEnumerable<MouseButtonInfo> buttons)
        {
            return from button in buttons
                   select new MouseActionBinding(action, button);
        }

        /// <summary>
        /// Same lazy projection as the mouse overload, producing click bindings.
        /// </summary>
        private IEnumerable<ClickActionBinding> GetBindings(ClickAction action, IEnumerable<MouseClickInfo> buttons)
        {
            return from button in buttons
                   select new ClickActionBinding(action, button);
        }

        /// <summary>
        /// Routes WM_CLOSE through the unsaved-changes check before the base handler sees it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int wmClose = 0x0010;

            if (m.Msg == wmClose)
            {
                // Returning without calling base drops the message, so the form stays open when
                // the user cancels the save prompt.
                if (!CheckChangesWhileClosing())
                {
                    return;
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// With Apply enabled there are unsaved changes, so the user is asked what to do; otherwise
        /// the form closes without saving.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            if (applyButton.Enabled)
            {
                CheckChangesWhileClosing();
            }
            else
            {
                Close(false, true);
            }
        }

        /// <summary>
        /// Returns true when closing may go ahead. It returns at once when a close is already in
        /// progress or there are no unsaved changes. Otherwise it asks Yes/No/Cancel: Cancel
        /// returns false and Yes saves through Close(true, true). No discards through Close(false,
        /// true).
        /// </summary>
        private bool CheckChangesWhileClosing()
        {
            // The comparison relies on Closing ordering at or before Closed in FormState, so both
            // states skip the prompt.
            if (formState >= FormState.Closing)
            {
                return true;
            }

            var result = DialogResult.No;

            if (applyButton.Enabled)
            {
                result = MessageBox.Show(
                    Resources.Str_SaveChangesText,
                    Resources.Str_SaveChangesTitle,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                   
                // A lock error means the plan cannot be saved, so Yes turns into a close without
                // saving after the error message.
                if (result == DialogResult.Yes && lockEditor.ContainsError)
                {
                    MessageBox.Show(
                        String.Format("{0}:\n{1}\n{2}", Resources.Str_ExceptionHappen, lockEditor.ErrorText, Resources.Str_MpCloseWithoutSave), 
                        Resources.Str_Alert, 
                        MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                   
                    Close(false, true);
                    // The form has already been closed by the call above, so false stops WndProc
                    // from passing the original close message on.
                    return false;
                }

                Close(result == DialogResult.Yes, true);
            }

            return true;
        }

        /// <summary>
        /// Any close not ending in OK (user close, cancel, abort) discards grid edits, reloads
        /// owners and restores status through Close(false, false). That call does not call
        /// base.Close again because the form is already closing.
        /// </summary>
        private void MediaPlanForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                if (mediaGridView != null)
                {
                    mediaGridView.RejectChanges();
                }

                MediaPlan.PrepareOwnersFromDb();

                Close(false, false);
            }

            if (!objectsDisposed && lockEditor != null)
            {
                // The plan lock is released on every close, saved or not, unless the objects were
                // already disposed.
                lockEditor.Unlock();
            }
        }

        /// <summary>
        /// Moves the active cell one row up, keeping its column; row 0 stays put.
        /// </summary>
        private void scrollUpButton_Click(object sender, EventArgs e)
        {
            if (planningGrid.ActiveCell.Row > 0)
            {
                planningGrid.ActiveCell = new CellLocation(planningGrid.ActiveCell.Row - 1, planningGrid.ActiveCell.Column);
            }
        }

        private void scrollTopButton_Click(object sender, EventArgs e)
        {
            if (planningGrid.ActiveCell.Row > 0)
            {
                planningGrid.ActiveCell = new CellLocation(0, planningGrid.ActiveCell.Column);
            }
        }

        /// <summary>
        /// count is the last visible row index: with 10 visible rows it is 9, so row 8 moves to 9
        /// and row 9 stays. A row of -1 (no active cell) never moves.
        /// </summary>
        private void scrollDownButton_Click(object sender, EventArgs e)
        {
            var count = (mediaGridView.GetVisibleRowsCount() - 1);

            if (planningGrid.ActiveCell.Row < count && planningGrid.ActiveCell.Row >= 0)
            {
                planningGrid.ActiveCell = new CellLocation(planningGrid.ActiveCell.Row + 1, planningGrid.ActiveCell.Column);
            }
        }

        /// <summary>
        /// Jumps straight to the last visible row under the same bounds as scrollDownButton_Click.
        /// </summary>
        private void scrollBottomButton_Click(object sender, EventArgs e)
        {
            var count = mediaGridView.GetVisibleRowsCount() - 1;

            if (planningGrid.ActiveCell.Row < count && planningGrid.ActiveCell.Row >= 0)
            {
                planningGrid.ActiveCell = new CellLocation(count, planningGrid.ActiveCell.Column);
            }
        }
      
        /// <summary>
        /// Creates one progress button per status and registers it with progressControl. In
        /// simplified state-check mode Approved and Reserved get no button, so any statusButtons
        /// lookup of those keys must check the same setting. initialStatus must have a button here.
        /// </summary>
        private void InitStatuses()
        {
            statusButtons.Add(MediaPlanStatus.None, progressControl.CreateButton());
            statusButtons.Add(MediaPlanStatus.Agreed, progressControl.CreateButton());

            if (!component.Settings.SimplifiedMediaPlanStateCheck)
            {
                statusButtons.Add(MediaPlanStatus.Approved, progressControl.CreateButton());
                statusButtons.Add(MediaPlanStatus.Reserved, progressControl.CreateButton());
                statusButtons[MediaPlanStatus.Reserved].Text = Resources.Str_MediaPlanReservedStatus;
                statusButtons[MediaPlanStatus.Approved].Text = Resources.Str_MediaPlanApprovedStatus;
            }

            statusButtons.Add(MediaPlanStatus.ToAir, progressControl.CreateButton());
            statusButtons.Add(MediaPlanStatus.Closed, progressControl.CreateButton());
            statusButtons.Add(MediaPlanStatus.Blocked, progressControl.CreateButton());
            

            statusButtons[MediaPlanStatus.None].Text = Resources.Str_MediaPlanNoneStatus;
            statusButtons[MediaPlanStatus.Agreed].Text = Resources.Str_MediaPlanAgreedStatus;
            statusButtons[MediaPlanStatus.ToAir].Text = Resources.Str_MediaPlanToAirStatus;
            statusButtons[MediaPlanStatus.Closed].Text = Resources.Str_MediaPlanClosedStatus;
            statusButtons[MediaPlanStatus.Blocked].Text = Resources.Str_MediaPlanBlockedStatus;


            // Only the status the plan was opened with starts marked Done; SwitchStatus moves the
            // Done mark on later changes.
            statusButtons[initialStatus].Status = ProgressStatus.Done;

            // Every button shares statusButton_Click, which finds its status with GetStatus.
            foreach (var button in statusButtons.Values)
            {
                button.Click += statusButton_Click;

                progressControl.Buttons.Add(button);
            }
        }

        /// <summary>
        /// Enables the buttons for the transitions allowed from mediaPlan.Status. Without the
        /// edit-status right all buttons are disabled. The current status button is always
        /// re-enabled at the end.
        /// </summary>
        private void SetAllowedStatuses()
        {
            if (component.CheckPermission(RIGHTS.ACC_MP_EDIT_MP_STATUS))
            {
                statusButtons[MediaPlanStatus.None].Enabled = mediaPlan.Status == MediaPlanStatus.Agreed;

                // && binds tighter than ||, so going back to Agreed from ToAir is allowed only in
                // simplified mode; from None, Approved or Reserved it is always allowed.
                statusButtons[MediaPlanStatus.Agreed].Enabled = mediaPlan.Status == MediaPlanStatus.None
                                                                || mediaPlan.Status == MediaPlanStatus.Approved
                                                                || mediaPlan.Status == MediaPlanStatus.Reserved
                                                                || mediaPlan.Status == MediaPlanStatus.ToAir && component.Settings.SimplifiedMediaPlanStateCheck;

                // Approved and Reserved buttons exist only outside simplified mode, matching
                // InitStatuses.
                if (!component.Settings.SimplifiedMediaPlanStateCheck)
                {
                    statusButtons[MediaPlanStatus.Approved].Enabled = (mediaPlan.Status == MediaPlanStatus.Agreed || mediaPlan.Status == MediaPlanStatus.Approved)
                                                                      && component.CheckPermission(RIGHTS.ACC_MP_STATUS_APPROVED);
                    statusButtons[MediaPlanStatus.Reserved].Enabled = (mediaPlan.Status == MediaPlanStatus.Agreed || mediaPlan.Status == MediaPlanStatus.Reserved || mediaPlan.Status == MediaPlanStatus.ToAir) && component.CheckPermission(RIGHTS.ACC_MP_STATUS_RESERVED);
                }

                // The outer parentheses put every source status under the on-air right. Example:
                // full mode, status Approved and the on-air right enable ToAir; status Agreed
                // enables it only in simplified mode.
                statusButtons[MediaPlanStatus.ToAir].Enabled = (mediaPlan.Status == MediaPlanStatus.Agreed && component.Settings.SimplifiedMediaPlanStateCheck || 
                    (mediaPlan.Status == MediaPlanStatus.Approved || mediaPlan.Status == MediaPlanStatus.Closed || mediaPlan.Status == MediaPlanStatus.Blocked)) && component.CheckPermission(RIGHTS.ACC_MP_STATUS_ON_AIR);

                // Closed is reachable from Blocked or ToAir, Blocked only from ToAir; each also
                // needs its own right.
                statusButtons[MediaPlanStatus.Closed].Enabled = (mediaPlan.Status == MediaPlanStatus.Blocked || mediaPlan.Status == MediaPlanStatus.ToAir) && component.CheckPermission(RIGHTS.ACC_MP_STATUS_CLOSED);

                statusButtons[MediaPlanStatus.Blocked].Enabled = mediaPlan.Status == MediaPlanStatus.ToAir && component.CheckPermission(RIGHTS.ACC_MP_STATUS_BLOCKED);
            }
            else
            {
                foreach (var btn in statusButtons.Values)
                {
                    btn.Enabled = false;
                }
            }
            // The current status button stays enabled even without the edit-status right.
            statusButtons[mediaPlan.Status].Enabled = true;
        }

        /// <summary>
        /// Handles a click on a status button: confirm, collect reservation details if needed,
        /// apply, then move the Done mark. On a failed apply the plan status is reverted and the
        /// buttons are left unchanged.
        /// </summary>
        private void statusButton_Click(object sender, EventArgs e)
        {
            var button = (IProgressButton)sender;

            var newStatus = GetStatus(button);

            // Clicking the status the plan was opened with while it is still current does nothing.
            if (newStatus == initialStatus && currentStatus == newStatus)
            {
                return;
            }

            if (AskStatus(currentStatus, newStatus))
            {
                // Reserving needs a term from the Reservation dialog; closing the dialog without
                // OK abandons the whole change before the status is touched.
                if (newStatus == MediaPlanStatus.Reserved)
                {
                    var reservation = new Reservation();

                    if (DialogResult.OK != reservation.ShowDialog())
                    {
                        return;
                    }

                    mediaPlan.ReservTerm = reservation.ReservationTerm;
                    mediaPlan.ReservDateFrom = DateTime.Now;
                    // PrevStatus records the status being left so it can be known after
                    // reservation.
                    mediaPlan.PrevStatus = currentStatus;
                }

                mediaPlan.Status = newStatus == currentStatus ? initialStatus : newStatus;

                // Enum values are compared numerically, so spots are checked only when the status
                // being left ranks below Approved.
                if ((int)currentStatus < (int)MediaPlanStatus.Approved)
                {
                    CheckSpotsByStatus();
                }

                // tmpStatus keeps the status from before ApplyNewStatus so its button can be
                // toggled back and used in the recount check below.
                var tmpStatus = currentStatus;

                if (!ApplyNewStatus())
                {
                    mediaPlan.Status = currentStatus;

                    return;
                }

                // The clicked button gains Done and the previous status button loses it;
                // SwitchStatus toggles, so each is called once.
                SwitchStatus(button);

                SwitchStatus(statusButtons[tmpStatus]);

                // A status change counts as an unsaved edit, so Apply becomes enabled.
                SetApplyButtonState(true);

                // Spot counts are recomputed when moving from a status above Approved to one below
                // Reserved.
                if ((int)tmpStatus > (int)MediaPlanStatus.Approved && (int)currentStatus < (int)MediaPlanStatus.Reserved)
                {
                    UpdateSpotsCount();
                }
            }
        }

        /// <summary>
        /// Recomputes SpotsCount and DaysCount on every phonogram from the grid's statistics, then
        /// repaints the trailer grid. It does nothing before the grid view or phonogram list
        /// exists.
        /// </summary>
        private void UpdateSpotsCount()
        {
            if (mediaGridView == null || phonograms == null)
            {
                return;
            }

            foreach (Phonogram phonogram in phonograms)
            {
                var spotStatistics = mediaGridView.GetSpotStatistics(phonogram);
                phonogram.SpotsCount = spotStatistics.SpotsCount;
                phonogram.DaysCount = spotStatistics.DaysCount;
            }

            trailersGrid.Invalidate();
        }

        /// <summary>
        /// Returns false without asking when the status is unchanged. Otherwise asks Yes/No with No
        /// as the default button, so pressing Enter declines the change.
        /// </summary>
        private bool AskStatus(MediaPlanStatus currentStatus, MediaPlanStatus newStatus)
        {
            if (currentStatus == newStatus)
            {
                return false;
            }

            // The target status appears lower-cased and quoted after the localized confirmation
            // text, taken from the button caption.
            var message = String.Format(Resources.Str_StatusChangeConfirmation + " \"{0}\"?", statusButtons[newStatus].Text.ToLower());

            return MessageBox.Show(message, Resources.Str_Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// Toggles a button between None and Done; any other ProgressStatus and a null button are
        /// left untouched.
        /// </summary>
        private static void SwitchStatus(IProgressButton button)
        {
            if (button == null)
            {
                return;
            }

            switch (button.Status)
            {
                case ProgressStatus.None:
                    button.Status = ProgressStatus.Done;
                    break;
                case ProgressStatus.Done:
                    button.Status = ProgressStatus.None;
                    break;
            }
        }

        private MediaPlanStatus GetCurrentStatus()
        {
            return currentStatus;
        }

        /// <summary>
        /// Reverse lookup by button reference; a button not in statusButtons maps to None, the same
        /// as the None button itself.
        /// </summary>
        private MediaPlanStatus GetStatus(IProgressButton button)
        {
            foreach (MediaPlanStatus status in statusButtons.Keys)
            {
                if (statusButtons[status] == button)
                {
                    return status;
                }
            }

            return MediaPlanStatus.None;
        }

        /// <summary>
        /// Paints a trailer row's cells in the conflict colour when any of its external phonograms
        /// is flagged as removed. Rows without inner phonograms keep their normal style.
        /// </summary>
        private void trailersGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var grid = (DataGridView)sender;

            // Formatting events can arrive for row indexes the grid no longer has; they are
            // ignored.
            if (grid.Rows.Count <= e.RowIndex)
            {
                return;
            }

            var phonogram = (Phonogram)grid.Rows[e.RowIndex].DataBoundItem;

            if (phonogram == null)
            {
                return;
            }

            if (phonogram.InnerPhonograms == null)
            {
                return;
            }

            if (phonogram.InnerPhonograms.Count == 0)
            {
                return;
            }

            foreach (ExternalPhonogram innerPhonogram in phonogram.GetExternalPhomograms())
            {
                if (innerPhonogram.RemovedFlag)
                {
                    e.CellStyle.BackColor = component.Settings.ConflictColor;
                    // One removed phonogram is enough, so the scan stops at the first hit.
                    break;
                }
            }
        }

        private void OnVerticalViewGridAddTrailer(object sender, EventArgs e)
        {
            AddSpot();
        }

        /// <summary>
        /// Maps the version combo to the grid's editing version, visible range and read-only state,
        /// then refreshes spot counts. Index 0 gives version 0 with range (0,0); index 1 gives
        /// version 1 with range (1,1). Index 2 or more gives version 1 with range (0,1).
        /// </summary>
        private void ApplyVersion()
        {
            if (mediaGridView == null)
            {
                return;
            }

            mediaGridView.CurrentVersion = showVersions.SelectedIndex == 0 ? 0 : 1;
            mediaGridView.SetVersionRange(showVersions.SelectedIndex == 1 ? 1 : 0, showVersions.SelectedIndex == 0 ? 0 : 1);
            // Read-only when any of these holds: viewing version 0 in the version panel, or
            // viewing a later version without the traffic-manager layout right. With the panel
            // hidden the user must lack the edit right, which is the own-plan right when they are
            // an owner and the other-plan right otherwise. A plan opened as Closed or Blocked is
            // always read-only.
            mediaGridView.ReadOnly =
                (versionSelectionPanel.Visible && showVersions.SelectedIndex == 0)
                || (versionSelectionPanel.Visible && showVersions.SelectedIndex >= 1 && !component.CheckPermission(RIGHTS.ACC_MP_EDIT_TRAFMAN_LAYOUT))
                || (!versionSelectionPanel.Visible
                    && !component.CheckPermission(mediaPlan.ContainsOwner(component.GetCurrentUser().Id) ? RIGHTS.ACC_MP_EDIT_OWN_MP : RIGHTS.ACC_MP_EDIT_OTHER_MP))
                || initialStatus == MediaPlanStatus.Closed
                || initialStatus == MediaPlanStatus.Blocked;

            UpdateSpotsCount();
        }

        private void showVersions_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ApplyVersion();
        }

        /// <summary>
        /// Toggles the advertisement block filter from its check button. While
        /// _ignoreBlockTypeCheckBoxes is set a click changes nothing, and nothing happens before
        /// the grid view exists.
        /// </summary>
        private void advertisingBlocksBtn_Click(object sender, EventArgs e)
        {
            if (_ignoreBlockTypeCheckBoxes)
            {
                return;
            }

            if (mediaGridView == null)
            {
                return;
            }

            // The hourglass cursor lasts only while the filter is applied, because the using block
            // disposes it right after.
            using (new HourGlassCursor())
            {
                mediaGridView.Filters[GridBlockType.Advertisement] = advertisingBlocksBtn.Checked;
            }
            
            // Selection is cleared after filtering, then the vertical view is rebuilt from the
            // filtered grid.
            planningGrid.Selection.Clear();

            verticalViewGrid.UpdateGrid(mediaGridView);
        }

        /// <summary>
        /// Same sequence as advertisingBlocksBtn_Click, for show blocks.
        /// </summary>
        private void showBlocksBtn_Click(object sender, EventArgs e)
        {
            if (_ignoreBlockTypeCheckBoxes)
            {
                return;
            }

            if (mediaGridView == null)
            {
                return;
            }

            using (new HourGlassCursor())
            {
                mediaGridView.Filters[GridBlockType.Show] = showBlocksBtn.Checked;
            }
               

            planningGrid.Selection.Clear();

            verticalViewGrid.UpdateGrid(mediaGridView);
        }

        /// <summary>
        /// Same sequence, for news blocks.
        /// </summary>
        private void newsBlocksBtn_Click(object sender, EventArgs e)
        {
            if (_ignoreBlockTypeCheckBoxes)
            {
                return;
            }

            if (mediaGridView == null)
            {
                return;
            }
            using (new HourGlassCursor())
            {
                mediaGridView.Filters[GridBlockType.News] = newsBlocksBtn.Checked;
            }
            

            planningGrid.Selection.Clear();

            verticalViewGrid.UpdateGrid(mediaGridView);
        }

        /// <summary>
        /// Same sequence, for music blocks.
        /// </summary>
        private void musicBlocksBtn_Click(object sender, EventArgs e)
        {
            if (_ignoreBlockTypeCheckBoxes)
            {
                return;
            }

            if (mediaGridView == null)
            {
                return;
            }
            using (new HourGlassCursor())
            {
                mediaGridView.Filters[GridBlockType.Music] = musicBlocksBtn.Checked;
            }

            planningGrid.Selection.Clear();

            verticalViewGrid.UpdateGrid(mediaGridView);
        }

        /// <summary>
        /// Same sequence, for blocks with no type (GridBlockType.Undefined).
        /// </summary>
        private void untypedBlocksBtn_Click(object sender, EventArgs e)
        {
            if (_ignoreBlockTypeCheckBoxes)
            {
                return;
            }

            if (mediaGridView == null)
            {
                return;
            }
            using (new HourGlassCursor())
            {
                mediaGridView.Filters[GridBlockType.Undefined] = untypedBlocksBtn.Checked;
            }
               

            planningGrid.Selection.Clear();

            verticalViewGrid.UpdateGrid(mediaGridView);
        }

        /// <summary>
        /// Same guard and refresh as the block-type filters, but toggles hiding of empty rows.
        /// </summary>
        private void onlyFilledRowsBtn_Click(object sender, EventArgs e)
        {
            if (_ignoreBlockTypeCheckBoxes)
            {
                return;
            }

            if (mediaGridView == null)
            {
                return;
            }
            using (new HourGlassCursor())
            {
                mediaGridView.Filters.HideEmptyRows = onlyFilledRowsBtn.Checked;
            }
               

            planningGrid.Selection.Clear();

            verticalViewGrid.UpdateGrid(mediaGridView);
        }

        /// <summary>
        /// Same guard and refresh, toggling hiding of empty columns.
        /// </summary>
        private void onlyFilledColumnsBtn_Click(object sender, EventArgs e)
        {
            if (_ignoreBlockTypeCheckBoxes)
            {
                return;
            }

            if (mediaGridView == null)
            {
                return;
            }
            using (new HourGlassCursor())
            {
                mediaGridView.Filters.HideEmptyColumns = onlyFilledColumnsBtn.Checked;
            }
               

            planningGrid.Selection.Clear();

            verticalViewGrid.UpdateGrid(mediaGridView);
        }

        /// <summary>
        /// The scroll bar value is used directly as the new active row; nothing moves while no
        /// column is active.
        /// </summary>
        private void detailsScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            if (planningGrid.ActiveCell.Column >= 0)
            {
                planningGrid.ActiveCell = new CellLocation(e.NewValue, planningGrid.ActiveCell.Column);
            }
        }

        /// <summary>
        /// Settings changes repaint colours and bindings, then rebuild the conflict text, which
        /// uses culture and resource strings.
        /// </summary>
        private void Settings_Changed(object sender, EventArgs e)
        {
            RefreshGridColors();
            RefreshConflicts();
        }

        /// <summary>
        /// Ends editing: saves or discards, stores the profile unless the result is Abort, and
        /// closes the window when call_close is true. Returns false when the form must stay open,
        /// after a failed save or when CheckQuestionSpots returns true after a successful save.
        /// </summary>
        public bool Close(bool saveData, bool call_close = true)
        {
            if (saveData)
            {
                if (TrySaveData())
                {
                    // After a successful save the cached grid data is reset and the plan grid
                    // reloaded before the version view is reapplied.
                    mediaGridView.MediaGrid.ResetCache();
                    component.UpdateMediaPlanGrid();
                    ApplyVersion();
                    // The save has already happened here, yet the window stays open and
                    // DialogResult is not set to OK.
                    if (CheckQuestionSpots())
                        return false;
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    component.UpdateMediaPlanGrid();
                    ApplyVersion();
                    return false;
                }
            }
            else
            {
                if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
                {
                    // For multi-local plans a discard resets the schedule to a Schedule with id
                    // -1.
                    mediaPlan.Schedule = new Schedule(-1);
                }

                // Discarding restores the status the form was opened with and drops the plan's
                // cached data.
                MediaPlan.Status = initialStatus;
                component.DataAccessor.ClearMediaPlanCache(MediaPlan.Id);

                // An Abort result set elsewhere is kept; any other non-saving close becomes
                // Cancel.
                if (DialogResult != DialogResult.Abort)
                {
                    DialogResult = DialogResult.Cancel;
                }
            }

            if (DialogResult != DialogResult.Abort)
            {
                SaveProfile();
            }

            if (call_close)
            {
                // Closing is set for the duration of base.Close so that any close request raised
                // during it skips CheckChangesWhileClosing's prompt; Closed is set afterwards.
                formState = FormState.Closing;
                base.Close();
                formState = FormState.Closed;
            }
            return true;
        }
    }
}
