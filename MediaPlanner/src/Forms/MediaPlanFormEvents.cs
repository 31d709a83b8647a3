/*
 * Event handlers and helpers that edit the plan's spots and keep the planning grid, the trailers
 * list and the vertical grid in step. Most spot edits take the first selected row of the trailers
 * grid, change one property, refresh the list and enable the apply button. That button marks
 * pending changes, which RecalculateViewInterval applies before the range moves. RefreshGrid is
 * the common redraw path after a schedule change. Grid lookups pass through planningGrid's
 * ColumnMapping and RowMapping, which turn on-screen cell positions into mediaGridView column and
 * row indices before GetBlock is called.
 */
namespace MediaPlanner.Forms
{
	using System;
	using System.Collections.Generic;
	using global::MediaPlanner.ObjectModel;
	using global::MediaPlanner.Utilities;
	using storm.controls.planningGrid;

	public partial class MediaPlanForm : System.Windows.Forms.Form, global::MediaPlanner.Forms.IMediaPlanEditor, global::MediaPlanner.Forms.IEditForm
	{
		private void OnScheduleIndexChanged(object sender, EventArgs e)
		{
			// Schedule changes are ignored while the plan is loading, for federal plans, and when
			// the same schedule is selected again; none of these cases runs the full refresh
			// below.
			if (IsMediaPlanLoading)
			{
				return;
			}

			if (mediaPlan.PlanType == MediaPlanType.Federal)
			{
				return;
			}

			var newSchedule = (Schedule)schedulesComboBox.SelectedItem;
			if (newSchedule == mediaPlan.Schedule)
			{
				return;
			}

			mediaPlan.Schedule = newSchedule;

			if (mediaGridView != null)
			{
				// Tariffication is rebound to the grid and the tariff scale is reapplied only when
				// a grid exists. RefreshGrid runs in either case.
				tariffication.SetMediaGrid(mediaGridView);
				SetTariffScale(mediaPlan.TariffScale);
			}
			
			RefreshGrid();
		}

		private void RefreshGrid()
		{
			// Durations are updated first, then the trailer list and the grid are rebound. The
			// version, conflicts, cost and vertical grid are refreshed after that.
			component.DataAccessor.UpdatePhonogramsDuration();
			trailersSource.ResetBindings(false);
			planningGrid.RefreshData();
			// Changing a spot requires a real schedule (Id other than -1) and at least one spot in
			// the list.
			changeSpotToolStripButton.Enabled = mediaPlan.Schedule.Id != -1 && trailersSource.Count > 0;
			ApplyVersion();
			RefreshConflicts();
			uiEvents.PushEvent(UiEvents.UpdateCost);
			verticalViewGrid.UpdateGrid(mediaGridView);
			SetVerticalGridCursorPosition(planningGrid.ActiveCell);
		}

		private void OnCreateSpotCopyClick(object sender, EventArgs e)
		{
			if (trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}

			var phonogram = (Phonogram)trailersGrid.SelectedRows[0].DataBoundItem;
			if (phonogram == null)
			{
				return;
			}

			/* Getting unique planNumber independent from blocks. */

			short minNumber = 0;
			short maxNumber = 0;

			// The plan's phonograms are reloaded before the phonograms collection is scanned for
			// the highest PlanNumber.
			mediaPlan.ReloadPhonograms();
			foreach (Phonogram trailer in phonograms)
			{
				if (trailer.PlanNumber > maxNumber)
				{
					maxNumber = trailer.PlanNumber;
				}
			}

			// The copy takes the next number after the maximum: with existing numbers 1, 2 and 5,
			// startNumber is 6. Because minNumber is 0, negative numbers are ignored and the
			// result is at least 1.
			var startNumber = (short)(Math.Max(minNumber, maxNumber) + 1);
			var newTrailer = phonogram.DeepClone();
			// Id is reset to 0 so the copy does not carry the source spot's identity, and
			// Broadcast is set again from the source after the deep clone.
			newTrailer.Id = 0;
			newTrailer.PlanNumber = (phonogram.Type.Template == SpotType.SponsoringSpot) ?
				/* Don't increment PlanNumber for SponsoringSpot, because
				 * in the next time its EndPonogram will have ph.PlanNumber - 1,
				 * so in sorting method it'll be located before SponsoringSpot clone. */
				startNumber : startNumber++;

			newTrailer.Broadcast = phonogram.Broadcast;
			AddPhonogram(newTrailer);
			// Enabling apply marks the added copy as a pending change.
			SetApplyButtonState(true);
		}

