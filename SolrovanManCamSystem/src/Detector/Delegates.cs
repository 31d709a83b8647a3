/*
 * Delegates for reading and changing the active device id and for passing titration actions.
 */
using Solrovan.ManCamSystem.Objects;

namespace Solrovan.ManCamSystem.Detector
{
	public delegate string GetActiveDevice();
	public delegate void ChangeActiveDevice( string deviceId );
	public delegate void UpdateTitrationData( TitrationAction action );
}
