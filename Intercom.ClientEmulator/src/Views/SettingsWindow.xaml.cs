/*
 * Settings dialog code-behind. Each button stores its result as an attached property on the window
 * and then closes it, so the caller reads the outcome through AttachedProperties.
 */
#region Using Directives

using System.Windows;

#endregion

namespace Intercom.ClientEmulator.Views
{
    /// <summary>
    /// The interaction logic for SettingsWindow.xaml.
    /// </summary>
    public partial class SettingsWindow : Window
    {
        #region Constructors

        public SettingsWindow()
        {
            InitializeComponent();
        }

        #endregion

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            // The result is set before Close, so it is already on the window when closing handlers
            // run.
            AttachedProperties.SetMessageBoxResult(this, MessageBoxResult.OK);
            Close();
        }

        private void Cancel_OnClick(object sender, RoutedEventArgs e)
        {
            AttachedProperties.SetMessageBoxResult(this, MessageBoxResult.Cancel);
            Close();
        }
    }
}
