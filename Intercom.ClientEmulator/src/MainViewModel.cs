/*
 * Hosts the intercom client emulator as a MEF-exported plugin and keeps an observable list of
 * emulated devices in step with the shared CommonAppSettings singleton. The constructor binds that
 * singleton to the plugin's settings container and restores the stored settings. It then builds
 * the device list through UpdateClients, which reuses stored IntercomDeviceInfo records by
 * position and creates new ones past the end of the store. Appending a device beyond the stored
 * count writes the whole list back through SaveAll. The ...All flags push one value to every
 * current device's info, and Dispose stops every device that is still playing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Contracts;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Infrastructure.Plugin;
using Infrastructure.Prism;
using Intercom.ClientEmulator.Model;
using Intercom.Common.Data;
using Intercom.ControlProtocol;

namespace Intercom.ClientEmulator
{
    [Export]
    [PluginExport("IntercomClientEmulator")]
    public class MainViewModel : NotificationObjectEx, IPlugin, IDisposable
    {
        public const string ContractName = "IntercomClientEmulator";

        public readonly IMediaSystem MediaSystem;
        public readonly IDebugLogStream LogStream;
        public readonly IDebugLog DebugLog;

        private readonly ObservableCollection<Device> _devices = new ObservableCollection<Device>();
        /// <summary>
        /// Aggregate flags: each holds only the last value pushed to all devices, and nothing here
        /// reads a value back from an individual device.
        /// </summary>
        private bool _nowPlayingAll;
        private bool _autoAll;
        private bool _writeFilesAll;
        private bool _unsubscribeScreenMsgAll;
        private bool _disableUdpCaptureAll;
        private bool _isDisposed;

        public ObservableCollection<Device> Devices
        {
            get { return _devices; }
        }

        public bool NowPlayingAll
        {
            get { return _nowPlayingAll; }
            set
            {
                if (_nowPlayingAll == value)
                    return;

                _nowPlayingAll = value;

                // Boxes are started or stopped before the notification, so bound views see the
                // flag only after the devices have already switched.
                SetNowPlayingAll(value);

                RaisePropertyChanged("NowPlayingAll");
            }
        }

        public bool AutoAll
        {
            get { return _autoAll; }
            set
            {
                if (_autoAll == value)
                    return;

                _autoAll = value;

                foreach (var device in Devices)
                {
                    // Setting AutoMode to true makes each info recompute its DeviceId and ports
                    // through UpdateProperties.
                    device.Info.AutoMode = value;
                }

                RaisePropertyChanged("AutoAll");
            }
        }

        public bool WriteFilesAll
        {
            get { return _writeFilesAll; }
            set
            {
                if (_writeFilesAll == value)
                    return;

                _writeFilesAll = value;

                foreach (var device in Devices)
                {
                    device.Info.WriteFiles = value;
                }

                RaisePropertyChanged("WriteFilesAll");
            }
        }

        public bool UnsubscribeScreenMsgAll
        {
            get { return _unsubscribeScreenMsgAll; }
            set
            {
                if (_unsubscribeScreenMsgAll == value)
                    return;

                _unsubscribeScreenMsgAll = value;

                foreach (var device in Devices)
                {
                    device.Info.UnsubscribeScreenMessages = value;
                }

                RaisePropertyChanged("UnsubscribeScreenMsgAll");
            }
        }

        public bool DisableUdpCaptureAll
        {
            get { return _disableUdpCaptureAll; }
            set
            {
                if (_disableUdpCaptureAll == value)
                    return;

                _disableUdpCaptureAll = value;

                foreach (var device in Devices)
                {
                    device.Info.DisableUdpCapture = value;
                }

                RaisePropertyChanged("DisableUdpCaptureAll");
            }
        }

        [ImportingConstructor]
        public MainViewModel(IDebugLog debugLog, SettingsManager settingsManager, IMediaSystem mediaSystem)
        {
            // DebugLog and MediaSystem are assigned inside the checks, so the steps below can rely
            // on the fields.
            if (settingsManager == null) throw new NullReferenceException("settingsManager не может быть равным NULL");
            if ((DebugLog = debugLog) == null) throw new NullReferenceException("debugLog не может быть равным NULL");
            if ((MediaSystem = mediaSystem) == null) throw new NullReferenceException("mediaSystem не может быть равным NULL");
            InitDbgLog();

            LogStream = debugLog.GetStream(ContractName);

            // The container must be set before TryRestoreSettings, which reads the stored copy
            // from it and merges that copy into the singleton.
            CommonAppSettings.Instance.SettingsContainer = settingsManager.GetContainer(ContractName);
            CommonAppSettings.Instance.TryRestoreSettings();

            Name = ContractName;
            Title = ContractName;
            // A fresh GUID makes PluginID differ for every created view model, in the form
            // "IntercomClientEmulator.<guid>".
            PluginID = String.Format("{0}.{1}", Name, Guid.NewGuid());
            
            // Subscribed before UpdateClients, so the first build already saves devices that are
            // appended beyond the stored list.
            _devices.CollectionChanged += DevicesCollectionChanged;
            
            // Initialized before any device exists, because IntercomDeviceInfo field initializers
            // ask ClientsCommunication for default audio devices and Device builds boxes with the
            // media system.
            ClientsCommunication.Instance.Initialize(MediaSystem, this);
            

            UpdateClients();

            CommonAppSettings.Instance.PropertyChanged += CommonAppSettings_PropertyChanged;
        }

        private void InitDbgLog()
        {
            DebugLog.RegisterOption(new DebugLogOption("IntercomUdpEvents", "DebugLogStreamUdpEvents", true));
            DebugLog.RegisterOption(new DebugLogOption("IntercomUdpData", "DebugLogStreamUdpData", false));
            DebugLog.RegisterOption(new DebugLogOption("IntercomProtocol", "DebugLogProtocol", true));
            DebugLog.RegisterOption(new DebugLogOption("IntercomProtocolData", "DebugLogProtocolData", true));
            DebugLog.RegisterOption(new DebugLogOption("IntercomAcknowledgement", "DebugLogAcknowledgement", false));
            DebugLog.RegisterOption(new DebugLogOption("IntercomScreen", "DebugLogScreen", false));
            DebugLog.RegisterOption(new DebugLogOption("IntercomAttachment", "DebugLogAttachment", false));
        }

        /// <summary>
        /// Touches only devices whose NowPlaying differs from the target, so running devices are
        /// not started again and stopped ones are not stopped again.
        /// </summary>
        private void SetNowPlayingAll(bool value)
        {
            if (value)
            {
                foreach (var device in Devices.Where(c => !c.Box.Info.NowPlaying))
                {
                    device.Box.StartDevice();
                }
            }
            else
            {
                foreach (var device in Devices.Where(c => c.Box.Info.NowPlaying))
                {
                    device.Box.StopDevice();
                }
            }
        }

        private void DevicesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // Saves only while the stored list is shorter than the device list, i.e. while
                // new devices are being appended beyond what was stored.
                if (_devices.Count > CommonAppSettings.Instance.ClientsStore.Count)
                {
                    SaveAll();
                }
            }
        }

        private void CommonAppSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Named notifications such as ClientsCount are ignored here. Only an empty or null
            // name, the convention for "all properties changed", re-synchronizes the device list.
            if (String.IsNullOrEmpty(e.PropertyName))
            {
                UpdateClients();
            }
        }

        /// <summary>
        /// Resizes the device list to ClientsCount and then refreshes derived properties. Example:
        /// ClientsCount 3 with 5 devices gives dif -2, so the last two devices are stopped,
        /// disposed and removed. ClientsCount 5 with 3 devices adds devices for indexes 3 and 4.
        /// Removal does not trigger SaveAll, so the stored list keeps its longer length.
        /// </summary>
        public void UpdateClients()
        {
            var dif = CommonAppSettings.Instance.ClientsCount - _devices.Count;

            if (dif < 0)
            {
                for (int i = 0; i < Math.Abs(dif); i++)
                {
                    if (_devices.Count > 0)
                    {
                        var deviceLast = _devices[_devices.Count - 1];
                        deviceLast.Box.StopDevice();
                        deviceLast.Box.Dispose();
                        _devices.Remove(deviceLast);
                    }
                }
            }
            else
            {
                // Each append beyond the stored count saves the whole list. The store therefore
                // already holds every earlier device when the next new IntercomDeviceInfo scans it
                // to assign ports.
                for (int i = _devices.Count; i < CommonAppSettings.Instance.ClientsCount; i++)
                {
                    var device = GetDevice(i);
                    _devices.Add(new Device(device, DebugLog, MediaSystem));
                }
            }

            // Store entries are refreshed before the live device infos. Entries not in AutoMode
            // are left unchanged, and each auto entry chains its ports after the nearest earlier
            // auto entry.
            foreach (var deviceInfo in CommonAppSettings.Instance.ClientsStore)
            {
                deviceInfo.UpdateProperties();
            }

            foreach (var device in _devices)
            {
                device.Box.Info.UpdateProperties();
            }
        }


        /// <summary>
        /// Returns the stored record at the same position if there is one, otherwise a new record.
        /// With 2 stored entries, index 1 returns ClientsStore[1], and index 2 returns new
        /// IntercomDeviceInfo(2), whose 1-based number becomes 3.
        /// </summary>
        private IntercomDeviceInfo GetDevice(int index)
        {
            var storeIndex = index < CommonAppSettings.Instance.ClientsStore.Count ? index : -1;
            if (storeIndex == -1)
            {
                var deviceinfo = new IntercomDeviceInfo(index);
                return deviceinfo;
            }

            return CommonAppSettings.Instance.ClientsStore[storeIndex];
        }

        /// <summary>
        /// Replaces the stored list with the current devices' infos in display order, then persists
        /// the whole settings object.
        /// </summary>
        internal void SaveAll()
        {
            CommonAppSettings.Instance.ClientsStore.Clear();
            CommonAppSettings.Instance.ClientsStore.AddRange(_devices.Select(c => c.Box.Info));

            CommonAppSettings.Instance.SaveSettings();
        }

        #region IPlugin implementation
        public string Name { get; private set; }

        public string Title { get; private set; }

        public string PluginID { get; set; }

        /// <summary>
        /// Accepts any command name and parameter and does nothing.
        /// </summary>
        public void ExecuteCommand(string name, object param)
        {
        }
        #endregion

        #region IDisposable implementation
        public void Dispose()
        {
            // The flag makes repeated calls return at once, so devices are stopped only on the
            // first call.
            if (_isDisposed)
                return;
            _isDisposed = true;
            SetNowPlayingAll(false);
        }
        #endregion
    }

}
