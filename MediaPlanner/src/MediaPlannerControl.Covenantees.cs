/*
 * Manages the covenantee grid and the media plan actions tied to it. Covenantee rows are loaded
 * from the data accessor, either all of them or only those active within a date interval kept in
 * the settings node. Each row gets up to three organization names and is bound to the grid, and
 * the wanted row is selected again. Toolbar buttons, keys and double-clicks lead to
 * ShowCovenanteeForm, which checks rights and keeps one open form per covenantee in
 * covenanteeFormsDictionary until the Closed handler removes it and reloads the grid. Media plans
 * can also be moved, opened or created here, their balances summed, and a per-plan spot tooltip
 * built.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Solrovan.Helpers;
using Solrovan.Plugins;
using Solrovan.Sys;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Properties;
using MediaPlanner.Reports;
using MediaPlanner.Utilities;
using NetHelpers;
using NetHelpers.Localized;
using storm.controls;
using SourceGrid;

namespace MediaPlanner
{
	public partial class MediaPlannerControl : UserControl, IMediaPlannerComponent
	{
		#region Control events

		/// <summary>
		/// Updates the list of contractors in the grid
		/// </summary>
		/// <param name="covId"> ID элемента, который должен стать выделенным </param>
		private void UpdateCovenanteeGrid(int covId)
		{
			// The organization list is fetched once here and matched against every covenantee row
			// below, so there is no query per row.
			List<Organization> orgList = component.DataAccessor.GetSimpleOrganizations();

			// The stored filter flag decides which loader runs, and the filter button icon is set
			// to match it before the data is read.
			bool stateActivityFilterCovenantee = LoadCovenanteeActivityFilterStateSettings();
			UpdateIconActivityFilterButton(stateActivityFilterCovenantee);

			DataTable dt;

			if (stateActivityFilterCovenantee)
			{
				Tuple<DateTime, DateTime> activityFilterInterval = LoadCovenanteeActivityFilterIntervalSettings();
				// An enabled filter with no usable stored interval (missing or unparsable) falls
				// back to the unfiltered load, so the grid shows every covenantee while the icon
				// still shows the filter as on.
				dt = (activityFilterInterval == null) ? LoadCovenantee() : LoadCovenanteeByInterval(activityFilterInterval);
			}
			else
			{
				dt = LoadCovenantee();
			}
			// —писок организаций дл¤ элемента
			List<Organization> organizations;
			foreach (DataRow row in dt.Rows)
			{
				// Only the first three matching organizations, in orgList order, are written. For
				// example, a covenantee with one organization gets its name in Organization1 and
				// empty strings in Organization2 and Organization3, and a fourth organization is
				// not shown.
				organizations = orgList.FindAll(x => x.Covenantee.Id == (int)row["id"]);
				row["Organization1"] = organizations.Count > 0 ? organizations[0].Name : "";
				row["Organization2"] = organizations.Count > 1 ? organizations[1].Name : "";
				row["Organization3"] = organizations.Count > 2 ? organizations[2].Name : "";
			}

			// While binding is suspended, covenanteesGrid_SelectionChanged returns at once, so the
			// selection changes caused by swapping the data source do not refresh contacts or the
			// media plan grids.
			this.bindingSourceCovenantees.SuspendBinding();
			this.bindingSourceCovenantees.DataSource = dt;
			this.bindingSourceCovenantees.ResumeBinding();

			// The sort order is restored before the row index is looked up, because the index of a
			// covenantee depends on the current sort.
			this.covenanteesGrid.RestoreSortOrder();

			// ищем выделенную строку ( -1 не найдено )
			int newSelectedRowInd = GetCovenanteeGridItemById(covId);

			// если ID элемента не выделен - то обновл¤ем на первый элемент
			if (covId <= 0) newSelectedRowInd = 0;

			// если ID был найден - то активизируем строку
			if (newSelectedRowInd >= 0)
			{
				// If the target row is already selected, the selection is cleared first. The
				// following SelectRow then changes the selection even though the row index stays
				// the same.
				if (this.covenanteesGrid.GetFirstSelectedRowIndex() == newSelectedRowInd)
					this.covenanteesGrid.SelectRow(-1);

				// Example: after a delete this method is called with -1, covId <= 0 forces index
				// 0, and the first row becomes selected.
				this.covenanteesGrid.SelectRow(newSelectedRowInd);
			}
		}

		/// <summary>
		/// Refreshes the selected covenantee
		/// </summary>
		private void ShowCovenanteeForm(Covenantee covenantee)
		{
			// если данные об элементе уже загружены - то просто его отображаем
			if (this.covenanteeFormsDictionary.Contains(covenantee))
			{
				// The dictionary is keyed by covenantee. A form that is already open is brought to
				// the front instead of opening a second one for the same record.
				CovenanteeForm wnd = (CovenanteeForm)this.covenanteeFormsDictionary[covenantee];
				wnd.Activate();
                return;
			}

			// A null mode means no form is opened. Otherwise the value is passed to
			// CovenanteeForm: false for editing, true only in the branch below that shows the
			// read-only notice.
			bool? mode = null;

			// ќпредел¤ем надо ли создавать данные заказчика?
			if (covenantee.IsNew())
			{
				// Creating a covenantee needs only the right to edit one's own covenantees.
				// Without it the method returns with no message.
				bool right = this.component.CheckPermission(RIGHTS.ACC_MP_EDIT_OWN_COVENANTEE, false);
				if (!right) return;

				mode = false;
			}
			else
			{
				// если данные об элементе уже есть
				bool canEditContractor = covenantee.ResponsibleManager != null && covenantee.ResponsibleManager.Id == this.component.GetCurrentUser().Id;

				// InsAll holds the right to view covenantees of other managers, and it gates the
				// branch for covenantees the user is not responsible for.
				var InsAll = component.CheckPermission(RIGHTS.ACC_MP_LOOK_OTHER_COVENANTEE, true);
				// The edit right that is checked depends on ownership: the own right when the
				// current user's Id matches the responsible manager, otherwise the
				// other-covenantee right.
				var right = component.CheckPermission(canEditContractor ? RIGHTS.ACC_MP_EDIT_OWN_COVENANTEE : RIGHTS.ACC_MP_EDIT_OTHER_COVENANTEE, false);

                if (covenantee.IsNew())
				{
					mode = false;
				}
				else if (!canEditContractor && InsAll != false)
				{
					// A user who may view another manager's covenantee but not edit it is told
					// that the form is for reading only. The form then opens with mode true.
					if (!right) MessageBox.Show(Resources.Str_OnlyForReading, "", MessageBoxButtons.OK, MessageBoxIcon.Information);

					mode = !right;
				}
				else if (canEditContractor)
				{
					// A user's own covenantee without the own-edit right opens nothing. Another
					// manager's covenantee without the view right also leaves mode null, so
					// nothing opens.
					if (!right)
						return;

					mode = false;
				}
			}

			
			// если все необходимые разрешени¤ есть - то отображаем
			if (mode == null)
                return;
			

			// The Closed handler is attached before Show, and the form is registered after it.
			// Closing removes the entry again, so the dictionary only ever holds forms that are
			// open.
			var frm = new CovenanteeForm(this.component, covenantee, mode.Value);
			frm.Closed += this.covenanteeForm_Closed;
			frm.Show();
			this.covenanteeFormsDictionary.Add(covenantee, frm);
		}


		/// <summary>
		/// Returns the covenantee of the first selected row of the grid
		/// </summary>
		/// <returns> The first selected contractor or null </returns>
		private Covenantee Getcovenantee()
		{
			if (this.covenanteesGrid.SelectedRows.Count < 1)
			{
				return null;
			}

			// The id is read from the first selected row and the covenantee is fetched again
			// through the data accessor, rather than being built from the grid cells.
			int covId = (int)this.covenanteesGrid.SelectedRows[0].Cells[this.covenanteeIdColumn.Name].Value;

			return this.component.DataAccessor.GetCovenantee(covId);
		}

		/// <summary>
		/// Updates the specified media plan to a new covenantee, network and schedule
		/// </summary>
		/// <param name="mediaPlan">
		/// </param>
		/// <param name="covenantee">
		/// </param>
		/// <param name="network">
		/// </param>
		/// <param name="schedule">
		/// </param>
		/// <param name="date_time"></param>
		public void MoveMediaPlan(MediaPlan mediaPlan, Covenantee covenantee, Network network, Schedule schedule, DateTime date_time)
		{
			using (new HourGlassCursor())
			{
				// mpWasMoved is set only when the plan is open in a form and the target network
				// differs. It later decides whether the form receives the new schedule.
				bool mpWasMoved = false;
				// IsNR marks a plan that is still new. Such a plan is not moved in the database;
				// only its open form, if any, is refreshed.
				bool IsNR = mediaPlan.IsNew();
				MediaPlanForm openedMediaPlanForm = null;

				// если эта мр открыта
				if (this.openedMediaPlanForms.Contains(mediaPlan))
				{
					openedMediaPlanForm = (MediaPlanForm)this.openedMediaPlanForms[mediaPlan];

					// Changing the network of an open plan needs the user's confirmation and a
					// successful save of the form. Declining or a failed save abandons the whole
					// move with nothing changed.
					if (mediaPlan.Network != network)
					{
						mpWasMoved = true;
						DialogResult moveDR = MessageBox.Show(this, Resources.Str_MoveMediaPlanWarning, Resources.Str_Warning,
							MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

						if (moveDR != DialogResult.Yes)
							return;

						if (!openedMediaPlanForm.TrySaveData())
							return;

						// Once the form has saved, the plan exists in the database, so the move
						// below goes ahead even if the plan started out new.
						IsNR = false;
					}
				}

				if (!IsNR)
				{
					var sb = new StringBuilder();
					// The log entry is built from the plan's current (source) covenantee, network
					// and schedule before MoveMediaPlan overwrites them.
					sb.AppendFormat("@ Move mediaplan @ Mediaplan={0}({1}), ", mediaPlan.Id, mediaPlan.Name);
					sb.AppendFormat("ContractorSrc={0}({1}), ", mediaPlan.Covenantee.Id, mediaPlan.Covenantee.Name);
					sb.AppendFormat("ContractorDst={0}({1}), ", covenantee.Id, covenantee.Name);
					sb.AppendFormat("ManagerSrc={0}({1}), ", mediaPlan.UserCreator.Id, mediaPlan.UserCreator.Login);
					sb.AppendFormat("NetworkSrc={0}({1}), ", mediaPlan.Network.Id, mediaPlan.Network.Name);
					sb.AppendFormat("NetworkDst={0}({1}), ", network.Id, network.Name);
					sb.AppendFormat("ScheduleSrc={0}({1}), ", mediaPlan.Schedule.Id, mediaPlan.Schedule.Name);
					sb.AppendFormat("ScheduleDst={0}({1})", schedule.Id, schedule.Name);
					WriteLog(sb.ToString(), Actions.MoveMediaPlan);

					// After the database move, the media plan, trailers, payments and accounts
					// grids are reloaded so that they show the plan's new owner.
					component.DataAccessor.MoveMediaPlan(mediaPlan, covenantee, network, schedule, date_time);

					UpdateMediaPlanGrid();
					UpdateTrailersGrid();
					UpdatePaymentsGrid();
					UpdateAccountsGrid();
				}

				if (openedMediaPlanForm != null)
				{
					// если меняли формат и подтвердили перенос - то передаём форме новую сетку
					if (mpWasMoved)
						openedMediaPlanForm.SetSchedule(schedule);

					openedMediaPlanForm.RefreshCovenantee();
				}
			}
		}


		/// <summary>
		/// Determines the balance of the specified covenantee
		/// </summary>
		/// <param name="contractor">
		/// </param>
		/// <returns>
		/// </returns>
		public decimal GetContractorBalance(Covenantee contractor)
		{
			// Sums the balances of the rows currently listed in bindingSourceMediaPlans, that is,
			// the media plans the grid is showing.
			decimal covBalance = 0.0M;

			for (int i = 0; i < this.bindingSourceMediaPlans.Count; i++)
			{
				object status = ((DataRowView) this.bindingSourceMediaPlans.List[i])["statusId"];

				// The status id is converted to a short and cast to MediaPlanStatus, which indexes
				// the settings table of statuses that count towards the balance. Rows with
				// statuses that are not flagged are skipped.
				if (this.Settings.MediaPlanCalculateBalanceStatuses[(MediaPlanStatus) Convert.ToInt16(status)])
				{
					status = ((DataRowView) this.bindingSourceMediaPlans.List[i])["balance"];

					// A balance that is not a boxed decimal, such as DBNull, fails the cast and is
					// ignored. For example, counted rows with 100 and DBNull give 100.
					try
					{
						decimal balance = (decimal) status;
						covBalance += balance;
					}
					catch
					{
					}
				}
			}

			return covBalance;
		}

		/// <summary>
		/// Handles the changing of the selection in the grid contractors
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Handle exeption.")]
		private void covenanteesGrid_SelectionChanged(object sender, EventArgs e)
		{
			// Selection changes fired while the binding source is being swapped are ignored. The
			// code that rebinds either reselects a row or calls this handler itself.
			if (this.bindingSourceCovenantees.IsBindingSuspended)
				return;

			int selectedId = 0;

			// The change and remove buttons are enabled only while a covenantee row is selected.
			bool isSelectedCovenanteeGrid = DataGridHasSelection(covenanteesGrid);
			this.changeCovenanteesToolStripButton.Enabled = isSelectedCovenanteeGrid;
			this.removeCovenanteeToolStripButton.Enabled = isSelectedCovenanteeGrid;

			if (isSelectedCovenanteeGrid)
			{
				DataGridViewRow selectedRow = this.covenanteesGrid.SelectedRows[0];
				// The id cell is read by column index and the contacts cell by column name. Both
				// come from the first selected row.
				selectedId = (int) selectedRow.Cells[this.covenanteeIdColumn.Index].Value;

				this.contactsTextBox.Text = selectedRow.Cells[this.covenanteeContactsColumn.Name].Value.ToString();
			}
			else
			{
				// With no selection, the media plan selection is cleared and _currentCovenanteeId
				// keeps its previous value.
				this.mediaplansGrid.SelectRow(-1);
				return;
			}

			// The media plan and trailers grids are reloaded on a covenantee change only while
			// unselectContractorBtn is checked.
			if (this.unselectContractorBtn.Checked)
			{
				UpdateMediaPlanGrid();
				UpdateTrailersGrid();
			}

			this._currentCovenanteeId = selectedId;
		}
		
		/// <summary>
		/// Processes key pressing for the covenantees grid </summary>
		/// <ul>
		/// <li>Home: Jump to the top row </li>
		/// <li>End: Jump to the last row </li>
		/// <li>Enter: Change the selected covenantee </li>
		/// <li>Insert: Add new covenantee </li>
		/// <li>Delete: Remove covenantee </li>
		/// </ul>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void covenanteesGrid_KeyDown(object sender, KeyEventArgs e)
		{
			// Only keys pressed without Alt, Shift or Control are handled. Modified keys fall
			// through to the grid's default behaviour.
			if (!e.Alt && !e.Shift && !e.Control)
			{
				switch (e.KeyValue)
				{
					case (int)Keys.Home:
						SetCurrentGridRow(this.covenanteesGrid, 0);
						break;

					case (int)Keys.End:
						// The row count, one past the last index, is passed rather than the last
						// index itself.
						SetCurrentGridRow(this.covenanteesGrid, this.covenanteesGrid.Rows.Count);
						break;

					case (int)Keys.Insert:
						// The button handlers are called directly with null arguments. None of
						// them reads sender or e.
						this.addCovenanteeToolStripButton_Click(null, null);
						break;

					case (int)Keys.Delete:
						this.removeCovenanteeToolStripButton_Click(null, null);
						break;

					case (int)Keys.Enter:
						this.changeCovenanteeToolStripButton_Click(null, null);
						break;
				}
			}
		}

		/// <summary>
		/// Handles the double-click in the grid covenantees
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void covenanteesGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Any double-click opens the selected covenantee. The clicked cell is not checked, so
			// the current selection decides which one opens.
			this.changeCovenanteeToolStripButton_Click(null, null);
		}

		/// <summary>
		/// Handles the click "Add covenantee"
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void addCovenanteeToolStripButton_Click(object sender, EventArgs e)
		{
			// A freshly constructed covenantee goes through the IsNew branch of
			// ShowCovenanteeForm, where only the own-edit right is checked.
			Covenantee covenantee = new Covenantee();
			ShowCovenanteeForm(covenantee);
		}

		/// <summary>
		/// Handles the click "Change covenantee"
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void changeCovenanteeToolStripButton_Click(object sender, EventArgs e)
		{
			// A null result means no covenantee is selected, and then nothing opens.
			Covenantee covenantee = GetSelectedCovenantee();

			if (covenantee == null)
				return;

			ShowCovenanteeForm(covenantee);
		}

		///<summary>
		/// Handles the form closing "Covenantee"
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		private void covenanteeForm_Closed(object sender, EventArgs e)
		{
			CovenanteeForm frm = (CovenanteeForm)sender;
			// Unsubscribing and removing the dictionary entry lets a later request open a new form
			// for the same covenantee instead of activating this one.
			frm.Closed -= this.covenanteeForm_Closed;
			this.covenanteeFormsDictionary.Remove(frm.Covenantee);

			// если попросили обновление грида ( для выделени¤ найденной строки в апдейте )
			if (frm.DialogResult == DialogResult.OK)
			{
				// обновл¤ем изменЄнный элемент
				UpdateCovenanteeGrid(frm.Covenantee.Id);
				
				// добавл¤ем событие синхронизации дл¤ элемента - базы когда уже обновим базу
				syncContext.AddSyncEvent(new SyncEvent(SyncEventType.ContractorSync));
			}

			// The form is disposed only after its Covenantee and DialogResult have been read
			// above.
			frm.Dispose();
		}

		/// <summary>
		/// Handles the click "Delete covenantee"
		/// </summary>
		/// <param name="sender">
		/// </param>
		/// <param name="e">
		/// </param>
		[SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times")]
		private void removeCovenanteeToolStripButton_Click(object sender, EventArgs e)
		{
			// Deletion requires, in this order: no media plans, no accounts, the matching edit
			// right, and the user's confirmation. Any failed step returns without deleting.
			Covenantee covenantee = GetSelectedCovenantee();
			if (covenantee == null) return;

			if (this.component.DataAccessor.GetMediaPlansCount(covenantee) > 0)
			{
				MessageBox.Show(Resources.Str_CannotDeleteCovenanteeWithMediaPlans, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (this.component.DataAccessor.GetAccounts(covenantee).Count > 0)
			{
				MessageBox.Show(Resources.Str_CovenanteeDontRemove, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			// Being the responsible manager decides whether the own-edit right or the
			// other-covenantee right is checked.
			bool isRightUser = covenantee.ResponsibleManager == component.GetCurrentUser();
			
			if (!component.CheckPermission(isRightUser ? RIGHTS.ACC_MP_EDIT_OWN_COVENANTEE : RIGHTS.ACC_MP_EDIT_OTHER_COVENANTEE, false))
				return;

			DialogResult dlgResult = MessageBox.Show(string.Format(Resources.Str_CovenanteeRemoveConfirmation, covenantee.Name), Resources.Str_Confirmation,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);

			if (dlgResult == DialogResult.Yes)
			{
				// The record is deleted in the database first. The action is then logged, the grid
				// row removed, a contractor sync event queued, and the grid reloaded with -1 so
				// that the first row is selected.
				component.DataAccessor.DeleteCovenantee(covenantee);

				WriteLog(string.Format("@ Delete contractor @ Contractor={0}({1})", covenantee.Id, covenantee.Name), Actions.DeleteContractor);
				this.covenanteesGrid.Rows.Remove(this.covenanteesGrid.SelectedRows[0]);

				// добавл¤ем событие синхронизации дл¤ элемента - базы когда уже удалили из базы
				this.syncContext.AddSyncEvent(new SyncEvent(SyncEventType.ContractorSync));

				UpdateCovenanteeGrid(-1);
			}
		}
	
		private void contractorColumn_FilterChanged(object sender, EventArgs e)
		{
			// The clear-filters button is shown if any column named in ContractorColumns has an
			// active filter, and hidden otherwise.
			this.clearContractorFiltersBtn.Visible = false;

			foreach (string colName in this.ContractorColumns)
			{
				DataGridViewTextBoxColumnEx col = (DataGridViewTextBoxColumnEx)this.covenanteesGrid.Columns[colName];
				
				if (!col.IsFilter) continue;

				this.clearContractorFiltersBtn.Visible = true;
				break;
			}
		}

		private void unselectContractorBtn_Click(object sender, EventArgs e)
		{
			// The check state is flipped by hand, and then the media plan and trailers grids are
			// reloaded to follow it.
			this.unselectContractorBtn.Checked = !this.unselectContractorBtn.Checked;
			UpdateMediaPlanGrid();
			UpdateTrailersGrid();
		}

		private void lastActivityFilterButton_Click(object sender, EventArgs e)
		{
			// The stored filter flag is inverted to get the state being switched to.
			bool stateActivityFilterCovenantee = !LoadCovenanteeActivityFilterStateSettings();
			DataTable dt;

			if (stateActivityFilterCovenantee)
			{
				Tuple<DateTime, DateTime> activityFilterInterval = ShowCovenanteeActivityFilterFormDialog();
				// Cancelling the interval dialog returns before anything is saved, so the filter
				// stays off and the grid is unchanged.
				if (activityFilterInterval == null) return;
				dt = LoadCovenanteeByInterval(activityFilterInterval);
			}
			else
			{
				dt = LoadCovenantee();
			}

			// The organization columns are filled in the same way as in UpdateCovenanteeGrid: up
			// to three names per covenantee.
			List<Organization> orgList = component.DataAccessor.GetSimpleOrganizations();
			foreach (DataRow row in dt.Rows)
			{
				List<Organization> organizations = orgList.FindAll(x => x.Covenantee.Id == (int)row["id"]);
				row["Organization1"] = organizations.Count > 0 ? organizations[0].Name : "";
				row["Organization2"] = organizations.Count > 1 ? organizations[1].Name : "";
				row["Organization3"] = organizations.Count > 2 ? organizations[2].Name : "";
			}

			UpdateIconActivityFilterButton(stateActivityFilterCovenantee);

			this.bindingSourceCovenantees.SuspendBinding();
			this.bindingSourceCovenantees.DataSource = dt;
			this.bindingSourceCovenantees.ResumeBinding();

			// The handler is called by hand because it ignored the selection changes raised while
			// binding was suspended. This brings the buttons, contacts and current id in line with
			// the new rows.
			this.covenanteesGrid_SelectionChanged(this, null);

			// The new state is saved only after the grid has been reloaded. A cancelled dialog
			// never reaches this line.
			SaveCovenanteeActivityFilterStateSettings(stateActivityFilterCovenantee);
		}

		private DataTable LoadCovenantee()
		{
			// Null is passed when the user may view other managers' covenantees; otherwise the
			// current user is passed to the data accessor.
			DataTable dt = component.DataAccessor.CreateCovenanteeTableView( component.CheckPermission(RIGHTS.ACC_MP_LOOK_OTHER_COVENANTEE, true) ? null : component.GetCurrentUser() );
			return dt;
		}

		private DataTable LoadCovenanteeByInterval(Tuple<DateTime, DateTime> interval)
		{
			// The interval load is limited by the select-all right in the same way as
			// LoadCovenantee.
			DataTable dt = component.DataAccessor.CreateCovenanteeTableViewByActivity(interval.Item1, interval.Item2, component.CheckPermission(RIGHTS.ACC_MP_LOOK_OTHER_COVENANTEE, true) ? null : component.GetCurrentUser());
			return dt;
		}

		private void UpdateIconActivityFilterButton(bool state)
		{
			// The icon shows whether the activity filter is on.
			lastActivityFilterButton.Image = state ? new Bitmap(Resources.filter_enabled) : new Bitmap(Resources.filter_disabled);
		}

		private Tuple<DateTime, DateTime> ShowCovenanteeActivityFilterFormDialog()
		{
			Tuple<DateTime, DateTime> result = null;
			Tuple<DateTime, DateTime> activityFilterInterval = LoadCovenanteeActivityFilterIntervalSettings();

			CovenanteeActivityFilterControl ctrl = new CovenanteeActivityFilterControl();
			// Both pickers start from the stored interval, or from today when no valid interval is
			// stored.
			ctrl.StartDatePicker.Value = (activityFilterInterval == null) ? DateTime.Today : activityFilterInterval.Item1;
			ctrl.EndDatePicker.Value = (activityFilterInterval == null) ? DateTime.Today : activityFilterInterval.Item2;

			// The popup opens at the mouse position and is flipped left or up when it would pass
			// the primary screen's edge. For example, with the mouse at X 1800, a 300-wide control
			// and a 1920-wide screen, 1800 + 300 > 1920, so X becomes 1500.
			Point mouseLocation = Control.MousePosition;
			int maxWidth = mouseLocation.X;
			int maxHeight = mouseLocation.Y;
			Size maxSize = new Size(ctrl.Width, ctrl.Height);

			if (maxWidth + maxSize.Width > Screen.PrimaryScreen.Bounds.Width)
			{
				maxWidth = Control.MousePosition.X - maxSize.Width;
			}
			if (maxHeight + maxSize.Height > Screen.PrimaryScreen.Bounds.Height)
			{
				maxHeight = Control.MousePosition.Y - maxSize.Height;
			}

			// The popup is borderless, topmost and placed by hand. The control's accept and cancel
			// buttons become the form's Enter and Escape buttons.
			using (var form = new PopupForm
			{
				FormBorderStyle = FormBorderStyle.None,
				ShowInTaskbar = false,
				StartPosition = FormStartPosition.Manual,
				TopMost = true,
				AcceptButton = ctrl.AcceptButton,
				CancelButton = ctrl.CancelButton,
				Location = new Point(maxWidth, maxHeight),
				Size = maxSize,
			})
			{
				form.Controls.Add(ctrl);
				form.Activate();
				if (form.ShowDialog() == DialogResult.OK)
				{
					DateTime startInterval = ctrl.StartDatePicker.Value;
					DateTime endInterval = ctrl.EndDatePicker.Value;
					result = new Tuple<DateTime, DateTime>(startInterval, endInterval);
					// The interval is returned and saved only when the dialog ends with OK. Any
					// other result returns null.
					SaveCovenanteeActivityFilterIntervalSettings(startInterval, endInterval);
				}
				form.Close();
			}

			return result;
		}

		private bool LoadCovenanteeActivityFilterStateSettings()
		{
			object tmp = this.component.SettingsNode.GetValue(@"MediaPlannerControl\FilterData\CovenanteeActivityFilterInterval\Enabled");
			// The flag may be stored as an int, a long or a bool. A missing value or any other
			// type counts as off.
			if (tmp == null) return false;
			else if (tmp is int) return (int)tmp == 1;
			else if (tmp is long) return (long)tmp == 1L;
			else if (tmp is bool) return (bool)tmp;
			else return false;
		}

		private void SaveCovenanteeActivityFilterStateSettings(bool state)
		{
			// The flag is written as 1 or 0, which the loader reads back through its int or long
			// branch.
			this.component.SettingsNode.SetValue(@"MediaPlannerControl\FilterData\CovenanteeActivityFilterInterval\Enabled", state ? 1 : 0);
		}

		private Tuple<DateTime, DateTime> LoadCovenanteeActivityFilterIntervalSettings()
		{
			object objStart = this.component.SettingsNode.GetValue(@"MediaPlannerControl\FilterData\CovenanteeActivityFilterInterval\StartDate");
			object objEnd = this.component.SettingsNode.GetValue(@"MediaPlannerControl\FilterData\CovenanteeActivityFilterInterval\EndDate");
			// Both dates must be present as strings and both must parse. Otherwise null is
			// returned and callers treat the interval as unset.
			if (objStart is string && objEnd is string)
			{
				DateTime start;
				DateTime end;
				if (!DateTime.TryParse((string)objStart, out start)
					|| !DateTime.TryParse((string)objEnd, out end))
				{
					return null;
				}
				return new Tuple<DateTime, DateTime>(start, end);
			}
			else
			{
				return null;
			}
		}

		private void SaveCovenanteeActivityFilterIntervalSettings(DateTime start, DateTime end)
		{
			// The short date format "d" keeps only the date part, and it is written and parsed
			// with the current culture.
			this.component.SettingsNode.SetValue(@"MediaPlannerControl\FilterData\CovenanteeActivityFilterInterval\StartDate", start.ToString("d"));
			this.component.SettingsNode.SetValue(@"MediaPlannerControl\FilterData\CovenanteeActivityFilterInterval\EndDate", end.ToString("d"));
		}

		private void MediaPlans_MetaDataChanged(object sender, EventArgs e)
		{
			Debug.WriteLine("MediaPlans_MetaDataChanged");
			// A change in the media plan data's structure only refreshes the toolbar buttons.
			RefreshMediaPlanToolbarButtons();
		}

		private void ChangeSelectedMediaPlan()
		{
			RefreshMediaPlanToolbarButtons();

			// Trailers are reloaded only when unselectContractorBtn is checked or the phonogram
			// filter is on. Accounts, payments and spot types are always reloaded.
			if (this.unselectContractorBtn.Checked || phonogramsFilter)
				this.UpdateTrailersGrid();

			this.UpdateAccountsGrid();
			this.UpdatePaymentsGrid();
			this.UpdateSpotTypesDropDown();
		}
		
		private void mideaplansGrid_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
		{
			// The tooltip is built only for cells in column 18 and for data rows, not the header.
			if (e.ColumnIndex != 18) return;

			if (e.RowIndex < 0) return;

			var c = this.mediaplansGrid[e.ColumnIndex, e.RowIndex];
			
			if (c == null) return;

			// The media plan id is taken from column 0 of the hovered row, and the plan is loaded
			// fresh on every mouse move over that column.
			int mp_id = (int)this.mediaplansGrid[0, e.RowIndex].Value;
			MediaPlan mp = component.DataAccessor.GetMediaPlan(mp_id, true);
			
			if (mp == null) return;

			// The batch query fills a table variable with one row per plan number holding its
			// position count, then sets each row's spot name from the plan's phonograms.
			string query = "DECLARE @Spots TABLE(plan_num int, spots_cnt int, spot_name varchar(256)); ";
			query += "insert @Spots(plan_num, spots_cnt) ";
			// Version 1 is counted once the plan reaches Reserved status or higher, version 0 before
			// that; the counts are grouped per plan number.
			query += string.Format("SELECT plan_number as plan_num, count(plan_number) as spots_cnt from mp_positions where mediaplans_id={0} and version={1} group by plan_number ", mp.Id, mp.Status >= MediaPlanStatus.Reserved ? 1 : 0);
			query += string.Format("update @Spots set spot_name = (select Name from ph where id in (select ph_id from mp_phonograms where mediaplan_id={0} and plan_num = plan_number)) ", mp.Id);
			query += "select *from @Spots";

			string tooltip = string.Empty;

			// A local plan gets one schedule line followed by one line per plan number, giving the
			// spot name and its release count.
			if (mp.PlanType == MediaPlanType.Local)
			{
				tooltip += string.Format("{0}: {1}\n", Resources.Str_Schedule, mp.Schedule.Name);

				DataTable dt = component.DataAccessor.ExecuteQuery(query);
				foreach (DataRow row in dt.Rows)
				{
					string spotName = !row.IsNull("spot_name") ? (string)row["spot_name"] : "";
					int spotsCount = !row.IsNull("spots_cnt") ? (int)row["spots_cnt"] : 0;

					tooltip += string.Format("{0}: {1}, {2}: {3}\n", Resources.Str_Spot, spotName, Resources.Str_ReleasedCount, spotsCount);
				}
			}
			else
			{
				// Any other plan gets a block for each schedule item, and every block repeats all
				// query rows. For example, two schedule items and two plan numbers give two blocks
				// of two lines each. A negative schedule id is shown as the federal schedule.
				DataTable dt = component.DataAccessor.ExecuteQuery(query);

				var plist = component.DataAccessor.GetPhonograms(mp);

				foreach (var sched in mp.ScheduleItems)
				{
					tooltip += string.Format("{0}: {1}\n", Resources.Str_Schedule, sched.Id < 0 ? Resources.Str_FederalSchedule : sched.Name);

					foreach (DataRow row in dt.Rows)
					{
						int planNumber = !row.IsNull("plan_num") ? (int)row["plan_num"] : 0;
						var spot = plist.Find(ph => ph.PlanNumber == planNumber);
						string spotName = !row.IsNull("spot_name") ? (string)row["spot_name"] : "";

						if (spot != null)
						{
							// When a substitute spot exists for this schedule, the plan's schedule
							// is set to sched just long enough to read spot.Text, then restored
							// from a clone of the original.
							var repl = spot.SubstSpots.Find(replSpot => replSpot.SpotId == spot.Id && replSpot.ScheduleId == sched.Id);
							if (repl != null)
							{
								// подмен¤ем ShedID
								var schedule = (Schedule)spot.MediaPlan.Schedule.Clone();
								spot.MediaPlan.Schedule = sched;
								spotName = spot.Text;
								spot.MediaPlan.Schedule = schedule;
							}
						}

						// если ролик не подменный
						if (string.IsNullOrEmpty(spotName) && spot != null)
							spotName = spot.Text;
						
						// A null count is shown as 0, and a missing spot name stays empty unless a
						// matching phonogram supplies its text.
						int spotsCount = !row.IsNull("spots_cnt") ? (int)row["spots_cnt"] : 0;

						tooltip += string.Format("{0}: {1}, {2}: {3}\n", Resources.Str_Spot, spotName, Resources.Str_ReleasedCount, spotsCount);
					}

					tooltip += "\n";
				}
			}

			// The finished text becomes the hovered cell's tooltip and replaces any earlier one.
			c.ToolTipText = tooltip;
		}


		/// <summary>
		/// Returns the media plan of the first selected row of the grid
		/// </summary>
		/// <returns> The first selected media plan or null </returns>
		private MediaPlan GetSelectedMediaPlan()
		{
			// No plan is returned while the media plan binding is suspended, because the selected
			// row may belong to data that is being replaced.
			if (this.mediaplansGrid.SelectedRows.Count < 1 || this.bindingSourceMediaPlans.IsBindingSuspended)
			{
				return null;
			}

			int mediaplanId = (int)this.mediaplansGrid.SelectedRows[0].Cells[this.mediaPlanIdColumn.Name].Value;
			// The plan is loaded through the data accessor. A null result shows an error message,
			// and the caller receives null as well.
			MediaPlan mediaplan = this.component.DataAccessor.GetMediaPlan(mediaplanId, true);
			
			if (mediaplan == null)
			{
				MessageBox.Show(Resources.Str_CantOpenSelectedMediaplan, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}

			return mediaplan;
		}

		/// <summary>
		/// Handles the click "Add new mediaplan"
		/// </summary>
		private void addMediaPlanToolStripButton_Click(object sender, EventArgs e)
		{
			// Check the availability of the tariff scales
			if (this.component.DataAccessor.TatiffScaleCount() == 0)
			{
				// A media plan cannot be created until at least one tariff scale exists.
				MessageBox.Show(Resources.Str_NoTariffScales, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			using (HourGlassCursor waitCursor = new HourGlassCursor())
			{
				var mediaplan = new MediaPlan(component.DataAccessor, true);
				
				// The new plan is owned by the current user and takes the selected covenantee,
				// which is null if none is selected, together with that covenantee's default
				// organization.
				mediaplan.SetOwners(new User[] { GetCurrentUser() });
				mediaplan.Covenantee = GetSelectedCovenantee();
				mediaplan.Organization = dataAccessor.GetDefaultOrganization(mediaplan.Covenantee);

				ShowMediaPlanForm(mediaplan);
			}
		}

		/// <summary>
		/// Handles the click "Edit existing mediaplan"
		/// </summary>
		private void changeMediaPlanToolStripButton_Click(object sender, EventArgs e)
		{
			// The plan is opened first and the log entry is written afterwards. An unselected or
			// unloadable plan returns before either step.
			MediaPlan mediaplan = GetSelectedMediaPlan();
			if (mediaplan == null) return;
			OpenMediaPlan(mediaplan);

			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("@ Open mediaplan @ Mediaplan={0}({1}), ", mediaplan.Id, mediaplan.Name);
			sb.AppendFormat("Contractor={0}({1}), ", mediaplan.Covenantee.Id, mediaplan.Covenantee.Name);
			sb.AppendFormat("Network={0}({1}), ", mediaplan.Network.Id, mediaplan.Network.Name);
			sb.AppendFormat("Schedule={0}({1}), ", mediaplan.Schedule.Id, mediaplan.Schedule.Name);
			sb.AppendFormat("Type={0}, ", mediaplan.PlanType);
			sb.AppendFormat("From={0}, ", mediaplan.BeginDate.ToString());
			sb.AppendFormat("To={0}, ", mediaplan.EndDate.ToString());
			sb.AppendFormat("Status={0}", mediaplan.Status);
			WriteLog(sb.ToString(), Actions.OpenMediaPlan);
		}

		#endregion Control events
	}
}
