/*
 * Lookup contract that returns the DeviceMap registered under a string id.
 */
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.CameraManager
{
	public interface IDeviceFinder
	{
		DeviceMap GetDeviceById( string id );
	}
}
