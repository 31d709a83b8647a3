/*
 * Callback raised with the DeviceDetector whose status has changed.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public delegate void ChangeDeviceDetectorStatus( DeviceDetector detector );
}
