/*
 * Code-behind of a tab strip control built around the listBoxTabs list view. It forwards
 * ListViewItemStyle to the list's item container style and tracks the DataContext as an
 * ITabPanelModel. It keeps the selected tab scrolled into view after selection, size or style
 * changes, and turns menu clicks into changes of the model's current tab or view mode.
 */
using Contracts;
using Contracts.Settings;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using Controls.TabsPanelControl;
using NetHelpers;

// ReSharper disable once CheckNamespace
namespace Controls.TabsPanelControl
{
    // ReSharper disable once CheckNamespace
    public partial class MultiTabs : UserControl
    {

        /// <summary>
        /// Only changes reach the list; a value that is not a Style clears the container style.
        /// </summary>
        public static readonly DependencyProperty ListViewItemStyleProperty =
            DependencyProperty.Register("ListViewItemStyle", typeof(Style),
                typeof(MultiTabs), new PropertyMetadata(null, (o, args) =>
                 {
                     ((MultiTabs)o).listBoxTabs.ItemContainerStyle = args.NewValue as Style;
                 }));



        public Style ListViewItemStyle
        {
            get { return (Style)GetValue(ListViewItemStyleProperty); }
            set { SetValue(ListViewItemStyleProperty, value); }
        }

        public ListView LvTabs => listBoxTabs;


        private ITabPanelModel _vm;

        public MultiTabs()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any DataContext that is not an ITabPanelModel leaves _vm null, which turns off menu
            // handling.
            _vm = e.NewValue as ITabPanelModel;
        }




        private void SelectedTabToVisibleZone()
        {
            listBoxTabs?.ScrollIntoView(listBoxTabs.SelectedItem);
        }

        private void TabsPanel_SelectedChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectedTabToVisibleZone();
        }

        private void PropertyEditor_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            SelectedTabToVisibleZone();
        }

        private void ListBoxTabs_OnStyleChanged(object sender, RoutedEventArgs e)
        {
            SelectedTabToVisibleZone();
        }

        private void RootMenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the menu item actually clicked, which can be a nested item rather
            // than the sender.
            if (e.OriginalSource is MenuItem menuItem && _vm != null)
            {
                var menuItemVm = menuItem.DataContext as ITabPanelMenuItem;
                // A tab item becomes the current tab; a view-mode item carries its mode in Tag,
                // which must be a TabsPanelViewMode for the cast to succeed.
                if (menuItemVm != null &&
                    !menuItemVm.ItemIsViewMode)
                    _vm.CurrentTabPanelItem = menuItemVm;
                else if (menuItemVm != null && menuItemVm.ItemIsViewMode)
                    _vm.CurrentTabsPanelViewMode = (TabsPanelViewMode) menuItemVm.Tag;
            }
        }
    }
}
