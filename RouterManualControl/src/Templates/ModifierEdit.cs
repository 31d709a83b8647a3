using System;
using System.Drawing;
using System.Windows.Forms;
using RouterManualControl.Properties;

namespace RouterManualControl.Templates
{
    /// <summary>
    /// Edits a schedule modifier: the name, description and start time of a switching in the
    /// schedule, and its action (commutation, preset or macro, through the task editor). The
    /// modifier changes only on OK.
    /// </summary>
    public class ModifierEdit : Form
    {
        private readonly IMatrixControl matrixCtrl;
        private readonly ScheduleModifierItem modifier;
        private ITaskAction action;

        private readonly TextBox NameTextBox = new TextBox();
        private readonly TextBox DescriptionTextBox = new TextBox();
        private readonly DateTimePicker StartTimePicker = new DateTimePicker();
        private readonly Label ActionLabel = new Label();
        private readonly Button ActionButton = new Button();
        private readonly Button ApplyBtn = new Button();
        private readonly Button CancelBtn = new Button();

        public ModifierEdit(IMatrixControl matrix, ScheduleModifierItem item)
        {
            matrixCtrl = matrix;
            modifier = item;
            action = item.Action;

            Text = Resources.Commutation;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(360, 250);
            ShowInTaskbar = false;

            int top = 8;
            AddRow("Name", NameTextBox, ref top);
            AddRow("Description", DescriptionTextBox, ref top);
            StartTimePicker.Format = DateTimePickerFormat.Custom;
            StartTimePicker.CustomFormat = "dd.MM.yyyy HH:mm:ss";
            AddRow("Start time", StartTimePicker, ref top);

            ActionLabel.Location = new Point(8, top + 4);
            ActionLabel.Size = new Size(300, 20);
            ActionButton.Image = Resources.edit_mp;
            ActionButton.Location = new Point(320, top);
            ActionButton.Size = new Size(28, 28);
            ActionButton.Click += ActionButton_Click;
            Controls.Add(ActionLabel);
            Controls.Add(ActionButton);

            ApplyBtn.Text = "OK";
            ApplyBtn.Location = new Point(190, 215);
            ApplyBtn.Click += ApplyBtn_Click;
            CancelBtn.Text = "Cancel";
            CancelBtn.Location = new Point(275, 215);
            CancelBtn.DialogResult = DialogResult.Cancel;
            Controls.Add(ApplyBtn);
            Controls.Add(CancelBtn);
            CancelButton = CancelBtn;

            NameTextBox.Text = item.UserName;
            DescriptionTextBox.Text = item.Description;
            StartTimePicker.Value = item.StartTime < DateTimePicker.MinimumDateTime ? DateTime.Now : item.StartTime;
            UpdateActionLabel();
        }

        private void AddRow(string title, Control control, ref int top)
        {
            Controls.Add(new Label { Text = title, Location = new Point(8, top), AutoSize = true });
            control.Location = new Point(8, top + 18);
            control.Width = 340;
            Controls.Add(control);
            top += 48;
        }

        /// <summary>
        /// A modifier without an action disables the switching it stands for.
        /// </summary>
        private void UpdateActionLabel()
        {
            ActionLabel.Text = action != null ? action.ActionName + ": " + action.UserName : Resources.Disabled;
        }

        private void ActionButton_Click(object sender, EventArgs e)
        {
            TaskEditor editor = action != null ? new TaskEditor(action, matrixCtrl) : new TaskEditor(matrixCtrl);
            if (editor.ShowDialog(this) != DialogResult.OK)
                return;

            action = editor.TaskAction;
            UpdateActionLabel();
        }

        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            string name = NameTextBox.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                MessageBox.Show(Resources.RequestToSpecifyElemName, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            modifier.UserName = name;
            modifier.Description = DescriptionTextBox.Text.Trim();
            modifier.StartTime = StartTimePicker.Value;
            modifier.Action = action;
            DialogResult = DialogResult.OK;
        }
    }
}
