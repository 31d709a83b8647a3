/*
 * Describes one emulated intercom device as a data-contract record: id, type, audio devices,
 * addresses, ports, playback file and per-device flags. In auto mode, UpdateProperties derives the
 * DeviceId from the machine name, the 1-based position and the type. It also chains ports after
 * the nearest earlier auto device in CommonAppSettings.ClientsStore, so devices get successive
 * port pairs. Every property change is followed by a save of the whole shared settings object.
 * Deserialization hooks supply a default width and playback file for records that lack them.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Intercom.Common.Data;

namespace Intercom.ClientEmulator.Model
{
    [DataContract]
    public class IntercomDeviceInfo : IIntercomDeviceInfo, INotifyPropertyChanged
    {
        private const string DefaultFileToLoop = @"\\media-server.example\roots\D3_ROOT\audio.test\dindon_16 khz_mono_pcm_32bit.wav";

        [DataMember]
        private string _fileToLoop;

        [DataMember]
        private string _deviceId;

        [DataMember]
        private IntercomDeviceType _deviceType = IntercomDeviceType.TR812;

        /// <summary>
        /// These initializers ask ClientsCommunication for the default playback and recording
        /// devices whenever a record is constructed, so ClientsCommunication must be initialized
        /// first.
        /// </summary>
        [DataMember]
        private string _selectedPlaybackDevice = ClientsCommunication.Instance.GetDefaultDevice(true);

        [DataMember]
        private string _selectedRecordingDevice = ClientsCommunication.Instance.GetDefaultDevice(false);

        [DataMember]
        private string _ipAddr = "127.0.0.1";

        [DataMember]
        private string _ipAddr2;

        /// <summary>
        /// The PortData setter keeps this at PortData + 2.
        /// </summary>
        [DataMember]
        private int _portControl;

        [DataMember]
        private int _portData;

        /// <summary>
        /// 1-based position: the int constructor stores index + 1.
        /// </summary>
        [DataMember]
        private int _index;

        [DataMember]
        private bool _autoMode = true;

        [DataMember]
        private int _gpi;
        
        [DataMember] 
        private string _workspace;

        [DataMember] 
        private bool _writeFiles;

        [DataMember] 
        private bool _unsubscribeScreenMessages;

        [DataMember] 
        private bool _disableUdpCapture;

        /// <summary>
        /// Runtime playback state only. It is not a data member, so it is never saved.
        /// </summary>
        private bool _nowPlaying;

        [DataMember] 
        private double _widthProperties;

        /// <summary>
        /// Computes the id and ports immediately. Each resulting property change also saves the
        /// shared settings, before the width is assigned.
        /// </summary>
        public IntercomDeviceInfo(int index)
        {
            _index = index + 1;
            UpdateProperties();
            _widthProperties = 120;
        }

        /// <summary>
        /// Leaves every field at its initializer value and _index at 0; nothing is derived.
        /// </summary>
        public IntercomDeviceInfo()
        {
        }

        public string WorkSpace
        {
            // Reads the shared workspace name from CommonAppSettings, not this record's own field.
            get { return CommonAppSettings.Instance.Workspace; }
        }

        public string FileToLoop
        {
            get { return _fileToLoop; }
            set
            {
                if (_fileToLoop == value)
                    return;

                _fileToLoop = value;

                OnPropertyChanged("FileToLoop");
            }
        }

        public bool WriteFiles
        {
            get { return _writeFiles; }
            set
            {
                if (_writeFiles == value)
                    return;

                _writeFiles = value;

                OnPropertyChanged("WriteFiles");
            }
        }

        public bool NowPlaying
        {
            get { return _nowPlaying; }
            set
            {
                if (_nowPlaying == value)
                    return;

                _nowPlaying = value;

                OnPropertyChanged("NowPlaying");
            }
        }

        public bool UnsubscribeScreenMessages
        {
            get { return _unsubscribeScreenMessages; }
            set
            {
                if (_unsubscribeScreenMessages == value)
                    return;

                _unsubscribeScreenMessages = value;

                OnPropertyChanged("UnsubscribeScreenMessages");
            }
        }

        public bool DisableUdpCapture
        {
            get { return _disableUdpCapture; }
            set
            {
                if (_disableUdpCapture == value)
                    return;

                _disableUdpCapture = value;

                OnPropertyChanged("DisableUdpCapture");
            }
        }

        public string SelectedPlaybackDevice
        {
            get { return _selectedPlaybackDevice; }
            set
            {
                if (_selectedPlaybackDevice == value)
                    return;

                _selectedPlaybackDevice = value;

                OnPropertyChanged("SelectedPlaybackDevice");
            }
        }

        public string IpAddr
        {
            get { return _ipAddr; }
            set
            {
                if (_ipAddr == value)
                    return;

                _ipAddr = value;

                OnPropertyChanged("IpAddr");
            }
        }


        public string IpAddr2
        {
            get { return _ipAddr2; }
            set
            {
                if (_ipAddr2 == value)
                    return;

                _ipAddr2 = value;

                OnPropertyChanged("IpAddr2");
            }
        }

        public string SelectedRecordingDevice
        {
            get { return _selectedRecordingDevice; }
            set
            {
                if (_selectedRecordingDevice == value)
                    return;

                _selectedRecordingDevice = value;

                OnPropertyChanged("SelectedRecordingDevice");
            }
        }

        public int PortControl
        {
            get { return _portControl; }
            set
            {
                if (_portControl == value)
                    return;

                _portControl = value;

                OnPropertyChanged("PortControl");
            }
        }

        public int PortData
        {
            get { return _portData; }
            set
            {
                if (_portData == value)
                    return;

                _portData = value;

                // Example: PortData 9000 sets PortControl 9002. The PortControl notification and
                // save happen before the PortData ones.
                PortControl = _portData + 2;

                OnPropertyChanged("PortData");
            }
        }

        public bool AutoMode
        {
            get { return _autoMode; }
            set
            {
                if (_autoMode == value)
                    return;

                _autoMode = value;

                // Turning auto mode on recomputes the id and ports. Turning it off keeps the last
                // derived values, because UpdateProperties returns at once.
                UpdateProperties();

                OnPropertyChanged("AutoMode");
            }
        }

        public string DeviceId
        {
            get { return _deviceId; }
            set
            {
                if (_deviceId == value)
                    return;

                _deviceId = value;

                OnPropertyChanged("DeviceId");
            }
        }

        public IntercomDeviceType DeviceType
        {
            get { return _deviceType; }
            set
            {
                if (_deviceType == value)
                    return;

                _deviceType = value;

                // Recomputed before the notification, so DeviceType listeners such as Device see
                // the new DeviceId when they rebuild the box.
                UpdateProperties();

                OnPropertyChanged("DeviceType");
            }
        }

        public int Gpi
        {
            get { return _gpi; }
            set
            {
                if (_gpi == value)
                    return;

                _gpi = value;

                OnPropertyChanged("Gpi");
            }
        }

        public double WidthProperties
        {
            get { return _widthProperties; }
            set
            {
                if (_widthProperties == value)
                    return;

                _widthProperties = value;

                OnPropertyChanged("WidthProperties");
            }
        }

        [OnDeserializing]
        internal void OnDeserializingMethod(StreamingContext context)
        {
                // Runs before member values are read, so 120 survives only for records stored
                // without a width.
                _widthProperties = 120;
        }

        public void UpdateProperties()
        {
            if (!AutoMode)
                return;

            // Example: position 3 of type TR812 gives "<machine name>_03_TR812"; D2 pads the
            // position to two digits.
            DeviceId = string.Format("{0}_{1:D2}_{2}", Environment.MachineName, _index,
                DeviceType);

            IntercomDeviceInfo lastProgram = null;
            // Scans the stored records backward, starting at the previous position (_index - 2 in
            // 0-based terms), for the nearest auto-mode entry. The store must hold at least _index
            // - 1 entries.
            for (int i = _index - 2; i >= 0; i--)
            {
                if (CommonAppSettings.Instance.ClientsStore[i].AutoMode)
                {
                    lastProgram = CommonAppSettings.Instance.ClientsStore[i];
                    break;
                }
            }

            if (lastProgram != null)
            {
                // Example: if the nearest earlier auto record has PortControl 9002, this record
                // gets PortData 9004 and PortControl 9006.
                PortData = lastProgram.PortControl + 2;
                return;
            }

            // The first device starts at the base port. A later device with no earlier auto record
            // gets Port + 2, for example 9002 with the default 9000.
            if (_index == 1)
            {
                PortData = CommonAppSettings.Instance.Port;
                return;
            }

            PortData = CommonAppSettings.Instance.Port + 2;
        }

        [OnDeserialized]
        internal void OnDeserialize(StreamingContext context)
        {
            // An empty or missing playback path falls back to the built-in default after loading.
            if (String.IsNullOrEmpty(_fileToLoop))
            {
                _fileToLoop = DefaultFileToLoop;
            }
        }

        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));

            // Every property change persists the whole shared settings object. This includes
            // UpdateProperties, which can change several properties in a row. Nothing is written
            // while no container is set.
            CommonAppSettings.Instance.SaveSettings();
        }

        #endregion
    }
}
