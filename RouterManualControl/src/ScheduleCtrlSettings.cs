/*
 * Holds the schedule view options (AutoWatch on or off, the offset of the next-action row, and the
 * idle time before AutoWatch starts) and persists them in the plugin-shared settings node. Each
 * value lives under a "RouterScheduleControlPluginSettings" child at a "ViewSettings\<name>" path.
 */
using System;

using D3API.Common.ValueContainer;
using Solrovan;
using Solrovan.Plugins;
using Solrovan.Sys;

namespace RouterManualControl
{
    //Набор настроек компонента "РАСПИСАНИЕ"
    public class ScheduleCtrlSettings
    {
        private const string SettingsRootNodeName = "RouterScheduleControlPluginSettings";
        private const string ViewSettingsNodeName = "ViewSettings";

        #region Настроки

        ///<summary> Включение режима AutoWatch в закладке выполнения расписания </summary>
        public bool EnableAutoWatchMode = true;

        ///<summary> Смещение строчки "следующее действие" относительно верхней строки таблицы выполнения расписания </summary>
        public int NextActionPositionOffset = 5;

        ///<summary> Время неактивности пользователя по истечении, которого включается AutoWatch режим (в секундах) </summary>
        public int AutoWatchAfterIdle = 30;

        #endregion

        public ScheduleCtrlSettings()
        {
        }

        /// <summary>
        /// If the root node has never been saved, the fields keep their current values, which for a
        /// new object are the initializer defaults.
        /// </summary>
        public void LoadSettings(IPluginSitePersist sitePersist)
        {
            IValueContainer vcMain = sitePersist.GetSettingsNode(SettingsScope.PluginShared);
            IValueContainer vcRoot = vcMain.FindNode(SettingsRootNodeName);
            if (vcRoot == null)
                return;

            // The defaults passed here repeat the field initializers, so a single missing key
            // gives the same value as a missing root node; change both together.
            EnableAutoWatchMode = VCLoader.Load(vcRoot, String.Format(@"{0}\EnableAutoWatchMode", ViewSettingsNodeName), true);
            NextActionPositionOffset = VCLoader.Load(vcRoot, String.Format(@"{0}\NextActionPositionOffset", ViewSettingsNodeName), 5);
            AutoWatchAfterIdle = VCLoader.Load(vcRoot, String.Format(@"{0}\AutoWatchAfterIdle", ViewSettingsNodeName), 30);

            return;
        }

        public void SaveSettings(IPluginSitePersist sitePersist)
        {
            IValueContainer vcMain = sitePersist.GetSettingsNode(SettingsScope.PluginShared);
            IValueContainer vcRoot = vcMain.FindNode(SettingsRootNodeName);
            if (vcRoot == null)
                vcRoot = vcMain.CreateNode(SettingsRootNodeName, SettingsRootNodeName);
            // The flag is written as an integer, with true as 1 and false as 0.
            vcRoot.SetValue(String.Format(@"{0}\EnableAutoWatchMode", ViewSettingsNodeName), Convert.ToInt32(EnableAutoWatchMode));
            vcRoot.SetValue(String.Format(@"{0}\NextActionPositionOffset", ViewSettingsNodeName), Convert.ToInt32(NextActionPositionOffset));
            vcRoot.SetValue(String.Format(@"{0}\AutoWatchAfterIdle", ViewSettingsNodeName), Convert.ToInt32(AutoWatchAfterIdle));
            return;
        }
    }
}
