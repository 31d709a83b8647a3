/*
 * Holds one scene: identity fields, an active flag, a schedule id, a list of device maps, a list
 * of titration items and view parameters. LoadSettings reads the flat values and then the
 * DeviceMap_i and TitrationItem_i child nodes. When a schedule folder with the stored id exists,
 * it also reconciles the maps with that schedule's video devices. SaveSettings writes the same
 * layout. The finder methods search the device maps by various keys, and the Sync methods rebind
 * what each map refers to after outside lists of devices, detectors or presets change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Solrovan.AirSchedule;
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.Objects
{
    public class SceneItem : ISceneItem, ICustomItem
    {
        #region Private Fields

        private string id = String.Empty;
        private string name = String.Empty;
        private string description = String.Empty;
        private uint scheduleId;
        /// <summary>
        /// Stored as the integer 0 or 1; ActiveStateImage shows it.
        /// </summary>
        private bool active;

        #endregion

        #region Constructors

        public SceneItem()
        {
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public uint ScheduleId
        {
            get { return scheduleId; }
            set { scheduleId = value; }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// The lists can be replaced through setters; LoadSettings appends to whichever list is
        /// current.
        /// </summary>
        private List<DeviceMap> deviceMapItems = new List<DeviceMap>();
        private List<TitrationItem> titrationItems = new List<TitrationItem>();
        private ViewLogicParam viewLogicParam = new ViewLogicParam();
        #endregion

        #region Public Properties

        public List<DeviceMap> DeviceMapItems
        {
            get { return deviceMapItems; }
            set { deviceMapItems = value; }
        }

        public List<TitrationItem> TitrationItems
        {
            get { return titrationItems; }
            set { titrationItems = value; }
        }

        public ViewLogicParam ViewLogicParam
        {
            get { return viewLogicParam; }
            set { viewLogicParam = value; }
        }

        /// <summary>
        /// Gray image when inactive, green when active.
        /// </summary>
        public Image ActiveStateImage
        {
            get
            {
                if (Active == false)
                    return Properties.Resources.gray_item;
                    
                return Properties.Resources.green_item;
            }
        }

        #endregion

        #region Public Methods

        public void LoadSettings(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }
            Id = Convert.ToString(container.GetValue("Id"));
            Name = Convert.ToString(container.GetValue("Name"));
            Description = Convert.ToString(container.GetValue("Description"));
            // Active is stored as an integer string, and any nonzero value reads as true.
            Active = Convert.ToBoolean(Convert.ToInt32(container.GetValue("Active")));
            ScheduleId = Convert.ToUInt32(container.GetValue("ScheduleId"));

            Schedule curSchedule = null;
            // Looks for the schedule folder whose DbId equals ScheduleId; if none matches,
            // curSchedule stays null and the sync step is skipped.
            IScheduleFolder[] scheduleFolders = ScheduleManager.GetScheduleFolders(true);
            foreach (IScheduleFolder ss in scheduleFolders)
            {
                if (ss.DbId == ScheduleId)
                {
                    curSchedule = new Schedule(ss);
                    break;
                }
            }

            int devMapCount = Convert.ToInt32(container.GetValue("DevicesMappingCount"));
            // Items are appended without clearing, so calling LoadSettings twice on the same scene
            // duplicates them.
            for (int i = 0; i < devMapCount; i++)
            {
                string itemNodeName = string.Format("DeviceMap_{0}", i);
                // Each item reads from its own child node, named by index to match the nodes
                // SaveSettings creates.
                IValueContainer node = container.FindNode(itemNodeName);
                DeviceMap item = new DeviceMap();
                item.LoadSettings(node);
                DeviceMapItems.Add(item);
            }

            int titrationsCount = Convert.ToInt32(container.GetValue("TitrationItemsCount"));
            for (int i = 0; i < titrationsCount; i++)
            {
                string itemNodeName = string.Format("TitrationItem_{0}", i);
                IValueContainer node = container.FindNode(itemNodeName);
                TitrationItem item = new TitrationItem();
                item.LoadSettings(node);
                TitrationItems.Add(item);
            }

            // The sync runs after the device maps and the titrations are loaded. It adds maps for new
            // virtual devices, drops maps whose device has gone and the titrations of those devices.
            if (curSchedule != null)
            {
                SyncWithVirtualDevices(curSchedule.VideoDevices);
            }

            // View parameters are read from the scene's own container, not a child node, so their
            // keys share the scene's level.
            ViewLogicParam.LoadSettings(container);
            
        }

        /// <summary>
        /// Writes the layout LoadSettings reads, using list positions as the child indices.
        /// </summary>
        public void SaveSettings(IValueContainer container)
        {
            container.SetValue("Id", Id);
            container.SetValue("Name", Name);
            container.SetValue("Description", Description);
            // Convert.ToInt32 on a bool gives 1 or 0, which LoadSettings turns back into the flag.
            container.SetValue("Active", Convert.ToInt32(Active).ToString());
            container.SetValue("ScheduleId", ScheduleId.ToString());

            container.SetValue("DevicesMappingCount", DeviceMapItems.Count);
            for (int i = 0; i < DeviceMapItems.Count; i++)
            {
                DeviceMap item = DeviceMapItems[i];
                string itemNodeName = string.Format("DeviceMap_{0}", i);
                IValueContainer node = container.CreateNode(itemNodeName, itemNodeName);
                item.SaveSettings(node);
            }

            container.SetValue("TitrationItemsCount", TitrationItems.Count);
            for (int i = 0; i < TitrationItems.Count; i++)
            {
                TitrationItem item = TitrationItems[i];
                string itemNodeName = string.Format("TitrationItem_{0}", i);
                IValueContainer node = container.CreateNode(itemNodeName, itemNodeName);
                item.SaveSettings(node);
            }

            ViewLogicParam.SaveSettings(container);
        }

        #region Find item

        /// <summary>
        /// Matches the map's own Id; like the other finders, it returns the first match or null.
        /// </summary>
        public DeviceMap FindDevice(string deviceId)
        {
            return DeviceMapItems.Find(
                delegate(DeviceMap devMap)
                {
                    return devMap.Id == deviceId;
                });
        }

        public DeviceMap GetDeviceByName(string deviceName)
        {
            return DeviceMapItems.Find(delegate(DeviceMap devMap)
            {
                // Maps without a virtual device never match.
                return devMap.VirtualDevice != null && devMap.VirtualDevice.Name == deviceName;
            });
        }
        
        public DeviceMap GetVirtualDevice(string virtualDeviceId)
        {
            return DeviceMapItems.Find(delegate(DeviceMap devMap)
            {
                return devMap.VirtualDevice != null && devMap.VirtualDevice.Id == virtualDeviceId;
            });
        }

        public DeviceMap GetPhysicalDevice(string physDeviceId)
        {
            return DeviceMapItems.Find(delegate(DeviceMap devMap)
            {
                return devMap.PhysDevice != null && devMap.PhysDevice.Id == physDeviceId;
            });
        }

        public List<DeviceMap> GetDevicesByPlanType(VideoSourceType planType)
        {
            return DeviceMapItems.FindAll(delegate(DeviceMap devMap)
                {
                    return devMap.SourceType == planType;
                });
        }

        /// <summary>
        /// Returns the first map that lists the detector, or null when none does.
        /// </summary>
        public DeviceMap GetFirstDeviceForDetector(string detectorId)
        {
            List<DeviceMap> devices = GetDevicesForDetector(detectorId);
            if (devices.Count == 0)
                return null;

            return devices[0];
        }

        /// <summary>
        /// Matches a detector's ICustomItem Id, not the DetectorId used by DetectorManager.Find.
        /// </summary>
        public List<DeviceMap> GetDevicesForDetector(string detectorId)
        {
            return DeviceMapItems.FindAll(
                delegate(DeviceMap devMap)
                {
                    if (devMap.DeviceDetectors.Count == 0)
                    {
                        return false;
                    }
                    return devMap.DeviceDetectors.Exists(item => item.Id == detectorId);

                });

        }
        #endregion

        #region Sync Physical and Virtual Devices

        /// <summary>
        /// Names are the matching key. Example: maps for A and B and a device list of B and C give
        /// a new map for C and rebind B's map to the new B instance. A's map ends up with no device
        /// and is removed, together with titrations whose DeviceId matches no remaining device.
        /// </summary>
        public void SyncWithVirtualDevices(List<VideoDevice> videoDevices)
        {
            foreach (VideoDevice device in videoDevices)
            {
                // Camera-control devices never get a new map here.
                if (device.DeviceType != VideoDeviceType.CameraControl)
                {
                    if (!DeviceMapItems.Exists(map => map.VirtualDevice != null && map.VirtualDevice.Name == device.Name))
                    {
                        DeviceMap devMap = new DeviceMap();
                        devMap.VirtualDevice = device;
                        DeviceMapItems.Add(devMap);
                    }
                }
            }

            // Every map, old or new, is pointed at the same-named instance in the new list, or at
            // null when that name is gone.
            DeviceMapItems.ForEach(map => map.VirtualDevice = videoDevices.Find(device => map.VirtualDevice != null && map.VirtualDevice.Name == device.Name));
            DeviceMapItems.RemoveAll(map => map.VirtualDevice == null);
            TitrationItems.RemoveAll(item => !DeviceMapItems.Exists(x => x.VirtualDevice != null && x.VirtualDevice.Id==item.DeviceId));
        }

        /// <summary>
        /// Replaces each detector reference with the same-Id instance from the given list;
        /// references with no match stay as they are.
        /// </summary>
        public void SyncWithDeviceDetectors(List<ICustomItem> detectors)
        {
            DeviceMapItems.ForEach(deviceMap =>
                {
                    foreach (ICustomItem item in detectors)
                    {
                        int index = deviceMap.DeviceDetectors.FindIndex(detector => item.Id == detector.Id);
                        if (index >= 0)
                        {
                            deviceMap.DeviceDetectors[index] = item;
                        }

                    }

                });
        }

        /// <summary>
        /// Unlike the detector sync, a map whose physical device is missing from the list gets
        /// null, and the map itself is kept.
        /// </summary>
        public void SyncWithPhysDevices(List<ICustomItem> physDevices)
        {
            DeviceMapItems.ForEach(deviceMap =>
                {
                    deviceMap.PhysDevice = physDevices.Find(device => deviceMap.PhysDevice != null && device.Id == deviceMap.PhysDevice.Id);
                });
        }

        /// <summary>
        /// Matched presets are wrapped in a new DevicePresetProxyDynamic on each call; afterwards,
        /// presets whose Id is absent from the list are removed from the map.
        /// </summary>
        public void SyncWithCameraPresets(List<IDevicePreset> cameraPresets)
        {
            DeviceMapItems.ForEach(deviceMap =>
            {
                foreach (IDevicePreset devPreset in cameraPresets )
                {
                    int index = deviceMap.CameraPresets.FindIndex(presetItem => presetItem.Id == devPreset.Id);
                    if (index >= 0)
                    {
                        deviceMap.CameraPresets[index] = new DevicePresetProxyDynamic(devPreset);
                    }

                }
                deviceMap.CameraPresets.RemoveAll(presetItem => !cameraPresets.Exists(x => x.Id == presetItem.Id));
            });
        }

        #endregion

        #endregion
    }
}
