/*
 * Base for Panasonic camera commands, each sent as text through IHttpExplorer.SendSyncCommand.
 * Subclasses set the request and reply prefixes in their constructors. Get, Set and SetSpeed
 * append a value to the request prefix and count the call a success only when the reply contains
 * the reply prefix followed by the same value. Speeds are kept in user units in _speed and
 * converted to protocol values by PanasonicHelper.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    using System;

    public abstract class AbstractCommand : IPanasonicCommand
    {
        /// <summary>
        /// Default speed in user units; PanasonicHelper.ConvertSpeedValueToUser also returns 24 for
        /// the protocol value 50.
        /// </summary>
        protected int _speed = 24;

        protected string _speedRequest = "";

        protected string _speedResponse = "";

        protected string _setRequest = "";

        protected string _setResponse = "";

        protected string _getValueRequest = "";

        protected string _getValueResponse = "";

        protected AbstractCommand()
        {
        }

        public virtual int GetSpeed()
        {
            return this._speed;
        }

        /// <summary>
        /// Only stores the value; nothing is sent until a move uses it.
        /// </summary>
        public virtual void SetSpeed(int user_speed)
        {
            _speed = user_speed;
        }

        protected bool SetSpeed(IHttpExplorer client, int user_speed, SpeedType speed_type)
        {
            // Example: user speed 24 with SpeedType.Right gives 74, sent as "74" after
            // _speedRequest, and the reply must contain _speedResponse + "74". A stop never
            // overwrites the stored speed.
            int speed = PanasonicHelper.ConvertSpeedValueToProtocol(user_speed, speed_type);
            var speedValue = speed.ToString("D2");

            string result = client.SendSyncCommand(string.Format("{0}{1}", this._speedRequest, speedValue));
            var returned = result.Contains(string.Format("{0}{1}", this._speedResponse, speedValue));
            if (returned && speed_type != SpeedType.Stop)
            {
                this._speed = user_speed;
            }

            if (!returned) 
            {
                Sys.DebugLog.DoDbgLog(
                    "PanasonicDriver",
                    "PanasonicCommand",
                    string.Format("SetSpeed fail: {0}", result),
                    Sys.EVT_LOG_TYPE.DL_WARN);
            }

            return returned;
        }

        public virtual bool ChangeState(IHttpExplorer client, object state_type)
        {
            return false;
        }

        protected virtual int Get(IHttpExplorer client, string cmd_request, string cmd_response)
        {
            // This is returned both when the reply lacks the prefix and when the text after the
            // prefix is not valid hexadecimal.
            const int ErrorResult = 0x0fff;
            int val = ErrorResult;

            string result = client.SendSyncCommand(cmd_request);
            if (!result.Contains(cmd_response)) 
            {
                Sys.DebugLog.DoDbgLog(
                    "PanasonicDriver",
                    "PanasonicCommand",
                    string.Format("Get fail: {0}", result),
                    Sys.EVT_LOG_TYPE.DL_WARN);

                return ErrorResult;
            }

            try
            {
                // Everything after the first cmd_response.Length characters is read as hex, so the
                // reply must begin with the prefix; e.g. prefix "abc" and reply "abc1F" give 31.
                val = Convert.ToInt32(result.Substring(cmd_response.Length, result.Length - cmd_response.Length), 16);
            }
            catch (Exception ex)
            {
                Sys.DebugLog.DoDbgLog(
                    "PanasonicDriver",
                    "PanasonicCommand",
                    string.Format("GetPosition fail: {0}", ex.Message),
                    Sys.EVT_LOG_TYPE.DL_WARN);
            }

            return val;
        }

        protected virtual bool Set(IHttpExplorer client, int value, string format, string cmd_request, string cmd_response)
        {
            // The caller's format sets width and base, e.g. 10 with "X3" becomes "00A".
            var val = value.ToString(format);
            string result = client.SendSyncCommand(string.Format("{0}{1}", cmd_request, val));
            var returned = result.Contains(string.Format("{0}{1}", cmd_response, val));

            if (!returned)
            {
                Sys.DebugLog.DoDbgLog(
                    "PanasonicDriver",
                    "PanasonicCommand",
                    string.Format("Set fail: {0}", result),
                    Sys.EVT_LOG_TYPE.DL_WARN);
            }

            return returned;
        }

        public virtual int GetPosition(IHttpExplorer client)
        {
            return this.Get(client, this._getValueRequest, this._getValueResponse);
        }

        public virtual bool SetPosition(IHttpExplorer client, int position, string format)
        {
            return this.Set(client, position, format, _setRequest, _setResponse);
        }

        public virtual string GetValue(IHttpExplorer client)
        {
            // Returns the position as decimal text, so a failed read shows as "4095".
            return this.GetPosition(client).ToString();
        }
    }
}
