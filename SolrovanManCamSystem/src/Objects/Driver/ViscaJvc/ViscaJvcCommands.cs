/*
 * String constants holding the command names sent to the camera. There are two status queries,
 * plus setters for pan-tilt control, zoom control, zoom switching, web button events and PTZ
 * presets.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.ViscaJvc
{
    public static class ViscaJvcCommands
    {
        public const string GET_CAM_STATUS_MINIMUM_COMMAND  = "GetCamStatusMinimum";
        public const string GET_CAM_STATUS_COMMAND          = "GetCamStatus";
        public const string SET_PT_CTRL_COMMAND             = "SetPTCtrl";
        public const string SET_ZOOM_CTRL_COMMAND           = "SetZoomCtrl";
        public const string ZOOM_SWITCH_OPERATION_COMMAND   = "ZoomSwitchOperation";
        public const string SET_WEB_BUTTON_EVENT_COMMAND    = "SetWebButtonEvent";
        public const string SET_PTZ_PRESET_COMMAND          = "SetPTZPreset";
    }
}
