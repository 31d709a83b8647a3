/*
 * Drives the focus of a Panasonic camera through an HTTP command client. Auto and manual focus are
 * switched with the "#D1" command family, while Up, Down and Stop become speed commands handled by
 * the base class. The constructor fills the base class's request and response prefixes for speed,
 * absolute set and value query, so the inherited helpers work on focus. GetMode and ChangeState
 * check the camera's text reply against a lowercase echo of what was sent.
 */
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class FocusCommand : AbstractCommand
    {
        protected string _autoOnRequest = "#D1";
        protected string _autoOnResponse = "d1";

        public FocusCommand() : base()
        {
            _speedRequest = "#F";
            _speedResponse = "fS";

            _setRequest = "#AXF";
            _setResponse = "axf";
            _getValueRequest = "#GF";
            _getValueResponse = "gf";
        }

        public CameraFocusType GetMode(IHttpExplorer client)
        {
            string result = client.SendSyncCommand(_autoOnRequest);
            // The camera reports auto focus on as "d11"; any other reply, including error text, is
            // read as Manual.
            if (result == string.Format("{0}1", _autoOnResponse))
            {
                return CameraFocusType.Auto;
            }

            return CameraFocusType.Manual;
        }

        public override bool ChangeState(IHttpExplorer client, object state_type)
        {
            CameraFocusType cft = (CameraFocusType)state_type;

            string requestCmd = string.Empty;
            string responseCmd = string.Empty;
            string command = string.Empty;

            if (cft == CameraFocusType.Auto)
            {
                requestCmd = _autoOnRequest;
                responseCmd = _autoOnResponse;
                command = string.Format("{0}1", requestCmd);
            }
            else if (cft == CameraFocusType.Manual)
            {
                requestCmd = _autoOnRequest;
                responseCmd = _autoOnResponse;
                command = string.Format("{0}0", requestCmd);
            }
            else
            {
                if (cft == CameraFocusType.Up)
                {
                    requestCmd = _setRequest;
                    responseCmd = _setResponse;

                    return SetSpeed(client, _speed, SpeedType.Right);

                }
                else if (cft == CameraFocusType.Down)
                {
                    requestCmd = _setRequest;
                    responseCmd = _setResponse;

                    return SetSpeed(client, _speed, SpeedType.Left);
                }
                else if (cft == CameraFocusType.Stop)
                {
                    // Stop passes 50 as the speed with SpeedType.Stop, while Up and Down reuse the
                    // stored _speed and map to Right and Left.
                    return SetSpeed(client, 50, SpeedType.Stop);
                }
            }

            string result = client.SendSyncCommand(command);

            // The expected reply is the response prefix plus whatever the command adds after its
            // request prefix. "#D11" minus "#D1" leaves "1", so auto needs a reply containing
            // "d11", and manual ("#D10") needs one containing "d10".
            bool confirmed = result.Contains(string.Format("{0}{1}", responseCmd, command.Replace(requestCmd, "")));

            if (!confirmed)
                DebugLog.DoDbgLog("PanasonicDriver", "PanasonicCommand", "Focus ChangeState fail: " + result);
            return confirmed;
        }
    }
}
