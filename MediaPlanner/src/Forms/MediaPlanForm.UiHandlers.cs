/*
 * Handles the media plan form's UI events. The toolbar acts on the spot (Phonogram) in the first
 * selected row of trailersGrid: it can change its broadcast, filter the broadcast list by it, play
 * it, or remove it and renumber the others. Saving goes from okButton or applyButton through
 * lockEditor's error state, then ValidateData and CanBonusedSpotAdd, then TrySaveData, then grid,
 * version and question-spot refreshes. Loading fills the schedule combo and sets a schedule; if
 * that fails it may abort the form or make it read-only before handlers are attached. Most
 * handlers share mediaGridView, mediaPlan and the phonograms list, and they mark unsaved changes
 * through SetApplyButtonState.
 */
namespace MediaPlanner.Forms
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Linq;
	using System.Windows.Forms;
	using Solrovan.Sys;
	using D3API;
	using D23API.Base;
	using D23API.Broadcasts;
	using D23API.Broadcasts.Models;

	using MediaPlanner.ObjectModel;
	using MediaPlanner.Properties;
	using storm.controls;
	using MediaPlanner.Utilities;
	using System.Text;
	using storm.controls.planningGrid;

	/// <summary>
	/// MediaPlan dialog.
	/// </summary>
	public partial class MediaPlanForm : Form, IMediaPlanEditor, IEditForm
	{
		#region UI Event Handlers

		/// <summary>
		/// Replaces the current broadcast with a new one.
		/// </summary>
		private void changeBroadcastToolStripButton_Click(object sender, EventArgs e)
		{
			// Only the first selected row is used; with nothing selected the handler does nothing.
			if (trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}

			Phonogram ph = (Phonogram) trailersGrid.SelectedRows[0].DataBoundItem;
			List<BroadcastFilter> broadcasts = GetBroadcasts();
			
			// With no broadcasts available, no dialog is shown and the spot is left unchanged.
			if (broadcasts.Count == 0)
				return;

			List<KeyValuePair<int, string>> items = broadcasts.Select(x => new KeyValuePair<int, string>(x.Id, x.Name)).ToList();
				
			// The dialog lists broadcasts by id and name and preselects the spot's current
			// broadcast id, or nothing when the spot has no broadcast.
			SelectStringItemForm dlg = new SelectStringItemForm(items, ph.Broadcast == null ? null : (int?) ph.Broadcast.Id, null);

			if (dlg.ShowDialog() != DialogResult.OK) 
				return;

			// Pressing OK without choosing an item leaves the broadcast unchanged.
			if (!dlg.SelectedItemId.HasValue) 
				return;	

			// Looks up the chosen id among the same filters shown in the dialog and assigns that
			// filter's Broadcast to the spot.
			ph.Broadcast = broadcasts.FirstOrDefault(x => x.Id == dlg.SelectedItemId.Value).Broadcast;
			// ResetBindings(false) refreshes values but not the schema, so the grid shows the new
			// broadcast; the apply button is then enabled to mark an unsaved change.
			trailersSource.ResetBindings(false);
			SetApplyButtonState(true);
		}

		private void enableBroadcastFilterToolStripButton_Click(object sender, EventArgs e)
		{
			ApplyBroadcastFilter();
		}

		/// <summary>
		/// Applies the broadcast filter based on currently selected spot.
		/// </summary>
		private void ApplyBroadcastFilter()
		{
			// Returns without changing the list unless the filter toggle is checked.
			if (!enableBroadcastFilterToolStripButton.Checked)
				return;

			if (trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}

			Phonogram ph = (Phonogram)trailersGrid.SelectedRows[0].DataBoundItem;

			if (ph.Broadcast == null)
				return;

			// Checks only the list entry whose id matches the spot's broadcast and unchecks every
			// other one; CheckBroadcastsFilters then acts on that selection.
			SetBroadcastChecked(broadcast => broadcast.Id == ph.Broadcast.Id);
			CheckBroadcastsFilters();
		}

		/// <summary>
		/// Sets each entry's checked state to the predicate's result. Entries that are not
		/// CheckedComboBoxItem, or that do not wrap a BroadcastFilter, keep their current state.
		/// </summary>
		private void SetBroadcastChecked(Func<BroadcastFilter, bool> func)
		{
			for (int i = 0; i < broadcastsList.Items.Count; i++)
			{
				CheckedComboBoxItem item = broadcastsList.Items[i] as CheckedComboBoxItem;

				if (item != null)
				{
					BroadcastFilter broadcast = item.Item as BroadcastFilter;

					if (broadcast != null)
					{
						broadcastsList.SetItemChecked(i, func(broadcast));
					}
				}
			}
		}

		/// <summary>
		/// Removes selected trailer.
		/// </summary>
		private void removeTrailerToolStripButton_Click(object sender, EventArgs e)
		{
			if (trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}

			Phonogram ph = (Phonogram)trailersGrid.SelectedRows[0].DataBoundItem;
			// The selected index of showVersions is compared directly with MediaPlanVersion
			// values, so the combo's item order must match the enum.
			int vindex = showVersions.SelectedIndex;
			if (vindex == (int)MediaPlanVersion.Integrated)
			{
				// In the Integrated version, removal is refused once the plan is Reserved,
				// Approved, ToAir, Blocked or Closed.
				if (currentStatus == MediaPlanStatus.Reserved || currentStatus == MediaPlanStatus.Approved ||
				    currentStatus == MediaPlanStatus.ToAir || currentStatus == MediaPlanStatus.Blocked ||
				    currentStatus == MediaPlanStatus.Closed)
				{
					MessageBox.Show(Resources.Str_PhonogramIsInUse, Resources.Str_Warning, MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					return;
				}
			}
			else if (vindex == (int)MediaPlanVersion.BusinessProcess || // required version is BusinessProcess
				vindex == (int)MediaPlanVersion.Internal) // form is in Internal mode, but required version is BusinessProcess
			{
				// In the BusinessProcess or Internal view, removal is refused only when two
				// conditions hold: the grid reports the spot in use at the Integrated level, and
				// the data accessor confirms the spot exists in that version.
				if(mediaGridView.CheckInUse(ph, (int)MediaPlanVersion.Integrated) // on integrated level is spot exists
					&& component.DataAccessor.SpotExistsInVersion(ph, (int)MediaPlanVersion.Integrated)) // on BusinessProcess level there is a spot of this type
				{
					MessageBox.Show(Resources.Str_PhonogramIsInUse, Resources.Str_Warning, MessageBoxButtons.OK,
						MessageBoxIcon.Warning);
					return;
				}
			}

			// Internal is mapped to BusinessProcess; every check and removal from here on uses the
			// mapped version.
			vindex = (vindex == (int) MediaPlanVersion.Internal) ? // form is in Internal mode
				(int) MediaPlanVersion.BusinessProcess // required version is BusinessProcess
						: vindex;

			// The user is asked to confirm only when the spot is placed in blocks of the target
			// version; Cancel aborts. An unused spot is removed without a prompt.
			if (mediaGridView.CheckInUse(ph, vindex) &&
				DialogResult.Cancel ==
				MessageBox.Show(Resources.Str_ConfirmToDeleteSpot_Text, Resources.Str_ConfirmToDeleteSpot_Title,
					MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
			{
				return;
			}

			int row;
			int col;
			// Visits every row and column so the spot is removed from all blocks of the target
			// version.
			for (row = 0; row != mediaGridView.Rows.Count; ++row)
			{
				for (col = 0; col != mediaGridView.ColumnsCount; ++col)
				{
					mediaGridView.RemoveTrailer(row, col, ph, vindex, true);
				}
			}

			
				
			// If the spot is still reported in use after the sweep, the user is warned and the
			// spot stays in the list.
			if (mediaGridView.CheckInUse(ph, vindex))
			{
				MessageBox.Show(Resources.Str_PhonogramIsInUse,
					Resources.Str_Warning, MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
				return;
			}

			//write log message about the removal
			StringBuilder sb = new StringBuilder();
			// The log entry is built before the spot is removed; the Element part is added only
			// when DDB_ID has a value.
			sb.AppendFormat("@ Remove spot from mediaplan @ Mediaplan={0}({1}), ", MediaPlan.Id, MediaPlan.Name);
			sb.AppendFormat("Spot={0}({1}), ", ph.Id, ph.Text);
			sb.AppendFormat("Contractor={0}({1}), ", MediaPlan.Covenantee.Id, MediaPlan.Covenantee.Name);
			sb.AppendFormat("Number={0}, ", ph.PlanIdentifier);
			sb.AppendFormat("Type={0}, ", ph.Type.Name);
			if (ph.DDB_ID != null)
			{
				sb.AppendFormat("Element={0}", ph.DDB_ID.Value);
			}
			component.WriteLog(sb.ToString(), Actions.DeleteSpot);

			phonograms.Remove(ph);
			
			// Renumbers the remaining spots to close the gap. For example, removing number 3 from
			// spots 1–5 turns 4 into 3 and 5 into 4. decrementTrailes gets the same removed
			// number.
			short spotNumber = ph.PlanNumber;

			foreach (var p in phonograms)
			{
				if (p.PlanNumber > spotNumber)
				{
					--p.PlanNumber;
				}
			}
			decrementTrailes.DecrementTrailerNumber(spotNumber);

			// Runs the selection-changed handler directly so UI state follows the new selection,
			// then marks all grid blocks modified and enables Apply.
			trailersGrid_SelectionChanged(this, EventArgs.Empty);
			trailersGrid.Invalidate();
			mediaGridView.SetAllModified();
			SetApplyButtonState(true);
		}

		/// <summary>
		/// Plays the selected phonogram.
		/// </summary>
		private void playTrailerToolStripButton_Click(object sender, EventArgs e)
		{
			if (trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}

			Phonogram ph = (Phonogram)trailersGrid.SelectedRows[0].DataBoundItem;
			// A selected row without a bound phonogram is ignored.
			if (ph == null)
			{
				return;
			}

			PlayPhonogram(ph);
		}

		/// <summary>
		/// Validates the data entered by the user.
		/// </summary>
		/// <returns>True, if data is valid. Otherwise, False.</returns>
		private bool ValidateData()
		{
			// Checks run in order: a non-blank name, then bonus rules, then spot numbers. The
			// first failure shows its message and returns false.
			if (mediaplanNameTextBox.Text.Trim() == string.Empty)
			{
				errorProvider.SetError(mediaplanNameTextBox,
					Resources.Str_EmptyOrganizationNameError);
				return false;
			}

			if (!CanBonusedSpotAdd())
			{
				return false;
			}

			// Every spot number referenced by a modified block must belong to a phonogram in the
			// reference set. For example, a modified block with number 7 and no phonogram numbered
			// 7 fails validation.
			var planNumbers = mediaGridView.GetModifiedBlocksSpotNumbers();
			var phonos = new List<Phonogram>(phonograms.ReferenceSet.Items);
			foreach (var planNumber in planNumbers)
			{
				if (!phonos.Exists(ph => ph.PlanNumber == planNumber))
				{
					MessageBox.Show(Resources.Str_IncorrectSpotsState, Resources.Str_Error,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}

		private bool CanBonusedSpotAdd()
		{
			var bonusedcount = mediaGridView.GetSpotsCount(MediaGridView.SpotsCountFlags.Bonused);

			// admin rights
			if (!component.CheckPermission(RIGHTS.ACC_MP_BONUS_SPOT_PERMISSION, true) && bonusedcount > 0 && OldBonusedSpotsCount != bonusedcount)
			{
				// Without the bonus-spot right, the save is rejected when bonused spots exist and
				// their count differs from OldBonusedSpotsCount; an unchanged count passes.
				MessageBox.Show(Resources.Str_AddSpotBonusPermission, Resources.Str_Error,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			// A MaxBonusCount of 0 means no limit; the limit-ignore right or an unchanged count
			// also pass before any counting.
			if (mediaPlan.TariffScale.MaxBonusCount == 0) // no limits
			{
				return true;
			}
			// admin rights
			if (component.CheckPermission(RIGHTS.ACC_MP_MAX_BONUS_SPOT_LIMIT_PERMISSION, true)) // can ignore limit
			{
				return true;
			}
			if (OldBonusedSpotsCount == bonusedcount) // no changes
			{
				return true;
			}
			var count = bonusedcount;
			// In percentage mode the limit applies to an integer percentage of all spots. For
			// example, 3 bonused of 40 spots gives 300 / 40 = 7, so a limit of 5 fails.
			if (mediaPlan.TariffScale.IsMaxBonusCountPercentage)
			{
				var spotscount = mediaGridView.GetSpotsCount(MediaGridView.SpotsCountFlags.All);
				var percentage = bonusedcount * 100 / spotscount;
				count = percentage;
			}
			if (mediaPlan.TariffScale.MaxBonusCount < count)
			{
				MessageBox.Show(Resources.Str_MaxSpotBonusedOverMax, Resources.Str_Error,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return false;
			}
			return true;
		}


		/// <summary>
		/// Queries question spots for the current grid version. The conflicts dialog opens only
		/// when some exist and the user presses OK, and only then does the method return true.
		/// </summary>
		public bool CheckQuestionSpots()
		{
			var questionSpots = component.DataAccessor.CheckQuestionSpots(MediaPlan.Id, mediaGridView.CurrentVersion);
			if (questionSpots.Count > 0 && DialogResult.OK == MessageBox.Show(Resources.Str_QuestionSpots, Resources.Str_Warning, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning))
			{
				var conflictform = new ConflictsForm();
				conflictform.UpdateConflicts(questionSpots);
				conflictform.ShowDialog();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Applies changes to the DB and closes the dialog.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			// On a lock editor error, the message says the plan closes without saving, and Close
			// receives false as its first argument.
			if (lockEditor.ContainsError)
			{
				MessageBox.Show(string.Format("{0}:\n{1}\n{2}", Resources.Str_ExceptionHappen, lockEditor.ErrorText, Resources.Str_MpCloseWithoutSave), Resources.Str_Alert, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

			Close(!lockEditor.ContainsError, true);
		}

		/// <summary>
		/// Applies changes to the DB.
		/// </summary>
		private void applyButton_Click(object sender, EventArgs e)
		{
			ApplyChanges();
		}

		private bool ApplyChanges(bool refresh_interval = true)
		{
			// On a lock editor error the form is closed and false is returned without attempting a
			// save.
			if (lockEditor.ContainsError)
			{
				MessageBox.Show(string.Format("{0}:\n{1}\n{2}", Resources.Str_ExceptionHappen, lockEditor.ErrorText, Resources.Str_MpCloseWithoutSave), Resources.Str_Alert, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close(false, true);
				return false;
			}

			// After a successful save the grid cache is reset, and Apply stays enabled only if
			// modified blocks remain. A multi-local plan is switched back to the first schedule.
			bool saved = TrySaveData();
			if (saved)
			{
				mediaGridView.MediaGrid.ResetCache();
				SetApplyButtonState(mediaGridView.ContainsModifiedBlocks());
				if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
				{
					schedulesComboBox.SelectedIndex = 0;
					SetSchedule(mediaPlan.Schedule);
				}
				SaveDefaultMediaplanViewInterval();
			}
			// The plan grid update, ApplyVersion and the question-spot check run whether or not
			// the save succeeded.
			component.UpdateMediaPlanGrid();
			ApplyVersion();
			CheckQuestionSpots();
			// ApplySelectedIntervalToGrid passes false here because it sets the new period itself
			// right afterwards.
			if (refresh_interval && GetViewIntervalType() == ViewIntervalType.Mediaplan)
			{
				RecalculateViewInterval();
			}
			return saved;
		}

		void MediaPlanForm_Load(object sender, EventArgs e)
		{
			// IsMediaPlanLoading is true only while the managers box, labels, layout and grid
			// settings are prepared.
			IsMediaPlanLoading = true;
			PrepareManagersForMediaplan();			
			networkNameLabel.Text = mediaPlan.Network.Name;
			schedulesComboBox.Enabled = !(mediaPlan.PlanType == MediaPlanType.Local);

			
			changeSpotToolStripButton.Enabled = false;
			createSpotCopyToolStripButton.Enabled = false;
			verticalViewGrid.LoadLayout(component.SettingsNode);
			gridSettings = new GridSettings(component, this);
			IsMediaPlanLoading = false;
			// New plans get their schedules set directly; a multi-local plan also has its root
			// schedule prepared and the whole plan marked modified.
			if (mediaPlan.IsNew())
			{
				if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
				{
					var schedules = new List<Schedule>(mediaPlan.ScheduleItems);
					MediaPlannerControlHelper.PrepareRootScheduleForMultilocal(schedules, mediaPlan.Schedule);
					FillSchedulesList(schedules);
					SetSchedule((Schedule) schedulesComboBox.SelectedItem);
					mediaGridView.SetMediaPlanAllModified();
				}
				else
				{
					FillSchedulesList(new[] { mediaPlan.Schedule }.ToList());
					schedulesComboBox.SelectedValue = mediaPlan.Schedule.Id;
					SetSchedule(mediaPlan.Schedule);
					RefreshGrid();
				}
			}
			else
			{
				List<Schedule> schedules;
				if (mediaPlan.PlanType == MediaPlanType.MultiLocal)
				{
					schedules = new List<Schedule>(mediaPlan.ScheduleItems);
					MediaPlannerControlHelper.PrepareRootScheduleForMultilocal(schedules, mediaPlan.Schedule);
					FillSchedulesList(schedules);
				}
				else
				{
					FillSchedulesList(new[] { mediaPlan.Schedule }.ToList());
				}
				Schedule selectedItem = (Schedule)schedulesComboBox.SelectedItem;
				
				bool isCanceled;
				// For an existing plan, a cancelled schedule load aborts and closes the form. A
				// schedule that cannot be set makes the form read-only and returns before the cost
				// update, profile load and event hookups below.
				bool isScheduleSet = SetScheduleWithCancelation(selectedItem, out isCanceled);
				if (isCanceled)
				{
					DialogResult = DialogResult.Abort;
					Close(false, true);
					return;
				}
				if (!isScheduleSet)
				{
                    SetReadOnlyState(true);
					return;
				}				
			}
			uiEvents.PushEvent(UiEvents.UpdateCost);
			RefreshConflicts();
			LoadProfile();
			SetStartLocation();
			this.verticalViewGrid.OnCursorPositionChangedEvent +=
				new CursorPositionChangedEvent(this.OnVerticalGridCursorPositionChanged);
			this.verticalViewGrid.AddTrailer += OnVerticalViewGridAddTrailer;
		    paymentWay.SelectedIndexChanged += new EventHandler(paymentWay_IndexChanged);
		    payersList.SelectedIndexChanged += new EventHandler(payersList_IndexChanged);
			UpdateSpotTypesDropDown();
		    vatPanel.Visible = component.Settings.VatEnabled;
		}

		private void PrepareManagersForMediaplan()
		{
			tb_managers.Tbox.ReadOnly = true;
			tb_managers.ButtonAction.Click += new System.EventHandler(this.ManagersButton_Click);
			tb_managers.Tbox.Text = MediaPlannerEntityHelper.MediaplanOwnersToString(MediaPlan.GetOwners().ToList());

		}


		private void ManagersButton_Click(object sender, EventArgs e)
		{
			if (component.CheckPermission(RIGHTS.ACC_MP_EDIT_MANAGER_LIST, false))
			{
				if (component.CheckPermission(mediaPlan.ContainsOwner(component.GetCurrentUser().Id) ? RIGHTS.ACC_MP_EDIT_MANAGER_LIST : RIGHTS.ACC_MP_EDIT_MANAGER_LIST, false))
				{
					var owners = MediaPlannerEntityHelper.EditMediaplanOwners(component.DataAccessor.GetUsers(), MediaPlan.GetOwners().ToList(), this);
					MediaPlan.SetOwners(owners);
				}
				// The managers text is rewritten from the plan's owners whether or not the owner
				// editor was opened.
				tb_managers.Tbox.Text = MediaPlannerEntityHelper.MediaplanOwnersToString(MediaPlan.GetOwners().ToList());
			}
		}


		private void UpdateSpotTypesDropDown()
		{
			// Rebuilds the add-spot menu. Items are the distinct show type and broadcast pairs
			// from the tariff scale's base costs; if there are none, every show type with a null
			// broadcast is used. Items are sorted by show type name.
			addTrailerBtn.DropDownItems.Clear();			

			// Проверяем по тарифным планам, доступно ли добавление блоков других типов
			List<BaseCost> baseCosts = component.DataAccessor.GetBaseCosts(mediaPlan.TariffScale);
			
			List<Tuple<SpotShowType, IBroadcast>> ls = 
				baseCosts.Select(x => new Tuple<SpotShowType, IBroadcast>(x.ShowType, x.Broadcast)).Distinct().ToList();

			// если нет ни одного тарифного плана - добавляем все типы подсетей в список
			// иначе выбираем только те подсети, которые использованы в тарифных планах
			if (ls.Count == 0)
				ls = component.DataAccessor.GetSpotShowTypes().Select(x => new Tuple<SpotShowType, IBroadcast>(x, null)).ToList();

			ls = ls.OrderBy(x => x.Item1.Name).ToList();

			foreach (var item in ls)
			{
				var toolStripItem = new ToolStripMenuItem();
				toolStripItem.Text = item.Item1.Name;
				// The tuple stored in Tag is read back by SpotTypeToolStripItemClick and passed to
				// addTrailer.
				toolStripItem.Tag = item;
				toolStripItem.Click += SpotTypeToolStripItemClick;
				addTrailerBtn.DropDownItems.Add(toolStripItem);
			}
		}

		private void SpotTypeToolStripItemClick(object sender, EventArgs e)
		{	
			var tsmi = (ToolStripMenuItem)sender;
			var t = (Tuple<SpotShowType, IBroadcast>)tsmi.Tag;
			addTrailer(t);
		}

		#endregion

		#region UI Support

		private void SetStartLocation()
		{
			// Picks the first display column whose block at the saved row has the saved block
			// date, falling back to column 0. The cell is applied only if both indexes lie within
			// the grid mappings.
			int currentRow = mediaPlan.Settings.CurrentRow;
			int currentColumn = 0;
			for (int i = 0; i != planningGrid.ColumnMapping.Count; ++i)
			{
				int col = planningGrid.ColumnMapping[i];
				GridBlock block = mediaGridView.GetBlock(col, currentRow);
				if (block != null && block.Date == mediaPlan.Settings.CurrentBlockDate)
				{
					currentColumn = i;
					break;
				}
			}

			if (currentRow >= planningGrid.RowMapping.Count || currentColumn >= planningGrid.ColumnMapping.Count)
			{
				return;
			}
			planningGrid.ActiveCell = new storm.controls.planningGrid.CellLocation(currentRow, currentColumn);
		}

		private void SaveCurrentLocation()
		{
			// Does nothing when the grid has no rows or columns, or when the active cell is
			// negative.
			if (planningGrid.ColumnMapping.Count == 0 || planningGrid.RowMapping.Count == 0)
			{
				return;
			}

			//some times planningGrid.ActiveCell gets -1, -1
			if (planningGrid.ActiveCell.Column < 0 || planningGrid.ActiveCell.Row < 0)
				return;
			
			// Converts the active display cell through the row and column mappings. The block date
			// is stored only when a block exists there; the row is always stored.
			int currentColumn = planningGrid.ColumnMapping[planningGrid.ActiveCell.Column];
			int currentRow = planningGrid.RowMapping[planningGrid.ActiveCell.Row];
			GridBlock block = mediaGridView.GetBlock(currentColumn, currentRow);
			if (block != null)
			{
				mediaPlan.Settings.CurrentBlockDate = block.Date;
			}
			mediaPlan.Settings.CurrentRow = currentRow;
		}

		private void FillSchedulesList(List<Schedule> schedules)
		{
			schedulesComboBox.ValueMember = "Id";
			schedulesComboBox.DisplayMember = "Name";
			schedulesComboBox.DataSource = schedules;
		}

		private void FillPayersList()
		{
			List<Organization> payers = component.DataAccessor.GetOrganizations(mediaPlan.Covenantee);
			// A blank placeholder organization is put first so that no payer can be selected.
			Organization empty = new Organization();
			empty.Name = " ---- ";
			payers.Insert(0, empty);
			payersList.DataSource = payers;
			payersList.ValueMember = "Id";
			payersList.DisplayMember = "Name";
		}

		private void UpdateMediaPlanPeriod()
		{
			// Only widens the plan period to cover the grid's dates; it never shrinks it.
			DateTime begin = mediaGridView.Begin.Date; 
			DateTime end = mediaGridView.End.Date;
			if (begin < mediaPlan.BeginDate) 
				mediaPlan.BeginDate = begin;
			if (end > mediaPlan.EndDate) 
				mediaPlan.EndDate = end;
		}

		private bool IsPeriodChanged()
		{
			return beginPeriodPicker.Value.Date != _defaultMediaplanPeriaodBeginDate ||
					endPeriodPicker.Value.Date != _defaultMediaplanPeriaodEndDate;
		}

		#endregion

		#region Event handlers

		private void changePeriodButton_Click(object sender, EventArgs e)
		{
			// Does nothing if the pickers still hold the default period. Otherwise the interval is
			// applied and the view type set to Custom, unless the pickers match the defaults
			// again.
			if (!IsPeriodChanged())
				return;

			ApplySelectedIntervalToGrid();

			DateTime begin = beginPeriodPicker.Value.Date;

			if (begin == _defaultMediaplanPeriaodBeginDate && endPeriodPicker.Value.Date == _defaultMediaplanPeriaodEndDate)
				SetViewIntervalType(ViewIntervalType.Mediaplan);
			else
				SetViewIntervalType(ViewIntervalType.Custom);
		}

		private void ApplySelectedIntervalToGrid()
		{
			DateTime begin = beginPeriodPicker.Value.Date;
			DateTime end = endPeriodPicker.Value.Date;
			// If end is before begin, the grid is not touched and both pickers show an overlap
			// error.
			if (end >= begin)
			{
				using (new HourGlassCursor())
				{
					// Pending changes are saved first, without an interval refresh; if that save
					// fails, the period change is abandoned.
					if (this.applyButton.Enabled && !ApplyChanges(false))
					{
						return;
					}
					component.WriteLog(string.Format(@"@ Changing mediaplan interval @ Mediaplan={0}({1}) - Begin=""{2}"", End=""{3}""", new object[] { this.mediaPlan.Id, this.mediaPlan.Name, begin.ToString(CultureInfo.InvariantCulture), end.ToString(CultureInfo.InvariantCulture) }), Actions.CustomAction);
					// The cache is cleared and phonograms reloaded before the new period is set.
					// Apply is enabled only if the grid's bounds actually changed.
					bool interval_changed = mediaGridView.Begin != begin || mediaGridView.End != end;
					component.DataAccessor.ClearMediaPlanCache();
					mediaPlan.ReloadPhonograms();					
					mediaGridView.SetPeriod(begin, end, true);
					UpdateMediaPlanPeriod();					
					tariffication.DiscardGrid();
					this.verticalViewGrid.UpdateGrid(mediaGridView);
					SetVerticalGridCursorPosition(planningGrid.ActiveCell);
					if (interval_changed)
					{
						SetApplyButtonState(true);
					}
				}
			}
			else
			{
				string msg = Resources.Str_DatesOverlap;
				errorProvider.SetError(beginPeriodPicker, msg);
				errorProvider.SetError(endPeriodPicker, msg);
			}
		}

		private void planningGrid_ActiveCellChanged(object sender, EventArgs e)
		{
			if (this.mediaGridView == null)
			{
				return;
			}
			this.InitScrollBar();
			// UpdateVersionEventArgs skips syncing the vertical grid cursor; scroll bar, conflicts
			// and discounts refresh in every case.
			if (!(e is UpdateVersionEventArgs))
			{
				SetVerticalGridCursorPosition(planningGrid.ActiveCell);
			}
			RefreshConflicts();
			RefreshSpotsDiscount();
		}

		#endregion
	}
}
