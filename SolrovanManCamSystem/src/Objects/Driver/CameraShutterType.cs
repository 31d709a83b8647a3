namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// перечень типов выдержки
    /// </summary>
    public enum CameraShutterType
    {
        /// <summary>
        /// Direction for changing the shutter, plus the auto and manual modes.
        /// </summary>
        Up = 0,     //меньше
        Down = 1,   //больше
		Auto = 2,
		Manual = 3
    }
}
