/*
 * Collects received bytes in arrival order through AddByte into Packet, beside a CommandState that
 * starts Undefined; both properties have public setters and can be replaced.
 */
using System.Collections.Generic;

namespace Solrovan.ManCamSystem.Objects.Driver
{
    public class VISCAReceivePacket
    {

        public VISCAReceivePacket()
        {
            CommandState = VISCACommandState.Undefined;
            Packet = new List<byte>();
        }

        public void AddByte(byte b)
        {
            Packet.Add(b);
        }

        public VISCACommandState CommandState
        {
            get; 
            set;
        }


        public List<byte> Packet
        {
            get;
            set;
        }

    }
}
