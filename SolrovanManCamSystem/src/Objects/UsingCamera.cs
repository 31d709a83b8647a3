/*
 * Holds which camera and scene are in use: the automatic and remote mode flags, the AutoCameraCtrl
 * flag, the active, automatic and real camera ids, and the active scene id.
 */
namespace Solrovan.ManCamSystem.Objects
{
    public class UsingCamera
    {
        public bool AutomaticMode = true;
        public bool RemoteMode = true;
        public string ActiveCameraId = string.Empty;
        public string AutoCameraId = string.Empty;
        public string RealCameraId = string.Empty;
        public bool AutoCameraCtrl = true;
        private string activeSceneId = string.Empty;

        public UsingCamera()
        { }

        /// <summary>
        /// Copies AutomaticMode, RemoteMode, the three camera ids and ActiveSceneId from the given
        /// instance into the new one.
        /// </summary>
        public UsingCamera(UsingCamera usingCamera)
        {
            AutomaticMode = usingCamera.AutomaticMode;
            RemoteMode = usingCamera.RemoteMode;
            ActiveCameraId = usingCamera.ActiveCameraId;
            AutoCameraId = usingCamera.AutoCameraId;
            RealCameraId = usingCamera.RealCameraId;
            ActiveSceneId = usingCamera.ActiveSceneId;
        }

        public string ActiveSceneId
        {
            set
            {
                activeSceneId = value;
            }

            get
            {
                return activeSceneId;
            }
        }

        /// <summary>
        /// True when ActiveCameraId is null, empty or the string "-1"; the other ids, the scene and
        /// the flags do not affect the result.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(ActiveCameraId) ||
                    (ActiveCameraId == "-1");
            }
        }
    }
}
