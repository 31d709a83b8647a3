/*
 * Callback that reports a detector together with an integer indicator level.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public delegate void UpdateIndicatorLevel( DeviceDetector detector, int value );
}
