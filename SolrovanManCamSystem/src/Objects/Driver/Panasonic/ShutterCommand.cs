/*
 * Steps the shutter through the camera's raw position table using the "QSH" query and the "OSH:"
 * set and reply prefixes. Each Up or Down first reads the live position, then moves to a new value
 * and writes it in hex. GetMode always reports Manual.
 */
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class ShutterCommand : AbstractCommand
    {
        private string _cmd;
        private EngineValue _engineValue = new EngineValue(0, 11, 11);

        public ShutterCommand():base()
        {
            _cmd = "OSH:";

            _getValueRequest = "QSH";
            _getValueResponse = _cmd;

            _setRequest = _cmd;
            _setResponse = _cmd;
        }

        public CameraShutterType GetMode(IHttpExplorer client)
        {
            return CameraShutterType.Manual;
        }

        public override bool ChangeState(IHttpExplorer client, object state_type)
        {
            CameraShutterType cstype = (CameraShutterType)state_type;

            string requestCmd = string.Empty;

            // Reading first keeps each step relative to the camera, even if the shutter was
            // changed elsewhere.
            _engineValue.Value = GetPosition(client);

            if (cstype == CameraShutterType.Up)
            {
                // Position 0 (Shutter Off) jumps to 3 and 3 jumps to 5, skipping 1, 2 and 4. Any
                // other position moves by the engine value's own increment.
                if (_engineValue.Value == 0)
                    _engineValue.Value = 3;
                else if (_engineValue.Value == 3)
                    _engineValue.Value = 5;
                else
                    _engineValue.ChangeValue(ValueChangeType.Increment);

                return SetPosition(client, _engineValue.Value, "X");
            }
            else if (cstype == CameraShutterType.Down)
            {
                // Down mirrors Up: 5 returns to 3 and 3 to 0, so the 1/120 entry at 4 is never
                // reached by stepping down from 5.
                if (_engineValue.Value == 5)
                    _engineValue.Value = 3;
                else if (_engineValue.Value == 3)
                    _engineValue.Value = 0;
                else
                    _engineValue.ChangeValue(ValueChangeType.Decrement);

                return SetPosition(client, _engineValue.Value, "X");
            }

            string result = client.SendSyncCommand(requestCmd);

            bool confirmed = result == requestCmd;

            if (!confirmed)
                DebugLog.DoDbgLog("PanasonicDriver", "PanasonicCommand", string.Format("Shutter ChangeState fail: {0}", result));

            return confirmed;
        }

        public override string GetValue(IHttpExplorer client)
        {
            int position = GetPosition(client);

            switch (position)
            {
                case 0: return "Shutter Off";
                case 3: return "1/100";
                case 4: return "1/120";
                case 5: return "1/250";
                case 6: return "1/500";
                case 7: return "1/1000";
                case 8: return "1/2000";
                case 9: return "1/4000";
                case 10: return "1/10000";
                case 11: return "Synchro-Scan";
                default: return "Undefined";
            }
        }
    }
}
