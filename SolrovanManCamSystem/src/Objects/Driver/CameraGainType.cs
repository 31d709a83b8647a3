namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// перечень типов усиления
    /// </summary>
    public enum CameraGainType
    {
        /// <summary>
        /// Direction for changing gain, plus the auto and manual modes.
        /// </summary>
        Up = 0,     //меньше
        Down = 1,   //больше
		Auto = 2,   //авто
		Manual = 3  //вручную
    }
}
