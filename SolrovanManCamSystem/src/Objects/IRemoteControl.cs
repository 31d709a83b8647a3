/*
 * Remote-control contract, plus view-switch delegates that carry the old and new DeviceMap values
 * or a preset id.
 */
namespace Solrovan.ManCamSystem.Objects
{
	public delegate void SwitchView( DeviceMap oldActiveDevice, DeviceMap freshActivedevice );

	public delegate void SwitchViewPreset( string presetId );

	public interface IRemoteControl
	{
		void ChangeMode( bool automaticMode );
		void ChangeRemoteMode( bool remoteMode );
		void TitrateCurrentCamera();
		void SetActiveDevice( string deviceName );
		void CallShortcutEvent( MCSShortcut shortcut );
	}
}
