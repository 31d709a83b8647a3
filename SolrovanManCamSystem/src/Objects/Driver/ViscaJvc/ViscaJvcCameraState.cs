/*
 * Holds the values UpdateState copies from one GetCamStatus reply, mostly as the camera's own
 * strings; only ZoomPosition and FocusValue are parsed to int. All are null or 0 until the first
 * successful UpdateState.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
    public class ViscaJvcCameraState
    {
        #region properties (all state propetries)

        public string CameraStatus { get; set; }

        public int ZoomPosition { get; set; }

        public int FocusValue { get; set; }

        public string IrisValue { get; set; }

        public string ShutterValue { get; set; }

        public string GainValue { get; set; }

        public string WhiteBalanceValue { get; set; }

        public string FocusStatus { get; set; }

        public string ExposureStatus { get; set; }

        public string WhiteBalanceStatus { get; set; }

        public string WhiteBalancePaintRLetter { get; set; }

        public string WhiteBalancePaintBLetter { get; set; }

        #endregion properties (all state propetries)
    }
}
