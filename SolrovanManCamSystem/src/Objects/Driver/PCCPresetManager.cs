/*
 * Stores camera presets in the plugin's personal settings tree under one container node.
 * LoadPresets reads a PresetCount value and the child nodes Preset_0 to Preset_{n-1}. It rebuilds
 * each one as a PrecissionControllerPreset and passes it to the inherited UpdatePreset.
 * SavePresets writes the count and one child node for each entry in the inherited _presets list,
 * creating the container if needed. Both methods return without doing anything when the site has
 * no settings node.
 */
using System;
using System.Runtime.Serialization;

using Solrovan.Plugins;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    [DataContract(Namespace = "solrovan.ru/camera_device_preset_manager_PCC")]
    public class PCCPresetManager : IPresetManager
    {
        //Fields
        private string RootNode = "Precission_Camera_Controller_Preset_Node";

        //Constructors
        public PCCPresetManager(int maxAvailablePreset)
            : base()
        {
            // The limit is stored in the inherited maxPresetCount field.
            this.maxPresetCount = maxAvailablePreset;
        }

        //Methods
        public void LoadPresets(Solrovan.Plugins.IPluginSitePersist sitePersist)
        {
            var settingsNode = sitePersist.GetSettingsNode(SettingsScope.PluginPersonal);
            if (settingsNode == null)
                return;

            var presetContainterNode = settingsNode.FindNode(this.RootNode);
            if (presetContainterNode == null)
                return;

            // Convert.ToInt32 turns a null value into 0, so a container without PresetCount loads
            // no presets.
            int presetCount = Convert.ToInt32(presetContainterNode.GetValue("PresetCount"));
            for (int i = 0; i < presetCount; ++i)
            {
                var presetNode = presetContainterNode.FindNode(string.Format("Preset_{0}", i));
                // A missing Preset_i node is skipped, and the nodes with higher indices are still
                // loaded.
                if (presetNode != null)
                {
                    // The new preset first gets a fresh Guid Id. The stored Id replaces it only if
                    // that value is non-empty, because the Id setter ignores null and empty
                    // strings.
                    IDevicePreset newPreset = new PrecissionControllerPreset();
                    newPreset.Id = Convert.ToString(presetNode.GetValue("Id"));
                    newPreset.InternalId = Convert.ToString(presetNode.GetValue("InternalId"));
                    newPreset.Name = Convert.ToString(presetNode.GetValue("Name"));
                    newPreset.CameraId = Convert.ToString(presetNode.GetValue("CameraId"));
                    UpdatePreset(newPreset);
                }
            }
        }

        public void SavePresets(Solrovan.Plugins.IPluginSitePersist sitePersist)
        {
            //Creating saving scheme
            var settingsNode = sitePersist.GetSettingsNode(SettingsScope.PluginPersonal);
            if (settingsNode == null)
                return;

            var presetContainerNode = settingsNode.FindNode(this.RootNode);
            if (presetContainerNode == null)
                presetContainerNode = settingsNode.CreateNode(this.RootNode, string.Empty);

            //Saving presets
            presetContainerNode.SetValue("PresetCount", this._presets.Count);

            int cnt = 0;
            foreach (IDevicePreset preset in this._presets)
            {
                // Nodes are numbered in enumeration order from 0, which matches the Preset_i names
                // that LoadPresets reads back.
                var presetNode = presetContainerNode.CreateNode(string.Format("Preset_{0}", cnt++), string.Empty);
                presetNode.SetValue("Id", preset.Id);
                presetNode.SetValue("InternalId", preset.InternalId);
                presetNode.SetValue("Name", preset.Name);
                presetNode.SetValue("CameraId", preset.CameraId);
            }
        }
    }
}
