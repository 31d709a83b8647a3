/*
 * Connects a media plan's schedule to the planning grid and handles spot editing on this form.
 * SetSchedule and SetScheduleWithCancelation assign the schedule and reapply the tariff scale,
 * then call SetMediaGrid. SetMediaGrid builds the MediaGridView only once and subscribes its
 * change events. Those handlers keep the tariffication cache, vertical view, apply button and spot
 * counts in step with grid edits, and queue cost updates that the UI timer processes later. The
 * displayed grid indices differ from the view's own coordinates, so handlers translate them
 * through RowMapping and ColumnMapping before touching mediaGridView.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using Wintellect.PowerCollections;
using storm.controls;
using storm.controls.planningGrid ;

using MediaPlanner.ObjectModel;
using Solrovan.Sys;
using MediaPlanner.Utilities;

using MediaPlanner.Properties;

namespace MediaPlanner.Forms
{
	public partial class MediaPlanForm : Form, IMediaPlanEditor, IEditForm
	{
		public MediaPlan MediaPlan { get { return mediaPlan; } }
		
		// sets the mediaplan shchedule and creates a data grid for it
		public bool SetSchedule(Schedule schedule)
		{
			// A null schedule only shows an error and returns false; the plan and the grid are
			// left untouched.
			if (schedule == null)
			{
				MessageBox.Show(Resources.Str_ScheduleIsNull, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			
			using (new HourGlassCursor())
			{
				// The setter runs only when a different schedule instance is passed in; passing
				// the current one again skips it.
				if (mediaPlan.Schedule != schedule)
				{
					mediaPlan.Schedule = schedule;
				}
				
				SetTariffScale(mediaPlan.TariffScale);
				
				// allowCancel is false here and the result is ignored. Because SetMediaGrid
				// returns early once mediaGridView exists, only the first successful call builds
				// the grid; later schedule changes reuse the same view.
				SetMediaGrid(mediaPlan.Network, false);
				InitScrollBar();
			
				// Invalid block checking runs only for plans that are not new.
				if (!mediaPlan.IsNew())
				{
					CheckInvalidBlocks();
				}
			}

			return true;
		}

		/// <summary>
		/// Works like SetSchedule, but the grid build may be cancelled. canceled becomes true only
		/// when the build returns null. A false result with canceled still false means the schedule
		/// was null.
		/// </summary>
		public bool SetScheduleWithCancelation(Schedule schedule, out bool canceled)
		{
			canceled = false;

			if (schedule == null)
			{
				MessageBox.Show(Resources.Str_ScheduleIsNull, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			
			using (new HourGlassCursor())
			{
				if (mediaPlan.Schedule != schedule)
				{
					mediaPlan.Schedule = schedule;
				}
				
				SetTariffScale(mediaPlan.TariffScale);
				// When the build is cancelled, the new schedule has already been assigned to
				// mediaPlan and the tariff scale reapplied; neither is rolled back.
				if (!SetMediaGrid(mediaPlan.Network, true))
				{
					canceled = true;
					return false;
				}
				
				InitScrollBar();
			
				if (!mediaPlan.IsNew())
				{
					CheckInvalidBlocks();
				}
			}

			return true;
		}
		
		/// <summary>
		/// Builds the view once and caches it in mediaGridView. It returns true at once if a view
		/// already exists, and false only when BuildWithProgress returns null. The steps after the
		/// build assume mediaGridView is non-null, so their order matters.
		/// </summary>
		bool SetMediaGrid(Network network, bool allowCancel)
		{
			if (mediaGridView != null)
			{
				return true;
			}
			MediaGrid grid = component.GetMediaGrid(network);
			// The grid comes from the component and its blocks are cleared before the view is
			// built over it.
			grid.ClearBlocks();
			
			// get the period from date pickers
			mediaGridView = MediaGridView.BuildWithProgress(grid, mediaPlan, this, beginPeriodPicker.Value, endPeriodPicker.Value, allowCancel);
			
			// A null build leaves mediaGridView null, so a later call will try the build again
			// rather than returning early.
			if (mediaGridView == null)
			{
			    return false;
			}

			// AdjustAddParameters does nothing while mediaGridView is null, so it has to follow
			// the assignment above.
			AdjustAddParameters();
			
			tariffication.SetMediaGrid(mediaGridView);
			decrementTrailes = new DecrementTrailers(mediaGridView);

			UpdateMediaPlanPeriod();
			
			mediaGridView.MediaGridViewType = MediaGridView.MediaGridType.MediaplanGrid;
			
			// Conflict checking uses the ids of user attribute settings whose CheckConflicts flag
			// is set. The next block does the same with the DisallowConflicts flag. If the
			// settings list is null, both id lists stay empty.
			mediaGridView.ClearCheckedAttributes();
			if (component.Settings.UserAttributeSettings != null)
				mediaGridView.AddCheckedAttributesIds(component.Settings.UserAttributeSettings.Where(x => x.CheckConflicts).Select(x => x.AttributeId));
			
			mediaGridView.ClearCheckedDisallowDuplicateAttributes();
			if (component.Settings.UserAttributeSettings != null)
				mediaGridView.AddCheckedDisallowDuplicateAttributesIds(component.Settings.UserAttributeSettings.Where(x => x.DisallowConflicts).Select(x => x.AttributeId));

			mediaGridView.ClosedDays = component.DataAccessor.GetClosedDays(network.Id);
			
			// The filter set mirrors the toolbar toggle states for each block type and for hiding
			// empty rows and columns.
			var filters = new MediaGridFilterSet();
			filters[GridBlockType.Advertisement] = advertisingBlocksBtn.Checked;
			filters[GridBlockType.Music] = musicBlocksBtn.Checked;
			filters[GridBlockType.News] = newsBlocksBtn.Checked;
			filters[GridBlockType.Show] = showBlocksBtn.Checked;
			filters[GridBlockType.Undefined] = untypedBlocksBtn.Checked;

			filters.HideEmptyRows = onlyFilledRowsBtn.Checked;
			filters.HideEmptyColumns = onlyFilledColumnsBtn.Checked;

			mediaGridView.Filters.AddRange(filters);

			// These subscriptions happen once per view, because the early return above prevents a
			// second build from adding them again.
			mediaGridView.BlockContentChanged += mediaGridView_BlockChanged;
			mediaGridView.MetadataChanged += mediaGridView_MetadataChanged;
			mediaGridView.Changed += mediaGridView_Changed;
			mediaGridView.CostChanged += mediaGridView_CostChanged;
			mediaGridView.OnBeforeSpotChanged += OnBeforeSpotChanged;
			
			ChangeBlockOccupation();
			// Calling the version combo's handler directly applies the current version selection
			// to the new view.
			showVersions_SelectionChangeCommitted(this, EventArgs.Empty);
			
			// The planning grid gets the view before the vertical grid cursor is synced, because
			// that sync reads planningGrid.ActiveCell.
			planningGrid.MediaPlan = mediaGridView;
			verticalViewGrid.UpdateGrid(mediaGridView);
			SetVerticalGridCursorPosition(planningGrid.ActiveCell);
			// Stores the bonused spot count at load time as a baseline.
			this.OldBonusedSpotsCount = mediaGridView.GetSpotsCount(MediaGridView.SpotsCountFlags.Bonused);
			
			UpdateSpotsCount();
			
		    return true;
		}

		/// <summary>
		/// Inverts a display-to-view mapping by returning the display index whose mapped value
		/// equals mapIndex, or -1 if there is none. Example: mapping [3, 0, 5] with mapIndex 5
		/// gives 2.
		/// </summary>
		private int GetUnMapGridIndex(int mapIndex, List<int> mapping)
		{
			return mapping.IndexOf(mapIndex);
		}
		
		/// <summary>
		/// The vertical grid reports view coordinates. They are converted back to display indices,
		/// and a row or column that is not displayed (-1) leaves the active cell unchanged.
		/// </summary>
		private void OnVerticalGridCursorPositionChanged(int row, int column)
		{
			row = GetUnMapGridIndex(row, new List<int>(planningGrid.RowMapping));
			column = GetUnMapGridIndex(column, new List<int>(planningGrid.ColumnMapping));
			if (row == -1 || column == -1) { return; }
			planningGrid.ActiveCell = new CellLocation(row, column);
		}
		
		/// <summary>
		/// Vetoes a spot change when a version other than the first is selected and the user lacks
		/// the layout-edit right. SpotsPaste uses the same veto.
		/// </summary>
		private bool OnBeforeSpotChanged()
		{
			if (showVersions.SelectedIndex >= 1 && !component.CheckPermission(RIGHTS.ACC_MP_EDIT_TRAFMAN_LAYOUT, false))
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// A cost change discards the whole tariffication grid cache, unlike a block change, which
		/// discards one day.
		/// </summary>
		void mediaGridView_CostChanged(object sender, EventArgs e)
		{
			tariffication.DiscardGrid();
			// PushEvent only queues the update; updateUITimer_Tick runs the queued events on the
			// next tick.
			uiEvents.PushEvent(UiEvents.UpdateCost);
		}
		
		void mediaGridView_Changed(object sender, EventArgs e)
		{
			SetApplyButtonState(mediaGridView.ContainsModifiedBlocks());
			trailersGrid.Invalidate();
			uiEvents.PushEvent(UiEvents.UpdateCost);
			UpdateSpotsCount();
		}
		
		private void InitScrollBar()
		{
			if (mediaGridView != null && mediaGridView.RowsCount != 0)
			{
				int activeRow = planningGrid.ActiveCell.Row;
			}
		}
		
		/// <summary>
		/// Pastes the buffered blocks at the active cell. It stops in view-only mode, when the
		/// permission veto applies, or when there is no active cell. The display cell is translated
		/// to view coordinates before pasting.
		/// </summary>
		private void SpotsPaste(GridBlocksXmlFormat.AppendType appendType)
		{
			if (viewonlyFlag)
			{
				MessageBox.Show(Resources.Str_ViewMode);
				return;
			}
			if (!OnBeforeSpotChanged()) { return; }
			if (planningGrid.ActiveCell == CellLocation.Empty) { return; }
			var column = planningGrid.ColumnMapping[planningGrid.ActiveCell.Column];
			var row = planningGrid.RowMapping[planningGrid.ActiveCell.Row];
			CellLocation currentCell = new CellLocation(row, column);
			
			GridBlocksBuffer.PasteCells(this.mediaGridView, currentCell, appendType);
			// A paste can extend the view past its end date, so the end picker is moved to match.
			if (endPeriodPicker.Value != mediaGridView.End)
				endPeriodPicker.Value = mediaGridView.End;
			
			UpdateSpotsCount();
			uiEvents.PushEvent(UiEvents.UpdateCost);
		}

		void PasteWithRewrite_Click(object sender, EventArgs e)
		{
			SpotsPaste(GridBlocksXmlFormat.AppendType.Rewrite);
		}
		
		void PasteWithAppend_Click(object sender, EventArgs e)
		{
			SpotsPaste(GridBlocksXmlFormat.AppendType.Append);
		}
		
		void CopySpots_Click(object sender, EventArgs e)
		{
			SpotsCopy();
		}
		
		/// <summary>
		/// Drains the queue filled by uiEvents.PushEvent, so cost updates requested between ticks
		/// are handled here rather than at once.
		/// </summary>
		void updateUITimer_Tick(object sender, EventArgs e)
		{
			uiEvents.Update();
		}
		
		void mediaGridView_MetadataChanged(object sender, EventArgs e)
		{
			RefreshConflicts();
			InitScrollBar();
			planningGrid.RefreshData();
			// Re-runs the active-cell handler so panels tied to the selected cell reflect the new
			// metadata.
			planningGrid_ActiveCellChanged(this, e);
		}

		/// <summary>
		/// e.Row and e.Column are view coordinates, so the active display cell is mapped before
		/// comparing. Conflicts and discounts are refreshed only when the changed block is the
		/// active one.
		/// </summary>
		void mediaGridView_BlockChanged(object sender, storm.controls.planningGrid.MediaBlockEventArgs e)
		{
			int row = 0, col = 0;
			try
			{
				row = planningGrid.RowMapping[planningGrid.ActiveCell.Row];
				col = planningGrid.ColumnMapping[planningGrid.ActiveCell.Column];
				if (e.Column == col && e.Row == row)
				{
					RefreshConflicts();
					RefreshSpotsDiscount();
				}
			}
			catch { }  // cell location is empty

			// The column is a day offset from the view's Begin date. Example: with Begin on the
			// 1st and e.Column 3, only the 4th's tariff cache is discarded.
			DateTime date = mediaGridView.Begin.AddDays(e.Column);
			tariffication.DiscardDay(date);
			uiEvents.PushEvent(UiEvents.UpdateCost);
			
			verticalViewGrid.UpdateGrid(mediaGridView);
			SetVerticalGridCursorPosition(planningGrid.ActiveCell);
			
			SetApplyButtonState(mediaGridView.ContainsModifiedBlocks());
			
			UpdateSpotsCount();
		}
		
		/// <summary>
		/// Возвращает трейлер по его номеру
		/// </summary>
		/// <param name="number">Номер трейлера в медиаплане (PlanNumber)</param>
		/// <returns>Трейлер с указанным номером</returns>
		public Phonogram GetPhonogram(int number)
		{
			// Scans the plan's phonograms for the first one whose PlanNumber equals number.
			Phonogram phonogram = Algorithms.FindFirstWhere(phonograms, delegate (Phonogram tph) 
				{ return tph.PlanNumber == number; } );
			return phonogram;
		}

		void trailersGrid_SelectionChanged(object sender, EventArgs e)
		{
			// Trailer buttons are enabled only while a row is selected.
			bool enabled = trailersGrid.SelectedRows.Count > 0;
			
			changeTrailerToolStripButton.Enabled = enabled;
			removeTrailerToolStripButton.Enabled = enabled;
			playTrailerToolStripButton.Enabled = enabled;
			// Change-spot stays disabled for federal plans and for a schedule with Id -1, whatever
			// the selection.
			changeSpotToolStripButton.Enabled = mediaPlan.PlanType == MediaPlanType.Federal || mediaPlan.Schedule.Id == -1 ? false : enabled;
			createSpotCopyToolStripButton.Enabled = enabled;
			
			if (enabled == true)
			{
				var row = trailersGrid.SelectedRows[0];
				var selectedPhonogram = (Phonogram)row.DataBoundItem;
				// The planning grid marks cells by PlanNumber; -1 marks no trailer.
				planningGrid.TrailerIndex = selectedPhonogram.PlanNumber;
				// Each placement menu item is checked only when it matches the selected
				// phonogram's PlacementMethod. Likewise, the duration items show whether the
				// planned or the runtime duration is used.
				clockBouncePosMenuItem.Checked = selectedPhonogram.PlacementMethod == TrailerPlacementMethod.ClockBound;
				firstPosMenuItem.Checked = selectedPhonogram.PlacementMethod == TrailerPlacementMethod.FirstInBlock;
				secondPosMenuItem.Checked = selectedPhonogram.PlacementMethod == TrailerPlacementMethod.SecondInBlock;
				thirdPosMenuItem.Checked = selectedPhonogram.PlacementMethod == TrailerPlacementMethod.ThirdInBlock;
				lastPosMenuItem.Checked = selectedPhonogram.PlacementMethod == TrailerPlacementMethod.LastInBlock;
				freePosMenuItem.Checked = selectedPhonogram.PlacementMethod == TrailerPlacementMethod.Unbound;
				plannedDurationMenuItem.Checked = selectedPhonogram.UsePlannedDuration;
				runtimeDurationMenuItem.Checked = !selectedPhonogram.UsePlannedDuration;
			}
			else
			{
				planningGrid.TrailerIndex = -1;
			}
			
			// The broadcast filter and play button state are re-evaluated whether or not a row is
			// selected.
			ApplyBroadcastFilter();
			UpdatePlayBtnState();
		}

		/// <summary>
		/// Copies the bonus checkbox and the chosen version into the view so spots added next take
		/// them. Version is 0 for the first combo entry and 1 for any other.
		/// </summary>
		private void AdjustAddParameters()
		{
			if (mediaGridView == null) return;
			mediaGridView.CurrentIsBonus = bonusCheckBox.Checked;
			mediaGridView.CurrentVersion = showVersions.SelectedIndex == 0 ? 0 : 1;
		}
		
		
		/// <summary>
		/// New trailers are numbered from one above the highest existing PlanNumber. Example:
		/// numbers 1, 4, 2 give 5 for the first new trailer.
		/// </summary>
		private void addTrailer(Tuple<SpotShowType, D23API.Broadcasts.Models.IBroadcast> type)
		{
			// find free trailer number
			short maxpos = 0;
			short freepos = 0;
			// Reloading first makes the scan below see the plan's current phonogram list.
			mediaPlan.ReloadPhonograms();
			foreach (Phonogram t in phonograms)
			{
				if (t.PlanNumber > freepos)
				{
					freepos = t.PlanNumber;
				}
			}
			
			freepos = (short)(Math.Max(maxpos, freepos) + 1);
			// For sponsoring spots, each external phonogram is wrapped in a new Phonogram and
			// numbered consecutively (5, 6, …). Other types add a single phonogram from an input
			// dialog.
			if (type.Item1.Template == SpotType.SponsoringSpot)
			{
				var phonograms = component.DataAccessor.GetExternalPhonograms(this);
				foreach (IPhonogramItem phonogram in phonograms)
				{
					var newPhontogram = new Phonogram(component);
					ReferenceSet<IPhonogramItem>.ReferenceItem item = new ReferenceSet<IPhonogramItem>.ReferenceItem(phonogram, null, null, newPhontogram.InnerPhonograms.GetNewNumber());
					newPhontogram.InnerPhonograms.Add(item);
					newPhontogram.PlanNumber = freepos++;
					newPhontogram.MediaPlan = mediaPlan;

					newPhontogram.CovenanteeID = mediaPlan.Covenantee.Id;
					newPhontogram.Type = type.Item1;
					newPhontogram.Broadcast = type.Item2;
					
					component.DataAccessor.UpdatePhonogramAtrributes(newPhontogram);
					AddPhonogram(newPhontogram);
				}
				// The apply button is enabled only when at least one phonogram was added.
				if (phonograms.Count > 0) 
					SetApplyButtonState(true);
			}
			else
			{
				var phonogram = PhonogramInput.Get(component, type.Item1.Template, type.Item1.ShowType);
				// A null result from the input dialog adds nothing and leaves the apply button as
				// it was.
				if (phonogram != null)
				{
					phonogram.MediaPlan = mediaPlan;
					phonogram.CovenanteeID = mediaPlan.Covenantee.Id;
					phonogram.PlanNumber = freepos;
					phonogram.Broadcast = type.Item2;
					component.DataAccessor.UpdatePhonogramAtrributes(phonogram);
					AddPhonogram(phonogram);
					SetApplyButtonState(true);
				}
			}
		}

		// replaces a trailer with another one
		private void changeTrailerToolStripButton_Click(object sender, EventArgs e)
		{
			if (trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}
			
			Phonogram toChange = (Phonogram)trailersGrid.SelectedRows[0].DataBoundItem;
			if (toChange == null)
			{
				component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, "Spot not exists");
				return;
			}
			// When the selected spot has an AvailableLocalSpot, that local spot is edited instead,
			// but the property refresh below still runs on the selected spot.
			Phonogram phonogram = toChange.AvailableLocalSpot == null ? toChange : toChange.AvailableLocalSpot;
			if (phonogram == null)
			{
				component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR, "Multilocal spot not exists");
				return;
			}

			if (PhonogramInput.Edit(component, phonogram, this))
				ChangeSpotProps(toChange);
		}
		
		/// <summary>
		/// Saves durations and attributes, applies changes, then reloads phonograms. Resetting the
		/// period with the picker values rebuilds the placed spots, so conflicts, cost and the
		/// vertical view are refreshed afterwards.
		/// </summary>
		private void ChangeSpotProps(Phonogram ph)
		{
			component.DataAccessor.UpdatePhonogramsDuration();
			component.DataAccessor.UpdatePhonogramAtrributes(ph);
			ApplyChanges(false);

			MediaPlan.ReloadPhonograms();
			trailersSource.ResetBindings(false);
			planningGrid.RefreshData();
			mediaGridView.SetPeriod(beginPeriodPicker.Value, endPeriodPicker.Value, true);
			
			RefreshConflicts();
			
			uiEvents.PushEvent(UiEvents.UpdateCost);
			verticalViewGrid.UpdateGrid(mediaGridView);
			SetVerticalGridCursorPosition(planningGrid.ActiveCell);
		}

		private void changeSpotToolStripButton_Click(object sender, EventArgs e)
		{
			if (this.trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}
			
			Phonogram toChange = (Phonogram)trailersGrid.SelectedRows[0].DataBoundItem;
			// The replacement dialog works against the schedule currently selected in the combo
			// box; cancelling it leaves everything unchanged.
			var schedule = (Schedule)schedulesComboBox.SelectedItem;
			ReplaceSpot replaceSpot = new ReplaceSpot(component, toChange, schedule);
			if (replaceSpot.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			
			trailersSource.ResetBindings(false);
			ChangeSpotProps(toChange);
			SetApplyButtonState(true);
		}
		
		// gets into the mediaGridView.ChangeTrailers() method
		private void ChangeAtSelection()
		{
			// No-op without a view or an active cell. Every later path, including the confirmation
			// refusal, ends the batch started below.
			if (mediaGridView == null || planningGrid.ActiveCell == CellLocation.Empty)
			{
				return;
			}

			this.Cursor = Cursors.WaitCursor;
			mediaGridView.BeginBatchModifications();

			List<Phonogram> toReplace = new List<Phonogram>();
			// get the selected cells
			List<Point> selectedCells = new List<Point>();
			if (planningGrid.Selection.HasSelection)
			{
				// Selected cells are grouped by column, so later replacement visits them column by
				// column.
				Dictionary<int, List<int>> selectedColumns = new Dictionary<int, List<int>>();
				foreach (var activeCell in planningGrid.Selection.Cells)
				{
					if (!selectedColumns.ContainsKey(activeCell.Column))
					{
						selectedColumns.Add(activeCell.Column, new List<int>());
					}
					selectedColumns[activeCell.Column].Add(activeCell.Row);
				}
				foreach (var column in selectedColumns)
				{
					foreach (int i in column.Value)
					{
						// Point.X holds the mapped view column (day) and Point.Y the mapped view
						// row; ChangeTrailers takes them as row, column.
						selectedCells.Add(new Point(planningGrid.ColumnMapping[column.Key], planningGrid.RowMapping[i]));
					}
				}
			}
			else if (planningGrid.ActiveCell != CellLocation.Empty)
			{
				selectedCells.Add(new Point(planningGrid.ColumnMapping[planningGrid.ActiveCell.Column], planningGrid.RowMapping[planningGrid.ActiveCell.Row]));
			}
			
			// find phonograms in the selected cells
			foreach (Point point in selectedCells)
			{
				GridBlock block = mediaGridView.GetBlock(point.X, point.Y);
				IEnumerable<Phonogram> tempPhonograms = mediaGridView.GetPhonograms(block, true);
				foreach (Phonogram phonogram in tempPhonograms)
				{
					// Only phonograms of this plan are offered, each once, however many selected
					// cells hold it.
					if (phonogram.MediaPlan != mediaGridView.MediaPlan || toReplace.Contains(phonogram)) 
						continue;
					
					toReplace.Add(phonogram);
				}
			}
			
			this.Cursor = Cursors.Default;
			
			PhonogramReplacementForm form = new PhonogramReplacementForm(component);
			form.FindWhatTrailers = toReplace;
			form.ReplaceWithTrailers = new List<Phonogram>(phonograms);

			if (form.ShowDialog() == DialogResult.OK)
			{
				if (MessageBox.Show(Resources.Str_AreYouSureDoReplacement,
				                    Resources.Str_Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				{
					mediaGridView.EndBatchModifications();
					return;
				}
				
				Queue<Phonogram> replaceWithTrailers = new Queue<Phonogram>(form.ReplacePhonograms);
				Phonogram phonogram;
				
				this.Cursor = Cursors.WaitCursor;
				int version = showVersions.SelectedIndex == 0 ? 0 : 1;
				component.WriteLog(string.Format("@ Replace spots begin @ Mediaplan={0}({1})", this.mediaPlan.Id, this.mediaPlan.Name), Actions.SpotsReplaced);
				
				foreach (Point point in selectedCells)
				{
					switch (form.ReplacementType)
					{
						case ReplacementType.OneToAll:
							// OneToAll hands the whole queue to every cell.
							if (!mediaGridView.ChangeTrailers(point.Y, point.X, form.FindPhonogram, replaceWithTrailers, version))
							{ break; }
							break;
							
						// OneToOne rotates through the replacements. After a successful change the
						// used phonogram moves to the back. Example: queue A, B becomes B, A, so
						// the next cell gets B.
						case ReplacementType.OneToOne:
							if (replaceWithTrailers.Count <= 0)
							{ break; }
							phonogram = replaceWithTrailers.First();
							if (mediaGridView.ChangeTrailers(point.Y, point.X, form.FindPhonogram, new Phonogram[] { phonogram }, version))
							{
								replaceWithTrailers.Dequeue();
								replaceWithTrailers.Enqueue(phonogram);
							}
							break;
					}
				}

				component.WriteLog(string.Format("@ Replace spots end @ Mediaplan={0}({1})", this.mediaPlan.Id, this.mediaPlan.Name), Actions.SpotsReplaced);
				this.Cursor = Cursors.Default;
			}
			
			mediaGridView.EndBatchModifications();
			verticalViewGrid.UpdateGrid(mediaGridView);
		}

		/// <summary>
		/// Crossing the Reserved threshold upward creates version 1. Crossing it downward asks for
		/// confirmation, then deletes version 1. A refusal returns false and leaves currentStatus
		/// unchanged.
		/// </summary>
		private bool ApplyNewStatus()
		{
			if (mediaPlan.Status >= MediaPlanStatus.Reserved && currentStatus < MediaPlanStatus.Reserved)
			{
				mediaGridView.MakeVersion(1);
				component.WriteLog(string.Format("@ Change mediaplan version @ Mediaplan={0}({1}), Version=1", this.mediaPlan.Id, this.mediaPlan.Name), Actions.MakeVersion);
			}
			else if(mediaPlan.Status < MediaPlanStatus.Reserved && currentStatus >= MediaPlanStatus.Reserved)
			{
				if (MessageBox.Show(Resources.Str_VersionDeleteWarning, "", 
				                    MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
				{
					return false;
				}
				mediaGridView.DeleteVersion(1);
				component.WriteLog(string.Format("@ Change mediaplan version @ Mediaplan={0}({1}), Version=0", this.mediaPlan.Id, this.mediaPlan.Name), Actions.MakeVersion);
			}

			// With an overflowing block and the blocking setting on, moving to Reserved is
			// refused. Version 1 is removed again if this call just created it.
			if (mediaPlan.Status == MediaPlanStatus.Reserved)
			{
				if (mediaGridView != null && mediaGridView.CheckAnyBlockHaveOverflow())
				{
					var settings = this.mediaGridView.MediaGrid.Component.Settings;
					if (settings.DisallowChangeStateToReservedWithOverflowBlock)
					{
						mediaGridView.MediaGrid.Component.SendAlert(string.Format(Resources.AlertAnyBlockOverflow, mediaPlan.Name));
						if (currentStatus < MediaPlanStatus.Reserved)
							mediaGridView.DeleteVersion(1);
						return false;
					}
				}
			}

			mediaplanNameTextBox.ReadOnly = (mediaPlan.Status == MediaPlanStatus.Closed) || (mediaPlan.Status == MediaPlanStatus.Blocked);
			// The first version is shown for None and Agreed; any other status shows version 1.
			showVersions.SelectedIndex = (mediaPlan.Status == MediaPlanStatus.None || mediaPlan.Status == MediaPlanStatus.Agreed) ? 0 : 1;
			changeTariffScaleButton.Enabled = mediaPlan.Status == MediaPlanStatus.None && mediaPlan.PlanType == MediaPlanType.Local;
			
			versionSelectionPanel.Visible = mediaPlan.Status != MediaPlanStatus.Agreed && mediaPlan.Status != MediaPlanStatus.None;

			SetAllowedStatuses();
			
			// currentStatus advances only after every check passes, so the next call compares
			// against the last accepted status.
			currentStatus = this.mediaPlan.Status;
			ApplyVersion();
			uiEvents.PushEvent(UiEvents.UpdateCost);
			
			return true;
		}

		#region Check invalid blocks
		/// <summary>
		/// Logs an error for each spot of this plan that has no grid block, day by day over the
		/// plan period. The version checked matches whether the version panel is visible.
		/// </summary>
		private void CheckInvalidBlocks()
		{
			int version = versionSelectionPanel.Visible ? 1 : 0;
			foreach (DateTime curr in MediaPlannerUtils.EachDay(mediaPlan.BeginDate, mediaPlan.EndDate))
			{
				// Each day's block list is disposed as soon as that day has been checked.
				using (GridBlockList lst = mediaGridView.MediaGrid[curr])
				{
					foreach (GridBlockList.InvalidSpotInfo invSpot in lst.InvalidPhonograms)
					{
						if (invSpot.Spot.Version != version || invSpot.Spot.Value.MediaPlan != mediaPlan)
							continue;

						component.CallbackTable.SendMessage(EVT_LOG_TYPE.DL_ERROR,
						                                    string.Format("Cannot find grid block for phonogram \"{2}\" beginning at {0} on channel {1} mediaplan {3}",
						                                                  invSpot.SpotDate, invSpot.Spot.Value.MediaPlan.Network.Name, invSpot.Spot.Value.Text, invSpot.Spot.Value.MediaPlanName));
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Collects the Item of every CheckedComboBoxItem in the broadcast list, in list order,
		/// whether or not it is checked.
		/// </summary>
		private List<BroadcastFilter> GetBroadcasts()
		{
			List<BroadcastFilter> result = new List<BroadcastFilter>();
			
			for (int i = 0; i < broadcastsList.Items.Count; i++)
			{
				CheckedComboBoxItem item = broadcastsList.Items[i] as CheckedComboBoxItem;
				if (item != null)
					result.Add(item.Item as BroadcastFilter);
			}

			return result;
		}
	}
}
