/*
 * Handles saving a media plan and the keyboard, mouse and context-menu input of its planning grid.
 * TrySaveData checks the name and data, works out status and cost through the grid view and the
 * tariffication object, then writes the plan, its schedules, phonograms and grid changes through
 * the data accessor. The key handler moves the active cell, builds Shift selections from the
 * SelectionStart anchor, and passes other keys to the component's shortcut handling. The
 * release-marking methods, the context menu and the block-occupation options read the selected or
 * active grid cells, which are mapped to grid blocks through the grid's column and row mappings.
 * Many handlers push an UpdateCost event afterwards so the shown cost follows the change.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;

using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Solrovan.Sys;
using storm.controls;
using storm.controls.planningGrid;

using MediaPlanner.ObjectModel;
using MediaPlanner.Utilities;
using MediaPlanner.Properties;


namespace MediaPlanner.Forms
{
    public partial class MediaPlanForm : Form, IMediaPlanEditor, IEditForm
    {
        /// <summary>
        /// Returns false, with nothing written, when validation fails or the duplicate-name check
        /// finds a match; otherwise stores the plan and returns true. A plan whose initial status
        /// was Blocked or Closed only gets its status written. Any other plan has its fields, cost,
        /// header, schedules, phonograms, grid and tariffs saved, then payment, payer, dates and
        /// owners, and is updated a second time. At the end initialStatus is reset, so the next
        /// save compares against what was just stored.
        /// </summary>
        public bool TrySaveData()
        {
            // A generated name is used only when the setting is on and the plan has Id -1;
            // otherwise the text box value is taken, including for an existing plan when the
            // setting is on.
            var name = component.Settings.MediaplanNameAutoGenerate && mediaPlan.Id == -1 ? component.DataAccessor.GetNextMediaplanName() : mediaplanNameTextBox.Text;
            if (!ValidateData())
            {
                return false;
            }
            // The duplicate-name check runs only when this setting is off.
            if (!component.Settings.DisableEqualsMediaPlanNameCheck &&
                component.DataAccessor.MediaplanNameExists(mediaPlan.Id, name))
            {
                MessageBox.Show(Resources.Str_EqualsMediaPlanName, Resources.Str_Error,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // Status changes are logged only for a plan already stored, by comparing with the
            // status held when the form loaded or was last saved. A Reserved plan also logs its
            // reserve term, with 0 when ReservTerm is null.
            if (!mediaPlan.IsNew() && mediaPlan.Status != initialStatus)
            {
                if (mediaPlan.Status == MediaPlanStatus.Reserved)
                {
                    
                    
                    component.WriteLog(string.Format("@ Change mediaplan status @ Mediaplan={0}({1}), Status={2}, Info={3}",
                        mediaPlan.Id, mediaPlan.Name, mediaPlan.Status.ToString(), string.Format("Reserved for:{0}hour(s)",mediaPlan.ReservTerm ?? 0 )), Actions.ChangeStatus);
                }
                else
                {
                    component.WriteLog(string.Format("@ Change mediaplan status @ Mediaplan={0}({1}), Status={2}",
                        mediaPlan.Id, mediaPlan.Name, mediaPlan.Status.ToString()), Actions.ChangeStatus);
                }
            }

            // For a plan that started as Blocked or Closed, only the status is recomputed and
            // written. Edits to name, dates, comment, phonograms or grid are not saved on this
            // path.
            if (initialStatus == MediaPlanStatus.Blocked || initialStatus == MediaPlanStatus.Closed)
            {
                mediaPlan.Status = GetCurrentStatus();
                initialStatus = mediaPlan.Status;
                component.DataAccessor.UpdateMediaPlan(mediaPlan);
                return true;
            }
            // The header fields are copied from the controls before the cost and the database
            // calls, so the log text and the stored row use the edited values.
            mediaPlan.Name = name;
            mediaPlan.ModifyDate = DateTime.Now;
            mediaPlan.Description = commentEdit.Text.Trim();                                                           
            mediaPlan.BeginDate = beginPeriodPicker.Value.Date;                                                        
            mediaPlan.EndDate = endPeriodPicker.Value.Date;                                                            
            if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
            {
                // For a MultiLocal plan the main schedule is the first schedule item marked as
                // federal. If none is marked, Schedule becomes null.
                mediaPlan.Schedule = mediaPlan.ScheduleItems.FirstOrDefault(x => x.IsFederalSchedule);
            }

            if (mediaPlan.UserCreator == null)
                mediaPlan.UserCreator = component.GetCurrentUser();

            mediaPlan.Status = GetCurrentStatus();
            // For a status of Reserved or higher with tariff scale values loaded, the grid is
            // switched to version range 1..1 and the cost is recalculated. The cost for that range
            // is then stored as ReleasedCost.
            if (mediaPlan.Status >= MediaPlanStatus.Reserved && TariffScaleValuesContains)
            {
                mediaGridView.SetVersionRange(1, 1);
                uiEvents.PushEvent(UiEvents.UpdateCost);
                mediaPlan.ReleasedCost = tariffication.GetCost(false, false);
            }
            // If the grid shows any version other than 0 (for example the range 1..1 set just
            // above), the tariff grid is discarded, set to count released spots only, and the grid
            // goes back to range 0..0 before the main cost is taken.
            if (mediaGridView.FromVersion != 0 || mediaGridView.ToVersion != 0)
            {
                if (TariffScaleValuesContains)
                {
                    tariffication.DiscardGrid();
                    tariffication.SetCountReleasedOnly(true);
                    mediaGridView.SetVersionRange(0, 0);
                    uiEvents.PushEvent(UiEvents.UpdateCost);
                }
            }
            if (TariffScaleValuesContains)
            {
                // Cost is read after the range reset above, so it is the cost for version 0.
                mediaPlan.Cost = tariffication.GetCost(true, true);
            }

            // Payment is filled here only when it is still unset, so the log and the first write
            // carry a value. It is overwritten from the combo box again further down.
            if (mediaPlan.Payment == null)
            {
                mediaPlan.Payment = (PaymentType)paymentWay.SelectedItem;
            }
            SaveCurrentLocation();
            

            // The shared part of the log line is built before the insert or update. It reads
            // Covenantee, Network and Schedule directly, so all three must be set by this point.
            var mpInfo = new StringBuilder();
            mpInfo.AppendFormat("Contractor={0}({1}), ", mediaPlan.Covenantee.Id, mediaPlan.Covenantee.Name);
            mpInfo.AppendFormat("Network={0}({1}), ", mediaPlan.Network.Id, mediaPlan.Network.Name);
            mpInfo.AppendFormat("Schedule={0}({1}), ", mediaPlan.Schedule.Id, mediaPlan.Schedule.Name);
            mpInfo.AppendFormat("Type={0}, ", mediaPlan.PlanType);
            mpInfo.AppendFormat("From={0}, ", mediaPlan.BeginDate.ToString());
            mpInfo.AppendFormat("To={0}, ", mediaPlan.EndDate.ToString());
            mpInfo.AppendFormat("Status={0}", mediaPlan.Status);
            if (mediaPlan.IsNew())
            {
                // A new plan gets its Id from AddMediaPlan. Its schedule rows are added only when
                // that Id is positive and the MultiLocal plan has schedule items.
                mediaPlan.Id = component.DataAccessor.AddMediaPlan(mediaPlan);
                if (mediaPlan.Id > 0 && mediaPlan.PlanType == MediaPlanType.MultiLocal && mediaPlan.ScheduleItems.Count > 0)
                {
                    component.DataAccessor.AddMediaPlanSchedule(mediaPlan);
                }
                var createctl = new StringBuilder();
                createctl.AppendFormat("@ Create mediaplan @ Mediaplan={0}({1}), ", mediaPlan.Id, mediaPlan.Name);
                createctl.Append(mpInfo);
                component.WriteLog(createctl.ToString(), Actions.CreateMediaPlan);
            }
            else
            {
                // An existing plan is updated in place. Its schedule rows are rewritten only for a
                // MultiLocal plan with at least one schedule item.
                component.DataAccessor.UpdateMediaPlan(mediaPlan);
                if (mediaPlan.PlanType == MediaPlanType.MultiLocal && mediaPlan.ScheduleItems.Count > 0)
                {
                    component.DataAccessor.UpdateMediaPlanSchedules(mediaPlan);
                }
                var updatectl = new StringBuilder();
                updatectl.AppendFormat("@ Update mediaplan @ Mediaplan={0}({1}), ", mediaPlan.Id, mediaPlan.Name);
                updatectl.Append(mpInfo);
                component.WriteLog(updatectl.ToString(), Actions.CreateMediaPlan);
            }

            // Phonograms removed in the editor are deleted, and their spots are cleared from the
            // grid's current version. This happens before the remaining phonograms and the grid
            // are saved.
            foreach (var phonogram in phonograms.ReferenceSet.RemovedValues)
            {
                component.DataAccessor.DeletePhonogram(phonogram);
                component.DataAccessor.RemoveAllSpotFromVersion(phonogram, mediaGridView.CurrentVersion);
            }
            foreach (var phonogram in phonograms.ReferenceSet.Items)
            {
                // The in-memory plan number is put back after the update.
                var planNumber = phonogram.PlanNumber;
                component.DataAccessor.UpdatePhonogram(phonogram);
                phonogram.PlanNumber = planNumber;
            }
            // The grid is saved after the phonograms are stored, and the removed list is cleared
            // only after that. Tariffs are saved last.
            mediaGridView.SaveChanges(true);
            phonograms.ReferenceSet.ClearRemovedItems();
            tariffication.Save(component);
            foreach (Phonogram phonogram in phonograms.ReferenceSet.Items)
            {
                // Each remaining phonogram is pointed at this plan object, which on the new-plan
                // path now carries its new Id.
                phonogram.MediaPlan = mediaPlan;
            }

            // Reservation fields are kept only while the plan is Reserved. Any other status clears
            // the term, the start date and the previous status.
            if (mediaPlan.Status != MediaPlanStatus.Reserved)
            {
                mediaPlan.ReservTerm = default(int?);
                mediaPlan.ReservDateFrom = default(DateTime?);
                mediaPlan.PrevStatus = default(MediaPlanStatus?);
            }

            // Payment and payer are taken from the combo boxes on every save. A payer with Id 0 or
            // below stands for no organization and stores null.
            mediaPlan.Payment = (PaymentType)paymentWay.SelectedItem;                                                  
            var payer = (Organization)payersList.SelectedItem;                                                         
            if (payer.Id > 0)                                                                                          
                mediaPlan.Organization = payer;                                                                        
            else                                                                                                       
                mediaPlan.Organization = null;                                                                         
            // The plan dates are refreshed through the data accessor before the second update,
            // which stores the payment, payer and reservation fields set above. Owners are saved
            // afterwards under the plan Id.
            component.DataAccessor.RefreshMediaPlanDates(mediaPlan);                                                   
            component.DataAccessor.UpdateMediaPlan(mediaPlan);                                                         
            component.DataAccessor.OwnersSave(mediaPlan.Id, MediaPlan.GetOwners());
            // The generated name is shown in the text box, and the in-memory dates are set back to
            // the picker values after the refresh.
            mediaplanNameTextBox.Text = name;                                                                          
            mediaPlan.BeginDate = beginPeriodPicker.Value.Date;                                                        
            mediaPlan.EndDate = endPeriodPicker.Value.Date;                                                            
                                                                                                                       
            // The saved status becomes the baseline for the next save's change logging and its
            // Blocked/Closed check.
            initialStatus = mediaPlan.Status;                                                                          
            return true;
        }

        #region Initialization
        #endregion

        #region Events handling

        /// <summary>
        /// Clears the error marks on both date pickers. The view interval is recalculated only for
        /// the one-, two- and four-week views, and other view types are left as they are.
        /// </summary>
        private void beginPeriodPicker_ValueChanged(object sender, EventArgs e)
        {
            errorProvider.SetError(beginPeriodPicker, "");
            errorProvider.SetError(endPeriodPicker, "");
            var viewInterval = GetViewIntervalType();
            switch (viewInterval)
            {
                case ViewIntervalType.Week1:
                case ViewIntervalType.Week2:
                case ViewIntervalType.Week4:
                    RecalculateViewInterval();
                    break;
                default:
                    break;
            }
        }


        #region PlanningGrid events

        #endregion 
        /// <summary>
        /// The add parameters are adjusted first, then a cost update is queued for the newly
        /// selected version.
        /// </summary>
        private void showVersions_SelectedIndexChanged(object sender, EventArgs e)
        {
            AdjustAddParameters();
            uiEvents.PushEvent(UiEvents.UpdateCost);
        }
        #endregion

        #region Methods
        #endregion

        #region Behaviours

        /// <summary>
        /// Moves the active cell with the arrow, Home, End and Page keys, and every move stays
        /// inside the grid's row and column mappings. Shift+arrow grows a rectangle from the
        /// SelectionStart anchor, and copy and paste keys go to the spot buffer. Any other key goes
        /// to the component's shortcut handling and is followed by a cost update.
        /// </summary>
        private void planningGrid_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.Up:
                    if (e.Control)
                    {
                        var cellLocation2 = new CellLocation(0, (planningGrid.ActiveCell).Column);
                        planningGrid.ActiveCell = cellLocation2;
                    }

                    // Up moves one row while the active cell is below row 0, and it stays put on
                    // row 0.
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.ActiveCell.Row > 0)
                        {
                            var cellLocation = new CellLocation((planningGrid.ActiveCell).Row - 1,
                                (planningGrid.ActiveCell).Column);
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;
                case Keys.Left:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.ActiveCell.Column > 0)
                        {
                            var activeCell = planningGrid.ActiveCell;
                            var cellLocation = new CellLocation(activeCell.Row,
                                (activeCell.Column - 1));
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;

                case Keys.Right:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.ActiveCell.Column < planningGrid.ColumnMapping.Count - 1)
                        {
                            var cellLocation =
                                new CellLocation(planningGrid.ActiveCell.Row, planningGrid.ActiveCell.Column + 1);
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;

                case Keys.Down:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.ActiveCell.Row < planningGrid.RowMapping.Count - 1)
                        {
                            var cellLocation =
                                new CellLocation(planningGrid.ActiveCell.Row + 1, planningGrid.ActiveCell.Column);
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;

                // Home and End jump to the first or last mapped column of the current row.
                case Keys.Home:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        var cellLocation = new CellLocation(planningGrid.ActiveCell.Row, 0);
                        planningGrid.ActiveCell = cellLocation;
                    }

                    break;

                case Keys.End:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        var cellLocation = new CellLocation(planningGrid.ActiveCell.Row,
                            planningGrid.ColumnMapping.Count - 1);
                        planningGrid.ActiveCell = cellLocation;
                    }

                    break;

                // PageUp moves 10 rows up and stops at row 0. From row 4 it lands on row 0, and
                // from row 14 on row 4.
                case Keys.PageUp:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.ActiveCell.Row - 10 >= 0)
                        {
                            var cellLocation = new CellLocation(planningGrid.ActiveCell.Row - 10,
                                planningGrid.ActiveCell.Column);
                            planningGrid.ActiveCell = cellLocation;
                        }
                        else
                        {
                            var cellLocation = new CellLocation(0, planningGrid.ActiveCell.Column);
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;

                // PageDown moves 10 rows down only if more than 10 rows follow the current one,
                // and otherwise it goes to the last row. With 20 rows, row 5 goes to 15 (20 > 16),
                // while row 9 goes to row 19 because 20 > 20 fails.
                case Keys.PageDown:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.RowMapping.Count > planningGrid.ActiveCell.Row + 1 + 10)
                        {
                            var cellLocation = new CellLocation(planningGrid.ActiveCell.Row + 10,
                                planningGrid.ActiveCell.Column);
                            planningGrid.ActiveCell = cellLocation;
                        }
                        else
                        {
                            var cellLocation = new CellLocation(planningGrid.RowMapping.Count - 1,
                                planningGrid.ActiveCell.Column);
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;

                // Ctrl+Insert and Ctrl+C copy spots, while Shift+Insert and Ctrl+V paste them with
                // the Rewrite append type.
                case Keys.Control | Keys.Insert:
                case Keys.Control | Keys.C:
                    SpotsCopy();
                    break;

                case Keys.Shift | Keys.Insert:
                case Keys.Control | Keys.V:
                    SpotsPaste(GridBlocksXmlFormat.AppendType.Rewrite);
                    break;



                // The first Shift move stores the starting cell as SelectionStart, and each later
                // move reselects the rectangle from that anchor to the new cell. From (2,3), two
                // Shift+Down presses leave the anchor at (2,3) and select (2,3)-(4,3).
                case Keys.Up | Keys.Shift:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.ActiveCell.Row > 0)
                        {
                            var cellLocation = new CellLocation((planningGrid.ActiveCell).Row - 1,
                                (planningGrid.ActiveCell).Column);
                            if (SelectionStart == CellLocation.Empty)
                            {
                                SelectionStart = new CellLocation(planningGrid.ActiveCell.Row,
                                    (planningGrid.ActiveCell).Column);
                            }

                            planningGrid.Selection.Clear();
                            planningGrid.Selection.SelectRect(SelectionStart, cellLocation);
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;

                case Keys.Down | Keys.Shift:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.ActiveCell.Row < planningGrid.RowMapping.Count - 1)
                        {
                            var cellLocation =
                                new CellLocation(planningGrid.ActiveCell.Row + 1, planningGrid.ActiveCell.Column);
                            if (SelectionStart == CellLocation.Empty)
                            {
                                SelectionStart = new CellLocation(planningGrid.ActiveCell.Row,
                                    planningGrid.ActiveCell.Column);
                            }

                            planningGrid.Selection.Clear();
                            planningGrid.Selection.SelectRect(SelectionStart, cellLocation);
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;

                case Keys.Left | Keys.Shift:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.ActiveCell.Column > 0)
                        {
                            var activeCell = planningGrid.ActiveCell;
                            var cellLocation = new CellLocation(activeCell.Row,
                                activeCell.Column - 1);
                            if (SelectionStart == CellLocation.Empty)
                            {
                                SelectionStart = new CellLocation(activeCell.Row,
                                    activeCell.Column);
                            }

                            planningGrid.Selection.Clear();
                            planningGrid.Selection.SelectRect(SelectionStart, cellLocation);
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;

                case Keys.Right | Keys.Shift:
                    if (planningGrid.ActiveCell != CellLocation.Empty)
                    {
                        if (planningGrid.ActiveCell.Column < planningGrid.ColumnMapping.Count - 1)
                        {
                            var cellLocation = new CellLocation(planningGrid.ActiveCell.Row,
                                (planningGrid.ActiveCell).Column + 1);
                            if (SelectionStart == CellLocation.Empty)
                            {
                                SelectionStart = new CellLocation(planningGrid.ActiveCell.Row,
                                    planningGrid.ActiveCell.Column);
                            }

                            planningGrid.Selection.Clear();
                            planningGrid.Selection.SelectRect(SelectionStart, cellLocation);
                            planningGrid.ActiveCell = cellLocation;
                        }
                    }

                    break;

                default:
                    // Unhandled keys go to the component under this form's ShortcutId, with the
                    // key data as an int.
                    component.CallShortcutEvent(ShortcutId, (int)e.KeyData);
                    uiEvents.PushEvent(UiEvents.UpdateCost);
                    break;
            }

            // With Shift, Control and Alt all released, every key ends by clearing the grid
            // selection and resetting the anchor, so the next Shift move starts a new rectangle.
            if (!e.Shift)
            {
                if (e.KeyData != Keys.Left || e.KeyData != Keys.Right || e.KeyData != Keys.Up ||
                    e.KeyData != Keys.Down)
                {
                    if (!e.Control && !e.Alt)
                    {
                        planningGrid.Selection.Clear();
                        SelectionStart = CellLocation.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the occupation mode in a fixed order: checkbox, then occupied seconds, then free
        /// seconds, then MediaPlanSpots as fallback. It then runs the active-cell handler with null
        /// arguments to refresh the display, and does nothing before mediaGridView exists.
        /// </summary>
        private void ChangeBlockOccupation()
        {
            if (mediaGridView == null)
                return;
            if (occupationCalcCheckBox.Checked)
                mediaGridView.BlockOccupationType = BlockOccupationType.OnlyCurrentSpots;
            else if (occupiedSecondsRadioButton.Checked)
                mediaGridView.BlockOccupationType = BlockOccupationType.OccupiedSeconds;
            else if (freeSecondsRadioButton.Checked)
                mediaGridView.BlockOccupationType = BlockOccupationType.FreeSeconds;
            else
                mediaGridView.BlockOccupationType = BlockOccupationType.MediaPlanSpots;

            planningGrid_ActiveCellChanged(null, null);
        }

        /// <summary>
        /// Reads BlockOccupationType from the settings node under SettingsPath, with MediaPlanSpots
        /// when nothing is stored. The stored value is unboxed as Int64 before the cast to the
        /// enum. The matching control is then checked, and any other value, MediaPlanSpots
        /// included, checks the occupation checkbox.
        /// </summary>
        private void LoadBlockOccupation()
        {
            var settings = component.SettingsNode;
            var value = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, "BlockOccupationType"));
            if (value == null)
                mediaGridView.BlockOccupationType = BlockOccupationType.MediaPlanSpots;
            else
                mediaGridView.BlockOccupationType = (BlockOccupationType)(Int64)value;
            switch (mediaGridView.BlockOccupationType)
            {
                case BlockOccupationType.OnlyCurrentSpots:
                    occupationCalcCheckBox.Checked = true;
                    break;
                case BlockOccupationType.OccupiedSeconds:
                    occupiedSecondsRadioButton.Checked = true;
                    break;
                case BlockOccupationType.FreeSeconds:
                    freeSecondsRadioButton.Checked = true;
                    break;
                default:
                    occupationCalcCheckBox.Checked = true;
                    break;
            }

            planningGrid_ActiveCellChanged(null, null);
        }


        private void occupationCalcCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ChangeBlockOccupation();
        }

        private void trailersGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on a trailer row runs the same code as the change-trailer toolbar
            // button.
            changeTrailerToolStripButton_Click(null, null);
        }
        /// <summary>
        /// The arrange dialog is created once and reused, built with the network Id the plan had at
        /// first use. Its DialogResult is reset to Cancel before each showing so an earlier OK is
        /// not reused. Only OK with an arrange type other than None arranges the invalid blocks,
        /// and each collected message is sent as an alert.
        /// </summary>
        private void TryArrangePhonograms()
        {
            if (phonogramArrangeForm == null)
            {
                phonogramArrangeForm = new ArrangeLostPhonogramsForm(component, mediaPlan.Network.Id);
            }
            phonogramArrangeForm.DialogResult = DialogResult.Cancel;

            if ((phonogramArrangeForm.ShowDialog(this) != DialogResult.OK)) return;
            if ((phonogramArrangeForm.ArrangeType == PhonogramArrangeType.None))
            {
                return;
            }
            var accumMessages = new List<string>();
            mediaGridView.ArrangeInvalidBlocks(phonogramArrangeForm.ArrangeType, ref accumMessages);
            foreach (var message in accumMessages)
            {
                component.SendAlert(message);
            }
        }
        #endregion

        private void showAirButton_CheckedChanged(object sender, EventArgs e)
        {
            mediaGridView.ShowAir = showAirButton.Checked;
        }

        /// <summary>
        /// Nothing is changed for a read-only grid or when there is neither an active cell nor a
        /// selection. Otherwise the selected cells, or the active cell alone, are checked for a
        /// block holding a phonogram of this plan in the version picked in showVersions, and that
        /// result enables the menu items.
        /// </summary>
        private void planningGrid_ShowingContextMenu(object sender, EventArgs e)
        {
            if (planningGrid.ReadOnly)
            {
                return;
            }
            if (planningGrid.ActiveCell == CellLocation.Empty && (!planningGrid.Selection.Cells.Any()))
            {
                return;
            }

            bool phonogramAvalable = false;
            var cells = new List<CellLocation>(planningGrid.Selection.Cells);
            if (cells.Count == 0)
            {
                cells.Add(new CellLocation(planningGrid.ActiveCell.Row, planningGrid.ActiveCell.Column));
            }
            foreach (var cell in cells)
            {
                var column = planningGrid.ColumnMapping[cell.Column];
                var row = planningGrid.RowMapping[cell.Row];

                GridBlock block = mediaGridView.GetBlock(column, row);
                if (block != null)
                {
                    // The search stops at the first block with a matching reference, and the index
                    // in showVersions is compared with the reference's version.
                    var reference = block.Phonograms.FindReference(
                        ph => ph.Value.MediaPlan.Id == MediaPlan.Id && ph.Version == showVersions.SelectedIndex);
                    if (reference != null)
                    {
                        phonogramAvalable = true;
                        break;
                    }
                }
            }

            CopySpots.Enabled = phonogramAvalable;

            for (var i = 0; i != planningGrid.ContextMenu.Items.Count; ++i)
            {
                var item = planningGrid.ContextMenu.Items[i];
                if (item != null)
                {
                    // An item without a shortcut tag is enabled by the spot buffer if it is named
                    // "Paste", and otherwise by the phonogram check. Tagged items follow their
                    // shortcut type, and types not listed below keep their current Enabled state.
                    var tag = (MpShortcut)item.Tag;
                    if (tag == null)
                    {
                        item.Enabled = item.Name.Equals("Paste")
                            ? GridBlocksBuffer.IsContainsSpots() 
                            : phonogramAvalable;
                    }
                    else
                    {
                        switch (tag.ShortCutType)
                        {
                            case ShortCutType.RowExportMenu:
                                // Row export depends only on selected trailer rows, not on the
                                // grid cells.
                                item.Enabled = trailersGrid.SelectedRows.Count != 0;
                                break;
                            case ShortCutType.CopySpots:
                            case ShortCutType.SetReleasedPhonograms:
                            case ShortCutType.SetNotReleasedPhonograms:
                            case ShortCutType.DeleteSelectedSpots:
                            case ShortCutType.ImportSchedule:
                            case ShortCutType.ExportSchedule:
                            case ShortCutType.ExportReportFOT:
                            case ShortCutType.SplitSpots:
                            case ShortCutType.WaySpotInline:
                            case ShortCutType.WaySpotParallel:
                            case ShortCutType.Easy3:
                            case ShortCutType.CompleteTariff:
                            case ShortCutType.PasteSpots:
                                item.Enabled = phonogramAvalable;
                                break;
                            case ShortCutType.ShowInviseBlocks:
                            case ShortCutType.ShowNonReleasedPhonograms:
                                // These two items also need the report-generation permission.
                                item.Enabled = phonogramAvalable && component.CheckPermission(RIGHTS.ACC_MP_GENERATE_REPORT, true);
                                break;
                        }
                    }
                }
            }
        }

        private void freeSecondsRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ChangeBlockOccupation();
        }

        private void occupiedSecondsRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ChangeBlockOccupation();
        }

        private void freeStateRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            ChangeBlockOccupation();
        }

        /// <summary>
        /// Starting a new mouse selection drops the keyboard anchor, so the next Shift+arrow
        /// anchors at the active cell.
        /// </summary>
        private void planningGrid_PerformingMouseAction(object sender, MouseActionEventArgs e)
        {
            if (e.Action == BaseGridMouseActions.NewSelection)
            {
                SelectionStart = CellLocation.Empty;
            }
        }

        /// <summary>
        /// Only the two release actions are handled and marked Handled. Other click actions pass on
        /// unchanged.
        /// </summary>
        private void planningGrid_PerformingClickAction(object sender, storm.controls.planningGrid.ClickActionEventArgs e)
        {
            if (e.Action == SpecialClickActions.SetReleasedPhonograms)
            {
                SetReleasedPhonograms();
                e.Handled = true;
            }
            else if (e.Action == SpecialClickActions.SetNotReleasedPhonograms)
            {
                SetNotReleasedPhonograms();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Yields every selected cell. The active cell is used only when
        /// nothing is selected.
        /// </summary>
        private IEnumerable<CellLocation> GetSelectionOrActiveCells()
        {
            bool cellSelected = false;
            foreach (var cell in planningGrid.Selection.Cells)
            {
                cellSelected = true;
                yield return cell;
            }
            if (!cellSelected && planningGrid.ActiveCell != CellLocation.Empty)
                yield return planningGrid.ActiveCell;
        }

        /// <summary>
        /// Yields the grid block under each selected cell, skipping cells outside the mapped range,
        /// duplicates and cells without a block. The active cell is added last. Duplicates are
        /// found by a display-position key: with 7 columns, column 3 of row 2 gives 3 + 2*7 = 17.
        /// </summary>
        private IEnumerable<GridBlock> GetSelectionOrActiveBlocks()
        {
            var selected = new List<int>();
            var rowCount = planningGrid.RowMapping.Count;
            var columnCount = planningGrid.ColumnMapping.Count;

            foreach (var cell in planningGrid.Selection.Cells)
            {
                var column = cell.Column;
                var row = cell.Row;
                if (column < 0 || row < 0 || column >= columnCount || row >= rowCount)
                    continue;
                // The key mixes the shown column with the shown row scaled by the column count.
                int index = column + row * columnCount;
                // The key is built from the shown position, and only then are column and row
                // turned into view indexes for GetBlock.
                column = planningGrid.ColumnMapping[column];
                row = planningGrid.RowMapping[row];
                if (selected.Contains(index))
                    continue;
                selected.Add(index);
                var b = mediaGridView.GetBlock(column, row);
                if (b != null)
                    yield return b;
            }

            // The active cell is checked even when a selection exists, unless it is
            // CellLocation.Empty.
            var activeCell = planningGrid.ActiveCell;
            if (activeCell != CellLocation.Empty)
            {
                var column = activeCell.Column;
                var row = activeCell.Row;
                int index = column + row * columnCount;
                column = planningGrid.ColumnMapping[column];
                row = planningGrid.RowMapping[row];
                if (selected.Contains(index))
                    yield break;
                var b = mediaGridView.GetBlock(column, row);
                if (b != null)
                    yield return b;
            }
        }

        /// <summary>
        /// Leaves canSetReleased true only if every release in every selected or active block is
        /// marked true. In that case each cell gets null instead of true, so a second run over a
        /// fully released selection passes null. Any unset or false release makes it pass true for
        /// all cells.
        /// </summary>
        public void SetReleasedPhonograms()
        {
            bool canSetReleased = true;

            foreach (var b in GetSelectionOrActiveBlocks())
            {
                var releases = mediaGridView.GetPhonogramReleases(b, false);

                foreach (var pr in releases)
                {
                    if (!pr.Released.HasValue)
                        canSetReleased = false;
                    else if (!pr.Released.Value)
                        canSetReleased = false;
                }
            }
            // The change goes through cells rather than blocks, with a null version argument, and
            // uses the flag worked out over all blocks above.
            foreach (var cell in GetSelectionOrActiveCells())
            {
                mediaGridView.SetPhonogramReleased(
                    cell.Row,
                    cell.Column,
                    /*version*/null,
                    canSetReleased ? default(bool?) : true);
            }
        }

        /// <summary>
        /// Mirrors SetReleasedPhonograms for not-released. When every release is already false it
        /// passes null, and otherwise false for every selected or active cell.
        /// </summary>
        public void SetNotReleasedPhonograms()
        {
            bool canSetReleased = true;

            foreach (var b in GetSelectionOrActiveBlocks())
            {
                var releases = mediaGridView.GetPhonogramReleases(b, false);
                foreach (var pr in releases)
                {
                    if (!pr.Released.HasValue)
                        canSetReleased = false;
                    else if(pr.Released.Value)
                        canSetReleased = false;
                }
            }
            foreach (var cell in GetSelectionOrActiveCells())
            {
                mediaGridView.SetPhonogramReleased(
                    cell.Row,
                    cell.Column,
                    /*version*/null,
                    canSetReleased ? default(bool?) : false);
            }
        }

        private void menuButton_Click(object sender, EventArgs e)
        {
            // Shows the main menu at the button's top-right corner, converted from button
            // coordinates to screen coordinates.
            var point = new Point(menuButton.Width, 0);
            point = menuButton.PointToScreen(point);
            mainMenu.Show(point);
        }

        private void bonusCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the bonus option only re-adjusts the add parameters, with no cost update
            // queued.
            AdjustAddParameters();
        }

        private void arrangePhonogramsMenuItem_Click(object sender, EventArgs e)
        {
            TryArrangePhonograms();
        }
    }
}
