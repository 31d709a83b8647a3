namespace Solrovan.ManCamSystem.Objects.Driver
{
    /// <summary>
    /// перечень типов фокуса
    /// </summary>
    public enum CameraFocusType
    {
		/// <summary>
		/// None is the default value and requests no focus change.
		/// </summary>
		None = 0,
        Up = 1,     //в даль
        Down = 2,   //на передний план
		Auto = 3,   //автофокус
		Manual = 4, //ручной фокус
		Stop = 5    //остановить изменение фокуса
    }
}
