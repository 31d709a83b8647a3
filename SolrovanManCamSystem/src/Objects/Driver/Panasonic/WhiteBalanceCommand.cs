/*
 * Controls white balance with two register pairs: the mode through "QAW"/"OAW:" and the colour
 * temperature through "QSD:B1"/"OSD:B1:" for reading and "OSD:B1:" for writing. ChangeState picks
 * auto or manual mode, one of two presets, or a step up or down from the cached temperature value.
 * GetValue reports the temperature in kelvin and also refreshes that cache, so High and Low step
 * from the last reading or preset.
 */
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class WhiteBalanceCommand : AbstractCommand
    {
        private string _modeCmdRequest;
        private string _modeCmdResponse;
        private string _setValueRequest;
        private string _setValueResponse;

        private EngineValue _colorTempValue = new EngineValue(0, 75, 32);

        private Dictionary<int, string> _colorTemp = new Dictionary<int, string>();

        public WhiteBalanceCommand():base()
        {
            _modeCmdRequest = "QAW";
            _modeCmdResponse = "OAW:";

            _setValueRequest = _setValueResponse = "OSD:B1:";
        }

        public CameraWhiteBalanceType GetMode(IHttpExplorer client)
        {
            int value = Get(client,_modeCmdRequest,_modeCmdResponse);
            
            // Mode values 1 and 2 count as Auto; every other reading, including 9, counts as
            // Manual.
            if (value == 1 || value == 2)
                return CameraWhiteBalanceType.Auto;
            else
                return CameraWhiteBalanceType.Manual;
        }

        public override  int GetPosition(IHttpExplorer client)
        {
            return Get(client,"QSD:B1","OSD:B1:");
        }

        public override bool SetPosition(IHttpExplorer client, int position, string format)
        {
            return Set(client, position, format,_setValueRequest,_setValueResponse);
        }

        public override bool ChangeState(IHttpExplorer client, object state_type)
        {

            CameraWhiteBalanceType cwbt = (CameraWhiteBalanceType)state_type;
            switch(cwbt)
            {
                case CameraWhiteBalanceType.Auto:
                    // The mode is written with the "OAW:" prefix for both request and reply: 1 for
                    // auto and 9 for manual.
                    return Set(client, 1, "X", _modeCmdResponse, _modeCmdResponse);
                  
                case CameraWhiteBalanceType.Manual:
                    return Set(client, 9, "X", _modeCmdResponse, _modeCmdResponse);

                case CameraWhiteBalanceType.P3200K:
                    _colorTempValue.Value = 8;
                    // "X3" pads to three hex digits, so preset 8 is written as "008" and 32 as
                    // "020".
                    return SetPosition(client, _colorTempValue.Value, "X3");

                case CameraWhiteBalanceType.P5600K:
                    _colorTempValue.Value = 32;
                     return SetPosition(client, _colorTempValue.Value, "X3");

                case CameraWhiteBalanceType.High:
                    _colorTempValue.ChangeValue(ValueChangeType.Increment);
                    return SetPosition(client, _colorTempValue.Value, "X3");

                case CameraWhiteBalanceType.Low:
                    _colorTempValue.ChangeValue(ValueChangeType.Decrement);
                    return SetPosition(client, _colorTempValue.Value, "X3");

                default:return false;
            }


        }

        public override string GetValue(IHttpExplorer client)
        {
            int position = GetPosition(client);
            _colorTempValue.Value = position;

            // Each raw unit is 100 K above 2400 K: 8 gives 3200K and 32 gives 5600K, matching the
            // two presets.
            return string.Format("{0}K", position*100+2400);
        }
    }
}
