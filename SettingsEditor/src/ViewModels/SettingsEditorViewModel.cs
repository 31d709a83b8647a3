/*
 * Provides the view model of the settings editor plugin as a shared MEF export. The importing
 * constructor builds a two-column tree view whose single root node wraps the top container from
 * the settings manager. Selection changes in that tree update SelectedNode. The parameterless
 * constructor sets only the plugin name and leaves NodeView null.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Collections.ObjectModel;
using Controls.ViewModels;
using Infrastructure.Plugin;
using Infrastructure.Prism;
using Microsoft.Practices.Prism.Regions;
using TORBEVIA.Core;
using Contracts.Settings;

namespace SettingsEditor.ViewModels
{
    /// <summary>Редактор настроек</summary>
    [Export, PartCreationPolicy(CreationPolicy.Shared)]
    [PluginExport("SettingsEditor")]
    public class SettingsEditorViewModel : PluginBase
    {
        /// <summary>Поток к журналу</summary>
        IDebugLogStream _dbgStream;

        /// <summary>Выбранный узел</summary>
        SettingContainerTreeNode _selectedNode;

        /// <summary>Конструктор</summary>
        public SettingsEditorViewModel() : base(SettingsEditorProp)
        {
        }

        /// <summary>Конструктор</summary>
        /// <param name="debugLog">Журнал отладки</param>
        /// <param name="setManager">Менеджер настроек</param>
        /// <param name="propertyEditorWpfHelper">Помощник для создания представления свойства</param>
        /// <param name="layoutHelper">Помощник, выдающий представление для объекта</param>
        [ImportingConstructor]
        public SettingsEditorViewModel(
            [Import(RequiredCreationPolicy = CreationPolicy.Shared)] IDebugLog debugLog,
            [Import(RequiredCreationPolicy = CreationPolicy.Shared)] SettingsManager setManager,
            [Import(RequiredCreationPolicy = CreationPolicy.Shared)] IPropertyEditorWpfHelper propertyEditorWpfHelper,
            [Import(RequiredCreationPolicy = CreationPolicy.Shared)] IPropertyLayoutHelper layoutHelper) :
            base(SettingsEditorProp)
        {
            // Any missing import aborts construction with ArgumentNullException before the log
            // stream or the tree exists.
            if (debugLog == null ||
                setManager == null ||
                layoutHelper == null ||
                propertyEditorWpfHelper == null)
                throw new ArgumentNullException();

            // The debug log stream is keyed by the runtime class name.
            _dbgStream = debugLog.GetStream(GetType().Name);

            // The column keys are the node's view-name and system-name property names, so each
            // column shows what SetViewName and SetSysName write into a node; only the first
            // column carries the expander.
            var columns = new ObservableCollection<IListViewColumnModel>()
                {
                    new ListViewColumnModel(SettingContainerTreeNode.ViewNameProp) { Width = 200, DisplayName = "Имя", DataType = typeof(string), HasExpander = true  },
                    new ListViewColumnModel(SettingContainerTreeNode.SysNameProp) { Width = 150, DisplayName = "Системное имя", DataType = typeof(string) }
                };

            // информация для представления
            NodeView = new NodeCollectionView(columns);
            // The container returned by the manager becomes the single root node, and its
            // constructor builds the whole subtree at once.
            var container = setManager.GetContainer(string.Empty, string.Empty);
            var node = new SettingContainerTreeNode(container, layoutHelper, propertyEditorWpfHelper);
            var nodeList = new NodeList();
            // The selection handler is attached before the root is added and before the list is
            // passed to NodeView.
            nodeList.SelectedItemsChanged += nodeListSelectedItemsChanged;
            nodeList.Items.Add(node);
            NodeView.SetSource(nodeList, true);
        }

        #region методы

        /// <summary>Обработчик события выбора элементов</summary>
        void nodeListSelectedItemsChanged(object sender, SelectedItemsEventArgs e)
        {
            // An empty selection clears SelectedNode. With several items selected only the first
            // is used, and its Source is cast back to the tree node type, so every source must be
            // a SettingContainerTreeNode.
            if (e.SelectedItems.Count == 0)
            {
                SelectedNode = null;
            }
            else
            {
                var nodeView = e.SelectedItems.Cast<NodeItemView>().First();
                SelectedNode = (SettingContainerTreeNode)nodeView.Source; 
            }
        }

        #endregion


        #region свойства

        /// <summary>Информация для отображения списка</summary>
        public NodeCollectionView NodeView { get; private set; }

        /// <summary>Выбранный узел</summary>
        public SettingContainerTreeNode SelectedNode
        {
            get { return _selectedNode; }
            set { SetProperty(ref _selectedNode, value); }
        }

        // редактор настроек
        internal const string SettingsEditorProp = "SettingsEditor";

        #endregion
    }
}
