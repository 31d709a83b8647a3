namespace Solrovan.ManCamSystem.Objects.Driver
{
    public enum StateMode
    {
		/// <summary>
		/// None means the mode is not set.
		/// </summary>
		None = 0,
        Auto = 1,   //автоматического состояния
        Manual = 2  //ручное состояние
    }
}
