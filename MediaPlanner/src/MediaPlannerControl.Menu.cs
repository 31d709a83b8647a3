/*
 * Menu and toolbar handlers of the media-plan control: those that act on a plan start from the
 * plan selected in the grid, gather choices through modal dialogs, call the data accessor to copy,
 * extract, transform or re-schedule it, write a log entry on success and refresh the grids.
 * Handlers that change a plan in place share one pattern: lock the key "Name_Id" through
 * LockEditor, leave if locking reported an error, work inside try, unlock and detach
 * lockEditor_OnError in finally, then reload the media plan grid in a separate try that swallows
 * exceptions. RefreshMediaPlanToolbarButtons derives each button's Enabled state from the
 * selection, that same lock key and whether the plan is open in an editor form. Progress dialogs
 * carry input and results through UserObject, and the step callbacks do the work.
 */
namespace MediaPlanner
{
    using System;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Data;
    using storm.controls;
    using Solrovan.Sys;
    using Solrovan.Plugins;

    using NetHelpers.Localized;
    using Solrovan.Helpers;
    using System.Collections.Generic;
    using MediaPlanner.ObjectModel;
    using MediaPlanner.DataAccess;
    using global::MediaPlanner.Forms;
    using global::MediaPlanner.ObjectModel;
    using System.Text;
    using System.Linq;
    using System.Threading;
    using MediaPlanner.Utilities;

	public partial class MediaPlannerControl : UserControl, IMediaPlannerComponent, IWindowPlugin
	{
        /// <summary>
        /// Does nothing when no plan is selected; otherwise the selected plan is passed to
        /// MoveMediaPlanDialog.
        /// </summary>
        private void moveMediaPlanButton_Click(object sender, EventArgs e)
        {
            var selectedMediaPlan = GetSelectedMediaPlan();
            if(selectedMediaPlan == null)
                return;

            MoveMediaPlanDialog(selectedMediaPlan);
        }

