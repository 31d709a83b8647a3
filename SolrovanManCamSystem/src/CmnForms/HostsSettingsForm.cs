using System;
using System.Drawing;
using System.Windows.Forms;
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.CmnForms
{
    /// <summary>
    /// The addresses of the modules a plug-in talks to (an event address, or a URI for the
    /// camera control service). The addresses change only on OK.
    /// </summary>
    public class HostsSettingsForm : Form
    {
        private readonly ModuleAddressManager addressManager;
        private readonly DataGridView ModulesGridView = new DataGridView();

        public HostsSettingsForm(ModuleAddressManager manager)
        {
            addressManager = manager;

            Text = "Module addresses";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 260);
            ShowInTaskbar = false;

            ModulesGridView.Dock = DockStyle.Fill;
            ModulesGridView.AllowUserToAddRows = false;
            ModulesGridView.AllowUserToDeleteRows = false;
            ModulesGridView.RowHeadersVisible = false;
            ModulesGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            ModulesGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Module", HeaderText = "Module", ReadOnly = true });
            ModulesGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "Address", HeaderText = "Address" });
            foreach (IModuleAddress module in addressManager.ModuleList)
                ModulesGridView.Rows[ModulesGridView.Rows.Add(module.ModuleName, module.Address)].Tag = module;

            var okBtn = new Button { Text = "OK" };
            okBtn.Click += OkBtn_Click;
            var cancelBtn = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancelBtn, okBtn });

            Controls.Add(ModulesGridView);
            Controls.Add(buttons);
            CancelButton = cancelBtn;
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            ModulesGridView.EndEdit();
            foreach (DataGridViewRow row in ModulesGridView.Rows)
            {
                var module = (IModuleAddress)row.Tag;
                addressManager.UpdateModuleAddress(module.Id, Convert.ToString(row.Cells["Address"].Value) ?? string.Empty);
            }
            DialogResult = DialogResult.OK;
        }
    }
}
