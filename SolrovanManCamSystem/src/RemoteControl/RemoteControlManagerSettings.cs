/*
 * Holds the remote control's persisted options and loads or saves them under one node in the
 * plugin's personal settings scope. The constructor gathers the video devices of every schedule
 * folder. Load then reads the layout values, module addresses, shortcuts and movie actions, builds
 * numbered selection and titration shortcuts for those devices, and prunes numbers left over from
 * earlier loads. Save writes the same values back, creating the node if it is absent.
 */
using System;
using System.Collections.Generic;
using Solrovan.Plugins;
using Solrovan.AirSchedule;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Properties;

namespace Solrovan.ManCamSystem.RemoteControl
{
    public class RemoteControlManagerSettings
    {
        #region Variables and Constructors

        private int maxButtonsCount;
        private bool clipControlView;
        private bool useAutomaticView = true;
        /// <summary>
        /// Name of the node that holds all values below; Load and Save both look it up in
        /// settingsContainer.
        /// </summary>
        private readonly string rootNodeName = "RemoteControlManagerSettings";
        private ModuleAddressManager addressManager = new ModuleAddressManager();
        private ShutcutsManager shutcutsManager = new ShutcutsManager();
        private MovieActionManager actionManager = new MovieActionManager();
        /// <summary>
        /// Filled once in the constructor, so devices added to schedules later show up only in a
        /// new settings instance.
        /// </summary>
        private List<VideoDevice> shortCutDevices = new List<VideoDevice>();

        private IValueContainer settingsContainer;

        public RemoteControlManagerSettings(IPluginSitePersist environment)
        {
            settingsContainer = environment.GetSettingsNode(SettingsScope.PluginPersonal);

            foreach (var scheduleFolder in ScheduleManager.GetScheduleFolders(true))
            {
                var schedule = new Schedule(scheduleFolder);
                shortCutDevices.AddRange(schedule.VideoDevices);
            }
        }

        #endregion

        public ModuleAddressManager ModuleAddressManager
        {
            get { return this.addressManager; }
            set { this.addressManager = value; }
        }

        public ShutcutsManager ShutcutsManager
        {
            get { return this.shutcutsManager; }
            set { this.shutcutsManager = value; }
        }

        public MovieActionManager MovieActionManager
        {
            get { return actionManager; }
            set { actionManager = value; }
        }

        public int MaxButtonsCount
        {
            // Zero or negative falls back to 4; for example, an unset field or a stored -1 reads
            // as 4. Save writes through this getter, so it stores 4 in that case.
            get { return maxButtonsCount <= 0 ? 4 : maxButtonsCount; }
            set { maxButtonsCount = value; }
        }

        public bool UseAutomaticView
        {
            get { return this.useAutomaticView; }
            set { this.useAutomaticView = value; }
        }

        public bool ClipControlView
        {
            get { return this.clipControlView;  }
            set { this.clipControlView = value; }
        }
    
        /// <summary>
        /// When the node is absent, the layout values and addresses keep their defaults, and root
        /// is passed as null to the shortcut and action managers.
        /// </summary>
        public void Load(IRemoteControl remoteControl)
        {
            IValueContainer root = this.settingsContainer.FindNode(this.rootNodeName);
            if (root != null)
            {
                object value = root.GetValue("Layout\\MaxButtonsCount");
                if (value != null)
                    this.MaxButtonsCount = Convert.ToInt32(value);
                value = root.GetValue("Layout\\UseAutomaticView");
                // Booleans are stored as 0/1 integers, so they are read through Convert.ToInt32
                // first.
                if (value != null)
                    this.UseAutomaticView = Convert.ToBoolean(Convert.ToInt32(value));
                value = root.GetValue("Layout\\ClipControlView");
                if (value != null)
                    this.ClipControlView = Convert.ToBoolean(Convert.ToInt32(value));
                addressManager.Load(root);
            }

            // Registered on every Load, even when no saved node exists, so the manager can look up
            // SceneManagerPlugin by name.
            addressManager.AddModule("SceneManagerPlugin", ModuleAddressType.SolrovanEvt);
            shutcutsManager.Load(remoteControl, root);

            IDefaultShortcut defShutcuts = new DefaultRemoteControlShortcut(remoteControl);

            foreach (var defShortcut in defShutcuts.Shortcuts)
                shutcutsManager.Add(defShortcut);

            // Device shortcuts are numbered from 1 in device order; for example, two devices give
            // Device_1 and Device_2 and leave index at 3.
            int index = 1;
            foreach (var item in shortCutDevices)
            {
                var shortCutName = String.Format("Device_{0}", index);
                var shortCut = new MCSShortcut(remoteControl, MCSShortcutType.Device, shortCutName, String.Format("{0} \"{1}\" {2} {3}:{4}", Resources.Str_SelectDevice, item.Name, Resources.Str_For, Resources.Str_Schedule, item.ScheduleName), item.Name);
                shutcutsManager.Add(shortCut);
                index++;
            }

            // With index at 3 and Device_3 and Device_4 saved from an earlier load, both are
            // removed; removal stops at the first missing number.
            ClearOldShutcuts("Device", index);

            index = 1;
            foreach (var item in shortCutDevices)
            {
                // Players get no titration shortcut, and index advances only for shortcuts that
                // are added, so the TitrationDevice numbers stay contiguous.
                if (item.DeviceType != VideoDeviceType.Player)
                {
                    var shortCutName = String.Format("TitrationDevice_{0}", index);
                    var shortCut = new MCSShortcut(remoteControl, MCSShortcutType.Device, shortCutName, String.Format("{0} \"{1}\" {2} {3}:{4}", Resources.Str_TitrateDevice, item.Name, Resources.Str_For, Resources.Str_Schedule, item.ScheduleName), item.Name);
                    shutcutsManager.Add(shortCut);
                    index++;
                }
            }

            ClearOldShutcuts("TitrationDevice", index);

            actionManager.Load(root);
        }

        /// <summary>
        /// Removes baseName_N, baseName_N+1 and so on until a name is not found; a gap in the
        /// numbering leaves any higher numbers in place.
        /// </summary>
        private void ClearOldShutcuts(string baseName, int startNamePostfixIndex)
        {
            while (true)
            {
                var shortCut = shutcutsManager.Find(String.Format("{0}_{1}", baseName, startNamePostfixIndex++));

                if (shortCut == null)
                    break;
                shutcutsManager.Remove(shortCut);
            }
        }

        public void Save()
        {
            IValueContainer root = this.settingsContainer.FindNode(this.rootNodeName);
            // Created on first save, with the node name used for both arguments.
            if (root == null)
                root = this.settingsContainer.CreateNode(this.rootNodeName, this.rootNodeName);
            root.SetValue("Layout\\MaxButtonsCount", this.MaxButtonsCount);
            root.SetValue("Layout\\UseAutomaticView", Convert.ToInt32(this.UseAutomaticView));
            root.SetValue("Layout\\ClipControlView", Convert.ToInt32(this.ClipControlView));
            addressManager.Save(root);
            shutcutsManager.Save(root);
            actionManager.Save(root);
        }
    }
}
