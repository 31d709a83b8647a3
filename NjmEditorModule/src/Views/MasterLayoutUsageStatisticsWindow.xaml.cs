/*
 * Shows LayoutUsage statistics as a tree. Once the window has loaded, it walks the given path of
 * items downward: it selects each level's container and expands it when it has children, so the
 * deepest item reached stays selected.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace NjmEditorModule.Views
{
    /// <summary>
    /// Логика взаимодействия для MasterLayoutUsageStatisticsWindow.xaml
    /// </summary>
    public partial class MasterLayoutUsageStatisticsWindow
    {
        private List<object> _path;

        public MasterLayoutUsageStatisticsWindow(IEnumerable<LayoutUsage> statistics, List<object> path)
        {
            InitializeComponent();
            treeView.ItemsSource = statistics;
            _path = path;
            Loaded += MasterLayoutUsageStatisticsWindow_Loaded;
        }

        private void MasterLayoutUsageStatisticsWindow_Loaded(object sender, RoutedEventArgs e)
        {
            ExpandItem();
        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ExpandItem()
        {
            if (_path == null) return;
            
            var generator = treeView.ItemContainerGenerator;

            foreach (var section in _path)
            {
                // Forces container generation for the level just expanded, otherwise
                // ContainerFromItem returns null for items not yet generated.
                treeView.UpdateLayout();
                var tvi = (TreeViewItem)generator.ContainerFromItem(section);
                // The walk stops at the first path item with no container, leaving the previous
                // level selected.
                if (tvi == null) return;
                
                tvi.IsSelected = true;
                if (tvi.Items.Count > 0) // hack to prevent collapsing via enter pressing
                    tvi.IsExpanded = true;

                // The next lookup uses this item's generator, so each path entry must be a child
                // of the one before it.
                generator = tvi.ItemContainerGenerator;                
            }
        }
    }
}
