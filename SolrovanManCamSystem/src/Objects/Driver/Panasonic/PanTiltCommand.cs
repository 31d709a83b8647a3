/*
 * Shared base for pan and tilt commands, where one "#APC" request sets both axes and one "aPC"
 * reply reports them together. ChangeState turns a CameraMoveType into either a speed command on
 * the subclass's speed prefixes or the absolute Home position. Positions are read and written as
 * two 4-digit hexadecimal fields.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    using System;

    public abstract class PanTiltCommand : AbstractCommand
    {
        public PanTiltCommand()
        {
            this._setRequest = this._getValueRequest = "#APC";
            this._setResponse = this._getValueResponse = "aPC";
        }

        public override bool ChangeState(IHttpExplorer client, object state_type)
        {
            // state_type is unboxed as CameraMoveType, so an object of an unrelated type throws
            // InvalidCastException.
            CameraMoveType moveType = (CameraMoveType)state_type;
            return this.Move(client, moveType);
        }
        
        protected Tuple<int, int> GetPanTiltPosition(IHttpExplorer client)
        {
            string result = client.SendSyncCommand(this._getValueRequest);

            int panVal = 0x7fff;
            int tiltVal = 0x7fff;

            // Pan is read from the four characters after the prefix length and tilt from the next
            // four, e.g. "aPC80000064" gives pan 32768 and tilt 100. A value stays 0x7fff when the
            // prefix is absent or parsing fails before reaching it.
            if (result.Contains(this._getValueResponse))
            {
                try
                {
                    int index = this._getValueResponse.Length;
                    const int resultValueLength = 4;
                    string responseData = result.Substring(index, resultValueLength);
                    panVal = Convert.ToInt32(responseData, 16);

                    responseData = result.Substring(index + resultValueLength, resultValueLength);
                    tiltVal = Convert.ToInt32(responseData, 16);
                }
                catch (Exception ex)
                {
                    Sys.DebugLog.DoDbgLog(
                        "PanasonicDriver",
                        "PanasonicCommand",
                        string.Format("GetPanTiltPosition fail: {0}", ex.Message),
                        Sys.EVT_LOG_TYPE.DL_WARN);
                }
            }

            return new Tuple<int, int>(panVal, tiltVal);
        }

        private bool Move(IHttpExplorer client, CameraMoveType moveType)
        {
            var currentPositions = this.GetPanTiltPosition(client);

            string data_value = string.Empty;

            if (moveType == CameraMoveType.Right)
            {
                return SetSpeed(client, this._speed, SpeedType.Right);
            }
            else if (moveType == CameraMoveType.Left)
            {
                return SetSpeed(client, this._speed, SpeedType.Left);
            }
            // Up and Down reuse the Right and Left directions: Up sends 50 plus the speed and Down
            // sends 50 minus it, on this command's speed prefix.
            if (moveType == CameraMoveType.Up)
            {
                return SetSpeed(client, this._speed, SpeedType.Right);
            }
            else if (moveType == CameraMoveType.Down)
            {
                return SetSpeed(client, this._speed, SpeedType.Left);
            }
            // Возвращение в положение по умолчанию
            else if (moveType == CameraMoveType.Home)
            {
                // Sends "#APC7FFF7FFF"; the check below strips the request prefix, so the reply
                // must contain "aPC7FFF7FFF".
                data_value = string.Format("{0}7FFF7FFF", this._setRequest);
            }
            // Останавливаем движение
            else if (moveType == CameraMoveType.Stop)
            {
                // SpeedType.Stop always converts to 50, and SetSpeed does not store it, so the
                // last move speed survives a stop.
                return SetSpeed(client, 50, SpeedType.Stop);
            }
            
            // A move type with no branch leaves data_value empty, so an empty command is sent and
            // success means the reply contains "aPC".
            string result = client.SendSyncCommand(data_value);
            return result.Contains(string.Format("{0}{1}", this._setResponse, data_value.Replace(this._setRequest, String.Empty)));
        }

        public bool SetPosition(IHttpExplorer client, int pan_pos, int tilt_pos) 
        {
            // X4 pads to at least four uppercase hex digits, e.g. 100 becomes "0064"; values above
            // 65535 produce more digits and shift the tilt field.
            var panValue = pan_pos.ToString("X4");
            var tiltValue = tilt_pos.ToString("X4");
            string result = client.SendSyncCommand(string.Format("{0}{1}{2}", this._setRequest, panValue, tiltValue));
            var returned = result.Contains(string.Format("{0}{1}{2}", this._setResponse, panValue, tiltValue));

            if (!returned)
            {
                Sys.DebugLog.DoDbgLog(
                    "PanasonicDriver",
                    "PanasonicCommand",
                    string.Format("SetPosition (pan, tilt) fail: {0}", result),
                    Sys.EVT_LOG_TYPE.DL_WARN);
            }

            return returned;
        }
    }
}
