/*
 * This half of the form saves and restores its view settings, fills and filters the schedule
 * grids, and builds their cells. LoadLayout and SaveLayout read and write matching keys under
 * SettingsPath; the keys for window state, splitter positions and the conflict column width also
 * include the logged-in user id. The media plan list is filled from the data accessor, and
 * CheckMediaplansOnloaded marks locked plans as read-only. Plans and spot lists are loaded on
 * first use and kept in LoadedMediaplans and MediaplanSpots. VisibleCellsByFilters shows or hides
 * each schedule row in the horizontal and vertical grids together, and draws hour separators that
 * depend on the visibility of earlier rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevAge.Drawing;
using MediaPlanner.ObjectModel;
using MediaPlanner.ObjectModel.GridCells;
using SourceGrid;
using D23F=MediaPlanner.Properties;
using System.ComponentModel;

namespace MediaPlanner.Forms
{
	using CellState = ObjectModel.GridCells.CellState;
	using Cells = SourceGrid.Cells;

	public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
	{
		/// <summary>
		/// CreateColumnHeader gives Normal headers the light control color, and Error headers the
		/// conflict color with a bold font; Assigned headers get neither, so they keep the view's
		/// default back color.
		/// </summary>
		private enum ColumnType { Normal, Error, Assigned }

		#region Layout
		private void LoadLayout()
		{
			var settings = CurrentComponent.SettingsNode;
			// With no settings node nothing below runs, so the conflicts list column is not added
			// and the grid filter state is not loaded.
			if (settings == null) return;

			//восстановление параметров отображения формы
			object data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.Advertisement.ToString()));
			if (data != null)
				advertisingBlocksBtn.Checked = Convert.ToBoolean(data);
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.Music.ToString()));
			if (data != null)
				musicBlocksBtn.Checked = Convert.ToBoolean(data);
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.News.ToString()));
			if (data != null)
				newsBlocksBtn.Checked = Convert.ToBoolean(data);
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.Show.ToString()));
			if (data != null)
				showBlocksBtn.Checked = Convert.ToBoolean(data);
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.Undefined.ToString()));
			if (data != null)
				untypedBlocksBtn.Checked = Convert.ToBoolean(data);
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, MediaPlanStatus.Reserved.ToString()));
			// The status toggles are always assigned; a missing key means off, except for ToAir,
			// which defaults to on. The block-type toggles above keep their current state when
			// their key is missing.
			armourMpBtnFilter.Checked = (data != null) ? Convert.ToBoolean(data) : false;
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, MediaPlanStatus.Approved.ToString()));
			approveMpBtnFilter.Checked = (data != null) ? Convert.ToBoolean(data) : false;
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, MediaPlanStatus.ToAir.ToString()));
			airMpBtnFilter.Checked = (data != null) ? Convert.ToBoolean(data) : true;
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, MediaPlanStatus.Blocked.ToString()));
			blockedMpBtnFilter.Checked = (data != null) ? Convert.ToBoolean(data) : false;

			// The status filter is pushed to the grid from the restored toggles, so it matches the
			// buttons even when no key was stored.
			UpdateMediaPlansGridFilter(MediaPlanStatus.Reserved, armourMpBtnFilter.Checked);
			UpdateMediaPlansGridFilter(MediaPlanStatus.Approved, approveMpBtnFilter.Checked);
			UpdateMediaPlansGridFilter(MediaPlanStatus.ToAir, airMpBtnFilter.Checked);
			UpdateMediaPlansGridFilter(MediaPlanStatus.Blocked, blockedMpBtnFilter.Checked);

			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, "onlyFilledRows"));
			if (data != null) onlyFilledRowsBtn.Checked = Convert.ToBoolean(data);
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, "showOnlyConflicts"));
			if (data != null) showConflictButton.Checked = Convert.ToBoolean(data);

			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, "showOnlySelectedMediaplanSpots"));
			// The chained assignment sets the property and the button from the same stored value.
			if (data != null) OnlySelectedMediaplanSpots = filterSpotsButton.Checked = Convert.ToBoolean(data);

			// отображение фильтров
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, "StatusFiltersToolStripMenuItem"));
			if (data != null)
			{
				StatusFiltersToolStripMenuItem.Checked = Convert.ToBoolean(data);
				// The filter panels are shown or hidden only when their key exists; otherwise they
				// stay as they are.
				ShowStatusFilters(StatusFiltersToolStripMenuItem.Checked);
			}
			data = settings.GetValue(String.Format("{0}\\{1}", SettingsPath, "BlockFiltersToolStripMenuItem"));
			if (data != null)
			{
				BlockFiltersToolStripMenuItem.Checked = Convert.ToBoolean(data);
				ShowBlockFilters(BlockFiltersToolStripMenuItem.Checked);
			}

			//window state
			D3API.Common.Window.WindowStateData.LoadWndState(this, settings.Container, String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "WindowState"));

			//size
			try
			{
				// All three splitters share one try block, so a value that fails to convert or
				// cannot be applied skips the splitters after it, and the error is swallowed.
				data = settings.GetValue(String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "MainSplitContainerLayout"));
				if (data != null)
					MainContainer.SplitterDistance = Convert.ToInt32(data);
				data = settings.GetValue(String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "LeftSplitContainerLayout"));
				if (data != null)
					LeftSplitContainer.SplitterDistance = Convert.ToInt32(data);
				data = settings.GetValue(String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "RightSplitContainerLayout"));
				if (data != null)
					RightSplitContainer.SplitterDistance = Convert.ToInt32(data);
			}
			catch { }

			// Добавление колонок в список конфликтов
			var columnWidth = 600;
			// The width stays at 600 when no value is stored or the stored value fails to convert.
			try
			{
				data = settings.GetValue(String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "ConflictColumnWidth"));
				if (data != null)
					columnWidth = Convert.ToInt32(data);
			}
			catch { }

			// The conflicts list gets its single column here; SaveLayout reads its width back
			// through Columns[0].
			ConflictsList.Columns.Add(Properties.Resources.Str_ConflictsList, columnWidth);

			// The saved filter state is loaded first, then the column-filter handler runs as if
			// the user had used a filter, and then the external filter named "ext_filter" is
			// applied with MediaplanGridFilter.
			CurrentComponent.LoadFilterState(AdvertisingMediaplansGrid);
			OnMediaplanListColumnFilterUsed(AdvertisingMediaplansGrid, EventArgs.Empty);
			AdvertisingMediaplansGrid.UpdateExternalFilters("ext_filter", MediaplanGridFilter);
		}
		/// <summary>
		/// Booleans are stored as 0 or 1, and LoadLayout's Convert.ToBoolean turns any nonzero
		/// number back into true. The keys must stay the same as the ones LoadLayout reads.
		/// </summary>
		private void SaveLayout()
		{
			var settings = CurrentComponent.SettingsNode;
			if (settings == null) return;

			//сохранение параметров отображения формы
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.Advertisement.ToString()), Convert.ToInt32(advertisingBlocksBtn.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.Music.ToString()), Convert.ToInt32(musicBlocksBtn.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.News.ToString()), Convert.ToInt32(newsBlocksBtn.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.Show.ToString()), Convert.ToInt32(showBlocksBtn.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, GridBlockType.Undefined.ToString()), Convert.ToInt32(untypedBlocksBtn.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, MediaPlanStatus.Reserved.ToString()), Convert.ToInt32(armourMpBtnFilter.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, MediaPlanStatus.Approved.ToString()), Convert.ToInt32(approveMpBtnFilter.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, MediaPlanStatus.ToAir.ToString()), Convert.ToInt32(airMpBtnFilter.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, MediaPlanStatus.Blocked.ToString()), Convert.ToInt32(blockedMpBtnFilter.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, "onlyFilledRows"), Convert.ToInt32(onlyFilledRowsBtn.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, "showOnlyConflicts"), Convert.ToInt32(showConflictButton.Checked));

			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, "StatusFiltersToolStripMenuItem"), Convert.ToInt32(StatusFiltersToolStripMenuItem.Checked));
			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, "BlockFiltersToolStripMenuItem"), Convert.ToInt32(BlockFiltersToolStripMenuItem.Checked));

			settings.SetValue(String.Format("{0}\\{1}", SettingsPath, "showOnlySelectedMediaplanSpots"), Convert.ToInt32(filterSpotsButton.Checked));

			// Splitter distances are stored per user, matching the per-user keys LoadLayout reads.
			settings.SetValue(String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "MainSplitContainerLayout"), MainContainer.SplitterDistance);
			settings.SetValue(String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "LeftSplitContainerLayout"), LeftSplitContainer.SplitterDistance);
			settings.SetValue(String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "RightSplitContainerLayout"), RightSplitContainer.SplitterDistance);

			//window state
			D3API.Common.Window.WindowStateData.SaveWndState(this, settings.Container, String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "WindowState"));

			// This assumes the conflicts list has the column added by LoadLayout.
			settings.SetValue(String.Format("{0}\\{1}\\{2}", SettingsPath, CurrentComponent.LogginUserId, "ConflictColumnWidth"),
				ConflictsList.Columns[0].Width);

			// Counterpart of LoadFilterState in LoadLayout, applied to the same grid.
			CurrentComponent.SaveFilterState(AdvertisingMediaplansGrid);
		}
		#endregion
		#region Grid filling
		/// <summary>
		/// Returns false when the user picks Cancel, or when a save that the user asked for fails;
		/// the caller should then abort the operation that asked to save.
		/// </summary>
		private bool DoSaveChanges(CommitedOperations commitedOperations)
		{
			// With no pending changes, control skips to the final return and yields true.
			if (ContainsChanges)
			{
				var op = CurrentComponent.Settings.GetCommitedOperationByType(commitedOperations);
				// With no entry for the operation type, op is null and doNotAsk is true, which
				// leads to the dialog.
				var doNotAsk = op != null ? op.OperationUsed : true;
				// When the entry exists and OperationUsed is false, no dialog is shown: Undefined
				// returns true and leaves the changes pending, and any other type saves silently
				// and returns true whether or not the save succeeds.
				if (commitedOperations == CommitedOperations.Undefined && !doNotAsk)
					return true;
				else if (commitedOperations != CommitedOperations.Undefined && !doNotAsk)
				{
					SaveChanges();
					return true;
				}

				DialogResult result = MessageBox.Show(Properties.Resources.Str_SaveChangesText, Properties.Resources.Str_SaveChangesTitle,
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				// Yes saves and then falls through to the end, which returns false if the save failed.
				if (result == DialogResult.Yes)
				{
					SaveChanges();
				}
				else if (result == DialogResult.No)
				{
					// No discards the changes and lets the caller continue.
					ResetChanges();
					return true;
				}
				else return false;
			}
			return !ContainsChanges;
		}

		private void LoadMediaplansGrid()
		{
			// The payment color column name is set before the table is built and bound.
			PaymentWay.ColorColumnName = "PaymentColor";
			// Binding is suspended while the data source is replaced, so GetSelectedMediaPlan
			// returns null during the swap.
			this.MediaPlansBindingSource.SuspendBinding();
			var dt = CurrentComponent.DataAccessor.CreateMediaPlanTableView(AdvertisingNetwork, AdvertisingSchedule, AdvertisingDateBegin.Date, AdvertisingDateEnd.Date);
			this.MediaPlansBindingSource.DataSource = dt;
			this.MediaPlansBindingSource.ResumeBinding();

			//sort the mediaplan list table
			DataGridViewColumn sortColumn = AdvertisingMediaplansGrid.Columns["mediaplanNameColumn2"];
			// The sort is skipped if the name column is missing from the grid.
			if (sortColumn != null)
				AdvertisingMediaplansGrid.Sort(sortColumn, ListSortDirection.Ascending);
		}

		///<summary>
		/// Возвращает индекс колонки, в которой ячейка представляет интервал, начинающийся в date
		///  <param name="date">Дата начала рекламной считывающей</param>
		///</summary>
		private int GetGridBlockIndexByDate(DateTime date)
		{
			// The result counts back from the last day. Example: DaysCount 10, end Jan 10 and date
			// Jan 8 give 10 − 2 = 8; a date equal to the end gives DaysCount. TimeSpan.Days drops
			// partial days, so time-of-day parts can shift the result by one.
			return DaysCount - (AdvertisingDateEnd - date).Days;
		}

		///<summary>
		/// Возвращает индекс колонки горизонтальной таблицы, в которой ячейка представляет блок с началом рекламной считывающей в date
		///  <param name="date">Дата начала рекламной считывающей</param>
		///</summary>
		private int GetHorizontalGridColumnIndexByDate(DateTime date)
		{
			// Example: with 2 static columns and a block index of 8, the grid column is 10.
			return StaticHorizGridCols + GetGridBlockIndexByDate(date);
		}

		///<summary>
		/// Делает видимыми все ячейки в таблице
		///</summary>
		private void SetVisibleStateForAllCells(bool show = true)
		{
			// Row k of the grid view is row k plus the static header rows in each grid, and the
			// two grids use different offsets.
			for (int k = 0; k < advertisingGridView.RowsCount; k++)
			{
				int hGridRowIndex = k + StaticHorizGridRows;
				int vGridRowIndex = k + StaticVerticalGridRows;
				HorizontalGrid.Rows.ShowRow(hGridRowIndex, show);
				VerticalGrid.Rows.ShowRow(vGridRowIndex, show);
			}
		}

		private void VisibleCellsByFilters()
		{
			// Every row is made visible first; the loop then hides rows one by one from the top
			// down.
			SetVisibleStateForAllCells(true);
			var visibleBlockTypes = GetVisibleBlockTypes();
			for (int k = 0; k < advertisingGridView.RowsCount; k++)
			{
				int hGridRowIndex = k + StaticHorizGridRows;
				int vGridRowIndex = k + StaticVerticalGridRows;
				// The block in column 0 decides the whole row; a row without one is hidden in both
				// grids.
				GridBlock block = advertisingGridView.GetBlock(0, k);
				if (block == null)
				{
					HorizontalGrid.Rows.ShowRow(hGridRowIndex, false);
					VerticalGrid.Rows.ShowRow(vGridRowIndex, false);
				}
				else
				{
					bool blockTypeIsVisible = visibleBlockTypes.Contains(block.Type);
					bool isContainsPhonograms = true;
					if (onlyFilledRowsBtn.Checked)
					{
						if (block.Phonograms.Count == 0)
							isContainsPhonograms = false;
					}
					var conflictExist = true;
					if (showConflictButton.Checked)
					{
						// The conflict filter looks at the first data cell of the horizontal row.
						// The row stays visible if that cell is not a HorizontalGridCell or
						// reports no conflicts object.
						var currentCell = HorizontalGrid[hGridRowIndex, StaticHorizGridCols];
						if (currentCell != null && currentCell is HorizontalGridCell)
						{
							var gridBlockConflicts = ((HorizontalGridCell)currentCell).GetGridBlockConflicts();
							if (gridBlockConflicts != null && !gridBlockConflicts.ConflictExists())
								conflictExist = false;
						}
					}

					// A row shows only when all three checks pass. Example: a visible block type
					// with the conflict filter on and no conflict in the block is hidden.
					bool rowIsVisible = blockTypeIsVisible && isContainsPhonograms && conflictExist;

					HorizontalGrid.Rows.ShowRow(hGridRowIndex, rowIsVisible);
					VerticalGrid.Rows.ShowRow(vGridRowIndex, rowIsVisible);

					// This runs after ShowRow for this row, and earlier rows are already settled
					// by the loop, so the check sees their final visibility.
					var firstInHour = IsBlockFirstInHour(0, k);
					// When hour splitting is off, cell borders are left untouched.
					if (CurrentComponent.Settings.SplitGridByHour)
					{
						for (int i = 0; i < HorizontalGrid.ColumnsCount; i++)
							SplitCellWithTopBorderStyle(HorizontalGrid[hGridRowIndex, i] as Cells.Cell, firstInHour);
						for (int i = 0; i < VerticalGrid.ColumnsCount; i++)
							SplitCellWithTopBorderStyle(VerticalGrid[vGridRowIndex, i] as Cells.Cell, firstInHour);
					}
				}
			}
			// Row heights are updated only after the visibility of every row is settled.
			UpdateCellHeight(true);
		}

		private bool CheckMediaplansOnloaded()
		{
			List<string> objectIds = new List<string>();
			// With no table bound yet, nothing is checked and the read-only set is left as it was.
			DataTable dt = (DataTable)this.MediaPlansBindingSource.DataSource;
			if (dt == null)
				return true;

			foreach (DataRow dr in dt.Rows)
			{
				// These casts need an int id and a string name; a DBNull value in either column
				// makes them throw.
				int objectId = (int)dr["id"];
				string objectName = (string)dr["name"];
				// Each plan is sent as a quoted name_id string, with the name passed through
				// LockEditor.PrepareObject.
				objectIds.Add(string.Format("'{0}_{1}'", LockEditor.PrepareObject(objectName), objectId));
			}
			if (objectIds.Count == 0)
				return true;

			var lockInfos = CurrentComponent.DataAccessor.GetLockedMediaplans(objectIds);
			// The read-only set from the previous call is cleared first, so plans whose locks were
			// released since then are no longer read-only.
			readOnlyMediaplansId.Clear();
			if (lockInfos.Count == 0)
				return true;

			foreach (DataRow dr in dt.Rows)
			{
				int objectId = (int)dr["id"];
				// A linear search per row; if several lock records share an id, the first one is
				// used.
				int index = lockInfos.FindIndex(delegate(LockedMediaplan obj)
				{
					return obj.Id == objectId;
				});
				if (index != -1)
				{
					LockedMediaplan info = lockInfos[index];
					// The lock owner is written into the editor_name column of the bound table, so
					// the list shows who holds each plan.
					dr["editor_name"] = info.Owner;
					readOnlyMediaplansId.Add(info);
				}
			}
			return true;
		}
		#endregion
		#region Spots
		public MediaPlan GetSelectedMediaPlan()
		{
			// Returns null with no selection, and while binding is suspended.
			if (AdvertisingMediaplansGrid.SelectedRows.Count < 1 || MediaPlansBindingSource.IsBindingSuspended)
				return null;

			int mediaplanId = (int)AdvertisingMediaplansGrid.SelectedRows[0].Cells[mediaPlanIdColumn.Name].Value;

			// A plan is fetched once and then served from LoadedMediaplans, so later calls return
			// the same object.
			if (!LoadedMediaplans.ContainsKey(mediaplanId))
				LoadedMediaplans.Add(mediaplanId, CurrentComponent.DataAccessor.GetMediaPlan(mediaplanId, true));

			return LoadedMediaplans[mediaplanId];
		}

		private void LoadMediaplanSpots(MediaPlan plan, bool onlySelectedMediaplanSpots)
		{
			// The spots grid is cleared first, so a null plan leaves it empty, even in all-plans
			// mode, where the plan itself is not used.
			SpotsGridBindingSource.DataSource = null;
			if (plan == null)
				return;

			BindingSet<Phonogram> dataSource = null;
			if (onlySelectedMediaplanSpots)
			{
				//если не загружены споты для текущего плана, то загружаем споты
				if (!MediaplanSpots.ContainsKey(plan.Id))
				{
					// Spots for a plan are loaded once and reused from MediaplanSpots.
					MediaplanSpots.Add(plan.Id, new BindingSet<Phonogram>(CurrentComponent.DataAccessor.GetPhonograms(plan)));
				}
				dataSource = MediaplanSpots[plan.Id];
			}
			else
			{
				List<Phonogram> plist = new List<Phonogram>();
				// In all-plans mode, the spots of every row in the list grid are joined in row
				// order, reusing cached lists where present.
				for (int row = 0; row < AdvertisingMediaplansGrid.RowCount; row++)
				{
					int id = (int)AdvertisingMediaplansGrid.Rows[row].Cells[mediaPlanIdColumn.Name].Value;
					MediaPlan mp = new MediaPlan(CurrentComponent.DataAccessor, id, true);
					if (!MediaplanSpots.ContainsKey(id))
					{
						MediaplanSpots.Add(id, new BindingSet<Phonogram>(CurrentComponent.DataAccessor.GetPhonograms(mp)));
					}
					plist.AddRange(MediaplanSpots[id]);
				}
				dataSource = new BindingSet<Phonogram>(plist);
			}
			if (dataSource == null)
				return;

			SpotsGridBindingSource.SuspendBinding();
			SpotsGridBindingSource.DataSource = dataSource;
			SpotsGridBindingSource.ResumeBinding();
		}

		private void filterSpotsButton_Click(object sender, EventArgs e)
		{
			// The new state is the inverse of the button's state before this handler changes it,
			// and it is written back only after the spots reload.
			OnlySelectedMediaplanSpots = !filterSpotsButton.Checked;
			LoadMediaplanSpots(GetSelectedMediaPlan(), OnlySelectedMediaplanSpots);
			filterSpotsButton.Checked = OnlySelectedMediaplanSpots;
		}
		#endregion
		#region Locales and strings
		private string GetDayOfWeek(DayOfWeek dow)
		{
			switch (dow)
			{
				case DayOfWeek.Sunday: return Properties.Resources.Str_Sunday;
				case DayOfWeek.Monday: return Properties.Resources.Str_Monday;
				case DayOfWeek.Tuesday: return Properties.Resources.Str_Tuesday;
				case DayOfWeek.Wednesday: return Properties.Resources.Str_Wednesday;
				case DayOfWeek.Thursday: return Properties.Resources.Str_Thursday;
				case DayOfWeek.Friday: return Properties.Resources.Str_Friday;
				case DayOfWeek.Saturday: return Properties.Resources.Str_Saturday;
				// Unreachable for defined DayOfWeek values; any other value gives an empty string.
				default: return "";
			}
		}

		private string GetMonthName(int monthNum)
		{
			string[] monthNames = { Properties.Resources.Str_January,
									Properties.Resources.Str_February,
									Properties.Resources.Str_March,
									Properties.Resources.Str_April,
									Properties.Resources.Str_May,
									Properties.Resources.Str_June,
									Properties.Resources.Str_July,
									Properties.Resources.Str_August,
									Properties.Resources.Str_September,
									Properties.Resources.Str_October,
									Properties.Resources.Str_November,
									Properties.Resources.Str_December};
			// monthNum is 1-based: 1 gives January at index 0, and values outside 1–12 throw
			// IndexOutOfRangeException.
			return monthNames[monthNum - 1];
		}
		#endregion
		#region Grid

		private Cells.ColumnHeader CreateColumnHeader(string name, ColumnType columnType, bool resize = false)
		{
			// A null or empty name gives a header with no text.
			Cells.ColumnHeader columnHeader = String.IsNullOrEmpty(name) ? new Cells.ColumnHeader() : new Cells.ColumnHeader(name);
			columnHeader.AutomaticSortEnabled = false;
			// Headers are tagged Disabled, the same tag CreateDisabledCell uses.
			columnHeader.Tag = CellState.Disabled;
			columnHeader.ResizeEnabled = resize;
			columnHeader.ToolTipText = name;
			Cells.Views.Cell view = new Cells.Views.Cell();
			view.TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter;
			if (columnType == ColumnType.Normal)
				view.BackColor = Color.FromKnownColor(KnownColor.ControlLight);
			else if (columnType == ColumnType.Error)
			{
				view.BackColor = CurrentComponent.Settings.DefaultConflictColor;
				view.Font = new Font(this.Font.FontFamily.Name, 8.0F, FontStyle.Bold);
			}
			// Every header gets a thin solid white border, whatever its type.
			view.Border = new RectangleBorder(new BorderLine(Color.White, 0.1F, DashStyle.Solid));
			columnHeader.View = view;
			return columnHeader;
		}

		private bool IsBlockFirstInHour(int column, int row)
		{
			// The first row, a missing block and a hidden row all count as not the first in an
			// hour.
			GridBlock block = advertisingGridView.GetBlock(column, row);
			if (block == null)
				return false;

			if (row == 0)
				return false;

			// текущая строка не видна => не начало часа
			if (!VerticalGrid.Rows.IsRowVisible(row + StaticVerticalGridRows))
				return false;

			// находим предыдущую видимую строку
			// если блоки совпадают - не начало часа
			// если блоки не совпадают - начало часа
			for (int i = row - 1; i > 0; i--)
			{
				GridBlock foundBlock = advertisingGridView.GetBlock(column, i);
				if (foundBlock == null)
					continue;

				int gridRowIndex = i + StaticVerticalGridRows;
				if (VerticalGrid.Rows.IsRowVisible(gridRowIndex))
					return block.Hour != foundBlock.Hour;
			}

			return false;
		}

		private Cells.ColumnHeader CreateColumnFooter()
		{
			// A footer is an unnamed Normal header that cannot be resized.
			return this.CreateColumnHeader(null, ColumnType.Normal, false);
		}
		private Cells.Cell CreateCell(GridBlock gridBlock)
		{
			HorizontalGridCell cell = new HorizontalGridCell(this, gridBlock);
			return cell;
		}

		private Cells.Cell CreateCell(ReferenceSet<Phonogram>.ReferenceItem phRef, int row, int column)
		{
			// The cell gets the user attribute settings and both conflict color collections.
			var cell = new VerticalGridCell(this, phRef, row, column, CurrentComponent.Settings.UserAttributeSettings, currentColorConflicts, colorConflicts);
			return cell;
		}

		private void SplitCellWithTopBorderStyle(Cells.Cell cell, bool split)
		{
			if (cell == null)
				return;
			// This assumes the cell's border is a RectangleBorder; any other border type makes the
			// cast throw.
			RectangleBorder rb = (RectangleBorder)cell.View.Border;
			rb.Top.Width = 1.0F;
			rb.Top.DashStyle = DashStyle.Solid;
			// When not split, the top edge takes the bottom edge's color, so no separator shows,
			// but its width and style are still reset.
			rb.Top.Color = split ? Color.Black : rb.Bottom.Color;
			// The changed border is assigned back to the view.
			cell.View.Border = rb;
		}
		private Cells.Cell CreateDisabledCell()
		{
			Cells.Views.Cell view = new Cells.Views.Cell();
			// Disabled cells use a fixed gray back color and no border setup.
			view.BackColor = Color.FromArgb(0xEE, 0xEE, 0xEE);

			Cells.Cell cell = new Cells.Cell();
			cell.View = view;
			cell.Tag = CellState.Disabled;

			return cell;
		}
		#endregion
	}
}
