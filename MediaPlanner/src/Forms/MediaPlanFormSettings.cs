/*
 * Saves the form's view preferences to the component's settings node and restores them. Keys are
 * built under SettingsPath. Block filters, the color choice, the daypart and the broadcast filters
 * use shared keys; splitter positions and window state sit under the logged-in user's id, and the
 * scroll position under that user and the plan's id. SaveProfile writes filter flags as 0 or 1,
 * and LoadProfile reads them back with Convert.ToBoolean, so the two methods must keep the same
 * key names and value formats. Both return at once when there is no settings node. Two smaller
 * helpers set the play button and re-sort every grid cell's spots.
 */
namespace MediaPlanner.Forms
{
	using System;
	using D3API.Common.Window;
	using global::MediaPlanner.ObjectModel;
	using global::MediaPlanner.Utilities;
	using storm.controls;
	using Solrovan.Sys;
    
	public partial class MediaPlanForm : System.Windows.Forms.Form, global::MediaPlanner.Forms.IMediaPlanEditor, global::MediaPlanner.Forms.IEditForm
	{
		private void LoadProfile()
		{
			var settings = component.SettingsNode;
			if (settings == null)
			{
				return;
			}
			
			// Any exception ends loading at that point; settings already applied stay in effect
			// and no message is shown.
			try
			{
				LoadBlockOccupation();

				// Each block-type filter is read only when its key exists. The chained assignment
				// gives the grid filter and its toolbar button the same value, and a missing key
				// leaves both unchanged.
				var settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.Advertisement.ToString()));
				if (settingValue != null)
				{
					mediaGridView.Filters[GridBlockType.Advertisement] = advertisingBlocksBtn.Checked = Convert.ToBoolean(settingValue);
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.Music.ToString()));
				if (settingValue != null)
				{
					mediaGridView.Filters[GridBlockType.Music] = musicBlocksBtn.Checked = Convert.ToBoolean(settingValue);
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.News.ToString()));
				if (settingValue != null)
				{
					mediaGridView.Filters[GridBlockType.News] = newsBlocksBtn.Checked = Convert.ToBoolean(settingValue);
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.Show.ToString()));
				if (settingValue != null)
				{
					mediaGridView.Filters[GridBlockType.Show] = showBlocksBtn.Checked = Convert.ToBoolean(settingValue);
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.Undefined.ToString()));
				if (settingValue != null)
				{
					mediaGridView.Filters[GridBlockType.Undefined] = untypedBlocksBtn.Checked = Convert.ToBoolean(settingValue);
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, "OnlyFilledRows"));
				if (settingValue != null)
				{
					mediaGridView.Filters.HideEmptyRows = onlyFilledRowsBtn.Checked = Convert.ToBoolean(settingValue);
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, "OnlyFilledColumns"));
				if (settingValue != null)
				{
					mediaGridView.Filters.HideEmptyColumns = onlyFilledColumnsBtn.Checked = Convert.ToBoolean(settingValue);
				}

				// Window state and splitter distances are stored per logged-in user.
				WindowStateData.LoadWndState(this, settings.Container, string.Format("{0}\\{1}\\{2}", SettingsPath, component.LogginUserId, "WindowState"));
				settingValue = settings.GetValue(string.Format("{0}\\{1}\\{2}", SettingsPath, component.LogginUserId, "Split1Layout"));
				if (settingValue != null)
				{
					splitContainer1.SplitterDistance = Convert.ToInt32(settingValue);
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}\\{2}", SettingsPath, component.LogginUserId, "Split2Layout"));
				if (settingValue != null)
				{
					splitContainer2.SplitterDistance = Convert.ToInt32(settingValue);
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}\\{2}", SettingsPath, component.LogginUserId, "Split4Layout"));
				if (settingValue != null)
				{
					splitContainer4.SplitterDistance = Convert.ToInt32(settingValue);
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}\\{2}\\{3}\\{4}", SettingsPath, component.LogginUserId, "Mediaplans", MediaPlan.Id, "VertScrollPos"));
				if (settingValue != null)
				{
					var vertScrollPos = Convert.ToInt32(settingValue);
					// The saved scroll position is used only if the grid can scroll and the value
					// is below its current maximum, so a value saved for a taller grid is dropped.
					if (planningGrid.MaxVertScroll > 0 && vertScrollPos < planningGrid.MaxVertScroll)
					{
						planningGrid.VertScrollPos = vertScrollPos;
					}
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, "PositionLinkColorComboBox"));
				// A missing key falls back to the first color entry.
				PositionLinkColorComboBox.SelectedIndex = settingValue != null ? Convert.ToInt32(settingValue) : 0;

				verticalViewGrid.UpdateGrid(mediaGridView);
			   
			   // Broadcast filters are stored as a count plus one id per index, and a missing
			   // index is skipped. The predicate given to SetBroadcastChecked returns false for
			   // every other broadcast. For the broadcast with the saved id, it recomputes the
			   // Description, adds the broadcast to the grid filter and returns true.
			   settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, "BroadcastFiltersCount"));
				if (settingValue != null)
				{
					var broadcastCount = Convert.ToInt32(settingValue);
					for (int i = 0; i < broadcastCount; i++)
					{
						settingValue = settings.GetValue(string.Format("{0}\\BroadcastFilter_{1}", SettingsPath, i));
						if (settingValue != null)
						{
							var broadcast_id = Convert.ToInt32(settingValue);
							SetBroadcastChecked((broadcast) =>
								{
									if (broadcast.Id != broadcast_id)
                                    {
										return false;
                                    }

									broadcast.Description = BroadcastUtils.GetBroadcastIntervalItems(mediaPlan.Network.Id, broadcast, mediaPlan.BeginDate, mediaPlan.EndDate);
									mediaGridView.Broadcasts.BroadcastItems.Add(broadcast);
									return true;
								});
						}
					}
				}

				settingValue = settings.GetValue(string.Format("{0}\\{1}", SettingsPath, "SelectedDaypartId"));
				if(settingValue != null)
				{
					var daypartId = Convert.ToInt32(settingValue);
					// SaveProfile stores the Id type's default when no daypart is chosen, so only
					// positive ids are looked up.
					if (daypartId > 0)
					{
						mediaGridView.Daypart = component.DataAccessor.GetDaypart(daypartId);
					}
				}

				// This runs even when no daypart was saved, so the daypart controls follow the
				// grid's current value.
				UpdateDaypart(mediaGridView.Daypart);
			}
			catch (Exception)
			{
			}
		}

		private void SaveProfile()
		{
			var settings = component.SettingsNode;
			if (settings == null)
			{
				return;
			}

			// Unlike LoadProfile, a failure here is reported to the component as an error message.
			try
			{
				// Grid filters
				settings.SetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.Advertisement.ToString()), Convert.ToInt32(mediaGridView.Filters[GridBlockType.Advertisement]));
				settings.SetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.Music.ToString()), Convert.ToInt32(mediaGridView.Filters[GridBlockType.Music]));
				settings.SetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.News.ToString()), Convert.ToInt32(mediaGridView.Filters[GridBlockType.News]));
				settings.SetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.Show.ToString()), Convert.ToInt32(mediaGridView.Filters[GridBlockType.Show]));
				settings.SetValue(string.Format("{0}\\{1}", SettingsPath, GridBlockType.Undefined.ToString()), Convert.ToInt32(mediaGridView.Filters[GridBlockType.Undefined]));
				settings.SetValue(string.Format("{0}\\{1}", SettingsPath, "OnlyFilledRows"), Convert.ToInt32(mediaGridView.Filters.HideEmptyRows));
				settings.SetValue(string.Format("{0}\\{1}", SettingsPath, "OnlyFilledColumns"), Convert.ToInt32(mediaGridView.Filters.HideEmptyColumns));

				// Block staff tariff\contract occupation type
				settings.SetValue(string.Format("{0}\\{1}", SettingsPath, "BlockOccupationType"), (int)mediaGridView.BlockOccupationType);

				// Window actions
				settings.SetValue(string.Format("{0}\\{1}\\{2}", SettingsPath, component.LogginUserId, "Split1Layout"), splitContainer1.SplitterDistance);
				settings.SetValue(string.Format("{0}\\{1}\\{2}", SettingsPath, component.LogginUserId, "Split2Layout"), splitContainer2.SplitterDistance);
				settings.SetValue(string.Format("{0}\\{1}\\{2}", SettingsPath, component.LogginUserId, "Split4Layout"), splitContainer4.SplitterDistance);
				WindowStateData.SaveWndState(this, settings.Container, string.Format("{0}\\{1}\\{2}", SettingsPath, component.LogginUserId, "WindowState"));

				// PlanningGrid
				settings.SetValue(string.Format("{0}\\{1}\\{2}\\{3}\\{4}", SettingsPath, component.LogginUserId, "Mediaplans", MediaPlan.Id, "VertScrollPos"), planningGrid.VertScrollPos);

				// colorComboBox
				var itemIndex = PositionLinkColorComboBox.SelectedIndex;
				// A negative index (nothing selected) is stored as 0, the same default LoadProfile
				// uses.
				settings.SetValue(string.Format("{0}\\{1}", SettingsPath, "PositionLinkColorComboBox"), itemIndex < 0 ? 0 : itemIndex);

				// save selected grid daypart id
				var daypartId = mediaGridView.Daypart == null ? default : mediaGridView.Daypart.Id;
				// With no daypart the stored id is the Id type's default, which LoadProfile's
				// positive-id check skips.
				settings.SetValue($@"{SettingsPath}\SelectedDaypartId", daypartId);

				// save broadcasts selection
				settings.SetValue($@"{SettingsPath}\BroadcastFiltersCount", broadcastsList.CheckedItems.Count);
				// Ids are written under each checked item's index, so skipped items leave gaps
				// that LoadProfile passes over. Keys left over from a larger earlier count stay in
				// storage but are not read, because loading stops at BroadcastFiltersCount.
				for (int i = 0; i < broadcastsList.CheckedItems.Count; i++)
				{
					if (!(broadcastsList.CheckedItems[i] is CheckedComboBoxItem item))
					{
						continue;
					}

					if (!(item.Item is BroadcastFilter broadcast))
					{
						continue;
					}

					settings.SetValue(string.Format("{0}\\BroadcastFilter_{1}", SettingsPath, i), broadcast.Id);
				}

				verticalViewGrid.SaveLayout(settings);
			}
			catch(Exception ex)
			{
				component.SendMessage((int)EVT_LOG_TYPE.DL_ERROR, ex.Message);
			}
		}

		private void UpdatePlayBtnState()
		{
			if (trailersGrid.SelectedRows.Count == 0)
			{
				return;
			}

			var trailer = (Phonogram)trailersGrid.SelectedRows[0].DataBoundItem;
			if (trailer == null)
			{
				return;
			}

			// Play is disabled for sponsoring spots. With no selected spot, the button keeps its
			// current state.
			playTrailerToolStripButton.Enabled = trailer.Type.Template != SpotType.SponsoringSpot;
		}

		private void UpdatePositioning()
		{
			// Every cell's spots are re-sorted between BeginBatchModifications and
			// EndBatchModifications, which must be called as a pair.
			mediaGridView.BeginBatchModifications();
			for (int c = 0; c < mediaGridView.ColumnsCount; c++)
			{
				for (int r = 0; r < mediaGridView.RowsCount; r++)
				{
					mediaGridView.SortTrailers(r, c);
				}
			}

			mediaGridView.EndBatchModifications();
		}
	}
}
