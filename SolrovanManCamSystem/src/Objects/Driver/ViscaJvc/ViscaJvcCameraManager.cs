/*
 * Turns each camera operation into a ViscaJvcCommandRequest with a command name and JSON Params.
 * It posts that synchronously through one ViscaJvcHttpClient built from the address, port, login
 * and password. Each method blocks until the reply and returns only its IsSuccess flag. The two
 * status readers also hand back the reply's Data, or null on failure. Enum values are sent as
 * their member names through ToString, so renaming a member changes the text the camera receives.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
    #region NameSpaces

    using Newtonsoft.Json.Linq;

    #endregion NameSpaces

    public class ViscaJvcCameraManager
    {
        public ViscaJvcCameraManager(string address, string port, string login, string password)
        {
            _cameraHttpClient = new ViscaJvcHttpClient(address, port, login, password);
        }

        public bool SetPanTiltControl(PanDirection pan_direction, int pan_pos, int pan_speed, TiltDirection tilt_direction, int tilt_pos, int tilt_speed)
        {
            // One SetPTCtrl request carries both axes, each with a direction name, a position and
            // a speed. For example, PanDirection.Left goes out as "Left".
            var data = new JObject
            {
                {"PanDirection", pan_direction.ToString()},
                {"PanPosition", pan_pos},
                {"PanSpeed", pan_speed},
                {"TiltDirection", tilt_direction.ToString()},
                {"TiltPosition", tilt_pos},
                {"TiltSpeed", tilt_speed}
            };

            var request = new ViscaJvcCommandRequest {Command = "SetPTCtrl", Params = data};
            var response = _cameraHttpClient.PostSyncRequest(request);

            return response.IsSuccess;
        }

        public bool ControlZoomPosition(int position)
        {
            var data = new JObject
            {
                {"Position", position}
            };

            var request = new ViscaJvcCommandRequest {Command = "SetZoomCtrl", Params = data};
            var response = _cameraHttpClient.PostSyncRequest(request);

            return response.IsSuccess;
        }

        public bool ZoomSwitchOperation(ZoomDirection direction, int speed)
        {
            // Direction goes as text, such as "Tele" or "Stop", with the speed as a number.
            var data = new JObject
            {
                {"Direction", direction.ToString()},
                {"Speed", speed}
            };

            var request = new ViscaJvcCommandRequest {Command = "ZoomSwitchOperation", Params = data};
            var response = _cameraHttpClient.PostSyncRequest(request);

            return response.IsSuccess;
        }

        public bool GetCameraStatusMinimum(out JObject data)
        {
            // This request has no Params.
            var request = new ViscaJvcCommandRequest {Command = "GetCamStatusMinimum"};
            var response = _cameraHttpClient.PostSyncRequest(request);
            // data is null whenever IsSuccess is false, so callers must check the return value
            // before reading it.
            data = response.IsSuccess ? response.Data : null;
            return response.IsSuccess;
        }

        public bool GetCameraStatus(out JObject data)
        {
            var request = new ViscaJvcCommandRequest {Command = "GetCamStatus"};
            var response = _cameraHttpClient.PostSyncRequest(request);
            data = response.IsSuccess ? response.Data : null;
            return response.IsSuccess;
        }

        public bool SetWebButtonEvent(string kind, string button)
        {
            // Kind selects the control group and Button the action within it. The driver uses
            // kinds such as Exposure, Iris, Shutter, Gain, Focus and Whb.
            var data = new JObject
            {
                {"Kind", kind},
                {"Button", button}
            };

            var request = new ViscaJvcCommandRequest {Command = "SetWebButtonEvent", Params = data};
            var response = _cameraHttpClient.PostSyncRequest(request);

            return response.IsSuccess;
        }

        public bool SetPtzPreset(SetPtzPresetOperation operation, int id)
        {
            // "No" is the camera's own preset slot number; Operation tells the camera whether to
            // move to, store or delete it.
            var data = new JObject
            {
                {"No", id},
                {"Operation", operation.ToString()}
            };

            var request = new ViscaJvcCommandRequest {Command = "SetPTZPreset", Params = data};
            var response = _cameraHttpClient.PostSyncRequest(request);

            return response.IsSuccess;
        }

        #region enums

        public enum PanDirection
        {
            Stop,
            Left,
            Right,
            Home,
            Position
        }

        public enum TiltDirection
        {
            Stop,
            Up,
            Down,
            Home,
            Position
        }

        public enum ZoomDirection
        {
            Stop,
            Wide,
            Tele
        }

        public enum SetPtzPresetOperation
        {
            Move,
            Set,
            Delete
        }

        #endregion enums

        #region private fields

        private readonly ViscaJvcHttpClient _cameraHttpClient;

        #endregion private fields
    }
}
