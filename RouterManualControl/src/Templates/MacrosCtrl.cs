using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MatrixTypes;
using RouterManualControl.Properties;

namespace RouterManualControl.Templates
{
    /// <summary>
    /// The action view of a task or a button that runs a macro: the macro is picked from the
    /// active matrix's macros.
    /// </summary>
    public class MacrosCtrl : UserControl, ITaskActionView
    {
        private readonly IMacrosAction taskAction;
        private readonly ComboBox MacrosComboBox = new ComboBox();

        public MacrosCtrl(IMatrixControl matrixCtrl, ITaskAction action)
        {
            // Any other action type is replaced by a new macro action with a fresh id.
            taskAction = (action as IMacrosAction) ?? new MacrosAction(Guid.NewGuid().ToString());

            var label = new Label { Text = Resources.Macro, Location = new Point(3, 6), AutoSize = true };
            MacrosComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            MacrosComboBox.Location = new Point(3, 26);
            MacrosComboBox.Width = 260;
            MacrosComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            Controls.Add(label);
            Controls.Add(MacrosComboBox);
            Size = new Size(270, 60);

            List<ICustomItem> macros = new List<ICustomItem>(matrixCtrl.MacrosManager.Items.Collections());
            MacrosComboBox.DataSource = macros;
            MacrosComboBox.DisplayMember = "UserName";
            MacrosComboBox.ValueMember = "Id";
            // Matched by id: the list is rebuilt from the macros manager on each opening.
            MacrosComboBox.SelectedItem = macros.Find(item => taskAction.Macros != null && item.Id == taskAction.Macros.Id);
        }

        /// <summary>
        /// Reading the action writes the chosen macro into it; with nothing chosen it is null.
        /// </summary>
        public ITaskAction TaskAction
        {
            get
            {
                taskAction.Macros = MacrosComboBox.SelectedItem as MacrosItem;
                return taskAction;
            }
        }
    }
}
