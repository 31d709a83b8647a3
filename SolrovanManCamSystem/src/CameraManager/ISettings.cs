/*
 * Contract that exposes a SceneManagerSettings object through a read-only Settings property.
 */
namespace Solrovan.ManCamSystem.CameraManager
{
	public interface ISettings
	{
		SceneManagerSettings Settings { get; }
	}
}
