/*
 * Keeps the in-memory list of scene items and saves and loads it through an IValueContainer as a
 * count plus one child node per scene. Lookups match on Id or Name with ordinal string equality
 * and return the first hit, so a duplicate id is shadowed by the earlier entry. SetActiveScene
 * only sets a flag and clears no others; ResetAllActiveState clears them all, and GetActiveScene
 * returns the first scene flagged. The Sync methods pass the given reference lists on to every
 * scene item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects
{
    public class SceneManager
    {
        /// <summary>
        /// The count is stored under the path-like key "DeviceMapList\PresetCount", while each
        /// scene lives in a child node named "Rule_0", "Rule_1" and so on.
        /// </summary>
        private string rootNodeName = "DeviceMapList";
        private string presetNodeName = "Rule";
        private List<ISceneItem> sceneItems = new List<ISceneItem>();

        public SceneManager()
        {
        }

        public List<ISceneItem> SceneItems
        {
            get { return sceneItems; }
            set { sceneItems = value; }
        }

        /// <summary>
        /// Returns null when no scene is flagged active.
        /// </summary>
        public ISceneItem GetActiveScene()
        {
            return sceneItems.Find(
                delegate (ISceneItem item)
                {
                    return item.Active == true;
                });
        }

        /// <summary>
        /// Check for existance of the activated preset.
        /// </summary>
        /// <param name="presetId"></param>
        /// <returns></returns>
        public bool SceneExists(string presetId)
        {
            return sceneItems.Exists(
                delegate (ISceneItem item)
                {
                    return item.Id == presetId;
                });
        }

        public ISceneItem FindScene(string presetId)
        {
            return sceneItems.Find(
                delegate (ISceneItem item)
                {
                    return item.Id == presetId;
                });
        }

        public ISceneItem FindSceneByName(string presetName)
        {
            return sceneItems.Find(
                delegate (ISceneItem item)
                {
                    return item.Name == presetName;
                });
        }

        public void AddScene(ISceneItem item)
        {
            this.sceneItems.Add(item);
        }

        public void DeleteScene(ISceneItem item)
        {
            this.sceneItems.Remove(item);
        }

        // Methods.
        public void Load(IValueContainer container)
        {
            // A null container leaves the list untouched; otherwise items are appended to any
            // already held.
            if (container == null)
            {
                return;
            }

            int presetCount = Convert.ToInt32(container.GetValue(string.Format("{0}\\PresetCount", rootNodeName)));
            for (int j = 0; j < presetCount; j++)
            {
                // One item is added for every index up to the stored count, even when its node is
                // missing, because the node is passed to LoadSettings as found.
                ISceneItem item = new SceneItem();
                string cUsrNodeName = string.Format("{0}_{1}", this.presetNodeName, j);
                IValueContainer cUsrNode = container.FindNode(cUsrNodeName);
                item.LoadSettings(cUsrNode);
                this.sceneItems.Add(item);
            }
        }

        public void Save(IValueContainer container)
        {
            if (container == null)
            {
                return;
            }

            // The count is written as an int, and Load converts it back with Convert.ToInt32.
            container.SetValue(string.Format("{0}\\PresetCount", rootNodeName), sceneItems.Count);
            int cUserIndex = 0;
            // Items are cast to SceneItem as the loop runs, so every entry must be a SceneItem or
            // the cast throws InvalidCastException.
            foreach (SceneItem item in sceneItems)
            {
                string cUsrNodeName = string.Format("{0}_{1}", this.presetNodeName, cUserIndex);
                IValueContainer cUserNode = container.CreateNode(cUsrNodeName, cUsrNodeName);
                item.SaveSettings(cUserNode);
                cUserIndex++;
            }
        }

        public void SyncWithVirtualDevices(List<VideoDevice> videoDevices)
        {
            foreach (SceneItem item in sceneItems)
            {
                item.SyncWithVirtualDevices(videoDevices);
            }
        }

        public void SyncWithDeviceDetectors(List<ICustomItem> detectors)
        {
            foreach (SceneItem item in sceneItems)
            {
                item.SyncWithDeviceDetectors(detectors);
            }
        }

        public void SyncWithPhysDevices(List<ICustomItem> physDevices)
        {
            foreach (SceneItem item in sceneItems)
            {
                item.SyncWithPhysDevices(physDevices);
            }
        }

        public void ResetAllActiveState()
        {
            foreach (SceneItem item in this.sceneItems)
            {
                item.Active = false;
            }
        }

        /// <summary>
        /// No match leaves every flag unchanged.
        /// </summary>
        public void SetActiveScene(string sceneId)
        {
            ISceneItem item = FindScene(sceneId);
            if (item == null)
            {
                return;
            }

            item.Active = true;
        }

        public void SetActiveScene(ICustomItem item)
        {
            // Matches on the given item's Id, so any ICustomItem sharing a scene's Id activates
            // that scene; no match changes nothing.
            ISceneItem rule = FindScene(item.Id);
            if (rule == null)
            {
                return;
            }

            rule.Active = true;
        }
    }
}
