/*
 * Edits one schedule template in a modal dialog. The constructor copies the template's fields into
 * the controls and its actions into actionsList. The action buttons and the context menu change
 * that list through TaskEditor dialogs, and UpdateActionsList rebuilds the sorted grid after each
 * change. Apply validates the input and lets the OnCheckTemplate subscriber check a filled clone.
 * It then writes the values into the template and hands it to the OnTryToSaveTemplate subscriber
 * along with asyncResult. The form closes with OK only when asyncResult reports a SuccessResult,
 * and the Cancel button closes it through its DialogResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using RouterManualControl.Properties;

namespace RouterManualControl.Templates
{
    /// <summary>
    /// Apply writes into the template object passed to the constructor, not into a copy, so the
    /// caller's object holds the new values as soon as saving is attempted, whatever the save
    /// outcome.
    /// </summary>
    public class TemplateEditor : Form
    {
        /// <summary>
        /// Optional hook that receives a fully filled clone and answers with a CheckTemplateResult;
        /// only NameExists and StartDateExists stop Apply.
        /// </summary>
        public event CheckTemplate OnCheckTemplate;
        /// <summary>
        /// Raised by Apply with the form, the updated template and asyncResult; the subscriber
        /// reports back through asyncResult, and that answer decides whether the dialog closes.
        /// </summary>
        public event TryToSaveTemplate OnTryToSaveTemplate;
        
        /// <summary>
        /// A list separate from template.Actions, so adds and removes made here reach the template
        /// only on Apply; the action objects inside it are the template's own.
        /// </summary>
        private List<ITaskAction> actionsList = new List<ITaskAction>();
        private IScheduleTemplate template;
        private IMatrixControl matrixCtrl;
        /// <summary>
        /// Weekday bit mask maintained only by OnWeekDayCheckedChanged; Apply stores it as
        /// ActiveWeekDays on both the clone and the template.
        /// </summary>
        private DayType checkedWeekDays = DayType.None;
        /// <summary>
        /// One instance for the whole life of the form, so every Apply click reports through the
        /// same object and the single subscription made in the constructor.
        /// </summary>
        private IAcyncResult asyncResult = new AcyncResult();

        /// <summary>
        /// Values flow only from tmpl into the controls here; nothing is written back to tmpl until
        /// Apply passes all its checks.
        /// </summary>
        public TemplateEditor(IScheduleTemplate tmpl, IMatrixControl matrix)
        {
            this.InitializeComponent();
            // The type list has to be bound before the constructor sets SelectedValue; a value set
            // without a data source is not applied.
            this.InitTemplateTypesList();
            this.template = tmpl;
            this.matrixCtrl = matrix;
            this.NameTextBox.Text = template.UserName;
            this.DescriptionTextBox.Text = template.Description;
            this.DateStartCheckBox.Checked = template.IsActive;
            // The picker receives the full DateTime, but Apply later keeps only its date part.
            this.TemplateStartDateTimePicker.Value = template.StartDate;
            this.DateEndCheckBox.Checked = template.EndDate.HasValue;
            this.TemplateEndDateTimePicker.Enabled = template.EndDate.HasValue;
            if (this.TemplateEndDateTimePicker.Enabled)
            {
                // The end picker is read only when the template has an end date; otherwise it
                // keeps its default value and stays disabled.
                this.TemplateEndDateTimePicker.Value = template.EndDate.Value;
            }
            // Works only because InitTemplateTypesList already bound the list; SelectedValue is
            // matched against the Key of each pair.
            this.TemplateTypeComboBox.SelectedValue = template.TemplateType;
            // Setting the checkboxes raises OnWeekDayCheckedChanged, which is what fills
            // checkedWeekDays; the mask starts as None, so it only holds what is checked here and
            // later.
            this.CheckWeekDays(template.ActiveWeekDays);
            // Список TaskActions
            this.actionsList.AddRange(template.Actions);
            // First fill of the grid; with no row selected beforehand, selectedIndex stays -1 and
            // no reselection is attempted.
            this.UpdateActionsList(this.actionsList);

            // Initial state of the buttons before any selection; OnSelectionChanged takes over
            // from the first selection change.
            this.EditAction.Enabled = this.RemoveAction.Enabled = this.actionsList.Count > 0;
            // Attached once, so every reply posted to asyncResult while the form exists reaches
            // OnAcyncResultEvent.
            this.asyncResult.OnAcyncResultEvent += new AcyncResultEvent(this.OnAcyncResultEvent);
        }

        #region Работа со списком типов шаблонов

        /// <summary>
        /// Инициализирует список типов шаблонов
        /// </summary>
        public void InitTemplateTypesList()
        {
            // The list holds two entries, Base and Merged, in that order of display.
            List<KeyValuePair<TemplateType, string>> templateTypes = new List<KeyValuePair<TemplateType, string>>();
            templateTypes.Add(new KeyValuePair<TemplateType, string>(TemplateType.Base, Resources.BaseTemplateType));
            templateTypes.Add(new KeyValuePair<TemplateType, string>(TemplateType.Merged, Resources.MergedTemplateType));
            // The combo box binds to KeyValuePair, so SelectedValue is the TemplateType and the
            // visible text is the resource string.
            this.TemplateTypeComboBox.ValueMember = "Key";
            this.TemplateTypeComboBox.DisplayMember = "Value";
            // DataSource is assigned after ValueMember and DisplayMember, so the binding uses both
            // members from its start.
            this.TemplateTypeComboBox.DataSource = templateTypes;
        }
        #endregion

        #region Обработчики событий от элементов контрола

        /// <summary>
        /// Steps run in a fixed order: name, end date, host check on a clone, weekday warning, then
        /// write-back and save. Each failing step returns with the dialog and its input left as
        /// they are.
        /// </summary>
        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            // The trimmed text is both checked and stored, so a name of only spaces counts as
            // empty and surrounding spaces never reach the template.
            string userName = NameTextBox.Text.Trim();
            if (string.IsNullOrEmpty(userName))
            {
                MessageBox.Show(Resources.RequestToSpecifyTemplateName, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (this.DateEndCheckBox.Checked)
            {
                // Only the date parts are compared, so equal start and end days pass; the check is
                // skipped when no end date is set.
                if (this.TemplateStartDateTimePicker.Value.Date > (this.TemplateEndDateTimePicker.Value.Date))
                {
                    MessageBox.Show(Resources.EndDateWrong, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            // The host check runs on a clone so that a rejected name or start date leaves the
            // edited template untouched; the real template is only written after every check and
            // warning has passed.
            IScheduleTemplate clonedTemplate = (IScheduleTemplate)template.Clone();
            clonedTemplate.UserName = userName;
            clonedTemplate.Description = DescriptionTextBox.Text.Trim();
            clonedTemplate.IsActive = DateStartCheckBox.Checked;
            clonedTemplate.StartDate = TemplateStartDateTimePicker.Value.Date;
            // An unchecked end date is stored as null, meaning the template has no end.
            clonedTemplate.EndDate = (this.DateEndCheckBox.Checked)
                                         ? TemplateEndDateTimePicker.Value.Date
                                         : new DateTime?();
            // DropDownList style keeps the user to the bound entries, so the value cast here is
            // one of the pair keys.
            clonedTemplate.TemplateType = (TemplateType)this.TemplateTypeComboBox.SelectedValue;
            clonedTemplate.ActiveWeekDays = this.checkedWeekDays;
            // The clone's action list is replaced with actionsList, so the host checks the actions
            // as they are now, including adds and removes made in this dialog.
            clonedTemplate.Actions.Clear();
            clonedTemplate.Actions.AddRange(this.actionsList);
            // With no subscriber the name and start date checks are skipped entirely; any
            // CheckTemplateResult other than the two handled ones lets saving go on.
            if (this.OnCheckTemplate != null)
            {
                // For example, if the subscriber finds another template with the same name it
                // returns NameExists, a warning is shown and the method returns before the
                // template is touched.
                CheckTemplateResult checkTemplateResult = this.OnCheckTemplate(clonedTemplate);
                switch (checkTemplateResult)
                {
                    case CheckTemplateResult.NameExists:
                        MessageBox.Show(Resources.TemplateWithNameExists, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    case CheckTemplateResult.StartDateExists:
                        // The date in the message is the clone's date-only StartDate, formatted
                        // with the current culture's short date pattern.
                        MessageBox.Show(string.Format(Resources.TemplateStartDateExists, clonedTemplate.StartDate.ToShortDateString()), Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                }
            }

            // An active template with no weekday checked is allowed, but only after the user
            // confirms the warning; Cancel keeps the dialog open.
            if (this.DateStartCheckBox.Checked && this.checkedWeekDays == DayType.None)
            {
                // OK falls through to the write-back below.
                DialogResult warningResult = MessageBox.Show(Resources.TemplateWasNotExecute, Resources.Warning,
                                                             MessageBoxButtons.OKCancel,
                                                             MessageBoxIcon.Exclamation);
                if (warningResult == DialogResult.Cancel)
                {
                    return;
                }
            }

            // The same values go onto the template itself only now, after validation, the host
            // check and the user's confirmation; the host then saves it and reports back through
            // asyncResult.
            this.template.UserName = userName;
            this.template.Description = DescriptionTextBox.Text.Trim();
            this.template.IsActive = DateStartCheckBox.Checked;
            this.template.StartDate = TemplateStartDateTimePicker.Value.Date;
            this.template.EndDate = (this.DateEndCheckBox.Checked) 
                                         ? TemplateEndDateTimePicker.Value.Date 
                                         : new DateTime?();
            this.template.TemplateType = (TemplateType)this.TemplateTypeComboBox.SelectedValue;
            this.template.ActiveWeekDays = this.checkedWeekDays;
            this.template.Actions.Clear();
            this.template.Actions.AddRange(this.actionsList);
            // The form does not close here; it closes only when the host reports a SuccessResult
            // through asyncResult, so on failure the dialog stays open with the user's input.
            this.OnTryToSaveTemplate(this, this.template, this.asyncResult);
        }

        /// <summary>
        /// Shared by all seven weekday checkboxes; it also runs during construction, when
        /// CheckWeekDays sets the template's days.
        /// </summary>
        private void OnWeekDayCheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox) sender;
            // Each weekday checkbox carries its DayType bit in Tag as a string, e.g. Monday "1",
            // Wednesday "4", Sunday "64"; a checkbox without a numeric Tag would make
            // Convert.ToInt32 throw.
            DayType day = (DayType) Convert.ToInt32(checkBox.Tag);
            // The state checks keep the mask unchanged when a checkbox raises CheckedChanged
            // without a real change, so each day bit is added or removed at most once.
            if ((checkBox.Checked) && ((this.checkedWeekDays & day) != day))
            {
                // For example, with Monday already in the mask (1), checking Friday (16) gives 1 |
                // 16 = 17; unchecking Friday afterwards gives 17 ^ 16 = 1.
                this.checkedWeekDays = this.checkedWeekDays | day;
            }
            else if ((!checkBox.Checked) && ((this.checkedWeekDays & day) == day))
            {
                // XOR clears the bit only because the guard above proved it is set; on an unset
                // bit XOR would set it instead.
                this.checkedWeekDays = this.checkedWeekDays ^ day;
            }
        }

        /// <summary>
        /// Установить состояние чек бокса дня недели, учитывает флаги
        /// </summary>
        /// <param name="weekDays">Состояние</param>
        private void CheckWeekDays(DayType weekDays)
        {
            // Boxes are only ever set to checked here, never cleared; this works because it runs
            // once, on boxes the designer left unchecked. A mask with several bits checks several
            // boxes.
            if ((weekDays & DayType.Monday) == DayType.Monday)
            {
                MondayCheckBox.Checked = true;
            }
            if ((weekDays & DayType.Tuesday) == DayType.Tuesday)
            {
                TuesdayCheckBox.Checked = true;
            }
            if ((weekDays & DayType.Wednesday) == DayType.Wednesday)
            {
                WednesdayCheckBox.Checked = true;
            }
            if ((weekDays & DayType.Thursday) == DayType.Thursday)
            {
                ThursdayCheckBox.Checked = true;
            }
            if ((weekDays & DayType.Friday) == DayType.Friday)
            {
                FridayCheckBox.Checked = true;
            }
            if ((weekDays & DayType.Saturday) == DayType.Saturday)
            {
                SaturdayCheckBox.Checked = true;
            }
            if ((weekDays & DayType.Sunday) == DayType.Sunday)
            {
                SundayCheckBox.Checked = true;
            }
        }

        /// <summary>
        /// Cancel leaves actionsList and the grid unchanged; after OK the rebuild re-sorts, so the
        /// new row appears at its start-time position, not at the end.
        /// </summary>
        private void AddAction_Click(object sender, EventArgs e)
        {
            TaskEditor taskEditor = new TaskEditor(matrixCtrl);
            if (DialogResult.Cancel == taskEditor.ShowDialog(this))
            {
                return;
            }

            this.actionsList.Add(taskEditor.TaskAction);
            this.UpdateActionsList(this.actionsList);
        }

        /// <summary>
        /// Edits the first selected row only; it is also reached by double-click and the context
        /// menu, so the early returns cover an empty selection and a row with no TaskActionView.
        /// </summary>
        private void EditAction_Click(object sender, EventArgs e)
        {
            if (ActionsDataGridView.SelectedRows.Count == 0)
            {
                return;
            }

            DataGridViewRow selectedRow = ActionsDataGridView.SelectedRows[0];
            TaskActionView taskView = selectedRow.DataBoundItem as TaskActionView;
            if (taskView == null)
            {
                return;
            }

            TaskEditor taskEditor = new TaskEditor(taskView.Action, matrixCtrl);
            if (DialogResult.Cancel == taskEditor.ShowDialog(this))
            {
                return;
            }

            // обновить список
            this.UpdateActionsList(this.actionsList);
        }

        private void RemoveAction_Click(object sender, EventArgs e)
        {
            if (ActionsDataGridView.SelectedRows.Count == 0)
            {
                return;
            }

            // Taken before anything is removed, because the rebuild below replaces the rows and
            // discards the selection.
            int firstIndex = DataGridViewHelper.GetFirstSelectedItem(this.ActionsDataGridView);
            // Removal goes by reference to the underlying action, so it works whatever the sort
            // order, and a row without a TaskActionView is skipped.
            foreach (DataGridViewRow selectedRow in ActionsDataGridView.SelectedRows)
            {
                TaskActionView taskView = selectedRow.DataBoundItem as TaskActionView;
                if (taskView != null)
                {
                    this.actionsList.Remove(taskView.Action);
                }
            }

            // UpdateActionsList first reselects from the grid selection it finds before rebinding,
            // which here is still the removed rows' selection; the SelectRow call below then
            // applies firstIndex.
            this.UpdateActionsList(this.actionsList);
            // As in UpdateActionsList, index 0 is left to the grid's default selection after
            // rebinding.
            if (firstIndex > 0)
            {
                // выбрать задание с ближайшим индексом
                DataGridViewHelper.SelectRow(ActionsDataGridView, firstIndex);
            }
        }

        /// <summary>
        /// The source action is left as it is; only its clone is opened in TaskEditor and added on
        /// OK.
        /// </summary>
        private void CopyAction_Click(object sender, EventArgs e)
        {
            if (ActionsDataGridView.SelectedRows.Count == 0)
            {
                return;
            }

            TaskActionView taskView = (TaskActionView)ActionsDataGridView.SelectedRows[0].DataBoundItem;
            if (taskView == null)
            {
                return;
            }

            // The copy gets a new Id so it is not treated as the same action as its source, and
            // its description is marked as a copy before the user edits it.
            ITaskAction action = (ITaskAction)taskView.Action.Clone();
            action.Id = Guid.NewGuid().ToString();
            // For example, a description "Night switch" becomes "Night switch_" followed by the
            // CopyText resource text.
            action.Description = string.Format("{0}_{1}", action.Description, Resources.CopyText);
            TaskEditor taskEditor = new TaskEditor(action, matrixCtrl);
            if (DialogResult.Cancel == taskEditor.ShowDialog(this))
            {
                return;
            }

            // Added from taskEditor.TaskAction after OK; on Cancel the clone is simply dropped.
            this.actionsList.Add(taskEditor.TaskAction);
            this.UpdateActionsList(this.actionsList);
        }

        /// <summary>
        /// Обновляет перечень ТУ
        /// </summary>
        /// <param name="taskActions"></param>
        private void UpdateActionsList(List<ITaskAction> taskActions)
        {
            // -1 means no row was selected. With rows 4 and then 2 selected, the first pass stores
            // 4 and the second gives Math.Min(4, 2) = 2.
            int selectedIndex = -1;
            foreach (DataGridViewRow selectedRow in ActionsDataGridView.SelectedRows)
            {
                // Finds the lowest selected row index so that roughly the same position can be
                // reselected after the grid is rebound.
                selectedIndex = Math.Min(selectedIndex < 0 ? selectedRow.Index : selectedIndex, selectedRow.Index);
            }

            // New wrappers are built on every call, so the grid never keeps views of actions no
            // longer in the list.
            List<TaskActionView> taskViews = new List<TaskActionView>();
            foreach (ITaskAction action in taskActions)
            {
                taskViews.Add(new TaskActionView(action));
            }

            // Rows are sorted by start time, so grid indices do not match positions in
            // actionsList; all lookups go through DataBoundItem instead.
            taskViews.Sort(
                delegate(TaskActionView item1, TaskActionView item2)
                    {
                        // Sorting uses the full TimeSpan, even though the grid shows only hours,
                        // minutes and seconds.
                        return item1.GetStartTime().CompareTo(item2.GetStartTime());
                    });
            // Rebinding to a new list replaces the grid rows and resets the selection, which is
            // why the index is captured beforehand.
            ActionsDataGridView.DataSource = taskViews;
            ActionsDataGridView.Invalidate();
            // Index 0 is not reselected explicitly, since the grid normally selects the first row
            // after rebinding.
            if (selectedIndex > 0)
            {
                DataGridViewHelper.SelectRow(ActionsDataGridView, selectedIndex);
            }
        }

        /// <summary>
        /// Keeps the toolbar buttons and the matching context-menu items in step; Add is not
        /// touched, so it stays available with any selection.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            int sameTaskCount = ActionsDataGridView.SelectedRows.Count;
            bool taskSelected = sameTaskCount > 0;
            // Edit and copy work on exactly one row, while remove accepts a multi-row selection.
            EditAction.Enabled = (sameTaskCount == 1);
            RemoveAction.Enabled = taskSelected;
            CopyAction.Enabled = (sameTaskCount == 1);
            EditToolStripMenuItem.Enabled = EditAction.Enabled;
            RemoveToolStripMenuItem.Enabled = RemoveAction.Enabled;
            CopyToolStripMenuItem.Enabled = CopyAction.Enabled;
        }

        #endregion

        #region Обработчики интерфейса IAsyncResult

        /// <summary>
        /// Обработчик интерфейса IAsyncResult, вызывается после коллбэка БД
        /// </summary>
        /// <param name="result">Результат выполнения асинхронной команды</param>
        private void OnAcyncResultEvent(object result)
        {
            // Any other result, including null or a failure object, leaves the form open with the
            // user's input.
            if (result is SuccessResult)
            {
                CloseForm();
            }
        }
        
        #endregion

        #region Методы закрытия формы

        private delegate void CloseFormCallback();
        
        /// <summary>
        /// Закрытие формы
        /// </summary>
        private void CloseForm()
        {
            // Setting DialogResult on a modal form closes it and returns OK to the caller of
            // ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A double-click anywhere on the grid goes through the same path as the Edit button,
        /// acting on the first selected row.
        /// </summary>
        private void OnDoubleClick(object sender, EventArgs e)
        {
            this.EditAction_Click(sender, e);
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Right-click selects the row under the cursor first, so that the context menu acts on
            // that row instead of the earlier selection.
            if (e.Button == MouseButtons.Right)
            {
                DataGridView.HitTestInfo hit = ActionsDataGridView.HitTest(e.X, e.Y);
                // HitTest returns -1 outside the rows, e.g. on headers or empty space, so those
                // clicks leave the selection unchanged.
                if (hit.RowIndex >= 0 && ActionsDataGridView.Rows.Count > hit.RowIndex)
                {
                    // The clicked row becomes the selection, so Edit, Copy and Remove in the
                    // context menu act on it.
                    DataGridViewHelper.SelectRow(this.ActionsDataGridView, hit.RowIndex);
                }
            }
        }

        #endregion

        /// <summary>
        /// Only enables or disables the picker; its value is kept, and Apply ignores it while the
        /// box is unchecked.
        /// </summary>
        private void OnDateEndChackedChange(object sender, EventArgs e)
        {
            this.TemplateEndDateTimePicker.Enabled = this.DateEndCheckBox.Checked;
        }

        /// <summary>
        /// Binding wrapper for the grid: column DataPropertyName values match these property names,
        /// so renaming a property leaves its column empty.
        /// </summary>
        private class TaskActionView
        {
            public TaskActionView(ITaskAction act)
            {
                this.action = act;
            }

            /// <summary>
            /// Handlers remove and edit by this reference, and the grid's Action column is bound to
            /// it as well.
            /// </summary>
            public ITaskAction Action
            {
                get { return this.action; }
                set { this.action = value; }
            }

            public string UserName
            {
                get { return this.action.UserName; }
            }

            public string Description
            {
                get { return this.action.Description; }
            }

            public string StartTime
            {
                get
                {
                    // The time is rebuilt from hours, minutes and seconds only, so the grid shows
                    // e.g. 08:30:15 without days or fractions of a second.
                    TimeSpan startTime =
                        new TimeSpan(this.action.StartTime.Hours, this.action.StartTime.Minutes, this.action.StartTime.Seconds);
                    return startTime.ToString();
                }
            }

            /// <summary>
            /// Shows the wrapped action's ActionName, and an empty string when no action is
            /// wrapped.
            /// </summary>
            public string CommutationType
            {
                get
                {
                    if (this.action == null)
                    {
                        return "";
                    }
                    else
                    {
                        return this.action.ActionName;
                    }
                }
            }
            private ITaskAction action = null;


            /// <summary>
            /// Being a method rather than a property, it is not bound to a grid column; it returns
            /// the full TimeSpan that the sort compares.
            /// </summary>
            public TimeSpan GetStartTime()
            {
                return action.StartTime;
            }
        }

        #region IDisposable Support
        /// <summary>
        /// The components container holds the context menu, which is created with it, and is
        /// disposed before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources supplies texts, sizes and positions from the form's resources. The
        /// weekday Tag strings and the columns' DataPropertyName values set here are what
        /// OnWeekDayCheckedChanged and TaskActionView depend on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateEditor));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.AddAction = new System.Windows.Forms.ToolStripButton();
            this.EditAction = new System.Windows.Forms.ToolStripButton();
            this.RemoveAction = new System.Windows.Forms.ToolStripButton();
            this.CopyAction = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ActionsDataGridView = new System.Windows.Forms.DataGridView();
            this.ConnectionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StartTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CommutationType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Action = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TaskContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.RemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ApplyBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.DescriptionTextBox = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.DateEndCheckBox = new System.Windows.Forms.CheckBox();
            this.TemplateTypeComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.TemplateEndDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.TemplateStartDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.DateStartCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.SundayCheckBox = new System.Windows.Forms.CheckBox();
            this.SaturdayCheckBox = new System.Windows.Forms.CheckBox();
            this.FridayCheckBox = new System.Windows.Forms.CheckBox();
            this.ThursdayCheckBox = new System.Windows.Forms.CheckBox();
            this.WednesdayCheckBox = new System.Windows.Forms.CheckBox();
            this.TuesdayCheckBox = new System.Windows.Forms.CheckBox();
            this.MondayCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ActionsDataGridView)).BeginInit();
            this.TaskContextMenuStrip.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.NameTextBox);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // NameTextBox
            // 
            resources.ApplyResources(this.NameTextBox, "NameTextBox");
            this.NameTextBox.Name = "NameTextBox";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddAction,
            this.EditAction,
            this.RemoveAction,
            this.CopyAction,
            this.toolStripSeparator1});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Name = "toolStrip1";
            // 
            // AddAction
            // 
            this.AddAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddAction.Image = global::RouterManualControl.Properties.Resources.add_mp;
            resources.ApplyResources(this.AddAction, "AddAction");
            this.AddAction.Name = "AddAction";
            this.AddAction.Click += new System.EventHandler(this.AddAction_Click);
            // 
            // EditAction
            // 
            this.EditAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.EditAction.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            resources.ApplyResources(this.EditAction, "EditAction");
            this.EditAction.Name = "EditAction";
            this.EditAction.Click += new System.EventHandler(this.EditAction_Click);
            // 
            // RemoveAction
            // 
            this.RemoveAction.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.RemoveAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RemoveAction.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            resources.ApplyResources(this.RemoveAction, "RemoveAction");
            this.RemoveAction.Name = "RemoveAction";
            this.RemoveAction.Click += new System.EventHandler(this.RemoveAction_Click);
            // 
            // CopyAction
            // 
            this.CopyAction.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CopyAction.Image = global::RouterManualControl.Properties.Resources.copy;
            resources.ApplyResources(this.CopyAction, "CopyAction");
            this.CopyAction.Name = "CopyAction";
            this.CopyAction.Click += new System.EventHandler(this.CopyAction_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // ActionsDataGridView
            // 
            this.ActionsDataGridView.AllowUserToAddRows = false;
            this.ActionsDataGridView.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.ActionsDataGridView, "ActionsDataGridView");
            this.ActionsDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.ActionsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.ActionsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ConnectionName,
            this.Description,
            this.StartTime,
            this.CommutationType,
            this.Action});
            this.ActionsDataGridView.ContextMenuStrip = this.TaskContextMenuStrip;
            this.ActionsDataGridView.Name = "ActionsDataGridView";
            this.ActionsDataGridView.ReadOnly = true;
            this.ActionsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.ActionsDataGridView.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
            this.ActionsDataGridView.DoubleClick += new System.EventHandler(this.OnDoubleClick);
            this.ActionsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            // 
            // ConnectionName
            // 
            this.ConnectionName.DataPropertyName = "UserName";
            resources.ApplyResources(this.ConnectionName, "ConnectionName");
            this.ConnectionName.Name = "ConnectionName";
            this.ConnectionName.ReadOnly = true;
            // 
            // Description
            // 
            this.Description.DataPropertyName = "Description";
            resources.ApplyResources(this.Description, "Description");
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            // 
            // StartTime
            // 
            this.StartTime.DataPropertyName = "StartTime";
            resources.ApplyResources(this.StartTime, "StartTime");
            this.StartTime.Name = "StartTime";
            this.StartTime.ReadOnly = true;
            // 
            // CommutationType
            // 
            this.CommutationType.DataPropertyName = "CommutationType";
            resources.ApplyResources(this.CommutationType, "CommutationType");
            this.CommutationType.Name = "CommutationType";
            this.CommutationType.ReadOnly = true;
            // 
            // Action
            // 
            this.Action.DataPropertyName = "Action";
            resources.ApplyResources(this.Action, "Action");
            this.Action.Name = "Action";
            this.Action.ReadOnly = true;
            // 
            // TaskContextMenuStrip
            // 
            this.TaskContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddToolStripMenuItem,
            this.EditToolStripMenuItem,
            this.CopyToolStripMenuItem,
            this.RemoveToolStripMenuItem});
            this.TaskContextMenuStrip.Name = "TaskContextMenuStrip";
            resources.ApplyResources(this.TaskContextMenuStrip, "TaskContextMenuStrip");
            // 
            // AddToolStripMenuItem
            // 
            this.AddToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.add_mp;
            this.AddToolStripMenuItem.Name = "AddToolStripMenuItem";
            resources.ApplyResources(this.AddToolStripMenuItem, "AddToolStripMenuItem");
            this.AddToolStripMenuItem.Click += new System.EventHandler(this.AddAction_Click);
            // 
            // EditToolStripMenuItem
            // 
            resources.ApplyResources(this.EditToolStripMenuItem, "EditToolStripMenuItem");
            this.EditToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.edit_mp;
            this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            this.EditToolStripMenuItem.Click += new System.EventHandler(this.EditAction_Click);
            // 
            // CopyToolStripMenuItem
            // 
            resources.ApplyResources(this.CopyToolStripMenuItem, "CopyToolStripMenuItem");
            this.CopyToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.copy;
            this.CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
            this.CopyToolStripMenuItem.Click += new System.EventHandler(this.CopyAction_Click);
            // 
            // RemoveToolStripMenuItem
            // 
            resources.ApplyResources(this.RemoveToolStripMenuItem, "RemoveToolStripMenuItem");
            this.RemoveToolStripMenuItem.Image = global::RouterManualControl.Properties.Resources.delete_mp;
            this.RemoveToolStripMenuItem.Name = "RemoveToolStripMenuItem";
            this.RemoveToolStripMenuItem.Click += new System.EventHandler(this.RemoveAction_Click);
            // 
            // ApplyBtn
            // 
            resources.ApplyResources(this.ApplyBtn, "ApplyBtn");
            this.ApplyBtn.Name = "ApplyBtn";
            this.ApplyBtn.UseVisualStyleBackColor = true;
            this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
            // 
            // CancelBtn
            // 
            resources.ApplyResources(this.CancelBtn, "CancelBtn");
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.DescriptionTextBox);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // DescriptionTextBox
            // 
            resources.ApplyResources(this.DescriptionTextBox, "DescriptionTextBox");
            this.DescriptionTextBox.Name = "DescriptionTextBox";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.DateEndCheckBox);
            this.groupBox3.Controls.Add(this.TemplateTypeComboBox);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.TemplateEndDateTimePicker);
            this.groupBox3.Controls.Add(this.TemplateStartDateTimePicker);
            this.groupBox3.Controls.Add(this.DateStartCheckBox);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // DateEndCheckBox
            // 
            resources.ApplyResources(this.DateEndCheckBox, "DateEndCheckBox");
            this.DateEndCheckBox.Name = "DateEndCheckBox";
            this.DateEndCheckBox.UseVisualStyleBackColor = true;
            this.DateEndCheckBox.CheckedChanged += new System.EventHandler(this.OnDateEndChackedChange);
            // 
            // TemplateTypeComboBox
            // 
            this.TemplateTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TemplateTypeComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.TemplateTypeComboBox, "TemplateTypeComboBox");
            this.TemplateTypeComboBox.Name = "TemplateTypeComboBox";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // TemplateEndDateTimePicker
            // 
            resources.ApplyResources(this.TemplateEndDateTimePicker, "TemplateEndDateTimePicker");
            this.TemplateEndDateTimePicker.Name = "TemplateEndDateTimePicker";
            // 
            // TemplateStartDateTimePicker
            // 
            resources.ApplyResources(this.TemplateStartDateTimePicker, "TemplateStartDateTimePicker");
            this.TemplateStartDateTimePicker.Name = "TemplateStartDateTimePicker";
            // 
            // DateStartCheckBox
            // 
            resources.ApplyResources(this.DateStartCheckBox, "DateStartCheckBox");
            this.DateStartCheckBox.Name = "DateStartCheckBox";
            this.DateStartCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.SundayCheckBox);
            this.groupBox4.Controls.Add(this.SaturdayCheckBox);
            this.groupBox4.Controls.Add(this.FridayCheckBox);
            this.groupBox4.Controls.Add(this.ThursdayCheckBox);
            this.groupBox4.Controls.Add(this.WednesdayCheckBox);
            this.groupBox4.Controls.Add(this.TuesdayCheckBox);
            this.groupBox4.Controls.Add(this.MondayCheckBox);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // SundayCheckBox
            // 
            resources.ApplyResources(this.SundayCheckBox, "SundayCheckBox");
            this.SundayCheckBox.ForeColor = System.Drawing.Color.OrangeRed;
            this.SundayCheckBox.Name = "SundayCheckBox";
            this.SundayCheckBox.Tag = "64";
            this.SundayCheckBox.UseVisualStyleBackColor = true;
            this.SundayCheckBox.CheckedChanged += new System.EventHandler(this.OnWeekDayCheckedChanged);
            // 
            // SaturdayCheckBox
            // 
            resources.ApplyResources(this.SaturdayCheckBox, "SaturdayCheckBox");
            this.SaturdayCheckBox.ForeColor = System.Drawing.Color.OrangeRed;
            this.SaturdayCheckBox.Name = "SaturdayCheckBox";
            this.SaturdayCheckBox.Tag = "32";
            this.SaturdayCheckBox.UseVisualStyleBackColor = true;
            this.SaturdayCheckBox.CheckedChanged += new System.EventHandler(this.OnWeekDayCheckedChanged);
            // 
            // FridayCheckBox
            // 
            resources.ApplyResources(this.FridayCheckBox, "FridayCheckBox");
            this.FridayCheckBox.Name = "FridayCheckBox";
            this.FridayCheckBox.Tag = "16";
            this.FridayCheckBox.UseVisualStyleBackColor = true;
            this.FridayCheckBox.CheckedChanged += new System.EventHandler(this.OnWeekDayCheckedChanged);
            // 
            // ThursdayCheckBox
            // 
            resources.ApplyResources(this.ThursdayCheckBox, "ThursdayCheckBox");
            this.ThursdayCheckBox.Name = "ThursdayCheckBox";
            this.ThursdayCheckBox.Tag = "8";
            this.ThursdayCheckBox.UseVisualStyleBackColor = true;
            this.ThursdayCheckBox.CheckedChanged += new System.EventHandler(this.OnWeekDayCheckedChanged);
            // 
            // WednesdayCheckBox
            // 
            resources.ApplyResources(this.WednesdayCheckBox, "WednesdayCheckBox");
            this.WednesdayCheckBox.Name = "WednesdayCheckBox";
            this.WednesdayCheckBox.Tag = "4";
            this.WednesdayCheckBox.UseVisualStyleBackColor = true;
            this.WednesdayCheckBox.CheckedChanged += new System.EventHandler(this.OnWeekDayCheckedChanged);
            // 
            // TuesdayCheckBox
            // 
            resources.ApplyResources(this.TuesdayCheckBox, "TuesdayCheckBox");
            this.TuesdayCheckBox.Name = "TuesdayCheckBox";
            this.TuesdayCheckBox.Tag = "2";
            this.TuesdayCheckBox.UseVisualStyleBackColor = true;
            this.TuesdayCheckBox.CheckedChanged += new System.EventHandler(this.OnWeekDayCheckedChanged);
            // 
            // MondayCheckBox
            // 
            resources.ApplyResources(this.MondayCheckBox, "MondayCheckBox");
            this.MondayCheckBox.Name = "MondayCheckBox";
            this.MondayCheckBox.Tag = "1";
            this.MondayCheckBox.UseVisualStyleBackColor = true;
            this.MondayCheckBox.CheckedChanged += new System.EventHandler(this.OnWeekDayCheckedChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.ApplyBtn);
            this.Controls.Add(this.ActionsDataGridView);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TemplateEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ActionsDataGridView)).EndInit();
            this.TaskContextMenuStrip.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Holds the components created with it, here the task context menu, so Dispose can release
        /// them together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox NameTextBox;
        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// Read-only, full-row selection grid whose rows come only from UpdateActionsList; users
        /// cannot add or delete rows directly.
        /// </summary>
        private System.Windows.Forms.DataGridView ActionsDataGridView;
        private System.Windows.Forms.Button ApplyBtn;
        /// <summary>
        /// Closes the dialog with Cancel through its DialogResult, without a click handler, so no
        /// template value changes.
        /// </summary>
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.ToolStripButton AddAction;
        private System.Windows.Forms.ToolStripButton EditAction;
        private System.Windows.Forms.ToolStripButton RemoveAction;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox DescriptionTextBox;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.DateTimePicker TemplateStartDateTimePicker;
        private System.Windows.Forms.CheckBox DateStartCheckBox;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox SundayCheckBox;
        private System.Windows.Forms.CheckBox SaturdayCheckBox;
        private System.Windows.Forms.CheckBox FridayCheckBox;
        private System.Windows.Forms.CheckBox ThursdayCheckBox;
        private System.Windows.Forms.CheckBox WednesdayCheckBox;
        private System.Windows.Forms.CheckBox TuesdayCheckBox;
        private System.Windows.Forms.CheckBox MondayCheckBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip TaskContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem AddToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem RemoveToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn ConnectionName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.DataGridViewTextBoxColumn StartTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn CommutationType;
        private System.Windows.Forms.DataGridViewTextBoxColumn Action;
        private System.Windows.Forms.ToolStripButton CopyAction;
        private System.Windows.Forms.ToolStripMenuItem CopyToolStripMenuItem;
        private System.Windows.Forms.DateTimePicker TemplateEndDateTimePicker;
        private System.Windows.Forms.ComboBox TemplateTypeComboBox;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Its CheckedChanged enables the end picker, and its state decides whether Apply stores an
        /// end date or null.
        /// </summary>
        private System.Windows.Forms.CheckBox DateEndCheckBox;
        #endregion
    }
}
