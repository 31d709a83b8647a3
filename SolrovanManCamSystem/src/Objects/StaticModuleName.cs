/*
 * Holds the event endpoint names of the plugin modules; code uses them as Sender and Receiver
 * values and as keys for address lookup.
 */
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.Objects
{
    public class StaticModuleName
    {
        public static readonly string CommonModuleName = "ManCamSystem";
        public static readonly string NotifyPlayer = "NotifyPlayer";
        public static readonly string NotifyBackgroundPlayer = "NotifyBackgroundPlayer";
        /// <summary>
        /// SignalDetector returns this as its EventEndPointName.
        /// </summary>
        public static readonly string SignalDetectorManagerControl = "SignalDetectorManagerPlugin";
        /// <summary>
        /// SignalDetector uses this name to look up where status events are sent.
        /// </summary>
        public static readonly string CameraManagerControl = "SceneManagerPlugin";
        public static readonly string BMDriverManagerControl = "BMDriverManagerPlugin";
        public static readonly string OradDriverManagerControl = "OradDriverManagerPlugin";
        public static readonly string RemoteManagerControl = "RemoteManagerPlugin";
        public static readonly string TitrationControl = "CaptionManagerPlugin";
        public static readonly string DeviceEmulatorControl = "DeviceEmulatorPlugin";
        public static readonly string SkylarkDriverManagerControl = "SkylarkManagerDriverPlugin";
        public static readonly string MagicSoftDriverManagerControl = "MagicSoftManagerDriverPlugin";
        public static readonly string PhysCameraControl = "PhysCameraControlPlugin";

        /// <summary>
        /// The private constructor prevents instances, so members are reached through the class
        /// name.
        /// </summary>
        private StaticModuleName() { }
    }
}
