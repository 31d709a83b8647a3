using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MatrixTypes;
using RouterManualControl.Properties;
using Solrovan.Events;

namespace RouterManualControl
{
    /// <summary>
    /// The router settings: the event addresses of the main and the reserve matrix, the time a
    /// matrix request may take, and the prelisten (PFL) output, one of the active matrix's
    /// outputs. The settings change only on OK.
    /// </summary>
    public class RouterSettings : Form
    {
        private readonly IRouterControlSettings settings;

        private readonly TextBox MainAddressTextBox = new TextBox();
        private readonly TextBox ReserveAddressTextBox = new TextBox();
        private readonly NumericUpDown TimeoutUpDown = new NumericUpDown();
        private readonly ComboBox PflOutputComboBox = new ComboBox();
        private readonly Button ApplyBtn = new Button();
        private readonly Button CancelBtn = new Button();

        public RouterSettings(IRouterControlSettings routerSettings)
        {
            settings = routerSettings;

            Text = "Router";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(340, 236);
            ShowInTaskbar = false;

            int top = 8;
            AddRow(Resources.Base, MainAddressTextBox, ref top);
            AddRow(Resources.Reserve, ReserveAddressTextBox, ref top);
            TimeoutUpDown.Minimum = 0;
            TimeoutUpDown.Maximum = 3600;
            AddRow("Timeout, s", TimeoutUpDown, ref top);
            PflOutputComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            AddRow(Resources.Apply_Prelisten, PflOutputComboBox, ref top);

            ApplyBtn.Text = "OK";
            ApplyBtn.Location = new Point(170, 201);
            ApplyBtn.Click += ApplyBtn_Click;
            CancelBtn.Text = "Cancel";
            CancelBtn.Location = new Point(255, 201);
            CancelBtn.DialogResult = DialogResult.Cancel;
            Controls.Add(ApplyBtn);
            Controls.Add(CancelBtn);
            CancelButton = CancelBtn;

            MainAddressTextBox.Text = settings.FirstMatrixSettings.Address;
            ReserveAddressTextBox.Text = settings.SecondMatrixSettings.Address;
            TimeoutUpDown.Value = Math.Min(Math.Max(settings.Timeout, 0), 3600);

            // The outputs of the active matrix, and the current PFL output even when it has none.
            IMatrixControl matrix = RouterMatrixManager.MatrixManager.ActiveMatrixControl;
            List<MatrixPin> outputs = matrix != null ? matrix.GetOutputPins() : new List<MatrixPin>();
            MatrixPin current = settings.CurrentPfl.DstPin;
            if (current != null && !string.IsNullOrEmpty(current.Id) && !outputs.Exists(pin => pin.Id == current.Id))
                outputs.Add(current);
            PflOutputComboBox.DisplayMember = "UserName";
            PflOutputComboBox.Items.Add(new MatrixPin());
            PflOutputComboBox.Items.AddRange(outputs.ToArray());
            PflOutputComboBox.SelectedItem = outputs.Find(pin => current != null && pin.Id == current.Id) ?? PflOutputComboBox.Items[0];
        }

        /// <summary>
        /// True after OK when an address was changed, so the matrices are to be connected again.
        /// </summary>
        public bool WasMatrixAddressChanged { get; private set; }

        private void AddRow(string title, Control control, ref int top)
        {
            Controls.Add(new Label { Text = title, Location = new Point(8, top), AutoSize = true });
            control.Location = new Point(8, top + 18);
            control.Width = 320;
            Controls.Add(control);
            top += 46;
        }

        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            string mainAddress = MainAddressTextBox.Text.Trim();
            string reserveAddress = ReserveAddressTextBox.Text.Trim();

            if (string.IsNullOrEmpty(mainAddress))
            {
                MessageBox.Show(Resources.BaseMatrixAddrRequest, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (mainAddress == reserveAddress)
            {
                MessageBox.Show(Resources.BaseMatrixAddrEqualsWithReserveMatrixAddr, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (TimeoutUpDown.Value <= 0)
            {
                MessageBox.Show(Resources.RequestToSpecifyTimeout, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            WasMatrixAddressChanged = mainAddress != settings.FirstMatrixSettings.Address
                                      || reserveAddress != settings.SecondMatrixSettings.Address;
            settings.FirstMatrixSettings.EvtAddress = new EvtAddress(mainAddress);
            settings.SecondMatrixSettings.EvtAddress = new EvtAddress(reserveAddress);
            settings.Timeout = (int)TimeoutUpDown.Value;
            settings.CurrentPfl.DstPin = (MatrixPin)PflOutputComboBox.SelectedItem;
            DialogResult = DialogResult.OK;
        }
    }
}
