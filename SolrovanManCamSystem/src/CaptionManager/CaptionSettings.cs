/*
 * Keeps titration settings, the known command names and the module addresses, and persists them in
 * a plugin-shared settings node. SetSitePersist must run before Load or Save, because both read
 * the container it sets. Load restores the managers and the command list from the
 * TitrationSettings node when that node exists. It then always registers six built-in modules and
 * twelve default commands. Save writes the same parts back and creates the root node when it is
 * missing.
 */
using Solrovan.ManCamSystem.Objects;
using Solrovan.Plugins;
using System;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.CaptionManager
{
    public class CaptionSettings
    {
        /// <summary>
        /// Stays null until SetSitePersist runs, so calling Load or Save before that throws.
        /// </summary>
        private IValueContainer settingsContainer;
        private string rootNodeName = "TitrationSettings";
        private string commandsListNodeName = "CommandsList";

        public TitrationActionManager ActionManager { get { return actionManager; } }
        public TitrationActionSequenceManager SequenceManager { get { return sequenceManager; } }
        public Dictionary<string, string> DevicesMap { get { return devicesMap; } set { devicesMap = value; } }
        public List<string> CommandsList { get { return commandsList; } }
        public ModuleAddressManager ModuleAddressManager { get { return addressManager; } set { addressManager = value; } }

        private TitrationActionManager actionManager = new TitrationActionManager();
        private TitrationActionSequenceManager sequenceManager = new TitrationActionSequenceManager();
        private Dictionary<string, string> devicesMap = new Dictionary<string, string>();
        private List<string> commandsList = new List<string>();
        private ModuleAddressManager addressManager = new ModuleAddressManager();

        public CaptionSettings()
        {
        }

        public void SetSitePersist(IPluginSitePersist environment)
        {
            settingsContainer = environment.GetSettingsNode(SettingsScope.PluginShared);
        }

        public void Load()
        {
            IValueContainer rootNode = settingsContainer.FindNode(rootNodeName);
            // A missing root node means nothing has been stored yet, but the defaults below are
            // still added.
            if (rootNode != null)
            {
                actionManager.Load(rootNode);
                sequenceManager.Load(rootNode);
                addressManager.Load(rootNode);
                LoadCommanList(rootNode);
            }

            // These run on every Load, after any stored data, even when no root node exists.
            addressManager.AddModule("NotifyPlayer", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("SceneManagerPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("OradDriverManagerPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("MagicSoftManagerDriverPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("SkylarkManagerDriverPlugin", ModuleAddressType.SolrovanEvt);
            addressManager.AddModule("DeviceEmulatorPlugin", ModuleAddressType.SolrovanEvt);

            // AddCommand skips names already present in any letter case, so a stored "setscene"
            // keeps its spelling and the default "SetScene" is not added a second time.
            AddCommand("On");
            AddCommand("Off");
            AddCommand("SetScene");
            AddCommand("StartPlaylist");
            AddCommand("StopPlaylist");
            AddCommand("ChangeMode");
            AddCommand("ChangeCamera");
            AddCommand("UpdateTitrationText");
            AddCommand("StartElementWithDelayedStop");
            AddCommand("PlayMovieClip");
            AddCommand("StartRecord");
            AddCommand("StopRecord");
        }

        public void Save()
        {
            IValueContainer rootNode = settingsContainer.FindNode(rootNodeName);
            if (rootNode == null)
            {
                rootNode = settingsContainer.CreateNode(rootNodeName, rootNodeName);
            }

            actionManager.Save(rootNode);
            sequenceManager.Save(rootNode);
            addressManager.Save(rootNode);
            SaveCommanList(rootNode);
        }

        private void LoadCommanList(IValueContainer rootNode)
        {
            if (rootNode == null)
                return;
            // Convert.ToInt32 returns 0 for a null value, so a missing count key loads no
            // commands. Each name then goes through AddCommand, which drops null, empty and
            // duplicate entries.
            int count = Convert.ToInt32(rootNode.GetValue(string.Format("{0}\\CommandsCount", commandsListNodeName)));
            for (int i = 0; i < count; i++)
            {
                AddCommand((string)rootNode.GetValue(string.Format("{0}\\Cmd_{1}\\Name", rootNodeName, i)));
            }
        }

        private void SaveCommanList(IValueContainer rootNode)
        {
            if (rootNode == null)
                return;
            // Uses the same key patterns that LoadCommanList reads: the count, then Cmd_0 to
            // Cmd_{n-1}. For example, 12 commands write indices 0 through 11.
            rootNode.SetValue(string.Format("{0}\\CommandsCount", commandsListNodeName), CommandsList.Count);
            for (int i = 0; i < CommandsList.Count; i++)
            {
                rootNode.SetValue(string.Format("{0}\\Cmd_{1}\\Name", rootNodeName, i), CommandsList[i]);
            }
        }

        public void AddCommand(string cmd)
        {
            if (string.IsNullOrEmpty(cmd))
                return;
            // Both sides are lowercased, so "On" and "ON" count as one command and the spelling
            // added first wins.
            if (commandsList.Exists(item => item.ToLower() == cmd.ToLower()))
                return;
            commandsList.Add(cmd);
        }

        public string CheckCommand(string cmd)
        {
            // Returns the stored spelling of a case-insensitive match, so "startrecord" yields
            // "StartRecord", and an unknown name comes back unchanged. cmd must be non-null
            // whenever the list has entries, because ToLower is called on it.
            string command = commandsList.Find(item => item.ToLower() == cmd.ToLower());
            if (!string.IsNullOrEmpty(command))
                return command;
            return cmd;
        }
    }
}
