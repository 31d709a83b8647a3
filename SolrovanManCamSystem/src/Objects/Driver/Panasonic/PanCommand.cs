/*
 * Pan axis command: speed moves use the "#P" and "pS" prefixes, the position is the first half of
 * the shared pan/tilt read, and the single-value SetPosition always returns false.
 */
namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class PanCommand : PanTiltCommand
    {
        public PanCommand()
        {
            this._speedRequest = "#P";
            this._speedResponse = "pS";
        }

        public override int GetPosition(IHttpExplorer client)
        {
            var currentPositions = this.GetPanTiltPosition(client);
            return currentPositions.Item1;
        }

        public override bool SetPosition(IHttpExplorer client, int position, string format)
        {
            return false;
        }
    }
}