        /// <summary>
        /// Copies the selected plan through a chain of dialogs: confirmation, version choice,
        /// schedule choice for multi-local plans, then the name. Cancelling any of them returns
        /// before CopyMediaPlan is called, and the log entry and grid reload happen only when the
        /// copy reports success.
        /// </summary>
        private void copyMediaplanButton_Click(object sender, EventArgs e)
        {
            MediaPlan currentMediaPlan = GetSelectedMediaPlan();
            if (currentMediaPlan == null)
            {
                return;
            }

            if(MessageBox.Show(this, Properties.Resources.Str_ConfirmCopyMediaPlan, Properties.Resources.Str_Confirmation, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Asterisk) == DialogResult.No)
            {
                return;
            }

            // layer1 stays 0 unless the plan's status is Reserved or later in enum order; then the
            // user picks a version in SelectVersion, and Cancel aborts the whole copy.
            int layer1 = 0;
            if (currentMediaPlan.Status >= MediaPlanStatus.Reserved)
            {
                SelectVersion selectLayerForm = new SelectVersion();
                if (DialogResult.Cancel == selectLayerForm.ShowDialog())
                {
                    return;
                }

                layer1 = selectLayerForm.GetVersion();
            }

            // Default schedule argument is the single schedule id as text, e.g. "42"; for
            // multi-local plans it is replaced below by the comma-joined checked ids, e.g. "3,7".
            string scheduleIds = currentMediaPlan.Schedule.Id.ToString();

            if (currentMediaPlan.PlanType == MediaPlanType.MultiLocal)
            {
                //запоминаем состояние расписаний медиаплана. потом вернем
                List<Schedule> schedules = new List<Schedule>(currentMediaPlan.ScheduleItems);
                // The schedules list above is a separate List built from ScheduleItems, so it
                // still holds the full set after ScheduleItems is reassigned. On Cancel the method
                // returns before any reassignment, so nothing has to be restored.
                SelectSchedulesForm selectSchedule = new SelectSchedulesForm(currentMediaPlan.ScheduleItems);
                if (DialogResult.OK != selectSchedule.ShowDialog())
                {
                    return;
                }

                // ScheduleItems is narrowed to the checked schedules only for the cost update on
                // the following lines.
                currentMediaPlan.ScheduleItems = selectSchedule.ChekedSchedules;
                scheduleIds = String.Join(",", selectSchedule.CheckedSchedulesId.ToArray());

                // The cost is updated while the plan holds only the checked schedules; the full
                // list is restored right after. CopyMediaPlan therefore receives the full
                // ScheduleItems on the plan object and the narrowed set only through the
                // scheduleIds string.
                UpdateMediaplanCost(currentMediaPlan);
                currentMediaPlan.ScheduleItems = schedules;
            }

            // Name rules: with equal-name checks disabled and auto-generation off, the user edits
            // the name in a dialog validated by EditStringForm_OnCheckString; with auto-generation
            // on, the accessor supplies the next name; otherwise the source name is reused
            // unchanged.
            string mediaPlanName = currentMediaPlan.Name;

            if (Settings.DisableEqualsMediaPlanNameCheck && !this.component.Settings.MediaplanNameAutoGenerate)
            {
                EditStringItemForm editStringDlg = new EditStringItemForm(mediaPlanName);
                editStringDlg.OnCheckString += this.EditStringForm_OnCheckString;
                editStringDlg.Text = Properties.Resources.Str_EditMediaplanName;

                if (DialogResult.OK != editStringDlg.ShowDialog())
                {
                    return;
                }

                mediaPlanName = editStringDlg.StringName;
            }
            else
            {
                if (this.component.Settings.MediaplanNameAutoGenerate )
                {
                    mediaPlanName = this.component.DataAccessor.GetNextMediaplanName();
                }
            }

            // CopyMediaPlan only returns a flag here, so the new plan's id is unknown and the log
            // writes -1 for it. On false the user gets no message and the grid is not reloaded.
            if (component.DataAccessor.CopyMediaPlan(currentMediaPlan, mediaPlanName, scheduleIds, layer1))
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("@ Copy mediaplan @ MediaplanSrc={0}({1}), ", currentMediaPlan.Id, currentMediaPlan.Name);
                sb.AppendFormat("@ MediaplanDst={0}({1}), ", -1, mediaPlanName);
                sb.AppendFormat("@ Contractor={0}({1}), ", currentMediaPlan.Covenantee.Id, currentMediaPlan.Covenantee.Name);
                sb.AppendFormat("@ Schedules={0}, ", scheduleIds);
                sb.AppendFormat("@ Layer={0} ", layer1);

                WriteLog(sb.ToString(), Actions.CopyMediaPlan);

                UpdateMediaPlanGrid();
            }
		}

