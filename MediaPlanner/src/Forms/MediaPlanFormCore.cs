/*
 * Controls the media grid's visible date range and its broadcast and daypart filters. A combo box
 * picks the range type, and its handler first shows the controls for that type, then recomputes
 * the begin and end pickers and passes them to the grid. The scroll buttons shift the begin date
 * and run the same recalculation. InitViewInterval reads mediaPlan's dates, so mediaPlan must be
 * set before it runs. Broadcasts fill a checked combo box, and the grid's broadcast filter is
 * rebuilt when its drop-down closes; the daypart buttons open a selection dialog or clear the
 * daypart through UpdateDaypart.
 */
namespace MediaPlanner.Forms
{
	using System;
	using D3API.Common;
	using global::MediaPlanner.ObjectModel;
	using global::MediaPlanner.Properties;
	using static global::MediaPlanner.Tariffication;
	using storm.controls;

	public partial class MediaPlanForm : System.Windows.Forms.Form, global::MediaPlanner.Forms.IMediaPlanEditor, global::MediaPlanner.Forms.IEditForm
	{
		/// <summary>
		/// Initializes viewInterval controls.
		/// </summary>
		private void InitViewInterval()
		{
			// Item order must match the numeric values of ViewIntervalType: Custom, Mediaplan,
			// Week1, Week2, Week4. GetViewIntervalType and SetViewIntervalType cast directly
			// between the selected index and the enum.
			periodSelectorComboBox.Items.Add(Resources.ViewIntervalType_Custom);
			periodSelectorComboBox.Items.Add(Resources.ViewIntervalType_Mediaplan);
			periodSelectorComboBox.Items.Add(Resources.ViewIntervalType_Week1);
			periodSelectorComboBox.Items.Add(Resources.ViewIntervalType_Week2);
			periodSelectorComboBox.Items.Add(Resources.ViewIntervalType_Week4);
			// The plan dates are stored before the type is set, because choosing Mediaplan resets
			// the pickers to these stored dates.
			SaveDefaultMediaplanViewInterval();			
			SetViewIntervalType(ViewIntervalType.Mediaplan);
			UpdateViewIntervalControlsVisibility();
		}

		private void SaveDefaultMediaplanViewInterval()
		{
			// Only the date part is kept, so the pickers and the grid's Begin and End are compared
			// as whole days.
			_defaultMediaplanPeriaodBeginDate = mediaPlan.BeginDate.Date;
			_defaultMediaplanPeriaodEndDate = mediaPlan.EndDate.Date;
		}

		/// <summary>
		/// Returns viewInterval selected by user.
		/// </summary>
		private ViewIntervalType GetViewIntervalType()
		{
			// SelectedIndex is -1 when nothing is chosen; that value, like any index outside the
			// enum, falls back to Custom.
			var intSelectedIndex = periodSelectorComboBox.SelectedIndex;
			if (!Enum.IsDefined(typeof(ViewIntervalType), intSelectedIndex))
			{
				return ViewIntervalType.Custom;
			}

			return (ViewIntervalType)intSelectedIndex;
		}

		/// <summary>
		/// Sets ViewInterval according to passed viewIntervalType.
		/// </summary>
		private void SetViewIntervalType(ViewIntervalType type)
		{
			periodSelectorComboBox.SelectedIndex = (int)type;
		}

		private void periodSelectorComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateViewIntervalControlsVisibility();
			RecalculateViewInterval();
		}

		private void scrollPeriodBackwardButton_Click(object sender, EventArgs e)
		{
			MoveViewInterval(true);
		}

		private void scrollPeriodForwardButton_Click(object sender, EventArgs e)
		{
			MoveViewInterval();
		}
		/// <summary>
		/// Updates ViewInterval controls visibility.
		/// </summary>
		private void UpdateViewIntervalControlsVisibility()
		{
			var viewIntervalType = GetViewIntervalType();
			// Week ranges depend on the begin date alone, so the end picker and change button are
			// hidden and the scroll buttons are shown. Custom and Mediaplan let the user edit both
			// ends directly.
			switch (viewIntervalType)
			{
				case ViewIntervalType.Custom:
				case ViewIntervalType.Mediaplan:

					beginPeriodLabel.Visible = true;
					beginPeriodPicker.Visible = true;
					endPeriodLabel.Visible = true;
					endPeriodPicker.Visible = true;
					changePeriodButton.Visible = true;
					scrollPeriodBackwardButton.Visible = false;
					scrollPeriodForwardButton.Visible = false;					
					break;
				case ViewIntervalType.Week1:
				case ViewIntervalType.Week2:
				case ViewIntervalType.Week4:
					beginPeriodLabel.Visible = true;
					beginPeriodPicker.Visible = true;
					endPeriodLabel.Visible = false;
					endPeriodPicker.Visible = false;
					changePeriodButton.Visible = false;
					scrollPeriodBackwardButton.Visible = true;
					scrollPeriodForwardButton.Visible = true;					
					break;
			}
		}

