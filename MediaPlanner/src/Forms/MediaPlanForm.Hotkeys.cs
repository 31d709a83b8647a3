/*
 * Handles the media plan form's hotkeys and the spot actions they trigger on the planning grid,
 * and also refreshes the contractor name, the comment and the spot statistics.
 * RegisterShortcutEvents binds every shortcut type to CallEvent under this form's ShortcutId.
 * CallEvent drops shortcuts carrying another id and sends the rest to AddSpot, RemoveSpot,
 * CheckItem or a direct control change. CheckItem wraps each chosen release in a menu item whose
 * Tag is a Pair of action and release, and SpotItem_Click carries out that pair against
 * mediaGridView. All paths share planningGrid's active cell and selection, its Row/ColumnMapping
 * into mediaGridView coordinates, and the viewonlyFlag guard.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using D3API;
using MediaPlanner.Forms;
using MediaPlanner.ObjectModel;
using MediaPlanner.Utilities;
using MediaPlanner.Properties;

using System.Text;
using Wintellect.PowerCollections;

using Solrovan.Sys;
using storm.controls.planningGrid;
using storm.controls;
namespace MediaPlanner.Forms
{
    public partial class MediaPlanForm : Form, IMediaPlanEditor, IEditForm
	{
		/// <summary>
		/// Runs only when a plan is loaded; otherwise the title, label and spots are left as they
		/// were.
		/// </summary>
		public void RefreshCovenantee()
		{
			if (mediaPlan != null)
			{
				// The window title is built from the Str_MediaPlanTitle format, with the
				// contractor name as {0} and the plan name as {1}.
				Text = string.Format(Resources.Str_MediaPlanTitle, this.mediaPlan.Covenantee.Name, this.mediaPlan.Name);
				this.covenanteeName.Text = this.mediaPlan.Covenantee.Name;

				if (this.phonograms != null)
				{
					// Each loaded spot gets the plan's current contractor so the spots stay
					// consistent with the plan after a contractor change.
					foreach (Phonogram item in this.phonograms)
						item.Covenantee = this.mediaPlan.Covenantee;
				}

				// Passing false tells the binding source that only values changed, not the schema,
				// so the trailers grid redraws without rebuilding its columns.
				this.trailersSource.ResetBindings(false);
			}
		}

		/// <summary>
		/// Writes an audit log entry first, then adds the spot to the plan's list and runs
		/// CheckSpots over the updated list.
		/// </summary>
		internal void AddPhonogram(Phonogram phonogram)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("@ Add spot to mediaplan @ Mediaplan={0}({1}), ", this.MediaPlan.Id, this.MediaPlan.Name);
			sb.AppendFormat("Spot={0}({1}), ", phonogram.Id, phonogram.Text);
			sb.AppendFormat("Contractor={0}({1}), ", this.MediaPlan.Covenantee.Id, this.MediaPlan.Covenantee.Name);
			sb.AppendFormat("Number={0}, ", phonogram.PlanIdentifier);
			sb.AppendFormat("Type={0}, ", phonogram.Type.Name);
			// The Element part is added only when DDB_ID has a value; otherwise the log text ends
			// with the "Type=..., " segment.
			if (phonogram.DDB_ID.HasValue)
			{
				sb.AppendFormat("Element={0} ", phonogram.DDB_ID.Value);
			}
			this.component.WriteLog(sb.ToString(), Actions.AddSpot);
			this.phonograms.Add(phonogram);
			this.CheckSpots();
		}

		private void changeTariffScaleMenuItem_Click(object sender, EventArgs e)
		{
			this.TryChangeTariffScale();
		}

		private void placementMethods_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.AdjustAddParameters();
		}

		private void ShowEditCommentForm()
		{
			// A cancelled dialog leaves the comment unchanged; otherwise the edited text is copied
			// back and the tooltip is updated so hovering shows the full comment.
			EditCommentForm commentForm = new EditCommentForm();
			commentForm.CommentText = this.commentEdit.Text;
			if( DialogResult.Cancel == commentForm.ShowDialog() )
				return;
			this.commentEdit.Text = commentForm.CommentText;
			CommentTooltip.SetToolTip(this.commentEdit, this.commentEdit.Text);
		}


		private void editCommentMediaPlanMenuItem_Click(object sender, EventArgs e)
		{
			this.ShowEditCommentForm();
		}
		/// <summary>
		/// Enable apply button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void paymentWay_IndexChanged(object sender, EventArgs e)
		{
			SetApplyButtonState(true);
		}

		/// <summary>
		/// Enable apply button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void payersList_IndexChanged(object sender, EventArgs e)
		{
			SetApplyButtonState(true);
		}

		/// <summary>
		/// Обновить статистику для спота на медиаплане
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void refreshMenuItem_Click(object sender, EventArgs e)
		{
			//обновление всех спотов на медиаплане
			foreach (DataGridViewRow row in this.trailersGrid.Rows)
			{
				// Rows without a bound Phonogram, such as an empty row, are skipped.
				if (row == null)
					continue;
				Phonogram ph = (Phonogram)row.DataBoundItem;
				if (ph == null)
					continue;
				// Indexing is used instead of foreach because each reloaded item is written back
				// into InnerPhonograms[i].Value.
				for (int i = 0; i != ph.InnerPhonograms.Count; i++)
				{
					IPhonogramItem item = ph.InnerPhonograms[i].Value;
					if (item != null && item is ExternalPhonogram)
					{
						ExternalPhonogram ex = (ExternalPhonogram)item;

						if (ex == null)
							continue;

						// Only items with a non-negative Id are reloaded from the data accessor;
						// the rest keep their in-memory data.
						if (ex.Id >= 0)
							ph.InnerPhonograms[i].Value = this.component.DataAccessor.GetExternalPhonogram(ex.Id);
					}
				}
			}

			// Once all spots are reloaded, the planning grid, trailers grid and media grid are
			// redrawn, the period is re-applied through the period button handler, and a cost
			// update is queued.
			this.planningGrid.RefreshData();
			this.trailersGrid.Invalidate();

			this.mediaGridView.RefreshAll();

			//Refresh period
			this.changePeriodButton_Click(changePeriodButton, null);
			this.uiEvents.PushEvent(UiEvents.UpdateCost);
		}


		#region Hotkeys
		/// <summary>
		/// Регистрация горячих клавиш для этой формы
		/// </summary>
		/// <param name="mpComponent"></param>
		public void RegisterShortcutEvents(MediaPlannerControl mpComponent)
		{
			// With no component, no hotkeys are bound.
			if (mpComponent == null)
				return;

			// Every binding carries this form's ShortcutId, so CallEvent can ignore shortcuts that
			// belong to other open forms.
			Guid id = ShortcutId;
			mpComponent.CreateShortcutEvent(id, ShortCutType.AddSpot, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.RemoveSpot, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.PlayPhonogram, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.RemoveOneSpot, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.ReleaseSpot, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.UnReleaseSpot, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.UndoReleaseSpot, new EventHandler(CallEvent));

			// The bonus hotkeys are bound only when the user holds the bonus-spot permission;
			// without it those keys do nothing on this form.
			if (component.CheckPermission(RIGHTS.ACC_MP_BONUS_SPOT_PERMISSION, true))
			{
				mpComponent.CreateShortcutEvent(id, ShortCutType.SetBonus, new EventHandler(CallEvent));
				mpComponent.CreateShortcutEvent(id, ShortCutType.UnSetBonus, new EventHandler(CallEvent));
			}

			mpComponent.CreateShortcutEvent(id, ShortCutType.SetPlacmentModeCB, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.SetPlacmentModeUnbound, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.SetPlacmentModeFirstInBlock, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.SetPlacmentModsSecondInBlock, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.SetPlacmentModeThirdInBlock, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.SetPlacmentModeLastInBlock, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.ChangeAtSelection, new EventHandler(CallEvent));

			mpComponent.CreateShortcutEvent(id, ShortCutType.OccupationCalcCB, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.FreeSecondsRadioButton, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.OccupiedSecondsRadioButton, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.FreeStateRadioButton, new EventHandler(CallEvent));
			mpComponent.CreateShortcutEvent(id, ShortCutType.SelectAllSpots, new EventHandler(CallEvent));
		}

		/// <summary>
		/// Отмена регистрации горячих клавиш для этой формы
		/// </summary>
		/// <param name="mpComponent"></param>
		public void UnRegisterShortcutEvents(MediaPlannerControl mpComponent)
		{
			if (mpComponent == null)
				return;

			Guid id = ShortcutId;
			// Each removal builds a new delegate; in C#, delegates for the same instance and
			// method compare equal, so it matches the one created at registration.
			mpComponent.RemoveShortcutEvent(id, ShortCutType.AddSpot, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.RemoveSpot, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.PlayPhonogram, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.RemoveOneSpot, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.ReleaseSpot, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.UnReleaseSpot, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.UndoReleaseSpot, new EventHandler(CallEvent));
			// The bonus shortcuts are removed without a permission check, unlike at registration.
			mpComponent.RemoveShortcutEvent(id, ShortCutType.SetBonus, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.UnSetBonus, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.SetPlacmentModeCB, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.SetPlacmentModeUnbound, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.SetPlacmentModeFirstInBlock, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.SetPlacmentModsSecondInBlock, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.SetPlacmentModeThirdInBlock, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.SetPlacmentModeLastInBlock, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.ChangeAtSelection, new EventHandler(CallEvent));

			mpComponent.RemoveShortcutEvent(id, ShortCutType.OccupationCalcCB, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.FreeSecondsRadioButton, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.OccupiedSecondsRadioButton, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.FreeStateRadioButton, new EventHandler(CallEvent));
			mpComponent.RemoveShortcutEvent(id, ShortCutType.SelectAllSpots, new EventHandler(CallEvent));
		}

		/// <summary>
		/// Обработка сообщения по горячей клавише
		/// </summary>
		/// <param name="sender">Отправитель сообщения</param>
		/// <param name="e">Параметры сообщения</param>
		private void CallEvent(object sender, EventArgs e)
		{
			MpShortcut shortcut = null;

			// A shortcut can arrive as a menu item whose Tag holds the MpShortcut, or as the
			// MpShortcut itself; any other sender leaves shortcut null and ends the call.
			if (sender is ToolStripMenuItem)
			{
				ToolStripMenuItem itemMenu = (ToolStripMenuItem)sender;
				shortcut = (MpShortcut)itemMenu.Tag;
			}
			else if (sender is MpShortcut)
				shortcut = (MpShortcut)sender;

			if (shortcut == null)
				return;
			// Shortcuts raised for another form's id are ignored here.
			if (shortcut.ShortCutObjectId != ShortcutId)
				return;

			switch (shortcut.ShortCutType)
			{
				case ShortCutType.AddSpot:
					AddSpot();
					break;
				case ShortCutType.RemoveSpot:
					RemoveSpot();
					break;
				// These per-spot actions first need a concrete spot in the active cell, so
				// CheckItem resolves it or asks the user to pick one.
				case ShortCutType.RemoveOneSpot:
				case ShortCutType.PlayPhonogram:
				case ShortCutType.ReleaseSpot:
				case ShortCutType.UnReleaseSpot:
				case ShortCutType.UndoReleaseSpot:
				case ShortCutType.SetBonus:
				case ShortCutType.UnSetBonus:
				case ShortCutType.SetPlacmentModeCB:
				case ShortCutType.SetPlacmentModeUnbound:
				case ShortCutType.SetPlacmentModeFirstInBlock:
				case ShortCutType.SetPlacmentModsSecondInBlock:
				case ShortCutType.SetPlacmentModeThirdInBlock:
				case ShortCutType.SetPlacmentModeLastInBlock:
					CheckItem(shortcut.ShortCutType);
					break;
				case ShortCutType.ChangeAtSelection:
					ChangeAtSelection();
					break;
				// These keys always set the control to checked rather than toggling it, so
				// pressing one again leaves the state unchanged.
				case ShortCutType.OccupationCalcCB:
					this.occupationCalcCheckBox.Checked = true;
					break;
				case ShortCutType.FreeSecondsRadioButton:
					freeSecondsRadioButton.Checked = true;
					break;
				case ShortCutType.OccupiedSecondsRadioButton:
					occupiedSecondsRadioButton.Checked = true;
					break;
				case ShortCutType.FreeStateRadioButton:
					freeStateRadioButton.Checked = true;
					break;
				case ShortCutType.SelectAllSpots:
					SelectAllSpots();
					break;
			}
		}
		#endregion
		/// <summary>
		/// Добавление трейлера на медиаплан
		/// </summary>
		private void AddSpot()
		{
			// Guards run in order: view-only mode shows a message, OnBeforeSpotChanged can veto,
			// then a missing trailer choice (TrailerIndex below zero), a grid that disallows
			// adding, or no active cell stops silently.
			if (viewonlyFlag)
			{
				MessageBox.Show(Resources.Str_ViewMode);
				return;
			}

			if (!OnBeforeSpotChanged())
				return;

			if (planningGrid.TrailerIndex < 0)
				return;

			if (!mediaGridView.AllowAdd)
				return;

			if (planningGrid.ActiveCell == CellLocation.Empty)
				return;

			//добавляем ролик в выделенные ячейки
			int columnIndex = 0;
			int rowIndex = 0;
		
			// With a selection, the chosen trailer is added to every selected cell inside one
			// batch; after it the vertical view is rebuilt and a cost update is queued.
			if (planningGrid.Selection.HasSelection)
			{
				mediaGridView.BeginBatchModifications();

				foreach (CellLocation cell in planningGrid.Selection.Cells)
				{
					// Row/ColumnMapping turn planning-grid display positions into mediaGridView
					// coordinates; note that AddTrailer takes row first.
					columnIndex = planningGrid.ColumnMapping[cell.Column];
					rowIndex = planningGrid.RowMapping[cell.Row];

					mediaGridView.AddTrailer(rowIndex, columnIndex, planningGrid.TrailerIndex);
				}

				mediaGridView.EndBatchModifications();
				verticalViewGrid.UpdateGrid(mediaGridView);
				uiEvents.PushEvent(UiEvents.UpdateCost);
			}
			else
			{
				// With no selection, only the active cell gets the trailer.
				columnIndex = planningGrid.ColumnMapping[planningGrid.ActiveCell.Column];
				rowIndex = planningGrid.RowMapping[planningGrid.ActiveCell.Row];

				mediaGridView.AddTrailer(rowIndex, columnIndex, planningGrid.TrailerIndex);
			}

		}

		/// <summary>
		/// Удаление трейлера с медиаплана
		/// </summary>
		private void RemoveSpot()
		{
			if (viewonlyFlag)
			{
				MessageBox.Show(Resources.Str_ViewMode);
				return;
			}

			if (!OnBeforeSpotChanged())
				return;

			// A chosen trailer is required here too, although RemoveTrailers receives only the
			// cell coordinates.
			if (planningGrid.TrailerIndex < 0)
				return;

			if (!mediaGridView.AllowRemove)
				return;

			if (planningGrid.ActiveCell == CellLocation.Empty)
				return;

			//удаляем ролики в выделенных ячейках
			IGridSelection selection = planningGrid.Selection;

			// Each selected cell has its trailers removed within one batch, then a single cost
			// update is queued.
			if (selection != null && selection.HasSelection)
			{
				mediaGridView.BeginBatchModifications();

				foreach (CellLocation cell in selection.Cells)
				{
					int columnIndex = planningGrid.ColumnMapping[cell.Column];
					int rowIndex = planningGrid.RowMapping[cell.Row];

					mediaGridView.RemoveTrailers(rowIndex, columnIndex);
				}

				mediaGridView.EndBatchModifications();
				uiEvents.PushEvent(UiEvents.UpdateCost);
			}
			else
			{
				// если ячейку выбрали, но не кликнули на ролик, то - выходим
				if (planningGrid.ActiveCell.Column < 0 || planningGrid.ActiveCell.Row < 0)
					return;

				int columnIndex = planningGrid.ColumnMapping[planningGrid.ActiveCell.Column];
				int rowIndex = planningGrid.RowMapping[planningGrid.ActiveCell.Row];

				mediaGridView.RemoveTrailers(rowIndex, columnIndex);
				uiEvents.PushEvent(UiEvents.UpdateCost);
			}
		}

		/// <summary>
		/// Воспроизведение трейлера
		/// </summary>
		/// <param name="ph"></param>
		private void PlayPhonogram(Phonogram ph)
		{
			// A null spot is reported through the callback table with code 2 instead of a dialog.
			if (ph == null)
			{
				component.CallbackTable.SendMessage(2, "Spot not exists");
				return;
			}
			Phonogram phonogram;
			// For a non-federal spot, its AvailableLocalSpot is played when present; otherwise the
			// spot itself is used.
			if (ph.IsFederalSpot == false)
			{
				phonogram = ph.AvailableLocalSpot ?? ph;
			}
			else
			{
				phonogram = ph;
			}

			if (phonogram == null)
			{
				component.CallbackTable.SendMessage(2, "Multilocal spot not exists");
				return;
			}

			// First pass: if any external item is marked removed, a warning is shown and nothing
			// plays.
			foreach (IPhonogramItem item in phonogram.InnerPhonograms.Items)
			{
				if (item is ExternalPhonogram)
				{
					ExternalPhonogram localphonogram = (ExternalPhonogram)item;
					if (localphonogram.RemovedFlag)
					{
						MessageBox.Show(Resources.Str_PhonogramDeleted, Resources.Str_Warning);
						return;
					}
				}
			}

			// Second pass plays items in order; at the first missing file it warns and stops, so
			// items before it have already been sent to PlayTrailer.
			foreach (IPhonogramItem item in phonogram.InnerPhonograms.Items)
			{
				if (item is ExternalPhonogram)
				{
					ExternalPhonogram externalphonogram = (ExternalPhonogram)item;

					if (externalphonogram == null)
						continue;

					// A null file name becomes an empty string, for which File.Exists returns
					// false, so it ends in the missing-file warning.
					string fileName = (externalphonogram.FileName != null ?
									   externalphonogram.FileName.Trim() : string.Empty);

					if (!System.IO.File.Exists(fileName))
					{
						MessageBox.Show(Resources.Str_SpotNotExist, Resources.Str_Warning,
										MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					else
						component.CallbackTable.PlayTrailer(Handle.ToInt32(), externalphonogram.Id);

				}

			}

		}

		/// <summary>
		/// Resolves which spot release a per-spot action targets: it runs at once for a single spot
		/// or a multi-cell selection, and otherwise shows a menu to choose from.
		/// </summary>
		private void CheckItem(ShortCutType type)
		{
			if (viewonlyFlag)
			{
				MessageBox.Show(Resources.Str_ViewMode);
				return;
			}

			//удаляем предыдущие элементы, чтобы не было дублирования
			foreach (ToolStripMenuItem item in planningGrid.SpotsContextMenu.Items)
			{
				item.Click -= SpotItem_Click;
			}

			planningGrid.SpotsContextMenu.Items.Clear();

			//выбираем один ролик по активной ячейке
			if (planningGrid.ActiveCell.Column < 0 || planningGrid.ActiveCell.Row < 0)
				return;

			//может быть, что активная ячейка - уже заполненная
			if (planningGrid.ActiveCell == CellLocation.Empty)
				return;

			int columnIndex = planningGrid.ColumnMapping[planningGrid.ActiveCell.Column];
			int rowIndex = planningGrid.RowMapping[planningGrid.ActiveCell.Row];

			// No block at the active cell means there is nothing to act on.
			GridBlock block = mediaGridView.GetBlock(columnIndex, rowIndex);
			if (block == null)
				return;

			//в данной ячейке находится один или несколько трейлеров (из разных рекламодателей и также могут быть бонусные ролики)
			List<PhonogramRelease> phList = new List<PhonogramRelease>(mediaGridView.GetPhonogramReleases(block, false, null, null));

			// Exactly one release: a menu item that is never shown carries the pair and is
			// dispatched straight to SpotItem_Click.
			if (phList.Count == 1)
			{
				//один ролик - сразу выполняем действие над ним
				ToolStripMenuItem item = new ToolStripMenuItem(phList[0].PlanIdentifier);
				item.Tag = new Pair<ShortCutType, PhonogramRelease>(type, phList[0]);

				SpotItem_Click(item, EventArgs.Empty);
				return;
			}

			IGridSelection selection = planningGrid.Selection;

			List<CellLocation> cells = new List<CellLocation>(selection.Cells);

			ToolStripMenuItem menuItem;

			//выделено несколько ячеек - действие над всеми выделенными роликами
			if (cells.Count > 1)
			{
				menuItem = new ToolStripMenuItem(phList.Count > 0 ? phList[0].PlanIdentifier : string.Empty);
				menuItem.Tag = new Pair<ShortCutType, PhonogramRelease>(type, null);

				SpotItem_Click(menuItem, EventArgs.Empty);
				return;
			}

			//несколько роликов - показываем список
			foreach (PhonogramRelease ph in phList)
			{
				menuItem = new ToolStripMenuItem(ph.PlanIdentifier);
				menuItem.Tag = new Pair<ShortCutType, PhonogramRelease>(type, ph);
				menuItem.Click += SpotItem_Click;

				planningGrid.SpotsContextMenu.Items.Add(menuItem);
			}
			planningGrid.ShowSpotContextMenu();
		}

		/// <summary>
		/// Меню по пкм. выбора одного ролика в ячейке медиаплана
		/// </summary>
		/// <param name="sender">Отправитель сообщения</param>
		/// <param name="e">Параметры сообщения</param>
		private void SpotItem_Click(object sender, EventArgs e)
		{
			// A read-only grid ignores all spot actions, including ones triggered from CheckItem.
			if (planningGrid.ReadOnly)
				return;
			
			// The cast throws for a sender that is not a menu item; the null check only covers a
			// null sender.
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			if (item == null)
				return;

			Pair<ShortCutType, PhonogramRelease> args = ((Pair<ShortCutType, PhonogramRelease>)item.Tag);
			IGridSelection selection = planningGrid.Selection;

			// Every action except PlayPhonogram is handled as a batch when more than one cell is
			// selected.
			List<ShortCutType> lstOps = new List<ShortCutType>() { ShortCutType.SetBonus, ShortCutType.UnSetBonus, ShortCutType.ReleaseSpot, ShortCutType.UnReleaseSpot, ShortCutType.UndoReleaseSpot, ShortCutType.SetPlacmentModeCB, ShortCutType.SetPlacmentModeUnbound, ShortCutType.SetPlacmentModeFirstInBlock, ShortCutType.SetPlacmentModeLastInBlock, ShortCutType.SetPlacmentModeThirdInBlock, ShortCutType.SetPlacmentModsSecondInBlock, ShortCutType.RemoveOneSpot };

			if (selection != null)
			{
				if (lstOps.Contains(args.First))
				{
					List<CellLocation> cells = new List<CellLocation>(selection.Cells);
					// For a multi-cell selection the dialog works on GetSelectedSpotsReferences,
					// and the release in the pair is not used.
					if (cells.Count > 1)
					{
						MultiplySpotOperations formMultiplyOperations = new MultiplySpotOperations(new OperationType(args.First), mediaGridView, GetSelectedSpotsReferences());
						formMultiplyOperations.ShowDialog();
						return;
					}
				}
			}
			// Single-spot actions use the active cell's mapped coordinates; a null release, as
			// from a multi-cell selection, stops here.
			int columnIndex = planningGrid.ColumnMapping[planningGrid.ActiveCell.Column];
			int rowIndex = planningGrid.RowMapping[planningGrid.ActiveCell.Row];
			if (args.Second == null)
				return;

			switch (args.First)
			{
				case ShortCutType.PlayPhonogram:
					PlayPhonogram(args.Second.Phonogram);
					break;					
				case ShortCutType.RemoveOneSpot:
					// showVersions index 2 is passed as release 1, while indices 0 and 1 pass
					// through unchanged; e.g. index 2 gives RemoveTrailer a release value of 1.
					int release = (showVersions.SelectedIndex == 2 ? 1 : showVersions.SelectedIndex);
					mediaGridView.RemoveTrailer(rowIndex, columnIndex, args.Second.Phonogram, release, true);
					break;
				case ShortCutType.ReleaseSpot:
					// Release, unrelease and undo differ only in the flag: true, false, or null to
					// clear the released state, keyed by plan number and reference item.
					mediaGridView.SetPhonogramReleased(rowIndex, columnIndex, (int)args.Second.PlanNumber, true, args.Second.ReferenceItemNumber);
					break;
				case ShortCutType.UnReleaseSpot:
					mediaGridView.SetPhonogramReleased(rowIndex, columnIndex, (int)args.Second.PlanNumber, false, args.Second.ReferenceItemNumber);
					break;
				case ShortCutType.UndoReleaseSpot:
					mediaGridView.SetPhonogramReleased(rowIndex, columnIndex, (int)args.Second.PlanNumber, null, args.Second.ReferenceItemNumber);
					break;
				case ShortCutType.SetBonus:
					mediaGridView.SetSpotBonusState(rowIndex, columnIndex, args.Second, true, true);
					break;
				case ShortCutType.UnSetBonus:
					mediaGridView.SetSpotBonusState(rowIndex, columnIndex, args.Second, false, true);
					break;
				case ShortCutType.SetPlacmentModeCB:
					// Each placement shortcut maps to exactly one TrailerPlacementMethod, applied
					// to the chosen release in the active cell.
					mediaGridView.SetSpotPlacement(rowIndex, columnIndex, args.Second, TrailerPlacementMethod.ClockBound, true);
					break;
				case ShortCutType.SetPlacmentModeUnbound:
					mediaGridView.SetSpotPlacement(rowIndex, columnIndex, args.Second, TrailerPlacementMethod.Unbound, true);
					break;
				case ShortCutType.SetPlacmentModeFirstInBlock:
					mediaGridView.SetSpotPlacement(rowIndex, columnIndex, args.Second, TrailerPlacementMethod.FirstInBlock, true);
					break;
				case ShortCutType.SetPlacmentModsSecondInBlock:
					mediaGridView.SetSpotPlacement(rowIndex, columnIndex, args.Second, TrailerPlacementMethod.SecondInBlock, true);
					break;
				case ShortCutType.SetPlacmentModeThirdInBlock:
					mediaGridView.SetSpotPlacement(rowIndex, columnIndex, args.Second, TrailerPlacementMethod.ThirdInBlock, true);
					break;
				case ShortCutType.SetPlacmentModeLastInBlock:
					mediaGridView.SetSpotPlacement(rowIndex, columnIndex, args.Second, TrailerPlacementMethod.LastInBlock, true);
					break;

			}
		}
	}
}
