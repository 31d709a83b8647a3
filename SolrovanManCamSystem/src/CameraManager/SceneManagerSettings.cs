/*
 * Holds the camera manager's persisted configuration: the selected camera control plugin name plus
 * detector, scene, physical device and module address managers, and a list of device presets.
 * SetSitePersist must run first, since Load and Save both read the plugin-personal settings node
 * it stores. Load and Save hand one shared root node to each manager in the same fixed order. Load
 * then links scenes to the loaded detectors and registers a fixed set of module addresses.
 * SyncMapDevices refreshes one scene's device links on demand.
 */
namespace Solrovan.ManCamSystem.CameraManager
{
    using System;
    using Solrovan.Plugins;
    using Solrovan.ManCamSystem.Objects;
    using Solrovan.ManCamSystem.Objects.Driver;
    using D3API.Common.Generic;

    public class SceneManagerSettings
    {
        /// <summary>
        /// When set, SyncMapDevices also syncs the scene with this schedule's video devices.
        /// </summary>
        private Schedule schedule = null;
        /// <summary>
        /// Plugin-personal settings root; stays null until SetSitePersist is called, and Load or
        /// Save before that would dereference null.
        /// </summary>
        private IValueContainer settingsContainer = null;
        private DetectorManager detectorManager = new Solrovan.ManCamSystem.Objects.DetectorManager();
        private SceneManager sceneManager = new Solrovan.ManCamSystem.Objects.SceneManager();
        private PhysDeviceManager physDeviceManager = new Solrovan.ManCamSystem.Objects.PhysDeviceManager();
        private ModuleAddressManager addressManager = new Solrovan.ManCamSystem.Objects.ModuleAddressManager();
        private string cameraControlPlugin = string.Empty;
        private ThreadSafeList<IDevicePreset> devicePresets = new ThreadSafeList<IDevicePreset>();
        /// <summary>
        /// Name of the child node under settingsContainer that holds all manager data.
        /// </summary>
        private string rootNodeName = "CameraManagerSettings";

        /// <summary>
        /// Set settings node
        /// </summary>
        public void SetSitePersist(IPluginSitePersist environment)
        {
            // Keeps only the container reference, so later Load and Save calls read the node's
            // live contents.
            settingsContainer = environment.GetSettingsNode(SettingsScope.PluginPersonal);
        }

        /// <summary>
        /// Selected Camera Control Plugin
        /// </summary>
        public string CameraControlPlugin
        {
            get { return cameraControlPlugin; }
            set { cameraControlPlugin = value; }
        }

        /// <summary>
        /// Detector manager
        /// </summary>
        public DetectorManager DetectorManager
        {
            get { return detectorManager; }
        }

        /// <summary>
        /// Scene manager
        /// </summary>
        public SceneManager SceneManager
        {
            get { return sceneManager; }
        }

        /// <summary>
        /// Device manager
        /// </summary>
        public PhysDeviceManager PhysDeviceManager
        {
            get { return physDeviceManager; }
        }

        /// <summary>
        /// Module Address Manager
        /// </summary>
        public ModuleAddressManager ModuleAddressManager
        {
            get { return addressManager; }
            set { addressManager = value; }
        }

        /// <summary>
        /// Device presets
        /// </summary>
        public ThreadSafeList<IDevicePreset> DevicePresets
        {
            get { return devicePresets; }
            set { devicePresets = value; }
        }

        /// <summary>
        /// Load settings
        /// </summary>
        public void Load()
        {
            // If the root node is absent, every manager keeps its in-memory state and only the
            // module registrations below run.
            IValueContainer node = settingsContainer.FindNode(rootNodeName);
            if (node != null)
            {
                // A null value from GetValue becomes an empty string through Convert.ToString.
                CameraControlPlugin = Convert.ToString(node.GetValue("CameraControlPlugin\\Name"));
                detectorManager.Load(node);
                physDeviceManager.Load(node);
                sceneManager.Load(node);
                addressManager.Load(node);

                // Runs after detectorManager.Load so scenes are matched against the freshly loaded
                // detector list.
                sceneManager.SyncWithDeviceDetectors(detectorManager.Detectors);
            }

            // Runs whether or not stored settings were found. The first nine modules use event
            // addressing and the camera control module uses a URI.
            addressManager.AddModule("NotifyPlayer", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("NotifyBackgroundPlayer", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("SignalDetectorManagerPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("RemoteManagerPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("CaptionManagerPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("BMDriverManagerPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("SkylarkManagerDriverPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("OradDriverManagerPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("DeviceEmulatorPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("PhysCameraControlPlugin", ModuleAddressType.URI);
        }

        /// <summary>
        /// Looks up the scene by id and does nothing for an unknown id. Otherwise it brings the
        /// scene's virtual devices and detectors in line with current data.
        /// </summary>
        public void SyncMapDevices(string sceneId)
        {
            ISceneItem scene = this.sceneManager.FindScene(sceneId);
            if (scene == null)
                return;

            //if schedule set - update scene virtual devices
            if(schedule != null)
                scene.SyncWithVirtualDevices(schedule.VideoDevices);


            // Detector sync always follows the optional virtual device sync.
            scene.SyncWithDeviceDetectors(this.detectorManager.Detectors);
        }

        /// <summary>
        /// Save settings
        /// </summary>
        public void Save()
        {
            IValueContainer node = settingsContainer.FindNode(rootNodeName);
            // On first save the root node is created with its name also passed as the second
            // argument.
            if (node == null)
                node = settingsContainer.CreateNode(rootNodeName, rootNodeName);

            // An empty plugin name is not written, so any name already stored in an existing node
            // stays unchanged.
            if (!string.IsNullOrEmpty(CameraControlPlugin))
                node.SetValue("CameraControlPlugin\\Name", CameraControlPlugin);

            // Same manager order as Load, all writing into the one root node.
            detectorManager.Save(node);
            physDeviceManager.Save(node);
            sceneManager.Save(node);
            addressManager.Save(node);
        }
    }
}
