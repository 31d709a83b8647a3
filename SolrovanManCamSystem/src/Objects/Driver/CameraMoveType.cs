namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// перечень типов перемещения
    /// </summary>
    public enum CameraMoveType
    {
        /// <summary>
        /// Stop ends a continuous move. Home returns the camera to its home position.
        /// </summary>
        Up      = 0,
        Down    = 1,
        Left    = 2,
        Right   = 3,
        Stop    = 4,
		Home    = 5     //домашняя позиция
    }
}