		/// <summary>
		/// Recomputes the Enabled state of every plan-related toolbar button and menu item from the
		/// current selection. The lock key must match the one the handlers lock, e.g. plan "Spring"
		/// with id 15 gives "Spring_15". Without a selection, isLocked and isOpened are both false.
		/// </summary>
		public void RefreshMediaPlanToolbarButtons()
		{
			//Обновление состояния кнопок
			MediaPlan currentMediaPlan = GetSelectedMediaPlan();

			bool isLocked = currentMediaPlan != null && LockEditor.IsObjectLocked(component.DataAccessor, String.Format("{0}_{1}", currentMediaPlan.Name, currentMediaPlan.Id));
			bool isOpened = currentMediaPlan != null && openedMediaPlanForms.Contains(currentMediaPlan);

			// Adding a plan depends on a selected covenantee, not on a selected plan.
			addMediaplanToolStripButton.Enabled = GetSelectedCovenanteeId().HasValue;
			changeMediaplanToolStripButton.Enabled = currentMediaPlan != null;
            changeMediaplanCardToolStripButton.Enabled = currentMediaPlan != null;
			// A plan that is open in an editor form cannot be removed.
			removeMediaplanToolStripButton.Enabled = currentMediaPlan != null && !isOpened;
			newMediaPlanBillToolStripButton.Enabled = currentMediaPlan != null;
			mediaPlanAirCertificateReportBtn.Enabled = currentMediaPlan != null;
            mediaPlanReportToolStripBtn.Enabled = currentMediaPlan != null;

			// Moving and owner editing are blocked while the plan's lock is held; copying needs
			// only a selection.
			moveMediaPlanButton.Enabled = currentMediaPlan != null && !isLocked;
            editMpOwnersButton.Enabled = currentMediaPlan != null && !isLocked;
            copyMediaplanButton.Enabled = currentMediaPlan != null;

			// Adding, extracting and changing schedules need a multi-local plan that is neither
			// open nor locked; transforming has the same open and lock conditions for either plan
			// type.
			addScheduleMenuItem.Enabled = currentMediaPlan != null && !isOpened &&
                currentMediaPlan.PlanType == MediaPlanType.MultiLocal && 
                !isLocked;

			extractScheduleMenuItem.Enabled = currentMediaPlan != null && !isOpened
                && currentMediaPlan.PlanType == MediaPlanType.MultiLocal && 
                !isLocked;

            mpTransformMenuItem.Enabled = currentMediaPlan != null && !isOpened &&
                !isLocked;

            ChangeSchedulesMenuItem.Enabled = currentMediaPlan != null && !isOpened && 
                currentMediaPlan.PlanType == MediaPlanType.MultiLocal && !isLocked;

            // Runs last so the trailers grid selection is synced after the buttons are set.
            UpdateTrailersGridSelection();
		}

		/// <summary>
		/// The point is taken from the button's Right and Top and converted with this control's
		/// PointToScreen, so the strip opens at the button's upper right corner.
		/// </summary>
		private void popupMenuButton_Click(object sender, EventArgs e)
		{
			Point leftBottom = new Point(popupMenuButton.Right, popupMenuButton.Top);
			popupMenuStrip.Show(this.PointToScreen(leftBottom));
		}

