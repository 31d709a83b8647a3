/*
 * Scene item contract that extends ICustomItem with a schedule id, description, active flag,
 * device maps, view-logic parameters and titration items. Its lookup methods find DeviceMap
 * entries by id, name, virtual or physical id, detector, or plan type. LoadSettings and
 * SaveSettings persist the item in an IValueContainer. The SyncWith methods take the current lists
 * of virtual devices, detectors, physical devices and camera presets.
 */
using Solrovan.ManCamSystem.Objects.Driver;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects
{
    public interface ISceneItem : ICustomItem
    {
        uint ScheduleId { get; set; }
        string Description { get; set; }
        bool Active { get; set; }
        List<DeviceMap> DeviceMapItems { get; set; }
        ViewLogicParam ViewLogicParam { get; set; }
        List<TitrationItem> TitrationItems { get; set; }

        DeviceMap FindDevice(string deviceId);
        DeviceMap GetDeviceByName(string deviceName);
        DeviceMap GetVirtualDevice(string virtualDeviceId);
        DeviceMap GetPhysicalDevice(string physDeviceId);
        DeviceMap GetFirstDeviceForDetector(string detectorId);
        List<DeviceMap> GetDevicesForDetector(string detectorId);
        List<DeviceMap> GetDevicesByPlanType(VideoSourceType planType);
        void LoadSettings(IValueContainer container);
        void SaveSettings(IValueContainer container);
        void SyncWithVirtualDevices(List<VideoDevice> videoDevices);
        void SyncWithDeviceDetectors(List<ICustomItem> detectors);
        void SyncWithPhysDevices(List<ICustomItem> physDevices);
        void SyncWithCameraPresets(List<IDevicePreset> cameraPresets);
    }
}