		/// <summary>
		/// Returns count of advertising conflicts of all blocks (<see cref="ConflictBlock"/>).
		/// </summary>
		/// <param name="scheduleId">Id of <see cref="Schedule"/> for which the conflicts are checked.</param>
		private int GetAllConflictsCountFromGrid(int scheduleId, MediaGridView gridView)
		{
			// A null grid yields 0; otherwise the GetConflicts counts of every cell position are
			// added together.
			var conflicts = 0;

			if (gridView == null)
				return conflicts;

			for (var c = 0; c < gridView.RowsCount; c++)
				for (var r = 0; r < gridView.ColumnsCount; r++)
				{
					var conflicItems = gridView.GetConflicts(c, r);
					conflicts += conflicItems.Count;
				}
			return conflicts;
		}

		private List<Wintellect.PowerCollections.Pair<ReferenceSet<Phonogram>.ReferenceItem, int[]>> GetSelectedSpotsReferences()
		{
			// The result is empty when there is no selection. Each entry pairs one spot reference
			// with its grid position as {column, row}, so a cell holding several matching spots
			// adds several entries.
			var result = new List<Wintellect.PowerCollections.Pair<ReferenceSet<Phonogram>.ReferenceItem, int[]>>();
			var selection = planningGrid.Selection;
			if (selection == null)
			{
				return result;
			}

			if (!selection.HasSelection)
			{
				return result;
			}

			foreach (CellLocation cell in selection.Cells)
			{
				var c = planningGrid.ColumnMapping[cell.Column];
				var r = planningGrid.RowMapping[cell.Row];
				var block = mediaGridView.GetBlock(c, r);
				if (block == null)
				{
					continue;
				}
				foreach (var phonogram in block.Phonograms)
				{
					// Only spots of this media plan whose Version equals the index selected in
					// showVersions are collected.
					if (phonogram.Value.MediaPlan.Id == MediaPlan.Id && phonogram.Version == showVersions.SelectedIndex)
					{
						result.Add(new Wintellect.PowerCollections.Pair<ReferenceSet<Phonogram>.ReferenceItem, int[]>(phonogram, new[] { c, r }));
					}
				}
			}

			return result;
		}

		private void SelectAllSpots()
		{
			planningGrid.Selection.Clear();
			// The loops run over on-screen positions. The break selects each cell once, as soon as
			// one spot of this plan in the shown version is found.
			for (int i = 0; i != planningGrid.ColumnMapping.Count; ++i)
			{
				for (int j = 0; j != planningGrid.RowMapping.Count; ++j)
				{
					int r = planningGrid.RowMapping[j];
					int c = planningGrid.ColumnMapping[i];
					var block = mediaGridView.GetBlock(c, r);
					if (block == null)
					{
						continue;

					}
					else
					{
						foreach (var phonogram in block.Phonograms)
						{
							if (phonogram.Value.MediaPlan.Id == MediaPlan.Id && phonogram.Version == showVersions.SelectedIndex)
							{
								// The cell is built from on-screen indices, row first and column
								// second, not from the mapped grid indices.
								var cell = new CellLocation(j, i);
								planningGrid.Selection.SelectRect(cell, cell);
								break;
							}
						}
					}
				}
			}
		}
		private void CheckSpotsByStatus()
		{
			// Spots with version 1 are removed from the grid, and finding any is logged as a debug
			// message naming the plan's id and name.
			if (mediaGridView.RemoveAllFromVersion(1))
			{
				component.WriteLog(String.Format("@ Check spots @ Mediaplan={0}({1}), Info=Spot with version=1 exists in mediaplan with version=0!", mediaPlan.Id, mediaPlan.Name), Actions.DebugMessage);
			}
		}

		/// <summary>
		/// Sets cursor position for vertical grid.
		/// </summary>
		/// <param name="cellLocation">Cell where to place cursor.</param>
		private void SetVerticalGridCursorPosition(CellLocation cellLocation)
		{
			// No cursor update is made when there is no active cell, when the vertical grid
			// reports its own cursor change, or when no rows or columns are visible.
			if (cellLocation == CellLocation.Empty)
			{
				return;
			}

			if (verticalViewGrid.IsCursorPositionChanged())
			{
				return;
			}

			if (planningGrid.ColumnMapping.Count == 0 || planningGrid.RowMapping.Count == 0)
			{
				return;
			}

			var i = planningGrid.ColumnMapping[cellLocation.Column];
			var j = planningGrid.RowMapping[cellLocation.Row];
			// An empty cell still moves the vertical cursor there, with no spot.
			var block = mediaGridView.GetBlock(i, j);
			if (block == null)
			{
				verticalViewGrid.SetCursorPosition(j, i, null);
				planningGrid.Focus();
				return;
			}
			// The lookup uses the grid's CurrentVersion rather than the showVersions index, and
			// takes the first reference that belongs to this plan.
			var phonogram = block.Phonograms.FindReference(
				phRef => phRef.Version == mediaGridView.CurrentVersion && (BusinessEntity)phRef.Value.MediaPlan == MediaPlan);

			Phonogram spot = null;
			if (phonogram != null)
			{
				var phRelease = mediaGridView.ConvertPhRefToPhRelease(phonogram);
				spot = phRelease.Phonogram;
			}

			// While the planning grid has a selection, the vertical cursor is left alone. Focus
			// returns to the planning grid on both paths past the early returns.
			if (!planningGrid.Selection.HasSelection)
			{
				verticalViewGrid.SetCursorPosition(j, i, spot);
			}

			planningGrid.Focus();
		}