		/// <summary>
		/// Common options; on OK the reports and the spot-type drop-down are reloaded, since both
		/// can depend on these settings.
		/// </summary>
		private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (OptionsForm optsForm = new OptionsForm(this.component, OptionType.Common))
			{
				if (optsForm.ShowDialog() == DialogResult.OK)
				{
					UpdateReports();
                    this.UpdateSpotTypesDropDown();
				}
			}
		}

        /// <summary>
        /// Local options; on OK only the reports are reloaded.
        /// </summary>
        private void localSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (OptionsForm optsForm = new OptionsForm(this.component, OptionType.Local))
            {
                if (optsForm.ShowDialog() == DialogResult.OK)
                {
                    UpdateReports();
                }
            }
		}

		/// <summary>
		/// Modal dialog; its result is ignored.
		/// </summary>
		private void managersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new ManagersForm(component).ShowDialog();
		}

		/// <summary>
		/// Modal dialog; its result is ignored.
		/// </summary>
		private void frequenciesMenuItem_Click(object sender, EventArgs e)
		{
			new SchedulesForm(component).ShowDialog();
		}

		/// <summary>
		/// The tariff scale form is disposed by the using block once it closes.
		/// </summary>
		private void rateShedulesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (TariffScaleSelectForm tariffScaleForm = new TariffScaleSelectForm(component))
			{
				tariffScaleForm.ShowDialog();
			}
		}

		/// <summary>
		/// Requires the ACC_MP_GRID_MODE permission. The choice form defaults to now plus one day,
		/// and its network, schedule and date seed the schedule form. The extract-finish handler is
		/// attached only for the life of the modal dialog.
		/// </summary>
		private void viewingGridsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (!component.CheckPermission(RIGHTS.ACC_MP_GRID_MODE, false)) return;

			AdvertisingScheduleChangeForm changeForm = new AdvertisingScheduleChangeForm(this, null, null, DateTime.Now + TimeSpan.FromDays(1));
			if (DialogResult.OK != changeForm.ShowDialog())
			{
				return;
			}

			AdvertisingScheduleForm advertisingScheduleForm = new AdvertisingScheduleForm(this, changeForm.Network, changeForm.Schedule, changeForm.DateTime);
			advertisingScheduleForm.OnExtractScheduleFinish += AdvertisingSchedule_OnExtractScheduleFinish;
			advertisingScheduleForm.ShowDialog();
			advertisingScheduleForm.OnExtractScheduleFinish -= AdvertisingSchedule_OnExtractScheduleFinish;
		}

        /// <summary>
        /// Reloads everything: the covenantee grid first, then the whole media plan cache is
        /// cleared so the plan grid reload fetches fresh data, then the dependent grids, and the
        /// toolbar buttons last since they depend on the final selection.
        /// </summary>
        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
		{
			UpdateCovenanteeGrid(-1);
            component.DataAccessor.ClearMediaPlanCache();
			UpdateMediaPlanGrid();
			UpdateTrailersGrid();
			UpdateAccountsGrid();
			UpdatePaymentsGrid();
			RefreshMediaPlanToolbarButtons();
		}

        /// <summary>
        /// Closing the day is refused while any media plan editor form is open.
        /// </summary>
        private void closeDayToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openedMediaPlanForms.Count > 0)
			{
				MessageBox.Show(Properties.Resources.Str_OnCloseDayOpenedMediaPlansNotification, Properties.Resources.Str_Error, MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				return;
			}

			new CloseDayForm(component).ShowDialog();
        }

        private void releaseControlMenuItem_Click(object sender, EventArgs e)
        {
            ReleasedForm frm = new ReleasedForm( component );
            frm.ShowDialog();
        }

        /// <summary>
        /// Relocates spots after the arrange dialog returns OK with a type other than None and a
        /// selected schedule. It collects plans with spot positions between the Begin and End dates
        /// (times dropped) that contain that schedule, and hands the type and plans to the progress
        /// dialog.
        /// </summary>
        private void relocatingSpotsMenuItem_Click(object sender, EventArgs e)
		{
			ArrangeLostPhonogramsForm arrangeForm = new ArrangeLostPhonogramsForm(this, null);
			if (DialogResult.OK != arrangeForm.ShowDialog())
			{
				return;
			}

			if(arrangeForm.ArrangeType == PhonogramArrangeType.None)
				return;
			Schedule schedule = arrangeForm.CurrentSchedule;
			if (schedule == null)
			{
				SendAlert(Properties.Resources.AlertScheduleNotSelected);
				return;
			}

            // Plans are first fetched by date range and then filtered in memory to those
            // containing the chosen schedule.
            var mediaPlans = this.DataAccessor.GetMediaPlansBySpotPositionsRange(arrangeForm.Begin.Date, arrangeForm.End.Date, false);
            mediaPlans = mediaPlans.Where(x => x.ScheduleExists(schedule.Id)).ToList();

			Progress progressDlg = new Progress();
			progressDlg.Culture = Thread.CurrentThread.CurrentCulture;
			progressDlg.CultureUI = Thread.CurrentThread.CurrentUICulture;
			progressDlg.Title = Properties.Resources.Str_RelocatingSpots;
			// The counter starts at "0" of the plan count and Maximum equals the count, so each
			// step advances one plan; with no plans, Maximum is 0.
			progressDlg.ProgressText = string.Format(Properties.Resources.Str_ProgressDone, "0", mediaPlans.Count.ToString());
			progressDlg.ProgressLine.Minimum = 0;
			progressDlg.ProgressLine.Maximum = mediaPlans.Count;
			progressDlg.ProgressLine.Step = 1;
            // progressDlg_OnUpdateStep reads this pair. After the dialog closes, UserObject is
            // cast to List<string>, so the step handler must have replaced it with the list of
            // messages.
            progressDlg.UserObject = new KeyValuePair<PhonogramArrangeType, List<MediaPlan>>(arrangeForm.ArrangeType, mediaPlans);
			progressDlg.OnUpdateStep += progressDlg_OnUpdateStep;
			progressDlg.ShowDialog();
			List<string> messages = (List<string>) progressDlg.UserObject;

			// Each message collected during relocation is forwarded to the component as an alert.
			foreach(var message in messages)
			{
				component.SendAlert(message);
			}
		}

        /// <summary>
        /// Extracts the checked schedules of the selected plan into another plan under the plan's
        /// lock. The name follows the same rules as copying, and GoForExtractSchedule is called
        /// with the source id, the name and the comma-joined schedule ids.
        /// </summary>
        private void extractScheduleMenuItem_Click(object sender, EventArgs e)
        {
	        MediaPlan mediaPlan = GetSelectedMediaPlan();
	        if (mediaPlan == null)
	        {
		        return;
	        }

            // Same lock key format that RefreshMediaPlanToolbarButtons checks.
            LockEditor lockEditor = new LockEditor(this, String.Format("{0}_{1}", mediaPlan.Name, mediaPlan.Id));
	        lockEditor.OnError += lockEditor_OnError;
	        lockEditor.Lock();
	        try
	        {
		        // A failed lock is reported through lockEditor_OnError and ContainsError;
		        // returning here still runs the finally block.
		        if (lockEditor.ContainsError)
		        {
			        return;
		        }

		        ExtractSchedule extractForm = new ExtractSchedule(mediaPlan);
		        extractForm.SetMultiSelectItems(true);
                extractForm.SetTitleAndButton(Properties.Resources.Str_ExtractSchedule, Properties.Resources.Str_Extract);

                if (DialogResult.OK != extractForm.ShowDialog())
                {
                    return;
                }

		        // Multi-select is enabled above, so this may join several ids, e.g. "3,7".
		        string schedules = String.Join(",", extractForm.CheckedSchedulesId.ToArray());
                string mediaplanName = mediaPlan.Name;

                if (this.Settings.DisableEqualsMediaPlanNameCheck && !this.component.Settings.MediaplanNameAutoGenerate)
                {
                    EditStringItemForm editStringDlg = new EditStringItemForm(mediaplanName);
                    editStringDlg.OnCheckString += this.EditStringForm_OnCheckString;
                    editStringDlg.Text = Properties.Resources.Str_EditMediaplanName;

                    if (DialogResult.OK != editStringDlg.ShowDialog())
                    {
                        return;
                    }

                    mediaplanName = editStringDlg.StringName;
                }
                else
                {
                    if (this.component.Settings.MediaplanNameAutoGenerate)
                    {
                        mediaplanName = this.component.DataAccessor.GetNextMediaplanName();
                    }
                }

                //[FRM3-335]Extract schedule from mediaplan
		        if (this.component.DataAccessor.GoForExtractSchedule(mediaPlan.Id, mediaplanName, schedules, true ))
		        {
			        StringBuilder logMessage = new StringBuilder();
			        logMessage.AppendFormat("@ Extract schedule from mediaplan @ Mediaplan={0}({1}), ", mediaPlan.Id, mediaPlan.Name);
			        logMessage.AppendFormat("Contractor={0}({1}), ", mediaPlan.Covenantee.Id, mediaPlan.Covenantee.Name);
			        logMessage.AppendFormat("Network={0}({1}), ", mediaPlan.Network.Id, mediaPlan.Network.Name);
			        logMessage.AppendFormat("Schedules={0}", schedules);
			        this.component.WriteLog(logMessage.ToString(), Actions.ExtractScheduleFromMediaPlan);
			        // Only the extracted plan's cache entry is cleared; the grid refresh that follows
			        // the finally block then shows the new plan.
			        this.component.DataAccessor.ClearMediaPlanCache(mediaPlan.Id);
		        }
		        else
		        {
			        MessageBox.Show(Properties.Resources.Str_CannotSchedulesExtract, Properties.Resources.Str_Alert,
				        MessageBoxButtons.OK, MessageBoxIcon.Error);
		        }
	        }
	        finally
	        {
		        // Runs on every exit from the try, including early returns after a cancelled
		        // dialog, so the lock is always released and the handler detached.
		        lockEditor.Unlock();
		        lockEditor.OnError -= lockEditor_OnError;
	        }

	        // The grid is reloaded after the lock is released, and also when the user cancelled;
	        // exceptions from the reload are swallowed.
	        try
	        {
		        UpdateMediaPlanGrid();
	        }
	        catch (Exception)
	        {
	        }
        }

		/// <summary>
		/// Adds one schedule to a multi-local plan under its lock. Only the network's schedules not
		/// yet in the plan are offered, and an empty list ends with a warning.
		/// </summary>
		private void AddScheduleMenuItem_Click(object sender, EventArgs e)
		{
			MediaPlan currentMediaPlan = GetSelectedMediaPlan();
			if (currentMediaPlan == null)
			{
				return;
			}

            LockEditor lockEditor = new LockEditor(this, String.Format("{0}_{1}", currentMediaPlan.Name, currentMediaPlan.Id));
			lockEditor.OnError += lockEditor_OnError;
			lockEditor.Lock();
			try
			{
				if (lockEditor.ContainsError)
				{
					return;
				}

				List<Schedule> schedules = dataAccessor.GetSchedulesByNetwork(currentMediaPlan.Network);
				schedules = schedules.Where(x => !currentMediaPlan.ScheduleExists(x.Id)).ToList();
				if (schedules.Count == 0)
				{
					MessageBox.Show(Properties.Resources.Str_NoAvailableSchedules, Properties.Resources.Str_Alert,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

                SelectScheduleForm scheduleForm = new SelectScheduleForm(schedules);
				if (DialogResult.OK != scheduleForm.ShowDialog())
				{
					return;
				}

				// The first schedule whose Id is not -1 is passed to
				// AddScheduleToMultilocalMediaplan as the last argument, after the tariff scale
				// id.
				Schedule baseSchedule = currentMediaPlan.ScheduleItems.FirstOrDefault(x => x.Id != -1);
				Schedule newSchedule = scheduleForm.GetSelectedSchedule();
				if (!dataAccessor.AddScheduleToMultilocalMediaplan(currentMediaPlan.Id, newSchedule.Id, currentMediaPlan.TariffScale.Id, baseSchedule.Id))
				{
					MessageBox.Show(Properties.Resources.Str_ScheduleWasNotAdded, Properties.Resources.Str_Error,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				
				// The plan's cache entry is cleared only when the add succeeded.
				component.DataAccessor.ClearMediaPlanCache(currentMediaPlan.Id);
			}
			finally
			{
				lockEditor.Unlock();
				lockEditor.OnError -= lockEditor_OnError;
			}

			try
			{
				UpdateMediaPlanGrid();
			}
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// Switches the plan's type under its lock: a multi-local plan becomes local using one
        /// schedule picked in a single-select dialog, and a local plan becomes multi-local using
        /// its own schedule. The user confirms before the accessor call.
        /// </summary>
        private void mpTransformMenuItem_Click(object sender, EventArgs e)
        {
	        MediaPlan mediaPlan = GetSelectedMediaPlan();
	        if (mediaPlan == null)
	        {
		        return;
	        }

            LockEditor lockEditor = new LockEditor(this, String.Format("{0}_{1}", mediaPlan.Name, mediaPlan.Id));
	        lockEditor.OnError += lockEditor_OnError;
	        lockEditor.Lock();
	        try
	        {
		        if (lockEditor.ContainsError)
		        {
			        return;
		        }

                string strScheduleIds = string.Empty;

                if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
                {
                    ExtractSchedule selectSchedulesForm = new ExtractSchedule(mediaPlan);
                    selectSchedulesForm.SetMultiSelectItems(false);
                    selectSchedulesForm.SetTitleAndButton(Properties.Resources.Str_TransformTitle, Properties.Resources.Str_Transform);

                    if (DialogResult.OK != selectSchedulesForm.ShowDialog())
                    {
                        return;
                    }

                    strScheduleIds = String.Join(",", selectSchedulesForm.CheckedSchedulesId.ToArray());
                }
                else
                {
                    strScheduleIds = mediaPlan.Schedule.Id.ToString();
                }

                if(DialogResult.OK != MessageBox.Show(Properties.Resources.Str_TransformQuestion, Properties.Resources.Str_Alert, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk))
                {
                    return;
                }

                // The direction is chosen from the plan's current type, so the in-memory object
                // still has the old type afterwards.
                bool res  = (mediaPlan.PlanType == MediaPlanType.MultiLocal) ? component.DataAccessor.TransformToLocalMediaplan(mediaPlan.Id, strScheduleIds, mediaPlan.TariffScale.Id) :
                    component.DataAccessor.TransformToMultiLocalMediaplan(mediaPlan.Id, strScheduleIds, mediaPlan.TariffScale.Id);

                if (!res)
                {
                    MessageBox.Show(Properties.Resources.Str_TransformationError, Properties.Resources.Str_Alert,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("@ Mediaplan transform @ Mediaplan={0}({1}), ", mediaPlan.Id, mediaPlan.Name);
                    sb.AppendFormat("Contractor={0}({1}), ", mediaPlan.Covenantee.Id, mediaPlan.Covenantee.Name);
                    sb.AppendFormat("Network={0}({1}), ", mediaPlan.Network.Id, mediaPlan.Network.Name);
                    sb.AppendFormat("Schedules={0}, ", strScheduleIds);
                    // ToType is worked out from the old type: Local gives MultiLocal, and any
                    // other type gives Local.
                    sb.AppendFormat("ToType={0}", (mediaPlan.PlanType == MediaPlanType.Local) ? MediaPlanType.MultiLocal.ToString() : MediaPlanType.Local.ToString());

                    WriteLog(sb.ToString(), Actions.TransformMediaPlan);

                    // The cache entry is cleared only after a successful transform, so the grid
                    // reload shows the new type.
                    component.DataAccessor.ClearMediaPlanCache(mediaPlan.Id);
                }
	        }
	        finally
	        {
		        lockEditor.Unlock();
		        lockEditor.OnError -= lockEditor_OnError;
	        }

	        try
	        {
		        UpdateMediaPlanGrid();
	        }
	        catch (Exception)
	        {
	        }
        }

        /// <summary>
        /// Checks the schedules of every media plan. The full list goes to the progress dialog
        /// through UserObject, and progressDlg_OnCheckMediaplansStep does one plan per step, with
        /// Maximum equal to the plan count.
        /// </summary>
        private void checkMediaplansMenuItem_Click(object sender, EventArgs e)
        {
            List<MediaPlan> mediaPlans = component.DataAccessor.GetMediaPlans();
            Progress progressDlg = new Progress();
            progressDlg.Culture = Thread.CurrentThread.CurrentCulture;
            progressDlg.Title = "Проверка расписаний в медиапланах";
            progressDlg.ProgressText = string.Format(Properties.Resources.Str_ProgressDone, "0", mediaPlans.Count.ToString());
            progressDlg.ProgressLine.Minimum = 0;
            progressDlg.ProgressLine.Maximum = mediaPlans.Count;
            progressDlg.ProgressLine.Step = 1;
            progressDlg.UserObject = mediaPlans;
            progressDlg.OnUpdateStep += progressDlg_OnCheckMediaplansStep;
            progressDlg.ShowDialog();
        }

        /// <summary>
        /// Replaces the plan's schedules under its lock. The dialog is filled with all schedules of
        /// the plan's network and allows several choices only for multi-local plans; the user
        /// confirms with the same question as for transforms.
        /// </summary>
        private void ChangeSchedulesMenuItem_Click(object sender, EventArgs e)
        {
	        MediaPlan mediaPlan = GetSelectedMediaPlan();
	        if (mediaPlan == null)
	        {
		        return;
	        }

	        LockEditor lockEditor = new LockEditor(this, String.Format("{0}_{1}", mediaPlan.Name, mediaPlan.Id));
	        lockEditor.OnError += lockEditor_OnError;
	        lockEditor.Lock();
	        try
	        {
		        if (lockEditor.ContainsError)
		        {
			        return;
		        }

		        List<Schedule> schedules = component.DataAccessor.GetSchedulesByNetwork(mediaPlan.Network);
		        ExtractSchedule extractScheduleForm = new ExtractSchedule(mediaPlan, schedules);
		        extractScheduleForm.SetMultiSelectItems(mediaPlan.PlanType == MediaPlanType.MultiLocal);
		        extractScheduleForm.SetTitleAndButton(Properties.Resources.Str_ChangeMediaplanSchedules, Properties.Resources.Str_Edit);

		        if (DialogResult.OK != extractScheduleForm.ShowDialog())
		        {
			        return;
		        }

		        if (DialogResult.OK != MessageBox.Show(Properties.Resources.Str_TransformQuestion, Properties.Resources.Str_Alert,
			            MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk))
		        {
			        return;
		        }

		        // The checked ids go to the accessor as a collection; the log below joins the same
		        // ids with commas.
		        bool res = component.DataAccessor.ChangeMediaplanSchedules(mediaPlan, extractScheduleForm.CheckedSchedulesId);
		        if (!res)
		        {
			        MessageBox.Show(Properties.Resources.Str_EditError, Properties.Resources.Str_Alert,
				        MessageBoxButtons.OK, MessageBoxIcon.Error);
			        return;
		        }

		        List<string> strScheduleIds = new List<string>();
		        if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
		        {
			        foreach (Schedule schedule in mediaPlan.ScheduleItems)
			        {
				        strScheduleIds.Add(schedule.Id.ToString());
			        }
		        }
		        else
		        {
			        strScheduleIds.Add(mediaPlan.Schedule.Id.ToString());
		        }

                //[FRM3-340] Mediaplan edit schedules.
		        {
			        // The log entry and cache clearing run only after ChangeMediaplanSchedules
			        // returned true.
			        StringBuilder sb = new StringBuilder();
			        sb.AppendFormat("@ Edit schedules in mediaplan @ Mediaplan={0}({1}), ", mediaPlan.Id, mediaPlan.Name);
			        sb.AppendFormat("Contractor={0}({1}), ", mediaPlan.Covenantee.Id, mediaPlan.Covenantee.Name);
			        sb.AppendFormat("Network={0}({1}), ", mediaPlan.Network.Id, mediaPlan.Network.Name);
			        sb.AppendFormat("Schedules={0}", String.Join(",", extractScheduleForm.CheckedSchedulesId.ToArray()));

			        this.component.WriteLog(sb.ToString(), Actions.EditSchedulesInMediaplan);
			        this.component.DataAccessor.ClearMediaPlanCache(mediaPlan.Id);
		        }
	        }
	        finally
	        {
		        lockEditor.Unlock();
		        lockEditor.OnError -= lockEditor_OnError;
	        }

	        try
	        {
		        UpdateMediaPlanGrid();
	        }
	        catch (Exception)
	        {
	        }
        }

		/// <summary>
		/// Returns the phonogram for the first selected trailer row, or null when no row is
		/// selected or no loaded phonogram has that id.
		/// </summary>
		private Phonogram GetSelectedTrailer()
		{
			if (this.trailersGrid.SelectedRows.Count == 0)
			{
				return null;
			}

			// The id cell must hold a boxed int, because the cast unboxes it directly.
			int phonogramId = (int) this.trailersGrid.SelectedRows[0].Cells[this.trailerIdColumn.Name].Value;
			return _phonograms.FirstOrDefault(x => x.Id == phonogramId);
		}

	}
}
