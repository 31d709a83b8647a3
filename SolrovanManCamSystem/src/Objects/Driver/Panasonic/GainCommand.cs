/*
 * Controls camera gain through the "QGU" query and the "OGU:" set and reply prefixes, where the
 * raw value 128 means auto gain. Up and Down read the current position, move the cached engine
 * value by its increment and write it back, so each step starts from what the camera reports.
 * GetValue turns the raw value into a dB label.
 */
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class GainCommand : AbstractCommand
    {
        private string _cmd;
        private EngineValue _engineValue = new EngineValue(8, 26, 20);

        public GainCommand():base()
        {
            _cmd = "OGU:";

            // Three raw units per step keep Up and Down on the 8, 11, 14 ... 26 values that
            // GetValue can label.
            _engineValue.IncrementValue = 3;
            _getValueRequest = "QGU";
            _getValueResponse = _cmd;

            _setRequest = _cmd;
            _setResponse = _cmd;
        }

        public CameraGainType GetMode(IHttpExplorer client)
        {
            int position = GetPosition(client);

            if (position == 128)
                return CameraGainType.Auto;
            else
                return CameraGainType.Manual;
        }

        public override bool ChangeState(IHttpExplorer client, object state_type)
        {

            CameraGainType cgt = (CameraGainType)state_type;

            string requestCmd = string.Empty;

            if (cgt == CameraGainType.Auto)
            {
                // In the "X2" format, 128 is written as the two hex digits "80".
                return SetPosition(client, 128, "X2");
            }
            else if (cgt == CameraGainType.Manual)
            {
                int value = GetPosition(client);
                // After auto gain the camera still reads 128, which GetValue treats as Auto rather
                // than a dB step, so the cached value is set to Max before writing. Otherwise the
                // last cached manual value is written back.
                if (value == 128)
                {
                    _engineValue.Value = _engineValue.Max;
                }
                return SetPosition(client, _engineValue.Value, "X2");
            }
            else if (cgt == CameraGainType.Up)
            {
                _engineValue.Value = GetPosition(client);

                _engineValue.ChangeValue(ValueChangeType.Increment);

                return SetPosition(client, _engineValue.Value, "X2");
            }
            else if (cgt == CameraGainType.Down)
            {
                _engineValue.Value = GetPosition(client);

                _engineValue.ChangeValue(ValueChangeType.Decrement);

                return SetPosition(client, _engineValue.Value, "X2");
            }

            string result = client.SendSyncCommand(requestCmd);
            
            bool confirmed = result == requestCmd;
            
            if(!confirmed)
                DebugLog.DoDbgLog("PanasonicDriver", "PanasonicCommand", string.Format("Gain ChangeState fail: {0}", result));

            return confirmed;
        }

        //GAIN 3dB Step,  8-26 , Auto 
        public override string GetValue(IHttpExplorer client)
        {
            // Each 3 raw units above 8 add 3 dB. For example, 20 gives (20 - 8) / 3 * 3 = 12 dB,
            // and any value between steps gives "Undefined".
            int position = GetPosition(client);

            switch (position)
            {
                case 8: return "0dB";
                case 11: return "3dB";
                case 14: return "6dB";
                case 17: return "9dB";
                case 20: return "12dB";
                case 23: return "15dB";
                case 26: return "18dB";
                case 128: return "Auto";
                default: return "Undefined";
            }
        }

    }

}
