/*
 * Delegate signatures for the camera manager: delivering a device list, mode and active-preset
 * changes, and a boolean scene check.
 */
using Solrovan.ManCamSystem.Objects;
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.CameraManager
{
	public delegate void ReceiveDevicesList( List<ICustomItem> devicesList );
	public delegate void ModeChanged( ModeType mode );
	public delegate void ActivePresetChanged( ISceneItem item );
	public delegate bool CheckSceneName( ISceneItem presetItem );
}
