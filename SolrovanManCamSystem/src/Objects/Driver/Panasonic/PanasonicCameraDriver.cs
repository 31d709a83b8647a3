/*
 * Drives one Panasonic camera over HTTP and keeps its presets through a CameraPresetManager. Each
 * public control or query call looks up a command object in _engineCommands by engine type and
 * hands it the shared HttpExplorer. HttpExplorer turns command strings into blocking CGI requests
 * with a 500 ms limit. Setters report success to the registered ICallbackReceived on a background
 * task, while getters return the camera's answer directly. Presets are PanasonicPreset values:
 * saving reads the live camera state into one, and selecting replays its values as commands in a
 * set order.
 */
using Solrovan.Plugins;
using Solrovan.Sys;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
	public class PanasonicCameraDriver : IDeviceDriver, IDeviceDriverPreset, IDisposable
	{
		/// <summary>
		/// Sends camera commands as HTTP GET requests to the address and port given at
		/// construction, using one HttpClient per instance that is released in Dispose.
		/// </summary>
		private class HttpExplorer : IHttpExplorer
		{
			private string _uriLocation;
			private HttpClient _client = new HttpClient();

			public HttpExplorer(string address, string port)
			{
				_client.BaseAddress = new Uri(string.Format("http://{0}:{1}", address, port));
			}

			private async Task<string> GetAsyncCommand(string cmd)
			{
				string res = string.Empty;

				// A command containing '#' goes to the aw_ptz endpoint and is URL-encoded so the
				// '#' is not read as a fragment marker; any other command goes to aw_cam
				// unencoded. For example, '#AB' becomes /cgi-bin/aw_ptz?cmd=%23AB&res=1.
				bool isHttpv2 = cmd.Contains("#");
				string camCmd = isHttpv2 ? "aw_ptz" : "aw_cam";

				string cmdUri = "{0}{1}?cmd={2}&res=1";
				var uri = string.Format(cmdUri, "/cgi-bin/", camCmd, isHttpv2 ?  HttpUtility.UrlEncode(cmd) : cmd);

				// ConfigureAwait(false) lets the rest of this method run without the caller's
				// synchronization context, which SendSyncCommand blocks while it waits.
				HttpResponseMessage response = await _client.GetAsync(uri).ConfigureAwait(false);
				// A non-success status yields an empty string rather than an exception, while a
				// request that cannot be sent faults the task instead.
				if (response.IsSuccessStatusCode)
				{
					res = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				}

				return res;
			}

			public string SendSyncCommand(string cmd)
			{
				string res = string.Empty;

				// The continuation copies the body only when the request completed normally, so a
				// faulted or cancelled request leaves res empty and Wait does not rethrow.
				var task = GetAsyncCommand(cmd)
					.ContinueWith((x) => { if (x.Status == TaskStatus.RanToCompletion) res = x.Result; });

				// Waits at most 500 ms. On timeout the empty string is returned and a reply
				// arriving later no longer reaches the caller, so callers cannot tell a timeout
				// from an empty reply.
				var res_task = task.Wait(500);
				if (!res_task)
					DebugLog.DoDbgLog("PanasonicDriver", "HttpExplorer", "SendSyncCommand Timeout");

				return res;
			}

			public void Dispose()
			{
				_client.Dispose();
			}
		}

		/// <summary>
		/// Holds one command object per engine type, filled in the constructor; a lookup of any
		/// type not added there throws KeyNotFoundException.
		/// </summary>
		private Dictionary<CameraEngineType, IPanasonicCommand> _engineCommands = new Dictionary<CameraEngineType, IPanasonicCommand>();

		private ICamera _camera;
		private VideoDevice _deviceSettings;
		private ICallbackReceived _callbackReceived;

		private HttpExplorer _httpExplorer;
		private CameraPresetManager<PanasonicPreset> _presetManager;

		/// <summary>
		/// Holds the last move request, which MoveDevice uses to send Stop to the axis that was
		/// moving.
		/// </summary>
		private CameraMoveType _prevMoveType = CameraMoveType.Stop;

		public PanasonicCameraDriver(IPluginSite plugSite, ICallbackReceived callback, VideoDevice device_settings)
		{
			_callbackReceived = callback;

			//Setup Camera Memory

			_deviceSettings = device_settings;
			_camera = new Camera
			{
				Id = device_settings.UniqId,
				Name = device_settings.Name,
				CameraType = device_settings.ProtocolType
			};
			// DriverId equals the camera id, and GetDevices and GetActiveCamera return only this
			// camera.
			_camera.DriverId = _camera.Id;

			//Create HttpServer Connection
			_httpExplorer = new HttpExplorer(device_settings.IpAddress, device_settings.Port);

			//Create avaliable commands
			_engineCommands.Add(CameraEngineType.Pan, new PanCommand());
			_engineCommands.Add(CameraEngineType.Tilt, new TiltCommand());
			_engineCommands.Add(CameraEngineType.Zoom, new ZoomCommand());
			_engineCommands.Add(CameraEngineType.Focus, new FocusCommand());
			_engineCommands.Add(CameraEngineType.StateMode, new SceneModeCommand());
			_engineCommands.Add(CameraEngineType.Iris, new IrisCommand());
			_engineCommands.Add(CameraEngineType.Shutter, new ShutterCommand());
			_engineCommands.Add(CameraEngineType.Gain, new GainCommand());
			_engineCommands.Add(CameraEngineType.WhiteBalance, new WhiteBalanceCommand());
			_engineCommands.Add(CameraEngineType.Power, new PowerCommand());

			//Create Preset Manager
			_presetManager = new CameraPresetManager<PanasonicPreset>(_camera.Id);
			// Presets are keyed by the camera id and loaded at once, so GetDevicePresets works
			// before any refresh.
			_presetManager.LoadPresets();
		}

		public ICamera[] GetDevices()
		{
			return new[] { _camera };
		}

		public void RefreshDevicesList()
		{
			SendCallbackResult(new CmdResult(DeviceCommand.RefreshCameraList, DeviceCommandResult.CommandComplete));
		}

		public ICamera GetActiveCamera()
		{
			return _camera;
		}

		public State GetPowerState()
		{
			return (_engineCommands[CameraEngineType.Power] as PowerCommand).GetMode(_httpExplorer);
		}

		public void SetPower(State power)
		{
			var result = _engineCommands[CameraEngineType.Power].ChangeState(_httpExplorer, power);
			if (result)
				SendCallbackResult(new CmdResult(DeviceCommand.Zoom, DeviceCommandResult.CommandComplete));
		}

		public void SetActiveCamera(ICamera device)
		{
			SendCallbackResult(new CmdResult(DeviceCommand.SetCamera, DeviceCommandResult.CommandComplete));
		}

		public void SetSpeed(CameraEngineType engineType, int speed)
		{
			// There are no separate speed entries: ZoomSpeed and FocusSpeed map to the Zoom and
			// Focus commands, which hold their own speed.
			if (engineType == CameraEngineType.ZoomSpeed)
				engineType = CameraEngineType.Zoom;
			if (engineType == CameraEngineType.FocusSpeed)
				engineType = CameraEngineType.Focus;

			_engineCommands[engineType].SetSpeed(speed);
		}

		public EngineValue GetEngineValue(CameraEngineType engineType)
		{
			if (engineType == CameraEngineType.ZoomSpeed)
				engineType = CameraEngineType.Zoom;
			if (engineType == CameraEngineType.FocusSpeed)
				engineType = CameraEngineType.Focus;

			return new EngineValue(1, 49, _engineCommands[engineType].GetSpeed());
		}

		public string GetCustomValue(CameraEngineType engineType)
		{
			return _engineCommands[engineType].GetValue(_httpExplorer);
		}

		public void Zoom(CameraZoomType zoomType)
		{
			var result = _engineCommands[CameraEngineType.Zoom].ChangeState(_httpExplorer, zoomType);
			if (result)
				SendCallbackResult(new CmdResult(DeviceCommand.Zoom, DeviceCommandResult.CommandComplete));
		}

		/// <summary>
		/// Left and Right go to the Pan command, and Up, Down and Home go to the Tilt command. Any
		/// move type not listed sends nothing and gives no callback.
		/// </summary>
		public void MoveDevice(CameraMoveType moveType)
		{
			var result = false;
			switch (moveType)
			{
				case CameraMoveType.Left:
				case CameraMoveType.Right:
					result = _engineCommands[CameraEngineType.Pan].ChangeState(_httpExplorer, moveType);
					break;
				case CameraMoveType.Up:
				case CameraMoveType.Down:
				case CameraMoveType.Home:
					result = _engineCommands[CameraEngineType.Tilt].ChangeState(_httpExplorer, moveType);
					break;
				case CameraMoveType.Stop:
					// Stop goes to the axis of the previous move: after Left it stops Pan, and
					// after Up it stops Tilt. After Home or a second Stop, nothing is sent and no
					// callback follows.
					if (_prevMoveType == CameraMoveType.Up || _prevMoveType == CameraMoveType.Down)
						result = _engineCommands[CameraEngineType.Tilt].ChangeState(_httpExplorer, moveType);
					else if (_prevMoveType == CameraMoveType.Left || _prevMoveType == CameraMoveType.Right)
						result = _engineCommands[CameraEngineType.Pan].ChangeState(_httpExplorer, moveType);
					break;
			}

			if (result)
				SendCallbackResult(new CmdResult(DeviceCommand.Move, DeviceCommandResult.CommandComplete));

			// The move is recorded even when the command failed, so a Stop after a failed Left
			// still targets Pan.
			_prevMoveType = moveType;
		}

		public void SetStateMode(StateMode stateMode)
		{
			var result = _engineCommands[CameraEngineType.StateMode].ChangeState(_httpExplorer, stateMode);
			if (result)
				SendCallbackResult(new CmdResult(DeviceCommand.StateMode, DeviceCommandResult.CommandComplete));
		}

		public StateMode GetStateMode()
		{
			SceneModeCommand command = _engineCommands[CameraEngineType.StateMode] as SceneModeCommand;
			return command.GetMode(_httpExplorer);
		}

		public void SetIris(CameraIrisType irisType)
		{
			var result = _engineCommands[CameraEngineType.Iris].ChangeState(_httpExplorer, irisType);
			if (result)
				SendCallbackResult(new CmdResult(DeviceCommand.Iris, DeviceCommandResult.CommandComplete));
		}

		public CameraIrisType GetIris()
		{
			IrisCommand command = _engineCommands[CameraEngineType.Iris] as IrisCommand;
			return command.GetMode(_httpExplorer);
		}

		public void SetShutter(CameraShutterType shutterType)
		{
			var result = _engineCommands[CameraEngineType.Shutter].ChangeState(_httpExplorer, shutterType);
			if (result)
				SendCallbackResult(new CmdResult(DeviceCommand.Shutter, DeviceCommandResult.CommandComplete));
		}

		public CameraShutterType GetShutter()
		{
			var irisState = GetIris();
			// With auto iris, the shutter is reported as Auto without asking the camera; otherwise
			// a second request reads the shutter mode.
			if (irisState == CameraIrisType.Auto)
				return CameraShutterType.Auto;

			ShutterCommand command = _engineCommands[CameraEngineType.Shutter] as ShutterCommand;
			return command.GetMode(_httpExplorer);
		}

		public void SetGain(CameraGainType gainType)
		{
			var result = _engineCommands[CameraEngineType.Gain].ChangeState(_httpExplorer, gainType);
			if (result)
				SendCallbackResult(new CmdResult(DeviceCommand.Gain, DeviceCommandResult.CommandComplete));
		}

		public CameraGainType GetGain()
		{
			GainCommand command = _engineCommands[CameraEngineType.Gain] as GainCommand;
			return command.GetMode(_httpExplorer);
		}

		public void SetFocus(CameraFocusType focusType)
		{
			var result = _engineCommands[CameraEngineType.Focus].ChangeState(_httpExplorer, focusType);
			if (result)
				SendCallbackResult(new CmdResult(DeviceCommand.Focus, DeviceCommandResult.CommandComplete));
		}

		public CameraFocusType GetFocus()
		{
			FocusCommand command = _engineCommands[CameraEngineType.Focus] as FocusCommand;
			return command.GetMode(_httpExplorer);
		}

		public void SetWhiteBalance(CameraWhiteBalanceType wbType)
		{
			var result = _engineCommands[CameraEngineType.WhiteBalance].ChangeState(_httpExplorer, wbType);
			if (result)
				SendCallbackResult(new CmdResult(DeviceCommand.WhiteBalance, DeviceCommandResult.CommandComplete));
		}

		public CameraWhiteBalanceType GetWhiteBalance()
		{
			var sceneMode = GetStateMode();
			// White balance is reported as Auto whenever the scene mode is Auto, costing one
			// request; only in other modes is the white-balance mode queried.
			if (sceneMode == StateMode.Auto)
				return CameraWhiteBalanceType.Auto;

			WhiteBalanceCommand command = _engineCommands[CameraEngineType.WhiteBalance] as WhiteBalanceCommand;
			return command.GetMode(_httpExplorer);
		}

		public void CheckState()
		{
		}

		public void ResetCamerasState()
		{

		}

		public void CallbackSubscribe()
		{

		}

		public void CallbackUnsubscribe()
		{

		}

		public void PrepareStateCache()
		{

		}

		public void ReleaseStateCache()
		{

		}

		private void SendCallbackResult(CmdResult cmdResult)
		{
			// The callback runs on the thread pool, so the caller does not wait for it. Separate
			// callbacks are not guaranteed to arrive in call order, and an exception inside one is
			// not seen by the caller.
			Task.Run(() =>
			{
				_callbackReceived.CallbackReceivedData(cmdResult);
			});
		}

		#region IDeviceDriverPreset

		public int GetMaxAvailablePresets()
		{
			return _presetManager.MaxAvailablePresets;
		}

		public IDevicePreset[] GetDevicePresets()
		{
			return _presetManager.Presets.ToArray();
		}

		/// <summary>
		/// The driver serves one camera, so all presets are this camera's presets.
		/// </summary>
		public IDevicePreset[] GetAllDevicePresets()
		{
			return GetDevicePresets();
		}

		/// <summary>
		/// dev_preset must be a PanasonicPreset. Commands are sent in order, and the completion
		/// callback is sent whatever each command returned.
		/// </summary>
		public void SelectPreset(IDevicePreset dev_preset)
		{
			PanasonicPreset preset = dev_preset as PanasonicPreset;

			_engineCommands[CameraEngineType.Pan].SetSpeed(preset.PanSpeed);
			_engineCommands[CameraEngineType.Tilt].SetSpeed(preset.PanSpeed);

			// The Pan entry sets pan and tilt together in one call, after both speeds are set.
			var panCmd = _engineCommands[CameraEngineType.Pan] as PanTiltCommand;
			panCmd.SetPosition(_httpExplorer, preset.PanPosition, preset.TiltPosition);

			_engineCommands[CameraEngineType.Zoom].SetSpeed(preset.ZoomSpeed);
			_engineCommands[CameraEngineType.Zoom].SetPosition(_httpExplorer, preset.ZoomPosition, "X3");

			_engineCommands[CameraEngineType.Focus].SetSpeed(preset.FocusSpeed);
			_engineCommands[CameraEngineType.Focus].ChangeState(_httpExplorer, preset.FocusAuto ? CameraFocusType.Auto : CameraFocusType.Manual);
			// Focus mode and scene mode are set before the focus position, which is sent only when
			// the preset has focus in manual. Iris and white balance follow the same pattern: mode
			// first, then the value only when manual.
			_engineCommands[CameraEngineType.StateMode].ChangeState(_httpExplorer, preset.FullStateModeAuto ? StateMode.Auto : StateMode.Manual);
			if (!preset.FocusAuto)
				_engineCommands[CameraEngineType.Focus].SetPosition(_httpExplorer, preset.FocusPosition, "X3");

			_engineCommands[CameraEngineType.Iris].ChangeState(_httpExplorer, preset.IrisAuto ? CameraIrisType.Auto : CameraIrisType.Manual);
			if (!preset.IrisAuto)
				_engineCommands[CameraEngineType.Iris].SetPosition(_httpExplorer, preset.IrisPosition, "X3");

			_engineCommands[CameraEngineType.Shutter].SetPosition(_httpExplorer, preset.ShutterPosition, "X3");
			_engineCommands[CameraEngineType.Gain].SetPosition(_httpExplorer, preset.GainPosition, "X3");

			_engineCommands[CameraEngineType.WhiteBalance].ChangeState(_httpExplorer, preset.WhiteBalanceAuto ? CameraWhiteBalanceType.Auto : CameraWhiteBalanceType.Manual);
			if (!preset.WhiteBalanceAuto)
				_engineCommands[CameraEngineType.WhiteBalance].SetPosition(_httpExplorer, preset.WhiteBalanceValue, "X3");

			SendCallbackResult(new CmdResult(DeviceCommand.SetPreset, DeviceCommandResult.CommandComplete));
		}

		public void SelectPresetById(String presetId)
		{
			var preset = _presetManager.Presets.Find(x => x.Id == presetId);

			// An id not in the loaded list is ignored, and no callback is sent.
			if (preset == null)
				return;

			SelectPreset(preset);
		}

		/// <summary>
		/// Captures the camera's current state into dev_preset, which must be a PanasonicPreset,
		/// then stores it and reloads the list.
		/// </summary>
		public void SavePreset(IDevicePreset dev_preset)
		{
			PanasonicPreset preset = dev_preset as PanasonicPreset;

			// This conversion runs outside the try, so a schedule id that Convert.ToInt32 cannot
			// convert throws before anything is read or saved.
			preset.ScheduleId = Convert.ToInt32(_deviceSettings.ScheduleId);

			try
			{
				preset.PanPosition = _engineCommands[CameraEngineType.Pan].GetPosition(_httpExplorer);
				preset.TiltPosition = _engineCommands[CameraEngineType.Tilt].GetPosition(_httpExplorer);
				// Speeds come from the command objects without passing the HttpExplorer, unlike
				// the positions above.
				preset.PanSpeed = _engineCommands[CameraEngineType.Pan].GetSpeed();
				preset.TiltSpeed = _engineCommands[CameraEngineType.Tilt].GetSpeed();

				preset.ZoomPosition = _engineCommands[CameraEngineType.Zoom].GetPosition(_httpExplorer);

				var focusCmd = _engineCommands[CameraEngineType.Focus] as FocusCommand;
				preset.FocusAuto = (focusCmd.GetMode(_httpExplorer) == CameraFocusType.Auto);
				// With auto focus, the stored FocusPosition is left as it was; the same holds for
				// iris and white balance when they are in auto.
				if (!preset.FocusAuto)
					preset.FocusPosition = _engineCommands[CameraEngineType.Focus].GetPosition(_httpExplorer);

				var stateModeCommand = _engineCommands[CameraEngineType.StateMode] as SceneModeCommand;
				preset.FullStateModeAuto = (stateModeCommand.GetMode(_httpExplorer) == StateMode.Auto);

				var irisCmd = _engineCommands[CameraEngineType.Iris] as IrisCommand;
				preset.IrisAuto = (irisCmd.GetMode(_httpExplorer) == CameraIrisType.Auto);
				if (!preset.IrisAuto)
					preset.IrisPosition = _engineCommands[CameraEngineType.Iris].GetPosition(_httpExplorer);				

				preset.ShutterPosition = _engineCommands[CameraEngineType.Shutter].GetPosition(_httpExplorer);
				preset.GainPosition = _engineCommands[CameraEngineType.Gain].GetPosition(_httpExplorer);

				preset.ZoomSpeed = _engineCommands[CameraEngineType.Zoom].GetSpeed();
				preset.FocusSpeed = _engineCommands[CameraEngineType.Focus].GetSpeed();

				var wbCommand = _engineCommands[CameraEngineType.WhiteBalance] as WhiteBalanceCommand;
				preset.WhiteBalanceAuto = (wbCommand.GetMode(_httpExplorer) == CameraWhiteBalanceType.Auto);
				if (!preset.WhiteBalanceAuto)
					preset.WhiteBalanceValue = _engineCommands[CameraEngineType.WhiteBalance].GetPosition(_httpExplorer);
			}
			catch (Exception ex)
			{
				// A failing read ends the capture there: fields already read keep their new
				// values, the rest keep their previous ones, and the preset is still saved below.
				var db = ex.Message;
			}

			//Save
			_presetManager.UpdatePreset(preset);
			// Reloads the list from storage after the save and signals RefreshPresetsList, so
			// listeners see the stored state.
			RefreshPresetList();
		}

		public void RemovePreset(IDevicePreset preset)
		{
			_presetManager.RemovePreset(preset);
			RefreshPresetList();
		}

		public void RefreshPresetList()
		{
			_presetManager.LoadPresets();
			SendCallbackResult(new CmdResult(DeviceCommand.RefreshPresetsList, DeviceCommandResult.CommandComplete));
		}

		public void ClearAllPresets()
		{
			_presetManager.ClearAll();
			RefreshPresetList();
		}

		public void Dispose()
		{
			_presetManager.Dispose();
		}
		#endregion
	}
}
