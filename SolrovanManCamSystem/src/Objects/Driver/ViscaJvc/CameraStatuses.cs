/*
 * String constants for camera recording statuses: no card, stop, standby, recording and recording
 * paused.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
    public static class CameraStatuses
    {
        public const string NO_CARD = "NoCard";
        public const string STOP = "Stop";
        public const string STANDBY = "Standby";
        public const string REC = "Rec";
        public const string REC_PAUSE = "RecPause";
    }
}
