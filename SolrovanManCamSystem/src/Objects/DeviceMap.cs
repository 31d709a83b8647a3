/*
 * Holds one mapping between a physical source, a virtual video device, the detectors tied to it,
 * its camera presets and a priority, and round-trips it through an IValueContainer. SaveSettings
 * writes flat values, then one child node per detector and per preset, each indexed from zero and
 * preceded by its count. LoadSettings reads the same keys back and uses each count to probe child
 * nodes by name. The Id made in the constructor is never saved or loaded, so a reloaded map
 * carries a new GUID.
 */
using System;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects
{
    public class DeviceMap
    {
        private ICustomItem virtualDevice = null;
        private ICustomItem physDevice = null;
        private string id = string.Empty;
        private VideoSourceType sourceType;
        /// <summary>
        /// Both lists start empty rather than null, so LoadSettings can add to them without checks;
        /// the setters can still replace them with any list, including null.
        /// </summary>
        private List<ICustomItem> deviceDetectors = new List<ICustomItem>();
        private List<ICustomItem> cameraPresets = new List<ICustomItem>();
        /// <summary>
        /// Default when no settings are loaded; LoadSettings overwrites it from the stored integer.
        /// </summary>
        private DetectorPriority priority = DetectorPriority.Low;

        public DeviceMap()
        {
            // A fresh GUID per instance, so two maps built from the same stored settings still get
            // different Ids.
            this.id = Guid.NewGuid().ToString();
        }

        public string Id
        {
            get { return this.id; }
        }

        public DetectorPriority Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        public VideoSourceType SourceType
        {
            get { return sourceType; }
            set { sourceType = value; }
        }

        public ICustomItem VirtualDevice
        {
            get { return virtualDevice; }
            set { virtualDevice = value; }
        }

        public List<ICustomItem> DeviceDetectors
        {
            get { return deviceDetectors; }
            set { deviceDetectors = value; }
        }

        public List<ICustomItem> CameraPresets
        {
            get { return cameraPresets; }
            set { cameraPresets = value; }
        }

        /// <summary>
        /// Stays null unless LoadSettings finds a non-empty stored preset id or a caller sets it.
        /// </summary>
        public ICustomItem DefaultCameraPreset
        {
            get;
            set;
        }

        public ICustomItem PhysDevice
        {
            get { return physDevice; }
            set { physDevice = value; }
        }

        /// <summary>
        /// A null container leaves every property as it was. The lists are appended to, not
        /// cleared, so loading twice into one instance duplicates detectors and presets. Missing
        /// numeric values convert to 0, but non-numeric text throws FormatException, and enum casts
        /// accept any integer, even one with no named member.
        /// </summary>
        public void LoadSettings(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }

            // Priority
            Priority = (DetectorPriority)Convert.ToInt32(container.GetValue("Priority"));

            // Load Device Type.
            SourceType = (VideoSourceType)Convert.ToInt32(container.GetValue("CameraPlanType"));

            // Load phys dev item
            PhysDevice = new PhysDevice();
            // Id and Name are the only two properties restored; anything else on the new object
            // keeps its constructor value.
            PhysDevice.Id = Convert.ToString(container.GetValue("PhysDeviceId"));
            PhysDevice.Name = Convert.ToString(container.GetValue("PhysDeviceName"));

            // Load video dev item
            VirtualDevice = new VideoDevice();
            VirtualDevice.Id = Convert.ToString(container.GetValue("VideoDeviceId"));
            VirtualDevice.Name = Convert.ToString(container.GetValue("VideoDeviceName"));


            // Detectors.
            int detectorItemsCount = Convert.ToInt32(container.GetValue("DetectorsCount"));
            // A stored count of 3 probes Detector_0, Detector_1 and Detector_2. A missing child
            // node is skipped rather than stopping the load, so the list can end up shorter than
            // the count. A missing count converts to 0, and the loop does not run.
            for (int j = 0; j < detectorItemsCount; j++)
            {
                string cNodeName = string.Format("Detector_{0}", j);
                IValueContainer cNode = container.FindNode(cNodeName);
                if (cNode != null)
                {
                    // Only the detector Id is restored from the node.
                    ICustomItem cDetectorItem = new DeviceDetector();
                    cDetectorItem.Id = Convert.ToString(cNode.GetValue("DetectorId"));
                    DeviceDetectors.Add(cDetectorItem);
                }
            }

            int presetsCount = Convert.ToInt32(container.GetValue("VaddioCameraPresetsCount"));
            for (int j = 0; j < presetsCount; j++)
            {
                string cNodeName = string.Format("VaddioCameraPreset_{0}", j);
                IValueContainer cNode = container.FindNode(cNodeName);
                if (cNode != null)
                {
                    string presetId = Convert.ToString(cNode.GetValue("CameraPresetId"));
                    // Presets are rebuilt as DevicePresetProxyDynamic objects from the stored id
                    // alone.
                    CameraPresets.Add(new DevicePresetProxyDynamic(presetId));
                }
            }

            string defCameraPreset = "VaddioCameraDefaultPreset";
            IValueContainer node = container.FindNode(defCameraPreset);
            if (node != null)
            {
                string presetId = Convert.ToString(node.GetValue("CameraPresetId"));
                // SaveSettings always writes this node, with an empty id when no default exists;
                // this check turns that empty id back into a null DefaultCameraPreset instead of a
                // preset with an empty id.
                if (!string.IsNullOrEmpty(presetId))
                {
                    DefaultCameraPreset = new DevicePresetProxyDynamic(presetId);
                }
            }
        }

        /// <summary>
        /// Writes every key LoadSettings reads, with enums as integer text. A null device is saved
        /// with an empty Id and Name, so a reload creates a device object with empty fields rather
        /// than leaving it null.
        /// </summary>
        public void SaveSettings(IValueContainer container)
        {
            container.SetValue("Priority", Convert.ToInt32(Priority).ToString());
            container.SetValue("PhysDeviceId", PhysDevice != null ? PhysDevice.Id : "");
            container.SetValue("PhysDeviceName", PhysDevice != null ? PhysDevice.Name : "");
            container.SetValue("VideoDeviceId", VirtualDevice != null ? VirtualDevice.Id : "");
            container.SetValue("VideoDeviceName", VirtualDevice != null ? VirtualDevice.Name : "");
            container.SetValue("CameraPlanType", Convert.ToInt32(SourceType).ToString());

            int j = 0;
            // The count goes out before the child nodes, and j runs 0..Count-1, matching the names
            // LoadSettings probes.
            container.SetValue("DetectorsCount", DeviceDetectors.Count.ToString());
            foreach (ICustomItem cDetector in DeviceDetectors)
            {
                string cNodeName = string.Format("Detector_{0}", j++);
                IValueContainer cNode = container.CreateNode(cNodeName, cNodeName);
                cNode.SetValue("DetectorId", cDetector.Id);
            }

            j = 0;
            container.SetValue("VaddioCameraPresetsCount", CameraPresets.Count.ToString());
            foreach (ICustomItem cDevItem in CameraPresets)
            {
                string cDevNodeName = string.Format("VaddioCameraPreset_{0}", j++);
                IValueContainer cDevNode = container.CreateNode(cDevNodeName, cDevNodeName);
                cDevNode.SetValue("CameraPresetId", cDevItem.Id);
            }

            string defCameraPreset = "VaddioCameraDefaultPreset";
            IValueContainer node = container.CreateNode(defCameraPreset, defCameraPreset);
            // An absent default is saved as an empty id, which LoadSettings reads back as null.
            node.SetValue("CameraPresetId", DefaultCameraPreset == null ? string.Empty : DefaultCameraPreset.Id);
        }
    }
}
