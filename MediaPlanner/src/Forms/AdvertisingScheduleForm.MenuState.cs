/*
 * Backs the schedule editor form's closing, media-plan locking, context-menu state, spot
 * drag-and-drop and schedule extraction. Closing by window button or Escape goes through WndProc,
 * where unsaved changes must be saved or kept before the window may close. UpdateMenuItemsState
 * first disables both grid context menus, then asks CheckBlockEditVariant for a set of
 * BlockEditFunctions flags. It re-enables items from the menuItemsAvailable lists and ticks the
 * current placement of a selected spot. Locks taken through MultiLockEditorObject are read back
 * through IsObjectLocked, which decides between read-only and editable menus and whether a dragged
 * spot may be dropped.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SourceGrid;
using Position = SourceGrid.Position;
using SourceGrid.Cells;
using SourceGrid.Cells.Editors;
using MediaPlanner.ObjectModel;
using MediaPlanner.ObjectModel.GridCells;
using MediaPlanner.Properties;
using MediaPlanner.Utilities;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using storm.controls;
using NetHelpers;
using DragDropData = MediaPlanner.Forms.VerticalViewGrid.DragDropData;

namespace MediaPlanner.Forms
{
    public partial class AdvertisingScheduleForm : Form, IAdvertisingScheduleEditor
    {
        /// <summary>
        /// Win32 message sent when a window is asked to close; WinForms Close() sends it too, so
        /// Escape also reaches the check in WndProc.
        /// </summary>
        private const int WM_CLOSE = 0x0010;

        /// <summary>
        /// Swallows WM_CLOSE when DoSaveChanges returns false, so the window stays open; every
        /// other message, and a close whose save step succeeds, goes to the base handler.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CLOSE)
                if (!DoSaveChanges(CommitedOperations.FirstOperation))
                    return;
            base.WndProc(ref m);
        }

        /// <summary>
        /// Escape closes the form through Close(), which passes through WndProc and its save
        /// prompt; returning true stops the key from reaching child controls.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Adds one lock per media-plan row not already locked, keyed as name and id joined by an
        /// underscore, for example name "Spring" and id 42 give "Spring_42". The DataSource must be
        /// a DataTable or null, and each row's id and name must hold an Int32 and a String, because
        /// the unboxing casts throw otherwise.
        /// </summary>
        private void LockMediaplans()
        {
            DataTable mpData = (DataTable)MediaPlansBindingSource.DataSource;
            if (mpData == null) return;
            int mpId;
            string mpName;
            foreach (DataRow row in mpData.Rows)
            {
                mpId = (Int32)row["id"];
                mpName = (String)row["name"];
                if (IsObjectLocked(mpId)) continue;
                MultiLockEditorObject.AddToLock(string.Format("{0}_{1}",mpName,mpId));
            }
        }

        /// <summary>
        /// Releases, in one call, the locks that LockMediaplans collected in MultiLockEditorObject.
        /// </summary>
        private void UnlockMediaplans()
        {
            MultiLockEditorObject.UnlockAll();
        }

        /// <summary>
        /// Reports a lock failure as an error box that joins the editor's error text with the
        /// read-only notice. The direct cast throws for a sender of another type, so the null check
        /// only covers a null sender.
        /// </summary>
        private void MultiLockEditorObjectError(object sender, EventArgs e)
        {
            LockEditor lockEditor = (LockEditor)sender;
            if (lockEditor == null) return;

            MessageBox.Show(string.Format("{0}\n{1}", lockEditor.ErrorText, Resources.Str_MpOnlyForReading),
                Resources.Str_Alert,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Keys into menuItemsAvailable; each key selects the list of shortcut types and
        /// additional-item values whose menu entries may be enabled in that mode.
        /// </summary>
        private enum MenuItemsAvailableState : int
        {
            None,
            Read,
            Write,
            MultWrite,
            Addition
        }

        /// <summary>
        /// Disables only the top-level items; entries inside drop-downs keep their own Enabled
        /// state.
        /// </summary>
        private void DisableAllMenuItems(ContextMenuStrip contextMenu)
        {
            for(int i = 0;i < contextMenu.Items.Count;i++)
                contextMenu.Items[i].Enabled = false;
        }

        /// <summary>
        /// Only ever enables, never disables, so successive calls add up: after a Read call and
        /// then a Write call, an item is on if its tag is in either list. Items with a null Tag are
        /// skipped and stay as they were. An MpShortcut tag needs its ShortCutType in the list, an
        /// AdditionalMenuItems tag needs its value in the list, and a tag of any other type passes
        /// both tests and is enabled.
        /// </summary>
        private void EnableMenuItems(ContextMenuStrip contextMenu, List<object> items)
        {
            for (int i = 0; i < contextMenu.Items.Count; i++)
            {
                if (contextMenu.Items[i].Tag == null) continue;
                if ((!(contextMenu.Items[i].Tag is MpShortcut) ||
                    items.Contains(((MpShortcut)contextMenu.Items[i].Tag).ShortCutType))
                    &&
                    (!(contextMenu.Items[i].Tag is AdditionalMenuItems) ||
                    items.Contains((AdditionalMenuItems)contextMenu.Items[i].Tag)))
                {
                    contextMenu.Items[i].Enabled = true;
                }
            }
        }

        private void CheckMenuItemsState(ContextMenuStrip contextMenu, object selectedObject)
        {
            // Only a spot reached through a reference item carries a per-schedule
            // PositionAttribute, so other selections leave the placement ticks untouched.
            if (selectedObject is ReferenceSet<Phonogram>.ReferenceItem)
            {
                ReferenceSet<Phonogram>.ReferenceItem objRef = (ReferenceSet<Phonogram>.ReferenceItem)selectedObject;
                // The attribute is looked up by AdvertisingSchedule.Id, so the tick shows the
                // spot's placement in this schedule.
                PositionAttribute positionAttribute = objRef[AdvertisingSchedule.Id];
                UpdateMunuItemPositionState(contextMenu, positionAttribute.Placement);
            }
        }

        /// <summary>
        /// Rebuilds the ticks under the "Position" item: each entry is unchecked, then checked if
        /// its shortcut matches the placement. Unbound checks both MakeAnywhere and MakeFix. Every
        /// drop-down entry must be a ToolStripMenuItem whose Tag is an MpShortcut, or the casts or
        /// the ShortCutType read throw.
        /// </summary>
        private void UpdateMunuItemPositionState(ContextMenuStrip contextMenu, TrailerPlacementMethod method)
        {
            string locationPositionMenuItemKey = "Position";
            ToolStripMenuItem locationPositionMenuItem =
                (ToolStripMenuItem)contextMenu.Items[locationPositionMenuItemKey];
            // The string indexer returns null when no item has this key, so a menu without a
            // Position item is left as it is.
            if (locationPositionMenuItem == null) return;
            foreach (ToolStripMenuItem mi in locationPositionMenuItem.DropDownItems)
            {
                mi.Checked = false;
                MpShortcut shortcut = (MpShortcut)mi.Tag;
                if (shortcut.ShortCutType == ShortCutType.MakeAnywhere && method == TrailerPlacementMethod.Unbound)
                    mi.Checked = true;
                else if (shortcut.ShortCutType == ShortCutType.MakeFirstInBlock && method == TrailerPlacementMethod.FirstInBlock)
                    mi.Checked = true;
                else if (shortcut.ShortCutType == ShortCutType.MakeSecondInBlock && method == TrailerPlacementMethod.SecondInBlock)
                    mi.Checked = true;
                else if (shortcut.ShortCutType == ShortCutType.MakeThirdInBlock && method == TrailerPlacementMethod.ThirdInBlock)
                    mi.Checked = true;
                else if (shortcut.ShortCutType == ShortCutType.MakeLastInBlock && method == TrailerPlacementMethod.LastInBlock)
                    mi.Checked = true;
                else if (shortcut.ShortCutType == ShortCutType.MakeFix && method == TrailerPlacementMethod.Unbound)
                    mi.Checked = true;
            }
        }

        /// <summary>
        /// Order matters: menus are cleared first, then each flag block switches things on, and
        /// later blocks overwrite the toolbar and add/remove button settings of earlier ones. For
        /// View|Edit, the View block sets the remove button off and the Edit block turns it back
        /// on. For View|Addition|Edit from a grid block, the Addition block turns
        /// addSpotToVerticalGrid on and the Edit block turns it off again.
        /// </summary>
        private void UpdateMenuItemsState(object cellTag, bool isDayClosed)
        {
            DisableAllMenuItems(VerticalGridContextMenu);
            DisableAllMenuItems(HorizontalGridContextMenu);
            BlockEditFunctions binaryFlags = CheckBlockEditVariant(cellTag);
            if (isDayClosed)
            {
                // On a closed day the Addition, Edit and MultEdit bits are cleared; XOR runs only
                // after the test shows the bit is set, so it clears and never sets it. For example
                // View|Edit becomes View, leaving only the read menus.
                binaryFlags = (binaryFlags & BlockEditFunctions.AdditionEnabled) ==
                              BlockEditFunctions.AdditionEnabled
                                  ? binaryFlags ^ BlockEditFunctions.AdditionEnabled
                                  : binaryFlags;
                binaryFlags = (binaryFlags & BlockEditFunctions.EditEnabled) ==
                              BlockEditFunctions.EditEnabled
                                  ? binaryFlags ^ BlockEditFunctions.EditEnabled
                                  : binaryFlags;
                binaryFlags = (binaryFlags & BlockEditFunctions.MultEditEnabled) ==
                              BlockEditFunctions.MultEditEnabled
                                  ? binaryFlags ^ BlockEditFunctions.MultEditEnabled
                                  : binaryFlags;
            }
            if ((binaryFlags & BlockEditFunctions.AllDisabled) ==
                BlockEditFunctions.AllDisabled)
                this.EnableVerticalGridToolStripButtons(false);
            if ((binaryFlags & BlockEditFunctions.AdditionEnabled) ==
                BlockEditFunctions.AdditionEnabled)
            {
                //вертикалка и хоризонталка
                EnableVerticalGridToolStripButtons(false);
                // Adding is the one state that enables the vertical grid's add button while
                // disabling its other toolbar buttons.
                EnableMenuItems(VerticalGridContextMenu, menuItemsAvailable[MenuItemsAvailableState.Addition]);
                EnableMenuItems(HorizontalGridContextMenu, menuItemsAvailable[MenuItemsAvailableState.Addition]);
                this.addSpotToVerticalGrid.Enabled = true;
            }
            if ((binaryFlags & BlockEditFunctions.ViewEnabled) ==
                BlockEditFunctions.ViewEnabled)
            {
                //вертикалка и хоризонталка
                EnableMenuItems(VerticalGridContextMenu,
                                menuItemsAvailable[MenuItemsAvailableState.Read]);
                EnableMenuItems(HorizontalGridContextMenu,
                                menuItemsAvailable[MenuItemsAvailableState.Read]);
                EnableVerticalGridToolStripButtons(true);
                addSpotToVerticalGrid.Enabled = false;
                removeSpotFromVerticalGrid.Enabled = false;
            }
            if ((binaryFlags & BlockEditFunctions.EditEnabled) ==
                BlockEditFunctions.EditEnabled)
            {
                EnableMenuItems(VerticalGridContextMenu,
                                menuItemsAvailable[MenuItemsAvailableState.Write]);
                EnableMenuItems(HorizontalGridContextMenu,
                                menuItemsAvailable[MenuItemsAvailableState.Write]);
                // Edit rights also enable the addition entries, but only on the horizontal grid's
                // menu.
                EnableMenuItems(HorizontalGridContextMenu,
                                menuItemsAvailable[MenuItemsAvailableState.Addition]);
                EnableVerticalGridToolStripButtons(true);
                addSpotToVerticalGrid.Enabled = false;
                removeSpotFromVerticalGrid.Enabled = true;
            }
            if ((binaryFlags & BlockEditFunctions.MultEditEnabled) ==
                BlockEditFunctions.MultEditEnabled)
            {
                EnableMenuItems(VerticalGridContextMenu,
                                menuItemsAvailable[MenuItemsAvailableState.MultWrite]);
                EnableMenuItems(HorizontalGridContextMenu,
                                menuItemsAvailable[MenuItemsAvailableState.MultWrite]);
                EnableVerticalGridToolStripButtons(true);
                addSpotToVerticalGrid.Enabled = false;
                removeSpotFromVerticalGrid.Enabled = false;
            }

            // Ticks are applied after enabling, so the placement sub-menu shows the spot's current
            // state whatever flags were chosen.
            CheckMenuItemsState(VerticalGridContextMenu, cellTag);
            CheckMenuItemsState(HorizontalGridContextMenu, cellTag);
        }

        /// <summary>
        /// returns what is allowed and what is not with the object
        /// </summary>
        /// <param name="selectedObject"></param>
        /// <returns></returns>
        private BlockEditFunctions CheckBlockEditVariant(object selectedObject)
        {
            // Picks the flags from two facts: whether anything is selected and whether a media
            // plan is selected, then from the type of the selection and the lock and MultiLocal
            // state of the plans involved. Every path that matches no rule ends in AllDisabled.
            MediaPlan mediaPlan = GetSelectedMediaPlan();
            if (selectedObject == null && mediaPlan == null)
            //ничеего не выделено, да и медмаплана нет
            {
                return BlockEditFunctions.AllDisabled;
            }

            //ничего не выделено, но медиаплан есть
            if (selectedObject == null && mediaPlan != null)
            {
                // With nothing selected, a locked plan allows nothing and an unlocked plan allows
                // only adding.
                if (IsObjectLocked(mediaPlan.Id))
                {
                    return BlockEditFunctions.AllDisabled;
                }
                return BlockEditFunctions.AdditionEnabled;
            }

            //выделено что-то, но медиаплана нет
            if (selectedObject!=null && mediaPlan==null)
            {
                // Without a selected plan, an empty cell allows nothing. Any other CellState, and
                // any selection other than a spot, falls through to AllDisabled at the end.
                if (selectedObject is CellState)
                {
                    CellState state = (CellState)selectedObject;
                    if (state == CellState.Empty)
                    //выделен пустой блок, а медиаплана и вовсе нет:-)
                    {
                        return BlockEditFunctions.AllDisabled;
                    }
                }
                else if (selectedObject is ReferenceSet<Phonogram>.ReferenceItem 
                    || selectedObject is Phonogram)
                //выделен ролик
                {
                    // A reference item wraps the phonogram, so both selection shapes are reduced
                    // to one Phonogram before the rules run.
                    Phonogram selObj = null;
                    if (selectedObject is ReferenceSet<Phonogram>.ReferenceItem)
                    {
                        ReferenceSet<Phonogram>.ReferenceItem selObjItem =
                            (ReferenceSet<Phonogram>.ReferenceItem)selectedObject;
                        selObj = selObjItem.Value;
                    }
                    else
                    {
                        selObj = (Phonogram)selectedObject;
                    }
                    // Here the spot's own plan decides: unlocked MultiLocal gives view plus
                    // proportion editing, unlocked otherwise gives view plus edit, and locked
                    // gives view only.
                    if (selObj.MediaPlan.PlanType == MediaPlanType.MultiLocal &&
                        !IsObjectLocked(selObj.MediaPlan.Id))//открыть и выделить
                    {
                        return (BlockEditFunctions.ViewEnabled | 					//читать
                                BlockEditFunctions.MultEditEnabled); 				//и жать мульти пропорции
                    }
                    if (!IsObjectLocked(selObj.MediaPlan.Id))
                    {
                        return (BlockEditFunctions.ViewEnabled | 					//читать
                                BlockEditFunctions.EditEnabled); 					//и редактировать
                    }
                    else
                    {
                        return BlockEditFunctions.ViewEnabled;						//читать
                    }
                }
            }
            //и выделен объект, и медиаплан есть
            else if (selectedObject != null && mediaPlan != null)
            {
                // With a plan selected, an empty cell allows nothing when the plan is MultiLocal
                // or locked. Every other CellState, including non-empty ones in a locked plan,
                // allows adding.
                if (selectedObject is CellState)										//выдлен unit или пусто
                {
                    CellState state = (CellState)selectedObject;
                    if (state == CellState.Empty && 
                        mediaPlan.PlanType == MediaPlanType.MultiLocal)					//пусто
                    {
                        return BlockEditFunctions.AllDisabled;
                    }
                    else if (state == CellState.Empty && IsObjectLocked(mediaPlan.Id))
                    {
                        return BlockEditFunctions.AllDisabled;
                    }
                    return BlockEditFunctions.AdditionEnabled;
                }
                else if (selectedObject is ReferenceSet<Phonogram>.ReferenceItem || selectedObject is Phonogram)	//выделен ролик
                {
                    Phonogram selObj = null;
                    if (selectedObject is ReferenceSet<Phonogram>.ReferenceItem)
                    {
                        ReferenceSet<Phonogram>.ReferenceItem selObjItem =
                            (ReferenceSet<Phonogram>.ReferenceItem)selectedObject;
                        selObj = selObjItem.Value;
                    }
                    else
                    {
                        selObj = (Phonogram)selectedObject;
                    }
                    // Taken together, these two checks return view-only whenever the spot's own
                    // plan is locked, whether or not it is the selected plan.
                    if (mediaPlan.Id == selObj.MediaPlan.Id && 
                        IsObjectLocked(mediaPlan.Id))
                    {
                        return BlockEditFunctions.ViewEnabled;							//читать
                    }
                    if (mediaPlan.Id != selObj.MediaPlan.Id && 
                        IsObjectLocked(selObj.MediaPlan.Id))
                    {
                        return BlockEditFunctions.ViewEnabled;							//читать
                    }
                    // With the spot's plan unlocked, a MultiLocal plan gives view plus proportion
                    // editing, and any other plan gives view plus edit.
                    if (selObj.MediaPlan.PlanType == MediaPlanType.MultiLocal)			//и медиаплан мультилокальный
                    {
                        return (BlockEditFunctions.ViewEnabled | 						//читать
                                BlockEditFunctions.MultEditEnabled); 					//и жать мульти пропорции
                    }
                    return (BlockEditFunctions.ViewEnabled | 							//читать
                            BlockEditFunctions.EditEnabled); 							//и редактировать
                }
                else if (selectedObject is GridBlock)									//выделен блоок объявлений
                {
                    // Returns on the first phonogram that matches a rule; phonograms from other,
                    // unlocked plans match none, and the loop moves on. For example, a block
                    // holding a spot of unlocked plan 7 and then a spot of selected non-MultiLocal
                    // plan 5 yields View|Addition|Edit. If every spot belongs to other unlocked
                    // plans, the loop ends and a non-empty block gets AllDisabled.
                    GridBlock selObj = (GridBlock)selectedObject;
                    foreach (Phonogram phonogram in selObj.Phonograms.Items)
                    {
                        if (mediaPlan.Id == phonogram.MediaPlan.Id && IsObjectLocked(mediaPlan.Id))
                        {
                            return BlockEditFunctions.ViewEnabled;						//читать
                        }
                        if (mediaPlan.Id != phonogram.MediaPlan.Id && IsObjectLocked(phonogram.MediaPlan.Id))
                        {
                            return BlockEditFunctions.ViewEnabled;						//читать
                        }
                        if (phonogram.MediaPlan.Id == mediaPlan.Id &&
                            mediaPlan.PlanType != MediaPlanType.MultiLocal)
                        {
                            return (BlockEditFunctions.ViewEnabled | 					//читать
                                    BlockEditFunctions.AdditionEnabled |  					//добавлять
                                    BlockEditFunctions.EditEnabled);						//и редактировать
                        }
                        if (phonogram.MediaPlan.Id == mediaPlan.Id &&
                            mediaPlan.PlanType == MediaPlanType.MultiLocal)
                        {
                            return (BlockEditFunctions.ViewEnabled | 					//читать
                                    BlockEditFunctions.MultEditEnabled); 				//и жать мульти пропорции
                        }
                    }
                    // An empty block allows only adding, and only when the selected plan is not
                    // MultiLocal.
                    if (selObj.Phonograms.Count == 0 && mediaPlan.PlanType != MediaPlanType.MultiLocal)
                    {
                        return BlockEditFunctions.AdditionEnabled;
                    }
                }
            }
            return BlockEditFunctions.AllDisabled;
        }

        #region Перемещения ролика за пределы грида

        /// <summary>
        /// While the left button is held over a selected row, starts a move drag of the first
        /// selected row's phonogram. Position.Empty marks that it does not come from a grid cell.
        /// Both grids are made drop targets first because DoDragDrop runs the whole drag before
        /// returning.
        /// </summary>
        private void OnSpotsGridMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (SpotsGrid.SelectedRows.Count > 0)
                {
                    Phonogram phonogram = (Phonogram)SpotsGrid.SelectedRows[0].DataBoundItem;
                    if (phonogram == null) return;
                    VerticalGrid.AllowDrop = true;
                    HorizontalGrid.AllowDrop = true;
                    SpotsGrid.DoDragDrop(new DragDropData(phonogram, Position.Empty), DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// DragOver follows at once and keeps firing while the pointer is over the list, so the
        /// effect it sets is the one shown there.
        /// </summary>
        private void OnSpotsGridDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        /// <summary>
        /// Refuses drops on the spots list itself.
        /// </summary>
        private void OnSpotsGridDragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Accepts a drag only for a plain phonogram from an unlocked, non-MultiLocal plan, over a
        /// data cell of the horizontal grid. A reference-item payload is refused, so only spots
        /// from the list can be dropped here. The hovered cell is selected as feedback.
        /// </summary>
        private void OnHorizontalGridDragOver(object sender, DragEventArgs e)
        {
            DragDropData data = (DragDropData)e.Data.GetData(typeof(DragDropData));
            if (data == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (data.Data == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (data.Data is ReferenceSet<Phonogram>.ReferenceItem)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            Phonogram phonogram = (Phonogram)data.Data;
            if (phonogram == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (phonogram.MediaPlan.PlanType == MediaPlanType.MultiLocal)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            if (IsObjectLocked(phonogram.MediaPlan.Id))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Screen coordinates from the event are turned into client coordinates before the cell
            // lookup; a point outside every cell gives Position.Empty.
            Position position = HorizontalGrid.PositionAtPoint(HorizontalGrid.PointToClient(new Point(e.X, e.Y)));
            if (position == Position.Empty)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Columns below StaticHorizGridCols and rows below StaticHorizGridRows are the fixed
            // area; for instance with 2 static columns, columns 0 and 1 are refused.
            if (StaticHorizGridCols > position.Column || StaticHorizGridRows > position.Row)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // Selection is cleared in both grids so that only the hovered cell stays selected.
            VerticalGrid.Selection.ResetSelection(false);
            HorizontalGrid.Selection.ResetSelection(false);
            HorizontalGrid.Selection.SelectCell(position, true);

            e.Effect = DragDropEffects.Move;
        }

        /// <summary>
        /// Repeats none of the plan checks: WinForms raises DragDrop only when the last DragOver
        /// left an effect other than None. The drop cell gets focus before AddSpot is called with
        /// the horizontal grid.
        /// </summary>
        private void OnHorizontalGridDragDrop(object sender, DragEventArgs e)
        {
            Position position = HorizontalGrid.PositionAtPoint(HorizontalGrid.PointToClient(new Point(e.X, e.Y)));
            if (position == Position.Empty) return;
            DragDropData data = (DragDropData)e.Data.GetData(typeof(DragDropData));
            if (data == null) return;
            Phonogram phonogram = (Phonogram)data.Data;
            if (phonogram == null) return;

            HorizontalGrid.Selection.Focus(position, true);
            AddSpot(HorizontalGrid, phonogram);
            // Overwrites the drag payload with an empty DragDropData after the spot has been
            // added.
            e.Data.SetData(new DragDropData(null, Position.Empty));
        }

        #endregion Перемещения ролика за пределы грида

        /// <summary>
        /// Copies the current schedule out of the selected plan into a plan with a name the user
        /// confirms, defaulting to the current name. Cancelling the dialog or failing DoSaveChanges
        /// stops before any extraction. A failed extraction shows an error but still goes on to
        /// log, clear the plan cache, rebuild the form and raise OnExtractScheduleFinish.
        /// </summary>
        private void mediaPlanExtractScheduleBtn_Click(object sender, EventArgs e)
        {
            MediaPlan mediaPlanSelected = GetSelectedMediaPlan();
            if (mediaPlanSelected == null) return;

            string sExtractMediaPlanName = mediaPlanSelected.Name;

            EditStringItemForm editStringForm = new EditStringItemForm(sExtractMediaPlanName);
            editStringForm.OnCheckString += EditStringForm_OnCheckString;
            editStringForm.Text = Resources.Str_EditMediaplanName;
            if (System.Windows.Forms.DialogResult.OK != editStringForm.ShowDialog()) return;
            sExtractMediaPlanName = editStringForm.StringName;

            if (!DoSaveChanges(CommitedOperations.FourthOperation)) return;
            // Only the current schedule's id is passed, as a string, and the same string is
            // written to the log.
            String sExtractedSchedules = GetCurrentSchedule().Id.ToString();
            if (!CurrentComponent.DataAccessor.GoForExtractSchedule(mediaPlanSelected.Id, sExtractMediaPlanName, sExtractedSchedules, false))
            {
                MessageBox.Show(Resources.Str_CannotSchedulesExtract, Resources.Str_Alert, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            StringBuilder writeString = new StringBuilder();
            // Builds one log line such as "@ Extracted schedules from mediaplan @
            // Mediaplan=5(Spring), Contractor=3(Acme), Network=2(North), Schedules=12".
            writeString.AppendFormat(@"@ Extracted schedules from mediaplan @ Mediaplan={0}({1}), ",
                                     mediaPlanSelected.Id, mediaPlanSelected.Name);
            writeString.AppendFormat(@"Contractor={0}({1}), ", mediaPlanSelected.Covenantee.Id, mediaPlanSelected.Covenantee.Name);
            writeString.AppendFormat(@"Network={0}({1}), ", mediaPlanSelected.Network.Id, mediaPlanSelected.Network.Name);
            writeString.AppendFormat(@"Schedules={0}", sExtractedSchedules);

            CurrentComponent.WriteLog(writeString.ToString(), Actions.ExtractScheduleFromMediaPlan);
            // The cached plan is dropped before RebuildFormAndUpdateData so the rebuild reads the
            // plan as it is after extraction.
            CurrentComponent.DataAccessor.ClearMediaPlanCache(mediaPlanSelected.Id);
            RebuildFormAndUpdateData(currentDate);
            if (this.OnExtractScheduleFinish != null) this.OnExtractScheduleFinish.Invoke();
        }

        /// <summary>
        /// Validator for the rename dialog; returning false makes the name count as rejected.
        /// </summary>
        private bool EditStringForm_OnCheckString(object parent, string sString)
        {
            // The duplicate-name check runs only when DisableEqualsMediaPlanNameCheck is false;
            // when it is true, every name is accepted.
            if (CurrentComponent.Settings.DisableEqualsMediaPlanNameCheck)
                return true;
            // With the check on, no selected plan rejects the name; so does the plan's own current
            // name, or a name that MediaplanNameExists reports for the plan's id, in which case an
            // error box is shown.
            MediaPlan mediaPlanSelected = GetSelectedMediaPlan();
            if (mediaPlanSelected == null) return false;
            if (sString == mediaPlanSelected.Name || CurrentComponent.DataAccessor.MediaplanNameExists(mediaPlanSelected.Id, sString))
            {
                System.Windows.Forms.MessageBox.Show(Resources.Str_EqualsMediaPlanName, Resources.Str_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            return true;			
        }

        private void OnSpotsGridCellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        private void OnSpotsGridCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            ShowSpotProps();
        }

        private void OnUpdateUiTimeTick(object sender, EventArgs e)
        {
            uiEvents.Update();
        }

        protected override void Dispose(bool disposing)
        {
            if (gridSettings != null) gridSettings.Dispose();
            if (verticalGridChecker != null) verticalGridChecker.Dispose();
            // gridSettings and verticalGridChecker are disposed even when disposing is false,
            // while the designer's components are disposed only on an explicit Dispose; the base
            // call comes last.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
