namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
    /// <summary>
    /// Speeds held by the driver and sent with each move, zoom or focus command, and stored with
    /// presets.
    /// </summary>
    public class ViscaJvcCameraConfig
    {
        #region properties

        /// <summary>
        /// Значение в градуса\сек  1 - 30
        /// </summary>
        public int PanSpeed { get; set; }

        /// <summary>
        /// Значение в градуса\сек  1 - 30
        /// </summary>
        public int TiltSpeed { get; set; }

        /// <summary>
        /// Значение в % 1 - 8
        /// </summary>
        public int ZoomSpeed { get; set; }

        /// <summary>
        /// Значение в % 1 - 3
        /// </summary>
        public int FocusSpeed { get; set; }

        #endregion properties

        public ViscaJvcCameraConfig()
        {
            // Defaults are pan, tilt and zoom at their maximum and focus at the middle of its 1–3
            // range.
            PanSpeed = 30;
            TiltSpeed = 30;
            ZoomSpeed = 8;
            FocusSpeed = 2;
        }
    }
}
