/*
 * Builds empty layout-setting objects from a stored type name and keeps per-element lists of them,
 * which it writes to and reads from the plugin's personal settings tree. LayoutSettingsManager
 * groups entries by layout element id, and within a list GetSettings picks an entry by its own Id.
 * SaveSettings writes a tree LayoutSettings\<user node>, then Node_i (LayoutId, GroupsCount), then
 * GroupNode_j, which holds SettingType plus the entry's own values. LoadSettings walks the same
 * shape: it passes each stored SettingType to the factory and then calls Load on the new object
 * with the same node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrovan.Plugins;

namespace RouterManualControl
{
    /// <summary>
    /// 布局设置工厂类
    /// </summary>
    public class LayoutSettingsFactory
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private LayoutSettingsFactory()
        {
        }
        /// <summary>
        /// 创建布局设置工厂方法
        /// </summary>
        /// <param name="layoutName">布局名称</param>
        /// <returns>ILayoutSettings 类型的布局设置处理器</returns>
        public static ILayoutSettings CreateInstance(string layoutName)
        {
            // Comparison is ordinal and case-sensitive, so "RouterManualUISettings" gives a
            // MatrixUISettings, but "routermanualuisettings" falls through to the default.
            if (layoutName == LayoutSettingsType.CmnLayoutSettings)
            {
                return new LayoutSettings();
            }
            else if (layoutName == LayoutSettingsType.SplitterSettings)
            {
                return new SplitterSettings();
            }
            else if (layoutName == LayoutSettingsType.TableColumnSettings)
            {
                return new TableColumnSettings();
            }
            else if (layoutName == LayoutSettingsType.StatusBarSettings)
            {
                return new StatusbarSettings();
            }
            else if (layoutName == LayoutSettingsType.UserDefinedSettings)
            {
                return new UserDefinedSettings();
            }
            else if (layoutName == LayoutSettingsType.RouterManualUISettings)
            {
                return new MatrixUISettings();
            }

            // A null or unrecognized name still yields the common width/height settings, so an
            // unknown stored type loads as LayoutSettings instead of failing.
            return new LayoutSettings();
        }
    }
    /// <summary>
    /// 布局设置管理类
    /// </summary>
    public class LayoutSettingsManager
    {
        #region fields
        /// <summary>
        /// 布局元素 Id 序列化节点名称
        /// </summary>
        private string layoutIdNodeName = "LayoutId";
        /// <summary>
        /// 布局数量序列化节点名称
        /// </summary>
        private string layoutsCountNodeName = "LayoutsCount";
        /// <summary>
        /// 组数量序列化节点名称
        /// </summary>
        private string groupsCountNodeName = "GroupsCount";
        /// <summary>
        /// 布局根节点名称
        /// </summary>
        private string rootSettingsNodeName = "LayoutSettings";
        /// <summary>
        /// 用户定义布局设置根节点名称
        /// </summary>
        private string userSettingsNodeName = string.Empty;
        /// <summary>
        /// 布局设置类型名称
        /// </summary>
        private string settingTypeNodeName = "SettingType";
        /// <summary>
        /// 布局元素设置容器
        /// </summary>
        private Dictionary<string, List<ILayoutSettings>> settings = new Dictionary<string, List<ILayoutSettings>>();
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="userNode"></param>
        public LayoutSettingsManager(string userNode)
        {
            // The user node becomes the second path segment, so "Main" gives the path
            // "LayoutSettings\Main".
            userSettingsNodeName = userNode;
        }
        #endregion

        #region properties
        /// <summary>
        /// 布局元素配置完整入口路径
        /// </summary>
        private string SettingsNodeName
        {
            get
            {
                return string.Format(@"{0}\{1}", rootSettingsNodeName, userSettingsNodeName);
            }
        }
        #endregion

        #region public -- method
        /// <summary>
        /// 添加一个布局元素
        /// </summary>
        /// <param name="id"></param>
        /// <param name="layout"></param>
        public void AddSettings(string id, ILayoutSettings layout)
        {
            // The same id can be added many times. Each call appends to that id's list, so
            // duplicates with the same group Id can build up.
            if (!settings.ContainsKey(id))
            {
                settings.Add(id, new List<ILayoutSettings>());
            }
            settings[id].Add(layout);
        }
        /// <summary>
        /// 查询布局元素设置
        /// </summary>
        /// <param name="id"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public ILayoutSettings GetSettings(string id, string groupId)
        {
            if (!settings.ContainsKey(id)) return null;

            // Returns the first entry whose Id matches, or null when the id or the group is
            // absent.
            return settings[id].FirstOrDefault(item => item.Id == groupId);
        }
        /// <summary>
        /// 清空布局元素容器
        /// </summary>
        /// <param name="id"></param>
        public void Clear(string id)
        {
            if (!settings.ContainsKey(id)) return;
            // The key stays in place, so SaveSettings still writes a Node_i for it with
            // GroupsCount 0.
            settings[id].Clear();
        }
        /// <summary>
        /// 清空所有布局元素容器容器
        /// </summary>
        public void ClearAll()
        {
            settings.Clear();
        }
        /// <summary>
        /// 加载布局配置
        /// </summary>
        /// <param name="sitePersist">序列化存储管理器</param>
        public void LoadSettings(Solrovan.Plugins.IPluginSitePersist sitePersist)
        {

            // Entries already held are not cleared. Loaded entries are appended through
            // AddSettings, so loading twice doubles every list.
            var cur_settings = sitePersist.GetSettingsNode(SettingsScope.PluginPersonal);
            if (cur_settings == null) return;
            var layoutSettings = cur_settings.FindNode(SettingsNodeName);
            if (layoutSettings == null) return;
            // A missing count gives Convert.ToInt32(null) = 0, so nothing is read.
            int layoutsCount = Convert.ToInt32(layoutSettings.GetValue(layoutsCountNodeName));
            for (int i = 0; i < layoutsCount; i++)
            {
                var layoutsNode = layoutSettings.FindNode(string.Format("Node_{0}", i));
                string layoutId = (string)layoutsNode.GetValue(layoutIdNodeName);
                int groupsCount = Convert.ToInt32(layoutsNode.GetValue(groupsCountNodeName));
                for (int j = 0; j < groupsCount; j++)
                {
                    // A missing group node is skipped, so a list can end up shorter than
                    // GroupsCount.
                    var groupNode = layoutsNode.FindNode(string.Format("GroupNode_{0}", j));
                    if (groupNode != null)
                    {
                        string groupType = (string)groupNode.GetValue(settingTypeNodeName);
                        // The stored type name picks the class, and that class's Load then reads
                        // its own values from the same node.
                        ILayoutSettings layoutSetting = LayoutSettingsFactory.CreateInstance(groupType);
                        layoutSetting.Load(groupNode);
                        AddSettings(layoutId, layoutSetting);
                    }
                }
            }
        }
        /// <summary>
        /// 保存布局配置
        /// </summary>
        /// <param name="sitePersist">序列化存储管理器</param>
        public void SaveSettings(Solrovan.Plugins.IPluginSitePersist sitePersist)
        {
            var cur_settings = sitePersist.GetSettingsNode(SettingsScope.PluginPersonal);
            if (cur_settings == null) return;
            var layoutSettings = cur_settings.FindNode(SettingsNodeName);
            if (layoutSettings == null)
            {
                // The node is created with an empty value when it does not exist yet.
                layoutSettings = cur_settings.CreateNode(SettingsNodeName, "");
            }

            // Counts keys, including ids emptied by Clear.
            layoutSettings.SetValue(layoutsCountNodeName, settings.Count);
            int index = 0;
            foreach (var item in settings)
            {
                // Node names are numbered 0, 1, 2 and so on, in dictionary order. LoadSettings
                // reads exactly LayoutsCount of them by this index, so the numbering must stay
                // contiguous from 0.
                var layoutsNode = layoutSettings.CreateNode(string.Format("Node_{0}", index++), "");
                layoutsNode.SetValue(layoutIdNodeName, item.Key);
                layoutsNode.SetValue(groupsCountNodeName, item.Value.Count);
                for (int i = 0; i < item.Value.Count; i++)
                {
                    ILayoutSettings layoutSetting = item.Value[i];
                    var groupNode = layoutsNode.CreateNode(string.Format("GroupNode_{0}", i), "");
                    // SettingType is written before Save so LoadSettings can choose the right
                    // class before any other value in the node is read.
                    groupNode.SetValue(settingTypeNodeName, layoutSetting.SettingType);
                    layoutSetting.Save(groupNode);
                }
            }
        }
        #endregion
    }
}
