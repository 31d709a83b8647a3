using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using MatrixTypes;
using RouterManualControl.Properties;
using RouterManualControl.Templates;
using D3API.Common;
using D3API.Common.Forms;

namespace RouterManualControl.Layout
{
	public class ButtonSettings : Form
	{
        /////////////////////////////////////////////////////////////////////////
        #region Local Data

        IButtonData buttonData;

        IMatrixControl matrixCtrl;
        IButtonSettings buttonSettings;
        IButtonGroupSettings buttonGroupSettings;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Button SaveButton;
        private Button button2;
        private Label label1;
        private TextBox NameTextBox;
        private GroupBox ActionGroupBox;
        private GroupBox groupBox2;
        private RadioButton MacrosRadioButton;
        private RadioButton PresetRadioButton;
        private RadioButton CommutationRadioButton;
        private Button DesignBtn;
        private GroupBox ButtonDesignGroupBox;
        private Button PreviewTestButton;
        private Label PreviewLabel;
        private Timer FormTimer;
        private RadioButton LocalSettingsRadioButton;
        private RadioButton GroupSettingsRadioButton;

        #endregion

        public ButtonSettings(IMatrixControl matrix, IButtonData btnDt, IButtonGroupSettings groupSettings)
		{
			InitializeComponent();

            matrixCtrl = matrix;

            buttonData = btnDt;
            buttonSettings = (IButtonSettings)btnDt.ButtonSettings.Clone();
            buttonGroupSettings = groupSettings;

			ITaskAction action = buttonData.Action != null ? (ITaskAction)buttonData.Action.Clone() : null;

			NameTextBox.Text = buttonData.UserName;

			if (buttonData.Action == null)
			{
				CommutationRadioButton.Checked = true;
                UpdateActionControl(new CommutationCtrl(action, matrixCtrl.GetMatrixConfig()));
			}

            if (buttonData.Action is ICommutationAction)
            {
                CommutationRadioButton.Checked = true;
                UpdateActionControl(new CommutationCtrl(action, matrixCtrl.GetMatrixConfig()));
            }
            else if (buttonData.Action is IPresetAction)
            {
                PresetRadioButton.Checked = true;
                UpdateActionControl(new PresetCtrl(matrixCtrl, action));
            }
            else if (buttonData.Action is IMacrosAction)
            {
                MacrosRadioButton.Checked = true;
                UpdateActionControl(new MacrosCtrl(matrixCtrl, action));
            }

            LocalSettingsRadioButton.Checked = buttonSettings.OverrideCmnSettings;
            GroupSettingsRadioButton.Checked = !buttonSettings.OverrideCmnSettings;

            UpdateButtonPreview();
		}

        private void OnActionTypeSelect(object sender, EventArgs e)
        {
            ITaskAction action = buttonData.Action != null ? (ITaskAction)buttonData.Action.Clone() : null;
            RadioButton radio  =(RadioButton)sender;
            switch (Convert.ToInt32(radio.Tag))
            {
                case 0:
                    UpdateActionControl(new CommutationCtrl(action, matrixCtrl.GetMatrixConfig()));
                    break;
                
                case 1:
                    UpdateActionControl(new PresetCtrl(matrixCtrl, action));
                    break;

                case 2:
                    UpdateActionControl(new MacrosCtrl(matrixCtrl, action));
                    break;
            }
        }

        private void UpdateActionControl(UserControl control)
        {
            ActionGroupBox.Controls.Clear();
            ActionGroupBox.Controls.Add(control);
        }

