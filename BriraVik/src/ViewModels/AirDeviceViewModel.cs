/*
 * View model over one AirDeviceInfo. Its property setters write straight into the device and raise
 * notifications for themselves and for the RemoveDeviceConfig summary text. The edit command,
 * enabled while the device has a name, opens a modal dialog prefilled with the relay name, input
 * number and trigger state. It copies the choices back only when the dialog returns true.
 * GetDevice returns the device, or null when the device has no name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using NJM.Model;
using BriraVik.NewDesign.Utils;
using BriraVik.ViewModels.Support;
using BriraVik.Views;
using BriraVik.Properties;

namespace BriraVik.ViewModels
{
    public class AirDeviceViewModel : BaseNotifier
    {  
        /// <summary>
        /// Passed to the edit dialog together with the current values.
        /// </summary>
        private readonly List<string> _demoteDevices;
        private readonly Window _parent;
        private readonly AirDeviceInfo _device;
        private bool _canEditName = true;

        public AirDeviceViewModel(AirDeviceInfo device, List<string> demote_devices, Window parent)
        {
            _device = device;
            _demoteDevices = demote_devices;
            _parent = parent;
            // Can execute only while AirDeviceSelected is true, that is, while the device has a
            // non-empty name.
            EditRemoteDeviceCommand = new RelayCommand(
                o => EditRemoteDevice(),
                o => AirDeviceSelected);
        }

        /// <summary>
        /// Редактирование устройства.
        /// </summary>
        private void EditRemoteDevice()
        {
            EditRemoteDeviceWindow dlg = new EditRemoteDeviceWindow(RemoteDeviceName, _demoteDevices, InputNumber, TriggerState) { Owner = _parent };
            bool? res = dlg.ShowDialog();
            // A false or null result from ShowDialog means the dialog was not accepted, and the
            // device keeps its values.
            if (res != true)
            {
                return;
            }

            // Each assignment goes through its property setter, so RemoveDeviceConfig is announced
            // again.
            RemoteDeviceName = dlg.SelectedDevice;
            InputNumber = dlg.SelectedBit;
            TriggerState = dlg.SelectedState;
        }

        /// <summary>
        /// Сброс состояния.
        /// </summary>
        public void Reset()
        {
            // Clearing the name through the setter makes AirDeviceSelected false and
            // RemoveDeviceConfig empty.
            Name = string.Empty;
            CanEditName = false;
        }

        /// <summary>
        /// Команда редактирования устройства.
        /// </summary>
        public ICommand EditRemoteDeviceCommand { get; private set; }

        /// <summary>
        /// Наименование.
        /// </summary>
        public string Name
        {
            // Null reads as empty so bindings never receive null, even though the stored value
            // stays null.
            get { return _device.Name ?? string.Empty; }
            set
            {
                _device.Name = value;
                OnPropertyChanged("Name");
                // Name drives both AirDeviceSelected and RemoveDeviceConfig, so both are announced
                // again.
                OnPropertyChanged("AirDeviceSelected");
                OnPropertyChanged("RemoveDeviceConfig");
            }
        }

        /// <summary>
        /// Наименование устройства реле.
        /// </summary>
        public string RemoteDeviceName
        {
            get { return _device.RemoteDeviceName ?? string.Empty; }
            set
            {
                _device.RemoteDeviceName = value;
                OnPropertyChanged("RemoteDeviceName");
                OnPropertyChanged("RemoveDeviceConfig");
            }
        }

        /// <summary>
        /// Номер бита.
        /// </summary>
        public uint InputNumber
        {
            get { return _device.InputNumber; }
            set
            {
                _device.InputNumber = value;
                OnPropertyChanged("InputNumber");
                OnPropertyChanged("RemoveDeviceConfig");
            }
        }

        /// <summary>
        /// Состояние триггера.
        /// </summary>
        public bool TriggerState
        {
            get { return _device.TriggerState; }
            set
            {
                _device.TriggerState = value;
                OnPropertyChanged("TriggerState");
                OnPropertyChanged("RemoveDeviceConfig");
            }
        }

        /// <summary>
        /// Получить устройство.
        /// </summary>
        /// <returns>Устройство.</returns>
        public AirDeviceInfo GetDevice()
        {
            // The SwitchedOff resource text means no relay and is changed to null on the wrapped
            // device itself, so afterwards RemoteDeviceName reads as empty.
            if (string.Equals(_device.RemoteDeviceName, Properties.Resources.SwitchedOff))
            {
                _device.RemoteDeviceName = null;
            }
            // An unnamed device yields null.
            return !string.IsNullOrEmpty(_device.Name) ? _device : null;
        }

        /// <summary>
        /// Свойство, отображающее конфигурацию устройства.
        /// </summary>
        public string RemoveDeviceConfig
        {
            get
            {
                if (string.IsNullOrEmpty(Name))
                {
                    return string.Empty;
                }

                // A null, empty or SwitchedOff relay name is shown as the SwitchedOff label with
                // one space on each side.
                if (string.IsNullOrEmpty(_device.RemoteDeviceName) || string.Equals(_device.RemoteDeviceName, Properties.Resources.SwitchedOff))
                {
                    return string.Format(" {0} ", Properties.Resources.SwitchedOff);
                }

                // The RemoteDevConfigInfo format gets the relay name, the input number as text and
                // the trigger as 1 or 0; for example, input 3 with trigger true passes "3" and 1.
                string info = string.Format(Properties.Resources.RemoteDevConfigInfo, RemoteDeviceName, InputNumber.ToString(),
                                             TriggerState ? 1 : 0);
                return string.Format(" {0} ", info);
            }
        }

        /// <summary>
        /// Устройство выбрано.
        /// </summary>
        public bool AirDeviceSelected
        {
            get { return !string.IsNullOrEmpty(_device.Name); }
        }

        /// <summary>
        /// Возможность указывать наименование.
        /// </summary>
        public bool CanEditName
        {
            get { return _canEditName; }
            set
            {
                _canEditName = value;
                OnPropertyChanged("CanEditName");
            }
        }
    }
}
