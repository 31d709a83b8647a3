using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MatrixTypes;
using RouterManualControl.Properties;

namespace RouterManualControl
{
    /// <summary>
    /// Edits a preset: its name and its connections (an input to an output each). The preset
    /// changes only on Apply, after the name check; the dialog closes when the save succeeds.
    /// </summary>
    public class PresetEdit : Form
    {
        public event CheckPresetName OnCheckPresetName;
        public event TryToSavePreset OnTryToSavePreset;

        private readonly IMatrixControl matrixCtrl;
        private readonly PresetItem presetItem;
        private readonly List<Commutation> commutations = new List<Commutation>();
        private readonly IAcyncResult asyncResult = new AcyncResult();

        private readonly TextBox PresetNameEditBox = new TextBox();
        private readonly DataGridView CommutationGridView = new DataGridView();
        private readonly Button AddButton = new Button();
        private readonly Button RemoveButton = new Button();
        private readonly Button ApplyBtn = new Button();
        private readonly Button CancelBtn = new Button();

        public PresetEdit(IMatrixControl matrix, PresetItem item)
        {
            matrixCtrl = matrix;
            presetItem = item;
            foreach (Commutation commutation in item.CommutationList)
                commutations.Add((Commutation)commutation.Clone());

            InitializeComponent();
            PresetNameEditBox.Text = item.UserName;
            UpdateCommutationList();
            asyncResult.OnAcyncResultEvent += OnAcyncResultEvent;
        }

        private void InitializeComponent()
        {
            Text = Resources.Preset;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 380);
            ShowInTaskbar = false;

            PresetNameEditBox.Dock = DockStyle.Top;

            CommutationGridView.Dock = DockStyle.Fill;
            CommutationGridView.AutoGenerateColumns = false;
            CommutationGridView.AllowUserToAddRows = false;
            CommutationGridView.ReadOnly = true;
            CommutationGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            CommutationGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            CommutationGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "InputName", DataPropertyName = "InputName", HeaderText = "Input" });
            CommutationGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "OutputName", DataPropertyName = "OutputName", HeaderText = "Output" });

            AddButton.Image = Resources.add_mp;
            AddButton.Size = new Size(28, 28);
            AddButton.Click += AddButton_Click;
            RemoveButton.Image = Resources.delete_mp;
            RemoveButton.Size = new Size(28, 28);
            RemoveButton.Click += RemoveButton_Click;
            ApplyBtn.Text = "OK";
            ApplyBtn.Click += ApplyBtn_Click;
            CancelBtn.Text = "Cancel";
            CancelBtn.DialogResult = DialogResult.Cancel;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { CancelBtn, ApplyBtn, RemoveButton, AddButton });

            Controls.Add(CommutationGridView);
            Controls.Add(PresetNameEditBox);
            Controls.Add(buttons);
            CancelButton = CancelBtn;
        }

        private void UpdateCommutationList()
        {
            CommutationGridView.DataSource = new List<Commutation>(commutations);
            RemoveButton.Enabled = commutations.Count > 0;
        }

        /// <summary>
        /// Picks an input and then an output of the matrix; the new connection replaces one to the
        /// same output.
        /// </summary>
        private void AddButton_Click(object sender, EventArgs e)
        {
            MatrixPin input = SelectPin(matrixCtrl.GetInputPins(), Resources.RequestToSelectInput);
            if (input == null)
                return;
            MatrixPin output = SelectPin(matrixCtrl.GetOutputPins(), Resources.RequestToSelectOutput);
            if (output == null)
                return;

            commutations.RemoveAll(item => item.OutputPin.Id == output.Id);
            commutations.Add(new Commutation { InputPin = input, OutputPin = output, Action = MixAction.SetConn });
            UpdateCommutationList();
        }

        private MatrixPin SelectPin(List<MatrixPin> pins, string title)
        {
            var form = new SelectValueForm(pins.ConvertAll(pin => (ICustomItem)pin)) { ValuesName = title };
            return form.ShowDialog(this) == DialogResult.OK ? form.SelectedObject as MatrixPin : null;
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in CommutationGridView.SelectedRows)
                commutations.Remove(row.DataBoundItem as Commutation);
            UpdateCommutationList();
        }

        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            string presetName = PresetNameEditBox.Text.Trim();
            if (string.IsNullOrEmpty(presetName))
            {
                MessageBox.Show(Resources.RequestToSpecifyPresetName, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The name is checked on a copy, so a refused name leaves the preset as it was.
            PresetItem checkedItem = (PresetItem)presetItem.Clone();
            checkedItem.UserName = presetName;
            if (OnCheckPresetName != null && OnCheckPresetName(checkedItem))
            {
                MessageBox.Show(Resources.PresetWithNameExists, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            presetItem.UserName = presetName;
            presetItem.CommutationList.Clear();
            presetItem.CommutationList.AddRange(commutations);

            if (OnTryToSavePreset != null)
                OnTryToSavePreset(this, presetItem, asyncResult);
        }

        /// <summary>
        /// Only a save that succeeded closes the dialog.
        /// </summary>
        private void OnAcyncResultEvent(object result)
        {
            if (result is SuccessResult)
                DialogResult = DialogResult.OK;
        }
    }
}
