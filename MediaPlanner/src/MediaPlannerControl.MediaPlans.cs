/*
 * Handles the media plan part of the control: the media plan grid, the editor windows for plans,
 * payments, reports, and a timer that ends expired reservations. UpdateMediaPlanGrid reloads the
 * bound table and reselects the remembered plan. It relies on two fields: _currentMediaPlanId,
 * kept by the binding source's CurrentChanged handler, and selectedMediaplanId, which lets a new
 * selection reach ChangeSelectedMediaPlan only once. openedMediaPlanForms maps each plan to its
 * open editor window. It stops a second window for the same plan and keeps the timer away from
 * plans being edited. ShowMediaPlanForm must run EditMediaPlanCard before MakeMediaPlanForm,
 * because for a new plan the card dialog fills in the fields the editor needs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Solrovan;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Sys;
using MediaPlanner.DataAccess;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Reports;
using MediaPlanner.Utilities;
using storm.controls;
using Utils.Async;
using System.Xml.Serialization;

namespace MediaPlanner
{
	/// <summary>
	/// Solrovan II control. Contains data about media plans and their schedules, DataGridView
	/// for determining current media plan, toolbar and statusbar with commands on media plans
	/// and context menu for commands for additional tariffs for spots.
	/// </summary>
	public partial class MediaPlannerControl : UserControl, IMediaPlannerComponent
	{
		#region ButtonEvents

		/// <summary>
		/// Opens the card dialog in card-only mode, so EditMediaPlanCard saves an existing plan and
		/// refreshes its row itself. The log entry is written only when it returns true; it returns
		/// false if the plan's editor window is already open or the dialog is cancelled.
		/// </summary>
		void changeMediaplanCardToolStripButton_Click(object sender, EventArgs e)
		{
			var mediaPlan = GetSelectedMediaPlan();
			if (mediaPlan == null)
				return;

			if (!EditMediaPlanCard(mediaPlan,true))
				return;

			StringBuilder newValues = new StringBuilder();

			// Log entries use the form "@ action @ key=value, ..." and give each date in its
			// default ToString form.
			newValues.AppendFormat("@ Edit mediaplan card @ Mediaplan={0}({1}), ",
				mediaPlan.Id,
				mediaPlan.Name);

			newValues.AppendFormat("From={0}, ",
			  mediaPlan.BeginDate.ToString());

			newValues.AppendFormat("To={0}, ",
			   mediaPlan.EndDate.ToString());

			WriteLog(newValues.ToString(), Actions.CustomAction);
		}

		/// <summary>
		/// Обновление списка медиапланов
		/// </summary>
		internal void UpdateMediaPlanGrid()
		{
			// The list is filtered by contractor only while unselectContractorBtn is checked; null
			// loads plans of every contractor.
			int? covenanteeId = unselectContractorBtn.Checked ? GetSelectedCovenanteeId() : null;
			int currMediaPlanId = _currentMediaPlanId;
			bindingSourceMediaPlans.SuspendBinding();
			// Users without ACC_MP_LOOK_OTHER_MP get only their own plans, because the current
			// user is passed as a filter; null means no owner filter.
			DataTable dataSource = component.DataAccessor.CreateMediaPlanTableView(covenanteeId, component.CheckPermission(RIGHTS.ACC_MP_LOOK_OTHER_MP, true) ? null : component.GetCurrentUser());
			bindingSourceMediaPlans.DataSource = dataSource;
			//Fix. При создании новых или редактировании существующих медиапланов всегда перескакивает на самый верхний.
			bindingSourceMediaPlans.ResumeBinding();
			_currentMediaPlanId = currMediaPlanId;
			// Index 0 is the fallback, so if the remembered plan is no longer in the list the
			// first row becomes current.
			int id = 0;
			if (_currentMediaPlanId != -1)
			{
				for (int i = 0; i < bindingSourceMediaPlans.Count; i++)
				{
					int value = (int)((DataRowView)bindingSourceMediaPlans.List[i])["Id"];

					if (value == _currentMediaPlanId)
					{
						id = i;
						break;
					}
				}
			}

			if (bindingSourceMediaPlans.Count > 0)
			{
				bindingSourceMediaPlans.Position = id;
				mediaplansGrid.SelectRow(-1);
				mediaplansGrid.SelectRow(id);
			}
			else
			{
				// With no rows there is no selection change to refresh the dependent grids, so
				// accounts and payments are reloaded here directly.
				UpdateAccountsGrid();
				UpdatePaymentsGrid();
			}
			UpdateMediaplanStates();
			RefreshMediaPlanToolbarButtons();
			// Once the sort order is restored, the displayed row order can differ from the binding
			// source order. The loop below therefore finds the plan by the Id in cell 0 of the
			// grid's own rows.
			mediaplansGrid.RestoreSortOrder();
			addAccountStrBtn.Enabled = mediaplansGrid.SelectedRows.Count > 0;

			//Вернуть выделенную строку медиаплана
			DataGridViewRowCollection rows = mediaplansGrid.Rows;
			for (int i = 0; i < rows.Count; i++)
			{
				DataGridViewRow row = rows[i];
				int id_ = (int)row.Cells[0].Value;
				if (id_ == _currentMediaPlanId)
				{
					mediaplansGrid.SelectRow(i);
					break;
				}
			}
			RefreshMediaPlanToolbarButtons();
		}

		/// <summary>
		/// Returns null, so no window opens, in three cases: a new plan without a contractor, an
		/// owner lacking ACC_MP_EDIT_OWN_MP, and a non-owner with neither edit nor look rights.
		/// Only a non-owner with look rights alone gets a read-only form. An owner without the edit
		/// right gets no form at all.
		/// </summary>
		private MediaPlanForm MakeMediaPlanForm(MediaPlan mediaPlan)
		{
			bool? readOnly = null;
			if (mediaPlan.IsNew())
			{
				if (mediaPlan.Covenantee == null)
				{
					MessageBox.Show(Properties.Resources.Str_ContractorIsNull,
									Properties.Resources.Str_Error,
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
					return null;
				}

				readOnly = false;
			}
			else if (mediaPlan.ContainsOwner(component.GetCurrentUser().Id))
			{
				if (component.CheckPermission(RIGHTS.ACC_MP_EDIT_OWN_MP))
				{
					readOnly = false;
				}
			}
			else
			{
				if (component.CheckPermission(RIGHTS.ACC_MP_EDIT_OTHER_MP, false, Properties.Resources.Str_MpOnlyForReading))
				{
					readOnly = false;
				}
				else if (component.CheckPermission(RIGHTS.ACC_MP_LOOK_OTHER_MP))
				{
					readOnly = true;
				}
			}
			if (readOnly.HasValue)
			{
				MediaPlanForm planForm = new MediaPlanForm(component, mediaPlan, readOnly.Value);
				return planForm;
			}
			return null;
		}

		/// <summary>
		/// Допустимые значения edit_only_card: true - редактировать только карточку медиаплана, false - только план размещения.
		/// </summary>
		private bool EditMediaPlanCard(MediaPlan mediaPlan, bool edit_only_card = false)
		{
			// The dictionary is keyed by the plan. An already open window is brought to the front
			// and restored, and false stops the caller from opening a second one.
			if (openedMediaPlanForms.Contains(mediaPlan))
			{
				MediaPlanForm planForm = (MediaPlanForm)openedMediaPlanForms[mediaPlan];
				planForm.Activate();
				planForm.WindowState = FormWindowState.Normal;
				return false;
			}

			MediaPlanPrepareForm prepareForm = null;
			// For a new plan the prepare dialog is prefilled with the selected contractor's name,
			// and its answers are copied into the plan in memory only; nothing is saved here.
			if (mediaPlan.IsNew())
			{
				string contractorName = null;
				var c = GetSelectedCovenantee();
				if (c != null)
				{
					contractorName = c.Name;
				}

				prepareForm = new MediaPlanPrepareForm(component, contractorName);
				if (DialogResult.OK != prepareForm.ShowDialog())
					return false;

				mediaPlan.Name = prepareForm.MediaPlanName;
				mediaPlan.NameDetailed = prepareForm.MediaPlanNameDetailed;
				mediaPlan.BeginDate = prepareForm.PeriodFrom;
				mediaPlan.EndDate = prepareForm.PeriodTo;
				mediaPlan.PlanType = prepareForm.MediaPlanType;
				mediaPlan.Network = prepareForm.MediaNetwork;
				mediaPlan.Description = prepareForm.Comment;

				if (prepareForm.MediaPlanType == MediaPlanType.MultiLocal)
				{
					mediaPlan.Schedule = MediaPlannerEntityHelper.CreateRootSchedule(prepareForm.DefaultTariffScale.Id);
					mediaPlan.ScheduleItems = prepareForm.Schedules;
					MediaPlannerControlHelper.PrepareRootScheduleForMultilocal(mediaPlan.ScheduleItems, mediaPlan.Schedule);
				}
				else
				{
					// FirstOrDefault leaves Schedule null when no schedule was chosen.
					mediaPlan.Schedule = prepareForm.Schedules.FirstOrDefault();
					mediaPlan.TariffScale = prepareForm.DefaultTariffScale;
				}
				if (prepareForm.Owners != null && prepareForm.Owners.Any())
				{
					mediaPlan.SetOwners(prepareForm.Owners);
				}
				if (mediaPlan.TariffScale != null)
				{
					mediaPlan.Payment = component.DataAccessor.GetPaymentType((short)mediaPlan.TariffScale.DefaultPaymentTypeId);
				}
			}
			else if (!mediaPlan.IsNew())
			{
				// An existing plan opened in card-only mode is saved at once: dates, then the
				// plan, then owners, then its grid row. Outside card-only mode an existing plan
				// passes through unchanged and the method returns true, so the editor opens.
				if (edit_only_card)
				{
					prepareForm = new MediaPlanPrepareForm(component, mediaPlan);

					if (DialogResult.OK != prepareForm.ShowDialog())
						return false;

					mediaPlan.Name = prepareForm.MediaPlanName;
					mediaPlan.NameDetailed = prepareForm.MediaPlanNameDetailed;
					mediaPlan.BeginDate = prepareForm.PeriodFrom;
					mediaPlan.EndDate = prepareForm.PeriodTo;
					mediaPlan.Description = prepareForm.Comment;
					if (prepareForm.Owners != null && prepareForm.Owners.Any())
					{
						mediaPlan.SetOwners(prepareForm.Owners);
					}
					component.DataAccessor.RefreshMediaPlanDates(mediaPlan);
					component.DataAccessor.UpdateMediaPlan(mediaPlan);
					component.DataAccessor.OwnersSave(mediaPlan.Id, mediaPlan.GetOwners());
					RefreshMediaPlanRow(mediaPlan.Id);
				}
			}

			return true;
		}

		/// <summary>
		/// The Closed handler is attached before Show. The form is tracked only if it reports
		/// itself still open after Show.
		/// </summary>
		private void ShowMediaPlanForm(MediaPlan mediaPlan)
		{
			if (!EditMediaPlanCard(mediaPlan))
			{
				return;
			}
			MediaPlanForm mediaPlanForm = MakeMediaPlanForm(mediaPlan);
			if (mediaPlanForm == null)
			{
				return;
			}

			component.DataAccessor.UpdatePhonogramsDuration();
			mediaPlanForm.Closed += mediaPlanForm_Closed;
			mediaPlanForm.Show();
			if (mediaPlanForm.IsFormClosed)
			{
				return;
			}
			openedMediaPlanForms.Add(mediaPlan, mediaPlanForm);
			RefreshMediaPlanToolbarButtons();
		}

		/// <summary>
		/// The plan is moved only when the dialog is confirmed, using the contractor, network,
		/// schedule and date chosen in it.
		/// </summary>
		public void MoveMediaPlanDialog(MediaPlan mediaPlan)
		{
			var moveMediaplanDlg = new MoveMediaPlanForm(component, mediaPlan);

			if (moveMediaplanDlg.ShowDialog() == DialogResult.OK)
			{
				MoveMediaPlan(mediaPlan, moveMediaplanDlg.Covenantee, moveMediaplanDlg.Network, moveMediaplanDlg.Schedule, moveMediaplanDlg.Date);
			}
		}

		/// <summary>
		/// Total cost is the sum of the tariffed cost of each schedule item. mplan.Schedule is
		/// pointed at each item in turn and then set back to a clone made beforehand. For example,
		/// items costing 100 and 250 give Cost = 350. Errors are passed to SendException instead of
		/// being thrown.
		/// </summary>
		private void UpdateMediaplanCost(MediaPlan mplan)
		{
			try
			{
				decimal cost_sum = 0;
				Schedule initialSchedule = (Schedule)mplan.Schedule.Clone();
				MediaGrid mediaGrid = GetMediaGrid(mplan.Network);
				mediaGrid.ClearBlocks();
				MediaGridView mediaGridView = MediaGridView.Build(mediaGrid, mplan, null, mplan.BeginDate, mplan.EndDate);
				mediaGridView.MediaGridViewType = MediaGridView.MediaGridType.MediaplanGrid;

				Tariffication tariffication = new Tariffication(this);
				tariffication.MediaPlan = mplan;

				List<TariffScale> allTariffScales = DataAccessor.GetTariffScales(false);

				//если в медиаплане не указан тарифф, берем тарифф сетки соотв. сети
				if (mplan.TariffScale == null)
				{
					TariffScale ts = mplan.Network.GetCurrentTariffScale(allTariffScales);
					if (ts == null)
					{
						ts = tariffication.GetTariffScale(mplan.Network);
					}
					mplan.TariffScale = ts;
				}
				tariffication.MediaGridView = mediaGridView;
				foreach (Schedule schedule in mplan.ScheduleItems)
				{
					mplan.Schedule = schedule;
					tariffication.Schedule = schedule;
					// The version range is reset and the grid discarded around each item, so no
					// item's cost carries state from the one before.
					mediaGridView.SetVersionRange(0, 0);
					cost_sum += tariffication.GetCost(true, true);
					tariffication.DiscardGrid();
				}

				mplan.Cost = cost_sum;
				mplan.Schedule = initialSchedule;
			}
			catch (Exception ex)
			{
				SendException("Update mediaplan cost error", ex);
			}
		}

		/// <summary>
		/// The timer is set up once. Later calls return early so the Tick handler is never
		/// subscribed twice. The interval is 900000 ms, or 15 minutes, and the first check runs at
		/// once instead of waiting a full interval.
		/// </summary>
		private void UpdateMediaplanStates()
		{
			if (mpStateTimer.Enabled)
			{
				return;
			}
			mpStateTimer.Interval = 900000;
			mpStateTimer.Tick += UpdateMediaplanStates_TimerTick;
			mpStateTimer.Start();
			UpdateMediaplanStates_TimerTick(null, EventArgs.Empty);
		}

		/// <summary>
		/// Progress step handler whose userObject is the list of plans to process. Progress is
		/// reported before each plan, so a list of 5 shows 0 to 4 done. Each plan's non-federal
		/// schedule items are collected, plus its main Schedule if the plan is Local. For example,
		/// a Local plan with 3 items, one of them federal, passes 3 schedules. Plans left with none
		/// are skipped.
		/// </summary>
		private void progressDlg_OnCheckMediaplansStep(object sender, object userObject)
		{
			Progress form = (Progress)sender;
			if (form == null)
			{
				return;
			}
			ProgressBar progressBar = form.ProgressLine;
			if (progressBar == null)
			{
				return;
			}
			List<MediaPlan> list = (List<MediaPlan>)userObject;
			int done = 0;
			foreach (MediaPlan current in list)
			{
				Progress.SafeUpdateText(form, string.Format(Properties.Resources.Str_ProgressDone, done, list.Count));
				Progress.SafeUpdateStep(form, done);
				done++;
				var scheduleItems = new List<Schedule>();
				foreach(Schedule s in current.ScheduleItems)
				{
					if(!s.IsFederalSchedule)
						scheduleItems.Add(s);
				}
				if (current.PlanType == MediaPlanType.Local)
				{
					scheduleItems.Add(current.Schedule);
				}
				if (scheduleItems.Count <= 0)
				{
					continue;
				}
				component.DataAccessor.AddMediaPlanSchedule(current, scheduleItems);
			}
		}

		#endregion

		#region GridEvents

		/// <summary>
		/// Ignored while binding is suspended during a grid reload. The plan id is compared with
		/// selectedMediaplanId so ChangeSelectedMediaPlan runs only when the plan actually changes.
		/// It is reset to -1 when nothing is selected, so selecting the same plan again later
		/// counts as a change.
		/// </summary>
		private void mediaplansGrid_SelectionChanged(object sender, EventArgs e)
		{
			if (bindingSourceMediaPlans.IsBindingSuspended)
				return;
			var mediaPlan = GetSelectedMediaPlan();
			if (mediaPlan == null)
			{
				selectedMediaplanId = -1;
				return;
			}
			if (mediaPlan.Id == selectedMediaplanId) return;
			selectedMediaplanId = mediaPlan.Id;
			ChangeSelectedMediaPlan();
		}

		void mediaplansGrid_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		void mediaplansGrid_KeyDown(object sender, KeyEventArgs e)
		{
			// Shortcuts work only without Ctrl, Alt or Shift. Insert, Delete and Enter do the same
			// as the add, remove and change buttons.
			if (!e.Control && !e.Alt && !e.Shift)
			{
				switch (e.KeyValue)
				{
					case (int)Keys.Home:
						SetCurrentGridRow(mediaplansGrid, 0);
						return;
					case (int)Keys.End:
						SetCurrentGridRow(mediaplansGrid, mediaplansGrid.Rows.Count);
						return;
					case (int)Keys.Insert:
						addMediaPlanToolStripButton_Click(null, null);
						return;
					case (int)Keys.Delete:
						removeMediaplanToolStripButton_Click(null, null);
						return;
					case (int)Keys.Enter:
						changeMediaPlanToolStripButton_Click(null, null);
						return;
				}
			}
		}

		void mediaplansGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			changeMediaPlanToolStripButton_Click(null, null);
		}

		/// <summary>
		/// Keeps _currentMediaPlanId in step with the binding source, using -1 for no row. It is
		/// skipped while binding is suspended so a reload does not replace the remembered id.
		/// </summary>
		private void mediaPlansBindingSource_CurrentChanged(object sender, EventArgs e)
		{
			if (bindingSourceMediaPlans.IsBindingSuspended)
				return;
			object currentRow = bindingSourceMediaPlans.Current;
			if (currentRow != null)
			{
				_currentMediaPlanId = (int)((DataRowView)currentRow)["Id"];
			}
			else
			{
				_currentMediaPlanId = -1;
			}
		}

		/// <summary>
		/// Ends expired reservations. A fresh accessor loads plans that have both a reservation
		/// term and a start. A term of int.MaxValue never expires. Otherwise the term is counted in
		/// hours from the start, so a reservation starting at 10:00 with term 24 ends 24 hours
		/// later, at 10:00 the next day.
		/// </summary>
		private void UpdateMediaplanStates_TimerTick(object sender, EventArgs e)
		{
			var dBAccessor = new MediaPlanDBAccessor(component, DataAccessor.ConnectionString);
			List<MediaPlan> mediaPlans = dBAccessor.GetMediaPlans(@"reserv_term is not null and reserv_from is not null");
			foreach (MediaPlan current in mediaPlans)
			{
				if (current == null)
				{
					continue;
				}
				if (!current.ReservTerm.HasValue && !current.ReservDateFrom.HasValue)
				{
					continue;
				}
				if (current.ReservTerm == int.MaxValue)
				{
					continue;
				}
				DateTime dateTime = current.ReservDateFrom.Value.AddHours(Convert.ToDouble(current.ReservTerm));
				// Plans open in an editor window are left alone until a later tick.
				if (DateTime.Now >= dateTime && !openedMediaPlanForms.Contains(current))
				{
					// Only when the earlier status is at or below Approved in the enum order is
					// version 1 deleted from the plan's media grid and saved. After that the
					// status goes back to the earlier one and the reservation fields are cleared.
					if (current.PrevStatus.HasValue && current.PrevStatus <= MediaPlanStatus.Approved)
					{
						MediaGrid mediaGrid = component.GetMediaGrid(current.Network);
						mediaGrid.ClearBlocks();
						MediaGridView mediaGridView = MediaGridView.Build(mediaGrid, current, null, current.BeginDate, current.EndDate);
						mediaGridView.DeleteVersion(1);
						mediaGridView.SaveChanges(true);
					}
					component.WriteLog(string.Format("@ Change mediaplan status @ Mediaplan={0}({1}), Status={2}",
						current.Id, current.Name, current.PrevStatus.Value.ToString()), Actions.ChangeStatus);
					current.Status = current.PrevStatus.Value;
					current.ReservTerm = null;
					current.ReservDateFrom = null;
					current.PrevStatus = null;
					dBAccessor.UpdateMediaPlan(current);
				}
			}
		}

		private void removeMediaplanToolStripButton_Click(object sender, EventArgs e)
		{
			var mediaPlan = GetSelectedMediaPlan();
			if (mediaPlan != null)
			{
				// Deleting needs the edit right that matches ownership: own plans need
				// ACC_MP_EDIT_OWN_MP, other plans need ACC_MP_EDIT_OTHER_MP.
				bool editable = component.CheckPermission(mediaPlan.ContainsOwner(component.GetCurrentUser().Id) ? RIGHTS.ACC_MP_EDIT_OWN_MP : RIGHTS.ACC_MP_EDIT_OTHER_MP, false);
				if (!editable)
				{
					return;
				}
                // #4113 проверка есть ли связанные счета и фин. документы
                var accounts = component.DataAccessor.GetAccounts(mediaPlan);
                // A plan with linked accounts cannot be deleted; the user is told and nothing
                // changes.
                if (accounts.Count > 0)
                {
                    MessageBox.Show(string.Format(Properties.Resources.Str_MediaPlanDontRemoveUsedAccounts, mediaPlan.Name));
                    return;
                }
                if (MessageBox.Show(string.Format(Properties.Resources.Str_MediaPlanRemoveConfirmation,
                    mediaPlan.Name), Properties.Resources.Str_Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    == DialogResult.Yes)
				{
					// The log text is built from the plan before it is deleted, so it records the
					// values the plan had. It reads the contractor, network and schedule of the
					// plan.
					StringBuilder oldValues = new StringBuilder();
					oldValues.AppendFormat("@ Delete mediaplan @ Mediaplan={0}({1}), ",
						mediaPlan.Id,
						mediaPlan.Name);
					oldValues.AppendFormat("Contractor={0}({1}), ",
						mediaPlan.Covenantee.Id,
						mediaPlan.Covenantee.Name);
					oldValues.AppendFormat("Network={0}({1}), ",
						mediaPlan.Network.Id,
						mediaPlan.Network.Name);
					oldValues.AppendFormat("Schedule={0}({1}), ",
						mediaPlan.Schedule.Id,
						mediaPlan.Schedule.Name);
					oldValues.AppendFormat("Type={0}, ",
						mediaPlan.PlanType);
					oldValues.AppendFormat("From={0}, ",
						  mediaPlan.BeginDate.ToString());
					oldValues.AppendFormat("To={0}, ",
					  mediaPlan.EndDate.ToString());
					oldValues.AppendFormat("Status={0}",
						mediaPlan.Status);
					component.DataAccessor.DeleteMediaPlan(mediaPlan);
					WriteLog(oldValues.ToString(), Actions.DeleteMediaplan);
					// After the database delete, the plan's phonograms are removed from its
					// network's media grid. Then the row is dropped and the list reloaded.
					component.GetMediaGrid(mediaPlan.Network).EliminateMediaPlanPhonograms(mediaPlan);

					mediaplansGrid.Rows.Remove(mediaplansGrid.SelectedRows[0]);
					UpdateMediaPlanGrid();
					ChangeSelectedMediaPlan();
				}
			}
		}

		/// <summary>
		/// Reloads only the selected plan's row in the bound table. Payment changes call it because
		/// they alter figures shown in that row.
		/// </summary>
		private void RefreshCurrentMediaPlanRow()
		{
			MediaPlan mediaPlan = GetSelectedMediaPlan();
			if (mediaPlan == null)
			{
				return;
			}
			component.DataAccessor.RefreshMediaPlanRow((DataTable)bindingSourceMediaPlans.DataSource, mediaPlan.Id);
		}

		private void addPaymentBtn_Click(object sender, EventArgs e)
		{
			if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST))
			{
				return;
			}
			// The payment form is built for the selected contractor. On OK the payments, accounts
			// and current plan row are refreshed together.
			using (PaymentForm paymentForm = new PaymentForm(component, GetSelectedCovenantee()))
			{
				if (paymentForm.ShowDialog() == DialogResult.OK)
				{
					UpdatePaymentsGrid();
					UpdateAccountsGrid();
					RefreshCurrentMediaPlanRow();
				}
			}
		}

		private void changePaymentBtn_Click(object sender, EventArgs e)
		{
			if (GetSelectedPayment() == null)
			{
				return;
			}
			// The payment id is read before the permission check. The form opens that payment for
			// editing.
			int id = GetSelectedPayment().Id;
			if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST))
			{
				return;
			}
			using (PaymentForm paymentForm = new PaymentForm(component, GetSelectedCovenantee(), id))
			{
				if (paymentForm.ShowDialog() == DialogResult.OK)
				{
					UpdatePaymentsGrid();
					UpdateAccountsGrid();
					RefreshCurrentMediaPlanRow();
				}
			}
		}

		private void removePaymentBtn_Click(object sender, EventArgs e)
		{
			if (!this.component.CheckPermission(RIGHTS.ACC_MP_EDIT_PAYMENTS_LIST))
			{
				return;
			}
			// The payment is deleted first, and the log is then built from the object in memory.
			// It lists the contractor, account, order and date, and each media plan linked to the
			// account, skipping entries with no plan.
			if (MessageBox.Show(Properties.Resources.Str_PaymentRemoveConfirmation, Properties.Resources.Str_Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				GetSelectedMediaPlan();
				Payment selectedPayment = GetSelectedPayment();
				if (selectedPayment == null)
				{
					return;
				}
				component.DataAccessor.DeletePayment(selectedPayment);
				StringBuilder oldValues = new StringBuilder();

				oldValues.Append("@ Delete payment ");
				oldValues.AppendFormat("Contractor={0}({1}), ",
					selectedPayment.Account.Covenantee.Id,
					selectedPayment.Account.Covenantee.Name);

				oldValues.AppendFormat("Account={0}({1}), ",
					selectedPayment.Account.Id,
					selectedPayment.Account.Number);

				oldValues.AppendFormat("Order={0}({1}), ",
					selectedPayment.Id,
					selectedPayment.OrderNumber);

				oldValues.AppendFormat("Date={0}, ",
					selectedPayment.PaymentDate);

				foreach (AccountMediaPlan amp in selectedPayment.Account.AccountMediaplans)
				{
					if (amp.MediaPlan == null)
					{
						continue;
					}
					oldValues.AppendFormat("@ Mediaplan={0}({1}), ",
						amp.MediaPlan.Id,
						amp.MediaPlan.Name);
				}

				component.WriteLog(oldValues.ToString(), Actions.DeletePayment);
				paymentGrid.Rows.Remove(paymentGrid.SelectedRows[0]);
				UpdatePaymentsGrid();
				UpdateAccountsGrid();
				RefreshCurrentMediaPlanRow();
			}
		}

		private void unselectMediaplanBtn_Click(object sender, EventArgs e)
		{
			ChangeSpotsFilterState(true);
		}

		private void filterBtn_Click(object sender, EventArgs e)
		{
			ChangePaymentsFilterState(true);
		}

		/// <summary>
		/// Clears the filter of each contractor column named in ContractorColumns; each must be a
		/// DataGridViewTextBoxColumnEx.
		/// </summary>
		private void clearContractorFiltersBtn_Click(object sender, EventArgs e)
		{
			foreach (string columnName in ContractorColumns)
			{
				var column = (DataGridViewTextBoxColumnEx)covenanteesGrid.Columns[columnName];
				column.ClearFilter();
			}
		}

		private void mediaPlanAirCertificateReportBtn_Click(object sender, EventArgs e)
		{
			MediaPlan mediaplan = GetSelectedMediaPlan();
			if (mediaplan == null)
			{
				return;
			}

			MediaPlanReportForm mpReportForm = new MediaPlanReportForm(component, mediaplan, ReportTypes.AirCertificate);
			// The air certificate report is set to version 1. The plan's cache is cleared after
			// the report is made.
			mpReportForm.SetVersion(1);

			ReportSettings reportSettings = new ReportSettings
			{
				Component = this.component,
				ReportType = ReportTypes.AirCertificate,
				ReportParams = mpReportForm,
				ReportName = String.Empty,
				ShowReportView = true
			};

			ReportHelper.GenerateReport(reportSettings);
			this.DataAccessor.ClearMediaPlanCache(mediaplan.Id);
		}

		private void mediaPlanReportBtn_Click_1(object sender, EventArgs e)
		{
			MediaPlan mediaplan = GetSelectedMediaPlan();
			if (mediaplan == null)
			{
				return;
			}

			MediaPlanReportForm mpReportForm = new MediaPlanReportForm(component, mediaplan, ReportTypes.MediaPlan);

			// GenerateReport can return before the work is done. If the task has not completed, a
			// modal progress dialog waits on it, and the cache is cleared only after that dialog
			// closes.
			ITaskProgress task_progress = new Utils.Async.TaskProgress();

			ReportSettings reportSettings = new ReportSettings
			{
				Component = this.component,
				ReportType = ReportTypes.MediaPlan,
				ReportParams = mpReportForm,
				ReportName = String.Empty,
				ShowReportView = true,
				Progress = task_progress
			};

			ReportHelper.GenerateReport(reportSettings);

			if (task_progress.State != TaskProgressState.Completed)
			{
				ShowPlanReportProgressDialog(task_progress);
			}
			
			this.DataAccessor.ClearMediaPlanCache(mediaplan.Id);
		}

		/// <summary>
		/// Shows a text-only progress dialog with no bar and no cancel button. Its step handler
		/// animates dots until the task stops being Working.
		/// </summary>
		private static void ShowPlanReportProgressDialog(ITaskProgress task_progress)
		{
			var progress_dlg = new Progress();
			progress_dlg.Culture = Thread.CurrentThread.CurrentCulture;
			progress_dlg.CultureUI = Thread.CurrentThread.CurrentUICulture;
			progress_dlg.Title = Properties.Resources.Str_TitleReportGeneration;
			progress_dlg.ProgressText = Properties.Resources.Str_GeneratingMpReport;
			progress_dlg.ProgressLine.Step = 1;
			progress_dlg.UserObject = task_progress;
			progress_dlg.ShowCancelButton = false;
			progress_dlg.ShowProgressBar = false;
			progress_dlg.OnUpdateStep += delegate(object o, object user_object)
			{
				// step runs from 0 to 31 and wraps, and the text changes only when step is a
				// multiple of 8, using suffix step/8. Steps 0, 8, 16 and 24 show "", " .", " .."
				// and " ...". At 50 ms per step each suffix lasts about 400 ms, and a full cycle
				// about 1.6 s. The base text is read once, so suffixes never pile up.
				string[] report_progress = new string[] { "", " .", " ..", " ..." };
				string progress_text = progress_dlg.ProgressText;
				int step = 0;
				while (task_progress.State == TaskProgressState.Working)
				{
					if (++step >= report_progress.Length * 8)
						step = 0;
					if ((step % 8) == 0)
						Progress.SafeUpdateText(progress_dlg, progress_text + report_progress[step / 8]);
					Thread.Sleep(50);
				}
			};
			progress_dlg.ShowDialog();
		}

		private void SpotTypeToolStripItemClick(object sender, EventArgs e)
		{
			// Each spot-type menu item carries its SpotShowType in Tag.
			var item = (ToolStripMenuItem)sender;
			var addedSpotType = (SpotShowType)item.Tag;
			addTrailer(addedSpotType);
		}

		private void editMpOwnersButton_Click(object sender, EventArgs e)
		{
			MediaPlan mediaPlan = GetSelectedMediaPlan();
			if (mediaPlan == null)
				return;
			// Editing owners needs the manager-list right and also the edit right that matches
			// ownership. Without the edit right the owners stay unchanged, but the userName column
			// is still rewritten.
			if (!component.CheckPermission(RIGHTS.ACC_MP_EDIT_MANAGER_LIST))
			{
				return;
			}
			bool editable = component.CheckPermission(
				mediaPlan.ContainsOwner(component.GetCurrentUser().Id) ?
				RIGHTS.ACC_MP_EDIT_OWN_MP : RIGHTS.ACC_MP_EDIT_OTHER_MP, false);
			if (editable)
			{
				IEnumerable<User> users = MediaPlannerEntityHelper.EditMediaplanOwners(component.DataAccessor.GetUsers(), mediaPlan.GetOwners().ToList(), this);
				mediaPlan.SetOwners(users);
				component.DataAccessor.OwnersSave(mediaPlan.Id, users);
			}
			DataTable mediaPlannerDataSource = ((BindingSource)mediaplansGrid.DataSource).DataSource as DataTable;
			if (mediaPlannerDataSource == null)
			{
				return;
			}

			// The owner names are updated in the bound table's row for this plan, instead of
			// reloading the whole grid.
			foreach (DataRow row in mediaPlannerDataSource.Rows)
			{
				if ((int)row["id"] == mediaPlan.Id)
				{
					row["userName"] = MediaPlannerEntityHelper.MediaplanOwnersToString(mediaPlan.GetOwners().ToList());
				}
			}
		}
		#endregion
	}
}
