using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.CameraManager
{
    /// <summary>
    /// The physical devices (the inputs of the vision mixer, the cameras) that the scenes map to:
    /// they are asked from the control plug-in named here (its event address is in the module
    /// addresses). The device list and the plug-in change only on OK.
    /// </summary>
    public class DriverDevicesDlg : Form
    {
        private readonly CameraManager cameraManager;
        private readonly PhysDeviceManager physDeviceManager;
        private readonly TextBox ControlPluginTextBox = new TextBox();
        private readonly ListBox DevicesListBox = new ListBox();
        private List<ICustomItem> devices;

        public DriverDevicesDlg(CameraManager manager, PhysDeviceManager physManager, string controlPlugin)
        {
            cameraManager = manager;
            physDeviceManager = physManager;
            devices = new List<ICustomItem>(physManager.PhysDevices);

            Text = "Devices";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 320);
            ShowInTaskbar = false;

            var top = new Panel { Dock = DockStyle.Top, Height = 32 };
            ControlPluginTextBox.Text = controlPlugin;
            ControlPluginTextBox.Location = new Point(8, 6);
            ControlPluginTextBox.Width = 270;
            var receiveBtn = new Button { Text = "Get devices", Location = new Point(286, 4), Width = 106 };
            receiveBtn.Click += ReceiveBtn_Click;
            top.Controls.AddRange(new Control[] { ControlPluginTextBox, receiveBtn });

            DevicesListBox.Dock = DockStyle.Fill;
            DevicesListBox.IntegralHeight = false;
            DevicesListBox.DisplayMember = "Name";

            var okBtn = new Button { Text = "OK", DialogResult = DialogResult.OK };
            okBtn.Click += (s, e) => physDeviceManager.PhysDevices = devices;
            var cancelBtn = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancelBtn, okBtn });

            Controls.Add(DevicesListBox);
            Controls.Add(top);
            Controls.Add(buttons);
            CancelButton = cancelBtn;

            cameraManager.OnReceiveDevicesList += OnReceiveDevicesList;
            FormClosed += (s, e) => cameraManager.OnReceiveDevicesList -= OnReceiveDevicesList;
            ShowDevices();
        }

        /// <summary>The control plug-in the devices were asked from.</summary>
        public string ControlPlugin
        {
            get { return ControlPluginTextBox.Text.Trim(); }
        }

        private void ReceiveBtn_Click(object sender, EventArgs e)
        {
            cameraManager.ReceiveDevices(ControlPlugin);
        }

        /// <summary>The list comes on the event thread; it is shown on the dialog's.</summary>
        private void OnReceiveDevicesList(List<ICustomItem> list)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new ReceiveDevicesList(OnReceiveDevicesList), list);
                return;
            }
            devices = new List<ICustomItem>(list);
            ShowDevices();
        }

        private void ShowDevices()
        {
            DevicesListBox.Items.Clear();
            DevicesListBox.Items.AddRange(devices.ToArray());
        }
    }
}
