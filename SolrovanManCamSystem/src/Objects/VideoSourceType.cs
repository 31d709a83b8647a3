namespace Solrovan.ManCamSystem.Objects
{
	/// <summary>
	/// позиция в схеме
	/// любую камеру можно схематизировать по видам
	/// </summary>
	public enum VideoSourceType
	{
		/// <summary>
		/// Each camera is assigned one of these shot roles. NotUsed leaves it out of the scheme.
		/// </summary>
		NotUsed = 0,    //не используется
		CommonView = 1, //общий план
		LargeView = 2,  //крупный план
		ExternalView = 3//внешний источник
	}
}