		/// <summary>
		/// Recalculates media grid viewInterval using new selected viewInterval type.
		/// </summary>
		private void RecalculateViewInterval()
		{
			// Without a grid there is nothing to resize, so the pickers are left as they are.
			if (mediaGridView == null)
			{
				return;
			}

			// Pending edits (apply button enabled) are applied before the range changes. If
			// applying fails, the range stays as it was.
			if (applyButton.Enabled)
			{
				if (!ApplyChanges(false))
				{
					return;
				}
			}

			var viewIntervalType = GetViewIntervalType();
			switch (viewIntervalType)
			{
				case ViewIntervalType.Mediaplan:
					beginPeriodPicker.Value = _defaultMediaplanPeriaodBeginDate;
					endPeriodPicker.Value = _defaultMediaplanPeriaodEndDate;
					break;
				case ViewIntervalType.Week1:
					// End dates are inclusive: a begin on day 1 plus 6 days gives day 7, a 7-day
					// view. Week2 adds 13 days for 14, and Week4 adds 27 for 28.
					endPeriodPicker.Value = beginPeriodPicker.Value + TimeSpan.FromDays(6);
					break;
				case ViewIntervalType.Week2:
					endPeriodPicker.Value = beginPeriodPicker.Value + TimeSpan.FromDays(13);
					break;
				case ViewIntervalType.Week4:
					endPeriodPicker.Value = beginPeriodPicker.Value + TimeSpan.FromDays(27);
					break;
				case ViewIntervalType.Custom:
					break;
			}
			// The grid is reloaded only when either day actually differs from what it already
			// shows.
			if (mediaGridView.Begin != beginPeriodPicker.Value.Date || mediaGridView.End != endPeriodPicker.Value.Date)
			{
				ApplySelectedIntervalToGrid();
			}
		}

		private void MoveViewInterval(bool backward = false)
		{
			var viewIntervalType = GetViewIntervalType();
			// Each step is 3 days for Week1, 7 for Week2 and 14 for Week4. For Custom and
			// Mediaplan, days stays 0, so the begin date is unchanged but the range is still
			// recalculated. Example: Week2 starting on day 10 moves forward to day 17, and
			// RecalculateViewInterval then sets the end to day 30.
			var days = 0;
			switch (viewIntervalType)
			{
				case ViewIntervalType.Week1:
					days = 3;
					break;
				case ViewIntervalType.Week2:
					days = 7;
					break;
				case ViewIntervalType.Week4:
					days = 14;
					break;
			}
			beginPeriodPicker.Value = backward ? beginPeriodPicker.Value - TimeSpan.FromDays(days) : beginPeriodPicker.Value + TimeSpan.FromDays(days);
			RecalculateViewInterval();
		}

		/// <summary>
		/// Loads BroadCasts
		/// </summary>
		private void InitBroadCasts()
		{
			//Set value props
			broadcastsList.DisplayMember = "Name";
			broadcastsList.Text = "";

			broadcastsList.Items.Clear();

			//Get BroadCasts
			var broadCastItems = BroadcastUtils.GetBroadcasts(null);
			// Broadcasts are sorted by name before adding, and each item receives its position in
			// the sorted list as the third argument.
			broadCastItems.Sort((f1, f2) => { return f1.Name.CompareTo(f2.Name); });
			for (var i = 0; i < broadCastItems.Count; i++)
			{
				var broadCastItem = broadCastItems[i];
				broadcastsList.Items.Add(new CheckedComboBoxItem(broadCastItem.Name, broadCastItem, i));
			}

			// The grid filter is applied when the drop-down closes, through
			// CheckBroadcastsFilters, rather than on each check.
			broadcastsList.DropDownClosed += OnBroadcastsDropDownClosed;

			// With no broadcasts, the list and both broadcast toolbar buttons are disabled.
			var haveBroadCasts = broadCastItems.Count > 0;

			broadcastsList.Enabled = haveBroadCasts;
			changeBroadcastToolStripButton.Enabled = haveBroadCasts;
			enableBroadcastFilterToolStripButton.Enabled = haveBroadCasts;
		}

		private void OnBroadcastsDropDownClosed(object sender, EventArgs e)
		{
			CheckBroadcastsFilters();
		}

		private void CheckBroadcastsFilters()
		{
			// The grid's broadcast set is rebuilt from the checked items alone, so unchecked
			// broadcasts drop out.
			mediaGridView.Broadcasts.BroadcastItems.Clear();

			foreach (var obj in broadcastsList.CheckedItems)
			{
				var item = obj as CheckedComboBoxItem;
				if (item != null)
				{
					var broadcast = item.Item as BroadcastFilter;
					// Each filter's Description is recomputed for the plan's network and its begin
					// and end dates, the same call LoadProfile makes when it restores filters.
					broadcast.Description = BroadcastUtils.GetBroadcastIntervalItems(mediaPlan.Network.Id, broadcast, mediaPlan.BeginDate, mediaPlan.EndDate);
					mediaGridView.Broadcasts.BroadcastItems.Add(broadcast);
				}
			}
			
			planningGrid.RefreshData();
			// After the refresh, the active cell is cleared so that no cell stays active under the
			// new filter.
			planningGrid.ActiveCell = storm.controls.planningGrid.CellLocation.Empty;
		}

		private void button1_Click(object sender, EventArgs e)
		{
			var dtForm = new DaypartSelectionForm(MediaPlan, component, MediaPlan.TariffScale.Id, mediaGridView.Daypart);
			// Only an OK result changes the daypart; cancelling keeps the grid's current one.
			if (dtForm.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			UpdateDaypart(dtForm.SelectedDaypart);
		}

		private void resetDaypartButton_Click(object sender, EventArgs e)
		{
			// Passing null removes the selected daypart, and SaveProfile then stores no daypart
			// id.
			UpdateDaypart(null);
		}
	}
}
