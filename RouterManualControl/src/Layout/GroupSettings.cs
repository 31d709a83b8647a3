/*
 * Lets the user edit one group's name, its indicator list, its button list and the shared
 * appearance settings of each, working on copies until Save is pressed. The constructor relinks
 * the group's indicators and buttons to live matrix pins, presets and macros found by Id. It then
 * clones them and the two settings objects into the form's fields and binds IndicatorView and
 * ButtonsView wrappers to the two grids. Add, edit, remove and drag-and-drop reordering change
 * only the working lists, and each change ends by rebuilding the grid's data source. ActionExists
 * checks a button's action against the matrix and drives both the red row highlighting and an
 * error message before editing. SaveButton_Click writes the working copies back into the group and
 * closes the dialog with OK.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MatrixTypes;
using D3API.Common;
using D3API.Common.Forms;
using System.Drawing;

namespace RouterManualControl.Layout
{
    /// <summary>
    /// Класс представления формы настроек группы
    /// </summary>
    public partial class GroupSettings : Form
    {
        /// <summary>
        /// Класс отображения индикаторов в таблице индикаторов
        /// </summary>
        class IndicatorView
        {
            /// <summary>
            /// Данные о виде индикаторов
            /// </summary>
            private IIndicatorData indicatorData;

            /// <summary>
            /// Конструктор класса
            /// </summary>
            /// <param name="ind">Настройки вида индикаторов</param>
            public IndicatorView(IIndicatorData ind)
            {
                // Keeps the reference itself, so a grid row and the working list share one
                // indicator object, and edits made through the row show once the list is rebuilt.
                indicatorData = ind;
            }
            /// <summary>
            /// Имя
            /// </summary>
            public string Name
            {
                // Shown in the first indicator column, which binds to the property name Name.
                get { return indicatorData.UserName; }
            }
            /// <summary>
            /// Имя пина
            /// </summary>
            public string PinName
            {
                // Reads through the indicator's current Pin, so after OnIndicatorsSync it shows
                // the user name of the matrix pin that was found by Id.
                get { return indicatorData.Pin.UserName; }
            }
            /// <summary>
            /// Данные об индикаторе
            /// </summary>
            public IIndicatorData Indicator
            {
                // Returns the same object held in the indicators list; the edit, remove and drag
                // handlers use it to reach that list entry.
                get { return indicatorData; }
                set { indicatorData = value; }
            }
        }

        /// <summary>
        /// Класс отображения кнопки в таблице кнопок
        /// </summary>
        class ButtonsView
        {
            /// <summary>
            /// Данные о кнопке
            /// </summary>
            private IButtonData buttonData;

            /// <summary>
            /// Конструктор класса
            /// </summary>
            /// <param name="btn">Данные о кнопке</param>
            public ButtonsView(IButtonData btn)
            {
                // Keeps the reference, so the row and the buttons list share one button object.
                buttonData = btn;
            }
            /// <summary>
            /// Имя кнопки
            /// </summary>
            public string Name
            {
                get
                {
                    // Shown in the first button column, which binds to the property name Name.
                    return buttonData.UserName;
                }
            }
            /// <summary>
            /// Тип переключения
            /// </summary>
            public string CommutationType
            {
                get
                {
                    // A button without an action shows empty text in this column instead of
                    // failing on the null Action.
                    if (buttonData.Action == null) return "";
                    return buttonData.Action.ActionName;
                }
            }
            /// <summary>
            /// Имя переключения 
            /// </summary>
            public string CommutationName
            {
                get
                {
                    // Same guard as CommutationType: no action gives an empty cell.
                    if (buttonData.Action == null) return "";

                    return buttonData.Action.UserName;
                }
            }
            /// <summary>
            /// Данные о кнопке
            /// </summary>
            public IButtonData Button
            {
                // Bound to the last grid column and used by the handlers to reach the matching
                // entry in the buttons list.
                get { return buttonData; }
                set { buttonData = value; }
            }
        }

        /// <summary>
        /// Список индикаторов
        /// </summary>
        private List<IIndicatorData> indicators = new List<IIndicatorData>();
        /// <summary>
        /// Список кнопок
        /// </summary>
        private List<IButtonData> buttons = new List<IButtonData>();

        /// <summary>
        /// Данные о группе
        /// </summary>
        private IGroup group;
        /// <summary>
        /// Контроллер матрицы
        /// </summary>
        private IMatrixControl matrixCtrl;
        /// <summary>
        /// Настройки группы индикаторов
        /// </summary>
        private IIndicatorGroupSettings indicatorGroupSettings;
        /// <summary>
        /// Настройки группы кнопок
        /// </summary>
        private IButtonGroupSettings buttonGroupSettings;
        /// <summary>
        /// Последняя позиция после наведения по таблице индикаторов
        /// </summary>
        private int lastIndicatorGridMousePosY;
        /// <summary>
        /// Последняя позиция после наведения по таблице кнопок 
        /// </summary>
        private int lastButtonsGridMousePosY;
        /// <summary>
        /// Takes the matrix controller used for every lookup and the group to edit; the group's
        /// lists and settings are replaced only on Save, though its items are relinked in place
        /// first.
        /// </summary>
        public GroupSettings(IMatrixControl matrix, IGroup grp)
        {
            // The controls must exist before the grids are bound and the toolbar buttons are
            // disabled below.
            InitializeComponent();

            matrixCtrl = matrix;
            group = grp;
            // Both settings objects are cloned so that changes made through the appearance editors
            // stay local until Save assigns them to the group.
            indicatorGroupSettings = (IIndicatorGroupSettings)group.IndicatorSettings.Clone();
            buttonGroupSettings = (IButtonGroupSettings)group.ButtonSettings.Clone();

            // Relinking runs on the group's own items before they are cloned, so the working
            // copies start from the relinked state.
            OnIndicatorsSync(group.Indicators);
            OnButtonsSync(group.Buttons);

            // The working lists hold clones; Add, Edit, Remove and drops only ever change these
            // lists.
            foreach (IIndicatorData ind in group.Indicators)
            {
                indicators.Add((IIndicatorData)ind.Clone());
            }
            foreach (IButtonData btn in group.Buttons)
            {
                buttons.Add((IButtonData)btn.Clone());
            }

            // The original name is shown; it is trimmed and written back only on Save.
            GroupNameTextBox.Text = grp.UserName;

            // Builds the first data sources for both grids from the cloned lists.
            UpdateIndicatorsList(indicators);
            UpdateButtonsList(buttons);

            // Nothing is selected yet, so Edit and Remove start disabled; the two
            // selection-changed handlers enable them later.
            EditIndicatorButton.Enabled = false;
            RemoveIndicatorButton.Enabled = false;
            EditBtnOnGroupButton.Enabled = false;
            RemoveBtnFromGroupButton.Enabled = false;

            // The preview starts with the cloned button settings.
            UpdateButtonPreview();
        }
        /// <summary>
        /// Обработчик нажатия кнопки добавления индикатора
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void AddIndicatorButton_Click(object sender, EventArgs e)
        {
            // A fresh GUID string gives the new indicator its own Id; the drop handler matches
            // items by Id.
            IIndicatorData indData = new IndicatorData();
            indData.Id = Guid.NewGuid().ToString();
            IndicatorSettings ellifrm = new IndicatorSettings(matrixCtrl, indData);
            // On Cancel the new object is discarded and the list is left untouched.
            if (DialogResult.Cancel == ellifrm.ShowDialog(this))
            {
                return;
            }
            // Accepted indicators go to the end of the working list.
            indicators.Add(indData);
            UpdateIndicatorsList(indicators);
        }
        /// <summary>
        /// Обработчик нажатия кнопки редактирования индикатора
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void EditIndicatorButton_Click(object sender, EventArgs e)
        {
            // Edit needs a selection; only the first selected row is used.
            if (IndicatorsDataGridView.SelectedRows.Count == 0) return;

            IndicatorView indView = (IndicatorView)IndicatorsDataGridView.SelectedRows[0].DataBoundItem;
            if (indView == null) return;

            // The dialog gets the list's own object, so accepted changes are already in the
            // working list and only the grid needs rebuilding.
            IndicatorSettings indSettForm = new IndicatorSettings(matrixCtrl, indView.Indicator);
            if (DialogResult.Cancel == indSettForm.ShowDialog(this))
            {
                return;
            }
            UpdateIndicatorsList(indicators);
        }
        /// <summary>
        ///  Обработчик нажатия кнопки удаления индикатора
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void RemoveIndicatorButton_Click(object sender, EventArgs e)
        {
            // Remove needs at least one selected row.
            if (IndicatorsDataGridView.SelectedRows.Count == 0) return;
             
            // Every selected row is removed by looking up its bound object in the working list;
            // rows that carry no IndicatorView are skipped.
            foreach (DataGridViewRow row in IndicatorsDataGridView.SelectedRows)
            {
                IndicatorView grItem = row.DataBoundItem as IndicatorView;
                if (grItem != null)
                {
                    indicators.Remove(grItem.Indicator);
                }
            }
            // The grid is rebound once, after all removals.
            UpdateIndicatorsList(indicators);
        }
        /// <summary>
        /// Обработчик события изменения выбранных строк в таблице индикаторов
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnIndicatorsSelectionChanged(object sender, EventArgs e)
        {
            int selCount = IndicatorsDataGridView.SelectedRows.Count;
            bool selectedRows = selCount != 0;

            // Edit needs exactly one row and Remove needs at least one; for example, two selected
            // rows leave Edit off and Remove on.
            EditIndicatorButton.Enabled = selCount == 1 ? true : false;
            RemoveIndicatorButton.Enabled = selectedRows;

            // The context menu items mirror the toolbar buttons, so both routes follow the same
            // selection rule.
            EditIndicatorToolStripMenuItem.Enabled = 
                EditIndicatorButton.Enabled;
            RemoveIndicatorToolStripMenuItem.Enabled = 
                RemoveIndicatorButton.Enabled;
        }
        /// <summary>
        /// Обновление списка индикаторов
        /// </summary>
        /// <param name="inds">Список индикаторов</param>
        private void UpdateIndicatorsList(List<IIndicatorData> inds)
        {
            // The first selected index is read before rebinding so that it can be restored
            // afterwards.
            int selectedItem = DataGridViewHelper.GetFirstSelectedItem(IndicatorsDataGridView);
            // A new list of wrappers is built on each call; the grid never binds to the working
            // list directly.
            List<IndicatorView> toView = new List<IndicatorView>();
            foreach (IIndicatorData ind in inds)
            {
                toView.Add(new IndicatorView(ind));
            }
            IndicatorsDataGridView.DataSource = toView;
            IndicatorsDataGridView.Invalidate();
            // Only a positive index is passed back to SelectRow.
            if (selectedItem > 0)
            {
                DataGridViewHelper.SelectRow(IndicatorsDataGridView, selectedItem);
            }
        }
        /// <summary>
        /// Согласование индикаторов группы
        /// </summary>
        /// <param name="inds">Список индикаторов</param>
        private void OnIndicatorsSync(List<IIndicatorData> inds)
        {
            // Pins come from the current matrix configuration, and each indicator's pin is matched
            // against them by Id.
            List<MatrixPin> pins = matrixCtrl.GetMatrixConfig();

            MatrixPin pin;
            foreach (IIndicatorData ind in inds)
            {
                pin = pins.Find((MatrixPin item) => { 
                return item.Id == ind.Pin.Id; });
                // When a pin with that Id exists, the indicator is pointed at that live object;
                // otherwise it keeps its old pin.
                if (pin != null)
                {
                    ind.Pin = pin;
                }
            }
        }
        /// <summary>
        /// Обработчик нажатия кнопки редактирования внешнего вида индикаторов
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void IndicatorsLayoutView_Click(object sender, EventArgs e)
        {
            // The editor receives the working indicator settings object itself, under one display
            // name and marked as present.
            List<ISettingsObject> settObjs = new List<ISettingsObject>();
            settObjs.Add(new SettingsObject(
                Properties.Resources.ButtonSetting_Indicator_DisplayName,
                indicatorGroupSettings, SettingsObjectStates.Present));

            MultiplyPropertyEditor form = new MultiplyPropertyEditor();
            form.Text = Properties.Resources.IndicatorsAppearanceEdit;
            form.Tune(settObjs);

            // On Cancel the font step below is skipped.
            if (DialogResult.Cancel == form.ShowDialog())
            {
                return;
            }           
            // After OK, the font returned by FontChecker for the edited font and MaxPixelSize
            // replaces the edited one.
            indicatorGroupSettings.TextFont = FontChecker.GetFontWithCheckForSize(
                indicatorGroupSettings.TextFont, FontChecker.MaxPixelSize);
        }
        /// <summary>
        /// Обработчик двойного клика по ячейке из таблицы индикаторов
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnIndicatorsDoubleClick(object sender, EventArgs e)
        {
            // Double-click reuses the edit handler, including its selection check.
            EditIndicatorButton_Click(sender, e);
        }
        /// <summary>
        /// Обработчик нажатия кнопки мыши в таблице индикаторов
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnIndicatorsMouseDown(object sender, MouseEventArgs e)
        {
            // A right-click selects the row under the pointer, so the context menu commands act on
            // that row; clicks outside the rows give a negative index and leave the selection
            // alone.
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hitTestInfo = IndicatorsDataGridView.HitTest(e.X, e.Y);
                if (hitTestInfo.RowIndex >= 0 && IndicatorsDataGridView.Rows.Count > hitTestInfo.RowIndex)
                {
                    DataGridViewHelper.SelectRow(IndicatorsDataGridView, hitTestInfo.RowIndex);
                }
            }
        }
        /// <summary>
        /// Обработчик перетаскивания индикатора в таблице индикаторов
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnIndicatorDragDrop(object sender, DragEventArgs e)
        {
            // The payload is read by the concrete IndicatorData type; any other dragged data
            // yields null and the drop is ignored.
            IIndicatorData indicatorItem = e.Data.GetData(
                typeof(IndicatorData)) as IIndicatorData;

            if (indicatorItem == null)
            {
                return;
            }

            // Drop coordinates arrive in screen space and must be converted to grid client
            // coordinates before HitTest.
            Point screenPoint = new Point(e.X, e.Y);
            Point clientPoint = IndicatorsDataGridView.PointToClient(screenPoint);
            DataGridView.HitTestInfo hitTest = IndicatorsDataGridView.HitTest(clientPoint.X, clientPoint.Y);
            // Drops that land off the rows, such as on the header or the empty area, do nothing.
            if (hitTest.RowIndex < 0)
            {
                return;
            }

            int index = hitTest.RowIndex;

            // The dragged clone takes the original's place: every item with the same Id is
            // removed, and the clone is then inserted at the target row.
            indicators.RemoveAll((IIndicatorData item) => 
            {
                return item.Id == indicatorItem.Id;
            });
            // After the removal the list may be shorter than the target row, so the index is
            // clamped to the end. Example: with [A,B,C], dragging A onto row 2 leaves [B,C]; 2 is
            // not less than Count 2, so the index becomes 2 and the result is [B,C,A]. Dragging C
            // onto row 0 gives [A,B], then [C,A,B].
            if (indicators.Count <= hitTest.RowIndex)
            {
                index = indicators.Count;
            }
            indicators.Insert(index,
                indicatorItem);
            // The grid is rebuilt first, then the moved item is selected at its new index.
            UpdateIndicatorsList(indicators);
            DataGridViewHelper.SelectRow(IndicatorsDataGridView, index);
        }
        /// <summary>
        /// Обработчик перетаскивания индикатора в состоянии входа в таблицу индикаторов
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnIndicatorDragEnter(object sender, DragEventArgs e)
        {
            // Any effect the source allows is accepted on entry; DragOver narrows it afterwards.
            e.Effect = e.AllowedEffect;
        }
        /// <summary>
        /// Обработчик перетаскивания объекта в состоянии наведения над таблицей индикаторов
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnIndicatorDragOver(object sender, DragEventArgs e)
        {
            Point screenPoint = new Point(e.X, e.Y);
            Point clientPoint = IndicatorsDataGridView.PointToClient(screenPoint);
            DataGridView.HitTestInfo hitTest = IndicatorsDataGridView.HitTest(clientPoint.X, clientPoint.Y);
            // Only a row under the pointer accepts a Move; everywhere else the drop is refused.
            if (hitTest.RowIndex < 0)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.Move;
        }
        /// <summary>
        /// Обработчик перемещения мыши к таблице индикаторов
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnIndicatorMouseMove(object sender, MouseEventArgs e)
        {
            // Releasing the left button, or moving with another button, resets the tracked Y so
            // that the next left drag starts fresh.
            if (e.Button != MouseButtons.Left)
            {
                lastIndicatorGridMousePosY = 0;
                return;
            }
            // Without a selection there is nothing to drag, and the grid also stops accepting
            // drops.
            if (IndicatorsDataGridView.SelectedRows.Count == 0)
            {
                IndicatorsDataGridView.AllowDrop = false;
                return;
            }
            // Zero means no start point yet: the first move with the left button only records Y.
            if (lastIndicatorGridMousePosY == 0)
            {
                lastIndicatorGridMousePosY = e.Y;
                return;
            }
            // A drag starts only after a vertical move of at least 5 pixels from the recorded
            // point. For example, with a start at Y 40, moves to 43 do nothing and a move to 45
            // starts the drag.
            if (Math.Abs(e.Y - lastIndicatorGridMousePosY) < 5)
            {
                return;
            }
            // Drops are enabled again before the drag, because the no-selection branch may have
            // turned them off.
            IndicatorsDataGridView.AllowDrop = true;

            IndicatorView indView = (IndicatorView)IndicatorsDataGridView.SelectedRows[0].DataBoundItem;
            if (indView == null) return;
            IIndicatorData indData = indView.Indicator;
            if (indData == null) return;
            // A clone of the first selected indicator is dragged, so the drop inserts a new object
            // with the same Id in place of the original; DoDragDrop returns only when the drag
            // ends.
            IndicatorsDataGridView.DoDragDrop(indData.Clone(), DragDropEffects.Move);
        }
        /// <summary>
        /// Согласование кнопок группы
        /// </summary>
        /// <param name="groupButtons">Список кнопок</param>
        private void OnButtonsSync(List<IButtonData> groupButtons)
        {
            // Points each button's action at the live objects found by Id: input and output pins
            // for a commutation, and presets and macros through their managers.
            ICommutationAction commutAction;
            ICustomItem relationItem;
            foreach (IButtonData btn in groupButtons)
            {
                if (btn.Action is ICommutationAction)
                {
                    commutAction = (ICommutationAction)btn.Action;
                    // A null pin is skipped, and a lookup that finds nothing keeps the old
                    // reference, which ActionExists will then report as missing.
                    if (commutAction.InputPin != null)
                    {
                        // Input pins are searched among matrix inputs and output pins among
                        // outputs.
                        relationItem = matrixCtrl.FindPin(commutAction.InputPin.Id, InputType.Input);
                        if (relationItem != null)
                        {
                            commutAction.InputPin = (MatrixPin)relationItem;
                        }
                    }
                    if (commutAction.OutputPin != null)
                    {
                        relationItem = matrixCtrl.FindPin(commutAction.OutputPin.Id, InputType.Output);
                        if (relationItem != null)
                        {
                            commutAction.OutputPin = (MatrixPin)relationItem;
                        }
                    }
                }
                else if (btn.Action is IPresetAction)
                {
                    // A preset action is relinked through PresetManager.Find, using the preset's
                    // Id.
                    IPresetAction presetAction = (IPresetAction)btn.Action;
                    if (presetAction.Preset != null)
                    {
                        relationItem = matrixCtrl.PresetManager.Find(
                            presetAction.Preset.Id);
                        if (relationItem != null)
                        {
                            presetAction.Preset = (PresetItem)relationItem;
                        }
                    }
                }
                else if (btn.Action is IMacrosAction)
                {
                    // A macros action is relinked through MacrosManager.Find, using the macros'
                    // Id.
                    IMacrosAction macrosAction = (IMacrosAction)btn.Action;
                    if (macrosAction.Macros != null)
                    {
                        relationItem = matrixCtrl.MacrosManager.Find(
                            macrosAction.Macros.Id);
                        if (relationItem != null)
                        {
                            macrosAction.Macros = (MacrosItem)relationItem;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Определяет корректность данных о цепочке действия
        /// </summary>
        /// <param name="action">Цепочка действия</param>
        /// <returns>Корректна ли цепочка действия</returns>
        private bool ActionExists(ITaskAction action)
        {
            // Returns true only when every object the action refers to can still be found in the
            // matrix; a null action or an action of any other type falls through to false.
            ICommutationAction commutAction;
            if (action is ICommutationAction)
            {
                commutAction = (ICommutationAction)action;
                // A commutation needs both pins to be set; a null pin on either side fails at
                // once.
                if (commutAction.InputPin == null)
                {
                    return false;
                }
                // Pins of type Undefined (a reset) are accepted without a lookup; any other pin must be found
                // by Id among the matrix inputs.
                if (commutAction.InputPin.InputType != InputType.Undefined)
                {
                    ICustomItem pin = matrixCtrl.FindPin(
                        commutAction.InputPin.Id, InputType.Input);
                    if (pin == null)
                    {
                        return false;
                    }
                }
                if (commutAction.OutputPin == null)
                {
                    return false;
                }
                // The output side follows the same rule, looked up among outputs.
                if (commutAction.OutputPin.InputType != InputType.Undefined)
                {
                    ICustomItem pin = matrixCtrl.FindPin(
                        commutAction.OutputPin.Id, InputType.Output);
                    if (pin == null)
                    {
                        return false;
                    }
                }
                return true;
            }
            else if (action is IPresetAction)
            {
                IPresetAction presetAction = (IPresetAction)action;
                // Preset and macros actions pass only when the referenced item is set and its Id
                // is found by the matching manager.
                if (presetAction.Preset == null)
                {
                    return false;
                }
                 
                ICustomItem preset = matrixCtrl.PresetManager.Find(
                    presetAction.Preset.Id);
                if (preset == null)
                {
                    return false;
                }
                return true;
            }
            else if (action is IMacrosAction)
            {
                IMacrosAction macrosAction = (IMacrosAction)action;
                if (macrosAction.Macros == null)
                {
                    return false;
                }

                ICustomItem macros = matrixCtrl.MacrosManager.Find(
                    macrosAction.Macros.Id);
                if (macros == null)
                {
                    return false;
                }
                return true;
            }            
            // Reached for a null action or for one of a type not handled above.
            return false;
        }
        /// <summary>
        /// Обработчик нажатия кнопки добавления кнопки
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void AddBtnToGroupButton_Click(object sender, EventArgs e)
        {
            // Same pattern as adding an indicator; the dialog also receives the working button
            // group settings.
            IButtonData btnData = new ButtonData();
            btnData.Id = Guid.NewGuid().ToString();
            ButtonSettings ellifrm = new ButtonSettings(
                matrixCtrl, btnData, buttonGroupSettings);
            if (DialogResult.Cancel == ellifrm.ShowDialog(this))
            {
                return;
            }
            // Accepted buttons go to the end of the working list.
            buttons.Add(btnData);
            UpdateButtonsList(buttons);
        }
        /// <summary>
        /// Обработчик нажатия кнопоки редактирования кнопки
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void EditBtnOnGroupButton_Click(object sender, EventArgs e)
        {
            // Edit works on the first selected row only.
            if (ButtonsDataGridView.SelectedRows.Count == 0) return;

            ButtonsView btnView = (ButtonsView)ButtonsDataGridView.SelectedRows[0].
                DataBoundItem;
            if (btnView == null) return;

            // A missing commutation, preset or macros is reported by its type, and the editor
            // still opens afterwards so the action can be reassigned.
            if (!ActionExists(btnView.Button.Action))
            {
                // For an action of any other type, or no action at all, the message stays empty.
                string message = "";
                if (btnView.Button.Action is ICommutationAction)
                {
                    message = Properties.Resources.CantFindCommutation;
                }
                else if (btnView.Button.Action is IPresetAction)
                {
                    message = Properties.Resources.CantFindPreset;
                }
                else if (btnView.Button.Action is IMacrosAction)
                {
                    message = Properties.Resources.CantFindMacros;
                }
                MessageBox.Show(message
                    , Properties.Resources.Error, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            // Edits the list's own object in place; OK only triggers the rebuild, which also
            // reruns the red highlighting.
            ButtonSettings btnSettForm = new ButtonSettings(matrixCtrl, btnView.Button,
                buttonGroupSettings);
            if (DialogResult.Cancel == btnSettForm.ShowDialog(this))
            {
                return;
            }
            UpdateButtonsList(buttons);
        }
        /// <summary>
        /// Обработчик нажатия кнопки удаления кнопки
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void RemoveBtnFromGroupButton_Click(object sender, EventArgs e)
        {
            // Remove needs at least one selected row.
            if (ButtonsDataGridView.SelectedRows.Count == 0) return;

            // Each selected row's bound button is removed from the working list; rows that carry
            // no ButtonsView are skipped.
            foreach (DataGridViewRow row in ButtonsDataGridView.SelectedRows)
            {
                ButtonsView grItem = row.DataBoundItem as ButtonsView;
                if (grItem != null)
                {
                    buttons.Remove(grItem.Button);
                }
            }
            UpdateButtonsList(buttons);
        }
        /// <summary>
        /// Обработчик события изменения выбранных строк в таблице кнопок
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnButtonsGridSelectionChanged(object sender, EventArgs e)
        {
            int selCount = ButtonsDataGridView.SelectedRows.Count;
            bool selectedRows = selCount != 0;

            // Same rule as the indicator grid: Edit needs exactly one selected row and Remove
            // needs one or more, and the context menu mirrors both.
            EditBtnOnGroupButton.Enabled = selCount == 1 ? true : false;
            RemoveBtnFromGroupButton.Enabled = selectedRows;

            EditBtnToolStripMenuItem.Enabled = EditBtnOnGroupButton.Enabled;
            RemoveBtnToolStripMenuItem.Enabled = 
                RemoveBtnFromGroupButton.Enabled;
        }
        /// <summary>
        /// Обновление списка кнопок
        /// </summary>
        /// <param name="btns">Список кнопок</param>
        private void UpdateButtonsList(List<IButtonData> btns)
        {
            // The selection is read before rebinding so that it can be restored afterwards; only a
            // positive index is restored.
            int selectedItem = DataGridViewHelper.GetFirstSelectedItem(ButtonsDataGridView);
            List<ButtonsView> toView = new List<ButtonsView>();
            foreach (IButtonData btn in btns)
            {
                toView.Add(new ButtonsView(btn));
            }
            ButtonsDataGridView.DataSource = toView;
            ButtonsDataGridView.Invalidate();
            if (selectedItem > 0)
            {
                DataGridViewHelper.SelectRow(ButtonsDataGridView, selectedItem);
            }
        }
        /// <summary>
        /// Обработчик нажатия кнопки редактирования внешнего вида кнопок
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void ButtonsLayoutView_Click(object sender, EventArgs e)
        {
            // The editor receives the working button settings object itself, under the button
            // settings category.
            List<ISettingsObject> settObjs = new List<ISettingsObject>();
            settObjs.Add(new SettingsObject(
                Properties.Resources.ButtonSetting_Category,
                buttonGroupSettings, SettingsObjectStates.Present));

            MultiplyPropertyEditor form = new MultiplyPropertyEditor();
            form.Text = Properties.Resources.ButtonsAppearanceEdit;
            form.Tune(settObjs);

            if (DialogResult.Cancel == form.ShowDialog())
            {
                return;
            }
            // After OK the font is put through the same FontChecker step, and the preview is
            // refreshed to show the new look.
            buttonGroupSettings.TextFont = FontChecker.GetFontWithCheckForSize(
                buttonGroupSettings.TextFont, FontChecker.MaxPixelSize);
            UpdateButtonPreview();
        }
        /// <summary>
        /// Обработчик двойного клика по ячейке из таблицы кнопок
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnButtonsDoubleClick(object sender, EventArgs e)
        {
            // Double-click reuses the edit handler, including its missing-action message.
            EditBtnOnGroupButton_Click(sender, e);
        }
        /// <summary>
        /// Обработчик нажатия кнопки мыши в таблице кнопок
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnButtonsMouseDown(object sender, MouseEventArgs e)
        {
            // A right-click selects the row under the pointer so that the context menu acts on it.
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hitTestInfo = ButtonsDataGridView.HitTest(e.X, e.Y);
                if (hitTestInfo.RowIndex >= 0 && ButtonsDataGridView.Rows.Count > hitTestInfo.RowIndex)
                {
                    DataGridViewHelper.SelectRow(ButtonsDataGridView, hitTestInfo.RowIndex);
                }
            }
        }
        /// <summary>
        /// Обработчик форматирования значения ячейки в таблице кнопок
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnButtonsCellFormatting(object sender, 
            DataGridViewCellFormattingEventArgs e)
        {
            // Runs for each cell as it is formatted; every cell of a row whose action fails
            // ActionExists gets a red background.
            if (ButtonsDataGridView.Rows.Count <= e.RowIndex) return;
            ButtonsView btnView = (ButtonsView)ButtonsDataGridView.Rows[e.RowIndex].
                DataBoundItem;
            if (btnView == null) return;
            if (ActionExists(btnView.Button.Action)) return;
            e.CellStyle.BackColor = Color.Red;
        }
        /// <summary>
        /// Обработчик перетаскивания действия в таблице кнопок
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnButtonsDragDrop(object sender, DragEventArgs e)
        {
            // The payload is read by the concrete ButtonData type; any other data yields null and
            // is ignored.
            IButtonData buttonItem = e.Data.GetData(typeof(ButtonData)) as IButtonData;
            
            if (buttonItem == null)
            {
                return;
            }
            
            // Screen coordinates are converted to grid client coordinates before HitTest, and
            // drops outside the rows are ignored.
            Point screenPoint = new Point(e.X, e.Y);
            Point clientPoint = ButtonsDataGridView.PointToClient(screenPoint);
            DataGridView.HitTestInfo hitTest = ButtonsDataGridView.HitTest(clientPoint.X, clientPoint.Y);
            if (hitTest.RowIndex < 0)
            {
                return;
            }

            int index = hitTest.RowIndex;

            // Every button with the dragged Id is removed before the clone is inserted, so the
            // clone replaces the original.
            buttons.RemoveAll((IButtonData  item) =>
            {
                return item.Id == buttonItem.Id;
            });
            // The index is clamped to the shortened list, as in the indicator drop; for example,
            // with [A,B,C], dropping A on row 2 gives [B,C,A].
            if (buttons.Count <= hitTest.RowIndex)
            {
                index = buttons.Count;
            }
            buttons.Insert(index, 
                buttonItem);
            UpdateButtonsList(buttons);
            DataGridViewHelper.SelectRow(ButtonsDataGridView, index);
        }
        /// <summary>
        /// Обработчик перетаскивания действия в состоянии входа в таблицу кнопок
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnButtonsDragEnter(object sender, DragEventArgs e)
        {
            // Any allowed effect is accepted on entry; DragOver then limits it to rows.
            e.Effect = e.AllowedEffect;
        }
        /// <summary>
        /// Обработчик перетаскивания действия в состоянии наведения над таблицей кнопок
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnButtonsDragOver(object sender, DragEventArgs e)
        {
            // Only a row under the pointer accepts a Move.
            Point screenPoint = new Point(e.X, e.Y);
            Point clientPoint = ButtonsDataGridView.PointToClient(screenPoint);
            DataGridView.HitTestInfo hitTest = ButtonsDataGridView.HitTest(clientPoint.X, clientPoint.Y);
            if (hitTest.RowIndex < 0)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.Move;
        }
        /// <summary>
        /// Обработчик перемещения указателя мыши в таблице кнопок
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void OnButtonsMouseMove(object sender, MouseEventArgs e)
        {
            // Same start rule as the indicator grid: the first left-button move records Y, and a
            // drag begins after 5 or more pixels of vertical movement.
            if (e.Button != MouseButtons.Left)
            {
                lastButtonsGridMousePosY = 0;
                return;
            }
            if (ButtonsDataGridView.SelectedRows.Count == 0)
            {
                ButtonsDataGridView.AllowDrop = false;
                return;
            }
            if (lastButtonsGridMousePosY == 0)
            {
                lastButtonsGridMousePosY = e.Y;
                return;
            }
            if (Math.Abs(e.Y - lastButtonsGridMousePosY) < 5)
            {
                return;
            }
            // Drops are enabled again before the drag begins.
            ButtonsDataGridView.AllowDrop = true;

            ButtonsView btnView = (ButtonsView)ButtonsDataGridView.SelectedRows[0].DataBoundItem;
            if (btnView == null) return;
            IButtonData btnItem = btnView.Button;
            if (btnItem == null) return;
            // A clone is dragged, and the drop puts it in the original's place by Id.
            ButtonsDataGridView.DoDragDrop(btnItem.Clone(), DragDropEffects.Move);
        }
        /// <summary>
        /// Обработчик нажатия кнопки сохранения
        /// </summary>
        /// <param name="sender">Источник события</param>
        /// <param name="e">Аргументы события</param>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            // Leading and trailing spaces are dropped; an empty or all-space name is refused with
            // a warning, and the form stays open.
            string name = GroupNameTextBox.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                MessageBox.Show(Properties.Resources.RequestToSpecifyGroupName
                    , Properties.Resources.Information, MessageBoxButtons.OK,
                     MessageBoxIcon.Warning);
                return;
            }

            // From here on the group itself changes: the name, then both lists, then both settings
            // objects.
            group.UserName = name;

            // Clear and AddRange keep the group's own list instances while replacing their items
            // with the working objects.
            group.Indicators.Clear();
            group.Indicators.AddRange(indicators);

            group.Buttons.Clear();
            group.Buttons.AddRange(buttons);

            // The form's settings objects are handed to the group as they are, not copied.
            group.IndicatorSettings = indicatorGroupSettings;
            group.ButtonSettings = buttonGroupSettings;

            // Setting DialogResult closes the modal form with OK; the Cancel button closes it with
            // Cancel and skips all of this.
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Обновление предварительного варианта кнопки
        /// </summary>
        private void UpdateButtonPreview()
        {
            // Shows the working button settings on the preview button: the font, the text colour
            // and the background colour.
            PreviewTestButton.Font = buttonGroupSettings.TextFont;
            PreviewTestButton.ForeColor = buttonGroupSettings.TextColor;
            PreviewTestButton.BackColor = buttonGroupSettings.ButtonColor;
        }
    }
}
