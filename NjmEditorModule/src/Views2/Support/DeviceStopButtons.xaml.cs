/*
 * Code-behind for stop buttons that follows its DataContext as a LayoutViewModel, asks it to
 * refresh the buttons' visibility whenever the context changes, and runs its StopCommand on touch.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriraVik.NewDesign.Layout.ViewModels;

namespace NjmEditorModule.Views2.Support
{
    /// <summary>
    /// Interaction logic for DeviceStopButtons.xaml
    /// </summary>
    public partial class DeviceStopButtons
    {
        private LayoutViewModel _layout;

        public DeviceStopButtons()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext of another type clears the field, so later touches do nothing.
            _layout = DataContext as LayoutViewModel;
            if (_layout != null)
            {
                _layout.UpdateDeviceStopButtonsVisibility();
            }
        }

        private void StopButton_OnTouchDown(object sender, TouchEventArgs e)
        {
            if (_layout == null)
            {
                return;
            }
            if (_layout.StopCommand.CanExecute(null))
            {
                _layout.StopCommand.Execute(null);
            }
            // Marked handled even when the command cannot run, so the touch goes no further.
            e.Handled = true;
        }
    }
}
