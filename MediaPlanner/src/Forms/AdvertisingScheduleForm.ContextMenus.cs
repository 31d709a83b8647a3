/*
 * Builds the two right-click menus of the schedule grids, records which menu entries each editing
 * state allows, rebuilds the whole schedule view for a date and releases everything when the form
 * closes. Both menus are filled from the user's shortcut settings, minus excluded types, and then
 * get fixed copy, paste and mediaplan items. Their Name and Tag values are what the availability
 * lists from FillAvailableMenuItemsState contain. The rebuild replaces advertisingGridView and
 * then the horizontal and vertical grids, in that order, because the vertical grid's size comes
 * from the new view. OnFormClosed detaches the handlers these steps attach.
 */
#region | Usings |

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.ObjectModel.GridCells;
using MediaPlanner.Properties;
using MediaPlanner.Utilities;
using SourceGrid;
using storm.controls;
using Solrovan;
using Solrovan.Sys;

#endregion

namespace MediaPlanner.Forms
{
	public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
	{
		#region Properties

		#endregion

		#region Methods

		#region Public

		/// <summary>
		/// Looks only at the block at (0, 0) of advertisingGridView. If there is no such block, or
		/// its day is closed, it does nothing; otherwise it starts the day checker.
		/// </summary>
		private void UpdateClosedDayButtonTitle()
		{
			GridBlock block = advertisingGridView.GetBlock(0, 0);
			if (block == null)
				return;

			bool isClosed = advertisingGridView.IsDayClosed(block);
			if (isClosed)
				return;

			//контролируем блоки расписания
			StartDayChecker();
		}

		/// <summary>
		/// Walks every row, builds a GridBlockConflicts for the block at (0, row) and runs
		/// CheckConflicts on it with this editor and true. Nothing is returned, so the only effect
		/// is whatever CheckConflicts does.
		/// </summary>
		private void CloseDayChecker()
		{
			for (int row = 0; row < advertisingGridView.RowsCount; row ++)
			{
				GridBlock block = advertisingGridView.GetBlock(0, row);
				// A row without a block is skipped, not treated as the end of the scan.
				if (block == null)
					continue;

				GridBlockConflicts checker = new GridBlockConflicts(block);
				checker.CheckConflicts(this, true);
				// Stops at the first block that has a conflict, so the rows after it are not
				// checked.
				if(checker.ConflictExists())
					return;
			}
		}

		private void SetButtonBgrConflictColor(Button btn)
		{
			btn.BackColor = Color.OrangeRed;
		}

		#endregion

		#region Private

		/// <summary>
		/// Releases what the form holds. It unlocks mediaplans, detaches menu, grid, shortcut and
		/// date handlers, stops and disposes the tooltip timer, aborts the day checker, saves
		/// conflict colors and layout, and writes a close entry to the component log. Any exception
		/// skips the remaining steps and is reported through SendMessage as DL_ERROR with only its
		/// message.
		/// </summary>
		private void OnFormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// Runs first, so a failure in a later step cannot leave the mediaplans locked.
				UnlockMediaplans();
				MultiLockEditorObject.OnError -= new EventHandler(MultiLockEditorObjectError);
				TooltipTimer.Stop();
				TooltipTimer.Tick -= new EventHandler(OnTooltipTimerTick);
				TooltipTimer.Dispose();
				AbortDayChecker();
				UnRegisterVerticalGridEvents();
				UnRegisterHorizontalGridEvents();
				UnRegisterShortcutEvents(CurrentComponent);

				// Only top-level ToolStripMenuItem entries are visited, which skips the separators
				// that also sit in this menu.
				for (int i = 0; i < HorizontalGridContextMenu.Items.Count; i++)
				{
					if(HorizontalGridContextMenu.Items[i] is ToolStripMenuItem)
					{
						ToolStripMenuItem tsm = (ToolStripMenuItem)HorizontalGridContextMenu.Items[i];
						// Removing through a new delegate works because delegates compare equal by
						// target and method.
						tsm.Click -= new EventHandler(CallEvent);
					}
				}
				CopyHGSpots.Click -= new EventHandler(CopySpots_Click);
				PasteWithAppend.Click -= new EventHandler(PasteWithAppend_Click);
				PasteWithRewrite.Click -= new EventHandler(PasteWithRewrite_Click);
				CopyVGSpots.Click -= new EventHandler(CopyVGSpots_Click);
				PasteVGSpots.Click -= new EventHandler(PasteVGSpots_Click);
				SpotProperty.Click -= new EventHandler(SpotProperty_Click);
				OpenMediaplanItem.Click -= new EventHandler(OpenMediaplanItem_Click);
				SelectMediaplanItem.Click -= new EventHandler(SelectMediaplan_Click);

				DateTimeChanged -= new ChangeDateTime(AdvertisingScheduleForm_DateTimeChanged);
				DateTimeChanging -= new ChangeDateTime(AdvertisingScheduleForm_DateTimeChanging);
				
				SaveColorConflicts();

				SaveLayout();

				// With network 5 and schedule 7 the text reads "@ Close advertising schedule @
				// Network=5(name), Schedule=7(name), Date=" followed by the short date in the
				// current culture.
				StringBuilder sb = new StringBuilder();
				sb.Append("@ Close advertising schedule ");
				sb.AppendFormat("@ Network={0}({1}), ", AdvertisingNetwork.Id, AdvertisingNetwork.Name);
				sb.AppendFormat("Schedule={0}({1}), ", AdvertisingSchedule.Id, AdvertisingSchedule.Name);
				sb.AppendFormat("Date={0}", currentDate.ToShortDateString());
				CurrentComponent.WriteLog(sb.ToString(), MediaPlanner.Utilities.Actions.CloseAdvertising);

			}
			catch(Exception ex)
			{
				CurrentComponent.SendMessage((int)EVT_LOG_TYPE.DL_ERROR, ex.Message);
			}
        } // OnFormClosed

        /// <summary>
        /// Hides the clear-filters button and shows it again as soon as any column named in
        /// MediaplanColumns, cast to DataGridViewTextBoxColumnEx, reports IsFilter.
        /// </summary>
        private void OnMediaplanListColumnFilterUsed(object sender, EventArgs e)
        {
            // Hiding first keeps the button hidden when no column filters, including when
            // MediaplanColumns is empty.
            this.clearFiltersBtn.Visible = false;

            foreach(string str in MediaplanColumns)
            {
                DataGridViewTextBoxColumnEx currentColumn = (DataGridViewTextBoxColumnEx)AdvertisingMediaplansGrid.Columns[str];

                if(currentColumn.IsFilter)
                {
                    this.clearFiltersBtn.Visible = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds the horizontal grid menu from the shortcut settings. Conflict shortcuts and
        /// RestorePosition are always left out, and MoveUp and MoveDown are left out without the
        /// grid-mode right. Each item carries a copy of its shortcut as its Tag and sends clicks to
        /// CallEvent. Positioning types are gathered under a "Position" submenu, and the fixed copy
        /// and paste items are appended last.
        /// </summary>
        private void FillHorizontaGridContextMenu()
        {
            List<MediaPlanner.Utilities.ShortCutType> excepted = new List<MediaPlanner.Utilities.ShortCutType>();
			excepted.Add(MediaPlanner.Utilities.ShortCutType.AttributeConflicts);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.TimeConflicts);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.CrossConflicts);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.NetworkConflicts);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.PauseConflicts);
            excepted.Add(MediaPlanner.Utilities.ShortCutType.RestorePosition);

            // Without ACC_MP_GRID_MODE the move commands never reach the menu.
            if (!CurrentComponent.CheckPermission(Solrovan.Sys.RIGHTS.ACC_MP_GRID_MODE, true))
            {
                excepted.Add(MediaPlanner.Utilities.ShortCutType.MoveUp);
                excepted.Add(MediaPlanner.Utilities.ShortCutType.MoveDown);
            }

            // Clearing first lets the menu be rebuilt without duplicate entries.
            this.HorizontalGridContextMenu.Items.Clear();
			List<MpShortcut> shortsCopy = new List<MpShortcut>(CurrentComponent.Settings.ShortCuts.ToArray());
			foreach (MediaPlanner.Utilities.MpShortcut shortCut in shortsCopy)
			{
				if(!excepted.Contains(shortCut.ShortCutType))
				{
					// A separator goes in front of PasteSpot, splitting it from the items before
					// it.
					if (shortCut.ShortCutType == MediaPlanner.Utilities.ShortCutType.PasteSpot)
					{
                        this.HorizontalGridContextMenu.Items.Add(new ToolStripSeparator());
					}

					ToolStripMenuItem tsmi = new ToolStripMenuItem(shortCut.Description);
					// The enum name becomes the item key, e.g. "MoveUp", so the item can be found
					// by its type.
					tsmi.Name = shortCut.ShortCutType.ToString();
					tsmi.ShortcutKeyDisplayString = shortCut.ShortCut;
					// The copy, not the settings object, gets ShortCutObjectId set to ShortcutId
					// and is stored as the Tag.
					MpShortcut temporaryShortcut = shortCut.CreateCopy();
					temporaryShortcut.ShortCutObjectId = ShortcutId;
					tsmi.Tag = temporaryShortcut;
					tsmi.Click += new EventHandler(CallEvent);

					// Types whose value lies between Left and MoveToFourth inclusive go under the
					// Position submenu, and every other type goes on the top level, so this
					// depends on the enum's numeric order.
					if (shortCut.ShortCutType < MediaPlanner.Utilities.ShortCutType.Left || shortCut.ShortCutType > MediaPlanner.Utilities.ShortCutType.MoveToFourth)
					{
						this.HorizontalGridContextMenu.Items.Add(tsmi);
					}
					else
					{
						string subGroupName = "Position";

						// Looking up Items by the key "Position" gives null until the submenu has
						// been added. The cast to object makes the null test a plain reference
						// check.
						ToolStripMenuItem child = (ToolStripMenuItem)this.HorizontalGridContextMenu.Items[subGroupName];

						if ((object)child == null)
						{
							child = new ToolStripMenuItem(Resources.Str_SpotPositioning);
							child.Name = subGroupName;
							// PositionCap is the value the Write and MultWrite availability lists
							// use for this submenu.
							child.Tag = AdditionalMenuItems.PositionCap;
							this.HorizontalGridContextMenu.Items.Add(child);
						}

						child.DropDownItems.Add(tsmi);
					}
				}
			}

			this.HorizontalGridContextMenu.Items.Add(new ToolStripSeparator());

			// Kept in a field so OnFormClosed can detach its Click handler.
			CopyHGSpots = new ToolStripMenuItem(Resources.Str_Context_CopySpots);
			CopyHGSpots.ShortcutKeyDisplayString = "Ctrl + C, Ctrl + Insert";
			CopyHGSpots.Click += new EventHandler(CopySpots_Click);
			CopyHGSpots.Tag = AdditionalMenuItems.CopySpots;

			this.HorizontalGridContextMenu.Items.Add(CopyHGSpots);

			// Both paste variants sit under one "Paste" parent, and only the parent carries the
			// PasteSpot tag. Rewrite is listed first and shows the Ctrl + V keys.
			PasteWithAppend = new ToolStripMenuItem(Resources.Str_Context_PasteSpotsWithAppend);
			PasteWithAppend.Click += new EventHandler(PasteWithAppend_Click);

			PasteWithRewrite = new ToolStripMenuItem(Resources.Str_Context_PasteSpotsWithRewrite);
			PasteWithRewrite.ShortcutKeyDisplayString = "Ctrl + V, Shift + Insert";
			PasteWithRewrite.Click += new EventHandler(PasteWithRewrite_Click);

			ToolStripMenuItem Paste = new ToolStripMenuItem(Resources.Str_Context_PasteSpots);
			Paste.Name = "Paste";
			Paste.Tag = AdditionalMenuItems.PasteSpot;
			Paste.DropDownItems.AddRange(new ToolStripItem[] { PasteWithRewrite, PasteWithAppend });
			this.HorizontalGridContextMenu.Items.Add(Paste);
		} // FillHorizontalGridContextMenu

		/// <summary>
		/// Builds the vertical grid menu the same way as the horizontal one, but also leaves out
		/// PasteMarketPrice, VisibleSpots and NoVisibleSpots. Clicks go to VerticalGridCallEvent.
		/// The appended items are spot properties, open and select mediaplan, then copy and a
		/// single paste.
		/// </summary>
		private void FillVerticalGridContextMenu()
		{
            List<MediaPlanner.Utilities.ShortCutType> excepted = new List<MediaPlanner.Utilities.ShortCutType>();
			excepted.Add(MediaPlanner.Utilities.ShortCutType.AttributeConflicts);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.TimeConflicts);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.CrossConflicts);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.NetworkConflicts);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.PauseConflicts);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.RestorePosition);
			excepted.Add(MediaPlanner.Utilities.ShortCutType.PasteMarketPrice);
            excepted.Add(MediaPlanner.Utilities.ShortCutType.VisibleSpots);
            excepted.Add(MediaPlanner.Utilities.ShortCutType.NoVisibleSpots);

            if (!CurrentComponent.CheckPermission(Solrovan.Sys.RIGHTS.ACC_MP_GRID_MODE, true))
            {
                excepted.Add(MediaPlanner.Utilities.ShortCutType.MoveUp);
                excepted.Add(MediaPlanner.Utilities.ShortCutType.MoveDown);
            }

            this.VerticalGridContextMenu.Items.Clear();
			List<MpShortcut> shortsCopy = new List<MpShortcut>(CurrentComponent.Settings.ShortCuts.ToArray());
			foreach (MediaPlanner.Utilities.MpShortcut shortCut in shortsCopy)
			{
				if(!excepted.Contains(shortCut.ShortCutType))
				{
					if (shortCut.ShortCutType == MediaPlanner.Utilities.ShortCutType.PasteSpot)
					{
                        this.VerticalGridContextMenu.Items.Add(new ToolStripSeparator());
					}
                		
					ToolStripMenuItem tsmi = new ToolStripMenuItem(shortCut.Description);
					tsmi.Name = shortCut.ShortCutType.ToString();
					tsmi.ShortcutKeyDisplayString = shortCut.ShortCut;
					MpShortcut temporaryShortcut = shortCut.CreateCopy();
					temporaryShortcut.ShortCutObjectId = ShortcutId;
					tsmi.Tag = temporaryShortcut;
					// A separate handler lets the vertical grid act on the same shortcut types on
					// its own.
					tsmi.Click += new EventHandler(VerticalGridCallEvent);

					if (shortCut.ShortCutType < MediaPlanner.Utilities.ShortCutType.Left || shortCut.ShortCutType > MediaPlanner.Utilities.ShortCutType.MoveToFourth)
					{
						this.VerticalGridContextMenu.Items.Add(tsmi);
					}
					else
					{
						string subGroupName = "Position";

						ToolStripMenuItem child = (ToolStripMenuItem)this.VerticalGridContextMenu.Items[subGroupName];

						if ((object)child == null)
						{
							child = new ToolStripMenuItem(Resources.Str_SpotPositioning);
							child.Name = subGroupName;
							child.Tag = AdditionalMenuItems.PositionCap;
							this.VerticalGridContextMenu.Items.Add(child);
						}

						child.DropDownItems.Add(tsmi);
					}
				}
			}
                        
            this.VerticalGridContextMenu.Items.Add(new ToolStripSeparator());

			// The fixed items carry AdditionalMenuItems tags, which is how the availability lists
			// refer to them.
			SpotProperty = new ToolStripMenuItem(Resources.Str_SpotProperties);
			SpotProperty.ShortcutKeyDisplayString = "Ctrl + Shift + P";
			SpotProperty.Click += new EventHandler(SpotProperty_Click);
			SpotProperty.Tag = AdditionalMenuItems.SpotProperties;
            this.VerticalGridContextMenu.Items.Add(SpotProperty);

			OpenMediaplanItem = new ToolStripMenuItem(Resources.Str_OpenMediaplan);
			OpenMediaplanItem.ShortcutKeyDisplayString = "Ctrl + Shift + O";
			OpenMediaplanItem.Click += new EventHandler(OpenMediaplanItem_Click);
			OpenMediaplanItem.Tag = AdditionalMenuItems.OpenMediaplan;
			this.VerticalGridContextMenu.Items.Add(OpenMediaplanItem);

			SelectMediaplanItem = new ToolStripMenuItem(Resources.Str_SelectMediaplan);
			SelectMediaplanItem.ShortcutKeyDisplayString = "Ctrl + Shift + S";
			SelectMediaplanItem.Click += new EventHandler(SelectMediaplan_Click);
			SelectMediaplanItem.Tag = AdditionalMenuItems.SelectMediaplan;
			this.VerticalGridContextMenu.Items.Add(SelectMediaplanItem);

            this.VerticalGridContextMenu.Items.Add(new ToolStripSeparator());

			CopyVGSpots = new ToolStripMenuItem(Resources.Str_Context_CopySpots);
            CopyVGSpots.ShortcutKeyDisplayString = "Ctrl + C, Ctrl + Insert";
			CopyVGSpots.Click += new EventHandler(CopyVGSpots_Click);
			CopyVGSpots.Tag = AdditionalMenuItems.CopySpots;
			this.VerticalGridContextMenu.Items.Add(CopyVGSpots);

			// Unlike the horizontal menu, paste here is one item with no append or rewrite choice.
			PasteVGSpots = new ToolStripMenuItem(Resources.Str_Context_PasteSpots);
			PasteVGSpots.ShortcutKeyDisplayString = "Ctrl + V, Shift + Insert";
			PasteVGSpots.Click += new EventHandler(PasteVGSpots_Click);
			PasteVGSpots.Tag = AdditionalMenuItems.PasteSpot;
			this.VerticalGridContextMenu.Items.Add(PasteVGSpots);
		} // FillVerticalGridContextMenu

		/// <summary>
		/// Fills menuItemsAvailable for four editing states, Addition, Read, Write and MultWrite.
		/// Each list mixes ShortCutType and AdditionalMenuItems values, matching the Names and Tags
		/// given to the menu items. Each call overwrites these four keys.
		/// </summary>
		private void FillAvailableMenuItemsState()
		{
			// Addition allows only grouping, visibility toggles and the paste parent item.
			object[] row1 = new object[] { MediaPlanner.Utilities.ShortCutType.SeparateGroup, MediaPlanner.Utilities.ShortCutType.VisibleSpots, MediaPlanner.Utilities.ShortCutType.NoVisibleSpots, AdditionalMenuItems.PasteSpot };
			menuItemsAvailable[MenuItemsAvailableState.Addition] = new List<object>(row1);

			// Read allows no editing: only marking as played, visibility, opening or selecting the
			// mediaplan, and spot properties.
			object[] row2 = new object[] { MediaPlanner.Utilities.ShortCutType.MarkAsPlayed, MediaPlanner.Utilities.ShortCutType.VisibleSpots, MediaPlanner.Utilities.ShortCutType.NoVisibleSpots, AdditionalMenuItems.OpenMediaplan, AdditionalMenuItems.SelectMediaplan, AdditionalMenuItems.SpotProperties };
			menuItemsAvailable[MenuItemsAvailableState.Read] = new List<object>(row2);

			// Write is the widest list. It adds delete, market price paste, coloring, moves,
			// positioning and copy to the Read entries.
			object[] row3 = new object[] { MediaPlanner.Utilities.ShortCutType.DeleteSpot, MediaPlanner.Utilities.ShortCutType.PasteMarketPrice, MediaPlanner.Utilities.ShortCutType.MarkAsPlayed, MediaPlanner.Utilities.ShortCutType.PasteSpot, MediaPlanner.Utilities.ShortCutType.MakeGreen, MediaPlanner.Utilities.ShortCutType.MakeRed, MediaPlanner.Utilities.ShortCutType.MoveUp, MediaPlanner.Utilities.ShortCutType.MoveDown,
				MediaPlanner.Utilities.ShortCutType.Left, MediaPlanner.Utilities.ShortCutType.Right, MediaPlanner.Utilities.ShortCutType.Top, MediaPlanner.Utilities.ShortCutType.Bottom, MediaPlanner.Utilities.ShortCutType.MoveToSecond, MediaPlanner.Utilities.ShortCutType.MoveToFourth, MediaPlanner.Utilities.ShortCutType.VisibleSpots, MediaPlanner.Utilities.ShortCutType.NoVisibleSpots, AdditionalMenuItems.CopySpots, AdditionalMenuItems.OpenMediaplan, AdditionalMenuItems.SelectMediaplan, AdditionalMenuItems.SpotProperties, AdditionalMenuItems.PositionCap };
			menuItemsAvailable[MenuItemsAvailableState.Write] = new List<object>(row3);

			// MultWrite matches Write except that DeleteSpot, PasteMarketPrice and CopySpots are
			// missing.
			object[] row4 = new object[] { MediaPlanner.Utilities.ShortCutType.MarkAsPlayed, MediaPlanner.Utilities.ShortCutType.PasteSpot, MediaPlanner.Utilities.ShortCutType.MakeGreen, MediaPlanner.Utilities.ShortCutType.MakeRed, MediaPlanner.Utilities.ShortCutType.MoveUp, MediaPlanner.Utilities.ShortCutType.MoveDown, MediaPlanner.Utilities.ShortCutType.Left, MediaPlanner.Utilities.ShortCutType.Right, MediaPlanner.Utilities.ShortCutType.Top, MediaPlanner.Utilities.ShortCutType.Bottom, MediaPlanner.Utilities.ShortCutType.MoveToSecond, MediaPlanner.Utilities.ShortCutType.MoveToFourth,
				MediaPlanner.Utilities.ShortCutType.VisibleSpots, MediaPlanner.Utilities.ShortCutType.NoVisibleSpots, AdditionalMenuItems.OpenMediaplan, AdditionalMenuItems.SelectMediaplan, AdditionalMenuItems.SpotProperties, AdditionalMenuItems.PositionCap };
			menuItemsAvailable[MenuItemsAvailableState.MultWrite] = new List<object>(row4);
		}

		/// <summary>
		/// Does nothing without both a network and a schedule. It reloads mediaplans and spots,
		/// replaces the grid view for AdvertisingDateBegin to AdvertisingDateEnd and reapplies
		/// filters and attribute settings. It then rebuilds the horizontal and vertical grids for
		/// currentDate. RebuildProcessData stays true while this runs.
		/// </summary>
		private void RebuildFormAndUpdateData(DateTime currentDate)
		{
			if (AdvertisingNetwork == null || AdvertisingSchedule == null)
                return;

			EnableVerticalGridToolStripButtons(false);
			IndicateChanges(false);
			RebuildProcessData = true;
			NetworkNameTextbox.Text = AdvertisingNetwork.Name;
			ScheduleNameTextbox.Text = AdvertisingSchedule.Name;
			int daysCount = DaysCount;
			// A start at midnight with DaysCount 7 gives an end exactly seven days later, at
			// midnight of the eighth day.
			AdvertisingDateEnd = AdvertisingDateBegin + TimeSpan.FromDays(daysCount);

			// Locks from the previous load are released before reloading, so locks follow the new
			// mediaplan list.
			UnlockMediaplans();

			LoadMediaplansGrid();
			// New locks are taken only when CheckMediaplansOnloaded returns true.
			if (CheckMediaplansOnloaded())
				LockMediaplans();


			this.AdvertisingMediaplansGrid.ClearSelection();

			LoadMediaplanSpots(GetSelectedMediaPlan(), OnlySelectedMediaplanSpots);

            MediaGrid mg = new MediaGrid(CurrentComponent, AdvertisingNetwork);
			mg.Schedule = AdvertisingSchedule;
			mg.ClearBlocks();
			
            // Detaching from the old view stops a discarded view from still calling
            // OnGridViewBlockChanged.
            if(advertisingGridView != null)
            {
                advertisingGridView.BlockChanged -= new GridBlockUpdate(OnGridViewBlockChanged);
            }

			UpdateAttributeValueColors();

			advertisingGridView = new AdvertisingGridView(this, mg, AdvertisingDateBegin, AdvertisingDateEnd, 1);
            advertisingGridView.BlockChanged += new GridBlockUpdate(OnGridViewBlockChanged);
			advertisingGridView.ClosedDays = CurrentComponent.DataAccessor.GetClosedDays(AdvertisingNetwork.Id);
			// The four status filters are reapplied from the toolbar buttons' current Checked
			// state, so the new view matches the toolbar.
			UpdateMediaPlansGridFilter(MediaPlanStatus.Reserved, armourMpBtnFilter.Checked);
			UpdateMediaPlansGridFilter(MediaPlanStatus.Approved, approveMpBtnFilter.Checked);
			UpdateMediaPlansGridFilter(MediaPlanStatus.ToAir, airMpBtnFilter.Checked);
			UpdateMediaPlansGridFilter(MediaPlanStatus.Blocked, blockedMpBtnFilter.Checked);
			
			// Attributes whose settings have CheckConflicts go to the checked list, and those with
			// DisallowConflicts go to the disallow-duplicate list. When there are no user
			// attribute settings, both lists stay empty.
			advertisingGridView.ClearCheckedAttributes();
			if (CurrentComponent.Settings.UserAttributeSettings != null)
				advertisingGridView.AddCheckedAttributesIds(CurrentComponent.Settings.UserAttributeSettings.Where(x => x.CheckConflicts).Select(x => x.AttributeId));

			advertisingGridView.ClearCheckedDisallowDuplicateAttributes();
			if (CurrentComponent.Settings.UserAttributeSettings != null)
				advertisingGridView.AddCheckedDisallowDuplicateAttributesIds(CurrentComponent.Settings.UserAttributeSettings.Where(x => x.DisallowConflicts).Select(x => x.AttributeId));

			SetCurrentOccupationStateToGridView();

			CreateHorizontalGrid(AdvertisingDateBegin, daysCount);

			// The vertical grid's height comes from the largest spot count in the column of
			// currentDate's block, so this needs the new view and must run before
			// CreateVerticalGrid.
			int spotsCountInColumn = advertisingGridView.GetMaxSpotsCountInColumn(GetGridBlockIndexByDate(currentDate));

			CreateVerticalGrid(spotsCountInColumn);
			LoadGrid(currentDate, daysCount, spotsCountInColumn);	
		
			AdvertisingMediaplansGrid.Invalidate();
			HorizontalGrid.Invalidate();
			VerticalGrid.Invalidate();
            SetGridSelection();
			StartVerticalGridChecker();
			// The conflict color box shows only when it has items and attribute background
			// coloring is switched on.
			colorComboBoxConflicts.Visible = colorComboBoxConflicts.ItemCount != 0 && CurrentComponent.Settings.BackgroundColorFromAttribute;
			advertisingGridView.UpdateSpotsDefaultState();

			RebuildProcessData = false;

            VisibleCellsByFilters();
		}  // RebuildFormAndUpdateData

        /// <summary> Сбор занятости аттрибутов размещений и запись в общий гридвью расписания. </summary>
        /// Тупая нагрузка проца на первоначальном открытии окна расписания,
        /// после внесения обнаружили как не трудно собирать эти данные из кеша,
        /// но пришлось бы менять много кода, поэтому пока решили оставить так.
        private void UpdateAttributeValueColors()
		{
			// Sends the distinct attribute values of all loaded mediaplans to
			// DataAccessor.UpdateAttributeValueColors. Nothing is sent when the binding source
			// holds no DataTable.
			var attributeValues = GetMediaPlanAttributeValues();
			if(attributeValues != null)
				CurrentComponent.DataAccessor.UpdateAttributeValueColors(GetMediaPlanAttributeValues());
		}

		/// <summary>
		/// Reads "id" from each row of the DataTable behind MediaPlansBindingSource and loads each
		/// MediaPlan with GetMediaPlan(id, true), dropping nulls. It then flattens each plan's
		/// phonograms, their attribute entries and each entry's Attribute.Values. It returns null
		/// without a DataTable and an empty sequence when the table has no rows.
		/// </summary>
		private IEnumerable<PhonogramAttributeValue> GetMediaPlanAttributeValues()
		{
			DataTable source = MediaPlansBindingSource.DataSource as DataTable;

			if(source == null)
				return null;

			List<MediaPlan> medias = new List<MediaPlan>();
			foreach (DataRow row in source.Rows)
			{
				// The unboxing cast needs an int in "id"; a DBNull there throws
				// InvalidCastException.
				int mpId = (int) row["id"];
				MediaPlan mediaPlan = CurrentComponent.DataAccessor.GetMediaPlan(mpId, true);
				if(mediaPlan != null)
					medias.Add(mediaPlan);
			}
			
			// The LINQ chain is deferred and runs when enumerated, while the mediaplans were
			// already loaded above. Distinct uses the default equality of PhonogramAttributeValue.
			return medias.SelectMany(x => x.Phonograms).SelectMany(x => x.Attributes.Values)
				.SelectMany(x => x.Attribute.Values).Distinct();
		}

		/// <summary>
		/// Always clears earlier results, but checks again only when cross-block conflicts are
		/// visible in the settings.
		/// </summary>
		private void StartVerticalGridChecker()
		{
			verticalGridChecker.ResetConflicts();
			if (GridBlockConflicts.IsConflictVisible(CurrentComponent.Settings.VisibleConflicts, Conflicts.CrossBlocks))
				verticalGridChecker.StartCheck();
		}

		/// <summary>
		/// Keeps the ContainsChanges flag and the Apply button's enabled state in step.
		/// </summary>
		private void IndicateChanges(bool value)
		{
			ContainsChanges = value;
			ApplyBtn.Enabled = value;
		}

		#endregion

		#endregion
	}
}
