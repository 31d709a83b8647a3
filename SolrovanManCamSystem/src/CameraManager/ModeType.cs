namespace Solrovan.ManCamSystem.CameraManager
{
	/// <summary>
	/// The numeric values may be stored in settings, so changing them alters the meaning of saved
	/// data.
	/// </summary>
	public enum ModeType
	{
		Automatic = 0,  //реагирование на голос
		Manual = 1  //ручной режим
	}
}
