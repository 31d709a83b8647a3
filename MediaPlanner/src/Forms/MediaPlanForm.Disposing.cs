/*
 * Keeps the media plan form's grid and toolbar toggle buttons in step with the selected daypart,
 * and releases the form's helper objects when it is disposed. UpdateDaypart stores the daypart on
 * mediaGridView, then UpdateBlockTypeCheckBoxes reads it back to set the block-type and
 * empty-row/column buttons, either from the view's filters or from the daypart's own settings.
 * Dispose runs its custom teardown once, guarded by objectsDisposed, then hands over to the
 * designer's components and the base form.
 */
using System;
using System.Windows.Forms;
using storm.controls.planningGrid;
using MediaPlanner.ObjectModel;

namespace MediaPlanner.Forms
{
	/// <summary>
	/// Медиаплан
	/// </summary>
	public partial class MediaPlanForm : Form, IMediaPlanEditor, IEditForm
	{
        #region формируемые события и манипуляторы им

        /// <summary>
        /// Обновление выбранной части суток
        /// </summary>
        /// <param name="daypart">выбранная часть суток</param>
        private void UpdateDaypart(Daypart daypart)
        {
            // The HourGlassCursor instance is disposed when the block exits, including when a step
            // throws.
            using (new HourGlassCursor())
            {
                // A null daypart disables the reset button and shows an empty name.
                resetDaypartButton.Enabled = daypart != null;
                selecetedDaypartTextBox.Text = daypart == null
                                                   ? String.Empty
                                                   : daypart.Name;

                // The daypart must be set on the view first, because UpdateBlockTypeCheckBoxes
                // reads it back from mediaGridView.Daypart rather than taking it as a parameter.
                mediaGridView.Daypart = daypart;
                UpdateBlockTypeCheckBoxes();
                // After the data is refreshed, the active cell is cleared.
                planningGrid.RefreshData();
                planningGrid.ActiveCell = CellLocation.Empty;
            };
        }

        /// <summary>
        /// Обновление состояния переключателей типов последовательностей
        /// </summary>
        private void UpdateBlockTypeCheckBoxes()
        {
            Daypart daypart = mediaGridView.Daypart;
            // The _ignoreBlockTypeCheckBoxes flag is set only while the Checked values below are
            // assigned and cleared again at the end.
            _ignoreBlockTypeCheckBoxes = true;
            // Without a daypart, the buttons mirror the view's own filter set. With one, they show
            // which block types the daypart accepts and its own empty-row and empty-column
            // settings.
            if (daypart == null)
            {
                advertisingBlocksBtn.Checked = mediaGridView.Filters[GridBlockType.Advertisement];
                musicBlocksBtn.Checked = mediaGridView.Filters[GridBlockType.Music];
                newsBlocksBtn.Checked = mediaGridView.Filters[GridBlockType.News];
                showBlocksBtn.Checked = mediaGridView.Filters[GridBlockType.Show];
                untypedBlocksBtn.Checked = mediaGridView.Filters[GridBlockType.Undefined];
                onlyFilledRowsBtn.Checked = mediaGridView.Filters.HideEmptyRows;
                onlyFilledColumnsBtn.Checked = mediaGridView.Filters.HideEmptyColumns;
            }
            else
            {
                advertisingBlocksBtn.Checked = daypart.CheckBlockType(GridBlockType.Advertisement);
                musicBlocksBtn.Checked = daypart.CheckBlockType(GridBlockType.Music);
                newsBlocksBtn.Checked = daypart.CheckBlockType(GridBlockType.News);
                showBlocksBtn.Checked = daypart.CheckBlockType(GridBlockType.Show);
                untypedBlocksBtn.Checked = daypart.CheckBlockType(GridBlockType.Undefined);
                onlyFilledRowsBtn.Checked = daypart.HideEmptyRows;
                onlyFilledColumnsBtn.Checked = daypart.HideEmptyColumns;
            }
            _ignoreBlockTypeCheckBoxes = false;
        }
        #endregion

        #region освобождение ресурсов

        /// <summary>
        /// Освобождение ресурсов формы
        /// </summary>
        /// <param name="disposing">признак освобождения управляемых ресурсов</param>
        protected override void Dispose(bool disposing)
        {
            // Setting objectsDisposed before the teardown means a second Dispose call skips it.
            // This matters because each field below is nulled after release.
            if (!objectsDisposed)
            {
                objectsDisposed = true;
                UnRegisterShortcutEvents(component);

                // The timer is stopped and its Tick handler detached before disposal, so no
                // further ticks reach the form.
                if (updateUITimer != null)
                {
                    updateUITimer.Stop();
                    updateUITimer.Tick -= updateUITimer_Tick;
                    updateUITimer.Dispose();
                    updateUITimer = null;
                }

                if (mediaGridView != null)
                {
                    mediaGridView.Dispose();
                    mediaGridView = null;
                }

                if (decrementTrailes != null)
                {
                    decrementTrailes.Dispose();
                    decrementTrailes = null;
                }

                if (contentChecker != null)
                {
                    contentChecker.Dispose();
                    contentChecker = null;
                }

                // The lock is released through Unlock before the error handler is detached and the
                // editor disposed.
                if (lockEditor != null)
                {
                    lockEditor.Unlock();
                    lockEditor.OnError -= lockEditor_OnError;
                    lockEditor.Dispose();
                    lockEditor = null;
                }

                if (verticalViewGrid != null)
                {
                    verticalViewGrid.OnCursorPositionChangedEvent -= OnVerticalGridCursorPositionChanged;
                    verticalViewGrid.Dispose();
                    verticalViewGrid = null;
                }

                // Detaching these handlers stops the button and component.Settings from calling
                // back into the disposed form.
                tb_managers.ButtonAction.Click -= ManagersButton_Click;
                component.Settings.Changed -= Settings_Changed;

                if (gridSettings != null)
                {
                    gridSettings.Dispose();
                }
            }

            // The designer container is released only on an explicit dispose and sits outside the
            // once-only guard, so the base form disposal always follows.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