		private void SetEditMobeButton_Click(object sender, EventArgs e)
		{
			// Editing starts only once the lock is acquired; otherwise the form stays read-only.
			if (!lockEditor.Lock())
            {
				return;
            }

			lockEditor.ResetError();
			// The chained assignment disables the button and clears viewonlyFlag in one step,
			// before the form leaves the read-only state.
			SetEditModeButton.Enabled = viewonlyFlag = false;
			SetReadOnlyState(false);
		}

		/// <summary>
		/// HighLightOptions ComboBoxColor value changed
		/// </summary>
		protected void OnComboBoxColorSelectedValueChanged(object sender, EventArgs e)
		{
			// The index is passed through unchanged, so -1 reaches the grid when nothing is
			// selected.
			mediaGridView.HighLightPlacementPosition = PositionLinkColorComboBox.SelectedIndex;
		}

		private void SetApplyButtonState(bool state)
		{
			applyButton.Enabled = state;
		}

		/// <summary>
		/// Sets new position for selected spot.
		/// </summary>
		/// <param name="placement">One of <see cref="TrailerPlacementMethod"/>.</param>
		private void SetSpotPosition(TrailerPlacementMethod placement)
		{
			// Only the first selected spot is changed.
			if (trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}

			var phonogram = (Phonogram)trailersGrid.SelectedRows[0].DataBoundItem;
			if (phonogram == null)
			{
				return;
			}

			phonogram.PlacementMethod = placement;
			trailersGrid.Refresh();
			// Calling the selection handler with null arguments refreshes the controls that depend
			// on the selected spot.
			trailersGrid_SelectionChanged(null, null);
			SetApplyButtonState(true);
		}

		private void clockBouncePosMenuItem_Click(object sender, EventArgs e)
		{
			SetSpotPosition(TrailerPlacementMethod.ClockBound);
		}

		private void firstPosMenuItem_Click(object sender, EventArgs e)
		{
			SetSpotPosition(TrailerPlacementMethod.FirstInBlock);
		}

		private void secondPosMenuItem_Click(object sender, EventArgs e)
		{
			SetSpotPosition(TrailerPlacementMethod.SecondInBlock);
		}

		private void thirdPosMenuItem_Click(object sender, EventArgs e)
		{
			SetSpotPosition(TrailerPlacementMethod.ThirdInBlock);
		}

		private void lastPosMenuItem_Click(object sender, EventArgs e)
		{
			SetSpotPosition(TrailerPlacementMethod.LastInBlock);
		}

		private void freePosMenuItem_Click(object sender, EventArgs e)
		{
			SetSpotPosition(TrailerPlacementMethod.Unbound);
		}

		/// <summary>
		/// Sets duration type for selected spot.
		/// </summary>
		/// <param name="plannedDuration"><b>true</b> if spot uses planned duration.</param>
		private void SetSpotDurationType(bool plannedDuration)
		{
			if (trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}

			var phonogram = (Phonogram)trailersGrid.SelectedRows[0].DataBoundItem;
			if (phonogram == null)
			{
				return;
			}

			phonogram.UsePlannedDuration = plannedDuration;
			trailersGrid.Refresh();
			trailersGrid_SelectionChanged(null, null);
			// Unlike SetSpotPosition, this also refreshes the grid metadata after the duration
			// flag changes.
			mediaGridView.RefreshMetadata();
			SetApplyButtonState(true);
		}


		private void plannedDurationMenuItem_Click(object sender, EventArgs e)
		{
			SetSpotDurationType(true);
		}

		private void runtimeDurationMenuItem_Click(object sender, EventArgs e)
		{
			SetSpotDurationType(false);
		}
		/// <summary>
		/// Fires when user makes double click on spot comment column.
		/// </summary>
		private void OnCommentDoubleClick(object sender, System.EventArgs e)
		{
			ShowEditCommentForm();
		}
	}
}
