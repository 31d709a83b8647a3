using D3API.Common.Generic;
using Solrovan.ManCamSystem.Objects;
using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.CameraControl
{
    /// <summary>
    /// What the camera control panel last read from the camera driver: the cameras, the active one
    /// and its exposure, focus and white balance settings, and the presets. The panel and the
    /// presets editor show it without calling the driver.
    /// </summary>
    public class DeviceValues
    {
        public DeviceValues()
        {
            Devices = new ThreadSafeList<ICamera>();
            Presets = new ThreadSafeList<IDevicePreset>();
        }

        public ThreadSafeList<ICamera> Devices { get; private set; }
        public ICamera ActiveDevice { get; set; }
        public State PowerState { get; set; }

        public ThreadSafeList<IDevicePreset> Presets { get; private set; }
        public int MaxPresetsCount { get; set; }

        public StateMode StateMode { get; set; }
        public CameraIrisType IrisType { get; set; }
        public string IrisValue { get; set; }
        public CameraFocusType FocusType { get; set; }
        public CameraShutterType ShutterType { get; set; }
        public string ShutterValue { get; set; }
        public CameraGainType GainType { get; set; }
        public string GainValue { get; set; }
        public CameraWhiteBalanceType WhiteBalanceType { get; set; }
        public string WhiteBalanceValue { get; set; }
    }
}
