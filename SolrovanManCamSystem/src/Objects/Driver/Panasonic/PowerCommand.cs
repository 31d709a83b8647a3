/*
 * Switches camera power with raw "#O" commands and reads the state back from the reply. The speed
 * and position members of the command interface return 0 or false.
 */
using Solrovan.Sys;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class PowerCommand : IPanasonicCommand  
    {
        public PowerCommand() { }

        public int GetSpeed() { return 0; }

        public void SetSpeed(int user_speed) { }

        public int GetPosition(IHttpExplorer client) { return 0; }
        
        public bool SetPosition(IHttpExplorer client, int position, string format) { return false; }

        public State GetMode(IHttpExplorer client)
        {
            string result = client.SendSyncCommand("#O");
            return CheckPowerState(result);
        }

        public bool ChangeState(IHttpExplorer client, object state_type)
        {
            State s = (State)state_type;

            string result = client.SendSyncCommand(s == State.On ? "#O1" : "#O0");
            State currentState = CheckPowerState(result);
            // Success means the reply to "#O1" or "#O0" decodes to the requested state. An
            // unrecognised reply decodes to None and so fails.
            return currentState == s;
        }

        private State CheckPowerState(string result)
        {
            State s = State.None;
            // Both "p1" and "p3" count as On.
            if (result == "p0") s = State.Off;
            else if (result == "p1" || result == "p3") s = State.On;
            return s;
        }

        public string GetValue(IHttpExplorer client)
        {
            return GetMode(client).ToString();
        }
    }
}
