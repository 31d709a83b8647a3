/*
 * Video device kinds; ExternalSource = 0 is the default value.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public enum VideoDeviceType
	{
		ExternalSource = 0,
		Player = 1,
		Camera = 2,
		CameraControl = 3
	}
}
