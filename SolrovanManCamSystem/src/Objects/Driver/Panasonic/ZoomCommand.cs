/*
 * Zooms the lens by sending speed commands with the "#Z" and "zS" prefixes. In maps to the Right
 * direction, Out to Left, and Stop to SpeedType.Stop with speed 50.
 */
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class ZoomCommand : AbstractCommand
    {
        public ZoomCommand()
            : base()
        {
            _speedRequest = "#Z";
            _speedResponse = "zS";

            _setRequest = "#AXZ";
            _setResponse = "axz";
            _getValueRequest = "#GZ";
            _getValueResponse = "gz";
        }

        public override bool ChangeState(IHttpExplorer client, object state_type)
        {
            CameraZoomType czt = (CameraZoomType)state_type;

            string requestCmd = string.Empty;

            if (czt == CameraZoomType.In)
                return SetSpeed(client, _speed, SpeedType.Right);
            else if (czt == CameraZoomType.Out)
                return SetSpeed(client, _speed, SpeedType.Left);
            else if (czt == CameraZoomType.Stop)
                return SetSpeed(client, 50, SpeedType.Stop);

            string result = client.SendSyncCommand(requestCmd);

            return result.Contains(string.Format("{0}{1}", _setResponse, requestCmd.Replace(_setRequest, "")));
        }
    }
}
