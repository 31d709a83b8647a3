using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.CameraControl.Presets
{
    /// <summary>
    /// Edits a camera preset: its name and the groups it belongs to (names separated by commas).
    /// The camera's position is what the driver stores with it. The preset changes only on OK.
    /// </summary>
    public class PresetItemEditor : Form
    {
        private readonly IDevicePreset preset;
        private readonly TextBox NameTextBox = new TextBox();
        private readonly TextBox GroupsTextBox = new TextBox();

        public PresetItemEditor(ICamera camera, IDevicePreset devicePreset)
        {
            preset = devicePreset;

            Text = camera != null ? camera.Name : "Preset";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(340, 140);
            ShowInTaskbar = false;

            Controls.Add(new Label { Text = "Name", Location = new Point(8, 8), AutoSize = true });
            NameTextBox.SetBounds(8, 26, 324, 20);
            Controls.Add(new Label { Text = "Groups", Location = new Point(8, 54), AutoSize = true });
            GroupsTextBox.SetBounds(8, 72, 324, 20);
            var okBtn = new Button { Text = "OK", Location = new Point(176, 106) };
            okBtn.Click += OkBtn_Click;
            var cancelBtn = new Button { Text = "Cancel", Location = new Point(258, 106), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { NameTextBox, GroupsTextBox, okBtn, cancelBtn });
            CancelButton = cancelBtn;

            NameTextBox.Text = preset.Name;
            GroupsTextBox.Text = preset.Groups == null ? string.Empty : string.Join(", ", preset.Groups.Select(g => g.Name));
        }

        /// <summary>
        /// A name is required. A group the preset keeps keeps its order; a new one goes last.
        /// </summary>
        private void OkBtn_Click(object sender, EventArgs e)
        {
            string name = NameTextBox.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                MessageBox.Show("A name is required", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            List<GroupPresetItem> old = preset.Groups ?? new List<GroupPresetItem>();
            var groups = new List<GroupPresetItem>();
            foreach (string group in GroupsTextBox.Text.Split(',').Select(g => g.Trim()).Where(g => g.Length > 0).Distinct())
                groups.Add(old.FirstOrDefault(g => g.Name == group) ?? new GroupPresetItem { Name = group, Order = int.MaxValue });

            preset.Name = name;
            preset.Groups = groups;
            DialogResult = DialogResult.OK;
        }
    }
}
