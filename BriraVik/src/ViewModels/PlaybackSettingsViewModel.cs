/*
 * Edits up to four air output devices, slots A to D, plus a PFL device name, for a settings
 * dialog. Slots are filled from the given list in order, and each slot past its end gets a new
 * AirDeviceInfo, so a list of two leaves C and D empty. The slots form a chain: a slot's name
 * becomes editable only once the slot before it has a device selected, and deselecting a slot
 * resets the next one. The constructor sets the chain from the initial selection, and one
 * Name-change handler shared by all four slots keeps it up afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using NJM.Model;
using BriraVik.NewDesign.Utils;

namespace BriraVik.ViewModels
{
    public class PlaybackSettingsViewModel : BaseNotifier
    {
        private string _devicePflName;

        public PlaybackSettingsViewModel(List<AirDeviceInfo> air_devices, string device_pfl, List<string> air_device_names, List<string> remote_device_names, Window parent)
        {
            AirDeviceNames = air_device_names;
            RemoteDeviceNames = remote_device_names;

            // DeviceA has no predecessor, so its CanEditName is left as it is.
            DeviceA = new AirDeviceViewModel(air_devices.Count > 0 ? air_devices[0] : new AirDeviceInfo(), remote_device_names, parent);
            DeviceA.PropertyChanged += DeviceOnPropertyChanged;

            DeviceB = new AirDeviceViewModel(air_devices.Count > 1 ? air_devices[1] : new AirDeviceInfo(), remote_device_names, parent);
            // Example: with one air device given, A is selected, so B is editable, while C stays
            // locked because B has nothing selected.
            DeviceB.CanEditName = DeviceA.AirDeviceSelected;
            DeviceB.PropertyChanged += DeviceOnPropertyChanged;

            DeviceC = new AirDeviceViewModel(air_devices.Count > 2 ? air_devices[2] : new AirDeviceInfo(), remote_device_names, parent);
            DeviceC.CanEditName = DeviceB.AirDeviceSelected;
            DeviceC.PropertyChanged += DeviceOnPropertyChanged;

            DeviceD = new AirDeviceViewModel(air_devices.Count > 3 ? air_devices[3] : new AirDeviceInfo(), remote_device_names, parent);
            DeviceD.CanEditName = DeviceC.AirDeviceSelected;
            DeviceD.PropertyChanged += DeviceOnPropertyChanged;

            DevicePflName = device_pfl;
        }

        public AirDeviceViewModel DeviceA { get; private set; }

        public AirDeviceViewModel DeviceB { get; private set; }

        public AirDeviceViewModel DeviceC { get; private set; }

        public AirDeviceViewModel DeviceD { get; private set; }

        /// <summary>
        /// Raises DevicePflName on every set, even when the value does not change.
        /// </summary>
        public string DevicePflName { get { return _devicePflName; } set { _devicePflName = value; OnPropertyChanged("DevicePflName"); } }

        public List<string> AirDeviceNames { get; private set; }

        public List<string> RemoteDeviceNames { get; private set; }

        private void DeviceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Name changes drive the chain; every other property change is ignored.
            if(!string.Equals(e.PropertyName, "Name"))
            {
                return;
            }

            // ReferenceEquals identifies the slot that raised the event; DeviceD has no successor,
            // so its changes match none of these branches.
            if(ReferenceEquals(sender, DeviceA))
            {
                if(DeviceA.AirDeviceSelected)
                {
                    DeviceB.CanEditName = true;
                }
                else
                {
                    // Deselecting A resets B instead of only locking its name.
                    DeviceB.Reset();
                }
            }
            else if(ReferenceEquals(sender, DeviceB))
            {
                if (DeviceB.AirDeviceSelected)
                {
                    DeviceC.CanEditName = true;
                }
                else
                {
                    DeviceC.Reset();
                }
            }
            else if (ReferenceEquals(sender, DeviceC))
            {
                if (DeviceC.AirDeviceSelected)
                {
                    DeviceD.CanEditName = true;
                }
                else
                {
                    DeviceD.Reset();
                }
            }
        }
    }
}
