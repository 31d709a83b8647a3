using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.CameraControl.Presets
{
    /// <summary>
    /// Edits a group of presets: its name and its members, in order. A group exists only as a
    /// name in its members' Groups, so on OK each member gets the group with its place, and each
    /// preset taken out of the group loses it (DeletedPresetsFromGroup, to be saved as well).
    /// </summary>
    public class GroupEditor : Form
    {
        private readonly List<IDevicePreset> available;
        private readonly TextBox NameTextBox = new TextBox();
        private readonly CheckedListBox PresetsListBox = new CheckedListBox();
        private readonly string oldName;

        public GroupEditor(IEnumerable<IDevicePreset> presets, GroupPreset groupPreset)
        {
            GroupPreset = groupPreset;
            DeletedPresetsFromGroup = new List<IDevicePreset>();
            oldName = groupPreset.Name;
            available = presets.Where(p => !(p is GroupPreset)).ToList();

            Text = "Preset group";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 320);
            ShowInTaskbar = false;

            var top = new Panel { Dock = DockStyle.Top, Height = 30 };
            NameTextBox.SetBounds(8, 5, 324, 20);
            NameTextBox.Text = groupPreset.Name;
            top.Controls.Add(NameTextBox);

            PresetsListBox.Dock = DockStyle.Fill;
            PresetsListBox.IntegralHeight = false;
            PresetsListBox.CheckOnClick = true;
            // The members first, in their order, then the other presets.
            foreach (IDevicePreset member in groupPreset.DevicePresets.OrderBy(p => Order(p, oldName)))
                PresetsListBox.Items.Add(member, true);
            foreach (IDevicePreset other in available.Where(p => !groupPreset.DevicePresets.Contains(p)))
                PresetsListBox.Items.Add(other, false);

            var okBtn = new Button { Text = "OK" };
            okBtn.Click += OkBtn_Click;
            var cancelBtn = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancelBtn, okBtn });

            Controls.Add(PresetsListBox);
            Controls.Add(top);
            Controls.Add(buttons);
            CancelButton = cancelBtn;
        }

        public GroupPreset GroupPreset { get; private set; }

        public List<IDevicePreset> DeletedPresetsFromGroup { get; private set; }

        private static int Order(IDevicePreset preset, string group)
        {
            GroupPresetItem item = preset.Groups == null ? null : preset.Groups.FirstOrDefault(g => g.Name == group);
            return item == null ? int.MaxValue : item.Order;
        }

        private void OkBtn_Click(object sender, EventArgs e)
        {
            string name = NameTextBox.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                MessageBox.Show("A name is required", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            List<IDevicePreset> members = PresetsListBox.CheckedItems.Cast<IDevicePreset>().ToList();
            foreach (IDevicePreset removed in GroupPreset.DevicePresets.Where(p => !members.Contains(p)).ToList())
            {
                if (removed.Groups != null)
                    removed.Groups.RemoveAll(g => g.Name == oldName);
                DeletedPresetsFromGroup.Add(removed);
            }
            for (int i = 0; i < members.Count; i++)
            {
                IDevicePreset member = members[i];
                if (member.Groups == null)
                    member.Groups = new List<GroupPresetItem>();
                member.Groups.RemoveAll(g => g.Name == oldName || g.Name == name);
                member.Groups.Add(new GroupPresetItem { Name = name, Order = i });
            }

            GroupPreset.Name = name;
            GroupPreset.DevicePresets = members;
            if (members.Count > 0)
                GroupPreset.CameraId = members[0].CameraId;
            DialogResult = DialogResult.OK;
        }
    }
}
