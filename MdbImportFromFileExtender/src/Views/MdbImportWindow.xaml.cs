/*
 * Hosts the import control and, once loaded, gives its view model a reference to this window and
 * its dispatcher. When the window closes it saves the last preset, so the next start restores it.
 */
using MdbImportFromFileExtender.ViewModels;
using System.Windows;
using System.Windows.Controls;


namespace MdbImportFromFileExtender.Views
{
    /// <summary>
    /// Interaction logic for MdbImportWindow.xaml
    /// </summary>
    public partial class MdbImportWindow : Window
    {
        public MdbImportWindow()
        {
            this.Closing += MdbImportWindow_Closing;
            InitializeComponent();
            this.Loaded += MdbImportWindow_Loaded;
        }

        private void MdbImportWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = impControl.DataContext as ImportViewModel;
            if (vm != null)
            {
                vm._parentWindow = this;
                vm._parentDispatcher = this.Dispatcher;
            }
        }

        private void MdbImportWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The cast yields null if DataContext isn't an ImportViewModel, and then nothing is
            // saved.
            var vm = impControl.DataContext as ImportViewModel;
            if (vm != null)
            {
                vm.SaveLastPreset();
            }
        }
    }
}
