/*
 * Switches the scene mode between raw values 4 (auto) and 1. It uses the inherited position
 * helpers with the "QSF" query, the "OSF:" reply and the "XSF:" set prefix.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class SceneModeCommand : AbstractCommand
    {
        public SceneModeCommand() : base()
        {
            _getValueRequest = "QSF";
            _getValueResponse = "OSF:";

            _setRequest = _setResponse = "XSF:";
        }

        public StateMode GetMode(IHttpExplorer client)
        {
            // Auto is a raw reading of 4, the same position that ChangeState writes.
            int position = GetPosition(client);
            if (position == 4)
                return StateMode.Auto;

            return StateMode.Manual;
        }

        public override  bool ChangeState(IHttpExplorer client, object state_type)
        {
            StateMode sm = (StateMode)state_type;
            int to = sm == StateMode.Auto ? 4 : 1;//auto 4/normal 1

            // "X" is unpadded hex, so 4 and 1 go out as single digits; any StateMode other than
            // Auto writes 1.
            return SetPosition(client, to, "X");
        }
    }
}
