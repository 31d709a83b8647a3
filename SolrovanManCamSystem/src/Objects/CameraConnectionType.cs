/*
 * Ways a camera can be attached; None = 0 is the default value.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public enum CameraConnectionType
	{
		None = 0,
		Com = 1,
		Tcp = 2,
		Through_CC = 3,
	}
}
