/*
 * Code-behind for the filter tree. The newly selected list item is scrolled into view.
 */
using System.Windows.Controls;

namespace MdbHistoryBrowser.Views.Filters
{
    public partial class FilterTreeView : UserControl
    {
        public FilterTreeView()
        {
            InitializeComponent();
        }

        private void SharpTreeView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListView list = sender as ListView;
            // Only a ListView sender with a selection is scrolled.
            if (list == null) return;
            if (list.SelectedItem == null) return;
            list.ScrollIntoView(list.SelectedItem);
        }
    } 
}
