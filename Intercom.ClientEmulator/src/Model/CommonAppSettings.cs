/*
 * Holds the emulator's shared settings as one process-wide data-contract object: base port, client
 * count, workspace name and the stored per-device records. MainViewModel assigns a settings
 * container, then TryRestoreSettings merges the stored copy into this single instance, so every
 * holder of Instance keeps seeing the same object. Changes are written back through SaveSettings,
 * which IntercomDeviceInfo calls after each of its property changes. The private constructor also
 * collects local IPv4 addresses for selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using TORBEVIA.Core;
using NetHelpers.Serialization;

namespace Intercom.ClientEmulator.Model
{
    [DataContract]
    [KnownType(typeof(IntercomDeviceInfo))]
    public class CommonAppSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Per-device records in device order. MainViewModel reuses them by position, and
        /// IntercomDeviceInfo reads them when chaining ports.
        /// </summary>
        [DataMember]
        public readonly List<IntercomDeviceInfo> ClientsStore = new List<IntercomDeviceInfo>();

        /// <summary>
        /// Default 9000. The first auto-configured device takes its PortData from here.
        /// </summary>
        [DataMember]
        private int _port = 9000;

        [DataMember]
        private int _clientsCount = 1;

        [DataMember]
        private string _workspace = Environment.MachineName;

        /// <summary>
        /// Built on type initialization. The private constructor keeps this the only instance
        /// created by code here; serialization round trips create separate copies.
        /// </summary>
        private static readonly CommonAppSettings _instance = new CommonAppSettings();
        /// <summary>
        /// Not a data member, so it is neither saved nor carried through Clone.
        /// </summary>
        private ISettingsContainer _settContainer;

        private readonly ObservableCollection<string> _networkInterfaces = new ObservableCollection<string>();

        public static CommonAppSettings Instance
        {
            get { return _instance; }
        }

        public ISettingsContainer SettingsContainer
        {
            get { return _settContainer; }
            set
            {
                _settContainer = value;
            }
        }

        public int Port
        {
            get { return _port; }
            set
            {
                if (_port == value)
                    return;

                _port = value;

                OnPropertyChanged("Port");
            }
        }

        public int ClientsCount
        {
            get { return _clientsCount; }
            set
            {
                if (_clientsCount == value)
                    return;

                _clientsCount = value;

                OnPropertyChanged("ClientsCount");
            }
        }

        public string Workspace
        {
            get { return _workspace; }
            set
            {
                if (_workspace == value)
                    return;

                _workspace = value;

                OnPropertyChanged("Workspace");
            }
        }

        public void TryRestoreSettings()
        {
            // Requires SettingsContainer to be set. When there is no stored value, the defaults
            // stay in place.
            var settings = SettingsContainer.GetValue<CommonAppSettings>(MainViewModel.ContractName);
            if (settings != null)
            {
                Merge(settings);
            }
        }

        /// <summary>
        /// Copies fields directly rather than through the setters, so no PropertyChanged is raised.
        /// The device records are shared by reference with obj rather than copied, and the merged
        /// state is saved at once.
        /// </summary>
        public void Merge(CommonAppSettings obj)
        {
            _port = obj._port;
            _workspace = obj._workspace;
            _clientsCount = obj._clientsCount;

            ClientsStore.Clear();
            ClientsStore.AddRange(obj.ClientsStore);

            SaveSettings();
        }

        public void SaveSettings()
        {
            if (SettingsContainer != null)
            {
                SettingsContainer.SetValue(MainViewModel.ContractName, this);
            }
        }

        public ObservableCollection<string> NetworkInterfaces
        {
            get { return _networkInterfaces; }
        }

        private void PrepareNetworkInterfaces()
        {
            // Loopback always comes first. It is followed by IPv4 unicast addresses of Ethernet
            // and Wi-Fi adapters only; IPv6 addresses and other adapter types are skipped.
            _networkInterfaces.Clear();

            _networkInterfaces.Add("127.0.0.1");

            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

            foreach (NetworkInterface adapter in adapters)
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    foreach (UnicastIPAddressInformation ip in adapter.GetIPProperties().UnicastAddresses)
                    {
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            _networkInterfaces.Add(ip.Address.ToString());
                        }
                    }
                }
            }
        }

        private CommonAppSettings()
        {
            PrepareNetworkInterfaces();
        }

        /// <summary>
        /// Deep copy by a data-contract round trip. Only DataMember fields, including the stored
        /// device records, are serialized; the container and the interface list are not part of
        /// that data.
        /// </summary>
        public CommonAppSettings Clone()
        {
            string serializeData = SerializationHelper.SerializeDataContractToString(this);
            return (CommonAppSettings)SerializationHelper.DeserializeDataContractFromString(typeof(CommonAppSettings), serializeData);
        }

        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers in this class pass the name explicitly. The attribute supplies it only when the
        /// argument is omitted.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        } 
        #endregion
    }

}
