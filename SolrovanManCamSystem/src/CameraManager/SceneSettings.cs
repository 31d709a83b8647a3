/*
 * Backs a modal dialog that edits one scene: its name, description and schedule, how each virtual
 * device of the scene maps to physical devices, detectors, camera presets, priority and view slot,
 * the view-switching timings, and the caption items. The constructor syncs the scene with the
 * schedule, presets and detectors, then fills the three tabs from it. The grid context menus and
 * the caption buttons change the scene's DeviceMap and TitrationItem objects as soon as their
 * dialogs return OK. The name, description and logic-tab values are only written back in
 * ApplyBtn_Click, which closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Solrovan.AirSchedule;
using Solrovan.ManCamSystem.CmnForms;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Properties;
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.CameraManager
{
    public partial class SceneSettings : Form, ISettings, IDeviceFinder
    {
        /// <summary>
        /// Read-only row adapter for the device-mapping grid: each grid column binds by
        /// DataPropertyName to one property here, and the DeviceMap property hands the menu
        /// handlers the underlying map of the selected row.
        /// </summary>
        public class DeviceMapView
        {
            /// <summary>
            /// The scene's own DeviceMap instance, not a copy, so edits made through DeviceMap show
            /// up in the scene at once.
            /// </summary>
            private DeviceMap deviceMap;
            /// <summary>
            /// Gives access to the physical device list, so the physical device name can be looked
            /// up by Id when the cell is painted.
            /// </summary>
            private ISettings settings;

            public DeviceMapView(DeviceMap devMap, ISettings set)
            {
                deviceMap = devMap;
                settings = set;
            }

            public DeviceMap DeviceMap
            {
                get { return deviceMap; }
                set { deviceMap = value; }
            }

            /// <summary>
            /// Empty string when the map has no virtual device, so the cell stays blank.
            /// </summary>
            public string VirtualDeviceName
            {
                get
                {
                    if (deviceMap.VirtualDevice == null)
                    {
                        return "";
                    }
                    return deviceMap.VirtualDevice.Name;
                }
            }

            public string DeviceType
            {
                get
                {
                    if (deviceMap.VirtualDevice == null)
                    {
                        return "";
                    }
                    // Reads the type name through VideoDevice, which this column expects the
                    // virtual device to be.
                    return ((VideoDevice)deviceMap.VirtualDevice).DeviceTypeName;
                }
            }

            public string PhysDeviceName
            {
                get
                {
                    // Looks up the physical device by Id in the manager's current list rather than
                    // using the name stored on the map, so a renamed device shows its current
                    // name. The result is empty when no device is assigned or its Id is not in the
                    // list.
                    ICustomItem item = settings.Settings.PhysDeviceManager.PhysDevices.Find(
                        delegate(ICustomItem i)
                        {
                            return (deviceMap.PhysDevice != null) && i.Id == deviceMap.PhysDevice.Id;
                        });
                    if (item == null)
                    {
                        return "";
                    }
                    return item.Name;
                }
            }

            /// <summary>
            /// Joins the ToString of each assigned detector with ';', e.g. detectors A and B give
            /// "A;B"; no detectors give "".
            /// </summary>
            public string ActivityName
            {
                get
                {
                    if (deviceMap.DeviceDetectors.Count == 0)
                    {
                        return "";
                    }
                    return String.Join(";", deviceMap.DeviceDetectors);
                }
            }

            /// <summary>
            /// Same joining rule as ActivityName, applied to the selected camera presets.
            /// </summary>
            public string CameraPresets
            {
                get
                {
                    if (deviceMap.CameraPresets.Count == 0)
                    {
                        return "";
                    }
                    return String.Join(";", deviceMap.CameraPresets);
                }
            }

            public string PriorityName
            {
                get
                {
                    return DeviceMapHelper.GetPriorityNameByType(deviceMap.Priority);
                }
            }

            /// <summary>
            /// Turns the slot enum into a display string; any value other than the three named
            /// slots, NotUsed included, shows as "not using".
            /// </summary>
            public string SourceType
            {
                get
                {
                    switch (deviceMap.SourceType)
                    {
                        case VideoSourceType.LargeView:
                            return Resources.Str_LargeView;
                        case VideoSourceType.CommonView:
                            return Resources.Str_CommonView;
                        case VideoSourceType.ExternalView:
                            return Resources.Str_ExternalView;
                        default:
                            return Resources.Str_NotUsing;
                    }
                }
            }
        }

        /// <summary>
        /// Row adapter for the caption grid, bound through DeviceName, CaptionText and
        /// TitrationItem.
        /// </summary>
        public class TitrationItemView
        {
            private TitrationItem titrationItem;
            private IDeviceFinder devFinder;

            public TitrationItemView(IDeviceFinder df, TitrationItem item)
            {
                devFinder = df;
                titrationItem = item;
            }

            /// <summary>
            /// Resolves the device name through the finder at paint time, so it is blank when the
            /// item's DeviceId matches no map in the scene or the matched map has no virtual
            /// device.
            /// </summary>
            public string DeviceName
            {
                get
                {
                    DeviceMap devMap = devFinder.GetDeviceById(titrationItem.DeviceId);
                    if (devMap == null)
                    {
                        return "";
                    }
                    if (devMap.VirtualDevice == null)
                    {
                        return "";
                    }
                    return devMap.VirtualDevice.Name;
                }
            }

            public string CaptionText
            {
                get { return titrationItem.ToString(); }
            }

            /// <summary>
            /// Lets the edit and remove handlers get the scene's own item back from the selected
            /// row.
            /// </summary>
            public TitrationItem TitrationItem
            {
                get { return titrationItem; }
            }
        }

        /// <summary>
        /// Raised by ApplyBtn_Click with a temporary item carrying the scene's Id and the new name;
        /// a true result blocks saving. With no handler attached, the name check is skipped.
        /// </summary>
        public event CheckSceneName OnSceneNameExists;

        private ISceneItem sceneItem;
        private SceneManagerSettings settings;

        public SceneManagerSettings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// Serves both as the IDeviceFinder member used by TitrationItemView and as a lookup by
        /// virtual device Id. It returns the first map whose virtual device has that Id, or null
        /// when there is no scene or no match.
        /// </summary>
        public DeviceMap GetDeviceById(string id)
        {
            if (sceneItem == null)
            {
                return null;
            }
            return sceneItem.DeviceMapItems.Find(delegate(DeviceMap map)
                                                     { return map.VirtualDevice != null && map.VirtualDevice.Id == id; });
        }
        /// <summary>
        /// Working values for the two minimum-hold lists: filled by UpdateLogicData, replaced by
        /// the edit buttons, and stored into ViewLogicParam only by ApplyBtn_Click.
        /// </summary>
        public List<int> MinHoldCmnViewTempItems = new List<int>();
        public List<int> MinHoldLargeViewTempItems = new List<int>();
        /// <summary>
        /// Controls must exist before any field or grid is filled, so InitializeComponent runs
        /// first. The scene is then synced with its schedule's devices, the camera presets and the
        /// detectors before the grids are built, so the rows show the synced data.
        /// </summary>
        public SceneSettings(SceneManagerSettings camSettings, ISceneItem item)
        {
            InitializeComponent();

            settings = camSettings;
            sceneItem = item;
            PresetName.Text = sceneItem.Name;
            PresetDescription.Text = sceneItem.Description;
            // A scene whose ScheduleId matches no schedule folder keeps its device maps unchanged
            // and shows no schedule name.
            Solrovan.ManCamSystem.Objects.Schedule scheduleInfo = this.GetScheduleById(sceneItem.ScheduleId);
            if (scheduleInfo != null)
            {
                PresetSchedule.Text = scheduleInfo.Name;
                sceneItem.SyncWithVirtualDevices(scheduleInfo.VideoDevices);
            }
            // item and sceneItem are the same object here.
            item.SyncWithCameraPresets(new List<IDevicePreset>(Settings.DevicePresets.Collections()));
            sceneItem.SyncWithDeviceDetectors(settings.DetectorManager.Detectors);
            UpdateDevicesList();
            UpdateLogicData();
            UpdateTitrationGridView();
            SetPrioritiesForContextMenu();
        }

        /// <summary>
        /// The priority submenu is filled in code, not in the designer: five entries from High down
        /// to Low. Each stores its DetectorPriority in Tag for the shared SetPriority_Click
        /// handler. It is called once, from the constructor; a second call would add the entries
        /// again.
        /// </summary>
        private void SetPrioritiesForContextMenu()
        {
            ToolStripItem itemHigh = new ToolStripMenuItem(Resources.Str_PriorityHigh);
            itemHigh.Tag = DetectorPriority.High;
            itemHigh.Click += SetPriority_Click;
            PriorityMenuItem.DropDown.Items.Add(itemHigh);

            ToolStripItem itemNormalTop = new ToolStripMenuItem(Resources.Str_PriorityAboveMiddle);
            itemNormalTop.Tag = DetectorPriority.AboveMiddle;
            itemNormalTop.Click += SetPriority_Click;
            PriorityMenuItem.DropDown.Items.Add(itemNormalTop);

            ToolStripItem itemNormal = new ToolStripMenuItem(Resources.Str_PriorityMiddle);
            itemNormal.Tag = DetectorPriority.Middle;
            itemNormal.Click += SetPriority_Click;
            PriorityMenuItem.DropDown.Items.Add(itemNormal);

            ToolStripItem itemNormalForRemove = new ToolStripMenuItem(Resources.Str_PriorityBelowMiddle);
            itemNormalForRemove.Tag = DetectorPriority.BelowMiddle;
            itemNormalForRemove.Click += SetPriority_Click;
            PriorityMenuItem.DropDown.Items.Add(itemNormalForRemove);

            ToolStripItem itemLow = new ToolStripMenuItem(Resources.Str_PriorityLow);
            itemLow.Tag = DetectorPriority.Low;
            itemLow.Click += SetPriority_Click;
            PriorityMenuItem.DropDown.Items.Add(itemLow);
        }

        /// <summary>
        /// Checks run in order: a blank name after trimming, then a name clash reported by
        /// OnSceneNameExists. Either one shows a warning and keeps the dialog open. Any exception
        /// from the writes, such as a FormatException from Convert.ToInt32 on non-numeric text, is
        /// shown and also keeps the dialog open. Only a full pass sets DialogResult to OK, which
        /// closes the modal form. CancelBtn closes it through its designer-set DialogResult.Cancel.
        /// </summary>
        private void ApplyBtn_Click(object sender, EventArgs e)
        {
            try
            {
                string name = PresetName.Text.Trim();
                if (String.IsNullOrEmpty(name))
                {
                    MessageBox.Show(Resources.Str_PresetNameRequired, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A throwaway item so the name check can compare the new name without renaming the
                // scene first; the copied Id lets the handler tell this scene apart from others.
                ISceneItem item = new SceneItem();
                item.Id = sceneItem.Id;
                item.Name = name;
                if (OnSceneNameExists != null && OnSceneNameExists(item))
                {
                    MessageBox.Show(Resources.Str_PresetNameExists, Resources.Str_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                sceneItem.Name = name;
                sceneItem.Description = PresetDescription.Text.Trim();
                sceneItem.ViewLogicParam.IsChangeView = ChangeViewСheckBox.Checked;
                sceneItem.ViewLogicParam.ChangeView = Convert.ToInt32(ChangeViewEdit.Text.Trim());
                sceneItem.ViewLogicParam.IsChangeToActiveMic = ChangeToActiveMicСheckBox.Checked;
                sceneItem.ViewLogicParam.ChangeToActiveMic = Convert.ToInt32(ChangeToActiveMicEdit.Text.Trim());
                sceneItem.ViewLogicParam.IsSwitchToCmnView1 = SwitchToCmnView1СheckBox.Checked;
                sceneItem.ViewLogicParam.SwitchToCmnView1 = Convert.ToInt32(SwitchToCmnViewEdit1.Text.Trim());
                sceneItem.ViewLogicParam.IsSwitchToCmnViewWhenSeveralActiveMics = SwitchToCmnViewWithSeveralActiveMicСheckBox.Checked;
                sceneItem.ViewLogicParam.SwitchToCmnViewWhenSeveralActiveMics = Convert.ToInt32(SwitchToCmnViewWithSeveralActiveMicEdit.Text.Trim());
                sceneItem.ViewLogicParam.IsMinHoldCmnView = MinHoldCmnViewСheckBox.Checked;
                // Stores the working list held by the form, so later edits to that list reach the
                // scene.
                sceneItem.ViewLogicParam.MinHoldCmnViewItems = MinHoldCmnViewTempItems;
                sceneItem.ViewLogicParam.IsMinHoldLargeView = MinHoldLargeViewCheckBox.Checked;
                sceneItem.ViewLogicParam.MinHoldLargeViewItems = MinHoldLargeViewTempItems;
                sceneItem.ViewLogicParam.IsSwitchWithCmnView = SwitchWithCmnViewCheckBox.Checked;
                sceneItem.ViewLogicParam.TitrationAction = TitrationActionEdit.Text.Trim();
                sceneItem.ViewLogicParam.TitrationSwitchCount = Convert.ToInt32(TitrationSwitchCountEdit.Text.Trim());
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Cancelling the picker or picking nothing leaves the scene untouched. Otherwise the new
        /// schedule Id is stored, its name is shown, and the device maps are resynced with its
        /// video devices before the grid is rebuilt.
        /// </summary>
        private void SelectScheduleButton_Click(object sender, EventArgs e)
        {
            SchedulesDlg dlg = new SchedulesDlg(sceneItem.ScheduleId);
            if (DialogResult.Cancel == dlg.ShowDialog())
            {
                return;
            }
            Solrovan.ManCamSystem.Objects.Schedule schedule = dlg.GetSelectedSchedule();
            if (schedule == null)
            {
                return;
            }
            sceneItem.ScheduleId = schedule.Id;
            PresetSchedule.Text = schedule.Name;
            sceneItem.SyncWithVirtualDevices(schedule.VideoDevices);
            UpdateDevicesList();
        }

        /// <summary>
        /// Scans every folder from ScheduleManager and wraps the first whose DbId equals the given
        /// Id; it returns null when none matches.
        /// </summary>
        private Solrovan.ManCamSystem.Objects.Schedule GetScheduleById(uint scheduleId)
        {
            IScheduleFolder[] folders = ScheduleManager.GetScheduleFolders(true);
            foreach (IScheduleFolder folder in folders)
            {
                if (((IScheduleInfo)folder).DbId == scheduleId)
                {
                    return new Solrovan.ManCamSystem.Objects.Schedule(folder);
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a fresh view list over the scene's maps and rebinds the grid to it, so rows added
        /// or dropped by a sync appear.
        /// </summary>
        private void UpdateDevicesList()
        {
            List<DeviceMapView> devicesMapList = new List<DeviceMapView>();
            foreach (DeviceMap map in sceneItem.DeviceMapItems)
            {
                devicesMapList.Add(new DeviceMapView(map, this));
            }
            DeviceMappingGridView.DataSource = devicesMapList;
            DeviceMappingGridView.Invalidate();
        }

        /// <summary>
        /// Menu enabling is refreshed on every button. A right-click also selects the row under the
        /// pointer, so the context menu acts on that row. Hits on the header (RowIndex -1) or below
        /// the last row change nothing.
        /// </summary>
        private void OnGridMouseDown(object sender, MouseEventArgs e)
        {
            UpdateContextMenuItems();
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            DataGridView.HitTestInfo info = DeviceMappingGridView.HitTest(e.X, e.Y);
            if ((info.RowIndex < 0) || (DeviceMappingGridView.Rows.Count <= info.RowIndex))
            {
                return;
            }
            DataGridViewHelper.SelectRow(DeviceMappingGridView, info.RowIndex, true);
        }

        /// <summary>
        /// Shared by all five priority entries. The priority comes from the clicked item's Tag.
        /// Invalidate repaints the grid so PriorityName is read again.
        /// </summary>
        private void SetPriority_Click(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            DetectorPriority prio = (DetectorPriority)item.Tag;
            if (DeviceMappingGridView.SelectedRows.Count == 0)
            {
                return;
            }
            DeviceMapView view = DeviceMappingGridView.SelectedRows[0].DataBoundItem as DeviceMapView;
            if (view == null)
            {
                return;
            }
            DeviceMap deviceMap = view.DeviceMap;
            deviceMap.Priority = prio;
            DeviceMappingGridView.Invalidate();
        }

        /// <summary>
        /// Opens a single-choice picker with the current physical device preselected. An OK with
        /// nothing chosen clears the assignment to null; otherwise the first chosen item becomes
        /// the map's physical device.
        /// </summary>
        private void PhysDeviceMenuItem_Click(object sender, EventArgs e)
        {
            if (DeviceMappingGridView.SelectedRows.Count == 0)
            {
                return;
            }
            DeviceMapView view = DeviceMappingGridView.SelectedRows[0].DataBoundItem as DeviceMapView;
            if (view == null)
            {
                return;
            }
            DeviceMap deviceMap = view.DeviceMap;
            List<ICustomItem> selectedItems = new List<ICustomItem>();
            if (deviceMap.PhysDevice != null)
            {
                selectedItems.Add(deviceMap.PhysDevice);
            }
            ItemSelectedDlg dlg = new ItemSelectedDlg(Settings.PhysDeviceManager.PhysDevices, selectedItems, false);
            dlg.MainTitle = String.Format(Resources.Str_SelectElem, deviceMap.VirtualDevice.Name);
            dlg.Title = Resources.Str_PhysDevs;
            if (DialogResult.Cancel == dlg.ShowDialog())
            {
                return;
            }
            selectedItems = dlg.SelectedItems;
            deviceMap.PhysDevice = (selectedItems.Count == 0) ? null : selectedItems[0];
            DeviceMappingGridView.Invalidate();
        }

        /// <summary>
        /// Multi-choice picker over all detectors, starting from the map's current list, which the
        /// picker's result replaces outright.
        /// </summary>
        private void ActivityMenuItem_Click(object sender, EventArgs e)
        {
            if (DeviceMappingGridView.SelectedRows.Count == 0)
            {
                return;
            }
            DeviceMapView view = DeviceMappingGridView.SelectedRows[0].DataBoundItem as DeviceMapView;
            if (view == null)
            {
                return;
            }
            DeviceMap deviceMap = view.DeviceMap;
            ItemSelectedDlg dlg = new ItemSelectedDlg(Settings.DetectorManager.Detectors, deviceMap.DeviceDetectors, true);
            dlg.MainTitle = String.Format(Resources.Str_SelectElems, deviceMap.VirtualDevice.Name);
            dlg.Title = Resources.Str_Detectors;
            if (DialogResult.Cancel == dlg.ShowDialog())
            {
                return;
            }
            deviceMap.DeviceDetectors = dlg.SelectedItems;
            DeviceMappingGridView.Invalidate();
        }

        /// <summary>
        /// Offers only the presets whose CameraId equals the UniqId of this row's video device,
        /// each wrapped in DevicePresetProxyDynamic. On OK the chosen presets and the default
        /// preset are both written to the map.
        /// </summary>
        private void PresetMenuItem_Click(object sender, EventArgs e)
        {
            if (DeviceMappingGridView.SelectedRows.Count == 0)
            {
                return;
            }
            DeviceMapView view = DeviceMappingGridView.SelectedRows[0].DataBoundItem as DeviceMapView;
            if (view == null)
            {
                return;
            }
            DeviceMap deviceMap = view.DeviceMap;
            string deviceId = "";
            VideoDevice video = deviceMap.VirtualDevice as VideoDevice;
            if (video != null)
            {
                deviceId = video.UniqId;
            }
            List<ICustomItem> presets = new List<ICustomItem>();
            foreach (IDevicePreset preset in Settings.DevicePresets)
            {
                if (preset.CameraId != deviceId)
                {
                    continue;
                }
                presets.Add(new DevicePresetProxyDynamic(preset));
            }
            ItemSelectedWithDefaultDlg dlg = new ItemSelectedWithDefaultDlg(presets, deviceMap.CameraPresets, true, deviceMap.DefaultCameraPreset);
            if (DialogResult.Cancel == dlg.ShowDialog())
            {
                return;
            }
            deviceMap.CameraPresets = dlg.SelectedItems;
            deviceMap.DefaultCameraPreset = dlg.DefaultItem;
            DeviceMappingGridView.Invalidate();
        }

        /// <summary>
        /// The four view-slot handlers differ only in the VideoSourceType they pass to
        /// UpdatePlanView.
        /// </summary>
        private void CmnPlanViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdatePlanView(VideoSourceType.CommonView);
        }

        private void LargePlanViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdatePlanView(VideoSourceType.LargeView);
        }

        private void ExternalViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdatePlanView(VideoSourceType.ExternalView);
        }

        private void ResetPlanViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdatePlanView(VideoSourceType.NotUsed);
        }

        /// <summary>
        /// Sets the selected map's view slot. Moving a map to CommonView also clears its detectors,
        /// matching UpdateContextMenuItems, which disables the detector menu for CommonView rows.
        /// </summary>
        private void UpdatePlanView(VideoSourceType planType)
        {
            if (DeviceMappingGridView.SelectedRows.Count == 0)
            {
                return;
            }
            DeviceMapView view = DeviceMappingGridView.SelectedRows[0].DataBoundItem as DeviceMapView;
            if (view == null)
            {
                return;
            }
            DeviceMap deviceMap = view.DeviceMap;
            deviceMap.SourceType = planType;
            if (planType == VideoSourceType.CommonView)
            {
                deviceMap.DeviceDetectors.Clear();
            }
            DeviceMappingGridView.Invalidate();
        }

        /// <summary>
        /// Enables the detector entry only when the selected row is not in CommonView. It does
        /// nothing when no row is selected.
        /// </summary>
        private void UpdateContextMenuItems()
        {
            if (DeviceMappingGridView.SelectedRows.Count == 0)
            {
                return;
            }
            DeviceMapView view = (DeviceMapView)DeviceMappingGridView.SelectedRows[0].DataBoundItem;
            if (view == null)
            {
                return;
            }
            if (view.DeviceMap == null)
            {
                return;
            }
            ActivityMenuItem.Enabled = view.DeviceMap.SourceType != VideoSourceType.CommonView;
        }

        /// <summary>
        /// Copies the scene's logic parameters into the logic and caption tabs. The two hold lists
        /// are shown joined with ',', e.g. [5, 10] shows as "5,10". The working lists take the
        /// scene's list objects as they are.
        /// </summary>
        private void UpdateLogicData()
        {
            // view logic params
            ChangeViewСheckBox.Checked = sceneItem.ViewLogicParam.IsChangeView;
            ChangeViewEdit.Text = sceneItem.ViewLogicParam.ChangeView.ToString();
            ChangeToActiveMicСheckBox.Checked = sceneItem.ViewLogicParam.IsChangeToActiveMic;
            ChangeToActiveMicEdit.Text = sceneItem.ViewLogicParam.ChangeToActiveMic.ToString();
            SwitchToCmnView1СheckBox.Checked = sceneItem.ViewLogicParam.IsSwitchToCmnView1;
            SwitchToCmnViewEdit1.Text = sceneItem.ViewLogicParam.SwitchToCmnView1.ToString();
            SwitchToCmnViewWithSeveralActiveMicСheckBox.Checked = sceneItem.ViewLogicParam.IsSwitchToCmnViewWhenSeveralActiveMics;
            SwitchToCmnViewWithSeveralActiveMicEdit.Text = sceneItem.ViewLogicParam.SwitchToCmnViewWhenSeveralActiveMics.ToString();
            MinHoldCmnViewСheckBox.Checked = sceneItem.ViewLogicParam.IsMinHoldCmnView;
            MinHoldCmnViewTempItems = sceneItem.ViewLogicParam.MinHoldCmnViewItems;
            MinHoldCmnViewEdit.Text = string.Join(",", MinHoldCmnViewTempItems.ToArray());
            MinHoldLargeViewCheckBox.Checked = sceneItem.ViewLogicParam.IsMinHoldLargeView;
            MinHoldLargeViewTempItems = sceneItem.ViewLogicParam.MinHoldLargeViewItems;
            MinHoldLargeViewEdit.Text = string.Join(",", MinHoldLargeViewTempItems.ToArray());
            SwitchWithCmnViewCheckBox.Checked = sceneItem.ViewLogicParam.IsSwitchWithCmnView;
            // titration params
            TitrationActionEdit.Text = sceneItem.ViewLogicParam.TitrationAction.ToString();
            TitrationSwitchCountEdit.Text = sceneItem.ViewLogicParam.TitrationSwitchCount.ToString();
        }

        /// <summary>
        /// Opens the string editor with OnCheckHoldViewStringItems as its validator. On OK the text
        /// is parsed into the working list and shown again in normal form, e.g. "5, 10" becomes [5,
        /// 10] and then "5,10". The finally block detaches the validator whether the dialog returns
        /// OK or Cancel.
        /// </summary>
        private void MinTimeCmnViewBtn_Click(object sender, EventArgs e)
        {
            EditStringItemForm frm = new EditStringItemForm();
            frm.OnCheckString += OnCheckHoldViewStringItems;
            try
            {
                frm.LabelText = "Значения:";
                frm.StringValue = MinHoldCmnViewEdit.Text;
                if (DialogResult.Cancel == frm.ShowDialog(this))
                {
                    return;
                }
                MinHoldCmnViewTempItems = GetValuesFromString(frm.StringValue);
                MinHoldCmnViewEdit.Text = string.Join(",", MinHoldCmnViewTempItems.ToArray());
            }
            finally
            {
                frm.OnCheckString -= OnCheckHoldViewStringItems;
            }
        }

        /// <summary>
        /// Same flow as MinTimeCmnViewBtn_Click, for the large-view hold list.
        /// </summary>
        private void MinTimeLargeViewBtn_Click(object sender, EventArgs e)
        {
            EditStringItemForm frm = new EditStringItemForm();
            frm.OnCheckString += OnCheckHoldViewStringItems;
            try
            {
                frm.LabelText = "Значения:";
                frm.StringValue = MinHoldLargeViewEdit.Text;
                if (DialogResult.Cancel == frm.ShowDialog(this))
                {
                    return;
                }
                MinHoldLargeViewTempItems = GetValuesFromString(frm.StringValue);
                MinHoldLargeViewEdit.Text = string.Join(",", MinHoldLargeViewTempItems.ToArray());
            }
            finally
            {
                frm.OnCheckString -= OnCheckHoldViewStringItems;
            }
        }

        /// <summary>
        /// Validator for the string editor: it rejects empty text and any character that is not a
        /// number, whitespace or ','. On rejection it sets the editor's CheckStringText message and
        /// returns false. "1,,2" passes, and parsing then drops the empty entry.
        /// </summary>
        private bool OnCheckHoldViewStringItems(IEditStringItem editStringItem)
        {
            if (String.IsNullOrEmpty(editStringItem.StringValue))
            {
                editStringItem.CheckStringText = "Требуется указать хотя бы одно значение";
                return false;
            }
            foreach (char ch in editStringItem.StringValue)
            {
                if (!Char.IsNumber(ch) && !Char.IsWhiteSpace(ch) && ch != ',')
                {
                    editStringItem.CheckStringText = "Найден ошибочный символ. Строка должна состоять из числовых значений перечисленных через символ - ','";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Splits on ',' and drops empty pieces, then trims and converts each piece, e.g. "3,
        /// 7,,12" gives [3, 7, 12].
        /// </summary>
        private List<int> GetValuesFromString(string value)
        {
            List<int> res = new List<int>();
            String[] arr = value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var val in arr)
            {
                var valTrimmed = val.Trim();
                res.Add(Convert.ToInt32(valTrimmed));
            }
            return res;
        }

        /// <summary>
        /// Add stays enabled at all times; Edit and Remove, on both the toolbar and the context
        /// menu, need a selected caption row.
        /// </summary>
        private void UpdateTitrationButtons()
        {
            bool isSelected = TitrationTextGridView.SelectedRows.Count > 0;
            AddTitrationToolStripBtn.Enabled = AddTitrationToolStripMenuItem.Enabled = true;
            EditTitrationToolStripMenuItem.Enabled = isSelected;
            RemoveTitrationToolStripMenuItem.Enabled = isSelected;
            EditTitrationToolStripBtn.Enabled = isSelected;
            RemoveTitrationToolStripBtn.Enabled = isSelected;
        }

        /// <summary>
        /// The selected index is saved before the rebind and selected again afterwards, so the
        /// selection stays on the same position after an add or an edit. The buttons are refreshed
        /// to match.
        /// </summary>
        private void UpdateTitrationGridView()
        {
            int selectedIndex = -1;
            if (TitrationTextGridView.SelectedRows.Count > 0)
            {
                selectedIndex = TitrationTextGridView.SelectedRows[0].Index;
            }
            List<TitrationItemView> itemsView = new List<TitrationItemView>();
            foreach (TitrationItem titrItem in sceneItem.TitrationItems)
            {
                itemsView.Add(new TitrationItemView(this, titrItem));
            }
            TitrationTextGridView.DataSource = itemsView;
            TitrationTextGridView.Invalidate();
            DataGridViewHelper.SelectRow(TitrationTextGridView, selectedIndex, true);
            UpdateTitrationButtons();
        }

        /// <summary>
        /// The new item is added to the scene only when the edit dialog returns OK, so a cancelled
        /// add leaves no empty item behind.
        /// </summary>
        private void AddTitrationToolStripBtn_Click(object sender, EventArgs e)
        {
            TitrationItem item = new TitrationItem();
            SubtitrEditDlg dlg = new SubtitrEditDlg(item, sceneItem);
            if (DialogResult.Cancel == dlg.ShowDialog(this))
            {
                return;
            }
            sceneItem.TitrationItems.Add(item);
            UpdateTitrationGridView();
        }

        /// <summary>
        /// Edits the scene's own item in place; the grid is rebuilt only on OK so the new caption
        /// text shows.
        /// </summary>
        private void EditTitrationToolStripBtn_Click(object sender, EventArgs e)
        {
            TitrationItemView titrView = TitrationTextGridView.SelectedRows[0].DataBoundItem as TitrationItemView;
            if (titrView == null)
            {
                return;
            }
            SubtitrEditDlg dlg = new SubtitrEditDlg(titrView.TitrationItem, sceneItem);
            if (DialogResult.Cancel == dlg.ShowDialog(this))
            {
                return;
            }
            UpdateTitrationGridView();
        }

        /// <summary>
        /// Removes the selected item from the scene by reference and rebuilds the grid.
        /// </summary>
        private void RemoveTitrationToolStripBtn_Click(object sender, EventArgs e)
        {
            TitrationItemView titrView = TitrationTextGridView.SelectedRows[0].DataBoundItem as TitrationItemView;
            if (titrView == null)
            {
                return;
            }
            sceneItem.TitrationItems.Remove(titrView.TitrationItem);
            UpdateTitrationGridView();
        }

        /// <summary>
        /// Caption-grid counterpart of OnGridMouseDown: it refreshes the buttons, then a
        /// right-click selects the row under the pointer before the context menu opens.
        /// </summary>
        private void OnTitrationGridMouseDown(object sender, MouseEventArgs e)
        {
            UpdateTitrationButtons();
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            DataGridView.HitTestInfo info = TitrationTextGridView.HitTest(e.X, e.Y);
            if ((info.RowIndex < 0) || (TitrationTextGridView.Rows.Count <= info.RowIndex))
            {
                return;
            }
            DataGridViewHelper.SelectRow(TitrationTextGridView, info.RowIndex, true);
        }
    }
}