        private ITaskAction GetTaskAction()
        {
            if (ActionGroupBox.Controls.Count == 0) { return null; }
            return ((ITaskActionView)ActionGroupBox.Controls[0]).TaskAction;
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            string btnName = NameTextBox.Text.Trim();

            if (string.IsNullOrEmpty(btnName))
            {
                MessageBox.Show(Resources.RequestToSpecifyButtonName, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            ITaskAction action = GetTaskAction();
            if (action == null)
            {
                MessageBox.Show(Resources.RequestToSelectAction, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            ICommutationAction commutAct = action as ICommutationAction;
            if (commutAct != null)
            {
                if (commutAct.InputPin == null) 
                {
                    MessageBox.Show(Resources.RequestToSelectInput, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                if (commutAct.OutputPin == null)
                {
                    MessageBox.Show(Resources.RequestToSelectOutput, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }

            IPresetAction presetAct = action as IPresetAction;
            if (presetAct != null && presetAct.Preset == null)
            {
                MessageBox.Show(Resources.RequestToSelectPreset, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            IMacrosAction macrosAct = action as IMacrosAction;
            if (macrosAct != null && macrosAct.Macros == null)
            {
                MessageBox.Show(Resources.RequestToSelectMacro, Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            buttonData.UserName        = btnName;
            buttonData.Action          = action;
            buttonData.ButtonSettings  = buttonSettings;
            
            DialogResult = DialogResult.OK;
        }

        private void DesignBtn_Click(object sender, EventArgs e)
        {
            List<ISettingsObject> objects = new List<ISettingsObject>();

            IButtonSettings bts = (IButtonSettings)buttonSettings.Clone();
            objects.Add(new SettingsObject(Resources.ButtonSetting_Category, bts, SettingsObjectStates.Present));

            MultiplyPropertyEditor editor  = new MultiplyPropertyEditor();
            editor.              Text      = Resources.ButtonAppearanceEdit;
            editor.              Tune(objects);

            if (DialogResult.Cancel == editor.ShowDialog()) { return; }

            bts.TextFont  = FontChecker.GetFontWithCheckForSize(bts.TextFont, FontChecker.MaxPixelSize);
            buttonSettings = bts;

            UpdateButtonPreview();

            LocalSettingsRadioButton.Checked = buttonSettings.OverrideCmnSettings;
            GroupSettingsRadioButton.Checked = !buttonSettings.OverrideCmnSettings;
        }

        private void UpdateButtonPreview()
        {
            PreviewTestButton.FlatStyle = buttonSettings.ButtonType == ButtonType.Button? FlatStyle.Standard : FlatStyle.Flat;
            PreviewTestButton.Enabled   = buttonSettings.ButtonType == ButtonType.Button;

            PreviewTestButton.Font      = buttonSettings.OverrideCmnSettings? buttonSettings.TextFont    : buttonGroupSettings.TextFont;
            PreviewTestButton.ForeColor = buttonSettings.OverrideCmnSettings? buttonSettings.TextColor   : buttonGroupSettings.TextColor;
            PreviewTestButton.BackColor = buttonSettings.OverrideCmnSettings? buttonSettings.ButtonColor : buttonGroupSettings.ButtonColor;
            
            FormTimer.Enabled           = buttonSettings.ButtonType == ButtonType.IndicatorState;
        }

        private void OnTimeTick(object sender, EventArgs e)
        {
            PreviewTestButton.BackColor = PreviewTestButton.BackColor == buttonSettings.HighlightColor? buttonSettings.ButtonColor : buttonSettings.HighlightColor;
        }

        private void OnButtonSettingsChange(object sender, EventArgs e)
        {
            RadioButton radio = (RadioButton)sender;
            if (radio == LocalSettingsRadioButton) { buttonSettings.OverrideCmnSettings = true; }
            if (radio == GroupSettingsRadioButton) { buttonSettings.OverrideCmnSettings = false; }

            UpdateButtonPreview();
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonSettings));
            this.SaveButton = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.NameTextBox = new System.Windows.Forms.TextBox();
            this.ActionGroupBox = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.MacrosRadioButton = new System.Windows.Forms.RadioButton();
            this.PresetRadioButton = new System.Windows.Forms.RadioButton();
            this.CommutationRadioButton = new System.Windows.Forms.RadioButton();
            this.DesignBtn = new System.Windows.Forms.Button();
            this.ButtonDesignGroupBox = new System.Windows.Forms.GroupBox();
            this.LocalSettingsRadioButton = new System.Windows.Forms.RadioButton();
            this.GroupSettingsRadioButton = new System.Windows.Forms.RadioButton();
            this.PreviewTestButton = new System.Windows.Forms.Button();
            this.PreviewLabel = new System.Windows.Forms.Label();
            this.FormTimer = new System.Windows.Forms.Timer(this.components);
            this.groupBox2.SuspendLayout();
            this.ButtonDesignGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // SaveButton
            // 
            resources.ApplyResources(this.SaveButton, "SaveButton");
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // NameTextBox
            // 
            resources.ApplyResources(this.NameTextBox, "NameTextBox");
            this.NameTextBox.Name = "NameTextBox";
            // 
            // ActionGroupBox
            // 
            resources.ApplyResources(this.ActionGroupBox, "ActionGroupBox");
            this.ActionGroupBox.Name = "ActionGroupBox";
            this.ActionGroupBox.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.MacrosRadioButton);
            this.groupBox2.Controls.Add(this.PresetRadioButton);
            this.groupBox2.Controls.Add(this.CommutationRadioButton);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // MacrosRadioButton
            // 
            resources.ApplyResources(this.MacrosRadioButton, "MacrosRadioButton");
            this.MacrosRadioButton.Name = "MacrosRadioButton";
            this.MacrosRadioButton.TabStop = true;
            this.MacrosRadioButton.Tag = "2";
            this.MacrosRadioButton.UseVisualStyleBackColor = true;
            this.MacrosRadioButton.Click += new System.EventHandler(this.OnActionTypeSelect);
            // 
            // PresetRadioButton
            // 
            resources.ApplyResources(this.PresetRadioButton, "PresetRadioButton");
            this.PresetRadioButton.Name = "PresetRadioButton";
            this.PresetRadioButton.TabStop = true;
            this.PresetRadioButton.Tag = "1";
            this.PresetRadioButton.UseVisualStyleBackColor = true;
            this.PresetRadioButton.Click += new System.EventHandler(this.OnActionTypeSelect);
            // 
            // CommutationRadioButton
            // 
            resources.ApplyResources(this.CommutationRadioButton, "CommutationRadioButton");
            this.CommutationRadioButton.Name = "CommutationRadioButton";
            this.CommutationRadioButton.TabStop = true;
            this.CommutationRadioButton.Tag = "0";
            this.CommutationRadioButton.UseVisualStyleBackColor = true;
            this.CommutationRadioButton.Click += new System.EventHandler(this.OnActionTypeSelect);
            // 
            // DesignBtn
            // 
            resources.ApplyResources(this.DesignBtn, "DesignBtn");
            this.DesignBtn.Name = "DesignBtn";
            this.DesignBtn.UseVisualStyleBackColor = true;
            this.DesignBtn.Click += new System.EventHandler(this.DesignBtn_Click);
            // 
            // ButtonDesignGroupBox
            // 
            resources.ApplyResources(this.ButtonDesignGroupBox, "ButtonDesignGroupBox");
            this.ButtonDesignGroupBox.Controls.Add(this.LocalSettingsRadioButton);
            this.ButtonDesignGroupBox.Controls.Add(this.GroupSettingsRadioButton);
            this.ButtonDesignGroupBox.Controls.Add(this.PreviewTestButton);
            this.ButtonDesignGroupBox.Controls.Add(this.PreviewLabel);
            this.ButtonDesignGroupBox.Controls.Add(this.DesignBtn);
            this.ButtonDesignGroupBox.Name = "ButtonDesignGroupBox";
            this.ButtonDesignGroupBox.TabStop = false;
            // 
            // LocalSettingsRadioButton
            // 
            resources.ApplyResources(this.LocalSettingsRadioButton, "LocalSettingsRadioButton");
            this.LocalSettingsRadioButton.Name = "LocalSettingsRadioButton";
            this.LocalSettingsRadioButton.UseVisualStyleBackColor = true;
            this.LocalSettingsRadioButton.CheckedChanged += new System.EventHandler(this.OnButtonSettingsChange);
            // 
            // GroupSettingsRadioButton
            // 
            resources.ApplyResources(this.GroupSettingsRadioButton, "GroupSettingsRadioButton");
            this.GroupSettingsRadioButton.Checked = true;
            this.GroupSettingsRadioButton.Name = "GroupSettingsRadioButton";
            this.GroupSettingsRadioButton.TabStop = true;
            this.GroupSettingsRadioButton.UseVisualStyleBackColor = true;
            this.GroupSettingsRadioButton.CheckedChanged += new System.EventHandler(this.OnButtonSettingsChange);
            // 
            // PreviewTestButton
            // 
            resources.ApplyResources(this.PreviewTestButton, "PreviewTestButton");
            this.PreviewTestButton.Name = "PreviewTestButton";
            this.PreviewTestButton.UseVisualStyleBackColor = true;
            // 
            // PreviewLabel
            // 
            resources.ApplyResources(this.PreviewLabel, "PreviewLabel");
            this.PreviewLabel.Name = "PreviewLabel";
            // 
            // FormTimer
            // 
            this.FormTimer.Interval = 1000;
            this.FormTimer.Tick += new System.EventHandler(this.OnTimeTick);
            // 
            // ButtonSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ButtonDesignGroupBox);
            this.Controls.Add(this.ActionGroupBox);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.NameTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.SaveButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ButtonSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ButtonDesignGroupBox.ResumeLayout(false);
            this.ButtonDesignGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	    #endregion
	}
}
