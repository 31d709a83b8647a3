/*
 * A window for picking a layout. OK or Cancel is recorded in the MessageBoxResult attached
 * property before closing, and SelectedValue reads and sets MainListView's selection directly, so
 * a caller can preset the choice and read it back.
 */
using System.Windows;
using Controls.AttachedProperties;

namespace BriraVik.Views
{
    public partial class SelectLayoutWindow : Window
    {
        public SelectLayoutWindow()
        {
            InitializeComponent();
        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.OK);
            this.Close();
        }

        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            WindowAttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Cancel);
            this.Close();
        }

        public object SelectedValue
        {
            get { return MainListView.SelectedValue; }
            set { MainListView.SelectedValue = value; }
        }
    }
}
