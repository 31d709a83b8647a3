/*
 * Shows camera presets in a grid, optionally filtered to one camera, and sends add, edit, remove
 * and recall actions to an IDeviceDriver. The grid is rebuilt from DeviceValues.Presets by
 * RefreshGridViewList, which runs whenever the IPresetsRefresh source raises OnPresetsRefresh.
 * Group rows are not stored presets; they are built on each rebuild from the group names each
 * preset carries. Changes are made in PresetItemEditor or GroupEditor dialogs and persisted only
 * through the driver's SavePreset or RemovePreset, never by editing the grid's list. The
 * constructor subscribes to the refresh event and Dispose unsubscribes.
 */
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Objects.Driver;
using Solrovan.ManCamSystem.Objects.Driver.Panasonic;
using Solrovan.ManCamSystem.Objects.Driver.ViscaJvc;
using Solrovan.ManCamSystem.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.CameraControl.Presets
{
    /// <summary>
    /// Implements ICameraSearch so every PresetItemView row can turn a camera id into a display
    /// name through FindCamera.
    /// </summary>
    public class PresetsEditor : Form, ICameraSearch
    {
        /// <summary>
        /// Camera whose presets the grid shows; null shows presets of all cameras. It starts as the
        /// active device and is changed by the filter drop-down.
        /// </summary>
        private ICamera cameraFilter;
        private readonly DeviceValues deviceValues;
        /// <summary>
        /// May be null; each handler that talks to the device checks it first and shows the
        /// connection-broken message instead.
        /// </summary>
        private IDeviceDriver deviceDriver;
        /// <summary>
        /// Kept only so Dispose can detach OnPresetsRefresh from the same source.
        /// </summary>
        private IPresetsRefresh presetsRefresh;

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton EditPresetToolStripButton;
        private ToolStripButton RemovePresetToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripDropDownButton CamerasFilterToolStripDropDownButton;
        private DataGridView PresetsDataGridView;
        private Button CloseBtn;
        private ToolStripMenuItem ResetFilterToolStripMenuItem;
        private ToolStripButton SelectPresetToolStripButton;
        private ContextMenuStrip PresetViewContextMenu;
        private ToolStripMenuItem AddPresetToolStripMenuItem;
        private ToolStripMenuItem EditPresetToolStripMenuItem;
        private ToolStripMenuItem RemovePresetToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem PlayPresetToolStripMenuItem;
        private ToolStripDropDownButton AddPresetToolStripButton;
        private ToolStripMenuItem addPresetToolStripMenuItem1;
        private ToolStripMenuItem addGroupPresetToolStripMenuItem;
        private DataGridViewTextBoxColumn PresetName;
        private DataGridViewTextBoxColumn CameraName;
        private DataGridViewTextBoxColumn GroupName;
        private DataGridViewTextBoxColumn DevicePreset;

        public PresetsEditor(IDeviceDriver devDriver, IPresetsRefresh presetRefresh, DeviceValues devValues)
        {
            InitializeComponent();
            deviceDriver = devDriver;
            deviceValues = devValues;
            cameraFilter = deviceValues.ActiveDevice;

            foreach (var cam in devValues.Devices)
            {
                var item = new ToolStripMenuItem(cam.Name);
                item.Tag = cam;
                // Camera items are appended after the reset item that InitializeComponent already
                // placed in this drop-down; only the one whose Id matches the starting filter is
                // checked.
                item.Checked = (cameraFilter != null) && (cameraFilter.Id == cam.Id);
                item.Click += OnToolStripMenuItemClick;
                CamerasFilterToolStripDropDownButton.DropDownItems.Add(item);
            }

            // Subscribing before the refresh call below means a refresh raised by that call
            // already reaches the grid.
            presetRefresh.OnPresetsRefresh += OnPresetsRefresh;
            presetsRefresh = presetRefresh;

            // Invoke the refresh of presets to fill the list on editor startup
            try
            {
                // Any exception from the driver is swallowed, so the form still opens; the grid
                // then stays empty until a later refresh event.
                if (deviceDriver != null)
                {
                    deviceDriver.RefreshPresetList();
                }
            }
            catch { }
        }

        /// <summary>
        /// List.Find gives null when no device has this id, which PresetItemView.CameraName turns
        /// into an empty name.
        /// </summary>
        public ICamera FindCamera(string id)
        {
            return deviceValues.Devices.Find(x => x.Id == id);
        }


        /// <summary>
        /// Returns the smallest positive internal id not yet used by the active device, or -1 when
        /// that device is at MaxPresetsCount. The active device must be set. Example: the device's
        /// ids are 1, 2 and 4, so rt steps 1 to 2 to 3, then 4 &gt; 3 stops the loop and 3 is
        /// returned; with ids 1, 2, 3 it returns 4.
        /// </summary>
        public int GetAvailablePresetId()
        {
            List<IDevicePreset> presets = new List<IDevicePreset>(deviceValues.Presets.Collections());
            // The count plus one is the total after adding; with MaxPresetsCount 10 and 10 presets
            // already on the camera, 11 > 10 refuses a new one.
            int list_preset_count = presets.Where(x => x.CameraId == deviceValues.ActiveDevice.Id).Count() + 1;

            if (list_preset_count > deviceValues.MaxPresetsCount)
            {
                // Do not allow new presets
                return -1;
            }
            // Sorted by numeric value so "10" comes after "9"; every preset in the list is
            // converted, other cameras' too, so each InternalId must convert to an int.
            presets.Sort(delegate(IDevicePreset p1, IDevicePreset p2)
            {
                int id1 = Convert.ToInt32(p1.InternalId);
                int id2 = Convert.ToInt32(p2.InternalId);
                return id1.CompareTo(id2);
            });

            int rt = 1;
            foreach (var item in presets)
            {
                if (item.CameraId != deviceValues.ActiveDevice.Id)
                {
                    continue;
                }
                int preset_id = Convert.ToInt32(item.InternalId);
                // An id above rt means rt is a free slot below it.
                if (preset_id > rt)
                {
                    break;
                }
                else
                {
                    // The id equals the candidate, so that slot is taken and the next number is
                    // tried.
                    rt++;
                }
            }
            return rt;
        }

        /// <summary>
        /// Shared by the toolbar drop-down item and the context menu. The active camera's protocol
        /// picks the concrete preset class and how its slot number is chosen; the new preset is
        /// saved only if the editor dialog is confirmed.
        /// </summary>
        private void AddPresetToolStripButton_Click(object sender, EventArgs e)
        {
            if (deviceValues.ActiveDevice == null)
            {
                System.Windows.Forms.MessageBox.Show(Resources.Str_SelectActiveDevice, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (deviceDriver == null)
            {
                MessageBox.Show(Resources.Str_ConnectionBroken, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            IDevicePreset newPreset = null;
            if (deviceValues.ActiveDevice.CameraType == CameraProtocolType.Vaddio)
            {
                var newPresetIndex = GetAvailablePresetId();
                if (newPresetIndex < 0)
                {
                    MessageBox.Show(string.Format(Resources.Str_LimitedConnections, deviceValues.MaxPresetsCount), Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                newPreset = new PrecissionControllerPreset();
                ((PrecissionControllerPreset)newPreset).InternalId = newPresetIndex.ToString();
            }
            else if (deviceValues.ActiveDevice.CameraType == CameraProtocolType.Visca)
            {
                // Visca and Panasonic presets get no slot number here.
                newPreset = new ViscaPreset();
            }
            else if (deviceValues.ActiveDevice.CameraType == CameraProtocolType.Panasonic)
            {
                newPreset = new PanasonicPreset();
            }
            else if (deviceValues.ActiveDevice.CameraType == CameraProtocolType.ViscaJvc)
            {
                int preset_camera_id = GetAvailableViscaJvcCameraPreset();
                if (preset_camera_id == -1)
                {
                    MessageBox.Show(string.Format(Resources.Str_LimitedConnections, deviceValues.MaxPresetsCount), Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                newPreset = new ViscaJvcPreset()
                {
                    CameraPresetId = preset_camera_id
                };
            }
            // Set before the editor opens so the dialog edits a preset already tied to the active
            // camera.
            newPreset.CameraId = deviceValues.ActiveDevice.Id;

            var editor = new PresetItemEditor(deviceValues.ActiveDevice, newPreset);
            // Cancelling discards the new object; nothing reaches the driver.
            if (DialogResult.Cancel == editor.ShowDialog(this))
            {
                return;
            }

            // The grid is not touched here; it changes only when RefreshGridViewList runs on the
            // refresh event.
            deviceDriver.SavePreset(newPreset);
        }

        /// <summary>
        /// Finds the lowest free CameraPresetId in 1..100 among the active camera's ViscaJvc
        /// presets, scanning them in ascending order. Example: ids 1, 2, 5 move c from 1 to 3, then
        /// 5 != 3 returns 3. No presets returns 1; ids 1..99 return 100; ids 1..100 return -1.
        /// </summary>
        private int GetAvailableViscaJvcCameraPreset()
        {
            var presets = deviceValues.Presets.Collections()
                                              .OfType<ViscaJvcPreset>()
                                              .Where(x => x.CameraId == deviceValues.ActiveDevice.Id)
                                              .OrderBy(x => x.CameraPresetId)
                                              .ToList();

            int c = 1;

            foreach (var item in presets)
            {
                if (item.CameraPresetId != c)
                {
                    return c;
                }
                
                // Reached only after a match; the hundredth match makes c 101 and reports no free
                // slot.
                if (++c > 100)
                {
                    return -1;
                }
            }

            return c;
        }

        private void AddGroupPresetToolStripButton_Click(object sender, EventArgs e)
        {
            // A fresh, empty group goes through the same dialog and saving path as an existing
            // one.
            EditGroupPreset(new GroupPreset());
        }

        /// <summary>
        /// Enabled only while exactly one row is selected (see UpdateSelection), which
        /// SelectedRows[0] relies on.
        /// </summary>
        private void EditPresetToolStripButton_Click(object sender, EventArgs e)
        {
            if (deviceValues.ActiveDevice == null)
            {
                System.Windows.Forms.MessageBox.Show(Resources.Str_SelectActiveDevice, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (deviceDriver == null)
            {
                MessageBox.Show(Resources.Str_ConnectionBroken, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // DataBoundItem is the PresetItemView built for this row by RefreshGridViewList.
            var pView = (PresetItemView)PresetsDataGridView.SelectedRows[0].DataBoundItem;
            if (pView == null)
            {
                return;
            }
            var devPreset = pView.DevicePreset;
            if (devPreset == null)
            {
                return;
            }

            // Group rows open GroupEditor, because a group exists only as names on its member
            // presets.
            if (devPreset is GroupPreset)
            {
                EditGroupPreset((GroupPreset)devPreset);
                return;
            }

            var editor = new PresetItemEditor(deviceValues.ActiveDevice, devPreset);
            if (DialogResult.Cancel == editor.ShowDialog(this))
            {
                return;
            }

            deviceDriver.SavePreset(devPreset);
        }

        /// <summary>
        /// Plain presets are removed through the driver; a group row deletes no preset but strips
        /// that group's name from each member and saves the member.
        /// </summary>
        private void RemovePresetToolStripButton_Click(object sender, EventArgs e)
        {
            var dlgResult = System.Windows.Forms.MessageBox.Show(Resources.Str_DeletePresetQuestion, Resources.Str_Confirmation, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (DialogResult.Cancel == dlgResult)
            {
                return;
            }
            if (deviceDriver == null)
            {
                MessageBox.Show(Resources.Str_ConnectionBroken, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // All targets are gathered first so the group step below can see every group removed
            // in this same action.
            List<IDevicePreset> removing_presets = new List<IDevicePreset>();
            foreach (DataGridViewRow row in PresetsDataGridView.SelectedRows)
            {
                PresetItemView item = row.DataBoundItem as PresetItemView;
                if (item != null)
                {
                    IDevicePreset preset = item.DevicePreset;
                    if (preset != null)
                    {
                        removing_presets.Add(preset);
                    }
                }
            }

            foreach (IDevicePreset removing_preset in removing_presets)
            {
                if (removing_preset is GroupPreset)
                {
                    var group_preset = (GroupPreset)removing_preset;
                    foreach (var preset in group_preset.DevicePresets)
                    {
                        List<GroupPresetItem> groups = preset.Groups;
                        // Drops every entry with the group's name from this member's own group
                        // list.
                        int removed_items = groups.RemoveAll(x => x.Name == group_preset.Name);

                        if (removed_items != 0)
                        {
                            // Update the preset
                            List<GroupPresetItem> current_presets = preset.Groups;
                            // The member is saved only once none of its remaining groups is also
                            // being removed. Example: a preset in groups A and B, both selected,
                            // is skipped while A is handled and saved once when B is handled, with
                            // both names gone.
                            if (!current_presets.Any(x => removing_presets.Any(y => y.Name == x.Name)))
                            {
                                deviceDriver.SavePreset(preset);
                            }
                        }
                    }

                    // The group object itself was built for display, so RemovePreset is not called
                    // for it.
                    continue;
                }

                deviceDriver.RemovePreset(removing_preset);
            }
        }

        /// <summary>
        /// Opens GroupEditor with the candidate presets and, on OK, saves every member still in the
        /// group and every preset taken out of it, so both sides of the membership change are
        /// stored.
        /// </summary>
        private void EditGroupPreset(GroupPreset preset)
        {
            if (deviceDriver == null)
            {
                MessageBox.Show(Resources.Str_ConnectionBroken, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            IEnumerable<IDevicePreset> allFilter = deviceValues.Presets;
            if (cameraFilter != null)
            {
                // With a camera filter set, only that camera's presets are offered as members.
                allFilter = deviceValues.Presets.Where(x => cameraFilter.Id == x.CameraId);
            }

            var editor = new GroupEditor(allFilter, preset);
            if (DialogResult.Cancel == editor.ShowDialog(this))
            {
                return;
            }
            foreach (var devPreset in editor.GroupPreset.DevicePresets)
            {
                deviceDriver.SavePreset(devPreset);
            }

            foreach (var devPreset in editor.DeletedPresetsFromGroup)
            {
                deviceDriver.SavePreset(devPreset);
            }
        }

        /// <summary>
        /// ResetAllToolStripMenuItemCheckState also unchecks the reset item, since it sits in the
        /// same drop-down, so it is checked again afterwards. Unlike choosing a camera, this leaves
        /// the driver's active camera unchanged.
        /// </summary>
        private void ResetFilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetAllToolStripMenuItemCheckState();
            ResetFilterToolStripMenuItem.Checked = true;
            cameraFilter = null;
            RefreshGridViewList();
        }

        private void OnPresetsRefresh()
        {
            RefreshGridViewList();
        }

        /// <summary>
        /// Rebuilds the rows: one per preset that passes the filter, followed by one built
        /// GroupPreset per distinct group name found on those presets. Example: P1 in group A and
        /// P2 in groups A and B give rows P1, P2, then A with P1 and P2 and B with P2.
        /// </summary>
        private void RefreshGridViewList()
        {
            // Selection is restored by position, not by item, so after a rebuild the row at the
            // same index is reselected.
            int selectedItemIndex = -1;
            if (PresetsDataGridView.SelectedRows.Count > 0)
            {
                selectedItemIndex = PresetsDataGridView.SelectedRows[0].Index;
            }
            List<PresetItemView> items = new List<PresetItemView>();
            Dictionary<string, GroupPreset> gpresets = new Dictionary<string, GroupPreset>();
            foreach (var preset in deviceValues.Presets)
            {
                if ((cameraFilter != null) && (cameraFilter.Id != preset.CameraId))
                {
                    continue;
                }
                items.Add(new PresetItemView(preset, this));

                if (preset.Groups != null)
                {
                    foreach (var pg in preset.Groups)
                    {
                        if (!gpresets.ContainsKey(pg.Name))
                        {
                            // The group takes the camera id of the first listed preset that names
                            // it.
                            gpresets.Add(pg.Name, new GroupPreset()
                            {
                                Name = pg.Name,
                                CameraId = preset.CameraId
                            });
                        }
                        gpresets[pg.Name].DevicePresets.Add(preset);
                    }
                }
            }

            foreach (var item in gpresets)
            {
                items.Add(new PresetItemView(item.Value, this));
            }

            // A new list is bound on every rebuild; a plain List does not report changes, so the
            // grid only changes through this method.
            PresetsDataGridView.DataSource = items;
            DataGridViewHelper.SelectRow(PresetsDataGridView, selectedItemIndex, true);
            // Run explicitly so the buttons match the restored selection.
            UpdateSelection();
        }

        private void ResetAllToolStripMenuItemCheckState()
        {
            // The cast holds because the drop-down contains only menu items: the reset item and
            // the camera items added in the constructor.
            foreach (ToolStripMenuItem item in CamerasFilterToolStripDropDownButton.DropDownItems)
            {
                item.Checked = false;
            }
        }

        /// <summary>
        /// Picking a camera both filters the grid and makes that camera the driver's active camera.
        /// </summary>
        private void OnToolStripMenuItemClick(object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item == null)
            {
                return;
            }
            if (deviceDriver == null)
            {
                MessageBox.Show(Resources.Str_ConnectionBroken, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            ResetAllToolStripMenuItemCheckState();
            item.Checked = true;
            cameraFilter = item.Tag as ICamera;
            deviceDriver.SetActiveCamera(cameraFilter);
            RefreshGridViewList();
        }

        /// <summary>
        /// Edit needs exactly one selected row and Remove at least one; Select and Play end up
        /// enabled only when one row holding a non-group preset is selected.
        /// </summary>
        private void UpdateSelection()
        {
            var selectedItemsCount = PresetsDataGridView.SelectedRows.Count;
            EditPresetToolStripButton.Enabled = selectedItemsCount == 1;
            RemovePresetToolStripButton.Enabled = selectedItemsCount >= 1;
            EditPresetToolStripMenuItem.Enabled = selectedItemsCount == 1;
            RemovePresetToolStripMenuItem.Enabled = selectedItemsCount >= 1;
            PlayPresetToolStripMenuItem.Enabled = selectedItemsCount == 1;

            var selectionEnabled = false;
            if (selectedItemsCount == 1)
            {
                var pView = (PresetItemView)PresetsDataGridView.SelectedRows[0].DataBoundItem;
                if (pView == null)
                {
                    return;
                }
                var devPreset = pView.DevicePreset;
                if (devPreset == null)
                {
                    return;
                }
                // A group has no position of its own to recall on a device.
                selectionEnabled = !(devPreset is GroupPreset);
            }
            SelectPresetToolStripButton.Enabled = selectionEnabled;
            PlayPresetToolStripMenuItem.Enabled = selectionEnabled;
        }

        private void SelectPresetToolStripButton_Click(object sender, EventArgs e)
        {
            if (deviceDriver == null)
            {
                MessageBox.Show(Resources.Str_ConnectionBroken, Resources.Str_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var pView = (PresetItemView)PresetsDataGridView.SelectedRows[0].DataBoundItem;
            if (pView == null)
            {
                return;
            }
            var preset = pView.DevicePreset;
            if (preset == null)
            {
                return;
            }
            // Hands the single selected preset to the driver's SelectPreset.
            deviceDriver.SelectPreset(preset);
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            UpdateSelection();
        }

        /// <summary>
        /// A right click also selects the row under the pointer, so the context menu commands act
        /// on that row.
        /// </summary>
        private void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            UpdateSelection();
            if (e.Button == MouseButtons.Right)
            {
                var hti = PresetsDataGridView.HitTest(e.X, e.Y);
                // HitTest gives a negative row index over headers or empty space, and those clicks
                // leave the selection alone.
                if ((hti.RowIndex >= 0) && (PresetsDataGridView.Rows.Count > hti.RowIndex))
                {
                    DataGridViewHelper.SelectRow(PresetsDataGridView, hti.RowIndex, true);
                }
            }
        }

        /// <summary>
        /// Detaching from the refresh source stops it from keeping this form alive or rebuilding a
        /// disposed grid.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (presetsRefresh != null))
            {
                presetsRefresh.OnPresetsRefresh -= OnPresetsRefresh;
                presetsRefresh = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, grid, context menu and close button; the toolbar and context menu
        /// items call the same handlers. Grid columns bind through DataPropertyName to the
        /// PresetItemView properties of the same names. CloseBtn returns DialogResult.OK, which
        /// closes the form when it is shown modally.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PresetsEditor));
            this.toolStrip1 = new ToolStrip();
            this.AddPresetToolStripButton = new ToolStripDropDownButton();
            this.addPresetToolStripMenuItem1 = new ToolStripMenuItem();
            this.addGroupPresetToolStripMenuItem = new ToolStripMenuItem();
            this.EditPresetToolStripButton = new ToolStripButton();
            this.RemovePresetToolStripButton = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.CamerasFilterToolStripDropDownButton = new ToolStripDropDownButton();
            this.ResetFilterToolStripMenuItem = new ToolStripMenuItem();
            this.SelectPresetToolStripButton = new ToolStripButton();
            this.PresetsDataGridView = new DataGridView();
            this.PresetViewContextMenu = new ContextMenuStrip(this.components);
            this.AddPresetToolStripMenuItem = new ToolStripMenuItem();
            this.EditPresetToolStripMenuItem = new ToolStripMenuItem();
            this.RemovePresetToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.PlayPresetToolStripMenuItem = new ToolStripMenuItem();
            this.CloseBtn = new Button();
            this.PresetName = new DataGridViewTextBoxColumn();
            this.CameraName = new DataGridViewTextBoxColumn();
            this.GroupName = new DataGridViewTextBoxColumn();
            this.DevicePreset = new DataGridViewTextBoxColumn();
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize)(this.PresetsDataGridView)).BeginInit();
            this.PresetViewContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.AddPresetToolStripButton,
                this.EditPresetToolStripButton,
                this.RemovePresetToolStripButton,
                this.toolStripSeparator1,
                this.CamerasFilterToolStripDropDownButton,
                this.SelectPresetToolStripButton});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // AddPresetToolStripButton
            // 
            resources.ApplyResources(this.AddPresetToolStripButton, "AddPresetToolStripButton");
            this.AddPresetToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.AddPresetToolStripButton.DropDownItems.AddRange(new ToolStripItem[] {
                this.addPresetToolStripMenuItem1,
                this.addGroupPresetToolStripMenuItem});
            this.AddPresetToolStripButton.Image = (Image)Resources.add_mp;
            this.AddPresetToolStripButton.Name = "AddPresetToolStripButton";
            // 
            // addPresetToolStripMenuItem1
            // 
            resources.ApplyResources(this.addPresetToolStripMenuItem1, "addPresetToolStripMenuItem1");
            this.addPresetToolStripMenuItem1.Name = "addPresetToolStripMenuItem1";
            this.addPresetToolStripMenuItem1.Click += new EventHandler(this.AddPresetToolStripButton_Click);
            // 
            // addGroupPresetToolStripMenuItem
            // 
            resources.ApplyResources(this.addGroupPresetToolStripMenuItem, "addGroupPresetToolStripMenuItem");
            this.addGroupPresetToolStripMenuItem.Name = "addGroupPresetToolStripMenuItem";
            this.addGroupPresetToolStripMenuItem.Click += new EventHandler(this.AddGroupPresetToolStripButton_Click);
            // 
            // EditPresetToolStripButton
            // 
            resources.ApplyResources(this.EditPresetToolStripButton, "EditPresetToolStripButton");
            this.EditPresetToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.EditPresetToolStripButton.Image = (Image)Resources.edit_mp;
            this.EditPresetToolStripButton.Name = "EditPresetToolStripButton";
            this.EditPresetToolStripButton.Click += new EventHandler(this.EditPresetToolStripButton_Click);
            // 
            // RemovePresetToolStripButton
            // 
            resources.ApplyResources(this.RemovePresetToolStripButton, "RemovePresetToolStripButton");
            this.RemovePresetToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.RemovePresetToolStripButton.Image = (Image)Resources.delete_mp;
            this.RemovePresetToolStripButton.Name = "RemovePresetToolStripButton";
            this.RemovePresetToolStripButton.Click += new EventHandler(this.RemovePresetToolStripButton_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // CamerasFilterToolStripDropDownButton
            // 
            resources.ApplyResources(this.CamerasFilterToolStripDropDownButton, "CamerasFilterToolStripDropDownButton");
            this.CamerasFilterToolStripDropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.CamerasFilterToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[] {
                this.ResetFilterToolStripMenuItem});
            this.CamerasFilterToolStripDropDownButton.Image = (Image)Resources.copy;
            this.CamerasFilterToolStripDropDownButton.Name = "CamerasFilterToolStripDropDownButton";
            // 
            // ResetFilterToolStripMenuItem
            // 
            resources.ApplyResources(this.ResetFilterToolStripMenuItem, "ResetFilterToolStripMenuItem");
            this.ResetFilterToolStripMenuItem.Name = "ResetFilterToolStripMenuItem";
            this.ResetFilterToolStripMenuItem.Click += new EventHandler(this.ResetFilterToolStripMenuItem_Click);
            // 
            // SelectPresetToolStripButton
            // 
            resources.ApplyResources(this.SelectPresetToolStripButton, "SelectPresetToolStripButton");
            this.SelectPresetToolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.SelectPresetToolStripButton.Image = (Image)Resources.play;
            this.SelectPresetToolStripButton.Name = "SelectPresetToolStripButton";
            this.SelectPresetToolStripButton.Click += new EventHandler(this.SelectPresetToolStripButton_Click);
            // 
            // PresetsDataGridView
            // 
            resources.ApplyResources(this.PresetsDataGridView, "PresetsDataGridView");
            this.PresetsDataGridView.AllowUserToAddRows = false;
            this.PresetsDataGridView.AllowUserToDeleteRows = false;
            this.PresetsDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.PresetsDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.PresetsDataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.PresetName,
                this.CameraName,
                this.GroupName,
                this.DevicePreset});
            this.PresetsDataGridView.ContextMenuStrip = this.PresetViewContextMenu;
            this.PresetsDataGridView.Name = "PresetsDataGridView";
            this.PresetsDataGridView.ReadOnly = true;
            this.PresetsDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.PresetsDataGridView.SelectionChanged += new EventHandler(this.OnSelectionChanged);
            this.PresetsDataGridView.MouseDown += new MouseEventHandler(this.OnGridMouseDown);
            // 
            // PresetViewContextMenu
            // 
            resources.ApplyResources(this.PresetViewContextMenu, "PresetViewContextMenu");
            this.PresetViewContextMenu.Items.AddRange(new ToolStripItem[] {
                this.AddPresetToolStripMenuItem,
                this.EditPresetToolStripMenuItem,
                this.RemovePresetToolStripMenuItem,
                this.toolStripSeparator2,
                this.PlayPresetToolStripMenuItem});
            this.PresetViewContextMenu.Name = "PresetViewContextMenu";
            // 
            // AddPresetToolStripMenuItem
            // 
            resources.ApplyResources(this.AddPresetToolStripMenuItem, "AddPresetToolStripMenuItem");
            this.AddPresetToolStripMenuItem.Image = (Image)Resources.add_mp;
            this.AddPresetToolStripMenuItem.Name = "AddPresetToolStripMenuItem";
            this.AddPresetToolStripMenuItem.Click += new EventHandler(this.AddPresetToolStripButton_Click);
            // 
            // EditPresetToolStripMenuItem
            // 
            resources.ApplyResources(this.EditPresetToolStripMenuItem, "EditPresetToolStripMenuItem");
            this.EditPresetToolStripMenuItem.Image = (Image)Resources.edit_mp;
            this.EditPresetToolStripMenuItem.Name = "EditPresetToolStripMenuItem";
            this.EditPresetToolStripMenuItem.Click += new EventHandler(this.EditPresetToolStripButton_Click);
            // 
            // RemovePresetToolStripMenuItem
            // 
            resources.ApplyResources(this.RemovePresetToolStripMenuItem, "RemovePresetToolStripMenuItem");
            this.RemovePresetToolStripMenuItem.Image = (Image)Resources.delete_mp;
            this.RemovePresetToolStripMenuItem.Name = "RemovePresetToolStripMenuItem";
            this.RemovePresetToolStripMenuItem.Click += new EventHandler(this.RemovePresetToolStripButton_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // PlayPresetToolStripMenuItem
            // 
            resources.ApplyResources(this.PlayPresetToolStripMenuItem, "PlayPresetToolStripMenuItem");
            this.PlayPresetToolStripMenuItem.Image = (Image)Resources.play;
            this.PlayPresetToolStripMenuItem.Name = "PlayPresetToolStripMenuItem";
            this.PlayPresetToolStripMenuItem.Click += new EventHandler(this.SelectPresetToolStripButton_Click);
            // 
            // CloseBtn
            // 
            resources.ApplyResources(this.CloseBtn, "CloseBtn");
            this.CloseBtn.DialogResult = DialogResult.OK;
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.UseVisualStyleBackColor = true;
            // 
            // PresetName
            // 
            this.PresetName.DataPropertyName = "PresetName";
            resources.ApplyResources(this.PresetName, "PresetName");
            this.PresetName.Name = "PresetName";
            this.PresetName.ReadOnly = true;
            // 
            // CameraName
            // 
            this.CameraName.DataPropertyName = "CameraName";
            resources.ApplyResources(this.CameraName, "CameraName");
            this.CameraName.Name = "CameraName";
            this.CameraName.ReadOnly = true;
            // 
            // GroupName
            // 
            this.GroupName.DataPropertyName = "GroupName";
            resources.ApplyResources(this.GroupName, "GroupName");
            this.GroupName.Name = "GroupName";
            this.GroupName.ReadOnly = true;
            // 
            // DevicePreset
            // 
            this.DevicePreset.DataPropertyName = "DevicePreset";
            resources.ApplyResources(this.DevicePreset, "DevicePreset");
            this.DevicePreset.Name = "DevicePreset";
            this.DevicePreset.ReadOnly = true;
            // 
            // PresetsEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.CloseBtn);
            this.Controls.Add(this.PresetsDataGridView);
            this.Controls.Add(this.toolStrip1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PresetsEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((ISupportInitialize)(this.PresetsDataGridView)).EndInit();
            this.PresetViewContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Row wrapper bound to the grid; each column reads one of its properties by name.
        /// </summary>
        private class PresetItemView
        {
            /// <summary>
            /// The owning editor, used to look up camera names.
            /// </summary>
            private ICameraSearch cameraSearch;
            private IDevicePreset devicePreset;

            public PresetItemView(IDevicePreset devPreset, ICameraSearch camSearch)
            {
                devicePreset = devPreset;
                cameraSearch = camSearch;
            }

            public IDevicePreset DevicePreset
            {
                get { return devicePreset; }
                set { devicePreset = value; }
            }

            public string PresetName
            {
                get
                {
                    // Read through to the wrapped preset on every display.
                    return devicePreset.Name;
                }
            }

            public string CameraName
            {
                get
                {
                    // Looked up on each read, so it follows the current device list; an unknown id
                    // shows an empty name.
                    var cam = cameraSearch.FindCamera(devicePreset.CameraId);
                    if (cam == null)
                    {
                        return "";
                    }
                    return cam.Name;
                }
            }

            public string GroupName
            {
                get
                {
                    // A preset with no group list shows an empty cell; otherwise the names are
                    // joined with semicolons, such as "A;B".
                    if (devicePreset.Groups == null)
                    {
                        return "";
                    }
                    return string.Join(";", devicePreset.Groups.Select(x => x.Name));
                }
            }
        }
    }
}
