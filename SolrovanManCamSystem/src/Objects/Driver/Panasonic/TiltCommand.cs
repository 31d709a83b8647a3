/*
 * Adapts the shared pan/tilt command for the tilt axis. Speed uses the "#T" and "tS" prefixes, and
 * the position is the second item of the combined pan/tilt reading.
 */
using System;

namespace Solrovan.ManCamSystem.Objects.Driver.Panasonic
{
    public class TiltCommand : PanTiltCommand
    {
        public TiltCommand() : base()
        {
            _speedRequest = "#T";
            _speedResponse = "tS";
        }

        public override int GetPosition(IHttpExplorer client)
        {
            Tuple<int, int> panTiltValue = GetPanTiltPosition(client);
            return panTiltValue.Item2;
        }

        public override bool SetPosition(IHttpExplorer client, int position, string format)
        {
            //존재하지 않는 기능
            return false;
        }
    }

}
