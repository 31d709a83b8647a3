using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MatrixTypes;
using RouterManualControl.Properties;

namespace RouterManualControl.Templates
{
    /// <summary>
    /// The action view of a task or a button that connects an input to an output: both are picked
    /// from the matrix configuration.
    /// </summary>
    public class CommutationCtrl : UserControl, ITaskActionView
    {
        private readonly ICommutationAction taskAction;
        private readonly ComboBox InputComboBox = new ComboBox();
        private readonly ComboBox OutputComboBox = new ComboBox();

        public CommutationCtrl(ITaskAction action, List<MatrixPin> matrixConfig)
        {
            // Any other action type (or none) is replaced by a new commutation action.
            taskAction = (action as ICommutationAction) ?? new CommutationAction(Guid.NewGuid().ToString());

            List<MatrixPin> inputs = matrixConfig.FindAll(pin => pin.InputType == InputType.Input);
            List<MatrixPin> outputs = matrixConfig.FindAll(pin => pin.InputType == InputType.Output);
            AddPinChoice("Input", InputComboBox, inputs, taskAction.InputPin, 6);
            AddPinChoice("Output", OutputComboBox, outputs, taskAction.OutputPin, 56);
            Size = new Size(270, 110);
        }

        private void AddPinChoice(string title, ComboBox box, List<MatrixPin> pins, MatrixPin selected, int top)
        {
            Controls.Add(new Label { Text = title, Location = new Point(3, top), AutoSize = true });
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Location = new Point(3, top + 20);
            box.Width = 260;
            box.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            Controls.Add(box);
            box.DataSource = pins;
            box.DisplayMember = "UserName";
            box.ValueMember = "Id";
            box.SelectedItem = pins.Find(pin => selected != null && pin.Id == selected.Id);
        }

        /// <summary>
        /// Reading the action writes the chosen pins into it; a pin not chosen is null.
        /// </summary>
        public ITaskAction TaskAction
        {
            get
            {
                taskAction.InputPin = InputComboBox.SelectedItem as MatrixPin;
                taskAction.OutputPin = OutputComboBox.SelectedItem as MatrixPin;
                taskAction.Action = MixAction.SetConn;
                return taskAction;
            }
        }
    }
}
