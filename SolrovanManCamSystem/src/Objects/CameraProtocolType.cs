/*
 * Control protocols a camera driver can use; None = 0 is the default value.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public enum CameraProtocolType
	{
		None = 0,
		Visca = 1,
		Vaddio = 2,
		Panasonic = 3,
		ViscaJvc = 4,
	}
}
