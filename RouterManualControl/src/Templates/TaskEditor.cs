/*
 * Dialog that builds or edits a task action: a description, a start time of day, and one of three
 * action kinds (commutation, preset, macros). Each kind is edited by a user control hosted in
 * ActionGroupBox. The radio buttons' Tag values 0 to 2 choose which control is built. On Apply the
 * hosted control, read as ITaskActionView, supplies the action. Apply checks that the selection
 * each kind needs is made, then writes the description and time and sets DialogResult to OK; the
 * caller reads the result from TaskAction.
 */
using System;
using System.Windows.Forms;
using MatrixTypes;
using RouterManualControl.Controls;
using D3API;

namespace RouterManualControl.Templates
{
	public partial class TaskEditor : Form
	{
		ITaskAction taskAction;
		IMatrixControl matrixCtrl;



		public TaskEditor(IMatrixControl matrix)
		{
            InitializeComponent();

			this.matrixCtrl = matrix;

			CommutationRadioButton.Checked = true;
			// For a new task taskAction is still null here, so the commutation control receives
			// null.
			UpdateActionControl(new CommutationCtrl(taskAction, matrixCtrl.GetMatrixConfig()));
		}



		public TaskEditor(ITaskAction action, IMatrixControl matrix )
		{
			InitializeComponent();

			this.taskAction = action;
			this.matrixCtrl = matrix;

			// This reads taskAction, so it must follow the assignment above.
			UpdateUserSettings();

			// An action matching none of the three interfaces leaves no control hosted, and Apply
			// then shows the select-action warning.
			if (taskAction is ICommutationAction)
			{
				CommutationRadioButton.Checked = true;
				UpdateActionControl(new CommutationCtrl(taskAction, matrixCtrl.GetMatrixConfig()));
			}
			else if (taskAction is IPresetAction)
			{
				PresetRadioButton.Checked = true;
				UpdateActionControl(new PresetCtrl(matrixCtrl, taskAction));
			}
			else if (taskAction is IMacrosAction)   
			{
				MacrosRadioButton.Checked = true;
				UpdateActionControl(new MacrosCtrl(matrixCtrl, taskAction));
			}

            // When editing, the action kind is fixed by the given action and cannot be switched.
            CommutationRadioButton.Enabled = false;
            PresetRadioButton.Enabled = false;
            MacrosRadioButton.Enabled = false;
        }



		public ITaskAction TaskAction
		{
            // Apply replaces this with the hosted control's action before its checks run.
            get { return this.taskAction; }
		}



		private void UpdateUserSettings()
		{
            TaskDescriptionTextBox.Text = taskAction.Description;

            // Only the time of day comes from the action; today's date fills the rest. For
            // example, a StartTime of 08:30:00 gives today at 08:30:00.
            DateTime date = DateTime.Now;
            StartTimePicker.Value = new DateTime(date.Year, date.Month, date.Day, taskAction.StartTime.Hours, taskAction.StartTime.Minutes, taskAction.StartTime.Seconds);
        }



		private void OnActionTypeSelect(object sender, System.EventArgs e)
		{
			// The designer sets the Tags to "0", "1" and "2"; any other value matches no case and
			// changes nothing.
			int actionTypeIndex = Convert.ToInt32(((RadioButton)sender).Tag);

			switch (actionTypeIndex)
			{
				case 0:
					// Each selection builds a fresh control from the current taskAction, so
					// choices made in the previous control are dropped.
					UpdateActionControl(new CommutationCtrl(taskAction, matrixCtrl.GetMatrixConfig()));
					break;
				case 1:
					UpdateActionControl(new PresetCtrl(matrixCtrl, taskAction));
					break;
				case 2:
					UpdateActionControl(new MacrosCtrl(matrixCtrl, taskAction));
					break;
			}
		}



		private void UpdateActionControl(System.Windows.Forms.UserControl control)
		{
			// Only one control is hosted at a time, which lets GetTaskAction read Controls[0].
			ActionGroupBox.Controls.Clear();
			ActionGroupBox.Controls.Add(control);
		}



		private ITaskAction GetTaskAction()
		{
			if (ActionGroupBox.Controls.Count == 0)
				return null;

			// The cast requires every hosted control to implement ITaskActionView; for PresetCtrl
			// this read also stores the selected preset.
			return ((ITaskActionView)ActionGroupBox.Controls[0]).TaskAction;
		}

		#region FormsController event handlers

		private void ApplyBtn_Click(object sender, EventArgs e)
		{
			this.taskAction = GetTaskAction();

			if (this.taskAction == null)
			{
				MessageBox.Show(RouterManualControl.Properties.Resources.RequestToSelectAction, RouterManualControl.Properties.Resources.Warning,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// A commutation action needs both pins, a preset action a preset, and a macros action
			// a macro. A failed check shows a message and returns with the dialog still open.
			ICommutationAction action = (this.taskAction as ICommutationAction);

			if (action != null)
			{
				if (action.InputPin == null)
				{
					MessageBox.Show(RouterManualControl.Properties.Resources.RequestToSelectInput, RouterManualControl.Properties.Resources.Information,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				if (action.OutputPin == null)
				{
					MessageBox.Show(RouterManualControl.Properties.Resources.RequestToSelectOutput, RouterManualControl.Properties.Resources.Information,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}

			IPresetAction presetAction = (this.taskAction as IPresetAction);

			if ((presetAction != null) && (presetAction.Preset == null))
			{
				MessageBox.Show(RouterManualControl.Properties.Resources.RequestToSelectPreset, RouterManualControl.Properties.Resources.Information,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			IMacrosAction macrosAction = (this.taskAction as IMacrosAction);

            if ((macrosAction != null) && (macrosAction.Macros == null))
			{
				MessageBox.Show(RouterManualControl.Properties.Resources.RequestToSelectMacro, RouterManualControl.Properties.Resources.Information,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			this.taskAction.Description = TaskDescriptionTextBox.Text.Trim();
            // Only the time of day is stored; a picker value at 14:05:00 gives a StartTime of
            // 14:05:00.
            this.taskAction.StartTime = StartTimePicker.Value.TimeOfDay;
			// ApplyBtn has no DialogResult of its own, so the modal form closes only here, after
			// every check passes.
			this.DialogResult = DialogResult.OK;
		}



		#endregion

	}
}
