namespace Solrovan.ManCamSystem.Objects.Driver
{
	/// <summary>
	/// перечень типов баланса белого
	/// </summary>
	public enum CameraWhiteBalanceType
	{
		/// <summary>
		/// P3200K and P5600K are fixed color temperature presets.
		/// </summary>
		High = 0,   //высокий
		Low = 1,    //низкий
		P3200K = 2, //3200K
		P5600K = 3, //5600K
		Auto = 4,   //авто
		Manual = 5  //вручную
	}
}
