namespace Solrovan.ManCamSystem.Objects
{
	/// <summary>
	/// тип комбинации клавиш
	/// </summary>
	public enum MCSShortcutType
	{
		/// <summary>
		/// Device shortcuts select a detector as the image source.
		/// </summary>
		Default = 0,    //стандартные комбинации клавиш
		Device = 1      //выбор детектора-источника изображения
	}
}
