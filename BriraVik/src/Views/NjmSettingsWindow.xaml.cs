/*
 * A settings window whose buttons record OK or Cancel in the MessageBoxResult attached property
 * and then close, so the outcome can be read from the window afterwards.
 */
using System.Windows;
using Controls.AttachedProperties;

namespace BriraVik.Views
{
    public partial class NjmSettingsWindow : Window
    {
        public NjmSettingsWindow()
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
    }
}
