/*
 * A dialog that edits a player's air devices and PFL device. The constructor reads the player's
 * current devices and the manager's device lists into a PlaybackSettingsViewModel. OK writes the
 * selected chain of slots and the PFL name back to the player, while Cancel closes without writing
 * anything. In editor mode the editor-mode grid replaces the player-mode grid and the window is
 * made 200 narrower.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NJM.Model;
using BriraVik.ViewModels;

namespace BriraVik.Views
{
    public partial class PlaybackSettingsWindow : Window
    {
        private readonly IPlayer _njmPlayer;
        private readonly IManager _njmManager;
        private readonly PlaybackSettingsViewModel _viewModel;

        public PlaybackSettingsWindow(IPlayer njm_player, IManager njm_manager, bool editor)
        {
            _njmPlayer = njm_player;
            _njmManager = njm_manager;

            InitializeComponent();

            var air_devices = _njmPlayer.AirDevices.ToList();
            var device_pfl = _njmPlayer.PFLDevice;
            var air_device_names = _njmManager.GetAvailableDevices().ToList();
            // The empty entry at index 0 lets a slot have no air device.
            air_device_names.Insert(0, string.Empty);
            var remote_device_names = _njmManager.GetAvailableRemoteDevices().ToList();
            // The SwitchedOff text at index 0 offers the choice of no remote device.
            remote_device_names.Insert(0, Properties.Resources.SwitchedOff);

            _viewModel = new PlaybackSettingsViewModel(air_devices, device_pfl, air_device_names, remote_device_names, this);

            DataContext = _viewModel;

            if(editor)
            {
                PlayerModeGrid.Visibility = Visibility.Collapsed;
                EditorModeGrid.Visibility = Visibility.Visible;
                Width = Width - 200;
            }
        }

        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var air_devices = new List<AirDeviceInfo>();
                // Slots are read in order, and reading stops at the first unselected slot: with A
                // and C selected but B empty, only A is written.
                if (_viewModel.DeviceA.AirDeviceSelected)
                {
                    air_devices.Add(_viewModel.DeviceA.GetDevice());
                    if (_viewModel.DeviceB.AirDeviceSelected)
                    {
                        air_devices.Add(_viewModel.DeviceB.GetDevice());
                        if (_viewModel.DeviceC.AirDeviceSelected)
                        {
                            air_devices.Add(_viewModel.DeviceC.GetDevice());
                            if (_viewModel.DeviceD.AirDeviceSelected)
                            {
                                air_devices.Add(_viewModel.DeviceD.GetDevice());
                            }
                        }
                    }
                }

                // Null results from GetDevice are dropped, and the list replaces the player's
                // whole set of air devices.
                _njmPlayer.AirDevices = air_devices.Where(x => x != null).ToList();
                _njmPlayer.PFLDevice = _viewModel.DevicePflName;

            }
            catch (Exception)
            {
                // The window closes either way; if setting PFLDevice throws, the AirDevices
                // assigned just before stay applied.
                MessageBox.Show("Failed to apply changes to the player", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // After layout, the height is fixed at its measured value, so the window cannot be
            // resized vertically.
            MaxHeight = MinHeight = this.ActualHeight;
        }
    }
}
