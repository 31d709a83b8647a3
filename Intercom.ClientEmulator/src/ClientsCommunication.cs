using System.Collections.Generic;
using TORBEVIA.Media;
using IntercomeClientEmulatorLogic;
using Intercom.Common;
using Intercom.ClientEmulator.Model;

namespace Intercom.ClientEmulator
{
    /// <summary>
    /// Client communications class.
    /// </summary>
    public class ClientsCommunication
    {
        #region Private members

        /// <summary>
        /// True if client communications object is initialized.
        /// </summary>
        bool _initialized;

        private readonly List<IMediaRenderInfo> _audioRenders = new List<IMediaRenderInfo>();

        private readonly List<IMediaCaptureInfo> _audioCaptureSources = new List<IMediaCaptureInfo>();

        private Dictionary<IntercomDeviceInfo, ClientEmulatorLogic> _dicActiveUdp = new Dictionary<IntercomDeviceInfo, ClientEmulatorLogic>();
        #endregion

        #region Static

        /// <summary>
        /// Singleton.
        /// </summary>
        static readonly ClientsCommunication _instance = new ClientsCommunication();
        #endregion


        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static ClientsCommunication Instance
        {
            get
            {
                return _instance;
            }
        }
        #region Public members

        /// <summary>
        /// Player info instances of the client communications.
        /// </summary>
        public List<IMediaRenderInfo> AudioRenders { get { return _audioRenders; } }

        /// <summary>
        /// Capture info instances of  client communications.
        /// </summary>
        public List<IMediaCaptureInfo> AudioCaptureSources { get { return _audioCaptureSources; } }

        public IMediaSystem MediaSystem { get; private set; }

        /// <summary>
        /// Instance of the main vm.
        /// </summary>
        public MainViewModel MainVm;
        #endregion

        #region Public mehtods

        /// <summary>
        /// Runs once; later calls are ignored even if they pass another media system or view model.
        /// </summary>
        public void Initialize(IMediaSystem media_system, MainViewModel mainVm = null)
        {
            if (_initialized) return;

            MainVm = mainVm;
            MediaSystem = media_system;

            UpdateAudio();
            _initialized = true;
        }

        private void UpdateAudio()
        {
            // Index 0 of renders is always the "None" entry; real devices follow from index 1.
            _audioRenders.Add(new CommonInfo(null, "None", ""));
            _audioRenders.AddRange(MediaSystem.GetItemsInfo<IMediaRenderInfo>());

            // Captures start with three fixed entries, "None", "File" and "Sinus", so real devices
            // start at index 3.
            _audioCaptureSources.Add(new CommonInfo(null, "None", ""));
            _audioCaptureSources.Add(new CommonInfo(null, "File", ""));
            _audioCaptureSources.Add(new CommonInfo(null, "Sinus", ""));
            _audioCaptureSources.AddRange(MediaSystem.GetItemsInfo<IMediaCaptureInfo>());
        }

        private void StartUdpStreams(IntercomDeviceInfo clt)
        {
        }
        #endregion

        /// <summary>
        /// Returns the first real device name, skipping the fixed entries, or an empty string when
        /// the media system listed none. For captures with four entries, index 3 is returned.
        /// </summary>
        internal string GetDefaultDevice(bool isPlayback)
        {
            if (isPlayback)
            {
                if (AudioRenders.Count <= 1)
                {
                    return string.Empty;
                }
                return AudioRenders[1].Name;
            }
            else
            {
                if (AudioCaptureSources.Count <= 3)
                {
                    return string.Empty;
                }
                return AudioCaptureSources[3].Name;
            }
        }
    }
    
}
