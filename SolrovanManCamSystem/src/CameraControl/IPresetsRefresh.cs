namespace Solrovan.ManCamSystem.CameraControl
{
	/// <summary>
	/// обновление списка пресетов
	/// </summary>
	public delegate void PresetsRefresh();

	/// <summary>
	/// контроллер для запроса обновления списка пресетов
	/// </summary>
	public interface IPresetsRefresh
	{
		/// <summary>
		/// Raised when the preset list needs to be requested again.
		/// </summary>
		event PresetsRefresh OnPresetsRefresh;
	}
}
