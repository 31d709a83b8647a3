namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// перечень типов диафрагмы
    /// </summary>
    public enum CameraIrisType
    {
        /// <summary>
        /// Direction for changing the iris, plus the auto and manual modes.
        /// </summary>
        Up = 0,     //больше
        Down = 1,   //меньше
		Auto = 2,
		Manual = 3
    }
}
