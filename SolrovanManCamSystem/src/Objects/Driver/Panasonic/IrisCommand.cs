/*
 * Controls the iris of a Panasonic camera: auto and manual through the "#D3" command family, and
 * manual opening through absolute "#AXI" writes whose value is sent in hex. Up and Down move a
 * cached engine value without reading the camera first, so between calls the cache is the only
 * record of the current iris. GetValue reports that cached value on a 1 to 99 scale instead of
 * querying the camera.
 */
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class IrisCommand : AbstractCommand
    {
        protected string _autoOnRequest = "#D3";
        protected string _autoOnResponse = "d3";

        private EngineValue _engineValue = new EngineValue(1365, 4095, 4095);

        public IrisCommand() : base()
        {
            _speedRequest = "#F";
            _speedResponse = "fS";

            _setRequest = "#AXI";
            _setResponse = "axi";
            _getValueRequest = "#GI";
            _getValueResponse = "gi";

            // Each Up or Down moves the iris value by 270 raw units.
            _engineValue.IncrementValue = GetValueStep();
        }

        public CameraIrisType GetMode(IHttpExplorer client)
        {
            string result = client.SendSyncCommand(_autoOnRequest);
            if (result == string.Format("{0}1", _autoOnResponse))
            {
                return CameraIrisType.Auto;
            }

            return CameraIrisType.Manual;
        }

        public override bool ChangeState(IHttpExplorer client, object state_type)
        {
            CameraIrisType citype = (CameraIrisType)state_type;

            string requestCmd = string.Empty;
            string responseCmd = string.Empty;
            string command = string.Empty;

            if (citype == CameraIrisType.Auto)
            {
                requestCmd = _autoOnRequest;
                responseCmd = _autoOnResponse;
                command = string.Format("{0}1", requestCmd);
            }
            else if (citype == CameraIrisType.Manual)
            {
                requestCmd = _autoOnRequest;
                responseCmd = _autoOnResponse;
                command = string.Format("{0}0", requestCmd);
            }
            else if (citype == CameraIrisType.Up)
            {
                requestCmd = _setRequest;
                responseCmd = _setResponse;

                _engineValue.ChangeValue(ValueChangeType.Increment);
                // The value is sent as uppercase hex with no padding. For example, 4095 becomes
                // "#AXIFFF", and the check below then looks for "axiFFF" in the reply.
                command = string.Format("{0}{1}", requestCmd, _engineValue.Value.ToString("X"));
            }
            else if (citype == CameraIrisType.Down)
            {
                requestCmd = _setRequest;
                responseCmd = _setResponse;

                _engineValue.ChangeValue(ValueChangeType.Decrement);
                command = string.Format("{0}{1}", requestCmd, _engineValue.Value.ToString("X"));
            }

            string result = client.SendSyncCommand(command);

            // Stripping the request prefix leaves only the parameter, so auto ("#D31") expects
            // "d31" and manual ("#D30") expects "d30".
            bool confirmed = result.Contains(string.Format("{0}{1}", responseCmd, command.Replace(requestCmd, "")));

            if(!confirmed)
                DebugLog.DoDbgLog("PanasonicDriver", "PanasonicCommand", string.Format(" Iris ChangeState fail: {0}",result));

            return confirmed;
        }

        private int GetValueStep()
        {
            return 270;
        }

        public override string GetValue(IHttpExplorer client)
        {
            // Each of the 98 parts is (Max - Min) / 98. A Value at Max gives 99 - 0 = 99, a Value
            // at Min gives 99 - 98 = 1, and the integer cast truncates values in between.
            var distance = (_engineValue.Max - _engineValue.Min)/98.0;

            return ((99-(int)((_engineValue.Max - _engineValue.Value)/(double)distance)).ToString());
        }
    }    
}
