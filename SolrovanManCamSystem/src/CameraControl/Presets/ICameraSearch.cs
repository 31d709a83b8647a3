using Solrovan.ManCamSystem.Objects.Driver;

namespace Solrovan.ManCamSystem.CameraControl.Presets
{
	/// <summary>
	/// поиск камеры по id
	/// </summary>
	public interface ICameraSearch
	{
		/// <summary>
		/// Looks up a camera by its string id.
		/// </summary>
		ICamera FindCamera(string id);
	}
}
