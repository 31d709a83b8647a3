/*
 * A modal dialog that edits one indicator's name, watched pin and appearance. The pin list is
 * filled from the matrix's input or output pins, depending on the checked radio button. Appearance
 * edits go to a cloned settings object that only Save writes back. Save checks for a non-empty
 * name and a selected pin before it sets DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using D3API.Common;
using D3API.Common.Forms;
using Solrovan;
using MatrixTypes;
using RouterManualControl.Properties;

namespace RouterManualControl.Layout
{
    public class IndicatorSettings : Form
    {
        private IIndicatorData indicatorData;
        private IIndicatorSettings indicatorSettings;
        private IMatrixControl matrixCtrl;

        private IContainer components;
        private Button SaveButton;
        private Button CancelBtn;
        private Label label1;
        private TextBox IndicatorNameTextBox;
        private ComboBox InputPinComboBox;
        private RadioButton InputsRadioButton;
        private RadioButton OutputsRadioButton;
        private Label label2;
        private GroupBox groupBox1;
        private Label DesignLabel;
        private Button DesignBtn;
        private Label label3;

        public IndicatorSettings(IMatrixControl matrix, IIndicatorData indicator)
        {
            InitializeComponent();
            matrixCtrl = matrix;
            indicatorData = indicator;
            // Edits go to this clone; the indicator keeps its old settings unless Save succeeds.
            indicatorSettings = (IIndicatorSettings)indicatorData.IndicatorSettings.Clone();

            IndicatorNameTextBox.Text = indicatorData.UserName;

            // The tags carry the pin direction that OnCheckedChanged reads to choose which pin
            // list to load.
            InputsRadioButton.Tag = InputType.Input;
            OutputsRadioButton.Tag = InputType.Output;

            InputPinComboBox.DisplayMember = "UserName";
            InputPinComboBox.ValueMember = "Id";

            // Checking a radio button raises CheckedChanged, which fills the combo box. The
            // selection that follows depends on that list already being loaded. Any direction
            // other than Input selects outputs.
            if (indicatorData.Pin.InputType == InputType.Input)
            {
                InputsRadioButton.Checked = true;
            }
            else
            {
                OutputsRadioButton.Checked = true;
            }
            InputPinComboBox.SelectedItem = indicatorData.Pin;
            UpdateDisignLabel();
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            string name = IndicatorNameTextBox.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                MessageBox.Show(Resources.RequestToSpecifyIndicatorName, Resources.Information,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            indicatorData.UserName = name;

            var input = InputPinComboBox.SelectedItem as MatrixPin;
            if (input == null)
            {
                MessageBox.Show(Resources.RequestToSelectInput, Resources.Information,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            indicatorData.Pin = input;
            indicatorData.IndicatorSettings = indicatorSettings;

            // Setting DialogResult closes the modal dialog with OK; the early returns leave it
            // open.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Both radio buttons raise this on every switch; only the newly checked one reloads the
        /// list, so it is rebuilt once.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs e)
        {
            var control = sender as RadioButton;
            if (control == null)
                return;

            if (!control.Checked)
                return;

            InputType inputType = (InputType)control.Tag;
            RefreshComboBox(inputType == InputType.Input
                                 ? matrixCtrl.GetInputPins()
                                 : matrixCtrl.GetOutputPins());
        }

        private void RefreshComboBox(List<MatrixPin> pins)
        {
            // Clearing drops the current selection, so switching direction requires picking a pin
            // again.
            InputPinComboBox.Items.Clear();

            foreach (MatrixPin pin in pins)
            {
                InputPinComboBox.Items.Add(pin);
            }
        }

        private void DesignBtn_Click(object sender, EventArgs e)
        {
            var settings = new List<ISettingsObject>();
            // The editor works on a further copy, so cancelling it leaves the dialog's settings
            // untouched.
            var indSett = (IIndicatorSettings)indicatorSettings.Clone();

            settings.Add(new SettingsObject(Resources.ButtonSetting_Indicator_DisplayName, indSett, SettingsObjectStates.Present));

            var propertyEditor = new MultiplyPropertyEditor();
            propertyEditor.Text = Resources.IndicatorAppearanceEdit;
            propertyEditor.Tune(settings);

            if (DialogResult.Cancel == propertyEditor.ShowDialog())
                return;

            // On OK, the font is clamped to FontChecker.MaxPixelSize before the copy replaces the
            // pending settings.
            indSett.TextFont = FontChecker.GetFontWithCheckForSize(indSett.TextFont, FontChecker.MaxPixelSize);
            indicatorSettings = indSett;
            UpdateDisignLabel();
        }

        private void UpdateDisignLabel()
        {
            // Shows the font family and color name, drawn in that color as a preview.
            DesignLabel.Text = string.Format(Resources.FontWithTextColor, indicatorSettings.TextFont.FontFamily.Name,
                                                                             indicatorSettings.TextColor.ToString());
            DesignLabel.ForeColor = indicatorSettings.TextColor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Cancel button closes the dialog through its DialogResult with no handler. The
        /// drop-down list style limits the choice to the loaded pins, and Sorted orders them by
        /// their displayed names.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(IndicatorSettings));
            SaveButton = new Button();
            CancelBtn = new Button();
            label1 = new Label();
            IndicatorNameTextBox = new TextBox();
            InputPinComboBox = new ComboBox();
            InputsRadioButton = new RadioButton();
            OutputsRadioButton = new RadioButton();
            label2 = new Label();
            groupBox1 = new GroupBox();
            DesignLabel = new Label();
            DesignBtn = new Button();
            label3 = new Label();
            groupBox1.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(SaveButton, "SaveButton");
            SaveButton.Name = "SaveButton";
            SaveButton.UseVisualStyleBackColor = true;
            SaveButton.Click += SaveButton_Click;

            CancelBtn.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(CancelBtn, "CancelBtn");
            CancelBtn.Name = "CancelBtn";
            CancelBtn.UseVisualStyleBackColor = true;

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(IndicatorNameTextBox, "IndicatorNameTextBox");
            IndicatorNameTextBox.Name = "IndicatorNameTextBox";

            InputPinComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            InputPinComboBox.FormattingEnabled = true;
            resources.ApplyResources(InputPinComboBox, "InputPinComboBox");
            InputPinComboBox.Name = "InputPinComboBox";
            InputPinComboBox.Sorted = true;

            resources.ApplyResources(InputsRadioButton, "InputsRadioButton");
            InputsRadioButton.Name = "InputsRadioButton";
            InputsRadioButton.TabStop = true;
            InputsRadioButton.UseVisualStyleBackColor = true;
            InputsRadioButton.CheckedChanged += OnCheckedChanged;

            resources.ApplyResources(OutputsRadioButton, "OutputsRadioButton");
            OutputsRadioButton.Name = "OutputsRadioButton";
            OutputsRadioButton.TabStop = true;
            OutputsRadioButton.UseVisualStyleBackColor = true;
            OutputsRadioButton.CheckedChanged += OnCheckedChanged;

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            groupBox1.Controls.Add(DesignLabel);
            groupBox1.Controls.Add(DesignBtn);
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;

            resources.ApplyResources(DesignLabel, "DesignLabel");
            DesignLabel.Name = "DesignLabel";

            resources.ApplyResources(DesignBtn, "DesignBtn");
            DesignBtn.Name = "DesignBtn";
            DesignBtn.UseVisualStyleBackColor = true;
            DesignBtn.Click += DesignBtn_Click;

            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label3);
            Controls.Add(groupBox1);
            Controls.Add(label2);
            Controls.Add(InputPinComboBox);
            Controls.Add(OutputsRadioButton);
            Controls.Add(InputsRadioButton);
            Controls.Add(IndicatorNameTextBox);
            Controls.Add(label1);
            Controls.Add(CancelBtn);
            Controls.Add(SaveButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "IndicatorSettings";
            ShowIcon = false;
            ShowInTaskbar = false;
            groupBox1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
